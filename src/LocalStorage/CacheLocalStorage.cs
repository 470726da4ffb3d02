/*
 * Keeps per-url cache entries as one dictionary in cache.json. Get reads the whole file and
 * returns null when either the file or the url is missing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PCLStorage;
using S9MobileViewApp.Model;

namespace S9MobileViewApp.LocalStorage
{
    /// <summary>
    /// The last answer of each url with its ETag, for requests with If-None-Match.
    /// </summary>
    public class CacheLocalStorage : ArquivoLocalStorage<Dictionary<string, CacheData>>
    {
        public CacheLocalStorage(IFileSystem fileSystem) : base(fileSystem, "cache.json") { }

        public async Task<CacheData> Get(string url)
        {
            var dados = await Ler();
            return dados != null && dados.TryGetValue(url, out var cacheData) ? cacheData : null;
        }

        public async Task Set(string url, CacheData cacheData)
        {
            // A missing file starts an empty dictionary, and the whole dictionary is written back
            // even when only one url changes.
            var dados = await Ler() ?? new Dictionary<string, CacheData>();
            dados[url] = cacheData;
            await Gravar(dados);
        }
    }
}
