namespace Kies.Plugin.AStore.Views.Dialogs
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Xml.Linq;
	using Kies.Plugin.AStore.Controllers;
	using Kies.Plugin.AStore.Controllers.Utils;
	using Kies.Plugin.AStore.Models;
	using Kies.Plugin.AStore.Models.CommonResource;
	using Kies.UI.Dialogs;

	/// <summary>
	/// CheckingAccount.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class CheckingAccount : UserControl, IPopupFrame
	{
		/// <summary>
		/// Balance lookup popup with three mutually exclusive panels: login, confirm and error;
		/// exactly one is visible at a time.
		/// </summary>
		private AStoreManager _manager;
		private AStoreObjectArgs _args;
		private PurchaseNPayment _purchaseNPaymentRef;
		private PurchaseMethodInfo _currentPurchaseMethodInfo;
		private string _checkedId;
		private string _checkedPw;

		public CheckingAccount(AStoreManager manager, AStoreManagedArgs args)
		{
			this.InitializeComponent();

			// Confirm stays disabled until both ID and password are non-blank after trimming; see
			// CheckAccountString.
			this.ui_btnConfirm.IsEnabled = false;

			_manager = manager;
			_args = args as AStoreObjectArgs;

			this.Loaded += CheckingAccount_Loaded;
			this.Unloaded += CheckingAccount_Unloaded;
		}

		private void CheckingAccount_Loaded(object sender, RoutedEventArgs e)
		{
			// Detached so the setup runs once even if the control is loaded again.
			this.Loaded -= CheckingAccount_Loaded;

			if (_args == null)
			{
				this.ClosePopup();
				return;
			}

			PurchaseMethodInfo purchaseMethodInfoObj = _args.DeliveryObject as PurchaseMethodInfo;
			_purchaseNPaymentRef = _args.TempRef as PurchaseNPayment;

			// Both the method info and the PurchaseNPayment owner are required; without either the
			// popup closes itself.
			if (null == purchaseMethodInfoObj || null == _purchaseNPaymentRef)
			{
				this.ClosePopup();
				return;
			}

			_currentPurchaseMethodInfo = purchaseMethodInfoObj;

			this.ui_tbkLoginPurchaseMethodName.Text = _currentPurchaseMethodInfo.PurchaseMethodName;
			this.ui_tbkPurchaseMethodName.Text = _currentPurchaseMethodInfo.PurchaseMethodName;
			this.ui_tbkErrPurchaseMethodName.Text = _currentPurchaseMethodInfo.PurchaseMethodName;
		}

		private void CheckingAccount_Unloaded(object sender, RoutedEventArgs e)
		{
			// References are dropped on unload, so callbacks arriving afterwards will find null
			// fields.
			this.Unloaded -= CheckingAccount_Unloaded;
			_manager = null;
			_purchaseNPaymentRef = null;
			_currentPurchaseMethodInfo = null;
			_args = null;
		}

		private void ui_tbkId_TextChanged(object sender, TextChangedEventArgs e)
		{
			this.CheckAccountString();
		}

		private void ui_pwbPassword_PasswordChanged(object sender, RoutedEventArgs e)
		{
			this.CheckAccountString();
		}

		private void OnGoToWeb_Click(object sender, RoutedEventArgs e)
		{
			if (_currentPurchaseMethodInfo != null && !string.IsNullOrEmpty(_currentPurchaseMethodInfo.WebUri))
			{
				// Only well-formed URLs are launched, through the shell's default handler; launch
				// failures are logged, not shown.
				if (AStoreUtil.IsValidUrl(_currentPurchaseMethodInfo.WebUri))
				{
					try
					{
						System.Diagnostics.Process.Start(_currentPurchaseMethodInfo.WebUri);
					}
					catch (Exception ex)
					{
						AStoreLogger.Error(string.Format("[CheckingAccount] An exception has occurred while start process!"), ex);
					}
				}
				else
				{
					AStoreLogger.Error(string.Format("[CheckingAccount] Invalid URL : {0}", _currentPurchaseMethodInfo.WebUri));
				}
			}
		}

		private void OnConfirm_Click(object sender, RoutedEventArgs e)
		{
			// Trimmed values are what is sent and stored, so "  abc " and "abc" give the same
			// login.
			_checkedId = ui_tbkId.Text.Trim();
			_checkedPw = ui_pwbPassword.Password.Trim();

			if (string.IsNullOrEmpty(_checkedId) || string.IsNullOrEmpty(_checkedPw))
			{
				this.ui_tbkId.Text = _checkedId;
				// Both values are cleared together so a half-blank pair is never reused.
				this.ui_pwbPassword.Password = _checkedId = _checkedPw = string.Empty;
				this.ui_btnConfirm.IsEnabled = false;
				this.ShowError(StringResource.CAllFieldMullFill);
				return;
			}

			this.ui_LoadingAniCheckingAccount.Visibility = Visibility.Visible;

			_manager.RequestJob(AStoreServiceRequest.checkCashBalance, new Action<int, XDocument>(this.CallbackCashBalance),
				new AStoreCheckCashBalanceRequestArgs(_currentPurchaseMethodInfo.PurchaseMethodId, _checkedId, _checkedPw));
		}

		private void OnCancel_Click(object sender, RoutedEventArgs e)
		{
			this.ClosePopup();
		}

		private void CheckingAccountOk_Click(object sender, RoutedEventArgs e)
		{
			this.ClosePopup();
		}

		private void OnErrorBtn_Click(object sender, RoutedEventArgs e)
		{
			this.ui_grdErrorForCheckingAccount.Visibility = Visibility.Collapsed;
			this.ui_grdConfirmForCheckingAccount.Visibility = Visibility.Collapsed;
			this.ui_grdLoginForCheckingAccount.Visibility = Visibility.Visible;
		}

		private void CallbackCashBalance(int requestId, XDocument xDoc)
		{
			// Stays "9999" when xDoc is null; in that case no panel changes and only the loader is
			// hidden.
			string resultCode = "9999";

			if (xDoc != null)
			{
				resultCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");

				switch (resultCode)
				{
					case "0":
						string balance = AStoreUtil.GetElementValue(xDoc.Root, "balance");
						this.ShowBalance(balance);
						break;

					case "100":
					case "300":
						// Every failure code clears the password so the next attempt must re-enter
						// it.
						this.ui_pwbPassword.Password = string.Empty;
						this.ShowError(StringResource.AQuavilorApps186);
						break;

					case "200":
						this.ui_pwbPassword.Password = string.Empty;
						this.ShowError(StringResource.AQuavilorApps187);
						break;

					default:
						this.ui_pwbPassword.Password = string.Empty;
						this.ShowError(string.Format(StringResource.AQuavilorApps189, resultCode));
						break;
				}
			}

			this.ui_LoadingAniCheckingAccount.Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// balance must be non-null; an element that is present but blank is reported as a generic
		/// error.
		/// </summary>
		private void ShowBalance(string balance)
		{
			balance = balance.Trim();

			if (string.IsNullOrEmpty(balance))
			{
				this.ShowError(StringResource.AQuavilorApps189);
				return;
			}

			// Successful or not, the owner receives the balance and credentials; on false the
			// balance is still shown under an error header.
			bool isSuccess = _purchaseNPaymentRef.UpdateCyberCashBalance(balance, _checkedId, _checkedPw, _currentPurchaseMethodInfo.PurchaseMethodId);

			if (isSuccess)
			{
				this.ui_grdConfirmForCheckingAccount.Visibility = Visibility.Visible;
				this.ui_grdLoginForCheckingAccount.Visibility = Visibility.Collapsed;
				this.ui_grdErrorForCheckingAccount.Visibility = Visibility.Collapsed;

				this.ui_tbkCheckingAccountId.Text = _checkedId;
				this.ui_tbkCashInfomation.Text = string.Format(StringResource.AQuavilorApps185, balance);
			}
			else
			{
				this.ui_grdErrorForCheckingAccount.Visibility = Visibility.Visible;
				this.ui_grdConfirmForCheckingAccount.Visibility = Visibility.Collapsed;
				this.ui_grdLoginForCheckingAccount.Visibility = Visibility.Collapsed;

				string cashInformation = string.Format(StringResource.AQuavilorApps185, balance);

				this.ui_tbkErrorAccountId.Text = _checkedId;
				this.ui_tbkCyberCashErrorMessage.Text = string.Format("{0}\n{1}", StringResource.AQuavilorApps187, cashInformation);
			}
		}

		/// <summary>
		/// Every error also resets the owner's stored cash balance, so a failed check never leaves
		/// an earlier balance in effect.
		/// </summary>
		private void ShowError(string Message)
		{
			this.ui_grdErrorForCheckingAccount.Visibility = Visibility.Visible;
			this.ui_grdConfirmForCheckingAccount.Visibility = Visibility.Collapsed;
			this.ui_grdLoginForCheckingAccount.Visibility = Visibility.Collapsed;

			this.ui_tbkCyberCashErrorMessage.Text = Message;

			_purchaseNPaymentRef.InitCyberCashBalance();
		}

		private void CheckAccountString()
		{
			string checkId = this.ui_tbkId.Text.Trim();
			string checkPw = this.ui_pwbPassword.Password.Trim();

			if (string.IsNullOrEmpty(checkId) || string.IsNullOrEmpty(checkPw))
			{
				this.ui_btnConfirm.IsEnabled = false;
			}
			else
			{
				this.ui_btnConfirm.IsEnabled = true;
			}
		}

		/// <summary>
		/// Closing is left to whoever handles Closed; with no subscriber nothing happens.
		/// </summary>
		private void ClosePopup()
		{
			Close handler = this.Closed;

			if (handler != null)
			{
				handler();
			}
		}

		public event Close Closed;

		public void Close()
		{
		}

		public event SetTitle TitleChange;

		public void SetTitle(string title)
		{
			SetTitle handler = this.TitleChange;

			if (handler != null)
			{
				handler(title);
			}
		}

		public bool DialogResult { get; set; }
	}
}
