/*
 * Week version of the period sales. Buscar asks the server for the chosen branch's weeks, with
 * ordem 0 meaning all branches and no dates sent. The two readers give the base class the quantity
 * and value it sums into the footer totals.
 */
using System.Threading;
using System.Threading.Tasks;
using S9MobileViewApp.Model;

namespace S9MobileViewApp.ViewModel
{
    /// <summary>
    /// Sales of the chosen branch by week (VendasPorSemanaPage).
    /// </summary>
    public class VendasProdutosSemanaViewModel : VendasProdutosPeriodoViewModel<VendasPorProdutosSemana>
    {
        public VendasProdutosSemanaViewModel(RestClient rest) : base(rest)
        {
        }

        /// <summary>
        /// No dates are sent; the server alone decides which weeks the answer covers.
        /// </summary>
        protected override Task<VendasPorProdutosSemana[]> Buscar(int ordemFilial, CancellationToken cancellationToken)
        {
            return rest.GetVendasPorProdutosSemana(ordemFilial, cancellationToken);
        }

        protected override decimal Quantidade(VendasPorProdutosSemana item) { return item.Quantidade; }

        protected override decimal Preco_Final_Somado(VendasPorProdutosSemana item) { return item.Preco_Final_Somado; }
    }
}
