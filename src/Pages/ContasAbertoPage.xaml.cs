/*
 * Builds and drives a Xamarin.Forms page that lists open accounts grouped by a key carrying a date
 * and a branch, with two filter pickers above the list and a totals bar below it.
 * InitializeComponent builds all of the layout in code and creates the grouped ListView held in
 * dg; the constructor then binds the page to the view model and wires pull-to-refresh.
 * OnAppearing, the toolbar button, both pickers and pull-to-refresh all lead into Filtrar_Interno,
 * while ItemAppearing fetches the next page when the last item scrolls into view. Both paths share
 * one CancellationTokenSource field, which works as a busy flag and is cancelled when the page
 * disappears. Item cells and group headers come from template factories chosen by device idiom:
 * phone, tablet or desktop.
 */
using S9MobileViewApp.Exceptions;
using S9MobileViewApp.ViewModel;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using FFImageLoading.Forms;
using S9MobileViewApp.Converters;

namespace S9MobileViewApp.Pages
{
    public partial class ContasAbertoPage : ContentPage
    {
        /// <summary>
        /// Holds the source of the load or page fetch in progress, and is null when idle. A source
        /// that is cancelled but not yet cleared lets Filtrar_Interno start a new load, but it
        /// still blocks ItemAppearing, which checks only for null.
        /// </summary>
        CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// Set to true only after ViewModel.Filtrar completes without throwing, and set back to
        /// false when a load is cancelled; OnAppearing skips reloading while it is true. Its
        /// binding source is the page itself, not the view model, which is why each change is
        /// raised by hand with OnPropertyChanged.
        /// </summary>
        public bool Carregou { get; private set; }

        /// <summary>
        /// Also used as the BindingContext, so the string paths in the page's bindings (Filiais,
        /// Lista, Working, Total_Contas and the others) resolve against it.
        /// </summary>
        public ContasAbertoViewModel ViewModel { get; }

        /// <summary>
        /// InitializeComponent must run first because it creates dg, which the following lines
        /// configure.
        /// </summary>
        public ContasAbertoPage(ContasAbertoViewModel viewModel)
        {
            InitializeComponent();
            ViewModel   = viewModel;
            BindingContext = ViewModel;
            dg.IsPullToRefreshEnabled = true;
            // Pull-to-refresh calls Filtrar_Interno directly, so unlike the toolbar and picker
            // path it records no event.
            dg.RefreshCommand = new Command(() =>
            {
                Filtrar_Interno();
            });

        }

        /// <summary>
        /// Cancelling without nulling the field lets the running load's filter see
        /// IsCancellationRequested and reset Carregou. It also lets a later Filtrar_Interno pass
        /// its guard before that load's finally has run.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            cancellationTokenSource?.Cancel();
        }

        /// <summary>
        /// Reloads on every appearance until a load has succeeded; after that, coming back to the
        /// page keeps the current list.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (Carregou)
                return;

