using FFImageLoading.Forms;
using S9MobileViewApp.ViewModels;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace S9MobileViewApp.Pages
{
    public partial class VendasPorSemanaPage : ContentPage, IPageListaGrafico
    {
        /// <summary>
        /// Builds the cell template in code. Both layouts are created for every cell, and only the
        /// one matching the device idiom is shown.
        /// </summary>
        public object LoadDataTemplate()
        {
            // Each row has a star-sized content row and a 1-unit absolute row below it. The second
            // row holds the separator BoxView at column 0, row 1.
            return new ViewCell
            {
                View = new Grid
                {
                    Children =
                    {
                        new Grid
                        {
                            // OnIdiom<bool> is turned into a plain bool for the current device
                            // when the cell is built, so visibility does not change after that.
                            IsVisible = new OnIdiom<bool> { Phone = true, Tablet = false, Desktop = false },
                            RowDefinitions =
                            {
                                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                                new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                            },
                            Children =
                            {
                                new Grid
                                {
                                    // In the tuple-style Children entries, the first number is the
                                    // column and the second is the row. "1, 0" puts a view in
                                    // column 1, row 0, and "1, 1" puts it in column 1, row 1. A
                                    // child added without numbers goes to column 0, row 0.
                                    Margin = new Thickness(0,10,0,0),
                                    ColumnDefinitions =
                                    {
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                                    },
                                    RowDefinitions =
                                    {
                                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                                        new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                                    },
                                    Children =
                                    {
                                        Bind(new Label { VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromRgb (102, 102, 102), HorizontalTextAlignment = TextAlignment.End, LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, FontSize = 13, Margin = new Thickness(10, 0, 0, 0)}, Label.TextProperty, new Binding ("Semana_Formatada")),
                                        {
                                            new StackLayout
                                            {
                                                // On phones the price sits in column 1, row 0, next
                                                // to the week label. Its text colour comes from the
                                                // sign of Preco_Final_Somado through
                                                // ConverterCorPositivaNegativa, while the "R$"
                                                // prefix keeps a fixed colour.
                                                Orientation = StackOrientation.Horizontal,
                                                HorizontalOptions = LayoutOptions.End,
                                                Children =
                                                {
                                                    new Label { Text = "R$", VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromRgb (51, 105, 30), HorizontalTextAlignment = TextAlignment.Center, FontSize = 13 },
                                                    Bind(Bind(new Label { VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Start, LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, FontSize = 13 }, Label.TextProperty, new Binding ("Preco_Final_Somado_Formatado")), Label.TextColorProperty, new Binding ("Preco_Final_Somado", converter: GetConverter("ConverterCorPositivaNegativa"))),
                                                    new CachedImage { DownsampleToViewSize = true, Source = "dinheiro.png", WidthRequest = 35, HeightRequest = 30, Margin = new Thickness(10, 0, 10, 0), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center },
                                                }
                                            }, 1, 0
                                        },
                                        {
                                            new StackLayout
                                            {
                                                // On phones the quantity sits under the price, in
                                                // column 1, row 1. It shows the quantity, then "x",
                                                // then the product icon, pushed to the right edge by
                                                // LayoutOptions.End.
                                                Orientation = StackOrientation.Horizontal,
                                                HorizontalOptions = LayoutOptions.End,
                                                Children =
                                                {
                                                    Bind(new Label { VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromRgb (102, 102, 102), HorizontalTextAlignment = TextAlignment.Start, LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, FontSize = 13 }, Label.TextProperty, new Binding ("Quantidade_Formatada")),
                                                    new Label { Text = "x", VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromRgb (170, 170, 170), HorizontalTextAlignment = TextAlignment.Center, FontSize = 13 },
                                                    new CachedImage { DownsampleToViewSize = true, Source = "produtoazul.png", WidthRequest = 30, HeightRequest = 30, Margin = new Thickness(10, 0, 10, 0), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center },
                                                }
                                            }, 1, 1
                                        },
                                    }
                                },
                                { new BoxView { HeightRequest = 1, BackgroundColor = new Color(1,1,1,1) }, 0, 1 }
                            },
                        },
                        new Grid
                        {
                            IsVisible = new OnIdiom<bool> { Phone = false, Tablet = true, Desktop = true },
                            RowDefinitions =
                            {
                                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                                new RowDefinition { Height = new GridLength(1, GridUnitType.Absolute) },
                            },
                            Children =
                            {
                                new Grid
                                {
                                    // On tablets and desktops there are three equal star columns.
                                    // The week goes in column 0, the price in column 1 and the
                                    // quantity in column 2, all in a single row.
                                    Margin = new Thickness(0,10,0,0),
                                    ColumnDefinitions =
                                    {
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                    },
                                    Children =
                                    {
                                        Bind(new Label { VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromRgb (102, 102, 102), HorizontalTextAlignment = TextAlignment.End, LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, FontSize = 13, Margin = new Thickness(10, 0, 0, 0)}, Label.TextProperty, new Binding ("Semana_Formatada")),
                                        {
                                            new StackLayout
                                            {
                                                // Here the price text has a fixed green colour and
                                                // no converter, so the sign of the value does not
                                                // change its colour on these idioms.
                                                Orientation = StackOrientation.Horizontal,
                                                HorizontalOptions = LayoutOptions.End,
                                                Children =
                                                {
                                                    new Label { Text = "R$", VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromRgb (51, 105, 30), HorizontalTextAlignment = TextAlignment.Center, FontSize = 13 },
                                                    Bind(new Label { VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromRgb (139, 195, 74),  HorizontalTextAlignment = TextAlignment.Start,  LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, FontSize = 13 }, Label.TextProperty, new Binding ("Preco_Final_Somado_Formatado")),
                                                    new CachedImage { DownsampleToViewSize = true, Source = "dinheiro.png", WidthRequest = 35, HeightRequest = 30, Margin = new Thickness(10, 0, 10, 0), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center },
                                                }
                                            }, 1, 0
                                        },
                                        {
                                            new StackLayout
                                            {
                                                // The quantity goes to column 2, row 0. Giving it a
                                                // column index of 3 or more would put it past the
                                                // three defined columns.
                                                Orientation = StackOrientation.Horizontal,
                                                HorizontalOptions = LayoutOptions.End,
                                                Children =
                                                {
                                                    Bind(new Label { VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromRgb (102, 102, 102), HorizontalTextAlignment = TextAlignment.Start, LineBreakMode = LineBreakMode.WordWrap, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, FontSize = 13 }, Label.TextProperty, new Binding ("Quantidade_Formatada")),
                                                    new Label { Text = "x", VerticalTextAlignment = TextAlignment.Center, TextColor = Color.FromRgb (170, 170, 170), HorizontalTextAlignment = TextAlignment.Center, FontSize = 13 },
                                                    new CachedImage { DownsampleToViewSize = true, Source = "produtoazul.png", WidthRequest = 30, HeightRequest = 30, Margin = new Thickness(10, 0, 10, 0), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center },
                                                }
                                            }, 2, 0
                                        },
                                    }
                                },
                                { new BoxView { HeightRequest = 1, BackgroundColor = new Color(1,1,1,1) }, 0, 1 }
                            },
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Returns the same target so a binding can be set inline inside a collection initializer.
        /// Nesting two calls puts two bindings on one label, as the phone price label does for its
        /// text and its colour.
        /// </summary>
        private static T Bind<T>(T target, BindableProperty property, BindingBase binding) where T : BindableObject
        {
            // The binding resolves against the cell's BindingContext, which is each week's row
            // item.
            target.SetBinding(property, binding);
            return target;
        }

        /// <summary>
        /// Looks the key up in the page's own resources first, then in the application's. Returns
        /// null when neither dictionary has the key or the entry found is not an IValueConverter,
        /// so the binding it goes into then gets no converter.
        /// </summary>
        private IValueConverter GetConverter(string key)
        {
            object converter = null;
            // A null page Resources skips straight to the application lookup instead of throwing.
            if (Resources == null || !Resources.TryGetValue(key, out converter))
            {
                // Application.Current or its Resources can be null, for example while the app is
                // still starting, so both are checked before the lookup.
                if (Application.Current != null && Application.Current.Resources != null)
                    Application.Current.Resources.TryGetValue(key, out converter);
            }
            // The "as" cast yields null instead of throwing when the resource exists but is of
            // another type.
            return converter as IValueConverter;
        }
    }
}
