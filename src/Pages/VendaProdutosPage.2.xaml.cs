using S9MobileViewApp.Parametros;
using S9MobileViewApp.UI;
using FFImageLoading.Forms;
using S9MobileViewApp.Pages.Templates;
using Xamarin.Forms;

namespace S9MobileViewApp.Pages
{
    public partial class VendaProdutosPage : ContentPage
    {
		/// <summary>
		/// Builds one list row per sold product, returned as a ViewCell so a ListView can use it as
		/// its item template; the return type is object, so callers must cast or wrap it.
		/// </summary>
		object LoadDataTemplate() 
		{
			// WidthRequest 210 with tail truncation keeps a long product name from pushing the
			// code label off the row, since both share one horizontal stack.
			var nomeLabel = new Label
			{
				VerticalTextAlignment=TextAlignment.Start,
				TextColor=Color.FromRgb(102,102,102),
				HorizontalTextAlignment=TextAlignment.Start,
				FontSize=12,
				LineBreakMode=LineBreakMode.TailTruncation,
				WidthRequest=210
			};
			// Binding paths are plain strings, so a renamed property on the item type leaves the
			// label blank instead of failing to compile.
			nomeLabel.SetBinding(Label.TextProperty, "Nome_Completo");

			var codigoLabel = new Label
			{
				VerticalTextAlignment=TextAlignment.Start,
				TextColor=Color.FromRgb(51,51,51),
				HorizontalTextAlignment=TextAlignment.Start,
				LineBreakMode=LineBreakMode.WordWrap,
				VerticalOptions=LayoutOptions.Center,
				HorizontalOptions=LayoutOptions.Start,
				FontSize=12
			};
			codigoLabel.SetBinding(Label.TextProperty, "Codigo_Completo");

			var descontoLabel = new Label
			{
				VerticalTextAlignment=TextAlignment.Center,
				TextColor=Color.FromRgb(102,102,102),
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode=LineBreakMode.WordWrap,
				VerticalOptions=LayoutOptions.Center,
				HorizontalOptions=LayoutOptions.Start,
				FontSize=12
			};
			descontoLabel.SetBinding(Label.TextProperty, "Desconto_Formatado");

			var quantidadeLabel = new Label
			{
				VerticalTextAlignment=TextAlignment.Center,
				TextColor=Color.FromRgb(170,170,170),
				HorizontalTextAlignment=TextAlignment.Center,
				FontSize=12
			};
			// The quantity is shown already formatted; this label applies no format of its own.
			quantidadeLabel.SetBinding(Label.TextProperty, "Quantidade_Formatada");

			var precoFinalLabel = new Label
			{
				VerticalTextAlignment=TextAlignment.Center,
				TextColor=Color.FromRgb(139,195,74),
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode=LineBreakMode.WordWrap,
				VerticalOptions=LayoutOptions.Center,
				HorizontalOptions=LayoutOptions.Start,
				FontSize=12
			};
			precoFinalLabel.SetBinding(Label.TextProperty, "Preco_Final_Formatado");

			var tabelaPrecoLabel = new Label
			{
				VerticalTextAlignment=TextAlignment.Center,
				Margin = new Thickness (0,0,0,0),
				TextColor=Color.FromRgb(51,51,51),
				HorizontalTextAlignment=TextAlignment.Start,
				LineBreakMode=LineBreakMode.WordWrap,
				VerticalOptions=LayoutOptions.Center,
				HorizontalOptions=LayoutOptions.Start,
				FontSize=12
			};
			tabelaPrecoLabel.SetBinding(Label.TextProperty, "Nome_Tabela_Preco");

			var precoUnitarioLabel = new Label
			{
				VerticalTextAlignment=TextAlignment.Center,
				TextColor=Color.FromRgb(155,191,231),
				HorizontalTextAlignment = TextAlignment.Start,
				LineBreakMode=LineBreakMode.WordWrap,
				VerticalOptions=LayoutOptions.Center,
				HorizontalOptions=LayoutOptions.Start,
				FontSize=12
			};
			precoUnitarioLabel.SetBinding(Label.TextProperty, "Preco_Unitario_Formatado");

