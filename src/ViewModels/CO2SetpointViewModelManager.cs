namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// The chosen CO2 demand level.
    /// </summary>
    public class CO2SetpointViewModelManager : VocSetpointViewModelManager
    {
    }
}
