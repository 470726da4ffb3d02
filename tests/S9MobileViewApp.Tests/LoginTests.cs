using System.Linq;
using Phone;
using Xunit;

namespace S9MobileViewApp.Tests
{
    public class LoginTests
    {
        [Fact]
        public void EmpresaEFuncionarioEntramEAbremOMenu()
        {
            // Sessao.Logar runs the default login on the new session and returns the home menu's
            // screen, which must show the employee, the company and the app version.
            var tela = Sessao.Logar(Sessao.Novo());

            Assert.Contains("=== MenuInicialPhone ===", tela);
            Assert.Contains("Ana Souza", tela);
            Assert.Contains("Loja 1", tela);
            Assert.Contains("V 1.0.0", tela);
        }

        [Fact]
        public void EmpresaEhAdicionadaEditadaERemovida()
        {
            var telefone = Sessao.Novo();
            telefone.Executar("responder Ok");
            // Adicionar leaves the phone on the company list, so the second company is added from
            // the same page.
            Adicionar(telefone, "Loja", "100001", "1234");
            // A 12-character serie is kept as its six-digit middle group.
            var tela = Adicionar(telefone, "Demo", "ABCDEF200002", "demo");
            Assert.Contains("1. Empresa: | Loja | N° de Série: | 100001", tela);
            Assert.Contains("2. Empresa: | Demo | N° de Série: | 200002", tela);

            telefone.Executar("linha 2 = Editar");
            telefone.Executar("digitar Nome = Demo Nova");
            telefone.Executar("digitar Senha = errada");
            // A wrong password stops the save with a dialog. The dialog must be answered with Ok
            // before the form takes more input; the corrected password then saves the company
            // under its new name.
            Assert.Contains("| Série ou senha inválida. |", telefone.Executar("tocar SALVAR"));
            telefone.Executar("responder Ok");
            telefone.Executar("digitar Senha = demo");
            tela = telefone.Executar("tocar SALVAR");
            Assert.Contains("1. Empresa: | Loja | N° de Série: | 100001", tela);
            Assert.Contains("2. Empresa: | Demo Nova | N° de Série: | 200002", tela);

            telefone.Executar("linha 1 = Excluir");
            Assert.Contains("Deseja realmente remover a empresa 'Loja'?", telefone.Executar("tela"));
            telefone.Executar("responder Sim");
            // The list is read again from storage when the page reappears.
            telefone.Executar("tocar ADICIONAR EMPRESA");
            tela = telefone.Executar("tocar VOLTAR");
            Assert.Contains("1. Empresa: | Demo Nova | N° de Série: | 200002", tela);
            Assert.DoesNotContain("2. ", tela);
        }

        [Fact]
        public void CadastroRecusaCamposInvalidosSenhaErradaESenhaDoDia()
        {
            var telefone = Sessao.Novo();
            telefone.Executar("responder Ok");
            telefone.Executar("tocar ADICIONAR EMPRESA");
            // Cases run in order and typed values stay in the form, so each case adds one field to
            // the last and walks the checks in turn. 'Loja Grande' has 11 characters against a
            // limit of 10, and the 13-character serie exceeds 12. The next three series fail as
            // invalid, while 100001 gets past that check to the password.
            var casos = new (string digitar, string mensagem)[]
            {
                (null, "O campo nome é obrigatório."),
                ("Nome = Loja Grande", "O campo nome deve ter no máximo 10 caracteres."),
                ("Nome = Loja", "O campo série é obrigatório."),
                ("Série = 1234567890123", "A série tem no máximo 12 caracteres."),
                ("Série = ABCDE1100001", "Série inválida!"),
                ("Série = 10000A", "Série inválida!"),
                ("Série = 10001", "Série inválida!"),
                ("Série = 100001", "Série ou senha inválida."), // blank password: the server's refusal
                ("Senha = errada", "Série ou senha inválida."),
            };
            foreach (var (digitar, mensagem) in casos)
            {
                // A null entry types nothing, so the first case saves an empty form.
                if (digitar != null)
                    telefone.Executar("digitar " + digitar);
                Assert.Contains("| " + mensagem + " |", telefone.Executar("tocar SALVAR"));
                // Each refusal leaves a dialog open; Ok closes it so the next command reaches the
                // form.
                telefone.Executar("responder Ok");
            }

            // The daily-password company reveals the counter-password and the daily password, which
            // the server never accepts.
            telefone.Executar("digitar Série = 300003");
            telefone.Executar("digitar Senha = 3333");
            var tela = telefone.Executar("tocar SALVAR");
            // The counter-password appears as a four-digit number, and the form gains an empty
            // daily-password field.
            Assert.Matches(@"CONTRA-SENHA :\s+\d{4}\s", tela);
            Assert.Contains("[Senha do dia: ]", tela);
            Assert.DoesNotContain("ALERTA", tela);
            telefone.Executar("digitar Senha do dia = 1234");
            Assert.Contains("| Senha do dia inválida. |", telefone.Executar("tocar SALVAR"));
            telefone.Executar("responder Ok");

            telefone.Executar("tocar VOLTAR");
            // Leaving the form asks for confirmation. After Sim the list is empty, since none of
            // the attempts above was saved.
            tela = telefone.Executar("responder Sim");
            Assert.Contains("ADICIONAR EMPRESA", tela);
            Assert.DoesNotContain("1. ", tela);
        }

