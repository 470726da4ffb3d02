using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Api;
using Phone;
using Xunit;

namespace S9MobileViewApp.Tests
{
    /// <summary>The ten reports, opened from the home menu of company 100001; the
    /// expected figures are computed from the API stand-in's data.</summary>
    public class RelatoriosTests
    {
        /// <summary>
        /// Indexed by DayOfWeek, which .NET numbers from Sunday at 0.
        /// </summary>
        static readonly string[] Dias = { "Domingo", "Segunda", "Terça", "Quarta", "Quinta", "Sexta", "Sábado" };
        static readonly string[] Meses = { "Janeiro", "Fevereiro", "Março", "Abril", "Maio", "Junho",
            "Julho", "Agosto", "Setembro", "Outubro", "Novembro", "Dezembro" };

        /// <summary>
        /// This data is shared and mutable: tests add sales and bills to it, and the reports read
        /// them on their next load.
        /// </summary>
        static Empresa Loja => Sessao.Api.Dados.Empresas[0];
        /// <summary>Day offset of this week's Sunday.</summary>
        static int Domingo => -(int)Dados.Hoje.DayOfWeek;

        /// <summary>
        /// Group separators, at least one integer digit and two decimals, so 1234.5 gives
        /// '1,234.50' and 0 gives '0.00' under the invariant culture.
        /// </summary>
        static string Dinheiro(decimal valor) => valor.ToString("###,###,###,##0.00");
        /// <summary>
        /// Appends one decimal zero per allowed place. Casas 3 gives '##0.000', so 1234.25 prints
        /// '1,234.250', while casas 0 rounds it to '1,234'.
        /// </summary>
        static string Qtd(decimal q, int casas) => q.ToString("###,###,###,##0" + (casas > 0 ? "." + new string('0', casas) : ""));

        /// <summary>
        /// Turns CRLF into LF so the assertions can split and match on '\n' alone.
        /// </summary>
        static string Tela(Telefone t, string comando) => t.Executar(comando).Replace("\r\n", "\n");

        /// <summary>List rows on screen ("N. ..."), group headers not counted.</summary>
        static int Linhas(string tela) => tela.Split('\n').Count(l => l.Length > 2 && char.IsDigit(l[0]) && l.Contains(". "));

        static int Vezes(string tela, string linha) => tela.Split('\n').Count(l => l == linha);

        static Telefone Abrir()
        {
            var t = Sessao.Novo();
            Sessao.Logar(t);
            return t;
        }

        /// <summary>Items of the sales between two day offsets (both included), of one branch or all (0).</summary>
        static List<(Movimento m, Item i)> Vendidos(int de, int ate, int filial = 0) =>
            Loja.Movimentos.Where(m => m.Tipo_Operacao == "V" && m.Dia >= de && m.Dia <= ate && (filial == 0 || m.Filial == filial))
                .SelectMany(m => m.Itens.Select(i => (m, i))).ToList();

        static decimal Valor(IEnumerable<(Movimento m, Item i)> itens) => itens.Sum(x => x.i.Preco_Final);

        /// <summary>
        /// This footer shows the summed item quantities with two decimals, not the number of sales,
        /// followed by the value.
        /// </summary>
        static void ConfereRodape(string tela, IEnumerable<(Movimento m, Item i)> itens) =>
            Assert.Contains($"Venda(s)\n{itens.Sum(x => x.i.Quantidade):n2}\nValor (R$)\n{Dinheiro(Valor(itens))}\n", tela);

