using Flurl.Http;
using S9MobileViewApp.Controller;
using S9MobileViewApp.Models;
using S9MobileViewApp.Models.Chart.Widget;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace S9MobileViewApp.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VendasPorProdutosHojePage : ContentPage, IPageListaGrafico
	{
		public VendasPorProdutosHojePage ()
		{
			InitializeComponent ();
			BindingContext = this;
		}

		/// <summary>
		/// The list loads only on the first appearance; once dg has an ItemsSource, returning to
		/// the page keeps the old data until the user pulls to refresh.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();

			if (dg.ItemsSource == null)
			{
				Task.Run(async () =>
				{
					await CarregarLista();
				});
			}
		}

		/// <summary>
		/// Runs off the UI thread, and the spinner is turned off again only by the callbacks in
		/// MostrarObjsGrafico and MostrarObjsGridview or by the error branch.
		/// </summary>
		private async Task CarregarLista()
		{
			dg.IsRefreshing = true;

			try
			{
				var url = $"{ViewController.RetornaRota()}/{WsUrlsApp.getVendasPorProdutosHoje}";
				// A request with no answer within 15000 ms, or a JSON body that doesn't parse,
				// ends in the catch below.
				this.MostrarObjsGraficos(await url.WithTimeout(15000).GetJsonAsync<List<VendasPorProdutoHoje>>());
			}
			catch (Exception erro)
			{
				dg.IsRefreshing = false;
				Alerta.Mostrar($"Erro ao tentar carregar.\nFalha:{erro.Message}");
			}
		}

		private void BtnGrafico_Clicked(object sender, EventArgs e)
		{
			this.GerarFuncoesBotoesDeGraficos();
		}

		private void dg_Refreshing(object sender, EventArgs e)
		{
			dg.IsRefreshing = true;

			Task.Run(async () =>
			{ 
				await CarregarLista();
			});
		}

		public void MostrarObjsGrafico(dynamic source)
		{
			this.ConstruirGrafico(source, (chart) => {
				Device.BeginInvokeOnMainThread(() => dg.IsRefreshing = false);
			});
		}

		public void MostrarObjsGridview(dynamic source)
		{
			this.ConstruirGridview(source, () => {
				Device.BeginInvokeOnMainThread(() => dg.IsRefreshing = false);
			});
		}
	}
}
