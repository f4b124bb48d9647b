/*
 * Keeps three afterheat temperature settings (supply air, extract air, room) in step with the
 * RTDB, in both directions. SetDepending subscribes to the T2, T3 and T5 setpoint handlers and
 * copies each nonzero value into the matching range setting. A zero value disables that setting.
 * It also tracks the AfterHeater bit of the HAC1 component mask. GetRtdbData turns the settings
 * back into raw parameters, writing 0 for a disabled setting, so 0 means "off" both ways. OnReset
 * restores either the customer defaults or the prmRomIdxAfterHeater setpoints, depending on
 * TypeReset.
 */
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.Windows;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// Store the DataContext for the AfterheatSettingsView
    /// </summary>
    public class AfterheatSettingsViewModel : SettingPartViewModel, IRtdbDependent, IRtdbUpdates
    {
        #region Fields (6)

        /// <summary>
        /// Resolved once in the constructor, but OnReset reads CustomerSettings through it again,
        /// so a reset uses whatever that object holds at reset time.
        /// </summary>
        private readonly ISystemSettings systemSettings;
        private readonly RangeSettingViewModel supplyAirTemp;
        private readonly RangeSettingViewModel extractAirTemp;
        private readonly RangeSettingViewModel roomTemp;
        private bool isAfterheatActive;
        #endregion                                //Fields

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the AfterheatSettingsViewModel class
        /// </summary>
        public AfterheatSettingsViewModel()
            : base(CitizenId.SettingAfterheat, ResetSettingsAvailable.Allowed)
        {
            // ISystemSettings must already be registered in InstanceManager.Container before this
            // view model is built, otherwise Unity's Resolve throws and construction fails.
            this.systemSettings = InstanceManager.Container.Resolve<ISystemSettings>();

            this.supplyAirTemp = systemSettings.CustomerSettings.SupplyAirTemp;
            this.extractAirTemp = systemSettings.CustomerSettings.ExtractAirTemp;
            this.roomTemp = systemSettings.CustomerSettings.RoomTemp;

            // Supply and extract start enabled, while room keeps whatever IsEnabled it already had
            // until CheckBox_Click, a T5 notification or a reset changes it.
            this.supplyAirTemp.IsEnabled = true;
            this.extractAirTemp.IsEnabled = true;
         }

        #endregion                                //Constructors


        public RangeSettingViewModel SupplyAirTemp
        {
            get { return this.supplyAirTemp; }
        }
        public RangeSettingViewModel ExtractAirTemp
        {
            get { return this.extractAirTemp; }
        }
        public RangeSettingViewModel RoomTemp
        {
            get { return this.roomTemp; }
        }

        /// <summary>
        /// Only ever enables the room setting; disabling it happens only through a zero T5 value or
        /// a reset.
        /// </summary>
        public void CheckBox_Click(Object sender, RoutedEventArgs e)
        {
            roomTemp.IsEnabled = true;
        }

        /// <summary>
        /// TypeReset 0 goes through the base reset, then reapplies the CustomerSettings value and
        /// enabled states. Any other TypeReset copies both value and enabled flag for all three
        /// settings from the prmRomIdxAfterHeater T2, T3 and T5 setpoints.
        /// </summary>
        public override void OnReset()
        {
            if(systemSettings.CustomerSettings.TypeReset==0)
            {
                base.OnReset();
                SupplyAirTemp.Value = systemSettings.CustomerSettings.SupplyAirTemp.Value;
                SupplyAirTemp.IsEnabled = systemSettings.CustomerSettings.SupplyAirTemp.IsEnabled;
                ExtractAirTemp.IsEnabled = systemSettings.CustomerSettings.ExtractAirTemp.IsEnabled;
                RoomTemp.IsEnabled = systemSettings.CustomerSettings.RoomTemp.IsEnabled;
            }
            else
            {
                SupplyAirTemp.Value = systemSettings.CustomerSettings.prmRomIdxAfterHeaterT2SetPoint.Value;
                SupplyAirTemp.IsEnabled = systemSettings.CustomerSettings.prmRomIdxAfterHeaterT2SetPoint.IsEnabled;
                ExtractAirTemp.Value = systemSettings.CustomerSettings.prmRomIdxAfterHeaterT3SetPoint.Value;
                ExtractAirTemp.IsEnabled = systemSettings.CustomerSettings.prmRomIdxAfterHeaterT3SetPoint.IsEnabled;
                RoomTemp.Value = systemSettings.CustomerSettings.prmRomIdxAfterHeaterT5SetPoint.Value;
                RoomTemp.IsEnabled = systemSettings.CustomerSettings.prmRomIdxAfterHeaterT5SetPoint.IsEnabled;
            }
        }

        /// <summary>
        /// The three setpoint handlers follow one rule. On 0 they only disable the setting and
        /// leave its last Value, which shows again if it is later re-enabled. On any other value
        /// they enable it and take the value, so T2 = 23 enables supply air with Value 23. Every
        /// call adds another set of subscriptions.
        /// </summary>
        public void SetDepending(DataManager dataManager)
        {
            IntRtdbDataHandler t2 = dataManager.AfterHeaterT2Setpoint;
            t2.Changed += () =>
            {
                if (t2.Value == 0)
                {
                    supplyAirTemp.IsEnabled = false;
                }
                else
                {
                    supplyAirTemp.IsEnabled = true;
                    supplyAirTemp.Value = t2.Value;
                }
            };

            IntRtdbDataHandler t3 = dataManager.AfterHeaterT3Setpoint;
            t3.Changed += () =>
            {
                if (t3.Value == 0)
                {
                    extractAirTemp.IsEnabled = false;
                }
                else
                {
                    extractAirTemp.IsEnabled = true;
                    extractAirTemp.Value = t3.Value;
                }
            };

            IntRtdbDataHandler t5 = dataManager.AfterHeaterT5Setpoint;
            t5.Changed += () =>
            {
                if (t5.Value == 0)
                {
                    roomTemp.IsEnabled = false;
                }
                else
                {
                    roomTemp.IsEnabled = true;
                    roomTemp.Value = t5.Value;
                }
            };
            // Re-evaluated on every HAC1 component change, so IsAfterheatActive always mirrors the
            // latest AfterHeater bit.
            dataManager.Hac1Components.Changed += () =>
            {
                IsAfterheatActive = dataManager.Hac1Components.CheckComponent(Components.AfterHeater);
            };
        }
        public bool IsAfterheatActive
        {
            get
            {
                return isAfterheatActive;
            }
            set
            {
                isAfterheatActive = value;
                // Raised on every assignment, even when the value is unchanged.
                RaisePropertyChanged("IsAfterheatActive");
            }
        }

        /// <summary>
        /// Lists the same three parameters, in the same order, that GetRtdbData writes.
        /// </summary>
        public IEnumerable<ParameterNames> GetDependending()
        {
            return new[]
            {
                ParameterNames.CurrentAfterHeaterT2SetPoint, 
                ParameterNames.CurrentAfterHeaterT3SetPoint, 
                ParameterNames.CurrentAfterHeaterT5SetPoint
            };
        }

        /// <summary>
        /// A disabled setting sends 0, matching the zero-means-off rule in SetDepending. An enabled
        /// value goes through Math.Round's default to-even rounding before the int cast: 21.5
        /// becomes 22, 22.5 also becomes 22, and 22.6 becomes 23.
        /// </summary>
        public IEnumerable<ParameterRawData> GetRtdbData()
        {
            int supplyAirSetpoint = 0;
            if(supplyAirTemp.IsEnabled)
            {
                supplyAirSetpoint = (int)Math.Round(supplyAirTemp.Value);
            }
            int extractAirSetpoint = 0;
            if(extractAirTemp.IsEnabled)
            {
                extractAirSetpoint = (int)Math.Round(extractAirTemp.Value);
            }
            int roomSetpoint = 0;
            if(roomTemp.IsEnabled)
            {
                roomSetpoint = (int)Math.Round(roomTemp.Value);
            }
            return new[]
            {
                new ParameterRawData(ParameterNames.CurrentAfterHeaterT2SetPoint, RtdbDataConverter.ToRaw(supplyAirSetpoint)), 
                new ParameterRawData(ParameterNames.CurrentAfterHeaterT3SetPoint, RtdbDataConverter.ToRaw(extractAirSetpoint)), 
                new ParameterRawData(ParameterNames.CurrentAfterHeaterT5SetPoint, RtdbDataConverter.ToRaw(roomSetpoint))
            };
        }
    }
}
