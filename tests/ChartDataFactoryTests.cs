/*
 * Tests the conversion of history log entries into chart rows. CreateData copies the timestamp,
 * clamps analogue readings to plotting ranges, turns bit parameters into booleans and maps the
 * bypass code to a level. CreateDataOld gives a row with no bypass level. NormalizeData then lifts
 * digital signals onto fixed heights and turns the timestamp into a time-of-day string.
 */
using System;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Rtdb.Logs;
using Xunit;

namespace Lordatix.Tests
{
    public class ChartDataFactoryTests
    {
        /// <summary>
        /// Pairs each scaled value with its negative on a second channel, so one entry checks the
        /// top and bottom clamps at once; fields left unset come through as 0.
        /// </summary>
        private static HistoryLogEntry Entry(float temperature, float volt, float taho, uint bypass)
        {
            return new HistoryLogEntry
            {
                TimeStamp = new DateTime(2026, 12, 1, 8, 0, 0),
                HALByp_F = new UIntParam { Value = 0xFF },
                HALByp_R = new UIntParam { Value = 0 },
                BypassActualState = new UIntParam { Value = bypass },
                HALDI1 = new UIntParam { Value = 1 },
                HALDI2 = new UIntParam { Value = 0 },
                RamIdxT5 = new FloatParam { Value = temperature },
                RamIdxT1 = new FloatParam { Value = -temperature },
                RamIdxT2 = new FloatParam { Value = 20 },
                RamIdxT3 = new FloatParam { Value = 20 },
                RamIdxT4 = new FloatParam { Value = 20 },
                HALPressIN1 = new FloatParam { Value = volt },
                HALPressIN2 = new FloatParam { Value = -volt },
                HALTaho1 = new FloatParam { Value = taho },
                HALTaho2 = new FloatParam { Value = -taho },
                VOC = new FloatParam { Value = 640 }
            };
        }

        [Fact]
        public void LogEntryBecomesAClampedChartRow()
        {
            var row = ChartDataFactory.CreateData(Entry(120, 4.1f, 6200, 0x40));

            Assert.Equal(new DateTime(2026, 12, 1, 8, 0, 0), row.TimeStamp);
            // T5 at 120 clamps to 100 and T1 at -120 clamps to -35, while T2 at 20 is in range and
            // unchanged.
            Assert.Equal(new[] { 100.0, -35.0, 20.0 }, new[] { row.RamIdxT5, row.RamIdxT1, row.RamIdxT2 });
            // 4.1 V clamps down to 3.3 and -4.1 up to 0, and tachometer readings of 6200 and -6200
            // become 5000 and 0.
            Assert.Equal(new[] { 3.3, 0.0 }, new[] { row.HALPressIN1, row.HALPressIN2 });
            Assert.Equal(new[] { 5000.0, 0.0 }, new[] { row.HALTaho1, row.HALTaho2 });
            Assert.True(row.HALByp_F);
            Assert.False(row.HALByp_R);
            Assert.True(row.HALDI1);
            Assert.Equal(3u, row.BypassState);
            Assert.Equal(640, row.VOC);
            // CO2, corrected RH and preheater duty were not set in Entry, so they come out as 0.
            Assert.Equal(0, row.HACCO2Val);
            Assert.Equal(0, row.RamIdxRh3Corrected);
            Assert.Equal(0, row.PreheaterDutyCycle);
        }

        [Theory]
        [InlineData(0xFFu, 4u)]
        [InlineData(0x40u, 3u)]
        [InlineData(0x20u, 2u)]
        [InlineData(0x00u, 1u)]
        [InlineData(0x33u, 0u)]
        public void BypassCodesBecomeLevels(uint code, uint level)
        {
            Assert.Equal(level, ChartDataFactory.CreateData(Entry(20, 1, 100, code)).BypassState);
        }

        [Fact]
        public void MissingBypassStateCountsAsCodeZeroAndOldLayoutHasNone()
        {
            var entry = Entry(20, 1, 100, 0xFF);
            // Built while the bypass state is still 0xFF, so its 0 shows the old layout carries no
            // bypass level.
            var old = ChartDataFactory.CreateDataOld(entry);
            entry.BypassActualState = null;

            // With the state removed, the new layout treats it as code 0, which gives level 1.
            Assert.Equal(1u, ChartDataFactory.CreateData(entry).BypassState);
            Assert.Equal(0u, old.BypassState);
            Assert.Equal(100.0, old.HALTaho1);
        }

        [Fact]
        public void NullEntryIsRefused()
        {
            Assert.Throws<ArgumentNullException>(() => ChartDataFactory.CreateData(null));
            Assert.Throws<ArgumentNullException>(() => ChartDataFactory.CreateDataOld(null));
        }

        [Fact]
        public void DigitalSignalsAreLiftedIntoTheirBands()
        {
            var plotted = ChartDataFactory.NormalizeData(ChartDataFactory.CreateData(Entry(20, 1, 100, 0xFF)));

            // For these inputs the digital signals land on fixed heights: bypass forward and
            // reverse at 4 and 5, and digital inputs 1 and 2 at 10 and 11.
            Assert.Equal(new[] { 4.0, 5.0, 10.0, 11.0 }, new[] { plotted.HALByp_F, plotted.HALByp_R, plotted.HALDI1, plotted.HALDI2 });
            Assert.Equal(4u, plotted.BypassState);
            // The timestamp is reduced to its time of day as text.
            Assert.Equal("08:00:00", plotted.TimeStamp);
        }
    }
}
