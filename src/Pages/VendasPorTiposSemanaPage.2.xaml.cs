using FFImageLoading.Forms;
using S9MobileViewApp.Converters;
using S9MobileViewApp.Pages.Dropdown;
using S9MobileViewApp.Services;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;

#region Inserir Codigo XAML na calsse Cs
namespace S9MobileViewApp.Pages
{
    public partial class VendasPorTiposSemanaPage : ContentPage, IPageListaGrafico
    {
        #region Moldes De Listas

        #region Templates Particulares
        /// <summary>
        /// Phone list cell, selected through OnIdiom.Phone in InitializeComponent. A new
        /// DataTemplate is built on every read of this property.
        /// </summary>
        public DataTemplate Template_Celular
        {
            get
            {
                return new DataTemplate(() =>
                {
                    // The outer grid has a single 20-unit row, while gridCabecalho inside it asks
                    // for 50. What shows of the cell therefore depends on HasUnevenRows and on how
                    // the platform measures it.
                    var gridNome = new Grid { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand };
                    gridNome.RowDefinitions.Add(new RowDefinition { Height = 20 });
                    gridNome.BackgroundColor = Color.FromHex("233040");

                    // gridImg goes into the same cell as gridCabecalho and is added after it, so
                    // the faint icon (Opacity 0.15) draws over the labels. Any tap on the icon
                    // lands on the whole cell.
                    var gridImg = new Grid { VerticalOptions = LayoutOptions.Center };
                    CachedImage btnDetalhesNumeroGrafico = new CachedImage { DownsampleToViewSize = true, Source = "newbtngrande2.png", WidthRequest = 30, HeightRequest = 30, BackgroundColor = Color.Transparent, Margin = new Thickness(0, 0, 0, 0), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, Opacity = 0.15 };

                    gridImg.Children.Add(btnDetalhesNumeroGrafico);


                    Label dataRelatorio = new Label();
                    // These binding paths must match property names on the items in Lista.
                    // Codigo_Nome_Tipo is also the chart's X path and Total_Preco_Final_Somado is
                    // also bound in the footer, so renaming one affects more than this cell.
                    dataRelatorio.SetBinding(Label.TextProperty, new Binding("Codigo_Nome_Tipo"));
                    dataRelatorio.TextColor = Color.White;
                    dataRelatorio.VerticalTextAlignment = TextAlignment.Center;
                    dataRelatorio.HorizontalTextAlignment = TextAlignment.End;
                    dataRelatorio.HorizontalOptions = LayoutOptions.End;
                    dataRelatorio.VerticalOptions = LayoutOptions.Center;

                    Label lblGeneric = new Label();
                    lblGeneric.SetBinding(Label.TextProperty, new Binding("Total_Preco_Final_Somado"));
                    lblGeneric.VerticalTextAlignment = TextAlignment.Center;
                    lblGeneric.TextColor = Color.FromHex("9ac0e7");

                    lblGeneric.HorizontalTextAlignment = TextAlignment.End;
                    lblGeneric.HorizontalOptions = LayoutOptions.End;
                    lblGeneric.VerticalOptions = LayoutOptions.Center;

                    // gridLabel and gridValor have no column definitions, so each child fills the
                    // single implicit cell.
                    var gridLabel = new Grid
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };
                    Label lblDescricaoNomeFantasia = new Label();
                    lblDescricaoNomeFantasia.SetBinding(Label.TextProperty, new Binding("Quantidade"));
                    lblDescricaoNomeFantasia.VerticalTextAlignment = TextAlignment.Center;
                    lblDescricaoNomeFantasia.TextColor = Color.White;
                    lblDescricaoNomeFantasia.HorizontalTextAlignment = TextAlignment.End;
                    lblDescricaoNomeFantasia.HorizontalOptions = LayoutOptions.End;
                    lblDescricaoNomeFantasia.FontSize = 12;
                    lblDescricaoNomeFantasia.Margin = new Thickness(0, 0, 5, 0);

                    var gridValor = new Grid
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    };


                    var gridCabecalho = new Grid
                    {
                        BackgroundColor = Color.FromHex("233040"),
                        VerticalOptions = LayoutOptions.End,
                        HeightRequest = 50,

                    };

                    // Only row 0 is declared, but children are placed in row 1 further down. Grid
                    // adds that row implicitly, and it gets default sizing rather than Auto.
                    gridCabecalho.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });


                    // The star, auto, star layout gives columns 0 and 2 equal shares of the width
                    // left after column 1. Column 1 holds only gridCorLinha, which has no content,
                    // so it takes up little more than its margins.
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

