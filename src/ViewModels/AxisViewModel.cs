namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// A chart axis, with labels where its values stand for states.
    /// </summary>
    public class AxisViewModel : ViewModelLocal
    {
        public AxisViewModel()
            : this(null)
        {
        }

        public AxisViewModel(AxisLabels[] labels)
        {
            this.Labels = labels;
        }

        public AxisLabels[] Labels { get; private set; }
    }
}
