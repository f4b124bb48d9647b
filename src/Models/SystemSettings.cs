namespace Valbetra.Dornezo.Configurator.Models
{
    /// <summary>
    /// The application's settings, with the customer's defaults.
    /// </summary>
    public class SystemSettings : ISystemSettings
    {
        private readonly CustomerSettings customerSettings = new CustomerSettings();

        public CustomerSettings CustomerSettings
        {
            get { return this.customerSettings; }
        }
    }
}
