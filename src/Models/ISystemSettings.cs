namespace Valbetra.Dornezo.Configurator.Models
{
    /// <summary>
    /// The application's settings.
    /// </summary>
    public interface ISystemSettings
    {
        CustomerSettings CustomerSettings { get; }
    }
}
