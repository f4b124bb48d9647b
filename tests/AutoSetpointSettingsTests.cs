/*
 * Tests how the demand-control page turns device ppm triples into level choices and back. A read
 * of three CO2 and three VOC values selects the level whose set matches, or -1 when none does. A
 * write sends the RH setpoint, or 0 when RH is off, then the CO2 triple and the VOC triple of the
 * chosen levels. When no level was chosen, it sends the device's own triples. Availability follows
 * the component words, and reset selects Low and takes an RH default that depends on the customer
 * reset type.
 */
using System.Linq;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Rtdb;
using Xunit;
using static Lordatix.Tests.TestSupport;

namespace Lordatix.Tests
{
    public class AutoSetpointSettingsTests
    {
        private readonly SystemSettings settings = NewSettings();
        private readonly DataManager dataManager = new DataManager();
        private readonly AutoSetpointSettingsViewModel demand = new AutoSetpointSettingsViewModel();

        public AutoSetpointSettingsTests()
        {
            this.demand.SetDepending(this.dataManager);
        }

        /// <summary>
        /// Sends all six values in one update, with the CO2 unit values first and the external VOC
        /// values second.
        /// </summary>
        private void ReadPpm(int co21, int co22, int co23, int voc1, int voc2, int voc3)
        {
            this.dataManager.Update(new[]
            {
                Raw(ParameterNames.CO2Ppm1Unit, co21), Raw(ParameterNames.CO2Ppm2Unit, co22), Raw(ParameterNames.CO2Ppm3Unit, co23),
                Raw(ParameterNames.VocPpm1External, voc1), Raw(ParameterNames.VocPpm2External, voc2), Raw(ParameterNames.VocPpm3External, voc3)
            });
        }

        /// <summary>
        /// The last case fits none of the VOC sets, so the selection is -1, outside the enum's
        /// named values.
        /// </summary>
        [Theory]
        [InlineData(400, 600, 800, VocSetPointKind.High)]
        [InlineData(600, 800, 1000, VocSetPointKind.Medium)]
        [InlineData(900, 1000, 1300, VocSetPointKind.Low)]
        [InlineData(700, 700, 700, (VocSetPointKind)(-1))]
        public void VocLevelIsClassifiedFromTheDevicePpmSet(int ppm1, int ppm2, int ppm3, VocSetPointKind expected)
        {
            // The CO2 triple is held at 600, 800 and 1000, which the CO2 table classes as High, so
            // only the VOC triple varies.
            ReadPpm(600, 800, 1000, ppm1, ppm2, ppm3);

            Assert.Equal(expected, this.demand.Voc.Selected);
            Assert.Equal(VocSetPointKind.High, this.demand.CO2.Selected);
        }

        [Fact]
        public void Co2LevelIsClassifiedFromTheUnitPpmSet()
        {
            // 800, 1000 and 1200 is the CO2 Medium set; the VOC values here play no part.
            ReadPpm(800, 1000, 1200, 400, 600, 800);

            Assert.Equal(VocSetPointKind.Medium, this.demand.CO2.Selected);
        }

        [Fact]
        public void WritesTheChosenColumnsAndZeroRhWhenOff()
        {
            this.dataManager.Update(new[] { Raw(ParameterNames.RhSetpoint, 0) });
            this.demand.Voc.IsMedium = true;
            this.demand.CO2.IsHigh = true;

            var written = this.demand.GetRtdbData().ToArray();

            Assert.False(this.demand.Rh.IsEnabled);
            Assert.Equal(this.demand.GetDependending(), written.Select(d => d.Name));
            // RH is off, so it goes out first as 0. VOC Medium and CO2 High both stand for 600,
            // 800 and 1000, which gives two equal triples.
            Assert.Equal(new[] { 0, 600, 800, 1000, 600, 800, 1000 }, written.Select(d => d.Data.ToInt()));
        }

        [Fact]
        public void WritesTheDeviceValuesWhenNoLevelMatches()
        {
            this.dataManager.Update(new[] { Raw(ParameterNames.RhSetpoint, 45) });
            ReadPpm(700, 700, 700, 650, 650, 650);

            var written = this.demand.GetRtdbData().Select(d => d.Data.ToInt());

            // With no level selected, the values read go back in the order RH, CO2 triple (the
            // 700s), VOC triple (the 650s).
            Assert.Equal(new[] { 45, 700, 700, 700, 650, 650, 650 }, written);
        }

        [Fact]
        public void AWriteLeavesTheLevelTableAsItWas()
        {
            this.demand.Voc.IsMedium = true;
            this.demand.CO2.IsMedium = true;
            // Only the side effect of the write matters here; its result is discarded.
            this.demand.GetRtdbData();

            ReadPpm(700, 700, 700, 650, 650, 650);

            // If the write had put the sent values into the level table, a later read could match
            // a changed row; 700 and 650 must still fit no level.
            Assert.Equal((VocSetPointKind)(-1), this.demand.Voc.Selected);
            Assert.Equal((VocSetPointKind)(-1), this.demand.CO2.Selected);
        }

        [Fact]
        public void AvailabilityFollowsTheComponentWords()
        {
            // VocSens is set in the board word and CO2Sensor in the Hac1 word, and no RH sensor
            // bit is given, so RH stays unavailable.
            this.dataManager.Update(new[]
            {
                Raw(ParameterNames.SystemComponents, (uint)BoardComponents.VocSens),
                Raw(ParameterNames.Hac1Components, (uint)Components.CO2Sensor)
            });

            Assert.True(this.demand.VOCEnabled);
            Assert.False(this.demand.RHEnabled);
            Assert.True(this.demand.CO2Enabled);
        }

        [Fact]
        public void ResetSelectsLowAndTakesTheRhDefault()
        {
            this.dataManager.Update(new[] { Raw(ParameterNames.RhSetpoint, 70) });

            this.demand.OnReset();

            // Reset ignores the device's 70 and takes 50; with TypeReset set to 1, the default
            // becomes 55.
            Assert.Equal(50, this.demand.Rh.Value);
            Assert.Equal(VocSetPointKind.Low, this.demand.Voc.Selected);
            Assert.Equal(VocSetPointKind.Low, this.demand.CO2.Selected);

            this.settings.CustomerSettings.TypeReset = 1;
            this.demand.OnReset();

            Assert.Equal(55, this.demand.Rh.Value);
        }
    }
}
