namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// A page that asks for a device log and shows it.
    /// </summary>
    public interface ILogViewModel<T>
    {
        event LoadRequestCommandEventHandler LoadRequestCommand;

        void UpdateLogData(T storage);
    }
}
