using System;
using System.Threading.Tasks;
using S9MobileViewApp.Exceptions;
using S9MobileViewApp.Model;
using S9MobileViewApp.Objetos;
using S9MobileViewApp.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Ioc;

namespace S9MobileViewApp.Pages
{
	public partial class LoginTabletDesktop : ContentPage
	{
		#region Atributos da Classe

		Status_Itens_Mostrados status;

		readonly EmpresaLoginViewModel empresaLoginViewModel;
		readonly LoginManager loginManager;

		AdicionaEmpresaViewModel adicionaEmpresaViewModel;
		FuncionarioLoginViewModel funcionarioLoginViewModel;

		#endregion

		public LoginTabletDesktop(EmpresaLoginViewModel empresaLoginViewModel, LoginManager loginManager, IObtemVersao obtemVersao)
		{
			InitializeComponent();
			this.empresaLoginViewModel = empresaLoginViewModel;
			this.loginManager = loginManager;
			Parte_Primeiro_Conteudo.BindingContext = empresaLoginViewModel;
			FuncionarioCodigo.TextChanged += FuncionarioCodigo_TextChanged;
			FuncionarioCodigo.Completed += FuncionarioCodigo_Completed;
			FuncionarioSenha.Completed += FuncionarioSenha_Completed;
			AdicionaEmpresaNome.Completed += AdicionaEmpresaNome_Completed;
			AdicionaEmpresaSerie.Completed += AdicionaEmpresaSerie_Completed;
			AdicionaEmpresaSenha.Completed += AdicionaEmpresaSenha_Completed;
			LblVersao.Text = $"V {obtemVersao.Versao}";
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			CarregarDadosIniciais();
		}

		async void CarregarDadosIniciais()
		{
			try
			{
				// Both side panels start hidden so only the company list is visible while
				// companies load.
				Grid_Empresa.IsVisible = false;
				Grid_Login_Usuario.IsVisible = false;
				Espera.BindingContext = empresaLoginViewModel;
				await empresaLoginViewModel.BuscarEmpresas();
				// With an already logged-in company the list is skipped and the employee login
				// opens directly.
				if (await loginManager.PossuiEmpresa())
					await mostraLoginFuncionario();
			}
			catch (Exception ex)
			{
				await this.DisplayAlert(ex.Message);
			}
		}

		/// <summary>
		/// Re-runs the layout for the current panel so slide offsets match the new size; the
		/// company-list state needs nothing.
		/// </summary>
		public void RelativeLayoutSizeChanged(object sender, EventArgs e)
		{
			// The async layout methods are fired without awaiting here, as event handlers cannot
			// await.
			switch (status)
			{
				case Status_Itens_Mostrados.Mostrando_Adicao_Empresa:
					exibirLayoutAdicaoEmpresa();
					break;
				case Status_Itens_Mostrados.Mostrando_Login_Funcionario:
					exibirLayoutLoginFuncionario();
					break;
			}
		}

		public async void CancelarAdicaoEmpresaTapped(object sender, EventArgs e)
		{
			// In edit mode only a real change from Empresa_Edicao asks for confirmation; in add
			// mode any non-blank field does.
			if (adicionaEmpresaViewModel.Edicao)
			{
				if (adicionaEmpresaViewModel.Nome != adicionaEmpresaViewModel.Empresa_Edicao.Nome ||
					adicionaEmpresaViewModel.Serie != adicionaEmpresaViewModel.Empresa_Edicao.Serie ||
					adicionaEmpresaViewModel.Senha != adicionaEmpresaViewModel.Empresa_Edicao.Senha)
				{
					if (!(await DisplayAlert("Atenção", "Deseja realmente descartar as alterações?", "Sim", "Não")))
						return;
				}
			}
			else
			{
				if (!String.IsNullOrWhiteSpace(adicionaEmpresaViewModel.Nome) ||
					!String.IsNullOrWhiteSpace(adicionaEmpresaViewModel.Senha) ||
					!String.IsNullOrWhiteSpace(adicionaEmpresaViewModel.Serie))
				{
					if (!(await DisplayAlert("Atenção", "Deseja realmente descartar a nova empresa?", "Sim", "Não")))
						return;
				}
			}

			await exibirLayoutListaEmpresas();
		}

