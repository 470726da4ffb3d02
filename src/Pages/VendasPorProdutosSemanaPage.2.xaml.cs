using System;
using System.Threading.Tasks;
using S9MobileViewApp.Model;
using S9MobileViewApp.Converters;
using Xamarin.Forms;
using System.Linq;
using System.Collections.ObjectModel;
using Syncfusion.SfChart.XForms;
using FFImageLoading.Forms;

namespace S9MobileViewApp.Pages
{
    /// <summary>
    /// Tela de vendas por produto
    /// </summary>
    public partial class VendasPorProdutosSemanaPage : ContentPage, IPageListaGrafico
    {
        public VendasPorProdutosSemanaPage()
        {
            InitializeComponent();
            Title = "Vendas por Produto Semana";
            BackgroundColor = (Color)App.Current.Resources["CorFundoClaro"];
        }

        /// <summary>
        /// Recebe os parametros do anterior
        /// </summary>
        /// <param name="navigationParams"></param>
        public void RecebeParametrosDaTelaAnterior(object navigationParams)
        {
            RelatoriosSemana.ResumoVendasPorSemana = navigationParams as ResumoVendasPorSemana;
        }

        /// <summary>
        /// golpe para evitar erro ao clicar no itemtapped
        /// </summary>
        /// <param name="o"></param>
        /// <param name="e"></param>
        void Tocar(object o, EventArgs e) { }

        /// <summary>
        /// Evento Carrega
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected async void Inicializa(object sender, EventArgs e)
        {
            // Nothing loads unless the previous page passed a ResumoVendasPorSemana, because the
            // report reads its dates from it.
            if (RelatoriosSemana.ResumoVendasPorSemana == null)
                return;
            try
            {
                Carregou = false;
                // Loading waits until the first query for all products returns a non-null result
                // before building the group list.
                await Espera.Aguarda(async () =>
                {
                    return (await RelatoriosSemana.ObtemVendasPorProduto() != null);
                });

                Combobox modelo = new Combobox();

                VendasPorProduto.Filial = "Todas";
                modelo.Text = "Todas";
                // Atualiza converts this Value with Convert.ToInt32, so every entry's Value must
                // be integer text. This first entry is added before the groups and is selected at
                // line 83.
                modelo.Value = "0";

                Filiais.Add(modelo);

                foreach (GrupoAcesso gp in RelatoriosSemana.ObtemListaGrupos())
                {
                    modelo = new Combobox();

                    modelo.Text = gp.Nome.ToString();
                    // The group code is kept as text here and converted back to an int when
                    // filtering.
                    modelo.Value = gp.Codigo.ToString();

                    Filiais.Add(modelo);
                }

                // Set before the first filter so the "no data" notice, bound to Carregou, can only
                // appear once the page has loaded.
                Carregou = true;

                // Filtrando da primeira posição
                Filial = Filiais[0];
                // Called directly with null sender and args, so Filtrar must not depend on either.
                Filtrar(null, null);
            }
            catch (Exception ex)
            {
                await Exibe.Mensagem(ex);
            }
        }

