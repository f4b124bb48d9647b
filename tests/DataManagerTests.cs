/*
 * Tests how DataManager routes raw device values to its typed handlers. A value can arrive under
 * either of two parameter names, and names with no handler are dropped. A handler fed by several
 * parameters raises Changed once per update, and each handler decodes its raw value into its own
 * type.
 */
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Rtdb;
using Xunit;
using static Lordatix.Tests.TestSupport;

namespace Lordatix.Tests
{
    public class DataManagerTests
    {
        private readonly DataManager dataManager = new DataManager();

        [Fact]
        public void IntervalIsReadUnderBothNames()
        {
            // The old and new names both feed HistoryLogInterval, and the second update overwrites
            // the first.
            this.dataManager.Update(new[] { Raw(ParameterNames.paramSysHisLogIntv, 5u) });
            Assert.Equal(5u, this.dataManager.HistoryLogInterval.Value);

            this.dataManager.Update(new[] { Raw(ParameterNames.HistoryLogInterval, 10u) });
            Assert.Equal(10u, this.dataManager.HistoryLogInterval.Value);
        }

        [Fact]
        public void UnknownNamesAreIgnored()
        {
            int changes = 0;
            this.dataManager.HistoryRecordMask.Changed += () => changes++;

            this.dataManager.Update(new[] { Raw(ParameterNames.paramHAL_InSignalMask, 7u), Raw(ParameterNames.paramRAM_PlotSignalMask, 0x14u) });

            // The input signal mask has no handler, so only the plot mask raises Changed, and the
            // ignored name does not appear in Parameters.
            Assert.Equal(1, changes);
            Assert.Equal(0x14u, this.dataManager.HistoryRecordMask.Value);
            Assert.DoesNotContain(ParameterNames.paramHAL_InSignalMask, this.dataManager.Parameters);
        }

        [Fact]
        public void VocSetpointChangesOncePerRead()
        {
            int changes = 0;
            this.dataManager.VocSetpoint.Changed += () => changes++;

            this.dataManager.Update(new[]
            {
                Raw(ParameterNames.CO2Ppm1Unit, 1), Raw(ParameterNames.CO2Ppm2Unit, 2), Raw(ParameterNames.CO2Ppm3Unit, 3),
                Raw(ParameterNames.VocPpm1External, 4), Raw(ParameterNames.VocPpm2External, 5), Raw(ParameterNames.VocPpm3External, 6)
            });

            // Six parameters arrive in one update, yet Changed fires only once.
            Assert.Equal(1, changes);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, new[]
            {
                this.dataManager.VocSetpoint.PPM1Unit, this.dataManager.VocSetpoint.PPM2Unit, this.dataManager.VocSetpoint.PPM3Unit,
                this.dataManager.VocSetpoint.PPM1External, this.dataManager.VocSetpoint.PPM2External, this.dataManager.VocSetpoint.PPM3External
            });
        }

        [Fact]
        public void HandlersDecodeTheirRawValues()
        {
            this.dataManager.Update(new[]
            {
                Raw(ParameterNames.CurrentAfterHeaterT2SetPoint, -5),
                Raw(ParameterNames.SwitchAB, 1u),
                Raw(ParameterNames.paramSysFPCMonthTest, 2u),
                Raw(ParameterNames.SystemNumber, 1u)
            });

            // -5 keeps its sign, 1 reads as PositionB and 2 reads as true.
            Assert.Equal(-5, this.dataManager.AfterHeaterT2Setpoint.Value);
            Assert.Equal(SwicthAorBState.PositionB, this.dataManager.SwitchAB.Value);
            Assert.True(this.dataManager.FPCMonthTest.Value);
            // BypassState is static, so the value set here stays in place for later tests in the
            // same run.
            Assert.Equal(1u, SystemNumberRtdbDataHandler.BypassState);
        }
    }
}
