/*
 * View model for a settings page with four FPC channels, a weekly or monthly test schedule and a
 * list of the newest test results. Device values arrive through the handlers hooked in
 * SetDepending: the FPC word is split into per-channel enable and state flags, and the test
 * timestamp is split into a weekday and a time of day. User edits go the other way, because the
 * enable setters patch bits in FPCValue and the day and time setters rebuild DateOfTest;
 * GetRtdbData then sends FPCValue, DateOfTest and the week flag. Load start and finish
 * notifications toggle isReading, which gates the load command, and UpdateLogData fills the
 * results list from a test log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Logs;
using Valbetra.Dornezo.Rtdb.Models;
using GalaSoft.MvvmLight.Command;
using Microsoft.Practices.Unity;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public class FireDumperViewModel : SettingPartViewModel, IRtdbDependent, IRtdbUpdates
    {
        #region Private Fields

        private readonly ISystemSettings systemSettings;

        private readonly ICommand loadCmd;
        /// <summary>
        /// True between the LoadStarted and LoadFinished notifications; CanLoad reads it, so the
        /// load command created in the constructor is disabled while a load runs.
        /// </summary>
        private bool isReading;

        /// <summary>
        /// The three subscriptions built in the constructor, exposed through InformedObjects; each
        /// pairs one application event type with one handler below.
        /// </summary>
        private readonly IEnumerable<IInformedObject> infObjs;

        #endregion

        protected bool IsMonitoring = false;
        #region Constructor, Destructor, Open/Close

        public FireDumperViewModel()
            : base(CitizenId.SettingFireDumper, ResetSettingsAvailable.Allowed)
        {

            // Defaults shown until the device sends values: monthly test on Sunday at 00:00 and all
            // four channels enabled. The enable setters put their bits into FPCValue, so a write
            // sends what is shown.
            isFPCMonthTest = true;
            // dayOfTest and timeOfTest keep their defaults, 0 (Sunday) and zero, which agree with
            // this date.
            DateOfTest = new DateTime(2004, 1, 4);
            // FPCValue starts at 0, so after these four calls it is 0x01010101, with bit 0 of each
            // byte set.
            EnaFPC1 = true;
            EnaFPC2 = true;
            EnaFPC3 = true;
            EnaFPC4 = true;

            // Create the load command
            loadCmd = new RelayCommand(OnLoad, CanLoad);

            // We start with no reading
            isReading = false;


            // Provide what types events to pass along
            var loadStartedInf = new InformedObject(ApplicationEventTypes.LoadStarted);
            loadStartedInf.Informed += LoadStartedInformed;
            var loadFinishedInf = new InformedObject(ApplicationEventTypes.LoadFinished);
            loadFinishedInf.Informed += LoadFinishedInformed;
            var loadProgressChangedInf = new InformedObject(ApplicationEventTypes.LoadProgressChanged);
            loadProgressChangedInf.Informed += LoadProgressChangedInformed;

            infObjs = new IInformedObject[] { loadStartedInf, loadFinishedInf, loadProgressChangedInf };

            systemSettings = InstanceManager.Container.Resolve<ISystemSettings>();
            // Must be created before the OnLoad call below, which clears this list.
            fpcResultsTests = new List<FPCResultTest>();
            // Loat Data from device
            OnLoad();
        }
        #endregion

        #region MVVM-handling
        private bool isFPCMonthTest;
        /// <summary>
        /// IsFPCMonthTest and IsFPCWeekTest are kept opposite. Each setter writes the other's field
        /// directly and raises notices for both, so neither setter calls the other.
        /// </summary>
        public bool IsFPCMonthTest {
            get { return isFPCMonthTest; }
            set {
                if (isFPCMonthTest != value) {
                    isFPCMonthTest = value;
                    isFPCWeekTest = !isFPCMonthTest;
                    RaisePropertyChanged("IsFPCMonthTest");
                    RaisePropertyChanged("IsFPCWeekTest");
                }
            }
        }

        private bool isFPCWeekTest;
        public bool IsFPCWeekTest {
            get { return isFPCWeekTest; }
            set {
                if (isFPCWeekTest != value) {
                    isFPCWeekTest = value; 
                    isFPCMonthTest = !isFPCWeekTest;
                    RaisePropertyChanged("IsFPCWeekTest");
                    RaisePropertyChanged("IsFPCMonthTest");
                }
            }
        }

        /// <summary>
        /// Packed FPC word with one byte per channel, channel 1 in the lowest byte. In each byte,
        /// bit 0 is the enable flag read into EnaFPCn, and bit 1, when set, makes StateFPCn false.
        /// </summary>
        public uint FPCValue;
        /// <summary>
        /// Hooks device values for the FPC word, the test time and the test mode; each handler runs
        /// on every change and pushes the new value into this view model's properties.
        /// </summary>
        public void SetDepending(DataManager dataManager) {
            dataManager.FPC.Changed += () => SetStatusFPC(dataManager.FPC.Value) ;             
            dataManager.FPCMonthTime.Changed += () => SetTimeOfTest(dataManager.FPCMonthTime.Value);
            // The device's FPCMonthTest value lands in IsFPCWeekTest, and GetRtdbData writes
            // IsFPCWeekTest back to paramSysFPCMonthTest as 1 or 0, so a read followed by a write
            // keeps the same value.
            dataManager.FPCMonthTest.Changed += () => IsFPCWeekTest = dataManager.FPCMonthTest.Value ;
        }

        /// <summary>
        /// FPCValue is stored first. The enable setters then write bits that already match value,
        /// so FPCValue stays exactly as read.
        /// </summary>
        private void SetStatusFPC(uint value) {
            FPCValue = value;
            // A state is true only when the channel's enable bit is set and the next bit up is
            // clear. Example: 0x00000103 gives StateFPC1 false (bits 0 and 1 set) and StateFPC2
            // true (bit 8 set, bit 9 clear).
            StateFPC1 = ((value & 0x00000002) != 0x00000002) && ((value & 0x00000001) == 0x00000001);
            StateFPC2 = ((value & 0x00000200) != 0x00000200) && ((value & 0x00000100) == 0x00000100);
            StateFPC3 = ((value & 0x00020000) != 0x00020000) && ((value & 0x00010000) == 0x00010000);
            StateFPC4 = ((value & 0x02000000) != 0x02000000) && ((value & 0x01000000) == 0x01000000);
            EnaFPC1 = (value & 0x00000001) == 0x00000001;
            EnaFPC2 = (value & 0x00000100) == 0x00000100;
            EnaFPC3 = (value & 0x00010000) == 0x00010000;
            EnaFPC4 = (value & 0x01000000) == 0x01000000;
            // strFPCValue has no backing field or setter, so its notice has to be raised here
            // after FPCValue changes.
            RaisePropertyChanged("strFPCValue");
        }

        /// <summary>
        /// Order matters. TimeOfTest keeps the date just read; DayOfTest then uses TimeOfTest and,
        /// if the weekday differs from the stored one, moves DateOfTest to the matching fixed day
        /// used by DayOfTest. If the weekday is unchanged, DateOfTest keeps the device's own date.
        /// </summary>
        private void SetTimeOfTest(uint value) {
            DateOfTest = DateTimeConverter.UnixTimeStampToDateTime(value);
            TimeOfTest = DateOfTest.TimeOfDay;
            DayOfTest = (int)DateOfTest.DayOfWeek;
        }

        /// <summary>
        /// Eight upper-case hex digits after 0x, e.g. 0x01010101 for the constructor defaults.
        /// </summary>
        public string strFPCValue {
            get { return string.Format("0x{0:X8}", FPCValue); }
        }
        public IEnumerable<ParameterNames> GetDependending() {
            return new[] { ParameterNames.ParamSysFPC, ParameterNames.paramSysFPCMonthTime, ParameterNames.paramSysFPCMonthTest };
        }

        /// <summary>
        /// Builds the write-back set from the current UI state: FPCValue already carries any enable
        /// edits, and DateOfTest carries the chosen weekday and time, sent as a Unix timestamp.
        /// </summary>
        public IEnumerable<ParameterRawData> GetRtdbData()
        {
            return new[]
            {
                new ParameterRawData(ParameterNames.ParamSysFPC, FPCValue.ToRaw()),
                new ParameterRawData(ParameterNames.paramSysFPCMonthTime, DateOfTest.ConvertToUnixTimestamp().ToRaw()),
                new ParameterRawData(ParameterNames.paramSysFPCMonthTest, (IsFPCWeekTest?1:0).ToRaw())

            };
        }

        public override void OnReset()
        {
        }

        private int dayOfTest;
        /// <summary>
        /// Takes a DayOfWeek number (0 Sunday to 6 Saturday, with 7 also meaning Sunday) and maps
        /// it to a day of the fixed month whose first day is a Thursday, so days 1 to 7 hold each
        /// weekday once. Example: 2 (Tuesday) gives day 6, at the current TimeOfTest. Any other
        /// number leaves day at 0, and the DateTime constructor then throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public int DayOfTest {
            get {
                return dayOfTest;
            }
            set {
                if (dayOfTest != value) {
                    dayOfTest = value;
                    int day = 0;
                    switch (dayOfTest) {
                        case 4: day = 1; break;
                        case 5: day = 2; break;
                        case 6: day = 3; break;
                        case 0: case 7: day = 4; break;
                        case 1: day = 5; break;
                        case 2: day = 6; break;
                        case 3: day = 7; break;
                    }
                    var time = TimeOfTest;
                    DateOfTest = new DateTime(2004, 1, day, time.Hours,time.Minutes, time.Seconds);
                    RaisePropertyChanged("DayOfTest");
                }
            }
        }

        private TimeSpan timeOfTest;
        /// <summary>
        /// Only hours, minutes and seconds reach DateOfTest; milliseconds and any whole days in the
        /// TimeSpan are dropped.
        /// </summary>
        public TimeSpan TimeOfTest {
            get {
                return timeOfTest;
            }
            set {
                if (timeOfTest != value) {
                    timeOfTest = value;
                    // The date is kept, so the weekday chosen in DayOfTest, or read from the device,
                    // stays the same.
                    DateOfTest = new DateTime(DateOfTest.Year, DateOfTest.Month, DateOfTest.Day, timeOfTest.Hours, timeOfTest.Minutes, timeOfTest.Seconds);
                    RaisePropertyChanged("TimeOfTest");
                }
            }
        }

        /// <summary>
        /// Holds the test weekday and time as one DateTime for GetRtdbData; it raises no change
        /// notification of its own.
        /// </summary>
        public DateTime DateOfTest { get; set; }
        /// <summary>
        /// Per-channel status derived from FPCValue in SetStatusFPC; GetRtdbData does not send
        /// these flags.
        /// </summary>
        bool stateFPC1;
        public bool StateFPC1 {
            get { return stateFPC1; }
            set {
                if (stateFPC1 != value) {
                    stateFPC1 = value;
                    RaisePropertyChanged("StateFPC1");
                }
            }
        }
        bool stateFPC2;
        public bool StateFPC2 {
            get { return stateFPC2; }
            set {
                if (stateFPC2 != value) {
                    stateFPC2 = value;
                    RaisePropertyChanged("StateFPC2");
                }
            }
        }
        bool stateFPC3;
        public bool StateFPC3 {
            get { return stateFPC3; }
            set {
                if (stateFPC3 != value) {
                    stateFPC3 = value;
                    RaisePropertyChanged("StateFPC3");
                }
            }
        }
        bool stateFPC4;
        public bool StateFPC4 {
            get { return stateFPC4; }
            set {
                if (stateFPC4 != value) {
                    stateFPC4 = value;
                    RaisePropertyChanged("StateFPC4");
                }
            }
        }

        /// <summary>
        /// Each enable setter keeps FPCValue in step by setting or clearing its channel's bit
        /// (0x01, 0x100, 0x10000 or 0x1000000 for channels 1 to 4). Example: clearing EnaFPC2 on
        /// 0x01010101 gives 0x01010001.
        /// </summary>
        bool enaFPC1;
        public bool EnaFPC1 {
            get { return enaFPC1; }
            set {
                if (enaFPC1 != value) {
                    enaFPC1 = value;
                    if (enaFPC1) FPCValue |= 0x00000001; else FPCValue &= ~(uint)0x00000001;
                    RaisePropertyChanged("EnaFPC1");
                }
            }
        }
        bool enaFPC2;
        public bool EnaFPC2 {
            get { return enaFPC2; }
            set {
                if (enaFPC2 != value) {
                    enaFPC2 = value;
                    if (enaFPC2) FPCValue |= 0x00000100; else FPCValue &= ~(uint)0x00000100;
                    RaisePropertyChanged("EnaFPC2");
                }
            }
        }
        bool enaFPC3;
        public bool EnaFPC3 {
            get { return enaFPC3; }
            set {
                if (enaFPC3 != value) {
                    enaFPC3 = value;
                    if (enaFPC3) FPCValue |= 0x00010000; else FPCValue &= ~(uint)0x00010000;
                    RaisePropertyChanged("EnaFPC3");
                }
            }
        }
        bool enaFPC4;
        public bool EnaFPC4 {
            get { return enaFPC4; }
            set {
                if (enaFPC4 != value) {
                    enaFPC4 = value;
                    if (enaFPC4) FPCValue |= 0x01000000; else FPCValue &= ~(uint)0x01000000;
                    RaisePropertyChanged("EnaFPC4");
                }
            }
        }

        /// <summary>
        /// Newest test results, at most 20. OnLoad clears this list and UpdateLogData fills it; the
        /// same list instance is kept and changed in place.
        /// </summary>
        private List<FPCResultTest> fpcResultsTests;
        public List<FPCResultTest> FPCResultsTests {
            get { return fpcResultsTests; }
        }

        /// <summary>
        /// A null storage leaves the list untouched, and null entries are skipped. Entries are
        /// sorted newest first, the list is cleared, and the first 20 are added with Num counting
        /// from 1. Example: 25 entries keep the newest 20 as Num 1 to 20 and drop the 5 oldest.
        /// </summary>
        public void UpdateLogData(IFPCTestStorage storage) {
            int num = 1;
            List<FPCResultTest> data = new List<FPCResultTest>();
            if (storage != null) {
                foreach (FPCTestLogEntry entry in storage.Entries) {
                    if (entry != null) {
                        data.Add(
                        new FPCResultTest() {
                            TimeOfTest = entry.TimeStamp,
                            StateFPC1 = entry.FPC1,
                            StateFPC2 = entry.FPC2,
                            StateFPC3 = entry.FPC3,
                            StateFPC4 = entry.FPC4
                        });
                    }
                }
                // Compares b against a, which sorts in descending time order.
                data.Sort((a, b) => b.TimeOfTest.CompareTo(a.TimeOfTest));
                fpcResultsTests.Clear();
                RaisePropertyChanged("FPCResultsTests");
                foreach (var t in data) {
                    t.Num = num++;
                    fpcResultsTests.Add(t);
                    // num is incremented after each add, so it reaches 21 right after the 20th
                    // entry.
                    if (num == 21)
                        break;
                }
                RaisePropertyChanged("FPCResultsTests");
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Raised by OnLoad with new arguments; nothing happens if no handler is attached.
        /// </summary>
        public event LoadRequestCommandEventHandler LoadRequestCommand;

        // The load command, to load request the data
        public ICommand LoadCommand
        {
            get { return loadCmd; }
        }
        public IEnumerable<IInformedObject> InformedObjects
        {
            get { return infObjs; }
        }

        private void LoadProgressChangedInformed(object sender,
           InformedEventArgs args)
        {
        }


        // Loading has finished
        private void LoadFinishedInformed(object sender,
           InformedEventArgs args)
        {
            // Clearing the flag alone is not enough: InvalidateRequerySuggested asks WPF to
            // re-query CanExecute, so the load command sees the new value.
            isReading = false;
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }

        // Loading has started
        private void LoadStartedInformed(object sender,
           InformedEventArgs args)
        {
            isReading = true;

            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }

        protected virtual bool CanLoad()
        {
            return !IsReading;
        }

        // Are we reading?
        protected bool IsReading
        {
            get { return isReading; }
        }

        // The command issued to load the data
        protected virtual void OnLoad()
        {
            // Old results are cleared before the load is requested, so they do not stay on screen
            // while the new log is read.
            fpcResultsTests.Clear();
            RaisePropertyChanged("FPCResultsTests");
            // Copying the event into a local keeps an unsubscribe between the null check and the
            // call from leaving a null delegate.
            var loadRequestCommand = LoadRequestCommand;
            if (loadRequestCommand != null)
            {
                // Request this page to show the results
                var args = new LoadRequestCommandEventArgs();
                loadRequestCommand(args);
            }
        }
        #endregion
    }

    /// <summary>
    /// One row of test history. Num is the rank set in UpdateLogData, and each StateFPCn selects
    /// the icon path returned by the matching ImgStateFPCn.
    /// </summary>
    public class FPCResultTest : ViewModelLocal {
        public int Num { get; set; }
        public string NameOfTest { get; set; }
        public DateTime TimeOfTest { get; set; }
        public FPCResultTest() {
            // Zero falls to the grey icon until a real state is set.
            StateFPC1 = 0;
            StateFPC2 = 0;
            StateFPC3 = 0;
            StateFPC4 = 0;
            NameOfTest = "";
        }
        int stateFPC1;
        public int StateFPC1 {
            get { return stateFPC1; }
            set {
                // No equality check here: every assignment raises notices for both the value and
                // its icon path.
                stateFPC1 = value;
                RaisePropertyChanged("StateFPC1");
                RaisePropertyChanged("ImgStateFPC1");
            }
        }
        int stateFPC2;
        public int StateFPC2 {
            get { return stateFPC2; }
            set {
                stateFPC2 = value;
                RaisePropertyChanged("StateFPC2");
                RaisePropertyChanged("ImgStateFPC2");
            }
        }
        int stateFPC3;
        public int StateFPC3 {
            get { return stateFPC3; }
            set {
                stateFPC3 = value;
                RaisePropertyChanged("StateFPC3");
                RaisePropertyChanged("ImgStateFPC3");
            }
        }
        int stateFPC4;
        public int StateFPC4 {
            get { return stateFPC4; }
            set {
                stateFPC4 = value;
                RaisePropertyChanged("StateFPC4");
                RaisePropertyChanged("ImgStateFPC4");
            }
        }

        /// <summary>
        /// Pack URI of the status icon: 1 is green, 2 red and 3 yellow; anything else, including 0,
        /// is grey.
        /// </summary>
        public string ImgStateFPC1 {
            get {
                switch (StateFPC1) {
                    case 1: return "/Lordatix;component/Resource/green.png";
                    case 2: return "/Lordatix;component/Resource/Red.png"; 
                    case 3: return "/Lordatix;component/Resource/yellow.png"; 
                    default: return "/Lordatix;component/Resource/grey.png"; 
                }
            }
        }
        public string ImgStateFPC2 {
            get {
                switch (StateFPC2) {
                    case 1: return "/Lordatix;component/Resource/green.png"; 
                    case 2: return "/Lordatix;component/Resource/Red.png";
                    case 3: return "/Lordatix;component/Resource/yellow.png"; 
                    default: return "/Lordatix;component/Resource/grey.png";
                }
            }
        }
        public string ImgStateFPC3 {
            get {
                switch (StateFPC3) {
                    case 1: return "/Lordatix;component/Resource/green.png"; 
                    case 2: return "/Lordatix;component/Resource/Red.png"; 
                    case 3: return "/Lordatix;component/Resource/yellow.png"; 
                    default: return "/Lordatix;component/Resource/grey.png";
                }
            }
        }
        public string ImgStateFPC4 {
            get {
                switch (StateFPC4) {
                    case 1: return "/Lordatix;component/Resource/green.png"; 
                    case 2: return "/Lordatix;component/Resource/Red.png";
                    case 3: return "/Lordatix;component/Resource/yellow.png"; 
                    default: return "/Lordatix;component/Resource/grey.png"; 
                }
            }
        }
    }
}
