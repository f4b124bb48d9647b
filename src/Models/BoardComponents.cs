using System;

namespace Valbetra.Dornezo.Configurator.Models
{
    /// <summary>
    /// Bits of the SystemComponents word.
    /// </summary>
    [Flags]
    public enum BoardComponents : uint
    {
        RhSens = 0x01,
        VocSens = 0x02
    }
}
