/*
 * Builds the customer defaults once, in the constructor: seven range settings, an RH setpoint
 * number, the reset type and a three-level ppm table. The range settings are view models that
 * Reset can put back to their start values. The other members are plain values that stay as last
 * set.
 */
using Valbetra.Dornezo.Configurator.ViewModels;

namespace Valbetra.Dornezo.Configurator.Models
{
    /// <summary>
    /// The customer's defaults for the setting parts.
    /// </summary>
    public class CustomerSettings
    {
        public CustomerSettings()
        {
            this.SupplyAirTemp = new RangeSettingViewModel(18, 10, 30, true);
            this.ExtractAirTemp = new RangeSettingViewModel(22, 10, 30, true);
            // RoomTemp and the T5 after-heater setpoint pass false as the fourth argument where
            // the others pass true.
            this.RoomTemp = new RangeSettingViewModel(21, 10, 30, false);
            this.SetDemand = new RangeSettingViewModel(50, 30, 80, true);
            this.TypeReset = 0;
            this.prmRomIdxAfterHeaterT2SetPoint = new RangeSettingViewModel(16, 10, 30, true);
            this.prmRomIdxAfterHeaterT3SetPoint = new RangeSettingViewModel(20, 10, 30, true);
            this.prmRomIdxAfterHeaterT5SetPoint = new RangeSettingViewModel(20, 10, 30, false);
            this.prmRomIdxRhSetPointval = 55;
            // Within each level the VOC and the CO2 thresholds each rise by 200 ppm. Each step
            // from Low to Medium to High lowers all six by 200; for example, VOC Ppm1 is 800, 600
            // and 400.
            this.SetpointsTable = new Table
            {
                Low = Column(800, 1000, 1200, 1000, 1200, 1400),
                Medium = Column(600, 800, 1000, 800, 1000, 1200),
                High = Column(400, 600, 800, 600, 800, 1000)
            };
        }

        public RangeSettingViewModel SupplyAirTemp { get; private set; }
        public RangeSettingViewModel ExtractAirTemp { get; private set; }
        public RangeSettingViewModel RoomTemp { get; private set; }

        /// <summary>
        /// The RH demand setpoint.
        /// </summary>
        public RangeSettingViewModel SetDemand { get; private set; }

        /// <summary>
        /// 0: reset to these defaults; any other value: reset to the ROM defaults.
        /// </summary>
        public int TypeReset { get; set; }

        public RangeSettingViewModel prmRomIdxAfterHeaterT2SetPoint { get; private set; }
        public RangeSettingViewModel prmRomIdxAfterHeaterT3SetPoint { get; private set; }
        public RangeSettingViewModel prmRomIdxAfterHeaterT5SetPoint { get; private set; }
        public double prmRomIdxRhSetPointval { get; set; }
        public Table SetpointsTable { get; private set; }

        /// <summary>
        /// Puts the range settings back to the values they were made with.
        /// </summary>
        public void Reset()
        {
            // Only the seven range settings are restored; prmRomIdxRhSetPointval, TypeReset and
            // SetpointsTable keep whatever was last set.
            this.SupplyAirTemp.Reset();
            this.ExtractAirTemp.Reset();
            this.RoomTemp.Reset();
            this.SetDemand.Reset();
            this.prmRomIdxAfterHeaterT2SetPoint.Reset();
            this.prmRomIdxAfterHeaterT3SetPoint.Reset();
            this.prmRomIdxAfterHeaterT5SetPoint.Reset();
        }

        /// <summary>
        /// The first three arguments fill the VOC thresholds and the last three the CO2 thresholds,
        /// each in order Ppm1 to Ppm3.
        /// </summary>
        private static Table.Collumn Column(int voc1, int voc2, int voc3, int co21, int co22, int co23)
        {
            var column = new Table.Collumn();
            column.Voc.Ppm1 = voc1;
            column.Voc.Ppm2 = voc2;
            column.Voc.Ppm3 = voc3;
            column.Co2.Ppm1 = co21;
            column.Co2.Ppm2 = co22;
            column.Co2.Ppm3 = co23;
            return column;
        }
    }
}
