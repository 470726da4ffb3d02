using Xamarin.Forms;
using S9MobileViewApp.Pages.Base;
using S9MobileViewApp.Models;
using Services.Generic;
using FFImageLoading.Forms;
using S9MobileViewApp.Converters;

namespace S9MobileViewApp.Pages
{
    public partial class ContasAbertoPage : ContentPage
    {
        private ListView dg;

        public ContasAbertoPage()
        {
            InitializeComponent();

            this.Title = "Contas em Aberto na Semana";

            // Runs after InitializeComponent, so this color replaces the fixed background set
            // there.
            this.BackgroundColor = Settings.ColorBackgroundApp;
        }

        /// <summary>
        /// Picks the value for the current device type through OnIdiom's implicit conversion to T.
        /// </summary>
        private static T PorIdioma<T>(T celular, T tablet, T desktop)
        {
            return new OnIdiom<T> { Phone = celular, Tablet = tablet, Desktop = desktop };
        }

        private void InitializeComponent()
        {
            ConverterInverteBooleano converterInverteBooleano = new ConverterInverteBooleano();
            ConverterSeIgual visivelSeIgual = new ConverterSeIgual();
            object zero = 0;

            DataTemplate templateTablet = new DataTemplate(CriarTemplateTablet);
            DataTemplate templateDesktop = new DataTemplate(CriarTemplateDesktop);
            DataTemplate templateCelular = new DataTemplate(CriarTemplateCelular);

            this.Resources = new ResourceDictionary
            {
                { "Zero", zero },
                { "ConverterCorPositivaNegativa", new ConverterCorPositivaNegativa() },
                { "Visivel_Se_Igual", visivelSeIgual },
                { "Visivel_Se_Diferente", new ConverterSeDiferente() },
                { "ConverterInverteBooleano", converterInverteBooleano },
                { "Template_Tablet", templateTablet },
                { "Template_Desktop", templateDesktop },
                { "Template_Celular", templateCelular }
            };

            this.BackgroundColor = Color.FromHex("#ECF0F1");
            this.Title = "Contas em Aberto na Semana";

            ToolbarItem toolbarAtualizar = new ToolbarItem
            {
                Name = "Atualizar",
                Order = ToolbarItemOrder.Primary,
                Priority = 1,
                Icon = "trocar.png"
            };
            toolbarAtualizar.Activated += Filtrar;
            this.ToolbarItems.Add(toolbarAtualizar);

            StackLayout stack = new StackLayout { Orientation = StackOrientation.Vertical };
            RelativeLayout.SetWidthConstraint(stack, Constraint.RelativeToParent(pai => pai.Width));
            RelativeLayout.SetHeightConstraint(stack, Constraint.RelativeToParent(pai => pai.Height));

            // Filtros
            Grid gridFiltros = new Grid { VerticalOptions = LayoutOptions.Start };
            gridFiltros.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridFiltros.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            Combobox comboFiliais = new Combobox();
            comboFiliais.SetBinding(Combobox.ItemsSourceProperty, "Filiais");
            comboFiliais.SetBinding(Combobox.SelectedItemProperty, "Filial");
            comboFiliais.SelectedIndexChanged += Filtrar;
            comboFiliais.Margin = new Thickness(0, 0, 0, 0);
            comboFiliais.SetValue(Picker.TextColorProperty, Color.FromHex("#233140"));
            comboFiliais.BackgroundColor = Color.FromHex("#CCCCCC");
            Grid.SetRow(comboFiliais, 0);
            comboFiliais.HeightRequest = PorIdioma(50d, 60d, 60d);
            comboFiliais.SetValue(Combobox.FontSizeProperty, PorIdioma(14d, 20d, 20d));
            gridFiltros.Children.Add(comboFiliais);

            Combobox comboTipos = new Combobox();
            comboTipos.SetBinding(Combobox.ItemsSourceProperty, "PagarReceberTipos");
            comboTipos.SetBinding(Combobox.SelectedItemProperty, "PagarReceber");
            comboTipos.SelectedIndexChanged += Filtrar;
            comboTipos.Margin = new Thickness(0, -6, 0, 0);
            comboTipos.SetValue(Picker.TextColorProperty, Color.FromHex("#233140"));
            comboTipos.BackgroundColor = Color.FromHex("#CCCCCC");
            Grid.SetRow(comboTipos, 1);
            comboTipos.HeightRequest = PorIdioma(50d, 60d, 60d);
            comboTipos.SetValue(Combobox.FontSizeProperty, PorIdioma(14d, 20d, 20d));
            gridFiltros.Children.Add(comboTipos);

            stack.Children.Add(gridFiltros);

            // Lista
            Grid gridLista = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };

            ContentView contentCarregou = new ContentView();
            contentCarregou.SetBinding(VisualElement.IsVisibleProperty, new Binding("Carregou", source: this));

            ContentView contentTrabalhando = new ContentView();
            contentTrabalhando.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Working", converter: converterInverteBooleano));

            Grid gridVazio = new Grid();
            gridVazio.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Lista.Count", converter: visivelSeIgual, converterParameter: zero));
            gridVazio.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridVazio.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            CachedImage imagemVazio = new CachedImage
            {
                DownsampleToViewSize = true,
                Source = ImageSource.FromFile("sadphone.png"),
                WidthRequest = 100,
                HeightRequest = 173,
                Margin = new Thickness(10, 100, 0, 20),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Opacity = 0.2
            };
            Grid.SetRow(imagemVazio, 0);
            gridVazio.Children.Add(imagemVazio);

            Label labelVazio = new Label
            {
                Text = "Não existem informações lançadas.",
                FontSize = 14,
                TextColor = Color.FromHex("#999999"),
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(labelVazio, 1);
            gridVazio.Children.Add(labelVazio);

            contentTrabalhando.Content = gridVazio;
            contentCarregou.Content = contentTrabalhando;
            gridLista.Children.Add(contentCarregou);

            dg = new ListView(ListViewCachingStrategy.RecycleElement);
            dg.SetBinding(ListView.ItemsSourceProperty, "Lista");
            dg.Margin = new Thickness(5, 0, 5, 5);
            dg.IsGroupingEnabled = true;
            dg.GroupDisplayBinding = new Binding("Key");
            dg.SeparatorVisibility = SeparatorVisibility.None;
            dg.VerticalOptions = LayoutOptions.Fill;
            dg.HasUnevenRows = true;
            dg.ItemAppearing += ItemAppearing;
            dg.BackgroundColor = Color.Transparent;
            dg.GroupHeaderTemplate = new DataTemplate(CriarTemplateGrupo);
            dg.ItemTemplate = PorIdioma(templateCelular, templateTablet, templateTablet);
            gridLista.Children.Add(dg);

            stack.Children.Add(gridLista);

            // Totais
            Grid gridTotais = new Grid
            {
                BackgroundColor = Color.FromHex("#233140"),
                VerticalOptions = LayoutOptions.End,
                HeightRequest = PorIdioma(50d, 70d, 70d)
            };
            gridTotais.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridTotais.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            gridTotais.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            gridTotais.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            Grid gridContas = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(5, 0, 5, 0),
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.FromHex("#233140")
            };
            Grid.SetColumn(gridContas, 0);
            Grid.SetRow(gridContas, 0);
            gridContas.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridContas.ColumnDefinitions.Add(new ColumnDefinition());

            CachedImage imagemContas = new CachedImage
            {
                DownsampleToViewSize = true,
                Source = ImageSource.FromFile("contaspagas.png"),
                Margin = new Thickness(10, 5, 10, 5),
                VerticalOptions = LayoutOptions.Center,
                Opacity = 0.3,
                WidthRequest = PorIdioma(30d, 60d, 60d),
                HeightRequest = PorIdioma(30d, 60d, 60d)
            };
            gridContas.Children.Add(imagemContas);

            Grid gridTextoContas = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = PorIdioma(new Thickness(0), new Thickness(0, 0, 20, 0), new Thickness(0, 0, 20, 0))
            };
            Grid.SetColumn(gridTextoContas, 1);
            gridTextoContas.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridTextoContas.RowDefinitions.Add(new RowDefinition());
            gridTextoContas.ColumnDefinitions.Add(new ColumnDefinition());
            gridTextoContas.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            Label labelContas = new Label
            {
                Text = "Conta(s)",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#9BBFE7"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = PorIdioma(12d, 20d, 20d),
                Margin = PorIdioma(new Thickness(0), new Thickness(0, 0, 0, 10), new Thickness(0, 0, 0, 10))
            };
            Grid.SetColumn(labelContas, PorIdioma(1, 0, 0));
            Grid.SetRow(labelContas, PorIdioma(0, 1, 1));
            gridTextoContas.Children.Add(labelContas);

