using Flurl;
using S9MobileViewApp.Models;
using S9MobileViewApp.Resources;
using S9MobileViewApp.ViewModels;
using Xamarin.Forms;
using Syncfusion.SfChart.XForms;
using Debug = System.Diagnostics.Debug;
using S9MobileViewApp.Helpers;
using S9MobileViewApp.Util;
using S9MobileViewApp.Converters;
using FFImageLoading.Forms;

namespace S9MobileViewApp.Pages
{
    public partial class VendasPorTiposHojePage : ContentPage, IPageListaGrafico
    {
        private ToolbarItem BtnGrafico;
        private SfChart chart;
        private ListView dg;

        public VendasPorTiposHojePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the page in code. The chart starts at opacity 0, so it stays invisible until that
        /// is raised. Espera is added after the content, so it draws on top.
        /// </summary>
        private void InitializeComponent()
        {
            var converterInverteBooleano = new ConverterInverteBooleano();
            var visivelSeIgual = new ConverterSeIgual();
            var visivelSeDiferente = new ConverterSeDiferente();
            var templateTablet = new DataTemplate(CriarTemplateTablet);
            var templateCelular = new DataTemplate(CriarTemplateCelular);
            var tooltipGrafico = new DataTemplate(CriarTooltipGrafico);
            var tooltipGraficoUWP = new DataTemplate(CriarTooltipGraficoUWP);

            Resources = new ResourceDictionary
            {
                { "Zero", 0 },
                { "ConverterCorPositivaNegativa", new ConverterCorPositivaNegativa() },
                { "Visivel_Se_Igual", visivelSeIgual },
                { "Visivel_Se_Diferente", visivelSeDiferente },
                { "ConverterInverteBooleano", converterInverteBooleano },
                { "Template_Tablet", templateTablet },
                { "Template_Celular", templateCelular },
                { "TooltipGrafico", tooltipGrafico },
                { "TooltipGraficoUWP", tooltipGraficoUWP }
            };

            BackgroundColor = Color.FromHex("#ECF0F1");
            Title = "Vendas por Tipo";

            var btnAtualizar = new ToolbarItem
            {
                Name = "Atualizar",
                Order = ToolbarItemOrder.Primary,
                Priority = 1,
                Icon = "trocar.png"
            };
            btnAtualizar.Activated += Filtrar;
            ToolbarItems.Add(btnAtualizar);

            BtnGrafico = new ToolbarItem
            {
                Name = "Gráfico",
                Order = ToolbarItemOrder.Primary,
                Priority = 0,
                Icon = "grafico.png"
            };
            BtnGrafico.Activated += Grafico;
            ToolbarItems.Add(BtnGrafico);

            // Filtros
            var filtros = new Grid { VerticalOptions = LayoutOptions.Start };
            filtros.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            filtros.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            filtros.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            filtros.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var cbFilial = new Combobox();
            cbFilial.SetBinding(Combobox.ItemsSourceProperty, "Filiais");
            cbFilial.SetBinding(Combobox.SelectedItemProperty, "Filial");
            cbFilial.SelectedIndexChanged += Filtrar;
            cbFilial.Margin = new Thickness(0);
            cbFilial.TextColor = Color.FromHex("#233140");
            cbFilial.BackgroundColor = Color.FromHex("#CCCCCC");
            cbFilial.HeightRequest = new OnIdiom<double> { Phone = 50, Tablet = 60, Desktop = 60 };
            cbFilial.SetValue(Combobox.FontSizeProperty, (double)new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 });
            filtros.Children.Add(cbFilial);

            var cbTipo = new Combobox();
            cbTipo.SetBinding(Combobox.ItemsSourceProperty, "Tipos");
            cbTipo.SetBinding(Combobox.SelectedItemProperty, "Tipo");
            cbTipo.SelectedIndexChanged += Filtrar;
            cbTipo.Margin = new Thickness(0, -6, 0, 0);
            cbTipo.TextColor = Color.FromHex("#233140");
            cbTipo.BackgroundColor = Color.FromHex("#CCCCCC");
            Grid.SetRow(cbTipo, 1);
            cbTipo.HeightRequest = new OnIdiom<double> { Phone = 50, Tablet = 60, Desktop = 60 };
            cbTipo.SetValue(Combobox.FontSizeProperty, (double)new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 });
            filtros.Children.Add(cbTipo);

