using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using S9MobileViewApp.Converters;
using S9MobileViewApp.Models;

namespace S9MobileViewApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendasPorMesPage : ContentPage, IPageListaGrafico
    {
        private ToolbarItem BtnGrafico;
        /// <summary>
        /// Created with IsVisible false and Opacity 0, so it stays hidden until both are changed.
        /// </summary>
        private SfChart chart;
        private ListView dg;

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

            var templateTablet = new DataTemplate(CriarTemplateTablet);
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
                HeightRequest = (double)new OnIdiom<double> { Phone = 50, Tablet = 60, Desktop = 60 }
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
            layoutCombo.Children.Add(combo);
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
                TooltipTemplate = new DataTemplate(CriarTemplateTooltip),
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
            dg.ItemTemplate = (DataTemplate)new OnIdiom<DataTemplate> { Phone = templateCelular, Tablet = templateTablet, Desktop = templateTablet };
            conteudo.Children.Add(dg);

            principal.Children.Add(conteudo);

            var rodape = new Grid
            {
                VerticalOptions = LayoutOptions.End,
                BackgroundColor = Color.FromHex("#233140"),
                HeightRequest = (double)new OnIdiom<double> { Phone = 50, Tablet = 70, Desktop = 70 }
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
                WidthRequest = (double)new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 },
                HeightRequest = (double)new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 }
            };
            blocoVendas.Children.Add(imagemVendas);

            var textosVendas = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = (Thickness)new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 20, 0), Desktop = new Thickness(0, 0, 20, 0) }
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
                FontSize = (double)new OnIdiom<double> { Phone = 12, Tablet = 20, Desktop = 20 },
                Margin = (Thickness)new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 0, 10), Desktop = new Thickness(0, 0, 0, 10) }
            };
            Grid.SetColumn(tituloVendas, (int)new OnIdiom<int> { Phone = 1, Tablet = 0, Desktop = 0 });
            Grid.SetRow(tituloVendas, (int)new OnIdiom<int> { Phone = 0, Tablet = 1, Desktop = 1 });
            textosVendas.Children.Add(tituloVendas);

            var totalQuantidade = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = (double)new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 },
                Margin = (Thickness)new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 0, 10), Desktop = new Thickness(0, 0, 0, 10) }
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
                WidthRequest = (double)new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 },
                HeightRequest = (double)new OnIdiom<double> { Phone = 30, Tablet = 60, Desktop = 60 }
            };
            blocoValor.Children.Add(imagemValor);

            var textosValor = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = (Thickness)new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 20, 0), Desktop = new Thickness(0, 0, 20, 0) }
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
                FontSize = (double)new OnIdiom<double> { Phone = 12, Tablet = 20, Desktop = 20 },
                Margin = (Thickness)new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 0, 10), Desktop = new Thickness(0, 0, 0, 10) }
            };
            Grid.SetColumn(tituloValor, (int)new OnIdiom<int> { Phone = 1, Tablet = 0, Desktop = 0 });
            Grid.SetRow(tituloValor, (int)new OnIdiom<int> { Phone = 0, Tablet = 1, Desktop = 1 });
            textosValor.Children.Add(tituloValor);

            var totalValor = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = (double)new OnIdiom<double> { Phone = 14, Tablet = 20, Desktop = 20 },
                Margin = (Thickness)new OnIdiom<Thickness> { Phone = new Thickness(0), Tablet = new Thickness(0, 0, 0, 10), Desktop = new Thickness(0, 0, 0, 10) }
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
    }
}
