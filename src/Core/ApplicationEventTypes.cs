namespace Valbetra.Dornezo.Core
{
    /// <summary>
    /// The application events that observers can be informed of.
    /// </summary>
    public enum ApplicationEventTypes
    {
        LoadStarted,
        LoadFinished,
        LoadProgressChanged
    }
}
