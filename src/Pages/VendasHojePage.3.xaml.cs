using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json.Linq;

using Microsoft.Azure.Mobile.Analytics;
using Microsoft.Azure.Mobile.Crashes;

namespace S9MobileViewApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendasHojePage : ContentPage
    {
        private int CodLoja;

        public VendasHojePage(int CodLoja)
        {
            this.CodLoja = CodLoja;
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including the return from the detail page, so the list is
            // reloaded each time.
            carregaLista();
        }
        public void carregaLista()
        {
            try
            {
                Dictionary<String, String> Propiedades = new Dictionary<String, String>();
                Propiedades.Add("Página", "Painel de Vendas");
                Analytics.TrackEvent("Página aberta: Painel de Vendas (VendasHojePage)", Propiedades);

                // Cleared first so that if the query fails the list stays empty rather than
                // showing the previous result.
                Lista.ItemsSource = null;
                PesquisasController pesquisasController = new PesquisasController();
                //Usado a view, pois a partir da view contador, devemos dar enter na tela de vendas independente da venda estar aberta ou finalizada 
                JObject parametros = new JObject();
                // Both bounds are today at midnight, so the query covers the current day only.
                parametros.Add("DT_INICIAL", DateTime.Today);
                parametros.Add("DT_FINAL", DateTime.Today);
                // The query runs on a pool thread and the UI thread blocks on Wait until it
                // returns; an awaited continuation that needs the UI thread would deadlock here,
                // and a failure arrives wrapped in an AggregateException.
                Task<Classes.ListaPadrao> task = Task.Run(async () => await pesquisasController.PesquisaPadraoAsync("View_Ultimas_10_Vendas_Dia", parametros));
                task.Wait();
                Lista.ItemsSource = task.Result.Resultado;

                BtnAtualizar.IsEnabled = true;
            }
            catch (Exception erro)
            {
                // Refresh stays disabled after any failure; only a later successful load turns it
                // back on.
                BtnAtualizar.IsEnabled = false;
                // Throws if no "user" property is stored, and that exception escapes the catch
                // block uncaught.
                Classes.Vendedor user = (Classes.Vendedor)App.Current.Properties["user"];
                Crashes.TrackError(erro, new Dictionary<string, string>
                {
                    { "Programa", "Maxpro - App" },
                    { "Tela", "Vendas Hoje" },
                    { "Email",  user.EMAIL }
                });
                Classes.S9MobileApi.GravaLogSistema("Erro Vendas Hoje / carregaLista: " + erro.Message);
                // Not awaited, so the method returns while the alert is still on screen.
                DisplayAlert("Erro", erro.Message, "OK");
            }
        }

        private void itemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                Dictionary<String, String> Propiedades = new Dictionary<String, String>();
                Propiedades.Add("Página", "Vendas de Hoje");
                Propiedades.Add("Consulta ", "Consultar Venda");
                Analytics.TrackEvent("Consultar Venda: Painel de Vendas (VendasHojePage)", Propiedades);

                var item = ((ListView)sender).SelectedItem as JObject;
                // Requires the selected item to be a JObject that has a CODIGO field; otherwise
                // this throws.
                Navigation.PushAsync(new DetalharVendaPage(item["CODIGO"].ToString(), "1", this.CodLoja));
            }
        }

        #region Métodos Usados para a atualização da página a partir do detalhe
        public void ViewClose()
        {
            try
            {
                JObject json = new JObject();
            }
            catch (Exception erro)
            {
                BtnAtualizar.IsEnabled = false;
                Classes.Vendedor user = (Classes.Vendedor)App.Current.Properties["user"];
                Crashes.TrackError(erro, new Dictionary<string, string>
                        {
                            { "Programa", "Maxpro - App" },
                            { "Tela", "Desconto Diario" },
                            { "Loja", CodLoja.ToString() },
                            { "Email",  user.EMAIL }
                        });
                Classes.S9MobileApi.GravaLogSistema("Erro Desconto Diario / ViewAppearing1: " + erro.Message);
                DisplayAlert("Erro", erro.Message, "OK");
            }
        }
        #endregion

        public void Atualizar()
        {
            Dictionary<String, String> Propiedades = new Dictionary<String, String>();
            Propiedades.Add("Página", "Vendas de Hoje");
            Analytics.TrackEvent("Atualizou a página: Painel de Vendas (VendasHojePage)", Propiedades);

            carregaLista();
        }
    }
}
