/*
 * Supplies open bills to ContasViewModel: it picks RestClient's open-bills consolidated and list
 * calls, and turns the consolidated total into footer text.
 */
using System.Threading;
using System.Threading.Tasks;
using S9MobileViewApp.Model;

namespace S9MobileViewApp.ViewModel
{
    public class ContasAbertoViewModel : ContasViewModel
    {
        /// <summary>
        /// The to-pay type is listed first, so the base class starts with it selected.
        /// </summary>
        public ContasAbertoViewModel(RestClient rest)
            : base(rest, new Tipos[] { new ContasAPagarTipos(), new ContasAReceberTipos() })
        {
        }

        public string Valor_Total_Somado { get; private set; }

        protected override Task<ConsolidadoFinanceiro> GetConsolidado(int ordemFilial, string pagarReceber, CancellationToken cancellationToken)
        {
            return rest.GetConsolidadoContasAberto(ordemFilial, pagarReceber, cancellationToken);
        }

        protected override Task<Financeiro_Contas[]> GetContas(int ordemFilial, string pagarReceber, int skip, int take, CancellationToken cancellationToken)
        {
            return rest.GetContasAberto(ordemFilial, pagarReceber, skip, take, cancellationToken);
        }

        protected override void DefinirTotais(ConsolidadoFinanceiro consolidado)
        {
            // The format groups thousands and keeps two decimals, so 1234.5 shows as 1,234.50
            // under a culture that uses commas and a dot.
            Valor_Total_Somado = consolidado.Valor_Total_Somado.ToString("###,###,###,##0.00");
            OnPropertyChanged(nameof(Valor_Total_Somado));
        }
    }
}
