using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.Models
{
    /// <summary>
    /// The active components word of the HAC board.
    /// </summary>
    public class ActiveComponetsRtdbDataHandler : UIntRtdbDataHandler
    {
        public ActiveComponetsRtdbDataHandler(ParameterNames name)
            : base(name)
        {
        }

        /// <summary>
        /// True when the component's bit is set.
        /// </summary>
        public bool CheckComponent(Components component)
        {
            return (this.Value & (uint)component) != 0;
        }
    }
}
