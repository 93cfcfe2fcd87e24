/*
 * Hosts a consent step for the login frame: Confirm copies the agree checkbox into the login
 * frame's IsAgreement and closes the hosting subframe, while Cancel only closes it.
 */
namespace CalleVex.UI.Controls
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class AgreementPage : UserControl
    {
        private DRMLogin _loginFrame;
        private SubFrame _agreementSubFrame;

        /// <summary>
        /// Must be assigned before either button is clicked, because both click handlers close this
        /// subframe.
        /// </summary>
        public SubFrame AgreementSubFrame
        {
            get
            {
                return this._agreementSubFrame;
            }
            set
            {
                if (this.AgreementSubFrame != value)
                {
                    this._agreementSubFrame = value;
                }
            }
        }

        public AgreementPage(DRMLogin loginFrame)
        {
            this.InitializeComponent();
            this._loginFrame = loginFrame;
        }

        private void ui_btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // An unset (null) checkbox counts as not agreed.
            if (this.ui_chkAgree.IsChecked == true)
            {
                this._loginFrame.IsAgreement = true;
            }
            else
            {
                this._loginFrame.IsAgreement = false;
            }

            this._agreementSubFrame.Close();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this._agreementSubFrame.Close();
        }
    }
}
