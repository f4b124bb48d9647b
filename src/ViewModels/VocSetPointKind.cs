namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// The demand levels of the setpoint table.
    /// </summary>
    public enum VocSetPointKind
    {
        Low,
        Medium,
        High
    }
}
