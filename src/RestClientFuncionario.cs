/*
 * Validates an employee against the API, attaching the company given at construction to the
 * validation call alongside the employee's code and password.
 */
using Flurl.Http;
using S9MobileViewApp.Model;
using System.Threading.Tasks;

namespace S9MobileViewApp
{
    public class RestClientFuncionario: RestClientEmpresa
    {

        /// <summary>
        /// Kept for the object's lifetime, but inherited calls such as VerificaSerie still take
        /// their own credentials.
        /// </summary>
        protected readonly EmpresaLogin empresa;

        public RestClientFuncionario(EmpresaLogin empresa)
        {
            this.empresa = empresa;
        }

        public async Task<Funcionarios> VerificaFuncionario(int codigo, string senha)
        {
            var url = $"{ApiUrl}/validafuncionario"
                         .WithEmpresa(empresa)
                         .WithFuncionario(new FuncionarioLogin { Codigo = codigo, Senha = senha });
            return await url.GetJsonAsync<Funcionarios>();
        }


    }
}
