/*
 * Handles the payment side of profile editing: commands that open the card-setting popups, the
 * easy-buy and prepaid toggles that are mirrored into MemberProfile as text, deletion of the
 * easy-buy setting behind a confirm popup, and the server callbacks for password change and
 * profile update. Each command is created on first access and then reused. Each callback reads
 * resultCode from the XML answer and then releases its own busy flag
 * (_isEasyBuySettingDeleteClick, _isClicked or _isModifyClicked), so the matching action can run
 * again.
 */
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;

namespace Kies.Plugin.AStore.ViewModels
{
	using static Kies.Plugin.AStore.Models.CommonResource;
	/// <summary>
	/// View model for the profile edit page: profile fields, password change layer, and saved
	/// credit or prepaid card settings.
	/// </summary>
	public partial class ProfileModifyViewModel
	{

		private string errorMsg;

		private string errorMsgChangePassword;

		private RelayCommand _creditCardSettingCommand;

		private RelayCommand _editCreditCardSettingCommand;

		private RelayCommand _easyBuySettingDeleteCommand;

		private RelayCommand _prePaidCardSettingCommand;

		private bool changePasswordLayerVisibility;

		private bool _isEasyBuySetting;

		private bool _isEasyBuyPrePaidSetting;

		/// <summary>
		/// Set by OnEasyBuySettingDelete once a delete request is accepted, and cleared again by
		/// CheckResetEasyBuySetting.
		/// </summary>
		private bool _isEasyBuySettingDeleteClick;

		public ICommand CreditCardSettingCommand
		{
			get
			{
				// The command is built the first time the getter runs and cached in its field, so
				// every binding gets the same instance.
				return _creditCardSettingCommand ?? (_creditCardSettingCommand = new RelayCommand((object param) => OnCreditCardSetting(param)));
			}
		}

		public ICommand EditCreditCardSettingCommand
		{
			get
			{
				return _editCreditCardSettingCommand ?? (_editCreditCardSettingCommand = new RelayCommand((object param) => OnEditCreditCardSetting(param)));
			}
		}

		public ICommand EasyBuySettingDeleteCommand
		{
			get
			{
				return _easyBuySettingDeleteCommand ?? (_easyBuySettingDeleteCommand = new RelayCommand((object param) => OnEasyBuySettingDelete(param)));
			}
		}

		public ICommand PrePaidCardSettingCommand
		{
			get
			{
				return _prePaidCardSettingCommand ?? (_prePaidCardSettingCommand = new RelayCommand((object param) => OnPrePaidCardSetting(param)));
			}
		}

		/// <summary>
		/// The getter reads the field that the setter fills; the setter also writes the model
		/// string and notifies "MemberProfile" and "IsEasyBuySetting".
		/// </summary>
		public bool IsEasyBuySetting
		{
			get
			{
				return _isEasyBuySetting;
			}
			set
			{
				_isEasyBuySetting = value;
				// The model keeps the flag as text, so true becomes "true" and false becomes
				// "false". MemberProfile must not be null here, or the setter throws before any
				// notification is raised.
				MemberProfile.EasyBuyYN = ((!value) ? "false" : "true");
				OnPropertyChanged("MemberProfile");
				OnPropertyChanged("IsEasyBuySetting");
			}
		}

		public bool IsEasyBuyPrePaidSetting
		{
			get
			{
				return _isEasyBuyPrePaidSetting;
			}
			set
			{
				_isEasyBuyPrePaidSetting = value;
				// This mirrors IsEasyBuySetting, but writes the prepaid flag PpcYN instead.
				MemberProfile.PpcYN = ((!value) ? "false" : "true");
				OnPropertyChanged("MemberProfile");
				OnPropertyChanged("IsEasyBuyPrePaidSetting");
			}
		}

		~ProfileModifyViewModel()
		{
		}

		private void OnCreditCardSetting(object param)
		{
			string pgUri = param as string;
			// A parameter that is not a string becomes null through as, so it takes the same
			// logged network-error path as an empty string.
			if (!string.IsNullOrEmpty(pgUri))
			{
				EditCreditCardInfo(pgUri);
				return;
			}
			AStoreLogger.Error("PG Uri is Null or Empty.");
			OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
		}

		private void OnEditCreditCardSetting(object param)
		{
			// The checks are the same as in OnCreditCardSetting, and both lead to
			// EditCreditCardInfo with the same uri.
			string pgUri = param as string;
			if (!string.IsNullOrEmpty(pgUri))
			{
				EditCreditCardInfo(pgUri);
				return;
			}
			AStoreLogger.Error("PG Uri is Null or Empty.");
			OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
		}

