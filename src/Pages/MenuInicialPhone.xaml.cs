/*
 * Main menu page for phones. Each report button hands a page type to Navigate, which wraps it in a
 * PrincipalPage, registers that page in App.Container and pushes it modally. The switch-user and
 * switch-company buttons ask for confirmation and then clear the login through LoginManager. Save
 * stores, under the key "modal", the identifier of the page open inside the current modal, or 0
 * when there is none.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace S9MobileViewApp.Pages
{
    public partial class MenuInicialPhone : ContentPage, IPageSavedInstance
    {
        /// <summary>
        /// Set while Navigate is pushing a page, so extra taps during the push return early instead
        /// of stacking more modals.
        /// </summary>
        private bool _carregandoNovaPagina = false;

        public MenuInicialPhone(ViewModel.MenuPrincipalViewModel viewModel, Model.MobileViewStatus status, IObtemVersao obtemVersao)
        {
            Status = status;

            InitializeComponent();

            BindingContext = viewModel;
            // LblVersao is a named XAML element, so it is only assigned after InitializeComponent
            // has run.
            LblVersao.Text = $"V {obtemVersao.Versao}";
        }

        public Model.MobileViewStatus Status { get; }        

        private void VendasHojeClicked(object sender, EventArgs e)
        {
            Navigate(typeof(VendasHojePage));
        }

        private void DevolucoesHojeClicked(object sender, EventArgs e)
        {
            Navigate(typeof(DevolucoesHojePage));
        }

        private void VendasPorProdutosHojeClicked(object sender, EventArgs e)
        {
            Navigate(typeof(VendasPorProdutosHojePage));
        }

        private void VendasPorProdutosSemanaClicked(object sender, EventArgs e)
        {
            Navigate(typeof(VendasPorProdutosSemanaPage));
        }

        private void VendasPorTiposHojeClicked(object sender, EventArgs e)
        {
            Navigate(typeof(VendasPorTiposHojePage));
        }

        private void VendasPorSemanaClicked(object sender, EventArgs e)
        {
            Navigate(typeof(VendasPorSemanaPage));
        }

        private void VendasPorTiposSemanaClicked(object sender, EventArgs e)
        {
            Navigate(typeof(VendasPorTiposSemanaPage));
        }

        private void VendasPorMesClicked(object sender, EventArgs e)
        {
            Navigate(typeof(VendasPorMesPage));
        }

        private void ContasAbertoClicked(object sender, EventArgs e)
        {
            Navigate(typeof(ContasAbertoPage));
        }

        private void ContasQuitadasClicked(object sender, EventArgs e)
        {
            Navigate(typeof(ContasQuitadasPage));
        }

        private async void TrocarUsuarioClicked(object sender, System.EventArgs e)
        {
            // DisplayAlert returns true only when the user taps "Sim".
            var confirmar = await DisplayAlert("Atenção", "Deseja realmente trocar de usuário?", "Sim", "Não");

            if (confirmar)
            {
                try
                {
                    // LoginManager is resolved from the XLabs container each time the button is
                    // tapped. The analytics event is recorded only if clearing the user succeeded,
                    // because a thrown exception skips it and only its message is shown.
                    await XLabs.Ioc.Resolver.Resolve<LoginManager>().LimparFuncionario();
                    AnalyticsHelper.Registrar_Evento("Trocou usuário", "Lista");
                }
                catch (Exception Ex)
                {
                    await this.DisplayAlert(Ex.Message);
                }
            }
        }

        private async void TrocarEmpresaClicked(object sender, System.EventArgs e)
        {
            var confirmar = await DisplayAlert("Atenção", "Deseja realmente trocar de empresa?", "Sim", "Não");

            if (confirmar)
            {
                try
                {
                    // Same flow as switching the user, but it clears the company.
                    await XLabs.Ioc.Resolver.Resolve<LoginManager>().LimparEmpresa();
                    AnalyticsHelper.Registrar_Evento("Trocou empresa", "Lista");
                }
                catch (Exception Ex)
                {
                    await this.DisplayAlert(Ex.Message);
                }
            }
        }

        private async void Navigate(Type tela)
        {
            // Returns without doing anything while an earlier call has not yet finished its push.
            if (_carregandoNovaPagina) return;

            _carregandoNovaPagina = true;

            var page = new PrincipalPage(tela);
            App.Container.Register(page);
            await Navigation.PushModalAsync(page);

            // The event is recorded only after the modal push has been awaited.
            AnalyticsHelper.Registrar_Evento(PagesHelper.IdentificadorPageAnalytics(tela), "Lista");

            _carregandoNovaPagina = false;
        }

        public ISavedInstance Save(Func<ISavedInstance> Creator)
        {
            var instance = Creator();

            // Takes the first PrincipalPage in the modal stack whose Detail is a NavigationPage.
            var modal = Navigation.ModalStack.OfType<PrincipalPage>().Select(p => p.Detail).OfType<NavigationPage>().FirstOrDefault();

            if (modal != null)
            {
                // The stack is read newest-first, and identifiers of 0 are skipped. For a stack
                // [A=0, B=5, C=0], the reversed order C, B, A yields 5. If no page has a nonzero
                // identifier, FirstOrDefault gives 0.
                var codigoPage = modal.Navigation.NavigationStack.Reverse().Select(f => PagesHelper.IdentificadorSavedInstance(f)).Where(i => i != 0).FirstOrDefault();
                instance.WriteInt("modal", codigoPage);
            }
            else
            {
                // 0 records that no report modal is open.
                instance.WriteInt("modal", 0);
            }

            return instance;
        }
    }
}
