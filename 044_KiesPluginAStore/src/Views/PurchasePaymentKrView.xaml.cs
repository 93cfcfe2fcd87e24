/*
 * Code-behind for a payment form that asks for a phone number, a carrier and a two-part SSN, and
 * enables the request-code button only while every required field is filled. Each text, selection
 * and carrier handler calls EnabledAuthButton after its own work, so the button state is
 * recomputed on any change. Focus jumps forward when the first SSN part reaches six characters and
 * when the second phone part reaches four. A checkbox enables or disables the input area, and
 * clicking the request button enables the code entry box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Views
{
    public partial class PurchasePaymentKrView : UserControl
    {
        private void OnOnlyNumeric_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Swallows Space and IME-processed keys, which the text-input digit check below does
            // not catch; all other keys pass through.
            if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
            {
                e.Handled = true;
                return;
            }
        }
       

        private void OnSSN_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Cancels the input when CheckIsNumeric rejects it, so that text never reaches the
            // box.
            if (!AStoreFieldValidUtil.CheckIsNumeric(e.Text))
            {
                e.Handled = true;
                return;
            }
        }

        private void OnSSNFristTextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing the sixth character moves focus to the masked second part.
            if (ui_tbxSSN.Text.Length == 6)
            {
                ui_pwbSSN.Focus();
            }

            this.EnabledAuthButton();
        }

        private void OnSSN_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // A PasswordBox has no bindable password, so the second part is handed on here.
            PurchasePaymentKrViewModel viewModel = this.DataContext as PurchasePaymentKrViewModel;
            if (viewModel != null)
            {
                viewModel.SecondSSN = ui_pwbSSN.Password;
            }

            this.EnabledAuthButton();
        }

        private void OnPhoneSecondTextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing the fourth character moves focus to the third phone part.
            if (ui_tbxPhoneSecond.Text.Length == 4)
            {
                ui_tbxPhoneThird.Focus();
            }

            this.EnabledAuthButton();
        }

        private void OnPhoneThirdTextChanged(object sender, TextChangedEventArgs e)
        {
            this.EnabledAuthButton();
        }

        private void PhoneFirst_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.EnabledAuthButton();
        }

        private void MobileCarrier_Checked(object sender, RoutedEventArgs e)
        {
            this.EnabledAuthButton();
        }

        private void QuavilorAccountTcMain_Checked(object sender, RoutedEventArgs e)
        {
            // The input area is usable only while this box is checked; the Unchecked handler
            // disables it again.
            ui_bdrInputInfo.IsEnabled = true;
        }

        private void QuavilorAccountTcMain_Unchecked(object sender, RoutedEventArgs e)
        {
            ui_bdrInputInfo.IsEnabled = false;
        }

        private void RequestAuthNum_Click(object sender, RoutedEventArgs e)
        {
            // Nothing in this class disables the code entry box once it is enabled here.
            ui_tbxAuthentification.IsEnabled = true;
        }

        /// <summary>
        /// The chosen term goes to the view model, which prices the purchase at it.
        /// </summary>
        private void Period_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            PurchasePaymentKrViewModel viewModel = this.DataContext as PurchasePaymentKrViewModel;
            // A null selection is ignored, so the command never receives null.
            if (viewModel != null && ui_cbbPeriod.SelectedItem != null)
            {
                viewModel.PeriodSelectCommand.Execute(ui_cbbPeriod.SelectedItem);
            }
        }

        public PurchasePaymentKrView()
        {
            this.InitializeComponent();
        }

        private void EnabledAuthButton()
        {
            // All conditions must hold: the first phone part has a non-empty Value and a selected
            // index, the second and third parts are non-empty, one of the three carrier radios is
            // checked (GetValueOrDefault gives false when unset), and both SSN parts are
            // non-empty. For example, everything filled but no carrier checked leaves the button
            // disabled.
            if (string.IsNullOrEmpty(ui_cbbPhoneFirst.Value) == false
                    && string.IsNullOrEmpty(ui_tbxPhoneSecond.Text) == false
                    && string.IsNullOrEmpty(ui_tbxPhoneThird.Text) == false
                    && ui_cbbPhoneFirst.SelectedIndex != -1
                    && (ui_rdbSKT.IsChecked.GetValueOrDefault() && ui_rdbSKT.IsChecked.HasValue
                            || ui_rdbKT.IsChecked.GetValueOrDefault() && ui_rdbKT.IsChecked.HasValue
                            || ui_rdbLG.IsChecked.GetValueOrDefault() && ui_rdbLG.IsChecked.HasValue
                    ) && string.IsNullOrEmpty(ui_tbxSSN.Text) == false
                    && string.IsNullOrEmpty(ui_pwbSSN.Password) == false)
            {
                ui_btnRequestAuthNum.IsEnabled = true;
            }
            else
            {
                ui_btnRequestAuthNum.IsEnabled = false;
            }
        }
    }
}
