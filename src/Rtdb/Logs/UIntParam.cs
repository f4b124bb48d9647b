namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// An unsigned value of a log entry; an optional one is null when the entry lacks it.
    /// </summary>
    public class UIntParam
    {
        public uint Value { get; set; }
    }
}
