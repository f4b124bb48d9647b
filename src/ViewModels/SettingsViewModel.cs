/*
 * Connects the settings parts to the device through the shared DataManager. The constructor gives
 * that DataManager to each part that depends on device data, so one Update reaches all of them.
 * Read asks the device for every parameter the DataManager lists. Write goes part by part, writing
 * a part's data and at once reading back what it depends on. Reset calls OnReset on the parts that
 * allow it, and BoardTime is raised again whenever the system time value changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// The settings page: reads the device into its parts, writes the parts back, resets them, and
    /// shows the device clock.
    /// </summary>
    public class SettingsViewModel : ViewModelLocal
    {
        private readonly IDeviceConnection device;
        private readonly DataManager dataManager;
        private readonly SettingPartViewModel[] parts;
        private readonly ICommand readCmd;
        private readonly ICommand writeCmd;
        private readonly ICommand resetCmd;

        public SettingsViewModel(IDeviceConnection device, DataManager dataManager, params SettingPartViewModel[] parts)
        {
            this.device = device;
            this.dataManager = dataManager;
            this.parts = parts;
            // Parts that do not implement IRtdbDependent get no DataManager and are not refreshed
            // by reads.
            foreach (var part in parts.OfType<IRtdbDependent>())
            {
                part.SetDepending(dataManager);
            }
            // BoardTime has no field of its own, so this handler is what makes the view read it
            // again after a read brings in a new system time.
            this.dataManager.SystemTime.Changed += () => RaisePropertyChanged("BoardTime");
            this.readCmd = new RelayCommand(OnRead);
            this.writeCmd = new RelayCommand(OnWrite);
            this.resetCmd = new RelayCommand(OnReset);
        }

        public IEnumerable<SettingPartViewModel> Parts
        {
            get { return this.parts; }
        }

        public ICommand ReadCommand
        {
            get { return this.readCmd; }
        }

        public ICommand WriteCommand
        {
            get { return this.writeCmd; }
        }

        public ICommand ResetCommand
        {
            get { return this.resetCmd; }
        }

        /// <summary>
        /// The device clock as last read.
        /// </summary>
        public DateTime BoardTime
        {
            // The stored Unix timestamp is converted on each get, never cached.
            get { return DateTimeConverter.UnixTimeStampToDateTime(this.dataManager.SystemTime.Value); }
        }

        private void OnRead()
        {
            this.dataManager.Update(this.device.Read(this.dataManager.Parameters));
        }

        /// <summary>
        /// Writes each part, then reads back what it depends on.
        /// </summary>
        private void OnWrite()
        {
            // Only parts implementing IRtdbUpdates are written. Reading back after each part puts
            // the device's answers into the DataManager before the next part writes. An exception
            // from a write or read ends the loop, leaving the later parts unwritten.
            foreach (var part in this.parts.OfType<IRtdbUpdates>())
            {
                this.device.Write(part.GetRtdbData());
                this.dataManager.Update(this.device.Read(part.GetDependending()));
            }
        }

        private void OnReset()
        {
            // Parts whose ResetAvailable is anything but Allowed are skipped; each allowed part
            // that keeps the base OnReset resets the same customer settings once more.
            foreach (var part in this.parts.Where(p => p.ResetAvailable == ResetSettingsAvailable.Allowed))
            {
                part.OnReset();
            }
        }
    }
}
