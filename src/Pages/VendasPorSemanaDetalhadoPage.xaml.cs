/*
 * Shows the detail of one weekly sales entry. The constructor binds a nested view model that holds
 * the given week. On the first appearance the page asks that view model to build seven detail rows
 * from the week, and any load error is shown in an alert.
 */
namespace S9MobileViewApp.Pages
{
    using System.Linq;
    using System.Threading.Tasks;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using Model;
    using ViewModel;
    using System;

    public partial class VendasPorSemanaDetalhadoPage : ContentPage
    {
        bool _carregou = false;

        public VendasPorSemanaDetalhadoPage(VendasPorProdutosSemana Semana)
        {
            this.InitializeComponent();
            BindingContext = new ViewModelInterno(Semana);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();


            // The flag is set before loading starts, so a failed load is not retried when the page
            // appears again.
            if (_carregou)
                return;
            else
                _carregou = true;

            try
            {
                await (BindingContext as ViewModelInterno).Carregar();
            }
            catch (Exception er)
            {
                await this.DisplayAlert(er.Message);
            }
        }

        
        class ViewModelInterno : ViewModel
        {
            public IEnumerable<VendasPorProdutosSemanaDetalhado> Lista { get; set; }

            public VendasPorProdutosSemana Semana { get; }

            public ViewModelInterno(VendasPorProdutosSemana Semana)
            {
                this.Semana = Semana;
            }

            public async Task Carregar()
            {
                Working = true;
                try
                {
                    // The list is built off the UI thread, and Range(0, 7) gives indices 0 to 6,
                    // so there are seven rows.
                    Lista = await Task.Run(() => (new ObservableCollection<VendasPorProdutosSemanaDetalhado>
                        (Enumerable.Range(0, 7).Select(i => new VendasPorProdutosSemanaDetalhado(i, Semana)))));

                    // Lista's setter raises no notification, so the change is announced here by
                    // name for the bindings to refresh.
                    OnPropertyChanged("Lista");
                }
                finally
                {
                    // Working is cleared even when building a row throws; that exception then
                    // reaches the alert in OnAppearing.
                    Working = false;
                }
            }
        }
    }
}
