using Xamarin.Forms;

namespace S9MobileViewApp.Pages
{
    public partial class ContasQuitadasPage : ContentPage
    {
        /// <summary>
        /// Builds the header cell for one group of paid bills; bindings start at "Key", so the
        /// group object must expose Key.Data and Key.Filiais. Both layouts are always built, and
        /// OnIdiom visibility shows only one per device.
        /// </summary>
        private ViewCell CreateGroupHeaderCell()
        {
            var headerColor = Color.FromRgb(178, 200, 205);
            var labelColor = Color.FromRgb(31, 81, 93);
            var valueColor = Color.FromRgb(77, 122, 133);
            var smallLabelColor = Color.FromRgb(18, 57, 67);

            // Tablet / desktop layout
            var wideGrid = new Grid
            {
                BackgroundColor = headerColor,
                IsVisible = new OnIdiom<bool> { Phone = false, Tablet = true, Desktop = true }
            };
            wideGrid.ColumnDefinitions.Add(new ColumnDefinition());
            wideGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            wideGrid.RowDefinitions.Add(new RowDefinition());
            // A second row fixed at 1 unit high; nothing is placed in it here, so it only adds
            // that height below the content row.
            wideGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

            var wideRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Fill,
                Margin = new Thickness(10, 10, 0, 3)
            };
            // Spans both columns so the row is not squeezed into the first column by the
            // Auto-width second column.
            Grid.SetColumnSpan(wideRow, 2);

            var wideDueCaption = new Label
            {
                Text = "Venc:",
                TextColor = labelColor,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                FontSize = new OnIdiom<double> { Phone = 13, Tablet = 14, Desktop = 18 }
            };
            wideRow.Children.Add(wideDueCaption);

            var wideDueDate = new Label
            {
                TextColor = valueColor,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 10, 0),
                FontSize = new OnIdiom<double> { Phone = 13, Tablet = 14, Desktop = 18 }
            };
            // The format applies only if Key.Data is a DateTime; a string value would be shown
            // unformatted. Phone and wide layouts use the same format, so change both together.
            wideDueDate.SetBinding(Label.TextProperty, "Key.Data", stringFormat: "{0:dd/MM/yyyy}");
            wideRow.Children.Add(wideDueDate);

            var wideBranchCode = new Label
            {
                TextColor = labelColor,
                VerticalOptions = LayoutOptions.Center,
                FontSize = new OnIdiom<double> { Phone = 13, Tablet = 14, Desktop = 18 }
            };
            wideBranchCode.SetBinding(Label.TextProperty, "Key.Filiais.Codigo");
            wideRow.Children.Add(wideBranchCode);

            var wideBranchName = new Label
            {
                TextColor = valueColor,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                WidthRequest = new OnIdiom<double> { Phone = 180, Tablet = 400, Desktop = 400 },
                FontSize = new OnIdiom<double> { Phone = 13, Tablet = 14, Desktop = 18 }
            };
            wideBranchName.SetBinding(Label.TextProperty, "Key.Filiais.Nome");
            wideRow.Children.Add(wideBranchName);

            wideGrid.Children.Add(wideRow);

            // Phone layout
            var phoneView = new ContentView
            {
                BackgroundColor = headerColor,
                IsVisible = new OnIdiom<bool> { Phone = true, Tablet = false, Desktop = false }
            };

            var phoneRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5, 0, 0, 0)
            };

            var dueColumn = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Vertical
            };

            var phoneDueCaption = new Label
            {
                Text = "Vencimento",
                TextColor = smallLabelColor,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                FontSize = new OnIdiom<double> { Phone = 11, Tablet = 12, Desktop = 12 }
            };
            dueColumn.Children.Add(phoneDueCaption);

            var phoneDueDate = new Label
            {
                TextColor = valueColor,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                FontSize = new OnIdiom<double> { Phone = 13, Tablet = 14, Desktop = 18 },
                WidthRequest = new OnIdiom<double> { Phone = 100, Tablet = 120, Desktop = 120 }
            };
            phoneDueDate.SetBinding(Label.TextProperty, "Key.Data", stringFormat: "{0:dd/MM/yyyy}");
            dueColumn.Children.Add(phoneDueDate);

            phoneRow.Children.Add(dueColumn);

            var branchColumn = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(5, 0, 0, 0)
            };

            var phoneBranchCode = new Label
            {
                TextColor = smallLabelColor,
                VerticalOptions = LayoutOptions.Center,
                FontSize = new OnIdiom<double> { Phone = 11, Tablet = 12, Desktop = 12 }
            };
            phoneBranchCode.SetBinding(Label.TextProperty, "Key.Filiais.Codigo");
            branchColumn.Children.Add(phoneBranchCode);

            var phoneBranchName = new Label
            {
                TextColor = valueColor,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                FontSize = new OnIdiom<double> { Phone = 13, Tablet = 14, Desktop = 18 }
            };
            phoneBranchName.SetBinding(Label.TextProperty, "Key.Filiais.Nome");
            branchColumn.Children.Add(phoneBranchName);

            phoneRow.Children.Add(branchColumn);

            phoneView.Content = phoneRow;

            // Both layouts sit in the same cell of one grid; only IsVisible keeps them from
            // drawing over each other, so any new idiom must set exactly one of them visible.
            var rootGrid = new Grid();
            rootGrid.Children.Add(wideGrid);
            rootGrid.Children.Add(phoneView);

            return new ViewCell { View = rootGrid };
        }
    }
}
