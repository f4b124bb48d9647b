namespace Valbetra.Dornezo.Configurator.Models
{
    /// <summary>
    /// The unit's A/B switch; None until the device reports it.
    /// </summary>
    public enum SwicthAorBState
    {
        None,
        PositionA,
        PositionB
    }
}
