/*
 * Shows today's sales totals per product as a list with a switchable chart. The constructor builds
 * the controls through the shared VendasPorProdutosSemanaPage.MontarTela helper, which hands back
 * the toolbar button, chart and list. Loading runs through Filtrar_Interno, which is reached from
 * first appearance, pull-to-refresh or the filter handler, and fixes the view model's date range
 * to the current day. A single CancellationTokenSource field is shared by the load and
 * OnDisappearing, so leaving the page cancels the running load. Carregou records whether a load
 * finished, so the data is not fetched again each time the page reappears.
 */
using System;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using S9MobileViewApp.Exceptions;
using S9MobileViewApp.ViewModel;
using FFImageLoading.Forms;
using S9MobileViewApp.Model;
using Syncfusion.SfChart.XForms;
using S9MobileViewApp.Converters;

namespace S9MobileViewApp.Pages
{
    public class VendasPorProdutosHojePage : ContentPage, IPageListaGrafico
    {
        /// <summary>
        /// Set to true only after a load completes without error. A cancelled load resets it to
        /// false, so the next OnAppearing fetches again.
        /// </summary>
        public bool Carregou { get; private set; }

        public VendasPorProdutosViewModel ViewModel
        {
            get { return BindingContext as VendasPorProdutosViewModel; }
        }

        /// <summary>
        /// Holds the source of the load in progress. Filtrar_Interno clears it when that load ends,
        /// and OnDisappearing cancels it.
        /// </summary>
        CancellationTokenSource cancellationTokenSource;
        private ToolbarItem BtnGrafico;
        private SfChart chart;
        private ListView dg;

