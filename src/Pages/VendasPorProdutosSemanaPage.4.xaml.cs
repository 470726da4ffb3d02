using System;
using Xamarin.Forms;
using S9MobileViewApp.Model;
using S9MobileViewApp.Services;
using S9MobileViewApp.Controls;
using System.Runtime.CompilerServices;
using S9MobileViewApp.Extensions;
using S9MobileViewApp.ViewModel;
using Syncfusion.SfChart.XForms;
using Microsoft.Azure.Mobile.Analytics;

namespace S9MobileViewApp.Pages
{
    public partial class VendasPorProdutosSemanaPage : ContentPage, IPageListaGrafico
    {
        #region ContainerViewModel
        /// <summary>
        /// Bindable so XAML bindings can reach the view model through the page; the page owns the
        /// instance it creates in the constructor.
        /// </summary>
        public static readonly BindableProperty ContainerViewModelProperty =
           BindableProperty.Create(nameof(ContainerViewModel), typeof(VendasPorProdutosSemanaPageViewModel), typeof(VendasPorProdutosSemanaPage));

        public VendasPorProdutosSemanaPageViewModel ContainerViewModel
        {
            get
            {
                return (VendasPorProdutosSemanaPageViewModel)GetValue(ContainerViewModelProperty);
            }
            set
            {
                SetValue(ContainerViewModelProperty, value);
            }
        }
        #endregion ContainerViewModel
        public VendasPorProdutosSemanaPage(bool vendaBalcao)
        {
            InitializeComponent();

            // The view model receives this page, as IPageListaGrafico, so it can call back into
            // it; vendaBalcao is passed through unchanged.
            ContainerViewModel = new VendasPorProdutosSemanaPageViewModel(this, vendaBalcao);
            base.BindingContext = ContainerViewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, including a return from a pushed page, not only on first
            // display.
            ContainerViewModel.InboundFunction();
        }

        public void ButtonEstatistica_Clicked(object sender, EventArgs e)
        {
            try
            {
                EstatisticaFaturamentoSemanalPage p1 = new EstatisticaFaturamentoSemanalPage();
                Navigation.PushAsync(p1);
            }
            catch (Exception ex)
            {
                Analytics.TrackEvent("VendasPorProdutosSemanaPage.ButtonEstatistica_Clicked: " + ex.Message);
                UtilPage.DisplayAlert("Erro", "VendasPorProdutosSemanaPage.ButtonEstatistica_Clicked: " + ex.Message, "Ok");
            }
        }

        private bool isMenuLateralShown = false;
        public void MenuLateralDireito_Swiped(object sender, SwipedEventArgs e)
        {
            try
            {
                if (e.Direction == SwipeDirection.Left && VendaBalcao.IsVisible == true)
                {
                    // The menu slides in to one third of the layout width, so it covers the right
                    // two thirds; the tap handler below moves it back out to the full width, off
                    // screen.
                    RelativeLayout.SetXConstraint(MenuLateral, Constraint.Constant(RelativeLayout.Width / 3));

                    isMenuLateralShown = true;
                    // A new recognizer is added on every left swipe and none is removed, so after
                    // several swipes one tap runs several close handlers.
                    TapGestureRecognizer tapped = new TapGestureRecognizer();
                    tapped.Tapped += (s, ev) =>
                    {
                        RelativeLayout.SetXConstraint(MenuLateral, Constraint.Constant(RelativeLayout.Width));
                        isMenuLateralShown = false;
                    };
                    LayoutProdutos.GestureRecognizers.Add(tapped);
                    // Alpha 128 of 255 is roughly a half-transparent dark overlay over the product
                    // list.
                    LayoutProdutos.BackgroundColor = Color.FromRgba(0, 0, 0, 128);
                }
            }
            catch (Exception ex)
            {
                Analytics.TrackEvent("VendasPorProdutosSemanaPage.MenuLateralDireito_Swiped: " + ex.Message);
                UtilPage.DisplayAlert("Erro", "VendasPorProdutosSemanaPage.MenuLateralDireito_Swiped: " + ex.Message, "Ok");
            }
        }

        public bool isBtnNomeProduto = false;
        public bool isBtnAcumVendido = false;
        public void ButtonNomeProdutoOrdenação_Clicked(object sender, EventArgs e)
        {
            // The flag records whether the last sort was descending, so each click alternates
            // ascending and descending, starting with descending.
            if (isBtnNomeProduto)
            {
                btnNomeProdutoOrdenação.Source = ImageSource.FromFile("ic_up.png");
                ContainerViewModel.ProductSorting = "Produto";
                isBtnNomeProduto = false;
            }
            else
            {
                btnNomeProdutoOrdenação.Source = ImageSource.FromFile("ic_up_red.png");
                ContainerViewModel.ProductSorting = "Produto desc";
                isBtnNomeProduto = true;
            }
            // Only one sort column shows as active; the other column's icon is reset to gray.
            btnAcumVendidoOrdenação.Source = UtilPage.ButtonStyle_Gray;
            ContainerViewModel.SortList();

            // Replays a left swipe through the swipe handler when the menu is visible, so the menu
            // position is recalculated after sorting.
            if (MenuLateral.IsVisible == true)
                MenuLateralDireito_Swiped(this, new SwipedEventArgs(this, SwipeDirection.Left));
            UtilPage.OrdenacaoMenu_Clicked();
        }

        public void ButtonAcumVendidoOrdenação_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Same alternation as the name sort, on quantity sold; the first click sorts
                // descending.
                if (isBtnAcumVendido)
                {
                    btnAcumVendidoOrdenação.Source = ImageSource.FromFile("ic_up.png");
                    ContainerViewModel.ProductSorting = "QuantidadeVendida";
                    isBtnAcumVendido = false;
                }
                else
                {
                    btnAcumVendidoOrdenação.Source = ImageSource.FromFile("ic_up_red.png");
                    ContainerViewModel.ProductSorting = "QuantidadeVendida desc";
                    isBtnAcumVendido = true;
                }
                btnNomeProdutoOrdenação.Source = UtilPage.ButtonStyle_Gray;
                ContainerViewModel.SortList();

                if (MenuLateral.IsVisible == true)
                    MenuLateralDireito_Swiped(this, new SwipedEventArgs(this, SwipeDirection.Left));
                UtilPage.OrdenacaoMenu_Clicked();
            }
            catch (Exception ex)
            {
                Analytics.TrackEvent("VendasPorProdutosSemanaPage.ButtonAcumVendidoOrdenação_Clicked: " + ex.Message);
                UtilPage.DisplayAlert("Erro", "VendasPorProdutosSemanaPage.ButtonAcumVendidoOrdenação_Clicked: " + ex.Message, "Ok");
            }
        }


        private void ImagePrevious_Clicked(object sender, EventArgs e)
        {
            // Paging is handled here only on Android; on other platforms these taps do nothing in
            // this page.
            if (ContainerViewModel.Platform == S9MobileViewApp.Services.Constants.plataforma.Android)
                ContainerViewModel.ImagePreviousTapped();
        }

        void TapGestureRecognizer_Evolution(System.Object sender, System.EventArgs e)
        {
            if (ContainerViewModel.Platform == S9MobileViewApp.Services.Constants.plataforma.Android)
                ContainerViewModel.ImageNextTapped();
        }
    }
}
