/*
 * Shows a translucent overlay with a centered activity indicator while the binding context's
 * Working value is true.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace S9MobileViewApp.Pages
{
    public class Espera : ContentView
    {
        public ActivityIndicator Indicator { get; } = new ActivityIndicator();
        public Espera()
        {
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            BackgroundColor = Color.FromHex("#50000000");
            if (Device.OS == TargetPlatform.Android)
                Opacity = 1;
            else
                Opacity = 0.7;
            // On Windows the indicator keeps its default layout options rather than being
            // centered.
            if (Device.OS != TargetPlatform.Windows)
            {
                Indicator.VerticalOptions = LayoutOptions.Center;
                Indicator.HorizontalOptions = LayoutOptions.Center;
            }
            Content = Indicator;

            // Resolved against the inherited BindingContext, so that object must expose a Working
            // property.
            SetBinding(IsVisibleProperty, new Binding("Working"));
            // An explicit source makes the indicator follow this overlay's IsVisible instead of
            // the BindingContext.
            Indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(IsVisible), source: this));
            Indicator.SetBinding(IsVisibleProperty, new Binding(nameof(IsVisible), source: this));
        }
    }
}
