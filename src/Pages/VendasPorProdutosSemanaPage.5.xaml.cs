using FFImageLoading.Forms;
using S9Xamarin.PCL.Pages;
using S9MobileViewApp.Service;
using S9MobileViewApp.ViewModels;
using Xamarin.Forms;

namespace S9MobileViewApp.Pages
{
    public partial class VendasPorProdutosSemanaPage : ContentPage, IPageListaGrafico
    {
        /// <summary>
        /// Builds the template for one product row, returned as a ViewCell. Each call creates new
        /// label instances, so no view is shared between cells. Bindings resolve against each row's
        /// data item.
        /// </summary>
        private object LoadDataTemplate()
        {
            // WidthRequest is what bounds the Auto column. Without it, WordWrap has no width to
            // wrap against, and a long name would widen the column.
            var codigoNomeLabel = new Label() { VerticalTextAlignment = TextAlignment.Start,
                                                TextColor = Color.FromRgba(51,51,51, 255),
                                                HorizontalTextAlignment = TextAlignment.Start,
                                                LineBreakMode = LineBreakMode.WordWrap,
                                                FontSize = 12,
                                                VerticalOptions = LayoutOptions.Center,
                                                HorizontalOptions = LayoutOptions.Start,
                                                WidthRequest = 150,
                                              };
            // Binding paths are plain strings. If a name doesn't match a property on the item, the
            // label stays empty without raising an error.
            codigoNomeLabel.SetBinding(Label.TextProperty, "Codigo_Nome_Prod_Serv");

            var precoLabel = new Label() { VerticalTextAlignment = TextAlignment.Center,
                                           TextColor = Color.FromRgba(139, 195, 74, 255),
                                           HorizontalTextAlignment = TextAlignment.Start,
                                           LineBreakMode = LineBreakMode.WordWrap,
                                           FontSize = 12,
                                           VerticalOptions = LayoutOptions.Center,
                                           HorizontalOptions = LayoutOptions.Start };
            precoLabel.SetBinding(Label.TextProperty, "Preco_Final_Somado_Formatado");

            var quantidadeLabel = new Label() { VerticalTextAlignment = TextAlignment.Center,
                                                TextColor =  Color.FromRgba(102, 102, 102, 255),
                                                HorizontalTextAlignment = TextAlignment.Start,
                                                LineBreakMode = LineBreakMode.WordWrap,
                                                FontSize = 12,
                                                VerticalOptions = LayoutOptions.Center,
                                                HorizontalOptions = LayoutOptions.Start, };
            quantidadeLabel.SetBinding(Label.TextProperty, "Quantidade_Formatada");

            // The outer grid has a star row for the content and a row of height 1 for the
            // separator. The inner grid goes to row 0 by default; the separator is added at column
            // 0, row 1.
            return new ViewCell
            {
                View = new Grid()
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    RowDefinitions =
                                {
                                    new RowDefinition(),
                                    new RowDefinition(){ Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("1") }
                                },

                    Children =
                                {
                                    new Grid()
                                    {
                                        // The top margin of 5 separates this row's text from the
                                        // previous row's separator line.
                                        Margin = new Thickness(0, 5, 0, 0),
                                        ColumnDefinitions =
                                        {
                                            new ColumnDefinition(){ Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") },
                                            new ColumnDefinition(){ Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") },
                                        },

                                        RowDefinitions =
                                        {
                                            new RowDefinition(),
                                            new RowDefinition(){ Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto")  }

                                        },
                                        Children =
                                        {
                                            {
                                                new StackLayout()
                                                {
                                                    // This column is Auto-sized, so the name's
                                                    // WidthRequest of 150 plus the right margin of 10
                                                    // fixes it at about 160. Long names wrap inside that
                                                    // width instead of squeezing the star column. Start
                                                    // keeps the name at the top of its two-row span.
                                                    Orientation = StackOrientation.Horizontal,
                                                    HorizontalOptions = LayoutOptions.Start,
                                                    Margin = new Thickness(0, 0, 10, 0),
                                                    VerticalOptions = LayoutOptions.Start,

                                                    Children =
                                                        {
                                                            codigoNomeLabel
                                                        }
                                                },
                                                0, 1, 0, 2
                                            },
                                            {
                                                new StackLayout()
                                                {
                                                    // The currency symbol is a fixed label placed before
                                                    // the bound value. It sits in column 1, row 0,
                                                    // aligned to the end.
                                                    Orientation = StackOrientation.Horizontal,
                                                    Children =
                                                            {
                                                                new Label() { Text = "R$",
                                                                                VerticalTextAlignment = TextAlignment.Center,
                                                                                TextColor = Color.FromRgba(51, 105, 30, 255),
                                                                                HorizontalTextAlignment = TextAlignment.Center,
                                                                                FontSize =  13 },

                                                                        precoLabel

                                                            }
                                                    ,HorizontalOptions = LayoutOptions.End },
                                                1, 0
                                            },
                                            {
                                                new StackLayout()
                                                {
                                                    // Reads as quantity, then "x", then the icon, e.g.
                                                    // "12 x" followed by the product image, in column 1,
                                                    // row 1. DownsampleToViewSize decodes the image at
                                                    // the 20x20 view size rather than its full size.
                                                    Orientation = StackOrientation.Horizontal,
                                                    Children = {
                                                                   quantidadeLabel,
                                                                   new Label() {Text = "x",VerticalTextAlignment = TextAlignment.Center,
                                                                                          TextColor = Color.FromRgba(170, 170, 170, 255),
                                                                                          HorizontalTextAlignment = TextAlignment.Center,
                                                                                          FontSize =  12 },
                                                                   new CachedImage(){ Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("produtoazul.png"), DownsampleToViewSize = true,  WidthRequest = 20, HeightRequest = 20, Margin=0, VerticalOptions = LayoutOptions.Center,HorizontalOptions = LayoutOptions.Center }
                                                    }
                                                ,HorizontalOptions = LayoutOptions.End,
                                                    Margin= new Thickness(0,0,0,0),
                                                },
                                                1, 1
                                            }

                                        }
                                    },
                                    {
                                        new Grid()
                                        {
                                            // HeightRequest of 1 matches the outer grid's fixed
                                            // row height of 1, so the separator fills exactly that
                                            // row.
                                            HeightRequest = 1,
                                            BackgroundColor = Color.FromRgba(255, 255, 255, 255)
                                        },
                                        0, 1
                                    }
                                }

                }
            };
        }
    }
}
