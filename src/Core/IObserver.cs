using System.Collections.Generic;

namespace Valbetra.Dornezo.Core
{
    /// <summary>
    /// An object that wants to be told of application events.
    /// </summary>
    public interface IObserver
    {
        IEnumerable<IInformedObject> InformedObjects { get; }
    }
}
