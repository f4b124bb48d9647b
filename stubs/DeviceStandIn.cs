// Stand-in for the ventilation unit's controller, which is a device and is not rebuilt here. It
// loads parameters, history log rows and the log's capacity, fire damper test rows, live values
// and a clock offset from a text file (see device.txt for the layout), keeps what is written and
// answers reads from that. Its clock is the PC clock plus the offset.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb.Logs;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// A device answering from a text file.
    /// </summary>
    public class DeviceStandIn : IDeviceConnection
    {
        private const string TimeFormat = "yyyy-MM-ddTHH:mm:ss";
        private static readonly CultureInfo Culture = CultureInfo.InvariantCulture;

        private readonly Dictionary<ParameterNames, byte[]> parameters = new Dictionary<ParameterNames, byte[]>();
        private readonly List<HistoryLogEntry> history = new List<HistoryLogEntry>();
        private readonly List<FPCTestLogEntry> fpcTests = new List<FPCTestLogEntry>();
        private string[] live;
        private int capacity;
        private double clockOffset;

        public DeviceStandIn(string path)
        {
            foreach (var line in File.ReadAllLines(path))
            {
                var fields = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (fields.Length == 0 || fields[0].StartsWith("#"))
                {
                    continue;
                }
                switch (fields[0])
                {
                    case "clock": this.clockOffset = double.Parse(fields[1], Culture); break;
                    case "capacity": this.capacity = int.Parse(fields[1], Culture); break;
                    case "param": this.parameters[(ParameterNames)Enum.Parse(typeof(ParameterNames), fields[1])] = ParseRaw(fields[2]); break;
                    case "history": this.history.Add(Entry(DateTime.ParseExact(fields[1], TimeFormat, Culture), fields.Skip(2).ToArray())); break;
                    case "live": this.live = fields.Skip(1).ToArray(); break;
                    case "fpc":
                        this.fpcTests.Add(new FPCTestLogEntry
                        {
                            TimeStamp = DateTime.ParseExact(fields[1], TimeFormat, Culture),
                            FPC1 = int.Parse(fields[2], Culture),
                            FPC2 = int.Parse(fields[3], Culture),
                            FPC3 = int.Parse(fields[4], Culture),
                            FPC4 = int.Parse(fields[5], Culture)
                        });
                        break;
                    default: throw new FormatException("Unknown line in " + path + ": " + line);
                }
            }
        }

        public IEnumerable<ParameterRawData> Read(IEnumerable<ParameterNames> names)
        {
            var answer = new List<ParameterRawData>();
            foreach (var name in names)
            {
                byte[] data;
                if (name == ParameterNames.SystemTime)
                {
                    answer.Add(new ParameterRawData(name, DateTime.Now.AddSeconds(this.clockOffset).ConvertToUnixTimestamp().ToRaw()));
                }
                else if (this.parameters.TryGetValue(name, out data))
                {
                    answer.Add(new ParameterRawData(name, data));
                }
            }
            return answer;
        }

        public void Write(IEnumerable<ParameterRawData> data)
        {
            foreach (var item in data)
            {
                this.parameters[item.Name] = item.Data;
            }
        }

        public IHistoryStorage ReadHistoryLog()
        {
            return new HistoryStorage(this.history.ToArray(), this.capacity);
        }

        public IFPCTestStorage ReadFPCTestLog()
        {
            return new FPCTestStorage(this.fpcTests.ToArray());
        }

        public HistoryLogEntry ReadCurrentEntry()
        {
            return Entry(DateTime.Now, this.live);
        }

        /// <summary>
        /// A decimal number, negative or not, or a hexadecimal one after 0x.
        /// </summary>
        private static byte[] ParseRaw(string text)
        {
            if (text.StartsWith("0x"))
            {
                return uint.Parse(text.Substring(2), NumberStyles.HexNumber, Culture).ToRaw();
            }
            return text.StartsWith("-") ? int.Parse(text, Culture).ToRaw() : uint.Parse(text, Culture).ToRaw();
        }

        /// <summary>
        /// The values in the order HALByp_F HALByp_R BypassActualState HALDI1 HALDI2, T5 T1 T2 T3
        /// T4, HALPressIN1 HALPressIN2 HALTaho1 HALTaho2, RamIdxRh3Corrected VOC HACCO2Val
        /// PreheaterDutyCycle; "-" for an optional value the row lacks.
        /// </summary>
        private static HistoryLogEntry Entry(DateTime timeStamp, string[] v)
        {
            return new HistoryLogEntry
            {
                TimeStamp = timeStamp,
                HALByp_F = UInt(v[0]),
                HALByp_R = UInt(v[1]),
                BypassActualState = UInt(v[2]),
                HALDI1 = UInt(v[3]),
                HALDI2 = UInt(v[4]),
                RamIdxT5 = Float(v[5]),
                RamIdxT1 = Float(v[6]),
                RamIdxT2 = Float(v[7]),
                RamIdxT3 = Float(v[8]),
                RamIdxT4 = Float(v[9]),
                HALPressIN1 = Float(v[10]),
                HALPressIN2 = Float(v[11]),
                HALTaho1 = Float(v[12]),
                HALTaho2 = Float(v[13]),
                RamIdxRh3Corrected = Float(v[14]),
                VOC = Float(v[15]),
                HACCO2Val = Float(v[16]),
                PreheaterDutyCycle = Float(v[17])
            };
        }

        private static UIntParam UInt(string text)
        {
            return text == "-" ? null : new UIntParam { Value = uint.Parse(text, Culture) };
        }

        private static FloatParam Float(string text)
        {
            return text == "-" ? null : new FloatParam { Value = float.Parse(text, Culture) };
        }
    }
}
