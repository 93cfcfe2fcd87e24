/*
 * Shows a connect-in-progress tile for one device instance inside a DeviceListStackPanel, with two
 * status lines and a cancel button taken from the control template. OnInitialized forces the
 * template to apply, so the PART_ fields are filled before the text and the click handler are set.
 * Cancelling adds the instance ID to the device-management service's cancel list. It then removes
 * the tile through CloseWindow, and the error-recovery tick handler removes it the same way.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common;
using CalleVex.UI.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using System.Windows.Threading;
using CalleVex.Common.Util;

namespace CalleVex.UI.Controls
{
    [TemplatePart(Name = "PART_stpProgress", Type = typeof(StackPanel))]
    [TemplatePart(Name = "PART_btnCancel", Type = typeof(Button))]
    [TemplatePart(Name = "PART_bdrProgress", Type = typeof(Border))]
    [TemplatePart(Name = "PART_txtDisplay", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_txtDisplay2", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_Progress", Type = typeof(WaitProgress))]
    public class DeviceIconProgressCtrl : Button, IDropable
    {
        #region   member

        private Border ui_bdrProgress;
        private TextBlock ui_tbkProgressText;
        private TextBlock ui_tbkProgressText2;

        private StackPanel ui_stpProgress;
        private WaitProgress ui_Progress;
        private Button ui_btnCancel;

        /// <summary>
        /// Key passed to the device-management service when cancelling and when checking for
        /// errors; it stays null if the parameterless constructor is used and InstanceID is never
        /// set.
        /// </summary>
        private string _instanceID;
        /// <summary>
        /// Counts consecutive recovery ticks on which no error was found, and is reset to 0 when
        /// the tile closes.
        /// </summary>
        private int _count = 0;

        #endregion
        public DeviceListStackPanel _Parent;
        public IDevice _Device;

        public DeviceIconProgressCtrl()
        {
        }
        

        public DeviceIconProgressCtrl(string instanceID)
        {
            _instanceID = instanceID;
        }

        /// <summary>
        /// Removes the tile from the parent's visual children and from its _deviceProgressList, so
        /// the two stay in step; _Parent must be set beforehand.
        /// </summary>
        public void CloseWindow()
        {
            _Parent.Children.Remove(this);
            _Parent._deviceProgressList.Remove(this);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Each lookup gives null if the template lacks that part; OnInitialized uses both text
            // blocks and the cancel button without checking.
            ui_bdrProgress = this.Template.FindName("PART_bdrProgress", this) as Border;
            ui_tbkProgressText = this.Template.FindName("PART_txtDisplay", this) as TextBlock;
            ui_tbkProgressText2 = this.Template.FindName("PART_txtDisplay2", this) as TextBlock;
            ui_stpProgress = this.Template.FindName("PART_stpProgress", this) as StackPanel;
            ui_Progress = this.Template.FindName("PART_Progress", this) as WaitProgress;
            ui_btnCancel = this.Template.FindName("PART_btnCancel", this) as Button;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            // ApplyTemplate runs OnApplyTemplate now, so the ui_ fields exist before the lines
            // below use them.
            this.ApplyTemplate();
            string strTemp = Res.DMI_MSG_READY_CONNECTING;
            // Splits the message at periods: the first segment plus "..." is line one, and line
            // two is the first later segment longer than one character. For example, "Ready.
            // Please wait." gives "Ready..." and " Please wait", and the trailing empty segment is
            // skipped; if no segment qualifies, line two is null.
            string[] strMsg = strTemp.Split('.');
            strTemp = strMsg[0] + "...";

            string secondLine = null;
            for (int i = 1; i < strMsg.Length; i++)
            {
                if(strMsg[i].Length > 1)
                {
                    secondLine = strMsg[i];
                    break;
                }
            }

            ui_tbkProgressText.Text = strTemp;
            ui_tbkProgressText2.Text = secondLine;

            ui_btnCancel.Click += new RoutedEventHandler(ui_btnCancel_Click);
        }

        void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            IDeviceManagement dmService = ServiceManager.Resolve<IDeviceManagement>();
            dmService.CanceledList.Add(this._instanceID);

            CloseWindow();
        }


        #region IDropable
        public void DropTargetControl(IDataObject dragData, Point dropPoint)
        {
           
        }
        #endregion

        public string InstanceID 
        {
            get { return _instanceID; }
            set { _instanceID = value; }
        }

        private void OnErrorRecoveryTimer(object sender, EventArgs args)
        {
            IDeviceManagement dmService = ServiceManager.Resolve<IDeviceManagement>();

            bool checkError = dmService.CheckDeviceError(_instanceID, 0); 

            // 에러를 찾았거나, 2초동안 nulldevice error가 check되지 않은 경우 
            if ( checkError == true || _count >= 1 )  
            {
                _count = 0;
                CloseWindow();
            }else
            {
                // With a threshold of 1, the first clean tick raises _count to 1 and the next tick
                // closes the tile, whether or not an error is found then.
                _count++;
            }
        }

    }
}
