using System;

namespace Valbetra.Dornezo.Core
{
    /// <summary>
    /// Arguments of an application event passed to an informed object.
    /// </summary>
    public class InformedEventArgs : EventArgs
    {
    }
}
