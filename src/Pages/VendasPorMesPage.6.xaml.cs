using FFImageLoading.Forms;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace S9MobileViewApp.Pages {
    public partial class VendasPorMesPage : ContentPage, IPageListaGrafico {
        private sealed partial class ItemTemplateLoader {
            internal object LoadDataTemplate() {
                Grid grid = new Grid() { Margin = new Thickness(5, 0) };
                grid.RowDefinitions.Add(new RowDefinition());
                // The 1-unit second row holds only the separator, so the content row takes the
                // remaining height.
                grid.RowDefinitions.Add(new RowDefinition() { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("1") });
                // The 9-unit top margin spaces each row's text below the previous row's separator.
                Grid subgrid = new Grid() { Margin = new Thickness(0, 9, 0, 0) };
                subgrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                subgrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
                subgrid.RowDefinitions.Add(new RowDefinition());
                subgrid.RowDefinitions.Add(new RowDefinition() { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                StackLayout stack = new StackLayout() { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.Start, Margin = new Thickness(0, 0, 10, 0), VerticalOptions = LayoutOptions.Start };// Mes
                Grid.SetColumn(stack, 0);
                // Spanning both rows keeps the month in column 0 beside the value and quantity
                // lines, which stack in column 1 rows 0 and 1.
                Grid.SetRowSpan(stack, 2);
                Label mes = new Label() { VerticalTextAlignment = TextAlignment.Start, TextColor = new Color(0.2, 0.2, 0.2), HorizontalTextAlignment = TextAlignment.Start, LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.Center, FontSize = 12, HorizontalOptions = LayoutOptions.Start };
                // Bindings are by name, so each item must expose Mes, Preco_Final_Somado_Formatado
                // and Quantidade_Formatada; a renamed property leaves its label empty without
                // raising an error.
                mes.SetBinding(Label.TextProperty, "Mes");
                stack.Children.Add(mes);
                subgrid.Children.Add(stack);
                // End alignment pushes the price to the right edge of the star column, away from
                // the month.
                StackLayout stack1 = new StackLayout() { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.End }; // R$	
                Grid.SetColumn(stack1, 1);
                stack1.Children.Add(new Label() { Text = "R$", VerticalTextAlignment = TextAlignment.Center, TextColor = new Color(0.2, 0.41176470588235292, 0.11764705882352941), HorizontalTextAlignment = TextAlignment.Center, FontSize = 13 });
                Label preco = new Label() { VerticalTextAlignment = TextAlignment.Center, TextColor = new Color(0.545098066329956, 0.7647058963775635, 0.29019609093666077), HorizontalTextAlignment = TextAlignment.Start, LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.Center, FontSize = 12, HorizontalOptions = LayoutOptions.Start };
                preco.SetBinding(Label.TextProperty, "Preco_Final_Somado_Formatado");
                stack1.Children.Add(preco);
                subgrid.Children.Add(stack1);
                StackLayout stack2 = new StackLayout() { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.End, Margin = new Thickness(0, 0, 0, 0) };
                Grid.SetColumn(stack2, 1);
                Grid.SetRow(stack2, 1);
                Label quantidade = new Label() { VerticalTextAlignment = TextAlignment.Center, TextColor = new Color(0.4, 0.4, 0.4), HorizontalTextAlignment = TextAlignment.Start, LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.Center, FontSize = 12, HorizontalOptions = LayoutOptions.Start };
                quantidade.SetBinding(Label.TextProperty, "Quantidade_Formatada");
                stack2.Children.Add(quantidade);
                stack2.Children.Add(new Label() { Text = "x", VerticalTextAlignment = TextAlignment.Center, TextColor = new Color(0.6666666666666666, 0.6666666666666666, 0.6666666666666666), HorizontalTextAlignment = TextAlignment.Center, FontSize = 12 });
                // DownsampleToViewSize decodes the icon at about 25x20, keeping memory low when
                // many rows are shown.
                stack2.Children.Add(new CachedImage() { DownsampleToViewSize = true, Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("produtoazul.png"), WidthRequest = 25, HeightRequest = 20, Margin = new Thickness(0, 0, 0, 0), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center }); // produtoazul.png
                subgrid.Children.Add(stack2);
                grid.Children.Add(subgrid);
                // HeightRequest 1 matches the 1-unit row; a taller separator would be clipped or
                // stretch the row.
                Grid separator = new Grid() { HeightRequest = 1, BackgroundColor = new Color(1, 1, 1) };
                Grid.SetRow(separator, 1);
                grid.Children.Add(separator);
                return new ViewCell() { View = grid };
            }
        }
    }
}
