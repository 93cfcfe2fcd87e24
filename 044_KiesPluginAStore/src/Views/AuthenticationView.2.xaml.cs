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
  public partial class AuthenticationView
  {

    /// <summary>
    /// A PasswordBox raises PasswordChanged, not TextChanged, hence the RoutedEventArgs signature.
    /// </summary>
    private void OnSSNSecondTextChanged(object sender, RoutedEventArgs e)
    {
      SSNFieldCheck();

      if (ui_pwbSSN.Password.Length == 7)
      {
        ui_btnVerification.Focus();
      }
    }
  }
}
