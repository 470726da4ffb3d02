/*
 * Sums sales per product for one branch and period. Filtrar loads the branches the first time,
 * then fetches the rows for Filial between DataInicio and DataFinal; a null Filial becomes ordem
 * 0, meaning all branches. From one answer it builds two collections: the full one for the grid
 * and one without negative values for the chart. Assigning Lista recomputes the footer totals, so
 * the totals always follow the last list assigned.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using S9MobileViewApp.Model;

namespace S9MobileViewApp.ViewModel
{
    /// <summary>
    /// Vendas por produto no período (Hoje e Semana); começa na semana atual, domingo a domingo.
    /// </summary>
    public class VendasPorProdutosViewModel : PeriodoViewModel
    {
        public VendasPorProdutosViewModel(RestClient rest) : base(rest)
        {
        }

        private ObservableCollection<VendasPorProdutos> lista;
        /// <summary>
        /// Responsavel pela grid
        /// </summary>
        public ObservableCollection<VendasPorProdutos> Lista
        {
            get { return lista; }
            set
            {
                SetProperty(ref lista, value);
                // AtualizaTotal runs on every assignment, after SetProperty. Replacing the
                // collection updates the totals; adding to the same collection does not.
                AtualizaTotal();
            }
        }

        private ObservableCollection<VendasPorProdutos> lista_Sem_Negativos;
        /// <summary>
        /// Responsavel pelos dados do grafico
        /// </summary>
        public ObservableCollection<VendasPorProdutos> Lista_Sem_Negativos
        {
            get { return lista_Sem_Negativos; }
            set { SetProperty(ref lista_Sem_Negativos, value); }
        }

        /// <summary>
        /// Fixed at false; rows here are never grouped by branch.
        /// </summary>
        public bool Agrupado => false;

        /// <summary>
        /// Metodo para atualizar o resultado da lista
        /// </summary>
        public void AtualizaTotal()
        {
            // Setting Lista to null leaves the previous totals on screen.
            if (Lista == null)
                return;

            // "n2" uses the current culture, so 1234.5 shows as "1,234.50" in en-US. An empty list
            // gives "0.00".
            Total_Preco_Final_Somado = Lista.Sum(x => x.Preco_Final_Somado).ToString("n2");

            Total_Quantidade = Lista.Sum(x => x.Quantidade).ToString("n2");
        }

        private string total_Quantidade;
        /// <summary>
        /// total em quantidade
        /// </summary>
        public string Total_Quantidade
        {
            get { return total_Quantidade; }
            set { SetProperty(ref total_Quantidade, value); }
        }

        private string total_Preco_Final_Somado;
        /// <summary>
        /// Total em valor
        /// </summary>
        public string Total_Preco_Final_Somado
        {
            get { return total_Preco_Final_Somado; }
            set { SetProperty(ref total_Preco_Final_Somado, value); }
        }

        public async Task Filtrar(CancellationToken cancellationToken)
        {
            Working = true;
            try
            {
                await CarregarFiliais(cancellationToken);

                var vendas = await rest.GetVendasPorProdutos(Filial?.Ordem ?? 0, DataInicio, DataFinal, cancellationToken);

                // Only negative values are dropped: a row of -3.5 is left out and a row of 0 is
                // kept. The grid list below still has every row.
                Lista_Sem_Negativos = new ObservableCollection<VendasPorProdutos>(vendas.Where(x => x.Preco_Final_Somado >= 0));
                // Lista is set last because its setter computes the totals. The totals therefore
                // always include the negative rows.
                Lista = new ObservableCollection<VendasPorProdutos>(vendas);
            }
            finally
            {
                Working = false;
            }
        }
    }
}
