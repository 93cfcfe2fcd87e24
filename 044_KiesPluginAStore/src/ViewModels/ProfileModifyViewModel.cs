/*
 * Backs the profile edit page: it holds the profile passed in at construction, checks edits that
 * the view sends up as one delimited string, and sends profile-update and password-change requests
 * through RequestJob, handling their XML replies in callbacks. Each request sets IsLoading plus
 * its own pending flag, and the matching callback clears both. While that flag is set, a second
 * click does not start another request. Password errors are shown inline through ErrorMsg and
 * ShowErrorMsg and hidden again by a three-second one-shot timer. Other outcomes open
 * message-layer popups or navigate back to the profile page.
 */
#region

using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;

#endregion

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class ProfileModifyViewModel : PageViewModelBase
    {
        #region Constructor

        public ProfileModifyViewModel(MemberProfileModifyArgs args, string pageTitle)
            : base(pageTitle)
        {
            // LoadModel reads this stored argument back to get the profile model.
            _currentArgument = args;
            // SSN entry is enabled only when the manager reports that user name authentication has
            // not been done; with no manager the flag keeps its default of false.
            if (Manager != null)
                IsSsnEnable = !Manager.UserNameAuthYn;
            // The timer is prepared but left stopped; it only runs after an error message has been
            // shown.
            InitTimer();
        }

        #endregion

        #region Member Variable

        private string _errorMsg = string.Empty;
        private string _errorMsgChangePassword = string.Empty;
        /// <summary>
        /// True while a change-password request is pending; set in OnProfilemodifyChangeOk and
        /// cleared by CallbackChangePassword or by a failed field check.
        /// </summary>
        private bool _isClicked;
        /// <summary>
        /// True while a profile update is pending; set just before the request and cleared in
        /// CallbackModifyProfile.
        /// </summary>
        private bool _isModifyClicked;
        private bool _isSsnEnable;
        private MemberProfile _memberProfile;
        private MyPageMenuControlViewModel _myPageMenuControlViewModel = null;
        private RelayCommand _profilemodifyModifyCommand;
        private RelayCommand _profilemodifyCancelCommand;
        private RelayCommand _profilemodifyChangeOkCommand;
        private RelayCommand _changePasswordLayerCommand;
        private RelayCommand _changePasswordLayerCancelCommand;
        private bool _changePasswordLayerVisibility = false;
        /// <summary>
        /// One-shot timer that hides the inline error message three seconds after it was last
        /// shown.
        /// </summary>
        private readonly DispatcherTimer _timer = new DispatcherTimer();
        private Visibility _showErrorMsg = Visibility.Collapsed;
        #endregion

        #region Observable Properties

        public ICommand ProfilemodifyModifyCommand
        {
            // Each command is created on first access and reused afterwards; the view's command
            // parameter is handed to the handler.
            get { return _profilemodifyModifyCommand ?? (_profilemodifyModifyCommand = new RelayCommand(OnProfilemodifyModify)); }
        }

        public ICommand ProfilemodifyCancelCommand
        {
            get { return _profilemodifyCancelCommand ?? (_profilemodifyCancelCommand = new RelayCommand(param => OnProfilemodifyCancel())); }
        }

        public ICommand ProfilemodifyChangeOkCommand
        {
            get { return _profilemodifyChangeOkCommand ?? (_profilemodifyChangeOkCommand = new RelayCommand(OnProfilemodifyChangeOk)); }
        }

        public ICommand ChangePasswordLayerCommand
        {
            get { return _changePasswordLayerCommand ?? (_changePasswordLayerCommand = new RelayCommand(OnChangePasswordLayer)); }
        }

        public ICommand ChangePasswordLayerCancelCommand
        {
            get { return _changePasswordLayerCancelCommand ?? (_changePasswordLayerCancelCommand = new RelayCommand(OnChangePasswordLayerCancel)); }
        }

        /// <summary>
        ///     Member Profile
        /// </summary>
        public MemberProfile MemberProfile
        {
            get { return _memberProfile; }
            set { _memberProfile = value; }
        }
        
        /// <summary>
        ///     Change Password Layer Error Msg
        /// </summary>
        public string ErrorMsgChangePassword
        {
            get { return _errorMsgChangePassword; }
            set
            {
                _errorMsgChangePassword = value;
                OnPropertyChanged("ErrorMsgChangePassword");
            }
        }

        /// <summary>
        ///     Error Message
        /// </summary>
        public string ErrorMsg
        {
            get { return _errorMsg; }
            set
            {
                _errorMsg = value;
                OnPropertyChanged("ErrorMsg");
            }
        }

        public bool IsSsnEnable
        {
            get { return _isSsnEnable; }
            set
            {
                _isSsnEnable = value;
                OnPropertyChanged("IsSsnEnable");
            }
        }

        public bool ChangePasswordLayerVisibility
        {
            get { return _changePasswordLayerVisibility; }
            set
            {
                _changePasswordLayerVisibility = value;
                OnPropertyChanged("ChangePasswordLayerVisibility");
            }
        }

        public MyPageMenuControlViewModel MyPageMenuControlViewModel
        {
            get
            {
                // A new menu view model is built from the current personal profile on every read,
                // so each read reflects the profile at that moment.
                _myPageMenuControlViewModel = new MyPageMenuControlViewModel(PersonalizeInfo.PersonalProfile);
                return _myPageMenuControlViewModel;
            }
        }

        public Visibility ShowErrorMsg
        {
            get { return _showErrorMsg; }
            set
            {
                _showErrorMsg = value;
                OnPropertyChanged("ShowErrorMsg");
            }
        }
        #endregion

        #region Private Methods

        private void InitTimer()
        {
            // Setting IsEnabled starts the timer, so the Stop right after it leaves the timer idle
            // with its handler and three-second interval in place for the later Stop/Start pairs.
            this._timer.Tick += _timer_Tick;
            this._timer.Interval = new System.TimeSpan(0, 0, 3);
            this._timer.IsEnabled = true;
            this._timer.Stop();
        }

        private void CallbackChangePassword(int requestID, XDocument xDoc, object obj)
        {
            string resultCode = string.Empty;
            try
            {
                // The resultCode element selects the outcome: 0 is success, 1 a wrong current
                // password, 2 a rejected new password, and anything else a generic error that
                // shows the code.
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        AStoreMessageBoxNormal messageSymbol = AStoreMessageBoxNormal.PasswordChanged;
                        // The cached password is emptied only when a manager exists; the popup and
                        // the closing of the layer happen either way.
                        if (Manager != null)
                        {
                            Manager.CachedUserPassword = string.Empty; // Flush the password.                          
                        }
                        
                        OpenMessageLayerPopup(messageSymbol);

                        ChangePasswordLayerVisibility = false;
                        break;

                    case "1":
                        AStoreLogger.Error(string.Format("[ProfileModifyViewModel] Current Password is invalid - resultCode : {0}", resultCode));
                        // Stopping before starting restarts the full three-second countdown, so a
                        // new error shown while an older one is visible stays up for its own three
                        // seconds.
                        _timer.Stop();
                        ErrorMsg = StringResource.AQuavilorApps141;
                        ShowErrorMsg = Visibility.Visible;                        
                        _timer.Start();
                        break;

                    case "2":
                        AStoreLogger.Error(string.Format("[ProfileModifyViewModel] New Password is invalid - resultCode : {0}", resultCode));
                        _timer.Stop();
                        ErrorMsg = StringResource.AQuavilorApps142;
                        ShowErrorMsg = Visibility.Visible;                       
                        _timer.Start();
                        break;

                    default:
                        AStoreLogger.Error(string.Format("[ProfileModifyViewModel] An unhandled resultCode for changePassword.as - resultCode : {0}", resultCode));
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode));
                        break;
                }
            }
            catch (System.Exception exp)
            {
                // Any failure while reading the reply ends here, including a null document, which
                // throws on xDoc.Root; the user then sees a plain network error.
                AStoreLogger.Error("[ProfileModifyViewModel] An exception has occurred while parse response of changePassword.as!", exp);
                OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
            }
            // reset the flag.
            IsLoading = false;
            // Both flags are reset after the switch and after the catch, so every reply path lets
            // the user try again.
            _isClicked = false;
        }

        private void CallbackModifyProfile(int requestID, XDocument xDoc, object obj)
        {
            string resultCode = string.Empty;
            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        AStoreLogger.Information("[ProfileModifyViewModel] Update profile has been complete successfully!");
                        // Success returns to the profile page; any other code stays on this page
                        // and shows the code in a popup.
                        Navigate(PageName.MyProfile);                        
                        break;

                    default:
                        AStoreLogger.Error(string.Format("[ProfileModifyViewModel] An unhandled resultCode for updateProfile.as - resultCode : {0}", resultCode));
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode));                     
                        break;
                }
            }
            catch (System.Exception exp)
            {
                AStoreLogger.Error("[ProfileModifyViewModel] An exception has occurred while parse response of updateProfile.as!", exp);
                OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
            }

            // reset the flag.
            IsLoading = false;
            _isModifyClicked = false;
        }
                
        private void _timer_Tick(object sender, System.EventArgs e)
        {
            // Runs once per Start: it clears and hides the message, then stops the timer so it
            // does not fire again every three seconds.
            ErrorMsg = string.Empty;
            ShowErrorMsg = Visibility.Collapsed;
            _timer.Stop();
        }
        #endregion

        #region Command Event Handler

        private void OnProfilemodifyModify(object param)
        {
            // All the work happens in the popup callback, after the user answers the confirmation.
            OpenMessageLayerPopup(AStoreMessageBoxNormal.ConfirmModifyProfile, result =>
            {
                // Any answer but Yes, or an update that is already pending, ends here without a
                // request.
                if (result != MessageBoxResult.Yes || _isModifyClicked) return;

                // ParseProfileData returns null when the view's string lacks any of its ten
                // segments; it logs the failure, and nothing is shown to the user here.
                MemberProfile profile = this.ParseProfileData(param.ToString());
                if (profile == null) return;

                // The trimmed copies are used only for the checks below; the profile that is sent
                // keeps the names as parsed.
                string firstName = profile.FirstName.Trim();
                string lastName = profile.LastName.Trim();
                // The checks run in order and stop at the first failure: required names, then name
                // characters, then birthday fields, then the age limit.
                if (string.IsNullOrEmpty(firstName) || string.IsNullOrEmpty(lastName))
                {
                    OpenMessageLayerPopup(AStoreMessageBoxNormal.AllFieldsRequired);
                    return;
                }
                if (!AStoreFieldValidUtil.CheckNameField(firstName) || !AStoreFieldValidUtil.CheckNameField(lastName))
                {
                    OpenMessageLayerPopup(AStoreMessageBoxNormal.InvalidNameField);
                    return;
                }
                if (!AStoreFieldValidUtil.CheckBirthdayFields(profile.BirthYear, profile.BirthMonth, profile.BirthDate))
                {
                    OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps165));
                    return;
                }
                int AgeLimit = StoreCommon.AgeLimit;
                // An age limit of zero or less skips the age check. With a limit of 14, the
                // birthday must pass CheckAgeLimit against 14, and the error message is formatted
                // with "14".
                if (AgeLimit > 0 && !AStoreFieldValidUtil.CheckAgeLimit(profile.BirthYear, profile.BirthMonth, profile.BirthDate, AgeLimit))
                {
                    OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage,new AStoreSimpleArgs(string.Format(StringResource.AQuavilorApps209, AgeLimit.ToString())));
                    return;
                }
                _isModifyClicked = true; // preventing user being exhausted.
                IsLoading = true;

                // The reply is handled by CallbackModifyProfile, which is passed both inside the
                // arguments and directly to RequestJob.
                MemberProfileModifyArgs args = new MemberProfileModifyArgs(profile, CallbackModifyProfile);
                RequestJob(AStoreServiceRequest.updateProfile, new System.Action<int, XDocument, object>(CallbackModifyProfile), args);
            });
        }

        private void OnProfilemodifyCancel()
        {
            Navigate(PageName.MyProfile);
        }

        private void OnProfilemodifyChangeOk(object param)
        {
            // IsLoading is raised even when a request is already pending; the callback or a failed
            // field check lowers it again.
            IsLoading = true;
            try
            {
                if (!_isClicked)
                {
                    _isClicked = true;
                    // The parameter is split on the separator character into key=value segments.
                    // Segment 0 is skipped, and segments 1 to 3 hold the current, new and
                    // confirmation passwords.
                    string[] profileDatas = param.ToString().Split('ㆆ');
                    // Substring keeps what follows the first '=', so "k=abc" yields "abc". A
                    // segment with no '=' is kept whole, because IndexOf returns -1 and the start
                    // becomes 0.
                    string currPW = profileDatas[1].Substring(profileDatas[1].IndexOf("=") + 1);
                    string newPW = profileDatas[2].Substring(profileDatas[2].IndexOf("=") + 1);
                    string confirmPW = profileDatas[3].Substring(profileDatas[3].IndexOf("=") + 1);

                    // The values are trimmed only when all three are non-empty; a value of only
                    // spaces then becomes empty and is rejected by the first check in
                    // CheckPasswordFields.
                    if (!string.IsNullOrEmpty(currPW) && !string.IsNullOrEmpty(newPW) && !string.IsNullOrEmpty(confirmPW))
                    {
                        currPW = currPW.Trim();
                        newPW = newPW.Trim();
                        confirmPW = confirmPW.Trim();
                    }
                    
                    if (!CheckPasswordFields(currPW, newPW, confirmPW))
                    {
                        // A failed check releases both flags here, since no callback will follow.
                        _isClicked = false;
                        IsLoading = false;
                        return;
                    }                  

                    MyProfileChangePasswordRequestArgs args = new MyProfileChangePasswordRequestArgs(currPW, newPW);
                    RequestJob(AStoreServiceRequest.changePassword, new System.Action<int, XDocument, object>(CallbackChangePassword), args);
                }
            }
            catch (System.Exception ex)
            {
                // Errors such as a string with fewer than four segments are only logged.
                AStoreLogger.Error("[ProfileModifyViewModel] An exception has occurred while process command of profile change!", ex);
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

        #endregion

        #region Other Methods

        private MemberProfile ParseProfileData(string param)
        {
            // The profile is filled from segments 1 to 9, each taken after its first '=' as in the
            // password parser; any exception, such as a missing segment, makes the method return
            // null.
            MemberProfile profile = new MemberProfile();
            try
            {
                string[] profileDatas = param.Split('ㆆ');
                profile.Email = profileDatas[1].Substring(profileDatas[1].IndexOf("=") + 1);
                profile.FirstName = profileDatas[2].Substring(profileDatas[2].IndexOf("=") + 1);
                profile.LastName = profileDatas[3].Substring(profileDatas[3].IndexOf("=") + 1);
                profile.GenderCode = profileDatas[4].Substring(profileDatas[4].IndexOf("=") + 1);
                // The month arrives as a name and becomes a two-digit number when it matches an
                // abbreviated month name.
                profile.BirthMonth = this.ConvertMonth(profileDatas[5].Substring(profileDatas[5].IndexOf("=") + 1));
                profile.BirthDate = profileDatas[6].Substring(profileDatas[6].IndexOf("=") + 1);
                profile.BirthYear = profileDatas[7].Substring(profileDatas[7].IndexOf("=") + 1);
                profile.CountryName = profileDatas[8].Substring(profileDatas[8].IndexOf("=") + 1);
                profile.NewsAgreementYN = profileDatas[9].Substring(profileDatas[9].IndexOf("=") + 1);

                return profile;
            }
            catch (System.Exception exp)
            {
                AStoreLogger.Error("[ProfileModifyViewModel] An exception has occurred while parse profile data!", exp);
                return null;
            }
        }

        private string ConvertMonth(string month)
        {
            int i = 0;
            // Month names come from the culture named by GetCultureInfoFromKiesReg; the false
            // argument turns off user overrides of that culture's formats.
            DateTimeFormatInfo info = new CultureInfo(GalsarenConverter.GetCultureInfoFromKiesReg(), false).DateTimeFormat;
            foreach (string monthName in info.AbbreviatedMonthNames)
            {
                // The counter is incremented before the comparison, so the first name gives 1. In
                // an English culture, "mar" or "MAR" matches the third name and returns "03".
                i++;
                if (month.ToLowerInvariant() == monthName.ToLowerInvariant())
                    return i.ToString("00");
            }
            // Input that matches no name, such as an already numeric "07", is returned unchanged.
            return month;
        }

        private bool CheckPasswordFields(string currentPW, string newPW, string confirmPW)
        {
            // Only the first failing check's message is shown. The checks run in this order: empty
            // fields, then the new password's validity, then an exact match between the new
            // password and its confirmation.
            if (string.IsNullOrEmpty(currentPW) || string.IsNullOrEmpty(newPW) || string.IsNullOrEmpty(confirmPW))
            {
                ErrorMsg = StringResource.AQuavilorApps291;
                ShowErrorMsg = Visibility.Visible;
                // Each failure restarts the timer, so the message is hidden three seconds after
                // this attempt.
                _timer.Stop();
                _timer.Start();
                return false;
            }

            if (!AStoreFieldValidUtil.CheckPasswordValidation(newPW))
            {
                ErrorMsg = StringResource.AQuavilorApps142; //Password should contain at least 8 numeric, alphabet and special characters.
                ShowErrorMsg = Visibility.Visible;
                _timer.Stop();
                _timer.Start();
                return false;
            }
           
            if (newPW != confirmPW)
            {
                ErrorMsg = StringResource.DidNotMatchEachOther;
                ShowErrorMsg = Visibility.Visible;
                _timer.Stop();
                _timer.Start();
                return false;
            }
            // On success only the visibility is reset; ErrorMsg keeps its last text.
            ShowErrorMsg = Visibility.Collapsed;
            return true;
        }
        #endregion

        public override void LoadModel()
        {
            // The profile shown on the page comes from the constructor's argument; if that
            // argument is not a MemberProfileModifyArgs, the profile stays as it was.
            MemberProfileModifyArgs args = _currentArgument as MemberProfileModifyArgs;
            if (args != null)
            {
                MemberProfile = args.profileModel;
            }

            base.LoadModel();
        }
    }
}