            var periodo = new Grid
            {
                BackgroundColor = Color.FromHex("#B2C8CD"),
                HeightRequest = 40,
                Margin = new Thickness(0, -6, 0, 0)
            };
            Grid.SetRow(periodo, 2);
            periodo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            periodo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            periodo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            periodo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            periodo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var lblHoje = new Label
            {
                Text = "Hoje -",
                FontSize = 14,
                TextColor = Color.FromHex("#4D7A85"),
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(lblHoje, 0);
            periodo.Children.Add(lblHoje);

            var lblData = new Label
            {
                FontSize = 14,
                TextColor = Color.FromHex("#143C46"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            lblData.SetBinding(Label.TextProperty, new Binding("DataInicio", stringFormat: "{0:dd/MM/yyyy}"));
            Grid.SetRow(lblData, 0);
            Grid.SetColumn(lblData, 1);
            periodo.Children.Add(lblData);

            filtros.Children.Add(periodo);

            // Conteúdo
            var conteudo = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };

            var carregou = new ContentView();
            carregou.SetBinding(IsVisibleProperty, new Binding("Carregou", source: this));

            var semTrabalho = new ContentView();
            semTrabalho.SetBinding(IsVisibleProperty, new Binding("Working", converter: converterInverteBooleano));

            var semInformacoes = new Grid();
            semInformacoes.SetBinding(IsVisibleProperty, new Binding("Lista.Count", converter: visivelSeIgual, converterParameter: Resources["Zero"]));
            semInformacoes.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            semInformacoes.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var imgSemInformacoes = new CachedImage
            {
                DownsampleToViewSize = true,
                Source = "sadphone.png",
                WidthRequest = 100,
                HeightRequest = 173,
                Margin = new Thickness(10, 100, 0, 20),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Opacity = 0.2
            };
            Grid.SetRow(imgSemInformacoes, 0);
            semInformacoes.Children.Add(imgSemInformacoes);

            var lblSemInformacoes = new Label
            {
                Text = "Não existem informações lançadas.",
                FontSize = 14,
                TextColor = Color.FromHex("#999999"),
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(lblSemInformacoes, 1);
            semInformacoes.Children.Add(lblSemInformacoes);

            semTrabalho.Content = semInformacoes;
            carregou.Content = semTrabalho;
            conteudo.Children.Add(carregou);

            var areaGrafico = new ContentView();
            areaGrafico.SetBinding(IsVisibleProperty, new Binding("Lista.Count", converter: visivelSeDiferente, converterParameter: Resources["Zero"]));

            chart = new SfChart
            {
                Opacity = 0,
                Margin = new Thickness(5),
                BackgroundColor = Color.Transparent
            };
            chart.ChartBehaviors.Add(new ChartTooltipBehavior { Duration = 5 });

            var eixoCategoria = new CategoryAxis { IsInversed = true };
            eixoCategoria.LabelCreated += CategoryAxis_LabelCreated;
            chart.PrimaryAxis = eixoCategoria;
            chart.SecondaryAxis = new NumericalAxis();

            var serie = new BarSeries();
            serie.SetBinding(ChartSeries.ItemsSourceProperty, "Lista_Sem_Negativos");
            serie.XBindingPath = "Codigo_Nome_Tipo";
            serie.YBindingPath = "Preco_Final_Somado";
            serie.EnableTooltip = true;
            serie.DataMarker = new ChartDataMarker
            {
                LabelContent = LabelContent.YValue,
                ShowLabel = true
            };

            var cores = new ChartColorModel { Palette = ChartColorPalette.Custom };
            cores.CustomBrushes.Add(Color.FromHex("#784598"));
            cores.CustomBrushes.Add(Color.FromHex("#542075"));
            cores.CustomBrushes.Add(Color.FromHex("#2B0741"));
            cores.CustomBrushes.Add(Color.FromHex("#6C61BD"));
            cores.CustomBrushes.Add(Color.FromHex("#30248E"));
            cores.CustomBrushes.Add(Color.FromHex("#100846"));
            cores.CustomBrushes.Add(Color.FromHex("#6687BE"));
            cores.CustomBrushes.Add(Color.FromHex("#325795"));
            cores.CustomBrushes.Add(Color.FromHex("#0D2A58"));
            cores.CustomBrushes.Add(Color.FromHex("#4599AB"));
            cores.CustomBrushes.Add(Color.FromHex("#195F6E"));
            serie.ColorModel = cores;

            serie.TooltipTemplate = new OnPlatform<DataTemplate>
            {
                iOS = tooltipGrafico,
                Android = tooltipGrafico,
                WinPhone = tooltipGraficoUWP
            };
            chart.Series.Add(serie);

            areaGrafico.Content = chart;
            conteudo.Children.Add(areaGrafico);

            dg = new ListView(ListViewCachingStrategy.RecycleElement);
            dg.SetBinding(ListView.ItemsSourceProperty, "Lista");
            dg.SetBinding(ListView.IsGroupingEnabledProperty, "Agrupado");
            dg.GroupDisplayBinding = new Binding("Key");
            dg.SeparatorVisibility = SeparatorVisibility.None;
            dg.BackgroundColor = Color.Transparent;
            dg.Margin = new Thickness(5, -5, 5, 5);
            dg.HasUnevenRows = true;
            dg.ItemTemplate = new OnIdiom<DataTemplate>
            {
                Phone = templateCelular,
                Tablet = templateTablet,
                Desktop = templateTablet
            };
            conteudo.Children.Add(dg);

            // Rodapé com totais
            var rodape = new Grid
            {
                BackgroundColor = Color.FromHex("#233140"),
                VerticalOptions = LayoutOptions.End,
                HeightRequest = new OnIdiom<double> { Phone = 50, Tablet = 70, Desktop = 70 }
            };
            rodape.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rodape.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            rodape.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            rodape.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var blocoVendas = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(5, 0, 5, 0),
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.FromHex("#233140")
            };
            Grid.SetColumn(blocoVendas, 0);
            blocoVendas.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            blocoVendas.ColumnDefinitions.Add(new ColumnDefinition());

            var imgVendas = new CachedImage
            {
                DownsampleToViewSize = true,
                Source = "vendas.png",
                Margin = new Thickness(10, 5, 10, 5),
                VerticalOptions = LayoutOptions.Center,
                Opacity = 0.3,
                WidthRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 },
                HeightRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 }
            };
            Grid.SetRow(imgVendas, 0);
            blocoVendas.Children.Add(imgVendas);

