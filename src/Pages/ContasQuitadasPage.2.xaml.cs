namespace S9MobileViewApp.Pages {
    using FFImageLoading.Forms;
    using S9MobileViewApp.Converters;
    using Xamarin.Forms;


    public partial class ContasQuitadasPage : ContentPage {

        /// <summary>
        /// Builds the page in code; bindings resolve against BindingContext, except "Carregou",
        /// bound to the page.
        /// </summary>
        private void InitializeComponent() {
            var conversorSeIgual = new ConverterSeIgual();
            var conversorInverteBooleano = new ConverterInverteBooleano();
            var templateTablet = new DataTemplate(CarregarTemplateTablet);
            var templateDesktop = new DataTemplate(CarregarTemplateDesktop);
            var templateCelular = new DataTemplate(CarregarTemplateCelular);

            var recursos = new ResourceDictionary();
            Resources = recursos;
            recursos.Add("Zero", 0);
            recursos.Add("ConverterCorPositivaNegativa", new ConverterCorPositivaNegativa());
            recursos.Add("Visivel_Se_Igual", conversorSeIgual);
            recursos.Add("Visivel_Se_Diferente", new ConverterSeDiferente());
            recursos.Add("ConverterInverteBooleano", conversorInverteBooleano);
            recursos.Add("Template_Tablet", templateTablet);
            recursos.Add("Template_Desktop", templateDesktop);
            recursos.Add("Template_Celular", templateCelular);

            BackgroundColor = Color.FromHex("#ECF0F1");
            Title = "Contas Quitadas Hoje";
            Resources = recursos;

            var atualizar = new ToolbarItem {
                Name = "Atualizar",
                Order = ToolbarItemOrder.Primary,
                Priority = 1,
                Icon = "trocar.png"
            };
            atualizar.Activated += Filtrar;
            ToolbarItems.Add(atualizar);

            var pilha = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Filtros
            var gradeFiltros = new Grid { VerticalOptions = LayoutOptions.Start };
            gradeFiltros.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gradeFiltros.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gradeFiltros.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var comboFilial = new Combobox();
            comboFilial.SetBinding(Combobox.ItemsSourceProperty, new Binding("Filiais"));
            comboFilial.SetBinding(Combobox.SelectedItemProperty, new Binding("Filial"));
            comboFilial.SelectedIndexChanged += Filtrar;
            comboFilial.Margin = new Thickness(0, 0, 0, 0);
            comboFilial.SetValue(Picker.TextColorProperty, Color.FromHex("#233140"));
            comboFilial.BackgroundColor = Color.FromHex("#CCCCCC");
            comboFilial.HeightRequest = new OnIdiom<double> { Phone = 50, Tablet = 60, Desktop = 60 };
            comboFilial.SetValue(Combobox.FontSizeProperty, (double)new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 });
            gradeFiltros.Children.Add(comboFilial);

            var comboPagarReceber = new Combobox();
            comboPagarReceber.SetBinding(Combobox.ItemsSourceProperty, new Binding("PagarReceberTipos"));
            comboPagarReceber.SetBinding(Combobox.SelectedItemProperty, new Binding("PagarReceber"));
            comboPagarReceber.SelectedIndexChanged += Filtrar;
            comboPagarReceber.Margin = new Thickness(0, -6, 0, 0);
            comboPagarReceber.SetValue(Picker.TextColorProperty, Color.FromHex("#233140"));
            comboPagarReceber.BackgroundColor = Color.FromHex("#CCCCCC");
            Grid.SetRow(comboPagarReceber, 1);
            comboPagarReceber.SetValue(Combobox.FontSizeProperty, (double)new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 });
            comboPagarReceber.HeightRequest = new OnIdiom<double> { Phone = 50, Tablet = 60, Desktop = 60 };
            gradeFiltros.Children.Add(comboPagarReceber);
            pilha.Children.Add(gradeFiltros);

            // Lista
            var gradeLista = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };

            var carregou = new ContentView();
            carregou.SetBinding(VisualElement.IsVisibleProperty, new Binding("Carregou", source: this));

            var ocioso = new ContentView();
            ocioso.SetBinding(VisualElement.IsVisibleProperty, new Binding("Working", converter: conversorInverteBooleano));

            var gradeVazia = new Grid();
            gradeVazia.SetBinding(VisualElement.IsVisibleProperty, new Binding("Lista.Count", converter: conversorSeIgual, converterParameter: 0));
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

            ocioso.Content = gradeVazia;
            carregou.Content = ocioso;
            gradeLista.Children.Add(carregou);

            var lista = new ListView(ListViewCachingStrategy.RecycleElement);
            lista.SetBinding(ListView.ItemsSourceProperty, new Binding("Lista"));
            lista.Margin = new Thickness(5, -5, 5, 5);
            lista.IsGroupingEnabled = true;
            lista.GroupDisplayBinding = new Binding("Key");
            lista.SeparatorVisibility = SeparatorVisibility.None;
            lista.BackgroundColor = Color.Transparent;
            lista.HasUnevenRows = true;
            lista.ItemAppearing += ItemAppearing;
            lista.GroupHeaderTemplate = new DataTemplate(CarregarCabecalhoGrupo);
            lista.ItemTemplate = new OnIdiom<DataTemplate> { Phone = templateCelular, Tablet = templateTablet, Desktop = templateDesktop };
            dg = lista;
            gradeLista.Children.Add(lista);
            pilha.Children.Add(gradeLista);

            // Rodapé
            var rodape = new Grid {
                BackgroundColor = Color.FromHex("#233140"),
                VerticalOptions = LayoutOptions.End,
                HeightRequest = new OnIdiom<double> { Phone = 50, Tablet = 70, Desktop = 70 }
            };
            rodape.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rodape.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            rodape.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            rodape.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var gradeContas = new Grid {
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(5, 0, 5, 0),
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.FromHex("#233140")
            };
            Grid.SetColumn(gradeContas, 0);
            gradeContas.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gradeContas.ColumnDefinitions.Add(new ColumnDefinition());

            var imagemContas = new CachedImage {
                DownsampleToViewSize = true,
                Source = "contaspagas.png",
                Margin = new Thickness(10, 5, 10, 5),
                VerticalOptions = LayoutOptions.Center,
                Opacity = 0.3,
                WidthRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 },
                HeightRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 }
            };
            Grid.SetRow(imagemContas, 0);
            gradeContas.Children.Add(imagemContas);

            var gradeContasTextos = new Grid {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 20, 0), Desktop = new Thickness(0, 0, 20, 0) }
            };
            Grid.SetColumn(gradeContasTextos, 1);
            gradeContasTextos.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gradeContasTextos.RowDefinitions.Add(new RowDefinition());
            gradeContasTextos.ColumnDefinitions.Add(new ColumnDefinition());
            gradeContasTextos.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var tituloContas = new Label {
                Text = "Conta(s)",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#9BBFE7"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = new OnIdiom<double> { Phone = 12, Tablet = 20, Desktop = 20 },
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 0, 10), Desktop = new Thickness(0, 0, 0, 10) }
            };
            Grid.SetColumn(tituloContas, new OnIdiom<int> { Phone = 1, Tablet = 0, Desktop = 0 });
            Grid.SetRow(tituloContas, new OnIdiom<int> { Phone = 0, Tablet = 1, Desktop = 1 });
            gradeContasTextos.Children.Add(tituloContas);

            var totalContas = new Label {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 },
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 0, 10), Desktop = new Thickness(0, 0, 0, 10) }
            };
            totalContas.SetBinding(Label.TextProperty, new Binding("Total_Contas"));
            Grid.SetColumn(totalContas, 1);
            Grid.SetRow(totalContas, 1);
            gradeContasTextos.Children.Add(totalContas);
            gradeContas.Children.Add(gradeContasTextos);
            rodape.Children.Add(gradeContas);

            var separador = new Grid {
                BackgroundColor = Color.FromHex("#15202B"),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill
            };
            Grid.SetColumn(separador, 1);
            rodape.Children.Add(separador);

            var gradeValor = new Grid {
                Margin = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.FromHex("#233140"),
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
                WidthRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 },
                HeightRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 }
            };
            Grid.SetRow(imagemValor, 0);
            gradeValor.Children.Add(imagemValor);

            var gradeValorTextos = new Grid {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 20, 0), Desktop = new Thickness(0, 0, 20, 0) }
            };
            Grid.SetColumn(gradeValorTextos, 1);
            gradeValorTextos.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gradeValorTextos.RowDefinitions.Add(new RowDefinition());
            gradeValorTextos.ColumnDefinitions.Add(new ColumnDefinition());
            gradeValorTextos.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var tituloValor = new Label {
                Text = "Total (R$)",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#8BC34A"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = new OnIdiom<double> { Phone = 12, Tablet = 20, Desktop = 20 },
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 0, 10), Desktop = new Thickness(0, 0, 0, 10) }
            };
            Grid.SetColumn(tituloValor, new OnIdiom<int> { Phone = 1, Tablet = 0, Desktop = 0 });
            Grid.SetRow(tituloValor, new OnIdiom<int> { Phone = 0, Tablet = 1, Desktop = 1 });
            gradeValorTextos.Children.Add(tituloValor);

            var valorQuitado = new Label {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 },
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 0, 10), Desktop = new Thickness(0, 0, 0, 10) }
            };
            valorQuitado.SetBinding(Label.TextProperty, new Binding("Valor_Quitado_Somado"));
            Grid.SetColumn(valorQuitado, 1);
            Grid.SetRow(valorQuitado, 1);
            gradeValorTextos.Children.Add(valorQuitado);
            gradeValor.Children.Add(gradeValorTextos);
            rodape.Children.Add(gradeValor);
            pilha.Children.Add(rodape);

            var gradePrincipal = new Grid();
            gradePrincipal.Children.Add(pilha);

            var espera = new Espera {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            gradePrincipal.Children.Add(espera);

            Content = gradePrincipal;
        }
    }
}