        [Fact]
        public void VendasEDevolucoesHojePorFilialComRodapePaginasAtualizacaoEItensDaVenda()
        {
            var t = Abrir();
            var hoje = Loja.Movimentos.Where(m => m.Dia == 0 && m.Tipo_Operacao == "V").ToList();

            var tela = Tela(t, "tocar Vendas Hoje");
            Assert.Contains("▾ Todas as Filiais", tela);
            // The Vendas Hoje footer differs: it counts sales, and its value sums every item of
            // each sale.
            Assert.Contains($"Venda(s)\n{hoje.Count}\nValor (R$)\n{Dinheiro(hoje.Sum(m => m.Itens.Sum(i => i.Preco_Final)))}\n", tela);
            // Branch headers read '== code | - | name', and the first row comes straight after
            // Matriz's header.
            Assert.Contains("== 1 | - | Matriz\n1. ", tela);
            Assert.Contains("\n== 2 | - | Centro\n", tela);
            // Only the first 50 rows load. 'fim' scrolls to the end, loading the rest until every
            // sale of today is listed.
            Assert.Equal(50, Linhas(tela));
            Assert.Equal(hoje.Count, Linhas(Tela(t, "fim")));

            // Row 41 is the last Matriz sale, the one with three items.
            var venda = hoje.Where(m => m.Filial == 1).OrderBy(m => m.Sequencia).Last();
            tela = Tela(t, "linha 41");
            Assert.Contains("=== Produtos da Venda ===", tela);
            Assert.Equal(venda.Itens.Count, Linhas(tela));
            foreach (var item in venda.Itens)
                Assert.Contains($"{Loja.Produto(item.Produto).Nome} | {Loja.Produto(item.Produto).Codigo} |", tela);
            // The item row carries the final price, the sale's price table and the unit price.
            Assert.Contains($"| R$ | {Dinheiro(venda.Itens[0].Preco_Final)} | {venda.Nome_Tabela_Preco} | Unit. R$ | {Dinheiro(venda.Itens[0].Preco_Unitario)}", tela);
            Assert.Contains("=== Vendas Hoje ===", Tela(t, "voltar"));

            var centro = hoje.Where(m => m.Filial == 2).ToList();
            // Choosing one branch reloads only that branch's sales and drops the branch headers.
            tela = Tela(t, "escolher Todas as Filiais = 2 - Centro");
            Assert.Contains($"Venda(s)\n{centro.Count}\nValor (R$)\n{Dinheiro(centro.Sum(m => m.Itens.Sum(i => i.Preco_Final)))}\n", tela);
            Assert.DoesNotContain("\n== ", tela);
            Assert.Equal(centro.Count, Linhas(tela));

            // A new sale shows after pulling the list, another after the toolbar's refresh.
            Loja.Movimentos.Add(new Movimento { Ordem = 900, Sequencia = 2900, Filial = 2, Nome_Cli_For = "Cliente Novo",
                Itens = { new Item { Produto = 3, Quantidade = 2, Preco_Unitario = 60 } } });
            // 'puxar' is the pull-to-refresh. The test relies on the new movement counting as a
            // sale of today and on its item totalling 2 × 60 = 120.
            tela = Tela(t, "puxar");
            Assert.Contains($"Venda(s)\n{centro.Count + 1}\nValor (R$)\n{Dinheiro(centro.Sum(m => m.Itens.Sum(i => i.Preco_Final)) + 120)}\n", tela);
            Assert.Contains("Cliente Novo | 0 | Seq: | 2900 | R$ | 120.00", tela);
            Loja.Movimentos.Add(new Movimento { Ordem = 901, Sequencia = 2901, Filial = 2, Nome_Cli_For = "Outro Cliente",
                Itens = { new Item { Produto = 3, Quantidade = 1, Preco_Unitario = 60 } } });
            tela = Tela(t, "tocar Atualizar");
            Assert.Contains($"Venda(s)\n{centro.Count + 2}\n", tela);
            Assert.Contains("Outro Cliente", tela);

            t.Executar("voltar");
            // Single requires exactly one return of today in the data.
            var devolucao = Loja.Movimentos.Single(m => m.Dia == 0 && m.Tipo_Operacao == "D");
            tela = Tela(t, "tocar Devoluções Hoje");
            // The returns report labels its count Devoluções and groups rows by branch, as the
            // sales report does.
            Assert.Contains($"Devoluções\n1\nValor (R$)\n{Dinheiro(devolucao.Itens.Sum(i => i.Preco_Final))}\n", tela);
            Assert.Contains($"== {Loja.Filial(devolucao.Filial).Codigo} | - | {Loja.Filial(devolucao.Filial).Nome}\n1. {devolucao.Nome_Cli_For} | {devolucao.Codigo_Cli_For} | Seq: | {devolucao.Sequencia} |", tela);
        }

