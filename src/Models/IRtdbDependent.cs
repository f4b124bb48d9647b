namespace Valbetra.Dornezo.Configurator.Models
{
    /// <summary>
    /// A part that follows device values through the DataManager's handlers.
    /// </summary>
    public interface IRtdbDependent
    {
        void SetDepending(DataManager dataManager);
    }
}
