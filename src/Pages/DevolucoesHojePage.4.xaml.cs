using FFImageLoading.Forms;
using Newtonsoft.Json;
using S9MobileViewApp.Services;
using S9MobileViewApp.ViewModels;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace S9MobileViewApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DevolucoesHojePage : ContentPage
    {
        /// <summary>
        /// Builds the row template for the returns list. Every binding path is a plain string
        /// matched against the row's BindingContext at run time, so renaming a view-model property
        /// compiles fine but leaves that label silently empty.
        /// </summary>
        private static ViewCell CreateDevolucaoCell()
        {
            // The fixed 200 width with tail truncation cuts long customer names with an ellipsis,
            // so the code label beside them stays visible.
            var nomeCliente = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#666666"),
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = 12,
                LineBreakMode = LineBreakMode.TailTruncation,
                WidthRequest = 200
            };
            nomeCliente.SetBinding(Label.TextProperty, "Nome_Cli_For");

            var codigoCliente = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#333333"),
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12
            };
            codigoCliente.SetBinding(Label.TextProperty, "Codigo_Cli_For");

            var clienteLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.Start
            };
            // No row is set, so this sits in row 0 by default. Spanning both columns gives the
            // name and code the full cell width.
            Grid.SetColumn(clienteLayout, 0);
            Grid.SetColumnSpan(clienteLayout, 2);
            clienteLayout.Children.Add(nomeCliente);
            clienteLayout.Children.Add(codigoCliente);

            var sequenciaTitulo = new Label
            {
                Text = "Seq:",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#AAAAAA"),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 12
            };

            var sequencia = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#666666"),
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12,
                Margin = new Thickness(0, 0, 0, 0)
            };
            sequencia.SetBinding(Label.TextProperty, "Sequencia");

            var sequenciaLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(sequenciaLayout, 0);
            Grid.SetRow(sequenciaLayout, 1);
            sequenciaLayout.Children.Add(sequenciaTitulo);
            sequenciaLayout.Children.Add(sequencia);

            var moeda = new Label
            {
                Text = "R$",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#33691E"),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 12
            };

            var preco = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#8BC34A"),
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12
            };
            // The value is shown as bound, with the currency symbol coming from the separate "R$"
            // label.
            preco.SetBinding(Label.TextProperty, "Preco_Final_Somado_Formatado");

            var precoLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(precoLayout, 1);
            Grid.SetRow(precoLayout, 1);
            precoLayout.Children.Add(moeda);
            precoLayout.Children.Add(preco);

            var tabelaPreco = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 0, 0, 0),
                TextColor = Color.FromHex("#333333"),
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12
            };
            tabelaPreco.SetBinding(Label.TextProperty, "Nome_Tabela_Preco");
            Grid.SetColumn(tabelaPreco, 0);
            // Column 0 only, so a long table name wraps within the left half and never runs under
            // the price.
            Grid.SetRow(tabelaPreco, 2);

            var conteudo = new Grid
            {
                Margin = new Thickness(0, 9, 0, 0)
            };
            // Two equal star columns split the width in half, so sequence and price each get 50%
            // of the row.
            conteudo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            conteudo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // RowDefinition defaults to a star height, so row 0 takes whatever height rows 1 and 2
            // (both Auto) leave over.
            conteudo.RowDefinitions.Add(new RowDefinition());
            conteudo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            conteudo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            conteudo.Children.Add(clienteLayout);
            conteudo.Children.Add(sequenciaLayout);
            conteudo.Children.Add(precoLayout);
            conteudo.Children.Add(tabelaPreco);

            var separador = new Grid
            {
                HeightRequest = 1,
                BackgroundColor = Color.White
            };
            // The 1-unit row 1 of the root grid holds this separator, while the content grid stays
            // in the default row 0.
            Grid.SetRow(separador, 1);

            // Thickness(10, 0) means 10 on the left and right and 0 on the top and bottom.
            var raiz = new Grid
            {
                Margin = new Thickness(10, 0)
            };
            raiz.RowDefinitions.Add(new RowDefinition());
            raiz.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            raiz.Children.Add(conteudo);
            raiz.Children.Add(separador);

            return new ViewCell { View = raiz };
        }
    }
}
