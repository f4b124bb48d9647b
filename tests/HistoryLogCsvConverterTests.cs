/*
 * Tests parsing of history log CSV text. The first line is a signal mask and the second a header.
 * Each later line is a timestamp plus one semicolon-separated value for each set mask bit.
 */
using System;
using System.Linq;
using Valbetra.Dornezo.Configurator.Utils;
using Xunit;

namespace Lordatix.Tests
{
    public class HistoryLogCsvConverterTests
    {
        [Fact]
        public void ParsesRowsInTheMaskLayout()
        {
            // Bits 2 (DI1), 4 (T5), 14 (VOC) and 17 (bypass state).
            uint mask = (1u << 2) | (1u << 4) | (1u << 14) | (1u << 17);
            var converter = new HistoryLogCsvConverter();

            var rows = converter.Parse(new[]
            {
                mask.ToString(),
                "TimeStamp;Digital input 1;T5 exhaust air;VOC;Bypass state",
                "2026-12-01 08:00:00;1;21.5;640;4",
                "2026-12-01 08:05:00;0;-3.25;0;1"
            }).ToArray();

            // The mask line is kept on the converter, and columns whose bit is not set, such as
            // T1, stay 0.
            Assert.Equal(mask, converter.HistoryMask);
            Assert.Equal(2, rows.Length);
            Assert.Equal(new DateTime(2026, 12, 1, 8, 5, 0), rows[1].TimeStamp);
            Assert.True(rows[0].HALDI1);
            Assert.False(rows[1].HALDI1);
            Assert.Equal(new[] { 21.5, -3.25 }, rows.Select(r => r.RamIdxT5));
            Assert.Equal(640, rows[0].VOC);
            Assert.Equal(new[] { 4u, 1u }, rows.Select(r => r.BypassState));
            Assert.Equal(0, rows[0].RamIdxT1);
        }

        [Theory]
        [InlineData("16", "2026-12-01 08:00:00;21.5;7")]
        [InlineData("16", "2026-12-01 08:00:00;warm")]
        [InlineData("16", "yesterday;21.5")]
        [InlineData("T5", "2026-12-01 08:00:00;21.5")]
        public void MalformedFileIsRefused(string maskLine, string row)
        {
            var converter = new HistoryLogCsvConverter();

            Assert.Throws<FormatException>(() => converter.Parse(new[] { maskLine, "TimeStamp;T5", row }).ToArray());
        }
    }
}
