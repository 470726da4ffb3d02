using Microsoft.Azure.Mobile.Analytics;
using S9MobileViewApp.Exceptions;
using S9MobileViewApp.Model;
using S9MobileViewApp.ViewModel;
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Threading;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace S9MobileViewApp.Pages
{
	[XamlFilePath("D:\\Team\\Shop Control 9\\src\\Mobile_View\\S9MobileViewApp\\S9MobileViewApp\\S9MobileViewApp\\Pages\\VendasPorMesPage.xaml")]
	public partial class VendasPorMesPage : ContentPage, IPageListaGrafico
	{
		private CancellationTokenSource cancellationTokenSource;

		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
		private ToolbarItem BtnGrafico;

		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
		private SfChart chart;

		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
		private ListView dg;

		public bool Carregou
		{
			get;
			private set;
		}

		public VendasProdutosMesViewModel ViewModel
		{
			get
			{
				return base.BindingContext as VendasProdutosMesViewModel;
			}
		}

		public VendasPorMesPage(VendasProdutosMesViewModel viewModel)
		{
			this.InitializeComponent();
			base.BindingContext = viewModel;
			this.dg.IsPullToRefreshEnabled = true;
			this.dg.RefreshCommand = new Command(delegate()
			{
				this.Filtrar_Interno();
				this.dg.IsRefreshing = false;
			});
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			CancellationTokenSource cancellationTokenSource = this.cancellationTokenSource;
			if (cancellationTokenSource != null)
			{
				cancellationTokenSource.Cancel();
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			if (this.Carregou)
			{
				return;
			}
			this.Filtrar_Interno();
		}

		private void Filtrar(object sender, EventArgs e)
		{
			this.Filtrar_Interno();
			this.Registrar_Evento("Atualizou dados");
		}

		private async void Filtrar_Interno()
		{
			if (this.cancellationTokenSource != null)
			{
				return;
			}
			try
			{
				this.cancellationTokenSource = new CancellationTokenSource();
				await this.ViewModel.Filtrar(this.cancellationTokenSource.Token);
				this.Carregou = true;
				this.OnPropertyChanged("Carregou");
			}
			catch(Exception exception) when(exception.ExceptionPermitida())
			{
			}
			catch when(this.cancellationTokenSource.IsCancellationRequested)
			{
				this.Carregou = false;
				this.OnPropertyChanged("Carregou");
			}
			catch(Exception exception2) when(exception2.ExceptionSemAcesso())
			{
				await this.DisplayAlert("A conexão com o servidor foi perdida.");
			}
			catch(Exception exception3)
			{
				await this.DisplayAlert(exception3.Message);
			}
			finally
			{
				this.cancellationTokenSource = null;
			}
		}

		private async void Grafico(object sender, EventArgs e)
		{
			try
			{
				await this.ToogleGrafico();
			}
			catch(Exception exception)
			{
				await this.DisplayAlert(exception.Message);
			}
		}

		private async void Dg_GridTapped(object sender, ItemTappedEventArgs e)
		{
			if (!(e.Item is VendasPorProdutosMes VendasPorProdutosMes))
			{
				return;
			}
			VendasPorMesDetalhadoPage page = new VendasPorMesDetalhadoPage(VendasPorProdutosMes);
			await base.Navigation.PushAsync(page);
			this.Registrar_Evento("Selecionou mês");
		}

		ListView IPageListaGrafico.Lista
		{
			get
			{
				return this.dg;
			}
		}

		SfChart IPageListaGrafico.Grafico
		{
			get
			{
				return this.chart;
			}
		}

		ToolbarItem IPageListaGrafico.BtnGrafico
		{
			get
			{
				return this.BtnGrafico;
			}
		}
	}
}
