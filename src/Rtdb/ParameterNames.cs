/*
 * Members take consecutive values from 0 in written order, and the blank lines only group them.
 * paramSysHisLogIntv shares HistoryLogInterval's value, so both names reach the same dictionary
 * key and the same handler.
 */
namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// The device parameters the configurator reads and writes.
    /// </summary>
    public enum ParameterNames
    {
        SystemComponents,
        Hac1Components,
        SwitchAB,
        FirmwareVersion,
        SystemNumber,
        SystemTime,
        HistoryLogInterval,
        /// <summary>
        /// The same parameter as HistoryLogInterval, under the name the plot settings write.
        /// </summary>
        paramSysHisLogIntv = HistoryLogInterval,
        /// <summary>
        /// After the alias, numbering resumes from the shared value: HistoryLogInterval and
        /// paramSysHisLogIntv are both 6, so HistoryLogFunc is 7 and no value is skipped.
        /// </summary>
        HistoryLogFunc,
        paramRAM_PlotSignalMask,
        paramHAL_InSignalMask,

        CurrentAfterHeaterT2SetPoint,
        CurrentAfterHeaterT3SetPoint,
        CurrentAfterHeaterT5SetPoint,
        RhSetpoint,
        /// <summary>
        /// VocSetpointRtdbDataHandler takes all six of these names.
        /// </summary>
        CO2Ppm1Unit,
        CO2Ppm2Unit,
        CO2Ppm3Unit,
        VocPpm1External,
        VocPpm2External,
        VocPpm3External,
        ParamSysFPC,
        paramSysFPCMonthTime,
        paramSysFPCMonthTest,

        /// <summary>
        /// No DataManager handler takes any name from here on, so DataManager.Update skips their
        /// values if they are read.
        /// </summary>
        HVD_HRC2_TEMPERATURE_PARAM,
        HVD_IN_ONE_TEMP_RES_PARAM,
        HVD_IN_TWO_TEMP_RES_PARAM,
        HVD_OUT_ONE_TEMP_RES_PARAM,
        HVD_OUT_TW0_TEMP_RES_PARAM,
        HVD_PRESSIN1_VALUE_PARAM,
        HVD_PRESSIN2_VALUE_PARAM,
        HVD_FAN_1_RPM_PARAM,
        HVD_FAN_2_RPM_PARAM,
        HVD_RH3CORRECTED_PARAM,
        HVD_PARAM_VOC_RESS,
        HVD_PARAM_HAC_CO2_VAL,
        HVD_HALPATTERN_PARAM,
        HVD_BYP_F_POSITION_FEEDBACK_PARAM,
        HVD_BYP_R_POSITION_FEEDBACK_PARAM,
        HVD_APPA_BYP_STATE_FEEDBACK_PARAM,
        HVD_DI_ONE_STATE_PARAM,
        HVD_DI_TWO_STATE_PARAM,

        paramSysTemperature1,
        paramSysTemperature2,
        paramSysTemperature3,
        paramSysTemperature4,
        paramSysTemperature5,
        paramAdcPressIn1Volt,
        paramAdcPressIn2Volt,
        paramFanTaho1Val,
        paramFanTaho2Val,
        ParamSysRH3_Corrected,
        paramRAM_VOC,
        paramAS_HAC_CO2Val,
        paramSysPreHeaterDCycle,
        ParamHALByp_State,
        ParamHAL_DI1,
        ParamHAL_DI2
    }
}