		private void OnEasyBuySettingDelete(object param)
		{
			// Skips while a delete request is in flight; CheckResetEasyBuySetting clears the flag
			// in its finally block.
			if (_isEasyBuySettingDeleteClick)
			{
				return;
			}
			// The popup calls back with the user's choice; any answer other than Yes sends no
			// request and leaves the guard unset.
			OpenMessageLayerPopup(AStoreMessageBoxNormal.ConfirmDeleteEasyBuy, delegate(MessageBoxResult result)
			{
				// The flag is set only after DoJob reports RequestOK, so a failed request leaves
				// delete clickable again.
				if (result == MessageBoxResult.Yes && DoJob(AStoreManagerJob.DeleteEasyBuySetting, new AStoreRequestArgs(), delegate(int requestID, XDocument xDoc)
				{
					CheckResetEasyBuySetting(requestID, xDoc);
				}).JobResult == AStoreJobResult.RequestOK)
				{
					_isEasyBuySettingDeleteClick = true;
				}
			});
		}

		/// <summary>
		/// Handles the delete response; resultCode "0" turns the easy-buy flag off in the model.
		/// The click guard is released on every path.
		/// </summary>
		private void CheckResetEasyBuySetting(int requestID, XDocument xDoc)
		{
			string resultCode = string.Empty;
			try
			{
				resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
				// Only "0" counts as success. Setting IsEasyBuySetting to false also writes
				// "false" into MemberProfile.EasyBuyYN, and the return still passes through
				// finally.
				if (resultCode != null && resultCode == "0")
				{
					IsEasyBuySetting = false;
					return;
				}
				AStoreLogger.Error(string.Format("[ProfileModifyViewModel] An unhandled resultCode for deleteEasyBuySetting.as - resultCode : {0}", resultCode));
			}
			catch (Exception e)
			{
				AStoreLogger.Error("[ProfileModifyViewModel] An exception has occurred while process CheckResetEasyBuySetting()!", e);
			}
			finally
			{
				_isEasyBuySettingDeleteClick = false;
			}
		}

		private void EditCreditCardInfo(string pgUri)
		{
			AStoreUrlArgs aStoreUrlArgs = new AStoreUrlArgs(pgUri);
			// The page's own view model goes along in the args, so the card-setting popup can
			// refer back to this profile.
			aStoreUrlArgs.ModifyMemberProfileVM = this;
			Popup(PopupName.CardSetting, aStoreUrlArgs);
		}

		private void OnPrePaidCardSetting(object param)
		{
			// The prepaid popup gets no data object, only the reference back to this view model.
			AStoreObjectArgs aStoreObjectArgs = new AStoreObjectArgs(null);
			aStoreObjectArgs.TempRefProfileModifyVM = this;
			ManagedViewModelBase.Manager.Popup(PopupName.PrePaidCardSetting, aStoreObjectArgs);
		}

		private void CallbackChangePassword(int requestID, XDocument xDoc)
		{
			string resultCode = string.Empty;
			try
			{
				// A null xDoc throws here and lands in the catch, which shows the plain
				// network-error popup.
				resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
				switch (resultCode)
				{
				case "0":
					// On success the stored password is cleared, so the old one is not reused.
					ManagedViewModelBase.Manager.UserPassword = string.Empty;
					OpenMessageLayerPopup(AStoreMessageBoxNormal.PasswordChanged, null);
					ChangePasswordLayerVisibility = false;
					break;
				case "1":
					AStoreLogger.Error(string.Format("[ProfileModifyViewModel] Current Password is invalid - resultCode : {0}", resultCode));
					// Calling Stop before Start restarts the timer's countdown, so a repeated
					// wrong password begins a fresh interval.
					_timer.Stop();
					ErrorMsg = StringResource.AQuavilorApps141;
					ShowErrorMsg = Visibility.Visible;
					_timer.Start();
					break;
				default:
					AStoreLogger.Error(string.Format("[ProfileModifyViewModel] An unhandled resultCode for changePassword.as - resultCode : {0}", resultCode));
					// The unknown code is passed into the popup args so that it appears in the
					// message.
					OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), null);
					break;
				}
			}
			catch (Exception e)
			{
				AStoreLogger.Error("[ProfileModifyViewModel] An exception has occurred while parse response of changePassword.as!", e);
				ManagedViewModelBase.Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
			}
			// Runs after the try/catch so loading and the submit guard reset even when parsing
			// fails.
			IsLoading = false;
			_isClicked = false;
		}

		private void CallbackModifyProfile(int requestID, XDocument xDoc)
		{
			string resultCode = string.Empty;
			try
			{
				resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
				if (resultCode != null && resultCode == "0")
				{
					AStoreLogger.Information("[ProfileModifyViewModel] Update profile has been complete successfully!");
					// After a successful update the member profile is fetched again to refresh
					// cached data.
					ManagedViewModelBase.Manager.DoManagerJob(AStoreManagerJob.MemberProfile, null, null);
				}
				else
				{
					AStoreLogger.Error(string.Format("[ProfileModifyViewModel] An unhandled resultCode for updateProfile.as - resultCode : {0}", resultCode));
					OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), null);
				}
			}
			catch (Exception e)
			{
				AStoreLogger.Error("[ProfileModifyViewModel] An exception has occurred while parse response of updateProfile.as!", e);
				ManagedViewModelBase.Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
			}
			// Runs after the try/catch like the password callback, but it releases
			// _isModifyClicked, so profile update and password change are guarded separately.
			IsLoading = false;
			_isModifyClicked = false;
		}
	}
}
