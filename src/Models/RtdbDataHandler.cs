using System;
using System.Collections.Generic;
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.Models
{
    /// <summary>
    /// Takes the raw values of its parameters from the device and tells its listeners once a read
    /// has given it a value.
    /// </summary>
    public abstract class RtdbDataHandler
    {
        private readonly ParameterNames[] names;

        protected RtdbDataHandler(params ParameterNames[] names)
        {
            this.names = names;
        }

        public event Action Changed;

        /// <summary>
        /// The parameters this handler takes.
        /// </summary>
        public IEnumerable<ParameterNames> Names
        {
            get { return this.names; }
        }

        /// <summary>
        /// Takes the raw value of one of its parameters.
        /// </summary>
        public abstract void SetRaw(ParameterNames name, byte[] data);

        public void RaiseChanged()
        {
            var handler = this.Changed;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