			// The outer grid has two rows: the row content takes the remaining height and the
			// second row is fixed at 1 unit for the divider.
			return new ViewCell
			{
				View = new Grid
				{
					Margin = new Thickness (10,0),
					RowDefinitions =
					{
						new RowDefinition { },
						new RowDefinition { Height = 1 }
					},

					Children = {
						new Grid
						{
							// The top margin of 5 spaces each row from the divider of the row
							// above.
							Margin = new Thickness (0,5,0,0),
							RowDefinitions =
							{
								new RowDefinition { Height = GridLength.Auto },
								new RowDefinition { Height = GridLength.Auto },
								new RowDefinition { Height = GridLength.Auto }
							},
							Children = {
								new StackLayout
								{
									Orientation = StackOrientation.Horizontal,
									HorizontalOptions = LayoutOptions.Start,
									Margin = new Thickness (0,0,0,0),
									VerticalOptions = LayoutOptions.Start,
									Children = {
										nomeLabel,
										codigoLabel
									}
								},
								{
									new Grid()
									{
										// Two star columns split the width evenly: discount on the
										// left, and quantity with icon on the right.
										Margin = new Thickness (0,0,0,0),
										ColumnDefinitions = 
									    {
									        new ColumnDefinition { },
									        new ColumnDefinition { }
									    },

									    Children = {
											{
												new StackLayout
												{
													Orientation = StackOrientation.Horizontal,
													HorizontalOptions = LayoutOptions.Start,
													Children={
														new Label
														{
															Text="Desc.",
															VerticalTextAlignment=TextAlignment.Center,
															TextColor=Color.FromRgb(51,51,51),
											                HorizontalTextAlignment=TextAlignment.Center,
											                FontSize=12
														},
														descontoLabel
													}
												},
												0, 0
											},
											{
												new StackLayout{
													// End alignment pushes the quantity, the "x" and the
													// icon to the right edge of the second column.
													Orientation = StackOrientation.Horizontal,
													HorizontalOptions = LayoutOptions.End,
													Children={
														quantidadeLabel,
														new Label
														{
															Text="x",
															VerticalTextAlignment=TextAlignment.Center,
															TextColor=Color.FromRgb(102,102,102),
											                HorizontalTextAlignment=TextAlignment.Start,
											                FontSize=12,
														    LineBreakMode=LineBreakMode.WordWrap,
														    VerticalOptions=LayoutOptions.Center,
														    HorizontalOptions=LayoutOptions.Start,
															Margin = new Thickness (2,0,2,0)
														},
														new CachedImage
														{
															Source = "produtoazul.png",
											                WidthRequest=20,
											                HeightRequest=20,
															Margin = new Thickness (0,0,0,0),
											                VerticalOptions=LayoutOptions.Center,
											                HorizontalOptions=LayoutOptions.Center
														}
													}
												},
												1, 0
											}
										}
									},
									0, 1
								},
								{
									new Grid
									{
										 // Three equal columns: final price, price table name, and
										 // unit price.
										 Margin = new Thickness (0,0,0,0),
										ColumnDefinitions = 
									    {
									        new ColumnDefinition { },
									        new ColumnDefinition { },
									        new ColumnDefinition { }
									    },
										Children={
											{
												new StackLayout
												{
									                 Orientation = StackOrientation.Horizontal,
													 HorizontalOptions = LayoutOptions.Start,
									                 Margin = new Thickness (0,0,0,0),
													 Children={
														new Label 
														{
															Text = "R$",
															VerticalTextAlignment=TextAlignment.Center,
															TextColor=Color.FromRgb(51,105,30),
															HorizontalTextAlignment=TextAlignment.Center,
															FontSize=12
														},
														precoFinalLabel,
									                 }
												},
												0, 0
											},
											{ tabelaPrecoLabel, 1, 0 },
											{
												new StackLayout
												{
													// The unit price group is end-aligned so it lines up
													// on the right, under the quantity group above.
													Orientation = StackOrientation.Horizontal,
													Margin = new Thickness (0,0,0,0),
													HorizontalOptions=LayoutOptions.End,
													Children = {
														new Label
														{
															Text = "Unit. R$",
															VerticalTextAlignment=TextAlignment.Center,
															TextColor=Color.FromRgb(0,77,147),
															HorizontalTextAlignment=TextAlignment.Center,
															FontSize=12
														},
														precoUnitarioLabel
													}
												},
												2, 0
											}
										}
									},
									0, 2
								}
							}
						},
						{
							new Grid
							{
								// The divider is a grid with only a background colour; it sits in
								// the 1-unit row, so changing that row height changes the
								// divider's thickness.
								HeightRequest=1,
								BackgroundColor=new Color(1,1,1,1),
							},
							0, 1
						}

					}
				}
			};
		}
    }
}
