/*
 * Calls the company-level REST endpoints with Flurl: series validation, first-time series
 * validation for a device, and a generic JSON post. WithEmpresa attaches the credentials, and
 * results are read as JSON.
 */
using System.Threading.Tasks;
using Flurl.Http;
using Newtonsoft.Json.Linq;
using S9MobileViewApp.Exceptions;
using S9MobileViewApp.Model;

namespace S9MobileViewApp
{
	public class RestClientEmpresa: RestClientBase
	{	 
		public Task<bool> VerificaSerie(string serie, string senha)
		{
			var url = $"{ApiUrl}/validaseries"
                         .WithEmpresa(new EmpresaLogin { Serie = serie, Senha = senha });
             return url.GetJsonAsync<bool>();
		}

        public Task<bool> VerificaSerieInicial(string serie, string senha,string deviceuuid, string senhadodia, string contrasenha)
        {
            // The device id and the two extra passwords travel as query parameters next to the
            // company credentials.
            var url = $"{ApiUrl}/validaseriesinicial"
                         .WithEmpresa(new EmpresaLogin { Serie = serie, Senha = senha })
                         .SetQueryParam("deviceuuid",deviceuuid)
                         .SetQueryParam("senhadodia",senhadodia)
                         .SetQueryParam("contrasenha", contrasenha);
            return url.GetJsonAsync<bool>();
        }

        /// <summary>
        /// Posts the body as JSON to the resource; a 4xx answer becomes ErroClienteRestResponse
        /// with the server's message.
        /// </summary>
        public async Task<T> Post<T>(string recurso, object corpo)
        {
            try
            {
                return await $"{ApiUrl}/{recurso}".PostJsonAsync(corpo).ReceiveJson<T>();
            }
            catch (FlurlHttpException e) when ((int?)e.Call.Response?.StatusCode >= 400 && (int?)e.Call.Response?.StatusCode < 500)
            {
                var texto = await e.GetResponseStringAsync();
                // A body that is not JSON makes Parse throw instead, and a missing Message field
                // gives a null message.
                throw new ErroClienteRestResponse(JObject.Parse(texto).Value<string>("Message"), e);
            }
        }
	}
}
