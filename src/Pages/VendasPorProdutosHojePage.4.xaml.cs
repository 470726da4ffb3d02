using Syncfusion.SfChart.XForms;
using S9MobileViewApp.HttpClients;
using S9MobileViewApp.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace S9MobileViewApp.Pages
{
	public partial class VendasPorProdutosHojePage : ContentPage, IPageListaGrafico
	{
		private sealed class ProdutoItemTemplate
		{
			/// <summary>
			/// Builds a new cell on every call, so rows never share views. The outer grid holds the
			/// content in row 0 and a separator in row 1.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var cell = new ViewCell();
			  	var bindable = new Grid() { Margin = new Thickness(5,0,5,0) };
				var rowDefinition0 = new RowDefinition();
				// Row 1 is fixed at one unit high to hold the white separator line. Row 0 keeps
				// the default star height and takes the rest of the cell.
				var rowDefinition1 = new RowDefinition {Height = new GridLength(1),};
				bindable.RowDefinitions.Add(rowDefinition0);
				bindable.RowDefinitions.Add(rowDefinition1);
				var top = new Grid() { Margin = new Thickness(0,5,0,0) };
				// Column 0 sizes to the 150-wide name label. Column 1 takes the remaining width,
				// and its stacks align to the End.
				var columnDefinition0 = new ColumnDefinition {Width = GridLength.Auto,};
				var columnDefinition1 = new ColumnDefinition {Width = GridLength.Star,};
				var rowDefinition2 = new RowDefinition();
				var rowDefinition3 = new RowDefinition {Height = GridLength.Auto,};
				top.ColumnDefinitions.Add(columnDefinition0);
				top.ColumnDefinitions.Add(columnDefinition1);
				top.RowDefinitions.Add(rowDefinition2);
				top.RowDefinitions.Add(rowDefinition3);
				var mainMargin = new StackLayout { Orientation = StackOrientation.Horizontal , Margin = new Thickness(0,0,10,0) , VerticalOptions = LayoutOptions.Start , HorizontalOptions = LayoutOptions.Start };
				Grid.SetColumn(mainMargin, 0);
				// The name spans both rows, so the price (row 0) and the quantity (row 1) stack on
				// the right beside it.
				Grid.SetRowSpan(mainMargin, 2);
				var nameProdutoLabel = new Label { FontSize = 12d , WidthRequest = 150d , VerticalTextAlignment = TextAlignment.Start , TextColor = Color.FromRgba (51 , 51 , 51 , 255) , HorizontalTextAlignment = TextAlignment.Start , LineBreakMode = LineBreakMode.WordWrap , VerticalOptions = LayoutOptions.Center , HorizontalOptions = LayoutOptions.Start };
				// Binding paths are plain strings. If a property is renamed, the label shows
				// nothing and no error is raised.
				nameProdutoLabel.SetBinding (Label.TextProperty, new Binding ("Codigo_Nome_Prod_Serv"));
				var precoStackLayout = new StackLayout { Orientation = StackOrientation.Horizontal , HorizontalOptions = LayoutOptions.End };
				Grid.SetColumn(precoStackLayout, 1);
				var preLabel = new Label { FontSize = 13d , Text = "R$" , VerticalTextAlignment = TextAlignment.Center , TextColor = Color.FromRgba (51 , 105 , 30 , 255) , HorizontalTextAlignment = TextAlignment.Center };
				var Porcentagem = new Label { FontSize = 12d , VerticalTextAlignment = TextAlignment.Center , TextColor = Color.FromRgba (139 , 195 , 74 , 255) , HorizontalTextAlignment = TextAlignment.Start , LineBreakMode = LineBreakMode.WordWrap , VerticalOptions = LayoutOptions.Center , HorizontalOptions = LayoutOptions.Start };
				Porcentagem.SetBinding (Label.TextProperty, new Binding ("Preco_Final_Somado_Formatado"));
				var Quantidade = new Label { FontSize = 12d , VerticalTextAlignment = TextAlignment.Center , TextColor = Color.FromRgba (102 , 102 , 102 , 255) , HorizontalTextAlignment = TextAlignment.Start , LineBreakMode = LineBreakMode.WordWrap , VerticalOptions = LayoutOptions.Center , HorizontalOptions = LayoutOptions.Start };
				Quantidade.SetBinding (Label.TextProperty, new Binding ("Quantidade_Formatada"));
				var porcentagemMargin = new StackLayout { Orientation = StackOrientation.Horizontal , HorizontalOptions = LayoutOptions.End , Margin = new Thickness(0,0,0,0) };
				Grid.SetColumn(porcentagemMargin, 1);
				Grid.SetRow(porcentagemMargin, 1);
				// Shown as the quantity, then "x", then the icon, for example "3 x" followed by
				// the product icon.
				var quantidadeLabel = new Label { FontSize = 12d , Text = "x" , VerticalTextAlignment = TextAlignment.Center , TextColor = Color.FromRgba (170 , 170 , 170 , 255) , HorizontalTextAlignment = TextAlignment.Center };
				// Downsampling decodes the icon at its 20x20 size rather than at full resolution
				// for every row.
				var situacaoImagem = new FFImageLoading.Forms.CachedImage { DownsampleToViewSize = true , Source = ImageSource.FromFile ("produtoazul.png"), WidthRequest = 20d , HeightRequest = 20d , Margin = new Thickness(0,0,0,0) , VerticalOptions = LayoutOptions.Center , HorizontalOptions = LayoutOptions.Center };
				var Situacao = new Grid() { HeightRequest = 1d , BackgroundColor = (Color.FromRgba (255 , 255 , 255 , 255)) };
				Grid.SetRow(Situacao, 1);
				mainMargin.Children.Add(nameProdutoLabel);
				top.Children.Add(mainMargin);
				precoStackLayout.Children.Add(preLabel);
				precoStackLayout.Children.Add(Porcentagem);
				top.Children.Add(precoStackLayout);
				porcentagemMargin.Children.Add(Quantidade);
				porcentagemMargin.Children.Add(quantidadeLabel);
				porcentagemMargin.Children.Add(situacaoImagem);
				top.Children.Add(porcentagemMargin);
				bindable.Children.Add(top);
				bindable.Children.Add(Situacao);
				cell.View = bindable;
				return cell;
			}
		}
	}
}