            Filtrar_Interno();
        }

        /// <summary>
        /// Event handler shared by the toolbar button and the SelectedIndexChanged event of both
        /// pickers. The event is logged even when Filtrar_Interno returns early because a load is
        /// already running, since that method is async void and never awaited here.
        /// </summary>
        void Filtrar(object sender, EventArgs e)
        {
            Filtrar_Interno();
            this.Registrar_Evento("Atualizou dados");
        }

        /// <summary>
        /// Because it is async void, callers never wait for it and every exception has to be
        /// handled inside. The catch filters are tried in order, so an exception for which
        /// ExceptionPermitida is true is swallowed silently, even when the load was also cancelled.
        /// </summary>
        async void Filtrar_Interno()
        {
            // A source that is not cancelled means a load is still running; this guard lets only
            // one load or page fetch run at a time. Pull-to-refresh, the button and OnAppearing
            // all land here.
            if (cancellationTokenSource != null && !cancellationTokenSource.IsCancellationRequested)
                return;

            // The local copy keeps a handle on this load's own source, so the cancellation filter
            // and the cleanup in finally still refer to it after the field has been replaced.
            var cancelamento = cancellationTokenSource = new CancellationTokenSource();
            try
            {
                await ViewModel.Filtrar(cancelamento.Token);

                // Reached only when Filtrar returned without throwing; the change is raised so the
                // contentCarregou wrapper bound to this property updates.
                Carregou = true;
                OnPropertyChanged(nameof(Carregou));
            }
            catch (Exception ex) when (ex.ExceptionPermitida())
            {
            }
            catch (Exception) when (cancelamento.IsCancellationRequested)
            {
                // A cancelled load counts as not loaded, so the next OnAppearing starts it again.
                // On this page, cancellation comes only from OnDisappearing, and no alert is shown
                // for it.
                Carregou = false;
                OnPropertyChanged(nameof(Carregou));
            }
            catch (Exception ex) when (ex.ExceptionSemAcesso())
            {
                // Errors for which ExceptionSemAcesso is true show a fixed connection-lost message
                // instead of their own text.
                await this.DisplayAlert("A conexão com o servidor foi perdida.");
            }
            catch (Exception ex)
            {
                // Any other failure shows its raw message. Carregou keeps its previous value, so
                // after an earlier success the page does not reload when it reappears.
                await this.DisplayAlert(ex.Message);
            }
            finally
            {
                // Clearing the source in finally reopens the guard for both loads and page
                // fetches, whatever the outcome, unless a newer load has already taken it.
                if (cancellationTokenSource == cancelamento)
                    cancellationTokenSource = null;
                // When a pull-to-refresh hits the busy guard, it returns before the try, so its
                // spinner stays on until the running load or page fetch reaches its own finally
                // and clears it.
                dg.IsRefreshing = false;
            }
        }

        /// <summary>
        /// Runs for every row the ListView shows. Only the item equal to Ultimo_Item_Lista starts a
        /// fetch, and only while Tem_Proxima_Pagina is true.
        /// </summary>
        async void ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item == ViewModel.Ultimo_Item_Lista && ViewModel.Tem_Proxima_Pagina)
            {
                // The busy check comes after the 200 ms pause, so it sees any load or fetch that
                // started during the pause.
                await Task.Delay(200);

                // Unlike Filtrar_Interno, this blocks on any source at all, including a cancelled
                // one still waiting for cleanup.
                if (cancellationTokenSource is object)
                    return;

                // Claiming the shared field keeps Filtrar_Interno and later ItemAppearing calls
                // out until finally releases it.
                var cancelamento = cancellationTokenSource = new CancellationTokenSource();
                try
                {
                    await ViewModel.ProximaPagina(cancelamento.Token);
                }
                catch (Exception ex) when (ex.ExceptionPermitida())
                {
                }
                catch (Exception) when (cancelamento.IsCancellationRequested)
                {
                }
                catch (Exception ex) when (ex.ExceptionSemAcesso())
                {
                    await this.DisplayAlert("A conexão com o servidor foi perdida.");
                }
                catch (Exception ex)
                {
                    // Reads the field, not the local source, so the message is suppressed whenever
                    // the current source has been cancelled, whether it belongs to this fetch or
                    // to a newer load.
                    if (cancellationTokenSource?.IsCancellationRequested != true)
                        await this.DisplayAlert(ex.Message);
                }
                finally
                {
                    if (cancellationTokenSource == cancelamento)
                        cancellationTokenSource = null;
                    // Also stops a pull-to-refresh spinner that may have been left on by a refresh
                    // that hit the busy guard during this fetch.
                    dg.IsRefreshing = false;
                }
            }
        }

        /// <summary>
        /// Assigned inside InitializeComponent, not by the constructor; every member that uses it
        /// relies on that having run.
        /// </summary>
        private ListView dg;

        /// <summary>
        /// Returns the OnIdiom&lt;T&gt; through its implicit conversion to T, so the value is
        /// picked once, at the call, from the current device idiom. For example, PorIdioma(50d,
        /// 60d, 60d) gives 50 on a phone and 60 on a tablet or desktop.
        /// </summary>
        private static T PorIdioma<T>(T celular, T tablet, T desktop)
        {
            return new OnIdiom<T> { Phone = celular, Tablet = tablet, Desktop = desktop };
        }

        /// <summary>
        /// Builds the whole tree in code and assigns dg. The empty-list message sits three wrappers
        /// deep, so it shows only when Carregou is true, Working passes the inverting converter as
        /// visible, and Lista.Count compared with the boxed zero passes the equality converter; the
        /// ListView shares that grid cell. In the totals bar the captions move by idiom: on a phone
        /// each caption sits in column 1, row 0, above its bound value; on a tablet or desktop it
        /// moves to column 0, row 1, beside the value. Espera is added last, so it is drawn over
        /// the stack.
        /// </summary>
        private void InitializeComponent()
        {
            ConverterInverteBooleano converterInverteBooleano = new ConverterInverteBooleano();
            ConverterSeIgual visivelSeIgual = new ConverterSeIgual();
            object zero = 0;

            DataTemplate templateTablet = new DataTemplate(new ContaAbertaTabletTemplate().LoadDataTemplate);
            DataTemplate templateDesktop = new DataTemplate(new ContaAbertaTemplate().LoadDataTemplate);
            DataTemplate templateCelular = new DataTemplate(new ContaAbertaCelularTemplate().LoadDataTemplate);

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
            dg.GroupHeaderTemplate = CreateGroupHeaderTemplate();
            dg.ItemTemplate = PorIdioma(templateCelular, templateTablet, templateDesktop);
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

		private sealed partial class ContaAbertaCelularTemplate
		{
			/// <summary>
			/// Factory behind the phone DataTemplate, called for each cell the ListView creates. It
			/// lays out a grid with a thin colour bar in an Auto column, the content in a second
			/// column, and a 1-unit separator row at the bottom. All text comes from item bindings,
			/// so a cell can be reused with another item under the RecycleElement strategy.
			/// </summary>
			internal object LoadDataTemplate()
			{
				Grid gridCelula = new Grid();
				// The 5-unit side margin is cancelled by the -5 margins on the colour bar and the
				// separator, so those two reach the cell edges.
				gridCelula.Margin = new Thickness(5.0, 0.0);
				gridCelula.RowDefinitions.Add(new RowDefinition());
				gridCelula.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
				gridCelula.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				gridCelula.ColumnDefinitions.Add(new ColumnDefinition());

				Grid barraCor = new Grid();
				// The same Tipo_Conta_Cores value colours both this bar and the type label's text
				// further down.
				barraCor.SetBinding(VisualElement.BackgroundColorProperty, "Tipo_Conta_Cores");
				barraCor.WidthRequest = 2.0;
				// The -5 left margin puts the bar at the cell edge, and the -8 bottom margin
				// stretches it 8 units below its row, toward the separator.
				barraCor.Margin = new Thickness(-5.0, 0.0, 0.0, -8.0);
				gridCelula.Children.Add(barraCor);

				Grid gridConteudo = new Grid();
				gridConteudo.Margin = new Thickness(0.0, 9.0, 0.0, 0.0);
				Grid.SetColumn(gridConteudo, 1);
				gridConteudo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				gridConteudo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				gridConteudo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				StackLayout stackDescricao = new StackLayout();
				stackDescricao.Orientation = StackOrientation.Horizontal;
				stackDescricao.HorizontalOptions = LayoutOptions.Start;
				stackDescricao.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
				stackDescricao.VerticalOptions = LayoutOptions.Start;

				Label labelDescricao = new Label();
				labelDescricao.SetBinding(Label.TextProperty, "Descricao");
				labelDescricao.VerticalTextAlignment = TextAlignment.Start;
				// Colour components are fractions from 0 to 1; 0.2 is 51/255, so this is the
				// #333333 grey that the desktop template uses.
				labelDescricao.TextColor = new Color(0.2, 0.2, 0.2, 1.0);
				labelDescricao.HorizontalTextAlignment = TextAlignment.Start;
				labelDescricao.LineBreakMode = LineBreakMode.WordWrap;
				labelDescricao.VerticalOptions = LayoutOptions.Center;
				labelDescricao.HorizontalOptions = LayoutOptions.Start;
				labelDescricao.FontSize = 12;
				stackDescricao.Children.Add(labelDescricao);
				gridConteudo.Children.Add(stackDescricao);

				Grid gridDetalhes = new Grid();
				Grid.SetRow(gridDetalhes, 1);
				gridDetalhes.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
				gridDetalhes.ColumnDefinitions.Add(new ColumnDefinition());
				gridDetalhes.ColumnDefinitions.Add(new ColumnDefinition());

				StackLayout stackNome = new StackLayout();
				stackNome.Orientation = StackOrientation.Horizontal;
				Grid.SetColumn(stackNome, 0);
				stackNome.HorizontalOptions = LayoutOptions.Start;

				Label labelNome = new Label();
				labelNome.SetBinding(Label.TextProperty, "Nome_Cli_For");
				labelNome.VerticalTextAlignment = TextAlignment.Center;
				// 0.2, 0.4118 and 0.1176 are 51, 105 and 30 out of 255: the same dark green as
				// #33691E in the tablet and desktop templates.
				labelNome.TextColor = new Color(0.2, 0.41176470588235292, 0.11764705882352941, 1.0);
				labelNome.HorizontalTextAlignment = TextAlignment.Start;
				labelNome.FontSize = 12;
				stackNome.Children.Add(labelNome);
				gridDetalhes.Children.Add(stackNome);

				StackLayout stackValores = new StackLayout();
				stackValores.Orientation = StackOrientation.Vertical;
				Grid.SetColumn(stackValores, 1);
				stackValores.HorizontalOptions = LayoutOptions.End;
				stackValores.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
				stackValores.VerticalOptions = LayoutOptions.End;

				Label labelTipoConta = new Label();
				labelTipoConta.SetBinding(Label.TextProperty, "Tipo_Conta_Formatada");
				labelTipoConta.VerticalTextAlignment = TextAlignment.Center;
				labelTipoConta.SetBinding(Label.TextColorProperty, "Tipo_Conta_Cores");
				labelTipoConta.HorizontalTextAlignment = TextAlignment.End;
				labelTipoConta.LineBreakMode = LineBreakMode.WordWrap;
				labelTipoConta.VerticalOptions = LayoutOptions.Center;
				labelTipoConta.HorizontalOptions = LayoutOptions.End;
				labelTipoConta.FontSize = 12;
				ConverterComparaValor converterComparaValor = new ConverterComparaValor();
				converterComparaValor.ValorTrue = "True";
				converterComparaValor.ValorFalse = "False";
				Binding binding = new Binding();
				binding.Path = "Pagar_Receber";
				binding.ConverterParameter = "R";
				binding.Converter = converterComparaValor;
				// The type label's visibility depends on Pagar_Receber, passed through
				// ConverterComparaValor with "R" as the parameter and "True"/"False" as its two
				// result strings. The tablet and desktop templates apply the same binding to their
				// whole coloured type band.
				labelTipoConta.SetBinding(VisualElement.IsVisibleProperty, binding);
				stackValores.Children.Add(labelTipoConta);

				StackLayout stackValor = new StackLayout();
				stackValor.Orientation = StackOrientation.Horizontal;
				stackValor.HorizontalOptions = LayoutOptions.End;
				stackValor.Margin = new Thickness(0.0, 0.0, 0.0, 0.0);
				stackValor.VerticalOptions = LayoutOptions.End;

				Label labelMoeda = new Label();
				labelMoeda.Text = "R$";
				labelMoeda.VerticalTextAlignment = TextAlignment.Center;
				labelMoeda.TextColor = new Color(0.2, 0.41176470588235292, 0.11764705882352941, 1.0);
				labelMoeda.HorizontalTextAlignment = TextAlignment.Center;
				labelMoeda.FontSize = 12;
				stackValor.Children.Add(labelMoeda);

				Label labelValor = new Label();
				labelValor.SetBinding(Label.TextProperty, "Valor_Total_Formatado");
				labelValor.VerticalTextAlignment = TextAlignment.Center;
				// 0.545, 0.765 and 0.290 are 139, 195 and 74 out of 255: the #8BC34A light green
				// used for the value in the other templates.
				labelValor.TextColor = new Color(0.545098066329956, 0.7647058963775635, 0.29019609093666077, 1.0);
				labelValor.HorizontalTextAlignment = TextAlignment.Start;
				labelValor.LineBreakMode = LineBreakMode.WordWrap;
				labelValor.VerticalOptions = LayoutOptions.Center;
				labelValor.HorizontalOptions = LayoutOptions.Start;
				labelValor.FontSize = 12;
				stackValor.Children.Add(labelValor);
				stackValores.Children.Add(stackValor);
				gridDetalhes.Children.Add(stackValores);
				gridConteudo.Children.Add(gridDetalhes);
				gridCelula.Children.Add(gridConteudo);

				Grid separador = new Grid();
				separador.HeightRequest = 1.0;
				separador.BackgroundColor = new Color(1.0, 1.0, 1.0, 1.0);
				Grid.SetRow(separador, 1);
				Grid.SetColumn(separador, 0);
				Grid.SetColumnSpan(separador, 2);
				// Sits in the 1-unit second row across both columns; the -5 on each side cancels
				// the cell's horizontal margin.
				separador.Margin = new Thickness(-5.0, 0.0, -5.0, 0.0);
				gridCelula.Children.Add(separador);

				ViewCell cell = new ViewCell();
				cell.View = gridCelula;
				// Returned as object because the DataTemplate factory delegate returns object.
				return cell;
			}
		}

        private sealed partial class ContaAbertaTabletTemplate
        {
            /// <summary>
            /// Factory for the tablet DataTemplate. It builds the same cell as the desktop factory:
            /// a 100-wide coloured band holding the type text in an Auto column, the description
            /// above the name and value, and a 1-unit white separator row.
            /// </summary>
            internal object LoadDataTemplate()
            {
                Color darkGreen = Color.FromRgb(51, 105, 30);

                ViewCell result = new ViewCell();

                Grid rootGrid = new Grid();
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                rootGrid.ColumnDefinitions.Add(new ColumnDefinition());

                // The -6 bottom margin stretches the band 6 units below its row, toward the
                // separator.
                Grid typeGrid = new Grid
                {
                    WidthRequest = 100d,
                    Margin = new Thickness(0d, 0d, 0d, -6d)
                };
                typeGrid.SetBinding(VisualElement.BackgroundColorProperty, "Tipo_Conta_Cores");
                Converters.ConverterComparaValor converter = new Converters.ConverterComparaValor();
                converter.ValorTrue = "True";
                converter.ValorFalse = "False";
                // Same Pagar_Receber rule as the phone type label, but here it hides or shows the
                // whole band together with its text.
                Binding visibleBinding = new Binding("Pagar_Receber", BindingMode.Default, converter, "R");
                typeGrid.SetBinding(VisualElement.IsVisibleProperty, visibleBinding);

                Label typeLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = 14d
                };
                typeLabel.SetBinding(Label.TextProperty, "Tipo_Conta_Formatada");
                typeGrid.Children.Add(typeLabel);
                rootGrid.Children.Add(typeGrid);

                Grid detailGrid = new Grid
                {
                    Margin = new Thickness(5d, 9d, 5d, 0d)
                };
                Grid.SetColumn(detailGrid, 1);
                detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                detailGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                Grid descriptionGrid = new Grid();
                descriptionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1d, GridUnitType.Star) });
                descriptionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                StackLayout descriptionStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0d, 0d, 0d, 0d)
                };
                Grid.SetColumn(descriptionStack, 0);

                Label descriptionLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromRgb(51, 51, 51),
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    FontSize = 14d
                };
                descriptionLabel.SetBinding(Label.TextProperty, "Descricao");
                descriptionStack.Children.Add(descriptionLabel);
                descriptionGrid.Children.Add(descriptionStack);
                detailGrid.Children.Add(descriptionGrid);

                Grid nameValueGrid = new Grid();
                Grid.SetRow(nameValueGrid, 1);
                nameValueGrid.ColumnDefinitions.Add(new ColumnDefinition());
                // The first column has the default width of 1 star and this one 0.3 star, so the
                // name gets 1/1.3 of the width and the value 0.3/1.3; at 650 units that is 500 and
                // 150.
                nameValueGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3d, GridUnitType.Star) });

                Label nameLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = darkGreen,
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = 14d
                };
                nameLabel.SetBinding(Label.TextProperty, "Nome_Cli_For");
                nameValueGrid.Children.Add(nameLabel);

                StackLayout valueStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetColumn(valueStack, 1);

                Label currencyLabel = new Label
                {
                    Text = "R$",
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = darkGreen,
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = 14d
                };
                valueStack.Children.Add(currencyLabel);

                Label valueLabel = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromRgb(139, 195, 74),
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    FontSize = 14d
                };
                valueLabel.SetBinding(Label.TextProperty, "Valor_Total_Formatado");
                valueStack.Children.Add(valueLabel);

                nameValueGrid.Children.Add(valueStack);
                detailGrid.Children.Add(nameValueGrid);
                rootGrid.Children.Add(detailGrid);

                Grid separator = new Grid
                {
                    HeightRequest = 1d,
                    BackgroundColor = Color.White
                };
                Grid.SetRow(separator, 1);
                Grid.SetColumn(separator, 0);
                Grid.SetColumnSpan(separator, 2);
                rootGrid.Children.Add(separator);

                result.View = rootGrid;
                return result;
            }
        }

		private sealed partial class ContaAbertaTemplate
		{
			/// <summary>
			/// Factory for the desktop DataTemplate. Its layout, bindings and colours match the
			/// tablet factory, with colours written as hex strings instead of RGB bytes.
			/// </summary>
			internal object LoadDataTemplate ()
			{
				var grid = new Grid ();
				grid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
				grid.ColumnDefinitions.Add (new ColumnDefinition ());

				var tipoContaGrid = new Grid {
					WidthRequest = 100,
					Margin = new Thickness (0, 0, 0, -6)
				};
				tipoContaGrid.SetBinding (VisualElement.BackgroundColorProperty, "Tipo_Conta_Cores");
				var visivelBinding = new Binding {
					Path = "Pagar_Receber",
					ConverterParameter = "R",
					Converter = new ConverterComparaValor {
						ValorTrue = "True",
						ValorFalse = "False"
					}
				};
				tipoContaGrid.SetBinding (VisualElement.IsVisibleProperty, visivelBinding);

				var tipoContaLabel = new Label {
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.White,
					HorizontalTextAlignment = TextAlignment.Center,
					LineBreakMode = LineBreakMode.WordWrap,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center,
					FontSize = 14
				};
				tipoContaLabel.SetBinding (Label.TextProperty, "Tipo_Conta_Formatada");
				tipoContaGrid.Children.Add (tipoContaLabel);
				grid.Children.Add (tipoContaGrid);

				var detalheGrid = new Grid {
					Margin = new Thickness (5, 9, 5, 0)
				};
				Grid.SetColumn (detalheGrid, 1);
				detalheGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
				detalheGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });

				var descricaoGrid = new Grid ();
				descricaoGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
				descricaoGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });

				var descricaoStack = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.Start,
					Margin = new Thickness (0)
				};
				Grid.SetColumn (descricaoStack, 0);

				var descricaoLabel = new Label {
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex ("#333333"),
					HorizontalTextAlignment = TextAlignment.Start,
					LineBreakMode = LineBreakMode.WordWrap,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					FontSize = 14
				};
				descricaoLabel.SetBinding (Label.TextProperty, "Descricao");
				descricaoStack.Children.Add (descricaoLabel);
				descricaoGrid.Children.Add (descricaoStack);
				detalheGrid.Children.Add (descricaoGrid);

				var valoresGrid = new Grid ();
				Grid.SetRow (valoresGrid, 1);
				valoresGrid.ColumnDefinitions.Add (new ColumnDefinition ());
				// The same 1 : 0.3 star split as in the tablet template, so the value column takes
				// about 23% of the row.
				valoresGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.3, GridUnitType.Star) });

				var nomeLabel = new Label {
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex ("#33691E"),
					HorizontalTextAlignment = TextAlignment.Start,
					FontSize = 14
				};
				nomeLabel.SetBinding (Label.TextProperty, "Nome_Cli_For");
				valoresGrid.Children.Add (nomeLabel);

				var valorStack = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.End
				};
				Grid.SetColumn (valorStack, 1);

				var moedaLabel = new Label {
					Text = "R$",
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex ("#33691E"),
					HorizontalTextAlignment = TextAlignment.Center,
					FontSize = 14
				};
				valorStack.Children.Add (moedaLabel);

				var valorLabel = new Label {
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex ("#8BC34A"),
					HorizontalTextAlignment = TextAlignment.Start,
					LineBreakMode = LineBreakMode.WordWrap,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					FontSize = 14
				};
				valorLabel.SetBinding (Label.TextProperty, "Valor_Total_Formatado");
				valorStack.Children.Add (valorLabel);

				valoresGrid.Children.Add (valorStack);
				detalheGrid.Children.Add (valoresGrid);
				grid.Children.Add (detalheGrid);

				var separador = new Grid {
					HeightRequest = 1,
					BackgroundColor = Color.White
				};
				Grid.SetRow (separador, 1);
				Grid.SetColumn (separador, 0);
				Grid.SetColumnSpan (separador, 2);
				grid.Children.Add (separador);

				return new ViewCell { View = grid };
			}
		}

        /// <summary>
        /// Builds the group header template. Each header cell holds both a wide header and a phone
        /// header in one grid cell, and OnIdiom&lt;bool&gt; visibility, resolved when the header is
        /// created, leaves only one of them showing. Both headers read the group key's Data,
        /// formatted dd/MM/yyyy, and its Filiais.Codigo and Filiais.Nome.
        /// </summary>
        internal static DataTemplate CreateGroupHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
				// Shown only on tablet and desktop. Its content is one horizontal strip spanning
				// both columns, and the 1-unit second row is left empty.
				var cabecalhoLargo = new Grid
                {
                    BackgroundColor =new Color(0.698039217, 0.784313738, 0.803921580, 1),
                    IsVisible= new OnIdiom<bool>
                    {
                        Phone = false,
						Tablet = true,
                        Desktop = true
                    }                   
                };

				cabecalhoLargo.ColumnDefinitions.Add(new ColumnDefinition());
				cabecalhoLargo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				cabecalhoLargo.RowDefinitions.Add (new RowDefinition());
				cabecalhoLargo.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1) });

				var _DataCab = new Label{
					FontSize = new OnIdiom<double> {
                        Phone = 13,
                        Tablet = 14,
                        Desktop = 18
                    },
					TextColor= new Color(0.301960796, 0.478431374, 0.521568656, 1),					
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(0, 0, 10, 0),						
				};
				_DataCab.SetBinding(Label.TextProperty, new Binding("Key.Data", stringFormat: "{0:dd/MM/yyyy}"));

				var _CodigoCab = new Label{
					FontSize = new OnIdiom<double> {
                        Phone = 13,
                        Tablet = 14,
                        Desktop = 18
                    },
					TextColor= new Color(0.121568628, 0.317647070, 0.364705890, 1),
					VerticalOptions = LayoutOptions.Center,
				};
				_CodigoCab.SetBinding(Label.TextProperty, new Binding("Key.Filiais.Codigo"));

				// TailTruncation cuts long branch names at the end once they reach the width cap,
				// which is 400 on the idioms where this header is visible.
				var _NomeCab = new Label{
					FontSize = new OnIdiom<double> {
                        Phone = 13,
                        Tablet = 14,
                        Desktop = 18
                    },
					TextColor= new Color(0.301960796, 0.478431374, 0.521568656, 1),					
					VerticalOptions = LayoutOptions.Center,
					LineBreakMode = LineBreakMode.TailTruncation,
					WidthRequest = new OnIdiom<int> {
                        Phone = 180,
                        Tablet = 400,
                        Desktop = 400
                    }							
				};
				_NomeCab.SetBinding(Label.TextProperty, new Binding("Key.Filiais.Nome"));

				// The wide header reads left to right on one line: "Venc:", the date, the branch
				// code and the branch name.
				var _Vencimentoncab = new StackLayout()
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Fill,					
					Margin = new Thickness(10, 10, 0, 3),
					Children = 
					{						
						new Label{
							Text = "Venc:",
							TextColor= new Color(0.121568628, 0.317647070, 0.364705890, 1),
							VerticalOptions = LayoutOptions.Center,
							Margin = new Thickness(0, 0, 0, 0),
							FontSize = new OnIdiom<double> {
                                Phone = 13,
                                Tablet = 14,
                                Desktop = 18
                            },
						},
						_DataCab,
						_CodigoCab,
						_NomeCab
					}
				};

				// The phone header repeats the date, code and name as separate label instances
				// because a view can belong to only one parent.
				var _DataF = new Label{
                    FontSize = new OnIdiom<double> {
                        Phone = 13,
                        Tablet = 14,
                        Desktop = 18
                    },
                    TextColor= new Color(0.301960796, 0.478431374, 0.521568656, 1),					
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 0, 0),
                    WidthRequest = new OnIdiom<int> {
                        Phone = 100,
                        Tablet = 120,
                        Desktop = 120
                    }	
                };
				_DataF.SetBinding(Label.TextProperty, new Binding("Key.Data", stringFormat: "{0:dd/MM/yyyy}"));

                // On a phone, "Vencimento" sits above the date in a column fixed at 100 wide, and
                // the code-over-name stack fills the space beside it.
                var _VencimentocabF = new StackLayout()
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Children = 
                    {						
                        new Label{
                            Text = "Vencimento",
                            TextColor= new Color(0.0705882385, 0.2235294133, 0.26274511218, 1),
                            VerticalOptions = LayoutOptions.Center,
                            Margin = new Thickness(0, 0, 0, 0),
                            FontSize =new OnIdiom<double> {
                                Phone = 11,
                                Tablet = 12,
                                Desktop = 12
                            },
                        },
                        _DataF
                    }
                };

				var _CodigoF = new Label{
					FontSize = new OnIdiom<double> {
                        Phone = 11,
                        Tablet = 12,
                        Desktop = 12
                    },
					TextColor= new Color(0.0705882385, 0.2235294133, 0.26274511218, 1),
					VerticalOptions = LayoutOptions.Center
				};
				_CodigoF.SetBinding(Label.TextProperty, new Binding("Key.Filiais.Codigo"));

				var _NomeF = new Label{
					FontSize =new OnIdiom<double> {
                        Phone = 13,
                        Tablet = 14,
                        Desktop = 18
                    },
					TextColor= new Color(0.301960796, 0.478431374, 0.521568656, 1),					
					VerticalOptions = LayoutOptions.Center,
					LineBreakMode = LineBreakMode.TailTruncation,
				};
				_NomeF.SetBinding(Label.TextProperty, new Binding("Key.Filiais.Nome"));

				var _NumeroCab = new StackLayout()
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand,	
					Orientation = StackOrientation.Vertical,
					Margin = new Thickness(5, 0, 0, 0),
					Children = 
					{ 
						_CodigoF,
						_NomeF
					}
				};

				// Visible only on a phone, the reverse of cabecalhoLargo, so the two never show
				// together even though they share one cell.
				var cabecalhoCelular = new ContentView
                {
					BackgroundColor = new Color(0.698039217, 0.784313738, 0.803921580, 1),
					IsVisible= new OnIdiom<bool>
                    {
                        Phone = true,
						Tablet = false,
                        Desktop = false
                    },
					Content = new StackLayout
					{
						Orientation = StackOrientation.Horizontal,
						HorizontalOptions = LayoutOptions.FillAndExpand,	
						VerticalOptions = LayoutOptions.Center,
						Margin = new Thickness(5, 0, 0, 0),
						Children = 
						{ 
							_VencimentocabF,
							_NumeroCab
						}
                    }
                };

                cabecalhoLargo.Children.Add(_Vencimentoncab);
                // Spans both columns so the strip gets the full header width.
                Grid.SetColumnSpan(_Vencimentoncab, 2);

                // Both headers sit in the single cell of this grid, and only the one visible for
                // the current idiom shows.
                var cellLayout = new Grid();
                cellLayout.Children.Add(cabecalhoLargo);
                cellLayout.Children.Add(cabecalhoCelular);

                return new ViewCell
				{
					View = cellLayout
				};
            });
        }
    }
}
