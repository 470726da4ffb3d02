/*
 * Builds a sales-by-product page entirely in code and loads its data through the view model. The
 * layout has a header with a branch picker and the period, a content area where an empty-data
 * notice, a bar chart and a list share one cell, and a footer with two totals. Filtrar_Interno is
 * the single load path: first appearance, pull-to-refresh, the refresh toolbar item and picker
 * changes all reach it. A shared CancellationTokenSource field stops overlapping loads and is
 * cancelled when the page disappears. MontarTela is static and hands back the chart button, chart
 * and list through out parameters, which the page then exposes through IPageListaGrafico.
 */
using S9MobileViewApp.ViewModel;
using System;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using S9MobileViewApp.Exceptions;
using S9MobileViewApp.Converters;
using Syncfusion.SfChart.XForms;
using FFImageLoading.Forms;

namespace S9MobileViewApp.Pages
{
    /// <summary>
    /// Tela de vendas por produto
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class VendasPorProdutosSemanaPage : ContentPage, IPageListaGrafico
    {
        /// <summary>
        /// Set while a load runs: Filtrar_Interno starts no second load meanwhile unless it was
        /// cancelled, and OnDisappearing cancels it.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// These three controls are assigned only through MontarTela's out parameters during
        /// InitializeComponent. They stay null until the constructor has called it.
        /// </summary>
        private ToolbarItem BtnGrafico;
        private SfChart chart;
        private ListView dg;

        /// <summary>
        /// Becomes true only after a load finishes without an exception, and nothing resets it.
        /// OnAppearing stops loading again once it is set, and the empty-data notice is bound to it
        /// with the page as binding source.
        /// </summary>
        public bool Carregou { get; private set; }

        /// <summary>
        /// The as cast yields null when BindingContext holds any other type.
        /// </summary>
        public VendasPorProdutosViewModel ViewModel => BindingContext as VendasPorProdutosViewModel;

        public VendasPorProdutosSemanaPage(VendasPorProdutosViewModel viewModel)
        {
            // Must come first: it assigns dg, which the next lines configure.
            InitializeComponent();

            // Set after the layout exists, so every binding created in MontarTela resolves against
            // this view model once it is assigned.
            BindingContext = viewModel;

            dg.IsPullToRefreshEnabled = true;
            // Pull-to-refresh uses the same guarded load path. The spinner is turned off in that
            // load's finally block.
            dg.RefreshCommand = new Command(() =>
            {
                Filtrar_Interno();
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // The null-conditional covers the case where no load is running, because the field is
            // cleared when each load ends.
            cancellationTokenSource?.Cancel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // A cancelled or failed load leaves Carregou false, so the next appearance tries
            // again. After one successful load, returning to the page keeps the data it already
            // has.
            if (Carregou)
            {
                return;
            }

            Filtrar_Interno();
        }

        /// <summary>
        /// Handler for the refresh toolbar item and for picker selection changes, wired in
        /// MontarTela.
        /// </summary>
        private void Filtrar(object sender, EventArgs e)
        {
            Filtrar_Interno();
            // Filtrar_Interno is async void and returns at its first await, so the event is
            // recorded while the load is still running. It is also recorded when the guard skipped
            // the load.
            this.Registrar_Evento("Atualizou Dados");
        }

        /// <summary>
        /// Async void, so callers cannot await it. Every exception is handled inside, and the catch
        /// clauses are tried in order: permitted exceptions are swallowed, then cancellations, then
        /// lost access, then everything else.
        /// </summary>
        private async void Filtrar_Interno()
        {
            // A load already in progress makes this call return, so the branch picker, which fires
            // Filtrar when the view model sets Filial during the first load, does not cancel it.
            if (cancellationTokenSource != null && !cancellationTokenSource.IsCancellationRequested) { return; }
            // The local copy ties this run to its own source even if the field is later replaced.
            // Example: load A is cancelled by OnDisappearing but has not finished, so the field
            // still holds A's cancelled source. A new call passes the guard and stores source B.
            // When A finishes, its checks use A's source, not B's.
            var cancelamento = cancellationTokenSource = new CancellationTokenSource();
            try
            {
                // The token lets OnDisappearing cancel the view model's work.
                await ViewModel.Filtrar(cancelamento.Token);
                Carregou = true;
                // Carregou is a plain property with a private setter, so the binding on the
                // empty-data wrapper only updates after this explicit notification.
                OnPropertyChanged(nameof(Carregou));
            }
            catch (Exception ex) when (ex.ExceptionPermitida())
            {
            }
            catch when (cancelamento.IsCancellationRequested)
            {
                // A cancelled load is not shown as an error and is retried on the next appearance.
            }
            catch (Exception ex) when (ex.ExceptionSemAcesso())
            {
                // Reached only when the exception is not a permitted one and the load was not
                // cancelled.
                await this.DisplayAlert("A conexão com o servidor foi perdida.");
            }
            catch (Exception ex)
            {
                // Any other failure shows its raw message to the user.
                await this.DisplayAlert(ex.Message);
            }
            finally
            {
                // Clears the field only if it still holds this run's source. In the example above,
                // A's finally finds B stored and leaves it alone, so B's guard stays in force.
                if (cancellationTokenSource == cancelamento)
                    cancellationTokenSource = null;
                // Runs on every outcome. When a pull-to-refresh is skipped by the guard, the
                // spinner stays on until the running load reaches this line.
                dg.IsRefreshing = false;
            }

        }

        /// <summary>
        /// Handler for the chart toolbar item.
        /// </summary>
        private async void Grafico(object sender, EventArgs e)
        {
            try
            {
                // The extension receives the page itself. Any failure is shown as an alert instead
                // of escaping the async void handler.
                await this.ToogleGrafico();
            }
            catch (Exception ex)
            {
                await this.DisplayAlert(ex.Message);
            }
        }

        /// <summary>
        /// Explicit implementations expose the controls that MontarTela built, without adding
        /// public members to the page.
        /// </summary>
        ListView IPageListaGrafico.Lista => dg;
        Syncfusion.SfChart.XForms.SfChart IPageListaGrafico.Grafico => chart;
        ToolbarItem IPageListaGrafico.BtnGrafico => BtnGrafico;

        private void CategoryAxis_LabelCreated(object sender, Syncfusion.SfChart.XForms.ChartAxisLabelEventArgs e)
        {
            // A null label is treated as an empty string before truncation. The limit passed to
            // Truncate is 25 on phones and 50 on every other idiom.
            e.LabelContent = (e.LabelContent ?? "").Truncate(Device.Idiom == TargetIdiom.Phone ? 25 : 50);
        }

        /// <summary>
        /// LoadDataTemplate is the phone list template and CriarTemplateItemProduto is the tablet
        /// one. TemplateRotuloPreco is the chart tooltip except on Windows, which gets the
        /// black-background variant. Passing true shows the end date in the header.
        /// </summary>
        private void InitializeComponent()
        {
            MontarTela(this, "Vendas por Produto Semana", true,
                new DataTemplate(LoadDataTemplate), CriarTemplateItemProduto(),
                TemplateRotuloPreco(), TemplateRotuloPrecoDestaque(),
                Filtrar, Grafico, CategoryAxis_LabelCreated,
                out BtnGrafico, out chart, out dg);
        }

        /// <summary>
        /// Monta o layout da tela (também usado por VendasPorProdutosHojePage, sem a data final)
        /// </summary>
        internal static void MontarTela(ContentPage pagina, string titulo, bool exibirPeriodo,
            DataTemplate templateCelular, DataTemplate templateTablet,
            DataTemplate tooltipGrafico, DataTemplate tooltipGraficoUWP,
            EventHandler Filtrar, EventHandler Grafico,
            EventHandler<ChartAxisLabelEventArgs> CategoryAxis_LabelCreated,
            out ToolbarItem BtnGrafico, out SfChart chart, out ListView dg)
        {
            // Each converter instance is both registered as a resource and used directly by the
            // bindings built below.
            var converterSeIgual = new ConverterSeIgual();
            var converterSeDiferente = new ConverterSeDiferente();
            var converterInverteBooleano = new ConverterInverteBooleano();
            var converterAdicionaDiasData = new ConverterAdicionaDiasData();

            // Replaces any existing dictionary on the page. The bindings in this method use the
            // local converter variables rather than looking them up by key.
            var Resources = pagina.Resources = new ResourceDictionary();
            Resources.Add("Zero", 0);
            Resources.Add("MenosUm", -1);
            Resources.Add("ConverterCorPositivaNegativa", new ConverterCorPositivaNegativa());
            Resources.Add("Visivel_Se_Igual", converterSeIgual);
            Resources.Add("Visivel_Se_Diferente", converterSeDiferente);
            Resources.Add("ConverterInverteBooleano", converterInverteBooleano);
            Resources.Add("ConverterAdicionaDiasData", converterAdicionaDiasData);
            Resources.Add("Template_Tablet", templateTablet);
            Resources.Add("Template_Celular", templateCelular);
            Resources.Add("TooltipGrafico", tooltipGrafico);
            Resources.Add("TooltipGraficoUWP", tooltipGraficoUWP);

            pagina.Title = titulo;
            // Light grey page background; the footer uses the dark #233140 instead.
            pagina.BackgroundColor = Color.FromHex("#ECF0F1");

            // Barra de ferramentas
            var btnAtualizar = new ToolbarItem
            {
                Name = "Atualizar",
                Order = ToolbarItemOrder.Primary,
                Priority = 1,
                Icon = "trocar.png"
            };
            // The refresh item goes through Filtrar, so it both loads and records the event.
            btnAtualizar.Activated += Filtrar;
            pagina.ToolbarItems.Add(btnAtualizar);

            // Priority 0 against the refresh item's 1, which orders the chart item first among the
            // primary items.
            BtnGrafico = new ToolbarItem
            {
                Name = "Gráfico",
                Order = ToolbarItemOrder.Primary,
                Priority = 0,
                Icon = "grafico.png"
            };
            BtnGrafico.Activated += Grafico;
            pagina.ToolbarItems.Add(BtnGrafico);

            // Cabeçalho com filial e período
            var cabecalho = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            // Branch picker at the top of the header. Its height is 50 on phones, 60 on tablets
            // and 70 on desktop.
            var filtroFilial = new Combobox
            {
                Margin = new Thickness(0),
                TextColor = Color.FromHex("#233140"),
                BackgroundColor = Color.FromHex("#CCCCCC"),
                HeightRequest = PorIdioma(50d, 60d, 70d)
            };
            // Items come from Filiais and the selection is bound to Filial on the view model.
            filtroFilial.SetBinding(Combobox.ItemsSourceProperty, "Filiais");
            filtroFilial.SetBinding(Combobox.SelectedItemProperty, "Filial");
            // Every selection change goes through Filtrar, so it starts a load and records the
            // event.
            filtroFilial.SelectedIndexChanged += Filtrar;
            // Set through SetValue with the bindable property. Font size is 14 on phones and 20 on
            // tablets and desktop.
            filtroFilial.SetValue(Combobox.FontSizeProperty, PorIdioma(14d, 20d, 20d));
            cabecalho.Children.Add(filtroFilial);

            // The negative top margin of 6 pulls the period strip up against the picker. The last
            // star column takes the remaining width.
            var periodo = new Grid
            {
                BackgroundColor = Color.FromHex("#B2C8CD"),
                HeightRequest = 40,
                Margin = new Thickness(0, -6, 0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            // Row 1 of the header, directly under the picker in row 0.
            Grid.SetRow(periodo, 1);

            periodo.Children.Add(new Label
            {
                Text = "Período:",
                FontSize = 14,
                TextColor = Color.FromHex("#4D7A85"),
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            }, 0, 0);

            var lblDataInicio = new Label
            {
                FontSize = 14,
                TextColor = Color.FromHex("#143C46"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // Shows the start date as day/month/four-digit year.
            lblDataInicio.SetBinding(Label.TextProperty, new Binding("DataInicio", stringFormat: "{0:dd/MM/yyyy}"));
            periodo.Children.Add(lblDataInicio, 1, 0);

            // When false, only the start date appears. Columns 2 and 3 stay empty, and because
            // their width is Auto they take no space.
            if (exibirPeriodo)
            {
                periodo.Children.Add(new Label
                {
                    Text = "até",
                    FontSize = 14,
                    TextColor = Color.FromHex("#4D7A85"),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                }, 2, 0);

                var lblDataFinal = new Label
                {
                    FontSize = 14,
                    TextColor = Color.FromHex("#143C46"),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // DataFinal is passed through converterAdicionaDiasData with parameter -1 before
                // being formatted like the start date.
                lblDataFinal.SetBinding(Label.TextProperty, new Binding("DataFinal", converter: converterAdicionaDiasData, converterParameter: -1, stringFormat: "{0:dd/MM/yyyy}"));
                Grid.SetColumn(lblDataFinal, 3);
                // Added with no row set, so it lands in row 0 of the single-row strip.
                periodo.Children.Add(lblDataFinal);
            }

            cabecalho.Children.Add(periodo);

            // Conteúdo: aviso sem dados, gráfico e lista
            var conteudo = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };

            var semDados = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            // Bound to Lista.Count through converterSeIgual with parameter 0.
            semDados.SetBinding(VisualElement.IsVisibleProperty, new Binding("Lista.Count", converter: converterSeIgual, converterParameter: 0));
            semDados.Children.Add(new CachedImage
            {
                DownsampleToViewSize = true,
                Source = "sadphone.png",
                WidthRequest = 100,
                HeightRequest = 173,
                Margin = new Thickness(10, 100, 0, 20),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Opacity = 0.2
            }, 0, 0);
            semDados.Children.Add(new Label
            {
                Text = "Não existem informações lançadas.",
                FontSize = 14,
                TextColor = Color.FromHex("#999999"),
                HorizontalOptions = LayoutOptions.Center
            }, 0, 1);

            // The three nested views each carry their own IsVisible. A child of an invisible
            // parent is not shown, so the notice needs all three conditions at once: the count
            // condition, Working inverted, and the page's Carregou.
            var semDadosTrabalhando = new ContentView { Content = semDados };
            semDadosTrabalhando.SetBinding(VisualElement.IsVisibleProperty, new Binding("Working", converter: converterInverteBooleano));

            var semDadosCarregado = new ContentView { Content = semDadosTrabalhando };
            // The source is the page, not the view model, because Carregou lives on the page.
            semDadosCarregado.SetBinding(VisualElement.IsVisibleProperty, new Binding("Carregou", source: pagina));
            conteudo.Children.Add(semDadosCarregado);

            // The chart starts fully transparent.
            chart = new SfChart
            {
                Opacity = 0,
                Margin = new Thickness(5),
                BackgroundColor = Color.Transparent
            };
            // Tooltips are enabled on the series below and stay up for a Duration of 5.
            chart.ChartBehaviors.Add(new ChartTooltipBehavior { Duration = 5 });

            // Inverting the category axis reverses the order in which the products are laid out.
            var eixoProdutos = new CategoryAxis { IsInversed = true };
            eixoProdutos.LabelCreated += CategoryAxis_LabelCreated;
            chart.PrimaryAxis = eixoProdutos;
            chart.SecondaryAxis = new NumericalAxis();

            // A custom palette of eleven purple-to-teal brushes, used by the bar series'
            // ColorModel.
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

            // Bars pair product code and name with the summed final price. Data markers show a
            // percentage label, and the tooltip template is chosen by platform: iOS and Android
            // use tooltipGrafico, while the third argument, tooltipGraficoUWP, serves Windows.
            var serie = new BarSeries
            {
                XBindingPath = "Codigo_Nome_Prod_Serv",
                YBindingPath = "Preco_Final_Somado",
                EnableTooltip = true,
                DataMarker = new ChartDataMarker
                {
                    LabelContent = LabelContent.Percentage,
                    ShowLabel = true
                },
                ColorModel = cores,
                TooltipTemplate = Device.OnPlatform<DataTemplate>(tooltipGrafico, tooltipGrafico, tooltipGraficoUWP)
            };
            // The chart reads Lista_Sem_Negativos, a different property from the Lista shown in
            // the list.
            serie.SetBinding(ChartSeries.ItemsSourceProperty, "Lista_Sem_Negativos");
            chart.Series.Add(serie);

            var areaGrafico = new ContentView { Content = chart };
            // The same count test as the notice, but through converterSeDiferente, so the chart
            // area and the notice depend on opposite results for Lista.Count and 0.
            areaGrafico.SetBinding(VisualElement.IsVisibleProperty, new Binding("Lista.Count", converter: converterSeDiferente, converterParameter: 0));
            conteudo.Children.Add(areaGrafico);

            // Cells are recycled. Phones use the phone template, while tablets, desktop and every
            // other idiom the PorIdioma default does not catch get the tablet template.
            dg = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                GroupDisplayBinding = new Binding("Key"),
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(5, -5, 5, 5),
                HasUnevenRows = true,
                ItemTemplate = PorIdioma(templateCelular, templateTablet, templateTablet)
            };
            dg.SetBinding(ListView.ItemsSourceProperty, "Lista");
            // Grouping is switched by the view model's Agrupado. When it is on, each group header
            // shows the group's Key.
            dg.SetBinding(ListView.IsGroupingEnabledProperty, "Agrupado");
            conteudo.Children.Add(dg);

            // Rodapé com os totais
            var rodape = new Grid
            {
                BackgroundColor = Color.FromHex("#233140"),
                VerticalOptions = LayoutOptions.End,
                HeightRequest = PorIdioma(50d, 70d, 70d),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(1) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            // Left footer cell: an icon in an Auto column and the quantity texts in the remaining
            // column.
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
            totalVendas.Children.Add(new CachedImage
            {
                DownsampleToViewSize = true,
                Source = "vendas.png",
                Margin = new Thickness(10, 5, 10, 5),
                VerticalOptions = LayoutOptions.Center,
                Opacity = 0.3,
                WidthRequest = PorIdioma(30d, 60d, 60d),
                HeightRequest = PorIdioma(30d, 60d, 60d)
            });

            // Passing 0 for the desktop font means CriaValorTotal leaves the default font size on
            // desktop. See its fonte > 0 test.
            var textosVendas = CriaGradeTotal();
            textosVendas.Children.Add(CriaTituloTotal("Venda(s)", Color.FromHex("#9BBFE7"), new Thickness(0, 0, 0, 0)));
            textosVendas.Children.Add(CriaValorTotal("Total_Quantidade", 0d, new Thickness(0, 0, 0, 0)));
            Grid.SetColumn(textosVendas, 1);
            totalVendas.Children.Add(textosVendas);
            rodape.Children.Add(totalVendas);

            // Fills the 1-unit middle column of the footer, drawing a dark divider between the two
            // totals.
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
            // Right footer cell, after the separator column.
            Grid.SetColumn(totalValor, 2);
            totalValor.Children.Add(new CachedImage
            {
                DownsampleToViewSize = true,
                Source = "totaldinheiro.png",
                Margin = new Thickness(10, 5, 10, 5),
                Opacity = 0.3,
                WidthRequest = PorIdioma(30d, 60d, 60d),
                HeightRequest = PorIdioma(30d, 60d, 60d)
            });

            var textosValor = CriaGradeTotal();
            textosValor.Children.Add(CriaTituloTotal("Valor (R$)", Color.FromHex("#8BC34A"), new Thickness(0, 0, 0, 10)));
            // Passing 20 gives the total value a 20-point font on desktop, the same as on tablets.
            textosValor.Children.Add(CriaValorTotal("Total_Preco_Final_Somado", 20d, new Thickness(0, 0, 0, 10)));
            Grid.SetColumn(textosValor, 1);
            totalValor.Children.Add(textosValor);
            rodape.Children.Add(totalValor);

            // Header, content and footer stacked vertically. The content grid expands to fill the
            // space between the other two.
            var corpo = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { cabecalho, conteudo, rodape }
            };

            // Espera fills the whole page area.
            var espera = new Espera
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Both children share the single cell. Espera is added later, so it is drawn on top of
            // the body.
            pagina.Content = new Grid
            {
                Children = { corpo, espera }
            };
        }

        /// <summary>
        /// Grade que contem o titulo e o valor de um total do rodape
        /// </summary>
        private static Grid CriaGradeTotal()
        {
            // A 2x2 grid holding a footer total's title and value. Tablets and desktop get a right
            // margin of 20, phones none.
            return new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = PorIdioma(new Thickness(0), new Thickness(0, 0, 20, 0), new Thickness(0, 0, 20, 0)),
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
        }

        /// <summary>
        /// Titulo de um total do rodape
        /// </summary>
        private static Label CriaTituloTotal(string texto, Color cor, Thickness margemDesktop)
        {
            // The font is 12 on phones and 20 elsewhere. The margin is the caller's margemDesktop
            // only on desktop.
            var titulo = new Label
            {
                Text = texto,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = cor,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = PorIdioma(12d, 20d, 20d),
                Margin = PorIdioma(new Thickness(0), new Thickness(0, 0, 0, 10), margemDesktop)
            };
            // On phones the title sits in row 0 and column 1, directly above the value in row 1,
            // column 1. On tablets and desktop it moves to row 1, column 0, beside the value on
            // the same line.
            Grid.SetColumn(titulo, PorIdioma(1, 0, 0));
            Grid.SetRow(titulo, PorIdioma(0, 1, 1));
            return titulo;
        }

        /// <summary>
        /// Valor de um total do rodape
        /// </summary>
        private static Label CriaValorTotal(string caminho, double fonteDesktop, Thickness margemDesktop)
        {
            var valor = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Margin = PorIdioma(new Thickness(0), new Thickness(0, 0, 0, 10), margemDesktop)
            };
            // The path is resolved on the view model, for example Total_Quantidade or
            // Total_Preco_Final_Somado.
            valor.SetBinding(Label.TextProperty, caminho);
            Grid.SetColumn(valor, 1);
            // Always row 1, column 1, so only the title's position changes with the idiom.
            Grid.SetRow(valor, 1);

            // Traced for desktop with fonteDesktop 0: PorIdioma returns 0, the test fails, and
            // FontSize keeps the label's default. Phones always get 14 and tablets 20.
            var fonte = PorIdioma(14d, 20d, fonteDesktop);
            if (fonte > 0)
                valor.FontSize = fonte;

            return valor;
        }

        /// <summary>
        /// Escolhe o valor conforme o tipo de dispositivo
        /// </summary>
        private static T PorIdioma<T>(T celular, T tablet, T desktop)
        {
            // Only Tablet and Desktop are matched. Phone and any other idiom take the celular
            // value.
            switch (Device.Idiom)
            {
                case TargetIdiom.Tablet:
                    return tablet;
                case TargetIdiom.Desktop:
                    return desktop;
                default:
                    return celular;
            }
        }

        /// <summary>
        /// Tablet list cell: product name, value and quantity in one row, with a 1-unit separator
        /// row beneath.
        /// </summary>
        private static DataTemplate CriarTemplateItemProduto()
        {
            return new DataTemplate(() =>
            {
                var gridItem = new Grid
                {
                    Margin = new Thickness(5, 0)
                };
                gridItem.RowDefinitions.Add(new RowDefinition());
                // A fixed height of 1 for the white separator placed in row 1 below.
                gridItem.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                var gridConteudo = new Grid
                {
                    Margin = new Thickness(0, 9, 0, 0)
                };
                // Star ratios of 1 : 0.3 : 0.3. For 520 units of width this gives 400, 120 and
                // 120.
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
                // The same product text that the chart uses as its category.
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
                // The list shows the view model's preformatted text, while the chart reads the raw
                // Preco_Final_Somado value.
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
                // The quantity is followed by an "x" and the product icon, all right-aligned in
                // column 2.
                labelQuantidade.SetBinding(Label.TextProperty, "Quantidade_Formatada");
                stackQuantidade.Children.Add(labelQuantidade);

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
                Grid.SetRow(separador, 1);
                gridItem.Children.Add(separador);

                // Each DataTemplate invocation builds a new cell with its own labels and bindings.
                return new ViewCell { View = gridItem };
            });
        }

        /// <summary>
        /// Phone list cell. The name takes a left column spanning both rows, the value sits at top
        /// right and the quantity at bottom right. A 1-unit white separator row lies below.
        /// </summary>
        private object LoadDataTemplate()
        {
            // A fixed WidthRequest of 150 bounds the name column, which has Auto width, so long
            // names wrap instead of widening it.
            var codigoNomeLabel = new Label() { VerticalTextAlignment = TextAlignment.Start,
                                                TextColor = Color.FromRgba(51,51,51, 255),
                                                HorizontalTextAlignment = TextAlignment.Start,
                                                LineBreakMode = LineBreakMode.WordWrap,
                                                FontSize = 12,
                                                VerticalOptions = LayoutOptions.Center,
                                                HorizontalOptions = LayoutOptions.Start,
                                                WidthRequest = 150,
                                              };
            // Bound to the same product text as the chart category and the tablet template.
            codigoNomeLabel.SetBinding(Label.TextProperty, "Codigo_Nome_Prod_Serv");

            var precoLabel = new Label() { VerticalTextAlignment = TextAlignment.Center,
                                           TextColor = Color.FromRgba(139, 195, 74, 255),
                                           HorizontalTextAlignment = TextAlignment.Start,
                                           LineBreakMode = LineBreakMode.WordWrap,
                                           FontSize = 12,
                                           VerticalOptions = LayoutOptions.Center,
                                           HorizontalOptions = LayoutOptions.Start };
            precoLabel.SetBinding(Label.TextProperty, "Preco_Final_Somado_Formatado");

            var quantidadeLabel = new Label() { VerticalTextAlignment = TextAlignment.Center,
                                                TextColor =  Color.FromRgba(102, 102, 102, 255),
                                                HorizontalTextAlignment = TextAlignment.Start,
                                                LineBreakMode = LineBreakMode.WordWrap,
                                                FontSize = 12,
                                                VerticalOptions = LayoutOptions.Center,
                                                HorizontalOptions = LayoutOptions.Start, };
            // Quantity text, followed in its stack by an "x" and the product icon.
            quantidadeLabel.SetBinding(Label.TextProperty, "Quantidade_Formatada");

            return new ViewCell
            {
                View = new Grid()
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    RowDefinitions =
                                {
                                    new RowDefinition(),
                                    new RowDefinition(){ Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("1") }
                                },

                    Children =
                                {
                                    new Grid()
                                    {
                                        // Inner grid with an Auto name column and a star column
                                        // for the value and quantity. Its second row is Auto
                                        // sized.
                                        Margin = new Thickness(0, 5, 0, 0),
                                        ColumnDefinitions =
                                        {
                                            new ColumnDefinition(){ Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") },
                                            new ColumnDefinition(){ Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") },
                                        },

                                        RowDefinitions =
                                        {
                                            new RowDefinition(),
                                            new RowDefinition(){ Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto")  }

                                        },
                                        Children =
                                        {
                                            {
                                                new StackLayout()
                                                {
                                                    // Added with left 0, right 1, top 0, bottom 2, so it
                                                    // occupies column 0 across both rows.
                                                    Orientation = StackOrientation.Horizontal,
                                                    HorizontalOptions = LayoutOptions.Start,
                                                    Margin = new Thickness(0, 0, 10, 0),
                                                    VerticalOptions = LayoutOptions.Start,

                                                    Children =
                                                        {
                                                            codigoNomeLabel
                                                        }
                                                },
                                                0, 1, 0, 2
                                            },
                                            {
                                                new StackLayout()
                                                {
                                                    // Placed at column 1, row 0 and pushed to the right
                                                    // edge by its End alignment.
                                                    Orientation = StackOrientation.Horizontal,
                                                    Children =
                                                            {
                                                                new Label() { Text = "R$",
                                                                                VerticalTextAlignment = TextAlignment.Center,
                                                                                TextColor = Color.FromRgba(51, 105, 30, 255),
                                                                                HorizontalTextAlignment = TextAlignment.Center,
                                                                                FontSize =  13 },

                                                                        precoLabel

                                                            }
                                                    ,HorizontalOptions = LayoutOptions.End },
                                                1, 0
                                            },
                                            {
                                                new StackLayout()
                                                {
                                                    // Placed at column 1, row 1, under the value.
                                                    Orientation = StackOrientation.Horizontal,
                                                    Children = {
                                                                   quantidadeLabel,
                                                                   new Label() {Text = "x",VerticalTextAlignment = TextAlignment.Center,
                                                                                          TextColor = Color.FromRgba(170, 170, 170, 255),
                                                                                          HorizontalTextAlignment = TextAlignment.Center,
                                                                                          FontSize =  12 },
                                                                   new CachedImage(){ Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("produtoazul.png"), DownsampleToViewSize = true,  WidthRequest = 20, HeightRequest = 20, Margin=0, VerticalOptions = LayoutOptions.Center,HorizontalOptions = LayoutOptions.Center }
                                                    }
                                                ,HorizontalOptions = LayoutOptions.End,
                                                    Margin= new Thickness(0,0,0,0),
                                                },
                                                1, 1
                                            }

                                        }
                                    },
                                    {
                                        new Grid()
                                        {
                                            // The white 1-unit separator, added at column 0, row 1
                                            // of the outer grid. The outer grid's second row is
                                            // fixed at height 1 through the
                                            // GridLengthTypeConverter.
                                            HeightRequest = 1,
                                            BackgroundColor = Color.FromRgba(255, 255, 255, 255)
                                        },
                                        0, 1
                                    }
                                }

                }
            };
        }

		//ROTULO DO VALOR SOMADO (R$)
		DataTemplate TemplateRotuloPreco()
		{
			// Chart tooltip content: "R$" followed by the summed price in white text.
			return new DataTemplate(() =>
			{
				var valor = new Label { TextColor = Color.White };
				// Groups of three digits with exactly two decimals. Under an invariant culture,
				// 1234567.5 becomes "1,234,567.50" and 0.5 becomes "0.50".
				valor.SetBinding(Label.TextProperty, new Binding("Preco_Final_Somado", stringFormat: "{0:###,###,###,##0.00}"));
				return new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Children = { new Label { Text = "R$", TextColor = Color.White }, valor }
				};
			});
		}

		//ROTULO DO VALOR SOMADO (R$) COM FUNDO PRETO
		DataTemplate TemplateRotuloPrecoDestaque()
		{
			// The same content as TemplateRotuloPreco on a black background with 2 units of
			// padding. MontarTela uses it as the Windows tooltip.
			return new DataTemplate(() =>
			{
				var valor = new Label { TextColor = Color.White };
				// Same format as the plain variant, so both tooltips show identical numbers.
				valor.SetBinding(Label.TextProperty, new Binding("Preco_Final_Somado", stringFormat: "{0:###,###,###,##0.00}"));
				return new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					BackgroundColor = Color.Black,
					Padding = new Thickness(2),
					Children = { new Label { Text = "R$", TextColor = Color.White }, valor }
				};
			});
		}
    }
}
