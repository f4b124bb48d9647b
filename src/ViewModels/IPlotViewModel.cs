using Valbetra.Dornezo.Configurator.Models;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// The plot page, as the DataManager and the writes see it.
    /// </summary>
    public interface IPlotViewModel : IRtdbDependent, IRtdbUpdates
    {
    }
}
