using Xunit;

namespace S9MobileViewApp.Tests
{
    public class LoginTests
    {
        [Fact]
        public void EmpresaEFuncionarioEntramEAbremOMenu()
        {
            var tela = Sessao.Logar(Sessao.Novo());

            Assert.Contains("=== MenuInicialPhone ===", tela);
            Assert.Contains("Ana Souza", tela);
            Assert.Contains("Loja 1", tela);
            Assert.Contains("V 1.0.0", tela);
        }
    }
}
