/*
 * View model for choosing which signals the device records for its history plot, and at what
 * interval. Sixteen trend entries are built in a fixed order, and that order ties each entry to a
 * bit of the signal mask. SetDepending decodes the device's record mask into each entry's IsTaken
 * flag, and GetRtdbData encodes the flags back into a mask with the same bit layout. The history
 * interval and a firmware-version flag also come from the device; only the mask and the interval
 * are written back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Logs;
using Valbetra.Dornezo.Rtdb.Models;
using Microsoft.Practices.Unity;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class PlotSettingsViewModal : SettingPartViewModel, IRtdbDependent, IRtdbUpdates
    {
        #region Private Fields

        private readonly ISystemSettings systemSettings;

        #endregion

        #region Public Properties

        /// <summary>
        /// User-editable history log interval, starting at 1 until the device reports one;
        /// GetRtdbData sends it as paramSysHisLogIntv. It raises no change notice itself, so the
        /// device handler raises one after setting it.
        /// </summary>
        public uint HistoryInterval
        {
            get;set;
        } = 1;


        #endregion

        #region Construction, Destruction

        public PlotSettingsViewModal()
            : base(CitizenId.SettingPlot, ResetSettingsAvailable.Allowed)
        {
            systemSettings = InstanceManager.Container.Resolve<ISystemSettings>();

            // The index order must match the bit mapping in SetDepending and GetRtdbData. Indices
            // 0 to 13 use mask bits 4 to 17, and indices 14 and 15 (the DI1 and DI2 entries) use
            // bits 2 and 3, so inserting or reordering entries shifts those bits.
            trands = new TrandViewModel[]
            {
               new TrandViewModel(Resources.Plot_Hrc2TemperatureTitle    , ParameterNames.paramSysTemperature5,   ToColor(0xCCcc00), CitizenId.TrandRamIdxT5, Resources.Tool_Tip_Plot_Hrc2TemperatureTitle),
               new TrandViewModel(Resources.Plot_T1TemperatureTitle      , ParameterNames.paramSysTemperature1,   ToColor(0xFFCC00), CitizenId.TrandRamIdxT1),
               new TrandViewModel(Resources.Plot_T2TemperatureTitle      , ParameterNames.paramSysTemperature2,   ToColor(0xFF9900), CitizenId.TrandRamIdxT2),
               new TrandViewModel(Resources.Plot_T3TemperatureTitle      , ParameterNames.paramSysTemperature3,   ToColor(0xCC6600), CitizenId.TrandRamIdxT3),
               new TrandViewModel(Resources.Plot_T4TemperatureTitle      , ParameterNames.paramSysTemperature4,   ToColor(0xFF3300), CitizenId.TrandRamIdxT4),
               new TrandViewModel(Resources.Plot_Press1InVoltTitle       , ParameterNames.paramAdcPressIn1Volt,   ToColor(0x6600CC), CitizenId.TrandHALPressIN1),
               new TrandViewModel(Resources.Plot_Press2InVoltTitle       , ParameterNames.paramAdcPressIn2Volt,   ToColor(0x333399), CitizenId.TrandHALPressIN2), 
               new TrandViewModel(Resources.Plot_Fan1TahoTitleA          , ParameterNames.paramFanTaho1Val,       ToColor(0x3300FF), CitizenId.TrandHALTaho1), 
               new TrandViewModel(Resources.Plot_Fan2TahoTitleA          , ParameterNames.paramFanTaho2Val,       ToColor(0x336699), CitizenId.TrandHALTaho2), 
               new TrandViewModel(Resources.Plot_RH3CorrectedTitle       , ParameterNames.ParamSysRH3_Corrected,  ToColor(0x999900), CitizenId.TrandRamIdxRh3Corrected), 
               new TrandViewModel(Resources.Plot_VOC                     , ParameterNames.paramRAM_VOC,           ToColor(0x666666), CitizenId.TrandVOC),
               new TrandViewModel(Resources.Plot_HAC_CO2Tltle            , ParameterNames.paramAS_HAC_CO2Val,     ToColor(0x000000), CitizenId.TrandHACCO2Val),
               new TrandViewModel(Resources.Plot_PreheaterDutyCycleTitle , ParameterNames.paramSysPreHeaterDCycle,ToColor(0x33CCCC), CitizenId.TrandPreheaterDutyCycle), 
               new TrandViewModel(Resources.Plot_BypassState             , ParameterNames.ParamHALByp_State,      ToColor(0x339933), CitizenId.TrandHALByp_State), 
               new TrandViewModel(Resources.Plot_Di1InputTitle           , ParameterNames.ParamHAL_DI1,           ToColor(0x999900), CitizenId.TrandHALDI1), 
               new TrandViewModel(Resources.Plot_Di2InputTitle           , ParameterNames.ParamHAL_DI2,           ToColor(0x999999), CitizenId.TrandHALDI2)  
            };
        }

        #endregion

        private readonly TrandViewModel[] trands;

        public IEnumerable<TrandViewModel> Trends
        {
            get { return trands; }
        }

        /// <summary>
        /// Last interval reported by the device, kept apart from HistoryInterval. The handler
        /// compares against this field, so a user edit survives a repeated device report. Example:
        /// the device sends 5, the user sets 10, the device sends 5 again, and HistoryInterval
        /// stays 10.
        /// </summary>
        private uint historyInterval;

        /// <summary>
        /// Subscribes to three device values; each handler runs whenever its value changes and
        /// updates the matching properties.
        /// </summary>
        public void SetDepending(DataManager dataManager)
        {
            dataManager.HistoryRecordMask.Changed += () =>
            {
                var mask= dataManager.HistoryRecordMask.Value;

                // Loop over all trands
                foreach (var bit in Enumerable.Range(2, 16))
                {
                    // Range(2, 16) yields bits 2 to 17, so the default branch is never reached,
                    // and bits 0, 1 and 18 and up are ignored. Example: mask 0x34 (bits 2, 4 and
                    // 5) marks trends 14, 0 and 1 as taken and clears the rest.
                    switch (bit)
                    {
                        case 2:
                            // >> binds tighter than &, so the mask is shifted first and the lowest
                            // bit is tested.
                            trands[14].IsTaken = (mask >> bit & 0x1) == 1;
                            break;
                        case 3:
                            trands[15].IsTaken = (mask >> bit & 0x1) == 1;
                            break;
                        case 4:
                            trands[0].IsTaken = (mask >> bit & 0x1) == 1;
                            break;
                        case 5:
                            trands[1].IsTaken = (mask >> bit & 0x1) == 1;
                            break;
                        case 6:
                            trands[2].IsTaken = (mask >> bit & 0x1) == 1;
                            break;
                        case 7:
                            trands[3].IsTaken = (mask >> bit & 0x1) == 1;
                            break;
                        case 8:
                            trands[4].IsTaken = (mask >> bit & 0x1) == 1;
                            break;
                        case 9:
                            trands[5].IsTaken = (mask >> bit & 0x1) == 1;
                            break;
                        case 10:
                            trands[6].IsTaken = (mask >> bit & 0x1) == 1;
                            break;
                        case 11:
                            trands[7].IsTaken = (mask >> bit & 0x1) == 1;
                            break;
                        case 12:
                            trands[8].IsTaken = (mask >> bit & 0x1) == 1;
                            break;
                        case 13:
                            trands[9].IsTaken = (mask >> bit & 0x1) == 1;
                            break;
                        case 14:
                            trands[10].IsTaken = (mask >> bit & 0x1) == 1;
                            break;
                        case 15:
                            trands[11].IsTaken = (mask >> bit & 0x1) == 1;
                            break;
                        case 16:
                            trands[12].IsTaken = (mask >> bit & 0x1) == 1;
                            break;
                        case 17:
                            trands[13].IsTaken = (mask >> bit & 0x1) == 1;
                            break;

                        default:
                            break;
                    }
                }

                // Indicate update
                RaisePropertyChanged(nameof(Trends));
            };

            dataManager.HistoryLogInterval.Changed += () =>
            {
                if (historyInterval != dataManager.HistoryLogInterval.Value)
                {
                    historyInterval = dataManager.HistoryLogInterval.Value;
                    HistoryInterval = historyInterval;
                    RaisePropertyChanged(nameof(HistoryInterval));
                }
            };

            dataManager.FirmwareVer.Changed += () =>
            {
                    // Firmware values below 587 set IsOldVersion; it is an auto-property, so the
                    // notice that follows is needed.
                    IsOldVersion = dataManager.FirmwareVer.Value < 587  ;
                    RaisePropertyChanged(nameof(IsOldVersion));
            };
        }

        /// <summary>
        /// Parameter names this page declares as dependencies: the plot signal mask and the HAL
        /// input mask.
        /// </summary>
        public IEnumerable<ParameterNames> GetDependending()
        {
            return new[]
            {
                ParameterNames.paramRAM_PlotSignalMask, ParameterNames.paramHAL_InSignalMask
            };
        }

        /// <summary>
        /// Rebuilds the mask from the IsTaken flags, the inverse of the decoding in SetDepending:
        /// index i below 14 adds 0x10 shifted left by i, index 14 adds 0x04 and index 15 adds 0x08.
        /// Each index adds a distinct bit, so the sum equals a bitwise OR. Example: trends 0, 1 and
        /// 14 taken give 0x10 + 0x20 + 0x04 = 0x34. Bits 0, 1 and 18 and up are always sent as 0.
        /// </summary>
        public IEnumerable<ParameterRawData> GetRtdbData()
        {
            uint data = 0;
            for (var i = 0; i < trands.Length; i++)
            {
                if (trands[i].IsTaken)
                {
                    switch (i)
                    {
                        case 0:
                            data += 0x10;
                            break;
                        case 1:
                            data += 0x20;
                            break;
                        case 2:
                            data += 0x40;
                            break;
                        case 3:
                            data += 0x80;
                            break;
                        case 4:
                            data += 0x100;
                            break;
                        case 5:
                            data += 0x200;
                            break;
                        case 6:
                            data += 0x400;
                            break;
                        case 7:
                            data += 0x800;
                            break;
                        case 8:
                            data += 0x1000;
                            break;
                        case 9:
                            data += 0x2000;
                            break;
                        case 10:
                            data += 0x4000;
                            break;
                        case 11:
                            data += 0x8000;
                            break;
                        case 12:
                            data += 0x10000;
                            break;
                        case 13:
                            data += 0x20000;
                            break;
                        case 14:
                            data += 0x04;
                            break;    
                        case 15:
                            data += 0x08;
                            break;
                    }
                }
            }

            // The interval goes under paramSysHisLogIntv; if neither the device nor the user has
            // changed it, the initial 1 is sent.
            return new[]
                {
                    new ParameterRawData(ParameterNames.paramRAM_PlotSignalMask, data.ToRaw()),
                    new ParameterRawData(ParameterNames.paramSysHisLogIntv, HistoryInterval.ToRaw())
                };
        }
        /// <summary>
        /// Splits 0xRRGGBB into an opaque Color; each byte cast keeps the low 8 bits of its shift.
        /// Example: 0xFFCC00 gives R 255, G 204, B 0.
        /// </summary>
        private static Color ToColor(uint iCol)
        {
            return Color.FromArgb(0xFF, (byte)(iCol >> 16), (byte)(iCol >> 8), (byte)(iCol));
        }

        /// <summary>
        /// Set from the firmware version in SetDepending; false until the device reports one.
        /// </summary>
        public bool IsOldVersion
        {
            get;set;
        }
    }
}
