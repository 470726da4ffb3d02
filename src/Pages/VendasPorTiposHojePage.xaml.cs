using System;
using System.Threading;
using S9MobileViewApp.Exceptions;
using S9MobileViewApp.Interface;
using S9MobileViewApp.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.SfChart.XForms;

namespace S9MobileViewApp.Pages
{
    public partial class VendasPorTiposHojePage : ContentPage, IPageListaGrafico
    {
        public bool Carregou { get; private set; }

        public VendasTipoViewModel ViewModel { get; }

        public VendasPorTiposHojePage(VendasTipoViewModel viewModel)
        {
            InitializeComponent();

            this.ViewModel = viewModel;
            this.BindingContext = viewModel;

            dg.IsPullToRefreshEnabled = true;
            dg.RefreshCommand = new Command(() =>
            {
                this.Filtrar_Interno();
                dg.IsRefreshing = false;
            });
        }

        private CancellationTokenSource cancellationTokenSource;

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            this.cancellationTokenSource?.Cancel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // SE JÁ CARREGOU, SAI
            if (this.Carregou) return;

            this.Filtrar_Interno();
        }

        private void Filtrar(object sender, EventArgs e)
        {
            this.Filtrar_Interno();

            this.Registrar_Evento("Atualizou Dados");
        }

        private async void Filtrar_Interno()
        {
            this.ViewModel.DataInicio = DateTime.Now.Date;
            this.ViewModel.DataFinal = DateTime.Now.Date; 

            // JÁ ESTÁ CONSULTANDO, SAI
            if (this.cancellationTokenSource != null) 
            {
                return;
            }

            try
            {
                this.cancellationTokenSource = new CancellationTokenSource();

                await this.ViewModel.Filtrar(this.cancellationTokenSource.Token);

                this.Carregou = true;
                this.OnPropertyChanged("Carregou");
            }
            catch (Exception e) when (e.ExceptionPermitida())
            {
              // PASSA
            }
            catch (Exception) when (this.cancellationTokenSource.IsCancellationRequested)
            {
                this.Carregou = false;
                this.OnPropertyChanged("Carregou");
            }
            catch (Exception e) when (e.ExceptionSemAcesso())
            {
                await this.DisplayAlert("A conexão com o servidor foi perdida.");
            }
            catch (Exception e)
            {                
                await this.DisplayAlert(e.Message);
            }
            finally
            {
                this.cancellationTokenSource = null;
            }
         }

        private async void Grafico(object sender, EventArgs e)
        {
            try
            {
                await this.ToogleGrafico();
            }
            catch (Exception excp)
            {
                await this.DisplayAlert(excp.Message);
            }
        }

        void CategoryAxis_LabelCreated(object sender, ChartAxisLabelEventArgs e)
        {
            e.LabelContent = (e.LabelContent ?? "").Truncate(Device.Idiom == TargetIdiom.Phone ? 25 : 50);
        }

        Xamarin.Forms.ListView IPageListaGrafico.Lista { get { return dg; } }

        SfChart IPageListaGrafico.Grafico { get { return chart; } }

        ToolbarItem IPageListaGrafico.BtnGrafico { get { return BtnGrafico; } }
    }
}
