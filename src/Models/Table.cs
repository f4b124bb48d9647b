namespace Valbetra.Dornezo.Configurator.Models
{
    /// <summary>
    /// The demand setpoint table: High has the lowest ppm thresholds, Low the highest.
    /// </summary>
    public class Table
    {
        public Collumn Low { get; set; }
        public Collumn Medium { get; set; }
        public Collumn High { get; set; }

        /// <summary>
        /// One level's VOC and CO2 thresholds.
        /// </summary>
        public class Collumn
        {
            public Collumn()
            {
                this.Voc = new Ppm();
                this.Co2 = new Ppm();
            }

            public Ppm Voc { get; private set; }
            public Ppm Co2 { get; private set; }
        }

        /// <summary>
        /// Three ppm thresholds.
        /// </summary>
        public class Ppm
        {
            public int Ppm1 { get; set; }
            public int Ppm2 { get; set; }
            public int Ppm3 { get; set; }
        }
    }
}
