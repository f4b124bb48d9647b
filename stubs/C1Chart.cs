// Stand-in for ComponentOne's WPF chart, a commercial renderer that is not served: only the
// DataSeries visibility that DataSeriesViewModel sets. Nothing is drawn.
namespace C1.WPF.C1Chart
{
    /// <summary>
    /// A chart curve's view; the plot page shows or hides it.
    /// </summary>
    public class DataSeries
    {
        public System.Windows.Visibility Visibility { get; set; }
    }
}
