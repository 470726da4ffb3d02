using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace S9MobileViewApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendasHojePage : ContentPage
    {
        /// <summary>
        /// Sets no BindingContext; the page must receive one exposing DataList.
        /// </summary>
        public VendasHojePage()
        {
            // Must run first so the XAML-compiled ListView exists before use.
            InitializeComponent();
        }
    }
}
