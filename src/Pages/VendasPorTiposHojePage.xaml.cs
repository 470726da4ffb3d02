/*
 * Builds, entirely in code, a page that shows today's sales grouped by type. The page has two
 * filter comboboxes, a date strip, a list and a bar chart sharing one area, and a totals footer.
 * The constructor builds the view tree, binds it to the view model and hooks pull-to-refresh.
 * OnAppearing, the refresh toolbar item, both comboboxes and pull-to-refresh all end in
 * Filtrar_Interno. Filtrar_Interno pins the view model's dates to today and runs its query under a
 * CancellationTokenSource that also marks a query in flight. Carregou records whether a load
 * finished, and OnDisappearing cancels any pending query.
 */
using System;
using System.Threading;
using S9MobileViewApp.Exceptions;
using S9MobileViewApp.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfChart.XForms;
using Flurl;
using Debug = System.Diagnostics.Debug;
using S9MobileViewApp.Converters;
using FFImageLoading.Forms;
using Microsoft.Azure.Mobile.Analytics;
using S9MobileViewApp.Model;
using Newtonsoft.Json;

namespace S9MobileViewApp.Pages
{
    public partial class VendasPorTiposHojePage : ContentPage, IPageListaGrafico
    {
        /// <summary>
        /// Assigned inside InitializeComponent and read back through the IPageListaGrafico members.
        /// </summary>
        private ToolbarItem BtnGrafico;
        private SfChart chart;
        private ListView dg;

        /// <summary>
        /// Set true only after a query completes. OnAppearing then skips reloading, and the
        /// empty-state panel binds to it. The private setter raises no notification, so every
        /// change is followed by an explicit OnPropertyChanged("Carregou").
        /// </summary>
        public bool Carregou { get; private set; }

        public VendasTipoViewModel ViewModel { get; }

        public VendasPorTiposHojePage(VendasTipoViewModel viewModel)
        {
            // Must come first, because dg is created here and the next lines would dereference a
            // null field otherwise.
            InitializeComponent();

            this.ViewModel = viewModel;
            // Every string binding in the tree resolves against the view model, except the
            // Carregou binding, which uses this page as its source.
            this.BindingContext = viewModel;

            // A pull starts Filtrar_Interno, and that method clears IsRefreshing in its finally
            // block.
            dg.IsPullToRefreshEnabled = true;
            dg.RefreshCommand = new Command(() =>
            {
                this.Filtrar_Interno();
            });
        }

        /// <summary>
        /// A non-null, uncancelled source means a query is running. It blocks overlapping queries
        /// and is the handle OnDisappearing cancels. Filtrar_Interno clears it when its own query
        /// ends.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Null-conditional because no query may be running. The source stays assigned until
            // the query's finally runs, but once cancelled it no longer blocks a new query.
            this.cancellationTokenSource?.Cancel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // SE JÁ CARREGOU, SAI
            if (this.Carregou) return;

            this.Filtrar_Interno();
        }

        /// <summary>
        /// Handler shared by the refresh toolbar item and both comboboxes. Filtrar_Interno returns
        /// at its first await, so Registrar_Evento runs while the query may still be in progress.
        /// </summary>
        private void Filtrar(object sender, EventArgs e)
        {
            this.Filtrar_Interno();

            this.Registrar_Evento("Atualizou Dados");
        }

        /// <summary>
        /// async void, so every exception from the query is caught here; the filter order matters.
        /// A permitted exception is swallowed first and leaves Carregou unchanged. Any other
        /// exception after cancellation resets Carregou. Access errors and the rest show alerts.
        /// </summary>
        private async void Filtrar_Interno()
        {
            // Set before the in-flight guard, so even a call that returns early re-pins the range
            // to today.
            this.ViewModel.DataInicio = DateTime.Now.Date;
            this.ViewModel.DataFinal = DateTime.Now.Date; 

            // JÁ ESTÁ CONSULTANDO, SAI
            if (this.cancellationTokenSource != null && !this.cancellationTokenSource.IsCancellationRequested) 
            {
                // A filter change made while a query runs does not start a new query.
                return;
            }

            // The local copy lets the finally block tell whether the field still belongs to this
            // call.
            var cancelamento = this.cancellationTokenSource = new CancellationTokenSource();
            try
            {
                await this.ViewModel.Filtrar(cancelamento.Token);

                // Reached only if the awaited query returned without throwing.
                this.Carregou = true;
                this.OnPropertyChanged("Carregou");
            }
            catch (Exception e) when (e.ExceptionPermitida())
            {
              // PASSA
            }
            catch (Exception) when (cancelamento.IsCancellationRequested)
            {
                // Cleared so the next OnAppearing loads again instead of skipping.
                this.Carregou = false;
                this.OnPropertyChanged("Carregou");
            }
            catch (Exception e) when (e.ExceptionSemAcesso())
            {
                // Connection-loss exceptions get a fixed message; the final catch shows the
                // exception's own Message.
                await this.DisplayAlert("A conexão com o servidor foi perdida.");
            }
            catch (Exception e)
            {                
                await this.DisplayAlert(e.Message);
            }
            finally
            {
                // Suppose OnDisappearing cancels query A and OnAppearing then starts B, replacing
                // the field. When A finishes, the field holds B's source, so it is kept and B
                // stays guarded.
                if (this.cancellationTokenSource == cancelamento)
                    this.cancellationTokenSource = null;
                // The early return at the guard happens before the try, so it skips this; the
                // running query's own finally clears the spinner.
                this.dg.IsRefreshing = false;
            }
         }

