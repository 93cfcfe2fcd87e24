using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

namespace Kies.Plugin.AStore.Views.Dialogs
{
	public partial class SellerMemberSignUp : UserControl
	{
		private enum ErrorFlag
		{
			NoError,
			InvalidEmailAddress,
			EmailAddressAlreadyUsed,
			RequiredFieldsMustFill,
			TermsAndContitions,
			InvalidFirstName,
			InvalidLastName,
			InvalidBirthday,
			InvalidBirthdayUnder14,
			InformationConditions,
			PrestoConditions
		}

		private enum ErrorMode
		{
			InvalidEmail,
			InvalidPassword,
			DifferentPasswords,
			RequiredField,
			TermsAndConditions,
			InvalidFirstName,
			InvalidLastName,
			InvalidBirthday,
			InvalidBirthdayUnder14,
			ValidEmail,
			InformationConditions,
			PrestoConditions
		}

		private AStoreManager _manager;
		private AStoreOtherChannelArgs _args;
		private Dictionary<ErrorMode, UIElement> errorTextBlocks;
		private bool _isTACLoaded;
		private bool _isPolicyLoaded;
		private bool _isAccountLoad;
		private bool _isItalyAccountLoad;

		public static readonly DependencyProperty IsODCProperty = DependencyProperty.Register("IsODC", typeof(bool), typeof(SellerMemberSignUp), new PropertyMetadata());

		public bool IsODC
		{
			get
			{
				return (bool)GetValue(IsODCProperty);
			}
			set
			{
				SetValue(IsODCProperty, value);
			}
		}

		public string FirstName
		{
			get
			{
				return ui_tbxFirstName.Text;
			}
			set
			{
				ui_tbxFirstName.Text = value;
			}
		}

		public string LastName
		{
			get
			{
				return ui_tbxLastName.Text;
			}
			set
			{
				ui_tbxLastName.Text = value;
			}
		}

		public string EmailID
		{
			get
			{
				return ui_tbxInputEmail.Text;
			}
			set
			{
				ui_tbxInputEmail.Text = value;
			}
		}

		public bool IsMister
		{
			get
			{
				bool? isChecked = ui_rdbMr.IsChecked;
				if (!isChecked.HasValue)
				{
					return false;
				}
				return isChecked.Value;
			}
			set
			{
				if (value)
				{
					ui_rdbMr.IsChecked = value;
				}
				else
				{
					ui_rdbMs.IsChecked = true;
				}
			}
		}

		public string BirthYear
		{
			get
			{
				return ui_cbbYear.Value;
			}
			set
			{
				ui_cbbYear.Value = value;
			}
		}

		public string BirthMonth
		{
			get
			{
				return ui_cbbMonth.Value;
			}
			set
			{
				int month = 0;
				if (Int32.TryParse(value, out month))
				{
					month = month - 1;
				}
				ui_cbbMonth.SelectedIndex = month;
			}
		}

		public string BirthDate
		{
			get
			{
				return ui_cbbDay.Value;
			}
			set
			{
				ui_cbbDay.Value = value;
			}
		}

		public bool IsTermsLoad
		{
			get
			{
				if (_manager == null)
				{
					return false;
				}
				if (_manager.CurrentGALSAREN == "222")
				{
					return _isAccountLoad && _isPolicyLoaded && _isTACLoaded && _isItalyAccountLoad;
				}
				return _isAccountLoad && _isPolicyLoaded && _isTACLoaded;
			}
		}


		private System.Windows.Data.XmlDataProvider _tncItaly = new System.Windows.Data.XmlDataProvider();

		public SellerMemberSignUp()
		{
			InitializeComponent();
		}

		public SellerMemberSignUp(AStoreManager manager, AStoreOtherChannelArgs args)
		{
			InitializeComponent();
			_manager = manager;
			_args = args;

			if (_manager.CurrentGALSAREN == "222")
			{
				_tncItaly.DataChanged += tncItaly_DataChanged;
			}

			Loaded += SellerMemberSignUp_Loaded;
			Unloaded += SellerMemberSignUp_Unloaded;

			ui_LoadingAni.Visibility = Visibility.Visible;
		}

