using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// Shows an axis value as its label, or as the value itself where no label has it.
    /// </summary>
    public abstract class AxisValueToLabelConverter : IValueConverter
    {
        protected abstract AxisLabels[] GetLabels();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            double number = System.Convert.ToDouble(value, culture);
            var label = GetLabels().FirstOrDefault(l => l.Value == number);
            return label != null ? label.Text : System.Convert.ToString(value, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
