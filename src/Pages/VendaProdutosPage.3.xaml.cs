using FFImageLoading.Forms;
using Xamarin.Forms;

namespace S9MobileViewApp.Pages
{
	public partial class VendaProdutosPage
	{
		private sealed partial class ProdutoItemTemplate
		{
			/// <summary>
			/// Builds one fresh ViewCell per call, so each list row owns its own views and
			/// bindings. Binding paths are plain strings, so renaming a property on the bound item
			/// breaks the text silently, with no compile error.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var nomeLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Start,
					TextColor = Color.FromHex("#666666"),
					HorizontalTextAlignment = TextAlignment.Start,
					FontSize = 12,
					LineBreakMode = LineBreakMode.TailTruncation,
					WidthRequest = 210
				};
				nomeLabel.SetBinding(Label.TextProperty, "Nome_Completo");

				var codigoLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Start,
					TextColor = Color.FromHex("#333333"),
					HorizontalTextAlignment = TextAlignment.Start,
					LineBreakMode = LineBreakMode.WordWrap,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					FontSize = 12
				};
				codigoLabel.SetBinding(Label.TextProperty, "Codigo_Completo");

				var nomeLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.Start,
					Margin = new Thickness(0, 0, 0, 0),
					VerticalOptions = LayoutOptions.Start
				};
				nomeLayout.Children.Add(nomeLabel);
				nomeLayout.Children.Add(codigoLabel);

				var descontoHeaderLabel = new Label
				{
					Text = "Desc.",
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex("#333333"),
					HorizontalTextAlignment = TextAlignment.Center,
					FontSize = 12
				};

				var descontoLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex("#666666"),
					HorizontalTextAlignment = TextAlignment.Start,
					LineBreakMode = LineBreakMode.WordWrap,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					FontSize = 12
				};
				descontoLabel.SetBinding(Label.TextProperty, "Desconto_Formatado");

				var descontoLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.Start
				};
				// Column 0 is the default, so this call is explicit rather than required.
				// quantidadeLayout must stay at column 1, or the two layouts overlap.
				Grid.SetColumn(descontoLayout, 0);
				descontoLayout.Children.Add(descontoHeaderLabel);
				descontoLayout.Children.Add(descontoLabel);

				var quantidadeLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex("#AAAAAA"),
					HorizontalTextAlignment = TextAlignment.Center,
					FontSize = 12
				};
				quantidadeLabel.SetBinding(Label.TextProperty, "Quantidade_Formatada");

				var vezesLabel = new Label
				{
					Text = "x",
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex("#666666"),
					HorizontalTextAlignment = TextAlignment.Start,
					LineBreakMode = LineBreakMode.WordWrap,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					FontSize = 12,
					Margin = new Thickness(2, 0, 2, 0)
				};

				var produtoImage = new CachedImage
				{
					Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("produtoazul.png"),
					WidthRequest = 20,
					HeightRequest = 20,
					Margin = new Thickness(0, 0, 0, 0),
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center
				};
				// SetRow has no effect here, because produtoImage is placed in a StackLayout, not
				// a Grid.
				Grid.SetRow(produtoImage, 0);

				var quantidadeLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.End
				};
				Grid.SetColumn(quantidadeLayout, 1);
				quantidadeLayout.Children.Add(quantidadeLabel);
				quantidadeLayout.Children.Add(vezesLabel);
				quantidadeLayout.Children.Add(produtoImage);

				var descontoQuantidadeGrid = new Grid
				{
					Margin = new Thickness(0, 0, 0, 0)
				};
				Grid.SetRow(descontoQuantidadeGrid, 1);
				// Two default (star) columns split the width evenly, for example 300 units into
				// 150 and 150. Discount sits on the left and quantity on the right.
				descontoQuantidadeGrid.ColumnDefinitions.Add(new ColumnDefinition());
				descontoQuantidadeGrid.ColumnDefinitions.Add(new ColumnDefinition());
				descontoQuantidadeGrid.Children.Add(descontoLayout);
				descontoQuantidadeGrid.Children.Add(quantidadeLayout);

				var precoFinalHeaderLabel = new Label
				{
					Text = "R$",
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex("#33691E"),
					HorizontalTextAlignment = TextAlignment.Center,
					FontSize = 12
				};

				var precoFinalLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex("#8BC34A"),
					HorizontalTextAlignment = TextAlignment.Start,
					LineBreakMode = LineBreakMode.WordWrap,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					FontSize = 12
				};
				precoFinalLabel.SetBinding(Label.TextProperty, "Preco_Final_Formatado");

				var precoFinalLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.Start,
					Margin = new Thickness(0, 0, 0, 0)
				};
				Grid.SetColumn(precoFinalLayout, 0);
				precoFinalLayout.Children.Add(precoFinalHeaderLabel);
				precoFinalLayout.Children.Add(precoFinalLabel);

				var precoUnitarioHeaderLabel = new Label
				{
					Text = "Unit. R$",
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex("#004D93"),
					HorizontalTextAlignment = TextAlignment.Center,
					FontSize = 12
				};

				var precoUnitarioLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex("#9BBFE7"),
					HorizontalTextAlignment = TextAlignment.Start,
					LineBreakMode = LineBreakMode.WordWrap,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					FontSize = 12
				};
				precoUnitarioLabel.SetBinding(Label.TextProperty, "Preco_Unitario_Formatado");

				var precoUnitarioLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Margin = new Thickness(0, 0, 0, 0),
					HorizontalOptions = LayoutOptions.End
				};
				Grid.SetColumn(precoUnitarioLayout, 1);
				precoUnitarioLayout.Children.Add(precoUnitarioHeaderLabel);
				precoUnitarioLayout.Children.Add(precoUnitarioLabel);

				var precosGrid = new Grid
				{
					Margin = new Thickness(0, 0, 0, 0)
				};
				// precosGrid takes row 2 of conteudoGrid and tabelaPrecoLabel takes row 3.
				// Swapping these values reorders the entry on screen.
				Grid.SetRow(precosGrid, 2);
				precosGrid.ColumnDefinitions.Add(new ColumnDefinition());
				precosGrid.ColumnDefinitions.Add(new ColumnDefinition());
				precosGrid.Children.Add(precoFinalLayout);
				precosGrid.Children.Add(precoUnitarioLayout);

				var tabelaPrecoLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					Margin = new Thickness(0, 0, 0, 0),
					TextColor = Color.FromHex("#333333"),
					HorizontalTextAlignment = TextAlignment.Start,
					LineBreakMode = LineBreakMode.WordWrap,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					FontSize = 12
				};
				tabelaPrecoLabel.SetBinding(Label.TextProperty, "Nome_Tabela_Preco");
				Grid.SetRow(tabelaPrecoLabel, 3);

				var conteudoGrid = new Grid
				{
					Margin = new Thickness(0, 5, 0, 0)
				};
				// Four auto-height rows hold name, discount/quantity, prices and price table. Any
				// element given row 4 or higher would need another row definition added here.
				conteudoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				conteudoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				conteudoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				conteudoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				// Each child's row is set through Grid.SetRow before it is added. nomeLayout has
				// no row set, so it defaults to row 0.
				conteudoGrid.Children.Add(nomeLayout);
				conteudoGrid.Children.Add(descontoQuantidadeGrid);
				conteudoGrid.Children.Add(precosGrid);
				conteudoGrid.Children.Add(tabelaPrecoLabel);

				var separador = new Grid
				{
					HeightRequest = 1,
					BackgroundColor = Color.FromHex("#FFFFFF")
				};
				// The separator must sit in row 1. With no row set it defaults to row 0 and is
				// drawn over the content.
				Grid.SetRow(separador, 1);

				var itemGrid = new Grid
				{
					Margin = new Thickness(10, 0)
				};
				itemGrid.RowDefinitions.Add(new RowDefinition());
				// Row 1 is fixed at one unit high for the separator, and row 0 takes the rest of
				// the cell. If row 0 were also sized 1, the content would be clipped to a single
				// unit.
				itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
				itemGrid.Children.Add(conteudoGrid);
				itemGrid.Children.Add(separador);

				var cell = new ViewCell
				{
					View = itemGrid
				};
				return cell;
			}
		}
	}
}
