using Xamarin.Forms;

namespace S9MobileViewApp.Pages
{
    public partial class ContasAbertoPage : ContentPage
    {
        private sealed partial class cx
        {
            /// <summary>
            /// Builds one row cell for the bills list from code; every label is bound by property
            /// name to the row's item, so renaming a model property breaks the row without a
            /// compile error.
            /// </summary>
            internal object LoadDataTemplate()
            {
                Color darkGreen = Color.FromRgb(51, 105, 30);

                ViewCell result = new ViewCell();

                Grid rootGrid = new Grid();
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // A fixed row of height 1 holds the divider; the detail content takes its height
                // from the Auto row above.
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                // Auto width follows the badge's WidthRequest of 100 when it is shown and shrinks
                // to nothing when it is hidden, so the details then start at the left edge.
                rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                rootGrid.ColumnDefinitions.Add(new ColumnDefinition());

                // The negative bottom margin lets the badge reach 6 units down into the divider
                // row, so its colour runs to the bottom edge of the cell.
                Grid typeGrid = new Grid
                {
                    WidthRequest = 100d,
                    Margin = new Thickness(0d, 0d, 0d, -6d)
                };
                // The badge colour comes from the item's Tipo_Conta_Cores, so that property must
                // hold a value the binding can apply as a Color.
                typeGrid.SetBinding(VisualElement.BackgroundColorProperty, "Tipo_Conta_Cores");
                Converters.ConverterComparaValor converter = new Converters.ConverterComparaValor();
                converter.ValorTrue = "True";
                converter.ValorFalse = "False";
                // The badge shows only when Pagar_Receber compares equal to "R" through the
                // converter; any other value, or a null, takes the ValorFalse branch and hides the
                // whole badge, text included.
                Binding visibleBinding = new Binding("Pagar_Receber", BindingMode.Default, converter, "R");
                typeGrid.SetBinding(VisualElement.IsVisibleProperty, visibleBinding);

                Label typeLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = 14d
                };
                typeLabel.SetBinding(Label.TextProperty, "Tipo_Conta_Formatada");
                typeGrid.Children.Add(typeLabel);
                rootGrid.Children.Add(typeGrid);

                Grid detailGrid = new Grid
                {
                    Margin = new Thickness(5d, 9d, 5d, 0d)
                };
                Grid.SetColumn(detailGrid, 1);
                detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                Grid descriptionGrid = new Grid();
                // The description fills the star column; the Auto column beside it stays empty.
                descriptionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });
                descriptionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                StackLayout descriptionStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0d, 0d, 0d, 0d)
                };
                Grid.SetColumn(descriptionStack, 0);

                Label descriptionLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromRgb(51, 51, 51),
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    FontSize = 14d
                };
                descriptionLabel.SetBinding(Label.TextProperty, "Descricao");
                descriptionStack.Children.Add(descriptionLabel);
                descriptionGrid.Children.Add(descriptionStack);
                detailGrid.Children.Add(descriptionGrid);

                Grid nameValueGrid = new Grid();
                Grid.SetRow(nameValueGrid, 1);
                nameValueGrid.ColumnDefinitions.Add(new ColumnDefinition());
                // The value column gets 0.3 star against the name's 1 star, so the name takes
                // about 1 / 1.3 ≈ 77% of the width and the value about 23%.
                nameValueGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3d, GridUnitType.Star) });

                Label nameLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = darkGreen,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = 14d
                };
                nameLabel.SetBinding(Label.TextProperty, "Nome_Cli_For");
                nameValueGrid.Children.Add(nameLabel);

                StackLayout valueStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetColumn(valueStack, 1);

                // The currency symbol is fixed text, so Valor_Total_Formatado should carry only
                // the number.
                Label currencyLabel = new Label
                {
                    Text = "R$",
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = darkGreen,
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = 14d
                };
                valueStack.Children.Add(currencyLabel);

                Label valueLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromRgb(139, 195, 74),
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    FontSize = 14d
                };
                valueLabel.SetBinding(Label.TextProperty, "Valor_Total_Formatado");
                valueStack.Children.Add(valueLabel);

                nameValueGrid.Children.Add(valueStack);
                detailGrid.Children.Add(nameValueGrid);
                rootGrid.Children.Add(detailGrid);

                Grid separator = new Grid
                {
                    HeightRequest = 1d,
                    BackgroundColor = Color.White
                };
                Grid.SetRow(separator, 1);
                Grid.SetColumn(separator, 0);
                // Spans both columns so the divider runs under the badge and the details alike.
                Grid.SetColumnSpan(separator, 2);
                rootGrid.Children.Add(separator);

                result.View = rootGrid;
                return result;
            }
        }
    }
}
