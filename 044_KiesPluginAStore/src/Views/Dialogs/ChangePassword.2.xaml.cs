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
	using Kies.Plugin.AStore.Models.CommonResource;

	/// <summary>
	/// ChangePassword.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class ChangePassword : UserControl
	{
		private AStoreManager _manager;
		private AStoreChangePasswordArgs _accountInfo;
		private string _newPassword;
		private DispatcherTimer _timer;

		public ChangePassword()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Only this constructor wires the manager, account info and timer; the parameterless one
		/// leaves them null, so clicking the button would fail.
		/// </summary>
		public ChangePassword(AStoreManager manager, AStoreChangePasswordArgs args)
		{
			this.InitializeComponent();
			_manager = manager;
			_accountInfo = args;
			_timer = new DispatcherTimer();
			this.InitTimer();
		}

		private void InitTimer()
		{
			_timer.Tick += new EventHandler(this._timer_Tick);
			// Error text stays visible for 3 seconds, then _timer_Tick hides it.
			_timer.Interval = new TimeSpan(0, 0, 3);
			// Setting IsEnabled starts the timer, so Stop follows at once to keep it idle until an
			// error is shown.
			_timer.IsEnabled = true;
			_timer.Stop();
		}

		/// <summary>
		/// Checks run in order (empty fields, mismatch, password rule) and only the first failure's
		/// message is shown.
		/// </summary>
		private void BtnChangePasswd_Click(object sender, RoutedEventArgs e)
		{
			this.DisableAllFields();
			this.ui_LoadingAni.Visibility = Visibility.Visible;

			bool bError = false;
			if (string.IsNullOrEmpty(ui_tbxTempPasswd.Password) || string.IsNullOrEmpty(ui_tbxNewPasswd.Password) || string.IsNullOrEmpty(ui_tbxConfirmPasswd.Password))
			{
				ui_grdErrorArea.Message = StringResource.CAllFieldMullFill;
				bError = true;
			}

			if (!bError && !ui_tbxNewPasswd.Password.Equals(ui_tbxConfirmPasswd.Password))
			{
				ui_grdErrorArea.Message = StringResource.DidNotMatchEachOther;
				bError = true;
			}

			if (!bError && !AStoreFieldValidUtil.CheckPasswordValidation(ui_tbxNewPasswd.Password))
			{
				ui_grdErrorArea.Message = StringResource.AQuavilorApps141;
				bError = true;
			}

			if (bError)
			{
				ui_grdErrorArea.Visibility = Visibility.Visible;
				this.ui_LoadingAni.Visibility = Visibility.Collapsed;
				this.EnableAllFields();
				// Stop before Start restarts the 3-second window when errors come in quick
				// succession.
				this._timer.Stop();
				this._timer.Start();
				return;
			}

			// Fields stay disabled and the loading overlay stays up until ChangePWCallback
			// re-enables them.
			this.ChangePasswordDo();
		}

		private void ChangePasswordDo()
		{
			string tempPassword = ui_tbxTempPasswd.Password;
			string newPassword = ui_tbxNewPasswd.Password;

			// Kept so the sign-in after a successful change uses the new password rather than the
			// temporary one.
			_newPassword = newPassword;

			_manager.DoManagerJob(AStoreManagerJob.ChangePassword, null, new MyProfileChangePasswordRequestArgs(tempPassword, newPassword), new Action<int, XDocument>(this.ChangePWCallback));
		}

		private void ChangePWCallback(int requestID, XDocument xDoc)
		{
			string resultCode = string.Empty;

			try
			{
				// A null xDoc throws here and is handled by the catch as a network error.
				resultCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");

				switch (resultCode)
				{
					case "0":
						// Sign-in runs only after the user dismisses the confirmation popup, not
						// when the response arrives.
						_manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.PasswordChanged, result =>
						{
							_manager.DoManagerJob(AStoreManagerJob.SignIn, null, new UserLoginRequestArgs(_accountInfo.EMailID, _accountInfo.UserID, _newPassword, _accountInfo.NameAuthYn, _accountInfo.RealAge));
							_manager.UserPassword = string.Empty;
						});
						break;

					case "1":
						AStoreLogger.Error(string.Format("[ChangePassword] Current Password is invalid - resultCode : {0}", resultCode));
						_timer.Stop();
						ui_grdErrorArea.Message = StringResource.AQuavilorApps141;
						ui_grdErrorArea.Visibility = Visibility.Visible;
						_timer.Start();

						break;

					default:
						AStoreLogger.Error(string.Format("[ChangePassword] An unhandled resultCode for changePassword.as - resultCode : {0}", resultCode));
						_manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), null);
						break;
				}
			}
			catch (Exception ex)
			{
				AStoreLogger.Error("[ChangePassword] An exception has occurred while parse response of changePassword.as!", ex);
				_manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
			}

			// Runs on every path, including the catch, so the form is never left locked.
			this.ui_LoadingAni.Visibility = Visibility.Collapsed;
			this.EnableAllFields();
		}

		private void _timer_Tick(object sender, EventArgs e)
		{
			ui_grdErrorArea.Visibility = Visibility.Hidden;
			this._timer.Stop();
		}

		private void DisableAllFields()
		{
			ui_btnChangePasswd.IsEnabled = false;
			ui_tbxTempPasswd.IsEnabled = false;
			ui_tbxNewPasswd.IsEnabled = false;

			ui_tbxConfirmPasswd.IsEnabled = false;
		}

		private void EnableAllFields()
		{
			ui_btnChangePasswd.IsEnabled = true;
			ui_tbxTempPasswd.IsEnabled = true;
			ui_tbxNewPasswd.IsEnabled = true;

			ui_tbxConfirmPasswd.IsEnabled = true;
		}
	}
}
