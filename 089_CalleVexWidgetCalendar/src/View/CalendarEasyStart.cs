/*
 * Opens the calendar's easy-start save screen for one device connection. StartEzSave builds a
 * workspace view model titled from the device model and phone number, attaches a
 * CalendarEzSaveView to it and selects the connection's non-PC service. It sets the static
 * CalendarWidget mode flags and shows the view inside a popup frame. The workspace then calls
 * AfterServiceStateChanged as its state changes. That handler uses EzSaveState to decide whether
 * to close the popup, hide it around a save-as dialog, or show a failure message in the view. Both
 * methods share the workspace, view and popup fields, so StartEzSave must run first.
 */
using System.Windows.Controls;
using System.Windows.Threading;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using CalleVex.Widget.Calendar.ViewModel;

namespace CalleVex.Widget.Calendar.View
{
    /// <summary>
    /// CalendarEasyStart クラス
    /// 2012/07/24 syncStart
    /// シンプルインターフェースから起動したときを管理するクラス
    /// </summary>
    public class CalendarEasyStart
    {
        /// <summary>
        /// EzSaveメソッド。
        /// </summary>
        /// <param name="dc">device device connnection</param>
        /// <param name="widget">pims widget instance</param>
        /// <returns>none</returns>
        public void StartEzSave(IDeviceConnection dc, IPimsWidget widget)
        {
            _widget = widget;

            // create new service
            string displayName = null;
            // A non-empty phone number is added in parentheses: model "X" with number "123" gives
            // "X (123)". An empty number leaves the model name alone.
            if (dc.PhoneNumber.Length > 0)
            {
                displayName = string.Format("{0} ({1})", dc.ModelName, dc.PhoneNumber);
            }
            else
            {
                displayName = dc.ModelName;
            }
            this.workspace = new CalendarWorkSpaceViewModel(this._widget, displayName, true);

            // The workspace calls this delegate whenever its state changes.
            // AfterServiceStateChanged sets it back to null on each path that closes the popup, so
            // no later callbacks reach a closed popup.
            this.workspace._afterStateChanged
                    = new PimsWorkspaceViewModel.ServiceLoadedHandler(this.AfterServiceStateChanged);

            this.workspace.EzStartView = this;

            // create view
            this.view = new CalendarEzSaveView();
            // The DataContext must be set before the view loads, because CalendarEzSaveView_Loaded
            // reads CurrentService from it.
            this.view.DataContext = this.workspace;
            _widget.Main = this.view;

            // This runs before the loop below, which reads workspace.Services.
            this.workspace.InitializeManualy();

            // Find a service for ez-start
            foreach (IService ser in this.workspace.Services)
            {
                // Each service on this connection that is not stored on the PC is passed to
                // SetService, in the order the services are enumerated.
                if (dc.DeviceConnectionID == ser.DeviceConnectionID)
                {
                    if (ser.StorageLocation != StorageLocationType.PC)
                    {
                        workspace.SetService(ser);
                    }
                }
            }

            // CalendarEzSaveView resets both static flags (mode None, start false) when it closes
            // or its frame is closed.
            CalendarWidget._mode = ModeType.EasyStart;

            CalendarWidget._ezStartStart = true;

            this._popup = new MessageBoxFrame(view, "");

            // The view needs the frame to close itself and to subscribe to Closed when it loads.
            this.view.ParentFrame = this._popup;

            WidgetEventAgent.PopupSubFrame(null, this._popup, true);
        }

        /// <summary>
        /// サービスの状態が変わったとき
        /// </summary>
        /// <returns></returns>
        public bool AfterServiceStateChanged()
        {
            // Unloaded: the popup is hidden and the callback detached before the save-as dialog
            // opens. A false result closes the popup; a true result shows it again.
            if (this.workspace.EzSaveState == ServiceState.Unloaded)
            {
                this._popup.Hide3D();
                this.workspace._afterStateChanged = null;

                bool success = this.workspace.SaveAsFileDialog();

                if (success == false)
                {
                    this._popup.Close();
                }
                else
                {
                    this._popup.Show3D();
                }
            }
            else if (this.workspace.EzSaveState == ServiceState.CheckPasswordFinished)
            {
                // A correct password keeps the popup open and the handler attached.
                if (this.workspace.PasswordState != PasswordStateType.InputtedCorectly)
                {
                    // Any password state other than a correct entry ends the easy start here.
                    this.workspace._afterStateChanged = null;
                    this._popup.Close();
                }
            }
            else if (this.workspace.EzSaveState == ServiceState.LoadFinished)
            {
                // LoadFinished with an invalid account shows a warning over the popup and then
                // closes it. With a valid account, the view shows the workspace's failure reason
                // instead.
                if (this.workspace.IsValidAccount == false)
                {
                    string mes = string.Format("{0} {1}", Res.SCH_Notify_InvalidAccount1, Res.SCH_Notify_InvalidAccount2);

                    WidgetEventAgent.MessageBoxPopup(this._popup, TypedMessagePanel.MessageType.Warning
                        , mes, Res.CMN_Warning, MessageBoxOption.OK);

                    this.workspace._afterStateChanged = null;
                    this._popup.Close();
                }
                else
                {
                    if (this.view != null)
                    {
                        this.view.SetFailUI(this.workspace.EzStateFailReason);
                    }
                }
            }

            // The result is true for every state, whether or not one of the branches above ran.
            return true;
        }

        #region membervariable
        CalleVex.Common.Data.PhoneBookData saveData = new CalleVex.Common.Data.PhoneBookData();

        /// <summary>
        /// ウィジェット
        /// </summary>
        private IPimsWidget _widget;
        
        /// <summary>
        /// カレンダーワークスペース
        /// </summary>
        private CalendarWorkSpaceViewModel workspace;

        /// <summary>
        /// カレンダービュー
        /// </summary>
        private CalendarEzSaveView view;

        /// <summary>
        /// EasyStart画面用のPopupWindowのインスタンス
        /// </summary>
        private MessageBoxFrame _popup;
        #endregion
    }
}