		private void SellerMemberSignUp_Loaded(object sender, RoutedEventArgs e)
		{
			SetErrorTextBlock();

			if (_manager != null)
			{
				ui_tbkNationally.Text = GalsarenConverter.GALSARENToCountryName(_manager.CurrentGALSAREN);
			}

			if (_args != null)
			{
				switch (_args.ChannelType)
				{
					case AStoreOtherChannel.ODC:
						IsODC = true;
						SetODCMode();
						MemberSignUpDo(_args.Url);
						break;

				  case (AStoreOtherChannel.OSP):
				  case (AStoreOtherChannel.Seller):
					IsODC = false;
					SetOSPMode(_args);
					OSPMemberSignUpDo();
					break;
				}
			}
		}

		private void SellerMemberSignUp_Unloaded(object sender, RoutedEventArgs e)
		{
			Unloaded -= SellerMemberSignUp_Unloaded;

			UnloadTncHandlers();

			_manager = null;
			_args = null;
		}

		private void UnloadTncHandlers()
		{
			if (_manager == null)
			{
				return;
			}

			if (_manager.CurrentGALSAREN == "222")
			{
				_tncItaly.DataChanged -= tncItaly_DataChanged;
			}
		}

		private void DisableAllButtons()
		{
			ui_btnConfirm.IsEnabled = false;
			ui_btnCancel.IsEnabled = false;
		}

		private void EnableAllButtons()
		{
			ui_btnConfirm.IsEnabled = true;
			ui_btnCancel.IsEnabled = true;
		}

		private void SignUpCallback(int requestID, XDocument xDoc)
		{
			string resultCode = string.Empty;

			try
			{
				resultCode = (string)xDoc.Root.Element("resultCode") ?? string.Empty;

				switch (resultCode)
				{
					case "0":
						{
							if (_args.ChannelType == AStoreOtherChannel.OSP || _args.ChannelType == AStoreOtherChannel.Seller)
							{
								// OSP Login.
								_manager.WebDataEngine.Request(
									AStoreServiceRequest.login,
									this.CallbackReSignIn,
									"?Id=" + _args.EmailID +
									"&password=" + _args.Password +
									"&galsaren=" + _manager.CurrentGALSAREN);
							}
							else
							{
								// ODC Login.
								_manager.DoManagerJob(AStoreManagerJob.SignIn, null, new UserLoginRequestArgs(_args.EmailID, _args.UserID, _args.Password, _args.NameAuthYn, _args.RealAge));
							}
							break;
						}

					default:
						{
							if (_args.ChannelType == AStoreOtherChannel.OSP || _args.ChannelType == AStoreOtherChannel.Seller)
							{
								AStoreLogger.Error("[SellerMemberSignUp] An unhandled resultCode for ospSignUp.as - resultCode : " + resultCode);
							}
							else
							{
								AStoreLogger.Error("[SellerMemberSignUp] An unhandled resultCode for updateProfile.as - resultCode : " + resultCode);
							}
							_manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), null);
							break;
						}
				}
			}
			catch (Exception ex)
			{
				AStoreLogger.Error("[SellerMemberSignUp] An exception has occurred while parse response of updateProfile.as/ospSignUp.as!", ex);
				if (_manager != null)
				{
					_manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
				}
			}

