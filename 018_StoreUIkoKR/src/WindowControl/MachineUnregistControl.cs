/*
 * Popup that confirms removal of a registered device. The constructor wraps the control in a
 * MessageBoxFrame and shows it over the owner. Confirm unregisters the device on the server and
 * locally, then swaps to a closing panel. Cancel closes the popup, and Finish navigates the owner
 * to the device page before closing. The owner is kept for that navigation and the frame for
 * closing.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using CalleVex.UI.Controls;

using StoreUI_ko_KR.Common;
using CalleVex.UI.Events;

namespace StoreUI_ko_KR.WindowControl
{
    /// <summary>
    /// MachineUnregistControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MachineUnregistControl : UserControl
    {
        #region Fields
        private Object _Owner = null;
        private CalleVex.UI.Controls.SubFrame _Frame = null;
        #endregion

        #region Constructors
        public MachineUnregistControl(Object owner, Object dataContext)
        {
            InitializeComponent();

            _Owner = owner;
            DataContext = dataContext;

            this.BtnConfirm.Click += new RoutedEventHandler(BtnConfirm_Click);
            this.BtnCancel.Click += new RoutedEventHandler(BtnCancel_Click);
            this.BtnFinish.Click += new RoutedEventHandler(BtnFinish_Click);

            _Frame = new MessageBoxFrame(this, "기기 삭제");
            // The popup is shown from inside the constructor, so creating an instance is enough to
            // display it.
            WidgetEventAgent.PopupSubFrame(owner, _Frame, true);
        }
        #endregion Constructors

        private void BtnConfirm_Click(object sender, RoutedEventArgs e)
        {
            String udiSeq = this.TxtDeviceSeq.Text;
            String regId = this.TxtSerialNo.Text;

            // Nothing happens unless the serial number is non-blank. regId is trimmed before use,
            // while udiSeq is sent as typed.
            if (regId != null && (regId = regId.Trim()).Length > 0)
            {
                IntPtr resultPointer = IntPtr.Zero;

                // The server's reply is not checked; the local unregistration and the panel swap
                // follow regardless.
                Utils.GetPage(String.Format("{0}/xml/machine/machineUnregister.xml?applyServiceType=S&udiSeq={1}", StoreUITemplate.XAML_DOMAIN, udiSeq), out resultPointer);
                Utils.DeviceUnRegistry(sender, regId);

                this.PnlConfirm.Visibility = Visibility.Collapsed;
                this.PnlClose.Visibility = Visibility.Visible;
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this._Frame.Close();
        }

        private void BtnFinish_Click(object sender, RoutedEventArgs e)
        {
            Utils.GoToPageItem(_Owner, StoreUITemplate.XAML_DOMAIN + Properties.Resources.PAGE_MACHINE_MACHINE, GoPageType.SecurePage, "Y");
            _Frame.Close();
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            this.BtnConfirm.Click -= new RoutedEventHandler(BtnConfirm_Click);
            this.BtnCancel.Click -= new RoutedEventHandler(BtnCancel_Click);
            this.BtnFinish.Click -= new RoutedEventHandler(BtnFinish_Click);
        }
    }
}
