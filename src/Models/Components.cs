using System;

namespace Valbetra.Dornezo.Configurator.Models
{
    /// <summary>
    /// Bits of the Hac1Components word.
    /// </summary>
    [Flags]
    public enum Components : uint
    {
        AfterHeater = 0x01,
        CO2Sensor = 0x02
    }
}
