using System;
using Xamarin.Forms;
using S9MobileViewApp.Gerenciadores;
using S9MobileViewApp.ModelosLocais;
using S9MobileViewApp.ObjetosDeValor;
using Syncfusion.SfChart.XForms;
using Microsoft.Azure.Mobile;
using Microsoft.Azure.Mobile.Analytics;
// Include the Crashes namespace:
using Microsoft.Azure.Mobile.Crashes;
using S9MobileViewApp.ModelosLocais.Grafico;

namespace S9MobileViewApp.Pages
{
	#region Vendas Por Produto Semana
	public partial class VendasPorProdutosSemanaPage : ContentPage, IPageListaGrafico
	{
		public VendasPorProdutosSemanaPage()
		{
			InitializeComponent();
		}

		public string RetornaTituloPagina()
		{
			return "Produtos mais vendidos da semana";
		}

		public void RemoveLoading()
		{
			absoluteLoading.IsVisible = false;
		}

		public void AbreNovaPage()
		{
			try
			{
				this.Title = RetornaTituloPagina();
				// Built inside the try so a failing weekly query or layout is caught; on success
				// the loaded list replaces the whole page content, loading overlay included.
				Content = new VendasPorProdutosPaggingLayout(4, 0, ConsultaBanco.GetTopProdutosSemana(), RetornaTituloPagina());
				RemoveLoading();
			}
			catch (Exception ex)
			{
				new ToastNotification().ShowToast("Erro ao acessar tela: " + RetornaTituloPagina(), ToastTime.Medio, ToastColor.Black);
				Crashes.TrackError(ex);
				// Hidden here too, because the catch skips the RemoveLoading call above.
				absoluteLoading.IsVisible = false;
				// Not awaited, so AbreNovaPage returns before the page is actually popped.
				Navigation.PopAsync();
			}
		}

		//ROTULO DO VALOR SOMADO (R$)
		DataTemplate TemplateRotuloPreco()
		{
			return new DataTemplate(() =>
			{
				var valor = new Label { TextColor = Color.White };
				// Format "###,###,###,##0.00" keeps at least one integer digit and always two
				// decimals with group separators, so 1234.5 shows as 1,234.50 under an invariant
				// culture.
				valor.SetBinding(Label.TextProperty, new Binding("Preco_Final_Somado", stringFormat: "{0:###,###,###,##0.00}"));
				return new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Children = { new Label { Text = "R$", TextColor = Color.White }, valor }
				};
			});
		}

		//ROTULO DO VALOR SOMADO (R$) COM FUNDO PRETO
		DataTemplate TemplateRotuloPrecoDestaque()
		{
			return new DataTemplate(() =>
			{
				var valor = new Label { TextColor = Color.White };
				valor.SetBinding(Label.TextProperty, new Binding("Preco_Final_Somado", stringFormat: "{0:###,###,###,##0.00}"));
				// Same label as TemplateRotuloPreco; only the black background and 2-unit padding
				// differ.
				return new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					BackgroundColor = Color.Black,
					Padding = new Thickness(2),
					Children = { new Label { Text = "R$", TextColor = Color.White }, valor }
				};
			});
		}
	}
	#endregion
}
