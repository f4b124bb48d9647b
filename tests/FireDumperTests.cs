/*
 * Tests the fire damper page. One packed word gives the enable flags and states of four dampers, a
 * Unix time gives the test day and time, a flag picks month or week tests, and log storage fills
 * the results table. Written values come from GetRtdbData, which rebuilds the packed word and the
 * test time from what the page shows, including the defaults shown before any read.
 */
using System;
using System.Linq;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.ViewModels;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Logs;
using Xunit;
using static Lordatix.Tests.TestSupport;

namespace Lordatix.Tests
{
    public class FireDumperTests
    {
        private readonly DataManager dataManager = new DataManager();
        private readonly FireDumperViewModel fireDumper;

        public FireDumperTests()
        {
            // Registers fresh settings first, then builds the view model so it is created with
            // them in the container.
            NewSettings();
            this.fireDumper = new FireDumperViewModel();
            this.fireDumper.SetDepending(this.dataManager);
        }

        [Fact]
        public void PackedWordGivesEnablesAndStates()
        {
            this.dataManager.Update(new[] { Raw(ParameterNames.ParamSysFPC, 0x00010103u) });

            // Enables and states read differently from the same word: FPC1 is enabled, yet its
            // state is false.
            Assert.Equal(new[] { true, true, true, false }, new[] { this.fireDumper.EnaFPC1, this.fireDumper.EnaFPC2, this.fireDumper.EnaFPC3, this.fireDumper.EnaFPC4 });
            Assert.Equal(new[] { false, true, true, false }, new[] { this.fireDumper.StateFPC1, this.fireDumper.StateFPC2, this.fireDumper.StateFPC3, this.fireDumper.StateFPC4 });
            Assert.Equal("0x00010103", this.fireDumper.strFPCValue);
        }

        [Fact]
        public void ChangedEnableIsWrittenInTheWord()
        {
            this.dataManager.Update(new[] { Raw(ParameterNames.ParamSysFPC, 0x00010103u) });

            this.fireDumper.EnaFPC1 = false;
            this.fireDumper.EnaFPC4 = true;

            var word = this.fireDumper.GetRtdbData().Single(d => d.Name == ParameterNames.ParamSysFPC);
            // Clearing enable 1 turns the low byte 0x03 into 0x02, and setting enable 4 adds
            // 0x01000000, so each damper's enable is bit 0 of its own byte.
            Assert.Equal(0x01010102u, word.Data.ToUInt());
        }

        [Fact]
        public void TestDayAndTimeComeFromUnixTimeAndGoBack()
        {
            // 5 January 2004 is a Monday.
            uint monday = new DateTime(2004, 1, 5, 10, 30, 0).ConvertToUnixTimestamp();
            this.dataManager.Update(new[] { Raw(ParameterNames.paramSysFPCMonthTime, monday) });

            Assert.Equal((int)DayOfWeek.Monday, this.fireDumper.DayOfTest);
            Assert.Equal(new TimeSpan(10, 30, 0), this.fireDumper.TimeOfTest);
            Assert.Equal(monday, Written(ParameterNames.paramSysFPCMonthTime));

            this.fireDumper.DayOfTest = (int)DayOfWeek.Sunday;
            this.fireDumper.TimeOfTest = new TimeSpan(6, 15, 0);

            // Sunday at 06:15 is written as that time on 4 January 2004, the Sunday before the
            // Monday that was read.
            Assert.Equal(new DateTime(2004, 1, 4, 6, 15, 0).ConvertToUnixTimestamp(), Written(ParameterNames.paramSysFPCMonthTime));

            uint mondayLater = new DateTime(2026, 12, 14, 10, 30, 0).ConvertToUnixTimestamp();
            this.dataManager.Update(new[] { Raw(ParameterNames.paramSysFPCMonthTime, mondayLater) });

            Assert.Equal((int)DayOfWeek.Monday, this.fireDumper.DayOfTest);
            // The written time maps day and time onto the week of 4 January 2004, so a Monday at
            // 10:30 read in 2026 writes back the same value as the 2004 one.
            Assert.Equal(monday, Written(ParameterNames.paramSysFPCMonthTime));
        }

        [Fact]
        public void WhatIsShownBeforeTheDeviceAnswersIsWhatIsWritten()
        {
            Assert.True(this.fireDumper.EnaFPC1 && this.fireDumper.EnaFPC4);
            // Before any read, all four enables are set, one per byte, and the test time is Sunday
            // 4 January 2004 at midnight.
            Assert.Equal(0x01010101u, Written(ParameterNames.ParamSysFPC));
            Assert.Equal(new DateTime(2004, 1, 4).ConvertToUnixTimestamp(), Written(ParameterNames.paramSysFPCMonthTime));
        }

        [Fact]
        public void MonthOrWeekTestFollowsTheDevice()
        {
            // 1 means week test; choosing month test clears the week flag and writes 0.
            this.dataManager.Update(new[] { Raw(ParameterNames.paramSysFPCMonthTest, 1) });

            Assert.True(this.fireDumper.IsFPCWeekTest);
            Assert.False(this.fireDumper.IsFPCMonthTest);

            this.fireDumper.IsFPCMonthTest = true;

            Assert.False(this.fireDumper.IsFPCWeekTest);
            Assert.Equal(0u, Written(ParameterNames.paramSysFPCMonthTest));
        }

        [Fact]
        public void ResultsAreNewestFirstAtMostTwentyWithoutNullRows()
        {
            var start = new DateTime(2026, 1, 1);
            // Days 0 to 24 with FPC1 cycling through 0 to 3, plus a trailing null entry.
            var entries = Enumerable.Range(0, 25)
                .Select(i => new FPCTestLogEntry { TimeStamp = start.AddDays(i), FPC1 = i % 4 })
                .Concat(new FPCTestLogEntry[] { null })
                .ToArray();

            this.fireDumper.UpdateLogData(new FPCTestStorage(entries));

            var rows = this.fireDumper.FPCResultsTests;
            // The null is skipped and the newest twenty are kept, days 24 down to 5, numbered from
            // 1.
            Assert.Equal(20, rows.Count);
            Assert.Equal(Enumerable.Range(1, 20), rows.Select(r => r.Num));
            Assert.Equal(start.AddDays(24), rows[0].TimeOfTest);
            Assert.Equal(start.AddDays(5), rows[19].TimeOfTest);
            // State 1 shows the green image and state 0 shows the grey one.
            Assert.Equal("/Lordatix;component/Resource/green.png", rows.First(r => r.StateFPC1 == 1).ImgStateFPC1);
            Assert.Equal("/Lordatix;component/Resource/grey.png", rows.First(r => r.StateFPC1 == 0).ImgStateFPC1);
        }

        /// <summary>
        /// Builds the full write set on each call and picks the value for one parameter; Single
        /// throws if the name is missing or repeated.
        /// </summary>
        private uint Written(ParameterNames name)
        {
            return this.fireDumper.GetRtdbData().Single(d => d.Name == name).Data.ToUInt();
        }
    }
}
