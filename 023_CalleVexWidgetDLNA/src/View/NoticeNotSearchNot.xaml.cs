/*
 * The server list's "nothing found" notice: its search button hides this notice, shows the server
 * list's searching notice with its progress animation, starts that notice's search timer with a
 * 10-second interval and asks the native layer to rescan the network. Any exception is logged and
 * swallowed.
 */
namespace CalleVex.Widget.DLNA.View
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using CalleVex.Widget.DLNA.ViewModels;
    using System.Windows.Threading;
    using System.Windows.Media.Effects;
    using CalleVex.Widget.DLNA.Util;

    public partial class NoticeNotSearchNot : UserControl
    {
        public NoticeNotSearchNot()
        {
            InitializeComponent();
        }

        #region 搜尋設備 click事件
        private void BT_SEARCH_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Visibility = Visibility.Collapsed;
                DLNAMainWindow mainView = DLNAWidget.GetMainView();
                mainView.DMS_LIST_VIEW.Notice_DataSearch.Visibility = Visibility.Visible;
                mainView.DMS_LIST_VIEW.Notice_DataSearch.ui_waitProgress.IsBeginStroyBoard = Visibility.Visible;
                // The interval is set again on every click before Start, so each new search waits
                // a full 10 seconds before the timer first ticks.
                mainView.DMS_LIST_VIEW.Notice_DataSearch.searchTimer.Interval = TimeSpan.FromSeconds(10);
                mainView.DMS_LIST_VIEW.Notice_DataSearch.searchTimer.Start();               
                // The rescan is requested only after the searching notice and its timer are set
                // up.
                DmcManager.Instance.getDAPI().DAPI_NETWORK_RESCAN();
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }
        #endregion



    }
}
