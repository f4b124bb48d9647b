/*
 * Holds the history log figures shown to the user: the stored entry count and its maximum, the
 * poll interval, and the archive start, end, load and sampling times as text. Each setter stores
 * the value and raises PropertyChanged without comparing it to the old value. The two count
 * setters also announce StrEntryCount, because that text is built from both counts.
 */
using System;
using Valbetra.Dornezo.Rtdb.Logs;
using Valbetra.Dornezo.Configurator.Utils;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    public sealed class HistoryStatisticViewModel : ViewModelLocal
    {
        /// <summary>
        /// 历史消息总数
        /// </summary>
        private Int32 entryCount;

        private Int32 maxCount;

        /// <summary>
        /// 历史消息最大数
        /// </summary>
        public int MaxEntryCount
        {
            get { return maxCount; }
            set 
            {
                maxCount = value;
                RaisePropertyChanged("MaxEntryCount");
                RaisePropertyChanged("StrEntryCount");
            }
        }

        /// <summary>
        /// 历史消息数量
        /// </summary>
        public Int32 EntryCount
        {
            get { return this.entryCount; }
            set 
            {
                this.entryCount = value;
                RaisePropertyChanged("EntryCount");
                RaisePropertyChanged("StrEntryCount");
            }
        }

        private Int32 intervalofpoll;
        /// <summary>
        /// 轮询间隔时间
        /// </summary>
        public Int32 IntervalOfPoll
        {
            get{ return intervalofpoll; }
            set 
            {
                intervalofpoll = value;
                RaisePropertyChanged("IntervalOfPoll");
            }
        }

        /// <summary>
        /// 保存数目显示串
        /// </summary>
        public String StrEntryCount
        {
            get 
            {
                // A zero count shows as an empty string instead of "0 of N".
                if (EntryCount == 0)
                {
                    return "";
                }

                // With 120 entries and a maximum of 5000, the text reads "120 of 5000".
                return String.Format("{0} of {1}", EntryCount, MaxEntryCount);
            }
        }

        /// <summary>
        /// 剩余可保存数量
        /// </summary>
        public Int32 LeaveMessases
        {
            // Computed on each read as MaxEntryCount minus EntryCount, so 5000 and 120 give 4880.
            // It is negative whenever EntryCount exceeds MaxEntryCount.
            get { return MaxEntryCount - EntryCount; }
        }

        /// <summary>
        /// 历史数据起始归档时间
        /// </summary>
        private String startTime;
        public String StartTime
        {
            get { return this.startTime; }
            set 
            {
                // The archive times are kept as preformatted text, and nothing here parses or
                // checks them.
                this.startTime = value;
                RaisePropertyChanged("StartTime");
            }
        }

        /// <summary>
        /// 历史数据结束归档时间
        /// </summary>
        private String endTime;
        public String EndTime
        {
            get { return this.endTime; }
            set 
            {
                this.endTime = value;
                RaisePropertyChanged("EndTime");
            }
        }

        /// <summary>
        /// 最近加载时间
        /// </summary>
        private String loadTime;
        public String LoadTime
        {
            get { return loadTime; }
            set 
            {
                loadTime = value;
                RaisePropertyChanged("LoadTime");
            }
        }

        /// <summary>
        /// 采样间隔
        /// </summary>
        private String interval;
        public String Interval
        {
            get { return interval; }
            set 
            {
                interval = value;
                RaisePropertyChanged("Interval");
            }
        }
    }
}
