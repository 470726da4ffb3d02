using FFImageLoading.Forms;
using S9MobileViewApp.Helpers;
using S9MobileViewApp.Utils;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace S9MobileViewApp.Pages
{
    public partial class VendasPorTiposSemanaPage : ContentPage, IPageListaGrafico
    {
        /// <summary>
        /// Builds the row template for the list. The text bindings are string paths resolved
        /// against each row's item, so renaming those item properties leaves the labels blank
        /// without an error.
        /// </summary>
        private ViewCell CriarCelulaItem()
        {
            Grid gradeCelula = new Grid();
            RowDefinition linhaConteudo = new RowDefinition();
            RowDefinition linhaSeparador = new RowDefinition();
            gradeCelula.RowDefinitions.Add(linhaConteudo);
            // The separator row is fixed at 1 unit. The content row keeps the default star height
            // and takes the rest of the cell.
            linhaSeparador.Height = new GridLength(1);
            gradeCelula.RowDefinitions.Add(linhaSeparador);

            Grid gradeConteudo = new Grid();
            // The 9-unit top margin spaces rows apart. With no bottom margin, the separator sits
            // directly under the text.
            gradeConteudo.Margin = new Thickness(0, 9, 0, 0);
            ColumnDefinition colunaNome = new ColumnDefinition();
            ColumnDefinition colunaPreco = new ColumnDefinition();
            ColumnDefinition colunaQuantidade = new ColumnDefinition();
            // Star widths 1 : 0.3 : 0.3 split the width 62.5% / 18.75% / 18.75%. On a
            // 320-unit-wide row, that is 200, 60 and 60.
            colunaNome.Width = new GridLength(1, GridUnitType.Star);
            gradeConteudo.ColumnDefinitions.Add(colunaNome);
            colunaPreco.Width = new GridLength(0.3, GridUnitType.Star);
            gradeConteudo.ColumnDefinitions.Add(colunaPreco);
            colunaQuantidade.Width = new GridLength(0.3, GridUnitType.Star);
            gradeConteudo.ColumnDefinitions.Add(colunaQuantidade);

            StackLayout pilhaNome = new StackLayout();
            pilhaNome.Orientation = StackOrientation.Horizontal;
            Grid.SetColumn(pilhaNome, 0);
            pilhaNome.HorizontalOptions = LayoutOptions.Start;
            pilhaNome.Margin = new Thickness(0, 0, 0, 0);
            Label labelNome = new Label();
            labelNome.SetBinding(Label.TextProperty, "Codigo_Nome_Tipo");
            labelNome.VerticalTextAlignment = TextAlignment.Center;
            labelNome.TextColor = new Color(0.2, 0.2, 0.2, 1.0);
            labelNome.HorizontalTextAlignment = TextAlignment.Start;
            labelNome.LineBreakMode = LineBreakMode.WordWrap;
            labelNome.VerticalOptions = LayoutOptions.Center;
            labelNome.HorizontalOptions = LayoutOptions.Start;
            labelNome.FontSize = 14;
            pilhaNome.Children.Add(labelNome);
            gradeConteudo.Children.Add(pilhaNome);

            StackLayout pilhaPreco = new StackLayout();
            pilhaPreco.Orientation = StackOrientation.Horizontal;
            Grid.SetColumn(pilhaPreco, 1);
            pilhaPreco.HorizontalOptions = LayoutOptions.End;
            Label labelMoeda = new Label();
            // The currency symbol is a fixed label placed before the bound price. A price text
            // that already carried the symbol would show it twice.
            labelMoeda.Text = "R$";
            labelMoeda.VerticalTextAlignment = TextAlignment.Center;
            labelMoeda.TextColor = new Color(0.2, 0.411764711141586, 0.117647059261799, 1.0);
            labelMoeda.HorizontalTextAlignment = TextAlignment.Center;
            labelMoeda.FontSize = 14;
            pilhaPreco.Children.Add(labelMoeda);
            Label labelPreco = new Label();
            labelPreco.SetBinding(Label.TextProperty, "Preco_Final_Somado_Formatado");
            labelPreco.VerticalTextAlignment = TextAlignment.Center;
            labelPreco.TextColor = new Color(0.545098066329956, 0.764705896377563, 0.290196090936661, 1.0);
            labelPreco.HorizontalTextAlignment = TextAlignment.Start;
            labelPreco.LineBreakMode = LineBreakMode.WordWrap;
            labelPreco.VerticalOptions = LayoutOptions.Center;
            labelPreco.HorizontalOptions = LayoutOptions.Start;
            labelPreco.FontSize = 14;
            pilhaPreco.Children.Add(labelPreco);
            gradeConteudo.Children.Add(pilhaPreco);

            StackLayout pilhaQuantidade = new StackLayout();
            pilhaQuantidade.Orientation = StackOrientation.Horizontal;
            Grid.SetColumn(pilhaQuantidade, 2);
            pilhaQuantidade.HorizontalOptions = LayoutOptions.End;
            Label labelQuantidade = new Label();
            labelQuantidade.SetBinding(Label.TextProperty, "Quantidade_Formatada");
            labelQuantidade.VerticalTextAlignment = TextAlignment.Center;
            labelQuantidade.TextColor = new Color(0.400000005960464, 0.400000005960464, 0.400000005960464, 1.0);
            labelQuantidade.HorizontalTextAlignment = TextAlignment.Start;
            labelQuantidade.LineBreakMode = LineBreakMode.WordWrap;
            labelQuantidade.VerticalOptions = LayoutOptions.Center;
            labelQuantidade.HorizontalOptions = LayoutOptions.Start;
            labelQuantidade.FontSize = 14;
            pilhaQuantidade.Children.Add(labelQuantidade);
            Label labelVezes = new Label();
            // Sits between the quantity and the icon, so the row reads as quantity times product.
            labelVezes.Text = "x";
            labelVezes.VerticalTextAlignment = TextAlignment.Center;
            labelVezes.TextColor = new Color(0.666666686534882, 0.666666686534882, 0.666666686534882, 1.0);
            labelVezes.HorizontalTextAlignment = TextAlignment.Center;
            labelVezes.FontSize = 14;
            pilhaQuantidade.Children.Add(labelVezes);
            CachedImage imagemProduto = new CachedImage();
            // Decodes the icon at its 20x20 requested size instead of full resolution, which keeps
            // memory down when many rows are shown.
            imagemProduto.DownsampleToViewSize = true;
            imagemProduto.Source = ImageSource.FromFile("produtoazul.png");
            imagemProduto.WidthRequest = 20;
            imagemProduto.HeightRequest = 20;
            imagemProduto.Margin = new Thickness(0, 0, 0, 0);
            imagemProduto.VerticalOptions = LayoutOptions.Center;
            imagemProduto.HorizontalOptions = LayoutOptions.Center;
            pilhaQuantidade.Children.Add(imagemProduto);
            gradeConteudo.Children.Add(pilhaQuantidade);
            // No row is set on the content grid, so it falls into row 0, above the separator.
            gradeCelula.Children.Add(gradeConteudo);

            Grid separador = new Grid();
            // Matches the 1-unit height of row 1.
            separador.HeightRequest = 1;
            separador.BackgroundColor = new Color(1.0, 1.0, 1.0, 1.0);
            Grid.SetRow(separador, 1);
            gradeCelula.Children.Add(separador);

            ViewCell celula = new ViewCell();
            celula.View = gradeCelula;
            return celula;
        }
    }
}
