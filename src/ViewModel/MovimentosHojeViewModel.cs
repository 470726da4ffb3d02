using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using S9MobileViewApp.Collections;
using S9MobileViewApp.Model;

namespace S9MobileViewApp.ViewModel
{
    /// <summary>
    /// Base of VendasViewModel and DevolucoesViewModel: today's movements of the chosen branch,
    /// 50 a page, grouped by branch when all branches are shown, and the footer totals.
    /// </summary>
    public abstract class MovimentosHojeViewModel : FiliaisViewModel
    {
        private const int TamanhoPagina = 50;

        private int ordemFilialLista;
        private int carregados;

        private IList lista;
        /// <summary>
        /// Grouping by branch (Agrupado) or a plain list of the movements.
        /// </summary>
        public IList Lista
        {
            get { return lista; }
            private set { SetProperty(ref lista, value); }
        }

        private bool agrupado;
        public bool Agrupado
        {
            get { return agrupado; }
            private set { SetProperty(ref agrupado, value); }
        }

        private string total_Preco_Final_Somado;
        public string Total_Preco_Final_Somado
        {
            get { return total_Preco_Final_Somado; }
            protected set { SetProperty(ref total_Preco_Final_Somado, value); }
        }

        public Movimento Ultimo_Item_Lista { get; private set; }
        public bool Tem_Proxima_Pagina { get; private set; }

        protected MovimentosHojeViewModel(RestClient rest) : base(rest)
        {
        }

        protected abstract Task<Movimento[]> ObterMovimentos(int ordemFilial, int skip, int take, CancellationToken cancellationToken);

        protected abstract Task ObterTotais(int ordemFilial, CancellationToken cancellationToken);

        /// <summary>
        /// Loads the branches (first time only), then the first page and the totals of the chosen
        /// branch (0, "Todas as Filiais", is all of them).
        /// </summary>
        public async Task Filtrar(CancellationToken cancellationToken)
        {
            Working = true;
            try
            {
                await CarregarFiliais(cancellationToken);

                int ordemFilial = Filial?.Ordem ?? 0;
                var movimentos = await ObterMovimentos(ordemFilial, 0, TamanhoPagina, cancellationToken);
                await ObterTotais(ordemFilial, cancellationToken);

                ordemFilialLista = ordemFilial;
                carregados = 0;
                Ultimo_Item_Lista = null;
                // Cleared first so the list never sees the old items with the new grouping.
                Lista = null;
                Agrupado = ordemFilial == 0;
                if (Agrupado)
                    Lista = new GroupingObservableCollection<Filiais, Movimento>(m => new Filiais { Codigo = m.Codigo_Filial, Nome = m.Nome_Filial, Ordem = m.Ordem_Filial });
                else
                    Lista = new ObservableCollection<Movimento>();
                Adicionar(movimentos);
            }
            finally
            {
                Working = false;
            }
        }

        /// <summary>
        /// Appends the next page of the loaded list.
        /// </summary>
        public async Task ProximaPagina(CancellationToken cancellationToken)
        {
            Working = true;
            try
            {
                Adicionar(await ObterMovimentos(ordemFilialLista, carregados, TamanhoPagina, cancellationToken));
            }
            finally
            {
                Working = false;
            }
        }

        private void Adicionar(Movimento[] movimentos)
        {
            foreach (var movimento in movimentos)
            {
                if (Lista is GroupingObservableCollection<Filiais, Movimento> grupos)
                    grupos.Add(movimento);
                else
                    Lista.Add(movimento);
                Ultimo_Item_Lista = movimento;
            }
            carregados += movimentos.Length;
            Tem_Proxima_Pagina = movimentos.Length == TamanhoPagina;
        }
    }
}
