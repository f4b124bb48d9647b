/*
 * Tests the settings page end to end against a device built from a temporary script file. Read
 * fills the afterheat, demand and fire damper parts and the board clock. Write sends each part and
 * reads the values back into the DataManager, and Reset restores each part's defaults. xUnit makes
 * a new instance per test, so each test gets its own file, which Dispose deletes.
 */
using System;
using System.IO;
using System.Linq;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Rtdb;
using Xunit;
using static Lordatix.Tests.TestSupport;

namespace Lordatix.Tests
{
    public class SettingsViewModelTests : IDisposable
    {
        private readonly string path = Path.GetTempFileName();
        private readonly DeviceStandIn device;
        private readonly DataManager dataManager = new DataManager();
        private readonly AfterheatSettingsViewModel afterheat;
        private readonly AutoSetpointSettingsViewModel demand;
        private readonly FireDumperViewModel fireDumper;
        private readonly SettingsViewModel page;

        public SettingsViewModelTests()
        {
            NewSettings();
            // The clock line sets the device time 600 seconds behind the local clock, and the
            // param lines are the values the device holds, with T3 at 0 so extract air reads as
            // switched off.
            File.WriteAllLines(this.path, new[]
            {
                "clock -600",
                "param CurrentAfterHeaterT2SetPoint 24", "param CurrentAfterHeaterT3SetPoint 0", "param CurrentAfterHeaterT5SetPoint 19",
                "param RhSetpoint 45", "param SystemComponents 0x3", "param Hac1Components 0x3",
                "param CO2Ppm1Unit 800", "param CO2Ppm2Unit 1000", "param CO2Ppm3Unit 1200",
                "param VocPpm1External 400", "param VocPpm2External 600", "param VocPpm3External 800",
                "param ParamSysFPC 0x00000101", "param paramSysFPCMonthTest 1"
            });
            this.device = new DeviceStandIn(this.path);
            this.afterheat = new AfterheatSettingsViewModel();
            this.demand = new AutoSetpointSettingsViewModel();
            this.fireDumper = new FireDumperViewModel();
            this.page = new SettingsViewModel(this.device, this.dataManager, this.afterheat, this.demand, this.fireDumper);
        }

        public void Dispose()
        {
            File.Delete(this.path);
        }

        [Fact]
        public void ReadFillsEveryPartAndTheDeviceClock()
        {
            this.page.ReadCommand.Execute(null);

            Assert.Equal(24, this.afterheat.SupplyAirTemp.Value);
            Assert.False(this.afterheat.ExtractAirTemp.IsEnabled);
            Assert.Equal(45, this.demand.Rh.Value);
            Assert.Equal(VocSetPointKind.High, this.demand.Voc.Selected);
            Assert.Equal(VocSetPointKind.Medium, this.demand.CO2.Selected);
            Assert.True(this.fireDumper.StateFPC2);
            Assert.True(this.fireDumper.IsFPCWeekTest);
            // The board time must be ten minutes behind now, with five seconds allowed for the
            // test's own running time.
            Assert.InRange((DateTime.Now.AddSeconds(-600) - this.page.BoardTime).TotalSeconds, -5, 5);
        }

        [Fact]
        public void WriteSendsEachPartAndReadsItBack()
        {
            this.page.ReadCommand.Execute(null);
            // 26.4 is stored as 26, VOC Low writes 800 as the first external value, and enabling
            // FPC3 sets bit 16, which turns 0x00000101 into 0x00010101.
            this.afterheat.SupplyAirTemp.Value = 26.4;
            this.demand.Voc.IsLow = true;
            this.fireDumper.EnaFPC3 = true;

            this.page.WriteCommand.Execute(null);

            var stored = this.device.Read(new[] { ParameterNames.CurrentAfterHeaterT2SetPoint, ParameterNames.VocPpm1External, ParameterNames.ParamSysFPC })
                .Select(d => d.Data.ToUInt());
            Assert.Equal(new[] { 26u, 800u, 0x00010101u }, stored);
            // The DataManager holds the new values, so the write is followed by a read back from
            // the device.
            Assert.Equal(26, this.dataManager.AfterHeaterT2Setpoint.Value);
            Assert.Equal(800, this.dataManager.VocSetpoint.PPM1External);
            Assert.Equal(VocSetPointKind.Low, this.demand.Voc.Selected);
            Assert.True(this.fireDumper.StateFPC3);
        }

        [Fact]
        public void ResetPutsTheDefaultsBackInEachPart()
        {
            this.page.ReadCommand.Execute(null);

            this.page.ResetCommand.Execute(null);

            // The fresh settings have the default reset type, so the first default set applies: 18
            // for supply air, extract air on, RH at 50 and VOC at Low.
            Assert.Equal(18, this.afterheat.SupplyAirTemp.Value);
            Assert.True(this.afterheat.ExtractAirTemp.IsEnabled);
            Assert.Equal(50, this.demand.Rh.Value);
            Assert.Equal(VocSetPointKind.Low, this.demand.Voc.Selected);
        }
    }
}
