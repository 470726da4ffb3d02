#pragma warning disable 1591

using Xamarin.Forms;

namespace S9MobileViewApp.Pages {

	public partial class DevolucoesHojePage : global::Xamarin.Forms.ContentPage {

		private sealed partial class dm {

			/// <summary>
			/// Builds one list row as a ViewCell: a content grid above a 1-unit separator row.
			/// Bound paths must match the row item's property names, since a misspelt path leaves
			/// the label empty without an error.
			/// </summary>
			internal object LoadDataTemplate() {
				var outerGrid = new Grid();
				outerGrid.RowDefinitions.Add(new RowDefinition());
				// The second row is fixed at 1 unit so the separator stays a thin line; the first
				// row takes the remaining height.
				outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

				var contentGrid = new Grid();
				contentGrid.Margin = new Thickness(0, 9, 0, 0);
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				// Columns split width 1 : 0.3 : 0.3, so on a 320-unit row the client column gets
				// about 200 and price and sequence about 60 each.
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
				contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				var clientStack = new StackLayout();
				clientStack.Orientation = StackOrientation.Horizontal;
				// Only the column is set here; the row defaults to 0, placing the client stack in
				// the top row.
				clientStack.SetValue(Grid.ColumnProperty, 0);
				clientStack.HorizontalOptions = LayoutOptions.Start;
				clientStack.Margin = new Thickness(0, 0, 0, 0);

				var clientNameLabel = new Label();
				clientNameLabel.SetBinding(Label.TextProperty, "Nome_Cli_For");
				clientNameLabel.VerticalTextAlignment = TextAlignment.Center;
				clientNameLabel.TextColor = new Color(0.2, 0.2, 0.2, 1);
				clientNameLabel.HorizontalTextAlignment = TextAlignment.Start;
				clientNameLabel.FontSize = 14;
				clientStack.Children.Add(clientNameLabel);

				var clientCodeLabel = new Label();
				clientCodeLabel.SetBinding(Label.TextProperty, "Codigo_Cli_For");
				clientCodeLabel.VerticalTextAlignment = TextAlignment.Center;
				clientCodeLabel.TextColor = new Color(0.4, 0.4, 0.4, 1);
				clientCodeLabel.HorizontalTextAlignment = TextAlignment.Start;
				clientCodeLabel.LineBreakMode = LineBreakMode.WordWrap;
				clientCodeLabel.VerticalOptions = LayoutOptions.Center;
				clientCodeLabel.HorizontalOptions = LayoutOptions.Start;
				clientCodeLabel.FontSize = 14;
				clientStack.Children.Add(clientCodeLabel);
				contentGrid.Children.Add(clientStack);

				var priceStack = new StackLayout();
				priceStack.Orientation = StackOrientation.Horizontal;
				priceStack.SetValue(Grid.ColumnProperty, 1);
				priceStack.HorizontalOptions = LayoutOptions.End;

				var currencyLabel = new Label();
				currencyLabel.Text = "R$";
				currencyLabel.VerticalTextAlignment = TextAlignment.Center;
				currencyLabel.TextColor = new Color(0.2, 0.4117647, 0.1176471, 1);
				currencyLabel.HorizontalTextAlignment = TextAlignment.Center;
				currencyLabel.FontSize = 16;
				priceStack.Children.Add(currencyLabel);

				var priceLabel = new Label();
				// The text is bound as already formatted, so number formatting must happen on the
				// item; the "R$" prefix is a separate fixed label.
				priceLabel.SetBinding(Label.TextProperty, "Preco_Final_Somado_Formatado");
				priceLabel.VerticalTextAlignment = TextAlignment.Center;
				priceLabel.TextColor = new Color(0.545098, 0.7647059, 0.2901961, 1);
				priceLabel.HorizontalTextAlignment = TextAlignment.Start;
				priceLabel.LineBreakMode = LineBreakMode.WordWrap;
				priceLabel.VerticalOptions = LayoutOptions.Center;
				priceLabel.HorizontalOptions = LayoutOptions.Start;
				priceLabel.FontSize = 14;
				priceStack.Children.Add(priceLabel);
				contentGrid.Children.Add(priceStack);