        /// <summary>
        /// Indica se a tela terminou de carregar
        /// </summary>
        public bool Carregou
        {
            get { return GetValue<bool>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Responsavel pelos dados do grafico
        /// </summary>
        public ObservableCollection<VendasPorProduto> ListaGrafico
        {
            get { return GetValue<ObservableCollection<VendasPorProduto>>(); }
            set
            {
                SetValue(value);
                // Totals are always computed from ListaGrid. Setting this first recomputes from
                // the previous grid list, and the totals are only current after ListaGrid is also
                // set.
                AtualizaTotal();
            }
        }

        /// <summary>
        /// Responsavel pela grid
        /// </summary>
        public ObservableCollection<VendasPorProduto> ListaGrid
        {
            get { return GetValue<ObservableCollection<VendasPorProduto>>(); }
            set
            {
                SetValue(value);
                // Every assignment refreshes both footer totals.
                AtualizaTotal();
            }
        }

        /// <summary>
        /// Metodo para atualizar o resultado da lista
        /// </summary>
        public void AtualizaTotal()
        {
            // Before the first load there is no list, so the totals stay unset instead of showing
            // zero.
            if (ListaGrid == null)
                return;

            // "n2" uses the current culture with two decimals and group separators, e.g. 1234.5
            // becomes "1,234.50" in en-US.
            Total_Preco_Final_Somado = ListaGrid.Sum(x => x.Preco_Final_Somado).ToString("n2");

            Total_Quantidade = ListaGrid.Sum(x => x.Quantidade).ToString("n2");
        }

        /// <summary>
        /// total em quantidade
        /// </summary>
        public string Total_Quantidade
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Total em valor
        /// </summary>
        public string Total_Preco_Final_Somado
        {
            get { return GetValue<string>(); }
            set { SetValue(value); }
        }

        #region Filtros
        /// <summary>
        /// Filiais disponiveis para seleção
        /// </summary>
        public ObservableCollection<Combobox> Filiais
        {
            // Returns a new empty collection when none has been stored, so Inicializa can call Add
            // without assigning one first.
            get { return GetValue<ObservableCollection<Combobox>>(new ObservableCollection<Combobox>()); }
            set { SetValue(value); }
        }

        /// <summary>
        /// Filial que deve ser utilizada como filtro
        /// </summary>
        public Combobox Filial { get; set; }

        /// <summary>
        /// Data inicial que deve ser utilizada como filtro
        /// </summary>
        public DateTime DataInicial
        {
            get
            {
                return RelatoriosSemana.ResumoVendasPorSemana.DataInicio;
            }

            set
            {
                RelatoriosSemana.ResumoVendasPorSemana.DataInicio = value;
            }
        }

        /// <summary>
        /// Data final que deve ser utilizada como filtro
        /// </summary>
        public DateTime DataFinal
        {
            get
            {
                return RelatoriosSemana.ResumoVendasPorSemana.DataInicio;
            }

            set
            {
            }
        }

        /// <summary>
        /// Evento da modal de carregamento
        /// </summary>
        void Abrir(object sender, EventArgs e)
        {
            Espera.AbreFecha(true);

            // The 500 ms delay gives the wait modal time to appear before the query starts. The
            // continuation can run off the UI thread, which is why Atualiza marshals its work to
            // the main thread.
            Task.Delay(500).ContinueWith(Atualiza);
        }

        /// <summary>
        /// Evento da modal de carregamento
        /// </summary>
        private void Atualiza(Task t)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // Throws if no group is selected or its Value is not integer text. The error
                    // is reported by the catch below.
                    await RelatoriosSemana.ObtemVendasPorProduto(Convert.ToInt32(Filial.Value));

                    // Both properties receive the same collection instance, so the chart and the
                    // grid always show the same rows.
                    ListaGrafico = RelatoriosSemana.Lista_Vendas_Produtos;

                    ListaGrid = RelatoriosSemana.Lista_Vendas_Produtos;
                }
                catch (Exception ex)
                {
                    await Exibe.Mensagem(this, ex.Message);
                }

                // Placed after the try/catch so the wait modal closes whether the query succeeded
                // or failed.
                Espera.AbreFecha(false);
            });
        }
        #endregion

        /// <summary>
        /// Evento de criação dos rótulos do eixo de produtos
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CategoryAxis_LabelCreated(object sender, ChartAxisLabelEventArgs e)
        {
        }

        /// <summary>
        /// Monta o layout da tela
        /// </summary>
        private void InitializeComponent()
        {
            var converterSeIgual = new ConverterSeIgual();
            var converterSeDiferente = new ConverterSeDiferente();
            var converterInverteBooleano = new ConverterInverteBooleano();
            var converterAdicionaDiasData = new ConverterAdicionaDiasData();

            var templateTablet = new DataTemplate(typeof(ViewCell));
            var templateCelular = new DataTemplate(typeof(ViewCell));
            var tooltipGrafico = new DataTemplate(typeof(StackLayout));
            var tooltipGraficoUWP = new DataTemplate(typeof(StackLayout));

            Resources = new ResourceDictionary();
            Resources.Add("Zero", 0);
            Resources.Add("MenosUm", -1);
            Resources.Add("ConverterCorPositivaNegativa", new ConverterCorPositivaNegativa());
            Resources.Add("Visivel_Se_Igual", converterSeIgual);
            Resources.Add("Visivel_Se_Diferente", converterSeDiferente);
            Resources.Add("ConverterInverteBooleano", converterInverteBooleano);
            Resources.Add("ConverterAdicionaDiasData", converterAdicionaDiasData);
            Resources.Add("Template_Tablet", templateTablet);
            Resources.Add("Template_Celular", templateCelular);
            Resources.Add("TooltipGrafico", tooltipGrafico);
            Resources.Add("TooltipGraficoUWP", tooltipGraficoUWP);

            Title = "Vendas por Produto Semana";
            BackgroundColor = Color.FromHex("#ECF0F1");

            // Barra de ferramentas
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

            // Cabeçalho com filial e período
            var cabecalho = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var filtroFilial = new Combobox
            {
                Margin = new Thickness(0),
                TextColor = Color.FromHex("#233140"),
                BackgroundColor = Color.FromHex("#CCCCCC"),
                HeightRequest = PorIdioma(50d, 60d, 70d)
            };
            filtroFilial.SetBinding(Combobox.ItemsSourceProperty, "Filiais");
            filtroFilial.SetBinding(Combobox.SelectedItemProperty, "Filial");
            filtroFilial.SelectedIndexChanged += Filtrar;
            filtroFilial.SetValue(Combobox.FontSizeProperty, PorIdioma(14d, 20d, 20d));
            cabecalho.Children.Add(filtroFilial);

            var periodo = new Grid
            {
                BackgroundColor = Color.FromHex("#B2C8CD"),
                HeightRequest = 40,
                Margin = new Thickness(0, -6, 0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(periodo, 1);

            periodo.Children.Add(new Label
            {
                Text = "Período:",
                FontSize = 14,
                TextColor = Color.FromHex("#4D7A85"),
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center
            }, 0, 0);

            var lblDataInicio = new Label
            {
                FontSize = 14,
                TextColor = Color.FromHex("#143C46"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            lblDataInicio.SetBinding(Label.TextProperty, new Binding("DataInicio", stringFormat: "{0:dd/MM/yyyy}"));
            periodo.Children.Add(lblDataInicio, 1, 0);

            periodo.Children.Add(new Label
            {
                Text = "até",
                FontSize = 14,
                TextColor = Color.FromHex("#4D7A85"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            }, 2, 0);

            var lblDataFinal = new Label
            {
                FontSize = 14,
                TextColor = Color.FromHex("#143C46"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            lblDataFinal.SetBinding(Label.TextProperty, new Binding("DataFinal", converter: converterAdicionaDiasData, converterParameter: -1, stringFormat: "{0:dd/MM/yyyy}"));
            Grid.SetColumn(lblDataFinal, 3);
            periodo.Children.Add(lblDataFinal);

            cabecalho.Children.Add(periodo);

            // Conteúdo: aviso sem dados, gráfico e lista
            var conteudo = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };

            var semDados = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            semDados.SetBinding(VisualElement.IsVisibleProperty, new Binding("Lista.Count", converter: converterSeIgual, converterParameter: 0));
            semDados.Children.Add(new CachedImage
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
            semDados.Children.Add(new Label
            {
                Text = "Não existem informações lançadas.",
                FontSize = 14,
                TextColor = Color.FromHex("#999999"),
                HorizontalOptions = LayoutOptions.Center
            }, 0, 1);

            var semDadosTrabalhando = new ContentView { Content = semDados };
            semDadosTrabalhando.SetBinding(VisualElement.IsVisibleProperty, new Binding("Working", converter: converterInverteBooleano));

            var semDadosCarregado = new ContentView { Content = semDadosTrabalhando };
            semDadosCarregado.SetBinding(VisualElement.IsVisibleProperty, new Binding("Carregou", source: this));
            conteudo.Children.Add(semDadosCarregado);

            chart = new SfChart
            {
                Opacity = 0,
                Margin = new Thickness(5),
                BackgroundColor = Color.Transparent
            };
            chart.ChartBehaviors.Add(new ChartTooltipBehavior { Duration = 5 });

            var eixoProdutos = new CategoryAxis { IsInversed = true };
            eixoProdutos.LabelCreated += CategoryAxis_LabelCreated;
            chart.PrimaryAxis = eixoProdutos;
            chart.SecondaryAxis = new NumericalAxis();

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

            var serie = new BarSeries
            {
                XBindingPath = "Codigo_Nome_Prod_Serv",
                YBindingPath = "Preco_Final_Somado",
                EnableTooltip = true,
                DataMarker = new ChartDataMarker
                {
                    LabelContent = LabelContent.Percentage,
                    ShowLabel = true
                },
                ColorModel = cores,
                TooltipTemplate = Device.OnPlatform<DataTemplate>(tooltipGrafico, tooltipGrafico, tooltipGraficoUWP)
            };
            serie.SetBinding(ChartSeries.ItemsSourceProperty, "Lista_Sem_Negativos");
            chart.Series.Add(serie);

            var areaGrafico = new ContentView { Content = chart };
            areaGrafico.SetBinding(VisualElement.IsVisibleProperty, new Binding("Lista.Count", converter: converterSeDiferente, converterParameter: 0));
            conteudo.Children.Add(areaGrafico);

            dg = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                GroupDisplayBinding = new Binding("Key"),
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(5, -5, 5, 5),
                HasUnevenRows = true,
                ItemTemplate = PorIdioma(templateCelular, templateTablet, templateTablet)
            };
            dg.SetBinding(ListView.ItemsSourceProperty, "Lista");
            dg.SetBinding(ListView.IsGroupingEnabledProperty, "Agrupado");
            conteudo.Children.Add(dg);

            // Rodapé com os totais
            var rodape = new Grid
            {
                BackgroundColor = Color.FromHex("#233140"),
                VerticalOptions = LayoutOptions.End,
                HeightRequest = PorIdioma(50d, 70d, 70d),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(1) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var totalVendas = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                Margin = new Thickness(5, 0, 5, 0),
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.FromHex("#233140"),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition()
                }
            };
            totalVendas.Children.Add(new CachedImage
            {
                DownsampleToViewSize = true,
                Source = "vendas.png",
                Margin = new Thickness(10, 5, 10, 5),
                VerticalOptions = LayoutOptions.Center,
                Opacity = 0.3,
                WidthRequest = PorIdioma(30d, 60d, 60d),
                HeightRequest = PorIdioma(30d, 60d, 60d)
            });

            var textosVendas = CriaGradeTotal();
            textosVendas.Children.Add(CriaTituloTotal("Venda(s)", Color.FromHex("#9BBFE7"), new Thickness(0, 0, 0, 0)));
            textosVendas.Children.Add(CriaValorTotal("Total_Quantidade", 0d, new Thickness(0, 0, 0, 0)));
            Grid.SetColumn(textosVendas, 1);
            totalVendas.Children.Add(textosVendas);
            rodape.Children.Add(totalVendas);

            var separador = new Grid
            {
                BackgroundColor = Color.FromHex("#15202B"),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill
            };
            Grid.SetColumn(separador, 1);
            rodape.Children.Add(separador);

            var totalValor = new Grid
            {
                Margin = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.Fill,
                BackgroundColor = Color.FromHex("#233140"),
                VerticalOptions = LayoutOptions.Center,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition()
                }
            };
            Grid.SetColumn(totalValor, 2);
            totalValor.Children.Add(new CachedImage
            {
                DownsampleToViewSize = true,
                Source = "totaldinheiro.png",
                Margin = new Thickness(10, 5, 10, 5),
                Opacity = 0.3,
                WidthRequest = PorIdioma(30d, 60d, 60d),
                HeightRequest = PorIdioma(30d, 60d, 60d)
            });

            var textosValor = CriaGradeTotal();
            textosValor.Children.Add(CriaTituloTotal("Valor (R$)", Color.FromHex("#8BC34A"), new Thickness(0, 0, 0, 10)));
            textosValor.Children.Add(CriaValorTotal("Total_Preco_Final_Somado", 20d, new Thickness(0, 0, 0, 10)));
            Grid.SetColumn(textosValor, 1);
            totalValor.Children.Add(textosValor);
            rodape.Children.Add(totalValor);

            var corpo = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { cabecalho, conteudo, rodape }
            };

            var espera = new Espera
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            Content = new Grid
            {
                Children = { corpo, espera }
            };
        }

        /// <summary>
        /// Grade que contem o titulo e o valor de um total do rodape
        /// </summary>
        private static Grid CriaGradeTotal()
        {
            return new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                Margin = PorIdioma(new Thickness(0), new Thickness(0, 0, 20, 0), new Thickness(0, 0, 20, 0)),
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
        }

        /// <summary>
        /// Titulo de um total do rodape
        /// </summary>
        private static Label CriaTituloTotal(string texto, Color cor, Thickness margemDesktop)
        {
            var titulo = new Label
            {
                Text = texto,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = cor,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                FontSize = PorIdioma(12d, 20d, 20d),
                Margin = PorIdioma(new Thickness(0), new Thickness(0, 0, 0, 10), margemDesktop)
            };
            // On phones the title sits in column 1 of row 0. On tablet and desktop it moves under
            // the value column layout, in column 0 of row 1.
            Grid.SetColumn(titulo, PorIdioma(1, 0, 0));
            Grid.SetRow(titulo, PorIdioma(0, 1, 1));
            return titulo;
        }

        /// <summary>
        /// Valor de um total do rodape
        /// </summary>
        private static Label CriaValorTotal(string caminho, double fonteDesktop, Thickness margemDesktop)
        {
            var valor = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center,
                Margin = PorIdioma(new Thickness(0), new Thickness(0, 0, 0, 10), margemDesktop)
            };
            valor.SetBinding(Label.TextProperty, caminho);
            Grid.SetColumn(valor, 1);
            Grid.SetRow(valor, 1);

            // A desktop size of 0 means "keep the default font", e.g. the quantity total passes 0d
            // while the value total passes 20d.
            var fonte = PorIdioma(14d, 20d, fonteDesktop);
            // Only a positive size is applied, so zero or negative values leave the Label's
            // default FontSize.
            if (fonte > 0)
                valor.FontSize = fonte;

            return valor;
        }

        /// <summary>
        /// Escolhe o valor conforme o tipo de dispositivo
        /// </summary>
        private static T PorIdioma<T>(T celular, T tablet, T desktop)
        {
            // Any idiom other than Tablet or Desktop, such as Phone or Unsupported, falls through
            // to the phone value.
            switch (Device.Idiom)
            {
                case TargetIdiom.Tablet:
                    return tablet;
                case TargetIdiom.Desktop:
                    return desktop;
                default:
                    return celular;
            }
        }
    }
}
