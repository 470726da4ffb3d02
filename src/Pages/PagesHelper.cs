/*
 * Maps ten page types to navigation roots, analytics labels and integer codes, and back again.
 * CriarNavigation turns a runtime Type into a styled NavigationPage whose root comes from the
 * XLabs IoC resolver. IdentificadorSavedInstance and CriarTipoDoIdenficadorPage form a round trip
 * between a page and a number from 1 to 10. A restored Type can then go straight into
 * CriarNavigation. The same ten types appear in every method, so adding a page means touching each
 * of them.
 */
using System;
using Xamarin.Forms;

namespace S9MobileViewApp.Pages
{
    /// <summary>
    /// Navigation wrapper whose root page is built by the container rather than with new, so T's
    /// dependencies are supplied by whatever is registered in the XLabs resolver.
    /// </summary>
    public class NavigationPageInternal<T> : NavigationPage where T : Page
    {
        /// <summary>
        /// The root is resolved before the bar colours are set, because the base constructor needs
        /// the page first.
        /// </summary>
        public NavigationPageInternal() : base(XLabs.Ioc.Resolver.Resolve<T>())
        {
            BarBackgroundColor = Color.FromHex("#233140");
            BarTextColor = Color.White;
        }
    }

    class PagesHelper
    {
        /// <summary>
        /// Turns a runtime Type into a generic argument for NavigationPageInternal. It does this by
        /// testing for exact type equality against each known page, so a subclass of a listed page
        /// does not match.
        /// </summary>
        public static NavigationPage CriarNavigation(Type telaInicial)
        {
            if (telaInicial == typeof(VendasHojePage))
                return new NavigationPageInternal<VendasHojePage>();

            if (telaInicial == typeof(DevolucoesHojePage))
                return new NavigationPageInternal<DevolucoesHojePage>();

            if(telaInicial == typeof(VendasPorProdutosHojePage))
                return new NavigationPageInternal<VendasPorProdutosHojePage>();

            if (telaInicial == typeof(VendasPorProdutosSemanaPage))
                return new NavigationPageInternal<VendasPorProdutosSemanaPage>();

            if (telaInicial == typeof(VendasPorTiposHojePage))
                return new NavigationPageInternal<VendasPorTiposHojePage>();

            if (telaInicial == typeof(VendasPorSemanaPage))
                return new NavigationPageInternal<VendasPorSemanaPage>();

            if (telaInicial == typeof(VendasPorTiposSemanaPage))
                return new NavigationPageInternal<VendasPorTiposSemanaPage>();

            if (telaInicial == typeof(VendasPorMesPage))
                return new NavigationPageInternal<VendasPorMesPage>();

            if (telaInicial == typeof(ContasAbertoPage))
                return new NavigationPageInternal<ContasAbertoPage>();

            if (telaInicial == typeof(ContasQuitadasPage))
                return new NavigationPageInternal<ContasQuitadasPage>();

            // Any Type outside the ten listed pages ends here, including null.
            throw new Exception("Tipo não definido");
        }

        public static string IdentificadorPageAnalytics(Page page)
        {
            // Delegates to the Type overload using the page's actual runtime type.
            return IdentificadorPageAnalytics(page.GetType());
        }

        /// <summary>
        /// Returns a fixed analytics label per page type, matched by exact type equality.
        /// </summary>
        public static string IdentificadorPageAnalytics(Type page)
        {
            if (page == typeof(VendasHojePage))
            {
                return "Vendas Hoje";
            }
            if (page == typeof(DevolucoesHojePage))
            {
                return "Devolucoes Hoje";
            }
            if (page == typeof(VendasPorProdutosHojePage))
            {
                return "Vendas por Produtos Hoje";
            }
            if (page == typeof(VendasPorProdutosSemanaPage))
            {
                return "Vendas por Produtos Semana";
            }
            if (page == typeof(VendasPorTiposHojePage))
            {
                return "Vendas por Tipos Hoje";
            }
            if (page == typeof(VendasPorSemanaPage))
            {
                return "Vendas por Semana";
            }
            if (page == typeof(VendasPorTiposSemanaPage))
            {
                return "Vendas por Tipos Semana";
            }
            if (page == typeof(VendasPorMesPage))
            {
                return "Vendas por Mes";
            }
            if (page == typeof(ContasAbertoPage))
            {
                return "Contas em Aberto";
            }
            if (page == typeof(ContasQuitadasPage))
            {
                return "Contas Quitadas";
            }
            // Unlisted types yield null rather than throwing, unlike CriarNavigation.
            return null;
        }

        /// <summary>
        /// Uses is-checks in a fixed order and returns the first match. For example, a
        /// ContasAbertoPage yields 9, and CriarTipoDoIdenficadorPage(9) gives back
        /// typeof(ContasAbertoPage).
        /// </summary>
        public static int IdentificadorSavedInstance(Page page)
        {
            if (page is VendasHojePage)
            {
                return 1;
            }
            else if (page is DevolucoesHojePage)
            {
                return 2;
            }
            else if (page is VendasPorProdutosHojePage)
            {
                return 3;
            }
            else if (page is VendasPorProdutosSemanaPage)
            {
                return 4;
            }
            else if (page is VendasPorTiposHojePage)
            {
                return 5;
            }
            else if (page is VendasPorSemanaPage)
            {
                return 6;
            }
            else if (page is VendasPorTiposSemanaPage)
            {
                return 7;
            }
            else if (page is VendasPorMesPage)
            {
                return 8;
            }
            else if (page is ContasAbertoPage)
            {
                return 9;
            }
            else if (page is ContasQuitadasPage)
            {
                return 10;
            }
            // A null page or an unlisted page gives 0, which has no case of its own when converted
            // back.
            return 0;
        }

        /// <summary>
        /// Inverse of IdentificadorSavedInstance. It always returns one of the types
        /// CriarNavigation accepts, so chaining the two never reaches CriarNavigation's exception.
        /// </summary>
        public static Type CriarTipoDoIdenficadorPage(int identificador)
        {
            switch (identificador)
            {
                case 1:
                    return typeof(VendasHojePage);
                case 2:
                    return typeof(DevolucoesHojePage);
                case 3:
                    return typeof(VendasPorProdutosHojePage);
                case 4:
                    return typeof(VendasPorProdutosSemanaPage);
                case 5:
                    return typeof(VendasPorTiposHojePage);
                case 6:
                    return typeof(VendasPorSemanaPage);
                case 7:
                    return typeof(VendasPorTiposSemanaPage);
                case 8:
                    return typeof(VendasPorMesPage);
                case 9:
                    return typeof(ContasAbertoPage);
                case 10:
                    return typeof(ContasQuitadasPage);
            }
            // Covers 0 and every other unknown code, such as 11 or -1, by falling back to
            // VendasHojePage.
            return typeof(VendasHojePage);
        }
    }
}
