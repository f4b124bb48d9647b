using System;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    using System;

    /// <summary>
    /// 图表数据模型
    /// </summary>
    public class ChartDataModel
    {
        /// <summary>
        /// 记录时间
        /// </summary>
        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// 旁路状态
        /// </summary>
        public uint BypassState { get; set; }

        /// <summary>
        /// HALByp_F
        /// </summary>
        public bool HALByp_F { get; set; }

        /// <summary>
        /// HALByp_R
        /// </summary>
        public bool HALByp_R { get; set; }

        /// <summary>
        /// HALDI1
        /// </summary>
        public bool HALDI1 { get; set; }

        /// <summary>
        /// HALDI2
        /// </summary>
        public bool HALDI2 { get; set; }

        /// <summary>
        /// HALLeft
        /// </summary>
        public bool HALLeft { get; set; }

        /// <summary>
        /// HALRight
        /// </summary>
        public bool HALRight { get; set; }

        /// <summary>
        /// 温度（排气）
        /// </summary>
        public double RamIdxT5 { get; set; }
       
        /// <summary>
        /// 温度（进气热交换前）
        /// </summary>
        public double RamIdxT1 { get; set; }

        /// <summary>
        /// 温度（进气热交换后）
        /// </summary>
        public double RamIdxT2 { get; set; }

        /// <summary>
        /// 温度（辅助电加热前）
        /// </summary>
        public double RamIdxT3 { get; set; }

        /// <summary>
        /// 温度（辅助电加热后）
        /// </summary>
        public double RamIdxT4 { get; set; }

        /// <summary>
        /// HALPressIN1
        /// </summary>
        public double HALPressIN1 { get; set; }

        /// <summary>
        /// HALPressIN2
        /// </summary>
        public double HALPressIN2 { get; set; }

        /// <summary>
        /// HALTaho1
        /// </summary>
        public double HALTaho1 { get; set; }

        /// <summary>
        /// HALTaho2
        /// </summary>
        public double HALTaho2 { get; set; }

        /// <summary>
        /// 芬兰项目：新风湿度
        /// </summary>
        public double RamIdxRh3Corrected { get; set; }

        /// <summary>
        /// VOC值
        /// </summary>
        public double VOC { get; set; }

        /// <summary>
        /// HAC_CO2濒值
        /// </summary>
        public double HACCO2Val { get; set; }

        /// <summary>
        /// 辅助电加热占空比
        /// </summary>
        public double PreheaterDutyCycle { get; set; }
    }
}
