using FFImageLoading.Forms;
using Microsoft.Azure.Mobile.Analytics;
using S9MobileViewApp.Classes;
using S9MobileViewApp.Classes.Geral;
using S9MobileViewApp.Classes.PetaPoco;
using S9MobileViewApp.Delegates;
using S9MobileViewApp.Services;
using S9MobileViewApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace S9MobileViewApp.Pages
{
    public partial class VendasPorMesPage : ContentPage, IPageListaGrafico
    {
        #region layout do item da lista

        /// <summary>
        /// Builds the layout of one month row. It is static and reads no page state, so every cell
        /// is built the same way and its data comes only from bindings.
        /// </summary>
        private static ViewCell CriarCelulaMes()
        {
            var grade = new Grid();
            grade.RowDefinitions.Add(new RowDefinition());
            // Row 0 keeps the default Star height for the content, and row 1 is a fixed 1-unit
            // strip for the separator.
            grade.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

            var linha = new Grid
            {
                Margin = new Thickness(5, 9, 5, 0)
            };
            // A default ColumnDefinition is already Star, so the three columns split the width
            // equally.
            linha.ColumnDefinitions.Add(new ColumnDefinition());
            linha.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            linha.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // mês
            var mesLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 0, 0)
            };
            Grid.SetColumn(mesLayout, 0);

            var mesLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#333333"),
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14
            };
            // The binding paths are plain strings matched against the row's binding context.
            // Renaming Mes, Preco_Final_Somado_Formatado or Quantidade_Formatada there leaves
            // these labels empty without raising an error.
            mesLabel.SetBinding(Label.TextProperty, "Mes");
            mesLayout.Children.Add(mesLabel);
            linha.Children.Add(mesLayout);

            // valor
            var valorLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(valorLayout, 1);

            var moedaLabel = new Label
            {
                Text = "R$",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#33691E"),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 16
            };
            valorLayout.Children.Add(moedaLabel);

            var valorLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#8BC34A"),
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14
            };
            valorLabel.SetBinding(Label.TextProperty, "Preco_Final_Somado_Formatado");
            valorLayout.Children.Add(valorLabel);
            linha.Children.Add(valorLayout);

            // quantidade
            var quantidadeLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(quantidadeLayout, 2);

            var quantidadeLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#666666"),
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14
            };
            quantidadeLabel.SetBinding(Label.TextProperty, "Quantidade_Formatada");
            quantidadeLayout.Children.Add(quantidadeLabel);

            // In a horizontal StackLayout the children appear in the order they are added, so each
            // row reads quantity, then "x", then the icon.
            var vezesLabel = new Label
            {
                Text = "x",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#AAAAAA"),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 14
            };
            quantidadeLayout.Children.Add(vezesLabel);

            // DownsampleToViewSize decodes the icon at its 20x20 display size instead of full
            // size, which keeps memory down when many rows are shown.
            var produtoImagem = new CachedImage
            {
                DownsampleToViewSize = true,
                Source = ImageSource.FromFile("produtoazul.png"),
                WidthRequest = 20,
                HeightRequest = 20,
                Margin = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            quantidadeLayout.Children.Add(produtoImagem);
            linha.Children.Add(quantidadeLayout);

            // Children with no Grid.SetRow call go to row 0, so this line sits above the
            // separator.
            grade.Children.Add(linha);

            // separador
            var separador = new Grid
            {
                HeightRequest = 1,
                BackgroundColor = Color.White,
                Margin = new Thickness(5, 0)
            };
            Grid.SetRow(separador, 1);
            grade.Children.Add(separador);

            return new ViewCell { View = grade };
        }

        #endregion
    }
}
