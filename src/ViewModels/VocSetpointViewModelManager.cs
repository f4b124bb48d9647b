namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// The chosen VOC demand level, null until one is chosen or read.
    /// </summary>
    public class VocSetpointViewModelManager : ViewModelLocal
    {
        private VocSetPointKind? selected;

        public VocSetPointKind? Selected
        {
            get { return this.selected; }
        }

        public bool IsLow
        {
            get { return this.selected == VocSetPointKind.Low; }
            set { if (value) SetSelected(VocSetPointKind.Low); }
        }

        public bool IsMedium
        {
            get { return this.selected == VocSetPointKind.Medium; }
            set { if (value) SetSelected(VocSetPointKind.Medium); }
        }

        public bool IsHigh
        {
            get { return this.selected == VocSetPointKind.High; }
            set { if (value) SetSelected(VocSetPointKind.High); }
        }

        /// <summary>
        /// Keeps any value, also one that names no level.
        /// </summary>
        public void SetSelected(VocSetPointKind kind)
        {
            this.selected = kind;
            RaisePropertyChanged("Selected");
            RaisePropertyChanged("IsLow");
            RaisePropertyChanged("IsMedium");
            RaisePropertyChanged("IsHigh");
        }
    }
}
