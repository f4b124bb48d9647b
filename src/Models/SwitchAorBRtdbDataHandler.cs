using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.Models
{
    /// <summary>
    /// The A/B switch: raw 0 is position A, any other value position B.
    /// </summary>
    public class SwitchAorBRtdbDataHandler : RtdbDataHandler
    {
        public SwitchAorBRtdbDataHandler(ParameterNames name)
            : base(name)
        {
        }

        public SwicthAorBState Value { get; private set; }

        public override void SetRaw(ParameterNames name, byte[] data)
        {
            this.Value = data.ToUInt() == 0 ? SwicthAorBState.PositionA : SwicthAorBState.PositionB;
        }
    }
}
