/*
 * Logs an analytics event for a page under its page identifier, or under "Geral" when that
 * identifier is null.
 */
using S9MobileViewApp.Pages;
using Xamarin.Forms;

namespace S9MobileViewApp
{
    public static class AnalyticsExtensions
    {
        public static void Registrar_Evento(this Page page, string tipo)
        {
            AnalyticsHelper.Registrar_Evento(PagesHelper.IdentificadorPageAnalytics(page) ?? "Geral", tipo);
        }
    }
}
