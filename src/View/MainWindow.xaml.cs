using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using C1.WPF.C1Chart;
using Valbetra.Dornezo.Configurator.ViewModels;

namespace Valbetra.Dornezo.Configurator.View
{
    /// <summary>
    /// The main window: the settings page and the plot page.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            this.DataContextChanged += OnDataContextChanged;
        }

        /// <summary>
        /// Gives each curve of the chart its view, again when the chart's series change.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var chart = ((MainViewModel)e.NewValue).Plot.Chart;
            GiveViews(chart);
            chart.PropertyChanged += (s, args) =>
            {
                if (args.PropertyName == "Series")
                {
                    GiveViews(chart);
                }
            };
        }

        private static void GiveViews(ChartViewModel chart)
        {
            foreach (var series in chart.Series.Where(s => s != null))
            {
                series.View = new DataSeries();
            }
        }

        private void RoomTemp_Click(object sender, RoutedEventArgs e)
        {
            ((AfterheatSettingsViewModel)((FrameworkElement)sender).DataContext).CheckBox_Click(sender, e);
        }

        /// <summary>
        /// The results list is refilled in place, so the grid is told to read it again.
        /// </summary>
        private void FpcResults_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            ((ItemsControl)sender).Items.Refresh();
        }
    }
}
