using FFImageLoading.Forms;
using S9MobileViewApp.Converters;
using S9MobileViewApp.Exceptions;
using S9MobileViewApp.Model;
using S9MobileViewApp.ViewModel;
using System;
using System.Threading;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace S9MobileViewApp.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VendasPorMesPage : ContentPage, IPageListaGrafico
	{
		private CancellationTokenSource cancellationTokenSource;

		private ToolbarItem BtnGrafico;

		/// <summary>
		/// Created with IsVisible false and Opacity 0, so it stays hidden until both are changed.
		/// </summary>
		private SfChart chart;

		private ListView dg;

		public bool Carregou
		{
			get;
			private set;
		}

		public VendasProdutosMesViewModel ViewModel
		{
			get
			{
				return base.BindingContext as VendasProdutosMesViewModel;
			}
		}

		public VendasPorMesPage(VendasProdutosMesViewModel viewModel)
		{
			this.InitializeComponent();
			base.BindingContext = viewModel;
			this.dg.IsPullToRefreshEnabled = true;
			this.dg.RefreshCommand = new Command(delegate()
			{
				this.Filtrar_Interno();
			});
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			this.cancellationTokenSource?.Cancel();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			if (this.Carregou)
			{
				return;
			}
			this.Filtrar_Interno();
		}

		private void Filtrar(object sender, EventArgs e)
		{
			this.Filtrar_Interno();
			this.Registrar_Evento("Atualizou dados");
		}

		private async void Filtrar_Interno()
		{
			if (this.cancellationTokenSource != null && !this.cancellationTokenSource.IsCancellationRequested)
			{
				return;
			}
			var cancelamento = this.cancellationTokenSource = new CancellationTokenSource();
			try
			{
				await this.ViewModel.Filtrar(cancelamento.Token);
				this.Carregou = true;
				this.OnPropertyChanged("Carregou");
			}
			catch(Exception ex) when(ex.ExceptionPermitida())
			{
			}
			catch when(cancelamento.IsCancellationRequested)
			{
				this.Carregou = false;
				this.OnPropertyChanged("Carregou");
			}
			catch(Exception ex) when(ex.ExceptionSemAcesso())
			{
				await this.DisplayAlert("A conexão com o servidor foi perdida.");
			}
			catch(Exception ex)
			{
				await this.DisplayAlert(ex.Message);
			}
			finally
			{
				if (this.cancellationTokenSource == cancelamento)
					this.cancellationTokenSource = null;
				this.dg.IsRefreshing = false;
			}
		}

		private async void Grafico(object sender, EventArgs e)
		{
			try
			{
				await this.ToogleGrafico();
			}
			catch(Exception ex)
			{
				await this.DisplayAlert(ex.Message);
			}
		}

		private async void Dg_GridTapped(object sender, ItemTappedEventArgs e)
		{
			if (!(e.Item is VendasPorProdutosMes item))
			{
				return;
			}
			VendasPorMesDetalhadoPage page = new VendasPorMesDetalhadoPage(item);
			await base.Navigation.PushAsync(page);
			this.Registrar_Evento("Selecionou mês");
		}

        /// <summary>
        /// The no-data message shows only when Carregou is true, Working is false and Lista.Count
        /// is 0.
        /// </summary>
        private void InitializeComponent()
        {
            var converterSeIgual = new ConverterSeIgual();
            var converterInverteBooleano = new ConverterInverteBooleano();
            var converterSeDiferente = new ConverterSeDiferente();

            Resources = new ResourceDictionary();
            Resources.Add("Zero", 0);
            Resources.Add("Visivel_Se_Igual", converterSeIgual);
            Resources.Add("ConverterInverteBooleano", converterInverteBooleano);
            Resources.Add("Visivel_Se_Diferente", converterSeDiferente);

            var layoutBottomPhone = new Style(typeof(Grid));
            layoutBottomPhone.Setters.Add(new Setter { Property = RelativeLayout.HeightConstraintProperty, Value = Constraint.RelativeToParent(parent => 50) });
            layoutBottomPhone.Setters.Add(new Setter { Property = RelativeLayout.YConstraintProperty, Value = Constraint.RelativeToParent(parent => parent.Height - 50) });
            Resources.Add("LayoutBottomPhone", layoutBottomPhone);

            var layoutBottomTablet = new Style(typeof(Grid));
            layoutBottomTablet.Setters.Add(new Setter { Property = RelativeLayout.HeightConstraintProperty, Value = Constraint.RelativeToParent(parent => 70) });
            layoutBottomTablet.Setters.Add(new Setter { Property = RelativeLayout.YConstraintProperty, Value = Constraint.RelativeToParent(parent => parent.Height - 70) });
            Resources.Add("LayoutBottomTablet", layoutBottomTablet);

            var layoutDistanciaListaPhone = new Style(typeof(Grid));
            layoutDistanciaListaPhone.Setters.Add(new Setter { Property = RelativeLayout.YConstraintProperty, Value = Constraint.RelativeToParent(parent => 50) });
            Resources.Add("LayoutDistanciaListaPhone", layoutDistanciaListaPhone);

            var layoutDistanciaListaTablet = new Style(typeof(Grid));
            layoutDistanciaListaTablet.Setters.Add(new Setter { Property = RelativeLayout.YConstraintProperty, Value = Constraint.RelativeToParent(parent => 60) });
            Resources.Add("LayoutDistanciaListaTablet", layoutDistanciaListaTablet);

            var layoutComboPhone = new Style(typeof(Grid));
            layoutComboPhone.Setters.Add(new Setter { Property = RelativeLayout.HeightConstraintProperty, Value = Constraint.Constant(50) });
            Resources.Add("LayoutComboPhone", layoutComboPhone);

            var layoutComboTablet = new Style(typeof(Grid));
            layoutComboTablet.Setters.Add(new Setter { Property = RelativeLayout.HeightConstraintProperty, Value = Constraint.Constant(60) });
            Resources.Add("LayoutComboTablet", layoutComboTablet);

            var templateTablet = new DataTemplate(CriarCelulaMes);
            Resources.Add("Template_Tablet", templateTablet);

            var templateCelular = new DataTemplate(CriarTemplateCelular);
            Resources.Add("Template_Celular", templateCelular);

            var layoutTextoHintPhone = new Style(typeof(Grid));
            layoutTextoHintPhone.Setters.Add(new Setter { Property = RelativeLayout.HeightConstraintProperty, Value = Constraint.Constant(50) });
            layoutTextoHintPhone.Setters.Add(new Setter { Property = RelativeLayout.WidthConstraintProperty, Value = Constraint.RelativeToParent(parent => parent.Width * 0.97) });
            Resources.Add("LayoutTextoHintPhone", layoutTextoHintPhone);

            var layoutTextoHintTablet = new Style(typeof(Grid));
            layoutTextoHintTablet.Setters.Add(new Setter { Property = RelativeLayout.HeightConstraintProperty, Value = Constraint.Constant(60) });
            layoutTextoHintTablet.Setters.Add(new Setter { Property = RelativeLayout.WidthConstraintProperty, Value = Constraint.RelativeToParent(parent => parent.Width * 0.99) });
            Resources.Add("LayoutTextoHintTablet", layoutTextoHintTablet);

            var layoutTextoHintPhone2 = new Style(typeof(Grid));
            layoutTextoHintPhone2.Setters.Add(new Setter { Property = RelativeLayout.WidthConstraintProperty, Value = Constraint.RelativeToParent(parent => parent.Width * 0.97) });
            layoutTextoHintPhone2.Setters.Add(new Setter { Property = RelativeLayout.HeightConstraintProperty, Value = Constraint.Constant(50) });
            layoutTextoHintPhone2.Setters.Add(new Setter { Property = RelativeLayout.YConstraintProperty, Value = Constraint.RelativeToParent(parent => 50) });
            Resources.Add("LayoutTextoHintPhone2", layoutTextoHintPhone2);

            var layoutTextoHintTablet2 = new Style(typeof(Grid));
            layoutTextoHintTablet2.Setters.Add(new Setter { Property = RelativeLayout.HeightConstraintProperty, Value = Constraint.Constant(60) });
            layoutTextoHintTablet2.Setters.Add(new Setter { Property = RelativeLayout.YConstraintProperty, Value = Constraint.RelativeToParent(parent => 60) });
            layoutTextoHintTablet2.Setters.Add(new Setter { Property = RelativeLayout.WidthConstraintProperty, Value = Constraint.RelativeToParent(parent => parent.Width * 0.99) });
            Resources.Add("LayoutTextoHintTablet2", layoutTextoHintTablet2);

            Title = "Vendas por Mês";
            BackgroundColor = Color.FromHex("#ECF0F1");

            var atualizar = new ToolbarItem
            {
                Name = "Atualizar",
                Order = ToolbarItemOrder.Primary,
                Priority = 1,
                Icon = "trocar.png"
            };
            atualizar.Activated += Filtrar;
            ToolbarItems.Add(atualizar);

            BtnGrafico = new ToolbarItem
            {
                Name = "Gráfico",
                Order = ToolbarItemOrder.Primary,
                Priority = 0,
                Icon = "grafico.png"
            };
            BtnGrafico.Activated += Grafico;
            ToolbarItems.Add(BtnGrafico);

            var principal = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var layoutCombo = new RelativeLayout
            {
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = new OnIdiom<double> { Phone = 50, Tablet = 60, Desktop = 60 }
            };

            var combo = new Combobox();
            combo.SetBinding(Combobox.ItemsSourceProperty, "Filiais");
            combo.SetBinding(Combobox.SelectedItemProperty, "Filial");
            combo.SelectedIndexChanged += Filtrar;
            combo.Margin = new Thickness(0);
            combo.SetValue(Picker.TextColorProperty, Color.FromHex("#233140"));
            combo.BackgroundColor = Color.FromHex("#CCCCCC");
            RelativeLayout.SetWidthConstraint(combo, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(combo, Constraint.RelativeToParent(parent => parent.Height));
            combo.SetValue(Combobox.FontSizeProperty, (double)new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 });
            ((Layout<View>)layoutCombo).Children.Add(combo);
            principal.Children.Add(layoutCombo);

            var conteudo = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };

            var carregado = new ContentView();
            carregado.SetBinding(VisualElement.IsVisibleProperty, new Binding("Carregou", source: this));

            var semTrabalho = new ContentView();
            semTrabalho.SetBinding(VisualElement.IsVisibleProperty, new Binding("Working", converter: converterInverteBooleano));

            var semDados = new Grid();
            semDados.SetBinding(VisualElement.IsVisibleProperty, new Binding("Lista.Count", converter: converterSeIgual, converterParameter: 0));
            semDados.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            semDados.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var imagemSemDados = new CachedImage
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
            Grid.SetRow(imagemSemDados, 0);
            semDados.Children.Add(imagemSemDados);

            var textoSemDados = new Label
            {
                Text = "Não existem informações lançadas.",
                FontSize = 14,
                TextColor = Color.FromHex("#999999"),
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(textoSemDados, 1);
            semDados.Children.Add(textoSemDados);

            semTrabalho.Content = semDados;
            carregado.Content = semTrabalho;
            conteudo.Children.Add(carregado);

            var areaGrafico = new ContentView();
            areaGrafico.SetBinding(VisualElement.IsVisibleProperty, new Binding("Lista.Count", converter: converterSeDiferente, converterParameter: 0));

            chart = new SfChart
            {
                Opacity = 0,
                Margin = new Thickness(5),
                BackgroundColor = Color.Transparent,
                IsVisible = false
            };
            chart.ChartBehaviors.Add(new ChartTooltipBehavior { Duration = 5 });
            chart.PrimaryAxis = new CategoryAxis
            {
                IsInversed = true,
                LabelRotationAngle = -90,
                Interval = 1
            };
            chart.Legend = new ChartLegend();
            chart.SecondaryAxis = new NumericalAxis
            {
                LabelStyle = new ChartAxisLabelStyle { LabelFormat = "###,###,###,##0.00" }
            };

            var serie = new ColumnSeries
            {
                XBindingPath = "Mes_Resumido",
                YBindingPath = "Preco_Final_Somado",
                Label = "Valor (R$)",
                Color = Color.FromHex("#90233140"),
                StrokeColor = Color.FromHex("#233140"),
                EnableTooltip = true,
                TooltipTemplate = CriarTemplatePrecoFinalSomado(),
                DataMarker = new ChartDataMarker { ShowLabel = false }
            };
            serie.SetBinding(ChartSeries.ItemsSourceProperty, "Lista");
            chart.Series.Add(serie);

            areaGrafico.Content = chart;
            conteudo.Children.Add(areaGrafico);

            dg = new ListView(ListViewCachingStrategy.RecycleElement);
            dg.SetBinding(ListView.ItemsSourceProperty, "Lista");
            dg.Margin = new Thickness(5, 0, 5, 5);
            dg.ItemTapped += Dg_GridTapped;
            dg.SetBinding(ListView.IsGroupingEnabledProperty, "Agrupado");
            dg.GroupDisplayBinding = new Binding("Key");
            dg.SeparatorVisibility = SeparatorVisibility.None;
            dg.BackgroundColor = Color.Transparent;
            dg.HasUnevenRows = true;
            dg.ItemTemplate = new OnIdiom<DataTemplate> { Phone = templateCelular, Tablet = templateTablet, Desktop = templateTablet };
            conteudo.Children.Add(dg);

            principal.Children.Add(conteudo);

            var rodape = new Grid
            {
                VerticalOptions = LayoutOptions.End,
                BackgroundColor = Color.FromHex("#233140"),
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

            var imagemVendas = new CachedImage
            {
                DownsampleToViewSize = true,
                Source = "vendas.png",
                Margin = new Thickness(10, 5, 10, 5),
                VerticalOptions = LayoutOptions.Center,
                Opacity = 0.3,
                WidthRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 },
                HeightRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 }
            };
            blocoVendas.Children.Add(imagemVendas);

            var textosVendas = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 20, 0), Desktop = new Thickness(0, 0, 20, 0) }
            };
            Grid.SetColumn(textosVendas, 1);
            textosVendas.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            textosVendas.RowDefinitions.Add(new RowDefinition());
            textosVendas.ColumnDefinitions.Add(new ColumnDefinition());
            textosVendas.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var tituloVendas = new Label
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
            Grid.SetColumn(tituloVendas, new OnIdiom<int> { Phone = 1, Tablet = 0, Desktop = 0 });
            Grid.SetRow(tituloVendas, new OnIdiom<int> { Phone = 0, Tablet = 1, Desktop = 1 });
            textosVendas.Children.Add(tituloVendas);

            var totalQuantidade = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 },
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 0, 10), Desktop = new Thickness(0, 0, 0, 10) }
            };
            totalQuantidade.SetBinding(Label.TextProperty, "Total_Quantidade");
            Grid.SetColumn(totalQuantidade, 1);
            Grid.SetRow(totalQuantidade, 1);
            textosVendas.Children.Add(totalQuantidade);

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

            var imagemValor = new CachedImage
            {
                DownsampleToViewSize = true,
                Source = "totaldinheiro.png",
                Margin = new Thickness(10, 5, 10, 5),
                Opacity = 0.3,
                WidthRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 },
                HeightRequest = new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 }
            };
            blocoValor.Children.Add(imagemValor);

            var textosValor = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 20, 0), Desktop = new Thickness(0, 0, 20, 0) }
            };
            Grid.SetColumn(textosValor, 1);
            textosValor.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            textosValor.RowDefinitions.Add(new RowDefinition());
            textosValor.ColumnDefinitions.Add(new ColumnDefinition());
            textosValor.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var tituloValor = new Label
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
            Grid.SetColumn(tituloValor, new OnIdiom<int> { Phone = 1, Tablet = 0, Desktop = 0 });
            Grid.SetRow(tituloValor, new OnIdiom<int> { Phone = 0, Tablet = 1, Desktop = 1 });
            textosValor.Children.Add(tituloValor);

            var totalValor = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 },
                Margin = new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 0, 10), Desktop = new Thickness(0, 0, 0, 10) }
            };
            totalValor.SetBinding(Label.TextProperty, "Total_Preco_Final_Somado");
            Grid.SetColumn(totalValor, 1);
            Grid.SetRow(totalValor, 1);
            textosValor.Children.Add(totalValor);

            blocoValor.Children.Add(textosValor);
            rodape.Children.Add(blocoValor);

            principal.Children.Add(rodape);

            var raiz = new Grid();
            raiz.Children.Add(principal);

            var espera = new Espera
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            raiz.Children.Add(espera);

            Content = raiz;
        }

        #region layout do item da lista

        /// <summary>
        /// Builds the layout of one month row. It is static and reads no page state, so every cell
        /// is built the same way and its data comes only from bindings.
        /// </summary>
        private static ViewCell CriarCelulaMes()
        {
            var grade = new Grid();
            grade.RowDefinitions.Add(new RowDefinition());
            // Row 0 keeps the default Star height for the content, and row 1 is a fixed 1-unit
            // strip for the separator.
            grade.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

            var linha = new Grid
            {
                Margin = new Thickness(5, 9, 5, 0)
            };
            // A default ColumnDefinition is already Star, so the three columns split the width
            // equally.
            linha.ColumnDefinitions.Add(new ColumnDefinition());
            linha.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            linha.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // mês
            var mesLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 0, 0)
            };
            Grid.SetColumn(mesLayout, 0);

            var mesLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#333333"),
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14
            };
            // The binding paths are plain strings matched against the row's binding context.
            // Renaming Mes, Preco_Final_Somado_Formatado or Quantidade_Formatada there leaves
            // these labels empty without raising an error.
            mesLabel.SetBinding(Label.TextProperty, "Mes");
            mesLayout.Children.Add(mesLabel);
            linha.Children.Add(mesLayout);

            // valor
            var valorLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(valorLayout, 1);

            var moedaLabel = new Label
            {
                Text = "R$",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#33691E"),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 16
            };
            valorLayout.Children.Add(moedaLabel);

            var valorLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#8BC34A"),
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14
            };
            valorLabel.SetBinding(Label.TextProperty, "Preco_Final_Somado_Formatado");
            valorLayout.Children.Add(valorLabel);
            linha.Children.Add(valorLayout);

            // quantidade
            var quantidadeLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetColumn(quantidadeLayout, 2);

            var quantidadeLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#666666"),
                HorizontalTextAlignment = TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14
            };
            quantidadeLabel.SetBinding(Label.TextProperty, "Quantidade_Formatada");
            quantidadeLayout.Children.Add(quantidadeLabel);

            // In a horizontal StackLayout the children appear in the order they are added, so each
            // row reads quantity, then "x", then the icon.
            var vezesLabel = new Label
            {
                Text = "x",
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.FromHex("#AAAAAA"),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 14
            };
            quantidadeLayout.Children.Add(vezesLabel);

            // DownsampleToViewSize decodes the icon at its 20x20 display size instead of full
            // size, which keeps memory down when many rows are shown.
            var produtoImagem = new CachedImage
            {
                DownsampleToViewSize = true,
                Source = ImageSource.FromFile("produtoazul.png"),
                WidthRequest = 20,
                HeightRequest = 20,
                Margin = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            quantidadeLayout.Children.Add(produtoImagem);
            linha.Children.Add(quantidadeLayout);

            // Children with no Grid.SetRow call go to row 0, so this line sits above the
            // separator.
            grade.Children.Add(linha);

            // separador
            var separador = new Grid
            {
                HeightRequest = 1,
                BackgroundColor = Color.White,
                Margin = new Thickness(5, 0)
            };
            Grid.SetRow(separador, 1);
            grade.Children.Add(separador);

            return new ViewCell { View = grade };
        }

        #endregion

        private object CriarTemplateCelular()
        {
            Grid grid = new Grid() { Margin = new Thickness(5, 0) };
            grid.RowDefinitions.Add(new RowDefinition());
            // The 1-unit second row holds only the separator, so the content row takes the
            // remaining height.
            grid.RowDefinitions.Add(new RowDefinition() { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("1") });
            // The 9-unit top margin spaces each row's text below the previous row's separator.
            Grid subgrid = new Grid() { Margin = new Thickness(0, 9, 0, 0) };
            subgrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
            subgrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
            subgrid.RowDefinitions.Add(new RowDefinition());
            subgrid.RowDefinitions.Add(new RowDefinition() { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
            StackLayout stack = new StackLayout() { Orientation = StackOrientation.Vertical, HorizontalOptions = LayoutOptions.Start, Margin = new Thickness(0, 0, 10, 0), VerticalOptions = LayoutOptions.Start };// Mes
            Grid.SetColumn(stack, 0);
            // Spanning both rows keeps the month in column 0 beside the value and quantity
            // lines, which stack in column 1 rows 0 and 1.
            Grid.SetRowSpan(stack, 2);
            Label mes = new Label() { VerticalTextAlignment = TextAlignment.Start, TextColor = new Color(0.2, 0.2, 0.2), HorizontalTextAlignment = TextAlignment.Start, LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.Center, FontSize = 12, HorizontalOptions = LayoutOptions.Start };
            // Bindings are by name, so each item must expose Mes, Preco_Final_Somado_Formatado
            // and Quantidade_Formatada; a renamed property leaves its label empty without
            // raising an error.
            mes.SetBinding(Label.TextProperty, "Mes");
            stack.Children.Add(mes);
            subgrid.Children.Add(stack);
            // End alignment pushes the price to the right edge of the star column, away from
            // the month.
            StackLayout stackPreco = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.End }; // R$	
            Grid.SetColumn(stackPreco, 1);
            stackPreco.Children.Add(new Label() { Text = "R$", VerticalTextAlignment = TextAlignment.Center, TextColor = new Color(0.2, 0.41176470588235292, 0.11764705882352941), HorizontalTextAlignment = TextAlignment.Center, FontSize = 13 });
            Label preco = new Label() { VerticalTextAlignment = TextAlignment.Center, TextColor = new Color(0.545098066329956, 0.7647058963775635, 0.29019609093666077), HorizontalTextAlignment = TextAlignment.Start, LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.Center, FontSize = 12, HorizontalOptions = LayoutOptions.Start };
            preco.SetBinding(Label.TextProperty, "Preco_Final_Somado_Formatado");
            stackPreco.Children.Add(preco);
            subgrid.Children.Add(stackPreco);
            StackLayout stackQuantidade = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.End, Margin = new Thickness(0, 0, 0, 0) };
            Grid.SetColumn(stackQuantidade, 1);
            Grid.SetRow(stackQuantidade, 1);
            Label quantidade = new Label() { VerticalTextAlignment = TextAlignment.Center, TextColor = new Color(0.4, 0.4, 0.4), HorizontalTextAlignment = TextAlignment.Start, LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.Center, FontSize = 12, HorizontalOptions = LayoutOptions.Start };
            quantidade.SetBinding(Label.TextProperty, "Quantidade_Formatada");
            stackQuantidade.Children.Add(quantidade);
            stackQuantidade.Children.Add(new Label() { Text = "x", VerticalTextAlignment = TextAlignment.Center, TextColor = new Color(0.6666666666666666, 0.6666666666666666, 0.6666666666666666), HorizontalTextAlignment = TextAlignment.Center, FontSize = 12 });
            // DownsampleToViewSize decodes the icon at about 25x20, keeping memory low when
            // many rows are shown.
            stackQuantidade.Children.Add(new CachedImage() { DownsampleToViewSize = true, Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("produtoazul.png"), WidthRequest = 25, HeightRequest = 20, Margin = new Thickness(0, 0, 0, 0), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center }); // produtoazul.png
            subgrid.Children.Add(stackQuantidade);
            grid.Children.Add(subgrid);
            // HeightRequest 1 matches the 1-unit row; a taller separator would be clipped or
            // stretch the row.
            Grid separator = new Grid() { HeightRequest = 1, BackgroundColor = new Color(1, 1, 1) };
            Grid.SetRow(separator, 1);
            grid.Children.Add(separator);
            return new ViewCell() { View = grid };
        }

        #region Templates

        /// <summary>
        ///  Template que mostra o preço final somado formatado em reais.
        /// </summary>
        private DataTemplate CriarTemplatePrecoFinalSomado()
        {
            // The path "Preco_Final_Somado" is resolved only at runtime; a name not matching the
            // item property leaves the value empty.
            return new DataTemplate(() =>
            {
                var labelValor = new Label { TextColor = Color.White };
                // The pattern always gives two decimals and at least one integer digit, e.g.
                // 1234.5 shows as 1,234.50, with separators taken from the formatting culture.
                labelValor.SetBinding(Label.TextProperty, new Binding("Preco_Final_Somado", stringFormat: "{0:###,###,###,##0.00}"));

                return new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        new Label { Text = "R$", TextColor = Color.White },
                        labelValor
                    }
                };
            });
        }

        #endregion


		ListView IPageListaGrafico.Lista
		{
			get
			{
				return this.dg;
			}
		}

		SfChart IPageListaGrafico.Grafico
		{
			get
			{
				return this.chart;
			}
		}

		ToolbarItem IPageListaGrafico.BtnGrafico
		{
			get
			{
				return this.BtnGrafico;
			}
		}
	}
}
