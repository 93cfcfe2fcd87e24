/*
 * The renderer-list copy of the server search notice: its button hides this notice, shows the
 * renderer list's searching notice with its progress animation, starts that notice's 10-second
 * search timer and asks the native layer to rescan the network. Exceptions are logged and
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

    public partial class NoticeNotSearchNotDMR : UserControl
    {
        public NoticeNotSearchNotDMR()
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
                mainView.DMR_LIST_VIEW.Notice_DataSearchDMR.Visibility = Visibility.Visible;
                mainView.DMR_LIST_VIEW.Notice_DataSearchDMR.ui_waitProgress.IsBeginStroyBoard = Visibility.Visible;
                // The interval is reset on every click before Start, so each search gets its own
                // full 10-second wait.
                mainView.DMR_LIST_VIEW.Notice_DataSearchDMR.searchTimer.Interval = TimeSpan.FromSeconds(10);
                mainView.DMR_LIST_VIEW.Notice_DataSearchDMR.searchTimer.Start();               
                // The same network-wide rescan call as the server notice; the search is not
                // limited to renderers.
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