        public VendasPorProdutosHojePage(VendasPorProdutosViewModel viewModel)
        {
            // This must run before dg is used below, because dg is only assigned through the out
            // parameters of MontarTela.
            InitializeComponent();

            BindingContext = viewModel;

            dg.IsPullToRefreshEnabled = true;
            dg.RefreshCommand = new Command(() =>
            {
                Filtrar_Interno();
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // When the load is cancelled this way, its catch block sets Carregou back to false, so
            // the data reloads when the page is shown again.
            cancellationTokenSource?.Cancel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Once a load has succeeded, returning to the page keeps the data already shown
            // instead of fetching it again.
            if (Carregou)
            {
                return;
            }
            Filtrar_Interno();
        }

        void Filtrar(object sender, EventArgs e)
        {
            Filtrar_Interno();
            // Only this handler logs the event. Loads from first appearance or pull-to-refresh are
            // not logged.
            this.Registrar_Evento("Atualizou Dados");
        }


        async void Filtrar_Interno()
        {
            // The dates are set before the guard below, so a call that returns early still leaves
            // the range on today.
            ViewModel.DataInicio = DateTime.Now.Date;
            ViewModel.DataFinal = DateTime.Now.Date;

            // Only one load runs at a time. A source that is already cancelled does not block a
            // new load, so a reload can start while the cancelled one is still finishing.
            if (cancellationTokenSource != null && !cancellationTokenSource.IsCancellationRequested) { return; }
            // The local copy lets the catch and finally blocks test this load's own token, even if
            // the field is replaced later.
            var cancelamento = cancellationTokenSource = new CancellationTokenSource();
            try
            {
                // If the view model throws, the catch blocks below are tried in order. Permitted
                // exceptions are ignored, a cancellation clears Carregou, a no-access failure
                // shows a connection-lost message, and any other error shows its own message.
                await ViewModel.Filtrar(cancelamento.Token);
                Carregou = true;
                OnPropertyChanged(nameof(Carregou));
            }
            catch (Exception ex) when (ex.ExceptionPermitida())
            {
            }
            catch when (cancelamento.IsCancellationRequested)
            {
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
                // The field is cleared only if it still belongs to this call. A newer load started
                // after a cancellation keeps its own source.
                if (cancellationTokenSource == cancelamento)
                    cancellationTokenSource = null;
                // This runs on every outcome, so the pull-to-refresh spinner always stops,
                // including when the load ends in an error.
                dg.IsRefreshing = false;
            }
        }

        /// <summary>
        /// Toggles between list and chart via the ToogleGrafico extension. Any failure is shown in
        /// an alert instead of escaping the async void method.
        /// </summary>
        async void Grafico(object sender, EventArgs e)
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

        void CategoryAxis_LabelCreated(object sender, Syncfusion.SfChart.XForms.ChartAxisLabelEventArgs e)
        {
            // A null label becomes an empty string before it is cut. The limit is 25 characters on
            // phones and 50 on other devices.
            e.LabelContent = (e.LabelContent ?? "").Truncate(Device.Idiom == TargetIdiom.Phone ? 25 : 50);
        }

        /// <summary>
        /// These explicit interface members expose the controls that MontarTela created, for the
        /// extension methods that work through IPageListaGrafico.
        /// </summary>
        ListView IPageListaGrafico.Lista { get { return dg; } }
        Syncfusion.SfChart.XForms.SfChart IPageListaGrafico.Grafico => chart;
        ToolbarItem IPageListaGrafico.BtnGrafico => BtnGrafico;

        void InitializeComponent()
        {
            VendasPorProdutosSemanaPage.MontarTela(this, "Vendas por Produto Hoje", false,
                new DataTemplate(new ProdutoItemTemplate().LoadDataTemplate), LoadDataTemplate(),
                CriarTemplateRotuloValor(), CriarTemplateRotuloValorComFundo(),
                Filtrar, Grafico, CategoryAxis_LabelCreated,
                out BtnGrafico, out chart, out dg);
        }

		/// <summary>
		/// Each row is a two-row grid. The first row holds the content and the second is a white
		/// line one unit high that acts as a separator.
		/// </summary>
		private DataTemplate LoadDataTemplate()
		{
			return new DataTemplate(() =>
				{
					var rowDefinition1 = new RowDefinition();
					var rowDefinition2 = new RowDefinition { Height = new GridLength(1) };
					// The star widths 1, .3 and .3 split the row in the ratio 1 : 0.3 : 0.3. The
					// name gets 1/1.6 = 62.5% of the width, and price and quantity get 18.75%
					// each.
					var columnDefinition1 = new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) };
					var columnDefinition2 = new ColumnDefinition { Width = new GridLength(.3, GridUnitType.Star) };
					var columnDefinition3 = new ColumnDefinition { Width = new GridLength(.3, GridUnitType.Star) };
					var grid = new Grid
					{
						RowDefinitions = { rowDefinition1, rowDefinition2 },
						Margin = new Thickness(5, 0, 5, 0)
					};
					var gridConteudo = new Grid
					{
						Margin = new Thickness(0, 9, 0, 0),
						ColumnDefinitions = { columnDefinition1, columnDefinition2, columnDefinition3 }
					};

					var stackCodigoENome = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(0, 0, 0, 0), Children = { new Label { HorizontalTextAlignment = TextAlignment.Start, TextColor = Color.FromRgba(51, 51, 51, 255), VerticalTextAlignment = TextAlignment.Center, FontSize = 14, LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start }.Apply(r => r.SetBinding(Label.TextProperty, "Codigo_Nome_Prod_Serv")) }, HorizontalOptions = LayoutOptions.Start };
					var imagemProduto = new CachedImage { DownsampleToViewSize = true, Source = "produtoazul.png", WidthRequest = 20, HeightRequest = 20, Margin = new Thickness(0, 0, 0, 0), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };

					gridConteudo.Children.Add(stackCodigoENome, 0, 0);
					// Column 1 shows "R$" followed by the summed final price.
					gridConteudo.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { new Label { TextColor = Color.FromRgba(51, 105, 30, 255), Text = "R$", VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center, FontSize = 16 }, new Label { HorizontalTextAlignment = TextAlignment.Start, TextColor = Color.FromRgba(139, 195, 74, 255), VerticalTextAlignment = TextAlignment.Center, FontSize = 14, LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start }.Apply(r => r.SetBinding(Label.TextProperty, "Preco_Final_Somado_Formatado")) }, HorizontalOptions = LayoutOptions.End }, 1, 0);
					// Column 2 shows the quantity, then "x" and the product icon.
					gridConteudo.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { new Label { HorizontalTextAlignment = TextAlignment.Start, FontSize = 14, LineBreakMode = LineBreakMode.WordWrap, TextColor = Color.FromRgba(102, 102, 102, 255), VerticalTextAlignment = TextAlignment.Center, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start }.Apply(r => r.SetBinding(Label.TextProperty, "Quantidade_Formatada")), new Label { HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.FromRgba(170, 170, 170, 255), VerticalTextAlignment = TextAlignment.Center, Text = "x", FontSize = 14 }, imagemProduto }, HorizontalOptions = LayoutOptions.End }, 2, 0);

					grid.Children.Add(gridConteudo);

					grid.Children.Add(new Grid { BackgroundColor = Color.FromRgba(255, 255, 255, 255), HeightRequest = 1 }, 0, 1);
					return new ViewCell { View = grid };
				});
		}

		/// <summary>
		/// This is a second row layout, passed to MontarTela as the first template.
		/// LoadDataTemplate returns object so that it can be used as the Func&lt;object&gt; for
		/// DataTemplate.
		/// </summary>
		private sealed class ProdutoItemTemplate
		{
			internal object LoadDataTemplate()
			{
				var cell = new ViewCell();
			  	var gridItem = new Grid() { Margin = new Thickness(5,0,5,0) };
				var rowDefinition0 = new RowDefinition();
				var rowDefinition1 = new RowDefinition {Height = new GridLength(1),};
				gridItem.RowDefinitions.Add(rowDefinition0);
				gridItem.RowDefinitions.Add(rowDefinition1);
				var top = new Grid() { Margin = new Thickness(0,5,0,0) };
				// Column 0 is sized to its content, which is set by the name label's WidthRequest
				// of 150. Column 1 takes the remaining width.
				var columnDefinition0 = new ColumnDefinition {Width = GridLength.Auto,};
				var columnDefinition1 = new ColumnDefinition {Width = GridLength.Star,};
				var rowDefinition2 = new RowDefinition();
				var rowDefinition3 = new RowDefinition {Height = GridLength.Auto,};
				top.ColumnDefinitions.Add(columnDefinition0);
				top.ColumnDefinitions.Add(columnDefinition1);
				top.RowDefinitions.Add(rowDefinition2);
				top.RowDefinitions.Add(rowDefinition3);
				var stackNome = new StackLayout { Orientation = StackOrientation.Horizontal , Margin = new Thickness(0,0,10,0) , VerticalOptions = LayoutOptions.Start , HorizontalOptions = LayoutOptions.Start };
				Grid.SetColumn(stackNome, 0);
				// The name spans both rows, while price (row 0) and quantity (row 1) stack in
				// column 1 beside it.
				Grid.SetRowSpan(stackNome, 2);
				var nameProdutoLabel = new Label { FontSize = 12d , WidthRequest = 150d , VerticalTextAlignment = TextAlignment.Start , TextColor = Color.FromRgba (51 , 51 , 51 , 255) , HorizontalTextAlignment = TextAlignment.Start , LineBreakMode = LineBreakMode.WordWrap , VerticalOptions = LayoutOptions.Center , HorizontalOptions = LayoutOptions.Start };
				nameProdutoLabel.SetBinding (Label.TextProperty, new Binding ("Codigo_Nome_Prod_Serv"));
				var precoStackLayout = new StackLayout { Orientation = StackOrientation.Horizontal , HorizontalOptions = LayoutOptions.End };
				Grid.SetColumn(precoStackLayout, 1);
				var moedaLabel = new Label { FontSize = 13d , Text = "R$" , VerticalTextAlignment = TextAlignment.Center , TextColor = Color.FromRgba (51 , 105 , 30 , 255) , HorizontalTextAlignment = TextAlignment.Center };
				var precoLabel = new Label { FontSize = 12d , VerticalTextAlignment = TextAlignment.Center , TextColor = Color.FromRgba (139 , 195 , 74 , 255) , HorizontalTextAlignment = TextAlignment.Start , LineBreakMode = LineBreakMode.WordWrap , VerticalOptions = LayoutOptions.Center , HorizontalOptions = LayoutOptions.Start };
				precoLabel.SetBinding (Label.TextProperty, new Binding ("Preco_Final_Somado_Formatado"));
				var quantidadeLabel = new Label { FontSize = 12d , VerticalTextAlignment = TextAlignment.Center , TextColor = Color.FromRgba (102 , 102 , 102 , 255) , HorizontalTextAlignment = TextAlignment.Start , LineBreakMode = LineBreakMode.WordWrap , VerticalOptions = LayoutOptions.Center , HorizontalOptions = LayoutOptions.Start };
				quantidadeLabel.SetBinding (Label.TextProperty, new Binding ("Quantidade_Formatada"));
				var quantidadeStackLayout = new StackLayout { Orientation = StackOrientation.Horizontal , HorizontalOptions = LayoutOptions.End , Margin = new Thickness(0,0,0,0) };
				Grid.SetColumn(quantidadeStackLayout, 1);
				Grid.SetRow(quantidadeStackLayout, 1);
				var vezesLabel = new Label { FontSize = 12d , Text = "x" , VerticalTextAlignment = TextAlignment.Center , TextColor = Color.FromRgba (170 , 170 , 170 , 255) , HorizontalTextAlignment = TextAlignment.Center };
				var produtoImagem = new FFImageLoading.Forms.CachedImage { DownsampleToViewSize = true , Source = ImageSource.FromFile ("produtoazul.png"), WidthRequest = 20d , HeightRequest = 20d , Margin = new Thickness(0,0,0,0) , VerticalOptions = LayoutOptions.Center , HorizontalOptions = LayoutOptions.Center };
				var separador = new Grid() { HeightRequest = 1d , BackgroundColor = (Color.FromRgba (255 , 255 , 255 , 255)) };
				// The separator sits in gridItem's second row, whose fixed height is one unit.
				Grid.SetRow(separador, 1);
				stackNome.Children.Add(nameProdutoLabel);
				top.Children.Add(stackNome);
				precoStackLayout.Children.Add(moedaLabel);
				precoStackLayout.Children.Add(precoLabel);
				top.Children.Add(precoStackLayout);
				quantidadeStackLayout.Children.Add(quantidadeLabel);
				quantidadeStackLayout.Children.Add(vezesLabel);
				quantidadeStackLayout.Children.Add(produtoImagem);
				top.Children.Add(quantidadeStackLayout);
				gridItem.Children.Add(top);
				gridItem.Children.Add(separador);
				cell.View = gridItem;
				return cell;
			}
		}

		/// <summary>
		/// This template shows a price with "R$" in white text and no background.
		/// </summary>
		private DataTemplate CriarTemplateRotuloValor() {
			return new DataTemplate(() => {
				var layout = new StackLayout { Orientation = StackOrientation.Horizontal };
				layout.Children.Add(new Label { Text = "R$", TextColor = Color.White });
				var valor = new Label();
				// The format always gives two decimals and groups thousands, for example 1234.5
				// becomes 1,234.50 and 0 becomes 0.00. The separator characters follow the current
				// culture.
				valor.SetBinding(Label.TextProperty, new Binding("Preco_Final_Somado", stringFormat: "{0:###,###,###,##0.00}"));
				valor.TextColor = Color.White;
				layout.Children.Add(valor);
				return layout;
			});
		}

		/// <summary>
		/// This template is the same as CriarTemplateRotuloValor, but adds a black background and 2
		/// units of padding so the white text stays readable.
		/// </summary>
		private DataTemplate CriarTemplateRotuloValorComFundo() {
			return new DataTemplate(() => {
				var layout = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					BackgroundColor = Color.Black,
					Padding = new Thickness(2)
				};
				layout.Children.Add(new Label { Text = "R$", TextColor = Color.White });
				var valor = new Label();
				valor.SetBinding(Label.TextProperty, new Binding("Preco_Final_Somado", stringFormat: "{0:###,###,###,##0.00}"));
				valor.TextColor = Color.White;
				layout.Children.Add(valor);
				return layout;
			});
		}
    }
}
