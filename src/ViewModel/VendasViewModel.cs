/*
 * Today's sales. The base class pages through GetVendas with skip and take, and calls ObterTotais
 * on each Filtrar. This class supplies the sale count and the summed value from the consolidated
 * call.
 */
using System.Threading;
using System.Threading.Tasks;
using S9MobileViewApp.Model;

namespace S9MobileViewApp.ViewModel
{
    /// <summary>
    /// Today's sales (VendasHojePage).
    /// </summary>
    public class VendasViewModel : MovimentosHojeViewModel
    {
        private int total_Vendas;
        public int Total_Vendas
        {
            get { return total_Vendas; }
            private set { SetProperty(ref total_Vendas, value); }
        }

        public VendasViewModel(RestClient rest) : base(rest)
        {
        }

        protected override Task<Movimento[]> ObterMovimentos(int ordemFilial, int skip, int take, CancellationToken cancellationToken)
        {
            return rest.GetVendas(ordemFilial, skip, take, cancellationToken);
        }

        protected override async Task ObterTotais(int ordemFilial, CancellationToken cancellationToken)
        {
            var consolidado = await rest.GetConsolidadoVendasDiaHojeResumido(ordemFilial, cancellationToken);
            Total_Vendas = consolidado.Vendas;
            // The custom format always keeps two decimals and the culture's separators: 1234.5
            // gives "1,234.50" in en-US and 0 gives "0.00". The base class's
            // Total_Preco_Final_Somado is overwritten on each Filtrar.
            Total_Preco_Final_Somado = consolidado.Preco_Final_Somado.ToString("###,###,###,##0.00");
        }
    }
}
