using FFImageLoading.Forms;
using Xamarin.Forms;

namespace S9MobileViewApp.Pages {

    public partial class VendasPorSemanaPage : ContentPage, IPageListaGrafico {

        private sealed partial class gp {
            /// <summary>
            /// Builds a new ViewCell on every call, so each row gets its own controls, and the
            /// bindings resolve against that row's item.
            /// </summary>
            internal object LoadDataTemplate() {
                var weekLabel = new Label {
                    VerticalTextAlignment = TextAlignment.Start,
                    TextColor = Color.FromHex("#333333"),
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    FontSize = 12
                };
                weekLabel.SetBinding(Label.TextProperty, "Semana_Formatada");

                var weekStack = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetColumn(weekStack, 0);
                // The week label spans both rows at the left, while price and quantity stack on
                // the right.
                Grid.SetRowSpan(weekStack, 2);
                weekStack.Children.Add(weekLabel);

                var currencyLabel = new Label {
                    Text = "R$",
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#33691E"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = 13
                };

                var priceLabel = new Label {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#8BC34A"),
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    FontSize = 12
                };
                // The bound text is only the amount; the "R$" label is placed before it in the
                // same stack.
                priceLabel.SetBinding(Label.TextProperty, "Preco_Final_Somado_Formatado");

                var priceStack = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetColumn(priceStack, 1);
                priceStack.Children.Add(currencyLabel);
                priceStack.Children.Add(priceLabel);

                var quantityLabel = new Label {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#666666"),
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    FontSize = 12
                };
                quantityLabel.SetBinding(Label.TextProperty, "Quantidade_Formatada");

                var timesLabel = new Label {
                    Text = "x",
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#AAAAAA"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = 12
                };

                // DownsampleToViewSize decodes the icon at about 25x20 instead of full size, which
                // matters because every row loads it.
                var productImage = new CachedImage {
                    DownsampleToViewSize = true,
                    Source = ImageSource.FromFile("produtoazul.png"),
                    WidthRequest = 25,
                    HeightRequest = 20,
                    Margin = new Thickness(0, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };

                var quantityStack = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.End,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                Grid.SetColumn(quantityStack, 1);
                Grid.SetRow(quantityStack, 1);
                quantityStack.Children.Add(quantityLabel);
                // Children of a horizontal stack show left to right, giving for example "3 x"
                // followed by the icon.
                quantityStack.Children.Add(timesLabel);
                quantityStack.Children.Add(productImage);

                // The top margin of 9 keeps the text clear of the previous row's separator.
                var contentGrid = new Grid {
                    Margin = new Thickness(0, 9, 0, 0)
                };
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                // The Auto column is as wide as the week text, and the Star column takes the rest,
                // where the End-aligned stacks sit on the right.
                contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                contentGrid.RowDefinitions.Add(new RowDefinition());
                // Row 0 has the default Star height and takes the remaining space; row 1 fits the
                // quantity line.
                contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                contentGrid.Children.Add(weekStack);
                contentGrid.Children.Add(priceStack);
                contentGrid.Children.Add(quantityStack);

                var separator = new Grid {
                    HeightRequest = 1,
                    BackgroundColor = Color.FromHex("#FFFFFF")
                };
                Grid.SetRow(separator, 1);

                var rootGrid = new Grid {
                    Margin = new Thickness(5, 0)
                };
                rootGrid.RowDefinitions.Add(new RowDefinition());
                // A fixed 1-unit row holds the separator line, matching its HeightRequest of 1, so
                // the line never grows with the content.
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                rootGrid.Children.Add(contentGrid);
                rootGrid.Children.Add(separator);

                var viewCell = new ViewCell();
                viewCell.View = rootGrid;
                return viewCell;
            }
        }
    }
}
