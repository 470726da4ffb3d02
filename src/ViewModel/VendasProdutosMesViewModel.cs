/*
 * Month version of the period sales. Buscar asks the server for the chosen branch's months, with
 * ordem 0 meaning all branches and no dates sent. The two readers hand the base class the quantity
 * and value it sums into the footer totals.
 */
using System.Threading;
using System.Threading.Tasks;
using S9MobileViewApp.Model;

namespace S9MobileViewApp.ViewModel
{
    /// <summary>
    /// Sales of the chosen branch by month (VendasPorMesPage).
    /// </summary>
    public class VendasProdutosMesViewModel : VendasProdutosPeriodoViewModel<VendasPorProdutosMes>
    {
        public VendasProdutosMesViewModel(RestClient rest) : base(rest)
        {
        }

        /// <summary>
        /// No period is passed, so which months come back depends only on the server.
        /// </summary>
        protected override Task<VendasPorProdutosMes[]> Buscar(int ordemFilial, CancellationToken cancellationToken)
        {
            return rest.GetVendasPorProdutosMes(ordemFilial, cancellationToken);
        }

        protected override decimal Quantidade(VendasPorProdutosMes item) { return item.Quantidade; }

        protected override decimal Preco_Final_Somado(VendasPorProdutosMes item) { return item.Preco_Final_Somado; }
    }
}
