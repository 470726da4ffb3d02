/*
 * Builds, entirely in code, a page that loads a list of movements through DevolucoesViewModel,
 * shows it grouped or flat with phone or tablet cell templates, and shows two totals in a footer.
 * The first load runs from OnAppearing. The toolbar button, the branch picker and pull-to-refresh
 * all reload through FiltrarInterno, and ItemAppearing asks for the next page when the last item
 * scrolls into view. Both loaders share the cancellationTokenSource field, and OnDisappearing
 * cancels whichever is running. Tapping a row pushes VendaProdutosPage for that movement and its
 * branch.
 */
using System;
using System.Linq;
using System.Threading;
using S9MobileViewApp.Exceptions;
using S9MobileViewApp.Model;
using S9MobileViewApp.ViewModel;
using Xamarin.Forms;
using XLabs.Ioc;
using FFImageLoading.Forms;
using S9MobileViewApp.Converters;
using Newtonsoft.Json;
using System.Net.Http;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace S9MobileViewApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DevolucoesHojePage : ContentPage
    {
        /// <summary>
        /// Both controls are created inside InitializeComponent, so any code touching them has to
        /// run after that call, as the constructor does.
        /// </summary>
        private ToolbarItem BtnAtualizar;
        private ListView Lista;

        /// <summary>
        /// Null while nothing is loading. It holds the source of the one running ViewModel call,
        /// and that same object is the one OnDisappearing cancels.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// Becomes true only after a load finishes without throwing, and false when a load ends by
        /// cancellation. It is a plain auto-property, so every change raises OnPropertyChanged by
        /// hand; the empty-state view binds to it with the page itself as source.
        /// </summary>
        public bool Carregou { get; private set; }
        public DevolucoesViewModel ViewModel { get; }

        public DevolucoesHojePage(DevolucoesViewModel viewModel)
        {
            // Must come before the Lista lines below, which would otherwise hit a null field.
            // BindingContext is assigned afterwards, and the view-model paths bound in
            // InitializeComponent resolve once it is set.
            InitializeComponent();
            ViewModel = viewModel;
            BindingContext = viewModel;

            Lista.IsPullToRefreshEnabled = true;
            // The command leaves IsRefreshing alone. The finally block of whichever load is
            // running turns the spinner off, including when this call is dropped because a load is
            // already in progress.
            Lista.RefreshCommand = new Command(() => { FiltrarInterno(); });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // If the pending ViewModel call then throws, FiltrarInterno's cancellation handler
            // clears Carregou, so the next OnAppearing loads again. A cancelled page fetch is
            // simply abandoned.
            cancellationTokenSource?.Cancel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // After a successful load, returning to the page, for example back from
            // VendaProdutosPage, keeps the current list instead of reloading it.
            if (Carregou) return;
            FiltrarInterno();
        }

        /// <summary>
        /// Shared by the toolbar button's Activated event and the branch picker's
        /// SelectedIndexChanged event.
        /// </summary>
        private void Filtrar(object sender, EventArgs e)
        {
            FiltrarInterno();
            // FiltrarInterno is async void and returns to this method at its first await. The
            // event is therefore logged without waiting for the load, and also when the busy check
            // dropped the call.
            this.Registrar_Evento("Atualizou dados");
        }

        private async void FiltrarInterno()
        {
            // A source that is not cancelled means a load or page fetch is already running, so
            // this call is dropped rather than queued; the same field gates ItemAppearing, so a
            // refresh and a next-page fetch never overlap.
            if (cancellationTokenSource != null && !cancellationTokenSource.IsCancellationRequested) return;

            // The local copy identifies this call's own source. The cancellation filter and the
            // finally block use it even if the field is replaced meanwhile.
            var cancelamento = cancellationTokenSource = new CancellationTokenSource();
            // Exception filters are tried in order. Exceptions accepted by ExceptionPermitida end
            // silently. Then any failure after this call's source was cancelled counts as
            // cancellation. Then ExceptionSemAcesso gets a fixed connection-lost alert, and
            // anything else shows its own message.
            try
            {
                await ViewModel.Filtrar(cancelamento.Token);
                Carregou = true;
                OnPropertyChanged(nameof(Carregou));
            }
            catch (Exception ex) when (ex.ExceptionPermitida())
            {
            }
            catch (Exception) when (cancelamento.IsCancellationRequested)
            {
                // Leaving Carregou false makes the next OnAppearing retry a load that was cut off
                // when the page disappeared. It also hides the empty-state view meanwhile.
                Carregou = false;
                OnPropertyChanged(nameof(Carregou));
            }
            catch (Exception ex) when (ex.ExceptionSemAcesso())
            {
                await this.DisplayAlert("A conexão com o servidor foi perdida.");
            }
            catch (Exception ex)
            {
                await this.DisplayAlert(ex.Message);
            }
            finally
            {
                // Clearing the source here, on every outcome, is what lets the next refresh or
                // page fetch start; leaving it set would block loading for the rest of the page's
                // life. A newer load that has already taken it keeps it.
                if (cancellationTokenSource == cancelamento)
                    cancellationTokenSource = null;
                // Runs on every outcome, so a pull-to-refresh spinner stops even after an error
                // alert.
                Lista.IsRefreshing = false;
            }
        }


        private async void Dg_GridTapped(object sender, ItemTappedEventArgs e)
        {
            // Tapped items that are not Movimento, or are null, do nothing.
            var movimento = e.Item as Movimento;
            if (movimento == null) return;

            // The page comes from the XLabs container and receives its movement and branch before
            // it is pushed.
            var vendaProdutosPage = Resolver.Resolve<VendaProdutosPage>();
            vendaProdutosPage.Movimento = movimento;
            // Looks the branch up by Ordem in the view model's list. With no match, a new Filiais
            // is built from the movement's own Codigo_Filial, Nome_Filial and Ordem_Filial, so
            // Filial is always set to a non-null value.
            vendaProdutosPage.Filial = ViewModel.Filiais.Where(f => f.Ordem == movimento.Ordem_Filial).FirstOrDefault()
                                   ?? new Filiais { Codigo = movimento.Codigo_Filial, Nome = movimento.Nome_Filial, Ordem = movimento.Ordem_Filial };
            await Navigation.PushAsync(vendaProdutosPage);
            this.Registrar_Evento("Selecionou sequência");

        }

        private async void ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Compares by reference against the view model's last item. A fetch starts only when
            // that item appears and the view model reports another page.
            if (e.Item == ViewModel.Ultimo_Item_Lista && ViewModel.Tem_Proxima_Pagina)
            {
                await System.Threading.Tasks.Task.Delay(200);


                // This busy check runs after the 200 ms wait, so a refresh or another fetch
                // started during the wait makes this one return. Unlike FiltrarInterno, any
                // non-null source blocks here, even one already cancelled but not yet cleared.
                if (cancellationTokenSource != null) return;

                var cancelamento = cancellationTokenSource = new CancellationTokenSource();
                // A cancelled or accepted failure ends quietly and leaves Carregou alone, so the
                // rows already shown stay.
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
                    await this.DisplayAlert(ex.Message);
                }
                finally
                {
                    if (cancellationTokenSource == cancelamento)
                        cancellationTokenSource = null;
                    // Also clears the pull-to-refresh spinner, in case a pull happened while this
                    // fetch held the field.
                    Lista.IsRefreshing = false;
                }
            }
        }

        /// <summary>
        /// Returns an OnIdiom&lt;T&gt;, and its implicit conversion to T picks the running device's
        /// value at the moment of assignment; desktop uses the tablet value. Example: HeightRequest
        /// = PorIdioma(50d, 60d) becomes 50 on a phone and 60 on a tablet. The choice is fixed once
        /// the page is built.
        /// </summary>
        private static T PorIdioma<T>(T celular, T tablet) {
            return new OnIdiom<T> { Phone = celular, Tablet = tablet, Desktop = tablet };
        }

        /// <summary>
        /// Builds the page in code as a vertical stack: a branch picker, a cell where the
        /// empty-state view and Lista overlap, and a totals footer, with an Espera view added after
        /// the stack so it lies on top. The empty state sits inside two ContentViews, so it shows
        /// only when Carregou is true (bound with the page as source), Working passes
        /// ConverterInverteBooleano, and Lista.Count passes ConverterSeIgual with parameter 0.
        /// Footer example: on a phone each title sits above its total, on a tablet beside it.
        /// </summary>
        private void InitializeComponent() {
            var escopo = new NameScope();
            NameScope.SetNameScope(this, escopo);
            ((INameScope)escopo).RegisterName("Page", this);

            var inverteBooleano = new ConverterInverteBooleano();
            var visivelSeIgual = new ConverterSeIgual();
            var templateTablet = new DataTemplate(CriarTemplateTablet);
            var templateCelular = new DataTemplate(CriarTemplateCelular);

            var recursos = new ResourceDictionary();
            Resources = recursos;
            recursos.Add("ConverterCorPositivaNegativa", new ConverterCorPositivaNegativa());
            recursos.Add("Visivel_Se_Igual", visivelSeIgual);
            recursos.Add("Visivel_Se_Diferente", new ConverterSeDiferente());
            recursos.Add("ConverterInverteBooleano", inverteBooleano);
            recursos.Add("Zero", 0);
            recursos.Add("Template_Tablet", templateTablet);
            recursos.Add("Template_Celular", templateCelular);

            Title = "Devoluções Hoje";
            BackgroundColor = Color.FromHex("#ECF0F1");

            BtnAtualizar = new ToolbarItem {
                Name = "Atualizar",
                Order = ToolbarItemOrder.Primary,
                Priority = 0,
                Icon = "trocar.png"
            };
            ((INameScope)escopo).RegisterName("BtnAtualizar", BtnAtualizar);
            BtnAtualizar.Activated += Filtrar;
            ToolbarItems.Add(BtnAtualizar);

            // Branch selector
            var gradeFilial = new Grid { VerticalOptions = LayoutOptions.Start };
            gradeFilial.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gradeFilial.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var comboFilial = new Combobox {
                BackgroundColor = Color.FromHex("#CCCCCC"),
                Margin = new Thickness(0),
                TextColor = Color.FromHex("#233140"),
                HeightRequest = PorIdioma(50d, 60d)
            };
            comboFilial.SetBinding(Combobox.ItemsSourceProperty, new Binding("Filiais"));
            comboFilial.SetBinding(Combobox.SelectedItemProperty, new Binding("Filial"));
            comboFilial.SelectedIndexChanged += Filtrar;
            comboFilial.SetValue(Combobox.FontSizeProperty, PorIdioma(14d, 20d));
            gradeFilial.Children.Add(comboFilial);

            // Empty state and list
            var gradeConteudo = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };

            var conteudoCarregou = new ContentView();
            conteudoCarregou.SetBinding(VisualElement.IsVisibleProperty, new Binding("Carregou", source: this));

            var conteudoOcioso = new ContentView();
            conteudoOcioso.SetBinding(VisualElement.IsVisibleProperty, new Binding("Working", converter: inverteBooleano));

            var gradeVazia = new Grid();
            gradeVazia.SetBinding(VisualElement.IsVisibleProperty, new Binding("Lista.Count", converter: visivelSeIgual, converterParameter: 0));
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

            conteudoOcioso.Content = gradeVazia;
            conteudoCarregou.Content = conteudoOcioso;
            gradeConteudo.Children.Add(conteudoCarregou);

            Lista = new ListView(ListViewCachingStrategy.RecycleElement) {
                Margin = new Thickness(5, -5, 5, 5),
                GroupDisplayBinding = new Binding("Key"),
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true,
                GroupHeaderTemplate = CriarCabecalhoGrupo(),
                ItemTemplate = PorIdioma(templateCelular, templateTablet)
            };
            ((INameScope)escopo).RegisterName("Lista", Lista);
            Lista.SetBinding(ListView.ItemsSourceProperty, new Binding("Lista"));
            Lista.SetBinding(ListView.IsGroupingEnabledProperty, new Binding("Agrupado"));
            Lista.ItemTapped += Dg_GridTapped;
            Lista.ItemAppearing += ItemAppearing;
            gradeConteudo.Children.Add(Lista);

            // Footer with totals
            var gradeRodape = new Grid {
                BackgroundColor = Color.FromHex("#233140"),
                VerticalOptions = LayoutOptions.End,
                HeightRequest = PorIdioma(50d, 70d)
            };
            gradeRodape.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gradeRodape.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            gradeRodape.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1) });
            gradeRodape.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var gradeDevolucoes = new Grid {
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(5, 0, 5, 0),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(gradeDevolucoes, 0);
            gradeDevolucoes.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            gradeDevolucoes.ColumnDefinitions.Add(new ColumnDefinition());

            var imagemDevolucoes = new CachedImage {
                DownsampleToViewSize = true,
                Source = "vendas.png",
                Margin = new Thickness(10, 0, 10, 0),
                VerticalOptions = LayoutOptions.Center,
                Opacity = 0.3,
                WidthRequest = PorIdioma(30d, 60d),
                HeightRequest = PorIdioma(30d, 60d)
            };
            Grid.SetRow(imagemDevolucoes, 0);
            gradeDevolucoes.Children.Add(imagemDevolucoes);

            var gradeTextoDevolucoes = new Grid {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = PorIdioma(new Thickness(0), new Thickness(0, 0, 20, 0))
            };
            Grid.SetColumn(gradeTextoDevolucoes, 1);
            gradeTextoDevolucoes.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gradeTextoDevolucoes.RowDefinitions.Add(new RowDefinition());
            gradeTextoDevolucoes.ColumnDefinitions.Add(new ColumnDefinition());
            gradeTextoDevolucoes.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var tituloDevolucoes = new Label {
                Text = "Devoluções",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#9BBFE7"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = PorIdioma(12d, 20d),
                Margin = PorIdioma(new Thickness(0), new Thickness(0, 0, 0, 10))
            };
            Grid.SetColumn(tituloDevolucoes, PorIdioma(1, 0));
            Grid.SetRow(tituloDevolucoes, PorIdioma(0, 1));
            gradeTextoDevolucoes.Children.Add(tituloDevolucoes);

            var totalDevolucoes = new Label {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = PorIdioma(14d, 20d),
                Margin = PorIdioma(new Thickness(0), new Thickness(0, 0, 0, 10))
            };
            totalDevolucoes.SetBinding(Label.TextProperty, new Binding("Total_Devolucoes"));
            Grid.SetColumn(totalDevolucoes, 1);
            Grid.SetRow(totalDevolucoes, 1);
            gradeTextoDevolucoes.Children.Add(totalDevolucoes);

            gradeDevolucoes.Children.Add(gradeTextoDevolucoes);
            gradeRodape.Children.Add(gradeDevolucoes);

            var divisor = new Grid {
                BackgroundColor = Color.FromHex("#15202B"),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill
            };
            Grid.SetColumn(divisor, 1);
            gradeRodape.Children.Add(divisor);

            var gradeValor = new Grid {
                Margin = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.Fill,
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
                WidthRequest = PorIdioma(30d, 60d),
                HeightRequest = PorIdioma(30d, 60d)
            };
            Grid.SetRow(imagemValor, 0);
            gradeValor.Children.Add(imagemValor);

            var gradeTextoValor = new Grid {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = PorIdioma(new Thickness(0), new Thickness(0, 0, 20, 0))
            };
            Grid.SetColumn(gradeTextoValor, 1);
            gradeTextoValor.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gradeTextoValor.RowDefinitions.Add(new RowDefinition());
            gradeTextoValor.ColumnDefinitions.Add(new ColumnDefinition());
            gradeTextoValor.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var tituloValor = new Label {
                Text = "Valor (R$)",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#8BC34A"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = PorIdioma(12d, 20d),
                Margin = PorIdioma(new Thickness(0), new Thickness(0, 0, 0, 10))
            };
            Grid.SetColumn(tituloValor, PorIdioma(1, 0));
            Grid.SetRow(tituloValor, PorIdioma(0, 1));
            gradeTextoValor.Children.Add(tituloValor);

            var totalValor = new Label {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = PorIdioma(14d, 20d),
                Margin = PorIdioma(new Thickness(0), new Thickness(0, 0, 0, 10))
            };
            totalValor.SetBinding(Label.TextProperty, new Binding("Total_Preco_Final_Somado"));
            Grid.SetColumn(totalValor, 1);
            Grid.SetRow(totalValor, 1);
            gradeTextoValor.Children.Add(totalValor);

            gradeValor.Children.Add(gradeTextoValor);
            gradeRodape.Children.Add(gradeValor);

            var pilha = new StackLayout {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            pilha.Children.Add(gradeFilial);
            pilha.Children.Add(gradeConteudo);
            pilha.Children.Add(gradeRodape);

            var gradePrincipal = new Grid();
            gradePrincipal.Children.Add(pilha);
            gradePrincipal.Children.Add(new Espera {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            });

            Content = gradePrincipal;
        }

        /// <summary>
        /// DataTemplate calls this factory for every cell it creates, so each row gets its own new
        /// tree.
        /// </summary>
        private object CriarTemplateTablet() => new DevolucaoTabletTemplate().LoadDataTemplate();

		private sealed partial class DevolucaoTabletTemplate {

			/// <summary>
			/// Lays out one tablet row. The client name and code go in a wide first column, price
			/// and sequence go in two narrow columns, and the price table goes on a second row. A
			/// 1-unit separator row sits beneath.
			/// </summary>
			internal object LoadDataTemplate() {
				var outerGrid = new Grid();
				outerGrid.RowDefinitions.Add(new RowDefinition());
				outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

				var contentGrid = new Grid();
				contentGrid.Margin = new Thickness(0, 9, 0, 0);
				// The weights 1 : 0.3 : 0.3 split the width by 1.6 parts. Example: a 640-unit row
				// gives about 400, 120 and 120.
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });
				contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				var clientStack = new StackLayout();
				clientStack.Orientation = StackOrientation.Horizontal;
				clientStack.SetValue(Grid.ColumnProperty, 0);
				clientStack.HorizontalOptions = LayoutOptions.Start;
				clientStack.Margin = new Thickness(0, 0, 0, 0);

				var clientNameLabel = new Label();
				clientNameLabel.SetBinding(Label.TextProperty, "Nome_Cli_For");
				clientNameLabel.VerticalTextAlignment = TextAlignment.Center;
				clientNameLabel.TextColor = new Color(0.2, 0.2, 0.2, 1);
				clientNameLabel.HorizontalTextAlignment = TextAlignment.Start;
				clientNameLabel.FontSize = 14;
				clientStack.Children.Add(clientNameLabel);

				var clientCodeLabel = new Label();
				clientCodeLabel.SetBinding(Label.TextProperty, "Codigo_Cli_For");
				clientCodeLabel.VerticalTextAlignment = TextAlignment.Center;
				clientCodeLabel.TextColor = new Color(0.4, 0.4, 0.4, 1);
				clientCodeLabel.HorizontalTextAlignment = TextAlignment.Start;
				clientCodeLabel.LineBreakMode = LineBreakMode.WordWrap;
				clientCodeLabel.VerticalOptions = LayoutOptions.Center;
				clientCodeLabel.HorizontalOptions = LayoutOptions.Start;
				clientCodeLabel.FontSize = 14;
				clientStack.Children.Add(clientCodeLabel);
				contentGrid.Children.Add(clientStack);

				var priceStack = new StackLayout();
				priceStack.Orientation = StackOrientation.Horizontal;
				priceStack.SetValue(Grid.ColumnProperty, 1);
				priceStack.HorizontalOptions = LayoutOptions.End;

				var currencyLabel = new Label();
				currencyLabel.Text = "R$";
				currencyLabel.VerticalTextAlignment = TextAlignment.Center;
				currencyLabel.TextColor = new Color(0.2, 0.4117647, 0.1176471, 1);
				currencyLabel.HorizontalTextAlignment = TextAlignment.Center;
				currencyLabel.FontSize = 16;
				priceStack.Children.Add(currencyLabel);

				var priceLabel = new Label();
				priceLabel.SetBinding(Label.TextProperty, "Preco_Final_Somado_Formatado");
				priceLabel.VerticalTextAlignment = TextAlignment.Center;
				priceLabel.TextColor = new Color(0.545098, 0.7647059, 0.2901961, 1);
				priceLabel.HorizontalTextAlignment = TextAlignment.Start;
				priceLabel.LineBreakMode = LineBreakMode.WordWrap;
				priceLabel.VerticalOptions = LayoutOptions.Center;
				priceLabel.HorizontalOptions = LayoutOptions.Start;
				priceLabel.FontSize = 14;
				priceStack.Children.Add(priceLabel);
				contentGrid.Children.Add(priceStack);

				var sequenceStack = new StackLayout();
				sequenceStack.Orientation = StackOrientation.Horizontal;
				sequenceStack.SetValue(Grid.ColumnProperty, 2);
				sequenceStack.HorizontalOptions = LayoutOptions.End;

				var sequenceCaptionLabel = new Label();
				sequenceCaptionLabel.Text = "Seq:";
				sequenceCaptionLabel.VerticalTextAlignment = TextAlignment.Center;
				sequenceCaptionLabel.TextColor = new Color(0.6666667, 0.6666667, 0.6666667, 1);
				sequenceCaptionLabel.HorizontalTextAlignment = TextAlignment.Center;
				sequenceCaptionLabel.FontSize = 14;
				sequenceStack.Children.Add(sequenceCaptionLabel);

				var sequenceLabel = new Label();
				sequenceLabel.SetBinding(Label.TextProperty, "Sequencia");
				sequenceLabel.VerticalTextAlignment = TextAlignment.Center;
				sequenceLabel.TextColor = new Color(0.4, 0.4, 0.4, 1);
				sequenceLabel.HorizontalTextAlignment = TextAlignment.Start;
				sequenceLabel.LineBreakMode = LineBreakMode.WordWrap;
				sequenceLabel.VerticalOptions = LayoutOptions.Center;
				sequenceLabel.HorizontalOptions = LayoutOptions.Start;
				sequenceLabel.FontSize = 14;
				sequenceLabel.Margin = new Thickness(5, 0, 0, 0);
				sequenceStack.Children.Add(sequenceLabel);
				contentGrid.Children.Add(sequenceStack);

				var tableStack = new StackLayout();
				tableStack.Orientation = StackOrientation.Horizontal;
				// Only a row is set, so the table line stays in column 0 and shares the client
				// column's width.
				tableStack.SetValue(Grid.RowProperty, 1);

				var tableCaptionLabel = new Label();
				tableCaptionLabel.Text = "Tabela:";
				tableCaptionLabel.VerticalTextAlignment = TextAlignment.Center;
				tableCaptionLabel.Margin = new Thickness(0, 0, 0, 0);
				tableCaptionLabel.TextColor = new Color(0.4, 0.4, 0.4, 1);
				tableCaptionLabel.HorizontalTextAlignment = TextAlignment.Start;
				tableCaptionLabel.LineBreakMode = LineBreakMode.WordWrap;
				tableCaptionLabel.VerticalOptions = LayoutOptions.Center;
				tableCaptionLabel.HorizontalOptions = LayoutOptions.Start;
				tableCaptionLabel.FontSize = 14;
				tableStack.Children.Add(tableCaptionLabel);

				var tableNameLabel = new Label();
				tableNameLabel.SetBinding(Label.TextProperty, "Nome_Tabela_Preco");
				tableNameLabel.VerticalTextAlignment = TextAlignment.Center;
				tableNameLabel.Margin = new Thickness(0, 0, 0, 0);
				tableNameLabel.TextColor = new Color(0.2, 0.2, 0.2, 1);
				tableNameLabel.HorizontalTextAlignment = TextAlignment.Start;
				tableNameLabel.LineBreakMode = LineBreakMode.WordWrap;
				tableNameLabel.VerticalOptions = LayoutOptions.Center;
				tableNameLabel.HorizontalOptions = LayoutOptions.Start;
				tableNameLabel.FontSize = 14;
				tableStack.Children.Add(tableNameLabel);
				contentGrid.Children.Add(tableStack);

				outerGrid.Children.Add(contentGrid);

				var separatorGrid = new Grid();
				separatorGrid.HeightRequest = 1;
				// Fills the fixed 1-unit row of outerGrid with a white line, since the list's own
				// separators are turned off.
				separatorGrid.BackgroundColor = new Color(1, 1, 1, 1);
				separatorGrid.SetValue(Grid.RowProperty, 1);
				outerGrid.Children.Add(separatorGrid);

				// Returned as object because the DataTemplate factory is typed that way.
				var viewCell = new ViewCell();
				viewCell.View = outerGrid;
				return viewCell;
			}
		}

        /// <summary>
        /// Builds the phone row in two equal columns. Name and code run across the top, sequence
        /// sits left and price right in the middle, and the price table is at the bottom. A 1-unit
        /// white separator goes underneath. It is static because it reads nothing from the page.
        /// </summary>
        private static ViewCell CriarTemplateCelular()
        {
            // The fixed 200-unit width with tail truncation keeps a long name on one shortened
            // line, so the code label next to it stays in view.
            var nomeCliente = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#666666"),
                HorizontalTextAlignment = TextAlignment.Start,
                FontSize = 12,
                LineBreakMode = LineBreakMode.TailTruncation,
                WidthRequest = 200
            };
            nomeCliente.SetBinding(Label.TextProperty, "Nome_Cli_For");

            var codigoCliente = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#333333"),
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12
            };
            codigoCliente.SetBinding(Label.TextProperty, "Codigo_Cli_For");

            var clienteLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(clienteLayout, 0);
            // Spans both columns because nothing else shares the top row.
            Grid.SetColumnSpan(clienteLayout, 2);
            clienteLayout.Children.Add(nomeCliente);
            clienteLayout.Children.Add(codigoCliente);

            var sequenciaTitulo = new Label
            {
                Text = "Seq:",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#AAAAAA"),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 12
            };

            var sequencia = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#666666"),
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12,
                Margin = new Thickness(0, 0, 0, 0)
            };
            sequencia.SetBinding(Label.TextProperty, "Sequencia");

            var sequenciaLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(sequenciaLayout, 0);
            Grid.SetRow(sequenciaLayout, 1);
            sequenciaLayout.Children.Add(sequenciaTitulo);
            sequenciaLayout.Children.Add(sequencia);

            var moeda = new Label
            {
                Text = "R$",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#33691E"),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 12
            };

            var preco = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#8BC34A"),
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 12
            };
            preco.SetBinding(Label.TextProperty, "Preco_Final_Somado_Formatado");

            var precoLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(precoLayout, 1);
            Grid.SetRow(precoLayout, 1);
            precoLayout.Children.Add(moeda);
            precoLayout.Children.Add(preco);

            var tabelaPreco = new Label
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
            tabelaPreco.SetBinding(Label.TextProperty, "Nome_Tabela_Preco");
            Grid.SetColumn(tabelaPreco, 0);
            Grid.SetRow(tabelaPreco, 2);

            var conteudo = new Grid
            {
                Margin = new Thickness(0, 9, 0, 0)
            };
            conteudo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            conteudo.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // The first row keeps the default star height, while the other two size to their
            // content.
            conteudo.RowDefinitions.Add(new RowDefinition());
            conteudo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            conteudo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            conteudo.Children.Add(clienteLayout);
            conteudo.Children.Add(sequenciaLayout);
            conteudo.Children.Add(precoLayout);
            conteudo.Children.Add(tabelaPreco);

            var separador = new Grid
            {
                HeightRequest = 1,
                BackgroundColor = Color.White
            };
            Grid.SetRow(separador, 1);

            // Thickness(10, 0) means 10 on the left and right and nothing on the top and bottom.
            var raiz = new Grid
            {
                Margin = new Thickness(10, 0)
            };
            raiz.RowDefinitions.Add(new RowDefinition());
            raiz.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            raiz.Children.Add(conteudo);
            raiz.Children.Add(separador);

            return new ViewCell { View = raiz };
        }

		/// <summary>
		/// Header shown for each group when Agrupado turns grouping on. It binds Key.Codigo and
		/// Key.Nome, so each group's Key has to expose both properties. Columns are star and Auto,
		/// and rows are content plus a 1 unit line.
		/// </summary>
		private DataTemplate CriarCabecalhoGrupo()
        {
			return new DataTemplate (() => {
                Grid grid = new Grid();
                grid.BackgroundColor = Color.FromHex ("B2C8CD");
                var columnDefinition1 = new ColumnDefinition();
                var columnDefinition2 = new ColumnDefinition();
                
                grid.ColumnDefinitions.Add(columnDefinition1);

                // Parsing "Auto" and "1" gives the same values as GridLength.Auto and new
                // GridLength(1). The second row has no child, so it shows as a 1-unit strip of the
                // header's background.
                columnDefinition2.Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto");
                grid.ColumnDefinitions.Add(columnDefinition2);

                var rowDefinition1 = new RowDefinition();
                grid.RowDefinitions.Add(rowDefinition1);

                var rowDefinition2 = new RowDefinition();
                rowDefinition2.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("1");
                grid.RowDefinitions.Add(rowDefinition2);

                var stackLayout = new StackLayout();
                Grid.SetColumnSpan(stackLayout, 2);
                stackLayout.Margin = new Thickness(10, 10, 0, 0);
                stackLayout.Orientation = StackOrientation.Horizontal;
                stackLayout.HorizontalOptions = LayoutOptions.Start;
                stackLayout.VerticalOptions = LayoutOptions.Fill;

                Label labelCodigo = new Label();
                labelCodigo.SetBinding(Label.TextProperty, new Binding("Key.Codigo", BindingMode.Default, null, null));
                labelCodigo.TextColor = Color.FromHex ("4D7A85");
                labelCodigo.VerticalOptions = LayoutOptions.Center;
                
                // Unlike PorIdioma, these values set desktop on its own: 18, against 14 on a
                // tablet and 13 on a phone.
                labelCodigo.FontSize = new OnIdiom<double> { Phone = 13, Tablet = 14, Desktop = 18 };
                stackLayout.Children.Add(labelCodigo);

                Label labelHifen = new Label();
                labelHifen.Text = "-";
                labelHifen.TextColor = Color.FromHex ("4D7A85");
                labelHifen.VerticalOptions = LayoutOptions.Center;
                labelHifen.FontSize = new OnIdiom<double> { Phone = 13, Tablet = 14, Desktop = 18 };
                stackLayout.Children.Add(labelHifen);

                Label labelNome = new Label();
                labelNome.SetBinding(Label.TextProperty, new Binding("Key.Nome", BindingMode.Default, null, null));
                labelNome.TextColor = Color.FromHex ("4D7A85");
                labelNome.VerticalOptions = LayoutOptions.Center;
                labelNome.LineBreakMode = LineBreakMode.TailTruncation;
                // The name is limited to 200 units on a phone and 500 elsewhere, with longer names
                // cut off at the end.
                labelNome.WidthRequest = new OnIdiom<double> { Phone = 200, Tablet = 500, Desktop = 500 };
                labelNome.FontSize = new OnIdiom<double> { Phone = 13, Tablet = 14, Desktop = 18 };
                stackLayout.Children.Add(labelNome);


                grid.Children.Add(stackLayout);

                return new ViewCell { View = grid };
			});
		}
    }
}
