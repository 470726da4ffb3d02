/*
 * Saves the logged company as empresalogin.json and reads it back, either asynchronously or,
 * through ObterEmpresa, blocking.
 */
using System.Threading.Tasks;
using PCLStorage;
using S9MobileViewApp.Model;

namespace S9MobileViewApp.LocalStorage
{
    /// <summary>
    /// The logged company, kept for the automatic login.
    /// </summary>
    public class EmpresaLoginLocalStorage : ArquivoLocalStorage<EmpresaLogin>
    {
        public EmpresaLoginLocalStorage(IFileSystem fileSystem) : base(fileSystem, "empresalogin.json") { }

        public Task Salvar(EmpresaLogin empresa) => Gravar(empresa);

        public Task<EmpresaLogin> ObterEmpresaAsync() => Ler();

        /// <summary>
        /// Blocks the caller until the read ends; Task.Run moves the read off the caller's context
        /// before Result waits on it.
        /// </summary>
        public EmpresaLogin ObterEmpresa() => Task.Run(Ler).Result;
    }
}
