/*
 * Turns history log entries into chart samples, and chart samples into the values the chart plots.
 * CreateData clamps temperatures to -35 to 100, voltages to 0 to 3.3 and fan speeds to 0 to 5000.
 * It also turns raw flag words into booleans, maps the bypass code to a small level, and replaces
 * missing optional readings with 0. NormalizeData then turns each boolean into 0 or 1 plus a fixed
 * offset and passes the other values through. The Old variants run the same steps but skip the
 * bypass state, and CreateRandomData builds sample records from one shared Random.
 */
using System;
using Valbetra.Dornezo.Rtdb.Logs;
using Valbetra.Dornezo.Configurator.Models;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public static class ChartDataFactory
    {
        public const int ChartMaxValue = 10000;
        public const int ChartMinValue = 0;

        /// <summary>
        /// 最大温度
        /// </summary>
        public const double MaxTemper = 100;
        /// <summary>
        /// 最小温度
        /// </summary>
        public const double MinTemper = -35;
        /// <summary>
        /// 最大电压
        /// </summary>
        public const double MaxVolt = 3.3;
        /// <summary>
        /// 最小电压
        /// </summary>
        public const double MinVolt = 0;

        /// <summary>
        /// 规格化图表数据
        /// </summary>
        /// <param name="cdm"></param>
        /// <returns></returns>
        public static CharNormalDataModel NormalizeData(ChartDataModel cdm)
        {
            // Each boolean becomes 0 or 1 and is lifted by its own offset, so on the shared
            // digital axis HALByp_F plots at 3 or 4, HALByp_R at 5 or 6, HALDI1 at 9 or 10 and
            // HALDI2 at 11 or 12. BypassState keeps the level already produced by
            // NormalBypassBool.
            CharNormalDataModel result = new CharNormalDataModel
            {               
                HALByp_F = NormalBool(cdm.HALByp_F) + 3,
                HALByp_R = NormalBool(cdm.HALByp_R) + 5,
                BypassState = cdm.BypassState,
                HALDI1 = NormalBool(cdm.HALDI1) + 9,
                HALDI2 = NormalBool(cdm.HALDI2) + 11,
                RamIdxT5 = NormalTemp(cdm.RamIdxT5),
                RamIdxT1 = NormalTemp(cdm.RamIdxT1),
                RamIdxT2 = NormalTemp(cdm.RamIdxT2),
                RamIdxT3 = NormalTemp(cdm.RamIdxT3),
                RamIdxT4 = NormalTemp(cdm.RamIdxT4),
               
                HALPressIN1 = NormalVoltage(cdm.HALPressIN1),
                HALPressIN2 = NormalVoltage(cdm.HALPressIN2),
                HALTaho1 = NormalTaho(cdm.HALTaho1),
                HALTaho2 = NormalTaho(cdm.HALTaho2),
                RamIdxRh3Corrected = cdm.RamIdxRh3Corrected,
                VOC = cdm.VOC,
                HACCO2Val = cdm.HACCO2Val,
                PreheaterDutyCycle = cdm.PreheaterDutyCycle
            };
            // The sample time is passed through SetTimeStamp, the same call ChartViewModel uses to
            // stamp its placeholder records with DateTime.MinValue.
            result.SetTimeStamp(cdm.TimeStamp);
            return result;
        }

        /// <summary>
        /// 规格化图表数据（生产版本）
        /// </summary>
        /// <param name="cdm"></param>
        /// <returns></returns>
        public static CharNormalDataModel NormalizeDataOld(ChartDataModel cdm)
        {
            // Same mapping as NormalizeData, except that BypassState is not copied, so the result
            // keeps whatever BypassState a new CharNormalDataModel starts with.
            CharNormalDataModel result = new CharNormalDataModel
            {
                HALByp_F = NormalBool(cdm.HALByp_F) + 3,
                HALByp_R = NormalBool(cdm.HALByp_R) + 5,
                HALDI1 = NormalBool(cdm.HALDI1) + 9,
                HALDI2 = NormalBool(cdm.HALDI2) + 11,
                RamIdxT5 = NormalTemp(cdm.RamIdxT5),
                RamIdxT1 = NormalTemp(cdm.RamIdxT1),
                RamIdxT2 = NormalTemp(cdm.RamIdxT2),
                RamIdxT3 = NormalTemp(cdm.RamIdxT3),
                RamIdxT4 = NormalTemp(cdm.RamIdxT4),
               
                HALPressIN1 = NormalVoltage(cdm.HALPressIN1),
                HALPressIN2 = NormalVoltage(cdm.HALPressIN2),
                HALTaho1 = NormalTaho(cdm.HALTaho1),
                HALTaho2 = NormalTaho(cdm.HALTaho2),
                RamIdxRh3Corrected = cdm.RamIdxRh3Corrected,
                VOC = cdm.VOC,
                HACCO2Val = cdm.HACCO2Val,
                PreheaterDutyCycle = cdm.PreheaterDutyCycle
            };
            result.SetTimeStamp(cdm.TimeStamp);
            return result;
        }

        /// <summary>
        /// 温度规格化值
        /// </summary>
        /// <param name="temp"></param>
        /// <returns></returns>
        public static double NormalTemp(double temp)
        {
            // Returns the temperature unchanged; range limiting is done earlier by ConvertToTemp.
            return temp;
        }

        /// <summary>
        /// 电压规格化值
        /// </summary>
        /// <param name="volt"></param>
        /// <returns></returns>
        public static double NormalVoltage(double volt)
        {
            // Returns the voltage unchanged; range limiting is done earlier by ConvertToVoltage.
            return volt;
        }

        /// <summary>
        /// 布尔值规格化
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static double NormalBool(bool value)
        {
            // true gives 1 and false gives 0; NormalizeData adds the per-line offset on top of
            // this.
            return (value ? 1 : 0);
        }

        public static UInt32 NormalBypassBool(UInt32 value)
        {
            // Maps the four known raw bypass codes to levels 1 to 4 and every other code to 0, so
            // 0x40 gives 3. CreateData passes 0 for a missing state, which therefore yields level
            // 1, the same as code 0x00.
            switch (value)
            {
                case 0Xff:
                    return 4;
                case 0X00:
                    return 1;
                case 0x40:
                    return 3;                  
                case 0X20:
                    return 2;
                default:
                    return 0;

            }
        }

        public static double NormalError(TepmeratureErrors error)
        {
            return Convert.ToDouble(error);
        }

        public static double NormalTaho(double value)
        {
            // Returns the fan speed unchanged; clamping to 0 to 5000 is done earlier by
            // ConvertToTaho.
            return value;
        }

        /// <summary>
        /// One Random instance is shared by every CreateRandomData call, so quick successive calls
        /// still get different values instead of a repeated seed.
        /// </summary>
        static readonly Random random = new Random();
        /// <summary>
        /// 创建随机图表数据
        /// </summary>
        /// <returns></returns>
        internal static ChartDataModel CreateRandomData()
        {

            // Each flag is true with even odds. Temperatures fall between 0 and MaxTemper, so they
            // are never below zero although MinTemper is -35. Voltages fall between 0 and MaxVolt
            // and fan speeds below 5000, and BypassState is left unset.
            ChartDataModel result = new ChartDataModel
            {
                TimeStamp = DateTime.Now,
                HALByp_F = (random.NextDouble() > 0.5),
                HALByp_R = (random.NextDouble() > 0.5),
                HALDI1 = (random.NextDouble() > 0.5),
                HALDI2 = (random.NextDouble() > 0.5),
                RamIdxT5 = random.NextDouble() * ChartDataFactory.MaxTemper,
                RamIdxT1 = random.NextDouble() * ChartDataFactory.MaxTemper,
                RamIdxT2 = random.NextDouble() * ChartDataFactory.MaxTemper,
                RamIdxT3 = random.NextDouble() * ChartDataFactory.MaxTemper,
                RamIdxT4 = random.NextDouble() * ChartDataFactory.MaxTemper,
               
                HALPressIN1 = random.NextDouble() * ChartDataFactory.MaxVolt,
                HALPressIN2 = random.NextDouble() * ChartDataFactory.MaxVolt,
                HALTaho1 = random.NextDouble() * 5000,
                HALTaho2 = random.NextDouble() * 5000,
                RamIdxRh3Corrected = random.NextDouble() * 1000,
                VOC = random.NextDouble() * 1000.0,
                HACCO2Val = random.NextDouble() * 1000,
                PreheaterDutyCycle = random.NextDouble() * 10000,
            };
            return result;
        }

        /// <summary>
        /// 创建图表数据
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        public static ChartDataModel CreateData(HistoryLogEntry entry)
        {
            // A null entry is rejected up front. The parameter objects inside it must also be
            // non-null, because the Convert helpers read their Value directly.
            if (entry == null)
            {
                throw new ArgumentNullException("entry");
            }

            // Optional readings that are null become 0. A null bypass state becomes code 0 before
            // NormalBypassBool, so it shows as level 1.
            ChartDataModel result = new ChartDataModel
            {
                TimeStamp = entry.TimeStamp,
                HALByp_F = ConvertToBool(entry.HALByp_F),
                HALByp_R = ConvertToBool(entry.HALByp_R),
                BypassState = NormalBypassBool(entry.BypassActualState == null? 0 : entry.BypassActualState.Value),
                HALDI1 = ConvertToBool(entry.HALDI1),
                HALDI2 = ConvertToBool(entry.HALDI2),
                RamIdxT5 = ConvertToTemp(entry.RamIdxT5),
                RamIdxT1 = ConvertToTemp(entry.RamIdxT1),
                RamIdxT2 = ConvertToTemp(entry.RamIdxT2),
                RamIdxT3 = ConvertToTemp(entry.RamIdxT3),
                RamIdxT4 = ConvertToTemp(entry.RamIdxT4),
               
                HALPressIN1 = ConvertToVoltage(entry.HALPressIN1),
                HALPressIN2 = ConvertToVoltage(entry.HALPressIN2),
                HALTaho1 = ConvertToTaho(entry.HALTaho1),
                HALTaho2 = ConvertToTaho(entry.HALTaho2),
                RamIdxRh3Corrected = entry.RamIdxRh3Corrected == null? 0 : entry.RamIdxRh3Corrected.Value,
                VOC = entry.VOC == null? 0 :entry.VOC.Value,
                HACCO2Val = entry.HACCO2Val == null? 0 : entry.HACCO2Val.Value,
                PreheaterDutyCycle = entry.PreheaterDutyCycle == null? 0 : entry.PreheaterDutyCycle.Value
            };

            return result;
        }

        /// <summary>
        /// 创建图表数据(生产环境)
        /// </summary>
        /// <param name="entry"></param>
        /// <returns></returns>
        public static ChartDataModel CreateDataOld(HistoryLogEntry entry)
        {
            if (entry == null)
            {
                throw new ArgumentNullException("entry");
            }

            // Same as CreateData, but BypassState is left unset, matching NormalizeDataOld.
            ChartDataModel result = new ChartDataModel
            {
                TimeStamp = entry.TimeStamp,
                HALByp_F = ConvertToBool(entry.HALByp_F),
                HALByp_R = ConvertToBool(entry.HALByp_R),
                HALDI1 = ConvertToBool(entry.HALDI1),
                HALDI2 = ConvertToBool(entry.HALDI2),
                RamIdxT5 = ConvertToTemp(entry.RamIdxT5),
                RamIdxT1 = ConvertToTemp(entry.RamIdxT1),
                RamIdxT2 = ConvertToTemp(entry.RamIdxT2),
                RamIdxT3 = ConvertToTemp(entry.RamIdxT3),
                RamIdxT4 = ConvertToTemp(entry.RamIdxT4),
               
                HALPressIN1 = ConvertToVoltage(entry.HALPressIN1),
                HALPressIN2 = ConvertToVoltage(entry.HALPressIN2),
                HALTaho1 = ConvertToTaho(entry.HALTaho1),
                HALTaho2 = ConvertToTaho(entry.HALTaho2),
                RamIdxRh3Corrected = entry.RamIdxRh3Corrected == null ? 0 : entry.RamIdxRh3Corrected.Value,
                VOC = entry.VOC == null ? 0 : entry.VOC.Value,
                HACCO2Val = entry.HACCO2Val == null ? 0 : entry.HACCO2Val.Value,
                PreheaterDutyCycle = entry.PreheaterDutyCycle == null ? 0 : entry.PreheaterDutyCycle.Value
            };

            return result;
        }

        /// <summary>
        /// 布尔值转换
        /// </summary>
        /// <param name="prm"></param>
        /// <returns></returns>
        public static bool ConvertToBool(UIntParam prm)
        {
            // Any nonzero raw value counts as true and 0 counts as false.
            return !(prm.Value == 0);
        }

        public static bool BypassToBool(UIntParam prm)
        {
            // Codes 0xFF and 0x40 give true, while 0, 0x20 and every other code give false.
            // NormalBypassBool, by contrast, spreads the same four codes over separate levels.
            if (prm.Value == 0)
            {
                return false;
            }
            else if (prm.Value == 0x20)
            {
                return false;
            }
            else if (prm.Value == 0xFF)
            {
                return true;
            }
            else if (prm.Value == 0x40)
            {
                return true;
            }

            return false;

        }

        /// <summary>
        /// 温度转换
        /// </summary>
        /// <param name="prm"></param>
        /// <returns></returns>
        public static TepmeratureErrors ConvertToTempError(UIntParam prm)
        {
            // The raw value is cast to the enum without a range check, so a value with no named
            // member still yields an enum holding that number.
            return (TepmeratureErrors)Convert.ToInt32(prm.Value);
        }

        /// <summary>
        /// 适配速度
        /// </summary>
        /// <param name="prm"></param>
        /// <returns></returns>
        public static double ConvertToTaho(FloatParam prm)
        {
            // Clamps to 0 to 5000, so 6200 becomes 5000 and -3 becomes 0. NaN fails both
            // comparisons and is returned as it is.
            double value = Convert.ToDouble(prm.Value);
            if (value > 5000.0)
            {
                return (5000.0);
            }
            else if (value < 0)
            {
                return (0);
            }
            return value;
        }

        /// <summary>
        /// 转换电压
        /// </summary>
        /// <param name="prm"></param>
        /// <returns></returns>
        public static double ConvertToVoltage(FloatParam prm)
        {
            double value = Convert.ToDouble(prm.Value);
            // Clamps to MinVolt to MaxVolt, so 4.1 becomes 3.3 and -0.2 becomes 0.
            if (value > MaxVolt)
            {
                return (MaxVolt);
            }
            else if (value < MinVolt)
            {
                return (MinVolt);
            }

            return value;
        }

        /// <summary>
        /// 转换温度
        /// </summary>
        /// <param name="prm"></param>
        /// <returns></returns>
        public static double ConvertToTemp(FloatParam prm)
        {
            double value = Convert.ToDouble(prm.Value);
            // Clamps to MinTemper to MaxTemper, so -40 becomes -35 and 120 becomes 100.
            if (value > MaxTemper)
            {
                return (MaxTemper);
            }
            else if (value < MinTemper)
            {
                return (MinTemper);
            }

            return value;
        }
    }
}
