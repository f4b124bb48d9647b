/*
 * Holds one numeric setting with its bounds and an on/off state, and remembers the value and state
 * it was made with so Reset can restore both. The setters store what they are given and raise
 * PropertyChanged even when nothing changed.
 */
namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// A setting with a value in a range that can be switched off; Reset puts back the value and
    /// state it was made with.
    /// </summary>
    public class RangeSettingViewModel : ViewModelLocal
    {
        /// <summary>
        /// These never change after construction, so Reset returns to the constructor's arguments,
        /// not to the last value set.
        /// </summary>
        private readonly double initialValue;
        private readonly bool initialIsEnabled;
        private double value;
        private bool isEnabled;

        public RangeSettingViewModel(double value, double minimum, double maximum, bool isEnabled)
        {
            this.initialValue = value;
            this.initialIsEnabled = isEnabled;
            this.value = value;
            this.isEnabled = isEnabled;
            this.Minimum = minimum;
            this.Maximum = maximum;
        }

        public double Minimum { get; private set; }

        public double Maximum { get; private set; }

        public double Value
        {
            get { return this.value; }
            set
            {
                this.value = value;
                RaisePropertyChanged("Value");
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

        /// <summary>
        /// Goes through the property setters rather than the fields so the view hears of both
        /// changes; made with 21 and true and later set to 25 and false, Reset brings back 21 and
        /// true.
        /// </summary>
        public void Reset()
        {
            this.Value = this.initialValue;
            this.IsEnabled = this.initialIsEnabled;
        }
    }
}
