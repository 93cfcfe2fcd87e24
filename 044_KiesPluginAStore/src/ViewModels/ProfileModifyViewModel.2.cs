using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Models.CommonResource;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;

namespace Kies.Plugin.AStore.ViewModels
{
	/// <summary>
	/// View model for the profile edit page: profile fields, password change layer, and saved
	/// credit or prepaid card settings.
	/// </summary>
	public class ProfileModifyViewModel : PageViewModelBase
	{
		private MemberProfile _memberProfile;

		private string errorMsg;

		private string errorMsgChangePassword;

		private MyPageMenuControlViewModel _myPageMenuControlViewModel;

		private RelayCommand _profilemodifyModifyCommand;

		private RelayCommand _profilemodifyCancelCommand;

		private RelayCommand _profilemodifyChangeOkCommand;

		private RelayCommand _changePasswordLayerCommand;

		private RelayCommand _changePasswordLayerCancelCommand;

		private RelayCommand _creditCardSettingCommand;

		private RelayCommand _editCreditCardSettingCommand;

		private RelayCommand _easyBuySettingDeleteCommand;

		private RelayCommand _prePaidCardSettingCommand;

		private Visibility _showErrorMsg = Visibility.Collapsed;

		private bool changePasswordLayerVisibility;

		private DispatcherTimer _timer;

		private bool _isClicked;

		private bool _isModifyClicked;

		private bool _isSsnEnable;

		private bool _isEasyBuySetting;

		private bool _isEasyBuyPrePaidSetting;

		private bool _isEasyBuySettingDeleteClick;

		public ICommand ProfilemodifyModifyCommand
		{
			get
			{
				return _profilemodifyModifyCommand ?? (_profilemodifyModifyCommand = new RelayCommand((object param) => OnProfilemodifyModify(param)));
			}
		}

		public ICommand ProfilemodifyCancelCommand
		{
			get
			{
				return _profilemodifyCancelCommand ?? (_profilemodifyCancelCommand = new RelayCommand((object param) => OnProfilemodifyCancel()));
			}
		}

		public ICommand ProfilemodifyChangeOkCommand
		{
			get
			{
				return _profilemodifyChangeOkCommand ?? (_profilemodifyChangeOkCommand = new RelayCommand((object param) => OnProfilemodifyChangeOk(param)));
			}
		}

		public ICommand ChangePasswordLayerCommand
		{
			get
			{
				return _changePasswordLayerCommand ?? (_changePasswordLayerCommand = new RelayCommand((object param) => OnChangePasswordLayer(param)));
			}
		}

		public ICommand ChangePasswordLayerCancelCommand
		{
			get
			{
				return _changePasswordLayerCancelCommand ?? (_changePasswordLayerCancelCommand = new RelayCommand((object param) => OnChangePasswordLayerCancel(param)));
			}
		}

