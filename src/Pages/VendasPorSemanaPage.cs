namespace S9MobileViewApp.Pages
{
	using System.Net.Http;
	using System.Net.Http.Headers;
	using FFImageLoading.Forms;
	using Microsoft.Azure.Mobile.Crashes;
	using PCLStorage;
	using S9MobileViewApp.Helpers;
	using S9MobileViewApp.Models;
	using S9MobileViewApp.ModelViews;
	using S9MobileViewApp.Services.API;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	
	public partial class VendasPorSemanaPage : global::Xamarin.Forms.ContentPage, IPageListaGrafico
	{
		private sealed partial class go
		{
			//--> Views
			internal object LoadDataTemplate() {
				var cell = new ViewCell();

				var outerGrid = new Grid();
				outerGrid.RowDefinitions.Add(new RowDefinition());
				// Row 0 keeps the default star height for the content, and row 1 is fixed at 1
				// unit so the separator never grows with the cell.
				outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

				var contentGrid = new Grid
				{
					Margin = new Thickness(5, 9, 5, 0)
				};
				// A ColumnDefinition defaults to star width, so all three columns share the row
				// width equally, a third each.
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition());
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				var weekStack = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.Start,
					Margin = new Thickness(0, 0, 0, 0)
				};
				Grid.SetColumn(weekStack, 0);
				var weekLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = new Color(0.2, 0.2, 0.2, 1),
					HorizontalTextAlignment = TextAlignment.Start,
					LineBreakMode = LineBreakMode.TailTruncation,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					FontSize = 14
				};
				// Binding paths are matched by name on each row item. A misspelt name leaves the
				// label empty without raising an error.
				weekLabel.SetBinding(Label.TextProperty, "Semana_Formatada");
				weekStack.Children.Add(weekLabel);
				contentGrid.Children.Add(weekStack);

				var valueStack = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.End
				};
				Grid.SetColumn(valueStack, 1);
				var currencyLabel = new Label
				{
					Text = "R$",
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = new Color(0.2, 0.411764711141586, 0.117647059261799, 1),
					HorizontalTextAlignment = TextAlignment.Center,
					FontSize = 16
				};
				valueStack.Children.Add(currencyLabel);
				var valueLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = new Color(0.545098066329956, 0.764705896377563, 0.290196090936661, 1),
					HorizontalTextAlignment = TextAlignment.Start,
					LineBreakMode = LineBreakMode.TailTruncation,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					FontSize = 14
				};
				valueLabel.SetBinding(Label.TextProperty, "Preco_Final_Somado_Formatado");
				valueStack.Children.Add(valueLabel);
				contentGrid.Children.Add(valueStack);

				var quantityStack = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.End,
					Margin = new Thickness(0, 0, 0, 0)
				};
				Grid.SetColumn(quantityStack, 2);
				var quantityLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = new Color(0.2, 0.2, 0.2, 1),
					HorizontalTextAlignment = TextAlignment.Start,
					LineBreakMode = LineBreakMode.TailTruncation,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					FontSize = 14
				};
				quantityLabel.SetBinding(Label.TextProperty, "Quantidade_Formatada");
				quantityStack.Children.Add(quantityLabel);
				// The quantity, "x" and the icon sit in order, so a row reads like "12 x" followed
				// by the product image.
				var timesLabel = new Label
				{
					Text = "x",
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = new Color(0.4, 0.4, 0.4, 1),
					HorizontalTextAlignment = TextAlignment.Center,
					FontSize = 14
				};
				quantityStack.Children.Add(timesLabel);
				// Downsampling decodes the icon at its 20 by 20 view size rather than its full
				// size, which saves memory on every row.
				var productImage = new CachedImage
				{
					DownsampleToViewSize = true,
					Source = "produtoazul.png",
					WidthRequest = 20.0,
					HeightRequest = 20.0,
					Margin = new Thickness(0, 0, 0, 0),
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center
				};
				quantityStack.Children.Add(productImage);
				contentGrid.Children.Add(quantityStack);

				outerGrid.Children.Add(contentGrid);

				// The separator's 5-unit side inset matches the content margin, so the line lines
				// up with the text.
				var separator = new Grid
				{
					HeightRequest = 1.0,
					BackgroundColor = new Color(1, 1, 1, 1),
					Margin = new Thickness(5, 0)
				};
				// Without this the separator would default to row 0 and draw over the content.
				Grid.SetRow(separator, 1);
				outerGrid.Children.Add(separator);

				cell.View = outerGrid;
				return cell;
			}
			//<--
		}
	}
}
