using S9_CA.Pages.Funcoes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using S9MobileViewApp.Vel;
using S9_CA.AppClasses;
using S9_CA.Resources;
using Flurl;
using Flurl.Http;
using S9_CA.Pages.Mensagens;

namespace S9MobileViewApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContasQuitadasPage : ContentPage
    {
    }
}
