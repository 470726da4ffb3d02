using S9MobileViewApp.Data.ADO;
using S9MobileViewApp.Data.Apis;
using S9MobileViewApp.Data.TableModel;
using S9MobileViewApp.Pages.PageModels;
using Syncfusion.SfChart.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace S9MobileViewApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VendasPorMesPage : ContentPage, IPageListaGrafico
    {
        #region Construtores

        //Construtor Vazio
        public VendasPorMesPage()
        {
            // InitializeComponent must run before Init so the named XAML elements already exist.
            InitializeComponent();
            Init();
        }

        /// <summary>
        ///  Este método constrói a página que mosta o faturamento mensal da loja. <br />
        ///  Quando é passado um objeto do tipo cat_Lojas como parâmetro o faturamento mensal é calculado 
        ///  levando em consideração apenas as vendas daquela loja. <br />
        ///  Caso seja passado um null no parâmetro, o faturamento total mínimo será mostrado.
        /// </summary>
        /// <param name="loja"></param>
        public VendasPorMesPage(cat_Lojas loja)
        {
            InitializeComponent();
            Init(loja);
        }
        #endregion

        #region Templates

        /// <summary>
        ///  Template que mostra o preço final somado formatado em reais.
        /// </summary>
        private DataTemplate CriarTemplatePrecoFinalSomado()
        {
            // The path "Preco_Final_Somado" is resolved only at runtime; a name not matching the
            // item property leaves the value empty.
            return new DataTemplate(() =>
            {
                var labelValor = new Label { TextColor = Color.White };
                // The pattern always gives two decimals and at least one integer digit, e.g.
                // 1234.5 shows as 1,234.50, with separators taken from the formatting culture.
                labelValor.SetBinding(Label.TextProperty, new Binding("Preco_Final_Somado", stringFormat: "{0:###,###,###,##0.00}"));

                return new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children =
                    {
                        new Label { Text = "R$", TextColor = Color.White },
                        labelValor
                    }
                };
            });
        }

        #endregion

        #region Metodos

        public void LabelValorMedioDeVendasPorCupomEHint_Click(object sender, EventArgs args)
        {
            frameValorVendasPorCupomHint.IsVisible = !frameValorVendasPorCupomHint.IsVisible;
            // IsVisible and InputTransparent are flipped together, so they stay paired only if
            // they start opposite: hidden frames then also let taps through.
            frameValorVendasPorCupomHint.InputTransparent = !frameValorVendasPorCupomHint.InputTransparent;
        }

        /// <summary>
        /// Each handler below only forwards to the parameterless overload of the same name.
        /// </summary>
        public void TituloELabelPeriodoSelecionado_Click(object sender, EventArgs args)
        {
            TituloELabelPeriodoSelecionado_Click();
        }

        public void TxtLayoutFiltroLoja_Click(object sender, EventArgs args)
        {
            TxtLayoutFiltroLoja_Click();
        }

        public void TxtLayoutFiltroPeriodo_Click(object sender, EventArgs args)
        {
            TxtLayoutFiltroPeriodo_Click();
        }

        public void BtnLayoutFiltroCancelar_Click(object sender, EventArgs args)
        {
            BtnLayoutFiltroCancelar_Click();
        }

        public void BtnLayoutFiltroAplicar_Click(object sender, EventArgs args)
        {
            BtnLayoutFiltroAplicar_Click();
        }

        public void BtnBuscarProduto_OnClicked(object sender, EventArgs args)
        {
            BtnBuscarProduto_OnClicked();
        }

        public void Image_OnClick(object sender, EventArgs args)
        {
            Image_OnClick();
        }

        #endregion
    }
}
