/*
 * Saves the logged employee as funcionariologin.json and reads it back, either asynchronously or,
 * through ObterFuncionario, blocking.
 */
using System.Threading.Tasks;
using PCLStorage;
using S9MobileViewApp.Model;

namespace S9MobileViewApp.LocalStorage
{
    /// <summary>
    /// The logged employee, kept for the automatic login.
    /// </summary>
    public class FuncionarioLoginLocalStorage : ArquivoLocalStorage<FuncionarioLogin>
    {
        public FuncionarioLoginLocalStorage(IFileSystem fileSystem) : base(fileSystem, "funcionariologin.json") { }

        public Task Salvar(FuncionarioLogin funcionario) => Gravar(funcionario);

        public Task<FuncionarioLogin> ObterFuncionarioAsync() => Ler();

        /// <summary>
        /// Blocks the caller until the read ends; Task.Run moves the read off the caller's context
        /// before Result waits on it.
        /// </summary>
        public FuncionarioLogin ObterFuncionario() => Task.Run(Ler).Result;
    }
}
