/*
 * Fetches sales, returns, account and branch reports from a JSON web API with Flurl and keeps a
 * local ETag cache of the answers. Each public method builds a GET URL from ApiUrl, adds the
 * company and employee credentials plus filter and paging query parameters, then hands it to one
 * of four private Get overloads. Those overloads attach the cache hooks and a response-header
 * handler, deserialize the body, and return a supplied default instead of throwing when
 * LoginManager recognises the HTTP failure as a login error. The header handler writes the
 * last-update time and demonstration flag into the shared MobileViewStatus, which the non-array
 * Get overloads read to zero values. WithCache has to run before OnResponseHeaders, because it
 * assigns AfterCallAsync outright while OnResponseHeaders chains onto whatever is already there.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using S9MobileViewApp.LocalStorage;
using S9MobileViewApp.Model;
using System.Threading.Tasks;
using Flurl.Http;
using Flurl;
using System.Linq;

namespace S9MobileViewApp
{
    public class RestClient : RestClientFuncionario
    {
        private readonly FuncionarioLogin funcionario;
        /// <summary>
        /// ETag cache store used by every request this client sends, keyed by the URL without its
        /// passwords.
        /// </summary>
        private readonly CacheLocalStorage cache;
        private readonly LoginManager loginManager;
        /// <summary>
        /// Shared status object: written from response headers on the main thread, and read after
        /// each non-array response to decide whether values are zeroed.
        /// </summary>
        private readonly MobileViewStatus status;
        public RestClient(Model.EmpresaLogin login, FuncionarioLogin funcionario, CacheLocalStorage cache, LoginManager loginManager, MobileViewStatus status) : base(login)
        {
            this.funcionario = funcionario;
            this.cache = cache;
            this.loginManager = loginManager;
            this.status = status;
        }

        public Task<Funcionarios> GetFuncionario(CancellationToken cancellationToken)
        {
            // Unlike the other calls this URL carries no company or employee credentials; on a
            // login error the caller gets a new, empty Funcionarios.
            return Get<Funcionarios>((Url)$"{ApiUrl}/funcionarios", cancellationToken, new Funcionarios());
        }

        public Task<Movimento[]> GetVendas(int ordemFilial, int skip,int take, CancellationToken cancellationToken)
        {
            // skip and take are passed through unchanged for paging; the array overload used here
            // returns an empty array on a login error and applies no demonstration zeroing.
            return Get<Movimento>($"{ApiUrl}/vendashoje"
                .WithEmpresa(empresa)
                .WithFuncionario(funcionario)
                .SetQueryParam("ordemFilial", ordemFilial)
                .SetQueryParam("skip", skip)
                .SetQueryParam("take", take),
                cancellationToken, new Movimento[0]);
        }

        public Task<Movimento[]> GetDevolucoes(int ordemFilial,int skip, int take, CancellationToken cancellationToken)
        {
            return Get<Movimento>($"{ApiUrl}/devolucoeshoje"
                .WithEmpresa(empresa)
                .WithFuncionario(funcionario)
                .SetQueryParam("ordemFilial", ordemFilial)
                .SetQueryParam("skip", skip)
                .SetQueryParam("take", take),
                cancellationToken, new Movimento[0]);

        }

        public Task<ConsolidadoVendasDia> GetConsolidadoVendasDiaHojeResumido(int ordemFilial, CancellationToken cancellationToken)
        {
            // Called without a default, so the new() overload supplies a fresh
            // ConsolidadoVendasDia on a login error; resumido=true is always sent.
            return Get<ConsolidadoVendasDia>($"{ApiUrl}/consolidadovendasdiahoje"
                .WithEmpresa(empresa)
                .WithFuncionario(funcionario)
                .SetQueryParam("ordemFilial",ordemFilial)
                .SetQueryParam("resumido", true),
                cancellationToken);
        }

        public Task<ConsolidadoDevolucoesDia> GetConsolidadoDevolucoesDiaHojeResumido(int ordemFilial, CancellationToken cancellationToken)
        {
            return Get<ConsolidadoDevolucoesDia>($"{ApiUrl}/consolidadodevolucoesdiahoje"
                .WithEmpresa(empresa)
                .WithFuncionario(funcionario)
                .SetQueryParam("ordemFilial", ordemFilial)
                .SetQueryParam("resumido", true),
                cancellationToken);
        }

        public Task<VendasPorProdutos[]> GetVendasPorProdutos(int ordemFilial, DateTime dataInicio, DateTime dataFinal, CancellationToken cancellationToken)
        {
            // Both dates go out as yyyy-MM-dd through SetQueryParamDate, so their time of day is
            // not sent.
            return Get<VendasPorProdutos>($"{ApiUrl}/vendasporprodutos".WithEmpresa(empresa).WithFuncionario(funcionario).SetQueryParam("ordemFilial", ordemFilial).SetQueryParamDate("dataInicio", dataInicio).SetQueryParamDate("dataFinal", dataFinal), cancellationToken, new VendasPorProdutos[0]);
        }

        public Task<VendasPorTipos[]> GetVendasPorTipo(string tipo, int ordemFilial, DateTime dataInicio, DateTime dataFinal, CancellationToken cancellationToken)
        {
            // tipo is sent as given, including null, alongside the branch and date range.
            return Get<VendasPorTipos>($"{ApiUrl}/vendasportipos".WithEmpresa(empresa).WithFuncionario(funcionario).SetQueryParam("tipo", tipo).SetQueryParam("ordemFilial", ordemFilial).SetQueryParamDate("dataInicio", dataInicio).SetQueryParamDate("dataFinal", dataFinal), cancellationToken, new VendasPorTipos[0]);
        }

        public Task<Financeiro_Contas[]> GetContasQuitadas(int ordemFilial, string pagarReceber, int skip, int take, CancellationToken cancellationToken)
        {
            // Same paging contract as GetVendas; pagarReceber is passed through as a string
            // filter.
            return Get<Financeiro_Contas>($"{ApiUrl}/contasquitadas"
                .WithEmpresa(empresa)
                .WithFuncionario(funcionario)
                .SetQueryParam("pagarReceber", pagarReceber)
                .SetQueryParam("ordemFilial", ordemFilial)
                .SetQueryParam("skip", skip)
                .SetQueryParam("take", take),
                cancellationToken, new Financeiro_Contas[0]);
        }
        public Task<ConsolidadoFinanceiro> GetConsolidadoContasQuitadas(int ordemFilial, string pagarReceber, CancellationToken cancellationToken)
        {
            return Get<ConsolidadoFinanceiro>($"{ApiUrl}/consolidadocontasquitadas"
                .WithEmpresa(empresa)
                .WithFuncionario(funcionario)
                .SetQueryParam("pagarReceber", pagarReceber)
                .SetQueryParam("ordemFilial", ordemFilial),
                cancellationToken);
        }

        public Task<VendasPorSemana[]> GetVendasPorSemana(int ordemFilial, CancellationToken cancellationToken)
        {
            return Get<VendasPorSemana>($"{ApiUrl}/vendasporsemana".WithEmpresa(empresa).WithFuncionario(funcionario).SetQueryParam("ordemFilial", ordemFilial), cancellationToken, new VendasPorSemana[0]);
        }

        public Task<VendasPorProdutosSemana[]> GetVendasPorProdutosSemana(int ordemFilial, CancellationToken cancellationToken)
        {
            return Get<VendasPorProdutosSemana>($"{ApiUrl}/vendasporprodutossemana".WithEmpresa(empresa).WithFuncionario(funcionario).SetQueryParam("ordemFilial", ordemFilial), cancellationToken, new VendasPorProdutosSemana[0]);
        }
        public Task<VendasPorMes[]> GetVendasPorMes(int ordemFilial, CancellationToken cancellationToken)
        {
            return Get<VendasPorMes>($"{ApiUrl}/vendaspormes".WithEmpresa(empresa).WithFuncionario(funcionario).SetQueryParam("ordemFilial", ordemFilial), cancellationToken, new VendasPorMes[0]);
        }
        public Task<VendasPorProdutosMes[]> GetVendasPorProdutosMes(int ordemFilial, CancellationToken cancellationToken)
        {
            return Get<VendasPorProdutosMes>($"{ApiUrl}/vendasporprodutosmes".WithEmpresa(empresa).WithFuncionario(funcionario).SetQueryParam("ordemFilial", ordemFilial), cancellationToken, new VendasPorProdutosMes[0]);
        }

        public Task<Movimento_Prod_Serv[]> GetVendaProdutos(int ordemFilial, int ordemMovimento, CancellationToken cancellationToken)
        {
            // ordemMovimento picks the single sale whose product lines are returned.
            return Get<Movimento_Prod_Serv>($"{ApiUrl}/vendasprodutoshoje"
                .WithEmpresa(empresa)
                .WithFuncionario(funcionario)
                .SetQueryParam("ordemMovimento", ordemMovimento)
                .SetQueryParam("ordemFilial", ordemFilial),
                cancellationToken, new Movimento_Prod_Serv[0]);
        }

        public Task<Filiais[]> GetFiliais(CancellationToken cancellationToken)
        {
            // WithCache turns the Url into a request, so the IFlurlRequest array overload is
            // chosen; that overload calls WithCache again, and since WithCache assigns its
            // handlers, the second set replaces the first.
            return Get<Filiais>($"{ApiUrl}/filiais"
                .WithEmpresa(empresa)
                .WithFuncionario(funcionario)
                .WithCache(cache), cancellationToken, new Filiais[0]);
        }

        public Task<Financeiro_Contas[]> GetContasAberto(int ordemFilial, string pagarReceber, int skip, int take, CancellationToken cancellationToken)
        {
            // These query names are written in lower case, unlike the mixed-case names used by
            // GetContasQuitadas.
            return Get<Financeiro_Contas>($"{ApiUrl}/contasaberto"
                .WithEmpresa(empresa)
                .WithFuncionario(funcionario)
                .SetQueryParam("pagarreceber", pagarReceber)
                .SetQueryParam("ordemfilial",ordemFilial)
                .SetQueryParam("skip",skip)
                .SetQueryParam("take",take),
                cancellationToken, new Financeiro_Contas[0]);
        }

        public Task<ConsolidadoFinanceiro> GetConsolidadoContasAberto(int ordemFilial, string pagarReceber, CancellationToken cancellationToken)
        {
            return Get<ConsolidadoFinanceiro>($"{ApiUrl}/consolidadocontasaberto"
                .WithEmpresa(empresa)
                .WithFuncionario(funcionario)
                .SetQueryParam("pagarreceber", pagarReceber)
                .SetQueryParam("ordemFilial", ordemFilial),
                cancellationToken);
        }

        /// <summary>
        /// Calls Zerar on each element of the sequence, in the order it enumerates.
        /// </summary>
        private void ZerarValores(IEnumerable<IModelZeraValoresDemonstracao> lista) { foreach (var f in lista) f.Zerar();  }
        private void ZerarValores(IModelZeraValoresDemonstracao item) { item.Zerar(); }

        /// <summary>
        /// Default for types with a parameterless constructor: a new, empty T is built before the
        /// request and returned only if a login error is detected.
        /// </summary>
        private Task<T> Get<T>(Url url, CancellationToken cancellationToken) where T : class, new()
        {
            return Get(url, cancellationToken, new T());
        }

        private async Task<T> Get<T>(Url url, CancellationToken cancellationToken, T padrao)
            where T : class
        {
            try
            {
                T modelo;
                // WithCache is applied before OnResponseHeaders so that the header handler is
                // chained after the cache handler rather than overwritten by it.
                modelo = await url
                    .WithCache(cache)
                    .OnResponseHeaders(OnResponseHeaders)
                    .GetJsonAsync<T>(cancellationToken);
                // A result that is itself a zeroable model is zeroed only when status.Demonstracao
                // is exactly true; null counts as false.
                var item = (modelo as IModelZeraValoresDemonstracao);
                if (item != null && status.Demonstracao == true)
                    ZerarValores(item);
                // Collection types whose elements are zeroable are zeroed element by element under
                // the same rule; a type can match both checks and be zeroed twice.
                var lista = (modelo as IEnumerable<IModelZeraValoresDemonstracao>);
                if (lista != null && status.Demonstracao == true)
                    ZerarValores(lista);
                return modelo;
            }
            catch (FlurlHttpException e)
            {
                // Only failures that LoginManager classifies as login errors become the default;
                // every other HTTP failure propagates to the caller.
                if (loginManager.DetectLoginError(e))
                    return padrao;
                throw e;
            }
        }

        private async Task<T> Get<T>(IFlurlRequest client, CancellationToken cancellationToken, T padrao)
            where T : class
        {
            try
            {
                T modelo;
                // Same flow as the Url overload, for callers that already hold a request, such as
                // one built by WithCache.
                modelo = await client
                    .WithCache(cache)
                    .OnResponseHeaders(OnResponseHeaders)
                    .GetJsonAsync<T>(cancellationToken);
                var item = (modelo as IModelZeraValoresDemonstracao);
                if (item != null && status.Demonstracao == true)
                    ZerarValores(item);
                var lista = (modelo as IEnumerable<IModelZeraValoresDemonstracao>);
                if (lista != null && status.Demonstracao == true)
                    ZerarValores(lista);
                return modelo;
            }
            catch (FlurlHttpException e)
            {
                if (loginManager.DetectLoginError(e))
                    return padrao;
                throw e;
            }
        }

        private async Task<T[]> Get<T>(Url url, CancellationToken cancellationToken, T[] padrao)
            where T : class
        {
            try
            {
                // Array results are returned as parsed; the demonstration check is not applied to
                // them.
                return await url
                    .WithCache(cache)
                    .OnResponseHeaders(OnResponseHeaders)
                    .GetJsonAsync<T[]>(cancellationToken);
            }
            catch (FlurlHttpException e)
            {
                if (loginManager.DetectLoginError(e))
                    return padrao;
                throw e;
            }
        }

        private async Task<T[]> Get<T>(IFlurlRequest client, CancellationToken cancellationToken, T[] padrao)
            where T : class
        {
            try
            {
                // Request-based twin of the array overload, reached when the URL was already
                // turned into an IFlurlRequest.
                return await client
                    .WithCache(cache)
                    .OnResponseHeaders(OnResponseHeaders)
                    .GetJsonAsync<T[]>(cancellationToken);
            }
            catch (FlurlHttpException e)
            {
                if (loginManager.DetectLoginError(e))
                    return padrao;
                throw e;
            }
        }

        /// <summary>
        /// Runs after each call that returns a response, chained after the cache handler, and
        /// publishes two header values to status.
        /// </summary>
        private void OnResponseHeaders(System.Net.Http.Headers.HttpResponseHeaders headers)
        {
            DateTime? ultimaAtualizacao;
            // The header name is matched case-sensitively and only its first value is used; a
            // missing header yields null, TryParseExact returns false, and the time becomes null.
            if (DateTimeOffset.TryParseExact(
                headers.Where(k => k.Key == "X-MobileViewLastUpdated")
                    .SelectMany(v => v.Value)
                    .FirstOrDefault(), "o", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTimeOffset dt))
            {
                // The round-trip value is shifted to the device's local zone, and its offset is
                // dropped by taking DateTime.
                ultimaAtualizacao = dt.ToLocalTime().DateTime;
            }
            else
            {
                ultimaAtualizacao = null;
            }
            // bool.Parse accepts only true or false, ignoring case and surrounding spaces; any
            // other value throws, while a missing header leaves the flag null.
            var demonstracao = headers.Where(k => k.Key == "X-Demonstracao")
                .SelectMany(v => v.Value)
                .Select(v => (bool?)bool.Parse(v))
                .FirstOrDefault();
            // Both fields are assigned together on the main thread, in a callback that runs after
            // this handler returns.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                status.Ultima_Atualizacao = ultimaAtualizacao;
                status.Demonstracao = demonstracao;
            });
        }
    }

    /// <summary>
    /// Query and request helpers: credential parameters, date formatting, the ETag cache hooks and
    /// chaining of after-call handlers.
    /// </summary>
    static class RestClientExtension
    {
        public static Url SetQueryParamDate(this Url url, string name, DateTime data)
        {
            // Formats with a four-digit year, two-digit month and two-digit day, so the time of
            // day is dropped.
            return url.SetQueryParam(name, data.ToString("yyyy-MM-dd"));
        }

        public static Url WithEmpresa(this string url, Model.EmpresaLogin login)
        {
            // Starts from the raw string URL and returns a Url, which is why it must be the first
            // helper in each chain.
            return url.SetQueryParam("_serie", login.Serie)
                .SetQueryParam("_senha", login.Senha);
        }

        public static Url WithFuncionario(this Url url, Model.FuncionarioLogin login)
        {
            // Employee code and password travel as _cfunc and _sfunc; _sfunc is stripped from the
            // cache key.
            return url.SetQueryParam("_cfunc", login.Codigo)
                    .SetQueryParam("_sfunc", login.Senha);
        }

        // Answers are cached under the url without the passwords, so these are not written to storage.
        private static string ChaveCache(this Url url)
        {
            // Example: a URL ending ?_serie=A&_senha=B&_cfunc=C&_sfunc=D gives the key ending
            // ?_serie=A&_cfunc=C, so different passwords share one cache entry.
            return url.Clone().RemoveQueryParams("_senha", "_sfunc");
        }

        /// <summary>
        /// Wires three handlers that share the cacheData captured here: the lookup before the call,
        /// the 304 replacement on error, and the store after a 200.
        /// </summary>
        public static IFlurlRequest WithCache(this IFlurlRequest fc, CacheLocalStorage cache)
        {
            CacheData cacheData = null;

            fc.Settings.OnError = (q) =>
            {
                // Flurl treats 304 Not Modified as an error, so it is marked handled and its body
                // is replaced with the cached text, which GetJsonAsync then deserializes.
                if (q.Response?.StatusCode == System.Net.HttpStatusCode.NotModified)
                {
                    q.ExceptionHandled = true;
                    q.Response.Content = new System.Net.Http.StringContent(cacheData?.Value);
                }
            };
            fc.Settings.BeforeCallAsync = async (q) =>
            {
                // The lookup uses the credential-free key, so the stored ETag is found regardless
                // of which passwords the request carries.
                cacheData = await cache.Get(q.FlurlRequest.Url.ChaveCache());

                if (cacheData != null)
                    q.Request.Headers.Add("If-None-Match", cacheData.ETag);
            };
            fc.Settings.AfterCallAsync = async (q) =>
            {
                // Only 200 responses carrying a non-blank ETag are stored, so a response without
                // an ETag is never cached and is always fetched in full.
                if(q.Response?.StatusCode == System.Net.HttpStatusCode.OK && !string.IsNullOrWhiteSpace(q.Response.Headers?.ETag?.Tag))
                {
                    var novoCache = new CacheData();
                    novoCache.Value = await q.Response.Content.ReadAsStringAsync();
                    novoCache.ETag = q.Response.Headers.ETag.Tag;
                    // The stored entry replaces any earlier one under the same key.
                    await cache.Set(q.FlurlRequest.Url.ChaveCache(), novoCache);
                }
            };
            return fc;
        }

        public static IFlurlRequest WithCache(this Url url, CacheLocalStorage cache)
        {
            // Wraps the Url in a new request so the cache handlers can be set on its settings.
            return new FlurlRequest(url).WithCache(cache);
        }

        public static IFlurlRequest WithCache(this string url, CacheLocalStorage cache)
        {
            // Same as the Url overload, for a plain string address.
            return new FlurlRequest(url).WithCache(cache);
        }

        public static IFlurlRequest OnResponseHeaders(this IFlurlRequest fc, Action<System.Net.Http.Headers.HttpResponseHeaders> action)
        {
            // Uses AddAfterCallAsync so any existing after-call handler, such as the cache store,
            // still runs first.
            fc.Settings.AddAfterCallAsync(async (q) =>
            {
                // When no response came back, the action is skipped.
                if (q.Response != null)
                    action(q.Response.Headers);
                await Task.Yield();
            });
            return fc;
        }

        public static IFlurlRequest OnResponseHeaders(this Url url, Action<System.Net.Http.Headers.HttpResponseHeaders> action)
        {
            // Builds a new request around the Url and attaches the header action to it.
            return new FlurlRequest(url).OnResponseHeaders(action);
        }

        public static IFlurlRequest OnResponseHeaders(this string url, Action<System.Net.Http.Headers.HttpResponseHeaders> action)
        {
            return new FlurlRequest(url).OnResponseHeaders(action);
        }

        /// <summary>
        /// Adds a handler without losing the one already set; handlers run one after another in the
        /// order they were added.
        /// </summary>
        public static void AddAfterCallAsync(this Flurl.Http.Configuration.FlurlHttpSettings settings, Func<HttpCall, Task> action)
        {
            if (settings.AfterCallAsync == null)
            {
                settings.AfterCallAsync = action;
            }
            else
            {
                var anterior = settings.AfterCallAsync;
                // Each addition wraps the previous chain, so with A then B registered, A is
                // awaited fully before B starts.
                settings.AfterCallAsync = async (c) => {
                    await anterior(c);
                    await action(c);
                };
            }
        }
    }
}
