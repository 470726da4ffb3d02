/*
 * Drives the app's two-step sign-in, first the company and then the employee, and picks the root
 * page to match. Each login step saves the credentials to local storage, registers them in the IoC
 * container for in-memory use, then replaces MainPage. The clearing methods undo these steps, each
 * with a different reach. RestauraPages rebuilds the same page stack from what storage holds, and
 * DetectLoginError maps HTTP refusals onto the clearing methods.
 */
using S9MobileViewApp.Container;
using S9MobileViewApp.Model;
using S9MobileViewApp.LocalStorage;
using S9MobileViewApp.Pages;
using Flurl.Http;
using System;
using System.Net;
using System.Threading.Tasks;
using XLabs.Ioc;
using Xamarin.Forms;

namespace S9MobileViewApp
{
    public class LoginManager
    {
        private readonly App app;
        private IContainerAdapter container;

        public LoginManager(App app)
        {
            this.app = app;
            this.container = App.Container;
        }

        public async Task LogarEmpresa(EmpresaLogin empresa)
        {
            //SAlva a instância no storage para um login automático
            await Resolver.Resolve<EmpresaLoginLocalStorage>().Salvar(empresa);

            //salva a instância em memória pra não ter que ir no storage,  proque agora o usuario está logado			
            container.Register<EmpresaLogin>(empresa);

            //Troca de página
            app.MainPage = new NavigationPage(Resolver.Resolve<FuncionariosLoginPage>());
        }

        public async Task LogarFuncionario(FuncionarioLogin funcionario)
        {
            //SAlva a instância no storage para um login automático
            await Resolver.Resolve<FuncionarioLoginLocalStorage>().Salvar(funcionario);

            //salva a instância em memória pra não ter que ir no storage,  proque agora o usuario está logado			
            container.Register<FuncionarioLogin>(funcionario);

            //Troca de página
            var menu = (Device.Idiom == TargetIdiom.Phone) ? (ContentPage)Resolver.Resolve<MenuInicialPhone>()
                                                           : (ContentPage)Resolver.Resolve<MenuInicial>();
            // The menu is MenuInicialPhone on phones and MenuInicial on other idioms, and it is
            // registered as ContentPage before it becomes the root page.
            container.Register<ContentPage>(menu);
            app.MainPage = menu;
        }

        /// <summary>
        /// Signs out only the employee: employee data and preferences are cleared while the company
        /// stays saved, so the user lands on employee login.
        /// </summary>
        public async Task LimparFuncionario()
        {
            await Resolver.Resolve<FuncionarioLoginLocalStorage>().Limpar();
            await Resolver.Resolve<PreferenciasLocalStorage>().Limpar();
            app.MainPage = new NavigationPage(Resolver.Resolve<FuncionariosLoginPage>());
        }

        /// <summary>
        /// Signs out the company as well, clearing employee, company and preferences, and returns
        /// to company login.
        /// </summary>
        public async Task LimparEmpresa()
        {
            await Resolver.Resolve<FuncionarioLoginLocalStorage>().Limpar();
            await Resolver.Resolve<EmpresaLoginLocalStorage>().Limpar();
            await Resolver.Resolve<PreferenciasLocalStorage>().Limpar();
            app.MainPage = new NavigationPage(Resolver.Resolve<EmpresasLoginPage>());
        }

        /// <summary>
        /// A refused employee (401) goes back to employee login, a refused company (403) to company
        /// login; true tells the caller to answer its default value. Other errors give false.
        /// </summary>
        public bool DetectLoginError(FlurlHttpException e)
        {
            switch (e.Call?.Response?.StatusCode)
            {
                case HttpStatusCode.Unauthorized:
                    // Navigation is queued on the UI thread, so it runs after this method has
                    // already returned true.
                    Device.BeginInvokeOnMainThread(async () => await LimparFuncionario());
                    return true;
                case HttpStatusCode.Forbidden:
                    Device.BeginInvokeOnMainThread(async () => await LimparEmpresa());
                    return true;
                // This also covers failures with no response at all, where the status is null.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Both presence checks use the async storage reads and test only for a non-null result,
        /// not whether the saved data is still accepted.
        /// </summary>
        public async Task<bool> PossuiEmpresa()
        {
            var empresa = await Resolver.Resolve<EmpresaLoginLocalStorage>().ObterEmpresaAsync();
            return (empresa != null);
        }

        public async Task<bool> PossuiFuncionario()
        {
            var funcionario = await Resolver.Resolve<FuncionarioLoginLocalStorage>().ObterFuncionarioAsync();
            return (funcionario != null);
        }

        public void RestauraPages(ISavedInstance savedInstance)
        {
            // The synchronous reads let the root page be set before this method returns, and each
            // level found is registered in the container before its page is shown, in the same way
            // as the login methods.
            var empresa = Resolver.Resolve<EmpresaLoginLocalStorage>().ObterEmpresa();
            if (empresa == null)
            {
                app.MainPage = new NavigationPage(Resolver.Resolve<EmpresasLoginPage>());
            }
            else
            {
                container.Register<EmpresaLogin>(empresa);

                var funcionario = Resolver.Resolve<FuncionarioLoginLocalStorage>().ObterFuncionario();
                // A saved company without a saved employee resumes at employee login.
                if (funcionario == null)
                {
                    app.MainPage = new NavigationPage(Resolver.Resolve<FuncionariosLoginPage>());
                }
                else
                {
                    container.Register<FuncionarioLogin>(funcionario);

                    var menu = (Device.Idiom == TargetIdiom.Phone) ? (ContentPage)Resolver.Resolve<MenuInicialPhone>()
                                                                   : (ContentPage)Resolver.Resolve<MenuInicial>();

                    container.Register<ContentPage>(menu);
                    app.MainPage = menu;


                    if (savedInstance != null)
                    {
                        // A nonzero "modal" value is turned into a page type and reopened inside a
                        // PrincipalPage that is pushed modally over the menu; 0 skips this step.
                        var identificador = savedInstance.GetInt("modal");
                        if (identificador != 0)
                        {
                            var principalPage = new PrincipalPage(PagesHelper.CriarTipoDoIdenficadorPage(identificador));
                            App.Container.Register<PrincipalPage>(principalPage);
                            // The push starts without being awaited and without animation, so the
                            // method stays synchronous.
                            menu.Navigation.PushModalAsync(principalPage, false);
                        }


                    }
                }
            }

        }
    }
}