        /// <summary>
        /// Handler of the chart toolbar item. Failures from ToogleGrafico become alerts rather than
        /// escaping an async void method.
        /// </summary>
        private async void Grafico(object sender, EventArgs e)
        {
            try
            {
                await this.ToogleGrafico();
            }
            catch (Exception excp)
            {
                await this.DisplayAlert(excp.Message);
            }
        }

        void CategoryAxis_LabelCreated(object sender, ChartAxisLabelEventArgs e)
        {
            // Null labels become empty before truncation. The limit passed to Truncate is 25 on
            // phones and 50 on other idioms.
            e.LabelContent = (e.LabelContent ?? "").Truncate(Device.Idiom == TargetIdiom.Phone ? 25 : 50);

            var ax = sender as CategoryAxis;
            // Only a CategoryAxis sender gets the label margin.
            if (ax == null) return;

            // ThicknessTypeConverter parses "left,top,right,bottom", so "3,0,3,0" gives 3 units on
            // each side; both branches assign that same value.
            var conversor = new ThicknessTypeConverter();
            if (Device.Idiom == TargetIdiom.Tablet) ax.LabelStyle.Margin = (Thickness)conversor.ConvertFrom("3,0,3,0");
            else ax.LabelStyle.Margin = (Thickness)conversor.ConvertFrom("3,0,3,0");
        }

        /// <summary>
        /// These explicit members hand the controls built in InitializeComponent to code that works
        /// through IPageListaGrafico.
        /// </summary>
        Xamarin.Forms.ListView IPageListaGrafico.Lista { get { return dg; } }

        SfChart IPageListaGrafico.Grafico { get { return chart; } }

        ToolbarItem IPageListaGrafico.BtnGrafico { get { return BtnGrafico; } }

        /// <summary>
        /// Builds the tree: filters, content grid and footer are stacked, and Espera is overlaid on
        /// top in the root grid. Inside the content grid, the empty-state panel, chart area and
        /// list share one cell. The empty panel sits inside two nested ContentViews, so it shows
        /// only when Carregou is true, Working is false and Lista.Count equals the "Zero" resource.
        /// The chart area shows when the count differs from zero. The chart starts at opacity 0 and
        /// plots Lista_Sem_Negativos.
        /// </summary>
        private void InitializeComponent()
        {
            var converterInverteBooleano = new ConverterInverteBooleano();
            var visivelSeIgual = new ConverterSeIgual();
            var visivelSeDiferente = new ConverterSeDiferente();
            var templateTablet = new DataTemplate(CreateTipoCell);
            var templateCelular = CriarItemTemplate();
            var tooltipGrafico = CriarTemplateValor();
            var tooltipGraficoUWP = CriarTemplateValorComFundo();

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

		/// <summary>
		/// Tablet and desktop row: name on the left, "R$" with the formatted price in the middle,
		/// and quantity, "x" and product icon on the right. A 1-unit white separator row sits
		/// below.
		/// </summary>
		private static ViewCell CreateTipoCell ()
		{
			var codigoNomeTipoLabel = new Label {
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = Color.FromHex ("#333333"),
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode = LineBreakMode.WordWrap,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				FontSize = 14
			};
			codigoNomeTipoLabel.SetBinding (Label.TextProperty, "Codigo_Nome_Tipo");

			var nomeStack = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.Start,
				Margin = new Thickness (0, 0, 0, 0)
			};
			Grid.SetColumn (nomeStack, 0);
			nomeStack.Children.Add (codigoNomeTipoLabel);

			var moedaLabel = new Label {
				Text = "R$",
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = Color.FromHex ("#33691E"),
				HorizontalTextAlignment = TextAlignment.Center,
				FontSize = 16
			};

			var precoLabel = new Label {
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = Color.FromHex ("#8BC34A"),
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode = LineBreakMode.WordWrap,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				FontSize = 14
			};
			precoLabel.SetBinding (Label.TextProperty, "Preco_Final_Somado_Formatado");

			var precoStack = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.End
			};
			Grid.SetColumn (precoStack, 1);
			precoStack.Children.Add (moedaLabel);
			precoStack.Children.Add (precoLabel);

