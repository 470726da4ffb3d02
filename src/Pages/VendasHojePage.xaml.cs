/*
 * Loads a list of sales movements through VendasViewModel and shows it under a branch selector,
 * with an optional grouping, an empty-state message and a footer holding the sale count and total
 * value. The whole UI is built in code by InitializeComponent and bound to the view model. The
 * first load runs when the page appears, and pull-to-refresh, the toolbar button or a branch
 * change start a reload. Scrolling to the last row fetches the next page. Loads and page fetches
 * share the cancellationTokenSource field, which keeps them from overlapping and lets
 * OnDisappearing cancel the one in progress. Tapping a row opens VendaProdutosPage for that
 * movement and its branch.
 */
using S9MobileViewApp.Exceptions;
using S9MobileViewApp.Model;
using S9MobileViewApp.ViewModel;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Ioc;
using FFImageLoading.Forms;
using S9MobileViewApp.Converters;

namespace S9MobileViewApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendasHojePage : ContentPage
    {
        /// <summary>
        /// Both are created and wired in InitializeComponent; Lista is also used by the load
        /// methods to stop the pull-to-refresh spinner.
        /// </summary>
        private ToolbarItem BtnAtualizar;
        private ListView Lista;

        /// <summary>
        /// Non-null only while a load or next-page fetch is running; doubles as the busy flag so
        /// only one request is in flight at a time; a cancelled load no longer blocks a new one.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource = null;

        /// <summary>
        /// Set to true only after ViewModel.Filtrar completes, and reset to false when a load is
        /// cancelled. OnAppearing reads it to skip reloading, and the empty-state container binds
        /// to it with this page as source.
        /// </summary>
        public bool Carregou { get; private set; } = false;
        /// <summary>
        /// Same instance that becomes the BindingContext, so code and bindings act on one view
        /// model.
        /// </summary>
        public VendasViewModel ViewModel { get; }

        public VendasHojePage(VendasViewModel viewModel)
        {
            // Builds the whole visual tree and assigns Lista and BtnAtualizar; it must run before
            // Lista is touched below.
            InitializeComponent();

            ViewModel = viewModel;
            // Page-level bindings such as "Lista", "Filiais", "Working" and "Total_Vendas" resolve
            // against this object, while row templates bind to their own list items.
            BindingContext = viewModel;

            Lista.IsPullToRefreshEnabled = true;

            // Pull-to-refresh reloads without logging an event, unlike the toolbar button and
            // branch selector, which go through Filtrar.
            Lista.RefreshCommand = new Command(
            () =>
            {
                this.FiltrarInterno();
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Cancels a running load or next-page fetch, if any; for a load, FiltrarInterno then
            // sets Carregou back to false, so the next OnAppearing starts over.
            cancellationTokenSource?.Cancel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Returning to the page keeps data that is already loaded; a new load starts here only
            // while Carregou is false, meaning no successful load yet or the last one was
            // cancelled.
            if (Carregou)
                return;

            this.FiltrarInterno();
        }

        /// <summary>
        /// Shared by the toolbar button's Activated and the branch selector's SelectedIndexChanged,
        /// so choosing another branch reloads the list.
        /// </summary>
        private void Filtrar(object sender, EventArgs e)
        {
            this.FiltrarInterno();

            // FiltrarInterno is async void and returns at its first await, so the event is logged
            // as soon as the load starts or is skipped by the busy check, not after the data
            // arrives.
            this.Registrar_Evento("Atualizou dados");
        }

        /// <summary>
        /// Runs one load through ViewModel.Filtrar and turns its outcome into page state or an
        /// alert; because it is async void, nothing awaits it, so all failures are handled inside.
        /// </summary>
        private async void FiltrarInterno()
        {
            // A load still in progress turns this call into a no-op; that load's finally block
            // stops any spinner a pull-to-refresh started. A cancelled source does not block, so
            // coming back to the page can reload at once.
            if (cancellationTokenSource != null && !cancellationTokenSource.IsCancellationRequested)
                return;

            // The local copy lets the catch filters and the finally block test this call's own
            // source even after a newer call has replaced the field.
            var cancelamento = cancellationTokenSource = new CancellationTokenSource();
            try
            {
                await ViewModel.Filtrar(cancelamento.Token);
                Carregou = true;

                // Carregou is a plain property, so this notification is what makes the bound
                // empty-state container show or hide.
                this.OnPropertyChanged("Carregou");
            }
            catch (Exception ex) when (ex.ExceptionPermitida())
            {
            }
            catch (Exception ex) when (cancelamento.IsCancellationRequested)
            {
                // Filters are tested in order, so an exception accepted by ExceptionPermitida is
                // dropped silently even when the token was cancelled, and only reaches here
                // otherwise; marking the page as not loaded makes the next OnAppearing retry.
                Carregou = false;
                this.OnPropertyChanged("Carregou");
            }
            catch (Exception ex) when (ex.ExceptionSemAcesso())
            {
                // A failure recognized by ExceptionSemAcesso shows a fixed connection-lost message
                // instead of its own text; Carregou keeps its previous value and the finally block
                // still runs.
                await this.DisplayAlert("A conexão com o servidor foi perdida.");
                return;
            }
            catch (Exception ex)
            {
                // Any other failure shows the exception's own message, again leaving Carregou as
                // it was.
                await this.DisplayAlert(ex.Message);
                return;
            }
            finally
            {
                // Cleared on every exit path, including alerts and cancellation, so later loads
                // are never blocked; a newer load that has already taken it keeps it.
                if (cancellationTokenSource == cancelamento)
                    cancellationTokenSource = null;
                // Stops the pull-to-refresh indicator whatever the outcome, including success,
                // alert and cancellation.
                Lista.IsRefreshing = false;
            }
        }

        /// <summary>
        /// Opens the product page for the tapped movement, passing the movement and its branch
        /// before navigating.
        /// </summary>
        private async void Dg_GridTapped(object sender, ItemTappedEventArgs e)
        {
            //Retorna o item clicado
            Movimento movimento = e.Item as Movimento;

            // Taps on anything that is not a Movimento are ignored.
            if (movimento == null)
                return;

            // The page is obtained from the XLabs container instead of being constructed here, so
            // its dependencies follow that registration.
            VendaProdutosPage vendaProdutosPage = Resolver.Resolve<VendaProdutosPage>();

            vendaProdutosPage.Movimento = movimento;

            // Matches on Ordem and takes the first hit; for example, a movement with Ordem_Filial
            // 3 gets the Filiais entry whose Ordem is 3.
            Filiais filial = ViewModel.Filiais.Where(f => f.Ordem == movimento.Ordem_Filial).FirstOrDefault();

            if (filial == null)
            {
                // When the view model's list has no such branch, one is built from the code, name
                // and order carried on the movement, so the next page receives a non-null Filial.
                filial = new Filiais
                {
                    Codigo = movimento.Codigo_Filial,
                    Nome = movimento.Nome_Filial,
                    Ordem = movimento.Ordem_Filial
                };
            }

            vendaProdutosPage.Filial = filial;

            await Navigation.PushAsync(vendaProdutosPage);

            // Logged only after PushAsync has completed.
            this.Registrar_Evento("Selecionou sequência");
        }

        /// <summary>
        /// Infinite scroll: asks the view model for the next page once the last row of the current
        /// data becomes visible.
        /// </summary>
        private async void ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // The comparison is by reference with the view model's last item, and
            // Tem_Proxima_Pagina tells whether more pages remain.
            if (e.Item == ViewModel.Ultimo_Item_Lista && ViewModel.Tem_Proxima_Pagina)
            {
                //Dar um tempo para evitar cliques consecutivos
                await Task.Delay(200);

                // Checked after the delay, so a load or fetch that started during the wait also
                // blocks this one; unlike FiltrarInterno, a cancelled source that has not yet been
                // cleared blocks too.
                if (cancellationTokenSource != null)
                    return;

                var cancelamento = cancellationTokenSource = new CancellationTokenSource();
                try
                {
					// A cancelled fetch is swallowed without touching Carregou, unlike a cancelled
					// load.
					await ViewModel.ProximaPagina(cancelamento.Token);
                }
                catch (Exception ex) when (ex.ExceptionPermitida())
                {
                }
                catch (Exception ex) when (cancelamento.IsCancellationRequested)
                {
                }
                catch (Exception ex) when (ex.ExceptionSemAcesso())
                {
                    await this.DisplayAlert("A conexão com o servidor foi perdida.");
                    return;
                }
                catch (Exception ex)
                {
                    await this.DisplayAlert(ex.Message);
                    return;
                }
                finally
                {
                    if (cancellationTokenSource == cancelamento)
                        cancellationTokenSource = null;
                    Lista.IsRefreshing = false;
                }
            }
        }

        /// <summary>
        /// Builds resources and the visual tree: branch selector, list area and footer stacked
        /// vertically, with the Espera view added last in the same grid cell so it lies over them.
        /// The empty-state grid shows only when Lista.Count equals the Zero resource, Working is
        /// false and Carregou is true, that is, after a finished load with no rows. In gridLista
        /// the list is added after that container, so it is drawn above it. In the footer, phone
        /// captions sit above their totals in the right column, while tablet and desktop captions
        /// sit beside them on the bottom row.
        /// </summary>
        private void InitializeComponent()
        {
            var converterInverteBooleano = new ConverterInverteBooleano();
            var visivelSeIgual = new ConverterSeIgual();

            Resources = new ResourceDictionary();
            Resources.Add("ConverterCorPositivaNegativa", new ConverterCorPositivaNegativa());
            Resources.Add("Visivel_Se_Igual", visivelSeIgual);
            Resources.Add("Visivel_Se_Diferente", new ConverterSeDiferente());
            Resources.Add("ConverterInverteBooleano", converterInverteBooleano);
            Resources.Add("Zero", 0);
            Resources.Add("Template_Tablet", new DataTemplate(CriarTemplateTablet));
            Resources.Add("Template_Celular", new DataTemplate(CriarTemplateCelular));
            Resources.Add("ComboFiliaisIOS", new RelativeLayout { VerticalOptions = LayoutOptions.Start });

            Title = "Vendas Hoje";
            BackgroundColor = Color.FromHex("#ECF0F1");

            BtnAtualizar = new ToolbarItem
            {
                Name = "Atualizar",
                Order = ToolbarItemOrder.Primary,
                Priority = 0,
                Icon = "trocar.png"
            };
            BtnAtualizar.Activated += Filtrar;
            ToolbarItems.Add(BtnAtualizar);

            // seleção de filial
            var comboFiliais = new Combobox
            {
                Margin = new Thickness(0, 0, 0, 0),
                TextColor = Color.FromHex("#233140"),
                BackgroundColor = Color.FromHex("#CCCCCC")
            };
            comboFiliais.SetBinding(Combobox.ItemsSourceProperty, "Filiais");
            comboFiliais.SetBinding(Combobox.SelectedItemProperty, "Filial");
            comboFiliais.SelectedIndexChanged += Filtrar;
            comboFiliais.SetValue(Combobox.FontSizeProperty, (double)new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 });

            var layoutFiliais = new RelativeLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = new OnIdiom<double> { Phone = 50, Tablet = 60, Desktop = 60 }
            };
            layoutFiliais.Children.Add(comboFiliais,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

            // aviso de lista vazia
            var gridSemInformacao = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            gridSemInformacao.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("Lista.Count", converter: visivelSeIgual, converterParameter: Resources["Zero"]));

            gridSemInformacao.Children.Add(new CachedImage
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

            gridSemInformacao.Children.Add(new Label
            {
                Text = "Não existem informações lançadas.",
                FontSize = 14,
                TextColor = Color.FromHex("#999999"),
                HorizontalOptions = LayoutOptions.Center
            }, 0, 1);

            var conteudoEspera = new ContentView { Content = gridSemInformacao };
            conteudoEspera.SetBinding(VisualElement.IsVisibleProperty, new Binding("Working", converter: converterInverteBooleano));

            var conteudoCarregado = new ContentView { Content = conteudoEspera };
            conteudoCarregado.SetBinding(VisualElement.IsVisibleProperty, new Binding("Carregou", source: this));

            // listagem
            Lista = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                Margin = new Thickness(5, 0, 5, 5),
                GroupDisplayBinding = new Binding("Key"),
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true,
                GroupHeaderTemplate = CriarCabecalhoGrupo(),
                ItemTemplate = new OnIdiom<DataTemplate>
                {
                    Phone = (DataTemplate)Resources["Template_Celular"],
                    Tablet = (DataTemplate)Resources["Template_Tablet"],
                    Desktop = (DataTemplate)Resources["Template_Tablet"]
                }
            };
            Lista.SetBinding(ListView.ItemsSourceProperty, "Lista");
            Lista.SetBinding(ListView.IsGroupingEnabledProperty, "Agrupado");
            Lista.ItemTapped += Dg_GridTapped;
            Lista.ItemAppearing += ItemAppearing;

            var gridLista = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };
            gridLista.Children.Add(conteudoCarregado);
            gridLista.Children.Add(Lista);

            // rodapé com totais
            var gridRodape = new Grid
            {
                BackgroundColor = Color.FromHex("#233140"),
                VerticalOptions = LayoutOptions.End,
                HeightRequest = new OnIdiom<double> { Phone = 50, Tablet = 70, Desktop = 70 },
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(1) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            // total de vendas
            var gridVendas = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(5, 0, 5, 0),
                VerticalOptions = LayoutOptions.Center,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition()
                }
            };

            gridVendas.Children.Add(new CachedImage
            {
                DownsampleToViewSize = true,
                Source = "vendas.png",
                Margin = new Thickness(10, 5, 10, 5),
                VerticalOptions = LayoutOptions.Center,
                Opacity = 0.3,
                WidthRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 },
                HeightRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 }
            }, 0, 0);

            var gridVendasTexto = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 20, 0), Desktop = new Thickness(0, 0, 20, 0) },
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
            Grid.SetColumn(gridVendasTexto, 1);

            var lblVendas = new Label
            {
                Text = "Venda(s)",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#9BBFE7"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = new OnIdiom<double> { Phone = 12, Tablet = 20, Desktop = 20 },
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 0, 10), Desktop = new Thickness(0, 0, 0, 10) }
            };
            Grid.SetColumn(lblVendas, new OnIdiom<int> { Phone = 1, Tablet = 0, Desktop = 0 });
            Grid.SetRow(lblVendas, new OnIdiom<int> { Phone = 0, Tablet = 1, Desktop = 1 });
            gridVendasTexto.Children.Add(lblVendas);

            var lblTotalVendas = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 },
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 0, 10), Desktop = new Thickness(0, 0, 0, 10) }
            };
            lblTotalVendas.SetBinding(Label.TextProperty, "Total_Vendas");
            gridVendasTexto.Children.Add(lblTotalVendas, 1, 1);

            gridVendas.Children.Add(gridVendasTexto);
            gridRodape.Children.Add(gridVendas, 0, 0);

            // divisor
            gridRodape.Children.Add(new Grid
            {
                BackgroundColor = Color.FromHex("#15202B"),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill
            }, 1, 0);

            // valor total
            var gridValor = new Grid
            {
                Margin = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition()
                }
            };

            gridValor.Children.Add(new CachedImage
            {
                DownsampleToViewSize = true,
                Source = "totaldinheiro.png",
                Margin = new Thickness(10, 5, 10, 5),
                Opacity = 0.3,
                WidthRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 },
                HeightRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 }
            }, 0, 0);

            var gridValorTexto = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 20, 0), Desktop = new Thickness(0, 0, 20, 0) },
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
            Grid.SetColumn(gridValorTexto, 1);

            var lblValor = new Label
            {
                Text = "Valor (R$)",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#8BC34A"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = new OnIdiom<double> { Phone = 12, Tablet = 20, Desktop = 20 },
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 0, 10), Desktop = new Thickness(0, 0, 0, 10) }
            };
            Grid.SetColumn(lblValor, new OnIdiom<int> { Phone = 1, Tablet = 0, Desktop = 0 });
            Grid.SetRow(lblValor, new OnIdiom<int> { Phone = 0, Tablet = 1, Desktop = 1 });
            gridValorTexto.Children.Add(lblValor);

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
            lblTotalValor.SetBinding(Label.TextProperty, "Total_Preco_Final_Somado");
            gridValorTexto.Children.Add(lblTotalValor, 1, 1);

            gridValor.Children.Add(gridValorTexto);
            gridRodape.Children.Add(gridValor, 2, 0);

            var pilhaPrincipal = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            pilhaPrincipal.Children.Add(layoutFiliais);
            pilhaPrincipal.Children.Add(gridLista);
            pilhaPrincipal.Children.Add(gridRodape);

            var gridPrincipal = new Grid();
            gridPrincipal.Children.Add(pilhaPrincipal);
            gridPrincipal.Children.Add(new Espera
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            });

            Content = gridPrincipal;
        }

		#region Métodos - dataTemplates

		/// <summary>
		/// Group header template for the grouped list: each header binds the group's Key.Codigo and
		/// Key.Nome and shows them as "code - name".
		/// </summary>
		private DataTemplate CriarCabecalhoGrupo()
		{
			// The factory runs for every header cell, so each header gets its own set of views.
			return new DataTemplate( () =>
			{
				var viewCell = new ViewCell();

				// Row 0 takes the remaining height for the data, and row 1 is fixed at 1 unit and
				// left empty.
				var grid = new Grid()
				{
					BackgroundColor = Color.FromHex( "B2C8CD" ),
					HorizontalOptions = LayoutOptions.Fill,
					ColumnDefinitions =
					{
						new ColumnDefinition(),
						new ColumnDefinition()
						{
							Width = new GridLength( 1, GridUnitType.Auto )
						},
					},
					RowDefinitions =
					{
						new RowDefinition(),
						new RowDefinition()
						{
							Height = new GridLength( 1, GridUnitType.Absolute )
						},
					}
				};

				var layoutDados = new StackLayout()
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.Fill,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness( 10, 6, 10, 0 )
				};

				// Spanning both columns lets the data row use the star column and the auto column
				// together.
				Grid.SetColumnSpan( layoutDados, 2 );

				var labelCodigo = new Label()
				{
					TextColor = Color.FromHex( "183E47" ),
					VerticalOptions = LayoutOptions.Center,
					MinimumWidthRequest = 50,
					FontSize = new OnIdiom<double>()
					{
						Phone = 13,
						Tablet = 14,
						Desktop = 18
					},
				};

				labelCodigo.SetBinding( Label.TextProperty, "Key.Codigo" );
				layoutDados.Children.Add( labelCodigo );

				var labelHifen = new Label()
				{
					Text = "-",
					TextColor = Color.FromHex( "4D7A85" ),
					VerticalOptions = LayoutOptions.Center,
					FontSize = new OnIdiom<double>()
					{
						Phone = 13,
						Tablet = 14,
						Desktop = 18
					},
				};

				layoutDados.Children.Add( labelHifen );

				// The name gets a fixed width per idiom (270 on phone, 500 on tablet and desktop)
				// and is truncated at the tail when longer.
				var labelNome = new Label()
				{
					TextColor = Color.FromHex( "4D7A85" ),
					VerticalOptions = LayoutOptions.Center,
					LineBreakMode = LineBreakMode.TailTruncation,
					WidthRequest = new OnIdiom<double>()
					{
						Phone = 270,
						Tablet = 500,
						Desktop = 500
					},
					FontSize = new OnIdiom<double>()
					{
						Phone = 13,
						Tablet = 14,
						Desktop = 18
					},
				};

				labelNome.SetBinding( Label.TextProperty, "Key.Nome" );
				layoutDados.Children.Add( labelNome );

				grid.Children.Add( layoutDados );

				viewCell.View = grid;

				return viewCell;
			} );
		}

		#endregion

		/// <summary>
		/// Phone row: client name and code across row 0, "Seq:" with the sequence on the left and
		/// "R$" with the total on the right in row 1, and the price table name in row 2, over a
		/// 1-unit white line. It returns object to fit the DataTemplate factory and builds new
		/// views on each call.
		/// </summary>
		private object CriarTemplateCelular ()
		{
			var view_t = new ViewCell ();
			var mainGrid_t = new Grid ();
			var gridConteudo_t = new Grid ();
			var row0Def_t = new RowDefinition ();
			var row1Def_t = new RowDefinition ();
			var gridLineView_t = new Grid ();
			var col0Def_t = new ColumnDefinition ();
			var col1Def_t = new ColumnDefinition ();
			var row0Def_t1 = new RowDefinition ();
			var row1Def_t1 = new RowDefinition ();
			var row2Def_t = new RowDefinition ();
			var stackCliFor_t = new StackLayout ();
			var lblCliFor_t = new Label ();
			var lblCodCliFor_t = new Label ();
			var stackSequencia_t = new StackLayout ();
			var lblSeq_t = new Label ();
			var lblSequencia_t = new Label ();
			var stackPreco_t = new StackLayout ();
			var lblCifrao_t = new Label ();
			var lblPrecoTotal_t = new Label ();
			var lblTabelaPreco_t = new Label ();
			// Ten units of margin left and right, none above or below.
			mainGrid_t.SetValue (View.MarginProperty, new Thickness (10d, 0d));
			mainGrid_t.RowDefinitions.Add (row0Def_t);
			row1Def_t.SetValue (RowDefinition.HeightProperty, new GridLength (1d));
			mainGrid_t.RowDefinitions.Add (row1Def_t);
			gridConteudo_t.SetValue (View.MarginProperty, new Thickness (0d, 9d, 0d, 0d));
			// Two equal star columns split the width in half, so the sequence and the price each
			// get 50% of row 1.
			col0Def_t.SetValue (ColumnDefinition.WidthProperty, new GridLength (1d, GridUnitType.Star));
			gridConteudo_t.ColumnDefinitions.Add (col0Def_t);
			col1Def_t.SetValue (ColumnDefinition.WidthProperty, new GridLength (1d, GridUnitType.Star));
			gridConteudo_t.ColumnDefinitions.Add (col1Def_t);
			gridConteudo_t.RowDefinitions.Add (row0Def_t1);
			row1Def_t1.SetValue (RowDefinition.HeightProperty, GridLength.Auto);
			gridConteudo_t.RowDefinitions.Add (row1Def_t1);
			row2Def_t.SetValue (RowDefinition.HeightProperty, GridLength.Auto);
			gridConteudo_t.RowDefinitions.Add (row2Def_t);
			stackCliFor_t.SetValue (StackLayout.OrientationProperty, StackOrientation.Horizontal);
			stackCliFor_t.SetValue (Grid.ColumnProperty, 0);
			stackCliFor_t.SetValue (Grid.ColumnSpanProperty, 2);
			stackCliFor_t.SetValue (View.HorizontalOptionsProperty, LayoutOptions.Start);
			stackCliFor_t.SetValue (View.MarginProperty, new Thickness (0d, 0d, 0d, 0d));
			stackCliFor_t.SetValue (View.VerticalOptionsProperty, LayoutOptions.Start);
			lblCliFor_t.SetBinding (Label.TextProperty, new Binding ("Nome_Cli_For"));
			lblCliFor_t.SetValue (Label.VerticalTextAlignmentProperty, TextAlignment.Center);
			// Colour components are fractions of 255: 0.4 × 255 = 102, which is hex 66, so this is
			// the same grey as the #666666 client name on tablets.
			lblCliFor_t.SetValue (Label.TextColorProperty, new Color (0.4000000059604645d, 0.4000000059604645d, 0.4000000059604645d, 1d));
			lblCliFor_t.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
			lblCliFor_t.SetValue (Label.FontSizeProperty, 12d);
			lblCliFor_t.SetValue (Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
			// A fixed 200-unit width with tail truncation keeps a long name from pushing the code
			// off the row.
			lblCliFor_t.SetValue (VisualElement.WidthRequestProperty, 200d);
			stackCliFor_t.Children.Add (lblCliFor_t);
			lblCodCliFor_t.SetBinding (Label.TextProperty, new Binding ("Codigo_Cli_For"));
			lblCodCliFor_t.SetValue (Label.VerticalTextAlignmentProperty, TextAlignment.Center);
			lblCodCliFor_t.SetValue (Label.TextColorProperty, new Color (0.20000000298023224d, 0.20000000298023224d, 0.20000000298023224d, 1d));
			lblCodCliFor_t.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
			lblCodCliFor_t.SetValue (Label.LineBreakModeProperty, LineBreakMode.WordWrap);
			lblCodCliFor_t.SetValue (View.VerticalOptionsProperty, LayoutOptions.Center);
			lblCodCliFor_t.SetValue (View.HorizontalOptionsProperty, LayoutOptions.Start);
			lblCodCliFor_t.SetValue (Label.FontSizeProperty, 12d);
			stackCliFor_t.Children.Add (lblCodCliFor_t);
			gridConteudo_t.Children.Add (stackCliFor_t);
			stackSequencia_t.SetValue (StackLayout.OrientationProperty, StackOrientation.Horizontal);
			stackSequencia_t.SetValue (Grid.ColumnProperty, 0);
			stackSequencia_t.SetValue (View.HorizontalOptionsProperty, LayoutOptions.Start);
			stackSequencia_t.SetValue (Grid.RowProperty, 1);
			stackSequencia_t.SetValue (View.VerticalOptionsProperty, LayoutOptions.Center);
			lblSeq_t.SetValue (Label.TextProperty, "Seq:");
			lblSeq_t.SetValue (Label.VerticalTextAlignmentProperty, TextAlignment.Center);
			lblSeq_t.SetValue (Label.TextColorProperty, new Color (0.6666666865348816d, 0.6666666865348816d, 0.6666666865348816d, 1d));
			lblSeq_t.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
			lblSeq_t.SetValue (Label.FontSizeProperty, 12d);
			stackSequencia_t.Children.Add (lblSeq_t);
			lblSequencia_t.SetBinding (Label.TextProperty, new Binding ("Sequencia"));
			lblSequencia_t.SetValue (Label.VerticalTextAlignmentProperty, TextAlignment.Center);
			lblSequencia_t.SetValue (Label.TextColorProperty, new Color (0.4000000059604645d, 0.4000000059604645d, 0.4000000059604645d, 1d));
			lblSequencia_t.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
			lblSequencia_t.SetValue (Label.LineBreakModeProperty, LineBreakMode.WordWrap);
			lblSequencia_t.SetValue (View.VerticalOptionsProperty, LayoutOptions.Center);
			lblSequencia_t.SetValue (View.HorizontalOptionsProperty, LayoutOptions.Start);
			lblSequencia_t.SetValue (Label.FontSizeProperty, 12d);
			lblSequencia_t.SetValue (View.MarginProperty, new Thickness (0d, 0d, 0d, 0d));
			stackSequencia_t.Children.Add (lblSequencia_t);
			gridConteudo_t.Children.Add (stackSequencia_t);
			stackPreco_t.SetValue (StackLayout.OrientationProperty, StackOrientation.Horizontal);
			stackPreco_t.SetValue (Grid.ColumnProperty, 1);
			stackPreco_t.SetValue (View.HorizontalOptionsProperty, LayoutOptions.End);
			stackPreco_t.SetValue (Grid.RowProperty, 1);
			stackPreco_t.SetValue (View.VerticalOptionsProperty, LayoutOptions.Center);
			lblCifrao_t.SetValue (Label.TextProperty, "R$");
			lblCifrao_t.SetValue (Label.VerticalTextAlignmentProperty, TextAlignment.Center);
			lblCifrao_t.SetValue (Label.TextColorProperty, new Color (0.20000000298023224d, 0.4117647111415863d, 0.11764705926179886d, 1d));
			lblCifrao_t.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
			lblCifrao_t.SetValue (Label.FontSizeProperty, 12d);
			stackPreco_t.Children.Add (lblCifrao_t);
			lblPrecoTotal_t.SetBinding (Label.TextProperty, new Binding ("Preco_Final_Somado_Formatado"));
			lblPrecoTotal_t.SetValue (Label.VerticalTextAlignmentProperty, TextAlignment.Center);
			lblPrecoTotal_t.SetValue (Label.TextColorProperty, new Color (0.545098066329956d, 0.7647058963775635d, 0.29019609093666077d, 1d));
			lblPrecoTotal_t.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
			lblPrecoTotal_t.SetValue (Label.LineBreakModeProperty, LineBreakMode.WordWrap);
			lblPrecoTotal_t.SetValue (View.VerticalOptionsProperty, LayoutOptions.Center);
			lblPrecoTotal_t.SetValue (View.HorizontalOptionsProperty, LayoutOptions.Start);
			lblPrecoTotal_t.SetValue (Label.FontSizeProperty, 12d);
			stackPreco_t.Children.Add (lblPrecoTotal_t);
			gridConteudo_t.Children.Add (stackPreco_t);
			lblTabelaPreco_t.SetBinding (Label.TextProperty, new Binding ("Nome_Tabela_Preco"));
			lblTabelaPreco_t.SetValue (Label.VerticalTextAlignmentProperty, TextAlignment.Center);
			lblTabelaPreco_t.SetValue (View.MarginProperty, new Thickness (0d, 0d, 0d, 0d));
			lblTabelaPreco_t.SetValue (Label.TextColorProperty, new Color (0.20000000298023224d, 0.20000000298023224d, 0.20000000298023224d, 1d));
			lblTabelaPreco_t.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
			lblTabelaPreco_t.SetValue (Label.LineBreakModeProperty, LineBreakMode.WordWrap);
			lblTabelaPreco_t.SetValue (View.VerticalOptionsProperty, LayoutOptions.Center);
			lblTabelaPreco_t.SetValue (View.HorizontalOptionsProperty, LayoutOptions.Start);
			lblTabelaPreco_t.SetValue (Label.FontSizeProperty, 12d);
			lblTabelaPreco_t.SetValue (Grid.ColumnProperty, 0);
			lblTabelaPreco_t.SetValue (Grid.RowProperty, 2);
			gridConteudo_t.Children.Add (lblTabelaPreco_t);
			mainGrid_t.Children.Add (gridConteudo_t);
			// The 1-unit white line fills row 1 of mainGrid, whose height row1Def_t fixes at 1.
			gridLineView_t.SetValue (VisualElement.HeightRequestProperty, 1d);
			gridLineView_t.SetValue (VisualElement.BackgroundColorProperty, new Color (1d, 1d, 1d, 1d));
			gridLineView_t.SetValue (Grid.RowProperty, 1);
			mainGrid_t.Children.Add (gridLineView_t);
			view_t.View = mainGrid_t;
			return view_t;
		}

        /// <summary>
        /// Tablet and desktop row of the sales list (the row of the former VendasHojePage.xaml):
        /// client and code, price table, "R$" total and "Seq:" side by side in four columns,
        /// over a 1-unit divider.
        /// </summary>
        private object CriarTemplateTablet()
        {
            // The name is capped at 300 units and truncated at the tail, so the code stays beside
            // it in the first column.
            var lblCliFor = new Label { VerticalTextAlignment = TextAlignment.Start, TextColor = Color.FromHex("#666666"), HorizontalTextAlignment = TextAlignment.Start, FontSize = 14, WidthRequest = 300, LineBreakMode = LineBreakMode.TailTruncation };
            lblCliFor.SetBinding(Label.TextProperty, "Nome_Cli_For");
            var lblCodCliFor = new Label { VerticalTextAlignment = TextAlignment.Start, TextColor = Color.FromHex("#333333"), LineBreakMode = LineBreakMode.WordWrap, HorizontalTextAlignment = TextAlignment.Start, FontSize = 14, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Start };
            lblCodCliFor.SetBinding(Label.TextProperty, "Codigo_Cli_For");
            var stackCliFor = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Start, Margin = new Thickness(5, 0, 0, 0), Children = { lblCliFor, lblCodCliFor } };

            var lblTabela = new Label { Text = "Tabela", VerticalTextAlignment = TextAlignment.Start, Margin = new Thickness(10, 0, 0, 0), TextColor = Color.FromHex("#004D93"), HorizontalTextAlignment = TextAlignment.Start, FontSize = 14 };
            var lblNomeTabela = new Label { VerticalTextAlignment = TextAlignment.Start, Margin = new Thickness(0), TextColor = Color.FromHex("#3279D8"), HorizontalTextAlignment = TextAlignment.Start, LineBreakMode = LineBreakMode.WordWrap, FontSize = 14, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start };
            lblNomeTabela.SetBinding(Label.TextProperty, "Nome_Tabela_Preco");
            var gridTabela = new Grid { HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start, ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Auto }, new ColumnDefinition { Width = GridLength.Star } } };
            gridTabela.Children.Add(lblTabela, 0, 0);
            gridTabela.Children.Add(lblNomeTabela, 1, 0);

            var lblPrecoTotal = new Label { VerticalTextAlignment = TextAlignment.Start, HorizontalTextAlignment = TextAlignment.Start, TextColor = Color.FromHex("#8bc34a"), FontSize = 14, LineBreakMode = LineBreakMode.WordWrap, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center };
            lblPrecoTotal.SetBinding(Label.TextProperty, "Preco_Final_Somado_Formatado");
            var stackPreco = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start, Children = { new Label { Text = "R$", VerticalTextAlignment = TextAlignment.Start, HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.FromHex("#33691E"), FontSize = 16 }, lblPrecoTotal } };

            var lblSequencia = new Label { VerticalTextAlignment = TextAlignment.Start, HorizontalTextAlignment = TextAlignment.Start, Margin = new Thickness(5, 0, 5, 0), TextColor = Color.FromHex("#666666"), FontSize = 14, LineBreakMode = LineBreakMode.WordWrap, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center };
            lblSequencia.SetBinding(Label.TextProperty, "Sequencia");
            var stackSequencia = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start, Children = { new Label { Text = "Seq:", VerticalTextAlignment = TextAlignment.Start, HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.FromHex("#aaaaaa"), FontSize = 16 }, lblSequencia } };

            // The star weights 1, 0.4, 0.35 and 0.25 add up to 2, so the columns get 50%, 20%,
            // 17.5% and 12.5% of the width; on an 800-unit row that is 400, 160, 140 and 100.
            var gridLinha = new Grid
            {
                Margin = new Thickness(0, 9, 0, 5),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.35, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(0.25, GridUnitType.Star) }
                }
            };
            gridLinha.Children.Add(stackCliFor, 0, 0);
            gridLinha.Children.Add(gridTabela, 1, 0);
            gridLinha.Children.Add(stackPreco, 2, 0);
            gridLinha.Children.Add(stackSequencia, 3, 0);

            // The first row takes the content, and the second, fixed at 1 unit, holds the white
            // divider added below.
            var grid = new Grid { RowDefinitions = { new RowDefinition(), new RowDefinition { Height = new GridLength(1) } } };
            grid.Children.Add(gridLinha, 0, 0);
            grid.Children.Add(new Grid { HeightRequest = 1, BackgroundColor = Color.FromHex("#ffffff") }, 0, 1);

            return new ViewCell { View = grid };
        }
    }
}
