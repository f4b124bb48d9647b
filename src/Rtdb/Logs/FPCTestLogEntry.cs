using System;

namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// One fire damper test; each channel's code is 1 ok, 2 failed, 3 warning.
    /// </summary>
    public class FPCTestLogEntry
    {
        public DateTime TimeStamp { get; set; }
        public int FPC1 { get; set; }
        public int FPC2 { get; set; }
        public int FPC3 { get; set; }
        public int FPC4 { get; set; }
    }
}
