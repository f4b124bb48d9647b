using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Command;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// Joins the pages to the device: the settings page with its four parts and the plot page, all
    /// on one DataManager.
    /// </summary>
    public class MainViewModel : ViewModelLocal
    {
        private readonly IDeviceConnection device;
        private readonly DataManager dataManager;
        private readonly FireDumperViewModel fireDumper;
        private readonly DispatcherTimer watchTimer;

        public MainViewModel(IDeviceConnection device)
        {
            this.device = device;
            this.dataManager = new DataManager();
            // The chart takes the bypass state from the system number when it is made, so that
            // alone is read before; the full read follows once every part listens.
            this.dataManager.Update(this.device.Read(new[] { ParameterNames.SystemNumber }));

            this.fireDumper = new FireDumperViewModel();
            this.Settings = new SettingsViewModel(device, this.dataManager,
                new AfterheatSettingsViewModel(), new AutoSetpointSettingsViewModel(), this.fireDumper, new PlotSettingsViewModal());
            this.Plot = new PlotViewModel();
            this.Plot.SetDepending(this.dataManager);

            this.Plot.SaveRequest += OnSaveRequest;
            this.Plot.LoadRequestCommand += args => Load(() => this.Plot.UpdateLogData(this.device.ReadHistoryLog()));
            this.fireDumper.LoadRequestCommand += args => Load(() => this.fireDumper.UpdateLogData(this.device.ReadFPCTestLog()));
            this.watchTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            this.watchTimer.Tick += OnWatchTick;
            this.Plot.WatchChanged += OnWatchChanged;

            Read();
        }

        public SettingsViewModel Settings { get; private set; }

        public PlotViewModel Plot { get; private set; }

        private void Read()
        {
            this.dataManager.Update(this.device.Read(this.dataManager.Parameters));
        }

        private void OnSaveRequest(IEnumerable<ParameterRawData> data)
        {
            this.device.Write(data);
            this.dataManager.Update(this.device.Read(this.Plot.GetDependending()));
        }

        /// <summary>
        /// Tells every observer that a load starts, loads, and tells them it has finished.
        /// </summary>
        private void Load(Action load)
        {
            Inform(ApplicationEventTypes.LoadStarted);
            load();
            Inform(ApplicationEventTypes.LoadFinished);
            Requery();
        }

        private void Inform(ApplicationEventTypes eventType)
        {
            var informed = this.Plot.InformedObjects.Concat(this.fireDumper.InformedObjects);
            foreach (var informedObject in informed.Where(o => o.EventType == eventType))
            {
                informedObject.Inform(new InformedEventArgs());
            }
        }

        private void OnWatchChanged()
        {
            this.watchTimer.IsEnabled = this.Plot.IsMonitoring;
            Requery();
        }

        private void OnWatchTick(object sender, EventArgs e)
        {
            if (this.Plot.IsMonitoring)
            {
                var entry = this.device.ReadCurrentEntry();
                this.Plot.Chart.Add(this.Plot.Chart.IsOldVersion ? ChartDataFactory.CreateDataOld(entry) : ChartDataFactory.CreateData(entry));
            }
        }

        /// <summary>
        /// MvvmLight's portable RelayCommand is asked again only when told, so the commands whose
        /// state follows loading and watching are told here.
        /// </summary>
        private void Requery()
        {
            foreach (var command in new[] { this.Plot.SaveCommand, this.Plot.WatchCommand, this.Plot.ViewCommand, this.fireDumper.LoadCommand })
            {
                ((RelayCommand)command).RaiseCanExecuteChanged();
            }
        }
    }
}