        /// <summary>
        /// Rebuilds the product report: one row per product, with its value and its quantity in
        /// that product's decimal places. The row count must equal the product count, and the
        /// footer is checked too.
        /// </summary>
        static void ConfereProdutos(string tela, int de, int ate, int filial)
        {
            var itens = Vendidos(de, ate, filial);
            var produtos = itens.GroupBy(x => Loja.Produto(x.i.Produto)).ToList();
            foreach (var p in produtos)
                Assert.Contains($". {p.Key.Codigo} - {p.Key.Nome} | R$ | {Dinheiro(Valor(p))} | {Qtd(p.Sum(x => x.i.Quantidade), p.Key.Qtde_Fracionada_Casas_Decimais)} |", tela);
            Assert.Equal(produtos.Count, Linhas(tela));
            ConfereRodape(tela, itens);
        }

        [Fact]
        public void VendasPorProdutosHojeESemanaPorFilialComGrafico()
        {
            var t = Abrir();
            var tela = Tela(t, "tocar Vendas por Produto Hoje");
            Assert.Contains("▾ Todas as Filiais", tela);
            ConfereProdutos(tela, 0, 0, 0);
            ConfereProdutos(Tela(t, "escolher Todas as Filiais = 1 - Matriz"), 0, 0, 1);

            // Gráfico swaps the list for the chart, so no rows remain and the chart lines give
            // each point's label; a second tap brings the list back.
            tela = Tela(t, "tocar Gráfico");
            Assert.Equal(0, Linhas(tela));
            Assert.Contains("Gráfico: 1001 - Camiseta: ", tela);
            Assert.DoesNotContain("Café", tela);
            ConfereProdutos(Tela(t, "tocar Gráfico"), 0, 0, 1);

            t.Executar("voltar");
            tela = Tela(t, "tocar Vendas por Produto Semana");
            Assert.Contains($"Período:\n{Dados.Data(Domingo):dd/MM/yyyy}\naté\n{Dados.Data(Domingo + 6):dd/MM/yyyy}\n", tela);
            ConfereProdutos(tela, Domingo, Domingo + 6, 0);
        }

        /// <summary>
        /// The tipo function picks the classification level as a (code, name) pair, and a null code
        /// groups under Outros. The quantity uses the most decimals among the group's products, so
        /// mixing 0 and 3 places prints 3.
        /// </summary>
        static void ConfereTipos(string tela, int de, int ate, int filial, Func<Produto, (int? codigo, string nome)> tipo)
        {
            var itens = Vendidos(de, ate, filial);
            var tipos = itens.GroupBy(x => tipo(Loja.Produto(x.i.Produto))).ToList();
            foreach (var g in tipos)
                Assert.Contains($". {(g.Key.codigo == null ? "Outros" : g.Key.codigo + " - " + g.Key.nome)} | R$ | {Dinheiro(Valor(g))} | "
                                + $"{Qtd(g.Sum(x => x.i.Quantidade), g.Max(x => Loja.Produto(x.i.Produto).Qtde_Fracionada_Casas_Decimais))} |", tela);
            Assert.Equal(tipos.Count, Linhas(tela));
            ConfereRodape(tela, itens);
        }

