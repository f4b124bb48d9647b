/*
 * Keeps every normalized sample in one list and exposes a 21-point window of it, chosen by page,
 * to the chart. Add and Clear normalize incoming records through ChartDataFactory and then call
 * ChartScrollViewModel.Update with the new count. That model clamps its page and raises Scrolled
 * and Slide, which come back here to refill the window and set the page's first and last
 * timestamps. The constructor builds the trend, axis and series arrays once, and IsOldVersion
 * picks both the normalization variant and which bypass trends are offered.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Configurator.Models;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// 图表视图模型
    /// </summary>
    public class ChartViewModel : ViewModelLocal
    {
        /// <summary>
        /// 图表数据容器
        /// </summary>
        private readonly ObservableCollection<CharNormalDataModel> graphs;

        /// <summary>
        /// 轴
        /// </summary>
        private readonly AxisViewModel[] axes;
        /// <summary>
        /// 数据线
        /// </summary>
        private readonly DataSeriesViewModel[] series;

        /// <summary>
        /// 曲线
        /// </summary>
        private readonly TrandViewModel[] trands;

        /// <summary>
        /// 图表源数据容器
        /// </summary>
        private readonly List<CharNormalDataModel> source;

        /// <summary>
        /// 图表滚动模型
        /// </summary>
        private readonly ChartScrollViewModel scrollVm;

        private Valbetra.Dornezo.Configurator.Models.SwicthAorBState ab;

        /// <summary>
        /// 无效时间戳
        /// </summary>
        private const String ZeroTimeStamp = "--:--:--";

        /// <summary>
        /// Chooses NormalizeDataOld over NormalizeData in both Add overloads and decides which
        /// bypass trends Trends leaves out. Switching it does not re-normalize samples already in
        /// source.
        /// </summary>
        private Boolean isOldVersion;

        /// <summary>
        /// 是否在监测状态
        /// </summary>
        public bool IsMonitoring { get; set; }

        /// <summary>
        /// 整数转换为颜色
        /// </summary>
        private static Color ToColor(uint iCol)
        {
            // Uses the low 24 bits as red, green and blue with full opacity, so 0xFF9900 gives red
            // 255, green 153 and blue 0. Any bits above 24 are dropped.
            return Color.FromArgb(255, (byte)((iCol >> 16) & 0xFF), (byte)((iCol >> 8) & 0xFF), (byte)((iCol >> 0) & 0xFF));
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ChartViewModel()
        {
            // Read once at construction, so the bypass titles below follow the state present at
            // that moment.
            uint bypassState = Valbetra.Dornezo.Configurator.Models.SystemNumberRtdbDataHandler.BypassState;

            this.graphs = new ObservableCollection<CharNormalDataModel>();
            this.source = new List<CharNormalDataModel>();
            this.scrollVm = new ChartScrollViewModel();
            // Runs before the Scrolled and Slide handlers are attached, so it only sets the range
            // to zero pages and raises events that have no listeners. The window and the page
            // timestamps stay empty until the first Add or Clear.
            this.scrollVm.Update(0);
            this.scrollVm.Scrolled += ScrollVmScrolled;
            this.scrollVm.Slide += ScrollVmSlide;

            //旁路状态命名
            string strBypassF = Valbetra.Dornezo.Configurator.Properties.Resources.Plot_BypassFTitle;
            string strBypassR = Valbetra.Dornezo.Configurator.Properties.Resources.Plot_BypassRTitle;
            string strFan1Title = Valbetra.Dornezo.Configurator.Properties.Resources.Plot_Fan1TahoTitleA;
            string strFan2Title = Valbetra.Dornezo.Configurator.Properties.Resources.Plot_Fan2TahoTitleA;
            // When the state is 0x01 the F and R titles are swapped, so the trend at index 13
            // shows the R title and index 14 the F title. Any other value keeps them in order.
            if (bypassState == 0x01)/*旁路A在左B在右*/
            {
                strBypassF = Valbetra.Dornezo.Configurator.Properties.Resources.Plot_BypassRTitle;
                strBypassR = Valbetra.Dornezo.Configurator.Properties.Resources.Plot_BypassFTitle;
            }

            // The order of this array is relied on by the rest of the class. Indices 0 to 12 are
            // the analog trends, 13 and 14 the two bypass feedback lines, 15 the bypass state, and
            // 16 and 17 the two digital inputs. Series, Trends, ChnageAB and UpdateTrands all
            // address trends by these numbers.
            this.trands = new[]
                        {
                            new TrandViewModel(Valbetra.Dornezo.Configurator.Properties.Resources.Plot_Hrc2TemperatureTitle, ParameterNames.HVD_HRC2_TEMPERATURE_PARAM, ToColor(0xCCCC00), CitizenId.TrandRamIdxT5,Valbetra.Dornezo.Configurator.Properties.Resources.Tool_Tip_Plot_Hrc2TemperatureTitle),
                            new TrandViewModel(Valbetra.Dornezo.Configurator.Properties.Resources.Plot_T1TemperatureTitle, ParameterNames.HVD_IN_ONE_TEMP_RES_PARAM, ToColor(0xFFCC00), CitizenId.TrandRamIdxT1),
                            new TrandViewModel(Valbetra.Dornezo.Configurator.Properties.Resources.Plot_T2TemperatureTitle, ParameterNames.HVD_IN_TWO_TEMP_RES_PARAM, ToColor(0xFF9900), CitizenId.TrandRamIdxT2),
                            new TrandViewModel(Valbetra.Dornezo.Configurator.Properties.Resources.Plot_T3TemperatureTitle, ParameterNames.HVD_OUT_ONE_TEMP_RES_PARAM, ToColor(0xCC6600), CitizenId.TrandRamIdxT3),
                            new TrandViewModel(Valbetra.Dornezo.Configurator.Properties.Resources.Plot_T4TemperatureTitle, ParameterNames.HVD_OUT_TW0_TEMP_RES_PARAM, ToColor(0xFF3300), CitizenId.TrandRamIdxT4),
                            new TrandViewModel(Valbetra.Dornezo.Configurator.Properties.Resources.Plot_Press1InVoltTitle, ParameterNames.HVD_PRESSIN1_VALUE_PARAM, ToColor(0x6600CC), CitizenId.TrandHALPressIN1),
                            new TrandViewModel(Valbetra.Dornezo.Configurator.Properties.Resources.Plot_Press2InVoltTitle, ParameterNames.HVD_PRESSIN2_VALUE_PARAM, ToColor(0x333399), CitizenId.TrandHALPressIN2),
                            new TrandViewModel(strFan1Title, ParameterNames.HVD_FAN_1_RPM_PARAM, ToColor(0x3300FF), CitizenId.TrandHALTaho1),
                            new TrandViewModel(strFan2Title, ParameterNames.HVD_FAN_2_RPM_PARAM, ToColor(0x336699), CitizenId.TrandHALTaho2),
                            new TrandViewModel(Valbetra.Dornezo.Configurator.Properties.Resources.Plot_RH3CorrectedTitle, ParameterNames.HVD_RH3CORRECTED_PARAM, ToColor(0x999900), CitizenId.TrandRamIdxRh3Corrected),
                            new TrandViewModel(Valbetra.Dornezo.Configurator.Properties.Resources.Plot_VOC, ParameterNames.HVD_PARAM_VOC_RESS, ToColor(0x666666), CitizenId.TrandVOC),
                            new TrandViewModel(Valbetra.Dornezo.Configurator.Properties.Resources.Plot_HAC_CO2Tltle, ParameterNames.HVD_PARAM_HAC_CO2_VAL, ToColor(0x000000), CitizenId.TrandHACCO2Val),
                            new TrandViewModel(Valbetra.Dornezo.Configurator.Properties.Resources.Plot_PreheaterDutyCycleTitle, ParameterNames.HVD_HALPATTERN_PARAM, ToColor(0x33CCCC), CitizenId.TrandPreheaterDutyCycle),


                            new TrandViewModel(strBypassF, ParameterNames.HVD_BYP_F_POSITION_FEEDBACK_PARAM, ToColor(0x006633), CitizenId.TrandHALByp_F),
                            new TrandViewModel(strBypassR, ParameterNames.HVD_BYP_R_POSITION_FEEDBACK_PARAM, ToColor(0x339933), CitizenId.TrandHALByp_R),
                            new TrandViewModel(Valbetra.Dornezo.Configurator.Properties.Resources.Plot_BypassState, ParameterNames.HVD_APPA_BYP_STATE_FEEDBACK_PARAM, ToColor(0x339933), CitizenId.TrandHALByp_State),
                            new TrandViewModel(Valbetra.Dornezo.Configurator.Properties.Resources.Plot_Di1InputTitle, ParameterNames.HVD_DI_ONE_STATE_PARAM, ToColor(0x999900), CitizenId.TrandHALDI1),
                            new TrandViewModel(Valbetra.Dornezo.Configurator.Properties.Resources.Plot_Di2InputTitle, ParameterNames.HVD_DI_TWO_STATE_PARAM, ToColor(0x999999), CitizenId.TrandHALDI2)
                        };
            AxisLabels[] digitLabels = AxisDefine.DigitalAxis;
            AxisLabels[] errorLabels = AxisDefine.ErrorAxis;
            AxisLabels[] stateLabels = AxisDefine.BypassAxis;

            // Axis 0 carries temperatures, 1 voltages, 3 the offset digital bands, 4 fan speeds, 6
            // and 7 the remaining analog values, and 8 the bypass state labels. The series below
            // refer to axes by these positions.
            this.axes = new[] {
                new AxisViewModel(),   // 度数
                new AxisViewModel(),   // 电压
                new AxisViewModel(errorLabels),  //错误状态
                new AxisViewModel(digitLabels),  //数字
                new AxisViewModel(),
                new AxisViewModel(),
                new AxisViewModel(),
                new AxisViewModel(),
                new AxisViewModel(stateLabels)  //旁路状态

        };
            this.series = new DataSeriesViewModel[this.trands.Length + 2];

            // The bypass feedback and digital input series share the digital axis. NormalizeData
            // offset their values to 3-4, 5-6, 9-10 and 11-12 so the four lines do not overlap
            // there. The bypass state series uses its own label axis.
            this.series[13] = new DataSeriesViewModel(this.axes[3], this.trands[13]);
            this.series[14] = new DataSeriesViewModel(this.axes[3], this.trands[14]);
            this.series[15] = new DataSeriesViewModel(this.axes[8], this.trands[15]);
            this.series[16] = new DataSeriesViewModel(this.axes[3], this.trands[16]);
            this.series[17] = new DataSeriesViewModel(this.axes[3], this.trands[17]);

            // Each series is paired with the trend at the same index, so Series[i] matches the
            // unfiltered trend order. The five temperatures share axis 0.
            this.series[0] = new DataSeriesViewModel(this.axes[0], this.trands[0]);
            this.series[1] = new DataSeriesViewModel(this.axes[0], this.trands[1]);
            this.series[2] = new DataSeriesViewModel(this.axes[0], this.trands[2]);
            this.series[3] = new DataSeriesViewModel(this.axes[0], this.trands[3]);
            this.series[4] = new DataSeriesViewModel(this.axes[0], this.trands[4]);

            this.series[5] = new DataSeriesViewModel(this.axes[1], this.trands[5]);
            this.series[6] = new DataSeriesViewModel(this.axes[1], this.trands[6]);

            // Both fan speed series share axis 4, and the factory clamps their values to 0 to
            // 5000.
            this.series[7] = new DataSeriesViewModel(this.axes[4], this.trands[7]);
            this.series[8] = new DataSeriesViewModel(this.axes[4], this.trands[8]);

            // Relative humidity and preheater duty cycle share axis 6, while VOC and CO2 share
            // axis 7.
            this.series[9] = new DataSeriesViewModel(this.axes[6], this.trands[9]);
            this.series[10] = new DataSeriesViewModel(this.axes[7], this.trands[10]);
            this.series[11] = new DataSeriesViewModel(this.axes[7], this.trands[11]);
            this.series[12] = new DataSeriesViewModel(this.axes[6], this.trands[12]);
        }

        /// <summary>
        /// 风机状态改变
        /// </summary>
        /// <param name="AB"></param>
        public void ChnageAB(Valbetra.Dornezo.Configurator.Models.SwicthAorBState AB)
        {
            // Renames only the two fan trends at indices 7 and 8. A state other than PositionA or
            // PositionB leaves the names as they are.
            if (ab != AB)
            {
                if (AB == Valbetra.Dornezo.Configurator.Models.SwicthAorBState.PositionA)
                {
                    trands[7].Name = Valbetra.Dornezo.Configurator.Properties.Resources.Plot_Fan1TahoTitleA;
                    trands[8].Name = Valbetra.Dornezo.Configurator.Properties.Resources.Plot_Fan2TahoTitleA;
                }
                if (AB == Valbetra.Dornezo.Configurator.Models.SwicthAorBState.PositionB)
                {
                    trands[7].Name = Valbetra.Dornezo.Configurator.Properties.Resources.Plot_Fan1TahoTitleB;
                    trands[8].Name = Valbetra.Dornezo.Configurator.Properties.Resources.Plot_Fan2TahoTitleB;
                }
            }
        }

        /// <summary>
        /// 图表滚动（鼠标拖动滑块时触发：在拖动期间不直接更新图表，等待结束拖动时触发）
        /// </summary>
        /// <param name="part">图表页索引</param>
        private void ScrollVmSlide(int part)
        {
            // Called at once on every slider move and on each Update. A page covers indices
            // part*20 to part*20+19, so page 2 spans 40 to 59.
            Int32 src_begin_idx = part * ChartScrollViewModel.PartSize;
            Int32 src_end_idx = src_begin_idx + ChartScrollViewModel.PartSize;
            // The first timestamp appears once the page holds its first sample; otherwise the
            // placeholder is shown.
            this.BeginPartTimeStamp = (this.source.Count > src_begin_idx) ? this.source[src_begin_idx].TimeStampValue.ToString("yyyy.MM.dd HH:mm:ss") : ZeroTimeStamp;
            // The last timestamp appears only for a full page. With 30 samples on page 1 the check
            // 30 >= 40 fails and the placeholder is shown, while with 40 samples it shows
            // source[39].
            this.EndPartTimeStamp = (this.source.Count >= src_end_idx) ? this.source[src_end_idx-1].TimeStampValue.ToString("yyyy.MM.dd HH:mm:ss") : ZeroTimeStamp;

            RaisePropertyChanged("BeginPartTimeStamp");
            RaisePropertyChanged("EndPartTimeStamp");

        }

        /// <summary>
        /// 图表滚动
        /// </summary>
        /// <param name="part"></param>
        private void ScrollVmScrolled(int part)
        {
            // Runs on Update, and while dragging only once the scroll model's one-second timer
            // fires without a further move. The window is rebuilt from scratch each time.
            graphs.Clear();
            Int32 part_begin_idx = part * ChartScrollViewModel.PartSize;
            // The limit is PartSize + 1, so the window holds 21 points and includes the first
            // sample of the next page. Page 2 takes indices 40 through 60.
            for (int idx = part_begin_idx, lim = part_begin_idx + ChartScrollViewModel.PartSize + 1; idx < lim; ++idx)
            {
                if (this.source.Count > idx)
                {
                    this.graphs.Add(source[idx]);                        
                }
                else
                {
                    // Missing positions are padded with empty records stamped DateTime.MinValue.
                    // The window therefore always has 21 entries, even when source is empty after
                    // Clear.
                    CharNormalDataModel dummy = new CharNormalDataModel();
                    dummy.SetTimeStamp(DateTime.MinValue);
                    this.graphs.Add(dummy);
                }
            }
        }

        /// <summary>
        /// 图表数据容器
        /// </summary>
        public IEnumerable<CharNormalDataModel> Graphs
        {
            get { return (this.graphs); }
        }

        /// <summary>
        /// 轴
        /// </summary>
        public AxisViewModel[] Axes
        {
            get { return (this.axes); }
        }

        /// <summary>
        /// 数据线
        /// </summary>
        public DataSeriesViewModel[] Series
        {
            get { return (this.series); }
        }

        /// <summary>
        /// 曲线
        /// </summary>
        public IEnumerable<TrandViewModel> Trends
        {
            get {
                 // A fresh list is built on each read, so the removals below never touch the
                 // trands array itself.
                 List<TrandViewModel> lst=new List<TrandViewModel>(this.trands);
                if (isOldVersion)
                {
                    // In old mode the bypass state trend at index 15 is hidden, leaving 17 trends;
                    // NormalizeDataOld gives its samples no BypassState.
                    lst.RemoveAt(15);
                    return lst.ToArray();
                }
                else
                {
                    // In new mode the two bypass feedback trends are hidden. Index 14 is removed
                    // before 13: removing 13 first would shift the R feedback trend down, and
                    // index 14 would then hit the bypass state trend.
                    lst.RemoveAt(14);
                    lst.RemoveAt(13);

                    return lst.ToArray();
                }
            }
        }

        /// <summary>
        /// 添加数据项
        /// </summary>
        /// <param name="cdm"></param>
        public void Add(ChartDataModel cdm)
        {
            // The normalized record is appended, so source stays in arrival order, which the page
            // arithmetic in the scroll handlers depends on.
            if (isOldVersion)
            {
                this.source.Add(ChartDataFactory.NormalizeDataOld(cdm));
            }
            else
            {
                this.source.Add(ChartDataFactory.NormalizeData(cdm));
            }

            // Update recomputes the page count and raises Scrolled and Slide, so each single Add
            // rebuilds the visible window and its timestamps.
            this.ScrollViewModel.Update(this.source.Count);
        }

        /// <summary>
        /// 添加一组数据项
        /// </summary>
        /// <param name="cdms"></param>
        public void Add(IEnumerable<ChartDataModel> cdms)
        {
            if (cdms == null)
            {
                throw new ArgumentNullException("cdms");
            }

            foreach (var cdm in cdms)
            {
                if (isOldVersion)
                {
                    this.source.Add(ChartDataFactory.NormalizeDataOld(cdm));
                }
                else
                {
                    this.source.Add(ChartDataFactory.NormalizeData(cdm));
                }
            }

            // For a batch, the range and window are refreshed once after all records are appended,
            // rather than once per record.
            this.ScrollViewModel.Update(this.source.Count);
        }

        /// <summary>
        /// 清空图表数据容器
        /// </summary>
        public void Clear()
        {
            // Update(0) sets the maximum page and the thumb to 0, and the Scrolled handler then
            // fills the window with 21 placeholder records.
            this.source.Clear();
            this.ScrollViewModel.Update(this.source.Count);
        }

        /// <summary>
        /// 图表滚动模型
        /// </summary>
        public ChartScrollViewModel ScrollViewModel
        {
            get
            {
                return (this.scrollVm);
            }
        }

        /// <summary>
        /// 是否是旧版本
        /// </summary>
        public Boolean IsOldVersion
        {
            get { return isOldVersion; }
            set 
            {
                // Raising Series and Trends lets bindings read the new trend list. Samples already
                // in source keep the normalization they got when added.
                if (isOldVersion != value)
                {
                    isOldVersion = value;
                    RaisePropertyChanged("IsOldVersion");
                    RaisePropertyChanged("Series");
                    RaisePropertyChanged("Trends");
                }
            }
        }

        /// <summary>
        /// 当前图表页首项项时间戳
        /// </summary>
        public String BeginPartTimeStamp{get; private set;}
        
        /// <summary>
        /// 当前图表页尾项数据时间戳
        /// </summary>
        public String EndPartTimeStamp  { get; private set; }

        /// <summary>
        /// 检查选项
        /// </summary>
        /// <returns></returns>
        public bool CheckChart()
        {
            // Returns true as soon as any trend in the currently offered list is taken, and false
            // if none is or the list is empty.
            for (int i = 0; i < this.Trends.Count(); i++)
            {
                if (this.Trends.ElementAt(i).IsTaken)
                {
                    return true;
                }
            }
            return false;
        }

        public void UpdateTrands(uint value)
        {
            // Bits 2 to 17 of value each enable one trend, and a 0 bit disables it. Bits 0, 1 and
            // any above 17 are ignored, and the bypass feedback trends at 13 and 14 are not
            // touched. For example, 0x30 sets bits 4 and 5, enabling the trends at indices 0 and 1
            // and disabling the other fourteen.
            for (int i = 2; i < 18; i++)
            {
                switch (i)
                {
                    // Bits 2 and 3 map to the digital input trends at indices 16 and 17.
                    case 2:
                        trands[16].IsEnabled = (((value >> i) & 0x01) == 1);
                        break;

                    case 3:
                        trands[17].IsEnabled = (((value >> i) & 0x01) == 1);
                        break;

                    // From bit 4 to bit 16 the trend index is the bit number minus 4, covering the
                    // analog trends 0 through 12.
                    case 4://HVD_HRC2_TEMPERATURE_PARAM
                        trands[0].IsEnabled = (((value >> i) & 0x01) == 1);
                        break;

                    case 5://HVD_IN_ONE_TEMP_RES_PARAM 进气热交换前温度对应内存索引1
                        trands[1].IsEnabled = (((value >> i) & 0x01) == 1);
                        break;

                    case 6://HVD_IN_TWO_TEMP_RES_PARAM  进气热交换后温度对应内存索引2
                        trands[2].IsEnabled = (((value >> i) & 0x01) == 1);
                        break;

                    case 7://HVD_OUT_ONE_TEMP_RES_PARAM 辅助电加热器前的温度索引3
                        trands[3].IsEnabled = (((value >> i) & 0x01) == 1);
                        break;

                    case 8://HVD_OUT_TW0_TEMP_RES_PARAM 辅助电加热器后的温度索引4
                        trands[4].IsEnabled = (((value >> i) & 0x01) == 1);
                        break;

                    case 9://HVD_PRESSIN1_VALUE_PARAM
                        trands[5].IsEnabled = (((value >> i) & 0x01) == 1);
                        break;

                    case 10://HVD_PRESSIN2_VALUE_PARAM
                        trands[6].IsEnabled = (((value >> i) & 0x01) == 1);
                        break;

                    case 11://HVD_FAN_1_RPM_PARAM 内风量
                        trands[7].IsEnabled = (((value >> i) & 0x01) == 1);
                        break;

                    case 12://HVD_FAN_2_RPM_PARAM 外风量
                        trands[8].IsEnabled = (((value >> i) & 0x01) == 1);
                        break;

                    case 13://HVD_RH3CORRECTED_PARAM
                        trands[9].IsEnabled = (((value >> i) & 0x01) == 1);
                        break;

                    case 14://HVD_PARAM_VOC_RESS
                        trands[10].IsEnabled = (((value >> i) & 0x01) == 1);
                        break;

                    case 15://HVD_PARAM_HAC_CO2_VAL
                        trands[11].IsEnabled = (((value >> i) & 0x01) == 1);
                        break;

                    case 16://HVD_HALPATTERN_PARAM 
                        trands[12].IsEnabled = (((value >> i) & 0x01) == 1);
                        break;

                    // Bit 17 controls the bypass state trend at index 15.
                    case 17://旁路状态
                        trands[15].IsEnabled = (((value >> i) & 0x01) == 1);
                        break;

                }
            }
            // Raised once after all sixteen flags are set, so bindings refresh the trend list a
            // single time.
            RaisePropertyChanged("Trends");

        }
    }
}
