/*
 * Collects six related parameters in one handler, so DataManager registers it under all six names
 * and raises its Changed once per batch, however many of them arrived.
 */
using Valbetra.Dornezo.Rtdb;

namespace Valbetra.Dornezo.Configurator.Models
{
    /// <summary>
    /// The demand ppm sets: the unit's CO2 thresholds and the external VOC thresholds.
    /// </summary>
    public class VocSetpointRtdbDataHandler : RtdbDataHandler
    {
        public VocSetpointRtdbDataHandler()
            : base(ParameterNames.CO2Ppm1Unit, ParameterNames.CO2Ppm2Unit, ParameterNames.CO2Ppm3Unit,
                ParameterNames.VocPpm1External, ParameterNames.VocPpm2External, ParameterNames.VocPpm3External)
        {
        }

        public int PPM1Unit { get; private set; }
        public int PPM2Unit { get; private set; }
        public int PPM3Unit { get; private set; }
        public int PPM1External { get; private set; }
        public int PPM2External { get; private set; }
        public int PPM3External { get; private set; }

        public override void SetRaw(ParameterNames name, byte[] data)
        {
            // All six are decoded as signed, like IntRtdbDataHandler; for example, raw E8 03 00 00
            // under CO2Ppm2Unit sets PPM2Unit to 1000.
            int value = data.ToInt();
            // A name outside the six is decoded, but its value is dropped and every property stays
            // unchanged.
            switch (name)
            {
                case ParameterNames.CO2Ppm1Unit: this.PPM1Unit = value; break;
                case ParameterNames.CO2Ppm2Unit: this.PPM2Unit = value; break;
                case ParameterNames.CO2Ppm3Unit: this.PPM3Unit = value; break;
                case ParameterNames.VocPpm1External: this.PPM1External = value; break;
                case ParameterNames.VocPpm2External: this.PPM2External = value; break;
                case ParameterNames.VocPpm3External: this.PPM3External = value; break;
            }
        }
    }
}
