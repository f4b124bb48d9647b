using GalaSoft.MvvmLight;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// Base of the configurator's view models.
    /// </summary>
    public abstract class ViewModelLocal : ViewModelBase
    {
    }
}
