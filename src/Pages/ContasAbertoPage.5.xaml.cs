using System;
using Xamarin.Forms;
using S9MobileViewApp.Converters;
using S9MobileViewApp.Helpers.Constants;
using S9MobileViewApp.Modelo.Response.Conta;
using S9MobileViewApp.ViewModel;
using PCLStorage;
using S9MobileViewApp.Helpers.Services.Exportacao;
using S9MobileViewApp.Helpers.Services.Visualizador;
using S9MobileViewApp.Helpers.Services.Compartilhamento;
using S9MobileViewApp.Helpers.Services.Arquivo;
using S9MobileViewApp.Helpers.Funcoes;
using S9MobileViewApp.Helpers.Services.ValidaData;

namespace S9MobileViewApp.Pages
{
	public partial class ContasAbertoPage : ContentPage
	{
		private sealed partial class ContaAbertaTemplate
		{
			/// <summary>
			/// Builds one list cell: row 0 holds the optional badge in column 0 and the details in
			/// column 1; row 1 is a 1-unit separator spanning both columns.
			/// </summary>
			internal object LoadDataTemplate ()
			{
				var grid = new Grid ();
				grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
				// Fixed height of 1 so this row only ever holds the separator line.
				grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1) });
				// With Auto width, column 0 shrinks to nothing when the badge is hidden, so
				// payable entries give the details the full width.
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
				grid.ColumnDefinitions.Add (new ColumnDefinition ());

				// The negative bottom margin lets the badge colour extend down into the separator
				// row, so the badge reads as one block across the cell.
				var tipoContaGrid = new Grid {
					WidthRequest = 100,
					Margin = new Thickness (0, 0, 0, -6)
				};
				tipoContaGrid.SetBinding (VisualElement.BackgroundColorProperty, "Tipo_Conta_Cores");
				// The badge is shown only when Pagar_Receber equals the "R" parameter; the
				// converter returns the "True"/"False" strings for IsVisible.
				var visivelBinding = new Binding {
					Path = "Pagar_Receber",
					ConverterParameter = "R",
					Converter = new ConverterComparaValor {
						ValorTrue = "True",
						ValorFalse = "False"
					}
				};
				tipoContaGrid.SetBinding (VisualElement.IsVisibleProperty, visivelBinding);

				var tipoContaLabel = new Label {
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.White,
					HorizontalTextAlignment = TextAlignment.Center,
					LineBreakMode = LineBreakMode.WordWrap,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center,
					FontSize = 14
				};
				tipoContaLabel.SetBinding (Label.TextProperty, "Tipo_Conta_Formatada");
				tipoContaGrid.Children.Add (tipoContaLabel);
				grid.Children.Add (tipoContaGrid);

				// Column 1 holds the description in row 0 and the name and amount in row 1.
				var detalheGrid = new Grid {
					Margin = new Thickness (5, 9, 5, 0)
				};
				Grid.SetColumn (detalheGrid, 1);
				detalheGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
				detalheGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });

				var descricaoGrid = new Grid ();
				descricaoGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
				descricaoGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });

				var descricaoStack = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.Start,
					Margin = new Thickness (0)
				};
				Grid.SetColumn (descricaoStack, 0);

				var descricaoLabel = new Label {
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex ("#333333"),
					HorizontalTextAlignment = TextAlignment.Start,
					LineBreakMode = LineBreakMode.WordWrap,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					FontSize = 14
				};
				descricaoLabel.SetBinding (Label.TextProperty, "Descricao");
				descricaoStack.Children.Add (descricaoLabel);
				descricaoGrid.Children.Add (descricaoStack);
				detalheGrid.Children.Add (descricaoGrid);

				var valoresGrid = new Grid ();
				Grid.SetRow (valoresGrid, 1);
				valoresGrid.ColumnDefinitions.Add (new ColumnDefinition ());
				// The amount column takes 0.3 of the star space against 1 for the name, so the
				// name gets about 77% and the amount about 23% of the remaining width.
				valoresGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.3, GridUnitType.Star) });

				var nomeLabel = new Label {
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex ("#33691E"),
					HorizontalTextAlignment = TextAlignment.Start,
					FontSize = 14
				};
				nomeLabel.SetBinding (Label.TextProperty, "Nome_Cli_For");
				valoresGrid.Children.Add (nomeLabel);

				var valorStack = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.End
				};
				Grid.SetColumn (valorStack, 1);

				var moedaLabel = new Label {
					Text = "R$",
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex ("#33691E"),
					HorizontalTextAlignment = TextAlignment.Center,
					FontSize = 14
				};
				valorStack.Children.Add (moedaLabel);

				var valorLabel = new Label {
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex ("#8BC34A"),
					HorizontalTextAlignment = TextAlignment.Start,
					LineBreakMode = LineBreakMode.WordWrap,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					FontSize = 14
				};
				valorLabel.SetBinding (Label.TextProperty, "Valor_Total_Formatado");
				valorStack.Children.Add (valorLabel);

				valoresGrid.Children.Add (valorStack);
				detalheGrid.Children.Add (valoresGrid);
				grid.Children.Add (detalheGrid);

				// Set in row 1 and spanning both columns so the line runs under the badge and the
				// details alike.
				var separador = new Grid {
					HeightRequest = 1,
					BackgroundColor = Color.White
				};
				Grid.SetRow (separador, 1);
				Grid.SetColumn (separador, 0);
				Grid.SetColumnSpan (separador, 2);
				grid.Children.Add (separador);

				// The grid is wrapped in a ViewCell because ListView item templates must produce
				// cells rather than bare views.
				return new ViewCell { View = grid };
			}
		}
	}
}
