using Microsoft.Practices.Unity;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Core;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// One part of the settings page.
    /// </summary>
    public abstract class SettingPartViewModel : ViewModelLocal, ICitizen
    {
        private readonly CitizenId citizenId;
        private readonly ResetSettingsAvailable resetAvailable;

        protected SettingPartViewModel(CitizenId citizenId, ResetSettingsAvailable resetAvailable)
        {
            this.citizenId = citizenId;
            this.resetAvailable = resetAvailable;
        }

        public CitizenId CitizenId
        {
            get { return this.citizenId; }
        }

        /// <summary>
        /// Whether the settings page's reset applies to this part.
        /// </summary>
        public ResetSettingsAvailable ResetAvailable
        {
            get { return this.resetAvailable; }
        }

        /// <summary>
        /// Puts the customer's defaults back.
        /// </summary>
        public virtual void OnReset()
        {
            InstanceManager.Container.Resolve<ISystemSettings>().CustomerSettings.Reset();
        }
    }
}
