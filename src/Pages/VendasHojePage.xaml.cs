using S9MobileViewApp.Exceptions;
using S9MobileViewApp.Model;
using S9MobileViewApp.ViewModel;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Ioc;

namespace S9MobileViewApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendasHojePage : ContentPage
    {
        /// <summary>
        /// Non-null only while a load or next-page fetch is running; doubles as the busy flag so
        /// only one request is in flight at a time.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource = null;

        public bool Carregou { get; private set; } = false;
        public VendasViewModel ViewModel { get; }

        public VendasHojePage(VendasViewModel viewModel)
        {
            InitializeComponent();

            BindingContext = viewModel;
            ViewModel = viewModel;

            Lista.IsPullToRefreshEnabled = true;

            Lista.RefreshCommand = new Command(
            () =>
            {
                this.FiltrarInterno();
                // FiltrarInterno is async void and returns at its first await, so the spinner is
                // hidden before the data arrives.
                Lista.IsRefreshing = false;
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Stops any running load or page fetch when the page is hidden.
            cancellationTokenSource?.Cancel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Returning to this page, e.g. back from product details, keeps the loaded list
            // instead of reloading.
            if (Carregou)
                return;

            this.FiltrarInterno();
        }

        private void Filtrar(object sender, EventArgs e)
        {
            this.FiltrarInterno();

            this.Registrar_Evento("Atualizou dados");
        }

        private async void FiltrarInterno()
        {
            // A second refresh or scroll during a running load is dropped, not queued.
            if (cancellationTokenSource != null)
                return;

            try
            {
                cancellationTokenSource = new CancellationTokenSource();
                await ViewModel.Filtrar(cancellationTokenSource.Token);
                Carregou = true;

                this.OnPropertyChanged("Carregou");
            }
            catch (Exception ex) when (ex.ExceptionPermitida())
            {
            }
            catch (Exception ex) when (cancellationTokenSource.IsCancellationRequested)
            {
                Carregou = false;
                this.OnPropertyChanged("Carregou");
            }
            catch (Exception ex) when (ex.ExceptionSemAcesso())
            {
                await this.DisplayAlert("A conexão com o servidor foi perdida.");
                return;
            }
            catch (Exception ex)
            {
                await this.DisplayAlert(ex.Message);
                return;
            }
            finally
            {
                // Cleared on every exit path, including alerts and cancellation, so later loads
                // are never blocked.
                cancellationTokenSource = null;
            }
        }

        private async void Dg_GridTapped(object sender, ItemTappedEventArgs e)
        {
            //Retorna o item clicado
            Movimento movimento = e.Item as Movimento;

            if (movimento == null)
                return;

            VendaProdutosPage vendaProdutosPage = Resolver.Resolve<VendaProdutosPage>();

            vendaProdutosPage.Movimento = movimento;

            // Prefer the branch already known to the view model; if it is absent, one is built
            // from the sale's own branch fields.
            Filiais filial = ViewModel.Filiais.Where(f => f.Ordem == movimento.Ordem_Filial).FirstOrDefault();

            if (filial == null)
            {
                filial = new Filiais
                {
                    Codigo = movimento.Codigo_Filial,
                    Nome = movimento.Nome_Filial,
                    Ordem = movimento.Ordem_Filial
                };
            }

            vendaProdutosPage.Filial = filial;

            await Navigation.PushAsync(vendaProdutosPage);

            this.Registrar_Evento("Selecionou sequência");
        }

        private async void ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Fires only when the last loaded row scrolls into view and the view model reports
            // another page.
            if (e.Item == ViewModel.Ultimo_Item_Lista && ViewModel.Tem_Proxima_Pagina)
            {
                //Dar um tempo para evitar cliques consecutivos
                await Task.Delay(200);

                // Checked after the delay, so a load started during the wait cancels this fetch.
                if (cancellationTokenSource != null)
                    return;

                try
                {
                    cancellationTokenSource = new CancellationTokenSource();
					await ViewModel.ProximaPagina(cancellationTokenSource.Token);
                }
                catch (Exception ex) when (ex.ExceptionPermitida())
                {
                }
                catch (Exception ex) when (cancellationTokenSource.IsCancellationRequested)
                {
                }
                catch (Exception ex) when (ex.ExceptionSemAcesso())
                {
                    await this.DisplayAlert("A conexão com o servidor foi perdida.");
                    return;
                }
                catch (Exception ex)
                {
                    await this.DisplayAlert(ex.Message);
                    return;
                }
                finally
                {
                    cancellationTokenSource = null;
                }
            }
        }
    }
}
