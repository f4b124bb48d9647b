/*
 * Decodes its one parameter as a signed little-endian 32-bit number, so FF FF FF FF reads as -1;
 * SetRaw ignores the name.
 */
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.Models
{
    /// <summary>
    /// A signed parameter.
    /// </summary>
    public class IntRtdbDataHandler : RtdbDataHandler
    {
        public IntRtdbDataHandler(ParameterNames name)
            : base(name)
        {
        }

        public int Value { get; private set; }

        public override void SetRaw(ParameterNames name, byte[] data)
        {
            this.Value = data.ToInt();
        }
    }
}
