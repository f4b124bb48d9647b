namespace Valbetra.Dornezo.Rtdb.Models
{
    /// <summary>
    /// One parameter's raw value as it goes to or comes from the device.
    /// </summary>
    public class ParameterRawData
    {
        public ParameterRawData(ParameterNames name, byte[] data)
        {
            this.Name = name;
            this.Data = data;
        }

        public ParameterNames Name { get; private set; }

        public byte[] Data { get; private set; }
    }
}
