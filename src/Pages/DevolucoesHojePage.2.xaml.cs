using FFImageLoading.Forms;
using S9MobileViewApp.Converters;
using S9MobileViewApp.Pages.Metodos;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace S9MobileViewApp.Pages {
    public partial class DevolucoesHojePage : ContentPage {
        /// <summary>
        /// Desktop reuses the tablet value, so only phones get the smaller sizes and margins.
        /// </summary>
        private static T PorIdioma<T>(T celular, T tablet) {
            return new OnIdiom<T> { Phone = celular, Tablet = tablet, Desktop = tablet };
        }

        /// <summary>
        /// Builds the page in code and registers names so Page, BtnAtualizar and Lista resolve
        /// through the name scope.
        /// </summary>
        private void InitializeComponent() {
            var escopo = new NameScope();
            NameScope.SetNameScope(this, escopo);
            ((INameScope)escopo).RegisterName("Page", this);

            var inverteBooleano = new ConverterInverteBooleano();
            var visivelSeIgual = new ConverterSeIgual();
            var templateTablet = new DataTemplate(CriarTemplateTablet);
            var templateCelular = new DataTemplate(CriarTemplateCelular);

            var recursos = new ResourceDictionary();
            Resources = recursos;
            recursos.Add("ConverterCorPositivaNegativa", new ConverterCorPositivaNegativa());
            recursos.Add("Visivel_Se_Igual", visivelSeIgual);
            recursos.Add("Visivel_Se_Diferente", new ConverterSeDiferente());
            recursos.Add("ConverterInverteBooleano", inverteBooleano);
            recursos.Add("Zero", 0);
            recursos.Add("Template_Tablet", templateTablet);
            recursos.Add("Template_Celular", templateCelular);

            Title = "Devoluções Hoje";
            BackgroundColor = Color.FromHex("#ECF0F1");

            BtnAtualizar = new ToolbarItem {
                Name = "Atualizar",
                Order = ToolbarItemOrder.Primary,
                Priority = 0,
                Icon = "trocar.png"
            };
            ((INameScope)escopo).RegisterName("BtnAtualizar", BtnAtualizar);
            BtnAtualizar.Activated += Filtrar;
            ToolbarItems.Add(BtnAtualizar);

            // Branch selector
            var gradeFilial = new Grid { VerticalOptions = LayoutOptions.Start };
            gradeFilial.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gradeFilial.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var comboFilial = new Combobox {
                BackgroundColor = Color.FromHex("#CCCCCC"),
                Margin = new Thickness(0),
                TextColor = Color.FromHex("#233140"),
                HeightRequest = PorIdioma(50d, 60d)
            };
            comboFilial.SetBinding(Combobox.ItemsSourceProperty, new Binding("Filiais"));
            comboFilial.SetBinding(Combobox.SelectedItemProperty, new Binding("Filial"));
            comboFilial.SelectedIndexChanged += Filtrar;
            comboFilial.SetValue(Combobox.FontSizeProperty, PorIdioma(14d, 20d));
            gradeFilial.Children.Add(comboFilial);

            // Empty state and list
            var gradeConteudo = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };

            var conteudoCarregou = new ContentView();
            conteudoCarregou.SetBinding(VisualElement.IsVisibleProperty, new Binding("Carregou", source: this));

            var conteudoOcioso = new ContentView();
            conteudoOcioso.SetBinding(VisualElement.IsVisibleProperty, new Binding("Working", converter: inverteBooleano));

            var gradeVazia = new Grid();
            gradeVazia.SetBinding(VisualElement.IsVisibleProperty, new Binding("Lista.Count", converter: visivelSeIgual, converterParameter: 0));
            gradeVazia.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gradeVazia.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var imagemVazia = new CachedImage {
                DownsampleToViewSize = true,
                Source = "sadphone.png",
                WidthRequest = 100,
                HeightRequest = 173,
                Margin = new Thickness(10, 100, 0, 20),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Opacity = 0.2
            };
            Grid.SetRow(imagemVazia, 0);
            gradeVazia.Children.Add(imagemVazia);

            var textoVazio = new Label {
                Text = "Não existem informações lançadas.",
                FontSize = 14,
                TextColor = Color.FromHex("#999999"),
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(textoVazio, 1);
            gradeVazia.Children.Add(textoVazio);

            conteudoOcioso.Content = gradeVazia;
            conteudoCarregou.Content = conteudoOcioso;
            gradeConteudo.Children.Add(conteudoCarregou);

            Lista = new ListView(ListViewCachingStrategy.RecycleElement) {
                Margin = new Thickness(5, -5, 5, 5),
                GroupDisplayBinding = new Binding("Key"),
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true,
                GroupHeaderTemplate = new DataTemplate(CriarCabecalhoGrupo),
                ItemTemplate = PorIdioma(templateCelular, templateTablet)
            };
            ((INameScope)escopo).RegisterName("Lista", Lista);
            Lista.SetBinding(ListView.ItemsSourceProperty, new Binding("Lista"));
            Lista.SetBinding(ListView.IsGroupingEnabledProperty, new Binding("Agrupado"));
            Lista.ItemTapped += Dg_GridTapped;
            Lista.ItemAppearing += ItemAppearing;
            gradeConteudo.Children.Add(Lista);

            // Footer with totals
            var gradeRodape = new Grid {
                BackgroundColor = Color.FromHex("#233140"),
                VerticalOptions = LayoutOptions.End,
                HeightRequest = PorIdioma(50d, 70d)
            };
            gradeRodape.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gradeRodape.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            gradeRodape.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            gradeRodape.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var gradeDevolucoes = new Grid {
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(5, 0, 5, 0),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(gradeDevolucoes, 0);
            gradeDevolucoes.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gradeDevolucoes.ColumnDefinitions.Add(new ColumnDefinition());

            var imagemDevolucoes = new CachedImage {
                DownsampleToViewSize = true,
                Source = "vendas.png",
                Margin = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.Center,
                Opacity = 0.3,
                WidthRequest = PorIdioma(30d, 60d),
                HeightRequest = PorIdioma(30d, 60d)
            };
            Grid.SetRow(imagemDevolucoes, 0);
            gradeDevolucoes.Children.Add(imagemDevolucoes);

            var gradeTextoDevolucoes = new Grid {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = PorIdioma(new Thickness(0), new Thickness(0, 0, 20, 0))
            };
            Grid.SetColumn(gradeTextoDevolucoes, 1);
            gradeTextoDevolucoes.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gradeTextoDevolucoes.RowDefinitions.Add(new RowDefinition());
            gradeTextoDevolucoes.ColumnDefinitions.Add(new ColumnDefinition());
            gradeTextoDevolucoes.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var tituloDevolucoes = new Label {
                Text = "Devoluções",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#9BBFE7"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = PorIdioma(12d, 20d),
                Margin = PorIdioma(new Thickness(0), new Thickness(0, 0, 0, 10))
            };
            Grid.SetColumn(tituloDevolucoes, PorIdioma(1, 0));
            Grid.SetRow(tituloDevolucoes, PorIdioma(0, 1));
            gradeTextoDevolucoes.Children.Add(tituloDevolucoes);

            var totalDevolucoes = new Label {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = PorIdioma(14d, 20d),
                Margin = PorIdioma(new Thickness(0), new Thickness(0, 0, 0, 10))
            };
            totalDevolucoes.SetBinding(Label.TextProperty, new Binding("Total_Devolucoes"));
            Grid.SetColumn(totalDevolucoes, 1);
            Grid.SetRow(totalDevolucoes, 1);
            gradeTextoDevolucoes.Children.Add(totalDevolucoes);

            gradeDevolucoes.Children.Add(gradeTextoDevolucoes);
            gradeRodape.Children.Add(gradeDevolucoes);

            var divisor = new Grid {
                BackgroundColor = Color.FromHex("#15202B"),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill
            };
            Grid.SetColumn(divisor, 1);
            gradeRodape.Children.Add(divisor);

            var gradeValor = new Grid {
                Margin = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(gradeValor, 2);
            gradeValor.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gradeValor.ColumnDefinitions.Add(new ColumnDefinition());

            var imagemValor = new CachedImage {
                DownsampleToViewSize = true,
                Source = "totaldinheiro.png",
                Margin = new Thickness(10, 5, 10, 5),
                Opacity = 0.3,
                WidthRequest = PorIdioma(30d, 60d),
                HeightRequest = PorIdioma(30d, 60d)
            };
            Grid.SetRow(imagemValor, 0);
            gradeValor.Children.Add(imagemValor);

            var gradeTextoValor = new Grid {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = PorIdioma(new Thickness(0), new Thickness(0, 0, 20, 0))
            };
            Grid.SetColumn(gradeTextoValor, 1);
            gradeTextoValor.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gradeTextoValor.RowDefinitions.Add(new RowDefinition());
            gradeTextoValor.ColumnDefinitions.Add(new ColumnDefinition());
            gradeTextoValor.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var tituloValor = new Label {
                Text = "Valor (R$)",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#8BC34A"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = PorIdioma(12d, 20d),
                Margin = PorIdioma(new Thickness(0), new Thickness(0, 0, 0, 10))
            };
            Grid.SetColumn(tituloValor, PorIdioma(1, 0));
            Grid.SetRow(tituloValor, PorIdioma(0, 1));
            gradeTextoValor.Children.Add(tituloValor);

            var totalValor = new Label {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = PorIdioma(14d, 20d),
                Margin = PorIdioma(new Thickness(0), new Thickness(0, 0, 0, 10))
            };
            totalValor.SetBinding(Label.TextProperty, new Binding("Total_Preco_Final_Somado"));
            Grid.SetColumn(totalValor, 1);
            Grid.SetRow(totalValor, 1);
            gradeTextoValor.Children.Add(totalValor);

            gradeValor.Children.Add(gradeTextoValor);
            gradeRodape.Children.Add(gradeValor);

            var pilha = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            pilha.Children.Add(gradeFilial);
            pilha.Children.Add(gradeConteudo);
            pilha.Children.Add(gradeRodape);

            var gradePrincipal = new Grid();
            gradePrincipal.Children.Add(pilha);
            gradePrincipal.Children.Add(new Espera {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            });

            Content = gradePrincipal;
        }
    }
}
