/*
 * Start menu page: each button handler opens a target page by wrapping its type in a PrincipalPage
 * pushed modally, then logs an analytics event. Two further handlers ask for confirmation and then
 * clear the user or the company through LoginManager. Size changes keep IsLandscape in step with
 * the page shape and raise a property change so bindings can follow it. Save stores which page is
 * open inside the modal as an int under "modal".
 */
using System;
using System.Linq;
using Xamarin.Forms;
using XLabs.Ioc;

namespace S9MobileViewApp.Pages
{
    public partial class MenuInicial : ContentPage, IPageSavedInstance
    {
        /// <summary>
        /// Set while Navigate is pushing a page, so extra taps during the push are ignored instead
        /// of stacking several modals.
        /// </summary>
        bool _carregandoNovaPagina;

        public Model.MobileViewStatus Status { get; }
        /// <summary>
        /// Starts true, so a portrait first layout flips it, e.g. Width 400 and Height 800 sets
        /// false and notifies.
        /// </summary>
        public bool IsLandscape { get; private set; } = true;

        public MenuInicial(ViewModel.MenuPrincipalViewModel viewModel, Model.MobileViewStatus status, IObtemVersao obtemVersao)
        {
            Status = status;
            InitializeComponent();

            BindingContext = viewModel;
            SizeChanged += MenuInicial_SizeChanged;

            LblVersao.Text = $"V {obtemVersao.Versao}";
        }

        void MenuInicial_SizeChanged(object sender, EventArgs e)
        {
            // Notification is raised only when the value actually changes; equal width and height
            // counts as portrait.
            if (Width > Height)
            {
                if (!IsLandscape)
                {
                    IsLandscape = true;
                    OnPropertyChanged(nameof(IsLandscape));
                }
            }
            else if (IsLandscape)
            {
                IsLandscape = false;
                OnPropertyChanged(nameof(IsLandscape));
            }
        }

        void VendasHojeClicked(object sender, EventArgs e)
        {
            // Navigate is async void, so this event is logged as soon as Navigate reaches its
            // await, not after the push finishes.
            Navigate(typeof(VendasHojePage));
            AnalyticsHelper.Registrar_Evento("Vendas Hoje", "Lista");
        }

        void DevolucoesHojeClicked(object sender, EventArgs e)
        {
            Navigate(typeof(DevolucoesHojePage));
            AnalyticsHelper.Registrar_Evento("Devolucoes Hoje", "Lista");
        }

        void VendasPorProdutosHojeClicked(object sender, EventArgs e)
        {
            Navigate(typeof(VendasPorProdutosHojePage));
            AnalyticsHelper.Registrar_Evento("Vendas por Produtos Hoje", "Lista");
        }

        void VendasPorProdutosSemanaClicked(object sender, EventArgs e)
        {
            Navigate(typeof(VendasPorProdutosSemanaPage));
            AnalyticsHelper.Registrar_Evento("Vendas por Produtos Semana", "Lista");
        }

        void VendasPorTiposHojeClicked(object sender, EventArgs e)
        {
            Navigate(typeof(VendasPorTiposHojePage));
            AnalyticsHelper.Registrar_Evento("Vendas por Tipos Hoje", "Lista");
        }

        void VendasPorSemanaClicked(object sender, EventArgs e)
        {
            Navigate(typeof(VendasPorSemanaPage));
            AnalyticsHelper.Registrar_Evento("Vendas por Semana", "Lista");
        }

        void VendasPorTiposSemanaClicked(object sender, EventArgs e)
        {
            Navigate(typeof(VendasPorTiposSemanaPage));
            AnalyticsHelper.Registrar_Evento("Vendas por Tipos Semana", "Lista");
        }

        void VendasPorMesClicked(object sender, EventArgs e)
        {
            Navigate(typeof(VendasPorMesPage));
            AnalyticsHelper.Registrar_Evento("Vendas por Mes", "Lista");
        }

        void ContasAbertoClicked(object sender, EventArgs e)
        {
            Navigate(typeof(ContasAbertoPage));
            AnalyticsHelper.Registrar_Evento("Contas em Aberto", "Lista");
        }

        void ContasQuitadasClicked(object sender, EventArgs e)
        {
            Navigate(typeof(ContasQuitadasPage));
            AnalyticsHelper.Registrar_Evento("Contas Quitadas", "Lista");
        }

        async void TrocarUsuarioClicked(object sender, EventArgs e)
        {
            // True when the user picks "Sim"; any other answer leaves the session untouched.
            var resposta = await DisplayAlert("Atenção", "Deseja realmente trocar de usuário?", "Sim", "Não");

            if (resposta)
            {
                // Exceptions must be caught here because an async void handler would otherwise let
                // them escape to the caller's context.
                try
                {
                    await Resolver.Resolve<LoginManager>().LimparFuncionario();
                    AnalyticsHelper.Registrar_Evento("Trocou usuário");
                }
                catch (Exception ex)
                {
                    await this.DisplayAlert(ex.Message);
                }
            }
        }

        async void TrocarEmpresaClicked(object sender, EventArgs e)
        {
            var resposta = await DisplayAlert("Atenção", "Deseja realmente trocar de empresa?", "Sim", "Não");

            if (resposta)
            {
                try
                {
                    await Resolver.Resolve<LoginManager>().LimparEmpresa();
                    AnalyticsHelper.Registrar_Evento("Trocou empresa");
                }
                catch (Exception ex)
                {
                    await this.DisplayAlert(ex.Message);
                }
            }
        }

        private async void Navigate(Type tela)
        {           
            // Returns without pushing while an earlier push is still awaited.
            if (_carregandoNovaPagina)
                return;

            _carregandoNovaPagina = true;
            var principal = new PrincipalPage(tela);
            App.Container.Register(principal);
            await Navigation.PushModalAsync(principal);
            AnalyticsHelper.Registrar_Evento(PagesHelper.IdentificadorPageAnalytics(tela), "Lista");
            // Reached only after the push and the logging complete.
            _carregandoNovaPagina = false;
        }

        #region IPageSavedInstance

        public ISavedInstance Save(Func<ISavedInstance> Creator)
        {
            // Creator supplies the empty instance that is filled and returned.
            var info = Creator();
            // Takes the first modal PrincipalPage whose Detail is a NavigationPage; any other
            // modal pages are skipped.
            var pageNav = Navigation.ModalStack.OfType<PrincipalPage>()
                .Select(p=>p.Detail)
                .OfType<NavigationPage>().FirstOrDefault();
            if (pageNav!=null)
            {
                // Walks the navigation stack from top to bottom and keeps the first nonzero
                // identifier, e.g. stack [A=5, B=0] reversed gives B=0, A=5, so 5 is saved; an
                // all-zero stack yields 0 from FirstOrDefault.
                var modal = pageNav.Navigation.NavigationStack.Reverse()
                    .Select(f => PagesHelper.IdentificadorSavedInstance(f))
                    .Where(i=>i != 0).FirstOrDefault();
                info.WriteInt("modal", modal);
            }
            else
            {
                // Zero is written when no matching modal is open, the same value as a stack with
                // no identified page.
                info.WriteInt("modal", 0);
            }
            return info;
        }
        #endregion
    }
}
