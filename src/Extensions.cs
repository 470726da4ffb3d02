/*
 * Small helpers for pages: an alert with a fixed title, string truncation, a fluent Apply, and a
 * toggle between a page's chart and its list. The toggle reads which view is current from the
 * chart's opacity, swaps which view is visible, fades between the two, then logs which view is now
 * shown.
 */
using System;
using System.Threading.Tasks;
using S9MobileViewApp.Model;
using Xamarin.Forms;
using S9MobileViewApp.Pages;

namespace S9MobileViewApp
{
    public static class Extensions
    {
        public static Task DisplayAlert(this Page page, string message)
        {
            return page.DisplayAlert("Atenção", message, "Ok");
        }

        public static string Truncate(this string value, int maxLength)
        {
            if (String.IsNullOrEmpty(value)) return value;
            // The suffix can make the result up to three characters longer than maxLength, so
            // "abcdef" with 3 gives "abc..."; a negative maxLength makes Substring throw.
            if (value.Length > maxLength)
            {
                return value.Substring(0, maxLength) + "...";
            }
            else return value;
        }

        public static async Task ToogleGrafico(this IPageListaGrafico page)
        {
            var chart = page.Grafico;
            var dg = page.Lista;
            var BtnGrafico = page.BtnGrafico;

            // Returning while either view is still fading keeps a double tap from starting a
            // second toggle on half-finished opacities.
            if (chart.AnimationIsRunning("FadeTo")) return;
            if (dg.AnimationIsRunning("FadeTo")) return;

            try
            {
                if (chart.Opacity == 1) // Se tiver Exibindo o gráfico muda p/ tela de relatorio
                {
                    // The list becomes visible before it fades in so the animation can be seen,
                    // and the chart is hidden only after its fade ends.
                    dg.IsVisible = true;
                    BtnGrafico.Icon = new FileImageSource { File = "grafico.png" }; // Troca o icone
                    // On Windows the opacities are set directly, with no animation.
                    if (Device.OS != TargetPlatform.Windows)
                    {
                        
                        await chart.FadeTo(0);
                        await dg.FadeTo(1);
                    }
                    else
                    {
                        chart.Opacity = 0;
                        dg.Opacity = 1;

                    }
                    // Pull-to-refresh is on only while the list is the view being shown.
                    dg.IsPullToRefreshEnabled = true;
                    chart.IsVisible = false;

                    var eventContext = page as ContentPage;
                    eventContext.Registrar_Evento("Lista");
                }
                else
                {
                    chart.IsVisible = true;
                    BtnGrafico.Icon = new FileImageSource { File = "lista.png" }; // Troca o icone
                    if (Device.OS != TargetPlatform.Windows)
                    {
                        await dg.FadeTo(0);
                        await chart.FadeTo(1);
                    }
                    else
                    {
                        dg.Opacity = 0;
                        chart.Opacity = 1;
                    }
                    dg.IsPullToRefreshEnabled = false;
                    dg.IsVisible = false;

                    var eventContext = page as ContentPage;
                    eventContext.Registrar_Evento("Gráfico");
                }
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Runs the action on the object and returns that same object, so setup can be chained
        /// inside an expression.
        /// </summary>
        public static T Apply<T>(this T obj, Action<T> action)
        {
            action(obj); return obj;
        }
    }
}
