using System.Collections.Generic;
using Valbetra.Dornezo.Rtdb.Logs;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Rtdb
{
    /// <summary>
    /// The device's side: its parameters, its logs and its live values.
    /// </summary>
    public interface IDeviceConnection
    {
        /// <summary>
        /// The values of the named parameters; names the device does not hold are left out.
        /// </summary>
        IEnumerable<ParameterRawData> Read(IEnumerable<ParameterNames> names);

        void Write(IEnumerable<ParameterRawData> data);

        IHistoryStorage ReadHistoryLog();

        IFPCTestStorage ReadFPCTestLog();

        /// <summary>
        /// The live values, stamped now.
        /// </summary>
        HistoryLogEntry ReadCurrentEntry();
    }
}
