/*
 * Supplies AxisDefine.ErrorAxis as the label set for the shared axis-label conversion.
 */
namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class ErrorAxisValueToLabelConverter : AxisValueToLabelConverter
    {
        protected override AxisLabels[] GetLabels()
        {
            return AxisDefine.ErrorAxis;
        }

    }
}
