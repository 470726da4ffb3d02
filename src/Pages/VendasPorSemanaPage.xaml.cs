using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using S9MobileViewApp.Exceptions;
using S9MobileViewApp.ViewModel;
using XLabs.Ioc;
using Xamarin.Forms;
using Syncfusion.SfChart.XForms;
using S9MobileViewApp.Model;


namespace S9MobileViewApp.Pages
{
    public partial class VendasPorSemanaPage : ContentPage, IPageListaGrafico
    {
        private CancellationTokenSource cancellationTokenSource;
        public bool Carregou { get; private set; }

        /// <summary>
        /// Null when the BindingContext is not a VendasProdutosSemanaViewModel.
        /// </summary>
        public VendasProdutosSemanaViewModel ViewModel
        {
            get { return BindingContext as VendasProdutosSemanaViewModel; }
        }

        public VendasPorSemanaPage(VendasProdutosSemanaViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = viewModel;

            dg.IsPullToRefreshEnabled = true;
            dg.RefreshCommand = new Command(() =>
            {
                Filtrar_Interno();
                // Filtrar_Interno is not awaited, so the pull indicator is cleared as soon as the
                // load starts, not when it ends.
                dg.IsRefreshing = false;
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cancels a load still running when the page leaves; the cancellation branch then
            // resets Carregou so the data is loaded again on return.
            cancellationTokenSource?.Cancel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Data is loaded only on the first successful display; later appearances keep what is
            // shown until the user refreshes.
            if (Carregou) return;
            Filtrar_Interno();
        }

        private void Filtrar(object sender, EventArgs e)
        {
            Filtrar_Interno();
            this.Registrar_Evento("Atualizou Dados");
        }

        private async void Filtrar_Interno()
        {
            // A non-null token source means a load is in flight, so a second refresh (pull, tap or
            // reappearing) is ignored rather than run in parallel.
            if (cancellationTokenSource != null) return;
            try
            {
                cancellationTokenSource = new CancellationTokenSource();
                await ViewModel.Filtrar(cancellationTokenSource.Token);

                Carregou = true;
                OnPropertyChanged(nameof(Carregou));
            }
            catch (Exception ex) when (ex.ExceptionPermitida())
            { }
            catch (Exception cancelEx) when (cancellationTokenSource.IsCancellationRequested)
            {
                Carregou = false;
                OnPropertyChanged(nameof(Carregou));
            }
            catch (Exception exNet) when (exNet.ExceptionSemAcesso())
            {
                await this.DisplayAlert("A conexão com o servidor foi perdida.");
            }
            catch (Exception ex)
            {
                await this.DisplayAlert(ex.Message);
            }
            finally
            {
                // Cleared on every outcome so the next refresh is accepted; if this were skipped,
                // the guard above would block all later loads.
                cancellationTokenSource = null;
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

        private async void Dg_GridTapped(object sender, ItemTappedEventArgs e)
        {
            var item = e.Item as VendasPorProdutosSemana;
            // Taps on items of any other type open nothing.
            if (item == null)
                return;

            var detalhes = new VendasPorSemanaDetalhadoPage(item);

            await Navigation.PushAsync(detalhes);

            this.Registrar_Evento("Selecionou semana");
        }

        #region IPageListaGrafico
        ListView IPageListaGrafico.Lista { get { return dg; } }

        SfChart IPageListaGrafico.Grafico { get { return chart; } }

        ToolbarItem IPageListaGrafico.BtnGrafico { get { return BtnGrafico; } }
        #endregion
    }
}
