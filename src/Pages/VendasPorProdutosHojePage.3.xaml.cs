using Xamarin.Forms;
using S9MobileViewApp.ViewModels;
using XLabs.Ioc;
using S9MobileViewApp.Service;
using S9MobileViewApp.Utils;
using FFImageLoading.Forms;

namespace S9MobileViewApp.Pages
{
	public partial class VendasPorProdutosHojePage : ContentPage, IPageListaGrafico
	{
		private VendasPorProdutosHojePagePesquisarViewModel _viewModelSearch;
		private VendasPorProdutosHojePageChartViewModel _viewModelChart;

		private SearchBar _searchBar;
		private ListView _listView;

		private DataTemplate LoadDataTemplate()
		{
			// The factory runs once for each cell the list creates, so every row gets its own
			// views, and the bindings resolve against that row's item.
			return new DataTemplate(() =>
				{
					var rowDefinition1 = new RowDefinition();
					// The second row is a fixed one-unit strip that holds only the separator, so
					// the row content above it takes the remaining height.
					var rowDefinition2 = new RowDefinition { Height = new GridLength(1) };
					// Column widths are in the ratio 1 : 0.3 : 0.3, so the code and name column
					// gets 1/1.6 = 62.5% of the width and the price and quantity columns get
					// 18.75% each.
					var columnDefinition1 = new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) };
					var columnDefinition2 = new ColumnDefinition { Width = new GridLength(.3, GridUnitType.Star) };
					var columnDefinition3 = new ColumnDefinition { Width = new GridLength(.3, GridUnitType.Star) };
					var grid = new Grid
					{
						RowDefinitions = { rowDefinition1, rowDefinition2 },
						Margin = new Thickness(5, 0, 5, 0)
					};
					var grid2 = new Grid
					{
						Margin = new Thickness(0, 9, 0, 0),
						ColumnDefinitions = { columnDefinition1, columnDefinition2, columnDefinition3 }
					};

					var zCodigoENome = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(0, 0, 0, 0), Children = { new Label { HorizontalTextAlignment = TextAlignment.Start, TextColor = Color.FromRgba(51, 51, 51, 255), VerticalTextAlignment = TextAlignment.Center, FontSize = 14, LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start }.Apply(r => r.SetBinding(Label.TextProperty, "Codigo_Nome_Prod_Serv")) }, HorizontalOptions = LayoutOptions.Start };
					// Downsampling decodes the icon at its 20x20 request size rather than at full
					// resolution for every row.
					var zImageFile = new CachedImage { DownsampleToViewSize = true, Source = "produtoazul.png", WidthRequest = 20, HeightRequest = 20, Margin = new Thickness(0, 0, 0, 0), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };

					grid2.Children.Add(zCodigoENome, 0, 0);
					grid2.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { new Label { TextColor = Color.FromRgba(51, 105, 30, 255), Text = "R$", VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center, FontSize = 16 }, new Label { HorizontalTextAlignment = TextAlignment.Start, TextColor = Color.FromRgba(139, 195, 74, 255), VerticalTextAlignment = TextAlignment.Center, FontSize = 14, LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start }.Apply(r => r.SetBinding(Label.TextProperty, "Preco_Final_Somado_Formatado")) }, HorizontalOptions = LayoutOptions.End }, 1, 0);
					grid2.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { new Label { HorizontalTextAlignment = TextAlignment.Start, FontSize = 14, LineBreakMode = LineBreakMode.WordWrap, TextColor = Color.FromRgba(102, 102, 102, 255), VerticalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start }.Apply(r => r.SetBinding(Label.TextProperty, "Quantidade_Formatada")), new Label { HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.FromRgba(170, 170, 170, 255), VerticalTextAlignment = TextAlignment.Center, Text = "x", FontSize = 14 }, zImageFile }, HorizontalOptions = LayoutOptions.End }, 2, 0);

					// Added without a position, so it lands in row 0, column 0.
					grid.Children.Add(grid2);

					// The separator's height matches the one-unit second row.
					grid.Children.Add(new Grid { BackgroundColor = Color.FromRgba(255, 255, 255, 255), HeightRequest = 1 }, 0, 1);
					return new ViewCell { View = grid };
				});
		}

		public void ClicarBotaoFiltroPainelResumo()
		{

		}
	}
}
