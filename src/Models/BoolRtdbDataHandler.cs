using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.Models
{
    /// <summary>
    /// A parameter that is true for any raw value but 0.
    /// </summary>
    public class BoolRtdbDataHandler : RtdbDataHandler
    {
        public BoolRtdbDataHandler(ParameterNames name)
            : base(name)
        {
        }

        public bool Value { get; private set; }

        public override void SetRaw(ParameterNames name, byte[] data)
        {
            this.Value = data.ToUInt() != 0;
        }
    }
}
