using FFImageLoading.Forms;
using Xamarin.Forms;

namespace S9MobileViewApp.Pages
{
    public partial class VendaProdutosPage : ContentPage
    {
        /// <summary>
        /// Builds one row of the sale item list. The outer grid has a star-sized content row (row
        /// 0) and a 1-unit absolute row (row 1) for the divider. The inner content grid is not
        /// wrapped in InCell, so it takes the default row 0, column 0. Each binding path is
        /// resolved against the row's BindingContext.
        /// </summary>
        private object LoadDataTemplate()
        {
            // Top line of each row: product name and code span columns 0 to 2, and the price table
            // sits in column 3. Bottom line: quantity in column 0, unit price in column 1,
            // discount in column 2 and final price in column 3. This column order is not the order
            // the children are declared in, so moving a block means changing its InCell column,
            // not its position in the list.
            return new ViewCell
            {
                View = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength (1, GridUnitType.Star) },
                        new RowDefinition { Height = new GridLength (1, GridUnitType.Absolute) }
                    },
                    Children =
                    {
                        new Grid
                        {
                            // The 5-unit top margin spaces each row from the divider of the row
                            // above it. The row height is star-sized, so this margin is included
                            // in the row's height rather than overlapping the line.
                            Margin = new Thickness(0, 5, 0, 0),
                            RowDefinitions =
                            {
                                new RowDefinition { Height = new GridLength (1, GridUnitType.Auto) },
                                new RowDefinition { Height = new GridLength (1, GridUnitType.Auto) }
                            },
                            Children =
                            {
                                InCell(new Grid
                                {
                                    ColumnDefinitions =
                                    {
                                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                                    new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) }
                                    },
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    Children =
                                    {
                                        InCell(new StackLayout
                                        {
                                            Orientation = StackOrientation.Vertical,
                                            HorizontalOptions = LayoutOptions.Start,
                                            Margin = new Thickness(5, 0, 0, 0),
                                            Children =
                                            {
                                                WithBinding(new Label
                                                {
                                                    VerticalTextAlignment = TextAlignment.Center,
                                                    WidthRequest = 300,
                                                    TextColor = Color.FromHex("#004D93"),
                                                    LineBreakMode = LineBreakMode.TailTruncation,
                                                    HorizontalTextAlignment = TextAlignment.Start,
                                                    FontSize = 14
                                                }, Label.TextProperty, "Nome_Completo"),
                                                WithBinding(new Label
                                                {
                                                    VerticalTextAlignment = TextAlignment.Center,
                                                    TextColor = Color.FromHex("#9BBFE7"),
                                                    HorizontalTextAlignment = TextAlignment.Start,
                                                    VerticalOptions = LayoutOptions.Center,
                                                    LineBreakMode = LineBreakMode.TailTruncation,
                                                    HorizontalOptions = LayoutOptions.Start,
                                                    FontSize = 14
                                                }, Label.TextProperty, "Codigo_Completo")
                                            }
                                        }, 0, 0, 3),
                                        InCell(new StackLayout
                                        {
                                            Orientation = StackOrientation.Vertical,
                                            HorizontalOptions = LayoutOptions.Start,
                                            Margin = new Thickness(-5, 0, 0, 0),
                                            Children =
                                            {
                                                new Label
                                                {
                                                    // This stack has a -5 left margin, which pulls the
                                                    // table name slightly into column 2. It lines up
                                                    // against the 5-unit left margin of the name stack
                                                    // in the same grid. If one margin changes, the other
                                                    // needs to change with it to keep the alignment.
                                                    Text = "Tabela",
                                                    VerticalTextAlignment = TextAlignment.Center,
                                                    TextColor = Color.FromHex("#666666"),
                                                    HorizontalTextAlignment = TextAlignment.Center,
                                                    FontSize = 14
                                                },
                                                WithBinding(new Label
                                                {
                                                    VerticalTextAlignment = TextAlignment.Center,
                                                    Margin = new Thickness(0, 0, 0, 0),
                                                    TextColor = Color.FromHex("#333333"),
                                                    HorizontalTextAlignment = TextAlignment.Start,
                                                    LineBreakMode = LineBreakMode.WordWrap,
                                                    VerticalOptions = LayoutOptions.Center,
                                                    HorizontalOptions = LayoutOptions.Start,
                                                    FontSize = 14
                                                }, Label.TextProperty, "Nome_Tabela_Preco")
                                            }
                                        }, 0, 3)
                                    }
                                }, 0, 0),
                                InCell(new Grid
                                {
                                    Margin = new Thickness(5, 0, 5, 0),
                                    HorizontalOptions = LayoutOptions.FillAndExpand,
                                    ColumnDefinitions =
                                    {
                                        new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) }
                                    },
                                    Children =
                                    {
                                        InCell(new StackLayout
                                        {
                                            Orientation = StackOrientation.Vertical,
                                            HorizontalOptions = LayoutOptions.Start,
                                            VerticalOptions = LayoutOptions.Start,
                                            Children =
                                            {
                                                InCell(new CachedImage
                                                {
                                                    Source = ImageSource.FromFile("produtoazul.png"),
                                                    WidthRequest = 25,
                                                    HeightRequest = 20,
                                                    Margin = new Thickness(0,0,0,0),
                                                    VerticalOptions = LayoutOptions.Center,
                                                    HorizontalOptions = LayoutOptions.Center,
                                                }, 0, 0),
                                                new Label
                                                {
                                                    Text = "x",
                                                    VerticalTextAlignment = TextAlignment.Center,
                                                    TextColor = Color.FromHex("#666666"),
                                                    HorizontalTextAlignment = TextAlignment.Start,
                                                    VerticalOptions = LayoutOptions.Center,
                                                    HorizontalOptions = LayoutOptions.Start,
                                                    LineBreakMode = LineBreakMode.WordWrap,
                                                    Margin=new Thickness(2,0,2,0),
                                                    FontSize = 12
                                                },
                                                WithBinding(new Label
                                                {
                                                VerticalTextAlignment = TextAlignment.Center,
                                                TextColor = Color.FromHex("#333333"),
                                                HorizontalTextAlignment = TextAlignment.Center,
                                                FontSize = 14,
                                                VerticalOptions = LayoutOptions.Start,
                                                }, Label.TextProperty, "Quantidade_Formatada"),
                                            }
                                        }, 0, 0),
                                        InCell(new StackLayout
                                        {
                                            Orientation = StackOrientation.Vertical,
                                            HorizontalOptions = LayoutOptions.Start,
                                            VerticalOptions = LayoutOptions.Start,
                                            Children =
                                            {
                                                new Label
                                                {
                                                    // The discount block is declared before the unit
                                                    // price block, but InCell puts it in column 2, to
                                                    // the right of the unit price in column 1.
                                                    Text = "Desc.",
                                                    VerticalTextAlignment = TextAlignment.Center,
                                                    TextColor = Color.FromHex("#333333"),
                                                    HorizontalTextAlignment = TextAlignment.Center,
                                                    VerticalOptions = LayoutOptions.Start,
                                                    FontSize = 14
                                                },
                                                WithBinding(new Label
                                                {
                                                    VerticalTextAlignment = TextAlignment.Center,
                                                    TextColor = Color.FromHex("#666666"),
                                                    HorizontalTextAlignment = TextAlignment.Start,
                                                    LineBreakMode = LineBreakMode.WordWrap,
                                                    VerticalOptions = LayoutOptions.Center,
                                                    HorizontalOptions = LayoutOptions.Start,
                                                    FontSize = 14
                                                }, Label.TextProperty, "Desconto_Formatado")
                                            }
                                        }, 0, 2),
                                        InCell(new StackLayout
                                        {
                                            Orientation = StackOrientation.Vertical,
                                            HorizontalOptions = LayoutOptions.Start,
                                            VerticalOptions = LayoutOptions.Start,
                                            Children =
                                            {
                                                new Label
                                                {
                                                    // The unit price goes in column 1, between the
                                                    // quantity in column 0 and the discount in column 2.
                                                    Text = "Unit. R$",
                                                    VerticalTextAlignment = TextAlignment.Center,
                                                    TextColor = Color.FromHex("#004D93"),
                                                    HorizontalTextAlignment = TextAlignment.Center,
                                                    VerticalOptions = LayoutOptions.Start,
                                                    FontSize = 14
                                                },
                                                WithBinding(new Label
                                                {
                                                    VerticalTextAlignment = TextAlignment.Center,
                                                    VerticalOptions = LayoutOptions.Center,
                                                    TextColor = Color.FromHex("#9BBFE7"),
                                                    HorizontalTextAlignment = TextAlignment.Start,
                                                    LineBreakMode =LineBreakMode.WordWrap,
                                                    HorizontalOptions = LayoutOptions.Start,
                                                    FontSize = 14
                                                }, Label.TextProperty, "Preco_Unitario_Formatado")
                                            }
                                        }, 0, 1),
                                        InCell(new StackLayout
                                        {
                                            Orientation = StackOrientation.Vertical,
                                            HorizontalOptions = LayoutOptions.Start,
                                            VerticalOptions = LayoutOptions.Start,
                                            Children =
                                            {
                                                new Label
                                                {
                                                    // The final price takes column 3 of the bottom line,
                                                    // under the price table shown in column 3 of the top
                                                    // line.
                                                    Text = "R$",
                                                    VerticalTextAlignment = TextAlignment.Center,
                                                    TextColor = Color.FromHex("#33691E"),
                                                    HorizontalTextAlignment = TextAlignment.Center,
                                                    VerticalOptions = LayoutOptions.Start,
                                                    FontSize = 14
                                                },
                                                WithBinding(new Label
                                                {
                                                    VerticalTextAlignment = TextAlignment.Center,
                                                    HorizontalTextAlignment = TextAlignment.Start,
                                                    TextColor = Color.FromHex("#8BC34A"),
                                                    LineBreakMode = LineBreakMode.WordWrap,
                                                    VerticalOptions = LayoutOptions.Center,
                                                    HorizontalOptions = LayoutOptions.Start,
                                                    FontSize = 14
                                                }, Label.TextProperty, "Preco_Final_Formatado")
                                            }
                                        }, 0, 3)
                                    }
                                }, 1, 0)
                            }

                        },
                        InCell(new BoxView
                        {
                            HeightRequest =1,
                            BackgroundColor=Color.FromRgba(255,255,255,255),
                            Margin=new Thickness(5,0)
                        }, 1, 0)
                    }
                }
            };
        }

        /// <summary>
        /// Sets a binding inline so labels can be built inside collection initializers. The path is
        /// a property name on the row's BindingContext. A misspelled path does not throw in
        /// Xamarin.Forms; the label just stays empty.
        /// </summary>
        private static T WithBinding<T>(T bindable, BindableProperty property, string path) where T : BindableObject
        {
            // The binding has no source of its own, so it follows whatever BindingContext the cell
            // receives for each item.
            bindable.SetBinding(property, path);
            // Returns the same instance so the call can stand where the label itself is expected
            // in an initializer.
            return bindable;
        }

        /// <summary>
        /// Places a view in a grid cell inline and returns the same view. columnSpan defaults to 1,
        /// so each call fixes the span explicitly rather than keeping an earlier value. For
        /// example, the call (view, 0, 0, 3) makes the view cover columns 0, 1 and 2 of row 0.
        /// These attached values only take effect when the parent is a Grid; other layouts ignore
        /// them.
        /// </summary>
        private static T InCell<T>(T view, int row, int column, int columnSpan = 1) where T : BindableObject
        {
            // Attached properties are stored on the view itself. Setting them before the view is
            // added to Children is enough, because the Grid reads them at layout time.
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            // The span must stay within the parent's column count. Each grid here has 4 columns,
            // so a view starting at column 0 can span at most 4.
            Grid.SetColumnSpan(view, columnSpan);
            // The same instance is returned so calls can be nested, for example
            // InCell(WithBinding(...), row, column).
            return view;
        }

    }
}
