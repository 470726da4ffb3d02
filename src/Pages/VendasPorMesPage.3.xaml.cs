#pragma warning disable 1591

namespace S9MobileViewApp.Pages
{
	[global::Xamarin.Forms.Xaml.XamlFilePathAttribute("D:\\Team\\Shop Control 9\\src\\Mobile_View\\S9MobileViewApp\\S9MobileViewApp\\S9MobileViewApp\\Pages\\VendasPorMesPage.xaml")]
	public partial class VendasPorMesPage : global::Xamarin.Forms.ContentPage, IPageListaGrafico
	{
		/// <summary>
		/// Builds the page from its XAML at run time, then binds the named elements to their
		/// fields.
		/// </summary>
		private void __InitComponentRuntime()
		{
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(VendasPorMesPage));
			// Lookups must follow LoadFromXaml, since the names exist only once the XAML has been
			// loaded.
			BtnGrafico = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ToolbarItem>(this, "BtnGrafico");
			chart = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.SfChart.XForms.SfChart>(this, "chart");
			dg = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView>(this, "dg");
		}
	}
}
#pragma warning restore 1591
