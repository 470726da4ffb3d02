using FFImageLoading.Forms;
using S9MobileViewApp.Converters;
using S9MobileViewApp.Models;
using S9MobileViewApp.Pages.Templates;
using Xamarin.Forms;

namespace S9MobileViewApp.Pages
{
	public partial class ContasQuitadasPage : ContentPage
	{
		public ContasQuitadasPage ()
		{
			Title = "Contas quitadas";

			CustomListView Lista = new CustomListView ();
			Lista.ItemTemplate = new DataTemplate (() => {
				var Grid1 = new Grid ();
				{
					var RowDefinition1 = new RowDefinition { Height = GridLength.Auto };
					// This is a fixed 1-unit row that holds only the divider, so it does not grow
					// with content.
					var RowDefinition2 = new RowDefinition { Height = new GridLength (1, GridUnitType.Absolute) };

					Grid1.RowDefinitions.Add (RowDefinition1);
					Grid1.RowDefinitions.Add (RowDefinition2);

					var ColumnDefinition1 = new ColumnDefinition { Width = GridLength.Auto };
					var ColumnDefinition2 = new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) };

					Grid1.ColumnDefinitions.Add (ColumnDefinition1);
					Grid1.ColumnDefinitions.Add (ColumnDefinition2);

					// The fixed width keeps every visible badge the same size, whatever its text.
					var Grid2 = new Grid
					{
						WidthRequest = 100,
						Margin = new Thickness(0, 0, 0, -6),
					};
					Grid2.SetBinding (Grid.BackgroundColorProperty, "Tipo_Conta_Cores");
					{
						var Label1 = new Label
						{
							VerticalTextAlignment = TextAlignment.Center,
							TextColor = Color.FromRgba (255, 255, 255, 255),
							HorizontalTextAlignment = TextAlignment.Start,
							LineBreakMode = LineBreakMode.WordWrap,
							VerticalOptions = LayoutOptions.Center,
							HorizontalOptions = LayoutOptions.Center,
							FontSize = 14,
						};
						Label1.SetBinding (Label.TextProperty, "Tipo_Conta_Formatada");

						Grid2.Children.Add (Label1);
					}

					Grid1.Children.Add (Grid2, 0, 0);
					// The converter receives "R" as its parameter and returns the ValorTrue or
					// ValorFalse string. Column 0 sizes to its content, so when the badge is
					// hidden the column shrinks and the text column takes the full row width.
					Grid2.SetBinding (IsVisibleProperty, "Pagar_Receber", BindingMode.OneWay, new ConverterComparaValor () { ValorFalse = "False", ValorTrue = "True" }, "R");

					var Grid3 = new Grid { Margin = new Thickness(5, 9, 5, 0) };
					{
						var RowDefinition3 = new RowDefinition { Height = GridLength.Auto };
						var RowDefinition4 = new RowDefinition { Height = GridLength.Auto };

						Grid3.RowDefinitions.Add (RowDefinition3);
						Grid3.RowDefinitions.Add (RowDefinition4);

						var Grid5 = new Grid ();
						{
							var ColumnDefinition3 = new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) };
							var ColumnDefinition4 = new ColumnDefinition { Width = GridLength.Auto };

							Grid5.ColumnDefinitions.Add (ColumnDefinition3);
							Grid5.ColumnDefinitions.Add (ColumnDefinition4);

							var StackLayout2 = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness (0, 0, 0, 0) };
							StackLayout2.SetValue (Grid.ColumnProperty, 0);
							StackLayout2.SetValue (HorizontalOptionsProperty, LayoutOptions.Start);
							{
								var Label2 = new Label
								{
									VerticalTextAlignment = TextAlignment.Center,
									TextColor = Color.FromRgba (51, 51, 51, 255),
									HorizontalTextAlignment = TextAlignment.Start,
									FontSize = 14,
									LineBreakMode = LineBreakMode.WordWrap,
									VerticalOptions = LayoutOptions.Center,
									HorizontalOptions = LayoutOptions.Start,
								};
								Label2.SetBinding (Label.TextProperty, "Descricao");

								StackLayout2.Children.Add (Label2);
							}

							Grid5.Children.Add (StackLayout2, 0, 0);
						}

						var Grid4 = new Grid();
						Grid4.SetValue (Grid.RowProperty, 1);
						Grid4.ColumnDefinitions.Add (new ColumnDefinition ());
						// The two columns share the width 1 : 0.3, so the amount gets 0.3 / 1.3 ≈
						// 23% and the name ≈ 77%. On a 390-wide cell that is about 90 and 300.
						Grid4.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (0.3, GridUnitType.Star) });
						{
							var Label3 = new Label
							{
								VerticalTextAlignment = TextAlignment.Center,
								TextColor = Color.FromRgba (51, 105, 30, 255),
								HorizontalTextAlignment = TextAlignment.Start,
								FontSize = 14,
							};
							Label3.SetBinding(Label.TextProperty, "Nome_Cli_For");

							Grid4.Children.Add (Label3);

							var StackLayout4 = new StackLayout {
								Orientation = StackOrientation.Horizontal,
								Margin = new Thickness(0, 0, 0, 0),
								HorizontalOptions = LayoutOptions.End,
							};
							StackLayout4.SetValue (Grid.ColumnProperty, 1);
							{
								var Label5 = new Label
								{
									Text = "R$",
									VerticalTextAlignment = TextAlignment.Center,
									TextColor = Color.FromRgba (51, 105, 30, 255),
									HorizontalTextAlignment = TextAlignment.Center,
									FontSize = 14,
								};

								StackLayout4.Children.Add (Label5);

								var Label6 = new Label
								{
									VerticalTextAlignment = TextAlignment.Center,
									TextColor = Color.FromRgba (139, 195, 74, 255),
									HorizontalTextAlignment = TextAlignment.Start,
									FontSize = 14,
									LineBreakMode = LineBreakMode.WordWrap,
									VerticalOptions = LayoutOptions.Center,
									HorizontalOptions = LayoutOptions.Start
								};
								Label6.SetBinding (Label.TextProperty, "Valor_Quitado_Formatado");

								StackLayout4.Children.Add (Label6);

								// This Add overload sets no position, so the column comes from the
								// value set on StackLayout4 above.
								Grid4.Children.Add(StackLayout4);
							}
						}

						Grid3.Children.Add (Grid5, 0, 0);
						Grid3.Children.Add (Grid4, 0, 1);
					}

					var BoxView1 = new BoxView { HeightRequest = 1, BackgroundColor = Color.FromRgba (255, 255, 255, 255) };
					BoxView1.SetValue (Grid.RowProperty, 1);
					BoxView1.SetValue (Grid.ColumnProperty, 0);
					// The divider spans both columns, so it runs under the badge as well as the
					// text.
					BoxView1.SetValue (Grid.ColumnSpanProperty, 2);

					Grid1.Children.Add (BoxView1);
					Grid1.Children.Add (Grid3, 1, 0);
				}

				return new ViewCell { View = Grid1 };
			});
			// The constructor never sets BindingContext. The list stays empty until a context with
			// ListaContasQuitadas is assigned.
			Lista.SetBinding (ListView.ItemsSourceProperty, "ListaContasQuitadas", BindingMode.OneWay);

			Content = Lista;
		}
	}
}