			ui_LoadingAni.Visibility = Visibility.Hidden;
			EnableAllButtons();
		}

		private void CallbackReSignIn(int requestID, XDocument xDoc)
		{
			string email = string.Empty;
			string password = string.Empty;
			string resultCode = string.Empty;

			try
			{
				resultCode = AStoreUtil.GetElementValue(xDoc.Root, "resultCode");
				switch (resultCode)
				{
					case "0":
						{
							if (!string.IsNullOrEmpty(_manager.UserEmail))
							{
								email = _args.EmailID;
								_manager.UserEmail = email;
							}
							if (!string.IsNullOrEmpty(_manager.UserPassword))
							{
								password = _args.Password;
								_manager.UserPassword = password;
							}
							string userID = AStoreUtil.GetElementValue(xDoc.Root, "userId");

							// Nameauth.
							bool nameauth = false;
							int realAge = 0;
							try
							{
								nameauth = bool.Parse(AStoreUtil.GetElementValue(xDoc.Root, "nameAuthYn", bool.FalseString));
								realAge = int.Parse(AStoreUtil.GetElementValue(xDoc.Root, "realAge", "0"));
							}
							catch (Exception nameauthEx)
							{
								AStoreLogger.Error("[SellerMemberSignUp] An exception has occurred while parse nameauth value!", nameauthEx);
								nameauth = false;
								realAge = 0;
							}
							// Do Login only if signup succeeded
							_manager.DoManagerJob(AStoreManagerJob.SignIn, null, new UserLoginRequestArgs(email, userID, password, nameauth, realAge));
							break;
						}

					default:
						{
							AStoreLogger.Error("[SellerMemberSignUp] An unhandled resultCode for signIn.as - resultCode : " + resultCode);
							_manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), null);
							break;
						}
				}
			}
			catch (Exception ex)
			{
				AStoreLogger.Error("[SellerMemberSignUp] An exception has occurred while parse response of signIn.as!", ex);
				if (_manager != null)
				{
					_manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
				}
			}

			ui_LoadingAni.Visibility = Visibility.Hidden;
			EnableAllButtons();
		}

		#region UI Event Handler
		private void Confirm_Click(object sender, RoutedEventArgs e)
		{
			DisableAllButtons();
			// Check signup fields
			DoSignUp();
		}

		private void DoSignUp()
		{
			ui_LoadingAni.Visibility = Visibility.Visible;
			SetErrorMessageHidden();
			ErrorFlag ret = CheckSignUpFields();
			if (ret == ErrorFlag.NoError)
			{
				string emailId = ui_tbxInputEmail.Text;
				string firstName = (_manager.CurrentGALSAREN == "450" ? ui_tbxLastName.Text : ui_tbxFirstName.Text);
				string lastName = (_manager.CurrentGALSAREN == "450" ? ui_tbxFirstName.Text : ui_tbxLastName.Text);
				string genderCode = string.Empty;
				if ((bool)ui_rdbMr.IsChecked)
				{
					genderCode = "0";
				}
				else if ((bool)ui_rdbMs.IsChecked)
				{
					genderCode = "1";
				}

				string birthDate = ui_cbbDay.Text;
				string birthMonth = (ui_cbbMonth.SelectedIndex + 1).ToString();
				string birthYear = ui_cbbYear.Text;

				string userId2 = _args.UserID;
				string password = _args.Password;
				string code = ((_args.ChannelType == AStoreOtherChannel.OSP) ? "01" : "02");

				string emailAgreement = string.Empty;
				if ((bool)ui_rdbEmailRecvYes.IsChecked)
				{
					emailAgreement = "true";
				}
				else if ((bool)ui_rdbEmailRecvNo.IsChecked)
				{
					emailAgreement = "false";
				}

				if (_args.ChannelType == AStoreOtherChannel.ODC)
				{
					_manager.WebDataEngine.Request(
						AStoreServiceRequest.updateProfile,
						this.SignUpCallback,
						"?firstName=" + firstName +
						"&lastName=" + lastName +
						"&genderCode=" + genderCode +
						"&birthYear=" + birthYear +
						"&birthMonth=" + birthMonth +
						"&birthDate=" + birthDate +
						"&emailAgreement=" + emailAgreement
						);
				}
				else
				{
					_manager.WebDataEngine.Request(
						AStoreServiceRequest.ospSignUp,
						this.SignUpCallback,
						"?Id=" + emailId +
						"&password=" + password +
						"&repassword=" + password +
						"&firstName=" + firstName +
						"&lastName=" + lastName +
						"&genderCode=" + genderCode +
						"&birthYear=" + birthYear +
						"&birthMonth=" + birthMonth +
						"&birthDate=" + birthDate +
						"&emailAgreement=" + emailAgreement +
						"&userId=" + userId2 +
						"&code=" + code
						);
				}
			}
			else
			{
				ui_LoadingAni.Visibility = Visibility.Hidden;
				EnableAllButtons();
			}
		}

		private void Cancel_Click(object sender, RoutedEventArgs e)
		{
			if (_manager != null)
			{
				_manager.DoManagerJob(AStoreManagerJob.SignOut, null, null);
				_manager.NavigateBack();
			}
		}

		private void TbxFirstName_LostFocus(object sender, RoutedEventArgs e)
		{
			if (_manager == null)
			{
				return;
			}
			if (!AStoreFieldValidUtil.CheckNameField(ui_tbxFirstName.Text))
			{
				SetErrorMessageHidden();
				if (_manager.CurrentGALSAREN == "450")
				{
					errorTextBlocks[ErrorMode.InvalidLastName].Visibility = Visibility.Visible;
				}
				else
				{
					errorTextBlocks[ErrorMode.InvalidFirstName].Visibility = Visibility.Visible;
				}
			}
			else if (_manager.CurrentGALSAREN == "450")
			{
				errorTextBlocks[ErrorMode.InvalidLastName].Visibility = Visibility.Hidden;
			}
			else
			{
				errorTextBlocks[ErrorMode.InvalidFirstName].Visibility = Visibility.Hidden;
			}
		}

		private void TbxLastName_LostFocus(object sender, RoutedEventArgs e)
		{
			if (_manager == null)
			{
				return;
			}
			if (!AStoreFieldValidUtil.CheckNameField(ui_tbxLastName.Text))
			{
				SetErrorMessageHidden();
				if (_manager.CurrentGALSAREN == "450")
				{
					errorTextBlocks[ErrorMode.InvalidFirstName].Visibility = Visibility.Visible;
				}
				else
				{
					errorTextBlocks[ErrorMode.InvalidLastName].Visibility = Visibility.Visible;
				}
			}
			else if (_manager.CurrentGALSAREN == "450")
			{
				errorTextBlocks[ErrorMode.InvalidFirstName].Visibility = Visibility.Hidden;
			}
			else
			{
				errorTextBlocks[ErrorMode.InvalidLastName].Visibility = Visibility.Hidden;
			}
		}

		private void CallbackTermsAndConditions(int requestID, XDocument xDoc)
		{
			if (_manager == null)
			{
				return;
			}
			string resultCode = string.Empty;

			try
			{
				resultCode = (string)xDoc.Root.Element("resultCode") ?? string.Empty;
				switch (resultCode)
				{
					case "0":
						{
							ui_tbxTermsNConditions.Text = (string)xDoc.Root.Element("singleStringValue") ?? string.Empty;
							break;
						}

					default:
						{
							AStoreLogger.Error("[SellerMemberSignUp] An unhandled resultCode for termsNCondition.as - resultCode : " + resultCode);
							ui_tbxTermsNConditions.Text = Kies.Plugin.AStore.Models.CommonResource.StringResource.CNetworkErrorDesc;
							break;
						}
				}
			}
			catch (Exception ex)
			{
				AStoreLogger.Error("[SellerMemberSignUp] An exception has occurred while parse response of termsNCondition.as!", ex);
				ui_tbxTermsNConditions.Text = Kies.Plugin.AStore.Models.CommonResource.StringResource.CNetworkErrorDesc;
			}

			_isTACLoaded = true;

			if (IsTermsLoad)
			{
				ui_LoadingAni.Visibility = Visibility.Hidden;
			}
		}

		private void CallbackPrivacy(int requestID, XDocument xDoc)
		{
			if (_manager == null)
			{
				return;
			}
			string resultCode = string.Empty;

			try
			{
				resultCode = (string)xDoc.Root.Element("resultCode") ?? string.Empty;
				switch (resultCode)
				{
					case "0":
						{
							ui_tbxPrivacyPolicy.Text = (string)xDoc.Root.Element("singleStringValue") ?? string.Empty;
							break;
						}

					default:
						{
							AStoreLogger.Error("[SellerMemberSignUp] An unhandled resultCode for policy.as - resultCode : " + resultCode);
							ui_tbxPrivacyPolicy.Text = Kies.Plugin.AStore.Models.CommonResource.StringResource.CNetworkErrorDesc;
							break;
						}
				}
			}
			catch (Exception ex)
			{
				AStoreLogger.Error("[SellerMemberSignUp] An exception has occurred while parse response of policy.as!", ex);
				ui_tbxPrivacyPolicy.Text = Kies.Plugin.AStore.Models.CommonResource.StringResource.CNetworkErrorDesc;
			}

			_isPolicyLoaded = true;

			if (IsTermsLoad)
			{
				ui_LoadingAni.Visibility = Visibility.Hidden;
			}
		}

		private void CallbackQuavilorAccounts(int requestID, XDocument xDoc)
		{
			if (_manager == null)
			{
				return;
			}
			string resultCode = string.Empty;

			try
			{
				resultCode = (string)xDoc.Root.Element("resultCode") ?? string.Empty;
				switch (resultCode)
				{
					case "0":
						{
							ui_tbxAccountTC.Text = (string)xDoc.Root.Element("singleStringValue") ?? string.Empty;
							break;
						}

					default:
						{
							AStoreLogger.Error("[SellerMemberSignUp] An unhandled resultCode for accounttnc.as - resultCode : " + resultCode);
							ui_tbxAccountTC.Text = Kies.Plugin.AStore.Models.CommonResource.StringResource.CNetworkErrorDesc;
							break;
						}
				}
			}
			catch (Exception ex)
			{
				AStoreLogger.Error("[SellerMemberSignUp] An exception has occurred while parse response of accounttnc.as!", ex);
				ui_tbxAccountTC.Text = Kies.Plugin.AStore.Models.CommonResource.StringResource.CNetworkErrorDesc;
			}

			_isAccountLoad = true;

			if (IsTermsLoad)
			{
				ui_LoadingAni.Visibility = Visibility.Hidden;
			}
		}

		private void tncItaly_DataChanged(object sender, EventArgs e)
		{
			var dataprovider = sender as System.Windows.Data.XmlDataProvider;

			if (dataprovider != null)
			{
				var xDoc = XDocument.Parse(dataprovider.Document.InnerXml);

				if (xDoc != null)
				{
					if (xDoc.Root.Name.LocalName.Equals("Letter"))
					{
						ui_tbxItalyInformationContent.Text = xDoc.Root.Value;
					}
					else
					{
						UnloadTncHandlers();
						ui_tbxItalyInformationContent.Text = Kies.Plugin.AStore.Models.CommonResource.StringResource.CNetworkErrorDesc;

						_manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
					}
				}

				dataprovider.DataChanged -= tncItaly_DataChanged;

				_isItalyAccountLoad = true;


				if (IsTermsLoad)
				{
					ui_LoadingAni.Visibility = Visibility.Hidden;
				}
			}
		}
		#endregion

		public void SetODCMode()
		{
			ui_grdItalyMoreInfo.Visibility = Visibility.Hidden;
			ui_chbHolettoMain.Visibility = Visibility.Hidden;
			ui_chbPresto.Visibility = Visibility.Hidden;

			ui_grdQuavilorAppsTC.Visibility = Visibility.Hidden;
			ui_grdAppsLine.Visibility = Visibility.Hidden;
			ui_grdAppsTermsAndConditions.Visibility = Visibility.Hidden;

			ui_grdPrivacyPolicy.Visibility = Visibility.Hidden;
			ui_grdPrivacyLine.Visibility = Visibility.Hidden;
			ui_grdPrivacyPolicyLayer.Visibility = Visibility.Hidden;

			ui_grdAccountTC.Visibility = Visibility.Hidden;
			ui_grdSSTLine.Visibility = Visibility.Hidden;
			ui_grdServiceTermsAndConditions.Visibility = Visibility.Hidden;

			ui_tbxInputEmail.IsEnabled = false;

			ui_rdbEmailRecvNo.IsChecked = true;
			ui_rdbMr.IsChecked = true;
		}

		public void SetOSPMode(AStoreOtherChannelArgs args)
		{
			if (args == null)
			{
				return;
			}

			if (_manager.CurrentGALSAREN != "222")
			{
				ui_rdbEmailRecvNo.IsChecked = true;
				ui_grdItalyMoreInfo.Visibility = Visibility.Hidden;
				ui_chbHolettoMain.Visibility = Visibility.Hidden;
				ui_chbPresto.Visibility = Visibility.Hidden;
			}
			else
			{
				ui_grdItalyMoreInfo.Visibility = Visibility.Visible;
				ui_chbHolettoMain.Visibility = Visibility.Visible;
				ui_chbPresto.Visibility = Visibility.Visible;
			}
			ui_grdQuavilorAppsTC.Visibility = Visibility.Visible;
			ui_grdAppsLine.Visibility = Visibility.Visible;
			ui_grdAppsTermsAndConditions.Visibility = Visibility.Visible;

			ui_grdPrivacyPolicy.Visibility = Visibility.Visible;
			ui_grdPrivacyLine.Visibility = Visibility.Visible;
			ui_grdPrivacyPolicyLayer.Visibility = Visibility.Visible;

			ui_grdAccountTC.Visibility = Visibility.Visible;
			ui_grdSSTLine.Visibility = Visibility.Visible;
			ui_grdServiceTermsAndConditions.Visibility = Visibility.Visible;

			ui_tbxInputEmail.IsEnabled = false;

			ui_tbxFirstName.IsEnabled = true;
			ui_tbxLastName.IsEnabled = true;
			ui_rdbMr.IsChecked = true;

			OnVisibleSpecialAccount();
		}

		private void OnVisibleSpecialAccount()
		{
			if (_manager.GetCurrentStoreAddress != null)
			{
				_manager.WebDataEngine.Request("http://" + _manager.GetCurrentStoreAddress + "/member/termsNCondition.as?galsaren=" + _manager.CurrentGALSAREN, CallbackTermsAndConditions, string.Empty);
				_manager.WebDataEngine.Request("http://" + _manager.GetCurrentStoreAddress + "/member/policy.as?galsaren=" + _manager.CurrentGALSAREN, CallbackPrivacy, string.Empty);
				_manager.WebDataEngine.Request("http://" + _manager.GetCurrentStoreAddress + "/member/accounttnc.as?galsaren=" + _manager.CurrentGALSAREN, CallbackQuavilorAccounts, string.Empty);

				if (_manager.CurrentGALSAREN == "222")
				{
					var url = new Uri("http://" + _manager.GetCurrentStoreAddress + "/member/letter.as");
					_tncItaly.Source = url;
				}
			}

			if (AStoreUtil.IsEEACheck(_manager.CurrentGALSAREN))
			{
				ui_grdDataOutSideCheck.Visibility = Visibility.Visible;
				ui_cnbDataOutSideCheck.Visibility = Visibility.Visible;
			}
		}

		private void SetErrorTextBlock()
		{
			errorTextBlocks = new Dictionary<ErrorMode, UIElement>();
			errorTextBlocks.Add(ErrorMode.InvalidEmail, ui_tbkErrInvalidEmail);
			if (_manager != null && _manager.CurrentGALSAREN == "450")
			{
				errorTextBlocks.Add(ErrorMode.InvalidFirstName, ui_tbkInvalidLastName);
				errorTextBlocks.Add(ErrorMode.InvalidLastName, ui_tbkInvalidFirstName);
			}
			else
			{
				errorTextBlocks.Add(ErrorMode.InvalidFirstName, ui_tbkInvalidFirstName);
				errorTextBlocks.Add(ErrorMode.InvalidLastName, ui_tbkInvalidLastName);
			}
			errorTextBlocks.Add(ErrorMode.InvalidBirthday, ui_tbkInvalidBirthday);
			errorTextBlocks.Add(ErrorMode.InvalidBirthdayUnder14, ui_tbkInvalidBirthdayUnder14);
			errorTextBlocks.Add(ErrorMode.RequiredField, ui_tbkErrRequiredField);
			errorTextBlocks.Add(ErrorMode.TermsAndConditions, ui_tbkErrTermsAndConditions);
			errorTextBlocks.Add(ErrorMode.ValidEmail, ui_tbkValidEmail);
			if (_manager != null && _manager.CurrentGALSAREN == "222")
			{
				errorTextBlocks.Add(ErrorMode.InformationConditions, ui_tbkErrTermsAndConditions);
				errorTextBlocks.Add(ErrorMode.PrestoConditions, ui_tbkErrTermsAndConditions);
			}
		}

		private void SetErrorMessageHidden()
		{
			foreach (var temp in errorTextBlocks.Values)
			{
				temp.Visibility = Visibility.Hidden;
			}
		}

		// ODC Signup Job
		private void MemberSignUpDo(string url)
		{
			_manager.WebDataEngine.Request(url, CallbackMemberProfileData, null);
		}

		private void CallbackMemberProfileData(int requestID, XDocument xDoc)
		{
			string resultCode = string.Empty;
			try
			{
				resultCode = (string)xDoc.Root.Element("resultCode") ?? string.Empty;
				switch (resultCode)
				{
					case "0":
						{
							XElement memberProfile = xDoc.Root.Element("memberProfile");

							// Email.
							ui_tbxInputEmail.Text = (string)memberProfile.Element("email") ?? string.Empty;

							// FirstName. LastName.
							string firstName = (string)memberProfile.Element("firstName") ?? string.Empty;
							string lastName = (string)memberProfile.Element("lastName") ?? string.Empty;
							ui_tbxFirstName.Text = (_manager.CurrentGALSAREN == "450" ? lastName : firstName);
							ui_tbxLastName.Text = (_manager.CurrentGALSAREN == "450" ? firstName : lastName);

							// BirthMonth.
							ui_cbbDay.Value = (string)memberProfile.Element("birthDate") ?? string.Empty;
							ui_cbbMonth.SelectedIndex = int.Parse((string)memberProfile.Element("birthMonth") ?? "1") - 1;
							ui_cbbYear.Value = (string)memberProfile.Element("birthYear") ?? string.Empty;
							if (bool.Parse((string)memberProfile.Element("newsAgreementYn") ?? string.Empty))
							{
								ui_rdbEmailRecvYes.IsChecked = true;
							}
							else
							{
								ui_rdbEmailRecvNo.IsChecked = true;
							}

							_isTACLoaded = true;
							_isAccountLoad = true;
							_isItalyAccountLoad = true;
							_isPolicyLoaded = true;

							if (IsTermsLoad)
							{
								ui_LoadingAni.Visibility = Visibility.Hidden;
							}
							break;
						}

					default:
						{
							AStoreLogger.Error("[SellerMemberSignUp] An unhandled resultCode for memberProfile.as - resultCode : " + resultCode);
							_manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), result =>
							{
								_manager.NavigateBack();
							});
							break;
						}
				}
			}
			catch (Exception ex)
			{
				AStoreLogger.Error("[SellerMemberSignUp] An exception has occurred while parse response of memberProfile.as for ODC SignUp!", ex);
				if (_manager != null)
				{
					_manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, result =>
					{
						_manager.NavigateBack();
					});
				}
			}
		}

		// OSP Signup Job
		private void OSPMemberSignUpDo()
		{
			// Email.
			ui_tbxInputEmail.Text = _args.EmailID;

			// FirstName. LastName.
			ui_tbxFirstName.Text = (_manager.CurrentGALSAREN == "450" ? _args.LastName : _args.FirstName);
			ui_tbxLastName.Text = (_manager.CurrentGALSAREN == "450" ? _args.FirstName : _args.LastName);

			// BirthMonth.
			if (!string.IsNullOrEmpty(_args.BirthDate))
			{
				ui_cbbYear.Value = _args.BirthDate.Substring(0, 4);
				ui_cbbDay.Value = _args.BirthDate.Substring(6, 2);
				ui_cbbMonth.SelectedIndex = int.Parse(_args.BirthDate.Substring(4, 2)) - 1;
			}
		}

		private ErrorFlag CheckSignUpFields()
		{
			ErrorFlag result = ErrorFlag.NoError;
			if (!CheckRequiedFields())
			{
				errorTextBlocks[ErrorMode.RequiredField].Visibility = Visibility.Visible;
				return ErrorFlag.RequiredFieldsMustFill;
			}
			if (!AStoreFieldValidUtil.CheckNameField(ui_tbxFirstName.Text.Trim()))
			{
				errorTextBlocks[ErrorMode.InvalidFirstName].Visibility = Visibility.Visible;
				return ErrorFlag.InvalidFirstName;
			}
			if (!AStoreFieldValidUtil.CheckNameField(ui_tbxLastName.Text.Trim()))
			{
				errorTextBlocks[ErrorMode.InvalidLastName].Visibility = Visibility.Visible;
				return ErrorFlag.InvalidLastName;
			}
			if (!AStoreFieldValidUtil.CheckBirthdayFields(ui_cbbYear.Value, (ui_cbbMonth.SelectedIndex + 1).ToString(), ui_cbbDay.Value))
			{
				errorTextBlocks[ErrorMode.InvalidBirthday].Visibility = Visibility.Visible;
				return ErrorFlag.InvalidBirthday;
			}
			var ageLimit = Kies.Plugin.AStore.Models.CommonResource.StoreCommon.AgeLimit;
			if (ageLimit > 0)
			{
				if (!AStoreFieldValidUtil.CheckAgeLimit(ui_cbbYear.Value, (ui_cbbMonth.SelectedIndex + 1).ToString(), ui_cbbDay.Value, ageLimit))
				{
					ui_tbkInvalidBirthdayUnder14.Message = string.Format(Kies.Plugin.AStore.Models.CommonResource.StringResource.AQuavilorApps166, ageLimit.ToString());
					errorTextBlocks[ErrorMode.InvalidBirthdayUnder14].Visibility = Visibility.Visible;
					return ErrorFlag.InvalidBirthdayUnder14;
				}
			}
			if (!IsODC)
			{
				if (!CheckTermsAndConditions())
				{
					errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Visible;
					return ErrorFlag.TermsAndContitions;
				}
				if (!CheckPrivacyPolicy())
				{
					errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Visible;
					return ErrorFlag.TermsAndContitions;
				}

				if (!CheckAccountTcMain())
				{
					errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Visible;
					return ErrorFlag.TermsAndContitions;
				}

				if (_manager == null)
				{
					errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Visible;
					return ErrorFlag.TermsAndContitions;
				}

				if (_manager.CurrentGALSAREN == "222")
				{
					if (!CheckItalyInformationConditions())
					{
						errorTextBlocks[ErrorMode.InformationConditions].Visibility = Visibility.Visible;
						return ErrorFlag.InformationConditions;
					}
					if (!CheckItalyPrestoConditions())
					{
						errorTextBlocks[ErrorMode.PrestoConditions].Visibility = Visibility.Visible;
						return ErrorFlag.PrestoConditions;
					}
				}

				// DATA Outside Check
				if (AStoreUtil.IsEEACheck(_manager.CurrentGALSAREN))
				{
					if (!CheckDataOutSideConditions())
					{
						errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Visible;
						return ErrorFlag.TermsAndContitions;
					}
				}
			}

			return result;
		}

		private bool CheckRequiedFields()
		{
			bool result = false;
			if (!(ui_tbxFirstName.Text.Trim() == string.Empty) && !(ui_tbxLastName.Text.Trim() == string.Empty) && ui_cbbDay.SelectedIndex >= 0 && ui_cbbMonth.SelectedIndex >= 0 && ui_cbbYear.SelectedIndex >= 0 && (ui_rdbMr.IsChecked != false || ui_rdbMs.IsChecked != false) && (ui_rdbEmailRecvNo.IsChecked != false || ui_rdbEmailRecvYes.IsChecked != false))
			{
				result = true;
			}
			return result;
		}

		private void ChbTermsAndConditionsMain_Checked(object sender, RoutedEventArgs e)
		{
			if (_manager == null)
			{
				return;
			}

			if (!_manager.CurrentGALSAREN.Equals("222"))
			{
				errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Hidden;
			}
			else
			{
				if ((bool)ui_chbHolettoMain.IsChecked)
				{
					if ((bool)ui_chbPresto.IsChecked)
					{
						errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Hidden;
					}
				}
			}
		}

		private void ChbInformationConditionsMain_Checked(object sender, RoutedEventArgs e)
		{
			if ((bool)ui_chbQuavilorAppsTcMain.IsChecked)
			{
				if ((bool)ui_chbPrivacyPolicyMain.IsChecked)
				{
					if ((bool)ui_chbQuavilorAccountTcMain.IsChecked)
					{
						if ((bool)ui_chbPresto.IsChecked)
						{
							errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Hidden;
						}
					}
				}
			}
		}

		private void ChbPresto_Checked(object sender, RoutedEventArgs e)
		{
			if ((bool)ui_chbHolettoMain.IsChecked)
			{
				if ((bool)ui_chbQuavilorAppsTcMain.IsChecked)
				{
					if ((bool)ui_chbPrivacyPolicyMain.IsChecked)
					{
						if ((bool)ui_chbQuavilorAccountTcMain.IsChecked)
						{
							errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Hidden;
						}
					}
				}
			}
		}

		private void OnDataOutSideCheck_Checked(object sender, RoutedEventArgs e)
		{
			if (ui_cnbDataOutSideCheck.IsChecked.Value)
			{
				errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Hidden;
			}
		}

		private bool CheckTermsAndConditions()
		{
			return ui_chbQuavilorAppsTcMain.IsChecked.Value;
		}

		private bool CheckPrivacyPolicy()
		{
			return ui_chbPrivacyPolicyMain.IsChecked.Value;
		}

		private bool CheckAccountTcMain()
		{
			return ui_chbQuavilorAccountTcMain.IsChecked.Value;
		}

		private bool CheckItalyInformationConditions()
		{
			return ui_chbHolettoMain.IsChecked.Value;
		}

		private bool CheckItalyPrestoConditions()
		{
			return ui_chbPresto.IsChecked.Value;
		}

		private bool CheckDataOutSideConditions()
		{
			return ui_cnbDataOutSideCheck.IsChecked.Value;
		}
	}
}