        /// <summary>Opens a report with no network (its load fails), then, in one turn of the main
        /// thread, shows it again (a new load starts), leaves it (that load is cancelled) and comes back.</summary>
        static string VoltaDuranteCargaCancelada(Telefone t, string relatorio)
        {
            // 'aviao' toggles airplane mode. With it on, the report's load fails and its alert is
            // dismissed with Ok; the second toggle restores the network.
            t.Executar("aviao");
            t.Executar("tocar " + relatorio);
            t.Executar("responder Ok");
            t.Executar("aviao");
            var raiz = Xamarin.Forms.Application.Current.MainPage;
            // The report is the current page of the NavigationPage shown as Detail of the topmost
            // FlyoutPage, a modal one if any is open.
            var pagina = ((Xamarin.Forms.NavigationPage)((Xamarin.Forms.FlyoutPage)(raiz.Navigation.ModalStack.LastOrDefault() ?? raiz)).Detail).CurrentPage;
            // Queued as one main-thread callback, so the leave and the two reappearances run back
            // to back and the middle load is cancelled before it can finish.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                pagina.SendDisappearing();
                pagina.SendAppearing();
                pagina.SendDisappearing();
                pagina.SendAppearing();
            });
            var tela = Tela(t, "tela");
            // The cancelled load must not surface as an alert; the checks that follow show the
            // last load's data.
            Assert.DoesNotContain("ALERTA", tela);
            return tela;
        }

        [Fact]
        public void VendasPorTiposHojeESemanaPorTipoEFilialComGrafico()
        {
            var t = Abrir();
            var tela = VoltaDuranteCargaCancelada(t, "Vendas por Tipo");
            Assert.Contains("▾ Todas as Filiais\n ▾ Classe\n", tela);
            ConfereTipos(tela, 0, 0, 0, p => (p.Codigo_Classe, p.Nome_Classe));
            ConfereTipos(Tela(t, "escolher Classe = Família"), 0, 0, 0, p => (p.Codigo_Familia, p.Nome_Familia));
            ConfereTipos(Tela(t, "escolher Todas as Filiais = 1 - Matriz"), 0, 0, 1, p => (p.Codigo_Familia, p.Nome_Familia));

            tela = Tela(t, "tocar Gráfico");
            Assert.Equal(0, Linhas(tela));
            Assert.Contains("Gráfico: 7 - Algodão: ", tela);
            Assert.NotEqual(0, Linhas(Tela(t, "tocar Gráfico")));

            t.Executar("voltar");
            // The week variant also opens at Classe, which is why the next pick names Classe as
            // its current value.
            Tela(t, "tocar Vendas por Tipo Semana");
            ConfereTipos(Tela(t, "escolher Classe = Subclasse"), Domingo, Domingo + 6, 0, p => (p.Codigo_Subclasse, p.Nome_Subclasse));
            ConfereTipos(Tela(t, "escolher Subclasse = Grupo"), Domingo, Domingo + 6, 0, p => (p.Codigo_Grupo, p.Nome_Grupo));
        }

        [Fact]
        public void VendasPorSemanaEPorMesComGraficoEOsDiasDoPeriodoTocado()
        {
            var t = Abrir();
            // The range int.MinValue to int.MaxValue takes every sale in the data.
            var todas = Vendidos(int.MinValue, int.MaxValue);
            var domingo = Dados.Data(Domingo);
            var tela = Tela(t, "tocar Vendas por Semana");
            Assert.Contains("▾ Todas as Filiais", tela);
            Assert.Contains($"\n1. {domingo:dd/MM} - {domingo.AddDays(6):dd/MM} | R$ | {Dinheiro(Valor(Vendidos(Domingo, Domingo + 6)))} |", tela);
            // One row per distinct Sunday of a sale date, so sales on a Tuesday and a Thursday of
            // the same week share a row.
            Assert.Equal(todas.Select(x => x.m.Data.AddDays(-(int)x.m.Data.DayOfWeek)).Distinct().Count(), Linhas(tela));
            ConfereRodape(tela, todas);
            tela = Tela(t, "tocar Gráfico");
            Assert.Equal(0, Linhas(tela));
            Assert.Contains($"Gráfico: {domingo:dd/MM} - {domingo.AddDays(6):dd/MM}: ", tela);
            Assert.NotEqual(0, Linhas(Tela(t, "tocar Gráfico")));

            tela = Tela(t, "linha 1");
            Assert.Contains("=== Vendas por Semana (Dias) ===", tela);
            Assert.Equal(7, Linhas(tela));
            for (var d = 0; d < 7; d++)
                Assert.Contains($"{d + 1}. {Dias[d]} ({domingo.AddDays(d):dd/MM}) | R$ | {Dinheiro(Valor(Vendidos(Domingo + d, Domingo + d)))} |", tela);

            t.Executar("voltar");
            t.Executar("voltar");
            var hoje = Dados.Hoje;
            tela = Tela(t, "tocar Vendas por Mês");
            // This month runs from offset 1 - Day to 0; with today the 17th, that is offsets -16
            // to 0.
            Assert.Contains($"\n1. {Meses[hoje.Month - 1]}/{hoje.Year} | R$ | {Dinheiro(Valor(Vendidos(1 - hoje.Day, 0)))} |", tela);
            // One row per distinct first day of a sale's month.
            Assert.Equal(todas.Select(x => x.m.Data.AddDays(1 - x.m.Data.Day)).Distinct().Count(), Linhas(tela));
            Assert.Contains($"Gráfico: {hoje:MM/yyyy}: ", Tela(t, "tocar Gráfico"));
            t.Executar("tocar Gráfico");

            tela = Tela(t, "linha 1");
            Assert.Contains("=== Vendas por Mês (Dias) ===", tela);
            // The month's day list has a row for every calendar day, numbered by that day.
            Assert.Equal(DateTime.DaysInMonth(hoje.Year, hoje.Month), Linhas(tela));
            Assert.Contains($"\n{hoje.Day}. Dia {hoje.Day:00} ({Dias[(int)hoje.DayOfWeek]}) | R$ | {Dinheiro(Valor(Vendidos(0, 0)))} |", tela);
        }

        /// <summary>Open bills of this week or bills settled today, as the API stand-in picks them.</summary>
        static List<Conta> Contas(string pagarReceber, int filial, bool quitadas) =>
            Loja.Contas.Where(c => c.Pagar_Receber == pagarReceber && (filial == 0 || c.Filial == filial)
                    && (quitadas ? c.Quitacao == 0 : c.Quitacao == null && c.Vencimento >= Domingo && c.Vencimento <= Domingo + 6)).ToList();

        /// <summary>
        /// Open bills total Valor_Total and settled ones Valor_Quitado. Each (due date, branch)
        /// pair must have exactly one header, and an empty selection shows the no-data message.
        /// </summary>
        static void ConfereContas(string tela, string pagarReceber, int filial, bool quitadas)
        {
            var contas = Contas(pagarReceber, filial, quitadas);
            Assert.Contains($"Conta(s)\n{contas.Count}\nTotal (R$)\n{Dinheiro(contas.Sum(c => quitadas ? c.Valor_Quitado : c.Valor_Total))}\n", tela);
            Assert.Equal(contas.Count, Linhas(tela));
            foreach (var grupo in contas.GroupBy(c => (c.Vencimento, c.Filial)))
                Assert.Equal(1, Vezes(tela, $"== Vencimento | {Dados.Data(grupo.Key.Vencimento):dd/MM/yyyy} | {Loja.Filial(grupo.Key.Filial).Codigo} | {Loja.Filial(grupo.Key.Filial).Nome}"));
            foreach (var c in contas)
                Assert.Contains($". {c.Descricao} | {c.Nome_Cli_For} |", tela);
            if (contas.Count == 0)
                Assert.Contains("Não existem informações lançadas.", tela);
        }

        [Fact]
        public void ContasEmAbertoEQuitadasPorTipoEFilialAgrupadasPorVencimentoComPaginas()
        {
            var t = Sessao.Novo();
            // These 55 payables due today are added before login, pushing the list past one page
            // of 50.
            for (var n = 1; n <= 55; n++)
                Loja.Contas.Add(new Conta { Ordem = 100 + n, Filial = 1, Serie = "C", Pagar_Receber = "P", Tipo_Conta = "B",
                    Descricao = "Parcela " + n, Nome_Cli_For = "Fornecedor", Emissao = -1, Vencimento = 0, Valor_Base = 10 });
            // Cheques: one post-dated, one with no issue date.
            Loja.Contas.Add(new Conta { Ordem = 200, Filial = 2, Serie = "H", Pagar_Receber = "R", Tipo_Conta = "H",
                Descricao = "Pre-datado", Nome_Cli_For = "Cliente", Emissao = -1, Vencimento = 0, Valor_Base = 10 });
            // The two cheques are Centro receivables, so they are checked once that branch and
            // kind are picked.
            Loja.Contas.Add(new Conta { Ordem = 201, Filial = 2, Serie = "H", Pagar_Receber = "R", Tipo_Conta = "H",
                Descricao = "Sem emissao", Nome_Cli_For = "Cliente", Emissao = null, Vencimento = 0, Valor_Base = 10 });
            Sessao.Logar(t);

            var tela = Tela(t, "tocar Contas em Aberto Semana");
            Assert.Contains("▾ Todas as Filiais", tela);
            Assert.Equal(50, Linhas(tela));
            Assert.DoesNotContain("Aluguel", tela);
            ConfereContas(Tela(t, "fim"), "P", 0, false);

            ConfereContas(Tela(t, "escolher A Pagar = A Receber"), "R", 0, false);
            tela = Tela(t, "escolher Todas as Filiais = 2 - Centro");
            ConfereContas(tela, "R", 2, false);
            var linhas = tela.Split('\n');
            // Only the cheque with an issue date is labelled Cheque pré; the other shows plain
            // Cheque.
            Assert.Contains("Cheque pré", linhas.Single(l => l.Contains(". Pre-datado |")));
            Assert.DoesNotContain("Cheque pré", linhas.Single(l => l.Contains(". Sem emissao |")));
            Assert.Contains("Cheque", linhas.Single(l => l.Contains(". Sem emissao |")));

            t.Executar("voltar");
            tela = Tela(t, "tocar Contas Quitadas Hoje");
            Assert.Contains("▾ Pagas", tela);
            ConfereContas(tela, "P", 0, true);
            ConfereContas(Tela(t, "escolher Pagas = Recebidas"), "R", 0, true);
        }
    

        [Fact]
        public void CadaDiaDaSemanaEDoMesLeSeuProprioCampoEODemoMascaraTodos()
        {
            // Sets each day-numbered field to 100 plus the day for prices and 1000 plus the day
            // for quantities, so Preco_Final_Somado_3 becomes 103 and Quantidade_3 becomes 1003.
            // Fields without a numeric suffix are left alone.
            static void Preencher(object modelo)
            {
                foreach (var p in modelo.GetType().GetProperties().Where(p => p.Name.StartsWith("Preco_Final_Somado_") || p.Name.StartsWith("Quantidade_")))
                    if (int.TryParse(p.Name.Substring(p.Name.LastIndexOf('_') + 1), out var dia))
                        p.SetValue(modelo, (p.Name.StartsWith("Preco") ? 100m : 1000m) + dia);
            }
            static IEnumerable<decimal> Campos(object modelo) => modelo.GetType().GetProperties()
                .Where(p => p.PropertyType == typeof(decimal)).Select(p => (decimal)p.GetValue(modelo));

            // The start is a Sunday, so day d is named Dias[d].
            var semana = new Model.VendasPorProdutosSemana { Dia_Inicio = new DateTime(2026, 12, 13) };
            Preencher(semana);
            for (var d = 0; d < 7; d++)
            {
                // Each detail must read its own day's pair, 100 + d and 1000 + d, and not a
                // neighbour's.
                var dia = new Model.VendasPorProdutosSemanaDetalhado(d, semana);
                Assert.Equal((100m + d, 1000m + d), (dia.Preco_Final_Somado, dia.Quantidade));
                Assert.Equal($"{Dias[d]} ({semana.Dia_Inicio.AddDays(d):dd/MM})", dia.Dia_Formatado);
            }

            var mes = new Model.VendasPorProdutosMes { Data_Inicial = new DateTime(2026, 12, 1) };
            Preencher(mes);
            for (var d = 0; d < 31; d++)
            {
                var dia = new Model.VendasPorProdutosMesDetalhado(d, mes);
                Assert.Equal((100m + d, 1000m + d), (dia.Preco_Final_Somado, dia.Quantidade));
                Assert.Equal($"Dia {d + 1:00} ({Dias[(int)new DateTime(2026, 12, d + 1).DayOfWeek]})", dia.Dia_Formatado);
            }

            // The test expects Zerar to set every decimal property of both models to 1.
            semana.Zerar();
            mes.Zerar();
            Assert.All(Campos(semana).Concat(Campos(mes)), v => Assert.Equal(1m, v));
        }
    

        [Fact]
        public void EmDemonstracaoORodapeDasContasMostraONumeroDeContasNoLugarDoValor()
        {
            var t = Sessao.Novo();
            // Logs into the second company of the API data instead of the default one.
            Sessao.Logar(t, "200002", "demo", "7");
            var demo = Sessao.Api.Dados.Empresas[1];
            // The payable's real value is not 1, so the 1.00 total shown proves the footer shows
            // the count of bills in place of the value.
            Assert.NotEqual(1m, demo.Contas.Single(c => c.Pagar_Receber == "P").Valor_Total);

            Assert.Contains($"Conta(s)\n1\nTotal (R$)\n{Dinheiro(1)}\n", Tela(t, "tocar Contas em Aberto Semana"));
            t.Executar("voltar");
            t.Executar("tocar Contas Quitadas Hoje");
            Assert.Contains($"Conta(s)\n1\nTotal (R$)\n{Dinheiro(1)}\n", Tela(t, "escolher Pagas = Recebidas"));
        }

        [Fact]
        public void QuantidadesDeProdutosTiposESemanasMostramAsCasasDecimaisDoProduto()
        {
            // Quantity 1234.25 shown with 0 to 4 decimals: 0 places round it to '1,234', and 1
            // place to '1,234.3'.
            var esperado = new[] { "1,234", "1,234.3", "1,234.25", "1,234.250", "1,234.2500" };
            var cultura = CultureInfo.CurrentCulture;
            // The invariant culture fixes ',' and '.' as separators; finally restores the previous
            // culture so other tests are not affected.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                for (var casas = 0; casas < esperado.Length; casas++)
                {
                    // Quantidade_0 is set too because the day-0 detail reads that field.
                    var semana = new Model.VendasPorProdutosSemana { Quantidade = 1234.25m, Quantidade_0 = 1234.25m, Qtde_Fracionada_Casas_Decimais = casas };
                    Assert.Equal(esperado[casas], new Model.VendasPorProdutos { Quantidade = 1234.25m, Qtde_Fracionada_Casas_Decimais = casas }.Quantidade_Formatada);
                    Assert.Equal(esperado[casas], new Model.VendasPorTipos { Quantidade = 1234.25m, Qtde_Fracionada_Casas_Decimais = casas }.Quantidade_Formatada);
                    Assert.Equal(esperado[casas], semana.Quantidade_Formatada);
                    Assert.Equal(esperado[casas], new Model.VendasPorProdutosSemanaDetalhado(0, semana).Quantidade_Formatada);
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = cultura;
            }
        }
    }
}
