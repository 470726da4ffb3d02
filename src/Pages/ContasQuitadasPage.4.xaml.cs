using S9MobileViewApp.Converters;
using Xamarin.Forms;

namespace S9MobileViewApp.Pages
{
    public partial class ContasQuitadasPage : ContentPage
    {
        private sealed partial class dd
        {
            /// <summary>
            /// Builds a new cell on every call, so no view is shared between rows. The result is
            /// returned as object.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var gridPrincipal = new Grid();
                gridPrincipal.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The second row is 1 unit tall and holds only the separator, which spans both
                // columns.
                gridPrincipal.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                // This Auto column takes its width from the 100-wide tag, so the content column
                // gets whatever width is left.
                gridPrincipal.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                gridPrincipal.ColumnDefinitions.Add(new ColumnDefinition());

                // The -6 bottom margin lets the tag's colour extend 6 units below its row's bottom
                // edge.
                var gridTipoConta = new Grid
                {
                    WidthRequest = 100,
                    Margin = new Thickness(0, 0, 0, -6)
                };
                gridTipoConta.SetBinding(VisualElement.BackgroundColorProperty, "Tipo_Conta_Cores");
                // Pagar_Receber is compared with "R", so the tag shows only on receivable rows.
                gridTipoConta.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("Pagar_Receber",
                        converter: new ConverterComparaValor { ValorTrue = "True", ValorFalse = "False" },
                        converterParameter: "R"));

                var lblTipoConta = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = 14
                };
                lblTipoConta.SetBinding(Label.TextProperty, "Tipo_Conta_Formatada");
                gridTipoConta.Children.Add(lblTipoConta);
                gridPrincipal.Children.Add(gridTipoConta);

                // Column 1 is the star column, so the content fills the width beside the tag.
                var gridConteudo = new Grid { Margin = new Thickness(5, 9, 5, 0) };
                Grid.SetColumn(gridConteudo, 1);
                gridConteudo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                gridConteudo.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var gridDescricao = new Grid();
                gridDescricao.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                gridDescricao.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var stackDescricao = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                Grid.SetColumn(stackDescricao, 0);

                var lblDescricao = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#333333"),
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    FontSize = 14
                };
                lblDescricao.SetBinding(Label.TextProperty, "Descricao");
                stackDescricao.Children.Add(lblDescricao);
                gridDescricao.Children.Add(stackDescricao);
                gridConteudo.Children.Add(gridDescricao);

                var gridValores = new Grid();
                Grid.SetRow(gridValores, 1);
                gridValores.ColumnDefinitions.Add(new ColumnDefinition());
                // Star split of 1 to 0.3. On a 260-wide row the name gets 200 and the amount gets
                // 60.
                gridValores.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.3, GridUnitType.Star) });

                var lblNomeCliFor = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#33691E"),
                    HorizontalTextAlignment = TextAlignment.Start,
                    FontSize = 14
                };
                lblNomeCliFor.SetBinding(Label.TextProperty, "Nome_Cli_For");
                gridValores.Children.Add(lblNomeCliFor);

                var stackValor = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetColumn(stackValor, 1);

                // The currency prefix is fixed text. Only the amount next to it is bound.
                var lblMoeda = new Label
                {
                    Text = "R$",
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#33691E"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = 14
                };
                stackValor.Children.Add(lblMoeda);

                var lblValorQuitado = new Label
                {
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromHex("#8BC34A"),
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start,
                    FontSize = 14
                };
                lblValorQuitado.SetBinding(Label.TextProperty, "Valor_Quitado_Formatado");
                stackValor.Children.Add(lblValorQuitado);

                gridValores.Children.Add(stackValor);
                gridConteudo.Children.Add(gridValores);
                gridPrincipal.Children.Add(gridConteudo);

                // The separator is added after the tag so it is drawn over the tag's overhanging
                // margin. Spanning both columns makes it run under the tag as well.
                var separador = new Grid
                {
                    HeightRequest = 1,
                    BackgroundColor = Color.White
                };
                Grid.SetRow(separador, 1);
                Grid.SetColumn(separador, 0);
                Grid.SetColumnSpan(separador, 2);
                gridPrincipal.Children.Add(separador);

                var celula = new ViewCell();
                celula.View = gridPrincipal;
                return celula;
            }
        }
    }
}
