/*
 * Passes events of the one type fixed at construction to every Informed subscriber, handing
 * Inform's args on unchanged; with no subscriber, Inform does nothing.
 */
using System;

namespace Valbetra.Dornezo.Core
{
    /// <summary>
    /// Passes each application event of its type on to the Informed handlers.
    /// </summary>
    public class InformedObject : IInformedObject
    {
        private readonly ApplicationEventTypes eventType;

        public InformedObject(ApplicationEventTypes eventType)
        {
            this.eventType = eventType;
        }

        public event EventHandler<InformedEventArgs> Informed;

        public ApplicationEventTypes EventType
        {
            get { return this.eventType; }
        }

        public void Inform(InformedEventArgs args)
        {
            // Reading the delegate once means a subscriber that leaves after the null check cannot
            // make the call fail.
            var handler = this.Informed;
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}
