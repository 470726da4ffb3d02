using System.Collections.Generic;
using System.Threading.Tasks;
using PCLStorage;
using S9MobileViewApp.Model;

namespace S9MobileViewApp.LocalStorage
{
    /// <summary>
    /// The companies saved on the company list; a missing file reads as an empty list.
    /// </summary>
    public class EmpresasLocalStorage : ArquivoLocalStorage<List<EmpresaLogin>>
    {
        public EmpresasLocalStorage(IFileSystem fileSystem) : base(fileSystem, "empresas.json") { }

        public async Task<List<EmpresaLogin>> ObterEmpresas() => await Ler() ?? new List<EmpresaLogin>();

        public Task Salvar(List<EmpresaLogin> empresas) => Gravar(empresas);

        /// <summary>
        /// Called once a company passed validation; nothing is pending here, since the page stores
        /// the company through EmpresaLoginViewModel right after.
        /// </summary>
        public void Accept() { }
    }
}
