/*
 * Shows the line items of one Movimento for one branch. The page builds its whole view tree in
 * code, passes Movimento and Filial through to the injected VendaProdutosViewModel, and uses that
 * view model as its BindingContext. Each time the page appears it calls ViewModel.Filtrar, until
 * one run succeeds, with a CancellationTokenSource that OnDisappearing cancels, and it reports
 * failures through DisplayAlert. The ListView reads the view model's Lista and picks one of three
 * cell builders by device idiom: CriarTemplateCelular for phones, CriarTemplateTablet for tablets
 * and ProdutoItemTemplate for desktop. The empty-list notice sits inside views bound to Carregou
 * and to Working, and an Espera view is added last so it lies over the list.
 */
using System;
using System.Threading;
using FFImageLoading.Forms;
using Xamarin.Forms;
using S9MobileViewApp.Converters;
using S9MobileViewApp.Exceptions;
using S9MobileViewApp.Model;
using S9MobileViewApp.ViewModel;

namespace S9MobileViewApp.Pages
{
    public partial class VendaProdutosPage : ContentPage
    {
        /// <summary>
        /// Source for the load now running. OnAppearing creates it and OnDisappearing only cancels
        /// it; the load's own finally block sets it back to null. Between a cancel and that finally
        /// block the field holds a cancelled source, and OnAppearing treats that state like null
        /// and starts a new load.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// True once Filtrar has finished without throwing, and never set back to false. It is a
        /// plain auto-property, so OnAppearing raises OnPropertyChanged by hand for the binding
        /// that InitializeComponent makes with this page as its source; that binding keeps the
        /// empty-list notice hidden until the first load completes.
        /// </summary>
        public bool Carregou { get; private set; }
        /// <summary>
        /// Get-only and assigned once in the constructor. Movimento and Filial below store their
        /// values on it rather than in fields, so a null view model makes those accessors throw
        /// NullReferenceException.
        /// </summary>
        public VendaProdutosViewModel ViewModel { get; }

        /// <summary>
        /// The sale or return whose items are listed; set by the list pages before the push.
        /// </summary>
        public Movimento Movimento
        {
            // No backing field: reading returns whatever the view model currently holds, so the
            // page and the view model can never disagree about it.
            get { return ViewModel.Movimento; }
            set { ViewModel.Movimento = value; }
        }

        /// <summary>
        /// The branch of that sale or return.
        /// </summary>
        public Filiais Filial
        {
            get { return ViewModel.Filial; }
            set { ViewModel.Filial = value; }
        }

        /// <summary>
        /// The view model comes from the caller; the page neither creates nor disposes it and only
        /// keeps the reference.
        /// </summary>
        public VendaProdutosPage(VendaProdutosViewModel viewModel)
        {
            // Builds the view tree before ViewModel and BindingContext are set. The bindings on
            // Lista, Lista.Count and Working stay unresolved until BindingContext is assigned just
            // below, while the Carregou binding names this page as its source and does not wait
            // for it.
            InitializeComponent();
            ViewModel = viewModel;
            BindingContext = viewModel;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cancels only and leaves the field set, so OnAppearing can tell a cancelled load
            // (start again) from one still running (return). If no load ran, or the last one
            // already finished and cleared the field, the ?. makes this a no-op.
            cancellationTokenSource?.Cancel();
        }

        /// <summary>
        /// Declared async void because it overrides a void lifecycle method. The final catch
        /// (Exception) takes every exception from Filtrar, since one escaping an async void method
        /// would reach no caller.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Loads once; a load cancelled by leaving the page leaves Carregou false.
            if (Carregou || cancellationTokenSource?.IsCancellationRequested == false) return;

