/*
 * Runs an employee login screen. The code field accepts only text that parses as an integer and
 * passes that value to the view model. Pressing return moves focus from the code field to the
 * password field and then submits. Submitting asks the view model for a login result, hands it to
 * the login manager and shows any exception message in an alert. On first appearance the page
 * loads remembered employee data once and ignores any failure.
 */
using System;
using S9MobileViewApp.Exceptions;
using S9MobileViewApp.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Ioc;

namespace S9MobileViewApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FuncionariosLoginPage : ContentPage
    {
        /// <summary>
        /// Set on first appearance so the remembered employee is loaded only once, not each time
        /// the page returns to view.
        /// </summary>
        private bool _carregou = false;
        public FuncionarioLoginViewModel ViewModel { get; }
        public LoginManager LoginManager { get; }

        public FuncionariosLoginPage(FuncionarioLoginViewModel viewModel, LoginManager loginManager)
        {
            InitializeComponent();
            ViewModel = viewModel;
            BindingContext = viewModel;
            LoginManager = loginManager;

            // Eventos do Codigo
            codigo.TextChanged += Codigo_TextChanged;
            codigo.Completed += Codigo_Completed;

            // Eventos do Senha
            senha.Completed += Senha_Completed;
        }

        private void Senha_Completed(object sender, EventArgs e)
        {
            logar();
        }

        private void Codigo_Completed(object sender, EventArgs e)
        {
            senha.Focus();
        }

        protected override async void OnAppearing()
        {
            // Focus is set on every appearance, before the once-only guard returns.
            codigo.Focus();

            if (_carregou)
                return;

            _carregou = true;

            try
            {
                await ViewModel.CarregarFuncionarioLembrar();
            }
            catch
            {
            }
        }

        private void Codigo_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.NewTextValue))
            {
                // An empty field clears Codigo to null rather than 0.
                ViewModel.Codigo = null;
                return;
            }

            int codigoValue;
            bool intConvertido = int.TryParse(e.NewTextValue, out codigoValue);

            if (intConvertido)
                ViewModel.Codigo = codigoValue;
            else
            {
                // Non-integer input, including values too large for int, is reverted. Typing "12a"
                // restores "12", which raises TextChanged again and then parses.
                codigo.Text = e.OldTextValue;
                return;
            }
        }

        private void BtnLogin_Clicked(object sender, EventArgs e)
        {
            logar();
        }

        private void SwitchLabel_Clicked(object sender, EventArgs e)
        {
            SwitchSalvar.IsToggled = !SwitchSalvar.IsToggled;
        }

        /// <summary>
        /// LogarFuncionario runs only if Logar returns without throwing. Any failure only shows its
        /// message.
        /// </summary>
        private async void logar()
        {
            try
            {
                var result = await ViewModel.Logar();
                await LoginManager.LogarFuncionario(result);
            }
            catch (CampoObrigatorioBrancoException ce)
            {
                await this.DisplayAlert(ce.Message);
                return;
            }
            catch (Exception ex)
            {
                await this.DisplayAlert(ex.Message);
                return;
            }
        }

        private async void TrocarEmpresaClicked(object sender, EventArgs e)
        {
            try
            {
                // Desloga a Empresa info
                await Resolver.Resolve<LoginManager>().LimparEmpresa();
            }
            catch (Exception ex)
            {
                await this.DisplayAlert(ex.Message);
            }
        }
    }
}
