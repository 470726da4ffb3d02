/*
 * Reads and writes a PCLStorage file as JSON text with Json.NET; reading resumes off the caller's
 * context through ConfigureAwait(false), and writing does not.
 */
using Newtonsoft.Json;
using PCLStorage;
using System;
using System.Threading.Tasks;

namespace S9MobileViewApp
{
    public static class FileSystemExtensions
    {
        public static async Task<T> ReadJsonAsync<T>(this IFile file)
        {
            var json = await file.ReadAllTextAsync().ConfigureAwait(false);
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static async Task WriteJsonAsync<T>(this IFile file, T value)
        {
            var json = JsonConvert.SerializeObject(value);
            await file.WriteAllTextAsync(json);
        }
    }
}
