// Stand-in for the PCLStorage library (not served by any registry): the app's local storage
// folder as real files under the folder named by S9_DADOS (default: a folder under the user's
// local application data).
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PCLStorage
{
    public enum CreationCollisionOption { GenerateUniqueName, ReplaceExisting, FailIfExists, OpenIfExists }

    public enum ExistenceCheckResult { NotFound, FileExists, FolderExists }

    public interface IFileSystem
    {
        IFolder LocalStorage { get; }
    }

    public interface IFolder
    {
        string Path { get; }

        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default(CancellationToken));

        Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default(CancellationToken));

        Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default(CancellationToken));
    }

    public interface IFile
    {
        string Name { get; }

        string Path { get; }

        Task DeleteAsync(CancellationToken cancellationToken = default(CancellationToken));
    }

    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new DiskFileSystem();

        private class DiskFileSystem : IFileSystem
        {
            public IFolder LocalStorage
            {
                get
                {
                    var pasta = Environment.GetEnvironmentVariable("S9_DADOS");
                    if (string.IsNullOrEmpty(pasta))
                        pasta = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "S9MobileViewApp");
                    Directory.CreateDirectory(pasta);
                    return new DiskFolder(pasta);
                }
            }
        }
    }

    internal class DiskFolder : IFolder
    {
        public DiskFolder(string path) { Path = path; }

        public string Path { get; }

        /// <summary>
        /// With GenerateUniqueName an existing file is opened as it stands in this stub, unlike
        /// PCLStorage, which creates a new file under a numbered name; the cancellation token is
        /// ignored here.
        /// </summary>
        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default(CancellationToken))
        {
            var caminho = System.IO.Path.Combine(Path, desiredName);
            if (File.Exists(caminho) && option == CreationCollisionOption.FailIfExists)
                throw new IOException("File already exists: " + desiredName);
            if (!File.Exists(caminho) || option == CreationCollisionOption.ReplaceExisting)
                File.WriteAllText(caminho, "");
            return Task.FromResult<IFile>(new DiskFile(caminho));
        }

        public Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default(CancellationToken))
        {
            var caminho = System.IO.Path.Combine(Path, name);
            if (!File.Exists(caminho))
                throw new FileNotFoundException("File not found: " + name);
            return Task.FromResult<IFile>(new DiskFile(caminho));
        }

        public Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default(CancellationToken))
        {
            var caminho = System.IO.Path.Combine(Path, name);
            return Task.FromResult(File.Exists(caminho) ? ExistenceCheckResult.FileExists
                : Directory.Exists(caminho) ? ExistenceCheckResult.FolderExists : ExistenceCheckResult.NotFound);
        }
    }

    internal class DiskFile : IFile
    {
        public DiskFile(string path) { Path = path; }

        public string Name => System.IO.Path.GetFileName(Path);

        public string Path { get; }

        public Task DeleteAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            File.Delete(Path);
            return Task.CompletedTask;
        }
    }

    public static class FileExtensions
    {
        public static Task<string> ReadAllTextAsync(this IFile file)
        {
            return Task.FromResult(File.ReadAllText(file.Path));
        }

        public static Task WriteAllTextAsync(this IFile file, string contents)
        {
            File.WriteAllText(file.Path, contents);
            return Task.CompletedTask;
        }
    }
}
