namespace Valbetra.Dornezo.Rtdb.Logs
{
    /// <summary>
    /// States of a temperature sensor.
    /// </summary>
    public enum TepmeratureErrors
    {
        NoError = 0,
        ShortCircuit = 1,
        OpenCircuit = 2
    }
}
