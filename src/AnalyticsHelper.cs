/*
 * Sends analytics events through Azure Mobile Analytics and tags each one with the logged-in
 * company's series, so events can be split by company.
 */
using S9MobileViewApp.Model;
using Microsoft.Azure.Mobile.Analytics;
using System.Collections.Generic;
using XLabs.Ioc;
using S9MobileViewApp.Pages;
using Xamarin.Forms;

namespace S9MobileViewApp
{
    public class AnalyticsHelper
    {
         public static void Registrar_Evento(string nome, string tipo)
         {
             var empresa = Resolver.Resolve<EmpresaLogin>();
             // The ?. still sends the event when no company resolves, with a null Serie value.
             var eventos = new Dictionary<string, string> { { "Serie", empresa?.Serie }, { "Tipo", tipo } };
             Analytics.TrackEvent(nome, eventos);
         }

         public static void Registrar_Evento(string nome)
         {
             var empresa = Resolver.Resolve<EmpresaLogin>();
             var eventos = new Dictionary<string, string> { { "Serie", empresa?.Serie } };
             Analytics.TrackEvent(nome, eventos);
         }
     
    }
}
