/*
 * Holds one history row as read from the device. Each value is wrapped in UIntParam or FloatParam,
 * so an optional value the entry lacks is null rather than a zero that looks measured.
 */
using System;

namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// One row of the device's history log. BypassActualState, RamIdxRh3Corrected, VOC, HACCO2Val
    /// and PreheaterDutyCycle are optional and may be null.
    /// </summary>
    public class HistoryLogEntry
    {
        public DateTime TimeStamp { get; set; }
        public UIntParam HALByp_F { get; set; }
        public UIntParam HALByp_R { get; set; }
        public UIntParam BypassActualState { get; set; }
        public UIntParam HALDI1 { get; set; }
        public UIntParam HALDI2 { get; set; }
        /// <summary>
        /// T5 comes before T1 here, as in the CSV columns, where T5 has mask bit 4 and T1 to T4
        /// have bits 5 to 8.
        /// </summary>
        public FloatParam RamIdxT5 { get; set; }
        public FloatParam RamIdxT1 { get; set; }
        public FloatParam RamIdxT2 { get; set; }
        public FloatParam RamIdxT3 { get; set; }
        public FloatParam RamIdxT4 { get; set; }
        public FloatParam HALPressIN1 { get; set; }
        public FloatParam HALPressIN2 { get; set; }
        public FloatParam HALTaho1 { get; set; }
        public FloatParam HALTaho2 { get; set; }
        public FloatParam RamIdxRh3Corrected { get; set; }
        public FloatParam VOC { get; set; }
        public FloatParam HACCO2Val { get; set; }
        public FloatParam PreheaterDutyCycle { get; set; }
    }
}
