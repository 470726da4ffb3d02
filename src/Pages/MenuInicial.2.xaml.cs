using System;
using S9MobileViewApp.Infra;
using S9MobileViewApp.Models;
using S9MobileViewApp.Services;
using XLabs.Ioc;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Microsoft.Azure.Mobile.Analytics;
using System.Net.NetworkInformation;
using Xamarin.Forms;
using System.Net.Http;
using Newtonsoft.Json;

namespace S9MobileViewApp.Pages
{
	public partial class MenuInicial : ContentPage, IPageSavedInstance
	{

		public MenuInicial ()
		{
			InitializeComponent ();
			// LblVersao only exists after InitializeComponent has built the XAML, so the version
			// label is filled in after it.
			VersaoSoftware.Muda_Label_No_MenuPrincipal(LblVersao);
		}

		void Handle_UkInformation(object sender, EventArgs e)
		{
			// The push is not awaited, so this handler returns before the error report page is
			// shown.
			Navigation.PushAsync(new EnviarErro());
		}
	}
}
