using System.Collections.Generic;

namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// The device's history log as read.
    /// </summary>
    public interface IHistoryStorage
    {
        IEnumerable<HistoryLogEntry> Entries { get; }

        /// <summary>
        /// How many entries the log can hold.
        /// </summary>
        int MaxCount { get; }
    }
}
