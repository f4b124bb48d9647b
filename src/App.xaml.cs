using System.Windows;
using Valbetra.Dornezo.Configurator.View;

namespace Valbetra.Dornezo.Configurator
{
    /// <summary>
    /// The configurator's start.
    /// </summary>
    public partial class App : Application
    {
        private void OnStartup(object sender, StartupEventArgs e)
        {
            new MainWindow().Show();
        }
    }
}
