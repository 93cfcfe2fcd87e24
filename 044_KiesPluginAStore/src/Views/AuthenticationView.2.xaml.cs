/*
 * Filters typing in, and validates, a form with four fields: a six-character text box, a
 * seven-character password box, and first and last name boxes. Key and text-input handlers drop
 * characters that fail the numeric or name checks. Every change in any field reruns SSNFieldCheck,
 * which decides whether ui_btnVerification is enabled and which error message is shown. Once a
 * number field reaches full length, focus moves to the next field.
 */
using Kies.Plugin.AStore.Controllers.Managers;
using Kies.Plugin.AStore.Controllers.Utils;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Kies.Plugin.AStore.Models.RequestData;

namespace Kies.Plugin.AStore.Views
{
  /// <summary>
  /// AuthenticationView.xaml에 대한 상호 작용 논리
  /// </summary>
  public partial class AuthenticationView : UserControl
  {
    public AuthenticationView()
    {
      InitializeComponent();
    }

    private void OnOnlyNumeric_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      // Space does not raise PreviewTextInput in WPF text boxes, so it is rejected here at key
      // level along with IME-processed keys.
      if (e.Key == Key.Space || e.Key == Key.ImeProcessed)
      {
        e.Handled = true;
      }
    }

    private void OnSSN_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      if (!AStoreFieldValidUtil.CheckIsNumeric(e.Text))
      {
        // Marking the event handled drops the typed text, but this only filters typing, which is
        // why SSNFieldCheck checks the whole field again.
        e.Handled = true;
      }
    }

    private void OnSsnName_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      if (!AStoreFieldValidUtil.CheckNameField(e.Text))
      {
        e.Handled = true;
      }
    }

    private void OnSSNFristTextChanged(object sender, TextChangedEventArgs e)
    {

      SSNFieldCheck();

      // The check runs before the focus moves, so the button state already reflects the new text
      // when the sixth character moves focus to ui_pwbSSN.
      if (ui_tbxSSN.Text.Length == 6)
      {
        ui_pwbSSN.Focus();
      }
    }

    /// <summary>
    /// PasswordBox has no TextChanged event, so this handler takes the plain RoutedEventArgs of its
    /// password-changed event.
    /// </summary>
    private void OnSSNSecondTextChanged(object sender, RoutedEventArgs e)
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

    /// <summary>
    /// Checks run in order: blank or wrong-length fields, then numeric form, then names. Only the
    /// last two show a message. The first branch leaves any earlier error message as it was. For
    /// example, "123456", "1234567" and a blank last name disable the button without changing the
    /// message.
    /// </summary>
    private void SSNFieldCheck()
    {
      if (string.IsNullOrEmpty(ui_tbxSSN.Text.Trim()) 
        || string.IsNullOrEmpty(ui_pwbSSN.Password.Trim()) 
        || string.IsNullOrEmpty(ui_tbxSsnFirstName.Text.Trim()) 
        || string.IsNullOrEmpty(ui_tbxSsnLastName.Text.Trim())
        || ui_tbxSSN.Text.Length != 6
        || ui_pwbSSN.Password.Length != 7)
      {
        ui_btnVerification.IsEnabled = false;
      }
      else if (!AStoreFieldValidUtil.CheckIsNumeric(ui_tbxSSN.Text) || !AStoreFieldValidUtil.CheckIsNumeric(ui_pwbSSN.Password))
      {
        ui_btnVerification.IsEnabled = false;
        ui_tbkErrSSN.Message = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps336;
        ui_tbkErrSSN.Visibility = Visibility.Visible;
      }
      else if (!AStoreFieldValidUtil.CheckNameField(ui_tbxSsnFirstName.Text) || !AStoreFieldValidUtil.CheckNameField(ui_tbxSsnLastName.Text))
      {
        ui_btnVerification.IsEnabled = false;
        ui_tbkErrSSN.Message = Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps326;
        ui_tbkErrSSN.Visibility = Visibility.Visible;
      }
      else
      {
        // All checks passed, so the message is cleared and hidden before the button is enabled.
        ui_tbkErrSSN.Message = "";
        ui_tbkErrSSN.Visibility = Visibility.Hidden;
        ui_btnVerification.IsEnabled = true;
      }
    }
  }
}
