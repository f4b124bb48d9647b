namespace Valbetra.Dornezo.Core
{
    /// <summary>
    /// Receives the application events of one type.
    /// </summary>
    public interface IInformedObject
    {
        ApplicationEventTypes EventType { get; }

        void Inform(InformedEventArgs args);
    }
}
