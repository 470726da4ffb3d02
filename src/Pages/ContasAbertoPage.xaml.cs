using S9MobileViewApp.Exceptions;
using S9MobileViewApp.Flurl;
using S9MobileViewApp.ViewModel;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace S9MobileViewApp.Pages
{
    public partial class ContasAbertoPage : ContentPage
    {
        CancellationTokenSource cancellationTokenSource;

        public bool Carregou { get; private set; }

        public ContasAbertoViewModel ViewModel { get; }

        public ContasAbertoPage(ContasAbertoViewModel viewModel)
        {
            InitializeComponent();
            ViewModel   = viewModel;
            BindingContext = ViewModel;
            dg.IsPullToRefreshEnabled = true;
            dg.RefreshCommand = new Command(() =>
            {
                Filtrar_Interno();
                // Filtrar_Interno is not awaited, so the spinner is cleared as soon as the load
                // starts, not when it ends.
                dg.IsRefreshing = false;
            });

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Cancelling here makes the running load end in the cancellation branch, which resets
            // Carregou so the list loads again on the next OnAppearing.
            cancellationTokenSource?.Cancel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Once a load has completed, returning to the page keeps the current list instead of
            // reloading.
            if (Carregou)
                return;

            Filtrar_Interno();
        }

        void Filtrar(object sender, EventArgs e)
        {
            Filtrar_Interno();
            this.Registrar_Evento("Atualizou dados");
        }

        async void Filtrar_Interno()
        {
            // A non-null source means a load is still running; this guard lets only one load or
            // page fetch run at a time. Pull-to-refresh, the button and OnAppearing all land here.
            if (cancellationTokenSource is object)
                return;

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
                // Clearing the source in finally reopens the guard for both loads and page
                // fetches, whatever the outcome.
                cancellationTokenSource = null;
            }
        }

        async void ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item == ViewModel.Ultimo_Item_Lista && ViewModel.Tem_Proxima_Pagina)
            {
                // The short delay lets a load that is starting claim the source first, so the
                // guard below skips the page fetch.
                await Task.Delay(200);

                if (cancellationTokenSource is object)
                    return;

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
                    // A cancelled fetch can fail with an unrelated exception; its message is not
                    // shown.
                    if (cancellationTokenSource?.IsCancellationRequested != true)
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
