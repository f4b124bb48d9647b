/*
 * Members are numbered from 0 upward in written order, so inserting one renumbers all later
 * members; the CSV converter matches trends by the Trand members.
 */
namespace Valbetra.Dornezo.Configurator.Policy
{
    /// <summary>
    /// Identifies each page, setting part and trend of the configurator.
    /// </summary>
    public enum CitizenId
    {
        TabPlot,
        SettingAfterheat,
        SettingAutoSetpointDemand,
        SettingFireDumper,
        SettingPlot,
        TrandRamIdxT5,
        TrandRamIdxT1,
        TrandRamIdxT2,
        TrandRamIdxT3,
        TrandRamIdxT4,
        TrandHALPressIN1,
        TrandHALPressIN2,
        TrandHALTaho1,
        TrandHALTaho2,
        TrandRamIdxRh3Corrected,
        TrandVOC,
        TrandHACCO2Val,
        TrandPreheaterDutyCycle,
        /// <summary>
        /// Bypass F and R have no column in the CSV converter, so they are never exported to CSV.
        /// </summary>
        TrandHALByp_F,
        TrandHALByp_R,
        TrandHALByp_State,
        TrandHALDI1,
        TrandHALDI2
    }
}
