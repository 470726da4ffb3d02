using S9MobileViewApp.Model;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace S9MobileViewApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendasPorTiposSemanaPage : ContentPage, IPageListaGrafico
    {
        /// <summary>
        /// Builds the label template for a chart point: an "R$" prefix followed by the bound
        /// Preco_Final_Somado, with thousands separators and two decimals.
        /// </summary>
        private static DataTemplate CriarTemplateValor()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout { Orientation = StackOrientation.Horizontal };
                layout.Children.Add(new Label { Text = "R$", TextColor = Color.White });

                var valor = new Label { TextColor = Color.White };
                // The bound path must match a property on the chart's item type. With format
                // "###,###,###,##0.00", 1234.5 shows as 1,234.50 in the invariant culture.
                valor.SetBinding(Label.TextProperty, new Binding("Preco_Final_Somado", stringFormat: "{0:###,###,###,##0.00}"));
                layout.Children.Add(valor);

                return layout;
            });
        }

        /// <summary>
        /// Builds the same "R$" value template on a black box with 2 units of padding, so the white
        /// text stays readable over the chart.
        /// </summary>
        private static DataTemplate CriarTemplateValorComFundo()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = Color.Black,
                    Padding = new Thickness(2)
                };
                layout.Children.Add(new Label { Text = "R$", TextColor = Color.White });

                var valor = new Label { TextColor = Color.White };
                valor.SetBinding(Label.TextProperty, new Binding("Preco_Final_Somado", stringFormat: "{0:###,###,###,##0.00}"));
                layout.Children.Add(valor);

                return layout;
            });
        }
    }
}
