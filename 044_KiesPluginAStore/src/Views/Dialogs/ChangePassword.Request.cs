/*
 * Sends a password change request and handles the server's reply. ChangePasswordDo reads the
 * temporary and new passwords, keeps the new one in _newPassword, and queues the ChangePassword
 * job with ChangePWCallback as its callback. The callback reads resultCode. "0" shows a
 * confirmation popup and then signs in again with the new password. "1" shows an inline error.
 * Other codes and parse exceptions open network-error popups. Afterwards the loading animation is
 * hidden and the fields are re-enabled.
 */
namespace Kies.Plugin.AStore.Views.Dialogs
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Threading;
	using System.Xml.Linq;
	using Kies.Plugin.AStore.Controllers;
	using Kies.Plugin.AStore.Controllers.Commons;
	using Kies.Plugin.AStore.Controllers.Utils;
	using static Kies.Plugin.AStore.Models.CommonResource;

	/// <summary>
	/// ChangePassword.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class ChangePassword
	{

		private void ChangePasswordDo()
		{
			string tempPassword = ui_tbxTempPasswd.Password;
			string newPassword = ui_tbxNewPasswd.Password;

			// Kept in a field because the popup's result callback signs in again with it, after
			// this method has returned.
			_newPassword = newPassword;

			_manager.DoManagerJob(AStoreManagerJob.ChangePassword, null, new MyProfileChangePasswordRequestArgs(tempPassword, newPassword), new Action<int, XDocument>(this.ChangePWCallback));
		}

		private void ChangePWCallback(int requestID, XDocument xDoc)
		{
			string resultCode = string.Empty;

			try
			{
				resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

				switch (resultCode)
				{
					case "0":
						_manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.PasswordChanged, result =>
						{
							_manager.DoManagerJob(AStoreManagerJob.SignIn, null, new UserLoginRequestArgs(_accountInfo.EMailID, _accountInfo.UserID, _newPassword, _accountInfo.NameAuthYn, _accountInfo.RealAge));
							// The stored password is cleared once the sign-in job has been queued
							// with the new one.
							_manager.UserPassword = string.Empty;
						});
						break;

					case "1":
						AStoreLogger.Error(string.Format("[ChangePassword] Current Password is invalid - resultCode : {0}", resultCode));
						// Stopping the timer before starting it restarts its interval from the
						// moment this error is shown.
						_timer.Stop();
						ui_grdErrorArea.Message = StringResource.AQuavilorApps141;
						ui_grdErrorArea.Visibility = Visibility.Visible;
						_timer.Start();

						break;

					default:
						AStoreLogger.Error(string.Format("[ChangePassword] An unhandled resultCode for changePassword.as - resultCode : {0}", resultCode));
						// The unknown code is passed along, so the popup can display it.
						_manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), null);
						break;
				}
			}
			catch (Exception ex)
			{
				AStoreLogger.Error("[ChangePassword] An exception has occurred while parse response of changePassword.as!", ex);
				_manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
			}

			// These steps run after both the switch and the catch, so the dialog is usable again
			// whatever the response was.
			this.ui_LoadingAni.Visibility = Visibility.Collapsed;
			this.EnableAllFields();
		}
	}
}
