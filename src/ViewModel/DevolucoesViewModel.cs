/*
 * Fills MovimentosHojeViewModel with returns: the movements come from the returns list call, and
 * the totals from today's summarized returns consolidation.
 */
using System.Threading;
using System.Threading.Tasks;
using S9MobileViewApp.Model;

namespace S9MobileViewApp.ViewModel
{
    /// <summary>
    /// Today's returns (DevolucoesHojePage).
    /// </summary>
    public class DevolucoesViewModel : MovimentosHojeViewModel
    {
        private int total_Devolucoes;
        public int Total_Devolucoes
        {
            get { return total_Devolucoes; }
            // SetProperty raises the change only when the count differs.
            private set { SetProperty(ref total_Devolucoes, value); }
        }

        public DevolucoesViewModel(RestClient rest) : base(rest)
        {
        }

        protected override Task<Movimento[]> ObterMovimentos(int ordemFilial, int skip, int take, CancellationToken cancellationToken)
        {
            return rest.GetDevolucoes(ordemFilial, skip, take, cancellationToken);
        }

        protected override async Task ObterTotais(int ordemFilial, CancellationToken cancellationToken)
        {
            var consolidado = await rest.GetConsolidadoDevolucoesDiaHojeResumido(ordemFilial, cancellationToken);
            Total_Devolucoes = consolidado.Devolucoes;
            // Formatted with thousands separators and two decimals; the setter of
            // Total_Preco_Final_Somado is in the base class.
            Total_Preco_Final_Somado = consolidado.Preco_Final_Somado.ToString("###,###,###,##0.00");
        }
    }
}
