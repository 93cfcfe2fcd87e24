/*
 * Agreement panel shown in a sub frame opened from the login popup: confirming copies the checkbox
 * state into the popup's IsAgreement flag, and both buttons close the sub frame. The creator must
 * assign AgreementSubFrame before either button is clicked, because both handlers call Close on
 * it.
 */
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.IO.MemoryMappedFiles;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;

namespace CalleVex.Widget.Onlineshop
{
    public partial class Agreement : UserControl
    {
        LoginPopup _loginFrame;//부모 프레임
        SubFrame _agreementSubFrame;//부모 프레임


        #region 프로퍼티

        public SubFrame AgreementSubFrame
        {
            get { return this._agreementSubFrame; }
            set
            {
                if (this.AgreementSubFrame != value)
                {
                    this._agreementSubFrame = value;
                }
            }
        }
        #endregion 프로퍼티

        //생성자
        public Agreement(LoginPopup loginFrame)
        {

            InitializeComponent();
            _loginFrame = loginFrame;
        }

        private void ui_btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so an indeterminate (null) checkbox counts as not
            // agreed.
            if ( ui_chkAgree.IsChecked == true )
            {
                _loginFrame.IsAgreement = true;
            }
            else
            {
                _loginFrame.IsAgreement = false;
            }
            _agreementSubFrame.Close();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel closes without touching IsAgreement, so the popup keeps whatever value it
            // already had.
            _agreementSubFrame.Close();
        }

    }

}
