/*
 * Supplies settled bills to ContasViewModel: it uses RestClient's settled consolidated and list
 * calls, and shows the total paid or received in the footer.
 */
using System.Threading;
using System.Threading.Tasks;
using S9MobileViewApp.Model;

namespace S9MobileViewApp.ViewModel
{
    public class ContasQuitadasViewModel : ContasViewModel
    {
        /// <summary>
        /// Here the types are labelled Pagas and Recebidas; to pay, listed first, is the starting
        /// choice.
        /// </summary>
        public ContasQuitadasViewModel(RestClient rest)
            : base(rest, new Tipos[] { new ContasAPagarTipos("Pagas"), new ContasAReceberTipos("Recebidas") })
        {
        }

        public string Valor_Quitado_Somado { get; private set; }

        protected override Task<ConsolidadoFinanceiro> GetConsolidado(int ordemFilial, string pagarReceber, CancellationToken cancellationToken)
        {
            return rest.GetConsolidadoContasQuitadas(ordemFilial, pagarReceber, cancellationToken);
        }

        protected override Task<Financeiro_Contas[]> GetContas(int ordemFilial, string pagarReceber, int skip, int take, CancellationToken cancellationToken)
        {
            return rest.GetContasQuitadas(ordemFilial, pagarReceber, skip, take, cancellationToken);
        }

        protected override void DefinirTotais(ConsolidadoFinanceiro consolidado)
        {
            // The property is a plain auto-property, so the notice is raised by hand; without it
            // the footer would keep its old text.
            Valor_Quitado_Somado = consolidado.Valor_Quitado_Somado.ToString("###,###,###,##0.00");
            OnPropertyChanged(nameof(Valor_Quitado_Somado));
        }
    }
}
