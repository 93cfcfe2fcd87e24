using System.Windows;
using System.Windows.Controls;

using CalleVex.UI.Controls;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;

namespace CalleVex.Network.ToWeb
{
    /// <summary>
    /// What the login popup hands back: the ID, password and whether to remember the ID, or
    /// Cancle when it was closed without OK.
    /// </summary>
    public class LoginInfo
    {
        public WebApiType sitetype;
        public bool ispopupd = true;
        public bool Cancle = true;
        public string id = "";
        public string passwd = "";
        public bool saveID;
    }

    /// <summary>
    /// Asks for a site's ID and password.
    /// </summary>
    public partial class LoginPopup : UserControl
    {
        private readonly LoginInfo _info;

        public LoginPopup(LoginInfo info, string id, bool saveID)
        {
            InitializeComponent();
            _info = info;
            ui_txtID.Text = saveID ? id : "";
            ui_chkSaveID.IsChecked = saveID;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            _info.id = ui_txtID.Text;
            _info.passwd = ui_pwdPassword.Password;
            _info.saveID = ui_chkSaveID.IsChecked == true;
            _info.Cancle = false;
            ClosePopupWindow();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            ClosePopupWindow();
        }

        private void ClosePopupWindow()
        {
            _info.ispopupd = false;
            SubFrame temp = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;
            temp.Close();
        }

        /// <summary>
        /// Opens the popup modal in a MessageBoxFrame; info holds the answer once it closes.
        /// </summary>
        public static void Popup(object owner, ref LoginInfo info, string id, bool saveID, WebApiType sitetype)
        {
            info.sitetype = sitetype;
            LoginPopup temp = new LoginPopup(info, id, saveID);
            MessageBoxFrame subFrameTemp = new MessageBoxFrame(temp, Res.Web_LoginInfo);
            CalleVex.UI.Events.WidgetEventAgent.PopupSubFrame(owner, subFrameTemp, true);
        }
    }
}
