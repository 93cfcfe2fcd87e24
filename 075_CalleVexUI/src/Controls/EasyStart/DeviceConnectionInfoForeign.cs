/*
 * Lets the user choose how to connect a device and then opens the matching follow-up popup. Next
 * closes this control's own SubFrame and opens either a connection guide or a device search window
 * inside a new MessageBoxFrame, passing on the same DeviceListStackPanel. Cancel only closes the
 * frame. On unload the parent's IsConnectGuidePopup flag is cleared unless Next was pressed, which
 * leaves the flag for the popup that follows. The first load asks the host frame to select itself.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

namespace CalleVex.UI.Controls.EasyStart
{
	/// <summary>
	/// DeviceConnectionInfoForeign.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class DeviceConnectionInfoForeign : UserControl
	{
        DeviceListStackPanel _Parent = null;
        /// <summary>
        /// Set by Next before the frame closes, so the Unloaded handler can tell a hand-off to the
        /// next popup apart from a cancel or other close.
        /// </summary>
        bool isNextClicked = false;

		public DeviceConnectionInfoForeign(DeviceListStackPanel stackPanel)
		{
			this.InitializeComponent();
            this._Parent = stackPanel;

            this.Loaded += new RoutedEventHandler(DeviceConnectionInfoForeign_Loaded);
            this.Unloaded += new RoutedEventHandler(DeviceConnectionInfoForeign_Unloaded);
            this.ui_btnCancel.Click += new RoutedEventHandler(ui_btnCancel_Click);
            this.ui_btnNext.Click += new RoutedEventHandler(ui_btnNext_Click);
		}

        void ui_btnNext_Click(object sender, RoutedEventArgs e)
        {
            SubFrame subFrame = (SubFrame)this.GetValue(CalleVex.UI.Common.DependencyProperties.MainSubFrameProperty);
            // Set before subFrame.Close() so the flag is already true whenever Unloaded runs for
            // this close.
            isNextClicked = true;
            if (subFrame != null)
            {
                subFrame.Close();
                // IsChecked is a nullable bool, so an unchecked or null state goes to the device
                // search branch; only an explicit true opens the cable guide.
                if (this.ui_rdoConnectCable.IsChecked == true)
                {
                    DeviceConnectInformation deviceConnectInformation = new DeviceConnectInformation(_Parent);

                    SubFrame newSubFrame2 = new MessageBoxFrame(deviceConnectInformation, CalleVex.Common.Resources.Res.DSW_DeivceConnectGuide);
                    WidgetEventAgent.PopupSubFrame(null, newSubFrame2, false);
                }
                else
                {
                    DeviceSearchWindow deviceConnectInformation = new DeviceSearchWindow(_Parent); 
                    
                    SubFrame newSubFrame2 = new MessageBoxFrame(deviceConnectInformation, CalleVex.Common.Resources.Res.DSW_Connection_Bluetooth);
                    WidgetEventAgent.PopupSubFrame(null, newSubFrame2, false);
                }
            }
        }

        void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            SubFrame subFrame = (SubFrame)this.GetValue(CalleVex.UI.Common.DependencyProperties.MainSubFrameProperty);
            if (subFrame != null)
                subFrame.Close();
        }

        void DeviceConnectionInfoForeign_Unloaded(object sender, RoutedEventArgs e)
        {
            if (!isNextClicked)
                _Parent.IsConnectGuidePopup = false;
        }

        void DeviceConnectionInfoForeign_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching here makes the select step run on the first load only, even if the control
            // is loaded again.
            this.Loaded -= new RoutedEventHandler(DeviceConnectionInfoForeign_Loaded);

            // ContextIdle queues Select behind the dispatcher's higher-priority work, such as
            // layout and rendering, so the host frame exists and is laid out first.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
                new Action(
                () =>
                {
                    SubFrame subFrame = (SubFrame)this.GetValue(CalleVex.UI.Common.DependencyProperties.MainSubFrameProperty);
                    if (subFrame != null)
                        subFrame.Select();
                }));
            
        }
    }

}
