using System;
using System.Linq;
using System.Threading;
using S9MobileViewApp.Exceptions;
using S9MobileViewApp.Extensions;
using S9MobileViewApp.Model;
using S9MobileViewApp.ViewModel;
using Xamarin.Forms;
using XLabs.Ioc;

namespace S9MobileViewApp.Pages
{
    public partial class DevolucoesHojePage : ContentPage
    {
        private CancellationTokenSource cancellationTokenSource;

        public bool Carregou { get; private set; }
        public DevolucoesViewModel ViewModel { get; }

        public DevolucoesHojePage(DevolucoesViewModel viewModel)
        {
            InitializeComponent();
            BindingContext = viewModel;
            ViewModel = viewModel;

            Lista.IsPullToRefreshEnabled = true;
            Lista.RefreshCommand = new Command(() => { FiltrarInterno();
                                                       // FiltrarInterno returns at its first await, so the
                                                       // spinner is hidden without waiting for the load to
                                                       // finish.
                                                       Lista.IsRefreshing = false; });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cancelling stops a running load when the user navigates away; its catch handler then
            // clears Carregou.
            cancellationTokenSource?.Cancel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Only the first successful load runs automatically; later appearances keep the
            // existing rows until the user refreshes.
            if (Carregou) return;
            FiltrarInterno();
        }

        private void Filtrar(object sender, EventArgs e)
        {
            FiltrarInterno();
            this.Registrar_Evento("Atualizou dados");
        }

        private async void FiltrarInterno()
        {
            // A non-null source means a load or page fetch is already running, so this call is
            // dropped rather than queued; the same field gates ItemAppearing, so a refresh and a
            // next-page fetch never overlap.
            if (cancellationTokenSource != null) return;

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
            catch (Exception) when (cancellationTokenSource.IsCancellationRequested)
            {
                // A load cancelled by leaving the page is marked as not loaded, so OnAppearing
                // retries it when the page shows again.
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
                // Clearing the source here, on every outcome, is what lets the next refresh or
                // page fetch start; leaving it set would block loading for the rest of the page's
                // life.
                cancellationTokenSource = null;
            }
        }


        private async void Dg_GridTapped(object sender, ItemTappedEventArgs e)
        {
            var movimento = e.Item as Movimento;
            if (movimento == null) return;

            var vendaProdutosPage = Resolver.Resolve<VendaProdutosPage>();
            vendaProdutosPage.Movimento = movimento;
            // When the row's branch is not in the loaded list, a branch is built from the row's
            // own fields so the details page always gets one.
            vendaProdutosPage.Filial = ViewModel.Filiais.Where(f => f.Ordem == movimento.Ordem_Filial).FirstOrDefault()
                                   ?? new Filiais { Codigo = movimento.Codigo_Filial, Nome = movimento.Nome_Filial, Ordem = movimento.Ordem_Filial };
            await Navigation.PushAsync(vendaProdutosPage);
            this.Registrar_Evento("Selecionou sequência");

        }

        private async void ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item == ViewModel.Ultimo_Item_Lista && ViewModel.Tem_Proxima_Pagina)
            {
                // The short delay lets the appearing burst settle before the next-page fetch is
                // attempted.
                await System.Threading.Tasks.Task.Delay(200);


                if (cancellationTokenSource != null) return;

                try
                {
                    cancellationTokenSource = new CancellationTokenSource();
                    await ViewModel.ProximaPagina(cancellationTokenSource.Token);
                }
                catch (Exception ex) when (ex.ExceptionPermitida())
                {
                }
                catch (Exception) when (cancellationTokenSource.IsCancellationRequested)
                {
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
                    cancellationTokenSource = null;
                }
            }
        }
    }
}