		public ICommand CreditCardSettingCommand
		{
			get
			{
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

		public MemberProfile MemberProfile
		{
			get
			{
				return _memberProfile;
			}
			set
			{
				_memberProfile = value;
			}
		}

		public string ErrorMsgChangePassword
		{
			get
			{
				return errorMsgChangePassword;
			}
			set
			{
				errorMsgChangePassword = value;
				OnPropertyChanged("ErrorMsgChangePassword");
			}
		}

		public string ErrorMsg
		{
			get
			{
				return errorMsg;
			}
			set
			{
				errorMsg = value;
				OnPropertyChanged("ErrorMsg");
			}
		}

		public bool IsSsnEnable
		{
			get
			{
				return _isSsnEnable;
			}
			set
			{
				_isSsnEnable = value;
				OnPropertyChanged("IsSsnEnable");
			}
		}

		public bool ChangePasswordLayerVisibility
		{
			get
			{
				return changePasswordLayerVisibility;
			}
			set
			{
				changePasswordLayerVisibility = value;
				OnPropertyChanged("ChangePasswordLayerVisibility");
			}
		}

		/// <summary>
		/// Every read builds a new menu view model from the current personal profile.
		/// </summary>
		public MyPageMenuControlViewModel MyPageMenuControlViewModel
		{
			get
			{
				_myPageMenuControlViewModel = new MyPageMenuControlViewModel(PersonalizeInfo.PersonalProfile);
				return _myPageMenuControlViewModel;
			}
		}

		/// <summary>
		/// The getter reads a field filled only in LoadModel, while the setter writes the model
		/// string and notifies "MemberProfile", so after a set the getter still returns the value
		/// from load time.
		/// </summary>
		public bool IsEasyBuySetting
		{
			get
			{
				return _isEasyBuySetting;
			}
			set
			{
				MemberProfile.EasyBuyYN = ((!value) ? "false" : "true");
				OnPropertyChanged("MemberProfile");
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
				MemberProfile.PpcYN = ((!value) ? "false" : "true");
				OnPropertyChanged("MemberProfile");
			}
		}

		public Visibility ShowErrorMsg
		{
			get
			{
				return _showErrorMsg;
			}
			set
			{
				_showErrorMsg = value;
				OnPropertyChanged("ShowErrorMsg");
			}
		}

		public ProfileModifyViewModel(MemberProfileModifyArgs args, string pageTitle)
			: base(pageTitle)
		{
			_currentArgument = args;
			// SSN entry is enabled only when the user name is not already authenticated.
			IsSsnEnable = !ManagedViewModelBase.Manager.UserNameAuthYn;
			_timer = new DispatcherTimer();
			InitTimer();
		}

		~ProfileModifyViewModel()
		{
		}

		public override void LoadModel()
		{
			MemberProfileModifyArgs memberProfileModifyArgs = _currentArgument as MemberProfileModifyArgs;
			if (memberProfileModifyArgs != null)
			{
				MemberProfile = memberProfileModifyArgs.profileModel;
				// GALSAREN "460" selects the prepaid flag; all other markets use the easy-buy flag. A
				// TryParse failure leaves the flag false.
				if (ManagedViewModelBase.Manager.CurrentGALSAREN == "460")
				{
					bool.TryParse(MemberProfile.PpcYN, out _isEasyBuyPrePaidSetting);
				}
				else
				{
					bool.TryParse(MemberProfile.EasyBuyYN, out _isEasyBuySetting);
				}
			}
			base.LoadModel();
		}

		private void OnCreditCardSetting(object param)
		{
			string text = param as string;
			if (!string.IsNullOrEmpty(text))
			{
				EditCreditCardInfo(text);
				return;
			}
			AStoreLogger.Error("PG Uri is Null or Empty.");
			OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
		}

		private void OnEditCreditCardSetting(object param)
		{
			string text = param as string;
			if (!string.IsNullOrEmpty(text))
			{
				EditCreditCardInfo(text);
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
			string text = string.Empty;
			try
			{
				text = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");
				string text2 = text;
				string text3 = text2;
				if (text2 != null && text3 == "0")
				{
					IsEasyBuySetting = false;
					return;
				}
				AStoreLogger.Error(string.Format("[ProfileModifyViewModel] An unhandled resultCode for deleteEasyBuySetting.as - resultCode : {0}", text));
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
			aStoreUrlArgs.ModifyMemberProfileVM = this;
			Popup(PopupName.CardSetting, aStoreUrlArgs);
		}

		private void OnPrePaidCardSetting(object param)
		{
			AStoreObjectArgs aStoreObjectArgs = new AStoreObjectArgs(null);
			aStoreObjectArgs.TempRefProfileModifyVM = this;
			ManagedViewModelBase.Manager.Popup(PopupName.PrePaidCardSetting, aStoreObjectArgs);
		}

		private void OnProfilemodifyModify(object param)
		{
			OpenMessageLayerPopup(AStoreMessageBoxNormal.ConfirmModifyProfile, delegate(MessageBoxResult result)
			{
				// _isModifyClicked stops a second update while one is pending;
				// CallbackModifyProfile clears it.
				if (result == MessageBoxResult.Yes && !_isModifyClicked)
				{
					MemberProfile memberProfile = ParseProfileData(param.ToString());
					if (memberProfile != null)
					{
						// Trim throws if a name is null; an empty name, as ParseProfileData can
						// produce, passes here and fails the check below.
						string text = memberProfile.FirstName.Trim();
						string text2 = memberProfile.LastName.Trim();
						if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(text2))
						{
							OpenMessageLayerPopup(AStoreMessageBoxNormal.AllFieldsRequired, null);
						}
						else if (!AStoreFieldValidUtil.CheckNameField(text) || !AStoreFieldValidUtil.CheckNameField(text2))
						{
							OpenMessageLayerPopup(AStoreMessageBoxNormal.InvalidNameField, null);
						}
						else if (!AStoreFieldValidUtil.CheckBirthdayFields(memberProfile.BirthYear, memberProfile.BirthMonth, memberProfile.BirthDate))
						{
							OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps165), null);
						}
						else
						{
							// An age limit of zero or less turns the age check off.
							int ageLimit = StoreCommon.AgeLimit;
							if (ageLimit > 0 && !AStoreFieldValidUtil.CheckAgeLimit(memberProfile.BirthYear, memberProfile.BirthMonth, memberProfile.BirthDate, ageLimit))
							{
								OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(string.Format(StringResource.AQuavilorApps166, ageLimit.ToString())), null);
							}
							else
							{
								_isModifyClicked = true;
								MemberProfileModifyArgs requestArgs = new MemberProfileModifyArgs(memberProfile, CallbackModifyProfile);
								IsLoading = true;
								DoJob(AStoreManagerJob.UpdateProfile, requestArgs);
							}
						}
					}
				}
			});
		}

