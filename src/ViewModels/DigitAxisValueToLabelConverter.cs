/*
 * Supplies AxisDefine.DigitalAxis as the label set for the shared axis-label conversion.
 */
namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class DigitAxisValueToLabelConverter : AxisValueToLabelConverter
    {
        protected override AxisLabels[] GetLabels()
        {
            return AxisDefine.DigitalAxis;
        }
    }
}