            var textosVendas = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new OnIdiom<Thickness>
                {
                    Phone = new Thickness(0),
                    Tablet = new Thickness(0, 0, 20, 0),
                    Desktop = new Thickness(0, 0, 20, 0)
                }
            };
            Grid.SetColumn(textosVendas, 1);
            textosVendas.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            textosVendas.RowDefinitions.Add(new RowDefinition());
            textosVendas.ColumnDefinitions.Add(new ColumnDefinition());
            textosVendas.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var lblVendas = new Label
            {
                Text = "Venda(s)",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#9BBFE7"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = new OnIdiom<double> { Phone = 12, Tablet = 20, Desktop = 20 },
                Margin = new OnIdiom<Thickness>
                {
                    Phone = new Thickness(0),
                    Tablet = new Thickness(0, 0, 0, 10),
                    Desktop = new Thickness(0, 0, 0, 10)
                }
            };
            Grid.SetColumn(lblVendas, new OnIdiom<int> { Phone = 1, Tablet = 0, Desktop = 0 });
            Grid.SetRow(lblVendas, new OnIdiom<int> { Phone = 0, Tablet = 1, Desktop = 1 });
            textosVendas.Children.Add(lblVendas);

            var lblTotalVendas = new Label();
            lblTotalVendas.SetBinding(Label.TextProperty, "Total_Quantidade");
            lblTotalVendas.VerticalTextAlignment = TextAlignment.Center;
            lblTotalVendas.TextColor = Color.White;
            lblTotalVendas.HorizontalTextAlignment = TextAlignment.End;
            lblTotalVendas.HorizontalOptions = LayoutOptions.End;
            lblTotalVendas.VerticalOptions = LayoutOptions.Center;
            Grid.SetColumn(lblTotalVendas, 1);
            Grid.SetRow(lblTotalVendas, 1);
            lblTotalVendas.FontSize = new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 };
            lblTotalVendas.Margin = new OnIdiom<Thickness>
            {
                Phone = new Thickness(0),
                Tablet = new Thickness(0, 0, 0, 10),
                Desktop = new Thickness(0, 0, 0, 10)
            };
            textosVendas.Children.Add(lblTotalVendas);

            blocoVendas.Children.Add(textosVendas);
            rodape.Children.Add(blocoVendas);

            var separador = new Grid
            {
                BackgroundColor = Color.FromHex("#15202B"),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill
            };
            Grid.SetColumn(separador, 1);
            rodape.Children.Add(separador);

            var blocoValor = new Grid
            {
                Margin = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.FromHex("#233140"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(blocoValor, 2);
            blocoValor.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            blocoValor.ColumnDefinitions.Add(new ColumnDefinition());

            var imgValor = new CachedImage
            {
                DownsampleToViewSize = true,
                Source = "totaldinheiro.png",
                Margin = new Thickness(10, 5, 10, 5),
                Opacity = 0.3,
                WidthRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 },
                HeightRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 }
            };
            Grid.SetRow(imgValor, 0);
            blocoValor.Children.Add(imgValor);

            var textosValor = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new OnIdiom<Thickness>
                {
                    Phone = new Thickness(0),
                    Tablet = new Thickness(0, 0, 20, 0),
                    Desktop = new Thickness(0, 0, 20, 0)
                }
            };
            Grid.SetColumn(textosValor, 1);
            textosValor.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            textosValor.RowDefinitions.Add(new RowDefinition());
            textosValor.ColumnDefinitions.Add(new ColumnDefinition());
            textosValor.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var lblValor = new Label
            {
                Text = "Valor (R$)",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#8BC34A"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = new OnIdiom<double> { Phone = 12, Tablet = 20, Desktop = 20 },
                Margin = new OnIdiom<Thickness>
                {
                    Phone = new Thickness(0),
                    Tablet = new Thickness(0, 0, 0, 10),
                    Desktop = new Thickness(0, 0, 0, 10)
                }
            };
            Grid.SetColumn(lblValor, new OnIdiom<int> { Phone = 1, Tablet = 0, Desktop = 0 });
            Grid.SetRow(lblValor, new OnIdiom<int> { Phone = 0, Tablet = 1, Desktop = 1 });
            textosValor.Children.Add(lblValor);

            var lblTotalValor = new Label();
            lblTotalValor.SetBinding(Label.TextProperty, "Total_Preco_Final_Somado");
            lblTotalValor.VerticalTextAlignment = TextAlignment.Center;
            lblTotalValor.TextColor = Color.White;
            lblTotalValor.HorizontalTextAlignment = TextAlignment.End;
            lblTotalValor.HorizontalOptions = LayoutOptions.End;
            lblTotalValor.VerticalOptions = LayoutOptions.Center;
            Grid.SetColumn(lblTotalValor, 1);
            Grid.SetRow(lblTotalValor, 1);
            lblTotalValor.FontSize = new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 };
            lblTotalValor.Margin = new OnIdiom<Thickness>
            {
                Phone = new Thickness(0),
                Tablet = new Thickness(0, 0, 0, 10),
                Desktop = new Thickness(0, 0, 0, 10)
            };
            textosValor.Children.Add(lblTotalValor);

            blocoValor.Children.Add(textosValor);
            rodape.Children.Add(blocoValor);

            var principal = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            principal.Children.Add(filtros);
            principal.Children.Add(conteudo);
            principal.Children.Add(rodape);

            var raiz = new Grid();
            raiz.Children.Add(principal);
            raiz.Children.Add(new Espera
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            });

            Content = raiz;
        }

        private void CategoryAxis_LabelCreated(object sender, ChartAxisLabelEventArgs e)
        {
            var ax = sender as CategoryAxis;
            // Only a CategoryAxis sender is handled.
            if (ax == null) return;

            var to = new ThicknessTypeConverter();
            if (Mobile.IsTablet()) ax.LabelStyle.Margin = (Thickness)to.ConvertFrom("3,0,3,0");
            else ax.LabelStyle.Margin = (Thickness)to.ConvertFrom("3,0,3,0");
        }
    }
}