        [Fact]
        public void EmpresaRecusadaPeloServidorFicaNaListaComMensagem()
        {
            var telefone = Sessao.Novo();
            telefone.Executar("responder Ok");
            Adicionar(telefone, "Loja", "100001", "1234");
            // Changing the password on the API side after saving makes the stored company stale,
            // so the server check done when row 1 is tapped fails.
            Sessao.Api.Dados.Empresas.First(e => e.Serie == "100001").Senha = "trocada";

            var tela = telefone.Executar("linha 1");

            Assert.Contains("| Série ou senha da empresa inválida. |", tela);
            Assert.Contains("1. Empresa: | Loja", tela);
            Assert.Contains("ADICIONAR EMPRESA", tela);
        }

        [Fact]
        public void FuncionarioRecusadoOuLembradoPorSalvarUsuarioEVoltarLevaAsEmpresas()
        {
            var telefone = Sessao.Novo();
            telefone.Executar("responder Ok");
            Adicionar(telefone, "Loja", "100001", "1234");
            telefone.Executar("linha 1");
            Assert.Contains("| O campo código é obrigatório. |", telefone.Executar("tocar LOGIN"));
            telefone.Executar("responder Ok");
            telefone.Executar("digitar codigo = 2");
            // After typing 2x the field still reads 2, so the non-numeric entry is not taken.
            Assert.Contains("[codigo: 2]", telefone.Executar("digitar codigo = 2x"));
            Assert.Contains("| O campo senha é obrigatório. |", telefone.Executar("tocar LOGIN"));
            telefone.Executar("responder Ok");
            telefone.Executar("digitar senha = 9");
            Assert.Contains("| Funcionário não encontrado ou senha inválida. |", telefone.Executar("tocar LOGIN"));
            telefone.Executar("responder Ok");

            // "salvar usuário" on: the code is filled in again after switching user.
            telefone.Executar("digitar senha = 2");
            telefone.Executar("tocar SALVAR USUÁRIO");
            Assert.Contains("Bruno Lima", telefone.Executar("tocar LOGIN"));
            // Switching user after a login returns to the login page, which must refill code 2 and
            // show the switch on.
            var tela = TrocarUsuario(telefone);
            Assert.Contains("[codigo: 2]", tela);
            Assert.Contains("SwitchSalvar: sim", tela);

            // Off: the code is forgotten.
            telefone.Executar("tocar SALVAR USUÁRIO");
            telefone.Executar("digitar senha = 2");
            telefone.Executar("tocar LOGIN");
            tela = TrocarUsuario(telefone);
            Assert.Contains("[codigo: ]", tela);
            Assert.Contains("SwitchSalvar: não", tela);

            tela = telefone.Executar("tocar VOLTAR");
            Assert.Contains("1. Empresa: | Loja | N° de Série: | 100001", tela);
            Assert.Contains("ADICIONAR EMPRESA", tela);
        }

        /// <summary>
        /// Expects to start on the company list. It opens the form, fills name, serie and password,
        /// saves, and returns the screen after the save: the list on success or a dialog on
        /// refusal.
        /// </summary>
        static string Adicionar(Telefone telefone, string nome, string serie, string senha)
        {
            telefone.Executar("tocar ADICIONAR EMPRESA");
            telefone.Executar("digitar Nome = " + nome);
            telefone.Executar("digitar Série = " + serie);
            telefone.Executar("digitar Senha = " + senha);
            return telefone.Executar("tocar SALVAR");
        }

        static string TrocarUsuario(Telefone telefone)
        {
            telefone.Executar("tocar TrocarUsuario");
            return telefone.Executar("responder Sim");
        }
    }
}
