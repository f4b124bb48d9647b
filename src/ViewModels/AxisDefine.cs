using Valbetra.Dornezo.Rtdb.Logs;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// The labelled chart axes.
    /// </summary>
    public static class AxisDefine
    {
        /// <summary>
        /// The levels of ChartDataFactory.NormalBypassBool.
        /// </summary>
        public static readonly AxisLabels[] BypassAxis =
        {
            new AxisLabels(0, "Unknown"),
            new AxisLabels(1, "Closed"),
            new AxisLabels(2, "Closing"),
            new AxisLabels(3, "Opening"),
            new AxisLabels(4, "Open")
        };

        /// <summary>
        /// The off/on bands of the digital signals.
        /// </summary>
        public static readonly AxisLabels[] DigitalAxis =
        {
            new AxisLabels(3, "Off"), new AxisLabels(4, "On"),
            new AxisLabels(5, "Off"), new AxisLabels(6, "On"),
            new AxisLabels(9, "Off"), new AxisLabels(10, "On"),
            new AxisLabels(11, "Off"), new AxisLabels(12, "On")
        };

        /// <summary>
        /// The temperature sensor states.
        /// </summary>
        public static readonly AxisLabels[] ErrorAxis =
        {
            new AxisLabels((double)TepmeratureErrors.NoError, "No error"),
            new AxisLabels((double)TepmeratureErrors.ShortCircuit, "Short circuit"),
            new AxisLabels((double)TepmeratureErrors.OpenCircuit, "Open circuit")
        };
    }
}
