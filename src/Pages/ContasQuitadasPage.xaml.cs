using System;
using System.Threading;
using System.Threading.Tasks;
using S9MobileViewApp.ViewModel;
using S9MobileViewApp.Exceptions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace S9MobileViewApp.Pages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContasQuitadasPage : ContentPage {
        public bool Carregou { get; private set; }
        public ContasQuitadasViewModel ViewModel { get; }
        private CancellationTokenSource cancellationTokenSource;

        public ContasQuitadasPage(ContasQuitadasViewModel viewModel) {
            InitializeComponent();
            ViewModel = viewModel;
            BindingContext = ViewModel;
            dg.IsPullToRefreshEnabled = true;
            dg.RefreshCommand = new Command(() => {
                Filtrar_Interno();
                // Filtrar_Interno returns at its first await, so this runs as soon as loading
                // starts rather than when it ends.
                dg.IsRefreshing = false;
            });
        }
        protected override void OnDisappearing() {
            base.OnDisappearing();
            // A cancelled load clears Carregou, unless ExceptionPermitida matches first, so the
            // list is fetched again when the page reappears.
            cancellationTokenSource?.Cancel();
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            if (!Carregou) {
                Filtrar_Interno();
            }
        }
        private void Filtrar(object sender, EventArgs e) {
            Filtrar_Interno();
            this.Registrar_Evento("Atualizou dados");
        }

        private async void Filtrar_Interno() {
            // A non-null token source marks a load in progress, and the same field is shared with
            // paging, so a refresh or filter started while a page loads is ignored.
            if (cancellationTokenSource != null) {
                return;
            }
            try {
                cancellationTokenSource = new CancellationTokenSource();
                await ViewModel.Filtrar(cancellationTokenSource.Token);
                // This is set only after a successful load, so after an error OnAppearing tries
                // again.
                Carregou = true;
                OnPropertyChanged(nameof(Carregou));
            }
            catch (Exception ex) when (ex.ExceptionPermitida()) {
            }
            catch (Exception) when (cancellationTokenSource.IsCancellationRequested) {
                Carregou = false;
                OnPropertyChanged(nameof(Carregou));
            }
            catch (Exception ex) when (ex.ExceptionSemAcesso()) {
                await this.DisplayAlert("A conexão com o servidor foi perdida.");
            }
            catch (Exception ex) {
                await this.DisplayAlert(ex.Message);
            }
            finally {
                // Clearing it even after a failure lets later loads start.
                cancellationTokenSource = null;
            }
        }

        private async void ItemAppearing(object sender, ItemVisibilityEventArgs e) {
            // Caso seja o último item da lista então carregada em tela e se existir uma próxima página
            if (e.Item == ViewModel.Ultimo_Item_Lista && ViewModel.Tem_Proxima_Pagina) {
                // Aguarda 200ms. Caso mais algum item já for invocado este método novamente, então o efeito do Delay é cancelado.
                // O efeito somente fica quando o usuário demora ao rolar a tela para visualizar o último item da lista (quando o item carrega).
                await Task.Delay(200);
                // Cancela a execução caso já esteja executando outra instância deste método
                if (cancellationTokenSource != null) {
                    return;
                }

                // The busy check comes after the delay, so a load begun during those 200ms makes
                // this call give up.
                try {
                    cancellationTokenSource = new CancellationTokenSource();
                    await ViewModel.ProximaPagina(cancellationTokenSource.Token);
                }
                catch (Exception ex) when (ex.ExceptionPermitida()) {
                }
                catch (Exception) when (cancellationTokenSource.IsCancellationRequested) {
                }
                catch (Exception ex) when (ex.ExceptionSemAcesso()) {
                    await this.DisplayAlert("A conexão com o servidor foi perdida.");
                }
                catch (Exception ex) {
                    await this.DisplayAlert(ex.Message);
                }
                finally {
                    cancellationTokenSource = null;
                }
            }
        }
    }
}
