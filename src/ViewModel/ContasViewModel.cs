/*
 * Loads bills page by page into a list grouped by due date and branch. Filtrar reloads the
 * branches, remembers the chosen branch and type, fetches the totals and the first page, and
 * replaces Lista. ProximaPagina appends the next page using the remembered filter and the count
 * already loaded, so it must come after a Filtrar. Subclasses supply the two REST calls and how
 * the totals are shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using S9MobileViewApp.Collections;
using S9MobileViewApp.Model;

namespace S9MobileViewApp.ViewModel
{
    /// <summary>
    /// Base of ContasAbertoViewModel and ContasQuitadasViewModel: the bills to pay or receive of
    /// the chosen branch, 50 a page, grouped by due date and branch, and the footer totals.
    /// </summary>
    public abstract class ContasViewModel : FiliaisViewModel
    {
        private const int TamanhoPagina = 50;

        /// <summary>
        /// The filter of the last Filtrar, kept so that later pages match the loaded list even if
        /// the selection changes before scrolling.
        /// </summary>
        private int ordemFilialCarregada;
        private string pagarReceberCarregado;
        private int quantidadeCarregada;

        protected ContasViewModel(RestClient rest, IEnumerable<Tipos> pagarReceberTipos) : base(rest)
        {
            PagarReceberTipos = pagarReceberTipos;
            // First() throws on an empty list, so a subclass must pass at least one type.
            PagarReceber = pagarReceberTipos.First();
        }

        public IEnumerable<Tipos> PagarReceberTipos { get; }

        public Tipos PagarReceber { get; set; }

        public GroupingObservableCollection<ContasGrupo, Financeiro_Contas> Lista { get; private set; } = new GroupingObservableCollection<ContasGrupo, Financeiro_Contas>(Agrupamento);

        public int Total_Contas { get; private set; }

        public Financeiro_Contas Ultimo_Item_Lista { get; private set; }

        public bool Tem_Proxima_Pagina { get; private set; }

        protected abstract Task<ConsolidadoFinanceiro> GetConsolidado(int ordemFilial, string pagarReceber, CancellationToken cancellationToken);

        protected abstract Task<Financeiro_Contas[]> GetContas(int ordemFilial, string pagarReceber, int skip, int take, CancellationToken cancellationToken);

        /// <summary>
        /// Gets the totals of the last load, so the subclass sets the value it shows.
        /// </summary>
        protected abstract void DefinirTotais(ConsolidadoFinanceiro consolidado);

        public async Task Filtrar(CancellationToken cancellationToken)
        {
            Working = true;
            try
            {
                await CarregarFiliais(cancellationToken);

                ordemFilialCarregada = Filial.Ordem;
                pagarReceberCarregado = PagarReceber.Codigo;

                var consolidado = await GetConsolidado(ordemFilialCarregada, pagarReceberCarregado, cancellationToken);
                // The two requests run one after the other, and nothing is assigned until both
                // finish, so a failure or cancel leaves Lista and the totals as they were.
                var contas = await GetContas(ordemFilialCarregada, pagarReceberCarregado, 0, TamanhoPagina, cancellationToken);

                Total_Contas = consolidado.Contas;
                OnPropertyChanged(nameof(Total_Contas));
                DefinirTotais(consolidado);

                // The old collection is replaced rather than cleared, so the change notice is what
                // makes the view pick up the new one.
                Lista = new GroupingObservableCollection<ContasGrupo, Financeiro_Contas>(Agrupamento, contas);
                OnPropertyChanged(nameof(Lista));
                quantidadeCarregada = contas.Length;
                Ultimo_Item_Lista = contas.LastOrDefault();
                // A full page means more may follow: 50 rows gives true and 37 gives false. With
                // exactly 50 bills in all, one more ProximaPagina call returns zero rows and sets
                // it to false.
                Tem_Proxima_Pagina = contas.Length == TamanhoPagina;
            }
            finally
            {
                Working = false;
            }
        }

        public async Task ProximaPagina(CancellationToken cancellationToken)
        {
            Working = true;
            try
            {
                // skip is the count loaded so far; after two pages of 50, the third request skips
                // 100.
                var contas = await GetContas(ordemFilialCarregada, pagarReceberCarregado, quantidadeCarregada, TamanhoPagina, cancellationToken);

                foreach (var conta in contas)
                    Lista.Add(conta);
                quantidadeCarregada += contas.Length;
                // An empty page keeps the previous last item instead of setting it to null.
                if (contas.Length > 0)
                    Ultimo_Item_Lista = contas.Last();
                Tem_Proxima_Pagina = contas.Length == TamanhoPagina;
            }
            finally
            {
                Working = false;
            }
        }

        private static ContasGrupo Agrupamento(Financeiro_Contas conta)
        {
            // A new key object is made for every bill, so bills share a group only through
            // ContasGrupo.Equals, not by reference.
            return new ContasGrupo
            {
                Data = conta.Data_Vencimento,
                Filiais = new Filiais { Ordem = conta.Ordem_Filial, Codigo = conta.Codigo_Filial, Nome = conta.Nome_Filial }
            };
        }
    }

    /// <summary>
    /// Group key of the bills: due date and branch; equal when both are equal.
    /// </summary>
    public class ContasGrupo
    {
        public DateTime? Data { get; set; }
        public Filiais Filiais { get; set; }

        public override bool Equals(object obj)
        {
            var outro = obj as ContasGrupo;
            return outro != null && Data == outro.Data && Equals(Filiais, outro.Filiais);
        }

        public override int GetHashCode()
        {
            // XORs the two hashes, with a null Filiais counting as 0; keys that are equal give
            // equal hashes because Equals compares the same two parts.
            return Data.GetHashCode() ^ (Filiais?.GetHashCode() ?? 0);
        }
    }
}
