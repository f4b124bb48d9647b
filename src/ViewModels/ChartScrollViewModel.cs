using System;
using System.Windows.Threading;
using System.Windows;

namespace Valbetra.Dornezo.Configurator.ViewModels
{
    /// <summary>
    /// 图表滚动响应模型
    /// </summary>
    public class ChartScrollViewModel : ViewModelLocal
    {
        /// <summary>
        /// 最小值
        /// </summary>
        private readonly int minimum;
        /// <summary>
        /// 最最大值
        /// </summary>
        private Int32 maximum;
        /// <summary>
        /// 滑块位置
        /// </summary>
        private int value;
        /// <summary>
        /// 定时器
        /// </summary>
        private readonly DispatcherTimer timer;
        /// <summary>
        /// 缩放比例（ChartScrollView.Width / System.Window.Width）
        /// </summary>
        private readonly double scale;

        /// <summary>
        /// 图表页大小（1页=1个屏幕=20个节点）
        /// </summary>
        public const Int32 PartSize = 20;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ChartScrollViewModel()
        {
            // The scroll range is counted in pages of PartSize points, not in data points.
            this.minimum = 0;
            this.maximum = 0;
            this.value = 0;
            this.scale = 0.9;
            // Debounce timer: the chart is redrawn only after the thumb has been still for one
            // second.
            this.timer = new DispatcherTimer
                {
                    Interval = new TimeSpan(0, 0, 0, 1),
                    IsEnabled = true
                };
            this.timer.Tick += TimerTick;
        }

        /// <summary>
        /// 计时器回调触发事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimerTick(object sender, EventArgs e)
        {
            // Single shot: it is stopped here and started again by the next change of Value.
            timer.Stop(); //结束定时器
            RaiseScrolled();  //触发滑块移动事件
        }

        /// <summary>
        /// 滑块滚动最小值
        /// </summary>
        public int Minimum
        {
            get
            {
                return (this.minimum);
            }
        }

        /// <summary>
        /// 滑块滚动最大值
        /// </summary>
        public int Maximum
        {
            get
            {
                return (this.maximum);
            }
        }

        /// <summary>
        /// 滑块位置
        /// </summary>
        public int Value
        {
            get
            {
                return (this.value);
            }
            set
            {
                // Setting the same value again neither restarts the debounce nor raises Slide.
                if (this.value != value)
                {
                    this.value = value;
                    // Stopping and starting again resets the one-second delay, so only the last
                    // position of a drag causes a Scrolled redraw.
                    timer.IsEnabled = false;
                    timer.Stop();
                    timer.IsEnabled = true;
                    timer.Start();
                    // Slide fires at once on every move so the page timestamps update while
                    // dragging, without a redraw.
                    RaiseSlide();
                }
            }
        }

        /// <summary>
        /// 缩放比例
        /// </summary>
        public double ScrollScale
        {
            get
            {
                return scale;
            }
        }

        /// <summary>
        /// 更新图表滚动范围
        /// </summary>
        /// <param name="lenght">图表总数据项目数</param>
        public void Update(int lenght)
        {
            // Index of the last page. 40 items give 40/20 = 2, then 1 because the count divides
            // evenly (pages 0 and 1); 41 items give 2; 0 items give -1, raised to 0.
            Int32 newValuer = lenght / PartSize;
            if ((lenght % PartSize) == 0)
            {
                newValuer--;
            }

            if (newValuer < 0)
            {
                newValuer = 0;
            }

            Int32 lastPage = this.maximum;
            this.maximum = newValuer;

            if (this.value > this.maximum)
            {
                this.value = this.maximum;
            }

            // A thumb on the last page is moved to the new last page when a page is added, so a
            // view that follows the newest data stays on the end.
            if (this.value == lastPage && this.value == (this.maximum - 1))
            {
                this.value = this.maximum;
            }

            if (this.value < this.minimum)
            {
                this.value = this.minimum;
            }

            RaisePropertyChanged("Maximum");
            RaisePropertyChanged("Value");
            // Both events fire with no debounce, so the chart and the timestamps update right
            // after data is added or cleared.
            RaiseScrolled();
            RaiseSlide();
        }

        /// <summary>
        /// 滑块滚动事件
        /// </summary>
        public event Action<int> Scrolled;
        /// <summary>
        /// 滑块移动事件
        /// </summary>
        public event Action<int> Slide;

        /// <summary>
        /// 触发滑块移动事件
        /// </summary>
        private void RaiseSlide()
        {
            // Copied to a local so a handler removed at the same moment cannot cause a null call.
            Action<int> handle = this.Slide;
            if (handle != null)
            {
                handle(this.value);
            }
        }

        /// <summary>
        /// 触发滑块滚动事件
        /// </summary>
        private void RaiseScrolled()
        {
            Action<int> handle = this.Scrolled;
            if (handle != null)
            {
                handle(this.value);
            }
        }
    }
}
