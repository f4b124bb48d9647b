using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.Models
{
    /// <summary>
    /// The system number; each value read is also kept in BypassState, which the chart reads when
    /// it is made.
    /// </summary>
    public class SystemNumberRtdbDataHandler : UIntRtdbDataHandler
    {
        public SystemNumberRtdbDataHandler(ParameterNames name)
            : base(name)
        {
        }

        public static uint BypassState { get; private set; }

        public override void SetRaw(ParameterNames name, byte[] data)
        {
            base.SetRaw(name, data);
            BypassState = this.Value;
        }
    }
}
