/*
 * Shows a grouped, pageable list from ContasQuitadasViewModel, with two pickers bound to Filiais
 * and PagarReceberTipos, a totals footer and an item template chosen per device idiom, all built
 * in code. Loads start on first appearance, from the toolbar button, from a picker change or from
 * pull-to-refresh, and all of them go through Filtrar_Interno. The list's ItemAppearing fetches
 * the next page when the last item shows. Both paths share one CancellationTokenSource field:
 * OnDisappearing cancels it, and each path clears it only while it still holds its own. Carregou
 * records whether a load has completed; it decides whether the page reloads on appearance and
 * gates the empty-list message.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using S9MobileViewApp.ViewModel;
using S9MobileViewApp.Exceptions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using S9MobileViewApp.Converters;
using S9MobileViewApp.Model;

namespace S9MobileViewApp.Pages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContasQuitadasPage : ContentPage {
        /// <summary>
        /// Set to true after ViewModel.Filtrar completes and back to false when a load fails after
        /// cancellation. OnAppearing reloads while it is false, and the empty-list view binds to it
        /// on the page itself, so each change raises OnPropertyChanged.
        /// </summary>
        public bool Carregou { get; private set; }
        /// <summary>
        /// Set once here and used as BindingContext, so the page's path-only bindings resolve
        /// against it; inside list cells they resolve against each item instead.
        /// </summary>
        public ContasQuitadasViewModel ViewModel { get; }
        /// <summary>
        /// Held by whichever of Filtrar_Interno or ItemAppearing is running. Null means neither is,
        /// and OnDisappearing cancels through it.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// InitializeComponent must run first because it creates the list stored in dg, which the
        /// next lines configure. Pull-to-refresh calls Filtrar_Interno directly rather than
        /// Filtrar, so it records no event.
        /// </summary>
        public ContasQuitadasPage(ContasQuitadasViewModel viewModel) {
            InitializeComponent();
            ViewModel = viewModel;
            BindingContext = ViewModel;
            dg.IsPullToRefreshEnabled = true;
            dg.RefreshCommand = new Command(() => {
                Filtrar_Interno();
            });
        }
        /// <summary>
        /// If the view model call throws after this cancellation, the load ends with Carregou
        /// false, so the page loads again when it reappears. The cancelled source stays in the
        /// field until that run's finally clears it; meanwhile Filtrar_Interno may start a new
        /// load, but ItemAppearing may not.
        /// </summary>
        protected override void OnDisappearing() {
            base.OnDisappearing();
            cancellationTokenSource?.Cancel();
        }

        /// <summary>
        /// Loads only while Carregou is false, which holds before the first successful load and
        /// after a cancelled one. Otherwise a page shown again keeps its current list.
        /// </summary>
        protected override void OnAppearing() {
            base.OnAppearing();
            if (!Carregou) {
                Filtrar_Interno();
            }
        }
        /// <summary>
        /// Handler for the toolbar button and both pickers. Filtrar_Interno is async void, so it
        /// returns at its first await. The event is therefore recorded without waiting for the
        /// load, and it is recorded even when the load was skipped because one was already running.
        /// </summary>
        private void Filtrar(object sender, EventArgs e) {
            Filtrar_Interno();
            this.Registrar_Evento("Atualizou dados");
        }

        /// <summary>
        /// Async void, so callers cannot await it, and every outcome is handled inside. The catch
        /// filters are tried in order. An exception that ExceptionPermitida accepts is dropped
        /// silently and leaves Carregou unchanged, even if the load was cancelled. Next, a
        /// cancelled load resets Carregou. Next, ExceptionSemAcesso selects the connection-lost
        /// alert. Anything else shows its own message.
        /// </summary>
        private async void Filtrar_Interno() {
            // A token source that is not cancelled marks a load in progress, and the same field is
            // shared with paging, so a refresh or filter started while a page loads is ignored.
            if (cancellationTokenSource != null && !cancellationTokenSource.IsCancellationRequested) {
                // This early return leaves dg.IsRefreshing as the gesture set it; the finally of
                // whichever run holds the field turns it off.
                return;
            }
            // The local copy lets the catch filter and the finally test this run's own source,
            // even after a later load has replaced the field.
            var cancelamento = cancellationTokenSource = new CancellationTokenSource();
            try {
                await ViewModel.Filtrar(cancelamento.Token);
                // Raised by hand because Carregou is a plain property; the empty-state binding
                // listens to the page through source: this.
                Carregou = true;
                OnPropertyChanged(nameof(Carregou));
            }
            catch (Exception ex) when (ex.ExceptionPermitida()) {
            }
            catch (Exception) when (cancelamento.IsCancellationRequested) {
                // Resetting to false lets OnAppearing load again, for example after the user
                // leaves mid-load and OnDisappearing cancels.
                Carregou = false;
                OnPropertyChanged(nameof(Carregou));
            }
            catch (Exception ex) when (ex.ExceptionSemAcesso()) {
                // For anything ExceptionSemAcesso matches, this fixed text is shown instead of the
                // exception's own message.
                await this.DisplayAlert("A conexão com o servidor foi perdida.");
            }
            catch (Exception ex) {
                await this.DisplayAlert(ex.Message);
            }
            finally {
                // Clearing it even after a failure lets later loads start; a newer load keeps its own.
                if (cancellationTokenSource == cancelamento)
                    cancellationTokenSource = null;
                // Runs for every outcome, so the pull-to-refresh spinner stops even after an alert
                // has been shown and closed.
                dg.IsRefreshing = false;
            }
        }

        /// <summary>
        /// Paging reuses cancellationTokenSource, so while a page is being fetched Filtrar_Interno
        /// returns early and OnDisappearing cancels the fetch too. The last-item test happens
        /// before the delay and is not repeated after it.
        /// </summary>
        private async void ItemAppearing(object sender, ItemVisibilityEventArgs e) {
            // Caso seja o último item da lista então carregada em tela e se existir uma próxima página
            if (e.Item == ViewModel.Ultimo_Item_Lista && ViewModel.Tem_Proxima_Pagina) {
                // Aguarda 200ms. Caso mais algum item já for invocado este método novamente, então o efeito do Delay é cancelado.
                // O efeito somente fica quando o usuário demora ao rolar a tela para visualizar o último item da lista (quando o item carrega).
                await Task.Delay(200);
                // Cancela a execução caso já esteja executando outra instância deste método
                if (cancellationTokenSource != null) {
                    // Unlike Filtrar_Interno, this test also blocks on a cancelled source, so no
                    // page is fetched until the cancelled run's finally clears the field.
                    return;
                }

                // No await lies between the check above and this assignment. Of several calls
                // resuming from the delay, the first to get here takes the field, and the rest
                // return at the check.
                var cancelamento = cancellationTokenSource = new CancellationTokenSource();
                try {
                    // A cancelled fetch is dropped silently here and, unlike a load, leaves
                    // Carregou alone.
                    await ViewModel.ProximaPagina(cancelamento.Token);
                }
                catch (Exception ex) when (ex.ExceptionPermitida()) {
                }
                catch (Exception) when (cancelamento.IsCancellationRequested) {
                }
                catch (Exception ex) when (ex.ExceptionSemAcesso()) {
                    await this.DisplayAlert("A conexão com o servidor foi perdida.");
                }
                catch (Exception ex) {
                    await this.DisplayAlert(ex.Message);
                }
                finally {
                    // Same ownership test as in Filtrar_Interno: a load that replaced the field
                    // after a cancellation keeps it.
                    if (cancellationTokenSource == cancelamento)
                        cancellationTokenSource = null;
                    // Also stops a pull-to-refresh spinner whose refresh was skipped because this
                    // fetch held the field.
                    dg.IsRefreshing = false;
                }
            }
        }

        /// <summary>
        /// Assigned in InitializeComponent to the grouped ListView. The constructor sets up
        /// pull-to-refresh on it, and both loaders stop its spinner.
        /// </summary>
        private ListView dg;

        /// <summary>
        /// Builds the page in code. It holds a filter grid of two pickers whose
        /// SelectedIndexChanged calls Filtrar, the grouped list over Lista with an item template
        /// picked by OnIdiom, and a footer for Total_Contas and Valor_Quitado_Somado. The
        /// empty-list message sits inside two nested ContentViews, so three bindings must all allow
        /// it: Carregou on the page, Working through ConverterInverteBooleano, and Lista.Count
        /// through ConverterSeIgual with parameter 0. Espera is added after the main stack in the
        /// same grid cell, so it draws over it. In the footer, OnIdiom puts each caption above its
        /// value on phones and beside it elsewhere.
        /// </summary>
        private void InitializeComponent() {
            var conversorSeIgual = new ConverterSeIgual();
            var conversorInverteBooleano = new ConverterInverteBooleano();
            var templateTablet = new DataTemplate(new ContaQuitadaTabletTemplate().LoadDataTemplate);
            var templateDesktop = new DataTemplate(CarregarTemplateDesktop);
            var templateCelular = new DataTemplate(CarregarTemplateCelular);

            var recursos = new ResourceDictionary();
            Resources = recursos;
            recursos.Add("Zero", 0);
            recursos.Add("ConverterCorPositivaNegativa", new ConverterCorPositivaNegativa());
            recursos.Add("Visivel_Se_Igual", conversorSeIgual);
            recursos.Add("Visivel_Se_Diferente", new ConverterSeDiferente());
            recursos.Add("ConverterInverteBooleano", conversorInverteBooleano);
            recursos.Add("Template_Tablet", templateTablet);
            recursos.Add("Template_Desktop", templateDesktop);
            recursos.Add("Template_Celular", templateCelular);

            BackgroundColor = Color.FromHex("#ECF0F1");
            Title = "Contas Quitadas Hoje";
            Resources = recursos;

            var atualizar = new ToolbarItem {
                Name = "Atualizar",
                Order = ToolbarItemOrder.Primary,
                Priority = 1,
                Icon = "trocar.png"
            };
            atualizar.Activated += Filtrar;
            ToolbarItems.Add(atualizar);

            var pilha = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Filtros
            var gradeFiltros = new Grid { VerticalOptions = LayoutOptions.Start };
            gradeFiltros.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gradeFiltros.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gradeFiltros.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var comboFilial = new Combobox();
            comboFilial.SetBinding(Combobox.ItemsSourceProperty, new Binding("Filiais"));
            comboFilial.SetBinding(Combobox.SelectedItemProperty, new Binding("Filial"));
            comboFilial.SelectedIndexChanged += Filtrar;
            comboFilial.Margin = new Thickness(0, 0, 0, 0);
            comboFilial.SetValue(Picker.TextColorProperty, Color.FromHex("#233140"));
            comboFilial.BackgroundColor = Color.FromHex("#CCCCCC");
            comboFilial.HeightRequest = new OnIdiom<double> { Phone = 50, Tablet = 60, Desktop = 60 };
            comboFilial.SetValue(Combobox.FontSizeProperty, (double)new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 });
            gradeFiltros.Children.Add(comboFilial);

            var comboPagarReceber = new Combobox();
            comboPagarReceber.SetBinding(Combobox.ItemsSourceProperty, new Binding("PagarReceberTipos"));
            comboPagarReceber.SetBinding(Combobox.SelectedItemProperty, new Binding("PagarReceber"));
            comboPagarReceber.SelectedIndexChanged += Filtrar;
            comboPagarReceber.Margin = new Thickness(0, -6, 0, 0);
            comboPagarReceber.SetValue(Picker.TextColorProperty, Color.FromHex("#233140"));
            comboPagarReceber.BackgroundColor = Color.FromHex("#CCCCCC");
            Grid.SetRow(comboPagarReceber, 1);
            comboPagarReceber.SetValue(Combobox.FontSizeProperty, (double)new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 });
            comboPagarReceber.HeightRequest = new OnIdiom<double> { Phone = 50, Tablet = 60, Desktop = 60 };
            gradeFiltros.Children.Add(comboPagarReceber);
            pilha.Children.Add(gradeFiltros);

            // Lista
            var gradeLista = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };

            var carregou = new ContentView();
            carregou.SetBinding(VisualElement.IsVisibleProperty, new Binding("Carregou", source: this));

            var ocioso = new ContentView();
            ocioso.SetBinding(VisualElement.IsVisibleProperty, new Binding("Working", converter: conversorInverteBooleano));

            var gradeVazia = new Grid();
            gradeVazia.SetBinding(VisualElement.IsVisibleProperty, new Binding("Lista.Count", converter: conversorSeIgual, converterParameter: 0));
            gradeVazia.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gradeVazia.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var imagemVazia = new CachedImage {
                DownsampleToViewSize = true,
                Source = "sadphone.png",
                WidthRequest = 100,
                HeightRequest = 173,
                Margin = new Thickness(10, 100, 0, 20),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Opacity = 0.2
            };
            Grid.SetRow(imagemVazia, 0);
            gradeVazia.Children.Add(imagemVazia);

            var textoVazio = new Label {
                Text = "Não existem informações lançadas.",
                FontSize = 14,
                TextColor = Color.FromHex("#999999"),
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(textoVazio, 1);
            gradeVazia.Children.Add(textoVazio);

            ocioso.Content = gradeVazia;
            carregou.Content = ocioso;
            gradeLista.Children.Add(carregou);

            var lista = new ListView(ListViewCachingStrategy.RecycleElement);
            lista.SetBinding(ListView.ItemsSourceProperty, new Binding("Lista"));
            lista.Margin = new Thickness(5, -5, 5, 5);
            lista.IsGroupingEnabled = true;
            lista.GroupDisplayBinding = new Binding("Key");
            lista.SeparatorVisibility = SeparatorVisibility.None;
            lista.BackgroundColor = Color.Transparent;
            lista.HasUnevenRows = true;
            lista.ItemAppearing += ItemAppearing;
            lista.GroupHeaderTemplate = new DataTemplate(CarregarCabecalhoGrupo);
            lista.ItemTemplate = new OnIdiom<DataTemplate> { Phone = templateCelular, Tablet = templateTablet, Desktop = templateDesktop };
            dg = lista;
            gradeLista.Children.Add(lista);
            pilha.Children.Add(gradeLista);

            // Rodapé
            var rodape = new Grid {
                BackgroundColor = Color.FromHex("#233140"),
                VerticalOptions = LayoutOptions.End,
                HeightRequest = new OnIdiom<double> { Phone = 50, Tablet = 70, Desktop = 70 }
            };
            rodape.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rodape.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            rodape.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            rodape.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var gradeContas = new Grid {
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(5, 0, 5, 0),
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.FromHex("#233140")
            };
            Grid.SetColumn(gradeContas, 0);
            gradeContas.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gradeContas.ColumnDefinitions.Add(new ColumnDefinition());

            var imagemContas = new CachedImage {
                DownsampleToViewSize = true,
                Source = "contaspagas.png",
                Margin = new Thickness(10, 5, 10, 5),
                VerticalOptions = LayoutOptions.Center,
                Opacity = 0.3,
                WidthRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 },
                HeightRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 }
            };
            Grid.SetRow(imagemContas, 0);
            gradeContas.Children.Add(imagemContas);

            var gradeContasTextos = new Grid {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 20, 0), Desktop = new Thickness(0, 0, 20, 0) }
            };
            Grid.SetColumn(gradeContasTextos, 1);
            gradeContasTextos.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gradeContasTextos.RowDefinitions.Add(new RowDefinition());
            gradeContasTextos.ColumnDefinitions.Add(new ColumnDefinition());
            gradeContasTextos.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var tituloContas = new Label {
                Text = "Conta(s)",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#9BBFE7"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = new OnIdiom<double> { Phone = 12, Tablet = 20, Desktop = 20 },
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 0, 10), Desktop = new Thickness(0, 0, 0, 10) }
            };
            Grid.SetColumn(tituloContas, new OnIdiom<int> { Phone = 1, Tablet = 0, Desktop = 0 });
            Grid.SetRow(tituloContas, new OnIdiom<int> { Phone = 0, Tablet = 1, Desktop = 1 });
            gradeContasTextos.Children.Add(tituloContas);

            var totalContas = new Label {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 },
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 0, 10), Desktop = new Thickness(0, 0, 0, 10) }
            };
            totalContas.SetBinding(Label.TextProperty, new Binding("Total_Contas"));
            Grid.SetColumn(totalContas, 1);
            Grid.SetRow(totalContas, 1);
            gradeContasTextos.Children.Add(totalContas);
            gradeContas.Children.Add(gradeContasTextos);
            rodape.Children.Add(gradeContas);

            var separador = new Grid {
                BackgroundColor = Color.FromHex("#15202B"),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill
            };
            Grid.SetColumn(separador, 1);
            rodape.Children.Add(separador);

            var gradeValor = new Grid {
                Margin = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.FromHex("#233140"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(gradeValor, 2);
            gradeValor.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gradeValor.ColumnDefinitions.Add(new ColumnDefinition());

            var imagemValor = new CachedImage {
                DownsampleToViewSize = true,
                Source = "totaldinheiro.png",
                Margin = new Thickness(10, 5, 10, 5),
                Opacity = 0.3,
                WidthRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 },
                HeightRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 }
            };
            Grid.SetRow(imagemValor, 0);
            gradeValor.Children.Add(imagemValor);

            var gradeValorTextos = new Grid {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 20, 0), Desktop = new Thickness(0, 0, 20, 0) }
            };
            Grid.SetColumn(gradeValorTextos, 1);
            gradeValorTextos.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gradeValorTextos.RowDefinitions.Add(new RowDefinition());
            gradeValorTextos.ColumnDefinitions.Add(new ColumnDefinition());
            gradeValorTextos.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var tituloValor = new Label {
                Text = "Total (R$)",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#8BC34A"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = new OnIdiom<double> { Phone = 12, Tablet = 20, Desktop = 20 },
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 0, 10), Desktop = new Thickness(0, 0, 0, 10) }
            };
            Grid.SetColumn(tituloValor, new OnIdiom<int> { Phone = 1, Tablet = 0, Desktop = 0 });
            Grid.SetRow(tituloValor, new OnIdiom<int> { Phone = 0, Tablet = 1, Desktop = 1 });
            gradeValorTextos.Children.Add(tituloValor);

            var valorQuitado = new Label {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 },
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 0, 10), Desktop = new Thickness(0, 0, 0, 10) }
            };
            valorQuitado.SetBinding(Label.TextProperty, new Binding("Valor_Quitado_Somado"));
            Grid.SetColumn(valorQuitado, 1);
            Grid.SetRow(valorQuitado, 1);
            gradeValorTextos.Children.Add(valorQuitado);
            gradeValor.Children.Add(gradeValorTextos);
            rodape.Children.Add(gradeValor);
            pilha.Children.Add(rodape);

            var gradePrincipal = new Grid();
            gradePrincipal.Children.Add(pilha);

            var espera = new Espera {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            gradePrincipal.Children.Add(espera);

            Content = gradePrincipal;
        }

		/// <summary>
		/// Builds one desktop list cell. DataTemplate calls this for each cell it creates, so every
		/// call returns a new ViewCell. Row 0 holds the content and row 1 a white separator. Column
		/// 0 is sized to the 100-wide colour block, and column 1 takes the rest.
		/// </summary>
		private object CarregarTemplateDesktop ()
		{
				var gridPrincipal = new Grid ();
				{
					gridPrincipal.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
					// One absolute unit tall, matching the separator's HeightRequest of 1.
					gridPrincipal.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Absolute) });

					gridPrincipal.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
					gridPrincipal.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });

					// The bottom margin of -6 lets the coloured block reach 6 units below row 0,
					// past the 1-unit separator row.
					var gridTipoConta = new Grid
					{
						WidthRequest = 100,
						Margin = new Thickness(0, 0, 0, -6),
					};
					// The background comes from the item's Tipo_Conta_Cores, the same property the
					// phone template uses as a text colour.
					gridTipoConta.SetBinding (Grid.BackgroundColorProperty, "Tipo_Conta_Cores");
					{
						var labelTipoConta = new Label
						{
							VerticalTextAlignment = TextAlignment.Center,
							TextColor = Color.FromRgba (255, 255, 255, 255),
							HorizontalTextAlignment = TextAlignment.Start,
							LineBreakMode = LineBreakMode.WordWrap,
							VerticalOptions = LayoutOptions.Center,
							HorizontalOptions = LayoutOptions.Center,
							FontSize = 14,
						};
						labelTipoConta.SetBinding (Label.TextProperty, "Tipo_Conta_Formatada");

						gridTipoConta.Children.Add (labelTipoConta);
					}

					gridPrincipal.Children.Add (gridTipoConta, 0, 0);
					// This is the same Pagar_Receber binding with parameter "R" that the tablet
					// block and the phone type label use, so all three templates show the type
					// under one condition.
					gridTipoConta.SetBinding (IsVisibleProperty, "Pagar_Receber", BindingMode.OneWay, new ConverterComparaValor () { ValorFalse = "False", ValorTrue = "True" }, "R");

					// The top margin of 9 sets the text down from the cell's upper edge; this grid
					// goes into column 1 when it is added at the end.
					var gridConteudo = new Grid { Margin = new Thickness(5, 9, 5, 0) };
					{
						gridConteudo.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
						gridConteudo.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });

						var gridDescricao = new Grid ();
						{
							gridDescricao.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
							gridDescricao.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });

							var stackDescricao = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness (0, 0, 0, 0) };
							stackDescricao.SetValue (Grid.ColumnProperty, 0);
							stackDescricao.SetValue (View.HorizontalOptionsProperty, LayoutOptions.Start);
							{
								var labelDescricao = new Label
								{
									VerticalTextAlignment = TextAlignment.Center,
									TextColor = Color.FromRgba (51, 51, 51, 255),
									HorizontalTextAlignment = TextAlignment.Start,
									FontSize = 14,
									LineBreakMode = LineBreakMode.WordWrap,
									VerticalOptions = LayoutOptions.Center,
									HorizontalOptions = LayoutOptions.Start,
								};
								labelDescricao.SetBinding (Label.TextProperty, "Descricao");

								stackDescricao.Children.Add (labelDescricao);
							}

							gridDescricao.Children.Add (stackDescricao, 0, 0);
						}

						var gridValores = new Grid();
						gridValores.SetValue (Grid.RowProperty, 1);
						gridValores.ColumnDefinitions.Add (new ColumnDefinition ());
						// The first column defaults to 1 star and this one is 0.3 star, so of the
						// 1.3-star total the name gets about 77% and the value about 23%. At 650
						// units wide, that is 500 and 150.
						gridValores.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.3, GridUnitType.Star) });
						{
							var labelNome = new Label
							{
								VerticalTextAlignment = TextAlignment.Center,
								TextColor = Color.FromRgba (51, 105, 30, 255),
								HorizontalTextAlignment = TextAlignment.Start,
								FontSize = 14,
							};
							labelNome.SetBinding(Label.TextProperty, "Nome_Cli_For");

							// Added without a position, so the name sits in column 0, row 0.
							gridValores.Children.Add (labelNome);

							var stackValor = new StackLayout {
								Orientation = StackOrientation.Horizontal,
								Margin = new Thickness(0, 0, 0, 0),
								HorizontalOptions = LayoutOptions.End,
							};
							stackValor.SetValue (Grid.ColumnProperty, 1);
							{
								var labelMoeda = new Label
								{
									Text = "R$",
									VerticalTextAlignment = TextAlignment.Center,
									TextColor = Color.FromRgba (51, 105, 30, 255),
									HorizontalTextAlignment = TextAlignment.Center,
									FontSize = 14,
								};

								stackValor.Children.Add (labelMoeda);

								var labelValor = new Label
								{
									VerticalTextAlignment = TextAlignment.Center,
									TextColor = Color.FromRgba (139, 195, 74, 255),
									HorizontalTextAlignment = TextAlignment.Start,
									FontSize = 14,
									LineBreakMode = LineBreakMode.WordWrap,
									VerticalOptions = LayoutOptions.Center,
									HorizontalOptions = LayoutOptions.Start
								};
								labelValor.SetBinding (Label.TextProperty, "Valor_Quitado_Formatado");

								stackValor.Children.Add (labelValor);

								// This Add overload sets no position, so the column comes from the
								// value set on stackValor above.
								gridValores.Children.Add(stackValor);
							}
						}

						gridConteudo.Children.Add (gridDescricao, 0, 0);
						gridConteudo.Children.Add (gridValores, 0, 1);
					}

					// A BoxView with HeightRequest 1 fills the 1-unit row, and ColumnSpan 2
					// carries it under both the colour block and the content.
					var separador = new BoxView { HeightRequest = 1, BackgroundColor = Color.FromRgba (255, 255, 255, 255) };
					separador.SetValue (Grid.RowProperty, 1);
					separador.SetValue (Grid.ColumnProperty, 0);
					separador.SetValue (Grid.ColumnSpanProperty, 2);

					// The separator is added before the content, but they sit in different rows,
					// so they do not overlap.
					gridPrincipal.Children.Add (separador);
					gridPrincipal.Children.Add (gridConteudo, 1, 0);
				}

				// Each call builds a fresh tree. With RecycleElement, the list reuses these cells
				// by changing their binding context rather than calling this again for every item.
				return new ViewCell { View = gridPrincipal };
		}

		/// <summary>
		/// Static builder for phone cells: a 2-unit colour bar in the Auto column, the content in
		/// the star column, and a white 1-unit separator in row 1. The type label and the amount
		/// stack at the right of the details row.
		/// </summary>
		private static object CarregarTemplateCelular()
		{
			ViewCell cell = new ViewCell();

			Grid gridCelula = new Grid();
			// Negative margins on the bar and the separator cancel this 5-unit side margin, so
			// both reach the cell edges.
			gridCelula.Margin = new Thickness(5, 0);
			gridCelula.RowDefinitions.Add(new RowDefinition());
			gridCelula.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
			gridCelula.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			gridCelula.ColumnDefinitions.Add(new ColumnDefinition());

			Grid barraCor = new Grid();
			barraCor.SetBinding(VisualElement.BackgroundColorProperty, "Tipo_Conta_Cores");
			barraCor.WidthRequest = 2d;
			// Left -5 cancels the cell grid's left margin of 5 and puts the bar at the cell edge;
			// bottom -8 stretches it down past the content row.
			barraCor.Margin = new Thickness(-5, 0, 0, -8);
			gridCelula.Children.Add(barraCor);

			Grid gridConteudo = new Grid();
			gridConteudo.Margin = new Thickness(0, 9, 0, 0);
			Grid.SetColumn(gridConteudo, 1);
			gridConteudo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			gridConteudo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			gridConteudo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			StackLayout stackDescricao = new StackLayout();
			stackDescricao.Orientation = StackOrientation.Horizontal;
			stackDescricao.HorizontalOptions = LayoutOptions.Start;
			stackDescricao.Margin = new Thickness(0, 0, 0, 0);
			stackDescricao.VerticalOptions = LayoutOptions.Start;

			Label labelDescricao = new Label();
			labelDescricao.SetBinding(Label.TextProperty, "Descricao");
			labelDescricao.VerticalTextAlignment = TextAlignment.Start;
			labelDescricao.TextColor = Color.FromRgb(51, 51, 51);
			labelDescricao.HorizontalTextAlignment = TextAlignment.Start;
			labelDescricao.LineBreakMode = LineBreakMode.WordWrap;
			labelDescricao.VerticalOptions = LayoutOptions.Center;
			labelDescricao.HorizontalOptions = LayoutOptions.Start;
			labelDescricao.FontSize = 12;
			stackDescricao.Children.Add(labelDescricao);
			// Added without a position, so the description lands in row 0.
			gridConteudo.Children.Add(stackDescricao);

			Grid gridDetalhes = new Grid();
			Grid.SetRow(gridDetalhes, 1);
			gridDetalhes.Margin = new Thickness(0, 0, 0, 0);
			gridDetalhes.ColumnDefinitions.Add(new ColumnDefinition());
			// Two equal star columns: the name takes the left half, and the type and amount stack
			// in the right half.
			gridDetalhes.ColumnDefinitions.Add(new ColumnDefinition());

			StackLayout stackNome = new StackLayout();
			stackNome.Orientation = StackOrientation.Horizontal;
			Grid.SetColumn(stackNome, 0);
			stackNome.HorizontalOptions = LayoutOptions.Start;

			Label labelNome = new Label();
			labelNome.SetBinding(Label.TextProperty, "Nome_Cli_For");
			labelNome.VerticalTextAlignment = TextAlignment.Center;
			labelNome.TextColor = Color.FromRgb(51, 105, 30);
			labelNome.HorizontalTextAlignment = TextAlignment.Start;
			labelNome.FontSize = 12;
			stackNome.Children.Add(labelNome);
			gridDetalhes.Children.Add(stackNome);

			StackLayout stackValores = new StackLayout();
			stackValores.Orientation = StackOrientation.Vertical;
			Grid.SetColumn(stackValores, 1);
			stackValores.HorizontalOptions = LayoutOptions.End;
			stackValores.Margin = new Thickness(0, 0, 0, 0);
			stackValores.VerticalOptions = LayoutOptions.End;

			Label labelTipoConta = new Label();
			labelTipoConta.SetBinding(Label.TextProperty, "Tipo_Conta_Formatada");
			labelTipoConta.VerticalTextAlignment = TextAlignment.Center;
			// The same Tipo_Conta_Cores value that colours the bar also colours this text.
			labelTipoConta.SetBinding(Label.TextColorProperty, "Tipo_Conta_Cores");
			labelTipoConta.HorizontalTextAlignment = TextAlignment.End;
			labelTipoConta.LineBreakMode = LineBreakMode.WordWrap;
			labelTipoConta.VerticalOptions = LayoutOptions.Center;
			labelTipoConta.HorizontalOptions = LayoutOptions.End;
			labelTipoConta.FontSize = 12;
			ConverterComparaValor comparaValor = new ConverterComparaValor();
			comparaValor.ValorTrue = "True";
			comparaValor.ValorFalse = "False";
			Binding bindingReceber = new Binding();
			bindingReceber.Path = "Pagar_Receber";
			bindingReceber.ConverterParameter = "R";
			bindingReceber.Converter = comparaValor;
			// This applies the Pagar_Receber and "R" visibility test that the other templates put
			// on their colour block. Here only the label hides; the bar stays.
			labelTipoConta.SetBinding(VisualElement.IsVisibleProperty, bindingReceber);
			stackValores.Children.Add(labelTipoConta);

			StackLayout stackValor = new StackLayout();
			stackValor.Orientation = StackOrientation.Horizontal;
			stackValor.HorizontalOptions = LayoutOptions.End;
			stackValor.Margin = new Thickness(0, 0, 0, 0);
			stackValor.VerticalOptions = LayoutOptions.End;

			Label labelMoeda = new Label();
			labelMoeda.Text = "R$";
			labelMoeda.VerticalTextAlignment = TextAlignment.Center;
			labelMoeda.TextColor = Color.FromRgb(51, 105, 30);
			labelMoeda.HorizontalTextAlignment = TextAlignment.Center;
			labelMoeda.FontSize = 12;
			stackValor.Children.Add(labelMoeda);

			Label labelValor = new Label();
			labelValor.SetBinding(Label.TextProperty, "Valor_Quitado_Formatado");
			labelValor.VerticalTextAlignment = TextAlignment.Center;
			labelValor.TextColor = Color.FromRgb(139, 195, 74);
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
			separador.HeightRequest = 1d;
			separador.BackgroundColor = Color.FromRgb(255, 255, 255);
			Grid.SetRow(separador, 1);
			Grid.SetColumn(separador, 0);
			Grid.SetColumnSpan(separador, 2);
			// The -5 on both sides cancels gridCelula's Thickness(5, 0), so the line runs the full
			// cell width, and ColumnSpan 2 covers both the bar and content columns.
			separador.Margin = new Thickness(-5, 0, -5, 0);
			gridCelula.Children.Add(separador);

			cell.View = gridCelula;
			return cell;
		}

        private sealed partial class ContaQuitadaTabletTemplate
        {
            /// <summary>
            /// Mirrors the desktop template's layout: a 100-wide colour block beside the content, a
            /// 0.3-star value column and a 1-unit separator. It uses attached-property setters
            /// instead of positional Add. One instance is created in InitializeComponent, and this
            /// method runs for each new cell.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var gridPrincipal = new Grid();
                gridPrincipal.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                gridPrincipal.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                gridPrincipal.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                gridPrincipal.ColumnDefinitions.Add(new ColumnDefinition());

                var gridTipoConta = new Grid
                {
                    WidthRequest = 100,
                    Margin = new Thickness(0, 0, 0, -6)
                };
                gridTipoConta.SetBinding(VisualElement.BackgroundColorProperty, "Tipo_Conta_Cores");
                gridTipoConta.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Pagar_Receber",
                        converter: new ConverterComparaValor { ValorTrue = "True", ValorFalse = "False" },
                        converterParameter: "R"));

                var lblTipoConta = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = 14
                };
                lblTipoConta.SetBinding(Label.TextProperty, "Tipo_Conta_Formatada");
                gridTipoConta.Children.Add(lblTipoConta);
                // Added with no position, so the block takes column 0, row 0.
                gridPrincipal.Children.Add(gridTipoConta);

                var gridConteudo = new Grid { Margin = new Thickness(5, 9, 5, 0) };
                Grid.SetColumn(gridConteudo, 1);
                gridConteudo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                gridConteudo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var gridDescricao = new Grid();
                gridDescricao.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                gridDescricao.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var stackDescricao = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                Grid.SetColumn(stackDescricao, 0);

                var lblDescricao = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#333333"),
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    FontSize = 14
                };
                lblDescricao.SetBinding(Label.TextProperty, "Descricao");
                stackDescricao.Children.Add(lblDescricao);
                gridDescricao.Children.Add(stackDescricao);
                gridConteudo.Children.Add(gridDescricao);

                var gridValores = new Grid();
                Grid.SetRow(gridValores, 1);
                gridValores.ColumnDefinitions.Add(new ColumnDefinition());
                // Same 1 : 0.3 split as the desktop template, so the value gets 0.3/1.3 of the row
                // width.
                gridValores.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });

                var lblNomeCliFor = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#33691E"),
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = 14
                };
                lblNomeCliFor.SetBinding(Label.TextProperty, "Nome_Cli_For");
                gridValores.Children.Add(lblNomeCliFor);

                var stackValor = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.End
                };
                // Without this column, the value stack would share column 0 with the name and draw
                // over it.
                Grid.SetColumn(stackValor, 1);

                var lblMoeda = new Label
                {
                    Text = "R$",
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#33691E"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = 14
                };
                stackValor.Children.Add(lblMoeda);

                var lblValorQuitado = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#8BC34A"),
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    FontSize = 14
                };
                lblValorQuitado.SetBinding(Label.TextProperty, "Valor_Quitado_Formatado");
                stackValor.Children.Add(lblValorQuitado);

                gridValores.Children.Add(stackValor);
                gridConteudo.Children.Add(gridValores);
                gridPrincipal.Children.Add(gridConteudo);

                var separador = new Grid
                {
                    HeightRequest = 1,
                    BackgroundColor = Color.White
                };
                Grid.SetRow(separador, 1);
                Grid.SetColumn(separador, 0);
                Grid.SetColumnSpan(separador, 2);
                // Added last, so it draws above the colour block, which reaches 6 units down into
                // this row.
                gridPrincipal.Children.Add(separador);

                var celula = new ViewCell();
                celula.View = gridPrincipal;
                return celula;
            }
        }

        /// <summary>
        /// Group header for the list. Both layouts are always built, and OnIdiom&lt;bool&gt; hides
        /// the wide one on phones and the phone one elsewhere, so each device shows a single
        /// header. Labels bind through Key, the group's key object, to Data, Filiais.Codigo and
        /// Filiais.Nome.
        /// </summary>
        private ViewCell CarregarCabecalhoGrupo()
        {
            var headerColor = Color.FromRgb(178, 200, 205);
            var labelColor = Color.FromRgb(31, 81, 93);
            var valueColor = Color.FromRgb(77, 122, 133);
            var smallLabelColor = Color.FromRgb(18, 57, 67);

            // Tablet / desktop layout
            var wideGrid = new Grid
            {
                BackgroundColor = headerColor,
                IsVisible = new OnIdiom<bool> { Phone = false, Tablet = true, Desktop = true }
            };
            wideGrid.ColumnDefinitions.Add(new ColumnDefinition());
            wideGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            wideGrid.RowDefinitions.Add(new RowDefinition());
            wideGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

            var wideRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new Thickness(10, 10, 0, 3)
            };
            Grid.SetColumnSpan(wideRow, 2);

            var wideDueCaption = new Label
            {
                Text = "Venc:",
                TextColor = labelColor,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                FontSize = new OnIdiom<double> { Phone = 13, Tablet = 14, Desktop = 18 }
            };
            wideRow.Children.Add(wideDueCaption);

            var wideDueDate = new Label
            {
                TextColor = valueColor,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 10, 0),
                FontSize = new OnIdiom<double> { Phone = 13, Tablet = 14, Desktop = 18 }
            };
            // Formats as two-digit day, two-digit month and four-digit year. In .NET format
            // strings '/' stands for the current culture's date separator, so the separator may
            // differ by culture.
            wideDueDate.SetBinding(Label.TextProperty, "Key.Data", stringFormat: "{0:dd/MM/yyyy}");
            wideRow.Children.Add(wideDueDate);

            var wideBranchCode = new Label
            {
                TextColor = labelColor,
                VerticalOptions = LayoutOptions.Center,
                FontSize = new OnIdiom<double> { Phone = 13, Tablet = 14, Desktop = 18 }
            };
            wideBranchCode.SetBinding(Label.TextProperty, "Key.Filiais.Codigo");
            wideRow.Children.Add(wideBranchCode);

            // A fixed 400-unit width with tail truncation on tablet and desktop cuts a long branch
            // name with an ellipsis instead of widening the row.
            var wideBranchName = new Label
            {
                TextColor = valueColor,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                WidthRequest = new OnIdiom<double> { Phone = 180, Tablet = 400, Desktop = 400 },
                FontSize = new OnIdiom<double> { Phone = 13, Tablet = 14, Desktop = 18 }
            };
            wideBranchName.SetBinding(Label.TextProperty, "Key.Filiais.Nome");
            wideRow.Children.Add(wideBranchName);

            wideGrid.Children.Add(wideRow);

            // Phone layout
            var phoneView = new ContentView
            {
                BackgroundColor = headerColor,
                IsVisible = new OnIdiom<bool> { Phone = true, Tablet = false, Desktop = false }
            };

            var phoneRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5, 0, 0, 0)
            };

            var dueColumn = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Vertical
            };

            var phoneDueCaption = new Label
            {
                Text = "Vencimento",
                TextColor = smallLabelColor,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                FontSize = new OnIdiom<double> { Phone = 11, Tablet = 12, Desktop = 12 }
            };
            dueColumn.Children.Add(phoneDueCaption);

            // The fixed width keeps the branch column starting at the same place in every phone
            // header, whatever the width of the date text.
            var phoneDueDate = new Label
            {
                TextColor = valueColor,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                FontSize = new OnIdiom<double> { Phone = 13, Tablet = 14, Desktop = 18 },
                WidthRequest = new OnIdiom<double> { Phone = 100, Tablet = 120, Desktop = 120 }
            };
            phoneDueDate.SetBinding(Label.TextProperty, "Key.Data", stringFormat: "{0:dd/MM/yyyy}");
            dueColumn.Children.Add(phoneDueDate);

            phoneRow.Children.Add(dueColumn);

            // FillAndExpand gives the branch column the rest of the row, and the name below
            // truncates at its tail when it does not fit.
            var branchColumn = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(5, 0, 0, 0)
            };

            var phoneBranchCode = new Label
            {
                TextColor = smallLabelColor,
                VerticalOptions = LayoutOptions.Center,
                FontSize = new OnIdiom<double> { Phone = 11, Tablet = 12, Desktop = 12 }
            };
            phoneBranchCode.SetBinding(Label.TextProperty, "Key.Filiais.Codigo");
            branchColumn.Children.Add(phoneBranchCode);

            var phoneBranchName = new Label
            {
                TextColor = valueColor,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = new OnIdiom<double> { Phone = 13, Tablet = 14, Desktop = 18 }
            };
            phoneBranchName.SetBinding(Label.TextProperty, "Key.Filiais.Nome");
            branchColumn.Children.Add(phoneBranchName);

            phoneRow.Children.Add(branchColumn);

            phoneView.Content = phoneRow;

            // Both layouts share rootGrid's single cell; the one hidden by OnIdiom takes no
            // visible space.
            var rootGrid = new Grid();
            rootGrid.Children.Add(wideGrid);
            rootGrid.Children.Add(phoneView);

            return new ViewCell { View = rootGrid };
        }
    }
}