		public async void MostrarEmpresasTapped(object sender, EventArgs e)
		{
			await exibirLayoutListaEmpresas();
		}

		public async void EditarEmpresaClicked(object sender, EventArgs e)
		{
			try
			{
				// The edit and delete buttons sit in list rows, so the company comes from the
				// sender's BindingContext; anything else is ignored.
				var empresa = (sender as Element)?.BindingContext as EmpresaLogin;
				if (empresa == null)
					return;
				// A fresh view model per open keeps a cancelled or earlier form from leaking into
				// the next one.
				adicionaEmpresaViewModel = Resolver.Resolve<AdicionaEmpresaViewModel>();
				adicionaEmpresaViewModel.EditarEmpresa(empresa);
				Grid_Empresa.BindingContext = adicionaEmpresaViewModel;
				await exibirLayoutAdicaoEmpresa();
			}
			catch (Exception ex)
			{
				await this.DisplayAlert(ex.Message);
			}
		}

		public async void ExcluirEmpresaClicked(object sender, EventArgs e)
		{
			try
			{
				var empresa = (sender as Element)?.BindingContext as EmpresaLogin;
				if (empresa == null ||
					!(await DisplayAlert("Atenção", $"Deseja realmente remover a empresa '{empresa.Nome}'?", "Sim", "Não")))
					return;
				await empresaLoginViewModel.Remover(empresa);
			}
			catch (Exception ex)
			{
				await this.DisplayAlert(ex.Message);
			}
		}

		public async void AdicionarNovaEmpresaTapped(object sender, EventArgs e)
		{
			try
			{
				adicionaEmpresaViewModel = Resolver.Resolve<AdicionaEmpresaViewModel>();
				Grid_Empresa.BindingContext = adicionaEmpresaViewModel;
				await exibirLayoutAdicaoEmpresa();
			}
			catch (Exception ex)
			{
				await this.DisplayAlert(ex.Message);
			}
		}

		public async void EmpresaItemTapped(object sender, ItemTappedEventArgs e)
		{
			var empresa = e.Item as EmpresaLogin;
			if (empresa == null)
				return;
			try
			{
				// Validation runs before LogarEmpresa, so an invalid company is never stored as
				// logged in.
				await empresaLoginViewModel.Validar(empresa);
				await loginManager.LogarEmpresa(empresa);
				// Clearing the selection lets the same row be tapped again later.
				ListaEmpresas.SelectedItem = null;
				await mostraLoginFuncionario();
			}
			catch (Exception ex)
			when (Util.ExceptionSemAcesso(ex))
			{
				await this.DisplayAlert("A conexão com o servidor foi perdida.");
			}
			catch (Exception ex)
			{
				await this.DisplayAlert(ex.Message);
			}
		}

		async Task mostraLoginFuncionario()
		{
			funcionarioLoginViewModel = Resolver.Resolve<FuncionarioLoginViewModel>();
			Grid_Login_Usuario.BindingContext = funcionarioLoginViewModel;
			await funcionarioLoginViewModel.CarregarFuncionarioLembrar();
			await exibirLayoutLoginFuncionario();
		}

		public async void TrocarEmpresaTapped(object sender, ItemTappedEventArgs e)
		{
			try
			{
				// The stored company is cleared before the list returns, so the next appearance
				// will not jump straight to the employee login.
				await loginManager.LimparEmpresa();
				await exibirLayoutListaEmpresas();
			}
			catch (Exception ex)
			{
				await this.DisplayAlert(ex.Message);
			}
		}

