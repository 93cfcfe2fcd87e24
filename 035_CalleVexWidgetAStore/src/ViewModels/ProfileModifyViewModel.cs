/*
 * Drives the profile-edit page and its change-password layer. The view passes each form as one
 * delimited string of key=value segments. ParseProfileData turns the profile form into a
 * MemberProfile, which is checked for names, birthday and a minimum age chosen by
 * Manager.CurrentGALSAREN before an UpdateProfile job is posted. The password form is split into
 * current, new and confirm values, validated, then sent as a ChangePassword job. Each form has its
 * own flag that blocks repeat submits until its callback clears it, and a three-second
 * DispatcherTimer blanks ErrorMsg after each error it shows.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Resources;
using System.Globalization;
using System.Xml.Linq;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.UI.Common;
using System.Windows.Threading;
using CalleVex.Widget.AStore.Models;
using static CalleVex.Widget.AStore.Models.CommonResource;
using CalleVex.Widget.AStore.Controllers.Commons;
using System.Windows.Controls;

namespace CalleVex.Widget.AStore.ViewModels
{
    public class ProfileModifyViewModel : PageViewModelBase
    {
        private MemberProfile _memberProfile;
        private string errorMsg;
        private string errorMsgChangePassword;
        private RelayCommand _profilemodifyModifyCommand;
        private RelayCommand _profilemodifyCancelCommand;
        private RelayCommand _profilemodifyChangeOkCommand;
        /// <summary>
        /// Starts collapsed and is collapsed again after a successful password change.
        /// </summary>
        private Visibility changePasswordLayerVisibility = Visibility.Collapsed;

        public ICommand ProfilemodifyModifyCommand
        {
            get
            {
                if (_profilemodifyModifyCommand == null)
                    _profilemodifyModifyCommand = new RelayCommand((param) => OnProfilemodifyModify(param));
                return _profilemodifyModifyCommand;
            }
        }

        public ICommand ProfilemodifyCancelCommand
        {
            get
            {
                if (_profilemodifyCancelCommand == null)
                    _profilemodifyCancelCommand = new RelayCommand((param) => OnProfilemodifyCancel());
                return _profilemodifyCancelCommand;
            }
        }

        public ICommand ProfilemodifyChangeOkCommand
        {
            get
            {
                if (_profilemodifyChangeOkCommand == null)
                    _profilemodifyChangeOkCommand = new RelayCommand((param) => OnProfilemodifyChangeOk(param));
                return _profilemodifyChangeOkCommand;
            }
        }

        public MemberProfile MemberProfile
        {
            get { return _memberProfile; }
            // Raises no change notification, so the value is normally set by LoadModel before the
            // view reads it.
            set
            {
                _memberProfile = value;
            }
        }

        public string ErrorMsgChangePassword
        {
            get { return errorMsgChangePassword; }
            set
            {
                this.errorMsgChangePassword = value;
                OnPropertyChanged("ErrorMsgChangePassword");
            }
        }

        public string ErrorMsg
        {
            get { return errorMsg; }
            set
            {
                this.errorMsg = value;
                OnPropertyChanged("ErrorMsg");
            }
        }
        public Visibility ChangePasswordLayerVisibility
        {
            get { return changePasswordLayerVisibility; }
            set
            {
                changePasswordLayerVisibility = value;
                OnPropertyChanged("ChangePasswordLayerVisibility");
            }
        }

        public ProfileModifyViewModel(MemberProfileModifyArgs args)
        {
            // The timer must exist before InitTimer, which attaches the tick handler to it.
            _currentArgument = args;
            _timer = new DispatcherTimer();
            InitTimer();
        }
        ~ProfileModifyViewModel()
        {
        }

        /// <summary>
        /// Replaces the base LoadModel without calling it, so no LoadModel job is posted and the
        /// profile comes only from the constructor argument. If that argument is not
        /// MemberProfileModifyArgs, MemberProfile keeps its current value.
        /// </summary>
        public override void LoadModel()
        {
            MemberProfileModifyArgs args = _currentArgument as MemberProfileModifyArgs;
            if (args != null)
                this.MemberProfile = args.profileModel;
        }

        private void OnProfilemodifyModify(object param)
        {
            // _isModifyClicked is set only after every check passes, so a failed check leaves the
            // command usable; CallbackModifyProfile clears it.
            if (!_isModifyClicked)
            {
                MemberProfile memberProfile = ParseProfileData(param.ToString());

                // A null result means the string had too few segments; the command then returns
                // without showing any message.
                if (memberProfile == null)
                    return;

                if (String.IsNullOrEmpty(memberProfile.FirstName) || String.IsNullOrEmpty(memberProfile.LastName))
                {
                    Manager.MessageBoxPopup(AStoreMessageBoxNormal.AllFieldsRequired);
                    return;
                }
                if (!AStoreFieldValidUtil.CheckNameField(memberProfile.FirstName) || !AStoreFieldValidUtil.CheckNameField(memberProfile.LastName))
                {
                    Manager.MessageBoxPopup(AStoreMessageBoxNormal.InvalidNameField);
                    return;
                }
                if (!AStoreFieldValidUtil.CheckBirthdayFields(memberProfile.BirthYear, memberProfile.BirthMonth, memberProfile.BirthDate))
                {
                    Manager.MessageBoxPopup(AStoreMessageBoxNormal.ErrorMessage, CommonResource.StringResource.AQuavilorApps165);
                    return;
                }


                // Picks the minimum age from the current code: "450" gives 14; "240", "242", "244"
                // and "238" give 18. Any other code gives 0, which skips the age check below.
                int underAge = 0;
                switch (Manager.CurrentGALSAREN)
                {
                    case "450":
                        underAge = 14;
                        break;
                    case "240":
                    case "242":
                    case "244":
                    case "238":
                        underAge = 18;
                        break;
                    default:
                        underAge = 0;
                        break;
                }

                // For example, with underAge 18 a failing birthday shows AQuavilorApps166
                // formatted with "18".
                if( underAge > 0 && !AStoreFieldValidUtil.CheckBirthdayFieldsKorea(memberProfile.BirthYear, memberProfile.BirthMonth, memberProfile.BirthDate, underAge) )
                {
                    Manager.MessageBoxPopup(AStoreMessageBoxNormal.ErrorMessage, string.Format(CommonResource.StringResource.AQuavilorApps166, underAge.ToString()));
                    return;
                }

                _isModifyClicked = true;

                // The callback travels inside the job arguments; it clears IsLoading, which is set
                // here so the page shows it is busy.
                MemberProfileModifyArgs args = new MemberProfileModifyArgs(memberProfile, CallbackModifyProfile);
                IsLoading = true;
                DoJob(AStoreManagerJob.UpdateProfile, args);
            }
        }

        private void OnProfilemodifyCancel()
        {
            Navigate(PageName.MyProfile);
        }

        private void OnProfilemodifyChangeOk(object param)
        {
            try
            {
                // The flag is set before parsing and is cleared either on a failed check here or
                // in CallbackChangePassword.
                if (!_isClicked)
                {
                    _isClicked = true;

                    // Segment 0 is skipped, and each later segment yields the text after its first
                    // '='. For example, segments "x", "cur=abc", "new=def" and "conf=def" give
                    // "abc", "def" and "def". A segment with no '=' is taken whole, because
                    // IndexOf returns -1 and adding 1 makes it 0.
                    string[] paramArr = param.ToString().Split(new string[] { "ㆆ" }, StringSplitOptions.None);
                    string strCurrentPassword = paramArr[1].Substring(paramArr[1].IndexOf('=') + 1);
                    string strNewPassword = paramArr[2].Substring(paramArr[2].IndexOf('=') + 1);
                    string strConfirmPassword = paramArr[3].Substring(paramArr[3].IndexOf('=') + 1);

                    if (!CheckPasswordFields(strCurrentPassword, strNewPassword, strConfirmPassword))
                    {
                        _isClicked = false;
                        return;
                    }

                    Manager.DoManagerJob(AStoreManagerJob.ChangePassword, this, new MyProfileChangePasswordRequestArgs(strCurrentPassword, strNewPassword), CallbackChangePassword);
                }

            }
            catch (Exception) { }
            
        }

        /// <summary>
        /// Reads fixed positions 1 to 9 of the delimited string, each as the text after its first
        /// '='; segment 0 and anything past position 9 are ignored. A too-short string throws
        /// IndexOutOfRangeException inside the try and yields null.
        /// </summary>
        private MemberProfile ParseProfileData(string param)
        {
            MemberProfile memberProfile = new MemberProfile();

            try
            {
                string[] paramArr = param.Split(new string[] { "ㆆ" }, StringSplitOptions.None);
                memberProfile.Email = paramArr[1].Substring(paramArr[1].IndexOf('=') + 1);
                memberProfile.FirstName = paramArr[2].Substring(paramArr[2].IndexOf('=') + 1); 
                memberProfile.LastName = paramArr[3].Substring(paramArr[3].IndexOf('=') + 1); 
                memberProfile.GenderCode = paramArr[4].Substring(paramArr[4].IndexOf('=') + 1);
                memberProfile.BirthMonth = ConvertMonth(paramArr[5].Substring(paramArr[5].IndexOf('=') + 1));
                memberProfile.BirthDate = paramArr[6].Substring(paramArr[6].IndexOf('=') + 1);
                memberProfile.BirthYear = paramArr[7].Substring(paramArr[7].IndexOf('=') + 1);
                memberProfile.CountryName = paramArr[8].Substring(paramArr[8].IndexOf('=') + 1);
                memberProfile.NewsAgreementYN = paramArr[9].Substring(paramArr[9].IndexOf('=') + 1);

                return memberProfile;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Turns an abbreviated month name into its 1-based number by comparing it, ignoring case,
        /// with the culture's AbbreviatedMonthNames. Under an English culture, "Mar" becomes "3".
        /// Input that matches no name, such as "3", is returned unchanged.
        /// </summary>
        private string ConvertMonth(string month)
        {
            // HOTFIX : Kies Reg에서 읽어들인 언어가 aquavilorapps cookie에서 전달받은 언어(Culture Info)과 다를 경우 아래 AbbreviatedMonthNames로 영문 언어가 아닐 경우 자동으로 앞에서부터 3글자를 따오는 것으로 설정됨ㅡㅡ
            CultureInfo ci = new CultureInfo(GalsarenConverter.GetCultureInfoFromKiesReg(), false);
            DateTimeFormatInfo dtfi = ci.DateTimeFormat;
            int i = 0;
            foreach (string aMonth in dtfi.AbbreviatedMonthNames)
            {
                ++i;
                if (month.ToLower().Equals(aMonth.ToLower()))
                {
                    return i.ToString();    // month의 영문명이 Culture info에 포함되어 있을 경우 반환. 영문명이 아닐 시 다음 라인으로 넘어감
                }
            }

            return month;
        }

        /// <summary>
        /// Checks run in order (all fields filled, current password format, new password format,
        /// then new matching confirm), and only the first failure is reported. The confirm value is
        /// not format-checked on its own; it must equal the new password exactly, including case.
        /// </summary>
        private bool CheckPasswordFields(string currentPW, string newPW, string confirmPW)
        {
            if (String.IsNullOrEmpty(currentPW) || String.IsNullOrEmpty(newPW) || String.IsNullOrEmpty(confirmPW))
            {
                ErrorMsg = CommonResource.StringResource.AllRequiredFieldMustFill;
                // Stopping before starting restarts the countdown, so every new message stays up
                // for a full three seconds.
                _timer.Stop();
                _timer.Start();
                return false;
            }

            if (!AStoreFieldValidUtil.CheckPasswordValidation(currentPW))
            {
                ErrorMsg = CommonResource.StringResource.AQuavilorApps141;
                _timer.Stop();
                _timer.Start();
                return false;
            }

            if (!AStoreFieldValidUtil.CheckPasswordValidation(newPW))
            {
                ErrorMsg = CommonResource.StringResource.AQuavilorApps142;
                _timer.Stop();
                _timer.Start();
                return false;
            }

            if (!newPW.Equals(confirmPW))
            {
                ErrorMsg = CommonResource.StringResource.DidNotMatchEachOther;
                _timer.Stop();
                _timer.Start();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Blocks repeat password submits while a ChangePassword request is pending.
        /// </summary>
        bool _isClicked;
        bool _isModifyClicked;      // Double tap prevention

        private DispatcherTimer _timer;

        /// <summary>
        /// Sets a three-second interval and leaves the timer stopped; it runs only when an error
        /// restarts it, and the tick handler stops it again, so each run fires once.
        /// </summary>
        private void InitTimer()
        {
            _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Interval = new TimeSpan(0, 0, 3);
            _timer.IsEnabled = true;
            _timer.Stop();
        }

        /// <summary>
        /// A resultCode of "0" hides the password layer and confirms the change. Any other code
        /// shows InvalidPassword in ErrorMsg for three seconds. A missing root or resultCode
        /// element throws, which is logged and reported as a network error.
        /// </summary>
        private void CallbackChangePassword(int requestID, XDocument xDoc)
        {
            string result = string.Empty;
            try
            {
                result = xDoc.Root.Element("resultCode").Value;
                switch (result)
                {
                    case "0":
                        ChangePasswordLayerVisibility = Visibility.Collapsed;
                        Manager.MessageBoxPopup(AStoreMessageBoxNormal.PasswordChanged);
                        break;
                    default:
                        _timer.Stop();
                        ErrorMsg = CommonResource.StringResource.InvalidPassword;
                        _timer.Start();
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[ProfileModifyViewModel] An exception is occured while parse response of changePassword.as!");
                AStoreLogger.Error(e.Message + "\r\n" + e.StackTrace);
                Manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
            }
            // Cleared after the try/catch so that a success, a failure code or a parse error all
            // allow a new submit.
            _isClicked = false;
        }

        /// <summary>
        /// IsLoading is cleared before parsing, so the busy state ends even if parsing throws. A
        /// resultCode of "0" posts a MemberProfile job with no view model or arguments. Other codes
        /// show a generic error, and a parse exception shows a network error.
        /// </summary>
        private void CallbackModifyProfile(int requestID, XDocument xDoc)
        {
            IsLoading = false;

            string result = string.Empty;
            try
            {
                result = xDoc.Root.Element("resultCode").Value;
                switch (result)
                {
                    case "0":
                        AStoreLogger.Information("[AStoreCore] Succeeded to update profile!");
                        Manager.DoManagerJob(AStoreManagerJob.MemberProfile, null, null);
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[AStoreLogger] An unhandled resultCode for myPhoneList.as - resultCode : {0}", result));
                        Manager.MessageBoxPopup(AStoreMessageBoxNormal.NormalError);
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.CriticalError("[AStoreCore] Failed to parse response of updateProfile.as!");
                AStoreLogger.Information(String.Format(e.StackTrace + "\r\n" + e.Message));
                Manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
            }

            _isModifyClicked = false;       // Double Tap prevention
        }

        /// <summary>
        /// Clears the shown error and stops the timer, so each restart produces exactly one tick.
        /// </summary>
        void _timer_Tick(object sender, EventArgs e)
        {
            ErrorMsg = string.Empty;
            _timer.Stop();
        }

    }
}
