using S9MobileViewApp.Converters;
using S9MobileViewApp.Services;
using S9MobileViewApp.Extensions;
using S9MobileViewApp.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfChart.XForms;
using S9MobileViewApp.Pages.Abstracts;
using Newtonsoft.Json;
using S9MobileViewApp.Library;
using S9MobileViewApp.Extensions.RenderViews;
using S9MobileViewApp.Res;
using XLabs.Ioc;
using S9MobileViewApp.Rest;
using FFImageLoading.Forms;

namespace S9MobileViewApp.Pages
{
    #region VendasPorTiposHojePage -> ItemTemplate

    public partial class VendasPorTiposHojePage : ContentPage, IPageListaGrafico
    {
        private DataTemplate CriarItemTemplate()
        {
            // Passing the factory rather than a finished view lets the list build a separate cell
            // for each row, since one view instance cannot sit in several rows.
            return new DataTemplate(CriarCelulaTipo);
        }

        /// <summary>
        /// Returns object to fit the Func&lt;object&gt; the DataTemplate constructor takes. The
        /// result still has to be a Cell for the list to use it.
        /// </summary>
        private static object CriarCelulaTipo()
        {
            var gridPrincipal = new Grid
            {
                Margin = new Thickness(5, 0)
            };
            gridPrincipal.RowDefinitions.Add(new RowDefinition());
            // Row 1 is fixed at one unit and holds only the separator. Row 0 takes the rest for
            // gridConteudo, which has no SetRow and so lands in row 0.
            gridPrincipal.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

            var gridConteudo = new Grid
            {
                Margin = new Thickness(0, 9, 0, 0)
            };
            // Column 0 sizes to the name. Column 1 takes the remaining width, with the value in
            // row 0 and the quantity in row 1, both pushed to the end.
            gridConteudo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridConteudo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridConteudo.RowDefinitions.Add(new RowDefinition());
            gridConteudo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Código e nome do tipo
            var stackNome = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(stackNome, 0);
            // Spanning both rows keeps the name beside the value and quantity. With no SetRow, it
            // starts at row 0.
            Grid.SetRowSpan(stackNome, 2);

            var labelNome = new Label
            {
                VerticalTextAlignment = TextAlignment.Start,
                TextColor = Color.FromHex("#333333"),
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12
            };
            // Binding paths are plain strings. If one stops matching a property on the row model,
            // the label stays empty and no error is raised. The same applies to the bindings on
            // labelValor and labelQuantidade.
            labelNome.SetBinding(Label.TextProperty, "Codigo_Nome_Tipo");
            stackNome.Children.Add(labelNome);
            gridConteudo.Children.Add(stackNome);

            // Valor total
            var stackValor = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(stackValor, 1);

            var labelMoeda = new Label
            {
                Text = "R$",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#33691E"),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 13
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
                FontSize = 12
            };
            labelValor.SetBinding(Label.TextProperty, "Preco_Final_Somado_Formatado");
            stackValor.Children.Add(labelValor);
            gridConteudo.Children.Add(stackValor);

            // Quantidade
            var stackQuantidade = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 0, 0)
            };
            Grid.SetColumn(stackQuantidade, 1);
            Grid.SetRow(stackQuantidade, 1);

            var labelQuantidade = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#666666"),
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12
            };
            labelQuantidade.SetBinding(Label.TextProperty, "Quantidade_Formatada");
            stackQuantidade.Children.Add(labelQuantidade);

            var labelVezes = new Label
            {
                Text = "x",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#AAAAAA"),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 12
            };
            stackQuantidade.Children.Add(labelVezes);

            // DownsampleToViewSize decodes the file near the 25x20 request instead of at full
            // resolution, which keeps memory down when every row shows the icon.
            var imagemProduto = new CachedImage
            {
                DownsampleToViewSize = true,
                Source = ImageSource.FromFile("produtoazul.png"),
                WidthRequest = 25,
                HeightRequest = 20,
                Margin = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            stackQuantidade.Children.Add(imagemProduto);
            gridConteudo.Children.Add(stackQuantidade);

            gridPrincipal.Children.Add(gridConteudo);

            // Separador
            var separador = new Grid
            {
                HeightRequest = 1,
                BackgroundColor = Color.White
            };
            // The white line goes in the one-unit row below the content.
            Grid.SetRow(separador, 1);
            gridPrincipal.Children.Add(separador);

            return new ViewCell
            {
                View = gridPrincipal
            };
        }
    }

    #endregion
}
