using System;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// One chart row as plotted: the digital signals lifted into their bands, BypassState as its
    /// level.
    /// </summary>
    public class CharNormalDataModel
    {
        public DateTime TimeStampValue { get; private set; }

        /// <summary>
        /// The x-axis label; blank for a filler row.
        /// </summary>
        public string TimeStamp { get; private set; }

        public uint BypassState { get; set; }
        public double HALByp_F { get; set; }
        public double HALByp_R { get; set; }
        public double HALDI1 { get; set; }
        public double HALDI2 { get; set; }
        public double RamIdxT5 { get; set; }
        public double RamIdxT1 { get; set; }
        public double RamIdxT2 { get; set; }
        public double RamIdxT3 { get; set; }
        public double RamIdxT4 { get; set; }
        public double HALPressIN1 { get; set; }
        public double HALPressIN2 { get; set; }
        public double HALTaho1 { get; set; }
        public double HALTaho2 { get; set; }
        public double RamIdxRh3Corrected { get; set; }
        public double VOC { get; set; }
        public double HACCO2Val { get; set; }
        public double PreheaterDutyCycle { get; set; }

        public void SetTimeStamp(DateTime timeStamp)
        {
            this.TimeStampValue = timeStamp;
            this.TimeStamp = timeStamp == DateTime.MinValue ? "" : timeStamp.ToString("HH:mm:ss");
        }
    }
}
