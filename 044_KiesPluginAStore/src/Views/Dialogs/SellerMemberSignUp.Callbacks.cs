/*
 * Handles the server replies and checkbox events of the seller sign-up dialog. A sign-up reply
 * with resultCode "0" leads to a login, either through a login request whose reply
 * CallbackReSignIn reads or directly through the manager's SignIn job. The three terms texts are
 * requested together by OnVisibleSpecialAccount, and each reply sets its own flag; the loading
 * animation is hidden only once IsTermsLoad sees every flag set. Unloading clears _manager and
 * _args, which the guarded callbacks check so that late replies are dropped.
 */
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
	public partial class SellerMemberSignUp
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

		/// <summary>
		/// Keys of errorTextBlocks; the checkbox handlers below only ever hide the
		/// TermsAndConditions entry and never show it again.
		/// </summary>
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
		private bool _isTACLoaded;
		private bool _isAccountLoad;

		/// <summary>
		/// True once every terms text the dialog needs has been answered; when CurrentGALSAREN is
		/// "222" the _isItalyAccountLoad flag is needed as well.
		/// </summary>
		public bool IsTermsLoad
		{
			get
			{
				// Returns false after unload, so a late callback never hides the animation on a
				// torn-down dialog.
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

		/// <summary>
		/// Unsubscribes itself first so it runs only once, then drops the manager and arguments
		/// that the guarded callbacks test for null.
		/// </summary>
		private void SellerMemberSignUp_Unloaded(object sender, RoutedEventArgs e)
		{
			Unloaded -= SellerMemberSignUp_Unloaded;

			UnloadTncHandlers();

			_manager = null;
			_args = null;
		}

		/// <summary>
		/// Reads the sign-up reply; on any outcome, including an exception, the loading animation
		/// is hidden and the buttons are enabled again at the end.
		/// </summary>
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
							// The OSP and Seller channels log in through a separate request with
							// escaped credentials, where a null email or password becomes empty;
							// other channels pass the sign-up arguments straight to the SignIn
							// job.
							if (_args.ChannelType == AStoreOtherChannel.OSP || _args.ChannelType == AStoreOtherChannel.Seller)
							{
								// OSP Login.
								_manager.WebDataEngine.Request(
									AStoreServiceRequest.login,
									new Action<int, XDocument, object>(this.CallbackReSignIn),
									"?Id=" + Uri.EscapeDataString(_args.EmailID ?? string.Empty) +
									"&password=" + Uri.EscapeDataString(_args.Password ?? string.Empty) +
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
							// Any code other than "0" is shown to the user with the code itself,
							// after being logged with the request name of the channel.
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

		/// <summary>
		/// Reads the login reply that follows an OSP or Seller sign-up and starts the SignIn job
		/// with the user ID taken from the reply.
		/// </summary>
		private void CallbackReSignIn(int requestID, XDocument xDoc)
		{
			string email = string.Empty;
			string password = string.Empty;
			string resultCode = string.Empty;

			try
			{
				resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
				switch (resultCode)
				{
					case "0":
						{
							email = _args.EmailID;
							password = _args.Password;
							// The stored email and password are overwritten only when the manager
							// already holds a non-empty value.
							if (!string.IsNullOrEmpty(_manager.UserEmail))
							{
								_manager.UserEmail = email;
							}
							if (!string.IsNullOrEmpty(_manager.UserPassword))
							{
								_manager.UserPassword = password;
							}
							string userID = AStoreXmlUtil.GetElementValue(xDoc.Root, "userId");

							// Nameauth.
							bool nameauth = false;
							int realAge = 0;
							// A separate try lets a bad nameAuthYn or realAge fall back to false
							// and 0 without aborting the login; for example, realAge "abc" makes
							// int.Parse throw, and sign-in still runs with false and 0.
							try
							{
								nameauth = bool.Parse(AStoreXmlUtil.GetElementValue(xDoc.Root, "nameAuthYn", bool.FalseString));
								realAge = int.Parse(AStoreXmlUtil.GetElementValue(xDoc.Root, "realAge", "0"));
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
							// The failure popup carries the server's result code so the user sees
							// which code came back.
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

		/// <summary>
		/// Fills the terms text box; on an unhandled code or a parse error the box shows the
		/// network error text instead.
		/// </summary>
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

			// The flag is set even on failure, so an error in one text does not leave the loading
			// animation running forever.
			_isTACLoaded = true;

			if (IsTermsLoad)
			{
				ui_LoadingAni.Visibility = Visibility.Hidden;
			}
		}

		/// <summary>
		/// Same pattern as the terms callback, for the privacy policy text and _isPolicyLoaded.
		/// </summary>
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

		/// <summary>
		/// Same pattern again, for the account terms text and _isAccountLoad.
		/// </summary>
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

#endregion

		/// <summary>
		/// Sends the three text requests at once; they can answer in any order, which is why each
		/// callback checks IsTermsLoad rather than hiding the animation itself.
		/// </summary>
		private void OnVisibleSpecialAccount()
		{
			if (_manager.GetCurrentStoreAddress != null)
			{
				_manager.WebDataEngine.Request("http://" + _manager.GetCurrentStoreAddress + "/member/termsNCondition.as?galsaren=" + _manager.CurrentGALSAREN, CallbackTermsAndConditions, string.Empty);
				_manager.WebDataEngine.Request("http://" + _manager.GetCurrentStoreAddress + "/member/policy.as?galsaren=" + _manager.CurrentGALSAREN, CallbackPrivacy, string.Empty);
				_manager.WebDataEngine.Request("http://" + _manager.GetCurrentStoreAddress + "/member/accounttnc.as?galsaren=" + _manager.CurrentGALSAREN, CallbackQuavilorAccounts, string.Empty);

				if (_manager.CurrentGALSAREN == "222")
				{
					// Only for "222" is the extra letter page loaded into the _tncItaly browser.
					var url = new Uri("http://" + _manager.GetCurrentStoreAddress + "/member/letter.as");
					_tncItaly.Source = url;
				}
			}

			// The data-outside check box and its grid are shown only when IsEEACheck accepts the
			// current GALSAREN.
			if (AStoreUtil.IsEEACheck(_manager.CurrentGALSAREN))
			{
				ui_grdDataOutSideCheck.Visibility = Visibility.Visible;
				ui_cnbDataOutSideCheck.Visibility = Visibility.Visible;
			}
		}

		/// <summary>
		/// Fills the form from an existing member profile; on failure a popup is shown and the
		/// dialog navigates back once it is closed.
		/// </summary>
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
							// For "450" the two names trade boxes: with firstName "A" and lastName
							// "B", the first-name box shows "B" and the last-name box "A".
							ui_tbxFirstName.Text = (_manager.CurrentGALSAREN == "450" ? lastName : firstName);
							ui_tbxLastName.Text = (_manager.CurrentGALSAREN == "450" ? firstName : lastName);

							// BirthMonth.
							ui_cbbDay.Value = (string)memberProfile.Element("birthDate") ?? string.Empty;
							// The month list is zero-based: "3" selects index 2, and a missing
							// month counts as "1" and selects index 0.
							ui_cbbMonth.SelectedIndex = int.Parse((string)memberProfile.Element("birthMonth") ?? "1") - 1;
							ui_cbbYear.Value = (string)memberProfile.Element("birthYear") ?? string.Empty;
							// A missing newsAgreementYn gives bool.Parse an empty string, which
							// throws and lands in the catch below, leading to the network error
							// popup and navigation back.
							if (bool.Parse((string)memberProfile.Element("newsAgreementYn") ?? string.Empty))
							{
								ui_rdbEmailRecvYes.IsChecked = true;
							}
							else
							{
								ui_rdbEmailRecvNo.IsChecked = true;
							}

							// This path shows no terms texts, so all four load flags are set here
							// to let IsTermsLoad turn true.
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

		/// <summary>
		/// Outside "222" ticking this box alone clears the terms error; for "222" the error is
		/// cleared only when both the main box and the Presto box are ticked.
		/// </summary>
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

		/// <summary>
		/// Clears the terms error only when the apps terms, privacy policy, account terms and
		/// Presto boxes are all ticked.
		/// </summary>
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

		/// <summary>
		/// Clears the terms error only when the main box and all three information boxes are ticked
		/// together with Presto.
		/// </summary>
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

		/// <summary>
		/// Ticking the data-outside box clears the same TermsAndConditions error as the other
		/// boxes.
		/// </summary>
		private void OnDataOutSideCheck_Checked(object sender, RoutedEventArgs e)
		{
			if (ui_cnbDataOutSideCheck.IsChecked.Value)
			{
				errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Hidden;
			}
		}

		/// <summary>
		/// Reads the box value directly; the check helpers below do the same for the privacy policy
		/// and account terms boxes.
		/// </summary>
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
	}
}
