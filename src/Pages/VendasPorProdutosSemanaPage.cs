using System;
using System.Collections.Generic;
using System.Linq;
using S9MobileViewApp.Logica;
using S9MobileViewApp.Modelos;
using S9MobileViewApp.Messages;
using Syncfusion.SfChart.XForms;
using XLabs.Ioc;
using Xamarin.Forms;
using XLabs;
using Microsoft.Azure.Mobile.Analytics;

namespace S9MobileViewApp.Pages
{
    public partial class VendasPorProdutosSemanaPage : ContentPage, IPageListaGrafico
    {
        public VendasPorProdutosSemanaPage()
        {
            InitializeComponent();

            AplicarTema();
        }

        /// <summary>
        /// Only the Escuro and Claro themes are handled; any other value leaves the default
        /// colours.
        /// </summary>
        async void AplicarTema()
        {
            if (App.APP_THEME == TEMA.Escuro)
            {
                dg.BackgroundColor = Color.FromHex("#323232");
                // Hiding and then showing the navigation bar again makes it redraw with the
                // current theme.
                NavigationPage.SetHasNavigationBar(this, false);
                NavigationPage.SetHasNavigationBar(this, true);
                chart.ColorModel.ColorPalette = ChartColorPalette.Natural;
                chart.BackgroundColor = Color.FromHex("#323232");
                return;
            }
            if (App.APP_THEME == TEMA.Claro)
            {
                dg.BackgroundColor = Color.FromHex("#E4E7E9");
                NavigationPage.SetHasNavigationBar(this, false);
                NavigationPage.SetHasNavigationBar(this, true);
                chart.ColorModel.ColorPalette = ChartColorPalette.BrightPastel;
                chart.BackgroundColor = Color.FromHex("#E4E7E9");
                return;
            }
        }
        async void _criarGrafico(object sender, EventArgs e)
        {
            // Clearing first keeps each refresh from stacking a second set of series on the chart.
            chart.Series.Clear();
            chart.PrimaryAxis = new CategoryAxis
            {
                LabelPlacement = LabelPlacement.BetweenTicks,
                EdgeLabelsDrawingMode = EdgeLabelsDrawingMode.Shift,
                LabelStyle = new ChartAxisLabelStyle
                {
                    Font = Font.BoldSystemFontOfSize(NamedSize.Micro),
                    LabelFormat = "#,##0",
                    TextColor = Color.White,
                },
            };
            // Uses the same day in the app's time zone (UTC shifted by utils.TimeZone hours),
            // fixed at 06:00. The date-only string is parsed back by Convert.ToDateTime with the
            // current culture, so the format must round-trip in that culture.
            DateTime dt = Convert.ToDateTime(DateTime.UtcNow.AddHours(Logica.utils.TimeZone).ToShortDateString() + " 06:00:00");
            dt = Logica.utils.RetornaInicioSemana(dt);
            // The second argument is the weekday number of the week start returned by
            // RetornaInicioSemana, not of today.
            List<VendasPorProdutosSemana> tabela = await Logic.RetornarVendasPorProdutoSemana(dt, Convert.ToInt32(dt.DayOfWeek));

            foreach (var linha in Enum.GetValues(typeof(TipoGraficoSemanal)).Cast<Logica.TipoGraficoSemanal>())
            {
                // Only enum values 0 to 4 become series; any larger member is skipped. Each kept
                // member's name must match a property of VendasPorProdutosSemana, because it is
                // used as the Y binding path.
                if(Convert.ToInt32(linha) > 4)
                    continue;

                var serie = new ColumnSeries()
                {
                    ItemsSource = tabela,
                    XBindingPath = "IDProduto",
                    YBindingPath = linha.ToString(),
                    AdornmentsInfo = new ChartAdornmentInfo { ShowLabel = true, SegmentColor = Color.Transparent, LabelPosition = AdornmentsLabelPosition.Outer, Font=Font.SystemFontOfSize(NamedSize.Micro) , LabelTemplate=new DataTemplate(() =>
                    {
                        Label lbl = new Label()
                        {
                            TextColor = Color.White
                        };
                        lbl.SetBinding(Label.TextProperty, "YData");
                        return lbl;
                    })},
                    EnableDataPointSelection = true,
                    EnableTooltip = true,
                };
                serie.DataPointSelectionColor = Logica.utils.RetornarCorPorDiaSemana(linha);
                serie.Label = linha.ToString();
                serie.XBindingPath = "IDProduto";
                chart.Series.Add(serie);
            }

            dg.ItemsSource = tabela;
        }

        /// <summary>
        /// This runs the same load as the event handler. Because it is async void, the call returns
        /// before the data arrives, and errors are not passed back to the caller.
        /// </summary>
        public void AtualizarLista()
        {
            _criarGrafico(null, null);
        }
    }
}
