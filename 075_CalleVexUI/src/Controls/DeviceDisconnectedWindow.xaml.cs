/*
 * Notice content shown when a device disconnects. The constructor writes the display name into the
 * first message and the two given strings into the other two, and the OK button closes the
 * SubFrame that hosts the control.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using CalleVex.UI.Common;
using CalleVex.Common.Util;

namespace CalleVex.UI.Controls
{
    public partial class DeviceDisconnectedWindow : UserControl
    {
        public SubFrame SubFrameInstance { get; set; }

        public DeviceDisconnectedWindow()
        {
            InitializeComponent();
        }

        public DeviceDisconnectedWindow(string model, string display, string msg2, string msg3)
        {
            InitializeComponent();

            ui_tkbMsg1.Text = string.Format("{0}의 연결이 해제 되었습니다.", display);
            ui_tkbMsg2.Text = msg2;
            ui_tkbMsg3.Text = msg3;
        }

        #region Events

        private void CloseWindow()
        {
            // The control must be hosted inside a SubFrame, so that this lookup returns one to
            // close.
            SubFrame subFrame = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            subFrame.Close();
        }

        #endregion Events

        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            CloseWindow();
        }
    }
}
