using S9MobileViewApp.S9ContasAReceberMobileService;
using Syncfusion.SfChart.XForms;
using S9MobileViewApp.ViewModel;
using Xamarin.Forms;

namespace S9MobileViewApp.Pages
{
    public partial class ContasQuitadasPage : ContentPage
    {
        public ContasQuitadasPage()
        {
            // Each page instance creates its own MainViewModel.
            var _viewModel = new MainViewModel();
            // Set before InitializeComponent so the ListView built from the XAML inherits this
            // context.
            BindingContext = _viewModel;

            InitializeComponent(); //Inicializa os componentes da tela.
        }
    }
}
