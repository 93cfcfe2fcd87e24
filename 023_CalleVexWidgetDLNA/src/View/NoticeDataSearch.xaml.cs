/*
 * Notice shown while media servers are being searched for. Its timer waits, 30 seconds by default,
 * and then decides whether to show the parent DMSListView's not-found notice. The timer starts in
 * the constructor, and each run of TimerPlay that does not throw ends by stopping it, so each
 * Start yields a single check. The cancel button ends the wait at once and shows the same
 * not-found notice.
 */
namespace CalleVex.Widget.DLNA.View
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using CalleVex.UI.Common;
    using CalleVex.Common.Util;
    using CalleVex.UI.Controls;
    using CalleVex.Widget.DLNA.ViewModels;
    

    public partial class NoticeDataSearch : UserControl
    {
        public System.Windows.Threading.DispatcherTimer searchTimer;

        public NoticeDataSearch()
        {
            InitializeComponent();
            // Background priority makes the tick wait until pending higher-priority work on this
            // control's dispatcher has run.
            searchTimer = new System.Windows.Threading.DispatcherTimer(TimeSpan.FromMilliseconds(30 * 1000), System.Windows.Threading.DispatcherPriority.Background, new EventHandler(TimerPlay), this.Dispatcher);
            searchTimer.Start();

            this.Loaded += new RoutedEventHandler(NoticeDataSearch_Loaded);
        }

        void NoticeDataSearch_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing with a new delegate works because delegates with the same target and
            // method compare equal, so this handler runs on the first load only.
            this.Loaded -= new RoutedEventHandler(NoticeDataSearch_Loaded);


            if (this.Visibility != Visibility.Visible)
            {
                // A notice that loads hidden also hides its progress animation.
                this.ui_waitProgress.IsBeginStroyBoard = Visibility.Hidden;
            }
        }

        private void BT_SEARCH_CANCEL_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            DMSListView m_DMSListView = VisualTreeSearch.FindParentControlOfType(this, typeof(DMSListView)) as DMSListView;
            m_DMSListView.Notice_NotSearchNot.Visibility = Visibility.Visible;
            searchTimer.Stop();
        }

        public void TimerPlay(object sender, EventArgs args)
        {
            Global.DebugLog("TimerPlaye(ENTER)");
            try
            {
                // If the widget is no longer working or the network is down, the timer stops
                // without showing the not-found notice; in the network case the notice also hides
                // itself.
                if (!DLNAManager.AllShraeWidgetWorking)
                {
                    searchTimer.Stop();
                    return;
                }

                if (!DLNAManager.Instance.IsNetworkAvailable)
                {
                    this.Visibility = Visibility.Hidden;
                    searchTimer.Stop();
                    return;
                }

                // The server list is locked so that its count is read while other code that locks
                // the list cannot change it. If servers were found, the notice is left as it is
                // and only the timer stops.
                lock (DMSListViewModel.Instance.DMS_LIST)
                {
                    if (DMSListViewModel.Instance.DMS_LIST.Count == 0)
                    {
                        DMSListView dmsListView = VisualTreeSearch.FindParentControlOfType(this, typeof(DMSListView)) as DMSListView;
                        dmsListView.Notice_NotSearchNot.Visibility = Visibility.Visible;

                        this.Visibility = Visibility.Hidden;
                    }
                }
                searchTimer.Stop();
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }
    }
}
