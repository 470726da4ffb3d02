using Syncfusion.SfChart.XForms;
using Xamarin.Forms;

namespace S9MobileViewApp.Pages
{
    /// <summary>
    /// A report page that shows its data as a list or as a chart (Extensions.ToogleGrafico).
    /// </summary>
    public interface IPageListaGrafico
    {
        ListView Lista { get; }

        SfChart Grafico { get; }

        ToolbarItem BtnGrafico { get; }
    }
}
