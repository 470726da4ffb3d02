using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using S9MobileViewApp.Exceptions;
using S9MobileViewApp.LocalStorage;
using S9MobileViewApp.Model;

namespace S9MobileViewApp.ViewModel
{
    /// <summary>
    /// The saved companies of the company list. Adicionar and Editar work on the stored list, so
    /// they also serve an instance whose Lista was never loaded.
    /// </summary>
    public class EmpresaLoginViewModel : ViewModel
    {
        private readonly RestClientEmpresa rest;
        private readonly EmpresasLocalStorage empresasLocalStorage;

        public ObservableCollection<EmpresaLogin> Lista { get; } = new ObservableCollection<EmpresaLogin>();

        public EmpresaLoginViewModel(RestClientEmpresa rest, EmpresasLocalStorage empresasLocalStorage)
        {
            this.rest = rest;
            this.empresasLocalStorage = empresasLocalStorage;
        }

        public async Task BuscarEmpresas()
        {
            Working = true;
            try
            {
                var empresas = await empresasLocalStorage.ObterEmpresas();
                Lista.Clear();
                foreach (var empresa in empresas)
                    Lista.Add(empresa);
            }
            finally
            {
                Working = false;
            }
        }

        public async Task Adicionar(string nome, string serie, string senha)
        {
            var empresas = await empresasLocalStorage.ObterEmpresas();
            empresas.Add(new EmpresaLogin { Nome = nome, Serie = serie, Senha = senha });
            await empresasLocalStorage.Salvar(empresas);
        }

        /// <summary>
        /// The stored company equal to antiga in Nome, Serie and Senha is replaced.
        /// </summary>
        public async Task Editar(EmpresaLogin antiga, string nome, string serie, string senha)
        {
            var empresas = await empresasLocalStorage.ObterEmpresas();
            var indice = empresas.FindIndex(e => e.Nome == antiga.Nome && e.Serie == antiga.Serie && e.Senha == antiga.Senha);
            empresas[indice] = new EmpresaLogin { Nome = nome, Serie = serie, Senha = senha };
            await empresasLocalStorage.Salvar(empresas);
        }

        public async Task Remover(EmpresaLogin empresa)
        {
            Lista.Remove(empresa);
            await empresasLocalStorage.Salvar(Lista.ToList());
        }

        /// <summary>
        /// The server checks the company's serie and password; a refusal stops the login.
        /// </summary>
        public async Task Validar(EmpresaLogin empresa)
        {
            Working = true;
            try
            {
                if (!await rest.VerificaSerie(empresa.Serie, empresa.Senha))
                    throw new S9Exception("Série ou senha da empresa inválida.");
            }
            finally
            {
                Working = false;
            }
        }
    }
}
