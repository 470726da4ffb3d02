// Stand-in for Syncfusion's SfChart for Xamarin.Forms (a chart renderer no registry serves here):
// plain bindable objects that keep the values the pages set; the series keep their ItemsSource
// and X/Y paths and take the chart's binding context, so a host can read the points.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    /// <summary>
    /// Unlike Syncfusion's SfChart, which draws its series, axes and legend, this View renders
    /// nothing. It only stores what is set on it and passes its binding context to each series,
    /// both when the series is added and whenever its own context changes.
    /// </summary>
    public class SfChart : View
    {
        public SfChart()
        {
            Series.CollectionChanged += (o, e) =>
            {
                foreach (BindableObject serie in e.NewItems ?? new ChartSeries[0])
                    SetInheritedBindingContext(serie, BindingContext);
            };
        }

        public ObservableCollection<ChartBehavior> ChartBehaviors { get; } = new ObservableCollection<ChartBehavior>();

        public ObservableCollection<ChartSeries> Series { get; } = new ObservableCollection<ChartSeries>();

        public ChartAxis PrimaryAxis { get; set; }

        public ChartAxis SecondaryAxis { get; set; }

        public ChartLegend Legend { get; set; }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var serie in Series)
                SetInheritedBindingContext(serie, BindingContext);
        }
    }

    public class ChartLegend : BindableObject
    {
    }

    public class ChartBehavior : BindableObject
    {
    }

    public class ChartTooltipBehavior : ChartBehavior
    {
        public static readonly BindableProperty DurationProperty = BindableProperty.Create(nameof(Duration), typeof(double), typeof(ChartTooltipBehavior), 2d);

        public double Duration
        {
            get { return (double)GetValue(DurationProperty); }
            set { SetValue(DurationProperty, value); }
        }
    }

    public class ChartAxisLabelEventArgs : EventArgs
    {
        public string LabelContent { get; set; }
    }

    public class ChartAxisLabelStyle : BindableObject
    {
        public Thickness Margin { get; set; }

        public string LabelFormat { get; set; }
    }

    public abstract class ChartAxis : BindableObject
    {
        public event EventHandler<ChartAxisLabelEventArgs> LabelCreated;

        public bool IsInversed { get; set; }

        public double LabelRotationAngle { get; set; }

        public double Interval { get; set; }

        public ChartAxisLabelStyle LabelStyle { get; set; } = new ChartAxisLabelStyle();

        /// <summary>The text a host shows for one label, after the LabelCreated handlers.</summary>
        public string CriarRotulo(string texto)
        {
            var e = new ChartAxisLabelEventArgs { LabelContent = texto };
            LabelCreated?.Invoke(this, e);
            return e.LabelContent;
        }
    }

    public class CategoryAxis : ChartAxis
    {
    }

    public class NumericalAxis : ChartAxis
    {
    }

    public enum LabelContent { YValue, Percentage }

    public enum ChartColorPalette { Metro, Custom, Natural, Pastel }

    public class ChartColorModel : BindableObject
    {
        public ChartColorPalette Palette { get; set; }

        public IList<Color> CustomBrushes { get; set; } = new List<Color>();
    }

    public class ChartDataMarker : BindableObject
    {
        public bool ShowLabel { get; set; }

        public LabelContent LabelContent { get; set; }

        public DataTemplate LabelTemplate { get; set; }
    }

    public abstract class ChartSeries : BindableObject
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ChartSeries), null);

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// XBindingPath and the other series settings from here on are plain properties in this
        /// stub, so they cannot take a data binding, unlike Syncfusion, where they are bindable
        /// properties.
        /// </summary>
        public string XBindingPath { get; set; }

        public string Label { get; set; }

        public Color Color { get; set; }

        public bool EnableTooltip { get; set; }

        public DataTemplate TooltipTemplate { get; set; }

        public ChartColorModel ColorModel { get; set; }

        public ChartDataMarker DataMarker { get; set; }
    }

    public abstract class XyDataSeries : ChartSeries
    {
        public string YBindingPath { get; set; }
    }

    public class BarSeries : XyDataSeries
    {
    }

    public class ColumnSeries : XyDataSeries
    {
        public Color StrokeColor { get; set; }
    }
}
