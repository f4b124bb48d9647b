using System.Collections.Generic;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Models;

namespace Valbetra.Dornezo.Configurator.Models
{
    /// <summary>
    /// A part that writes values to the device and names those to read back after the write.
    /// </summary>
    public interface IRtdbUpdates
    {
        IEnumerable<ParameterNames> GetDependending();

        IEnumerable<ParameterRawData> GetRtdbData();
    }
}
