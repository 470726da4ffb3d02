using Xamarin.Forms;
namespace S9MobileViewApp.Pages
{	
	public partial class DevolucoesHojePage : ContentPage
	{	
		public DevolucoesHojePage ()
		{
			InitializeComponent ();
		}
		/// <summary>
		/// Builds the group-header cell: the code, a dash and the name side by side on a tinted
		/// row. The lambda runs once per cell the list creates, so each header gets its own grid
		/// and labels.
		/// </summary>
		private DataTemplate LoadDataTemplate()
        {
			return new DataTemplate (() => {
                Grid grid = new Grid();
                grid.BackgroundColor = Color.FromHex ("B2C8CD");
                var columnDefinition1 = new ColumnDefinition();
                var columnDefinition2 = new ColumnDefinition();
                
                grid.ColumnDefinitions.Add(columnDefinition1);

                // The second column sizes to its content; the first keeps the default star width
                // and takes the rest.
                columnDefinition2.Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto");
                grid.ColumnDefinitions.Add(columnDefinition2);

                var rowDefinition1 = new RowDefinition();
                grid.RowDefinitions.Add(rowDefinition1);

                var rowDefinition2 = new RowDefinition();
                // A one-unit second row under the header text; nothing is placed in it, so it only
                // adds that height.
                rowDefinition2.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("1");
                grid.RowDefinitions.Add(rowDefinition2);

                var stackLayout = new StackLayout();
                // Spans both columns so the labels can use the full row width.
                Grid.SetColumnSpan(stackLayout, 2);
                stackLayout.Margin = new Thickness(10, 10, 0, 0);
                stackLayout.Orientation = StackOrientation.Horizontal;
                stackLayout.HorizontalOptions = LayoutOptions.Start;
                stackLayout.VerticalOptions = LayoutOptions.Fill;

                Label label1 = new Label();
                // Binds through Key, so the binding context must be a group whose Key has Codigo
                // and Nome.
                label1.SetBinding(Label.TextProperty, new Binding("Key.Codigo", BindingMode.Default, null, null));
                label1.TextColor = Color.FromHex ("4D7A85");
                label1.VerticalOptions = LayoutOptions.Center;
                
                label1.FontSize = new OnIdiom<double> { Phone = 13, Tablet = 14, Desktop = 18 };
                stackLayout.Children.Add(label1);

                Label label2 = new Label();
                label2.Text = "-";
                label2.TextColor = Color.FromHex ("4D7A85");
                label2.VerticalOptions = LayoutOptions.Center;
                label2.FontSize = new OnIdiom<double> { Phone = 13, Tablet = 14, Desktop = 18 };
                stackLayout.Children.Add(label2);

                Label label3 = new Label();
                label3.SetBinding(Label.TextProperty, new Binding("Key.Nome", BindingMode.Default, null, null));
                label3.TextColor = Color.FromHex ("4D7A85");
                label3.VerticalOptions = LayoutOptions.Center;
                label3.LineBreakMode = LineBreakMode.TailTruncation;
                // Fixed width so a long name truncates at the tail instead of pushing the row
                // wider.
                label3.WidthRequest = new OnIdiom<double> { Phone = 200, Tablet = 500, Desktop = 500 };
                label3.FontSize = new OnIdiom<double> { Phone = 13, Tablet = 14, Desktop = 18 };
                stackLayout.Children.Add(label3);


                grid.Children.Add(stackLayout);

                return new ViewCell { View = grid };
			});
		}
	}
}
