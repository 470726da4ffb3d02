using System;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using Flurl.Http;
using MobileViewApp.Shared;
using MobileViewApp.Shared.ViewModel;
using S9MobileViewApp.Converters;
using S9MobileViewApp.Shared;
using Syncfusion.SfChart.XForms;
using S9MobileViewApp.Shared.ViewModel;
using S9MobileViewApp.ViewModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace S9MobileViewApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendasPorSemanaPage : ContentPage, IPageListaGrafico
    {
        private ToolbarItem BtnGrafico;
        private SfChart chart;
        private ListView dg;

        public VendasPorSemanaViewModel ViewModel { get; set; } = new VendasPorSemanaViewModel();

        public VendasPorSemanaPage()
        {
            InitializeComponent();
            // Starts loading without awaiting, so the constructor returns before any data arrives.
            CarregarItens();
        }

        private void InitializeComponent()
        {
            var zero = 0;
            var visivelSeIgual = new ConverterSeIgual();
            var visivelSeDiferente = new ConverterSeDiferente();
            var inverteBooleano = new ConverterInverteBooleano();
            var templateTablet = new DataTemplate(CriarCelulaTablet);
            var templateCelular = new DataTemplate(CriarCelulaCelular);

            Resources = new ResourceDictionary
            {
                { "Zero", zero },
                { "ConverterCorPositivaNegativa", new ConverterCorPositivaNegativa() },
                { "Visivel_Se_Igual", visivelSeIgual },
                { "Visivel_Se_Diferente", visivelSeDiferente },
                { "ConverterInverteBooleano", inverteBooleano },
                {
                    "LayoutBottomPhone", EstiloGrid(
                        Restricao(RelativeLayout.HeightConstraintProperty, AlturaRelativa(0, 50)),
                        Restricao(RelativeLayout.YConstraintProperty, AlturaRelativa(1, -50)))
                },
                {
                    "LayoutBottomTablet", EstiloGrid(
                        Restricao(RelativeLayout.HeightConstraintProperty, AlturaRelativa(0, 70)),
                        Restricao(RelativeLayout.YConstraintProperty, AlturaRelativa(1, -70)))
                },
                {
                    "LayoutDistanciaListaPhone", EstiloGrid(
                        Restricao(RelativeLayout.YConstraintProperty, AlturaRelativa(0, 50)))
                },
                {
                    "LayoutDistanciaListaTablet", EstiloGrid(
                        Restricao(RelativeLayout.YConstraintProperty, AlturaRelativa(0, 60)))
                },
                {
                    "LayoutComboPhone", EstiloGrid(
                        Restricao(RelativeLayout.HeightConstraintProperty, Constraint.Constant(50)))
                },
                {
                    "LayoutComboTablet", EstiloGrid(
                        Restricao(RelativeLayout.HeightConstraintProperty, Constraint.Constant(60)))
                },
                {
                    "LayoutTextoHintPhone", EstiloGrid(
                        Restricao(RelativeLayout.HeightConstraintProperty, Constraint.Constant(50)),
                        Restricao(RelativeLayout.WidthConstraintProperty, LarguraRelativa(0.97)))
                },
                {
                    "LayoutTextoHintTablet", EstiloGrid(
                        Restricao(RelativeLayout.HeightConstraintProperty, Constraint.Constant(60)),
                        Restricao(RelativeLayout.WidthConstraintProperty, LarguraRelativa(0.99)))
                },
                {
                    "LayoutTextoHintPhone2", EstiloGrid(
                        Restricao(RelativeLayout.WidthConstraintProperty, LarguraRelativa(0.97)),
                        Restricao(RelativeLayout.HeightConstraintProperty, Constraint.Constant(50)),
                        Restricao(RelativeLayout.YConstraintProperty, AlturaRelativa(0, 50)))
                },
                {
                    "LayoutTextoHintTablet2", EstiloGrid(
                        Restricao(RelativeLayout.HeightConstraintProperty, Constraint.Constant(60)),
                        Restricao(RelativeLayout.YConstraintProperty, AlturaRelativa(0, 60)),
                        Restricao(RelativeLayout.WidthConstraintProperty, LarguraRelativa(0.99)))
                },
                { "Template_Tablet", templateTablet },
                { "Template_Celular", templateCelular }
            };

            Title = "Vendas por Semana";
            BackgroundColor = Color.FromHex("#ECF0F1");

            var btnAtualizar = new ToolbarItem
            {
                Text = "Atualizar",
                Order = ToolbarItemOrder.Primary,
                Priority = 1,
                Icon = "trocar.png"
            };
            btnAtualizar.Activated += Filtrar;
            ToolbarItems.Add(btnAtualizar);

            BtnGrafico = new ToolbarItem
            {
                Text = "Gráfico",
                Order = ToolbarItemOrder.Primary,
                Priority = 0,
                Icon = "grafico.png"
            };
            BtnGrafico.Activated += Grafico;
            ToolbarItems.Add(BtnGrafico);

            var combo = new Combobox
            {
                Margin = new Thickness(0),
                TextColor = Color.FromHex("#233140"),
                BackgroundColor = Color.FromHex("#CCCCCC")
            };
            combo.SetBinding(Combobox.ItemsSourceProperty, "Filiais");
            combo.SetBinding(Combobox.SelectedItemProperty, "Filial");
            combo.SelectedIndexChanged += Filtrar;
            RelativeLayout.SetWidthConstraint(combo, LarguraRelativa(1));
            RelativeLayout.SetHeightConstraint(combo, AlturaRelativa(1, 0));
            combo.SetValue(Combobox.FontSizeProperty, (double)new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 });

            var layoutFilial = new RelativeLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = new OnIdiom<double> { Phone = 50, Tablet = 60, Desktop = 60 }
            };
            layoutFilial.Children.Add(combo);

            var gridSemInformacoes = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            gridSemInformacoes.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Lista.Count", converter: visivelSeIgual, converterParameter: zero));

            var imagemSemInformacoes = new CachedImage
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
            Grid.SetRow(imagemSemInformacoes, 0);
            gridSemInformacoes.Children.Add(imagemSemInformacoes);

            var textoSemInformacoes = new Label
            {
                Text = "Não existem informações lançadas.",
                FontSize = 14,
                TextColor = Color.FromHex("#999999"),
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(textoSemInformacoes, 1);
            gridSemInformacoes.Children.Add(textoSemInformacoes);

            var conteudoTrabalhando = new ContentView { Content = gridSemInformacoes };
            conteudoTrabalhando.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Working", converter: inverteBooleano));

            var conteudoCarregado = new ContentView { Content = conteudoTrabalhando };
            conteudoCarregado.SetBinding(VisualElement.IsVisibleProperty, new Binding("Carregou", source: this));

            var tooltip = new ChartTooltipBehavior();
            tooltip.SetValue(ChartTooltipBehavior.DurationProperty, 5d);

            var colunas = new ColumnSeries
            {
                XBindingPath = "Semana_Formatada",
                YBindingPath = "Preco_Final_Somado",
                Label = "Valor (R$)",
                Color = Color.FromHex("#90233140"),
                StrokeColor = Color.FromHex("#233140"),
                EnableTooltip = true,
                TooltipTemplate = new DataTemplate(CriarTooltip),
                DataMarker = new ChartDataMarker { ShowLabel = false }
            };
            colunas.SetBinding(ChartSeries.ItemsSourceProperty, "Lista");

            chart = new SfChart
            {
                Opacity = 0,
                Margin = new Thickness(5),
                BackgroundColor = Color.Transparent,
                IsVisible = false,
                PrimaryAxis = new CategoryAxis { IsInversed = true, LabelRotationAngle = -90, Interval = 1 },
                Legend = new ChartLegend(),
                SecondaryAxis = new NumericalAxis
                {
                    LabelStyle = new ChartAxisLabelStyle { LabelFormat = "###,###,###,##0.00" }
                }
            };
            chart.ChartBehaviors.Add(tooltip);
            chart.Series.Add(colunas);

            var conteudoGrafico = new ContentView { Content = chart };
            conteudoGrafico.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Lista.Count", converter: visivelSeDiferente, converterParameter: zero));

            dg = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                Margin = new Thickness(5, -5, 5, 5),
                GroupDisplayBinding = new Binding("Key"),
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true,
                GroupHeaderTemplate = new DataTemplate(CriarCabecalhoGrupo),
                ItemTemplate = new OnIdiom<DataTemplate> { Phone = templateCelular, Tablet = templateTablet, Desktop = templateTablet }
            };
            dg.SetBinding(ListView.ItemsSourceProperty, "Lista");
            dg.ItemTapped += Dg_GridTapped;
            dg.SetBinding(ListView.IsGroupingEnabledProperty, "Agrupado");

            var gridLista = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };
            gridLista.Children.Add(conteudoCarregado);
            gridLista.Children.Add(conteudoGrafico);
            gridLista.Children.Add(dg);

            var rodape = new Grid
            {
                VerticalOptions = LayoutOptions.End,
                BackgroundColor = Color.FromHex("#233140"),
                HeightRequest = new OnIdiom<double> { Phone = 50, Tablet = 70, Desktop = 70 },
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(1) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var totalVendas = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(5, 0, 5, 0),
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.FromHex("#233140"),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition()
                }
            };
            Grid.SetColumn(totalVendas, 0);
            totalVendas.Children.Add(new CachedImage
            {
                DownsampleToViewSize = true,
                Source = "vendas.png",
                Margin = new Thickness(10, 5, 10, 5),
                VerticalOptions = LayoutOptions.Center,
                Opacity = 0.3,
                WidthRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 },
                HeightRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 }
            });
            var textosVendas = CriarGridTextos("Venda(s)", Color.FromHex("#9BBFE7"), "Total_Quantidade");
            totalVendas.Children.Add(textosVendas);
            rodape.Children.Add(totalVendas);

            var separador = new Grid
            {
                BackgroundColor = Color.FromHex("#15202B"),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill
            };
            Grid.SetColumn(separador, 1);
            rodape.Children.Add(separador);

            var totalValor = new Grid
            {
                Margin = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.FromHex("#233140"),
                VerticalOptions = LayoutOptions.Center,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition()
                }
            };
            Grid.SetColumn(totalValor, 2);
            totalValor.Children.Add(new CachedImage
            {
                DownsampleToViewSize = true,
                Source = "totaldinheiro.png",
                Margin = new Thickness(10, 5, 10, 5),
                Opacity = 0.3,
                WidthRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 },
                HeightRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 }
            });
            var textosValor = CriarGridTextos("Valor (R$)", Color.FromHex("#8BC34A"), "Total_Preco_Final_Somado");
            totalValor.Children.Add(textosValor);
            rodape.Children.Add(totalValor);

            var conteudo = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            conteudo.Children.Add(layoutFilial);
            conteudo.Children.Add(gridLista);
            conteudo.Children.Add(rodape);

            var raiz = new Grid();
            raiz.Children.Add(conteudo);
            raiz.Children.Add(new Espera
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            });

            Content = raiz;
        }

        private static Grid CriarGridTextos(string titulo, Color corTitulo, string caminhoValor)
        {
            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new OnIdiom<Thickness>
                {
                    Phone = new Thickness(0),
                    Tablet = new Thickness(0, 0, 20, 0),
                    Desktop = new Thickness(0, 0, 20, 0)
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition()
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition(),
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            // Goes into column 1 of the totals grid, beside the icon in the Auto column 0.
            Grid.SetColumn(grid, 1);

            var rotulo = new Label
            {
                Text = titulo,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = corTitulo,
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
            // On phones the title sits above the value (column 1, rows 0 and 1). On tablets and
            // desktops it sits to the left of the value in row 1.
            Grid.SetColumn(rotulo, new OnIdiom<int> { Phone = 1, Tablet = 0, Desktop = 0 });
            Grid.SetRow(rotulo, new OnIdiom<int> { Phone = 0, Tablet = 1, Desktop = 1 });
            grid.Children.Add(rotulo);

            var valor = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 },
                Margin = new OnIdiom<Thickness>
                {
                    Phone = new Thickness(0),
                    Tablet = new Thickness(0, 0, 0, 10),
                    Desktop = new Thickness(0, 0, 0, 10)
                }
            };
            valor.SetBinding(Label.TextProperty, caminhoValor);
            Grid.SetColumn(valor, 1);
            Grid.SetRow(valor, 1);
            grid.Children.Add(valor);

            return grid;
        }

        private static Style EstiloGrid(params Setter[] setters)
        {
            var estilo = new Style(typeof(Grid));

            foreach (var setter in setters)
                estilo.Setters.Add(setter);

            return estilo;
        }

        private static Setter Restricao(BindableProperty propriedade, Constraint valor)
        {
            return new Setter { Property = propriedade, Value = valor };
        }

        private static Constraint AlturaRelativa(double fator, double constante)
        {
            // For example, AlturaRelativa(1, -50) on a parent 800 high gives 750, which pins a
            // 50-high element to the bottom.
            return Constraint.RelativeToParent(parent => parent.Height * fator + constante);
        }

        private static Constraint LarguraRelativa(double fator)
        {
            return Constraint.RelativeToParent(parent => parent.Width * fator);
        }

        public async void CarregarItens()
        {
            var t = Task.Run(async () =>
            {
                ViewModel.Processando = true;
                await ViewModel.ObterFiliais();
                ViewModel.Processando = false;
            });

            // Whichever finishes first wins. If the timeout elapses, or ObterFiliais throws,
            // Processando is never reset to false, so the check below treats both cases as a
            // failure.
            await Task.WhenAny(t, Task.Delay(TimeoutConstants.ListTimeoutMs));

            // Processando still being true means the branch load did not finish in time.
            if (ViewModel.Processando)
            {
                DependencyService.Get<IMensagemHelper>().MostrarMensagem("Ocorreu um erro ao tentar carregar as filiais!");

                return;
            }

            ViewModel.Carregando = true;
            // Picks the first branch, or null when the list is empty. In that case Filialid is
            // expected to stay at zero, so CarregarValores skips the fetch.
            ViewModel.Filial = ViewModel.Filiais.FirstOrDefault();

            CarregarValores();
        }

        private async void CarregarValores()
        {
            try
            {
                // Values are fetched only for a real branch id. BindingContext is set only here,
                // so the bindings stay inactive until the first valid branch is loaded.
                if (ViewModel.Filialid > 0)
                {
                    BindingContext = ViewModel;
                    await ViewModel.ObterValores();
                }

                // With no branch selected, this checks whatever Lista already holds.
                if (ViewModel.Lista.Count == 0)
                {
                    DependencyService.Get<IMensagemHelper>().MostrarMensagem("Não existem informações lançadas.");

                    // The finally block still runs on this early return, so Carregando and
                    // Processando are reset.
                    return;
                }

                ViewModel.AtualizarCarregado();

                // Copies each sale's Preco_Final into Preco_Final_Somado, which is the column
                // series' YBindingPath. This runs after AtualizarCarregado, on a snapshot of Lista
                // taken with ToList.
                ViewModel.Lista.ToList().ForEach(p => p.Valores.ForEach(v => v.Preco_Final_Somado = v.Venda.Preco_Final));
            }
            catch (FlurlHttpTimeoutException)
            {
                DependencyService.Get<IMensagemHelper>().MostrarMensagem("O tempo limite para a operação foi excedido, tente novamente.");
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMensagemHelper>().MostrarMensagem(
                    $"Ocorreu um erro, tente novamente. {ex.Message}");
            }
            finally
            {
                // These resets run on every outcome (success, empty, timeout or error) so that the
                // page and the wait overlay are never left in the busy state.
                ViewModel.Carregando = false;
                ViewModel.AtualizarPagina();
                ViewModel.Processando = false;
            }
        }

        private async void Filtrar(object sender, EventArgs e)
        {
            CarregarValores();
        }

        private void Dg_GridTapped(object sender, ItemTappedEventArgs e)
        {
        }

        private async void Grafico(object sender, EventArgs e)
        {
            BtnGrafico.IsEnabled = false;

            // Assumes the first series is the ColumnSeries added in InitializeComponent. The cast
            // fails if that order changes.
            var serieColunas = (ColumnSeries) chart.Series.FirstOrDefault();
            var serieAreas = new ColorPerVendaAreaSeries { TryColor = Color.FromHex("#C123252F")};

            // The toolbar icon doubles as the mode flag: "list_branco.png" means the chart is
            // currently showing.
            if (BtnGrafico.Icon == "list_branco.png")
            {
                serieColunas.IsVisible = true;
                serieAreas.IsVisible = false;

                // Re-adding only the columns drops the area series from the previous chart toggle.
                chart.Series.Clear();
                chart.Series.Add(serieColunas);

                dg.IsVisible = true;
                chart.IsVisible = false;
                BtnGrafico.Icon = "grafico.png";
                BtnGrafico.IsEnabled = true;

                return;
            }

            chart.Series.Clear();

            chart.Series.Add(serieColunas);
            chart.Series.Add(serieAreas);

            dg.IsVisible = false;
            chart.IsVisible = true;
            BtnGrafico.Icon = "list_branco.png";
            BtnGrafico.IsEnabled = true;
        }
    }
}


public class ColorPerVendaAreaSeries : AreaSeries
    {
        /// <summary>
        /// Defaults to Color.Default until it is set.
        /// </summary>
        public static readonly BindableProperty TryColorProperty = BindableProperty.Create("TryColor", typeof(Color), typeof(ColorPerVendaAreaSeries), Color.Default);

        public Color TryColor
        {
            get
            {
                return (Color)GetValue(TryColorProperty);
            }
            set
	        {
                SetValue(TryColorProperty, value);
            }
        }
    }
