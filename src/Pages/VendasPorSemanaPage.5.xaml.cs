using S9MobileViewApp.Controls;
using S9MobileViewApp.Domain;
using S9MobileViewApp.Pages.Base;
using S9MobileViewApp.Util;
using Syncfusion.SfChart.XForms;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MVVM = S9MobileViewApp.ViewModels;

namespace S9MobileViewApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendasPorSemanaPage : ContentPage, IPageListaGrafico
    {

        public VendasPorSemanaPage()
        {
            InitializeComponent();

            var SA_DataTemplate = new DataTemplate(() =>
            {
                var SA_StackLayout = new StackLayout() { Orientation = StackOrientation.Horizontal };
                var SA_LabelMoeda = new Label() { Text = "R$", TextColor = Color.White };
                var SA_LabelPreco_Final_Somado = new Label() { TextColor = Color.White };
                // Thousands are grouped and there are always two decimals, so 1234.5 shows as
                // "1,234.50" with the current culture's separators. "R$" is a separate label.
                SA_LabelPreco_Final_Somado.SetBinding(Label.TextProperty, new Binding() { StringFormat = "{0:###,###,###,##0.00}", Path = "Preco_Final_Somado" });
                SA_StackLayout.Children.Add(SA_LabelMoeda);
                SA_StackLayout.Children.Add(SA_LabelPreco_Final_Somado);
                return SA_StackLayout;
            });


            this.ListaVendasPorSemana.ColumnDefinitions = new ColumnDefinitionCollection()
            {
                new GridColumn(){ PropertyName = "Data_Formatada_Semana", HeaderText = "Semana", TemplateString = "Semana: {0}" },
                new GridColumn(){ PropertyName = "Preco_Final_Somado", HeaderText = "Valor", CellTemplate=SA_DataTemplate },
            };

        }

        private void btnSelecionarItemDaListaOuGrafico_Click(object sender, System.EventArgs e)
        {
            StackLayout stackLayoutPai = (sender as StackLayout);
            if (stackLayoutPai != null)
            {
                LabelFinanceiro labelFinanceiro = (stackLayoutPai.Children.First() as LabelFinanceiro);
                string titulo = labelFinanceiro.Legend;
                // With nothing selected, the detail page receives every entry in the source.
                IList<IFinanceiro> lista = this.ListaVendasPorMes.SelectedItems.Cast<IFinanceiro>().ToList();
                if (lista == null || lista.Count == 0)
                {
                    lista = this.ListaVendasPorMes.DataSource.Cast<IFinanceiro>().ToList();
                }
                NavigationController.PushAsyncSemAnimacao(new ListaVendasPorMesPorClientePorProdutoDetailPage(lista, titulo));
            }
        }

        private Dictionary<int, FinanceiroGrafico> dicionarioFinanceiroGrafico = new Dictionary<int, FinanceiroGrafico>();

        public void ListarFinanceiroGrafico(IViewModel viewModel)
        {
            var mvmDashBoard = viewModel as MVVM.VendasPorSemanaViewModel;

            // Entries from every week are grouped by the integer part of their total, largest
            // first, and each key becomes the label. For example, 1500.75 and 1500.20 form one bar
            // of 3000.95 labelled "1500".
            var lista = mvmDashBoard.ListaVendasPorSemana.SelectMany(vendasSemana => vendasSemana)
                .GroupBy(e => { return ((int)(e.Preco_Final_Somado)); })
                .OrderByDescending(e => e.Key).Select(e => new FinanceiroGrafico()
                {
                    Preco_Final_Somado = e.Sum(f => f.Preco_Final_Somado),
                    Nome_Fantasia = e.Key.ToString()
                }).ToList();

            this.GraficoVendasPorSemana.ItemsSource = lista;

            if (lista.Count > 0)
            {
                // Brings the chart into view only when it has data.
                scrollViewList.ScrollToAsync((View)this.GraficoVendasPorSemana.ChildrenCollection[0], ScrollToPosition.MakeVisible, false);
            }
        }

        public void ListarFinanceiros(IViewModel viewModel)
        {
            var mvmDashBoard = viewModel as MVVM.VendasPorSemanaViewModel;
            var itemsSource = new List<ObservableCollection<IFinanceiro>>();
            // Emptied first so keys from an earlier load cannot collide with the new ones.
            this.dicionarioFinanceiroGrafico.Clear();
            foreach (var grupo in mvmDashBoard.ListaVendasPorSemana)
            {
                var lista = new ObservableCollection<IFinanceiro>(grupo.OrderByDescending(e => e.Preco_Final_Somado));
                // Keyed by the month (1–12) of the group's first entry. Dictionary.Add throws on a
                // repeated key, so each group must fall in a distinct month. Every group needs at
                // least one entry, and that entry needs a non-null Data_Semana.
                this.dicionarioFinanceiroGrafico.Add(grupo[0].Data_Semana.Value.Month, new FinanceiroGrafico()
                {
                    Data_Semana = grupo[0].Data_Semana,
                    Preco_Final_Somado = lista.Sum(f => f.Preco_Final_Somado),
                    Preco_Final = lista.Sum(f => f.Preco_Final),
                    Preco_Final_Desconto = lista.Sum(f => f.Preco_Final_Desconto),
                    Preco_Final_Acrescimo = lista.Sum(f => f.Preco_Final_Acrescimo),
                    Preco_Custo = lista.Sum(f => f.Preco_Custo),
                    Data_Formatada_Mes = grupo[0].Data_Formatada_Semana
                });

                itemsSource.Add(lista);
            }

            this.ListaVendasPorSemana.ItemsSource = itemsSource;

            // After the list is rebuilt, the chart's current selection is applied to it again.
            if (this.GraficoVendasPorSemana.SelectedItem != null)
            {
                if (this.GraficoVendasPorSemana.SelectedItem is FinanceiroGrafico)
                {
                    this.ExibirListaFinanceiroDoSegment();
                }
            }
        }

        private void graficoPorRede_SelectionChanged(object sender, Syncfusion.SfChart.XForms.SelectionChangedEventArgs e)
        {
            this.ExibirListaFinanceiroDoSegment();
        }

        private void ExibirListaFinanceiroDoSegment()
        {
            // Leaves the list untouched when the chart has more segments than the list has groups.
            if (this.GraficoVendasPorSemana.SelectedSeriesViewModel.SelectedIndex >= this.ListaVendasPorSemana.Items.Count)
                return;

            // Resets scroll and selection before the matching groups are marked, so only the
            // current segment ends up selected.
            this.ListaVendasPorSemana.ScrollTo(this.ListaVendasPorSemana.Items.First(), ScrollToPosition.MakeVisible, false);
            this.ListaVendasPorSemana.SelectedItem = null;

            // The chart index is zero-based and months are one-based, so index 0 is matched
            // against month "1".
            var itemListado = (this.GraficoVendasPorSemana.SelectedSeriesViewModel.SelectedIndex + 1).ToString();

            if (this.ListaVendasPorSemana.Items.Any(e => e[0].Data_Semana.Value.Month.ToString() == itemListado))
            {
                var GraficoVendasPorSemanaSelecionado = (this.GraficoVendasPorSemana.SelectedSeriesViewModel.SelectedItem as FinanceiroGrafico).Data_Semana.Value.Month.ToString();

                // Assigns SelectedItem once per matching group, then scrolls to the last one
                // selected.
                this.ListaVendasPorSemana.Items.Where(e => e[0].Data_Semana.Value.Month.ToString() == GraficoVendasPorSemanaSelecionado).ToList().ForEach(e =>
                {
                    this.ListaVendasPorSemana.SelectedItem = e;
                });

                if(this.ListaVendasPorSemana.HasSelectedItem)
                {
                    this.ListaVendasPorSemana.ScrollTo(new List<object>( this.ListaVendasPorSemana.SelectedItems).Last(), ScrollToPosition.MakeVisible, false);
                }
            }
        }

        private void ToolbarItemFiltrar_Activated(object sender, System.EventArgs e)
        {
            // Opens the filter screen while the filters are retracted; otherwise the filter screen
            // is on top and is popped.
            if ((NavigationController.CurrentPage as IPageListaGrafico).FiltrosEstaoRetraidos)
            {
                NavigationController.PushAsyncSemAnimacao(new VendasPorSemanaFiltroPage((MVVM.VendasPorSemanaViewModel)this.BindingContext));
            }
            else
            {
                NavigationController.PopAsyncSemAnimacao();
            }
        }


        private void ListaVendasPorSemana_OnSelectAllCheckBox(object sender, SelectAllCheckBoxEventArgs e)
        {
            var mvmDashBoard = this.BindingContext as MVVM.VendasPorSemanaViewModel;

            if ((bool)e.Value)
            {
                this.ListaVendasPorSemana.DataSource.Cast<ObservableCollection<IFinanceiro>>().SelectMany(_ => _).ToList().ForEach(_ =>
                {
                    // Single throws unless exactly one view-model entry has this Xuid.
                    mvmDashBoard.ListaVendasPorSemana.SelectMany(lista=>lista).Single(lista => lista.Xuid == _.Xuid).Selecionado = true;
                });
            }
            else
            {
                this.ListaVendasPorSemana.DataSource.Cast<ObservableCollection<IFinanceiro>>().SelectMany(_ => _).ToList().ForEach(_ =>
                {
                    mvmDashBoard.ListaVendasPorSemana.SelectMany(lista => lista).Single(lista => lista.Xuid == _.Xuid).Selecionado = false;
                });
            }
        }
    }

}
