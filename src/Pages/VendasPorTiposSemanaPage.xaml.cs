using S9MobileViewApp.Base;
using S9MobileViewApp.Base.Views;
using S9MobileViewApp.ViewModel;
using Jalsarix.Toolkit.XamarinForms.Mvvm;
using Syncfusion.SfChart.XForms;
using System;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using S9MobileViewApp.Helpers;

namespace S9MobileViewApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendasPorTiposSemanaPage : ContentPage, IPageListaGrafico
    {
        CancellationTokenSource cancellationTokenSource;
        public bool Carregou { get; private set; }

        public VendasTipoViewModel ViewModel { get; }

        public VendasPorTiposSemanaPage(VendasTipoViewModel viewModel)
        {
            InitializeComponent();
            ViewModel = viewModel;
            BindingContext = viewModel;
            dg.IsPullToRefreshEnabled = true;
            dg.RefreshCommand = new Command(() =>
            {
                Filtrar_Interno();
                // Filtrar_Interno is async void and is not awaited, so the spinner is cleared
                // before loading finishes.
                dg.IsRefreshing = false;
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cancels the load still running when the page is hidden. The cancellation surfaces as
            // an exception in Filtrar_Interno and is shown as an alert.
            cancellationTokenSource?.Cancel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (Carregou) return;
            Filtrar_Interno();
        }

        async void Filtrar_Interno()
        {
            try
            {
                // Loading runs only once: after a successful load this returns at once, so
                // pull-to-refresh and the refresh button both do nothing later. A failed load
                // leaves Carregou false, so the next appearance tries again.
                if (Carregou) return;
                await this.BeginLoading();
                // A new source is made for each load, so OnDisappearing cancels only the most
                // recent one.
                cancellationTokenSource = new CancellationTokenSource();
                await ViewModel.CarregarAsync(cancellationTokenSource.Token);

                dg.ItemsSource = ViewModel.Dados;

                // Series are rebuilt from scratch so that a reload does not stack duplicate series
                // on top of the old ones.
                chart.Series.Clear();
                foreach (var item in ViewModel.MosaicoSemana)
                    chart.Series.Add(new StackingColumnSeries
                    {
                        ShowTooltip = true,
                        LegendIcon = ChartLegendIcon.Rectangle,
                        ColorModel = new ChartColorModel
                        {
                            Palette = ChartColorPalette.Custom,
                        },
                        XBindingPath = "OrdenacaoAnoDia",
                        YBindingPath = "TotalValorFiscalFinal",

                    });
                Carregou = true;
            }
            catch (Exception ex)
            {
                await this.DisplayAlert(ex.Message);
            }
            finally
            {
                await this.EndLoading();
            }
        }

        void Filtrar(object sender, EventArgs e)
        {
            Filtrar_Interno();

            this.Registrar_Evento("Atualizou Dados");
        }

        private async void Grafico(object sender, EventArgs e)
        {
            try
            {
                await this.ToogleGrafico();
            }
            catch (Exception ex)
            {
                await this.DisplayAlert(ex.Message);
            }
        }

        private void CategoryAxis_LabelCreated(object sender, ChartAxisLabelEventArgs e)
        {
            e.LabelContent = (e.LabelContent ?? "").Truncate(Device.Idiom == TargetIdiom.Phone ? 25 : 50);
        }
        

        ListView IPageListaGrafico.Lista => dg;

        SfChart IPageListaGrafico.Grafico => chart;

        ToolbarItem IPageListaGrafico.BtnGrafico => this.BtnGrafico;
    }
}