		public async void AdicionaItemEmpresaTapped(object sender, ItemTappedEventArgs e)
		{
			// The URL in Nome is tested first, then the series and password against it; nothing is
			// saved unless both pass.
			if (adicionaEmpresaViewModel.Edicao)
			{
				if (TestadorConexao.TestarConexaoUrl(adicionaEmpresaViewModel.Nome.ToUpper().Trim()))
				{
					if (TestadorConexao.TestarConexaoEmpresa(adicionaEmpresaViewModel.Serie.ToUpper().Trim(), adicionaEmpresaViewModel.Senha.ToUpper().Trim(), adicionaEmpresaViewModel.Nome.ToUpper().Trim()))
					{
						await empresaLoginViewModel.Editar(adicionaEmpresaViewModel.Empresa_Edicao, adicionaEmpresaViewModel.Nome, adicionaEmpresaViewModel.Serie, adicionaEmpresaViewModel.Senha);
						await exibirLayoutListaEmpresas();
					}
					else
					{
						// Edit-mode failure moves focus to the employee password field, not a
						// company field.
						FuncionarioSenha.Focus();
					}
				}
				else
				{
					AdicionaEmpresaNome.Focus();
				}
			}			
			else
			{
				// Add mode leaves focus unchanged when a test fails.
				if (TestadorConexao.TestarConexaoUrl(adicionaEmpresaViewModel.Nome.ToUpper().Trim()))
				{
					if (TestadorConexao.TestarConexaoEmpresa(adicionaEmpresaViewModel.Serie.ToUpper().Trim(), adicionaEmpresaViewModel.Senha.ToUpper().Trim(), adicionaEmpresaViewModel.Nome.ToUpper().Trim()))
					{	
						await empresaLoginViewModel.Adicionar(adicionaEmpresaViewModel.Nome, adicionaEmpresaViewModel.Serie, adicionaEmpresaViewModel.Senha);
						await exibirLayoutListaEmpresas();
					}
				}
			}
		}

		/// <summary>
		/// Rejecting non-numeric input by writing OldTextValue back to Text raises TextChanged
		/// again with the old text, which parses, so the view model stays at its last valid code.
		/// Empty text maps to a null code rather than 0.
		/// </summary>
		void FuncionarioCodigo_TextChanged(object sender, TextChangedEventArgs e)
		{
			if (string.IsNullOrEmpty(e.NewTextValue))
			{
				funcionarioLoginViewModel.Codigo = null;
				return;
			}
			var value = 0;
			if (int.TryParse(e.NewTextValue, out value))
				funcionarioLoginViewModel.Codigo = value;
			else
				FuncionarioCodigo.Text = e.OldTextValue;
		}

		void SwitchLabel_Clicked(object sender, EventArgs e)
		{
			SwitchSalvar.IsToggled = !SwitchSalvar.IsToggled;
		}

		void FuncionarioCodigo_Completed(object sender, EventArgs e)
		{
			FuncionarioSenha.Focus();
		}

		private void FuncionarioSenha_Completed(object sender, EventArgs e)
		{
			// Entry's Completed passes nulls for sender and args; the handler reads neither.
			LogarFuncionarioTapped(null, null);
		}

		async void LogarFuncionarioTapped(object sender, EventArgs e)
		{
			// Codigo and Senha are upper-cased and trimmed only for this check; the view model
			// still holds the raw typed values for the actual login.
			if (TestadorConexao.TestarConexaoFuncionario(FuncionarioCodigo.Text.ToUpper().Trim(), FuncionarioSenha.Text.ToUpper().Trim()))
				await empresaLoginViewModel.LogarFuncionario(funcionarioLoginViewModel);			
		}

