using System;
using System.Collections.Generic;
using System.Linq;

using Xamarin.Forms;
using Microsoft.Azure.Mobile.Analytics;
using System.Collections.ObjectModel;
using FFImageLoading.Forms;
using S9Mobile.Visualizacao_Compartilhada.WebService.RequestResult;
using S9Mobile.Visualizacao_Compartilhada.WebService;
using PCLStorage;
using S9Mobile.Visualizacao_Compartilhada.Ambiente;
using S9Mobile.Visualizacao_Compartilhada.Model;
using S9MobileViewApp.Templates;
using S9MobileViewApp.Converters;

namespace S9MobileViewApp.Pages
{
    public partial class VendasHojePage : ContentPage
    {
        private ToolbarItem BtnAtualizar;
        private ListView ListaView;

        public VendasHojePage()
        {
            InitializeComponent();

            // The first load starts here, with no branch filter logging. RetornaListagem is async
            // void, so the constructor does not wait for it.
            RetornaListagem(false);
        }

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
            ListaView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                Margin = new Thickness(5, 0, 5, 5),
                GroupDisplayBinding = new Binding("Key"),
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true,
                GroupHeaderTemplate = new DataTemplate(CriarCabecalhoGrupo),
                ItemTemplate = new OnIdiom<DataTemplate>
                {
                    Phone = (DataTemplate)Resources["Template_Celular"],
                    Tablet = (DataTemplate)Resources["Template_Tablet"],
                    Desktop = (DataTemplate)Resources["Template_Tablet"]
                }
            };
            ListaView.SetBinding(ListView.ItemsSourceProperty, "Lista");
            ListaView.SetBinding(ListView.IsGroupingEnabledProperty, "Agrupado");
            ListaView.ItemTapped += Dg_GridTapped;
            ListaView.ItemAppearing += ItemAppearing;

            var gridLista = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };
            gridLista.Children.Add(conteudoCarregado);
            gridLista.Children.Add(ListaView);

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

        public async void RetornaListagem(bool log)
        {
            // A Filial.Id of 0 means no branch is chosen yet, so the request falls back to the
            // logged-in user's branch code. Only finished sales are requested.
            try
            {
                //SEMPRE ATUALIZAR AO ENTRAR NA TELA ?? FICA LENTO, MAS BOM PARA CONTROLAR SE USUARIO AINDA ESTA LOGADO E SE TEM INTERNET!
                var result = await WebService.POST("vendashoje", new Params
                {
                    {"status", (int)Enumerador.RetornaStatusVenda.Finalizada},
                    {"filial",(Filial.Id == 0 ? GerenciadorSessao.Usuario.FilialCodigo :Filial.Id)}
                }, true, Enumerador.tipoReq.GET, true, true);


                // When the request fails, the list and totals keep their previous values.
                if (result.IsSuccess)
                {
                    //garantir thread UI
                    Device.BeginInvokeOnMainThread(async() =>
                    {
                        // .Result blocks the UI thread until the body is read, because this runs
                        // inside the main-thread callback.
                        string encontrato = result.Content.ReadAsStringAsync().Result;
                        IList<Web_RegistroReceitaFarmacia_dh> listResult = Newtonsoft.Json.JsonConvert.DeserializeObject<IList<Web_RegistroReceitaFarmacia_dh>>(encontrato);

                        foreach (var itemLista in listResult)
                        {
                            // Each record's situation is set before grouping, so the templates
                            // bind to values that are already computed.
                            itemLista.TestaSituacao();
                        }

                        DefinirLista(listResult);

                        this.Carregou = true;
                    });
                }
            }
            catch (Exception ex)
            {
                Analytics.TrackEvent("RetornaListagemTela:." + ex.Message);
                // Rethrowing from async void sends the exception to the synchronization context,
                // so it is not returned to the caller.
                throw;
            }
        }


        public bool Working { get; set; } = true;
        public int Zero { get; set; } = 0;
        public bool Carregou { get; set; } = false;

        public void Dg_GridTapped(object sender, ItemTappedEventArgs  e)
        {
        }


        /// <summary>
        /// Faz o primeiro set da lista e adiciona o titulo do grupo dos itens.
        /// </summary>
        public void DefinirLista(IList<Web_RegistroReceitaFarmacia_dh> result)
        {
            try
            {
                // Clearing first makes the bound ListView drop the old groups before the new
                // collection is assigned.
                Lista = null;
                
                int total_Vendas = 0;
                decimal total_Preco_Final_Somado = 0.0M;

                // Groups by calendar day. Each group key is the short date string, and each
                // subtotal is the sum of totalPreço for that day.
                var listResult = from list in result
                                group list by new { list.dataVenda.Date } into listRecebinda
                                select new Web_RegistroReceitaFarmacia_dh_grid(listRecebinda.Key.Date.ToShortDateString(),
                                     listRecebinda.Sum(x => x.totalPreço),
                                     listRecebinda.ToObservableCollection(out total_Vendas, out total_Preco_Final_Somado));

                var listaAgrupada = listResult.ToObservableCollection(out _);

                //totais
                Total_Vendas = total_Vendas;
                // The total is stored after formatting, so the footer shows the formatted value
                // rather than the raw decimal.
                Total_Preco_Final_Somado = Helpers.fFastFood.ValorFormatado(total_Preco_Final_Somado);

                Lista = listaAgrupada;
            }
            catch (Exception ex)
            {
                Analytics.TrackEvent("DefinirLista:." + ex.Message);
                throw;
            }
        }

        private ObservableCollection<Web_RegistroReceitaFarmacia_dh_grid> _lista;
        public ObservableCollection<Web_RegistroReceitaFarmacia_dh_grid> Lista
        {
            get { return _lista; }
            // The value is written to both the field and the bindable property, so the getter and
            // the XAML bindings stay in step.
            set { _lista = value; SetValue(ListaPropertyx, value); }
        }

        private  int _total_Vendas;
        public int Total_Vendas
        {
            get { return _total_Vendas; }
            set { _total_Vendas = value; SetValue(Total_VendasPropertyx, value); }
        }

        private decimal _total_Preco_Final_Somado;
        public decimal Total_Preco_Final_Somado
        {
            get { return _total_Preco_Final_Somado; }
            set { _total_Preco_Final_Somado = value; SetValue(Total_Preco_Final_SomadoPropertyx, value); }
        }



        #region GROUPING
        public void ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            //verifica o ponto chave que chegou o útlimo item da lista
            Device.BeginInvokeOnMainThread(() =>
            {
                // Each time the last entry scrolls into view, one more empty group with a blank
                // key is appended.
                if (Lista.IndexOf((Web_RegistroReceitaFarmacia_dh_grid)e.Item) == Lista.Count - 1)
                {
                    Lista.Add(new Web_RegistroReceitaFarmacia_dh_grid("", 0, new ObservableCollection<Web_RegistroReceitaFarmacia_dh>()));
                }
            });
        }
        #endregion GROUPING

        private void Filtrar(object sender, EventArgs e)
        {
            try
            {
                // The branch is read from the picker before reloading, so both the toolbar button
                // and a picker change reload the chosen branch.
                Filial = (Filial_Lista)PickerFiliais_Combobox.SelectedItem;
                RetornaListagem(false);
            }
            catch (Exception ex)
            {
                Analytics.TrackEvent("Filtrar:. Detalhes:. " + ex.Message);
                throw;
            }
        }

    }
}
