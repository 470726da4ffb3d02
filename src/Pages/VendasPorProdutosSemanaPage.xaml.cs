using S9MobileViewApp.ViewModel;
using System;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace S9MobileViewApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendasPorProdutosSemanaPage : IPageListaGrafico
    {
        /// <summary>
        /// Each load replaces this source, and an earlier load is cancelled first, so only the
        /// newest request keeps running.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        public bool Carregou { get; private set; }

        public VendasPorProdutosViewModel ViewModel => BindingContext as VendasPorProdutosViewModel;

        public VendasPorProdutosSemanaPage(VendasPorProdutosViewModel viewModel)
        {
            InitializeComponent();

            BindingContext = viewModel;

            dg.IsPullToRefreshEnabled = true;
            dg.RefreshCommand = new Command(() =>
            {
                Filtrar_Interno();
                // Clears the spinner right away, because Filtrar_Interno is async void and cannot
                // be awaited.
                dg.IsRefreshing = false;
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Stops the running load when the page closes.
            cancellationTokenSource?.Cancel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Only the first appearance loads; returning to the page keeps the data until a
            // refresh.
            if (Carregou)
            {
                return;
            }

            Filtrar_Interno();
        }

        private void Filtrar(object sender, EventArgs e)
        {
            Filtrar_Interno();
            this.Registrar_Evento("Atualizou Dados");
        }

        private async void Filtrar_Interno()
        {
            cancellationTokenSource?.Cancel();
            cancellationTokenSource = new CancellationTokenSource();

            try
            {
                await this.Carregando(ViewModel.CarregarServico, cancellationTokenSource.Token);
            }
            catch (Exception ex)
            {
                await this.DisplayAlert(ex.Message);
            }
            finally
            {
                // Set in finally, so a failed or cancelled load still counts as loaded and is not
                // retried on the next appearance.
                Carregou = true;
            }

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

        ListView IPageListaGrafico.Lista => dg;
        Syncfusion.SfChart.XForms.SfChart IPageListaGrafico.Grafico => chart;
        ToolbarItem IPageListaGrafico.BtnGrafico => BtnGrafico;

        private void CategoryAxis_LabelCreated(object sender, Syncfusion.SfChart.XForms.ChartAxisLabelEventArgs e)
        {
            // A null label becomes empty before truncation; phones allow 25 characters, other
            // idioms 50.
            e.LabelContent = (e.LabelContent ?? "").Truncate(Device.Idiom == TargetIdiom.Phone ? 25 : 50);
        }
    }
}
