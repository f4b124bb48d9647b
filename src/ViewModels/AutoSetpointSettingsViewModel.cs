/*
 * Manages the RH demand setpoint and two three-level (Low, Medium, High) ppm selections, one for
 * VOC and one for CO2. Each VocSetpoint notification fills two scratch columns with the received
 * ppm values and classifies each column against the setpoints table to select a level. On write,
 * GetRtdbData maps the selected level back to a table column, or falls back to the scratch column
 * when no named level is selected. Board and HAC1 component notifications set the RHEnabled,
 * VOCEnabled and CO2Enabled flags. OnReset restores RH and sets both selections to Low.
 */
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;
using Microsoft.Practices.Unity;
using System.Collections.Generic;
using System.Windows;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// Store the DataContext for the AutoSetpointSettingsView
    /// </summary>
    public class AutoSetpointSettingsViewModel : SettingPartViewModel, IRtdbDependent, IRtdbUpdates
    {
        #region Fields (7)

        /// <summary>
        /// Taken from CustomerSettings.SetDemand, which OnReset also reads back when TypeReset is
        /// 0.
        /// </summary>
        private readonly RangeSettingViewModel rh;
        private readonly VocSetpointViewModelManager voc;
        private readonly CO2SetpointViewModelManager co2;
        private readonly ISystemSettings systemSettings;
        /// <summary>
        /// Holds the Low, Medium and High reference columns, used both to classify incoming ppm
        /// values and to supply the values written for a selected level.
        /// </summary>
        private Table setpointsTable;
        /// <summary>
        /// Scratch column holding the last VOC external ppm values received. GetTableColumn returns
        /// it when the VOC selection is null or not a named level.
        /// </summary>
        private Table.Collumn currentSetpointState;
        /// <summary>
        /// Counterpart of currentSetpointState for the CO2 unit ppm values, used by
        /// GetTableColumnCO2.
        /// </summary>
        private Table.Collumn currentSetpointStateCO2;
        private bool rHEnabled;
        private bool vOCEnabled;
        private bool cO2Enabled;

        #endregion                                //Fields

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the AutoSetpointSettingsViewModel class
        /// </summary>
        public AutoSetpointSettingsViewModel()
            : base(CitizenId.SettingAutoSetpointDemand, ResetSettingsAvailable.Allowed)
        {
            this.systemSettings = InstanceManager.Container.Resolve<ISystemSettings>();
            this.setpointsTable = systemSettings.CustomerSettings.SetpointsTable;
            this.rh = systemSettings.CustomerSettings.SetDemand;
            this.voc = new VocSetpointViewModelManager();
            this.co2 = new CO2SetpointViewModelManager();

            this.currentSetpointState = new Table.Collumn();
            this.currentSetpointStateCO2 = new Table.Collumn();
        }

        #endregion                                //Constructors

        #region Properties (5)

        public RangeSettingViewModel Rh
        {
            get { return this.rh; }
        }

        public VocSetpointViewModelManager Voc
        {
            get { return this.voc; }
        }

        public CO2SetpointViewModelManager CO2
        {
            get { return this.co2; }
        }

        /// <summary>
        /// Set from the board component mask in SetDepending; each assignment raises a change
        /// notification.
        /// </summary>
        public bool RHEnabled
        {
            get { return this.rHEnabled; }
            set
            {
                rHEnabled = value;
                this.RaisePropertyChanged("RHEnabled");
            }
        }
        public bool VOCEnabled
        {
             get { return this.vOCEnabled; }
            set
            {
                this.vOCEnabled = value;
                this.RaisePropertyChanged("VOCEnabled");
            }
       }
        /// <summary>
        /// Driven by the CO2Sensor bit of the HAC1 component mask rather than the board mask used
        /// for RH and VOC.
        /// </summary>
        public bool CO2Enabled
        {
            get { return this.cO2Enabled; }
            set
            {
                this.cO2Enabled = value;
                this.RaisePropertyChanged("CO2Enabled");
            }
        }

        #endregion                                //Properties

        #region Methods (2)

        /// <summary>
        /// The RH value comes from SetDemand when TypeReset is 0, otherwise from
        /// prmRomIdxRhSetPointval. In both cases VOC and CO2 then select Low, so the next write
        /// sends the Low table column for each.
        /// </summary>
        public override void OnReset()
        {
            if(systemSettings.CustomerSettings.TypeReset==0)
            {
                base.OnReset();
                Rh.Value = systemSettings.CustomerSettings.SetDemand.Value;
            }
            else
            {
                Rh.Value = systemSettings.CustomerSettings.prmRomIdxRhSetPointval;
            }
            Voc.SetSelected(VocSetPointKind.Low);
            CO2.SetSelected(VocSetPointKind.Low);
        }

        public void SetDepending(DataManager dataManager)
        {
            // Zero disables RH and keeps its last Value; any other value is copied in before the
            // setting is enabled.
            UIntRtdbDataHandler rhsp = dataManager.RhSetpoint;
            rhsp.Changed += () =>
            {
                if (rhsp.Value == 0)
                {
                    rh.IsEnabled = false;
                }
                else
                {
                    rh.Value = rhsp.Value;
                    rh.IsEnabled = true;
                }
            };

            // One handler serves both levels: CO2 takes the PPM*Unit fields and VOC the
            // PPM*External fields. The scratch columns are filled before classification because
            // GetSetPoint and GetSetPointCO2 read them.
            VocSetpointRtdbDataHandler sp = dataManager.VocSetpoint;
            sp.Changed += () =>
            {
                currentSetpointStateCO2.Co2.Ppm1 = sp.PPM1Unit;
                currentSetpointStateCO2.Co2.Ppm2 = sp.PPM2Unit;
                currentSetpointStateCO2.Co2.Ppm3 = sp.PPM3Unit;
                currentSetpointState.Voc.Ppm1 = sp.PPM1External;
                currentSetpointState.Voc.Ppm2 = sp.PPM2External;
                currentSetpointState.Voc.Ppm3 = sp.PPM3External;
                // The selection follows the received values, so a device set to the Medium
                // column's values reselects Medium here.
                Voc.SetSelected(GetSetPoint(currentSetpointState));
                CO2.SetSelected(GetSetPointCO2(currentSetpointStateCO2));
            };
            
            SystemComponentsRtdbDataHandler cmpnts = dataManager.Components;
            // Re-read on every board component change, updating both flags together.
            cmpnts.Changed += () =>
            {
                VOCEnabled = cmpnts.CheckComponent(BoardComponents.VocSens);
                RHEnabled = cmpnts.CheckComponent(BoardComponents.RhSens);
            };
            ActiveComponetsRtdbDataHandler hacCmpn = dataManager.Hac1Components;
            hacCmpn.Changed += () =>
            {
                CO2Enabled = hacCmpn.CheckComponent(Components.CO2Sensor);
            }; 
        }

        /// <summary>
        /// Seven parameters, in the same order as the seven entries GetRtdbData returns.
        /// </summary>
        public IEnumerable<ParameterNames> GetDependending()
        {
            return new[]
            {
                ParameterNames.RhSetpoint,
                ParameterNames.CO2Ppm1Unit, ParameterNames.CO2Ppm2Unit, ParameterNames.CO2Ppm3Unit, 
                ParameterNames.VocPpm1External, ParameterNames.VocPpm2External, ParameterNames.VocPpm3External
            };
        }

        /// <summary>
        /// A disabled RH setting sends 0. An enabled value is truncated, not rounded, by the int
        /// cast, so 45.7 is sent as 45.
        /// </summary>
        public IEnumerable<ParameterRawData> GetRtdbData()
        {
            double sp = 0;
            if(rh.IsEnabled)
            {
                sp = rh.Value;
            }

            // Recomputed on every write, so the ppm values sent follow the current selection. They
            // are kept in locals: the fields must not point at a column of the table, which the
            // next VocSetpoint notification would overwrite.
            Table.Collumn vocColumn = GetTableColumn();
            Table.Collumn co2Column = GetTableColumnCO2();

            return new[]
            {
                new ParameterRawData(ParameterNames.RhSetpoint, RtdbDataConverter.ToRaw((int)sp)),
                new ParameterRawData(ParameterNames.CO2Ppm1Unit, RtdbDataConverter.ToRaw(co2Column.Co2.Ppm1)), 
                new ParameterRawData(ParameterNames.CO2Ppm2Unit, RtdbDataConverter.ToRaw(co2Column.Co2.Ppm2)), 
                new ParameterRawData(ParameterNames.CO2Ppm3Unit, RtdbDataConverter.ToRaw(co2Column.Co2.Ppm3)), 
                new ParameterRawData(ParameterNames.VocPpm1External, RtdbDataConverter.ToRaw(vocColumn.Voc.Ppm1)), 
                new ParameterRawData(ParameterNames.VocPpm2External, RtdbDataConverter.ToRaw(vocColumn.Voc.Ppm2)), 
                new ParameterRawData(ParameterNames.VocPpm3External, RtdbDataConverter.ToRaw(vocColumn.Voc.Ppm3))
            };
        }
        /// <summary>
        /// Maps the VOC selection to a table column. A null selection, or a value outside Low,
        /// Medium and High such as the -1 from GetSetPoint, returns the scratch column, so the last
        /// received values are written back unchanged.
        /// </summary>
        private Table.Collumn GetTableColumn()
        {
            if(voc.Selected == null)
            {
                return currentSetpointState;
            }
            switch((VocSetPointKind)voc.Selected)
            {
                case VocSetPointKind.Low:
                    return this.setpointsTable.Low;
                case VocSetPointKind.Medium:
                    return this.setpointsTable.Medium;
                case VocSetPointKind.High:
                    return this.setpointsTable.High;
                default:
                    return currentSetpointState;
            }
        }
        /// <summary>
        /// Same mapping as GetTableColumn, driven by the CO2 selection and falling back to the CO2
        /// scratch column.
        /// </summary>
        private Table.Collumn GetTableColumnCO2()
        {
            if (co2.Selected == null)
            {
                return currentSetpointStateCO2;
            }
            switch ((VocSetPointKind)co2.Selected)
            {
                case VocSetPointKind.Low:
                    return this.setpointsTable.Low;
                case VocSetPointKind.Medium:
                    return this.setpointsTable.Medium;
                case VocSetPointKind.High:
                    return this.setpointsTable.High;
                default:
                    return currentSetpointStateCO2;
            }
        }

        /// <summary>
        /// The tests run in a fixed order: High if every ppm is at most the High column, then
        /// Medium only on an exact match, then Low if every ppm is at least the Low column. Take a
        /// table of High 400/600/800, Medium 600/800/1000 and Low 800/1000/1200. Then 300/600/700
        /// is High, 600/800/1000 is Medium, 900/1000/1300 is Low, and 500/700/900 matches nothing.
        /// </summary>
        private VocSetPointKind GetSetPoint(Table.Collumn clmn)
        {
            if(clmn.Voc.Ppm1 <= setpointsTable.High.Voc.Ppm1 && clmn.Voc.Ppm2 <= setpointsTable.High.Voc.Ppm2 && clmn.Voc.Ppm3 <= setpointsTable.High.Voc.Ppm3)
            {
                return VocSetPointKind.High;
            }
            if(clmn.Voc.Ppm1 == setpointsTable.Medium.Voc.Ppm1 && clmn.Voc.Ppm2 == setpointsTable.Medium.Voc.Ppm2 && clmn.Voc.Ppm3 == setpointsTable.Medium.Voc.Ppm3)
            {
                return VocSetPointKind.Medium;
            }
            if(clmn.Voc.Ppm1 >= setpointsTable.Low.Voc.Ppm1 && clmn.Voc.Ppm2 >= setpointsTable.Low.Voc.Ppm2 && clmn.Voc.Ppm3 >= setpointsTable.Low.Voc.Ppm3)
            {
                return VocSetPointKind.Low;
            }

            // -1 is cast to the enum when no test matches; GetTableColumn's default case then
            // sends the scratch column.
            return (VocSetPointKind)(-1);
        }
        /// <summary>
        /// Applies the same ordered High, Medium, Low tests as GetSetPoint to the Co2 ppm values.
        /// </summary>
        private VocSetPointKind GetSetPointCO2(Table.Collumn clmn)
        {
            if (clmn.Co2.Ppm1 <= setpointsTable.High.Co2.Ppm1 && clmn.Co2.Ppm2 <= setpointsTable.High.Co2.Ppm2 && clmn.Co2.Ppm3 <= setpointsTable.High.Co2.Ppm3)
            {
                return VocSetPointKind.High;
            }
            if (clmn.Co2.Ppm1 == setpointsTable.Medium.Co2.Ppm1 && clmn.Co2.Ppm2 == setpointsTable.Medium.Co2.Ppm2 && clmn.Co2.Ppm3 == setpointsTable.Medium.Co2.Ppm3)
            {
                return VocSetPointKind.Medium;
            }
            if (clmn.Co2.Ppm1 >= setpointsTable.Low.Co2.Ppm1 && clmn.Co2.Ppm2 >= setpointsTable.Low.Co2.Ppm2 && clmn.Co2.Ppm3 >= setpointsTable.Low.Co2.Ppm3)
            {
                return VocSetPointKind.Low;
            }

            return (VocSetPointKind)(-1);
        }
        

        #endregion 
    }
}
