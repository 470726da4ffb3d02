using FFImageLoading.Forms;
using S9MobileViewApp.Api.MovimentoAbc;
using S9MobileViewApp.Converters;
using S9MobileViewApp.Helpers.ApiModel;
using S9MobileViewApp.Helpers.Utils.FormatingViews.Charts;
using S9MobileViewApp.Helpers.Utils.FormatingViews.Grid;
using S9MobileViewApp.Helpers.Utils.Notificacoes;
using S9MobileViewApp.Helpers.Utils.Navegacao;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace S9MobileViewApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendasPorProdutosSemanaPage : ContentPage, IPageListaGrafico
    {
        /// <summary>
        /// Builds the row template for the product list: code and name, summed value in reais, and
        /// quantity with an icon, over a 1-unit divider row.
        /// </summary>
        private static DataTemplate CriarTemplateItemProduto()
        {
            // The factory runs once per cell the list creates, so each row gets its own views and
            // nothing here is shared between rows.
            return new DataTemplate(() =>
            {
                var gridItem = new Grid
                {
                    Margin = new Thickness(5, 0)
                };
                gridItem.RowDefinitions.Add(new RowDefinition());
                // The second row is fixed at 1 unit so it holds only the divider; the first row
                // takes the rest of the height.
                gridItem.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                var gridConteudo = new Grid
                {
                    Margin = new Thickness(0, 9, 0, 0)
                };
                // Star widths 1 : 0.3 : 0.3 give the name 1/1.6 of the width (62.5%) and value and
                // quantity 18.75% each, so a long name wraps instead of pushing the numbers out.
                gridConteudo.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                gridConteudo.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
                gridConteudo.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });

                // Código e nome do produto
                var stackNome = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                // Column 0 must match the name column defined above; changing the column count
                // means revisiting every SetColumn below.
                Grid.SetColumn(stackNome, 0);

                var labelNome = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#333333"),
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    FontSize = 14
                };
                // The binding path is a string, so renaming the property on the bound item leaves
                // this label empty without any error.
                labelNome.SetBinding(Label.TextProperty, "Codigo_Nome_Prod_Serv");
                stackNome.Children.Add(labelNome);
                gridConteudo.Children.Add(stackNome);

                // Valor total vendido
                var stackValor = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetColumn(stackValor, 1);

                // The currency symbol is fixed text beside the bound value, so the bound value
                // must not carry its own symbol or it would show twice.
                var labelMoeda = new Label
                {
                    Text = "R$",
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#33691E"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = 16
                };
                stackValor.Children.Add(labelMoeda);

                var labelValor = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#8BC34A"),
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    FontSize = 14
                };
                // Bound to a preformatted string property, so number formatting happens on the
                // item and not in the cell.
                labelValor.SetBinding(Label.TextProperty, "Preco_Final_Somado_Formatado");
                stackValor.Children.Add(labelValor);
                gridConteudo.Children.Add(stackValor);

                // Quantidade vendida
                var stackQuantidade = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetColumn(stackQuantidade, 2);

                var labelQuantidade = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#666666"),
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    FontSize = 14
                };
                labelQuantidade.SetBinding(Label.TextProperty, "Quantidade_Formatada");
                stackQuantidade.Children.Add(labelQuantidade);

                // The children are added in order quantity, "x", icon, so the row reads as
                // quantity times the product icon.
                var labelVezes = new Label
                {
                    Text = "x",
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#AAAAAA"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = 14
                };
                stackQuantidade.Children.Add(labelVezes);

                var imagemProduto = new CachedImage
                {
                    DownsampleToViewSize = true,
                    Source = ImageSource.FromFile("produtoazul.png"),
                    WidthRequest = 20,
                    HeightRequest = 20,
                    Margin = new Thickness(0, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                stackQuantidade.Children.Add(imagemProduto);
                gridConteudo.Children.Add(stackQuantidade);

                gridItem.Children.Add(gridConteudo);

                // Separador
                var separador = new Grid
                {
                    HeightRequest = 1,
                    BackgroundColor = Color.White
                };
                // Row 1 is the 1-unit row, so the separator is drawn below the content as a thin
                // divider.
                Grid.SetRow(separador, 1);
                gridItem.Children.Add(separador);

                return new ViewCell { View = gridItem };
            });
        }
    }
}
