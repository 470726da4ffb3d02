using System;
using System.Net.Http;
using System.Net.Http.Headers;

using S9MobileViewApp.Business;
using S9MobileViewApp.Entities;
using S9MobileViewApp.Libraries;

using Xamarin.Forms;

namespace S9MobileViewApp.Pages
{
  public partial class VendasPorTiposHojePage : ContentPage, IPageListaGrafico
    {
    /// <summary>
    /// The chart series binds ItemsSource to the whole BindingContext, so set BindingContext to the
    /// sales collection.
    /// </summary>
    public VendasPorTiposHojePage()
    {
      InitializeComponent();
    }

    private void Button_Clicked(object sender, EventArgs e)
    {

    }

  }
}
