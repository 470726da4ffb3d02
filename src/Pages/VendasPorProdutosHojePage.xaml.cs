using System;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using S9MobileViewApp.Exceptions;
using S9MobileViewApp.ViewModel;

namespace S9MobileViewApp.Pages
{
    public partial class VendasPorProdutosHojePage : ContentPage, IPageListaGrafico
    {
        public bool Carregou { get; private set; }

        public VendasPorProdutosViewModel ViewModel
        {
            get { return BindingContext as VendasPorProdutosViewModel; }
        }

        CancellationTokenSource cancellationTokenSource;

        public VendasPorProdutosHojePage(VendasPorProdutosViewModel viewModel)
        {
            InitializeComponent();

            BindingContext = viewModel;

            dg.IsPullToRefreshEnabled = true;
            dg.RefreshCommand = new Command(() =>
            {
                Filtrar_Interno();
                // Filtrar_Interno is not awaited, so the spinner is cleared as soon as the load
                // starts, not when it finishes.
                dg.IsRefreshing = false;
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            cancellationTokenSource?.Cancel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Once a load has succeeded, returning to the page does not reload; refreshing is left
            // to pull-to-refresh or the button.
            if (Carregou)
            {
                return;
            }
            Filtrar_Interno();
        }

        void Filtrar(object sender, EventArgs e)
        {
            Filtrar_Interno();
            this.Registrar_Evento("Atualizou Dados");
        }


        async void Filtrar_Interno()
        {
            ViewModel.DataInicio = DateTime.Now.Date;
            ViewModel.DataFinal = DateTime.Now.Date;

            // A load already in progress makes this call return, so pull-to-refresh, the button
            // and OnAppearing never start a second concurrent Filtrar; the dates above are still
            // reset to today.
            if (cancellationTokenSource != null) { return; }
            try
            {
                cancellationTokenSource = new CancellationTokenSource();
                await ViewModel.Filtrar(cancellationTokenSource.Token);
                Carregou = true;
                OnPropertyChanged(nameof(Carregou));
            }
            catch (Exception ex) when (ex.ExceptionPermitida())
            {
            }
            catch when (cancellationTokenSource.IsCancellationRequested)
            {
                Carregou = false;
                OnPropertyChanged(nameof(Carregou));
            }
            catch (Exception ex) when (ex.ExceptionSemAcesso())
            {
                await this.DisplayAlert("A conexão com o servidor foi perdida.");
            }
            catch (Exception ex)
            {
                await this.DisplayAlert(ex.Message);
            }
            finally
            {
                // Clearing the source in finally is what lets the next call through the guard
                // above; a cancel after this point has nothing to cancel.
                cancellationTokenSource = null;
            }
        }

        async void Grafico(object sender, EventArgs e)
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

        void CategoryAxis_LabelCreated(object sender, Syncfusion.SfChart.XForms.ChartAxisLabelEventArgs e)
        {
            // A null label becomes empty before truncation; phones keep 25 characters, other
            // idioms 50.
            e.LabelContent = (e.LabelContent ?? "").Truncate(Device.Idiom == TargetIdiom.Phone ? 25 : 50);
        }

        ListView IPageListaGrafico.Lista { get { return dg; } }
        Syncfusion.SfChart.XForms.SfChart IPageListaGrafico.Grafico => chart;
        ToolbarItem IPageListaGrafico.BtnGrafico => BtnGrafico;
    }
}