            Label labelTotalContas = new Label();
            labelTotalContas.SetBinding(Label.TextProperty, "Total_Contas");
            labelTotalContas.VerticalTextAlignment = TextAlignment.Center;
            labelTotalContas.TextColor = Color.White;
            labelTotalContas.HorizontalTextAlignment = TextAlignment.End;
            labelTotalContas.HorizontalOptions = LayoutOptions.End;
            labelTotalContas.VerticalOptions = LayoutOptions.Center;
            Grid.SetColumn(labelTotalContas, 1);
            Grid.SetRow(labelTotalContas, 1);
            labelTotalContas.FontSize = PorIdioma(14d, 20d, 20d);
            labelTotalContas.Margin = PorIdioma(new Thickness(0), new Thickness(0, 0, 0, 10), new Thickness(0, 0, 0, 10));
            gridTextoContas.Children.Add(labelTotalContas);

            gridContas.Children.Add(gridTextoContas);
            gridTotais.Children.Add(gridContas);

            Grid separador = new Grid
            {
                BackgroundColor = Color.FromHex("#15202B"),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill
            };
            Grid.SetColumn(separador, 1);
            Grid.SetRow(separador, 0);
            gridTotais.Children.Add(separador);

            Grid gridValor = new Grid
            {
                Margin = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.FromHex("#233140"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(gridValor, 2);
            Grid.SetRow(gridValor, 0);
            gridValor.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridValor.ColumnDefinitions.Add(new ColumnDefinition());

            CachedImage imagemValor = new CachedImage
            {
                DownsampleToViewSize = true,
                Source = ImageSource.FromFile("totaldinheiro.png"),
                Margin = new Thickness(10, 5, 10, 5),
                Opacity = 0.3,
                WidthRequest = PorIdioma(30d, 60d, 60d),
                HeightRequest = PorIdioma(30d, 60d, 60d)
            };
            gridValor.Children.Add(imagemValor);

            Grid gridTextoValor = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = PorIdioma(new Thickness(0), new Thickness(0, 0, 20, 0), new Thickness(0, 0, 20, 0))
            };
            Grid.SetColumn(gridTextoValor, 1);
            gridTextoValor.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridTextoValor.RowDefinitions.Add(new RowDefinition());
            gridTextoValor.ColumnDefinitions.Add(new ColumnDefinition());
            gridTextoValor.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            Label labelTotal = new Label
            {
                Text = "Total (R$)",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#8BC34A"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = PorIdioma(12d, 20d, 20d),
                Margin = PorIdioma(new Thickness(0), new Thickness(0, 0, 0, 10), new Thickness(0, 0, 0, 10))
            };
            Grid.SetColumn(labelTotal, PorIdioma(1, 0, 0));
            Grid.SetRow(labelTotal, PorIdioma(0, 1, 1));
            gridTextoValor.Children.Add(labelTotal);

            Label labelValorTotal = new Label();
            labelValorTotal.SetBinding(Label.TextProperty, "Valor_Total_Somado");
            labelValorTotal.VerticalTextAlignment = TextAlignment.Center;
            labelValorTotal.TextColor = Color.White;
            labelValorTotal.HorizontalTextAlignment = TextAlignment.End;
            labelValorTotal.HorizontalOptions = LayoutOptions.End;
            labelValorTotal.VerticalOptions = LayoutOptions.Center;
            Grid.SetColumn(labelValorTotal, 1);
            Grid.SetRow(labelValorTotal, 1);
            labelValorTotal.FontSize = PorIdioma(14d, 20d, 20d);
            labelValorTotal.Margin = PorIdioma(new Thickness(0), new Thickness(0, 0, 0, 10), new Thickness(0, 0, 0, 10));
            gridTextoValor.Children.Add(labelValorTotal);

            gridValor.Children.Add(gridTextoValor);
            gridTotais.Children.Add(gridValor);

            stack.Children.Add(gridTotais);

            Grid gridPrincipal = new Grid();
            gridPrincipal.Children.Add(stack);

            Espera espera = new Espera
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            gridPrincipal.Children.Add(espera);

            this.Content = gridPrincipal;
        }
    }
}