				var sequenceStack = new StackLayout();
				sequenceStack.Orientation = StackOrientation.Horizontal;
				sequenceStack.SetValue(Grid.ColumnProperty, 2);
				sequenceStack.HorizontalOptions = LayoutOptions.End;

				var sequenceCaptionLabel = new Label();
				sequenceCaptionLabel.Text = "Seq:";
				sequenceCaptionLabel.VerticalTextAlignment = TextAlignment.Center;
				sequenceCaptionLabel.TextColor = new Color(0.6666667, 0.6666667, 0.6666667, 1);
				sequenceCaptionLabel.HorizontalTextAlignment = TextAlignment.Center;
				sequenceCaptionLabel.FontSize = 14;
				sequenceStack.Children.Add(sequenceCaptionLabel);

				var sequenceLabel = new Label();
				sequenceLabel.SetBinding(Label.TextProperty, "Sequencia");
				sequenceLabel.VerticalTextAlignment = TextAlignment.Center;
				sequenceLabel.TextColor = new Color(0.4, 0.4, 0.4, 1);
				sequenceLabel.HorizontalTextAlignment = TextAlignment.Start;
				sequenceLabel.LineBreakMode = LineBreakMode.WordWrap;
				sequenceLabel.VerticalOptions = LayoutOptions.Center;
				sequenceLabel.HorizontalOptions = LayoutOptions.Start;
				sequenceLabel.FontSize = 14;
				// The 5-unit left margin separates the number from the "Seq:" caption, since the
				// horizontal stack's spacing applies between children as well.
				sequenceLabel.Margin = new Thickness(5, 0, 0, 0);
				sequenceStack.Children.Add(sequenceLabel);
				contentGrid.Children.Add(sequenceStack);

				var tableStack = new StackLayout();
				tableStack.Orientation = StackOrientation.Horizontal;
				// Placed in row 1 with the column left at 0, so the table name sits under the
				// client name and spans only the first column.
				tableStack.SetValue(Grid.RowProperty, 1);

				var tableCaptionLabel = new Label();
				tableCaptionLabel.Text = "Tabela:";
				tableCaptionLabel.VerticalTextAlignment = TextAlignment.Center;
				tableCaptionLabel.Margin = new Thickness(0, 0, 0, 0);
				tableCaptionLabel.TextColor = new Color(0.4, 0.4, 0.4, 1);
				tableCaptionLabel.HorizontalTextAlignment = TextAlignment.Start;
				tableCaptionLabel.LineBreakMode = LineBreakMode.WordWrap;
				tableCaptionLabel.VerticalOptions = LayoutOptions.Center;
				tableCaptionLabel.HorizontalOptions = LayoutOptions.Start;
				tableCaptionLabel.FontSize = 14;
				tableStack.Children.Add(tableCaptionLabel);

				var tableNameLabel = new Label();
				tableNameLabel.SetBinding(Label.TextProperty, "Nome_Tabela_Preco");
				tableNameLabel.VerticalTextAlignment = TextAlignment.Center;
				tableNameLabel.Margin = new Thickness(0, 0, 0, 0);
				tableNameLabel.TextColor = new Color(0.2, 0.2, 0.2, 1);
				tableNameLabel.HorizontalTextAlignment = TextAlignment.Start;
				tableNameLabel.LineBreakMode = LineBreakMode.WordWrap;
				tableNameLabel.VerticalOptions = LayoutOptions.Center;
				tableNameLabel.HorizontalOptions = LayoutOptions.Start;
				tableNameLabel.FontSize = 14;
				tableStack.Children.Add(tableNameLabel);
				contentGrid.Children.Add(tableStack);

				outerGrid.Children.Add(contentGrid);

				var separatorGrid = new Grid();
				separatorGrid.HeightRequest = 1;
				// White fill on a 1-unit grid; the line is visible only against a non-white list
				// background.
				separatorGrid.BackgroundColor = new Color(1, 1, 1, 1);
				// Row 1 of the outer grid, which is fixed at 1 unit.
				separatorGrid.SetValue(Grid.RowProperty, 1);
				outerGrid.Children.Add(separatorGrid);

				// The whole layout is wrapped in a ViewCell so a ListView can use it as a cell
				// template.
				var viewCell = new ViewCell();
				viewCell.View = outerGrid;
				return viewCell;
			}
		}
	}
}

#pragma warning restore 1591
