using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using S9MobileViewApp.Model;

namespace S9MobileViewApp.ViewModel
{
    /// <summary>
    /// Sales of a branch by period (week or month): the branch picker, the periods and the footer
    /// totals. The subclasses only say which call brings the periods and how to read them.
    /// </summary>
    public abstract class VendasProdutosPeriodoViewModel<T> : FiliaisViewModel
    {
        protected VendasProdutosPeriodoViewModel(RestClient rest) : base(rest)
        {
        }

        private List<T> lista;
        public List<T> Lista
        {
            get { return lista; }
            set { SetProperty(ref lista, value); }
        }

        public string Total_Quantidade { get; private set; }
        public string Total_Preco_Final_Somado { get; private set; }

        protected abstract Task<T[]> Buscar(int ordemFilial, CancellationToken cancellationToken);
        protected abstract decimal Quantidade(T item);
        protected abstract decimal Preco_Final_Somado(T item);

        public async Task Filtrar(CancellationToken cancellationToken)
        {
            Working = true;
            try
            {
                await CarregarFiliais(cancellationToken);

                Lista = (await Buscar(Filial?.Ordem ?? 0, cancellationToken)).ToList();

                Total_Quantidade = Lista.Sum(Quantidade).ToString("n2");
                Total_Preco_Final_Somado = Lista.Sum(Preco_Final_Somado).ToString("n2");
                OnPropertyChanged(nameof(Total_Quantidade));
                OnPropertyChanged(nameof(Total_Preco_Final_Somado));
            }
            finally
            {
                Working = false;
            }
        }
    }
}
