/*
 * Checks a bound DateTime against the local clock: null or non-DateTime values fail with a generic
 * message, and a date more than 300 seconds off in either direction fails.
 */
using System.Globalization;
using System.Windows.Controls;
using Valbetra.Dornezo.Configurator.Properties;

namespace Valbetra.Dornezo.Configurator.Validation
{
    public class DateTimeBoardValidator : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value == null)
                return new ValidationResult(false, "App error");
            if (!(value is System.DateTime))
                return new ValidationResult(false, "App error");
            var date = (System.DateTime) value;
            var timeSpan = (System.DateTime.Now - date).TotalSeconds;
            // The difference is positive for past values. A value 400 seconds ago gives 400 and
            // fails; one 120 seconds ahead gives -120 and passes.
            if (timeSpan > 300 || timeSpan < -300)
            {
                return new ValidationResult(false, "Time of the device is different by more than 5 minutes");
            }
            return new ValidationResult(true, null);
        }
    }
}
