using System;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// Handles a page's request to load its log from the device.
    /// </summary>
    public delegate void LoadRequestCommandEventHandler(LoadRequestCommandEventArgs args);

    /// <summary>
    /// Arguments of a page's request to load its log.
    /// </summary>
    public class LoadRequestCommandEventArgs : EventArgs
    {
    }
}
