using Microsoft.Azure.Mobile;
using Microsoft.Azure.Mobile.Analytics;
using Microsoft.Azure.Mobile.Crashes;
using Newtonsoft.Json;
using PCLStorage;
using S9MobileViewApp.Data;
using S9MobileViewApp.Entities.DTO;
using S9MobileViewApp.Entities.MasterDetails;
using S9MobileViewApp.Helpers;
using S9MobileViewApp.Services.Empresa;
using S9MobileViewApp.Services.Login;
using S9MobileViewApp.Statics;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;

namespace S9MobileViewApp.Pages
{
	/// <summary>
	/// * NAME: LoginTabletDesktop 
	/// * PURPOSE:
	/// This page has the responsability of show elements to tablet and desktop devices and authenticate the users. 
	/// </summary>
	public partial class LoginTabletDesktop : ContentPage
	{
		#region Databases
		private EmpresasBanco empresaBanco;
		#endregion
        #region Itens
        private Login login;
        private Resultado resultado;
        private EmpresaSistemaJson empresa;
	    #endregion

		#region Templates
		/// <summary>
		/// Builds the cell that shows a company with its name, serial number and the edit and delete actions.
		/// </summary>
		private DataTemplate CreateEmpresaItemTemplate()
		{
			// The factory runs once per realized cell, so each cell gets its own menu items and
			// labels; sharing one MenuItem across cells would attach it to several ContextActions
			// lists.
			return new DataTemplate(() =>
			{
				var editarItem = new MenuItem { Text = "Editar" };
				// The handlers receive the MenuItem as sender; its BindingContext is the bound
				// company of this cell, which is how the handler knows which card was acted on.
				editarItem.Clicked += EditarEmpresaClicked;

				var excluirItem = new MenuItem { Text = "Excluir" };
				excluirItem.Clicked += ExcluirEmpresaClicked;
				// Marks the delete action as destructive so the platform can style it as such, for
				// example red on iOS.
				excluirItem.IsDestructive = true;

				// All three platforms use the same family, so the OnPlatform only fixes the font
				// name per runtime; a new platform would need its own entry.
				var fonte = new OnPlatform<string>
				{
					iOS = "MyriadPro-SemiCn",
					Android = "MyriadPro-SemiCn",
					WinPhone = "MyriadPro-SemiCn"
				};
				var corValor = Color.FromHex("#6EACD4");

				var grid = new Grid();
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				grid.ColumnDefinitions.Add(new ColumnDefinition());
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				// The fixed 12-unit third row has no children and acts as bottom spacing, since
				// the frame padding has no bottom value.
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(12) });

				var empresaLabel = new Label
				{
					Text = "Empresa:",
					FontSize = 15,
					TextColor = Color.White,
					VerticalTextAlignment = TextAlignment.Center,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(0, 0, 10, 0),
					FontFamily = (string)fonte
				};
				Grid.SetColumn(empresaLabel, 0);
				Grid.SetRow(empresaLabel, 0);
				grid.Children.Add(empresaLabel);

				var nomeLabel = new Label
				{
					FontSize = 15,
					TextColor = corValor,
					VerticalTextAlignment = TextAlignment.Center,
					VerticalOptions = LayoutOptions.End,
					HorizontalOptions = LayoutOptions.End,
					FontFamily = (string)fonte
				};
				// Bindings resolve against each row's BindingContext, so the item type must expose
				// properties named exactly "Nome" and "Serie".
				nomeLabel.SetBinding(Label.TextProperty, "Nome");
				Grid.SetColumn(nomeLabel, 1);
				Grid.SetRow(nomeLabel, 0);
				grid.Children.Add(nomeLabel);

				var serieTituloLabel = new Label
				{
					Text = "N° de Série:",
					FontSize = 15,
					TextColor = Color.White,
					VerticalTextAlignment = TextAlignment.Center,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(0, 0, 10, 0),
					FontFamily = (string)fonte
				};
				Grid.SetColumn(serieTituloLabel, 0);
				Grid.SetRow(serieTituloLabel, 1);
				grid.Children.Add(serieTituloLabel);

				var serieLabel = new Label
				{
					FontSize = 15,
					TextColor = corValor,
					VerticalTextAlignment = TextAlignment.Center,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.End,
					FontFamily = (string)fonte
				};
				serieLabel.SetBinding(Label.TextProperty, "Serie");
				Grid.SetRow(serieLabel, 1);
				Grid.SetColumn(serieLabel, 1);
				grid.Children.Add(serieLabel);

				var conteudo = new Grid();
				conteudo.Children.Add(grid);

				// "#10FFFFFF" is ARGB: alpha 0x10 (16 of 255, about 6%) white, a faint tint over
				// the page background.
				var frame = new Frame
				{
					BackgroundColor = Color.FromHex("#10FFFFFF"),
					Margin = new Thickness(0),
					Padding = new Thickness(10, 10, 10, 0),
					Content = conteudo
				};

				var cell = new ViewCell { View = frame };
				cell.ContextActions.Add(editarItem);
				cell.ContextActions.Add(excluirItem);
				return cell;
			});
		}
		#endregion
	}
}
