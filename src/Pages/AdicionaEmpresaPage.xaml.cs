/*
 * Page code for entering a company's name, series and password. It binds the fields to
 * AdicionaEmpresaViewModel and asks before discarding values that were typed or changed. On
 * confirm, it has that view model validate, then EmpresaLoginViewModel adds or edits the saved
 * company and the page pops. The Completed events move focus from field to field and submit from
 * the password field.
 */
using System;
using S9MobileViewApp.Exceptions;
using S9MobileViewApp.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace S9MobileViewApp.Pages
{
	/// <summary>
	/// Adds a company to the saved list, or edits one after ViewModel.EditarEmpresa; the list page
	/// reloads the companies when it appears again.
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AdicionaEmpresaPage : ContentPage
	{
		readonly EmpresaLoginViewModel empresaLoginViewModel;

		AdicionaEmpresaViewModel adicionaEmpresaViewModel;

		public AdicionaEmpresaViewModel ViewModel => adicionaEmpresaViewModel;

		public AdicionaEmpresaPage(AdicionaEmpresaViewModel adicionaEmpresaViewModel, EmpresaLoginViewModel empresaLoginViewModel)
		{
			InitializeComponent();
			this.adicionaEmpresaViewModel = adicionaEmpresaViewModel;
			this.empresaLoginViewModel = empresaLoginViewModel;
			BindingContext = adicionaEmpresaViewModel;
			AdicionaEmpresaNome.Completed += AdicionaEmpresaNome_Completed;
			AdicionaEmpresaSerie.Completed += AdicionaEmpresaSerie_Completed;
			AdicionaEmpresaSenha.Completed += AdicionaEmpresaSenha_Completed;
		}

		public async void CancelarAdicaoEmpresaTapped(object sender, EventArgs e)
		{
			if (adicionaEmpresaViewModel.Edicao)
			{
				// In edit mode, only a difference from the stored company counts as a change, so
				// leaving without edits pops the page with no question.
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
				// When adding, fields that are empty or only whitespace are discarded without
				// asking.
				if (!String.IsNullOrWhiteSpace(adicionaEmpresaViewModel.Nome) ||
					!String.IsNullOrWhiteSpace(adicionaEmpresaViewModel.Senha) ||
					!String.IsNullOrWhiteSpace(adicionaEmpresaViewModel.Serie))
				{
					if (!(await DisplayAlert("Atenção", "Deseja realmente descartar a nova empresa?", "Sim", "Não")))
						return;
				}
			}

			await Navigation.PopAsync();
		}

		public async void AdicionaItemEmpresaTapped(object sender, EventArgs e)
		{
			// Validar checks the fields and the company with the server; nothing is saved unless it
			// passes.
			try
			{
				await adicionaEmpresaViewModel.Validar();
				// Edicao chooses between edit and add; Editar gets the original Empresa_Edicao
				// together with the new values.
				if (adicionaEmpresaViewModel.Edicao)
				{
					await empresaLoginViewModel.Editar(adicionaEmpresaViewModel.Empresa_Edicao, adicionaEmpresaViewModel.Nome, adicionaEmpresaViewModel.Serie, adicionaEmpresaViewModel.Senha);
				}
				else
				{
					await empresaLoginViewModel.Adicionar(adicionaEmpresaViewModel.Nome, adicionaEmpresaViewModel.Serie, adicionaEmpresaViewModel.Senha);
				}
				await Navigation.PopAsync();
			}
			catch (ExigirSenhaDoDiaException)
			{
				// The daily-password field and the counter password are shown now (ExigirSenhaDoDia).
				AdicionaEmpresaSenhaDoDia.Focus();
			}
			catch (Exception ex)
			{
				// Any other failure, from Validar or from saving, shows its message and keeps the
				// page open with the fields as typed.
				await this.DisplayAlert(ex.Message);
			}
		}

		private void AdicionaEmpresaSenha_Completed(object sender, EventArgs e)
		{
			// Takes the same path as the add button; sender and args are null because that handler
			// never reads them.
			AdicionaItemEmpresaTapped(null, null);
		}

		private void AdicionaEmpresaSerie_Completed(object sender, EventArgs e)
		{
			AdicionaEmpresaSenha.Focus();
		}

		private void AdicionaEmpresaNome_Completed(object sender, EventArgs e)
		{
			// In edit mode the series field is skipped, so focus goes straight from name to
			// password.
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
