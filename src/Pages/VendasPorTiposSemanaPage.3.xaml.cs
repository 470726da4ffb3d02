using System;
using S9MobileViewApp.Models;
using S9MobileViewApp.Services;
using S9MobileViewApp.Messages;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace S9MobileViewApp.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class VendasPorTiposSemanaPage : ContentPage, IPageListaGrafico
	{
		public VendasPorTiposSemanaPage()
		{
			this.InitializeComponent();
            
            dg.ItemsSource = this.ViewModel.Lista;
		}

        /// <summary>
        /// Toggles between list and chart, keyed on the grid's current visibility. Exactly one of
        /// dg and chart is visible after each click.
        /// </summary>
        private async void BtnGrafico_Clicked(object sender, EventArgs e)
        {
            if (dg.IsVisible)
            {
                BtnGrafico.Icon = "grid";
                dg.IsVisible = false;
                chart.IsVisible = true;
                // The chart is redrawn on every switch to it, not only on the first.
                AtualizarChart();
            }
            else
            {
                BtnGrafico.Icon = "grafico";
                dg.IsVisible = true;
                chart.IsVisible = false;

                // Returning to the list reloads the data.
                await this.ViewModel.Refresh();
            }
        }
	}
}
