/*
 * Loads the items of one movement in one branch. The page must set Movimento and Filial before
 * calling Filtrar, because both are read there without a null check.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using S9MobileViewApp.Model;

namespace S9MobileViewApp.ViewModel
{
    /// <summary>
    /// The items of one sale or return (VendaProdutosPage).
    /// </summary>
    public class VendaProdutosViewModel : ViewModel
    {
        private readonly RestClient rest;

        public Movimento Movimento { get; set; }
        public Filiais Filial { get; set; }

        private List<Movimento_Prod_Serv> lista;
        public List<Movimento_Prod_Serv> Lista
        {
            get { return lista; }
            private set { SetProperty(ref lista, value); }
        }

        public VendaProdutosViewModel(RestClient rest)
        {
            this.rest = rest;
        }

        public async Task Filtrar(CancellationToken cancellationToken)
        {
            Working = true;
            try
            {
                // Lista is replaced by a new list rather than filled in place, so one property
                // change refreshes the view. If the call fails, the previous Lista stays.
                Lista = new List<Movimento_Prod_Serv>(await rest.GetVendaProdutos(Filial.Ordem, Movimento.Ordem, cancellationToken));
            }
            finally
            {
                Working = false;
            }
        }
    }
}
