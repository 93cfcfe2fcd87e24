/*
 * Handles the button that starts the local media server so its folders can be shared. The button
 * click starts the server's Windows service if it is not running. If the service still does not
 * run, it reports this and stops. Otherwise it hides the notices, fills the server view model with
 * the server's name, UDN and default folders, reloads the shared folder and content lists, and
 * starts callbacks. Finally it shows one of two messages, chosen by the server's build status.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.ServiceProcess;
using CalleVex.UI.Dialogs;

namespace CalleVex.Widget.DLNA.View
{
    /// <summary>
    /// NoticeNotDirectoryNotDMS.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class NoticeNotDirectoryNotDMR : UserControl
    {
        public NoticeNotDirectoryNotDMR()
        {
            this.InitializeComponent();
        }

        private void BT_MyDMS_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The service is checked again after the start request. The dialog and early
                // return fire only if it is still not Running.
                ServiceControllerStatus DMSStatus = DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");
                if (DMSStatus != ServiceControllerStatus.Running)
                {
                    // MyDMS 상태 변경
                    DLNARegistryManager.SetServiceState("DMS_STATE", true);

                    // MyDMS 실행
                    DLNAManager.ServiceManagement("QUAVILOR KiesAllShare Service", ServiceStatus.SVC_STS_START);

                    DMSStatus = DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");
                    if (DMSStatus != ServiceControllerStatus.Running)
                    {
                        CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(CalleVex.Widget.DLNA.DLNAWidget.GetMainView(), UI.Dialogs.TypedMessagePanel.MessageType.Info,
                           CalleVex.Common.Resources.Res.CHW_Msg_cant_active_server, Common.Resources.Res.CHW_ShareListINPC, MessageBoxOption.Ok);

                        return;
                    }
                }

                // These view-model flags hide the searching and no-server notices and enable
                // adding directories, and the directory list is shown.
                CalleVex.Widget.DLNA.ViewModels.DirectoryListViewModel.Instance.DataSearchV = Visibility.Collapsed;
                CalleVex.Widget.DLNA.ViewModels.DirectoryListViewModel.Instance.NotDirNotDmsV = Visibility.Collapsed;
                CalleVex.Widget.DLNA.ViewModels.DirectoryListViewModel.Instance.AddDirBtnEnabled = true;

                DLNAMainWindow mainView = DLNAWidget.GetMainView();
                mainView.DIR_LIST_VIEW.LB_DIR.Visibility = Visibility.Visible;

                string user_name = "";
                // Name and UDN are read into empty strings passed by ref. The name is reused in
                // the final message.
                DmsManager.Instance.send_DMS_MSG_CMD_GET_SERVER_NAME(ref user_name);
                CalleVex.Widget.DLNA.ViewModels.DMSViewModel.Instance.DmsServer.DeviceName = user_name;

                string udn = "";
                DmsManager.Instance.send_DMS_MSG_CMD_GET_UDN(ref udn);
                CalleVex.Widget.DLNA.ViewModels.DMSViewModel.Instance.DmsServer.UDN = udn;

                CalleVex.Widget.DLNA.ViewModels.DMSViewModel.Instance.GET_DEFAULT_FOLDERS();
                CalleVex.Widget.DLNA.ViewModels.DirectoryListViewModel.Instance.LoadSharedFolders();

                CalleVex.Widget.DLNA.ViewModels.ContentListViewModel.Instance.InitItemSource();

                // Callbacks are started only after the folders and content source are loaded.
                DmsManager.Instance.StartCallBack();

                int nNetworkType;
                int nNetworkVersion;
                int rc = DmsManager.Instance.send_DMS_MSG_CMD_GET_BUILD_STATUS(out nNetworkType, out nNetworkVersion);
                // The update notice appears only when the call returns 0 and reports network type
                // 0. Any other result, including a failed call, shows the shared-server message
                // with the server name.
                if (rc == 0 && nNetworkType == 0)
                {
                    CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(CalleVex.Widget.DLNA.DLNAWidget.GetMainView(), UI.Dialogs.TypedMessagePanel.MessageType.Info,
                        CalleVex.Common.Resources.Res.CHW_ServerDBUpdate, CalleVex.Common.Resources.Res.CMN_Update, MessageBoxOption.Ok);
                }
                else
                {
                    string message = string.Format(CalleVex.Common.Resources.Res.CHW_SharedServerMsg, user_name) + "\n\n" + CalleVex.Common.Resources.Res.CHW_ChangeSharedServerNameMsg;
                    CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(CalleVex.Widget.DLNA.DLNAWidget.GetMainView(), message,
                       Common.Resources.Res.CHW_ShareListINPC, MessageBoxOption.Ok);
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }
    }
}
