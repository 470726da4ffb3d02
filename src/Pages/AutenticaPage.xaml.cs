using Xamarin.Forms;
using S9MobileViewApp.BancoLocal;
using S9MobileViewApp.Gerenciadores;
using S9MobileViewApp.ModelosLocais;
using S9MobileViewApp.Pages;
using S9MobileViewApp.Simulations;
using System.Net.Http;
using PCLStorage;
using S9MobileViewApp.ModelosLocais.JSON;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using S9MobileViewApp.Rede;
using Microsoft.Azure.Mobile;
using Microsoft.Azure.Mobile.Analytics;
// Include the Crashes namespace:
using Microsoft.Azure.Mobile.Crashes;
using S9MobileViewApp.Argumentos;
using XLabs.Ioc;

namespace S9MobileViewApp.Pages
{
}
