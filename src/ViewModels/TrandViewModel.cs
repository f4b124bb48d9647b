/*
 * Holds one signal's display name, colour, tooltip and two flags. IsTaken notifies the view and
 * then raises Taken with the new value, but only when the value really changes. Name and IsEnabled
 * only notify, and they do so on every set.
 */
using System;
using System.Windows.Media;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// One measured signal: IsEnabled when the device records it, IsTaken when the user shows or
    /// records it.
    /// </summary>
    public class TrandViewModel : ViewModelLocal, ICitizen
    {
        private string name;
        private bool isEnabled;
        /// <summary>
        /// Both flags start false until they are set.
        /// </summary>
        private bool isTaken;

        public TrandViewModel(string name, ParameterNames parameter, Color color, CitizenId citizenId, string toolTip = null)
        {
            this.name = name;
            this.Color = color;
            this.CitizenId = citizenId;
            this.ToolTip = toolTip;
        }

        public event Action<bool> Taken;

        public Color Color { get; private set; }

        public CitizenId CitizenId { get; private set; }

        public string ToolTip { get; private set; }

        public string Name
        {
            get { return this.name; }
            set
            {
                this.name = value;
                RaisePropertyChanged("Name");
            }
        }

        public bool IsEnabled
        {
            get { return this.isEnabled; }
            set
            {
                this.isEnabled = value;
                RaisePropertyChanged("IsEnabled");
            }
        }

        public bool IsTaken
        {
            get { return this.isTaken; }
            set
            {
                // Setting the value it already has raises nothing; going from false to true raises
                // Taken(true) once, and setting true again does not repeat it.
                if (this.isTaken != value)
                {
                    this.isTaken = value;
                    RaisePropertyChanged("IsTaken");
                    // Taken handlers run after the view has been told that IsTaken changed; the
                    // local copy keeps a handler removed after the null check from leaving a null
                    // to invoke.
                    var handler = this.Taken;
                    if (handler != null)
                    {
                        handler(value);
                    }
                }
            }
        }
    }
}
