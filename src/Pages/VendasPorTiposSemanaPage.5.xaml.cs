namespace S9MobileViewApp.Pages {
    
    
    /// <summary>
    /// VendasPorTiposSemanaPage
    /// </summary>
    [Xamarin.Forms.Xaml.XamlFilePathAttribute("D:\\Team\\Shop Control 9\\src\\Mobile_View\\S9MobileViewApp\\S9MobileViewApp\\S9MobileViewApp\\" +
        "Pages\\VendasPorTiposSemanaPage.xaml")]
    public partial class VendasPorTiposSemanaPage : Xamarin.Forms.ContentPage, IPageListaGrafico {
    }
}
