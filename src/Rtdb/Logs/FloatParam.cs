namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// A measured value of a log entry; an optional one is null when the entry lacks it.
    /// </summary>
    public class FloatParam
    {
        public float Value { get; set; }
    }
}
