/*
 * Routes the media server commands of the widget's view to handlers on one shared view model. Each
 * CommandBinding field is tied to a DLNACommands command, and the private constructor gives it its
 * handler. Most handlers first ask DmsManager for the state of the Windows service and only then
 * send a server message. Results are read into DmsServer, DevList or UpDirName, or the data of the
 * selected device is passed along. The list's selection handler copies the chosen device into
 * DevInfo, which the single-device accept, deny and remove commands send; the list variants send
 * every entry of DevList. Service start and stop go through DLNAManager, and DmsManager's
 * callbacks are started and stopped with them.
 */
using System;
using System.Text;
using System.Windows.Input;
using CalleVex.Widget.DLNA.ViewModels;
using Microsoft.Win32;
using System.Windows.Markup;
using System.Diagnostics;
using CalleVex.Widget.DLNA.View;
using CalleVex.Widget.DLNA.Player;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.UI.Common;
using System.Windows;
using CalleVex.Common.Resources;
using Task = System.Threading.Tasks.Task;
using System.Windows.Controls;

namespace CalleVex.Widget.DLNA.ViewModels
{
    public partial class DMSViewModel : ViewModelBase
    {
        /// <summary>
        /// Created on the first read of Instance and never set back to null here, so every later
        /// read returns the same object.
        /// </summary>
        private static DMSViewModel instance = null;