		private void OnProfilemodifyCancel()
		{
			Navigate(PageName.MyProfile);
		}

		private void OnProfilemodifyChangeOk(object param)
		{
			IsLoading = true;
			try
			{
				// _isClicked blocks repeat submits until CheckPasswordFields fails or
				// CallbackChangePassword clears it.
				if (!_isClicked)
				{
					_isClicked = true;
					// Same packing as profile data: ㆆ-separated "key=value" pieces with index 0
					// skipped; indices 1..3 are current, new and confirm password. Too few pieces
					// throws into the catch below, which leaves _isClicked set and IsLoading true.
					string[] array = param.ToString().Split('ㆆ');
					string text = array[1].Substring(array[1].IndexOf('=') + 1);
					string text2 = array[2].Substring(array[2].IndexOf('=') + 1);
					string text3 = array[3].Substring(array[3].IndexOf('=') + 1);
					if (!CheckPasswordFields(text, text2, text3))
					{
						_isClicked = false;
						IsLoading = false;
					}
					else
					{
						ManagedViewModelBase.Manager.DoManagerJob(AStoreManagerJob.ChangePassword, this, new MyProfileChangePasswordRequestArgs(text, text2), CallbackChangePassword);
					}
				}
			}
			catch (Exception e)
			{
				AStoreLogger.Error("[ProfileModifyViewModel] An exception has occurred while process command of profile change!", e);
			}
		}

		private void OnChangePasswordLayer(object param)
		{
			ChangePasswordLayerVisibility = true;
		}

		private void OnChangePasswordLayerCancel(object param)
		{
			ChangePasswordLayerVisibility = false;
		}

		private MemberProfile ParseProfileData(string param)
		{
			MemberProfile memberProfile = new MemberProfile();
			try
			{
				// Expects at least ten ㆆ-separated pieces, each "key=value"; index 0 is skipped.
				// Only the text after the first '=' is kept, so "first=Ann" gives "Ann". A missing
				// '=' keeps the whole piece, since IndexOf returns -1 and Substring(0) follows.
				string[] array = param.Split('ㆆ');
				memberProfile.Email = array[1].Substring(array[1].IndexOf('=') + 1);
				memberProfile.FirstName = array[2].Substring(array[2].IndexOf('=') + 1);
				memberProfile.LastName = array[3].Substring(array[3].IndexOf('=') + 1);
				memberProfile.GenderCode = array[4].Substring(array[4].IndexOf('=') + 1);
				// The month arrives as a name and is turned into a 1-based number before
				// validation.
				memberProfile.BirthMonth = ConvertMonth(array[5].Substring(array[5].IndexOf('=') + 1));
				memberProfile.BirthDate = array[6].Substring(array[6].IndexOf('=') + 1);
				memberProfile.BirthYear = array[7].Substring(array[7].IndexOf('=') + 1);
				memberProfile.CountryName = array[8].Substring(array[8].IndexOf('=') + 1);
				memberProfile.NewsAgreementYN = array[9].Substring(array[9].IndexOf('=') + 1);
				return memberProfile;
			}
			catch (Exception e)
			{
				AStoreLogger.Error("[ProfileModifyViewModel] An exception has occurred while parse profile data!", e);
				return null;
			}
		}

