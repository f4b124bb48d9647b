/*
 * Checks the afterheater page against a DataManager. Device setpoints for T2, T3 and T5 fill the
 * supply air, extract air and room temperature fields, and a zero setpoint shows as switched off.
 * Edits go back out as whole degrees, with zero for a field that is off, and a reset takes one of
 * two default sets chosen by the customer reset type.
 */
using System.Linq;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Rtdb;
using Xunit;
using static Lordatix.Tests.TestSupport;

namespace Lordatix.Tests
{
    public class AfterheatSettingsTests
    {
        /// <summary>
        /// Declared before the view model so the fresh settings are in the shared container before
        /// the view model is built, since field initialisers run in declaration order.
        /// </summary>
        private readonly SystemSettings settings = NewSettings();
        private readonly DataManager dataManager = new DataManager();
        private readonly AfterheatSettingsViewModel afterheat = new AfterheatSettingsViewModel();

        public AfterheatSettingsTests()
        {
            // Ties the view model to this manager, so every later Update in a test reaches it.
            this.afterheat.SetDepending(this.dataManager);
        }

        [Fact]
        public void DeviceSetpointsAreShownAndZeroSwitchesOff()
        {
            this.dataManager.Update(new[]
            {
                Raw(ParameterNames.CurrentAfterHeaterT2SetPoint, 24),
                Raw(ParameterNames.CurrentAfterHeaterT3SetPoint, 0),
                Raw(ParameterNames.CurrentAfterHeaterT5SetPoint, 19),
                Raw(ParameterNames.Hac1Components, (uint)Components.AfterHeater)
            });

            Assert.True(this.afterheat.SupplyAirTemp.IsEnabled);
            Assert.Equal(24, this.afterheat.SupplyAirTemp.Value);
            Assert.False(this.afterheat.ExtractAirTemp.IsEnabled);
            // The switched-off field keeps showing 22 rather than the device's 0.
            Assert.Equal(22, this.afterheat.ExtractAirTemp.Value);
            Assert.True(this.afterheat.RoomTemp.IsEnabled);
            Assert.Equal(19, this.afterheat.RoomTemp.Value);
            Assert.True(this.afterheat.IsAfterheatActive);
        }

        [Fact]
        public void WritesRoundedSetpointsAndZeroForOff()
        {
            this.afterheat.SupplyAirTemp.Value = 21.5;
            this.afterheat.ExtractAirTemp.IsEnabled = false;
            this.afterheat.RoomTemp.IsEnabled = true;
            this.afterheat.RoomTemp.Value = 22.5;

            var written = this.afterheat.GetRtdbData().ToArray();

            Assert.Equal(this.afterheat.GetDependending(), written.Select(d => d.Name));
            // 21.5 and 22.5 both become 22, which matches rounding half to even, and the disabled
            // extract air field goes out as 0.
            Assert.Equal(new[] { 22, 0, 22 }, written.Select(d => d.Data.ToInt()));
        }

        [Fact]
        public void ResetTakesCustomerDefaultsOrRomDefaults()
        {
            this.afterheat.SupplyAirTemp.Value = 28;
            this.afterheat.ExtractAirTemp.IsEnabled = false;
            this.afterheat.RoomTemp.IsEnabled = true;

            this.afterheat.OnReset();

            Assert.Equal(new[] { 18.0, 22.0, 21.0 }, new[] { this.afterheat.SupplyAirTemp.Value, this.afterheat.ExtractAirTemp.Value, this.afterheat.RoomTemp.Value });
            Assert.Equal(new[] { true, true, false }, new[] { this.afterheat.SupplyAirTemp.IsEnabled, this.afterheat.ExtractAirTemp.IsEnabled, this.afterheat.RoomTemp.IsEnabled });

            // Changes the registered settings object in place, so the next reset on the same view
            // model takes the other default set: 16, 20 and 20 instead of 18, 22 and 21, with the
            // same enables.
            this.settings.CustomerSettings.TypeReset = 1;
            this.afterheat.OnReset();

            Assert.Equal(new[] { 16.0, 20.0, 20.0 }, new[] { this.afterheat.SupplyAirTemp.Value, this.afterheat.ExtractAirTemp.Value, this.afterheat.RoomTemp.Value });
            Assert.Equal(new[] { true, true, false }, new[] { this.afterheat.SupplyAirTemp.IsEnabled, this.afterheat.ExtractAirTemp.IsEnabled, this.afterheat.RoomTemp.IsEnabled });
        }
    }
}
