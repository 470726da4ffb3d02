// Test helper: the API stand-in in-process on 127.0.0.1 and the app in the phone stand-in, with the
// shipped data and a fresh storage folder for each test.
using System;
using System.IO;
using Api;
using Phone;
using Xamarin.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace S9MobileViewApp.Tests
{
    public static class Sessao
    {
        public static readonly ApiHost Api;
        static readonly string Pasta = Path.Combine(Path.GetTempPath(), "s9-testes-" + Environment.ProcessId);
        static readonly string Arquivo = Path.Combine(AppContext.BaseDirectory, "dados.json");

        static Sessao()
        {
            Api = ApiServer.Start("http://127.0.0.1:0", Arquivo);
            Environment.SetEnvironmentVariable("S9_API_URL", Api.Url);
            Environment.SetEnvironmentVariable("S9_DADOS", Pasta);
        }

        /// <summary>A first start: the API's data as shipped and nothing stored on the phone.</summary>
        public static Telefone Novo(TargetIdiom idioma = TargetIdiom.Phone)
        {
            if (Directory.Exists(Pasta))
                Directory.Delete(Pasta, true);
            Api.Dados = Dados.Carregar(Arquivo);
            return new Telefone(idioma);
        }

        /// <summary>Adds and logs in a company, then an employee, through the pages; returns the home menu.</summary>
        public static string Logar(Telefone telefone, string serie = "100001", string senha = "1234", string codigo = "1")
        {
            telefone.Executar("responder Ok");
            telefone.Executar("tocar ADICIONAR EMPRESA");
            telefone.Executar("digitar Nome = Loja " + codigo);
            telefone.Executar("digitar Série = " + serie);
            telefone.Executar("digitar Senha = " + senha);
            telefone.Executar("tocar SALVAR");
            telefone.Executar("linha 1");
            telefone.Executar("digitar codigo = " + codigo);
            telefone.Executar("digitar senha = " + codigo);
            return telefone.Executar("tocar LOGIN");
        }
    }
}
