/*
 * Builds the main master-detail shell: a menu resolved from the IoC container as master, and a
 * navigation page around the chosen start page type as detail.
 */
using System;
using Xamarin.Forms;
using XLabs.Ioc;

namespace S9MobileViewApp.Pages
{
    public partial class PrincipalPage : MasterDetailPage
    {
        private readonly MenuPrincipalPage menu;

        /// <summary>
        /// With no start page given, VendasHojePage is used.
        /// </summary>
        public PrincipalPage()
            : this(typeof(VendasHojePage))
        { }

        public PrincipalPage(Type telaInicial)
        {
            menu = Resolver.Resolve<MenuPrincipalPage>();
            Detail = PagesHelper.CriarNavigation(telaInicial);
            Master = menu;
            
            InitializeComponent();

            // Set after InitializeComponent, so this wins over any value the XAML assigns.
            MasterBehavior = MasterBehavior.SplitOnPortrait;
        }
    }
}
