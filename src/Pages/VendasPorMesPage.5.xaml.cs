using System;
using System.Collections;
using System.Collections.Generic;
using S9MobileViewApp.Services;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using S9MobileLib.Model;
using S9MobileLib.Predictions;

namespace S9MobileViewApp.Pages
{
	public partial class VendasPorMesPage : ContentPage, IPageListaGrafico
	{
		public VendasPorMesPage ()
		{
			InitializeComponent ();
			modulo.exibeRodape (false);
			BarSeries barSeries = new BarSeries ();
			// The bound items need public "mes" and "valor" properties, read by name at runtime.
			barSeries.XBindingPath = "mes";
			barSeries.YBindingPath = "valor";
			this.chart1.Series.Add(barSeries);
			// The X axis shows month names rotated -90 degrees so they fit, and neither axis shows
			// trackball labels, so the trackball tooltip carries the values.
			this.chart1.PrimaryAxis = new CategoryAxis() { Title="Meses", LabelRotationAngle=-90D,ShowTrackballInfo=false };
			this.chart1.SecondaryAxis = new NumericalAxis() {Title="Valores da Venda",ShowTrackballInfo=false };

			chart1.Title = new ChartTitle ();
			// The year is read once at construction and does not change while the page stays open.
			chart1.Title.Text = "Venda por mes - " + DateTime.Now.Date.Year;

			barSeries.EnableAnimation = true;
			barSeries.Color = Color.FromHex("#5276b8");
			barSeries.EnableDataPointSelection = true;

			chart1.Behaviors.Add (new ChartTrackBallBehavior ());
		}

		/// <summary>
		/// Reads and writes the list control's source directly, so the list and any caller share
		/// one collection.
		/// </summary>
		public IList ItemsSource {
			set
			{
				lstSeris.ItemsSource = value;
			}
			get {
				return lstSeris.ItemsSource;
			}
		}

		public IList Lista{ set; get; }
	}
}
