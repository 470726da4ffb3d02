/*
 * Shows a per-day breakdown of one month's product sales. On first appearance the page has its
 * private view model build one entry per day of the given month on a background thread, then
 * notify bindings; load errors appear as an alert.
 */
using S9MobileViewApp.Model;
using S9MobileViewApp.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace S9MobileViewApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendasPorMesDetalhadoPage : ContentPage
    {
        public VendasPorMesDetalhadoPage(VendasPorProdutosMes mes)
        {
            InitializeComponent();
            BindingContext = new ViewModelInterno(mes);
        }

        /// <summary>
        /// Set before the await, so a reappearance during or after loading skips reloading.
        /// </summary>
        bool _carregou = false;
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (_carregou)
                return;

            _carregou = true;
            try
            {
                await (this.BindingContext as ViewModelInterno).Carregar();
            }
            catch (Exception ex)
            {
                await this.DisplayAlert(ex.Message);
            }
        }

        private class ViewModelInterno : ViewModel.ViewModel
        {
            public IEnumerable<VendasPorProdutosMesDetalhado> Lista { get; set; }
            public VendasPorProdutosMes Mes { get; }

            public ViewModelInterno(VendasPorProdutosMes Mes)
            {
                this.Mes = Mes;
            }

            public async Task Carregar()
            {
                Working = true;

                try
                {
                    Lista = await Task.Run(() =>
                    {
                        // Indices start at zero; a 30-day month yields entries 0 to 29, each with
                        // the same Mes.
                        return new ObservableCollection<VendasPorProdutosMesDetalhado>
                                (Enumerable.Range(0, DateTime.DaysInMonth(Mes.Data_Inicial.Year, Mes.Data_Inicial.Month))
                                .Select(i => new VendasPorProdutosMesDetalhado(i, Mes)));
                    });

                    // Lista has a plain setter, so the view sees the new list only through this
                    // notification.
                    OnPropertyChanged(nameof(Lista));
                }
                finally
                {
                    // Cleared even when building the list throws.
                    Working = false;
                }
            }
        }
    }
}
