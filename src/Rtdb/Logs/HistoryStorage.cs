/*
 * Holds the sequence as passed, without copying, so a lazy sequence runs again on each read of
 * Entries; MaxCount is the log's capacity, not its number of entries.
 */
using System.Collections.Generic;

namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// A history log read from the device.
    /// </summary>
    public class HistoryStorage : IHistoryStorage
    {
        public HistoryStorage(IEnumerable<HistoryLogEntry> entries, int maxCount)
        {
            this.Entries = entries;
            this.MaxCount = maxCount;
        }

        public IEnumerable<HistoryLogEntry> Entries { get; private set; }

        public int MaxCount { get; private set; }
    }
}
