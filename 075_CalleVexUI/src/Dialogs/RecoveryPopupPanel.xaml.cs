/*
 * Drives a device recovery popup. It shows instructions, asks the IDeviceManagement service to run
 * recovery, and turns that service's ConnectionEvent progress codes into a progress bar and a
 * percentage text. Recovery is requested when the panel loads and again when OK is pressed; OK
 * also resets the bar and removes the instruction buttons. A RecoveryProgressBegin event sets the
 * total, each RecoveryProgressRunning event moves the bar by one, and RecoveryProgressEnd shows
 * the completion text and the Complete button. Close shuts the enclosing SubFrame found in the
 * visual tree, while Complete notifies the main stage and closes subFrameInstance.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// RecoveryPopupPanel.xaml 에 대한 상호 작용 논리
    /// </summary>
    public partial class RecoveryPopupPanel : System.Windows.Controls.UserControl
    {
        #region Variable
        private IDeviceManagement _deviceManager;
        /// <summary>
        /// Total step count from the last RecoveryProgressBegin event; it also becomes the progress
        /// bar Maximum.
        /// </summary>
        private int nTotalSize = 0;

        /// <summary>
        /// The constructor sets this true and the close button sets it back to false; a new panel
        /// always starts false, so the constructor's setup block runs for every instance.
        /// </summary>
        public bool bInstance = false;

        public string _instanceID;
        /// <summary>
        /// Frame closed by the Complete button; nothing in this class assigns it, so whoever hosts
        /// the panel has to set it before Complete can be clicked.
        /// </summary>
        public CalleVex.UI.Controls.SubFrame subFrameInstance;
        #endregion

        public RecoveryPopupPanel()
        {
            InitializeComponent();
            
            string str = string.Format("\n" + CalleVex.Common.Resources.Res.DER_Install_Description_1 + "\n" + 
                CalleVex.Common.Resources.Res.DER_Install_Description_3 + "\n" +
                CalleVex.Common.Resources.Res.DER_Install_Description_2 + "\n"
                );
            
            SetMessage(str);

            if (bInstance == false)
            {
                bInstance = true;
                // The service is resolved here once per panel and its ConnectionEvent is
                // subscribed, so all later recovery events reach this panel's handler.
                if (_deviceManager == null)
                {
                    _deviceManager = CalleVex.Common.ServiceManager.Resolve<IDeviceManagement>();
                    _deviceManager.ConnectionEvent += new EventHandler<DeviceManagementEventArgs>(_deviceManager_ConnectionEvent);
                }

                SetMessage(string.Format("\n" + CalleVex.Common.Resources.Res.DER_Install_Description_1 + "\n" +
                    CalleVex.Common.Resources.Res.DER_Install_Description_3 + "\n" +
                    CalleVex.Common.Resources.Res.DER_Install_Description_2 + "\n"
                    ));

                // The bar and the Complete button stay out of view until recovery runs; Collapsed
                // also frees the button's layout space, which Hidden does not.
                ui_prgProgressBar.Visibility = Visibility.Hidden;
                ui_btnComplete.Visibility = Visibility.Collapsed;
                ui_prgProgressBar.Value = 0;
                nTotalSize = 0;
            }
        }

        /// <summary>
        /// Depends on the constructor having resolved _deviceManager; recovery is requested as soon
        /// as the panel is loaded.
        /// </summary>
        public void OnLoaded( object sender, RoutedEventArgs e )
        {
            _deviceManager.Recovery(0);
        }

        /// <summary>
        /// Only the three recovery progress codes are handled; any other ErrorCode is ignored.
        /// </summary>
        private void _deviceManager_ConnectionEvent(object sender, DeviceManagementEventArgs e)
        {
            if (e.ErrorCode == DeviceManagementErrorCode.RecoveryProgressBegin)
            {
                nTotalSize = e.nRecoveryProgressParam;
                // Value is not reset here, so Running events count on from the bar's current
                // value; the OK button resets it to 0 before it asks for recovery.
                ui_prgProgressBar.Maximum = nTotalSize;
                SetProgress(0);
            }
            else if (e.ErrorCode == DeviceManagementErrorCode.RecoveryProgressRunning)
            {
                ui_prgProgressBar.Value += 1;
                // Example: after Begin sets Maximum to 200, 50 Running events give Value 50, so 50
                // / 200 * 100 = 25 and the text reads 25%; the int cast drops any fraction.
                double val = (ui_prgProgressBar.Value / ui_prgProgressBar.Maximum) * 100;
                SetProgress((int)val);
            }
            else if (e.ErrorCode == DeviceManagementErrorCode.RecoveryProgressEnd)
            {
                SetProgress(100);
                string str = string.Format("\n" + CalleVex.Common.Resources.Res.DER_Install_Complete);
                SetMessage2(str);
                ui_prgProgressBar.Visibility = Visibility.Hidden;
                ui_nProgress.Visibility = Visibility.Hidden;
                // The Complete button appears only after End, so the main-stage notification it
                // sends always follows a finished recovery.
                ui_btnComplete.Visibility = Visibility.Visible;
            }
        }

        public void SetMessage(string msg)
        {
            ui_tbxNotice.Text = msg;
        }

        public void SetMessage2(string msg)
        {
            ui_tbxNotice2.Text = msg;
        }

        public void SetProgress(int num)
        {
            ui_nProgress.Text = num.ToString() + "%";
        }

        private void ui_btnClose_Click(object sender, RoutedEventArgs e)
        {
            //메시지박스의 닫기버튼 눌렀을경우 메시지박스 즉시 꺼줌
            bInstance = false;
            // Closes the nearest SubFrame ancestor of this panel, so the panel has to be shown
            // inside a SubFrame.
            Controls.SubFrame subFrame = CalleVex.Common.Util.VisualTreeSearch.FindByParentType(this, typeof(CalleVex.UI.Controls.SubFrame)) as Controls.SubFrame;
            subFrame.Close();            
        }

        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            // OK moves the in-progress text into the second notice box and removes OK and Close,
            // so neither can be clicked while recovery runs.
            ui_tbxNotice.Visibility = Visibility.Collapsed;

            string str = string.Format(CalleVex.Common.Resources.Res.DER_Install_Description_4 + "\n\n" +
                CalleVex.Common.Resources.Res.DER_Install_Description_3);

            SetMessage2(str);
            ui_btnOK.Visibility = Visibility.Collapsed;
            ui_btnClose.Visibility = Visibility.Collapsed;

            ui_prgProgressBar.Value = 0;
            ui_prgProgressBar.Visibility = Visibility.Visible;
            SetProgress(0);
            _deviceManager.Recovery(0);
        }

        private void ui_btnComplete_Click(object sender, RoutedEventArgs e)
        {
            // Asks the main stage, through WidgetEventAgent.CallEvent, to set up device management
            // again, and then closes the stored frame.
            CalleVex.UI.Events.FileWidgetEventArgs widgeteventargs = new Events.FileWidgetEventArgs();
            widgeteventargs.Destination = Events.WidgetEventDestination.MainStage;
            widgeteventargs.EventName = Events.WidgetEventName.InitDeviceManagement;

            CalleVex.UI.Events.WidgetEventAgent.CallEvent(this, widgeteventargs);
            subFrameInstance.Close();
        }
    }
}
