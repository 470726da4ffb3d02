using Xamarin.Forms;

namespace S9MobileViewApp.Pages
{
	public partial class VendasHojePage : ContentPage
	{
		#region Métodos - dataTemplates

		/// <summary>
		/// Builds the group-header cell. Its bindings read "Key.Codigo" and "Key.Nome", so the
		/// cell's binding context must be a group exposing a Key with Codigo and Nome.
		/// </summary>
		private DataTemplate LoadDataTemplate()
		{
			// The factory runs once per realized cell, so every header gets its own grid and
			// labels.
			return new DataTemplate( () =>
			{
				var viewCell = new ViewCell();

				var grid = new Grid()
				{
					BackgroundColor = Color.FromHex( "B2C8CD" ),
					HorizontalOptions = LayoutOptions.Fill,
					ColumnDefinitions =
					{
						new ColumnDefinition(),
						new ColumnDefinition()
						{
							Width = new GridLength( 1, GridUnitType.Auto )
						},
					},
					RowDefinitions =
					{
						new RowDefinition(),
						new RowDefinition()
						{
							Height = new GridLength( 1, GridUnitType.Absolute )
						},
					}
				};

				var layoutDados = new StackLayout()
				{
					Orientation = StackOrientation.Horizontal,
					HorizontalOptions = LayoutOptions.Fill,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness( 10, 6, 10, 0 )
				};

				// Spanning both columns lets the row content use the full width, including the
				// Auto-sized second column.
				Grid.SetColumnSpan( layoutDados, 2 );

				var labelCodigo = new Label()
				{
					TextColor = Color.FromHex( "183E47" ),
					VerticalOptions = LayoutOptions.Center,
					MinimumWidthRequest = 50,
					FontSize = new OnIdiom<double>()
					{
						Phone = 13,
						Tablet = 14,
						Desktop = 18
					},
				};

				labelCodigo.SetBinding( Label.TextProperty, "Key.Codigo" );
				layoutDados.Children.Add( labelCodigo );

				var labelHifen = new Label()
				{
					Text = "-",
					TextColor = Color.FromHex( "4D7A85" ),
					VerticalOptions = LayoutOptions.Center,
					FontSize = new OnIdiom<double>()
					{
						Phone = 13,
						Tablet = 14,
						Desktop = 18
					},
				};

				layoutDados.Children.Add( labelHifen );

				// A fixed width per idiom (270 on phone, 500 otherwise) makes TailTruncation cut
				// long names with an ellipsis.
				var labelNome = new Label()
				{
					TextColor = Color.FromHex( "4D7A85" ),
					VerticalOptions = LayoutOptions.Center,
					LineBreakMode = LineBreakMode.TailTruncation,
					WidthRequest = new OnIdiom<double>()
					{
						Phone = 270,
						Tablet = 500,
						Desktop = 500
					},
					FontSize = new OnIdiom<double>()
					{
						Phone = 13,
						Tablet = 14,
						Desktop = 18
					},
				};

				labelNome.SetBinding( Label.TextProperty, "Key.Nome" );
				layoutDados.Children.Add( labelNome );

				grid.Children.Add( layoutDados );

				viewCell.View = grid;

				return viewCell;
			} );
		}

		#endregion
	}
}
