using System;
using System.IO;
using System.Windows;
using Unity;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.View;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator
{
    /// <summary>
    /// The configurator's start: the settings, the device given as the first argument (else the
    /// stand-in's sample beside the program) and the main window.
    /// </summary>
    public partial class App : Application
    {
        private void OnStartup(object sender, StartupEventArgs e)
        {
            InstanceManager.Container.RegisterInstance<ISystemSettings>(new SystemSettings());
            var path = e.Args.Length > 0 ? e.Args[0] : Path.Combine(AppContext.BaseDirectory, "stubs", "device.txt");
            this.MainWindow = new MainWindow { DataContext = new MainViewModel(new DeviceStandIn(path)) };
            this.MainWindow.Show();
        }
    }
}
