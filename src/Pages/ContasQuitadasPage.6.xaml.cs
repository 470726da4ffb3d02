using System.Runtime.CompilerServices;
using FFImageLoading;
using FFImageLoading.Forms;
using Flurl;
using Flurl.Http;
using Microsoft.Azure.Mobile.Analytics;
using Newtonsoft.Json;
using PCLStorage;
using S9MobileViewApp.Classes;
using S9MobileViewApp.ModelViews;
using S9MobileViewApp.UserControls;
using Xamarin.Forms;

namespace S9MobileViewApp.Pages
{
    public partial class ContasQuitadasPage : ContentPage
    {
    }
}
