using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Rtdb.Logs;

namespace Valbetra.Dornezo.Configurator.Utils
{
    /// <summary>
    /// Writes a history log as CSV and reads it back. The first line is the mask of the trends
    /// written, in the bit layout of ChartViewModel.UpdateTrands; the second names them; then a row
    /// per entry: the time stamp and one value per set bit, lowest bit first, separated by ';'.
    /// </summary>
    public class HistoryLogCsvConverter
    {
        private const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
        private static readonly CultureInfo Culture = CultureInfo.InvariantCulture;

        /// <summary>
        /// The columns by mask bit. Bypass F and R have no bit.
        /// </summary>
        private static readonly Column[] Columns =
        {
            new Column(2, CitizenId.TrandHALDI1, c => c.HALDI1 ? 1 : 0, (c, v) => c.HALDI1 = v != 0),
            new Column(3, CitizenId.TrandHALDI2, c => c.HALDI2 ? 1 : 0, (c, v) => c.HALDI2 = v != 0),
            new Column(4, CitizenId.TrandRamIdxT5, c => c.RamIdxT5, (c, v) => c.RamIdxT5 = v),
            new Column(5, CitizenId.TrandRamIdxT1, c => c.RamIdxT1, (c, v) => c.RamIdxT1 = v),
            new Column(6, CitizenId.TrandRamIdxT2, c => c.RamIdxT2, (c, v) => c.RamIdxT2 = v),
            new Column(7, CitizenId.TrandRamIdxT3, c => c.RamIdxT3, (c, v) => c.RamIdxT3 = v),
            new Column(8, CitizenId.TrandRamIdxT4, c => c.RamIdxT4, (c, v) => c.RamIdxT4 = v),
            new Column(9, CitizenId.TrandHALPressIN1, c => c.HALPressIN1, (c, v) => c.HALPressIN1 = v),
            new Column(10, CitizenId.TrandHALPressIN2, c => c.HALPressIN2, (c, v) => c.HALPressIN2 = v),
            new Column(11, CitizenId.TrandHALTaho1, c => c.HALTaho1, (c, v) => c.HALTaho1 = v),
            new Column(12, CitizenId.TrandHALTaho2, c => c.HALTaho2, (c, v) => c.HALTaho2 = v),
            new Column(13, CitizenId.TrandRamIdxRh3Corrected, c => c.RamIdxRh3Corrected, (c, v) => c.RamIdxRh3Corrected = v),
            new Column(14, CitizenId.TrandVOC, c => c.VOC, (c, v) => c.VOC = v),
            new Column(15, CitizenId.TrandHACCO2Val, c => c.HACCO2Val, (c, v) => c.HACCO2Val = v),
            new Column(16, CitizenId.TrandPreheaterDutyCycle, c => c.PreheaterDutyCycle, (c, v) => c.PreheaterDutyCycle = v),
            new Column(17, CitizenId.TrandHALByp_State, c => c.BypassState, (c, v) => c.BypassState = (uint)v)
        };

        /// <summary>
        /// The trend mask of the file last parsed.
        /// </summary>
        public uint HistoryMask { get; private set; }

        /// <summary>
        /// The CSV text of the log's entries, with the trends taken on the chart.
        /// </summary>
        public string Convert(IHistoryStorage storage, ChartViewModel chart)
        {
            var taken = chart.Trends.Where(t => t.IsTaken).ToArray();
            var columns = Columns.Where(c => taken.Any(t => t.CitizenId == c.Trend)).ToArray();
            var text = new StringBuilder();
            text.AppendLine(columns.Aggregate(0u, (mask, c) => mask | 1u << c.Bit).ToString(Culture));
            text.AppendLine(string.Join(";", new[] { "TimeStamp" }.Concat(columns.Select(c => taken.First(t => t.CitizenId == c.Trend).Name))));
            foreach (var entry in storage.Entries.Where(e => e != null))
            {
                var row = chart.IsOldVersion ? ChartDataFactory.CreateDataOld(entry) : ChartDataFactory.CreateData(entry);
                var fields = new[] { row.TimeStamp.ToString(TimeFormat, Culture) }.Concat(columns.Select(c => c.Get(row).ToString(Culture)));
                text.AppendLine(string.Join(";", fields));
            }
            return text.ToString();
        }

        /// <summary>
        /// The rows of a file that Convert wrote; a malformed file throws a FormatException.
        /// </summary>
        public IEnumerable<ChartDataModel> Parse(IEnumerable<string> lines)
        {
            var rows = new List<ChartDataModel>();
            using (var line = lines.GetEnumerator())
            {
                if (!line.MoveNext())
                {
                    throw new FormatException("The file is empty.");
                }
                this.HistoryMask = uint.Parse(line.Current, NumberStyles.None, Culture);
                var columns = Columns.Where(c => (this.HistoryMask >> c.Bit & 1) == 1).ToArray();
                if (!line.MoveNext())
                {
                    throw new FormatException("The file has no header.");
                }
                while (line.MoveNext())
                {
                    var fields = line.Current.Split(';');
                    if (fields.Length != columns.Length + 1)
                    {
                        throw new FormatException("A row has " + fields.Length + " fields, not " + (columns.Length + 1) + ".");
                    }
                    var row = new ChartDataModel { TimeStamp = DateTime.ParseExact(fields[0], TimeFormat, Culture) };
                    for (int i = 0; i < columns.Length; i++)
                    {
                        columns[i].Set(row, double.Parse(fields[i + 1], NumberStyles.Float, Culture));
                    }
                    rows.Add(row);
                }
            }
            return rows;
        }

        /// <summary>
        /// One trend's column: its mask bit, its trend and its value in a chart row.
        /// </summary>
        private sealed class Column
        {
            public Column(int bit, CitizenId trend, Func<ChartDataModel, double> get, Action<ChartDataModel, double> set)
            {
                this.Bit = bit;
                this.Trend = trend;
                this.Get = get;
                this.Set = set;
            }

            public int Bit { get; private set; }
            public CitizenId Trend { get; private set; }
            public Func<ChartDataModel, double> Get { get; private set; }
            public Action<ChartDataModel, double> Set { get; private set; }
        }
    }
}