                    // Same background as the header and no children, so it only acts as a spacer
                    // between the two star columns.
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

                    // Children go into (column, row). Value is at the top right, quantity at the
                    // bottom left and the type name at the bottom right.
                    gridCabecalho.Children.Add(gridCorLinha, 1, 0);

                    gridValor.Children.Add(lblGeneric, 0, 0);
                    gridLabel.Children.Add(lblDescricaoNomeFantasia, 0, 0);

                    gridCabecalho.Children.Add(gridValor, 2, 0);
                    gridCabecalho.Children.Add(gridLabel, 0, 1);
                    gridCabecalho.Children.Add(dataRelatorio, 2, 1);

                    // Both children share cell (0,0). The order of adding decides which one is on
                    // top.
                    gridNome.Children.Add(gridCabecalho, 0, 0);
                    gridNome.Children.Add(gridImg, 0, 0);

                    return new ViewCell { View = gridNome };
                });
            }
        }
        /// <summary>
        /// Not referenced by InitializeComponent. Its layout depends on
        /// GlobalStatics.TemplateCelularItem for the header height.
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
                    // Column 0 sizes to the title label. Column 1 takes the rest of the width for
                    // the thin coloured bar added below.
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

                    // The height comes from GlobalStatics, so changing that value resizes every
                    // row built from this template.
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

                    // Value on the left and quantity on the right, with the middle auto column
                    // left empty.
                    gridCabecalho.Children.Add(gridValor, 0, 0);
                    gridCabecalho.Children.Add(gridDescri, 2, 0);

                    var layout = new RelativeLayout();
                    layout.Children.Add(gridCabecalho, Constraint.Constant(15), Constraint.Constant(1));

                    // gridConteudo is placed in the same cell as gridValor and added later, so it
                    // draws over the value label.
                    gridCabecalho.Children.Add(gridConteudo, 0, 0);

                    return new ViewCell { View = gridCabecalho };

                });
            }
        }
        /// <summary>
        /// Tablet counterpart of the template above. It is identical except that the header height
        /// comes from GlobalStatics.TemplateTabletItem.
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
        #endregion Templates Particulares
        #region ToolTip
        /// <summary>
        /// Chart tooltip for iOS and Android, chosen through OnPlatform in InitializeComponent. It
        /// returns a bare Grid instead of a ViewCell because the chart tooltip hosts a view, not a
        /// list cell. Tipo and Preco_Final_Somado resolve against the bar's data item from
        /// Lista_Sem_Negativos.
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
                    gridCorLinha.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(1, GridUnitType.Auto),
                    });
                    gridCorLinha.ColumnDefinitions.Add(new ColumnDefinition
                    {
                        Width = new GridLength(2, GridUnitType.Star),
                    });

                    Label lblDescricao = new Label();
                    lblDescricao.SetBinding(Label.TextProperty, new Binding("Tipo"));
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

                    // With one auto column, the tooltip is only as wide as its content plus the
                    // 5-unit side margins of gridCorLinha.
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

        /// <summary>
        /// Used for the WinPhone slot of OnPlatform. It matches TooltipGrafico except that both
        /// labels use font size 15 instead of 10 and 12.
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
                    lblDescricao.SetBinding(Label.TextProperty, new Binding("Tipo"));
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
        /// Builds the whole page in code. Each template property returns a new DataTemplate on
        /// every read, so each is read once here and the same instance is stored in Resources and
        /// used by the list and the chart. The nested visibility of the empty notice works as an
        /// AND: it shows only while Carregou on this page is true, Working is false and Lista.Count
        /// equals 0, because a hidden parent ContentView hides its child. The chart shows when
        /// Lista.Count differs from 0, but it reads Lista_Sem_Negativos, so it may have fewer bars
        /// than the list has rows. The chart starts at Opacity 0 and stays invisible until
        /// something raises it. The end date is shown one day earlier through
        /// ConverterAdicionaDiasData with -1, so a DataFinal of 08/01/2018 displays as 07/01/2018.
        /// Espera is added to gridPrincipal after stackConteudo, so it draws on top of the whole
        /// page. The -6 top margins on cbTipo and gridPeriodo pull each filter row up against the
        /// one above it.
        /// </summary>
        private void InitializeComponent()
        {
            var converterAdicionaDiasData = new ConverterAdicionaDiasData();
            var converterInverteBooleano = new ConverterInverteBooleano();
            var visivelSeIgual = new ConverterSeIgual();
            var visivelSeDiferente = new ConverterSeDiferente();
            var templateTablet = Template_Tablet;
            var templateCelular = Template_Celular;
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

    }
}
#endregion Inserir Codigo XAML na calsse Cs