			var quantidadeLabel = new Label {
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = Color.FromHex ("#666666"),
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode = LineBreakMode.WordWrap,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				FontSize = 14
			};
			quantidadeLabel.SetBinding (Label.TextProperty, "Quantidade_Formatada");

			var vezesLabel = new Label {
				Text = "x",
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = Color.FromHex ("#AAAAAA"),
				HorizontalTextAlignment = TextAlignment.Center,
				FontSize = 14
			};

			var produtoImage = new CachedImage {
				DownsampleToViewSize = true,
				Source = "produtoazul.png",
				WidthRequest = 20,
				HeightRequest = 20,
				Margin = new Thickness (0, 0, 0, 0),
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};

			var quantidadeStack = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.End
			};
			Grid.SetColumn (quantidadeStack, 2);
			quantidadeStack.Children.Add (quantidadeLabel);
			quantidadeStack.Children.Add (vezesLabel);
			quantidadeStack.Children.Add (produtoImage);

			var conteudoGrid = new Grid {
				Margin = new Thickness (0, 9, 0, 0)
			};
			// Star weights 1 : 0.3 : 0.3 split the width by 1/1.6. For 400 units: name 250, price
			// 75, quantity 75.
			conteudoGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
			conteudoGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.3, GridUnitType.Star) });
			conteudoGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.3, GridUnitType.Star) });
			conteudoGrid.Children.Add (nomeStack);
			conteudoGrid.Children.Add (precoStack);
			conteudoGrid.Children.Add (quantidadeStack);

			var separadorGrid = new Grid {
				HeightRequest = 1,
				BackgroundColor = Color.FromHex ("#FFFFFF")
			};
			Grid.SetRow (separadorGrid, 1);

			var celulaGrid = new Grid {
				Margin = new Thickness (5, 0)
			};
			celulaGrid.RowDefinitions.Add (new RowDefinition ());
			// A fixed 1-unit row keeps the separator a hairline however tall the content row
			// grows.
			celulaGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1) });
			celulaGrid.Children.Add (conteudoGrid);
			celulaGrid.Children.Add (separadorGrid);

			return new ViewCell {
				View = celulaGrid
			};
		}

    #region VendasPorTiposHojePage -> ItemTemplate

        /// <summary>
        /// Phone template; it differs from the tablet cell in layout and font size.
        /// </summary>
        private DataTemplate CriarItemTemplate()
        {
            return new DataTemplate(CriarCelulaTipo);
        }

        /// <summary>
        /// Phone row: the name takes an Auto column spanning both rows. The price sits top-right
        /// and the quantity bottom-right in a Star column, so the numbers get the width the name
        /// leaves.
        /// </summary>
        private static object CriarCelulaTipo()
        {
            var gridPrincipal = new Grid
            {
                Margin = new Thickness(5, 0)
            };
            gridPrincipal.RowDefinitions.Add(new RowDefinition());
            gridPrincipal.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

            var gridConteudo = new Grid
            {
                Margin = new Thickness(0, 9, 0, 0)
            };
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
            // Spanning both rows lets a wrapped name grow downward beside the price and quantity.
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
            Grid.SetRow(separador, 1);
            gridPrincipal.Children.Add(separador);

            return new ViewCell
            {
                View = gridPrincipal
            };
        }

    #endregion

        /// <summary>
        /// Tooltip for iOS and Android. The "###,###,###,##0.00" format always keeps two decimals
        /// and a leading zero, with grouping and separators taken from the current culture. For
        /// example, 0.5 shows as 0.50.
        /// </summary>
        private static DataTemplate CriarTemplateValor()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout { Orientation = StackOrientation.Horizontal };
                layout.Children.Add(new Label { Text = "R$", TextColor = Color.White });

                var valor = new Label { TextColor = Color.White };
                valor.SetBinding(Label.TextProperty, new Binding("Preco_Final_Somado", stringFormat: "{0:###,###,###,##0.00}"));
                layout.Children.Add(valor);

                return layout;
            });
        }

        /// <summary>
        /// Tooltip for WinPhone. It matches CriarTemplateValor but adds a black background with
        /// 2-unit padding behind the white text.
        /// </summary>
        private static DataTemplate CriarTemplateValorComFundo()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    BackgroundColor = Color.Black,
                    Padding = new Thickness(2)
                };
                layout.Children.Add(new Label { Text = "R$", TextColor = Color.White });

                var valor = new Label { TextColor = Color.White };
                valor.SetBinding(Label.TextProperty, new Binding("Preco_Final_Somado", stringFormat: "{0:###,###,###,##0.00}"));
                layout.Children.Add(valor);

                return layout;
            });
        }
    }
}
