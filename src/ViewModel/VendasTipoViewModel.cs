using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using S9MobileViewApp.Model;

namespace S9MobileViewApp.ViewModel
{
    /// <summary>
    /// Sales summed by product type (classe, subclasse, grupo or família) for one branch and
    /// period. Starts on the current week, Sunday to the next Sunday (DataFinal exclusive); the
    /// Hoje page sets both dates to today. One per page (transient).
    /// </summary>
    public class VendasTipoViewModel : PeriodoViewModel
    {
        public VendasTipoViewModel(RestClient rest) : base(rest)
        {
        }

        public IEnumerable<Tipos> Tipos { get; } = new Tipos[] { new ClasseTipos(), new SubclasseTipos(), new GrupoTipos(), new FamiliaTipos() };

        private Tipos tipo = new ClasseTipos();
        public Tipos Tipo
        {
            get { return tipo; }
            set { SetProperty(ref tipo, value); }
        }

        public bool Agrupado
        {
            get { return false; }
        }

        private List<VendasPorTipos> lista = new List<VendasPorTipos>();
        public List<VendasPorTipos> Lista
        {
            get { return lista; }
            private set { SetProperty(ref lista, value); }
        }

        private List<VendasPorTipos> lista_Sem_Negativos = new List<VendasPorTipos>();
        /// <summary>
        /// The bar chart's rows: those with a negative value are left out.
        /// </summary>
        public List<VendasPorTipos> Lista_Sem_Negativos
        {
            get { return lista_Sem_Negativos; }
            private set { SetProperty(ref lista_Sem_Negativos, value); }
        }

        private string total_Quantidade;
        public string Total_Quantidade
        {
            get { return total_Quantidade; }
            private set { SetProperty(ref total_Quantidade, value); }
        }

        private string total_Preco_Final_Somado;
        public string Total_Preco_Final_Somado
        {
            get { return total_Preco_Final_Somado; }
            private set { SetProperty(ref total_Preco_Final_Somado, value); }
        }

        public async Task Filtrar(CancellationToken cancellationToken)
        {
            try
            {
                Working = true;

                await CarregarFiliais(cancellationToken);

                var vendas = await rest.GetVendasPorTipo(Tipo.Codigo, Filial.Ordem, DataInicio, DataFinal, cancellationToken);

                Lista = vendas.ToList();
                Lista_Sem_Negativos = vendas.Where(x => x.Preco_Final_Somado >= 0).ToList();

                Total_Quantidade = vendas.Sum(x => x.Quantidade).ToString("n2");
                Total_Preco_Final_Somado = vendas.Sum(x => x.Preco_Final_Somado).ToString("n2");
            }
            finally
            {
                Working = false;
            }
        }
    }
}