		/// <summary>
		/// Matches an abbreviated month name case-insensitively in the culture from GalsarenConverter,
		/// returning its 1-based position, so "Mar" gives "3" in English. Anything unmatched is
		/// returned unchanged.
		/// </summary>
		private string ConvertMonth(string month)
		{
			int num = 0;
			CultureInfo cultureInfo = new CultureInfo(GalsarenConverter.GetCultureInfoFromKiesReg(), false);
			string[] abbreviatedMonthNames = cultureInfo.DateTimeFormat.AbbreviatedMonthNames;
			// AbbreviatedMonthNames has 13 entries, the last empty, so an empty input yields "13"
			// instead of falling through.
			foreach (string strA in abbreviatedMonthNames)
			{
				num++;
				if (month.ToLower().Equals(strA.ToLower()))
				{
					return num.ToString();
				}
			}
			return month;
		}

		/// <summary>
		/// Checks run in order: all filled, current password format, new password format, then
		/// match. The first failure shows its message for three seconds; Stop before Start restarts
		/// the countdown.
		/// </summary>
		private bool CheckPasswordFields(string currentPW, string newPW, string confirmPW)
		{
			if (string.IsNullOrEmpty(currentPW) || string.IsNullOrEmpty(newPW) || string.IsNullOrEmpty(confirmPW))
			{
				ErrorMsg = StringResource.AQuavilorApps291;
				ShowErrorMsg = Visibility.Visible;
				_timer.Stop();
				_timer.Start();
				return false;
			}
			if (!AStoreFieldValidUtil.CheckPasswordValidation(currentPW))
			{
				ErrorMsg = StringResource.AQuavilorApps141;
				ShowErrorMsg = Visibility.Visible;
				_timer.Stop();
				_timer.Start();
				return false;
			}
			if (!AStoreFieldValidUtil.CheckPasswordValidation(newPW))
			{
				ErrorMsg = StringResource.AQuavilorApps142;
				ShowErrorMsg = Visibility.Visible;
				_timer.Stop();
				_timer.Start();
				return false;
			}
			if (!newPW.Equals(confirmPW))
			{
				ErrorMsg = StringResource.DidNotMatchEachOther;
				ShowErrorMsg = Visibility.Visible;
				_timer.Stop();
				_timer.Start();
				return false;
			}
			ShowErrorMsg = Visibility.Collapsed;
			return true;
		}

		/// <summary>
		/// Three-second timer that hides the error message. IsEnabled then Stop leaves it idle
		/// until a validation error starts it.
		/// </summary>
		private void InitTimer()
		{
			_timer.Tick += _timer_Tick;
			_timer.Interval = new TimeSpan(0, 0, 3);
			_timer.IsEnabled = true;
			_timer.Stop();
		}

		private void CallbackChangePassword(int requestID, XDocument xDoc)
		{
			string text = string.Empty;
			try
			{
				text = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");
				switch (text)
				{
				case "0":
					// On success the stored password is cleared, so the old one is not reused.
					ManagedViewModelBase.Manager.UserPassword = string.Empty;
					OpenMessageLayerPopup(AStoreMessageBoxNormal.PasswordChanged, null);
					ChangePasswordLayerVisibility = false;
					break;
				case "1":
					AStoreLogger.Error(string.Format("[ProfileModifyViewModel] Current Password is invalid - resultCode : {0}", text));
					_timer.Stop();
					ErrorMsg = StringResource.AQuavilorApps141;
					ShowErrorMsg = Visibility.Visible;
					_timer.Start();
					break;
				default:
					AStoreLogger.Error(string.Format("[ProfileModifyViewModel] An unhandled resultCode for changePassword.as - resultCode : {0}", text));
					OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(text), null);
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
			string text = string.Empty;
			try
			{
				text = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");
				string text2 = text;
				string text3 = text2;
				if (text2 != null && text3 == "0")
				{
					AStoreLogger.Information("[ProfileModifyViewModel] Update profile has been complete successfully!");
					// After a successful update the member profile is fetched again to refresh
					// cached data.
					ManagedViewModelBase.Manager.DoManagerJob(AStoreManagerJob.MemberProfile, null, null);
				}
				else
				{
					AStoreLogger.Error(string.Format("[ProfileModifyViewModel] An unhandled resultCode for updateProfile.as - resultCode : {0}", text));
					OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(text), null);
				}
			}
			catch (Exception e)
			{
				AStoreLogger.Error("[ProfileModifyViewModel] An exception has occurred while parse response of updateProfile.as!", e);
				ManagedViewModelBase.Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
			}
			IsLoading = false;
			_isModifyClicked = false;
		}

		private void _timer_Tick(object sender, EventArgs e)
		{
			ErrorMsg = string.Empty;
			ShowErrorMsg = Visibility.Collapsed;
			_timer.Stop();
		}
	}
}
