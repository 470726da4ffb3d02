/*
 * Serves as the main menu: each report button pushes its page onto the detail stack of the
 * resolved PrincipalPage and records an analytics event. Other buttons confirm before clearing the
 * stored employee or company through LoginManager, or pop the modal that covers PrincipalPage.
 * Navigation and popping always go through the instance resolved from the XLabs Resolver, not
 * through this page's own navigation.
 */
using FFImageLoading.Forms;
using Microsoft.Azure.Mobile.Analytics;
using S9MobileViewApp.Converters;
using S9MobileViewApp.Model;
using S9MobileViewApp.ViewModel;
using Syncfusion.SfChart.XForms;
using System;
using System.Linq;
using XLabs.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace S9MobileViewApp.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MenuPrincipalPage : ContentPage
	{
		/// <summary>
		/// Set on the first OnAppearing; later appearances return early.
		/// </summary>
		public bool carregou = false;
		/// <summary>
		/// Blocks repeated taps on the home button while PopModalAsync is still awaiting.
		/// </summary>
		bool _carregandoVoltaHome;

		public MobileViewStatus Status { get; }

		public MenuPrincipalPage(MenuPrincipalViewModel viewModel,
			 MobileViewStatus status, IObtemVersao obtemVersao)
		{
			Status = status;

			InitializeComponent();
			BindingContext = viewModel;
			LblVersao.Text = string.Format("V {0}", obtemVersao.Versao);
		}

		protected override void OnAppearing()
		{
			// Leaves room for one-time setup on first appearance.
			if (carregou) return;
			carregou = true;
		}

		private void VendasHojeClicked(object sender, EventArgs e)
		{
			this.Navigate<VendasHojePage>();
			// Navigate is async void, so this event is recorded once Navigate reaches its first
			// await, before the push finishes.
			AnalyticsHelper.Registrar_Evento("Vendas Hoje", "Lista");
		}

		private void DevolucoesHojeClicked(object sender, EventArgs e)
		{
			this.Navigate<DevolucoesHojePage>();
			AnalyticsHelper.Registrar_Evento("Devolucoes Hoje", "Lista");
		}

		private void VendasPorProdutosHojeClicked(object sender, EventArgs e)
		{
			this.Navigate<VendasPorProdutosHojePage>();
			AnalyticsHelper.Registrar_Evento("Vendas por Produtos Hoje", "Lista");
		}

		private void VendasPorProdutosSemanaClicked(object sender, EventArgs e)
		{
			this.Navigate<VendasPorProdutosSemanaPage>();
			AnalyticsHelper.Registrar_Evento("Vendas por Produtos Semana", "Lista");
		}

		private void VendasPorTiposHojeClicked(object sender, EventArgs e)
		{
			this.Navigate<VendasPorTiposHojePage>();
			AnalyticsHelper.Registrar_Evento("Vendas por Tipos Hoje", "Lista");
		}
		private void VendasPorSemanaClicked(object sender, EventArgs e)
		{
			this.Navigate<VendasPorSemanaPage>();
			AnalyticsHelper.Registrar_Evento("Vendas por Semana", "Lista");
		}
		private void VendasPorTiposSemanaClicked(object sender, EventArgs e)
		{
			this.Navigate<VendasPorTiposSemanaPage>();
			AnalyticsHelper.Registrar_Evento("Vendas por Tipos Semana", "Lista");
		}

		private void VendasPorMesClicked(object sender, EventArgs e)
		{
			this.Navigate<VendasPorMesPage>();
			AnalyticsHelper.Registrar_Evento("Vendas por Mes", "Lista");
		}

		private void ContasAbertoClicked(object sender, EventArgs e)
		{
			this.Navigate<ContasAbertoPage>();
			AnalyticsHelper.Registrar_Evento("Contas em Aberto", "Lista");
		}

		private void ContasQuitadasClicked(object sender, EventArgs e)
		{
		this.Navigate<ContasQuitadasPage>();
			AnalyticsHelper.Registrar_Evento("Contas Quitadas", "Lista");
		}

		private async void TrocarUsuarioClicked(Object sender, EventArgs e)
		{
			// The alert returns true only for "Sim", so choosing "Não" does nothing.
			if (await DisplayAlert("Atenção", "Deseja realmente trocar de usuário?", "Sim", "Não"))
			{
				try
				{
					// The event on the next line is recorded only if clearing completes without
					// throwing.
					await Resolver.Resolve<LoginManager>().LimparFuncionario();
					AnalyticsHelper.Registrar_Evento("Trocou usuário", "Lista");
				}
				catch (Exception ex)
				{
					// Any failure is caught here and its message passed to DisplayAlert, so the
					// async void handler does not rethrow it.
					await this.DisplayAlert(ex.Message);
				}
			}
		}

		private async void TrocarEmpresaClicked(Object sender, EventArgs e)
		{
			if (await DisplayAlert("Atenção", "Deseja realmente trocar de empresa?", "Sim", "Não"))
			{
				try
				{
					await Resolver.Resolve<LoginManager>().LimparEmpresa();
					AnalyticsHelper.Registrar_Evento("Trocou empresa");
				}
				catch (Exception ex)
				{
					await this.DisplayAlert(ex.Message);
				}
			}
		}

		private async void VoltaHomeClicked(object sender, EventArgs e)
		{
			// A second tap during the pop returns at once instead of popping another modal.
			if (_carregandoVoltaHome)
				return;
			_carregandoVoltaHome = true;

			var page = Resolver.Resolve<PrincipalPage>();
			try
			{
				// When there is no modal to pop, the ArgumentOutOfRangeException is swallowed
				// below.
				await page.Navigation.PopModalAsync();
			}
			catch (ArgumentOutOfRangeException)
			{
				//if not in navstack, do nothing
			}
			_carregandoVoltaHome = false;
		}

		/// <summary>
		/// Shared by every report button: T is both the page resolved and the type checked against
		/// the top of the stack.
		/// </summary>
		private async void Navigate<T>() where T : Page
		{
			var masterDetailPage = Resolver.Resolve<PrincipalPage>();
			// The flyout is closed before the type check, so it also closes when the chosen report
			// is already showing. In split mode it stays: IsPresented cannot change there.
			if (!masterDetailPage.ShouldShowSplitMode)
				masterDetailPage.IsPresented = false;

			// Compares the top page's type with T, so tapping the report already on screen pushes
			// no duplicate. Last() needs a non-empty stack.
			if (masterDetailPage.Detail.Navigation.NavigationStack.Last().GetType() == typeof(T))
			{
				return;
			}

			await masterDetailPage.Detail.Navigation.PushAsync(Resolver.Resolve<T>());
		}
	}
}
