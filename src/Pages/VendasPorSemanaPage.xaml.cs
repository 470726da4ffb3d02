/*
 * Shows weekly sales totals for a chosen branch as a list or a column chart, with footer totals
 * for quantity and value. The whole view tree is built in code by InitializeComponent and bound to
 * the view model passed to the constructor. Loads start on the first appearance, from the refresh
 * toolbar item, from a change in the branch combo, or from pull-to-refresh, and every one of them
 * runs through Filtrar_Interno. That method uses one shared token source so that a single load
 * runs at a time, and OnDisappearing cancels it. Carregou records whether the last load finished,
 * and the empty-state panel binds to it. Tapping a row pushes a detail page.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using FFImageLoading.Forms;
using S9MobileViewApp.Converters;
using S9MobileViewApp.Exceptions;
using S9MobileViewApp.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfChart.XForms;
using S9MobileViewApp.Model;


namespace S9MobileViewApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendasPorSemanaPage : ContentPage, IPageListaGrafico
    {
        /// <summary>
        /// Non-null and not cancelled while a load is running. OnDisappearing cancels it, and the
        /// finally block in Filtrar_Interno clears it. Filtrar_Interno reads it to refuse
        /// overlapping loads.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// True only after ViewModel.Filtrar completes without throwing, and set back to false when
        /// a load is cancelled. OnAppearing reads it to decide whether to reload. The empty-state
        /// panel binds to it with the page itself as the binding source.
        /// </summary>
        public bool Carregou { get; private set; }
        /// <summary>
        /// Built in InitializeComponent and handed out through the IPageListaGrafico members at the
        /// end of the class, together with chart and dg.
        /// </summary>
        private ToolbarItem BtnGrafico;
        private SfChart chart;
        private ListView dg;

        /// <summary>
        /// Casts the binding context, so this returns null if BindingContext is later replaced by
        /// an object of another type.
        /// </summary>
        public VendasProdutosSemanaViewModel ViewModel
        {
            get { return BindingContext as VendasProdutosSemanaViewModel; }
        }

        public VendasPorSemanaPage(VendasProdutosSemanaViewModel viewModel)
        {
            // InitializeComponent creates dg, so it must run before the next lines touch dg;
            // otherwise they would throw on a null field.
            InitializeComponent();
            BindingContext = viewModel;

            dg.IsPullToRefreshEnabled = true;
            // Pull-to-refresh goes straight to Filtrar_Interno and, unlike the toolbar path,
            // records no event. The finally block there resets IsRefreshing whatever the outcome.
            dg.RefreshCommand = new Command(() =>
            {
                Filtrar_Interno();
            });
        }

        /// <summary>
        /// Leaving the page cancels any load still running. When nothing is loading the field is
        /// null and the null-conditional call does nothing.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            cancellationTokenSource?.Cancel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Example: the first appearance loads and succeeds, setting Carregou to true; pushing
            // the detail page and coming back then skips the reload. If the user left while a load
            // was running, the cancel catch set Carregou to false, so the load runs again on
            // return.
            if (Carregou) return;
            Filtrar_Interno();
        }

        /// <summary>
        /// Handles both the refresh toolbar item and the combo's SelectedIndexChanged. Because
        /// Filtrar_Interno is async void, the event is recorded as soon as the load yields at its
        /// first await, not after the data arrives.
        /// </summary>
        private void Filtrar(object sender, EventArgs e)
        {
            Filtrar_Interno();
            this.Registrar_Evento("Atualizou Dados");
        }

        /// <summary>
        /// The catch filters are checked top to bottom and the first match wins, so the order
        /// matters. Exceptions accepted by ExceptionPermitida are swallowed silently. Then, once
        /// this load's token is cancelled, any exception counts as a cancellation whatever its
        /// type. After that come the connection-loss message and finally the raw message. Nothing
        /// escapes this async void method.
        /// </summary>
        private async void Filtrar_Interno()
        {
            // A token source that is not cancelled means a load is in flight, so a second refresh
            // (pull, tap or reappearing) is ignored rather than run in parallel.
            if (cancellationTokenSource != null && !cancellationTokenSource.IsCancellationRequested) return;
            // The local keeps a reference to this load's own source. The cancel filter and the
            // finally block can then tell whether this load was cancelled or superseded, even
            // after the field has moved on to a newer load.
            var cancelamento = cancellationTokenSource = new CancellationTokenSource();
            try
            {
                await ViewModel.Filtrar(cancelamento.Token);

                // Raised by hand because Carregou is a plain property; the conteudoCarregado
                // binding set up in InitializeComponent only refreshes on this notification.
                Carregou = true;
                OnPropertyChanged(nameof(Carregou));
            }
            catch (Exception ex) when (ex.ExceptionPermitida())
            { }
            catch (Exception cancelEx) when (cancelamento.IsCancellationRequested)
            {
                // Hides the empty-state panel, so an interrupted load never shows "no
                // information", and allows the next OnAppearing to reload.
                Carregou = false;
                OnPropertyChanged(nameof(Carregou));
            }
            catch (Exception exNet) when (exNet.ExceptionSemAcesso())
            {
                // Connection-loss failures get a fixed message instead of the exception text.
                await this.DisplayAlert("A conexão com o servidor foi perdida.");
            }
            catch (Exception ex)
            {
                await this.DisplayAlert(ex.Message);
            }
            finally
            {
                // Cleared on every outcome so the next refresh is accepted; if this were skipped,
                // the guard above would block all later loads. A newer load keeps its own.
                if (cancellationTokenSource == cancelamento)
                    cancellationTokenSource = null;
                // Stops the pull-to-refresh spinner on every outcome. It runs even when the load
                // came from the toolbar or the combo, where the spinner was never started.
                dg.IsRefreshing = false;
            }
        }

        /// <summary>
        /// Toolbar handler for the chart button. It is async void, so any failure from the toggle
        /// is caught here and shown as an alert rather than escaping to the caller.
        /// </summary>
        private async void Grafico(object sender, EventArgs e)
        {
            try
            {
                await this.ToogleGrafico();
            }
            catch (Exception ex)
            {
                await this.DisplayAlert(ex.Message);
            }
        }

        /// <summary>
        /// Opens the detail page for the tapped week. A tapped item that is not a
        /// VendasPorProdutosSemana, null included, is ignored.
        /// </summary>
        private async void Dg_GridTapped(object sender, ItemTappedEventArgs e)
        {
            var item = e.Item as VendasPorProdutosSemana;
            if (item == null)
                return;

            var detalhes = new VendasPorSemanaDetalhadoPage(item);

            // The event is recorded only after PushAsync completes, so a navigation that throws
            // records nothing.
            await Navigation.PushAsync(detalhes);

            this.Registrar_Evento("Selecionou semana");
        }

        #region IPageListaGrafico
        /// <summary>
        /// These members are explicit interface implementations, so the list, chart and chart
        /// button are reachable only through IPageListaGrafico, which is how this.ToogleGrafico
        /// receives the page.
        /// </summary>
        ListView IPageListaGrafico.Lista { get { return dg; } }

        SfChart IPageListaGrafico.Grafico { get { return chart; } }

        ToolbarItem IPageListaGrafico.BtnGrafico { get { return BtnGrafico; } }
        #endregion

        /// <summary>
        /// Builds the page in code. Resources are filled first because the desktop row template
        /// later looks up ConverterCorPositivaNegativa in them. A root grid stacks the content
        /// column under an Espera overlay. The column holds the branch combo, a grid and a footer.
        /// In that grid the empty-state panel, the chart and the list share one cell. The empty
        /// panel shows only when Lista.Count equals zero, Working is false and Carregou is true.
        /// The chart starts hidden and transparent.
        /// </summary>
        private void InitializeComponent()
        {
            var zero = 0;
            var visivelSeIgual = new ConverterSeIgual();
            var visivelSeDiferente = new ConverterSeDiferente();
            var inverteBooleano = new ConverterInverteBooleano();
            var templateTablet = new DataTemplate(CriarCelulaTablet);
            var templateCelular = new DataTemplate(CriarCelulaCelular);
            var templateDesktop = new DataTemplate(LoadDataTemplate);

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
            ((Layout<View>)layoutFilial).Children.Add(combo);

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
                ItemTemplate = new OnIdiom<DataTemplate> { Phone = templateCelular, Tablet = templateTablet, Desktop = templateDesktop }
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

        /// <summary>
        /// Builds the title and value pair for one footer cell. On a phone the title sits above the
        /// value in column 1. On a tablet or desktop the title moves to row 1, column 0, to the
        /// left of the value. The value binds caminhoValor, for example Total_Quantidade, against
        /// the inherited binding context.
        /// </summary>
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
            // Column 1 of the footer cell grid, to the right of its icon, which sits in the
            // Auto-width column 0.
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
            // The OnIdiom value converts to a plain int for the current device idiom at this
            // moment. On a phone this gives column 1 and row 0, so the title stacks above the
            // value. On a tablet it gives column 0 and row 1, so the title sits beside the value.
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
            // A path string with no source resolves against the binding context that the page
            // passes down, which is the view model.
            valor.SetBinding(Label.TextProperty, caminhoValor);
            Grid.SetColumn(valor, 1);
            Grid.SetRow(valor, 1);
            grid.Children.Add(valor);

            return grid;
        }

        /// <summary>
        /// Collects the setters into a Style targeting Grid. The styles are stored under keys, so
        /// they apply only where a view asks for them by key.
        /// </summary>
        private static Style EstiloGrid(params Setter[] setters)
        {
            var estilo = new Style(typeof(Grid));

            foreach (var setter in setters)
                estilo.Setters.Add(setter);

            return estilo;
        }

        /// <summary>
        /// Wraps a RelativeLayout attached constraint property and its value as a Setter, so the
        /// constraint can be set through a style.
        /// </summary>
        private static Setter Restricao(BindableProperty propriedade, Constraint valor)
        {
            return new Setter { Property = propriedade, Value = valor };
        }

        /// <summary>
        /// Computes parent.Height × fator + constante. Example: with fator 1 and constante -50 in a
        /// 600-high parent, Y is 550, so a 50-high bar sits flush with the bottom. With fator 0 the
        /// result is the constant alone, whatever the parent's height.
        /// </summary>
        private static Constraint AlturaRelativa(double fator, double constante)
        {
            return Constraint.RelativeToParent(parent => parent.Height * fator + constante);
        }

        /// <summary>
        /// Computes parent.Width × fator. Example: 0.97 of a 400-wide parent is 388.
        /// </summary>
        private static Constraint LarguraRelativa(double fator)
        {
            return Constraint.RelativeToParent(parent => parent.Width * fator);
        }

        //--> Views
        private object CriarCelulaTablet()
        {
			// Tablet row template. Row 0 holds week, value and quantity in three columns; row 1
			// holds a one-unit white separator. The list uses RecycleElement, so a cell built here
			// is reused for other items and only its bindings change.
			var cell = new ViewCell();

			var outerGrid = new Grid();
			outerGrid.RowDefinitions.Add(new RowDefinition());
			// A fixed one-unit row holds the separator, so it takes no extra height from the
			// content row.
			outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

			var contentGrid = new Grid
			{
				Margin = new Thickness(5, 9, 5, 0)
			};
			// A ColumnDefinition with no width defaults to one star, so this column and the next
			// two share the width equally.
			contentGrid.ColumnDefinitions.Add(new ColumnDefinition());
			contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

			var weekStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.Start,
				Margin = new Thickness(0, 0, 0, 0)
			};
			Grid.SetColumn(weekStack, 0);
			var weekLabel = new Label
			{
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = new Color(0.2, 0.2, 0.2, 1),
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode = LineBreakMode.TailTruncation,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				FontSize = 14
			};
			weekLabel.SetBinding(Label.TextProperty, "Semana_Formatada");
			weekStack.Children.Add(weekLabel);
			contentGrid.Children.Add(weekStack);

			var valueStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.End
			};
			Grid.SetColumn(valueStack, 1);
			// The colours in this template are given as RGBA fractions from 0 to 1, not as hex
			// strings.
			var currencyLabel = new Label
			{
				Text = "R$",
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = new Color(0.2, 0.411764711141586, 0.117647059261799, 1),
				HorizontalTextAlignment = TextAlignment.Center,
				FontSize = 16
			};
			valueStack.Children.Add(currencyLabel);
			var valueLabel = new Label
			{
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = new Color(0.545098066329956, 0.764705896377563, 0.290196090936661, 1),
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode = LineBreakMode.TailTruncation,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				FontSize = 14
			};
			valueLabel.SetBinding(Label.TextProperty, "Preco_Final_Somado_Formatado");
			valueStack.Children.Add(valueLabel);
			contentGrid.Children.Add(valueStack);

			var quantityStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.End,
				Margin = new Thickness(0, 0, 0, 0)
			};
			Grid.SetColumn(quantityStack, 2);
			var quantityLabel = new Label
			{
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = new Color(0.2, 0.2, 0.2, 1),
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode = LineBreakMode.TailTruncation,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				FontSize = 14
			};
			quantityLabel.SetBinding(Label.TextProperty, "Quantidade_Formatada");
			quantityStack.Children.Add(quantityLabel);
			var timesLabel = new Label
			{
				Text = "x",
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = new Color(0.4, 0.4, 0.4, 1),
				HorizontalTextAlignment = TextAlignment.Center,
				FontSize = 14
			};
			quantityStack.Children.Add(timesLabel);
			// Quantity reads as "<n> x" followed by the product icon, because the three views are
			// added to the horizontal stack in that order.
			var productImage = new CachedImage
			{
				DownsampleToViewSize = true,
				Source = "produtoazul.png",
				WidthRequest = 20.0,
				HeightRequest = 20.0,
				Margin = new Thickness(0, 0, 0, 0),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			quantityStack.Children.Add(productImage);
			contentGrid.Children.Add(quantityStack);

			outerGrid.Children.Add(contentGrid);

			var separator = new Grid
			{
				HeightRequest = 1.0,
				BackgroundColor = new Color(1, 1, 1, 1),
				Margin = new Thickness(5, 0)
			};
			// Row 1 is the fixed one-unit row, so the separator draws as a hairline under the
			// content.
			Grid.SetRow(separator, 1);
			outerGrid.Children.Add(separator);

			cell.View = outerGrid;
			return cell;
        }
        //<--

        private object CriarCelulaCelular()
        {
            // Phone row template. An Auto-width column holds the week label across both rows. The
            // star column holds the price on top and the quantity below it, both aligned to the
            // end.
            var weekLabel = new Label {
                VerticalTextAlignment = TextAlignment.Start,
                TextColor = Color.FromHex("#333333"),
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12
            };
            weekLabel.SetBinding(Label.TextProperty, "Semana_Formatada");

            var weekStack = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(weekStack, 0);
            // The week spans both rows so its label stays top-left while price and quantity stack
            // on the right.
            Grid.SetRowSpan(weekStack, 2);
            weekStack.Children.Add(weekLabel);

            var currencyLabel = new Label {
                Text = "R$",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#33691E"),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 13
            };

            var priceLabel = new Label {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#8BC34A"),
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12
            };
            priceLabel.SetBinding(Label.TextProperty, "Preco_Final_Somado_Formatado");

            var priceStack = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End
            };
            // Column 1, row 0 by default: the price takes the upper right position.
            Grid.SetColumn(priceStack, 1);
            priceStack.Children.Add(currencyLabel);
            priceStack.Children.Add(priceLabel);

            var quantityLabel = new Label {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#666666"),
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12
            };
            quantityLabel.SetBinding(Label.TextProperty, "Quantidade_Formatada");

            var timesLabel = new Label {
                Text = "x",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#AAAAAA"),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 12
            };

            var productImage = new CachedImage {
                DownsampleToViewSize = true,
                Source = ImageSource.FromFile("produtoazul.png"),
                WidthRequest = 25,
                HeightRequest = 20,
                Margin = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };

            var quantityStack = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 0, 0)
            };
            // Column 1, row 1 puts the quantity under the price.
            Grid.SetColumn(quantityStack, 1);
            Grid.SetRow(quantityStack, 1);
            quantityStack.Children.Add(quantityLabel);
            quantityStack.Children.Add(timesLabel);
            quantityStack.Children.Add(productImage);

            var contentGrid = new Grid {
                Margin = new Thickness(0, 9, 0, 0)
            };
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            contentGrid.RowDefinitions.Add(new RowDefinition());
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.Children.Add(weekStack);
            contentGrid.Children.Add(priceStack);
            contentGrid.Children.Add(quantityStack);

            var separator = new Grid {
                HeightRequest = 1,
                BackgroundColor = Color.FromHex("#FFFFFF")
            };
            Grid.SetRow(separator, 1);

            // The 5-unit horizontal margin insets the content and the separator together, so the
            // separator line does not reach the screen edges.
            var rootGrid = new Grid {
                Margin = new Thickness(5, 0)
            };
            rootGrid.RowDefinitions.Add(new RowDefinition());
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            rootGrid.Children.Add(contentGrid);
            rootGrid.Children.Add(separator);

            var viewCell = new ViewCell();
            viewCell.View = rootGrid;
            return viewCell;
        }

        /// <summary>
        /// Tooltip shown over a chart column. It binds the raw Preco_Final_Somado with a format
        /// string instead of the preformatted text. Example: 1234.5 becomes 1,234.50, with group
        /// and decimal separators taken from the formatting culture.
        /// </summary>
        private object CriarTooltip()
        {
            var SA_StackLayout = new StackLayout() { Orientation = StackOrientation.Horizontal };
            var SA_LabelMoeda = new Label() { Text = "R$", TextColor = Color.White };
            var SA_LabelPreco_Final_Somado = new Label() { TextColor = Color.White };
            SA_LabelPreco_Final_Somado.SetBinding(Label.TextProperty, new Binding() { StringFormat = "{0:###,###,###,##0.00}", Path = "Preco_Final_Somado" });
            SA_StackLayout.Children.Add(SA_LabelMoeda);
            SA_StackLayout.Children.Add(SA_LabelPreco_Final_Somado);
            return SA_StackLayout;
        }

        /// <summary>
        /// Desktop row template, chosen through OnIdiom on the ListView. It builds both a
        /// phone-style and a tablet-style grid and lets OnIdiom visibility keep just one. Only the
        /// phone-style variant colours the price through ConverterCorPositivaNegativa; the other
        /// uses a fixed green.
        /// </summary>
        public object LoadDataTemplate()
        {
            return new ViewCell
            {
                View = new Grid
                {
                    Children =
                    {
                        new Grid
                        {
                            // Resolved for the current idiom when the cell is created: visible on
                            // a phone and hidden on a tablet or desktop. The sibling grid below
                            // uses the opposite values.
                            IsVisible = new OnIdiom<bool> { Phone = true, Tablet = false, Desktop = false },
                            RowDefinitions =
                            {
                                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                                new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                            },
                            Children =
                            {
                                new Grid
                                {
                                    // Entries written as { view, 1, 0 } call Children.Add(view,
                                    // column, row). The week label has no position, so it takes
                                    // column 0, row 0; the price goes to column 1, row 0 and the
                                    // quantity to column 1, row 1.
                                    Margin = new Thickness(0,10,0,0),
                                    ColumnDefinitions =
                                    {
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                                    },
                                    RowDefinitions =
                                    {
                                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                                    },
                                    Children =
                                    {
                                        Bind(new Label { VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromRgb (102, 102, 102), HorizontalTextAlignment = TextAlignment.End, LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, FontSize = 13, Margin = new Thickness(10, 0, 0, 0)}, Label.TextProperty, new Binding ("Semana_Formatada")),
                                        {
                                            new StackLayout
                                            {
                                                // Inside, the price label gets two bindings through
                                                // nested Bind calls: its text from the formatted
                                                // string and its colour from the numeric value
                                                // through the converter.
                                                Orientation = StackOrientation.Horizontal,
                                                HorizontalOptions = LayoutOptions.End,
                                                Children =
                                                {
                                                    new Label { Text = "R$", VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromRgb (51, 105, 30), HorizontalTextAlignment = TextAlignment.Center, FontSize = 13 },
                                                    Bind(Bind(new Label { VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Start, LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, FontSize = 13 }, Label.TextProperty, new Binding ("Preco_Final_Somado_Formatado")), Label.TextColorProperty, new Binding ("Preco_Final_Somado", converter: GetConverter("ConverterCorPositivaNegativa"))),
                                                    new CachedImage { DownsampleToViewSize = true, Source = "dinheiro.png", WidthRequest = 35, HeightRequest = 30, Margin = new Thickness(10, 0, 10, 0), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center },
                                                }
                                            }, 1, 0
                                        },
                                        {
                                            new StackLayout
                                            {
                                                // Quantity stack for the phone-style variant, placed
                                                // under the price in the same column.
                                                Orientation = StackOrientation.Horizontal,
                                                HorizontalOptions = LayoutOptions.End,
                                                Children =
                                                {
                                                    Bind(new Label { VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromRgb (102, 102, 102), HorizontalTextAlignment = TextAlignment.Start, LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, FontSize = 13 }, Label.TextProperty, new Binding ("Quantidade_Formatada")),
                                                    new Label { Text = "x", VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromRgb (170, 170, 170), HorizontalTextAlignment = TextAlignment.Center, FontSize = 13 },
                                                    new CachedImage { DownsampleToViewSize = true, Source = "produtoazul.png", WidthRequest = 30, HeightRequest = 30, Margin = new Thickness(10, 0, 10, 0), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center },
                                                }
                                            }, 1, 1
                                        },
                                    }
                                },
                                { new BoxView { HeightRequest = 1, BackgroundColor = new Color(1,1,1,1) }, 0, 1 }
                            },
                        },
                        new Grid
                        {
                            IsVisible = new OnIdiom<bool> { Phone = false, Tablet = true, Desktop = true },
                            RowDefinitions =
                            {
                                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                                new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                            },
                            Children =
                            {
                                new Grid
                                {
                                    // Three equal star columns. Week, price and quantity sit side
                                    // by side in row 0, at columns 0, 1 and 2.
                                    Margin = new Thickness(0,10,0,0),
                                    ColumnDefinitions =
                                    {
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                    },
                                    Children =
                                    {
                                        Bind(new Label { VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromRgb (102, 102, 102), HorizontalTextAlignment = TextAlignment.End, LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, FontSize = 13, Margin = new Thickness(10, 0, 0, 0)}, Label.TextProperty, new Binding ("Semana_Formatada")),
                                        {
                                            new StackLayout
                                            {
                                                // The price text colour here is a constant, not a
                                                // converter binding.
                                                Orientation = StackOrientation.Horizontal,
                                                HorizontalOptions = LayoutOptions.End,
                                                Children =
                                                {
                                                    new Label { Text = "R$", VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromRgb (51, 105, 30), HorizontalTextAlignment = TextAlignment.Center, FontSize = 13 },
                                                    Bind(new Label { VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromRgb (139, 195, 74),  HorizontalTextAlignment = TextAlignment.Start,  LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, FontSize = 13 }, Label.TextProperty, new Binding ("Preco_Final_Somado_Formatado")),
                                                    new CachedImage { DownsampleToViewSize = true, Source = "dinheiro.png", WidthRequest = 35, HeightRequest = 30, Margin = new Thickness(10, 0, 10, 0), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center },
                                                }
                                            }, 1, 0
                                        },
                                        {
                                            new StackLayout
                                            {
                                                // Quantity stack for the wide variant, placed in
                                                // column 2 of the same row as the price.
                                                Orientation = StackOrientation.Horizontal,
                                                HorizontalOptions = LayoutOptions.End,
                                                Children =
                                                {
                                                    Bind(new Label { VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromRgb (102, 102, 102), HorizontalTextAlignment = TextAlignment.Start, LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, FontSize = 13 }, Label.TextProperty, new Binding ("Quantidade_Formatada")),
                                                    new Label { Text = "x", VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromRgb (170, 170, 170), HorizontalTextAlignment = TextAlignment.Center, FontSize = 13 },
                                                    new CachedImage { DownsampleToViewSize = true, Source = "produtoazul.png", WidthRequest = 30, HeightRequest = 30, Margin = new Thickness(10, 0, 10, 0), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center },
                                                }
                                            }, 2, 0
                                        },
                                    }
                                },
                                { new BoxView { HeightRequest = 1, BackgroundColor = new Color(1,1,1,1) }, 0, 1 }
                            },
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Sets one binding and returns the same object, so bindings can be applied inside
        /// collection initializers where a statement cannot go.
        /// </summary>
        private static T Bind<T>(T target, BindableProperty property, BindingBase binding) where T : BindableObject
        {
            target.SetBinding(property, binding);
            return target;
        }

        /// <summary>
        /// Looks up a converter by key in the page resources, falling back to the application
        /// resources only when the page has no such key. The key is already in the page resources
        /// when template cells are built, so the lookup normally ends there.
        /// </summary>
        private IValueConverter GetConverter(string key)
        {
            object converter = null;
            // If the page holds the key but its value is not an IValueConverter, the application
            // is not consulted and the cast below returns null.
            if (Resources == null || !Resources.TryGetValue(key, out converter))
            {
                if (Application.Current != null && Application.Current.Resources != null)
                    Application.Current.Resources.TryGetValue(key, out converter);
            }
            return converter as IValueConverter;
        }
    }
}
