/*
 * Supplies the BypassAxis label table to the axis-value-to-label converter base through its
 * GetLabels override.
 */
using System.Windows;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    internal class BypassAxisValueToLabelConverter : AxisValueToLabelConverter
    {
        protected override AxisLabels[] GetLabels()
        {
            return AxisDefine.BypassAxis;
        }
    }
}