        /// <summary>
        /// The selection handler also writes through Instance, so the view and the handlers share
        /// one DevInfo and one DevList.
        /// </summary>
        public static DMSViewModel Instance
        {
            get
            {
                // Locking on the type object makes the first access create exactly one instance
                // even when several threads race.
                lock (typeof(DMSViewModel))
                {
                    if (instance == null)
                    {
                        instance = new DMSViewModel();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// These are public fields so the view can add them to an element's CommandBindings; in WPF
        /// a binding that is not added to an element never raises Executed.
        /// </summary>
        public CommandBinding cb_DMS_START_DMS_SERVICE = new CommandBinding(DLNACommands.CMD_DLNA_DMS_START_DMS_SERVICE);
        public CommandBinding cb_DMS_STOP_DMS_SERVICE = new CommandBinding(DLNACommands.CMD_DLNA_DMS_STOP_DMS_SERVICE);
        public CommandBinding cb_DMS_RESTART_DMS_SERVICE = new CommandBinding(DLNACommands.CMD_DLNA_DMS_RESTART_DMS_SERVICE);
        public CommandBinding cb_DMS_GET_SERVER_NAME = new CommandBinding(DLNACommands.CMD_DLNA_DMS_GET_SERVER_NAME);
        public CommandBinding cb_DMS_SET_SERVER_NAME = new CommandBinding(DLNACommands.CMD_DLNA_DMS_SET_SERVER_NAME);
        public CommandBinding cb_DMS_GET_DEVICE_LIST = new CommandBinding(DLNACommands.CMD_DLNA_DMS_GET_DEVICE_LIST);
        public CommandBinding cb_DMS_ACCP_DEV = new CommandBinding(DLNACommands.CMD_DLNA_DMS_ACCP_DEV);
        public CommandBinding cb_DMS_ACCP_DEV_LIST = new CommandBinding(DLNACommands.CMD_DLNA_DMS_ACCP_DEV_LIST);
        public CommandBinding cb_DMS_DENY_DEV = new CommandBinding(DLNACommands.CMD_DLNA_DMS_DENY_DEV);
        public CommandBinding cb_DMS_DENY_DEV_LIST = new CommandBinding(DLNACommands.CMD_DLNA_DMS_DENY_DEV_LIST);
        public CommandBinding cb_DMS_REMV_DEV = new CommandBinding(DLNACommands.CMD_DLNA_DMS_REMV_DEV);
        public CommandBinding cb_DMS_REMV_DEV_LIST = new CommandBinding(DLNACommands.CMD_DLNA_DMS_REMV_DEV_LIST);
        public CommandBinding cb_DMS_GET_CURR_DIR_LIST = new CommandBinding(DLNACommands.CMD_DLNA_DMS_GET_CURR_DIR_LIST);
        public CommandBinding cb_DMS_GET_UPLOAD_DIR = new CommandBinding(DLNACommands.CMD_DLNA_DMS_GET_UPLOAD_DIR);
        /// <summary>
        /// The settings command opens a popup and does not talk to the media server.
        /// </summary>
        public CommandBinding cb_COMM_SETTING = new CommandBinding(DLNACommands.COMMON_SETTING);

        /// <summary>
        /// Private so that Instance is the only way to get the view model; each binding below gets
        /// its handler once here.
        /// </summary>
        private DMSViewModel()
        {
            // Each handler is attached once, and the object is built once, so each execution of a
            // command runs its handler once.
            cb_DMS_START_DMS_SERVICE.Executed += new ExecutedRoutedEventHandler(CMD_HANDLER_DMS_START_DMS_SERVICE);
            cb_DMS_STOP_DMS_SERVICE.Executed += new ExecutedRoutedEventHandler(CMD_HANDLER_DMS_STOP_DMS_SERVICE);
            cb_DMS_RESTART_DMS_SERVICE.Executed += new ExecutedRoutedEventHandler(CMD_HANDLER_DMS_RESTART_DMS_SERVICE);
            cb_DMS_GET_SERVER_NAME.Executed += new ExecutedRoutedEventHandler(CMD_HANDLER_DMS_GET_SERVER_NAME);
            cb_DMS_SET_SERVER_NAME.Executed += new ExecutedRoutedEventHandler(CMD_HANDLER_DMS_SET_SERVER_NAME);
            cb_DMS_GET_DEVICE_LIST.Executed += new ExecutedRoutedEventHandler(CMD_HANDLER_DMS_GET_DEVICE_LIST);
            cb_DMS_ACCP_DEV.Executed += new ExecutedRoutedEventHandler(CMD_HANDLER_DMS_ACCP_DEV);
            cb_DMS_DENY_DEV.Executed += new ExecutedRoutedEventHandler(CMD_HANDLER_DMS_DENY_DEV);
            cb_DMS_REMV_DEV.Executed += new ExecutedRoutedEventHandler(CMD_HANDLER_DMS_REMV_DEV);
            cb_DMS_ACCP_DEV_LIST.Executed += new ExecutedRoutedEventHandler(CMD_HANDLER_DMS_ACCP_DEV_LIST);
            cb_DMS_DENY_DEV_LIST.Executed += new ExecutedRoutedEventHandler(CMD_HANDLER_DMS_DENY_DEV_LIST);
            cb_DMS_REMV_DEV_LIST.Executed += new ExecutedRoutedEventHandler(CMD_HANDLER_DMS_REMV_DEV_LIST);
            cb_DMS_GET_CURR_DIR_LIST.Executed += new ExecutedRoutedEventHandler(CMD_HANDLER_DMS_GET_CURR_DIR_LIST);
            cb_DMS_GET_UPLOAD_DIR.Executed += new ExecutedRoutedEventHandler(CMD_HANDLER_DMS_GET_UPLOAD_DIR);
            cb_COMM_SETTING.Executed += new ExecutedRoutedEventHandler(CMD_HANDLER_COMMON_SETTING);
        }

        public void deviceListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A sender that is not a ListBox throws here and lands in the catch, which only
                // logs.
                DeviceInformation cont = (sender as ListBox).SelectedItem as DeviceInformation;
                // An empty selection gives null and leaves DevInfo unchanged, so the single-device
                // commands still send the device picked last.
                if (cont != null)
                {
                    // Fields are copied rather than the reference kept, so DevInfo stays the same
                    // object the view is bound to.
                    DMSViewModel.Instance.DevInfo.DeviceName = cont.DeviceName;
                    DMSViewModel.Instance.DevInfo.IpAddr = cont.IpAddr;
                    DMSViewModel.Instance.DevInfo.MacAddr = cont.MacAddr;
                }
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged, not the exception message.
                Global.DebugLog("ERROR" + ex.StackTrace);
            }
        }

        #region Command Implementation
        public void CMD_HANDLER_DMS_START_DMS_SERVICE(object sender, ExecutedRoutedEventArgs e)
        {
            // Callbacks are started here whatever ServiceManagement returns; the restart handler
            // instead checks the start result first.
            DLNAManager.ServiceManagement("QUAVILOR KiesAllShare Service", CalleVex.Widget.DLNA.ServiceStatus.SVC_STS_START);
            DmsManager.Instance.StartCallBack();
        }

        public void CMD_HANDLER_DMS_STOP_DMS_SERVICE(object sender, ExecutedRoutedEventArgs e)
        {
            DLNAManager.ServiceManagement("QUAVILOR KiesAllShare Service", CalleVex.Widget.DLNA.ServiceStatus.SVC_STS_STOP);
            // The stop order is service first, then callbacks, which is the reverse of the restart
            // handler's order.
            DmsManager.Instance.StopCallBack();
        }

        public void CMD_HANDLER_DMS_RESTART_DMS_SERVICE(object sender, ExecutedRoutedEventArgs e)
        {
            // Callbacks are stopped before the service stops so none arrive while it is down.
            DmsManager.Instance.StopCallBack();
            bool ret = DLNAManager.ServiceManagement("QUAVILOR KiesAllShare Service", CalleVex.Widget.DLNA.ServiceStatus.SVC_STS_STOP);
            // Only the start result is kept; the stop result is overwritten, so callbacks resume
            // whenever the start reports success.
            ret = DLNAManager.ServiceManagement("QUAVILOR KiesAllShare Service", CalleVex.Widget.DLNA.ServiceStatus.SVC_STS_START);
            if (ret)
                DmsManager.Instance.StartCallBack();
        }

        public void CMD_HANDLER_DMS_GET_SERVER_NAME(object sender, ExecutedRoutedEventArgs e)
        {
            // Every server query below is skipped unless the service reports Running, so nothing
            // is sent to a stopped service.
            System.ServiceProcess.ServiceControllerStatus ret = (System.ServiceProcess.ServiceControllerStatus)DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");
            if (ret == System.ServiceProcess.ServiceControllerStatus.Running)
            {
                string strServerName = "";
                // The name comes back through the ref argument; if the call leaves it unchanged,
                // DmsServer.DeviceName becomes the empty string.
                DmsManager.Instance.send_DMS_MSG_CMD_GET_SERVER_NAME(ref strServerName);
                DmsServer.DeviceName = strServerName;

                // The UDN is fetched only to be logged; nothing else uses it.
                string udn = "";
                DmsManager.Instance.send_DMS_MSG_CMD_GET_UDN(ref udn);
                Global.DebugLog("udn=" + udn);
            }
        }

        
        public void CMD_HANDLER_DMS_SET_SERVER_NAME(object sender, ExecutedRoutedEventArgs e)
        {
            System.ServiceProcess.ServiceControllerStatus ret = (System.ServiceProcess.ServiceControllerStatus)DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");
            if (ret == System.ServiceProcess.ServiceControllerStatus.Running)
            {
                // Sends whatever DmsServer.DeviceName holds now, so the view must write the new
                // name there first; when the service is not Running, the edit stays local only.
                DmsManager.Instance.send_DMS_MSG_CMD_SET_SERVER_NAME(DmsServer.DeviceName);
            }

        }

        public void CMD_HANDLER_DMS_GET_DEVICE_LIST(object sender, ExecutedRoutedEventArgs e)
        {
            // Cleared first so a stopped service leaves an empty list instead of stale devices.
            DevList.Clear();

            // Two queries append to the one DevList, group D first and then group P, so the list
            // shows the entries in that order.
            System.ServiceProcess.ServiceControllerStatus ret = (System.ServiceProcess.ServiceControllerStatus)DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");
            if (ret == System.ServiceProcess.ServiceControllerStatus.Running)
            {
                //Non accepted device
                DmsManager.Instance.send_DMS_MSG_CMD_GET_DEVICE_LIST(DevList, upnp_acl_t.UPNP_ACL_D);
                
                //Pending
                DmsManager.Instance.send_DMS_MSG_CMD_GET_DEVICE_LIST(DevList, upnp_acl_t.UPNP_ACL_P);
            }
        }

        public void CMD_HANDLER_DMS_ACCP_DEV(object sender, ExecutedRoutedEventArgs e)
        {
            
            // Acts on DevInfo, the device picked in the list most recently, and not on anything
            // carried in the event arguments.
            System.ServiceProcess.ServiceControllerStatus ret = (System.ServiceProcess.ServiceControllerStatus)DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");
            if (ret == System.ServiceProcess.ServiceControllerStatus.Running)
            {
                // Strings are passed as UTF-8 bytes; a null address or name throws from GetBytes
                // before anything is sent.
                int rcode = DmsManager.Instance.send_DMS_MSG_CMD_ACCP_DEV(System.Text.Encoding.UTF8.GetBytes(DevInfo.IpAddr), System.Text.Encoding.UTF8.GetBytes(DevInfo.MacAddr), System.Text.Encoding.UTF8.GetBytes(DevInfo.DeviceName));
            }
        }
        /// <summary>
        /// Sends one message per entry, in list order; a null field in any entry throws from
        /// GetBytes, and the entries after it are not sent.
        /// </summary>
        public void CMD_HANDLER_DMS_ACCP_DEV_LIST(object sender, ExecutedRoutedEventArgs e)
        {
            System.ServiceProcess.ServiceControllerStatus ret = (System.ServiceProcess.ServiceControllerStatus)DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");
            if (ret == System.ServiceProcess.ServiceControllerStatus.Running)
            {
                // Acts on every device in DevList, whatever the current selection; an empty list
                // sends nothing.
                foreach (DeviceInformation devinfo in DevList)
                {
                    int rcode = DmsManager.Instance.send_DMS_MSG_CMD_ACCP_DEV(System.Text.Encoding.UTF8.GetBytes(devinfo.IpAddr), System.Text.Encoding.UTF8.GetBytes(devinfo.MacAddr), System.Text.Encoding.UTF8.GetBytes(devinfo.DeviceName));
                }
            }
        }

        /// <summary>
        /// Works like accept but sends the deny message for the single device held in DevInfo.
        /// </summary>
        public void CMD_HANDLER_DMS_DENY_DEV(object sender, ExecutedRoutedEventArgs e)
        {
            System.ServiceProcess.ServiceControllerStatus ret = (System.ServiceProcess.ServiceControllerStatus)DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");
            if (ret == System.ServiceProcess.ServiceControllerStatus.Running)
            {
                int rcode = DmsManager.Instance.send_DMS_MSG_CMD_DENY_DEV(System.Text.Encoding.UTF8.GetBytes(DevInfo.IpAddr), System.Text.Encoding.UTF8.GetBytes(DevInfo.MacAddr), System.Text.Encoding.UTF8.GetBytes(DevInfo.DeviceName));
            }
        }
        /// <summary>
        /// Denies every entry that the last device-list query put into DevList, one message each.
        /// </summary>
        public void CMD_HANDLER_DMS_DENY_DEV_LIST(object sender, ExecutedRoutedEventArgs e)
        {
            System.ServiceProcess.ServiceControllerStatus ret = (System.ServiceProcess.ServiceControllerStatus)DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");
            if (ret == System.ServiceProcess.ServiceControllerStatus.Running)
            {
                foreach (DeviceInformation devinfo in DevList)
                {
                    int rcode = DmsManager.Instance.send_DMS_MSG_CMD_DENY_DEV(System.Text.Encoding.UTF8.GetBytes(devinfo.IpAddr), System.Text.Encoding.UTF8.GetBytes(devinfo.MacAddr), System.Text.Encoding.UTF8.GetBytes(devinfo.DeviceName));
                }
            }
        }

        /// <summary>
        /// Removes the single device held in DevInfo, with the same UTF-8 byte conversion as accept
        /// and deny.
        /// </summary>
        public void CMD_HANDLER_DMS_REMV_DEV(object sender, ExecutedRoutedEventArgs e)
        {
            System.ServiceProcess.ServiceControllerStatus ret = (System.ServiceProcess.ServiceControllerStatus)DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");
            if (ret == System.ServiceProcess.ServiceControllerStatus.Running)
            {
                int rcode = DmsManager.Instance.send_DMS_MSG_CMD_REMV_DEV(System.Text.Encoding.UTF8.GetBytes(DevInfo.IpAddr), System.Text.Encoding.UTF8.GetBytes(DevInfo.MacAddr), System.Text.Encoding.UTF8.GetBytes(DevInfo.DeviceName));
            }
        }

        /// <summary>
        /// Removes every entry of DevList; the local list itself is not changed, so a new
        /// device-list query is needed to see the result.
        /// </summary>
        public void CMD_HANDLER_DMS_REMV_DEV_LIST(object sender, ExecutedRoutedEventArgs e)
        {
            System.ServiceProcess.ServiceControllerStatus ret = (System.ServiceProcess.ServiceControllerStatus)DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");
            if (ret == System.ServiceProcess.ServiceControllerStatus.Running)
            {
                foreach (DeviceInformation devinfo in DevList)
                {
                    int rcode = DmsManager.Instance.send_DMS_MSG_CMD_REMV_DEV(System.Text.Encoding.UTF8.GetBytes(devinfo.IpAddr), System.Text.Encoding.UTF8.GetBytes(devinfo.MacAddr), System.Text.Encoding.UTF8.GetBytes(devinfo.DeviceName));
                }
            }
        }

        /// <summary>
        /// Passes the work to the directory list view model, with no service check here.
        /// </summary>
        public void CMD_HANDLER_DMS_GET_CURR_DIR_LIST(object sender, ExecutedRoutedEventArgs e)
        {
            DirectoryListViewModel.Instance.getCurrDirList();
        }


        /// <summary>
        /// Unlike the other server commands, this one does not check that the service is Running
        /// before asking.
        /// </summary>
        public void CMD_HANDLER_DMS_GET_UPLOAD_DIR(object sender, ExecutedRoutedEventArgs e)
        {
            string strDir = "";
            DmsManager.Instance.send_DMS_MSG_CMD_GET_UPLOAD_DIR(ref strDir);
            // When the call leaves the ref argument unchanged, an empty directory name is stored.
            UpDirName.DirectoryName = strDir;
        }

        public void CMD_HANDLER_COMMON_SETTING(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // A new window and frame are built on each run, so every execution opens a fresh
                // popup.
                SettingWindow window = new SettingWindow();
                // Height is set before the popup so the frame opens at 400.
                SubFrame frame = new MessageBoxFrame(window, Res.CMN_Setting2);
                frame.Height = 400;
                // The settings view model is handed the frame that shows it.
                window.settingViewModel.SubFrameInstance = frame;
                // Any exception while building or showing the popup is only logged and is not
                // rethrown.
                WidgetEventAgent.PopupSubFrame(DLNAWidget.GetMainView(), frame, true);
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Registry values fill the three default folders; the upload folder comes from the server.
        /// </summary>
        public void GET_DEFAULT_FOLDERS()
        {
            // Each folder is looked up by its own registry value name.
            DefAudioFolder.DirectoryName = DLNARegistryManager.GetDLNADefaultFolder("DLNA_DefaultAudioFolder");
            DefVideoFolder.DirectoryName = DLNARegistryManager.GetDLNADefaultFolder("DLNA_DefaultVideoFolder");
            DefImageFolder.DirectoryName = DLNARegistryManager.GetDLNADefaultFolder("DLNA_DefaultImageFolder");

            string strDir = "";
            // This is the same upload-directory query as the command handler, and it also has no
            // service check.
            DmsManager.Instance.send_DMS_MSG_CMD_GET_UPLOAD_DIR(ref strDir);
            UpDirName.DirectoryName = strDir;

        }
    }
}
