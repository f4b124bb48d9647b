/*
 * Binds one trend to one axis and mirrors the trend's taken state onto the chart series view. The
 * constructor subscribes to the trend's Taken event; when it fires, View is shown or hidden, and a
 * hidden series loses its selection. Selection changes only through TikeTrand, and every real
 * change raises SelectChanged before the property notification.
 */
using System;
using C1.WPF.C1Chart;


namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// 数据线视图模型
    /// </summary>
    public class DataSeriesViewModel : ViewModelLocal
    {
        /// <summary>
        /// 关联轴
        /// </summary>
        private readonly AxisViewModel axis;

        /// <summary>
        /// 关联曲线
        /// </summary>
        private readonly TrandViewModel trand;

        /// <summary>
        /// 选择状态
        /// </summary>
        private Boolean isSelected;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="axis">轴模型</param>
        /// <param name="trand">曲线模型</param>
        public DataSeriesViewModel(AxisViewModel axis, TrandViewModel trand)
        {
            this.axis = axis;
            this.trand = trand;
            // View must be assigned before the trend first raises Taken, because TrandTaken sets
            // View.Visibility directly.
            this.trand.Taken += TrandTaken;
            this.isSelected = false;
        }

        /// <summary>
        /// 曲线被选择或取消时触发事件
        /// </summary>
        /// <param name="isTaken"></param>
        private void TrandTaken(bool isTaken)
        {
            this.View.Visibility = isTaken ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            // Untaking a selected series deselects it, which raises SelectChanged. Taking a
            // series, or untaking an unselected one, leaves selection alone.
            if (!isTaken && this.IsSelected)
            {
                this.IsSelected = false;
            }
        }

        /// <summary>
        /// 轴模型
        /// </summary>
        public AxisViewModel Axis
        {
            get
            {
                return (this.axis);
            }
        }

        /// <summary>
        /// 数据图形化表现层
        /// </summary>
        public DataSeries View { get; set; }

        /// <summary>
        /// 曲线
        /// </summary>
        public TrandViewModel Trand
        {
            get
            {
                return (this.trand);
            }
        }

        /// <summary>
        /// 选择状态
        /// </summary>
        public Boolean IsSelected
        {
            get
            {
                return (this.isSelected);
            }
            private set
            {
                // Setting the same value does nothing, so SelectChanged and the IsSelected
                // notification fire only on a real change.
                if (this.isSelected != value)
                {
                    this.isSelected = value;

                    OnSelectChanged();

                    RaisePropertyChanged("IsSelected");
                }
            }
        }
        /// <summary>
        /// 切换焦点
        /// </summary>
        public void TikeTrand()
        {
            // Flips the selection on each call, so two calls in a row restore it and raise
            // SelectChanged twice.
            this.IsSelected = !this.IsSelected;
        }

        /// <summary>
        /// 选择状态改变
        /// </summary>
        public event Action<DataSeriesViewModel> SelectChanged;
        /// <summary>
        /// 选择状态改变时调用
        /// </summary>
        private void OnSelectChanged()
        {
            Action<DataSeriesViewModel> handle = SelectChanged;
            if (handle != null)
            {
                handle(this);
            }
        }
    }
}
