using FFImageLoading.Forms;
using Xamarin.Forms;

namespace S9MobileViewApp.Pages
{
    public partial class VendasPorTiposSemanaPage : ContentPage, IPageListaGrafico
    {
        private sealed partial class hb
        {
            /// <summary>
            /// Builds a new ViewCell from freshly created elements on every call, so no view is
            /// shared between rows. Each row is a two-row outer grid: the content on top and a
            /// 1-unit separator line below.
            /// </summary>
            internal object LoadDataTemplate()
            {
                RowDefinition rowDefinition = new RowDefinition();
                RowDefinition rowDefinition2 = new RowDefinition();
                ColumnDefinition columnDefinition = new ColumnDefinition();
                ColumnDefinition columnDefinition2 = new ColumnDefinition();
                RowDefinition rowDefinition3 = new RowDefinition();
                RowDefinition rowDefinition4 = new RowDefinition();
                Label label = new Label();
                StackLayout stackLayout = new StackLayout();
                Label label2 = new Label();
                Label label3 = new Label();
                StackLayout stackLayout2 = new StackLayout();
                Label label4 = new Label();
                Label label5 = new Label();
                CachedImage cachedImage = new CachedImage();
                StackLayout stackLayout3 = new StackLayout();
                Grid grid = new Grid();
                Grid grid2 = new Grid();
                Grid grid3 = new Grid();
                ViewCell viewCell = new ViewCell();
                grid3.SetValue(View.MarginProperty, new Thickness(5.0, 0.0));
                grid3.RowDefinitions.Add(rowDefinition);
                // This 1-unit row holds the separator grid added at the end. Changing its height
                // without changing the separator's HeightRequest leaves a gap or clips the line.
                rowDefinition2.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("1"));
                grid3.RowDefinitions.Add(rowDefinition2);
                // The top margin of 5 spaces the content from the previous row's separator.
                grid.SetValue(View.MarginProperty, new Thickness(0.0, 5.0, 0.0, 0.0));
                // The Auto column fits the name's width. The star column takes the remaining
                // width, and the price and quantity are aligned to its end.
                columnDefinition.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("Auto"));
                grid.ColumnDefinitions.Add(columnDefinition);
                columnDefinition2.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("*"));
                grid.ColumnDefinitions.Add(columnDefinition2);
                grid.RowDefinitions.Add(rowDefinition3);
                rowDefinition4.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("Auto"));
                grid.RowDefinitions.Add(rowDefinition4);
                stackLayout.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
                stackLayout.SetValue(Grid.ColumnProperty, 0);
                // The name spans both content rows in the Auto column, so it stays beside both the
                // price line and the quantity line. Its right margin of 10 keeps it apart from the
                // price.
                stackLayout.SetValue(Grid.RowSpanProperty, 2);
                stackLayout.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
                stackLayout.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                stackLayout.SetValue(View.MarginProperty, new Thickness(0.0, 0.0, 10.0, 0.0));
                // Binding paths are matched by name against the row's item. A misspelled or
                // renamed property leaves the label empty without an exception.
                label.SetBinding(Label.TextProperty, "Codigo_Nome_Tipo");
                label.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Start);
                label.SetValue(Label.TextColorProperty, new Color(0.20000000298023224, 0.20000000298023224, 0.20000000298023224, 1.0));
                label.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
                label.SetValue(Label.LineBreakModeProperty, LineBreakMode.WordWrap);
                label.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                label.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                label.SetValue(Label.FontSizeProperty, 12.0);
                stackLayout.Children.Add(label);
                grid.Children.Add(stackLayout);
                stackLayout2.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
                stackLayout2.SetValue(Grid.ColumnProperty, 1);
                stackLayout2.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
                // The currency prefix is a fixed text, so the bound price value should hold only
                // the number.
                label2.SetValue(Label.TextProperty, "R$");
                label2.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
                label2.SetValue(Label.TextColorProperty, new Color(0.20000000298023224, 0.4117647111415863, 0.11764705926179886, 1.0));
                label2.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
                label2.SetValue(Label.FontSizeProperty, 13.0);
                stackLayout2.Children.Add(label2);
                label3.SetBinding(Label.TextProperty, "Preco_Final_Somado_Formatado");
                label3.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
                label3.SetValue(Label.TextColorProperty, new Color(0.545098066329956, 0.7647058963775635, 0.29019609093666077, 1.0));
                label3.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
                label3.SetValue(Label.LineBreakModeProperty, LineBreakMode.WordWrap);
                label3.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                label3.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                label3.SetValue(Label.FontSizeProperty, 12.0);
                stackLayout2.Children.Add(label3);
                grid.Children.Add(stackLayout2);
                stackLayout3.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
                stackLayout3.SetValue(Grid.ColumnProperty, 1);
                stackLayout3.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
                // Row 1 of the inner grid places the quantity line under the price. Both stay in
                // column 1, end-aligned.
                stackLayout3.SetValue(Grid.RowProperty, 1);
                stackLayout3.SetValue(View.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0));
                label4.SetBinding(Label.TextProperty, "Quantidade_Formatada");
                label4.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
                label4.SetValue(Label.TextColorProperty, new Color(0.4000000059604645, 0.4000000059604645, 0.4000000059604645, 1.0));
                label4.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
                label4.SetValue(Label.LineBreakModeProperty, LineBreakMode.WordWrap);
                label4.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                label4.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                label4.SetValue(Label.FontSizeProperty, 12.0);
                // Children of this horizontal stack appear in insertion order, so the row reads
                // quantity, "x", then icon. Reordering these Add calls changes what is shown.
                stackLayout3.Children.Add(label4);
                label5.SetValue(Label.TextProperty, "x");
                label5.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
                label5.SetValue(Label.TextColorProperty, new Color(0.6666666865348816, 0.6666666865348816, 0.6666666865348816, 1.0));
                label5.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
                label5.SetValue(Label.FontSizeProperty, 12.0);
                stackLayout3.Children.Add(label5);
                // Decodes the icon at its 25x20 view size instead of full resolution. This keeps
                // memory low when many rows show the same image.
                cachedImage.SetValue(CachedImage.DownsampleToViewSizeProperty, true);
                cachedImage.SetValue(CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("produtoazul.png"));
                cachedImage.SetValue(VisualElement.WidthRequestProperty, 25.0);
                cachedImage.SetValue(VisualElement.HeightRequestProperty, 20.0);
                cachedImage.SetValue(View.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0));
                cachedImage.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                cachedImage.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                stackLayout3.Children.Add(cachedImage);
                grid.Children.Add(stackLayout3);
                grid3.Children.Add(grid);
                // The separator is a 1-unit-high white grid in outer row 1. It matches the fixed
                // row height set above.
                grid2.SetValue(VisualElement.HeightRequestProperty, 1.0);
                grid2.SetValue(VisualElement.BackgroundColorProperty, new Color(1.0, 1.0, 1.0, 1.0));
                grid2.SetValue(Grid.RowProperty, 1);
                grid3.Children.Add(grid2);
                viewCell.View = grid3;
                return viewCell;
            }
        }
    }
}