            // Reached when the field is null or holds a cancelled source. With a null field the ?.
            // yields null, and null == false is false, so the early return does not fire. The
            // chained assignment also keeps this load's source in a local, so the catch filter and
            // the finally block still see this load's own source after a later appearance has
            // replaced the field.
            var cancelamento = cancellationTokenSource = new CancellationTokenSource();
            try
            {
                // Awaited without ConfigureAwait, so the code after it and the catch blocks resume
                // on the captured context, which is where OnPropertyChanged and DisplayAlert are
                // then called.
                await ViewModel.Filtrar(cancelamento.Token);
                // Set only on success. Any exception skips it, so a failed or cancelled load
                // leaves Carregou false and the next OnAppearing tries again.
                Carregou = true;
                // Carregou raises no change notification of its own; without this call the bound
                // empty-list notice would stay hidden after the load.
                OnPropertyChanged(nameof(Carregou));
            }
            catch (Exception ex) when (ex.ExceptionPermitida())
            {
            }
            catch (Exception) when (cancelamento.IsCancellationRequested)
            {
            }
            catch (Exception ex) when (ex.ExceptionSemAcesso())
            {
                // The catch filters run in order. This fixed message appears only for exceptions
                // that ExceptionPermitida did not accept, that were not raised after the load was
                // cancelled, and for which ExceptionSemAcesso returns true.
                await this.DisplayAlert("A conexão com o servidor foi perdida.");
            }
            catch (Exception ex)
            {
                // Any other exception shows its own Message. Nothing is rethrown, so the page
                // stays with Carregou false and the next appearance retries.
                await this.DisplayAlert(ex.Message);
            }
            finally
            {
                // Clears the field only if it still holds this load's source. Example: load A is
                // cancelled when the page is left, the page reappears and starts load B, and then
                // A unwinds. A's finally block sees B's source and leaves it alone, so
                // OnDisappearing can still cancel B and OnAppearing still sees a load running.
                if (cancellationTokenSource == cancelamento)
                    cancellationTokenSource = null;
            }
        }

