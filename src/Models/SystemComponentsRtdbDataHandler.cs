using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.Models
{
    /// <summary>
    /// The board's component word.
    /// </summary>
    public class SystemComponentsRtdbDataHandler : UIntRtdbDataHandler
    {
        public SystemComponentsRtdbDataHandler(ParameterNames name)
            : base(name)
        {
        }

        /// <summary>
        /// True when the component's bit is set.
        /// </summary>
        public bool CheckComponent(BoardComponents component)
        {
            return (this.Value & (uint)component) != 0;
        }
    }
}
