/*
 * Code-behind that filters and validates the two SSN parts and the first and last name fields.
 * Key-down and text-input handlers drop keystrokes that fail the numeric or name checks. Every
 * change to any of these fields runs SSNFieldCheck, which passes the password part to the view
 * model and enables the verification button only when all fields pass. Focus moves forward on its
 * own as each SSN part fills.
 */
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.ViewModels;
using System.Windows.Controls;
using System.Windows.Input;
namespace Kies.Plugin.AStore.Views
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// AuthenticationView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AuthenticationView : UserControl
    {
        public AuthenticationView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Marks space and IME-processed key presses as handled, so they never reach the field;
        /// other keys go on to the text-input filters.
        /// </summary>
        private void OnOnlyNumeric_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Drops typed text for which CheckIsNumeric returns false; pasted text does not raise this
        /// event, so SSNFieldCheck still rechecks the whole value.
        /// </summary>
        private void OnSSN_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (AStoreFieldValidUtil.CheckIsNumeric(e.Text) == false)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Drops typed text that CheckNameField rejects, keeping disallowed characters out of the
        /// name boxes as they are typed.
        /// </summary>
        private void OnSsnName_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (AStoreFieldValidUtil.CheckNameField(e.Text) == false)
            {
                e.Handled = true;
            }
        }


        /// <summary>
        /// Once the front part reaches six characters, focus jumps to the password box; typing the
        /// sixth digit of 900101, for example, moves the caret there.
        /// </summary>
        private void OnSSNFristTextChanged(object sender, TextChangedEventArgs e)
        {
            SSNFieldCheck();

            if (ui_tbxSSN.Text.Length == 6)
            {
                ui_pwbSSN.Focus();
            }
        }

        /// <summary>
        /// Wired to the PasswordBox change event, hence RoutedEventArgs; the seventh character
        /// moves focus on to the verification button.
        /// </summary>
        private void OnSSNSecondTextChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            SSNFieldCheck();

            if (ui_pwbSSN.Password.Length == 7)
            {
                ui_btnVerification.Focus();
            }
        }

        private void OnSsnName_TextChanged(object sender, TextChangedEventArgs e)
        {
            SSNFieldCheck();
        }

        private void SSNFieldCheck()
        {
            // A PasswordBox has no bindable password, so the second part is handed to the view
            // model on every field change, and it always holds what the box shows.
            AuthenticationViewModel viewModel = this.DataContext as AuthenticationViewModel;
            if (viewModel != null)
            {
                viewModel.SecondSSN = ui_pwbSSN.Password;
            }

            // Checks run in order: blank or wrong-length fields only disable the button and leave
            // the error text as it was, then non-numeric SSN parts, then invalid names, each
            // showing its own message. Because of trimming, a field holding only spaces counts as
            // empty.
            if (string.IsNullOrEmpty(ui_tbxSSN.Text.Trim()) ||
                string.IsNullOrEmpty(ui_pwbSSN.Password.Trim()) ||
                string.IsNullOrEmpty(ui_tbxSsnFirstName.Text.Trim()) ||
                string.IsNullOrEmpty(ui_tbxSsnLastName.Text.Trim()) ||
                ui_tbxSSN.Text.Length != 6 ||
                ui_pwbSSN.Password.Length != 7)
            {
                ui_btnVerification.IsEnabled = false;
            }
            else if (AStoreFieldValidUtil.CheckIsNumeric(ui_tbxSSN.Text) == false ||
                     AStoreFieldValidUtil.CheckIsNumeric(ui_pwbSSN.Password) == false)
            {
                ui_btnVerification.IsEnabled = false;
                ui_tbkErrSSN.Message = StringResource.AQuavilorApps336;
                ui_tbkErrSSN.Visibility = System.Windows.Visibility.Visible;
            }
            else if (AStoreFieldValidUtil.CheckNameField(ui_tbxSsnFirstName.Text) == false ||
                     AStoreFieldValidUtil.CheckNameField(ui_tbxSsnLastName.Text) == false)
            {
                ui_btnVerification.IsEnabled = false;
                ui_tbkErrSSN.Message = StringResource.AQuavilorApps326;
                ui_tbkErrSSN.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                // Every check passed, so the error is cleared and hidden before verification is
                // enabled.
                ui_tbkErrSSN.Message = "";
                ui_tbkErrSSN.Visibility = System.Windows.Visibility.Collapsed;
                ui_btnVerification.IsEnabled = true;
            }
        }
    }
}
