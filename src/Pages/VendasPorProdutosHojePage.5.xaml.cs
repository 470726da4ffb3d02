using S9MobileViewApp.BLL;
using S9MobileViewApp.DTO;
using Syncfusion.SfChart.XForms;
using S9MobileViewApp.Services;

using Xamarin.Forms;
using S9MobileViewApp.Converters;

namespace S9MobileViewApp.Pages {
	public partial class VendasPorProdutosHojePage : ContentPage, IPageListaGrafico {

		private DataTemplate CriarTemplateRotuloValor() {
			// The factory runs once per rendered item, so each label gets its own views.
			return new DataTemplate(() => {
				var layout = new StackLayout { Orientation = StackOrientation.Horizontal };
				layout.Children.Add(new Label { Text = "R$", TextColor = Color.White });
				var valor = new Label();
				// Always two decimals and at least one integer digit. Separators follow the
				// current culture: 1234.5 shows as "1,234.50" in the invariant culture.
				valor.SetBinding(Label.TextProperty, new Binding("Preco_Final_Somado", stringFormat: "{0:###,###,###,##0.00}"));
				valor.TextColor = Color.White;
				layout.Children.Add(valor);
				return layout;
			});
		}

		/// <summary>
		/// Same content as the plain template, but the black padded background keeps the white text
		/// visible over light areas.
		/// </summary>
		private DataTemplate CriarTemplateRotuloValorComFundo() {
			return new DataTemplate(() => {
				var layout = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					BackgroundColor = Color.Black,
					Padding = new Thickness(2)
				};
				layout.Children.Add(new Label { Text = "R$", TextColor = Color.White });
				var valor = new Label();
				valor.SetBinding(Label.TextProperty, new Binding("Preco_Final_Somado", stringFormat: "{0:###,###,###,##0.00}"));
				valor.TextColor = Color.White;
				layout.Children.Add(valor);
				return layout;
			});
		}
	}
}