        /// <summary>
        /// Builds the page in code, like its sibling list pages: the item list with its empty
        /// state, and the waiting overlay.
        /// </summary>
        private void InitializeComponent()
        {
            var converterInverteBooleano = new ConverterInverteBooleano();
            var visivelSeIgual = new ConverterSeIgual();

            Title = "Produtos da Venda";
            BackgroundColor = Color.FromHex("#ECF0F1");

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
                new Binding("Lista.Count", converter: visivelSeIgual, converterParameter: 0));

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
            var lista = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                Margin = new Thickness(5, 0, 5, 5),
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true,
                ItemTemplate = new OnIdiom<DataTemplate>
                {
                    Phone = new DataTemplate(CriarTemplateCelular),
                    Tablet = new DataTemplate(CriarTemplateTablet),
                    Desktop = new DataTemplate(CriarTemplateDesktop)
                }
            };
            lista.SetBinding(ListView.ItemsSourceProperty, "Lista");

            var gridLista = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };
            gridLista.Children.Add(conteudoCarregado);
            gridLista.Children.Add(lista);

            var gridPrincipal = new Grid();
            gridPrincipal.Children.Add(gridLista);
            gridPrincipal.Children.Add(new Espera
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            });

            Content = gridPrincipal;
        }

        /// <summary>
        /// Tablet cell, chosen by the OnIdiom template in InitializeComponent and called for each
        /// cell the ListView builds; with RecycleElement those cells are then rebound to other
        /// items. The outer grid has a star row for the content and a 1-unit absolute row for a
        /// white BoxView separator. The inner grid holds two Auto rows, each a grid of four equal
        /// star columns. The first row has name and code across columns 0 to 2 and the price table
        /// in column 3; the second has quantity, unit price, discount and final price in columns 0
        /// to 3.
        /// </summary>
        private object CriarTemplateTablet()
        {
            return new ViewCell
            {
                View = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength (1, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength (1, GridUnitType.Absolute) }
                    },
                    Children =
                    {
                        new Grid
                        {
                            // Not wrapped in InCell, so it keeps the default row 0 and column 0 of
                            // the outer grid. Its top margin of 5 spaces each item away from the
                            // separator of the item above.
                            Margin = new Thickness(0, 5, 0, 0),
                            RowDefinitions =
                            {
                                new RowDefinition { Height = new GridLength (1, GridUnitType.Auto) },
                                new RowDefinition { Height = new GridLength (1, GridUnitType.Auto) }
                            },
                            Children =
                            {
                                InCell(new Grid
                                {
                                    ColumnDefinitions =
                                    {
                                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) }
                                    },
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    Children =
                                    {
                                        InCell(new StackLayout
                                        {
                                            Orientation = StackOrientation.Vertical,
                                            HorizontalOptions = LayoutOptions.Start,
                                            Margin = new Thickness(5, 0, 0, 0),
                                            Children =
                                            {
                                                WithBinding(new Label
                                                {
                                                    VerticalTextAlignment = TextAlignment.Center,
                                                    WidthRequest = 300,
                                                    TextColor = Color.FromHex("#004D93"),
                                                    LineBreakMode = LineBreakMode.TailTruncation,
                                                    HorizontalTextAlignment = TextAlignment.Start,
                                                    FontSize = 14
                                                }, Label.TextProperty, "Nome_Completo"),
                                                WithBinding(new Label
                                                {
                                                    VerticalTextAlignment = TextAlignment.Center,
                                                    TextColor = Color.FromHex("#9BBFE7"),
                                                    HorizontalTextAlignment = TextAlignment.Start,
                                                    VerticalOptions = LayoutOptions.Center,
                                                    LineBreakMode = LineBreakMode.TailTruncation,
                                                    HorizontalOptions = LayoutOptions.Start,
                                                    FontSize = 14
                                                }, Label.TextProperty, "Codigo_Completo")
                                            }
                                        }, 0, 0, 3),
                                        InCell(new StackLayout
                                        {
                                            Orientation = StackOrientation.Vertical,
                                            HorizontalOptions = LayoutOptions.Start,
                                            Margin = new Thickness(-5, 0, 0, 0),
                                            Children =
                                            {
                                                new Label
                                                {
                                                    // This header and the bound Nome_Tabela_Preco label
                                                    // form the column 3 entry of the first row. The
                                                    // stack's left margin of -5 pulls it five units into
                                                    // column 2's space.
                                                    Text = "Tabela",
                                                    VerticalTextAlignment = TextAlignment.Center,
                                                    TextColor = Color.FromHex("#666666"),
                                                    HorizontalTextAlignment = TextAlignment.Center,
                                                    FontSize = 14
                                                },
                                                WithBinding(new Label
                                                {
                                                    VerticalTextAlignment = TextAlignment.Center,
                                                    Margin = new Thickness(0, 0, 0, 0),
                                                    TextColor = Color.FromHex("#333333"),
                                                    HorizontalTextAlignment = TextAlignment.Start,
                                                    LineBreakMode = LineBreakMode.WordWrap,
                                                    VerticalOptions = LayoutOptions.Center,
                                                    HorizontalOptions = LayoutOptions.Start,
                                                    FontSize = 14
                                                }, Label.TextProperty, "Nome_Tabela_Preco")
                                            }
                                        }, 0, 3)
                                    }
                                }, 0, 0),
                                InCell(new Grid
                                {
                                    Margin = new Thickness(5, 0, 5, 0),
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    ColumnDefinitions =
                                    {
                                        new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) }
                                    },
                                    Children =
                                    {
                                        InCell(new StackLayout
                                        {
                                            Orientation = StackOrientation.Vertical,
                                            HorizontalOptions = LayoutOptions.Start,
                                            VerticalOptions = LayoutOptions.Start,
                                            Children =
                                            {
                                                InCell(new CachedImage
                                                {
                                                    Source = ImageSource.FromFile("produtoazul.png"),
                                                    WidthRequest = 25,
                                                    HeightRequest = 20,
                                                    Margin = new Thickness(0,0,0,0),
                                                    VerticalOptions = LayoutOptions.Center,
                                                    HorizontalOptions = LayoutOptions.Center,
                                                }, 0, 0),
                                                new Label
                                                {
                                                    Text = "x",
                                                    VerticalTextAlignment = TextAlignment.Center,
                                                    TextColor = Color.FromHex("#666666"),
                                                    HorizontalTextAlignment = TextAlignment.Start,
                                                    VerticalOptions = LayoutOptions.Center,
                                                    HorizontalOptions = LayoutOptions.Start,
                                                    LineBreakMode = LineBreakMode.WordWrap,
                                                    Margin=new Thickness(2,0,2,0),
                                                    FontSize = 12
                                                },
                                                WithBinding(new Label
                                                {
                                                VerticalTextAlignment = TextAlignment.Center,
                                                TextColor = Color.FromHex("#333333"),
                                                HorizontalTextAlignment = TextAlignment.Center,
                                                FontSize = 14,
                                                VerticalOptions = LayoutOptions.Start,
                                                }, Label.TextProperty, "Quantidade_Formatada"),
                                            }
                                        }, 0, 0),
                                        InCell(new StackLayout
                                        {
                                            Orientation = StackOrientation.Vertical,
                                            HorizontalOptions = LayoutOptions.Start,
                                            VerticalOptions = LayoutOptions.Start,
                                            Children =
                                            {
                                                new Label
                                                {
                                                    // Discount is declared second but lands in column 2.
                                                    // The InCell arguments, not the order in Children,
                                                    // fix the column, so the row reads quantity, unit
                                                    // price, discount, final price.
                                                    Text = "Desc.",
                                                    VerticalTextAlignment = TextAlignment.Center,
                                                    TextColor = Color.FromHex("#333333"),
                                                    HorizontalTextAlignment = TextAlignment.Center,
                                                    VerticalOptions = LayoutOptions.Start,
                                                    FontSize = 14
                                                },
                                                WithBinding(new Label
                                                {
                                                    VerticalTextAlignment = TextAlignment.Center,
                                                    TextColor = Color.FromHex("#666666"),
                                                    HorizontalTextAlignment = TextAlignment.Start,
                                                    LineBreakMode = LineBreakMode.WordWrap,
                                                    VerticalOptions = LayoutOptions.Center,
                                                    HorizontalOptions = LayoutOptions.Start,
                                                    FontSize = 14
                                                }, Label.TextProperty, "Desconto_Formatado")
                                            }
                                        }, 0, 2),
                                        InCell(new StackLayout
                                        {
                                            Orientation = StackOrientation.Vertical,
                                            HorizontalOptions = LayoutOptions.Start,
                                            VerticalOptions = LayoutOptions.Start,
                                            Children =
                                            {
                                                new Label
                                                {
                                                    // Unit price, placed in column 1 by the InCell call
                                                    // that closes this stack.
                                                    Text = "Unit. R$",
                                                    VerticalTextAlignment = TextAlignment.Center,
                                                    TextColor = Color.FromHex("#004D93"),
                                                    HorizontalTextAlignment = TextAlignment.Center,
                                                    VerticalOptions = LayoutOptions.Start,
                                                    FontSize = 14
                                                },
                                                WithBinding(new Label
                                                {
                                                    VerticalTextAlignment = TextAlignment.Center,
                                                    VerticalOptions = LayoutOptions.Center,
                                                    TextColor = Color.FromHex("#9BBFE7"),
                                                    HorizontalTextAlignment = TextAlignment.Start,
                                                    LineBreakMode =LineBreakMode.WordWrap,
                                                    HorizontalOptions = LayoutOptions.Start,
                                                    FontSize = 14
                                                }, Label.TextProperty, "Preco_Unitario_Formatado")
                                            }
                                        }, 0, 1),
                                        InCell(new StackLayout
                                        {
                                            Orientation = StackOrientation.Vertical,
                                            HorizontalOptions = LayoutOptions.Start,
                                            VerticalOptions = LayoutOptions.Start,
                                            Children =
                                            {
                                                new Label
                                                {
                                                    // Final price in column 3, the last of four star
                                                    // columns that each take a quarter of the row width.
                                                    Text = "R$",
                                                    VerticalTextAlignment = TextAlignment.Center,
                                                    TextColor = Color.FromHex("#33691E"),
                                                    HorizontalTextAlignment = TextAlignment.Center,
                                                    VerticalOptions = LayoutOptions.Start,
                                                    FontSize = 14
                                                },
                                                WithBinding(new Label
                                                {
                                                    VerticalTextAlignment = TextAlignment.Center,
                                                    HorizontalTextAlignment = TextAlignment.Start,
                                                    TextColor = Color.FromHex("#8BC34A"),
                                                    LineBreakMode = LineBreakMode.WordWrap,
                                                    VerticalOptions = LayoutOptions.Center,
                                                    HorizontalOptions = LayoutOptions.Start,
                                                    FontSize = 14
                                                }, Label.TextProperty, "Preco_Final_Formatado")
                                            }
                                        }, 0, 3)
                                    }
                                }, 1, 0)
                            }

                        },
                        InCell(new BoxView
                        {
                            HeightRequest =1,
                            BackgroundColor=Color.FromRgba(255,255,255,255),
                            Margin=new Thickness(5,0)
                        }, 1, 0)
                    }
                }
            };
        }

        /// <summary>
        /// Binds path against the object's BindingContext, which for a template cell is the list
        /// item. It returns the same object so the call can sit inside a collection initializer.
        /// Example: WithBinding(new Label{...}, Label.TextProperty, "Nome_Completo") yields that
        /// label showing the item's Nome_Completo.
        /// </summary>
        private static T WithBinding<T>(T bindable, BindableProperty property, string path) where T : BindableObject
        {
            bindable.SetBinding(property, path);
            return bindable;
        }

        /// <summary>
        /// Sets the Grid.Row, Grid.Column and Grid.ColumnSpan attached properties and returns the
        /// view for inline use. These values take effect only when the view's parent is a Grid.
        /// columnSpan defaults to 1, so every call also resets any span set earlier. Example:
        /// InCell(stack, 0, 0, 3) puts stack in row 0, spanning columns 0, 1 and 2 of a four-column
        /// grid.
        /// </summary>
        private static T InCell<T>(T view, int row, int column, int columnSpan = 1) where T : BindableObject
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            Grid.SetColumnSpan(view, columnSpan);
            return view;
        }

		/// <summary>
		/// Phone cell. Labels that need bindings are created and bound first, then placed in a
		/// layout written with Grid collection initializers. Inside a Grid's Children, { view, a, b
		/// } calls Add(view, left, top), so the first number is the column and the second the row:
		/// { tabelaPrecoLabel, 1, 0 } means column 1, row 0. The content grid has three Auto rows:
		/// name and code; discount and quantity; final price, price table and unit price.
		/// </summary>
		object CriarTemplateCelular() 
		{
			// Colors are given as RGB bytes here and as hex strings in the desktop cell.
			// FromRgb(102,102,102) equals #666666 because 102 is 0x66, and 51 is 0x33, so both
			// cells use the same shades.
			var nomeLabel = new Label
			{
				VerticalTextAlignment=TextAlignment.Start,
				TextColor=Color.FromRgb(102,102,102),
				HorizontalTextAlignment=TextAlignment.Start,
				FontSize=12,
				LineBreakMode=LineBreakMode.TailTruncation,
				WidthRequest=210
			};
			nomeLabel.SetBinding(Label.TextProperty, "Nome_Completo");

			var codigoLabel = new Label
			{
				VerticalTextAlignment=TextAlignment.Start,
				TextColor=Color.FromRgb(51,51,51),
				HorizontalTextAlignment=TextAlignment.Start,
				LineBreakMode=LineBreakMode.WordWrap,
				VerticalOptions=LayoutOptions.Center,
				HorizontalOptions=LayoutOptions.Start,
				FontSize=12
			};
			codigoLabel.SetBinding(Label.TextProperty, "Codigo_Completo");

			var descontoLabel = new Label
			{
				VerticalTextAlignment=TextAlignment.Center,
				TextColor=Color.FromRgb(102,102,102),
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode=LineBreakMode.WordWrap,
				VerticalOptions=LayoutOptions.Center,
				HorizontalOptions=LayoutOptions.Start,
				FontSize=12
			};
			descontoLabel.SetBinding(Label.TextProperty, "Desconto_Formatado");

			// In this cell the quantity comes first, then the x, then the product icon. The tablet
			// cell orders them icon, x, quantity.
			var quantidadeLabel = new Label
			{
				VerticalTextAlignment=TextAlignment.Center,
				TextColor=Color.FromRgb(170,170,170),
				HorizontalTextAlignment=TextAlignment.Center,
				FontSize=12
			};
			quantidadeLabel.SetBinding(Label.TextProperty, "Quantidade_Formatada");

			// FromRgb(139,195,74) is #8BC34A (139 = 0x8B, 195 = 0xC3, 74 = 0x4A), the same green
			// the tablet and desktop cells use for the final price.
			var precoFinalLabel = new Label
			{
				VerticalTextAlignment=TextAlignment.Center,
				TextColor=Color.FromRgb(139,195,74),
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode=LineBreakMode.WordWrap,
				VerticalOptions=LayoutOptions.Center,
				HorizontalOptions=LayoutOptions.Start,
				FontSize=12
			};
			precoFinalLabel.SetBinding(Label.TextProperty, "Preco_Final_Formatado");

			var tabelaPrecoLabel = new Label
			{
				VerticalTextAlignment=TextAlignment.Center,
				Margin = new Thickness (0,0,0,0),
				TextColor=Color.FromRgb(51,51,51),
				HorizontalTextAlignment=TextAlignment.Start,
				LineBreakMode=LineBreakMode.WordWrap,
				VerticalOptions=LayoutOptions.Center,
				HorizontalOptions=LayoutOptions.Start,
				FontSize=12
			};
			tabelaPrecoLabel.SetBinding(Label.TextProperty, "Nome_Tabela_Preco");

			var precoUnitarioLabel = new Label
			{
				VerticalTextAlignment=TextAlignment.Center,
				TextColor=Color.FromRgb(155,191,231),
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode=LineBreakMode.WordWrap,
				VerticalOptions=LayoutOptions.Center,
				HorizontalOptions=LayoutOptions.Start,
				FontSize=12
			};
			precoUnitarioLabel.SetBinding(Label.TextProperty, "Preco_Unitario_Formatado");

			// The outer grid's first RowDefinition has the default star height. The second has
			// Height = 1, which converts implicitly to an absolute GridLength of one unit for the
			// separator.
			return new ViewCell
			{
				View = new Grid
				{
					Margin = new Thickness (10,0),
					RowDefinitions =
					{
						new RowDefinition { },
						new RowDefinition { Height = 1 }
					},

					Children = {
						new Grid
						{
							// Added with no coordinates, so this content grid sits in row 0,
							// column 0 of the outer grid.
							Margin = new Thickness (0,5,0,0),
							RowDefinitions =
							{
								new RowDefinition { Height = GridLength.Auto },
								new RowDefinition { Height = GridLength.Auto },
								new RowDefinition { Height = GridLength.Auto }
							},
							Children = {
								new StackLayout
								{
									// Added to the content grid without coordinates, so it lands
									// in row 0. It keeps name and code side by side, with the name
									// truncated at a width of 210.
									Orientation = StackOrientation.Horizontal,
									HorizontalOptions = LayoutOptions.Start,
									Margin = new Thickness (0,0,0,0),
									VerticalOptions = LayoutOptions.Start,
									Children = {
										nomeLabel,
										codigoLabel
									}
								},
								{
									new Grid()
									{
										// Two default ColumnDefinitions split this row in half:
										// discount at the start of column 0 and quantity aligned
										// to the end of column 1. The grid itself is added at
										// column 0, row 1.
										Margin = new Thickness (0,0,0,0),
										ColumnDefinitions = 
									    {
									        new ColumnDefinition { },
									        new ColumnDefinition { }
									    },

									    Children = {
											{
												new StackLayout
												{
													Orientation = StackOrientation.Horizontal,
													HorizontalOptions = LayoutOptions.Start,
													Children={
														new Label
														{
															Text="Desc.",
															VerticalTextAlignment=TextAlignment.Center,
															TextColor=Color.FromRgb(51,51,51),
											                HorizontalTextAlignment=TextAlignment.Center,
											                FontSize=12
														},
														descontoLabel
													}
												},
												0, 0
											},
											{
												new StackLayout{
													Orientation = StackOrientation.Horizontal,
													HorizontalOptions = LayoutOptions.End,
													Children={
														quantidadeLabel,
														new Label
														{
															Text="x",
															VerticalTextAlignment=TextAlignment.Center,
															TextColor=Color.FromRgb(102,102,102),
											                HorizontalTextAlignment=TextAlignment.Start,
											                FontSize=12,
														    LineBreakMode=LineBreakMode.WordWrap,
														    VerticalOptions=LayoutOptions.Center,
														    HorizontalOptions=LayoutOptions.Start,
															Margin = new Thickness (2,0,2,0)
														},
														new CachedImage
														{
															Source = "produtoazul.png",
											                WidthRequest=20,
											                HeightRequest=20,
															Margin = new Thickness (0,0,0,0),
											                VerticalOptions=LayoutOptions.Center,
											                HorizontalOptions=LayoutOptions.Center
														}
													}
												},
												1, 0
											}
										}
									},
									0, 1
								},
								{
									new Grid
									{
										 // Three equal columns for the last row, added at column
										 // 0, row 2: final price, then the price table name in
										 // column 1, then unit price.
										 Margin = new Thickness (0,0,0,0),
										ColumnDefinitions = 
									    {
									        new ColumnDefinition { },
									        new ColumnDefinition { },
									        new ColumnDefinition { }
									    },
										Children={
											{
												new StackLayout
												{
									                 Orientation = StackOrientation.Horizontal,
													 HorizontalOptions = LayoutOptions.Start,
									                 Margin = new Thickness (0,0,0,0),
													 Children={
														new Label 
														{
															Text = "R$",
															VerticalTextAlignment=TextAlignment.Center,
															TextColor=Color.FromRgb(51,105,30),
															HorizontalTextAlignment=TextAlignment.Center,
															FontSize=12
														},
														precoFinalLabel,
									                 }
												},
												0, 0
											},
											{ tabelaPrecoLabel, 1, 0 },
											{
												new StackLayout
												{
													// HorizontalOptions End pushes the unit price
													// against the right edge of column 2.
													Orientation = StackOrientation.Horizontal,
													Margin = new Thickness (0,0,0,0),
													HorizontalOptions=LayoutOptions.End,
													Children = {
														new Label
														{
															Text = "Unit. R$",
															VerticalTextAlignment=TextAlignment.Center,
															TextColor=Color.FromRgb(0,77,147),
															HorizontalTextAlignment=TextAlignment.Center,
															FontSize=12
														},
														precoUnitarioLabel
													}
												},
												2, 0
											}
										}
									},
									0, 2
								}
							}
						},
						{
							new Grid
							{
								// new Color(1,1,1,1) takes components from 0 to 1, so this
								// 1-unit-high grid is opaque white. Placed at column 0, row 1 of
								// the outer grid, it fills the separator row.
								HeightRequest=1,
								BackgroundColor=new Color(1,1,1,1),
							},
							0, 1
						}

					}
				}
			};
		}

        /// <summary>
        /// Desktop cell. Each call makes a new ProdutoItemTemplate, which holds no fields, so every
        /// cell gets its own view tree.
        /// </summary>
        private object CriarTemplateDesktop() => new ProdutoItemTemplate().LoadDataTemplate();

		private sealed partial class ProdutoItemTemplate
		{
			/// <summary>
			/// Builds the cell step by step with explicit Grid.SetRow and Grid.SetColumn calls
			/// instead of collection initializers. The content grid has four Auto rows: name and
			/// code; discount with quantity; final price with unit price; and the price table name
			/// alone in row 3. The phone cell differs here, placing the table name in the middle
			/// column of the price row.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var nomeLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Start,
					TextColor = Color.FromHex("#666666"),
					HorizontalTextAlignment = TextAlignment.Start,
					FontSize = 12,
					LineBreakMode = LineBreakMode.TailTruncation,
					WidthRequest = 210
				};
				nomeLabel.SetBinding(Label.TextProperty, "Nome_Completo");

				var codigoLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Start,
					TextColor = Color.FromHex("#333333"),
					HorizontalTextAlignment = TextAlignment.Start,
					LineBreakMode = LineBreakMode.WordWrap,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					FontSize = 12
				};
				codigoLabel.SetBinding(Label.TextProperty, "Codigo_Completo");

				var nomeLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.Start,
					Margin = new Thickness(0, 0, 0, 0),
					VerticalOptions = LayoutOptions.Start
				};
				nomeLayout.Children.Add(nomeLabel);
				nomeLayout.Children.Add(codigoLabel);

				var descontoHeaderLabel = new Label
				{
					Text = "Desc.",
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex("#333333"),
					HorizontalTextAlignment = TextAlignment.Center,
					FontSize = 12
				};

				var descontoLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex("#666666"),
					HorizontalTextAlignment = TextAlignment.Start,
					LineBreakMode = LineBreakMode.WordWrap,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					FontSize = 12
				};
				descontoLabel.SetBinding(Label.TextProperty, "Desconto_Formatado");

				var descontoLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.Start
				};
				// The column set here takes effect once the stack is added to the two-column
				// descontoQuantidadeGrid below: discount goes on the left in column 0 and quantity
				// on the right in column 1.
				Grid.SetColumn(descontoLayout, 0);
				descontoLayout.Children.Add(descontoHeaderLabel);
				descontoLayout.Children.Add(descontoLabel);

				var quantidadeLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex("#AAAAAA"),
					HorizontalTextAlignment = TextAlignment.Center,
					FontSize = 12
				};
				quantidadeLabel.SetBinding(Label.TextProperty, "Quantidade_Formatada");

				var vezesLabel = new Label
				{
					Text = "x",
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex("#666666"),
					HorizontalTextAlignment = TextAlignment.Start,
					LineBreakMode = LineBreakMode.WordWrap,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					FontSize = 12,
					Margin = new Thickness(2, 0, 2, 0)
				};

				// The file name is converted through FFImageLoading's ImageSourceConverter here,
				// while the phone cell assigns the same string straight to Source.
				var produtoImage = new CachedImage
				{
					Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("produtoazul.png"),
					WidthRequest = 20,
					HeightRequest = 20,
					Margin = new Thickness(0, 0, 0, 0),
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center
				};
				Grid.SetRow(produtoImage, 0);

				var quantidadeLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.End
				};
				Grid.SetColumn(quantidadeLayout, 1);
				quantidadeLayout.Children.Add(quantidadeLabel);
				quantidadeLayout.Children.Add(vezesLabel);
				quantidadeLayout.Children.Add(produtoImage);

				var descontoQuantidadeGrid = new Grid
				{
					Margin = new Thickness(0, 0, 0, 0)
				};
				// Row 1 of the content grid. nomeLayout has no SetRow call, so it stays in the
				// default row 0.
				Grid.SetRow(descontoQuantidadeGrid, 1);
				descontoQuantidadeGrid.ColumnDefinitions.Add(new ColumnDefinition());
				descontoQuantidadeGrid.ColumnDefinitions.Add(new ColumnDefinition());
				descontoQuantidadeGrid.Children.Add(descontoLayout);
				descontoQuantidadeGrid.Children.Add(quantidadeLayout);

				var precoFinalHeaderLabel = new Label
				{
					Text = "R$",
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex("#33691E"),
					HorizontalTextAlignment = TextAlignment.Center,
					FontSize = 12
				};

				var precoFinalLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex("#8BC34A"),
					HorizontalTextAlignment = TextAlignment.Start,
					LineBreakMode = LineBreakMode.WordWrap,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					FontSize = 12
				};
				precoFinalLabel.SetBinding(Label.TextProperty, "Preco_Final_Formatado");

				var precoFinalLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.Start,
					Margin = new Thickness(0, 0, 0, 0)
				};
				Grid.SetColumn(precoFinalLayout, 0);
				precoFinalLayout.Children.Add(precoFinalHeaderLabel);
				precoFinalLayout.Children.Add(precoFinalLabel);

				var precoUnitarioHeaderLabel = new Label
				{
					Text = "Unit. R$",
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex("#004D93"),
					HorizontalTextAlignment = TextAlignment.Center,
					FontSize = 12
				};

				var precoUnitarioLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					TextColor = Color.FromHex("#9BBFE7"),
					HorizontalTextAlignment = TextAlignment.Start,
					LineBreakMode = LineBreakMode.WordWrap,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					FontSize = 12
				};
				precoUnitarioLabel.SetBinding(Label.TextProperty, "Preco_Unitario_Formatado");

				var precoUnitarioLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Margin = new Thickness(0, 0, 0, 0),
					HorizontalOptions = LayoutOptions.End
				};
				Grid.SetColumn(precoUnitarioLayout, 1);
				precoUnitarioLayout.Children.Add(precoUnitarioHeaderLabel);
				precoUnitarioLayout.Children.Add(precoUnitarioLabel);

				var precosGrid = new Grid
				{
					Margin = new Thickness(0, 0, 0, 0)
				};
				// Row 2 of the content grid: final price in column 0 at the start and unit price
				// in column 1 at the end, across two equal columns.
				Grid.SetRow(precosGrid, 2);
				precosGrid.ColumnDefinitions.Add(new ColumnDefinition());
				precosGrid.ColumnDefinitions.Add(new ColumnDefinition());
				precosGrid.Children.Add(precoFinalLayout);
				precosGrid.Children.Add(precoUnitarioLayout);

				var tabelaPrecoLabel = new Label
				{
					VerticalTextAlignment = TextAlignment.Center,
					Margin = new Thickness(0, 0, 0, 0),
					TextColor = Color.FromHex("#333333"),
					HorizontalTextAlignment = TextAlignment.Start,
					LineBreakMode = LineBreakMode.WordWrap,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Start,
					FontSize = 12
				};
				tabelaPrecoLabel.SetBinding(Label.TextProperty, "Nome_Tabela_Preco");
				// Row 3 holds the price table name on its own, below both price values.
				Grid.SetRow(tabelaPrecoLabel, 3);

				var conteudoGrid = new Grid
				{
					Margin = new Thickness(0, 5, 0, 0)
				};
				// Each Auto row sizes to its content, so the cell height follows the text, which
				// the ListView's HasUnevenRows setting allows.
				conteudoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				conteudoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				conteudoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				conteudoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				conteudoGrid.Children.Add(nomeLayout);
				conteudoGrid.Children.Add(descontoQuantidadeGrid);
				conteudoGrid.Children.Add(precosGrid);
				conteudoGrid.Children.Add(tabelaPrecoLabel);

				var separador = new Grid
				{
					HeightRequest = 1,
					BackgroundColor = Color.FromHex("#FFFFFF")
				};
				// Row 1 of itemGrid, whose second RowDefinition is fixed at one unit, so this
				// white grid draws the separator line.
				Grid.SetRow(separador, 1);

				var itemGrid = new Grid
				{
					Margin = new Thickness(10, 0)
				};
				itemGrid.RowDefinitions.Add(new RowDefinition());
				// new GridLength(1) is an absolute height of one unit. The first row keeps the
				// default star height and takes the rest of the cell.
				itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
				itemGrid.Children.Add(conteudoGrid);
				itemGrid.Children.Add(separador);

				var cell = new ViewCell
				{
					View = itemGrid
				};
				return cell;
			}
		}
    }
}
