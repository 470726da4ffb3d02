using FFImageLoading.Forms;
using S9MobileViewApp.Helps;
using S9MobileViewApp.Models;
using S9MobileViewApp.delegats;
using S9MobileViewApp.Pages.Config;
using S9MobileViewApp.Resources;
using S9MobileViewApp.Services;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;

namespace S9MobileViewApp.Pages
{
    // ReSharper disable once RedundantExtendsListEntry
    public partial class VendasPorTiposHojePage : ContentPage, IPageListaGrafico
    {
    }
}
