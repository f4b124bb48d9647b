namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// The text shown on an axis at one value.
    /// </summary>
    public class AxisLabels
    {
        public AxisLabels(double value, string text)
        {
            this.Value = value;
            this.Text = text;
        }

        public double Value { get; private set; }

        public string Text { get; private set; }
    }
}
