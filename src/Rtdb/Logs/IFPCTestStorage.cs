using System.Collections.Generic;

namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// The device's fire damper test log as read.
    /// </summary>
    public interface IFPCTestStorage
    {
        IEnumerable<FPCTestLogEntry> Entries { get; }
    }
}
