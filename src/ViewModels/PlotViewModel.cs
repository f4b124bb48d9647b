/*
 * Backs the history plot tab: it loads a history log into a chart and shows figures about it,
 * saves it to CSV, imports a CSV into the chart, and toggles monitoring. SetDepending wires RTDB
 * handlers that set the chart's A/B state, old-firmware mode, the log interval, the record range
 * and the trend mask. UpdateLogData is the entry point for new storage: it fills the statistic and
 * rebuilds the chart. The HistoryLogInterval value is written back through SaveRequest when the
 * save-interval command runs. Command availability depends on IsReading, IsMonitoring and whether
 * storage has been loaded.
 */
using Valbetra.Dornezo.Configurator.Models;
using Valbetra.Dornezo.Configurator.Policy;
using Valbetra.Dornezo.Configurator.Properties;
using Valbetra.Dornezo.Configurator.Utils;
using Valbetra.Dornezo.Core;
using Valbetra.Dornezo.Rtdb;
using Valbetra.Dornezo.Rtdb.Logs;
using Valbetra.Dornezo.Rtdb.Models;
using GalaSoft.MvvmLight.Command;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// Store the DataContext for the PlotView
    /// </summary>
    public class PlotViewModel : LogManagerViewModel, IPlotViewModel, ILogViewModel<IHistoryStorage>, ICitizen, IObserver
    {
        #region Properties (9)

        /// <summary>
        /// Used by StrLastDate as minutes per log entry and written back as the HistoryLogInterval
        /// parameter.
        /// </summary>
        public uint HistoryInterval { get; set; } = 1;
        /// <summary>
        /// Returns the whole number of days that Statistic.LeaveMessases entries span at
        /// HistoryInterval minutes each. Only the difference between the two times is used, so the
        /// current time cancels out. For example, an interval of 5 and 1000 entries gives 5000
        /// minutes, which is 3.47 days, shown as "3".
        /// </summary>
        public string StrLastDate
        {
            get
            {
                if (DemoMode)
                    return "";

                var startTime = DateTime.Now;

                if (Statistic.StrEntryCount.Length > 0)
                {
                    // The product is taken in long, so a large interval times a large count does
                    // not wrap as 32-bit arithmetic would.
                    var endTime = startTime.AddMinutes((long)HistoryInterval * Statistic.LeaveMessases);
                    return string.Format("{0}", (int)(endTime - startTime).TotalDays);
                }
                else
                    return "";
            }
        }

        public ICommand SaveCommand
        {
            get { return this.saveCmd; }
        }
        public ICommand WatchCommand
        {
            get { return this.watchCmd; }
        }
        public ICommand SaveIntervalCommand
        {
            get { return this.saveIntervalCmd; }
        }
        public ICommand ViewCommand
        {
            get { return this.viewCmd; }
        }
        public ICommand ImportCsvCommand
        {
            get { return this.importCsvCommand; }
        }

        public HistoryStatisticViewModel Statistic
        {
            get { return this.statistic; }
        }
        public ChartViewModel Chart
        {
            get { return this.chart; }
        }
        public bool DemoMode
        {
            get;
            set;
        }

        #endregion                                //Properties


        #region Fields (10)

        private readonly ICommand saveCmd;
        private readonly ICommand watchCmd;
        private readonly ICommand saveIntervalCmd;
        private readonly ICommand viewCmd;
        private IHistoryStorage storage;
        private readonly HistoryStatisticViewModel statistic;
        private readonly ChartViewModel chart;
        private readonly ICommand importCsvCommand;

        /// <summary>
        /// Filled from the HistoryLogFunc notification: the low 16 bits go to startRec and the high
        /// 16 bits to endRec.
        /// </summary>
        private uint startRec;
        private uint endRec;
        /// <summary>
        /// Last interval received from the RTDB. It starts at 0, so the first notification is
        /// always applied even when its value is 1.
        /// </summary>
        private uint historyInterval;
        /// <summary>
        /// Trend mask applied to the chart by OnViewLog. This default is used until a
        /// HistoryRecordMask notification replaces it.
        /// </summary>
        private uint HistoryMask = 0xFFFFFFFC;

        #endregion                                //Fields


        #region Events (2)

        #endregion                                //Events

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the PlotViewModel class
        /// </summary>
        public PlotViewModel()
            : base(CitizenId.TabPlot)
        {
            // Saving needs loaded storage, watching uses the base class CanLoad, and viewing needs
            // neither reading nor monitoring; import and save-interval are always available.
            this.saveCmd = new RelayCommand(this.OnSave, this.CanSave);
            this.watchCmd = new RelayCommand(this.OnWatch, this.CanLoad);
            this.viewCmd = new RelayCommand(this.OnViewLog, this.CanViewLog);
            this.saveIntervalCmd = new RelayCommand(this.OnSaveInterval);
            this.importCsvCommand = new RelayCommand(this.OnImportCsv);

            HistoryInterval = 1;
            RaisePropertyChanged("HistoryInterval");
            this.storage = null;
            this.statistic = new HistoryStatisticViewModel
            {
                EntryCount = 0,
                StartTime = Resources.Plot_StartTimeUnknownDiscription,
                EndTime = Resources.Plot_EndTimeUnknownDiscription,
                Interval = Resources.Plot_IntervalUnknownDiscription,
                LoadTime = Resources.Plot_LoadTimeNeverDiscription

            };
            this.chart = new ChartViewModel();

        }

        #endregion                                //Constructors


        public void SetDepending(DataManager dataManager)
        {
            // All five handlers are attached together; each call to SetDepending adds another set
            // of subscriptions.
            AttachHandlers(dataManager.SwitchAB, dataManager.FirmwareVer,
                dataManager.HistoryLogInterval, dataManager.HistoryLogFunc, dataManager.HistoryRecordMask);
        }

        public bool IsOldVersion { get; set; }
        private void AttachHandlers(SwitchAorBRtdbDataHandler switchAB,
            UIntRtdbDataHandler FirmwareVer,
            UIntRtdbDataHandler HistoryLogInterval,
            UIntRtdbDataHandler HistoryLogFunc,
            UIntRtdbDataHandler HistoryRecordMask)
        {
            switchAB.Changed += () =>
            {
                chart.ChnageAB(switchAB.Value);
            };
            // Firmware below 587 switches the chart to old-version mode, which also decides the
            // factory ReloadViewLog uses. DemoMode is checked second, so its maximum wins over the
            // old-version one. UpdateLogData later replaces MaxEntryCount with the storage's
            // MaxCount whenever it has entries.
            FirmwareVer.Changed += () =>
            {
                IsOldVersion = FirmwareVer.Value < 587;
                chart.IsOldVersion = IsOldVersion;
                if(chart.IsOldVersion)
                    statistic.MaxEntryCount = 6534;
                if (DemoMode)
                    statistic.MaxEntryCount = 6171;
                RaisePropertyChanged("IsOldVersion");
            };
            HistoryLogInterval.Changed += () =>
            {
                // Comparing against the last received value keeps repeated identical notifications
                // from overwriting HistoryInterval or raising the change again.
                if (historyInterval != HistoryLogInterval.Value)
                {
                    historyInterval = HistoryLogInterval.Value;
                    HistoryInterval = historyInterval;
                    RaisePropertyChanged("HistoryInterval");
                }
            };
            HistoryLogFunc.Changed += () =>
            {
                // A value of 0x00200010, for example, gives startRec 16 and endRec 32.
                startRec = HistoryLogFunc.Value & 0x0000FFFF;
                endRec = (HistoryLogFunc.Value >> 16) & 0x0000FFFF;
            };
            HistoryRecordMask.Changed += () =>
            {
                // The mask is stored for later OnViewLog calls and applied to the chart at once.
                this.HistoryMask = HistoryRecordMask.Value;
                Chart.UpdateTrands(HistoryMask);
                RaisePropertyChanged("Chart");
            };
        }

        public IEnumerable<ParameterNames> GetDependending()
        {
            return new[] { ParameterNames.HistoryLogInterval };
        }
        /// <summary>
        /// Always returns a one-element array, so OnSaveInterval's null check always passes and
        /// SaveRequest receives it.
        /// </summary>
        public IEnumerable<ParameterRawData> GetRtdbData()
        {
            return new[]
            {
                new ParameterRawData(ParameterNames.HistoryLogInterval, RtdbDataConverter.ToRaw(HistoryInterval))
            };
        }



        /// <summary>
        /// All lines are read first. ToArray then forces the parse before chart.Clear, so a read or
        /// parse failure lands in the catch and leaves the current chart as it was. The mask is
        /// read from the converter only after that parse has run.
        /// </summary>
        private void OnImportCsv()
        {
            var openFileDialog = new OpenFileDialog
            {
                FileName = Resources.Plot_CvsFileDefaultName,
                AddExtension = true,
                Filter = Resources.Plot_CsvFilterForSaveDialog,
                FilterIndex = 0,
                Title = Resources.Plot_CsvFileOpenDialogTitle
            };

            var isResult = openFileDialog.ShowDialog(Application.Current.MainWindow);
            if (isResult.Value)
            {
                var lines = new List<string>();
                try
                {
                    using(var reader = new StreamReader(openFileDialog.FileName))
                    {
                        string line;
                        while((line = reader.ReadLine()) != null)
                            lines.Add(line);
                    }

                    var converter = new HistoryLogCsvConverter();
                    var entries = converter.Parse(lines).ToArray();
                    chart.Clear();
                    chart.UpdateTrands(converter.HistoryMask);
                    chart.Add(entries);
                }
                catch(Exception ex)
                {
                    CustomMessageBox.Show(Resources.Plot_ErrorFileImportMessage + ex.Message, Resources.ErrorMessageDialogTitel);
                }
            }
        }

        #region Load data (3)
        /// <summary>
        /// Viewing is blocked while a read or monitoring is in progress.
        /// </summary>
        private bool CanViewLog()
        {
            return (!IsReading && !IsMonitoring);
        }
        /// <summary>
        /// The stored mask is applied before the base OnLoad starts loading, so the reloaded chart
        /// uses the current trends.
        /// </summary>
        private void OnViewLog()
        {
            this.chart.UpdateTrands(this.HistoryMask);
            OnLoad();
        }
        /// <summary>
        /// Rebuilds the chart from the current storage and skips null entries. It requires a
        /// non-null storage, which UpdateLogData guarantees before calling it. chart.IsOldVersion
        /// chooses the factory for each entry.
        /// </summary>
        private void ReloadViewLog()
        {
            this.chart.Clear();
            foreach(var item in this.storage.Entries)
            {
                if(item != null)
                {
                    if (chart.IsOldVersion)
                        chart.Add(ChartDataFactory.CreateDataOld(item));
                    else
                        chart.Add(ChartDataFactory.CreateData(item));
                }
            }
        }
        #endregion

        #region Monitoring (2)
        /// <summary>
        /// Flips monitoring on or off, then notifies WatchChanged subscribers, which react to the
        /// new IsMonitoring state.
        /// </summary>
        private void OnWatch()
        {
            this.IsMonitoring = !this.IsMonitoring;
            OnWatchChanged();
        }
        public event Action WatchChanged;
        private void OnWatchChanged()
        {
            // Copying the delegate to a local means a subscriber removed between the check and the
            // call cannot turn it null.
            var handle = WatchChanged;
            if(handle != null)
            {
                handle();
            }
        }
        #endregion

        #region Save Log (5)
        private bool CanSave()
        {
            return (this.storage != null);
        }
        /// <summary>
        /// The chart is validated before any dialog opens, so invalid data stops with a message and
        /// no file is created. The file content is built from both the storage and the chart.
        /// </summary>
        private void OnSave()
        {
            var isCorrectDataInChart = Chart.CheckChart();
            if(!isCorrectDataInChart)
            {
                CustomMessageBox.Show(Resources.ErrorMessage_HystoryLogCanNotParse, Resources.ErrorMessageDialogTitel, MessageBoxButton.OK);
                return;
            }            

            var saveFileDialog = new SaveFileDialog
            {
                FileName = Resources.Plot_CvsFileDefaultName,
                AddExtension = true,
                Filter = Resources.Plot_CsvFilterForSaveDialog,
                FilterIndex = 0,
                Title = Resources.Plot_CsvFileSaveDialogTitle
            };

            var isResult = saveFileDialog.ShowDialog(Application.Current.MainWindow);
            if(isResult.Value)
            {
                var converter = new HistoryLogCsvConverter();
                var builder = converter.Convert(this.storage,Chart);

                using(var writer = new StreamWriter(saveFileDialog.FileName))
                {
                    writer.Write(builder);
                }
            }
        }
        /// <summary>
        /// Sends only HistoryLogInterval; whoever subscribes to SaveRequest performs the actual
        /// write.
        /// </summary>
        private void OnSaveInterval()
        {
            var rtdbData = this.GetRtdbData();
            if(rtdbData != null)
            {
                OnSaveRequest(rtdbData);
            }
        }
        public event Action<IEnumerable<ParameterRawData>> SaveRequest;
        private void OnSaveRequest(IEnumerable<ParameterRawData> prmRawData)
        {
            var handle = this.SaveRequest;
            if(handle != null)
            {
                handle(prmRawData);
            }
        }
        #endregion

        #region Log management (2)
        /// <summary>
        /// LoadTime is updated even when newStorage is null. In that case the other figures and the
        /// chart keep their previous values and StrLastDate is not refreshed. Entries is enumerated
        /// several times (Count, First, Last and the reload), so it must yield the same sequence
        /// each time.
        /// </summary>
        public void UpdateLogData(IHistoryStorage newStorage)
        {
            this.storage = newStorage;
            this.statistic.LoadTime = DateTime.Now.ToString();
            if(this.storage != null)
            {
                this.statistic.EntryCount = this.storage.Entries.Count();
                if(this.statistic.EntryCount > 0)
                {
                    // Any exception leaves the figures set so far and a possibly partly reloaded
                    // chart, and is reported with its message.
                    try
                    {
                        var first = this.storage.Entries.First();
                        var last = this.storage.Entries.Last();
                        var startDate = first.TimeStamp;
                        var endDate = last.TimeStamp;
                        this.statistic.StartTime = startDate.ToString();
                        this.statistic.EndTime = endDate.ToString();
                        // The span between the first and last timestamps is shown as a TimeSpan
                        // string, for example "1.02:30:00" for one day, two hours and thirty
                        // minutes.
                        this.statistic.Interval = (endDate - startDate).ToString();
                        this.statistic.MaxEntryCount = this.storage.MaxCount;
                        ReloadViewLog();
                    }
                    catch(Exception ex)
                    {
                        CustomMessageBox.Show(ex.Message, Resources.ErrorMessageDialogTitel);
                    }
                }                
                RaisePropertyChanged("StrLastDate");
            }
        }
        #endregion

        public event Action ChangedAB;
    }
}
