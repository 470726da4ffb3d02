#pragma warning disable 1591

namespace S9MobileViewApp.Pages
{
    public partial class VendasPorSemanaPage : global::Xamarin.Forms.ContentPage, IPageListaGrafico
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "0.0.0.0")]
        private void __InitComponentRuntime()
        {
            // The XAML must be loaded first, because FindByName only resolves names registered in
            // the name scope that loading creates; reversing the order leaves the fields unset.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(VendasPorSemanaPage));
            // A name missing from the XAML leaves the field null rather than throwing here.
            BtnGrafico = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ToolbarItem>(this, "BtnGrafico");
            chart = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Syncfusion.SfChart.XForms.SfChart>(this, "chart");
            dg = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ListView>(this, "dg");
        }
    }
}

#pragma warning restore 1591
