/*
 * Decodes its one parameter as an unsigned little-endian 32-bit number, so FF FF FF FF reads as
 * 4294967295; the component and system-number handlers build on this Value.
 */
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.Models
{
    /// <summary>
    /// An unsigned parameter.
    /// </summary>
    public class UIntRtdbDataHandler : RtdbDataHandler
    {
        public UIntRtdbDataHandler(ParameterNames name)
            : base(name)
        {
        }

        public uint Value { get; private set; }

        public override void SetRaw(ParameterNames name, byte[] data)
        {
            this.Value = data.ToUInt();
        }
    }
}
