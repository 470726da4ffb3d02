/*
 * Drives the whole app through the phone's text commands, such as tocar, digitar, linha, voltar,
 * menu, girar and aviao, and asserts on the screen text each command returns. Every test starts
 * from Sessao.Novo, which wipes the storage folder and reloads the API data. Later calls to new
 * Telefone keep that folder, so they act as app restarts over the stored state. Tests edit
 * Sessao.Api.Dados and the global Flurl settings while running, which relies on the assembly-wide
 * switch that turns off parallel tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using Flurl.Http;
using Microsoft.Azure.Mobile.Analytics;
using Phone;
using S9MobileViewApp.Exceptions;
using Xamarin.Forms;
using Xunit;

namespace S9MobileViewApp.Tests
{
    public class SessaoTests
    {
        /// <summary>
        /// Built as local time, so the app shows it as 02/01/2030 03:04 in the side menu, which is
        /// what the tests expect.
        /// </summary>
        static readonly DateTimeOffset Sincronizado = new DateTimeOffset(new DateTime(2030, 1, 2, 3, 4, 0, DateTimeKind.Local));

        /// <summary>The line printed after a label (a footer's figure).</summary>
        static string Apos(string tela, string rotulo)
        {
            // Trimming '\r' after splitting on '\n' lets screens with either line ending compare
            // equal.
            var linhas = tela.Split('\n').Select(l => l.TrimEnd('\r')).ToList();
            // For the lines "Venda(s)" and "56", this returns "56". If the label is absent,
            // IndexOf gives -1, so the first line is returned.
            return linhas[linhas.IndexOf(rotulo) + 1];
        }

        [Fact]
        public void InicioRetomaEmpresaFuncionarioERelatorioSalvos()
        {
            var telefone = Sessao.Novo();
            // On a first start, answering the opening dialog leads to the company list.
            Assert.Contains("ADICIONAR EMPRESA", telefone.Executar("responder Ok"));
            telefone.Executar("tocar ADICIONAR EMPRESA");
            telefone.Executar("digitar Nome = Loja 1");
            telefone.Executar("digitar Série = 100001");
            telefone.Executar("digitar Senha = 1234");
            telefone.Executar("tocar SALVAR");
            // Choosing the saved company opens the employee login, and quitting there leaves only
            // the company stored.
            telefone.Executar("linha 1");
            telefone.Executar("sair");

            telefone = new Telefone();
            // The restart lands directly on the login with an empty code field, so the company was
            // remembered.
            Assert.Contains("[codigo: ]", telefone.Executar("tela"));
            telefone.Executar("digitar codigo = 1");
            telefone.Executar("digitar senha = 1");
            telefone.Executar("tocar LOGIN");
            telefone.Executar("sair");

            // Once an employee has logged in, a restart opens the home menu.
            telefone = new Telefone();
            telefone.Executar("tocar Vendas Hoje");
            Assert.Contains("=== Produtos da Venda ===", telefone.Executar("linha 1"));
            telefone.Executar("sair");

            // The last open report is reopened on restart, with its total, and going back reaches
            // the phone's home menu.
            telefone = new Telefone();
            var tela = telefone.Executar("tela");
            Assert.Contains("=== Vendas Hoje ===", tela);
            Assert.Contains("2,290.90", tela);
            Assert.Contains("=== MenuInicialPhone ===", telefone.Executar("voltar"));
        }

        [Fact]
        public void MenuInicialAbreRelatorioETrocaUsuarioEEmpresaNoTabletENoCelular()
        {
            var tablet = Sessao.Novo(TargetIdiom.Tablet);
            var menu = Sessao.Logar(tablet);
            Assert.Contains("=== Menu Inicial ===", menu);
            // The tablet menu shows the employee's name, then the Empresa label and the company
            // name, one per line.
            Assert.Contains("Ana Souza\nEmpresa\nLoja 1", menu);
            Assert.Contains("100001", menu);
            Assert.Contains("V 1.0.0", menu);
            Assert.Contains("=== Vendas por Mês ===", tablet.Executar("tocar Vendas por Mês"));
            tablet.Executar("voltar");
            Assert.Contains("Deseja realmente trocar de usuário?", tablet.Executar("tocar Trocar usuário"));
            // Declining the confirmation keeps the menu. Accepting it returns to the login, which
            // still names the company.
            Assert.Contains("=== Menu Inicial ===", tablet.Executar("responder Não"));
            tablet.Executar("tocar Trocar usuário");
            var login = tablet.Executar("responder Sim");
            Assert.Contains("[codigo: ]", login);
            Assert.Contains("Loja 1", login);

            var celular = Sessao.Novo();
            Sessao.Logar(celular);
            Assert.Contains("=== Contas em Aberto na Semana ===", celular.Executar("tocar Contas em Aberto Semana"));
            celular.Executar("voltar");
            Assert.Contains("Deseja realmente trocar de empresa?", celular.Executar("tocar TrocarEmpresa"));
            // Changing company goes to the company list, not to a login screen.
            var empresas = celular.Executar("responder Sim");
            Assert.Contains("ADICIONAR EMPRESA", empresas);
            Assert.DoesNotContain("[codigo: ]", empresas);
        }

        [Fact]
        public void MenuLateralMostraSincronizacaoMudaDeRelatorioEVoltaAoInicio()
        {
            var celular = Sessao.Novo();
            // Set before logging in so that the first sync already carries this time.
            Sessao.Api.Dados.UltimaAtualizacao = Sincronizado;
            Sessao.Logar(celular);
            // On a phone, the side menu is hidden while a report is open and only appears with the
            // menu command.
            Assert.DoesNotContain("=== Menu ===", celular.Executar("tocar Vendas Hoje"));
            var lateral = celular.Executar("menu");
            Assert.Contains("=== Menu ===", lateral);
            Assert.Contains("Última sincronização\n02/01/2030 03:04", lateral);
            var semana = celular.Executar("tocar Vendas por Semana");
            Assert.Contains("=== Vendas por Semana ===", semana);
            Assert.DoesNotContain("=== Menu ===", semana);
            // Choosing a report from the side menu stacks it, so going back returns to the
            // previous report.
            Assert.Contains("=== Vendas Hoje ===", celular.Executar("voltar"));
            celular.Executar("menu");
            Assert.Contains("=== MenuInicialPhone ===", celular.Executar("tocar Menu Inicial"));

            // A tablet held upright splits the shell: the side menu stays beside the report.
            var tablet = Sessao.Novo(TargetIdiom.Tablet);
            // Rotated before logging in so that the tablet is upright when the shell is built.
            tablet.Executar("girar");
            Sessao.Logar(tablet);
            Assert.Contains("=== Menu ===", tablet.Executar("tocar Vendas Hoje"));
            var quitadas = tablet.Executar("tocar Contas Quitadas Hoje");
            Assert.Contains("=== Menu ===", quitadas);
            Assert.Contains("=== Contas Quitadas Hoje ===", quitadas);
        }

        [Fact]
        public void RecusaDaApiOuFaltaDeRedeNoMeioDaSessao()
        {
            var telefone = Sessao.Novo();
            Sessao.Logar(telefone);
            telefone.Executar("tocar Vendas Hoje");
            // Airplane mode is switched on only for the Atualizar tap and switched off again
            // before any assertion.
            telefone.Executar("aviao");
            var tela = telefone.Executar("tocar Atualizar");
            telefone.Executar("aviao");
            Assert.Contains("ALERTA: Atenção | A conexão com o servidor foi perdida.", tela);
            // After the alert is dismissed, the report still shows the figures it had before the
            // failed refresh.
            Assert.Contains("2,290.90", telefone.Executar("responder Ok"));

            // A changed employee password makes the next refresh go back to the login without an
            // alert.
            Sessao.Api.Dados.Empresas[0].Funcionarios[0].Senha = "novo";
            tela = telefone.Executar("tocar Atualizar");
            Assert.Contains("[codigo: ]", tela);
            Assert.DoesNotContain("ALERTA", tela);
            telefone.Executar("digitar codigo = 1");
            telefone.Executar("digitar senha = novo");
            telefone.Executar("tocar LOGIN");

            // A changed company password leads to the company list instead, also without an alert.
            Sessao.Api.Dados.Empresas[0].Senha = "outra";
            tela = telefone.Executar("tocar Vendas Hoje");
            Assert.Contains("ADICIONAR EMPRESA", tela);
            Assert.DoesNotContain("ALERTA", tela);
        }

        [Fact]
        public void SemAcessoSoQuandoOServidorNaoRespondeECancelamentoNuncaEPermitido()
        {
            // The call has a request but no response, which is the case that counts as no server
            // access.
            const string url = "http://127.0.0.1/api/vendashoje";
            var semResposta = new HttpCall { FlurlRequest = new FlurlRequest(url), Request = new HttpRequestMessage(HttpMethod.Get, url) };
            Assert.True(new FlurlHttpException(semResposta, "falhou", new HttpRequestException("rede")).ExceptionSemAcesso());
            Assert.True(new FlurlHttpTimeoutException(semResposta, new TaskCanceledException()).ExceptionSemAcesso());
            Assert.True(new AggregateException(new SocketException((int)SocketError.ConnectionRefused)).ExceptionSemAcesso());
            // A cancellation is not counted as no access, even without a response, and neither is
            // a 500 response.
            Assert.False(new FlurlHttpException(semResposta, "cancelado", new OperationCanceledException()).ExceptionSemAcesso());
            Assert.False(new FlurlHttpException(new HttpCall { Response = new HttpResponseMessage(System.Net.HttpStatusCode.InternalServerError) }, "500", null).ExceptionSemAcesso());

            // A disposed-object error is allowed, while a cancellation is not.
            Assert.True(new ObjectDisposedException("pagina").ExceptionPermitida());
            Assert.False(new OperationCanceledException().ExceptionPermitida());
        }

        [Fact]
        public void CacheComEtagSincronizacaoDoCabecalhoEDemonstracaoMascarada()
        {
            var telefone = Sessao.Novo();
            Sessao.Logar(telefone);
            telefone.Executar("tocar Vendas Hoje");
            var chamadas = new List<(string etag, int? status)>();
            // AfterCall is a global hook, so it is cleared in finally. It records each call's
            // If-None-Match header and response status.
            FlurlHttp.GlobalSettings.AfterCall = c => chamadas.Add((c.Request.Headers.IfNoneMatch.ToString(), (int?)c.Response?.StatusCode));
            string tela;
            try
            {
                Sessao.Api.Dados.UltimaAtualizacao = Sincronizado;
                tela = telefone.Executar("tocar Atualizar");
            }
            finally { FlurlHttp.GlobalSettings.AfterCall = null; }
            Assert.NotEmpty(chamadas);
            // Every refresh call gets 304 with an ETag sent, yet the new sync time still reaches
            // the side menu.
            Assert.All(chamadas, c => Assert.Equal(304, c.status));
            Assert.All(chamadas, c => Assert.NotEmpty(c.etag));
            Assert.Equal("56", Apos(tela, "Venda(s)"));
            Assert.Equal("2,290.90", Apos(tela, "Valor (R$)"));
            Assert.Contains("Última sincronização\n02/01/2030 03:04", telefone.Executar("menu"));
            // The cache file in local storage contains _cfunc=1 but no _senha or _sfunc text.
            var cache = System.IO.File.ReadAllText(System.IO.Path.Combine(PCLStorage.FileSystem.Current.LocalStorage.Path, "cache.json"));
            Assert.Contains("_cfunc=1", cache);
            Assert.DoesNotContain("_senha", cache);
            Assert.DoesNotContain("_sfunc", cache);

            // Removing movement 1001 drops the count from 56 to 55 and the value from 2,290.90 to
            // 2,251.00, so that movement was worth 39.90.
            Sessao.Api.Dados.Empresas[0].Movimentos.RemoveAll(m => m.Sequencia == 1001);
            telefone.Executar("tocar Vendas Hoje");
            tela = telefone.Executar("tocar Atualizar");
            Assert.Equal("55", Apos(tela, "Venda(s)"));
            Assert.Equal("2,251.00", Apos(tela, "Valor (R$)"));

            // Demonstration company: two sales of 25.00 today; the footer's value becomes the count.
            var demo = Sessao.Novo();
            // Series 200002 with password demo and code 7 is the demonstration company.
            Sessao.Logar(demo, "200002", "demo", "7");
            tela = demo.Executar("tocar Vendas Hoje");
            Assert.Contains("R$ | 25.00", tela);
            Assert.Equal("2", Apos(tela, "Venda(s)"));
            Assert.Equal("2.00", Apos(tela, "Valor (R$)"));
        }

        [Fact]
        public void EventosDeAnaliseLevamASerieDaEmpresa()
        {
            var telefone = Sessao.Novo();
            // The event list is shared, so it is locked while being cleared and read.
            lock (Analytics.Eventos)
                Analytics.Eventos.Clear();
            Sessao.Logar(telefone);
            telefone.Executar("tocar Vendas Hoje");
            var antes = Analytics.Eventos.Count;
            telefone.Executar("tocar Atualizar");

            List<KeyValuePair<string, IDictionary<string, string>>> eventos;
            lock (Analytics.Eventos)
            {
                // A refresh adds exactly one event.
                Assert.Equal(antes + 1, Analytics.Eventos.Count);
                eventos = Analytics.Eventos.Where(e => e.Key == "Vendas Hoje").ToList();
            }
            // The first Vendas Hoje event comes from opening the list and the last from the
            // refresh. Both carry the company's series.
            Assert.Equal("Lista", eventos.First().Value["Tipo"]);
            Assert.Equal("Atualizou dados", eventos.Last().Value["Tipo"]);
            Assert.All(eventos, e => Assert.Equal("100001", e.Value["Serie"]));
        }
    }
}
