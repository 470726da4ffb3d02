using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using S9MobileViewApp.CustomControl;
using XLabs.Ioc;
using S9MobileViewApp.Services;
using S9MobileViewApp.Services.Net;
using S9MobileViewApp.ViewModels;
using S9MobileViewApp.Models;
using S9MobileViewApp.Resources;
using S9MobileViewApp.CustomControl.ViewCells;

namespace S9MobileViewApp.Pages
{
   public partial class ContasAbertoPage : ContentPage
    {
        /// <summary>
        /// Stays null until InitializeComponent runs in the constructor.
        /// </summary>
        private ListView dg;

        public ContasAbertoPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the list in code and makes it the page's whole content, replacing anything set
        /// earlier.
        /// </summary>
        private void InitializeComponent()
        {
            dg = new ListView();
            Content = dg;
        }
    }

 
}
