using S9MobileViewApp.Converters;
using Xamarin.Forms;

namespace S9MobileViewApp.Pages
{
	public partial class ContasAbertoPage : ContentPage
	{
		private sealed partial class cz
		{
			/// <summary>
			/// Builds one list row as a ViewCell; every label is bound to the row's bill item, so
			/// the property names used here must match that item's properties.
			/// </summary>
			internal object LoadDataTemplate()
			{
				Grid grid6 = new Grid();
				grid6.Margin = new Thickness(5.0, 0.0);
				grid6.RowDefinitions.Add(new RowDefinition());
				// The second row is fixed at 1 unit high and holds only the white divider drawn
				// below the content.
				grid6.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
				// The Auto column is sized by the 2-unit colour strip; the content takes the rest
				// of the width.
				grid6.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				grid6.ColumnDefinitions.Add(new ColumnDefinition());

				Grid grid = new Grid();
				// The same Tipo_Conta_Cores value colours both this strip and the type label text,
				// so a bill's strip and label always share one colour.
				grid.SetBinding(VisualElement.BackgroundColorProperty, "Tipo_Conta_Cores");
				grid.WidthRequest = 2.0;
				// The negative left and bottom margins pull the colour strip past the row's 5-unit
				// side padding and down over the gap below, so it runs to the row edge.
				grid.Margin = new Thickness(-5.0, 0.0, 0.0, -8.0);
				grid6.Children.Add(grid);

				Grid grid4 = new Grid();
				// The top margin of 9 sets the gap between the divider above and this row's
				// description.
				grid4.Margin = new Thickness(0.0, 9.0, 0.0, 0.0);
				Grid.SetColumn(grid4, 1);
				grid4.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid4.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid4.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				StackLayout stackLayout = new StackLayout();
				stackLayout.Orientation = StackOrientation.Horizontal;
				stackLayout.HorizontalOptions = LayoutOptions.Start;
				stackLayout.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
				stackLayout.VerticalOptions = LayoutOptions.Start;

				Label label = new Label();
				label.SetBinding(Label.TextProperty, "Descricao");
				label.VerticalTextAlignment = TextAlignment.Start;
				label.TextColor = new Color(0.2, 0.2, 0.2, 1.0);
				label.HorizontalTextAlignment = TextAlignment.Start;
				label.LineBreakMode = LineBreakMode.WordWrap;
				label.VerticalOptions = LayoutOptions.Center;
				label.HorizontalOptions = LayoutOptions.Start;
				label.FontSize = 12;
				stackLayout.Children.Add(label);
				grid4.Children.Add(stackLayout);

				Grid grid5 = new Grid();
				Grid.SetRow(grid5, 1);
				grid5.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
				grid5.ColumnDefinitions.Add(new ColumnDefinition());
				grid5.ColumnDefinitions.Add(new ColumnDefinition());

				StackLayout stackLayout4 = new StackLayout();
				stackLayout4.Orientation = StackOrientation.Horizontal;
				Grid.SetColumn(stackLayout4, 0);
				stackLayout4.HorizontalOptions = LayoutOptions.Start;

				Label label2 = new Label();
				label2.SetBinding(Label.TextProperty, "Nome_Cli_For");
				label2.VerticalTextAlignment = TextAlignment.Center;
				label2.TextColor = new Color(0.2, 0.41176470588235292, 0.11764705882352941, 1.0);
				label2.HorizontalTextAlignment = TextAlignment.Start;
				label2.FontSize = 12;
				stackLayout4.Children.Add(label2);
				grid5.Children.Add(stackLayout4);

				StackLayout stackLayout3 = new StackLayout();
				stackLayout3.Orientation = StackOrientation.Vertical;
				Grid.SetColumn(stackLayout3, 1);
				stackLayout3.HorizontalOptions = LayoutOptions.End;
				stackLayout3.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
				stackLayout3.VerticalOptions = LayoutOptions.End;

				Label label3 = new Label();
				label3.SetBinding(Label.TextProperty, "Tipo_Conta_Formatada");
				label3.VerticalTextAlignment = TextAlignment.Center;
				label3.SetBinding(Label.TextColorProperty, "Tipo_Conta_Cores");
				label3.HorizontalTextAlignment = TextAlignment.End;
				label3.LineBreakMode = LineBreakMode.WordWrap;
				label3.VerticalOptions = LayoutOptions.Center;
				label3.HorizontalOptions = LayoutOptions.End;
				label3.FontSize = 12;
				// The type label is shown only for receivables: the converter compares
				// Pagar_Receber with the parameter "R" and returns ValorTrue or ValorFalse, which
				// IsVisible takes as true or false.
				ConverterComparaValor converterComparaValor = new ConverterComparaValor();
				converterComparaValor.ValorTrue = "True";
				converterComparaValor.ValorFalse = "False";
				Binding binding = new Binding();
				binding.Path = "Pagar_Receber";
				binding.ConverterParameter = "R";
				binding.Converter = converterComparaValor;
				label3.SetBinding(VisualElement.IsVisibleProperty, binding);
				stackLayout3.Children.Add(label3);

				StackLayout stackLayout2 = new StackLayout();
				stackLayout2.Orientation = StackOrientation.Horizontal;
				stackLayout2.HorizontalOptions = LayoutOptions.End;
				stackLayout2.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
				stackLayout2.VerticalOptions = LayoutOptions.End;

				Label label4 = new Label();
				// The currency symbol is a fixed label; the bound text carries only the formatted
				// amount.
				label4.Text = "R$";
				label4.VerticalTextAlignment = TextAlignment.Center;
				label4.TextColor = new Color(0.2, 0.41176470588235292, 0.11764705882352941, 1.0);
				label4.HorizontalTextAlignment = TextAlignment.Center;
				label4.FontSize = 12;
				stackLayout2.Children.Add(label4);

				Label label5 = new Label();
				label5.SetBinding(Label.TextProperty, "Valor_Total_Formatado");
				label5.VerticalTextAlignment = TextAlignment.Center;
				label5.TextColor = new Color(0.545098066329956, 0.7647058963775635, 0.29019609093666077, 1.0);
				label5.HorizontalTextAlignment = TextAlignment.Start;
				label5.LineBreakMode = LineBreakMode.WordWrap;
				label5.VerticalOptions = LayoutOptions.Center;
				label5.HorizontalOptions = LayoutOptions.Start;
				label5.FontSize = 12;
				stackLayout2.Children.Add(label5);
				stackLayout3.Children.Add(stackLayout2);
				grid5.Children.Add(stackLayout3);
				grid4.Children.Add(grid5);
				grid6.Children.Add(grid4);

				Grid grid3 = new Grid();
				grid3.HeightRequest = 1.0;
				grid3.BackgroundColor = new Color(1.0, 1.0, 1.0, 1.0);
				Grid.SetRow(grid3, 1);
				Grid.SetColumn(grid3, 0);
				Grid.SetColumnSpan(grid3, 2);
				// The -5 left and right margins cancel the row's own 5-unit side margin, so the
				// divider spans the full cell width.
				grid3.Margin = new Thickness(-5.0, 0.0, -5.0, 0.0);
				grid6.Children.Add(grid3);

				ViewCell cell = new ViewCell();
				cell.View = grid6;
				return cell;
			}
		}
	}
}
