using Xamarin.Forms;

namespace S9MobileViewApp.Pages {
	public partial class VendasHojePage : ContentPage {
		/// <summary>
		/// Builds one row of the sales list: a two-row grid holding the details on top and a 1-unit
		/// divider below. Returns a fresh ViewCell on every call, so no views are shared between
		/// rows.
		/// </summary>
		private object LoadDataTemplate ()
		{
			var view_t = new ViewCell ();
			var mainGrid_t = new Grid ();
			var grid1_t = new Grid ();
			var row0Def_t = new RowDefinition ();
			var row1Def_t = new RowDefinition ();
			var gridLineView_t = new Grid ();
			var col0Def_t = new ColumnDefinition ();
			var col1Def_t = new ColumnDefinition ();
			var row0Def_t1 = new RowDefinition ();
			var row1Def_t1 = new RowDefinition ();
			var row2Def_t = new RowDefinition ();
			var stackLayout_t = new StackLayout ();
			var lblCliFor_t = new Label ();
			var lblCodCliFor_t = new Label ();
			var stackLayout_t1 = new StackLayout ();
			var lblSeq_t = new Label ();
			var lblSequencia_t = new Label ();
			var stackLayout_t2 = new StackLayout ();
			var lblCifrao_t = new Label ();
			var lblPrecoTotal_t = new Label ();
			var lbl_t = new Label ();
			mainGrid_t.SetValue (View.MarginProperty, new Thickness (10d, 0d));
			mainGrid_t.RowDefinitions.Add (row0Def_t);
			// The second main row is fixed at 1 unit high so the divider never grows with content;
			// the first row keeps the default star height and takes the rest.
			row1Def_t.SetValue (RowDefinition.HeightProperty, new GridLength (1d));
			mainGrid_t.RowDefinitions.Add (row1Def_t);
			// The 9-unit top margin separates each row's text from the divider of the row above.
			grid1_t.SetValue (View.MarginProperty, new Thickness (0d, 9d, 0d, 0d));
			// Two equal star columns split the width 50/50, e.g. 160 and 160 on a 320-unit cell
			// after the 10-unit side margins.
			col0Def_t.SetValue (ColumnDefinition.WidthProperty, new GridLength (1d, GridUnitType.Star));
			grid1_t.ColumnDefinitions.Add (col0Def_t);
			col1Def_t.SetValue (ColumnDefinition.WidthProperty, new GridLength (1d, GridUnitType.Star));
			grid1_t.ColumnDefinitions.Add (col1Def_t);
			grid1_t.RowDefinitions.Add (row0Def_t1);
			row1Def_t1.SetValue (RowDefinition.HeightProperty, GridLength.Auto);
			grid1_t.RowDefinitions.Add (row1Def_t1);
			row2Def_t.SetValue (RowDefinition.HeightProperty, GridLength.Auto);
			grid1_t.RowDefinitions.Add (row2Def_t);
			stackLayout_t.SetValue (StackLayout.OrientationProperty, StackOrientation.Horizontal);
			stackLayout_t.SetValue (Grid.ColumnProperty, 0);
			// Spans both columns so the name and code line can use the full width instead of half.
			stackLayout_t.SetValue (Grid.ColumnSpanProperty, 2);
			stackLayout_t.SetValue (View.HorizontalOptionsProperty, LayoutOptions.Start);
			stackLayout_t.SetValue (View.MarginProperty, new Thickness (0d, 0d, 0d, 0d));
			stackLayout_t.SetValue (View.VerticalOptionsProperty, LayoutOptions.Start);
			lblCliFor_t.SetBinding (Label.TextProperty, new Binding ("Nome_Cli_For"));
			lblCliFor_t.SetValue (Label.VerticalTextAlignmentProperty, TextAlignment.Center);
			lblCliFor_t.SetValue (Label.TextColorProperty, new Color (0.4000000059604645d, 0.4000000059604645d, 0.4000000059604645d, 1d));
			lblCliFor_t.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
			lblCliFor_t.SetValue (Label.FontSizeProperty, 12d);
			lblCliFor_t.SetValue (Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
			// The fixed 200-unit width with tail truncation keeps a long customer name from
			// pushing the code off screen; the code label follows right after it.
			lblCliFor_t.SetValue (VisualElement.WidthRequestProperty, 200d);
			stackLayout_t.Children.Add (lblCliFor_t);
			lblCodCliFor_t.SetBinding (Label.TextProperty, new Binding ("Codigo_Cli_For"));
			lblCodCliFor_t.SetValue (Label.VerticalTextAlignmentProperty, TextAlignment.Center);
			lblCodCliFor_t.SetValue (Label.TextColorProperty, new Color (0.20000000298023224d, 0.20000000298023224d, 0.20000000298023224d, 1d));
			lblCodCliFor_t.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
			lblCodCliFor_t.SetValue (Label.LineBreakModeProperty, LineBreakMode.WordWrap);
			lblCodCliFor_t.SetValue (View.VerticalOptionsProperty, LayoutOptions.Center);
			lblCodCliFor_t.SetValue (View.HorizontalOptionsProperty, LayoutOptions.Start);
			lblCodCliFor_t.SetValue (Label.FontSizeProperty, 12d);
			stackLayout_t.Children.Add (lblCodCliFor_t);
			grid1_t.Children.Add (stackLayout_t);
			stackLayout_t1.SetValue (StackLayout.OrientationProperty, StackOrientation.Horizontal);
			stackLayout_t1.SetValue (Grid.ColumnProperty, 0);
			stackLayout_t1.SetValue (View.HorizontalOptionsProperty, LayoutOptions.Start);
			// Row 1 holds the sequence on the left and the total on the right; row 2 holds the
			// price table name.
			stackLayout_t1.SetValue (Grid.RowProperty, 1);
			stackLayout_t1.SetValue (View.VerticalOptionsProperty, LayoutOptions.Center);
			lblSeq_t.SetValue (Label.TextProperty, "Seq:");
			lblSeq_t.SetValue (Label.VerticalTextAlignmentProperty, TextAlignment.Center);
			lblSeq_t.SetValue (Label.TextColorProperty, new Color (0.6666666865348816d, 0.6666666865348816d, 0.6666666865348816d, 1d));
			lblSeq_t.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
			lblSeq_t.SetValue (Label.FontSizeProperty, 12d);
			stackLayout_t1.Children.Add (lblSeq_t);
			lblSequencia_t.SetBinding (Label.TextProperty, new Binding ("Sequencia"));
			lblSequencia_t.SetValue (Label.VerticalTextAlignmentProperty, TextAlignment.Center);
			lblSequencia_t.SetValue (Label.TextColorProperty, new Color (0.4000000059604645d, 0.4000000059604645d, 0.4000000059604645d, 1d));
			lblSequencia_t.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
			lblSequencia_t.SetValue (Label.LineBreakModeProperty, LineBreakMode.WordWrap);
			lblSequencia_t.SetValue (View.VerticalOptionsProperty, LayoutOptions.Center);
			lblSequencia_t.SetValue (View.HorizontalOptionsProperty, LayoutOptions.Start);
			lblSequencia_t.SetValue (Label.FontSizeProperty, 12d);
			lblSequencia_t.SetValue (View.MarginProperty, new Thickness (0d, 0d, 0d, 0d));
			stackLayout_t1.Children.Add (lblSequencia_t);
			grid1_t.Children.Add (stackLayout_t1);
			stackLayout_t2.SetValue (StackLayout.OrientationProperty, StackOrientation.Horizontal);
			stackLayout_t2.SetValue (Grid.ColumnProperty, 1);
			// End alignment inside column 1 keeps the amount flush with the right edge whatever
			// its length.
			stackLayout_t2.SetValue (View.HorizontalOptionsProperty, LayoutOptions.End);
			stackLayout_t2.SetValue (Grid.RowProperty, 1);
			stackLayout_t2.SetValue (View.VerticalOptionsProperty, LayoutOptions.Center);
			lblCifrao_t.SetValue (Label.TextProperty, "R$");
			lblCifrao_t.SetValue (Label.VerticalTextAlignmentProperty, TextAlignment.Center);
			lblCifrao_t.SetValue (Label.TextColorProperty, new Color (0.20000000298023224d, 0.4117647111415863d, 0.11764705926179886d, 1d));
			lblCifrao_t.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.Center);
			lblCifrao_t.SetValue (Label.FontSizeProperty, 12d);
			stackLayout_t2.Children.Add (lblCifrao_t);
			// Binds to an already formatted string, so this label applies no number format of its
			// own; the "R$" prefix is a separate label.
			lblPrecoTotal_t.SetBinding (Label.TextProperty, new Binding ("Preco_Final_Somado_Formatado"));
			lblPrecoTotal_t.SetValue (Label.VerticalTextAlignmentProperty, TextAlignment.Center);
			lblPrecoTotal_t.SetValue (Label.TextColorProperty, new Color (0.545098066329956d, 0.7647058963775635d, 0.29019609093666077d, 1d));
			lblPrecoTotal_t.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
			lblPrecoTotal_t.SetValue (Label.LineBreakModeProperty, LineBreakMode.WordWrap);
			lblPrecoTotal_t.SetValue (View.VerticalOptionsProperty, LayoutOptions.Center);
			lblPrecoTotal_t.SetValue (View.HorizontalOptionsProperty, LayoutOptions.Start);
			lblPrecoTotal_t.SetValue (Label.FontSizeProperty, 12d);
			stackLayout_t2.Children.Add (lblPrecoTotal_t);
			grid1_t.Children.Add (stackLayout_t2);
			lbl_t.SetBinding (Label.TextProperty, new Binding ("Nome_Tabela_Preco"));
			lbl_t.SetValue (Label.VerticalTextAlignmentProperty, TextAlignment.Center);
			lbl_t.SetValue (View.MarginProperty, new Thickness (0d, 0d, 0d, 0d));
			lbl_t.SetValue (Label.TextColorProperty, new Color (0.20000000298023224d, 0.20000000298023224d, 0.20000000298023224d, 1d));
			lbl_t.SetValue (Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
			lbl_t.SetValue (Label.LineBreakModeProperty, LineBreakMode.WordWrap);
			lbl_t.SetValue (View.VerticalOptionsProperty, LayoutOptions.Center);
			lbl_t.SetValue (View.HorizontalOptionsProperty, LayoutOptions.Start);
			lbl_t.SetValue (Label.FontSizeProperty, 12d);
			// Only column 0 is set, with no span, so the price table name is limited to the left
			// half and wraps there.
			lbl_t.SetValue (Grid.ColumnProperty, 0);
			lbl_t.SetValue (Grid.RowProperty, 2);
			grid1_t.Children.Add (lbl_t);
			mainGrid_t.Children.Add (grid1_t);
			// The height request matches the 1-unit row height set for the second main row; the
			// two must stay equal or the divider gets clipped or padded.
			gridLineView_t.SetValue (VisualElement.HeightRequestProperty, 1d);
			// The divider is drawn through the grid's background colour, so it is visible only
			// where it contrasts with the list behind it.
			gridLineView_t.SetValue (VisualElement.BackgroundColorProperty, new Color (1d, 1d, 1d, 1d));
			// Row 1 is the fixed 1-unit row, placing the divider under the content grid, which
			// defaults to row 0.
			gridLineView_t.SetValue (Grid.RowProperty, 1);
			mainGrid_t.Children.Add (gridLineView_t);
			view_t.View = mainGrid_t;
			return view_t;
		}
	}
}
