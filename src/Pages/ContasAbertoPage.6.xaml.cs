using Xamarin.Forms;

namespace S9MobileViewApp.Pages
{
    public partial class ContasAbertoPage : ContentPage
    {
        /// <summary>
        /// Builds the group header cell for the grouped accounts list. Both layouts are created for
        /// every header and OnIdiom visibility picks one, so each idiom shows exactly one header
        /// row.
        /// </summary>
        internal static DataTemplate CreateGroupHeaderTemplate()
        {
            // The factory runs once per realized header cell, so every label and binding here is
            // created fresh per cell and nothing is shared between groups.
            return new DataTemplate(() =>
            {
				// Wide header for tablet and desktop. Its IsVisible must stay the inverse of the
				// phone ContentView below, or both headers would show at once or none would.
				var relativeLayout = new Grid
                {
                    BackgroundColor =new Color(0.698039217, 0.784313738, 0.803921580, 1),
                    IsVisible= new OnIdiom<bool>
                    {
                        Phone = false,
						Tablet = true,
                        Desktop = true
                    }                   
                };

				// The star column takes the remaining width and the Auto column sizes to content.
				// The header stack spans both columns.
				relativeLayout.ColumnDefinitions.Add(new ColumnDefinition());
				relativeLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				relativeLayout.RowDefinitions.Add (new RowDefinition());
				// A second row of fixed height 1 is defined, but nothing is placed in it.
				relativeLayout.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1) });

				var _DataCab = new Label{
					FontSize = new OnIdiom<double> {
                        Phone = 13,
                        Tablet = 14,
                        Desktop = 18
                    },
					TextColor= new Color(0.301960796, 0.478431374, 0.521568656, 1),					
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(0, 0, 10, 0),						
				};
				// Bindings resolve against the group, so the paths start at Key. The group key
				// must expose Data and Filiais with Codigo and Nome. The date shows day first,
				// e.g. 05/03/2024.
				_DataCab.SetBinding(Label.TextProperty, new Binding("Key.Data", stringFormat: "{0:dd/MM/yyyy}"));

				var _CodigoCab = new Label{
					FontSize = new OnIdiom<double> {
                        Phone = 13,
                        Tablet = 14,
                        Desktop = 18
                    },
					TextColor= new Color(0.121568628, 0.317647070, 0.364705890, 1),
					VerticalOptions = LayoutOptions.Center,
				};
				_CodigoCab.SetBinding(Label.TextProperty, new Binding("Key.Filiais.Codigo"));

				// The name has a fixed width and tail truncation, so a long branch name ends in an
				// ellipsis instead of pushing the row wider.
				var _NomeCab = new Label{
					FontSize = new OnIdiom<double> {
                        Phone = 13,
                        Tablet = 14,
                        Desktop = 18
                    },
					TextColor= new Color(0.301960796, 0.478431374, 0.521568656, 1),					
					VerticalOptions = LayoutOptions.Center,
					LineBreakMode = LineBreakMode.TailTruncation,
					WidthRequest = new OnIdiom<int> {
                        Phone = 180,
                        Tablet = 400,
                        Desktop = 400
                    }							
				};
				_NomeCab.SetBinding(Label.TextProperty, new Binding("Key.Filiais.Nome"));

				var _Vencimentoncab = new StackLayout()
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Fill,					
					Margin = new Thickness(10, 10, 0, 3),
					Children = 
					{						
						new Label{
							Text = "Venc:",
							TextColor= new Color(0.121568628, 0.317647070, 0.364705890, 1),
							VerticalOptions = LayoutOptions.Center,
							Margin = new Thickness(0, 0, 0, 0),
							FontSize = new OnIdiom<double> {
                                Phone = 13,
                                Tablet = 14,
                                Desktop = 18
                            },
						},
						_DataCab,
						_CodigoCab,
						_NomeCab
					}
				};

				// The fixed width keeps the date column the same width in every phone header, so
				// the branch column lines up from group to group.
				var _DataF = new Label{
                    FontSize = new OnIdiom<double> {
                        Phone = 13,
                        Tablet = 14,
                        Desktop = 18
                    },
                    TextColor= new Color(0.301960796, 0.478431374, 0.521568656, 1),					
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 0, 0),
                    WidthRequest = new OnIdiom<int> {
                        Phone = 100,
                        Tablet = 120,
                        Desktop = 120
                    }	
                };
				_DataF.SetBinding(Label.TextProperty, new Binding("Key.Data", stringFormat: "{0:dd/MM/yyyy}"));

                var _VencimentocabF = new StackLayout()
                {
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Children = 
                    {						
                        new Label{
                            Text = "Vencimento",
                            TextColor= new Color(0.0705882385, 0.2235294133, 0.26274511218, 1),
                            VerticalOptions = LayoutOptions.Center,
                            Margin = new Thickness(0, 0, 0, 0),
                            FontSize =new OnIdiom<double> {
                                Phone = 11,
                                Tablet = 12,
                                Desktop = 12
                            },
                        },
                        _DataF
                    }
                };

				var _CodigoF = new Label{
					FontSize = new OnIdiom<double> {
                        Phone = 11,
                        Tablet = 12,
                        Desktop = 12
                    },
					TextColor= new Color(0.0705882385, 0.2235294133, 0.26274511218, 1),
					VerticalOptions = LayoutOptions.Center
				};
				_CodigoF.SetBinding(Label.TextProperty, new Binding("Key.Filiais.Codigo"));

				// There is no WidthRequest here. The parent's FillAndExpand lets the name take the
				// leftover phone width before it truncates.
				var _NomeF = new Label{
					FontSize =new OnIdiom<double> {
                        Phone = 13,
                        Tablet = 14,
                        Desktop = 18
                    },
					TextColor= new Color(0.301960796, 0.478431374, 0.521568656, 1),					
					VerticalOptions = LayoutOptions.Center,
					LineBreakMode = LineBreakMode.TailTruncation,
				};
				_NomeF.SetBinding(Label.TextProperty, new Binding("Key.Filiais.Nome"));

				var _NumeroCab = new StackLayout()
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.FillAndExpand,	
					Orientation = StackOrientation.Vertical,
					Margin = new Thickness(5, 0, 0, 0),
					Children = 
					{ 
						_CodigoF,
						_NomeF
					}
				};

				// Compact phone header. Code and name are stacked beside the due date so they fit
				// a narrow screen.
				var _Content = new ContentView
                {
					BackgroundColor = new Color(0.698039217, 0.784313738, 0.803921580, 1),
					IsVisible= new OnIdiom<bool>
                    {
                        Phone = true,
						Tablet = false,
                        Desktop = false
                    },
					Content = new StackLayout
					{
						Orientation = StackOrientation.Horizontal,
						HorizontalOptions = LayoutOptions.FillAndExpand,	
						VerticalOptions = LayoutOptions.Center,
						Margin = new Thickness(5, 0, 0, 0),
						Children = 
						{ 
							_VencimentocabF,
							_NumeroCab
						}
                    }
                };

                relativeLayout.Children.Add(_Vencimentoncab);
                // The span covers both columns so the header stack can use the full row width.
                Grid.SetColumnSpan(_Vencimentoncab, 2);

                // Both layouts overlap in one cell of this grid, which is fine because only one is
                // visible per idiom.
                var cellLayout = new Grid();
                cellLayout.Children.Add(relativeLayout);
                cellLayout.Children.Add(_Content);

                return new ViewCell
				{
					View = cellLayout
				};
            });
        }
    }
}
