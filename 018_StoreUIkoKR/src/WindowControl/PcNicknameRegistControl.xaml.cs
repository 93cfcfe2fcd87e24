/*
 * Popup for registering a PC's device id and nickname. The constructor wires keyboard and button
 * events and then shows the control inside a MessageBoxFrame over the owner. Confirm sends the
 * registration request, navigates the owner to the machine page and closes the frame. Cancel just
 * closes the frame.
 */
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using StoreUI_ko_KR.Common;
using StoreUI_ko_KR.Properties;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace StoreUI_ko_KR.WindowControl
{
    /// <summary>
    /// PcNicknameRegistControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PcNicknameRegistControl : UserControl
    {
        object _Owner = null;
        private SubFrame _Frame = null;

        public PcNicknameRegistControl(object owner, object dataContext)
        {
            InitializeComponent();

            _Owner = owner;
            DataContext = dataContext;

            Loaded += MachineInfoPopup_Loaded;
            TxtNickName.KeyDown += TxtNickName_KeyDown;

            BtnConfirm.Click += (object e, RoutedEventArgs x) =>
            {
                DoConfirm();
            };

            BtnCancel.Click += (object e, RoutedEventArgs x) =>
            {
                DoCancel();
            };

            // The frame is created last. DoConfirm and DoCancel close it through _Frame.
            this._Frame = new MessageBoxFrame(this, "PC 정보 입력");
            WidgetEventAgent.PopupSubFrame(owner, _Frame, true);
        }

        private void MachineInfoPopup_Loaded(object sender, RoutedEventArgs e)
        {
            TxtNickName.Focus();
            TxtNickName.SelectAll();
        }

        private void TxtNickName_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter confirms and Escape cancels, but only while the nickname box has keyboard
            // focus.
            if (e.Key == Key.Return || e.Key == Key.Return)
                DoConfirm();

            if (e.Key == Key.Escape)
                DoCancel();
        }

        private void DoConfirm()
        {
            string deviceId = TxtDeviceId.Text;
            string nickName = TxtNickName.Text;
            IntPtr _IntetPtr = new IntPtr();

            // Both fields are trimmed in place. If either is null or blank, a message is shown and
            // the popup stays open.
            if (deviceId == null || (deviceId = deviceId.Trim()).Length == 0 || nickName == null || (nickName = nickName.Trim()).Length == 0)
            {
                Utils.MessageBox(null, "PC정보를 입력해 주십시오.");
            }
            else
            {
                // Only the nickname is URL-escaped. The device id goes into the query string
                // trimmed but otherwise as typed.
                nickName = Uri.EscapeDataString(nickName);

                // The registration request is sent before navigating the owner to the machine page
                // as a secure page with "Y".
                Utils.GetPage(string.Format("{0}/xml/machine/machinePc.xml?deviceId={1}&nickName={2}", StoreUITemplate.XAML_DOMAIN, deviceId, nickName), out _IntetPtr);
                Utils.GoToPageItem(_Owner, StoreUITemplate.XAML_DOMAIN + Properties.Resources.PAGE_MACHINE_MACHINE, GoPageType.SecurePage, "Y");

                this._Frame.Close();
            }
        }

        private void DoCancel()
        {
            _Frame.Close();
        }

        /// <summary>
        /// Detaches the Loaded and KeyDown handlers subscribed in the constructor.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= new RoutedEventHandler(MachineInfoPopup_Loaded);
            TxtNickName.KeyDown -= new KeyEventHandler(TxtNickName_KeyDown);
        }
    }
}
