/*
 * Checks an employee's code and password against the server for the company given at construction,
 * and can remember the code for next time. CarregarFuncionarioLembrar reads the code stored under
 * this company's serie and, if one is found, fills Codigo and ticks Salvar. Logar first checks
 * both fields locally and then asks the server. Only after the server accepts does it rewrite the
 * remembered code and return the login. Working is raised only around that server step.
 */
using System.Threading.Tasks;
using S9MobileViewApp.Exceptions;
using S9MobileViewApp.LocalStorage;
using S9MobileViewApp.Model;

namespace S9MobileViewApp.ViewModel
{
    /// <summary>
    /// Employee login for the registered company. The remembered code is kept per company serie in
    /// the general settings, which logging out does not clear.
    /// </summary>
    public class FuncionarioLoginViewModel : ViewModel
    {
        private readonly RestClientFuncionario rest;
        private readonly ConfiguracoesGeraisLocalStorage configuracoesGeraisStorage;

        public EmpresaLogin Empresa { get; }

        private int? codigo;
        public int? Codigo
        {
            get { return codigo; }
            set { SetProperty(ref codigo, value); }
        }

        public string Senha { get; set; }

        private bool salvar;
        public bool Salvar
        {
            get { return salvar; }
            set { SetProperty(ref salvar, value); }
        }

        public FuncionarioLoginViewModel(EmpresaLogin empresa, RestClientFuncionario rest, ConfiguracoesGeraisLocalStorage configuracoesGeraisStorage)
        {
            Empresa = empresa;
            this.rest = rest;
            this.configuracoesGeraisStorage = configuracoesGeraisStorage;
        }

        /// <summary>
        /// The key depends only on the serie, so serie "123" gives "funcionariolembrar_123". Two
        /// saved companies with the same serie share one remembered code.
        /// </summary>
        private string ChaveFuncionarioLembrar => $"funcionariolembrar_{Empresa.Serie}";

        public async Task CarregarFuncionarioLembrar()
        {
            var lembrado = await configuracoesGeraisStorage.GetValue<int?>(ChaveFuncionarioLembrar);
            // If nothing is stored, Codigo and Salvar keep whatever values they already had.
            if (lembrado != null)
            {
                Codigo = lembrado;
                Salvar = true;
            }
        }

        public async Task<FuncionarioLogin> Logar()
        {
            // These checks throw before Working is set, so a blank field never toggles the busy
            // indicator.
            if (Codigo == null)
                throw new CampoObrigatorioBrancoException("O campo código é obrigatório.");
            if (string.IsNullOrWhiteSpace(Senha))
                throw new CampoObrigatorioBrancoException("O campo senha é obrigatório.");

            Working = true;
            try
            {
                var funcionario = await rest.VerificaFuncionario(Codigo.Value, Senha);
                if (funcionario == null)
                    throw new S9Exception("Funcionário não encontrado ou senha inválida.");

                // Storing null when Salvar is off erases a code remembered earlier. This runs only
                // after a successful check, so a failed login keeps the old value.
                await configuracoesGeraisStorage.SetValue(ChaveFuncionarioLembrar, Salvar ? Codigo : null);
                // The returned login carries the password exactly as typed, next to the name the
                // server sent back.
                return new FuncionarioLogin { Codigo = Codigo.Value, Senha = Senha, Nome = funcionario.Nome };
            }
            finally
            {
                Working = false;
            }
        }
    }
}
