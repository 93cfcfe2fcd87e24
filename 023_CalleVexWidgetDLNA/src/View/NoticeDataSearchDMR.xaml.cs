/*
 * Code-behind for the notice shown while devices are being scanned. A dispatcher timer fires 30 s
 * after construction and checks manager and network state and the shared device list. If the list
 * is empty, it hides this notice and shows the not-found notice in the enclosing DMRListView. The
 * cancel button makes the same swap at once.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.Widget.DLNA.ViewModels;


namespace CalleVex.Widget.DLNA.View
{
    /// <summary>
    /// 正在扫描支持Dmr的设备时的提示
    /// </summary>
    public partial class NoticeDataSearchDMR : UserControl
    {
        /// <summary>
        /// 该定时器用于，【没扫描到Dmr设备】时延时30s后显示“暂未扫描到投屏设备”时的相关设置
        /// </summary>
        public DispatcherTimer searchTimer ;

        public NoticeDataSearchDMR()
        {
            InitializeComponent();
            // The timer runs on this control's dispatcher, so TimerPlay executes on the UI thread
            // and can set Visibility directly. It starts at construction, not on Loaded.
            searchTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(30000), DispatcherPriority.Background, new EventHandler(TimerPlay), this.Dispatcher);
            searchTimer.Start();
            this.Loaded += NoticeDataSearchDMR_Loaded;
        }

        private void NoticeDataSearchDMR_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing makes this check run only on the first Loaded.
            this.Loaded -= NoticeDataSearchDMR_Loaded;
            if (this.Visibility != Visibility.Visible)
            {
                // A control that is not visible when loaded gets IsBeginStroyBoard set to
                // Collapsed.
                ui_waitProgress.IsBeginStroyBoard = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 该TimerPlay方法，用于，
        /// 【没扫描到Dmr设备】时，控件创建30s后显示“暂未扫描到投屏设备”时用到的定时器的方法，在方法中显示NoticeNotDMR
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void TimerPlay(object sender, EventArgs args)
        {
            try
            { 
            // When AllShraeWidgetWorking is false, the timer stops and no view changes.
            if (!DLNAManager.AllShraeWidgetWorking)
            {
                searchTimer.Stop();
                return;
            }
            if (!DLNAManager.Instance.IsNetworkAvailable)
            {
                // Without a network, only this notice is hidden; the not-found notice stays
                // hidden.
                this.Visibility = Visibility.Collapsed;
                searchTimer.Stop();
                return;
            }
            // The lock keeps the count consistent with writers that lock the same list.
            lock (DMRListViewModel.Instance.DMR_LIST)
            {
                if (DMRListViewModel.Instance.DMR_LIST.Count == 0)
                {//如果未扫描到DMR，则将DataSearch状态图标隐藏，并显示没有扫到支持Dmr的设备的提示VIEW
                    this.Visibility = Visibility.Collapsed;
                    // This walks up the visual tree, so this control must sit inside a
                    // DMRListView.
                    DMRListView workView = VisualTreeSearch.FindParentControlOfType(this, typeof(DMRListView)) as DMRListView;
                    workView.Notice_NotSearchNotDMR.Visibility = Visibility.Visible;
                }
            }
            // The tick acts once; if devices were found, the views are left as they are.
            searchTimer.Stop();
            }
            catch (Exception ex)
            {
                // Errors are logged instead of escaping the dispatcher callback.
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// 当用户点击取消时，隐藏扫描提示并显示没有扫到支持Dmr的设备的提示.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BT_SEARCH_CANCEL_Click(object sender, RoutedEventArgs e)
        {
            // The swap ignores list and network state and does not stop the timer.
            this.Visibility = Visibility.Collapsed;
            DMRListView workView = VisualTreeSearch.FindParentControlOfType(this, typeof(DMRListView)) as DMRListView;
            workView.Notice_NotSearchNotDMR.Visibility = Visibility.Visible;
        }
    }
}
