using System.Collections.Generic;

namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// A fire damper test log read from the device.
    /// </summary>
    public class FPCTestStorage : IFPCTestStorage
    {
        public FPCTestStorage(IEnumerable<FPCTestLogEntry> entries)
        {
            this.Entries = entries;
        }

        public IEnumerable<FPCTestLogEntry> Entries { get; private set; }
    }
}
