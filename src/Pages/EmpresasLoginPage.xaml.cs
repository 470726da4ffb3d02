/*
 * Code-behind for a Xamarin.Forms page that lists saved company logins bound to
 * EmpresaLoginViewModel. Each time the page appears it reloads the companies, and on the first
 * load of a page instance it may show a one-time setup notice tracked in local settings.
 * Context-menu handlers edit or remove the row's company, and a button pushes the add-company
 * page. Tapping a row validates the company through the view model and then logs in through
 * LoginManager, with boolean flags blocking overlapping runs.
 */
using FFImageLoading.Forms;
using S9MobileViewApp.Converters;
using S9MobileViewApp.Exceptions;
using S9MobileViewApp.LocalStorage;
using S9MobileViewApp.Model;
using S9MobileViewApp.ViewModel;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Ioc;

namespace S9MobileViewApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmpresasLoginPage : ContentPage
    {
        public EmpresaLoginViewModel ViewModel { get; }
        public LoginManager LoginManager { get; }
        /// <summary>
        /// Set while a navigation or login await is in progress, so repeated taps are ignored.
        /// </summary>
        private bool _adicionandoEmpresa = false;
        private bool _selecionandoEmpresa = false;
        public ConfiguracoesGeraisLocalStorage ConfiguracoesGeraisStorage { get; }

        public bool Carregou { get; private set; } = false;

        public EmpresasLoginPage(EmpresaLoginViewModel viewModel,
                                 LoginManager loginManager,
                                 IObtemVersao obtemVersao,
                                 ConfiguracoesGeraisLocalStorage configuracoesGeraisStorage)
        {
            InitializeComponent();
            ViewModel = viewModel;
            BindingContext = viewModel;
            LoginManager = loginManager;
            ConfiguracoesGeraisStorage = configuracoesGeraisStorage;
            LblVersao.Text = string.Format("V {0}", obtemVersao.Versao);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CarregarDadosIniciais();
        }

        /// <summary>
        /// The catch shows any error from the fetch or storage as an alert, so nothing escapes this
        /// async void method.
        /// </summary>
        async void CarregarDadosIniciais()
        {
            try
            {
                {
                    await ViewModel.BuscarEmpresas();
                    // The company list reloads on every appearance, for example after returning
                    // from the add-company page, but the steps below run once per page instance.
                    if (Carregou) return;
                    Carregou = true;

                    if (!await ConfiguracoesGeraisStorage.GetValue<bool>("mostraravisoinicial"))
                    {
                        // The flag is stored before the alert is shown, so the notice appears only
                        // while the stored setting is false.
                        await ConfiguracoesGeraisStorage.SetValue("mostraravisoinicial", true);
                        await this.DisplayAlert("Lembre-se de instalar e configurar o Shop Control 9 - Mobile View (Sync) no servidor do Shop 9 antes de iniciar o app para celular/tablet.");
                    }
                }
            }
            catch (Exception e)
            {
                await this.DisplayAlert(e.Message);
            }
        }

        public async void BtnEditarEmpresaClicked(object sender, EventArgs e)
        {
            MenuItem botao = sender as MenuItem;

            if (botao == null) return;

            // A context-menu item's BindingContext is the list row's EmpresaLogin; any other
            // sender or context is ignored.
            var conta = botao.BindingContext as EmpresaLogin;

            if (conta == null) return;

            var page = Resolver.Resolve<AdicionaEmpresaPage>();
            page.ViewModel.EditarEmpresa(conta);

            await Navigation.PushAsync(page);
        }

        public async void BtnRemoverEmpresaClicked(object sender, EventArgs e)
        {
            MenuItem botao = sender as MenuItem;

            if (botao == null) return;

            var conta = botao.BindingContext as EmpresaLogin;

            if (conta == null) return;

            // The company is removed only when the user answers "Sim".
            if (await DisplayAlert("Atenção", string.Format("Deseja realmente remover a empresa '{0}'?", conta.Nome), "Sim", "Não"))
                await ViewModel.Remover(conta);
        }

        public async void BtnAdicionaEmpresaClicked(object sender, EventArgs e)
        {
            if (_adicionandoEmpresa) return;

            _adicionandoEmpresa = true;

            try
            {
                var page = Resolver.Resolve<AdicionaEmpresaPage>();
                await Navigation.PushAsync(page);
            }
            finally
            {
                // Reset in finally so a failed push does not leave the button blocked.
                _adicionandoEmpresa = false;
            }
        }

        public async void ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var empresa = e.Item as EmpresaLogin;

            if (empresa == null)
                return;

            if (_selecionandoEmpresa)
                return;

            _selecionandoEmpresa = true;

            try
            {
                // If Validar throws, LogarEmpresa is skipped and the message is shown instead.
                await ViewModel.Validar(empresa);

                await LoginManager.LogarEmpresa(empresa);
            }
            catch (Exception ex) when (Util.ExceptionSemAcesso(ex))
            {
                // Exceptions that Util.ExceptionSemAcesso matches get this fixed message; any
                // other exception falls through to show its own message.
                await this.DisplayAlert("A conexão com o servidor foi perdida.");
            }
            catch (Exception ex)
            {
                await this.DisplayAlert(ex.Message);
            }
            finally
            {
                _selecionandoEmpresa = false;
            }
        }
    }
}
