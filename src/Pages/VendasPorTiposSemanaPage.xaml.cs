/*
 * Builds a page in code that lists per-type price and quantity totals for a date range, with a bar
 * chart of the same data, and controls how that data loads. The constructor runs
 * InitializeComponent, which assembles the filters, the list, the chart, a totals footer and an
 * Espera overlay. It then binds all of them to a VendasTipoViewModel. Every load goes through
 * Filtrar_Interno, which is reached from OnAppearing, pull-to-refresh, the refresh toolbar item
 * and both comboboxes. The cancellationTokenSource field keeps these loads from overlapping, and
 * OnDisappearing cancels the one in flight. Carregou records a finished load, which decides
 * whether the page reloads when it reappears and whether the empty-list view can show.
 */
using FFImageLoading.Forms;
using S9MobileViewApp.Converters;
using S9MobileViewApp.Exceptions;
using S9MobileViewApp.ViewModel;
using Syncfusion.SfChart.XForms;
using System;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace S9MobileViewApp.Pages
{
    /// <summary>
    /// VendasPorTiposSemanaPage
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendasPorTiposSemanaPage : ContentPage, IPageListaGrafico
    {
        /// <summary>
        /// Holds the token source of the current load. It is null when idle. While a load runs it
        /// is non-null and not cancelled, so later calls to Filtrar_Interno return at once. Between
        /// OnDisappearing and that load's finally block it is non-null and cancelled; in that
        /// window a new load may start and replace it.
        /// </summary>
        CancellationTokenSource cancellationTokenSource;
        /// <summary>
        /// Becomes true only after ViewModel.Filtrar completes, and returns to false only when a
        /// load ends after its token was cancelled. OnAppearing skips loading while it is true.
        /// </summary>
        public bool Carregou { get; private set; }

        /// <summary>
        /// Created in InitializeComponent with Grafico as its Activated handler; handed out as
        /// IPageListaGrafico.BtnGrafico.
        /// </summary>
        private ToolbarItem BtnGrafico;
        /// <summary>
        /// Created in InitializeComponent with Opacity 0 and a bar series bound to
        /// Lista_Sem_Negativos; handed out as IPageListaGrafico.Grafico.
        /// </summary>
        private SfChart chart;
        /// <summary>
        /// Created in InitializeComponent and null until that call returns, so the constructor
        /// touches it only afterwards.
        /// </summary>
        private ListView dg;

        /// <summary>
        /// The same instance as BindingContext, so the unsourced bindings from InitializeComponent
        /// resolve against it; Filtrar_Interno also calls its Filtrar directly.
        /// </summary>
        public VendasTipoViewModel ViewModel { get; }

        public VendasPorTiposSemanaPage(VendasTipoViewModel viewModel)
        {
            // Must run first because it creates dg, which the next lines configure. Bindings made
            // inside it stay unresolved until BindingContext is set below.
            InitializeComponent();
            ViewModel = viewModel;
            BindingContext = viewModel;
            dg.IsPullToRefreshEnabled = true;
            // Pull-to-refresh calls Filtrar_Interno directly, so unlike the toolbar and combobox
            // path it does not call Registrar_Evento. The finally block of Filtrar_Interno clears
            // IsRefreshing to stop the indicator.
            dg.RefreshCommand = new Command(() =>
            {
                Filtrar_Interno();
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cancels the load still running when the page is hidden. The cancellation surfaces as
            // an exception in Filtrar_Interno, which sets Carregou back to false.
            cancellationTokenSource?.Cancel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A completed earlier load keeps its data when the page returns. After a cancelled
            // load Carregou is false, so the page loads again.
            if (Carregou) return;
            Filtrar_Interno();
        }

        /// <summary>
        /// Runs one load through ViewModel.Filtrar and turns its outcome into page state. Being
        /// async void, it returns to its caller at the first await, so callers can neither wait for
        /// it nor see its exceptions; every exception is therefore handled here. The catch filters
        /// are tested in order and the first match wins. ExceptionPermitida is swallowed and leaves
        /// Carregou unchanged; otherwise any exception after cancellation resets Carregou; then
        /// ExceptionSemAcesso shows a fixed connection message; anything else shows its own
        /// message.
        /// </summary>
        async void Filtrar_Interno()
        {
            // JÁ ESTÁ CONSULTANDO, SAI
            if (this.cancellationTokenSource != null && !this.cancellationTokenSource.IsCancellationRequested) 
            {
                // The call is dropped, not queued, and it leaves the running load and its refresh
                // state untouched.
                return;
            }

            // Replaces a cancelled source left behind by OnDisappearing. The local copy lets this
            // call test its own token in the filter below, and lets finally tell whether the field
            // still holds this call's source.
            var cancelamento = this.cancellationTokenSource = new CancellationTokenSource();
            try
            {
                await this.ViewModel.Filtrar(cancelamento.Token);

                // Reached only when Filtrar completes without throwing.
                this.Carregou = true;
                // Carregou is a plain property, so the notification is raised by hand.
                // contentCarregou binds its IsVisible to it with this page as the source and
                // updates only on this call.
                this.OnPropertyChanged("Carregou");
            }
            catch (Exception e) when (e.ExceptionPermitida())
            {
              // PASSA
            }
            catch (Exception) when (cancelamento.IsCancellationRequested)
            {
                // Any exception type counts as a cancellation once the token is cancelled, unless
                // ExceptionPermitida matched first. Resetting the flag makes the next OnAppearing
                // load again.
                this.Carregou = false;
                this.OnPropertyChanged("Carregou");
            }
            catch (Exception e) when (e.ExceptionSemAcesso())
            {
                // The catch body awaits the alert, so finally runs only after the alert is
                // dismissed. Until then the field still holds this source and further loads are
                // dropped.
                await this.DisplayAlert("A conexão com o servidor foi perdida.");
            }
            catch (Exception e)
            {                
                // Shows the exception's own message; as with the alert above, the guard stays in
                // force until the alert is dismissed.
                await this.DisplayAlert(e.Message);
            }
            finally
            {
                // Clears the field only if no newer load has replaced it. Example: OnDisappearing
                // cancels load A, and OnAppearing then starts load B, which stores its own source.
                // When A's finally runs later, the field holds B's source, so A leaves it alone
                // and B keeps guarding.
                if (this.cancellationTokenSource == cancelamento)
                    this.cancellationTokenSource = null;
                // Runs on every outcome, including errors and cancellation, so the pull-to-refresh
                // indicator always stops. A call dropped by the guard at the top never gets here.
                this.dg.IsRefreshing = false;
            }
        }

        /// <summary>
        /// Shared by the refresh toolbar item and the SelectedIndexChanged events of both
        /// comboboxes.
        /// </summary>
        void Filtrar(object sender, EventArgs e)
        {
            Filtrar_Interno();

            // Runs as soon as Filtrar_Interno reaches its first await or returns early. It is
            // therefore recorded even when the guard drops the load or the load later fails.
            this.Registrar_Evento("Atualizou Dados");
        }

        /// <summary>
        /// Async void handler for BtnGrafico. The try block shows a failure of ToogleGrafico as an
        /// alert rather than letting it escape an async void method, where no caller could catch
        /// it.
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
        /// Handles LabelCreated on the chart's inversed CategoryAxis. A null label becomes an empty
        /// string first, so Truncate always gets a string. The limit passed is 25 on phones and 50
        /// on tablets and desktops.
        /// </summary>
        private void CategoryAxis_LabelCreated(object sender, ChartAxisLabelEventArgs e)
        {
            e.LabelContent = (e.LabelContent ?? "").Truncate(Device.Idiom == TargetIdiom.Phone ? 25 : 50);
        }
        

        /// <summary>
        /// These explicit implementations make the private controls reachable only through an
        /// IPageListaGrafico reference, not through the page type itself.
        /// </summary>
        ListView IPageListaGrafico.Lista => dg;

        SfChart IPageListaGrafico.Grafico => chart;

        ToolbarItem IPageListaGrafico.BtnGrafico => this.BtnGrafico;

#region Inserir Codigo XAML na calsse Cs
        #region Moldes De Listas

        #region Templates Particulares
        /// <summary>
        /// Phone list cell, not selected by InitializeComponent (the TipoCelularTemplate row is). A new
        /// DataTemplate is built on every read of this property.
        /// </summary>
        public DataTemplate Template_Celular
        {
            get
            {
                return new DataTemplate(() =>
                {
                    // The outer grid's single row takes the 50 units gridCabecalho asks for.
                    var gridNome = new Grid { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand };
                    gridNome.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    gridNome.BackgroundColor = Color.FromHex("233040");

                    var gridImg = new Grid { VerticalOptions = LayoutOptions.Center };
                    // A fixed 30x30 image at 0.15 opacity that does not bind to any item property.
                    CachedImage btnDetalhesNumeroGrafico = new CachedImage { DownsampleToViewSize = true, Source = "newbtngrande2.png", WidthRequest = 30, HeightRequest = 30, BackgroundColor = Color.Transparent, Margin = new Thickness(0, 0, 0, 0), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, Opacity = 0.15 };

                    gridImg.Children.Add(btnDetalhesNumeroGrafico);


                    Label lblNomeTipo = new Label();
                    lblNomeTipo.SetBinding(Label.TextProperty, new Binding("Codigo_Nome_Tipo"));
                    lblNomeTipo.TextColor = Color.White;
                    lblNomeTipo.VerticalTextAlignment = TextAlignment.Center;
                    lblNomeTipo.HorizontalTextAlignment = TextAlignment.End;
                    lblNomeTipo.HorizontalOptions = LayoutOptions.End;
                    lblNomeTipo.VerticalOptions = LayoutOptions.Center;

                    Label lblTotalValor = new Label();
                    lblTotalValor.SetBinding(Label.TextProperty, new Binding("Total_Preco_Final_Somado"));
                    lblTotalValor.VerticalTextAlignment = TextAlignment.Center;
                    lblTotalValor.TextColor = Color.FromHex("9ac0e7");

                    lblTotalValor.HorizontalTextAlignment = TextAlignment.End;
                    lblTotalValor.HorizontalOptions = LayoutOptions.End;
                    lblTotalValor.VerticalOptions = LayoutOptions.Center;

                    var gridLabel = new Grid
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };
                    Label lblQuantidade = new Label();
                    lblQuantidade.SetBinding(Label.TextProperty, new Binding("Quantidade"));
                    lblQuantidade.VerticalTextAlignment = TextAlignment.Center;
                    lblQuantidade.TextColor = Color.White;
                    lblQuantidade.HorizontalTextAlignment = TextAlignment.End;
                    lblQuantidade.HorizontalOptions = LayoutOptions.End;
                    lblQuantidade.FontSize = 12;
                    lblQuantidade.Margin = new Thickness(0, 0, 5, 0);

                    var gridValor = new Grid
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };


                    var gridCabecalho = new Grid
                    {
                        BackgroundColor = Color.FromHex("233040"),
                        VerticalOptions = LayoutOptions.End,
                        HeightRequest = GlobalStatics.TemplateCelularItem,

                    };

                    gridCabecalho.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });


                    // The three columns are star, auto and star. gridCorLinha fills the auto
                    // middle column, so the two outer columns split the remaining width equally.
                    gridCabecalho.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Star)
                    });
                    gridCabecalho.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Auto)
                    });

                    gridCabecalho.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Star)
                    });

                    Grid gridCorLinha = new Grid
                    {
                        BackgroundColor = Color.FromHex("233040"),
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Fill,
                        Margin = new Thickness(5, 0, 5, 0)
                    };
                    gridCorLinha.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Auto),
                    });
                    gridCorLinha.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(2, GridUnitType.Star),
                    });

                    gridCabecalho.Children.Add(gridCorLinha, 1, 0);

                    gridValor.Children.Add(lblTotalValor, 0, 0);
                    gridLabel.Children.Add(lblQuantidade, 0, 0);

                    gridCabecalho.Children.Add(gridValor, 2, 0);
                    // Row 0 holds gridCorLinha in the middle and the total in the right column.
                    // Row 1 holds the quantity on the left and the type name on the right.
                    gridCabecalho.Children.Add(gridLabel, 0, 1);
                    gridCabecalho.Children.Add(lblNomeTipo, 2, 1);

                    gridNome.Children.Add(gridCabecalho, 0, 0);
                    // gridImg shares cell (0,0) with gridCabecalho and is added after it, so the
                    // faint image draws over the header's center.
                    gridNome.Children.Add(gridImg, 0, 0);

                    return new ViewCell { View = gridNome };
                });
            }
        }
        /// <summary>
        /// Builds a cell whose left column shows Qtd_Considerada and whose right column shows
        /// Quantidade in bold 20-point text. It also places a fixed caption with a rule in the
        /// first column. Like the other templates, it builds a new DataTemplate on every read.
        /// </summary>
        public DataTemplate Template_Celular_DESATIVADO
        {
            get
            {
                return new DataTemplate(() =>
                {

                    Grid gridConteudo = new Grid
                    {
                        BackgroundColor = Color.White,
                        HorizontalOptions = LayoutOptions.Fill,
                        VerticalOptions = LayoutOptions.Center,
                        Margin = new Thickness(5, 0, 5, 0)
                    };
                    ColumnDefinition colunaConteudo = new ColumnDefinition { Width = GridLength.Auto };
                    // A 2* column beside an auto column takes all the width the caption leaves, so
                    // the rule grid stretches across the rest of the row.
                    ColumnDefinition colunaLinha = new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) };
                    gridConteudo.ColumnDefinitions.Add(colunaConteudo);
                    gridConteudo.Children.Add(new Label() { Text = "Título Geral", VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, FontSize = 12, Margin = new Thickness(10, 0, 10, 0), TextColor = Color.FromHex("5186ad") }, 0, 0);
                    gridConteudo.ColumnDefinitions.Add(colunaLinha);
                    gridConteudo.Children.Add(new Grid()
                    {
                        BackgroundColor = Color.FromHex("5186ad"),
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Fill,
                        Margin = new Thickness(5, 0, 5, 0)
                    }, 1, 0);


                    Label lblValor = new Label();
                    lblValor.SetBinding(Label.TextProperty, new Binding("Qtd_Considerada"));
                    lblValor.VerticalTextAlignment = TextAlignment.Center;
                    lblValor.TextColor = Color.FromHex("5186ad");
                    lblValor.HorizontalTextAlignment = TextAlignment.End;
                    lblValor.HorizontalOptions = LayoutOptions.End;
                    lblValor.VerticalOptions = LayoutOptions.Center;
                    lblValor.FontSize = 12;
                    lblValor.Margin = new Thickness(0, 5, 10, 5);

                    Label lblDescricao = new Label();
                    lblDescricao.SetBinding(Label.TextProperty, new Binding("Quantidade"));
                    lblDescricao.VerticalTextAlignment = TextAlignment.Center;
                    lblDescricao.TextColor = Color.White;
                    lblDescricao.HorizontalTextAlignment = TextAlignment.End;
                    lblDescricao.HorizontalOptions = LayoutOptions.End;
                    lblDescricao.FontSize = 20;
                    lblDescricao.FontAttributes = FontAttributes.Bold;
                    lblDescricao.Margin = new Thickness(0, 0, 0, 10);

                    Grid gridValor = new Grid
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };
                    Grid gridDescri = new Grid
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };

                    Grid gridCabecalho = new Grid
                    {
                        BackgroundColor = Color.FromHex("233040"),
                        VerticalOptions = LayoutOptions.End,
                        HeightRequest = GlobalStatics.TemplateCelularItem,
                    };
                    gridCabecalho.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });


                    gridCabecalho.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Star)
                    });
                    gridCabecalho.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Auto)
                    });

                    gridCabecalho.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Star)
                    });

                    gridValor.Children.Add(lblValor, 0, 0);
                    gridDescri.Children.Add(lblDescricao, 0, 0);

                    gridCabecalho.Children.Add(gridValor, 0, 0);
                    gridCabecalho.Children.Add(gridDescri, 2, 0);

                    var layout = new RelativeLayout();
                    layout.Children.Add(gridCabecalho, Constraint.Constant(15), Constraint.Constant(1));

                    gridCabecalho.Children.Add(gridConteudo, 0, 0);

                    return new ViewCell { View = gridCabecalho };

                });
            }
        }
        /// <summary>
        /// Identical tree to Template_Celular_DESATIVADO, except that gridCabecalho takes its
        /// height from GlobalStatics.TemplateTabletItem.
        /// </summary>
        public DataTemplate Template_Tablet_DESATIVADO
        {
            get
            {
                return new DataTemplate(() =>
                {

                    Grid gridConteudo = new Grid
                    {
                        BackgroundColor = Color.White,
                        HorizontalOptions = LayoutOptions.Fill,
                        VerticalOptions = LayoutOptions.Center,
                        Margin = new Thickness(5, 0, 5, 0)
                    };
                    ColumnDefinition colunaConteudo = new ColumnDefinition { Width = GridLength.Auto };
                    ColumnDefinition colunaLinha = new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) };
                    gridConteudo.ColumnDefinitions.Add(colunaConteudo);
                    gridConteudo.Children.Add(new Label() { Text = "Título Geral", VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, FontSize = 12, Margin = new Thickness(10, 0, 10, 0), TextColor = Color.FromHex("5186ad") }, 0, 0);
                    gridConteudo.ColumnDefinitions.Add(colunaLinha);
                    gridConteudo.Children.Add(new Grid()
                    {
                        BackgroundColor = Color.FromHex("5186ad"),
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Fill,
                        Margin = new Thickness(5, 0, 5, 0)
                    }, 1, 0);


                    Label lblValor = new Label();
                    lblValor.SetBinding(Label.TextProperty, new Binding("Qtd_Considerada"));
                    lblValor.VerticalTextAlignment = TextAlignment.Center;
                    lblValor.TextColor = Color.FromHex("5186ad");
                    lblValor.HorizontalTextAlignment = TextAlignment.End;
                    lblValor.HorizontalOptions = LayoutOptions.End;
                    lblValor.VerticalOptions = LayoutOptions.Center;
                    lblValor.FontSize = 12;
                    lblValor.Margin = new Thickness(0, 5, 10, 5);

                    Label lblDescricao = new Label();
                    lblDescricao.SetBinding(Label.TextProperty, new Binding("Quantidade"));
                    lblDescricao.VerticalTextAlignment = TextAlignment.Center;
                    lblDescricao.TextColor = Color.White;
                    lblDescricao.HorizontalTextAlignment = TextAlignment.End;
                    lblDescricao.HorizontalOptions = LayoutOptions.End;
                    lblDescricao.FontSize = 20;
                    lblDescricao.FontAttributes = FontAttributes.Bold;
                    lblDescricao.Margin = new Thickness(0, 0, 0, 10);

                    Grid gridValor = new Grid
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };
                    Grid gridDescri = new Grid
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };

                    Grid gridCabecalho = new Grid
                    {
                        BackgroundColor = Color.FromHex("233040"),
                        VerticalOptions = LayoutOptions.End,
                        HeightRequest = GlobalStatics.TemplateTabletItem,
                    };
                    gridCabecalho.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });


                    gridCabecalho.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Star)
                    });
                    gridCabecalho.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Auto)
                    });

                    gridCabecalho.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Star)
                    });

                    gridValor.Children.Add(lblValor, 0, 0);
                    gridDescri.Children.Add(lblDescricao, 0, 0);

                    gridCabecalho.Children.Add(gridValor, 0, 0);
                    gridCabecalho.Children.Add(gridDescri, 2, 0);

                    var layout = new RelativeLayout();
                    layout.Children.Add(gridCabecalho, Constraint.Constant(15), Constraint.Constant(1));

                    gridCabecalho.Children.Add(gridConteudo, 0, 0);

                    return new ViewCell { View = gridCabecalho };

                });
            }
        }
        /// <summary>
        /// Tablet and desktop list cell: the wide one-line row of CriarCelulaItem.
        /// </summary>
        public DataTemplate Template_Tablet => new DataTemplate(CriarCelulaItem);
        #endregion Templates Particulares
        #region ToolTip
        /// <summary>
        /// Chart tooltip for iOS and Android, chosen through OnPlatform in InitializeComponent. It
        /// returns a bare Grid instead of a ViewCell because the chart tooltip hosts a view, not a
        /// list cell. Codigo_Nome_Tipo and Preco_Final_Somado resolve against the bar's data item
        /// from Lista_Sem_Negativos.
        /// </summary>
        public DataTemplate TooltipGrafico
        {
            get
            {
                return new DataTemplate(() =>
                {


                    Grid gridCorLinha = new Grid
                    {
                        BackgroundColor = Color.FromHex("233040"),
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Fill,
                        Margin = new Thickness(5, 0, 5, 0)
                    };
                    // The type name goes in an auto column and the price in a 2* column. As the
                    // only star column, the price column gets all the width left after the name.
                    gridCorLinha.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Auto),
                    });
                    gridCorLinha.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(2, GridUnitType.Star),
                    });

                    Label lblDescricao = new Label();
                    lblDescricao.SetBinding(Label.TextProperty, new Binding("Codigo_Nome_Tipo"));
                    lblDescricao.TextColor = Color.White;
                    lblDescricao.VerticalTextAlignment = TextAlignment.Center;
                    lblDescricao.HorizontalTextAlignment = TextAlignment.Start;
                    lblDescricao.HorizontalOptions = LayoutOptions.End;
                    lblDescricao.VerticalOptions = LayoutOptions.Center;
                    lblDescricao.FontSize = 10;
                    lblDescricao.Margin = new Thickness(5, 0, 5, 0);
                    gridCorLinha.Children.Add(lblDescricao, 0, 0);

                    Label lblValor = new Label();
                    lblValor.SetBinding(Label.TextProperty, new Binding("Preco_Final_Somado"));
                    lblValor.VerticalTextAlignment = TextAlignment.Center;
                    lblValor.TextColor = Color.FromHex("5186ad");
                    lblValor.HorizontalTextAlignment = TextAlignment.Center;
                    lblValor.HorizontalOptions = LayoutOptions.Center;
                    lblValor.VerticalOptions = LayoutOptions.Center;
                    lblValor.FontSize = 12;
                    lblValor.Margin = new Thickness(0, 0, 10, 0);
                    gridCorLinha.Children.Add(lblValor, 1, 0);

                    var gridCabecalho = new Grid
                    {
                        BackgroundColor = Color.Transparent,
                        VerticalOptions = LayoutOptions.FillAndExpand,

                    };
                    gridCabecalho.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    // The lone auto column makes the tooltip exactly as wide as gridCorLinha
                    // needs.
                    gridCabecalho.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Auto)
                    });

                    gridCabecalho.Children.Add(gridCorLinha, 0, 0);


                    return gridCabecalho;
                });
            }
        }

        /// <summary>
        /// Same tree as TooltipGrafico, but with font size 15 on both labels instead of 10 and 12.
        /// The chart's OnPlatform tooltip maps it to the WinPhone key.
        /// </summary>
        public DataTemplate TooltipGraficoUWP
        {
            get
            {
                return new DataTemplate(() =>
                {


                    Grid gridCorLinha = new Grid
                    {
                        BackgroundColor = Color.FromHex("233040"),
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Fill,
                        Margin = new Thickness(5, 0, 5, 0)
                    };
                    gridCorLinha.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Auto),
                    });
                    gridCorLinha.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(2, GridUnitType.Star),
                    });

                    Label lblDescricao = new Label();
                    lblDescricao.SetBinding(Label.TextProperty, new Binding("Codigo_Nome_Tipo"));
                    lblDescricao.TextColor = Color.White;
                    lblDescricao.VerticalTextAlignment = TextAlignment.Center;
                    lblDescricao.HorizontalTextAlignment = TextAlignment.Start;
                    lblDescricao.HorizontalOptions = LayoutOptions.End;
                    lblDescricao.VerticalOptions = LayoutOptions.Center;
                    lblDescricao.FontSize = 15;
                    lblDescricao.Margin = new Thickness(5, 0, 5, 0);
                    gridCorLinha.Children.Add(lblDescricao, 0, 0);

                    Label lblValor = new Label();
                    lblValor.SetBinding(Label.TextProperty, new Binding("Preco_Final_Somado"));
                    lblValor.VerticalTextAlignment = TextAlignment.Center;
                    lblValor.TextColor = Color.FromHex("5186ad");
                    lblValor.HorizontalTextAlignment = TextAlignment.Center;
                    lblValor.HorizontalOptions = LayoutOptions.Center;
                    lblValor.VerticalOptions = LayoutOptions.Center;
                    lblValor.FontSize = 15;
                    lblValor.Margin = new Thickness(0, 0, 10, 0);
                    gridCorLinha.Children.Add(lblValor, 1, 0);

                    var gridCabecalho = new Grid
                    {
                        BackgroundColor = Color.Transparent,
                        VerticalOptions = LayoutOptions.FillAndExpand,

                    };
                    gridCabecalho.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    gridCabecalho.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Auto)
                    });

                    gridCabecalho.Children.Add(gridCorLinha, 0, 0);


                    return gridCabecalho;
                });
            }
        }
        #endregion ToolTip
        #endregion Moldes De Listas

        #region Layout Da Pagina
        /// <summary>
        /// Builds the whole page in code and stores dg, chart and BtnGrafico in their fields. From
        /// top to bottom, stackConteudo holds the filters, then a single-cell grid, then a footer
        /// of totals. In that grid the loaded/working/empty wrappers, the chart and dg overlap, and
        /// dg is added last so it draws on top. An Espera overlay is added after stackConteudo and
        /// draws above everything. Bindings without a source resolve once the constructor sets
        /// BindingContext. Phone rows use TipoCelularTemplate, tablet and desktop rows use
        /// CriarCelulaItem, and both comboboxes plus the refresh item call Filtrar.
        /// </summary>
        private void InitializeComponent()
        {
            var converterAdicionaDiasData = new ConverterAdicionaDiasData();
            var converterInverteBooleano = new ConverterInverteBooleano();
            var visivelSeIgual = new ConverterSeIgual();
            var visivelSeDiferente = new ConverterSeDiferente();
            var templateTablet = Template_Tablet;
            var templateCelular = new DataTemplate(new TipoCelularTemplate().LoadDataTemplate);
            var tooltipGrafico = TooltipGrafico;
            var tooltipGraficoUWP = TooltipGraficoUWP;

            Resources = new ResourceDictionary();
            Resources.Add("Zero", 0);
            Resources.Add("MenosUm", -1);
            Resources.Add("ConverterCorPositivaNegativa", new ConverterCorPositivaNegativa());
            Resources.Add("Visivel_Se_Igual", visivelSeIgual);
            Resources.Add("Visivel_Se_Diferente", visivelSeDiferente);
            Resources.Add("ConverterInverteBooleano", converterInverteBooleano);
            Resources.Add("ConverterAdicionaDiasData", converterAdicionaDiasData);
            Resources.Add("Template_Tablet", templateTablet);
            Resources.Add("Template_Celular", templateCelular);
            Resources.Add("TooltipGrafico", tooltipGrafico);
            Resources.Add("TooltipGraficoUWP", tooltipGraficoUWP);

            BackgroundColor = Color.FromHex("ECF0F1");
            Title = "Vendas por Tipo Semana";

            var btnAtualizar = new ToolbarItem { Name = "Atualizar", Order = ToolbarItemOrder.Primary, Priority = 1, Icon = "trocar.png" };
            btnAtualizar.Activated += Filtrar;
            ToolbarItems.Add(btnAtualizar);

            BtnGrafico = new ToolbarItem { Name = "Gráfico", Order = ToolbarItemOrder.Primary, Priority = 0, Icon = "grafico.png" };
            BtnGrafico.Activated += Grafico;
            ToolbarItems.Add(BtnGrafico);

            var stackConteudo = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            #region Filtros
            var gridFiltros = new Grid { VerticalOptions = LayoutOptions.Start };
            gridFiltros.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridFiltros.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridFiltros.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridFiltros.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var cbFilial = new Combobox();
            cbFilial.SetBinding(Combobox.ItemsSourceProperty, new Binding("Filiais"));
            cbFilial.SetBinding(Combobox.SelectedItemProperty, new Binding("Filial"));
            cbFilial.SelectedIndexChanged += Filtrar;
            cbFilial.Margin = new Thickness(0, 0, 0, 0);
            cbFilial.TextColor = Color.FromHex("233140");
            cbFilial.BackgroundColor = Color.FromHex("CCCCCC");
            cbFilial.SetValue(Combobox.FontSizeProperty, (double)new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 });
            cbFilial.HeightRequest = new OnIdiom<double> { Phone = 50, Tablet = 60, Desktop = 60 };
            gridFiltros.Children.Add(cbFilial, 0, 0);

            var cbTipo = new Combobox();
            cbTipo.SetBinding(Combobox.ItemsSourceProperty, new Binding("Tipos"));
            cbTipo.SetBinding(Combobox.SelectedItemProperty, new Binding("Tipo"));
            cbTipo.SelectedIndexChanged += Filtrar;
            cbTipo.Margin = new Thickness(0, -6, 0, 0);
            cbTipo.TextColor = Color.FromHex("233140");
            cbTipo.BackgroundColor = Color.FromHex("CCCCCC");
            cbTipo.HeightRequest = new OnIdiom<double> { Phone = 50, Tablet = 60, Desktop = 60 };
            cbTipo.SetValue(Combobox.FontSizeProperty, (double)new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 });
            gridFiltros.Children.Add(cbTipo, 0, 1);

            var gridPeriodo = new Grid
            {
                BackgroundColor = Color.FromHex("B2C8CD"),
                Margin = new Thickness(0, -6, 0, 0),
                HeightRequest = 40
            };
            gridPeriodo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridPeriodo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridPeriodo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridPeriodo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridPeriodo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var lblPeriodo = new Label
            {
                Text = "Período:",
                FontSize = 14,
                TextColor = Color.FromHex("4D7A85"),
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };
            gridPeriodo.Children.Add(lblPeriodo, 0, 0);

            var lblDataInicio = new Label
            {
                FontSize = 14,
                TextColor = Color.FromHex("143C46"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            lblDataInicio.SetBinding(Label.TextProperty, new Binding("DataInicio", stringFormat: "{0:dd/MM/yyyy}"));
            gridPeriodo.Children.Add(lblDataInicio, 1, 0);

            var lblAte = new Label
            {
                Text = "até",
                FontSize = 14,
                TextColor = Color.FromHex("4D7A85"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            gridPeriodo.Children.Add(lblAte, 2, 0);

            var lblDataFinal = new Label
            {
                FontSize = 14,
                TextColor = Color.FromHex("143C46"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            lblDataFinal.SetBinding(Label.TextProperty, new Binding("DataFinal", converter: converterAdicionaDiasData, converterParameter: -1, stringFormat: "{0:dd/MM/yyyy}"));
            gridPeriodo.Children.Add(lblDataFinal, 3, 0);

            gridFiltros.Children.Add(gridPeriodo, 0, 2);
            stackConteudo.Children.Add(gridFiltros);
            #endregion Filtros

            #region Conteudo
            var gridLista = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };

            var contentCarregou = new ContentView();
            contentCarregou.SetBinding(VisualElement.IsVisibleProperty, new Binding("Carregou", source: this));

            var contentTrabalhando = new ContentView();
            contentTrabalhando.SetBinding(VisualElement.IsVisibleProperty, new Binding("Working", converter: converterInverteBooleano));

            var gridSemInformacoes = new Grid();
            gridSemInformacoes.SetBinding(VisualElement.IsVisibleProperty, new Binding("Lista.Count", converter: visivelSeIgual, converterParameter: 0));
            gridSemInformacoes.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridSemInformacoes.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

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
            gridSemInformacoes.Children.Add(imgSemInformacoes, 0, 0);

            var lblSemInformacoes = new Label
            {
                Text = "Não existem informações lançadas.",
                FontSize = 14,
                TextColor = Color.FromHex("999999"),
                HorizontalOptions = LayoutOptions.Center
            };
            gridSemInformacoes.Children.Add(lblSemInformacoes, 0, 1);

            contentTrabalhando.Content = gridSemInformacoes;
            contentCarregou.Content = contentTrabalhando;
            gridLista.Children.Add(contentCarregou);

            var contentGrafico = new ContentView();
            contentGrafico.SetBinding(VisualElement.IsVisibleProperty, new Binding("Lista.Count", converter: visivelSeDiferente, converterParameter: 0));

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

            var serieBarras = new BarSeries();
            serieBarras.SetBinding(ChartSeries.ItemsSourceProperty, new Binding("Lista_Sem_Negativos"));
            serieBarras.XBindingPath = "Codigo_Nome_Tipo";
            serieBarras.YBindingPath = "Preco_Final_Somado";
            serieBarras.EnableTooltip = true;
            serieBarras.DataMarker = new ChartDataMarker { LabelContent = LabelContent.Percentage, ShowLabel = true };

            var modeloCores = new ChartColorModel { Palette = ChartColorPalette.Pastel };
            modeloCores.CustomBrushes.Add(Color.FromHex("784598"));
            modeloCores.CustomBrushes.Add(Color.FromHex("542075"));
            modeloCores.CustomBrushes.Add(Color.FromHex("2B0741"));
            modeloCores.CustomBrushes.Add(Color.FromHex("6C61BD"));
            modeloCores.CustomBrushes.Add(Color.FromHex("30248E"));
            modeloCores.CustomBrushes.Add(Color.FromHex("100846"));
            modeloCores.CustomBrushes.Add(Color.FromHex("6687BE"));
            modeloCores.CustomBrushes.Add(Color.FromHex("325795"));
            modeloCores.CustomBrushes.Add(Color.FromHex("0D2A58"));
            modeloCores.CustomBrushes.Add(Color.FromHex("4599AB"));
            modeloCores.CustomBrushes.Add(Color.FromHex("195F6E"));
            serieBarras.ColorModel = modeloCores;

            serieBarras.TooltipTemplate = new OnPlatform<DataTemplate>
            {
                iOS = tooltipGrafico,
                Android = tooltipGrafico,
                WinPhone = tooltipGraficoUWP
            };
            chart.Series.Add(serieBarras);

            contentGrafico.Content = chart;
            gridLista.Children.Add(contentGrafico);

            dg = new ListView(ListViewCachingStrategy.RecycleElement);
            dg.SetBinding(ListView.ItemsSourceProperty, new Binding("Lista"));
            dg.SetBinding(ListView.IsGroupingEnabledProperty, new Binding("Agrupado"));
            dg.GroupDisplayBinding = new Binding("Key");
            dg.SeparatorVisibility = SeparatorVisibility.None;
            dg.Margin = new Thickness(5, -5, 5, 5);
            dg.BackgroundColor = Color.Transparent;
            dg.HasUnevenRows = true;
            dg.ItemTemplate = new OnIdiom<DataTemplate>
            {
                Phone = templateCelular,
                Tablet = templateTablet,
                Desktop = templateTablet
            };
            gridLista.Children.Add(dg);

            stackConteudo.Children.Add(gridLista);
            #endregion Conteudo

            #region Rodape
            var gridRodape = new Grid
            {
                BackgroundColor = Color.FromHex("233140"),
                VerticalOptions = LayoutOptions.End,
                HeightRequest = new OnIdiom<double> { Phone = 50, Tablet = 70, Desktop = 70 }
            };
            gridRodape.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridRodape.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            gridRodape.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            gridRodape.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var gridVendas = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(5, 0, 5, 0),
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.FromHex("233140")
            };
            gridVendas.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridVendas.ColumnDefinitions.Add(new ColumnDefinition());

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
            gridVendas.Children.Add(imgVendas, 0, 0);

            var gridTotalVendas = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 20, 0), Desktop = new Thickness(0, 0, 20, 0) }
            };
            gridTotalVendas.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridTotalVendas.RowDefinitions.Add(new RowDefinition());
            gridTotalVendas.ColumnDefinitions.Add(new ColumnDefinition());
            gridTotalVendas.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var lblVendas = new Label
            {
                Text = "Venda(s)",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("9BBFE7"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = new OnIdiom<double> { Phone = 12, Tablet = 20, Desktop = 20 },
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 0, 10), Desktop = new Thickness(0, 0, 0, 10) }
            };
            Grid.SetColumn(lblVendas, new OnIdiom<int> { Phone = 1, Tablet = 0, Desktop = 0 });
            Grid.SetRow(lblVendas, new OnIdiom<int> { Phone = 0, Tablet = 1, Desktop = 1 });
            gridTotalVendas.Children.Add(lblVendas);

            var lblTotalQuantidade = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 },
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 0, 10), Desktop = new Thickness(0, 0, 0, 10) }
            };
            lblTotalQuantidade.SetBinding(Label.TextProperty, new Binding("Total_Quantidade"));
            gridTotalVendas.Children.Add(lblTotalQuantidade, 1, 1);

            gridVendas.Children.Add(gridTotalVendas, 1, 0);
            gridRodape.Children.Add(gridVendas, 0, 0);

            var gridSeparador = new Grid
            {
                BackgroundColor = Color.FromHex("15202B"),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill
            };
            gridRodape.Children.Add(gridSeparador, 1, 0);

            var gridValorTotal = new Grid
            {
                Margin = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.FromHex("233140"),
                VerticalOptions = LayoutOptions.Center
            };
            gridValorTotal.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gridValorTotal.ColumnDefinitions.Add(new ColumnDefinition());

            var imgValorTotal = new CachedImage
            {
                DownsampleToViewSize = true,
                Source = "totaldinheiro.png",
                Margin = new Thickness(10, 5, 10, 5),
                Opacity = 0.3,
                WidthRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 },
                HeightRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 }
            };
            gridValorTotal.Children.Add(imgValorTotal, 0, 0);

            var gridTotalValor = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 20, 0), Desktop = new Thickness(0, 0, 20, 0) }
            };
            gridTotalValor.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridTotalValor.RowDefinitions.Add(new RowDefinition());
            gridTotalValor.ColumnDefinitions.Add(new ColumnDefinition());
            gridTotalValor.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var lblValor = new Label
            {
                Text = "Valor (R$)",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("8BC34A"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = new OnIdiom<double> { Phone = 12, Tablet = 20, Desktop = 20 },
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 0, 10), Desktop = new Thickness(0, 0, 0, 10) }
            };
            Grid.SetColumn(lblValor, new OnIdiom<int> { Phone = 1, Tablet = 0, Desktop = 0 });
            Grid.SetRow(lblValor, new OnIdiom<int> { Phone = 0, Tablet = 1, Desktop = 1 });
            gridTotalValor.Children.Add(lblValor);

            var lblTotalValor = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 },
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 0, 10), Desktop = new Thickness(0, 0, 0, 10) }
            };
            lblTotalValor.SetBinding(Label.TextProperty, new Binding("Total_Preco_Final_Somado"));
            gridTotalValor.Children.Add(lblTotalValor, 1, 1);

            gridValorTotal.Children.Add(gridTotalValor, 1, 0);
            gridRodape.Children.Add(gridValorTotal, 2, 0);

            stackConteudo.Children.Add(gridRodape);
            #endregion Rodape

            var gridPrincipal = new Grid();
            gridPrincipal.Children.Add(stackConteudo);

            var espera = new Espera
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            gridPrincipal.Children.Add(espera);

            Content = gridPrincipal;
        }
        #endregion Layout Da Pagina

        /// <summary>
        /// Builds the tablet and desktop row: a content row above a 1-unit separator row. The
        /// content columns are 1*, 0.3* and 0.3*, so star space splits 1/1.6, 0.3/1.6 and 0.3/1.6.
        /// On an 800-unit-wide row that gives 500 for the name and 150 each for price and quantity.
        /// With dg's RecycleElement strategy, these cells are reused and rebound to new items as
        /// the list scrolls.
        /// </summary>
        private ViewCell CriarCelulaItem()
        {
            Grid gradeCelula = new Grid();
            RowDefinition linhaConteudo = new RowDefinition();
            RowDefinition linhaSeparador = new RowDefinition();
            gradeCelula.RowDefinitions.Add(linhaConteudo);
            // The separator row is fixed at 1 unit, while the content row keeps the default star
            // height and takes the rest.
            linhaSeparador.Height = new GridLength(1);
            gradeCelula.RowDefinitions.Add(linhaSeparador);

            Grid gradeConteudo = new Grid();
            // The 9-unit top margin spaces the text below the separator of the row above.
            gradeConteudo.Margin = new Thickness(0, 9, 0, 0);
            ColumnDefinition colunaNome = new ColumnDefinition();
            ColumnDefinition colunaPreco = new ColumnDefinition();
            ColumnDefinition colunaQuantidade = new ColumnDefinition();
            colunaNome.Width = new GridLength(1, GridUnitType.Star);
            gradeConteudo.ColumnDefinitions.Add(colunaNome);
            colunaPreco.Width = new GridLength(0.3, GridUnitType.Star);
            gradeConteudo.ColumnDefinitions.Add(colunaPreco);
            colunaQuantidade.Width = new GridLength(0.3, GridUnitType.Star);
            gradeConteudo.ColumnDefinitions.Add(colunaQuantidade);

            StackLayout pilhaNome = new StackLayout();
            pilhaNome.Orientation = StackOrientation.Horizontal;
            Grid.SetColumn(pilhaNome, 0);
            pilhaNome.HorizontalOptions = LayoutOptions.Start;
            pilhaNome.Margin = new Thickness(0, 0, 0, 0);
            Label labelNome = new Label();
            labelNome.SetBinding(Label.TextProperty, "Codigo_Nome_Tipo");
            labelNome.VerticalTextAlignment = TextAlignment.Center;
            labelNome.TextColor = new Color(0.2, 0.2, 0.2, 1.0);
            labelNome.HorizontalTextAlignment = TextAlignment.Start;
            labelNome.LineBreakMode = LineBreakMode.WordWrap;
            labelNome.VerticalOptions = LayoutOptions.Center;
            labelNome.HorizontalOptions = LayoutOptions.Start;
            labelNome.FontSize = 14;
            pilhaNome.Children.Add(labelNome);
            gradeConteudo.Children.Add(pilhaNome);

            StackLayout pilhaPreco = new StackLayout();
            pilhaPreco.Orientation = StackOrientation.Horizontal;
            Grid.SetColumn(pilhaPreco, 1);
            pilhaPreco.HorizontalOptions = LayoutOptions.End;
            // A literal currency prefix; the bound price string follows it in the same horizontal
            // stack.
            Label labelMoeda = new Label();
            labelMoeda.Text = "R$";
            labelMoeda.VerticalTextAlignment = TextAlignment.Center;
            labelMoeda.TextColor = new Color(0.2, 0.411764711141586, 0.117647059261799, 1.0);
            labelMoeda.HorizontalTextAlignment = TextAlignment.Center;
            labelMoeda.FontSize = 14;
            pilhaPreco.Children.Add(labelMoeda);
            Label labelPreco = new Label();
            labelPreco.SetBinding(Label.TextProperty, "Preco_Final_Somado_Formatado");
            labelPreco.VerticalTextAlignment = TextAlignment.Center;
            labelPreco.TextColor = new Color(0.545098066329956, 0.764705896377563, 0.290196090936661, 1.0);
            labelPreco.HorizontalTextAlignment = TextAlignment.Start;
            labelPreco.LineBreakMode = LineBreakMode.WordWrap;
            labelPreco.VerticalOptions = LayoutOptions.Center;
            labelPreco.HorizontalOptions = LayoutOptions.Start;
            labelPreco.FontSize = 14;
            pilhaPreco.Children.Add(labelPreco);
            gradeConteudo.Children.Add(pilhaPreco);

            StackLayout pilhaQuantidade = new StackLayout();
            pilhaQuantidade.Orientation = StackOrientation.Horizontal;
            Grid.SetColumn(pilhaQuantidade, 2);
            pilhaQuantidade.HorizontalOptions = LayoutOptions.End;
            Label labelQuantidade = new Label();
            labelQuantidade.SetBinding(Label.TextProperty, "Quantidade_Formatada");
            labelQuantidade.VerticalTextAlignment = TextAlignment.Center;
            labelQuantidade.TextColor = new Color(0.400000005960464, 0.400000005960464, 0.400000005960464, 1.0);
            labelQuantidade.HorizontalTextAlignment = TextAlignment.Start;
            labelQuantidade.LineBreakMode = LineBreakMode.WordWrap;
            labelQuantidade.VerticalOptions = LayoutOptions.Center;
            labelQuantidade.HorizontalOptions = LayoutOptions.Start;
            labelQuantidade.FontSize = 14;
            pilhaQuantidade.Children.Add(labelQuantidade);
            // The quantity stack reads, left to right: bound quantity, a literal x, then a 20x20
            // product icon.
            Label labelVezes = new Label();
            labelVezes.Text = "x";
            labelVezes.VerticalTextAlignment = TextAlignment.Center;
            labelVezes.TextColor = new Color(0.666666686534882, 0.666666686534882, 0.666666686534882, 1.0);
            labelVezes.HorizontalTextAlignment = TextAlignment.Center;
            labelVezes.FontSize = 14;
            pilhaQuantidade.Children.Add(labelVezes);
            CachedImage imagemProduto = new CachedImage();
            imagemProduto.DownsampleToViewSize = true;
            imagemProduto.Source = ImageSource.FromFile("produtoazul.png");
            imagemProduto.WidthRequest = 20;
            imagemProduto.HeightRequest = 20;
            imagemProduto.Margin = new Thickness(0, 0, 0, 0);
            imagemProduto.VerticalOptions = LayoutOptions.Center;
            imagemProduto.HorizontalOptions = LayoutOptions.Center;
            pilhaQuantidade.Children.Add(imagemProduto);
            gradeConteudo.Children.Add(pilhaQuantidade);
            gradeCelula.Children.Add(gradeConteudo);

            Grid separador = new Grid();
            separador.HeightRequest = 1;
            separador.BackgroundColor = new Color(1.0, 1.0, 1.0, 1.0);
            // Row 1 is the 1-unit row, so the separator spans the full cell width under the
            // content.
            Grid.SetRow(separador, 1);
            gradeCelula.Children.Add(separador);

            ViewCell celula = new ViewCell();
            celula.View = gradeCelula;
            return celula;
        }

        private sealed partial class TipoCelularTemplate
        {
            /// <summary>
            /// Builds the phone row and serves as the factory of the DataTemplate created in
            /// InitializeComponent, so it runs each time that template builds a cell. The name
            /// stack spans both rows of an Auto column. The price sits in row 0 and the quantity in
            /// row 1 of the star column, both pushed right by End. Row 0 keeps the default star
            /// height, row 1 is Auto, and a 1-unit row underneath holds the separator. Fonts are 12
            /// here, 13 for the currency symbol, compared with 14 in CriarCelulaItem.
            /// </summary>
            internal object LoadDataTemplate()
            {
                RowDefinition linhaConteudo = new RowDefinition();
                RowDefinition linhaSeparador = new RowDefinition();
                ColumnDefinition colunaNome = new ColumnDefinition();
                ColumnDefinition colunaValores = new ColumnDefinition();
                RowDefinition linhaPreco = new RowDefinition();
                RowDefinition linhaQuantidade = new RowDefinition();
                Label labelNome = new Label();
                StackLayout pilhaNome = new StackLayout();
                Label labelMoeda = new Label();
                Label labelPreco = new Label();
                StackLayout pilhaPreco = new StackLayout();
                Label labelQuantidade = new Label();
                Label labelVezes = new Label();
                CachedImage cachedImage = new CachedImage();
                StackLayout pilhaQuantidade = new StackLayout();
                Grid gradeConteudo = new Grid();
                Grid separador = new Grid();
                Grid gradeCelula = new Grid();
                ViewCell viewCell = new ViewCell();
                // Thickness(5, 0) sets 5 units on the left and right and none on top and bottom.
                gradeCelula.SetValue(View.MarginProperty, new Thickness(5.0, 0.0));
                gradeCelula.RowDefinitions.Add(linhaConteudo);
                // These strings pass through GridLengthTypeConverter as they would from markup:
                // "1" is one absolute unit, "Auto" sizes to the content and "*" takes the
                // remaining space.
                linhaSeparador.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("1"));
                gradeCelula.RowDefinitions.Add(linhaSeparador);
                gradeConteudo.SetValue(View.MarginProperty, new Thickness(0.0, 5.0, 0.0, 0.0));
                colunaNome.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("Auto"));
                gradeConteudo.ColumnDefinitions.Add(colunaNome);
                colunaValores.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("*"));
                gradeConteudo.ColumnDefinitions.Add(colunaValores);
                gradeConteudo.RowDefinitions.Add(linhaPreco);
                linhaQuantidade.SetValue(RowDefinition.HeightProperty, new GridLengthTypeConverter().ConvertFromInvariantString("Auto"));
                gradeConteudo.RowDefinitions.Add(linhaQuantidade);
                pilhaNome.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
                pilhaNome.SetValue(Grid.ColumnProperty, 0);
                // The span of 2 lets the name use the combined height of the price and quantity
                // rows. Because its column is Auto, the column's width follows the name text.
                pilhaNome.SetValue(Grid.RowSpanProperty, 2);
                pilhaNome.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
                pilhaNome.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                pilhaNome.SetValue(View.MarginProperty, new Thickness(0.0, 0.0, 10.0, 0.0));
                labelNome.SetBinding(Label.TextProperty, "Codigo_Nome_Tipo");
                labelNome.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Start);
                labelNome.SetValue(Label.TextColorProperty, new Color(0.20000000298023224, 0.20000000298023224, 0.20000000298023224, 1.0));
                labelNome.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
                labelNome.SetValue(Label.LineBreakModeProperty, LineBreakMode.WordWrap);
                labelNome.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                labelNome.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                labelNome.SetValue(Label.FontSizeProperty, 12.0);
                pilhaNome.Children.Add(labelNome);
                gradeConteudo.Children.Add(pilhaNome);
                pilhaPreco.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
                pilhaPreco.SetValue(Grid.ColumnProperty, 1);
                pilhaPreco.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
                labelMoeda.SetValue(Label.TextProperty, "R$");
                labelMoeda.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
                labelMoeda.SetValue(Label.TextColorProperty, new Color(0.20000000298023224, 0.4117647111415863, 0.11764705926179886, 1.0));
                labelMoeda.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
                labelMoeda.SetValue(Label.FontSizeProperty, 13.0);
                pilhaPreco.Children.Add(labelMoeda);
                labelPreco.SetBinding(Label.TextProperty, "Preco_Final_Somado_Formatado");
                labelPreco.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
                labelPreco.SetValue(Label.TextColorProperty, new Color(0.545098066329956, 0.7647058963775635, 0.29019609093666077, 1.0));
                labelPreco.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
                labelPreco.SetValue(Label.LineBreakModeProperty, LineBreakMode.WordWrap);
                labelPreco.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                labelPreco.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                labelPreco.SetValue(Label.FontSizeProperty, 12.0);
                pilhaPreco.Children.Add(labelPreco);
                gradeConteudo.Children.Add(pilhaPreco);
                pilhaQuantidade.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
                pilhaQuantidade.SetValue(Grid.ColumnProperty, 1);
                pilhaQuantidade.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
                // Row 1 puts the quantity directly under the price in the same column.
                pilhaQuantidade.SetValue(Grid.RowProperty, 1);
                pilhaQuantidade.SetValue(View.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0));
                labelQuantidade.SetBinding(Label.TextProperty, "Quantidade_Formatada");
                labelQuantidade.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
                labelQuantidade.SetValue(Label.TextColorProperty, new Color(0.4000000059604645, 0.4000000059604645, 0.4000000059604645, 1.0));
                labelQuantidade.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
                labelQuantidade.SetValue(Label.LineBreakModeProperty, LineBreakMode.WordWrap);
                labelQuantidade.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                labelQuantidade.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                labelQuantidade.SetValue(Label.FontSizeProperty, 12.0);
                pilhaQuantidade.Children.Add(labelQuantidade);
                labelVezes.SetValue(Label.TextProperty, "x");
                labelVezes.SetValue(Label.VerticalTextAlignmentProperty, TextAlignment.Center);
                labelVezes.SetValue(Label.TextColorProperty, new Color(0.6666666865348816, 0.6666666865348816, 0.6666666865348816, 1.0));
                labelVezes.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
                labelVezes.SetValue(Label.FontSizeProperty, 12.0);
                pilhaQuantidade.Children.Add(labelVezes);
                cachedImage.SetValue(CachedImage.DownsampleToViewSizeProperty, true);
                // The file name goes through FFImageLoading's ImageSourceConverter, the same
                // conversion a markup attribute string would get.
                cachedImage.SetValue(CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("produtoazul.png"));
                cachedImage.SetValue(VisualElement.WidthRequestProperty, 25.0);
                // This icon is 25 wide by 20 high, whereas the tablet cell uses 20 by 20.
                cachedImage.SetValue(VisualElement.HeightRequestProperty, 20.0);
                cachedImage.SetValue(View.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0));
                cachedImage.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                cachedImage.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                pilhaQuantidade.Children.Add(cachedImage);
                gradeConteudo.Children.Add(pilhaQuantidade);
                gradeCelula.Children.Add(gradeConteudo);
                separador.SetValue(VisualElement.HeightRequestProperty, 1.0);
                separador.SetValue(VisualElement.BackgroundColorProperty, new Color(1.0, 1.0, 1.0, 1.0));
                // Puts the separator in the 1-unit second row of gradeCelula, beneath the content
                // grid.
                separador.SetValue(Grid.RowProperty, 1);
                gradeCelula.Children.Add(separador);
                viewCell.View = gradeCelula;
                return viewCell;
            }
        }
#endregion Inserir Codigo XAML na calsse Cs
    }
}