		async Task exibirLayoutLoginFuncionario()
		{
			status = Status_Itens_Mostrados.Mostrando_Login_Funcionario;
			Grid_Login_Usuario.IsVisible = true;

			// Slides the company list left by its own X so it ends flush with the page edge, and
			// waits for this before the login panel appears.
			await Parte_Primeiro_Conteudo.TranslateTo(-(Parte_Primeiro_Conteudo.X - 0), 0, 300);
			// Zero duration moves the panel instantly into its slot; only the fades below animate.
			var b = Grid_Login_Usuario.TranslateTo(Parte_Primeiro_Conteudo.X - 0, 0, 0);
			var c = Grid_Login_Usuario.FadeTo(1, 300);
			var d = Parte_Primeiro_Conteudo.FadeTo(0.75, 300);
			BordaRed.IsVisible = true;
			// The overlay is sized to the list as it stands after the slide; BordaRed at 0.5
			// opacity sits over the disabled list.
			BordaRed.WidthRequest = Parte_Primeiro_Conteudo.Width;
			BordaRed.HeightRequest = Parte_Primeiro_Conteudo.Height;
			Parte_Primeiro_Conteudo.IsEnabled = false;
			ListaEmpresas.IsEnabled = false;
			var e = BordaRed.FadeTo(0.5, 300);
			// Espera is rebound only after every animation ends, so the wait indicator follows the
			// login view model from here on.
			await Task.WhenAll(b, c, d, e);

			Espera.BindingContext = funcionarioLoginViewModel;
		}

		async Task exibirLayoutListaEmpresas()
		{
			status = Status_Itens_Mostrados.Mostrando_Selecao_Empresa;

			// Both side panels jump back to the start position with no animation while fading to
			// 0, and are hidden only after the fades finish.
			var b1 = Grid_Empresa.TranslateTo(Grid_Empresa.X + ReguaInicio.X, 0, 0);
			var b2 = Grid_Empresa.FadeTo(0, 300);

			var c2 = Grid_Login_Usuario.TranslateTo(Grid_Empresa.X + ReguaInicio.X, 0, 0);
			var a1 = Grid_Login_Usuario.FadeTo(0, 300);

			var f = BordaRed.FadeTo(0, 300);

			await Task.WhenAll(b1, b2, f, c2, a1);
			Grid_Empresa.IsVisible = false;
			Grid_Login_Usuario.IsVisible = false;

			BordaRed.WidthRequest = 0;
			BordaRed.HeightRequest = 0;
			Parte_Primeiro_Conteudo.IsEnabled = true;
			ListaEmpresas.IsEnabled = true;
			// The list slides back to ReguaInicio.X only after it is re-enabled and the overlay is
			// collapsed to 0×0.
			await Parte_Primeiro_Conteudo.TranslateTo(ReguaInicio.X, 0, 300);

			Espera.BindingContext = empresaLoginViewModel;
		}

		public async Task exibirLayoutAdicaoEmpresa()
		{
			status = Status_Itens_Mostrados.Mostrando_Adicao_Empresa;
			Grid_Empresa.IsVisible = true;

			await Parte_Primeiro_Conteudo.TranslateTo(-(Parte_Primeiro_Conteudo.X - 0), 0, 300);
			var b1 = Grid_Empresa.TranslateTo(Grid_Empresa.X - 0, 0, 0);
			var b2 = Grid_Empresa.FadeTo(1, 300);
			var c = Parte_Primeiro_Conteudo.FadeTo(0.75, 300);
			BordaRed.IsVisible = true;
			BordaRed.WidthRequest = Parte_Primeiro_Conteudo.Width;
			BordaRed.HeightRequest = Parte_Primeiro_Conteudo.Height;
			Parte_Primeiro_Conteudo.IsEnabled = false;
			ListaEmpresas.IsEnabled = false;
			var f = BordaRed.FadeTo(0.5, 300);
			await Task.WhenAll(b1, b2, c, f);

			Espera.BindingContext = adicionaEmpresaViewModel;
		}

		private void AdicionaEmpresaSenha_Completed(object sender, EventArgs e)
		{
			AdicionaItemEmpresaTapped(null, null);
		}

		private void AdicionaEmpresaSerie_Completed(object sender, EventArgs e)
		{
			AdicionaEmpresaSenha.Focus();
		}

		/// <summary>
		/// In edit mode focus skips the Serie field and goes straight to Senha.
		/// </summary>
		private void AdicionaEmpresaNome_Completed(object sender, EventArgs e)
		{
			if (adicionaEmpresaViewModel.Edicao)
			{
				AdicionaEmpresaSenha.Focus();
			}
			else
			{
				AdicionaEmpresaSerie.Focus();
			}
		}
	}
}
