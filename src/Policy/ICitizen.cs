namespace Valbetra.Dornezo.Configurator.Policy
{
    /// <summary>
    /// An object known by its CitizenId.
    /// </summary>
    public interface ICitizen
    {
        CitizenId CitizenId { get; }
    }
}
