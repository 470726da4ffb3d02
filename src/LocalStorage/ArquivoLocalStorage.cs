/*
 * Keeps one object of type T as a JSON file in PCLStorage's local folder, and subclasses name the
 * file and wrap Ler and Gravar. Ler returns null when the file does not exist, Gravar replaces the
 * whole file, and Limpar deletes the file if it is there. Every operation waits on the semaphore
 * and releases it in finally, so an exception still frees it.
 */
using System.Threading;
using System.Threading.Tasks;
using PCLStorage;

namespace S9MobileViewApp.LocalStorage
{
    /// <summary>
    /// One JSON file in the app's local storage; a missing file reads as null. One lock serializes
    /// every storage file's reads and writes.
    /// </summary>
    public abstract class ArquivoLocalStorage<T> where T : class
    {
        /// <summary>
        /// This field is static in a generic class, so there is one semaphore per closed type T;
        /// subclasses with the same T share it.
        /// </summary>
        private static readonly SemaphoreSlim trava = new SemaphoreSlim(1, 1);
        private readonly IFileSystem fileSystem;
        private readonly string arquivo;

        protected ArquivoLocalStorage(IFileSystem fileSystem, string arquivo)
        {
            this.fileSystem = fileSystem;
            this.arquivo = arquivo;
        }

        protected async Task<T> Ler()
        {
            await trava.WaitAsync().ConfigureAwait(false);
            try
            {
                var pasta = fileSystem.LocalStorage;
                // Only FileExists counts, so a folder with this name or no entry at all both give
                // null.
                if (await pasta.CheckExistsAsync(arquivo).ConfigureAwait(false) != ExistenceCheckResult.FileExists)
                    return null;
                var file = await pasta.GetFileAsync(arquivo).ConfigureAwait(false);
                return await file.ReadJsonAsync<T>().ConfigureAwait(false);
            }
            finally
            {
                trava.Release();
            }
        }

        protected async Task Gravar(T valor)
        {
            await trava.WaitAsync().ConfigureAwait(false);
            try
            {
                // ReplaceExisting overwrites any existing file, so each write stores the full
                // value instead of adding to it.
                var file = await fileSystem.LocalStorage.CreateFileAsync(arquivo, CreationCollisionOption.ReplaceExisting).ConfigureAwait(false);
                await file.WriteJsonAsync(valor).ConfigureAwait(false);
            }
            finally
            {
                trava.Release();
            }
        }

        public async Task Limpar()
        {
            await trava.WaitAsync().ConfigureAwait(false);
            try
            {
                var pasta = fileSystem.LocalStorage;
                if (await pasta.CheckExistsAsync(arquivo).ConfigureAwait(false) == ExistenceCheckResult.FileExists)
                    await (await pasta.GetFileAsync(arquivo).ConfigureAwait(false)).DeleteAsync().ConfigureAwait(false);
            }
            finally
            {
                trava.Release();
            }
        }
    }
}
