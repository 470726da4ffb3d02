using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using PCLStorage;

namespace S9MobileViewApp.LocalStorage
{
    /// <summary>
    /// Values by key in one file; a missing key gives the type's default.
    /// </summary>
    public abstract class ChaveValorLocalStorage : ArquivoLocalStorage<Dictionary<string, JToken>>
    {
        protected ChaveValorLocalStorage(IFileSystem fileSystem, string arquivo) : base(fileSystem, arquivo) { }

        public async Task<T> GetValue<T>(string chave)
        {
            var valores = await Ler();
            return valores != null && valores.TryGetValue(chave, out var valor) ? valor.ToObject<T>() : default(T);
        }

        public async Task SetValue<T>(string chave, T valor)
        {
            var valores = await Ler() ?? new Dictionary<string, JToken>();
            valores[chave] = valor == null ? JValue.CreateNull() : JToken.FromObject(valor);
            await Gravar(valores);
        }
    }

    /// <summary>
    /// The logged user's preferences; cleared when the user or the company changes.
    /// </summary>
    public class PreferenciasLocalStorage : ChaveValorLocalStorage
    {
        public PreferenciasLocalStorage(IFileSystem fileSystem) : base(fileSystem, "preferencias.json") { }
    }

    /// <summary>
    /// Settings of the app itself, kept across logins.
    /// </summary>
    public class ConfiguracoesGeraisLocalStorage : ChaveValorLocalStorage
    {
        public ConfiguracoesGeraisLocalStorage(IFileSystem fileSystem) : base(fileSystem, "configuracoesgerais.json") { }
    }
}
