using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using S9MobileViewApp.Models.RelatoriosFiltros;
using S9MobileViewApp.Models.ViewModels;
using S9MobileViewApp.Models;
using Microsoft.Azure.Mobile.Analytics;
using S9MobileViewApp.Model;
using Syncfusion.SfDataGrid.XForms;
using FFImageLoading.Forms;

namespace S9MobileViewApp.Pages
{
	public partial class VendasPorTiposHojePage : ContentPage, IPageListaGrafico
	{
		public VendasPorTiposHojePage ()
		{
			this.resetStyle ();
		}

		/// <summary>
		/// Builds one row for the list and returns new views on every call, so rows share no
		/// controls. The labels bind by property name string, so each name must match the row
		/// item's property exactly; a misspelt name leaves the label blank instead of raising an
		/// error.
		/// </summary>
		private static ViewCell CreateTipoCell ()
		{
			var codigoNomeTipoLabel = new Label {
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = Color.FromHex ("#333333"),
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode = LineBreakMode.WordWrap,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				FontSize = 14
			};
			codigoNomeTipoLabel.SetBinding (Label.TextProperty, "Codigo_Nome_Tipo");

			var nomeStack = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.Start,
				Margin = new Thickness (0, 0, 0, 0)
			};
			Grid.SetColumn (nomeStack, 0);
			nomeStack.Children.Add (codigoNomeTipoLabel);

			var moedaLabel = new Label {
				Text = "R$",
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = Color.FromHex ("#33691E"),
				HorizontalTextAlignment = TextAlignment.Center,
				FontSize = 16
			};

			var precoLabel = new Label {
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = Color.FromHex ("#8BC34A"),
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode = LineBreakMode.WordWrap,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				FontSize = 14
			};
			precoLabel.SetBinding (Label.TextProperty, "Preco_Final_Somado_Formatado");

			var precoStack = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.End
			};
			// Without an explicit column the stack would default to column 0 and overlap the name.
			Grid.SetColumn (precoStack, 1);
			precoStack.Children.Add (moedaLabel);
			precoStack.Children.Add (precoLabel);

			var quantidadeLabel = new Label {
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = Color.FromHex ("#666666"),
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode = LineBreakMode.WordWrap,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				FontSize = 14
			};
			quantidadeLabel.SetBinding (Label.TextProperty, "Quantidade_Formatada");

			var vezesLabel = new Label {
				Text = "x",
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = Color.FromHex ("#AAAAAA"),
				HorizontalTextAlignment = TextAlignment.Center,
				FontSize = 14
			};

			// Decodes the image at its 20x20 display size rather than full resolution.
			var produtoImage = new CachedImage {
				DownsampleToViewSize = true,
				Source = "produtoazul.png",
				WidthRequest = 20,
				HeightRequest = 20,
				Margin = new Thickness (0, 0, 0, 0),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};

			var quantidadeStack = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.End
			};
			Grid.SetColumn (quantidadeStack, 2);
			quantidadeStack.Children.Add (quantidadeLabel);
			quantidadeStack.Children.Add (vezesLabel);
			quantidadeStack.Children.Add (produtoImage);

			var conteudoGrid = new Grid {
				Margin = new Thickness (0, 9, 0, 0)
			};
			// Star widths 1 : 0.3 : 0.3 split the row 62.5% / 18.75% / 18.75%. On a 300-unit row
			// that gives about 187 for the name and 56 each for price and quantity.
			conteudoGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
			conteudoGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.3, GridUnitType.Star) });
			conteudoGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.3, GridUnitType.Star) });
			conteudoGrid.Children.Add (nomeStack);
			conteudoGrid.Children.Add (precoStack);
			conteudoGrid.Children.Add (quantidadeStack);

			var separadorGrid = new Grid {
				HeightRequest = 1,
				BackgroundColor = Color.FromHex ("#FFFFFF")
			};
			// Row 1 puts the separator under the content; without it both would overlap in row 0.
			Grid.SetRow (separadorGrid, 1);

			var celulaGrid = new Grid {
				Margin = new Thickness (5, 0)
			};
			celulaGrid.RowDefinitions.Add (new RowDefinition ());
			// The first row takes the remaining height for the content, and this fixed 1-unit row
			// keeps the separator thin.
			celulaGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1) });
			celulaGrid.Children.Add (conteudoGrid);
			celulaGrid.Children.Add (separadorGrid);

			return new ViewCell {
				View = celulaGrid
			};
		}
	}
}
