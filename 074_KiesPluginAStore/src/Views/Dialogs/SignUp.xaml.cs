/*
 * Drives an account sign-up form whose layout and rules depend on the region code held by the
 * AStoreManager. On Loaded it sets up code-specific controls and builds the error-element map. It
 * then requests the terms, policy and account texts through the manager's web engine and, for
 * "222", a letter through an XmlDataProvider; IsLoading stays true until every expected response
 * has been handled. Field handlers validate on focus loss and show one mapped error element at a
 * time. For "450", a name and number check must succeed before the rest of the form unlocks and
 * before Confirm proceeds. Confirm runs an ordered chain of checks, sends the sign-up request, and
 * passes success to the manager from the callback.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;

using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Engines;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.StoreLib.Utils;

namespace Kies.Plugin.AStore.Views.Dialogs
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// SignUp.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SignUp : UserControl
    {

        #region Constant Variables
        /// <summary>
        /// Keys of errorTextBlocks, each bound to one on-screen element by SetErrorTextBlock.
        /// ValidEmail is a positive message kept in the same map so SetErrorMessageHidden clears it
        /// too; InvalidSsn is only added for "450", and for "222" InformationConditions and
        /// PrestoConditions share the terms element.
        /// </summary>
        private enum ErrorMode
        {
            InvalidEmail = 0,
            Card,
            AlreadyUsed,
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
            PrestoConditions,
            InvalidSsn,
        }

        /// <summary>
        /// Only used inside CheckSignUpFields and DoSignUp to reduce each check to a pass/fail
        /// bool; no specific flag value leaves those methods.
        /// </summary>
        private enum ErrorFlag
        {
            NoError = 0,
            InvalidEmailAddress,
            EmailAddressAlreadyUsed,
            InvalidPassword,
            PasswordDidntMatch,
            RequiredFieldsMustFill,
            TermsAndContitions,
            InvalidFirstName,
            InvalidLastName,
            InvalidBirthday,
            InvalidBirthdayUnder14,
            InformationConditions,
            PrestoConditions,
            InvalidSsn,
        }
        #endregion

        #region Variable Declarations

        /// <summary>
        /// True from Loaded until every text request has answered, and again while a verification
        /// or sign-up request is pending; the default is false.
        /// </summary>
        public static readonly DependencyProperty IsLoadingProperty = DependencyProperty.Register("IsLoading", typeof(bool), typeof(SignUp), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// Collapsed by default and made Visible only by the "450" setup in
        /// InitializeSignUpForKorea.
        /// </summary>
        public static readonly DependencyProperty NameVerificationVisibilityProperty = DependencyProperty.Register("NameVerificationVisibility", typeof(Visibility), typeof(SignUp), new FrameworkPropertyMetadata(Visibility.Collapsed));

        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            set { SetValue(IsLoadingProperty, value); }
        }

        public Visibility NameVerificationVisibility
        {
            get { return (Visibility)GetValue(NameVerificationVisibilityProperty); }
            set { SetValue(NameVerificationVisibilityProperty, value); }
        }

        /// <summary>
        /// Set once in the constructor and cleared in SignUp_Unloaded; handlers and callbacks that
        /// test it for null become no-ops after unload.
        /// </summary>
        private AStoreManager _manager = null;
        /// <summary>
        /// Built during Loaded by SetErrorTextBlock; every handler that indexes it relies on Loaded
        /// having run first.
        /// </summary>
        private Dictionary<ErrorMode, UIElement> errorTextBlocks;
        /// <summary>
        /// Set when the server email check returns 0 or 2; while true both password LostFocus
        /// handlers return at once, and the next GotFocus on the email box clears it and re-enables
        /// the form.
        /// </summary>
        private bool _emailAlreadyUsed = false;

        // variable for loading term & policy
        private bool _isTACLoaded = false;
        private bool _isPolicyLoaded = false;
        /// <summary>
        /// Each load flag is set by its callback even when the response failed, so IsTermsLoad
        /// counts finished requests, not successful ones; _isItalyAccountLoad only matters for
        /// "222".
        /// </summary>
        private bool _isAccountLoad = false;
        private bool _isItalyAccountLoad = false;

        // SSN Verification
        private bool _isNameVerified = false;

        #endregion

        #region Properties
        /// <summary>
        /// FirstName, LastName and EmailID read and write the text boxes directly;
        /// SetNameVerification uses the two name setters to copy the verified names into the form.
        /// </summary>
        public string FirstName
        {
            get { return ui_tbxFirstName.Text; }
            set { ui_tbxFirstName.Text = value; }
        }
        public string LastName
        {
            get { return ui_tbxLastName.Text; }
            set { ui_tbxLastName.Text = value; }
        }
        public string EmailID
        {
            get { return ui_tbxInputEmail.Text; }
            set { ui_tbxInputEmail.Text = value; }
        }
        /// <summary>
        /// A null IsChecked reads as false. The setter checks Mr for true and checks Ms for false
        /// rather than unchecking Mr.
        /// </summary>
        public bool IsMister
        {
            get 
            {
                if (ui_rdbMr.IsChecked == null)
                {
                    return false;
                }
                else
                {
                    return (ui_rdbMr.IsChecked.Value);
                }
            }
            set
            {
                if (value == true)
                {
                    ui_rdbMr.IsChecked = value;
                }
                else
                {
                    ui_rdbMs.IsChecked = true;
                }
            }
        }
        /// <summary>
        /// Passes the year combo's Value string through unchanged in both directions.
        /// </summary>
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
        /// <summary>
        /// The getter returns the combo's Value, but the setter selects by position: "3" parses to
        /// 3, is decremented to 2 and selects the third entry. Text that does not parse leaves
        /// nValue at 0 and selects the first entry.
        /// </summary>
        public string BirthMonth
        {
            get
            {
                return ui_cbbMonth.Value;
            }
            set
            {
                int nValue = 0;
                if (Int32.TryParse(value, out nValue))
                {
                    nValue--;
                }
                ui_cbbMonth.SelectedIndex = nValue;
            }
        }
        /// <summary>
        /// Passes the day combo's Value string through unchanged in both directions.
        /// </summary>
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
        #endregion




        #region Constant Functions
        /// <summary>
        /// Each load callback calls this and clears IsLoading only when it returns true, so
        /// whichever request finishes last ends the loading state, in any order. Without a manager
        /// it reports false, so loading never clears.
        /// </summary>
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
                else
                { 
                    return _isAccountLoad && _isPolicyLoaded && _isTACLoaded; 
                }
            }
        }
        #endregion Constant
        #region Event Functions

        /// <summary>
        /// Loads the "222" letter separately from WebDataEngine; its DataChanged handler is
        /// attached in SignUp_Loaded before Source is set and detached after the first change.
        /// </summary>
        XmlDataProvider _tncItaly = new XmlDataProvider();

        #region Change Event for Manager
        /// <summary>
        /// InitializeComponent runs before the null check, so a null manager throws after the
        /// visual tree is built. All other setup waits for the Loaded event.
        /// </summary>
        public SignUp(AStoreManager manager)
        {
            InitializeComponent();

            if (manager == null)
            {
                throw new ArgumentNullException("manager", "AStoreManager is null.");
            }
            _manager = manager;
        }
        #endregion


        /// <summary>
        /// Sets IsLoading before anything else; only the load callbacks clear it, so when the
        /// manager or store address is missing the form stays disabled and loading stays on. The
        /// layout and error map are prepared before any request is sent.
        /// </summary>
        private void SignUp_Loaded(object sender, RoutedEventArgs e)
        {
            IsLoading = true;

            if (_manager == null)
            {
                DisableAllFields();
                DisableAllButtons();
            }
            else
            {
                if (_manager.CurrentGALSAREN == "222")
                {
                    // Subscribed before Source is assigned further down, so the provider cannot
                    // report its data before the handler exists.
                    _tncItaly.DataChanged += new EventHandler(tncItaly_DataChanged);
                }
                
                // Runs before SetErrorTextBlock; both read CurrentGALSAREN, and the map must exist
                // before any focus handler that indexes it can run.
                InitializeSignUp();
                SetErrorTextBlock();

                // Shows the country name the converter derives from the current region code.
                ui_tbkNationally.Text = GalsarenConverter.GALSARENToCountryName(_manager.CurrentGALSAREN);

                #region Get T&C & Policy
                // The three requests share one URL shape: the store address, a page under /member,
                // and the region code as the galsaren query parameter. Each has its own callback,
                // which sets the matching load flag.
                if (_manager.GetCurrentStoreAddress != null)
                {
                    // T&C
                    _manager.WebDataEngine.Request(string.Format("{0}{1}{2}?{3}={4}",
                            @"http://", _manager.GetCurrentStoreAddress, @"/member/termsNCondition.as", "galsaren", _manager.CurrentGALSAREN),
                            new Action<int, XDocument>(CallbackTermsAndConditions), string.Empty);

                    // policy
                    _manager.WebDataEngine.Request(string.Format("{0}{1}{2}?{3}={4}",
                            @"http://", _manager.GetCurrentStoreAddress, @"/member/policy.as", "galsaren", _manager.CurrentGALSAREN),
                            new Action<int, XDocument>(CallbackPrivacy), string.Empty);

                    // account
                    _manager.WebDataEngine.Request(string.Format("{0}{1}{2}?{3}={4}",
                            @"http://", _manager.GetCurrentStoreAddress, @"/member/accounttnc.as", "galsaren", _manager.CurrentGALSAREN),
                            new Action<int, XDocument>(CallbackQuavilorAccounts), string.Empty);

                    // italy account - 222
                    if (_manager.CurrentGALSAREN == "222")
                    {
                        // The letter URL carries no query string; assigning Source starts the
                        // provider's load, which ends in tncItaly_DataChanged.
                        Uri uri = new Uri(string.Format("{0}{1}{2}", @"http://", _manager.GetCurrentStoreAddress, @"/member/letter.as"));
                        _tncItaly.Source = uri;
                    }
                }
                else
                {
                    // Without a store address nothing is requested, so the form stays disabled and
                    // IsLoading stays true.
                    DisableAllFields();
                    DisableAllButtons();
                }
                #endregion
            }
        }

        /// <summary>
        /// Detaches itself first. UnloadTncHandlers reads _manager, so it must run before _manager
        /// is cleared; after that, callbacks that test for null return early.
        /// </summary>
        private void SignUp_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= new RoutedEventHandler(SignUp_Unloaded);
            UnloadTncHandlers();
            _manager = null;
        }

        /// <summary>
        /// Stops space and IME-processed keys at key level, before they reach the PreviewTextInput
        /// filters below.
        /// </summary>
        private void OnOnlyNumeric_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Space) || (e.Key == Key.ImeProcessed))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Drops any typed text that CheckIsNumeric rejects; SSNFieldCheck repeats the numeric test
        /// on the whole value before enabling verification.
        /// </summary>
        private void OnSSN_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!AStoreFieldValidUtil.CheckIsNumeric(e.Text))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Drops typed text that CheckNameField rejects, using the same name rule that
        /// SSNFieldCheck applies to the full value.
        /// </summary>
        private void OnSsnFirstName_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (!AStoreFieldValidUtil.CheckNameField(e.Text))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Rechecks all verification inputs, then moves focus to the second part once the first
        /// part holds exactly six characters.
        /// </summary>
        private void OnSSNFristTextChanged(object sender, TextChangedEventArgs e)
        {
            SSNFieldCheck();

            if (ui_tbxSSN.Text.Length == 6)
            {
                ui_pwbSSN.Focus();
            }
        }

        /// <summary>
        /// Takes RoutedEventArgs because the PasswordBox change event is a routed event. Once the
        /// second part holds seven characters, focus jumps to the verification button.
        /// </summary>
        private void OnSSNSecondTextChanged(object sender, RoutedEventArgs e)
        {
            SSNFieldCheck();

            if (ui_pwbSSN.Password.Length == 7)
            {
                ui_btnVerification.Focus();
            }
        }

        /// <summary>
        /// Name edits also rerun SSNFieldCheck, so the button enables only when all four inputs
        /// pass together.
        /// </summary>
        private void OnSsnFirstName_TextChanged(object sender, TextChangedEventArgs e)
        {
            SSNFieldCheck();
        }

        private void OnSsnLastName_TextChanged(object sender, TextChangedEventArgs e)
        {
            SSNFieldCheck();
        }

        /// <summary>
        /// Disables the clicked button to block a second request; SetNameVerification re-enables it
        /// if verification fails. The names are trimmed and escaped, and the number is sent as the
        /// six-character first part followed by the seven-character second part, 13 characters in
        /// all. SsnCheckCallback handles the reply and clears IsLoading.
        /// </summary>
        private void OnSsnVerification(object sender, RoutedEventArgs e)
        {
            if (_manager == null)
            {
                return;
            }

            Button button = sender as Button;

            if (button != null)
            {
                button.IsEnabled = false;
            }
            string full_ssn = ui_tbxSSN.Text;
            string back_ssn = ui_pwbSSN.Password;
            // For "450" the firstName parameter is taken from the last-name box and lastName from
            // the first-name box; DoSignUp applies the same swap.
            string firstName = (_manager.CurrentGALSAREN == "450") ? ui_tbxSsnLastName.Text : ui_tbxSsnFirstName.Text;
            string lastName = (_manager.CurrentGALSAREN == "450") ? ui_tbxSsnFirstName.Text : ui_tbxSsnLastName.Text;

            IsLoading = true;
            _manager.WebDataEngine.Request(AStoreServiceRequest.nameAuthSetting,
                new Action<int, XDocument>(SsnCheckCallback),
                string.Format("?{0}={1}&{2}={3}&{4}={5}",
                                            "firstName", Uri.EscapeDataString(firstName.Trim()),
                                            "lastName", Uri.EscapeDataString(lastName.Trim()),
                                            "ssn", Uri.EscapeDataString(String.Format("{0}{1}", full_ssn, back_ssn))
                              ));
        }

        #region InputEmail EventHandlers

        /// <summary>
        /// Undoes the lockout set by CheckEmailAlreadyUsed; EnableAllFields also hides every mapped
        /// message, so the already-used notice disappears when the user returns to the box.
        /// </summary>
        private void OnInputEmail_GotFocus(object sender, RoutedEventArgs e)
        {
            if (_emailAlreadyUsed)
            {
                EnableAllFields();
                _emailAlreadyUsed = false;
            }
        }

        /// <summary>
        /// Lowercases and trims the text in place before checking, so the value checked here is the
        /// same value DoSignUp later sends. An empty box skips both the format check and the server
        /// lookup.
        /// </summary>
        private void TbxInputEmail_LostFocus(object sender, RoutedEventArgs e)
        {
            ui_tbxInputEmail.Text = ui_tbxInputEmail.Text.ToLower().Trim();

            if (String.IsNullOrEmpty(ui_tbxInputEmail.Text))
            {
                return;
            }
            // Runs a blocking server lookup on every focus loss of a non-empty email box.
            CheckEmailField();
        }

        #endregion

        #region Password DifferentMatching EventHandlers

        /// <summary>
        /// Validates on leaving the password box. It is skipped during an email lockout and when
        /// both boxes are blank.
        /// </summary>
        private void PwxPassword_LostFocus(object sender, RoutedEventArgs e)
        {
            if (_emailAlreadyUsed)
            {
                return;
            }

            if (String.IsNullOrEmpty(ui_pwxPassword.Password.Trim()) &&
                String.IsNullOrEmpty(ui_pwxReconfirm.Password.Trim()))
            {
                return;
            }

            // An invalid password takes priority over a mismatch; hiding every message first
            // leaves only this one visible.
            if (AStoreFieldValidUtil.CheckPasswordValidation(ui_pwxPassword.Password) == false)
            {
                SetErrorMessageHidden();
                errorTextBlocks[ErrorMode.InvalidPassword].Visibility = Visibility.Visible;
            }
            else
            {
                errorTextBlocks[ErrorMode.InvalidPassword].Visibility = Visibility.Hidden;

                // A mismatch is reported only once the reconfirm box has content, so leaving the
                // first box before typing the confirmation raises no mismatch.
                if ((!String.IsNullOrEmpty(ui_pwxReconfirm.Password.Trim()))
                    && (ui_pwxPassword.Password != ui_pwxReconfirm.Password))
                {
                    SetErrorMessageHidden();
                    errorTextBlocks[ErrorMode.DifferentPasswords].Visibility = Visibility.Visible;
                }
                else
                {
                    errorTextBlocks[ErrorMode.DifferentPasswords].Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Mirrors PwxPassword_LostFocus. The rule is still tested on the first box only, and the
        /// mismatch guard here requires the first box to be non-blank.
        /// </summary>
        private void PwxReconfirm_LostFocus(object sender, RoutedEventArgs e)
        {
            if (_emailAlreadyUsed)
            {
                return;
            }

            if (String.IsNullOrEmpty(ui_pwxPassword.Password.Trim()) &&
                String.IsNullOrEmpty(ui_pwxReconfirm.Password.Trim()))
            {
                return;
            }

            if (AStoreFieldValidUtil.CheckPasswordValidation(ui_pwxPassword.Password) == false)
            {
                SetErrorMessageHidden();
                errorTextBlocks[ErrorMode.InvalidPassword].Visibility = Visibility.Visible;
            }
            else
            {
                if ((!String.IsNullOrEmpty(ui_pwxPassword.Password.Trim()))
                    && (ui_pwxPassword.Password != ui_pwxReconfirm.Password))
                {
                    SetErrorMessageHidden();
                    errorTextBlocks[ErrorMode.DifferentPasswords].Visibility = Visibility.Visible;
                }
                else
                {
                    errorTextBlocks[ErrorMode.DifferentPasswords].Visibility = Visibility.Hidden;
                }
            }
        }
        #endregion

        #region FirstName & LastName EventHandlers

        /// <summary>
        /// For "450" this uses the InvalidLastName key, which SetErrorTextBlock maps to
        /// ui_tbkInvalidFirstName. Other codes use InvalidFirstName, also mapped to
        /// ui_tbkInvalidFirstName, so this box's own element is shown or hidden under both.
        /// </summary>
        private void TbxFirstName_LostFocus(object sender, RoutedEventArgs e)
        {
            if (_manager == null)
            {
                return;
            }

            if (AStoreFieldValidUtil.CheckNameField(ui_tbxFirstName.Text) == false)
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
            else
            {
                if (_manager.CurrentGALSAREN == "450")
                {
                    errorTextBlocks[ErrorMode.InvalidLastName].Visibility = Visibility.Hidden;
                }
                else
                {
                    errorTextBlocks[ErrorMode.InvalidFirstName].Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Mirror of the first-name handler: the "450" branch uses the InvalidFirstName key, which
        /// maps to ui_tbkInvalidLastName, so either branch acts on the last-name element.
        /// </summary>
        private void TbxLastName_LostFocus(object sender, RoutedEventArgs e)
        {
            if (_manager == null)
            {
                return;
            }

            if (AStoreFieldValidUtil.CheckNameField(ui_tbxLastName.Text) == false)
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
            else
            {
                if (_manager.CurrentGALSAREN == "450")
                {
                    errorTextBlocks[ErrorMode.InvalidFirstName].Visibility = Visibility.Hidden;
                }
                else
                {
                    errorTextBlocks[ErrorMode.InvalidLastName].Visibility = Visibility.Hidden;
                }
            }
        }
        #endregion




        #region Terms and Conditions
        /// <summary>
        /// Only ever hides the shared terms message. Outside "222" any check hides it; for "222"
        /// the two extra boxes must also be checked. Nothing is re-shown on uncheck;
        /// CheckSignUpFields does that on Confirm.
        /// </summary>
        private void ChbTermsAndConditionsMain_Checked(object sender, RoutedEventArgs e)
        {
            if (_manager == null)
            {
                return;
            }

            if (!_manager.CurrentGALSAREN.Equals(@"222"))
            {
                errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Hidden;
            }
            else
            {
                if (ui_chbHolettoMain.IsChecked.Value)
                {
                    if (ui_chbPresto.IsChecked.Value)
                    {
                       errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Hidden;
                    }
                }
            }
        }
        #endregion

        #region Terms and Conditions - Italy
        /// <summary>
        /// The nested ifs form an AND: the shared terms message is hidden only when the three main
        /// agreement boxes and the Presto box are all checked.
        /// </summary>
        private void ChbInformationConditionsMain_Checked(object sender, RoutedEventArgs e)
        {
            if (ui_chbQuavilorAppsTcMain.IsChecked.Value)
            {
                if (ui_chbPrivacyPolicyMain.IsChecked.Value)
                {
                    if (ui_chbQuavilorAccountTcMain.IsChecked.Value)
                    {
                        if (ui_chbPresto.IsChecked.Value)
                        {
                            errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Hidden;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same AND rule seen from the Presto box: the HolettoMain box and the three main agreement
        /// boxes must already be checked before the shared terms message is hidden.
        /// </summary>
        private void ChbPresto_Checked(object sender, RoutedEventArgs e)
        {
            
            if (ui_chbHolettoMain.IsChecked.Value)
            {
                if (ui_chbQuavilorAppsTcMain.IsChecked.Value)
                {
                    if (ui_chbPrivacyPolicyMain.IsChecked.Value)
                    {
                        if (ui_chbQuavilorAccountTcMain.IsChecked.Value)
                        {
                            errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Hidden;
                        }
                    }
                }
            }
        }

        #endregion

        #region Consent on collation, transfer and feed of personal data to outside of EEA
        /// <summary>
        /// Hides the shared terms message as soon as this box is checked, without looking at the
        /// other agreement boxes.
        /// </summary>
        private void OnDataOutSideCheck_Checked(object sender, RoutedEventArgs e)
        {
            if (ui_cnbDataOutSideCheck.IsChecked.Value)
            {
                errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Hidden;
            }
        }
        #endregion

        #region event handler - Confirm / Cancel button

        /// <summary>
        /// Buttons are disabled first. They are re-enabled by DoSignUp when validation fails, or by
        /// SignUpCallback once the server answers. For "450" without verification,
        /// SetNameVerification(false) clears the verification inputs and locks the form, and
        /// nothing is sent.
        /// </summary>
        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            DisableAllButtons();

            if (_manager.CurrentGALSAREN == "450")
            {
                if (!_isNameVerified)
                {
                    SetNameVerification(false);
                    return;
                }
            }

            DoSignUp();
        }

        /// <summary>
        /// Returns to the previous view through the manager; this does nothing after unload has
        /// cleared _manager.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (_manager != null)
            {
                _manager.NavigateBack();
            }
        }
               
        #endregion
        #endregion
        #region Private Functions

        /// <summary>
        /// "222" shows its extra panel and two checkboxes and returns early, so neither the EEA
        /// setup, the "450" setup nor the preselected no-mail choice applies there. Other codes
        /// hide those controls and preselect "no", which already satisfies the mail-choice part of
        /// CheckRequiedFields.
        /// </summary>
        private void InitializeSignUp()
        {
            if (_manager.CurrentGALSAREN == "222")
            {
                // italy => visible
                ui_grdItalyMoreInfo.Visibility = Visibility.Visible;
                ui_chbHolettoMain.Visibility = Visibility.Visible;
                ui_chbPresto.Visibility = Visibility.Visible;
                return;
            }
            else
            {
                ui_rdbEmailRecvNo.IsChecked = true;
                // italy => hidden
                ui_grdItalyMoreInfo.Visibility = Visibility.Hidden;
                ui_chbHolettoMain.Visibility = Visibility.Hidden;
                ui_chbPresto.Visibility = Visibility.Hidden;
            }

            // EEA - Data check
            if (AStoreUtil.IsEEACheck(_manager.CurrentGALSAREN))
            {
                InitializeSignUpForEEA();
            }
            // Runs after the EEA setup; a code can receive both setups.
            if (_manager.CurrentGALSAREN == "450")
            {
                InitializeSignUpForKorea();
            }
        }

        /// <summary>
        /// Shows the descriptions and the data-outside consent box, which CheckSignUpFields then
        /// requires for these codes. Code "242" gets the top description but not the bottom one.
        /// </summary>
        private void InitializeSignUpForEEA()
        {
            ui_tbkSubTopDescription.Visibility = Visibility.Visible;
            ui_grdDataOutSideCheck.Visibility = Visibility.Visible;
            ui_cnbDataOutSideCheck.Visibility = Visibility.Visible;

            if (_manager.CurrentGALSAREN != "242")
            {
                ui_tbkSubBottomDescription.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Locks the form. DisableAllFields leaves the email box alone, so it is disabled here as
        /// well, leaving only the verification inputs usable. The verification button stays off
        /// until SSNFieldCheck passes.
        /// </summary>
        private void InitializeSignUpForKorea()
        {
            DisableAllFields();
            ui_tbxInputEmail.IsEnabled = false;

            NameVerificationVisibility = Visibility.Visible;
            ui_btnVerification.IsEnabled = false;

            ui_tbxSsnFirstName.Focus();
        }

        /// <summary>
        /// Creates a new map on each call, with each key added once. For "450" the first-name and
        /// last-name keys point at each other's elements, and only "450" gets the InvalidSsn entry.
        /// </summary>
        private void SetErrorTextBlock()
        {
            errorTextBlocks = new Dictionary<ErrorMode, UIElement>();
            errorTextBlocks.Add(ErrorMode.AlreadyUsed, ui_tbkErrEmailAlreadyUsed);
            errorTextBlocks.Add(ErrorMode.DifferentPasswords, ui_tbkErrDifferentPasswords);
            errorTextBlocks.Add(ErrorMode.InvalidEmail, ui_tbkErrInvalidEmail);

            if (_manager.CurrentGALSAREN == "450")
            {
                errorTextBlocks.Add(ErrorMode.InvalidFirstName, ui_tbkInvalidLastName);
                errorTextBlocks.Add(ErrorMode.InvalidLastName, ui_tbkInvalidFirstName);
                errorTextBlocks.Add(ErrorMode.InvalidSsn, ui_tbkErrSSN);
            }
            else
            {
                errorTextBlocks.Add(ErrorMode.InvalidFirstName, ui_tbkInvalidFirstName);
                errorTextBlocks.Add(ErrorMode.InvalidLastName, ui_tbkInvalidLastName);
            }

            errorTextBlocks.Add(ErrorMode.InvalidBirthday, ui_tbkInvalidBirthday);
            errorTextBlocks.Add(ErrorMode.InvalidBirthdayUnder14, ui_tbkInvalidBirthdayUnder14);
            errorTextBlocks.Add(ErrorMode.InvalidPassword, ui_tbkErrInvalidPassword);
            errorTextBlocks.Add(ErrorMode.RequiredField, ui_tbkErrRequiredField);
            errorTextBlocks.Add(ErrorMode.TermsAndConditions, ui_tbkErrTermsAndConditions);
            errorTextBlocks.Add(ErrorMode.ValidEmail, ui_tbkValidEmail);
            // italy
            if (_manager.CurrentGALSAREN == "222")
            {
                errorTextBlocks.Add(ErrorMode.InformationConditions, ui_tbkErrTermsAndConditions);
                errorTextBlocks.Add(ErrorMode.PrestoConditions, ui_tbkErrTermsAndConditions);
            }
        }

        /// <summary>
        /// Detaches the letter handler for "222". It is called from unload and from a bad letter
        /// response; removing a handler that is no longer attached has no effect.
        /// </summary>
        private void UnloadTncHandlers()
        {
            if (_manager == null)
            {
                return;
            }

            if (_manager.CurrentGALSAREN.Equals(@"222"))
            {
                _tncItaly.DataChanged -= new EventHandler(tncItaly_DataChanged);
            }
        }

        /// <summary>
        /// Hides every mapped element, including the valid-email message and, for "450", the number
        /// error element. Callers hide all and then show one, which keeps at most one mapped
        /// message visible.
        /// </summary>
        private void SetErrorMessageHidden()
        {
            foreach (UIElement element in errorTextBlocks.Values)
            {

                element.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Toggles only Confirm and Cancel; the field methods below handle the inputs.
        /// </summary>
        private void EnableAllButtons()
        {
            ui_btnConfirm.IsEnabled = true;
            ui_btnCancel.IsEnabled = true;
        }

        private void DisableAllButtons()
        {
            ui_btnConfirm.IsEnabled = false;
            ui_btnCancel.IsEnabled = false;
        }

        /// <summary>
        /// Sets a white background and re-enables the inputs. Name, gender and birth controls come
        /// back only while unverified, because after verification they hold values derived from the
        /// number. It ends by hiding all messages, so calling it also clears any current error.
        /// </summary>
        private void EnableAllFields()
        {
            ui_bdrSignUp.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
            ui_tbxItalyInformationContent.IsEnabled = true;
            ui_rdbEmailRecvYes.IsEnabled = true;
            ui_rdbEmailRecvNo.IsEnabled = true;
            ui_pwxPassword.IsEnabled = true;
            ui_pwxReconfirm.IsEnabled = true;

            if (!_isNameVerified)
            {
                ui_tbxFirstName.IsEnabled = true;
                ui_tbxLastName.IsEnabled = true;
                ui_rdbMr.IsEnabled = true;
                ui_rdbMs.IsEnabled = true;
                ui_cbbDay.IsEnabled = true;
                ui_cbbMonth.IsEnabled = true;
                ui_cbbYear.IsEnabled = true;
            }

            ui_chbHolettoMain.IsEnabled = true;
            ui_chbPresto.IsEnabled = true;
            ui_cnbDataOutSideCheck.IsEnabled = true;
            ui_btnConfirm.IsEnabled = true;
            ui_tbkSamMoInfor.IsEnabled = true;
            ui_chbQuavilorAppsTcMain.IsEnabled = true;
            ui_chbPrivacyPolicyMain.IsEnabled = true;
            ui_chbQuavilorAccountTcMain.IsEnabled = true;

            SetErrorMessageHidden();
        }

        /// <summary>
        /// Sets a light grey background and disables the form inputs and Confirm. The email box,
        /// Cancel and the verification inputs are left as they are.
        /// </summary>
        private void DisableAllFields()
        {
            ui_bdrSignUp.Background = new SolidColorBrush(System.Windows.Media.Color.FromRgb(238, 238, 238));
            ui_tbxFirstName.IsEnabled = false;
            ui_tbxLastName.IsEnabled = false;
            ui_tbxItalyInformationContent.IsEnabled = false;
            ui_rdbMr.IsEnabled = false;
            ui_rdbMs.IsEnabled = false;
            ui_rdbEmailRecvYes.IsEnabled = false;
            ui_rdbEmailRecvNo.IsEnabled = false;
            ui_pwxPassword.IsEnabled = false;
            ui_pwxReconfirm.IsEnabled = false;
            ui_cbbDay.IsEnabled = false;
            ui_cbbMonth.IsEnabled = false;
            ui_cbbYear.IsEnabled = false;
            ui_chbQuavilorAppsTcMain.IsEnabled = false;
            ui_chbHolettoMain.IsEnabled = false;
            ui_chbPresto.IsEnabled = false;
            ui_cnbDataOutSideCheck.IsEnabled = false;
            ui_btnConfirm.IsEnabled = false;
            ui_tbkSamMoInfor.IsEnabled = false;
            ui_chbQuavilorAppsTcMain.IsEnabled = false;
            ui_chbPrivacyPolicyMain.IsEnabled = false;
            ui_chbQuavilorAccountTcMain.IsEnabled = false;
        }

        #region SSM Verification

        /// <summary>
        /// Stores the flag first, so the EnableAllFields call in the success branch skips the name,
        /// gender and birth controls. The verification inputs and button are enabled exactly when
        /// unverified, and the email box exactly when verified. Success copies the trimmed names,
        /// locks them, fills birth date and gender from the number and focuses email; failure locks
        /// the form, clears the inputs and focuses the first one.
        /// </summary>
        private void SetNameVerification(bool isNameVerificated)
        {
            _isNameVerified = isNameVerificated;

            // setting unable for each SSN field and btnVerification
            ui_tbxSsnFirstName.IsEnabled = !isNameVerificated;
            ui_tbxSsnLastName.IsEnabled = !isNameVerificated;
            ui_tbxSSN.IsEnabled = !isNameVerificated;
            ui_pwbSSN.IsEnabled = !isNameVerificated;
            ui_btnVerification.IsEnabled = !isNameVerificated;

            // additional personnal informaion about verificated information
            ui_tbxInputEmail.IsEnabled = isNameVerificated;

            if (isNameVerificated)
            {
                EnableAllFields();
                this.FirstName = ui_tbxSsnFirstName.Text.Trim();
                this.LastName = ui_tbxSsnLastName.Text.Trim();
                this.EnabledName(false);

                // 성별과 생년월일은 등록번호 13자리의 뒤 7번째 숫자를 기반으로 입력하고 수정 불가 처리 합니다.
                this.InitDateOfBirth(ui_pwbSSN.Password.Substring(0,1));
                this.InitGender(ui_pwbSSN.Password.Substring(0, 1));
                ui_tbxInputEmail.Focus();
            }
            else
            {
                DisableAllFields();
                this.ClearNameVerification();
                ui_tbxSsnFirstName.Focus();
            }
        }

        /// <summary>
        /// EnabledName, EnabledDateOfBirth and EnabledGender toggle only their own controls;
        /// SetNameVerification and the two Init methods use them to lock verified values.
        /// </summary>
        private void EnabledName(bool isEnable)
        {
            ui_tbxFirstName.IsEnabled = isEnable;
            ui_tbxLastName.IsEnabled = isEnable;
        }

        private void EnabledDateOfBirth(bool isEnable)
        {
            this.ui_cbbDay.IsEnabled = isEnable;
            this.ui_cbbMonth.IsEnabled = isEnable;
            this.ui_cbbYear.IsEnabled = isEnable;
        }

        private void EnabledGender(bool isEnable)
        {
            this.ui_rdbMr.IsEnabled = isEnable;
            this.ui_rdbMs.IsEnabled = isEnable;
        }

        /// <summary>
        /// Reads the first part as two-digit year, month and day, and the decision digit picks the
        /// century. For example, "050312" with digit "4" gives year "2005", month "03" selected at
        /// index 2, and day "12". Any digit outside 1–8 falls back to "19", and the three controls
        /// are then locked.
        /// </summary>
        private void InitDateOfBirth(string decisionString)        
        {
            string year = ui_tbxSSN.Text.Substring(0, 2);
            string month = ui_tbxSSN.Text.Substring(2, 2);
            string day = ui_tbxSSN.Text.Substring(4, 2);

            switch (decisionString)
            {
                case "1":
                case "2":
                case "5":
                case "6":
                    year = String.Format("{0}{1}", "19", year);
                    break;
                case "3":
                case "4":
                case "7":
                case "8":
                    year = String.Format("{0}{1}", "20", year);
                    break;
                default:
                    year = String.Format("{0}{1}", "19", year);
                    break;
            }

            this.ui_cbbDay.Value = day;
            this.ui_cbbMonth.SelectedIndex = Int32.Parse(month) - 1;
            this.ui_cbbYear.Value = year;

            this.EnabledDateOfBirth(false);
        }

        /// <summary>
        /// Odd digits 1, 3, 5 and 7 select Mr; even digits 2, 4, 6 and 8 select Ms; anything else
        /// defaults to Mr. The gender controls are then locked.
        /// </summary>
        private void InitGender(string decisionString)
        {
            bool isMale = false;

            switch (decisionString)
            {
                case "1":
                case "3":
                case "5":
                case "7":
                    isMale = true;
                    break;
                case "2":
                case "4":
                case "6":
                case "8":
                    isMale = false;
                    break;
                default:
                    isMale = true;
                    break;
            }

            if (isMale == true)
            {
                this.ui_rdbMr.IsChecked = true;
            }
            else
            {
                this.ui_rdbMs.IsChecked = true;
            }

            this.EnabledGender(false);
        }

        /// <summary>
        /// Empties the two name boxes and both parts of the number after a failed or reset
        /// verification.
        /// </summary>
        private void ClearNameVerification()
        {
            ui_tbxSsnFirstName.Text = string.Empty;
            ui_tbxSsnLastName.Text = string.Empty;
            ui_tbxSSN.Text = string.Empty;
            ui_pwbSSN.Password = string.Empty;
        }

        /// <summary>
        /// Blank or wrong-length input (anything other than 6 and 7 characters) only disables the
        /// button, with no message. For full-length input, a non-numeric part shows one message and
        /// an invalid name shows another. For example, "12345" is silently refused, while "12a456"
        /// with "1234567" reaches the numeric message.
        /// </summary>
        private void SSNFieldCheck()
        {
            if (string.IsNullOrEmpty(ui_tbxSSN.Text.Trim())
             || string.IsNullOrEmpty(ui_pwbSSN.Password.Trim())
             || string.IsNullOrEmpty(ui_tbxSsnFirstName.Text.Trim())
             || string.IsNullOrEmpty(ui_tbxSsnLastName.Text.Trim())
             || ui_tbxSSN.Text.Length != 6
             || ui_pwbSSN.Password.Length != 7
            )
            {
                ui_btnVerification.IsEnabled = false;
            }
            else
            {
                if (!AStoreFieldValidUtil.CheckIsNumeric(ui_tbxSSN.Text)
                 || !AStoreFieldValidUtil.CheckIsNumeric(ui_pwbSSN.Password)
                )
                {
                    ui_btnVerification.IsEnabled = false;
                    ShowNameVerificationResultMessage(StringResource.AQuavilorApps336, true);
                }
                else if (!AStoreFieldValidUtil.CheckNameField(ui_tbxSsnFirstName.Text)
                      || !AStoreFieldValidUtil.CheckNameField(ui_tbxSsnLastName.Text)
                )
                {
                    ui_btnVerification.IsEnabled = false;
                    ShowNameVerificationResultMessage(StringResource.AQuavilorApps326, true);
                }
                else
                {
                    ui_tbkErrSSN.Visibility = Visibility.Hidden;
                    ui_btnVerification.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// The error branch sets Message on the error element, while the success branch sets Text
        /// on the plain element; whichever is shown, the other is collapsed.
        /// </summary>
        private void ShowNameVerificationResultMessage(string message, bool isError)
        {
            if (isError)
            {
                ui_tbkErrSSN.Message = message;
                ui_tbkErrSSN.Visibility = Visibility.Visible;
                ui_tbkValidSSN.Visibility = Visibility.Collapsed;
            }
            else
            {
                ui_tbkValidSSN.Text = message;
                ui_tbkValidSSN.Visibility = Visibility.Visible;
                ui_tbkErrSSN.Visibility = Visibility.Collapsed;
            }
        }

        #endregion

        #region Sign up and related JOB . . .
        /// <summary>
        /// Checks run in a fixed order and stop at the first failure, showing only that message.
        /// bRetFlag stays NoError throughout, so each early return compares a non-zero flag with 0
        /// and yields false; for example, the email branch compares 1 with 0. The final line
        /// compares 0 with 0 and yields true.
        /// </summary>
        private bool CheckSignUpFields()
        {
            string birthMonth;
            ErrorFlag bRetFlag = ErrorFlag.NoError;

            if (!CheckRequiedFields())
            {
                errorTextBlocks[ErrorMode.RequiredField].Visibility = Visibility.Visible;
                return ((int)ErrorFlag.RequiredFieldsMustFill == (int)bRetFlag);
            }

            if (!(AStoreFieldValidUtil.CheckEmailValidation(ui_tbxInputEmail.Text.Trim())))
            {
                errorTextBlocks[ErrorMode.InvalidEmail].Visibility = Visibility.Visible;
                return ((int)ErrorFlag.InvalidEmailAddress == (int)bRetFlag);
            }

            if (!(AStoreFieldValidUtil.CheckPasswordValidation(ui_pwxPassword.Password)))
            {
                errorTextBlocks[ErrorMode.InvalidPassword].Visibility = Visibility.Visible;
                return ((int)ErrorFlag.InvalidPassword == (int)bRetFlag);
            }

            if (!CheckPasswordDidntMatch())
            {
                errorTextBlocks[ErrorMode.DifferentPasswords].Visibility = Visibility.Visible;
                return ((int)ErrorFlag.PasswordDidntMatch == (int)bRetFlag);
            }


            if (!(AStoreFieldValidUtil.CheckNameField(ui_tbxFirstName.Text.Trim())))
            {
                errorTextBlocks[ErrorMode.InvalidFirstName].Visibility = Visibility.Visible;
                return ((int)ErrorFlag.InvalidFirstName == (int)bRetFlag);
            }

            if (!(AStoreFieldValidUtil.CheckNameField(ui_tbxLastName.Text.Trim())))
            {
                errorTextBlocks[ErrorMode.InvalidLastName].Visibility = Visibility.Visible;
                return ((int)ErrorFlag.InvalidLastName == (int)bRetFlag);
            }

            // Turns the zero-based month index back into a month number; index 2 gives "3", the
            // reverse of the BirthMonth setter.
            birthMonth = (ui_cbbMonth.SelectedIndex + 1).ToString();

            if (!(AStoreFieldValidUtil.CheckBirthdayFields(ui_cbbYear.Value, birthMonth, ui_cbbDay.Value)))
            {
                errorTextBlocks[ErrorMode.InvalidBirthday].Visibility = Visibility.Visible;
                return ((int)ErrorFlag.InvalidBirthday == (int)bRetFlag);
            }

            // The age check runs only for a positive limit, and its message is formatted with that
            // limit.
            if (StoreCommon.AgeLimit > 0)
            {
                if (!(AStoreFieldValidUtil.CheckAgeLimit(ui_cbbYear.Value, birthMonth, ui_cbbDay.Value, StoreCommon.AgeLimit)))
                {
                    ui_tbkInvalidBirthdayUnder14.Message = String.Format(StringResource.AQuavilorApps166, StoreCommon.AgeLimit.ToString());
                    errorTextBlocks[ErrorMode.InvalidBirthdayUnder14].Visibility = Visibility.Visible;
                    return ((int)ErrorFlag.InvalidBirthdayUnder14 == (int)bRetFlag);
                }
            }

            // A missing manager is logged and reported through the terms message element.
            if (_manager == null)
            {
                AStoreLogger.Error("[SignUp] _manager is NULL in CheckSignUpFields()!");
                errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Visible;
                return ((int)ErrorFlag.TermsAndContitions == (int)bRetFlag);
            }

            // An unverified "450" form fails here without any visible message; Confirm_Click
            // already stops this case before DoSignUp.
            if (_manager.CurrentGALSAREN == "450")
            {
                if (_isNameVerified == false)
                {
                    return ((int)ErrorFlag.InvalidSsn == (int)bRetFlag);
                }
            }

            // All three main agreements report through the same terms element.
            if (!CheckTermsAndConditions())
            {
                errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Visible;
                return ((int)ErrorFlag.TermsAndContitions == (int)bRetFlag);
            }

            if (!CheckPrivacyPolicy())
            {
                errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Visible;
                return ((int)ErrorFlag.TermsAndContitions == (int)bRetFlag);
            }

            if (!CheckAccountTcMain())
            {
                errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Visible;
                return ((int)ErrorFlag.TermsAndContitions == (int)bRetFlag);
            }

            // For "222" two further boxes are required; their keys map to the shared terms
            // element.
            if (_manager.CurrentGALSAREN == @"222")
            {
                if (!CheckItalyInformationConditions())
                {
                    errorTextBlocks[ErrorMode.InformationConditions].Visibility = Visibility.Visible;
                    return ((int)ErrorFlag.InformationConditions == (int)bRetFlag);
                }
                if (!CheckItalyPrestoConditions())
                {
                    errorTextBlocks[ErrorMode.PrestoConditions].Visibility = Visibility.Visible;
                    return ((int)ErrorFlag.PrestoConditions == (int)bRetFlag);
                }
            }

            // EEA 
            if (AStoreUtil.IsEEACheck(_manager.CurrentGALSAREN))
            {
                // For EEA codes the data-outside consent box must be checked.
                if (!CheckDataOutSideConditions())
                {
                    errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Visible;
                    return ((int)ErrorFlag.TermsAndContitions == (int)bRetFlag);
                }
            }
            return ((int)ErrorFlag.NoError == (int)bRetFlag);
        }

        /// <summary>
        /// Loads the lookup page synchronously and returns its resultCode, with "0" when the
        /// element is missing. Codes 0 and 2 lock the form by setting _emailAlreadyUsed and
        /// disabling the fields; other codes, such as 1, are returned unchanged with no lock. Load
        /// or parse failures show the network popup and return 0 without locking.
        /// </summary>
        private int CheckEmailAlreadyUsed()
        {
            int bRetData = 0;
            XDocument xDoc = null;

            if (_manager == null)
            {
                return 0;
            }

            try
            {
                // The address is escaped with Uri.EscapeDataString; the focus handler has already
                // lowercased and trimmed it.
                xDoc = XDocument.Load(@"http://" + _manager.GetCurrentStoreAddress + @"/member/existID.as?emailId=" + Uri.EscapeDataString(ui_tbxInputEmail.Text));
            }
            catch
            {
                AStoreLogger.Error("[SignUp] Failed to load response of existId.as!");
                _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                return 0;
            }

            try
            {
                if (xDoc == null)
                {
                    return 0;
                }
                bRetData = int.Parse(AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode", "0"));
            }
            catch
            {
                AStoreLogger.Error("[SignUp] Failed to parse response of existId.as!");
                _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                return 0;
            }

            try
            {
                switch (bRetData)
                {
                    case 0:
                    case 2:
                        _emailAlreadyUsed = true;
                        DisableAllFields();
                        this.Focus();
                        break;
                    default:
                        break;
                }
                return bRetData;
            }
            catch
            {
                _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                bRetData = 0;
            }
            return bRetData;
        }

        /// <summary>
        /// Runs the format check and the server lookup both, so the server is queried even for a
        /// malformed address. Display priority: a format error first, then code 0 shows already
        /// used, 2 shows invalid email, and 1 shows the valid message. Any other code leaves every
        /// message hidden.
        /// </summary>
        private void CheckEmailField()
        {
            bool bCorrectFormat = AStoreFieldValidUtil.CheckEmailValidation(ui_tbxInputEmail.Text);
            int bAlreadyUsed = CheckEmailAlreadyUsed();

            if (!bCorrectFormat)
            {
                SetErrorMessageHidden();
                errorTextBlocks[ErrorMode.InvalidEmail].Visibility = Visibility.Visible;
                errorTextBlocks[ErrorMode.ValidEmail].Visibility = Visibility.Hidden;
            }
            else if (bAlreadyUsed != 1)
            {
                SetErrorMessageHidden();
                if (bAlreadyUsed == 0)
                {
                    errorTextBlocks[ErrorMode.AlreadyUsed].Visibility = Visibility.Visible;
                    errorTextBlocks[ErrorMode.ValidEmail].Visibility = Visibility.Hidden;
                }
                else if (bAlreadyUsed == 2)
                {
                    errorTextBlocks[ErrorMode.InvalidEmail].Visibility = Visibility.Visible;
                    errorTextBlocks[ErrorMode.ValidEmail].Visibility = Visibility.Hidden;
                }
            }
            else if (bCorrectFormat && bAlreadyUsed == 1)
            {
                SetErrorMessageHidden();
                errorTextBlocks[ErrorMode.ValidEmail].Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Returns true when both boxes hold exactly the same text; no trimming and no case
        /// folding.
        /// </summary>
        private bool CheckPasswordDidntMatch()
        {
            if (ui_pwxPassword.Password == ui_pwxReconfirm.Password)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false if any text field is blank after trimming, if any date combo has no
        /// selection (index -1), or if neither radio button of the gender pair or the mail pair is
        /// checked.
        /// </summary>
        private bool CheckRequiedFields()
        {
            if (
                (ui_tbxInputEmail.Text.Trim() == string.Empty)
                    || (ui_pwxPassword.Password.Trim() == string.Empty)
                    || (ui_pwxReconfirm.Password.Trim() == string.Empty)
                    || (ui_tbxFirstName.Text.Trim() == string.Empty)
                    || (ui_tbxLastName.Text.Trim() == string.Empty)
                    || (ui_cbbDay.SelectedIndex < 0)
                    || (ui_cbbMonth.SelectedIndex < 0)
                    || (ui_cbbYear.SelectedIndex < 0)
                    || (ui_rdbMr.IsChecked == false && ui_rdbMs.IsChecked == false)
                    || (ui_rdbEmailRecvNo.IsChecked == false && ui_rdbEmailRecvYes.IsChecked == false)
               ) { return false; }

            return true;
        }

        /// <summary>
        /// These agreement getters read IsChecked.Value directly; CheckSignUpFields calls them in
        /// order after the field checks.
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

        // Italy
        private bool CheckItalyInformationConditions()
        {
            return ui_chbHolettoMain.IsChecked.Value;
        }

        // Italy
        private bool CheckItalyPrestoConditions()
        {
            return ui_chbPresto.IsChecked.Value;
        }

        // Consent on collation, transfer and feed of personal data to outside of EEA
        private bool CheckDataOutSideConditions()
        {
            return ui_cnbDataOutSideCheck.IsChecked.Value;
        }

        /// <summary>
        /// Hides old messages and then validates; failure becomes TermsAndContitions only so the
        /// branch below can tell pass from fail. On failure, loading is cleared and the buttons
        /// come back. On success the request is sent and the buttons stay disabled until
        /// SignUpCallback.
        /// </summary>
        private void DoSignUp()
        {
            ErrorFlag bCheckValue;
            SetErrorMessageHidden();
            bCheckValue = CheckSignUpFields() ? ErrorFlag.NoError : ErrorFlag.TermsAndContitions;

            if (ErrorFlag.NoError == bCheckValue)
            {
                string birthMonth;
                string birthDay;
                string radioValue;
                string yearValue;
                string recvMailPictorialValue = string.Empty;

                IsLoading = true;

                // Same "450" name swap as the verification request, applied to the form's name
                // boxes.
                string firstName = (_manager.CurrentGALSAREN == "450") ? ui_tbxLastName.Text : ui_tbxFirstName.Text; 
                string lastName = (_manager.CurrentGALSAREN == "450") ? ui_tbxFirstName.Text : ui_tbxLastName.Text; 

                string email = ui_tbxInputEmail.Text; 
                string password = ui_pwxPassword.Password;
                string repassword = ui_pwxReconfirm.Password;

                radioValue = string.Empty;

                // genderCode is "0" for Mr and "1" for Ms; CheckRequiedFields has already required
                // one of them.
                if (ui_rdbMr.IsChecked == true)
                {
                    radioValue = "0";
                }
                else if (ui_rdbMs.IsChecked == true)
                {
                    radioValue = "1";
                }

                // Year and day come from the combos' Text; the month number comes from the
                // selected index plus one.
                yearValue = ui_cbbYear.Text;

                birthMonth = (ui_cbbMonth.SelectedIndex + 1).ToString();
                birthDay = ui_cbbDay.Text;

                if (ui_rdbEmailRecvYes.IsChecked == true)
                {
                    recvMailPictorialValue = "true";
                }
                else if (ui_rdbEmailRecvNo.IsChecked == true)
                {
                    recvMailPictorialValue = "false";
                }

                // Only the email, both passwords and the names are escaped. nameAuthYn is a bool
                // that String.Format writes as "True" or "False".
                _manager.WebDataEngine.Request(AStoreServiceRequest.signUp,
                    new Action<int, XDocument>(SignUpCallback),
                    string.Format("?{0}={1}&{2}={3}&{4}={5}&{6}={7}&{8}={9}&{10}={11}&{12}={13}&{14}={15}&{16}={17}&{18}={19}&{20}={21}",
                                            "Id", Uri.EscapeDataString(email),
                                            "password", Uri.EscapeDataString(password),
                                            "repassword", Uri.EscapeDataString(repassword),
                                            "firstName", Uri.EscapeDataString(firstName),
                                            "lastName", Uri.EscapeDataString(lastName),
                                            "genderCode", radioValue,
                                            "birthYear", yearValue,
                                            "birthMonth", birthMonth,
                                            "birthDate", birthDay,
                                            "emailAgreement", recvMailPictorialValue,
                                            "nameAuthYn", _isNameVerified
                                          ));

                // Set again after the request; it stays true until the finally block in
                // SignUpCallback.
                IsLoading = true;
            }
            else
            {
                IsLoading = false;
                EnableAllButtons();
            }
        }

        #endregion
        #endregion

        #region Call-back Functions
        /// <summary>
        /// resultCode "0" shows singleStringValue. Any other code, or any exception, including a
        /// null document failing inside the try, shows the network error text. The load flag is set
        /// on every path before IsTermsLoad is tested.
        /// </summary>
        private void CallbackTermsAndConditions(int requestID, XDocument xDoc)
        {
            if (_manager == null)
            {
                return;
            }

            string resultCode = String.Empty;
            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (resultCode)
                {
                    case "0":
                        ui_tbxTermsNConditions.Text = AStoreXmlUtil.GetElementValue(xDoc.Root, "singleStringValue");
                        break;
                    default:
                        AStoreLogger.Error(String.Format("[SignUp] An unhandled resultCode for termsNCondition.as - resultCode : {0}", resultCode));
                        ui_tbxTermsNConditions.Text = StringResource.CNetworkErrorDesc;
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[SignUp] An exception has occurred while parse response of termsNCondition.as!", e);
                ui_tbxTermsNConditions.Text = StringResource.CNetworkErrorDesc;
            }

            _isTACLoaded = true;

            if (IsTermsLoad) { IsLoading = false; }
        }

        /// <summary>
        /// Same pattern as CallbackTermsAndConditions, filling the privacy policy box and setting
        /// _isPolicyLoaded on every path.
        /// </summary>
        private void CallbackPrivacy(int requestID, XDocument xDoc)
        {
            if (_manager == null)
            {
                return;
            }

            string resultCode = String.Empty;
            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch (resultCode)
                {
                    case "0":
                        ui_tbxPrivacyPolicy.Text = AStoreXmlUtil.GetElementValue(xDoc.Root, "singleStringValue");
                        break;
                    default:
                        AStoreLogger.Error(String.Format("[SignUp] An unhandled resultCode for policy.as - resultCode : {0}", resultCode));
                        ui_tbxPrivacyPolicy.Text = StringResource.CNetworkErrorDesc;
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[SignUp] An exception has occurred while parse response of policy.as!", e);
                ui_tbxPrivacyPolicy.Text = StringResource.CNetworkErrorDesc;
            }

            _isPolicyLoaded = true;

            if (IsTermsLoad) { IsLoading = false; }
        }

        /// <summary>
        /// Same pattern again, filling the account terms box and setting _isAccountLoad on every
        /// path.
        /// </summary>
        private void CallbackQuavilorAccounts(int requestID, XDocument xDoc)
        {
            if (_manager == null)
            {
                return;
            }

            string resultCode = String.Empty;
            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        ui_tbxAccountTC.Text = AStoreXmlUtil.GetElementValue(xDoc.Root, "singleStringValue");
                        break;
                    default:
                        AStoreLogger.Error(String.Format("[SignUp] An unhandled resultCode for accounttnc.as - resultCode : {0}", resultCode));
                        ui_tbxAccountTC.Text = StringResource.CNetworkErrorDesc;
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[SignUp] An exception has occurred while parse response of accounttnc.as!", e);
                ui_tbxAccountTC.Text = StringResource.CNetworkErrorDesc;
            }

            _isAccountLoad = true;

            if (IsTermsLoad) { IsLoading = false; }
        }

        #region Italy - account tnc
        /// <summary>
        /// Runs when the letter provider reports new data. Nothing happens, and no flag is set,
        /// unless the sender is an XmlDataProvider.
        /// </summary>
        void tncItaly_DataChanged(object sender, EventArgs e)
        {
            XmlDataProvider xmlDataProvider = sender as XmlDataProvider;

            if (xmlDataProvider != null)
            {
                XDocument xDoc = new XDocument();
                try
                {
                    // The provider holds an XmlDocument; its InnerXml is reparsed into an
                    // XDocument so the root name and value can be read.
                    xDoc = XDocument.Parse(xmlDataProvider.Document.InnerXml);

                    // response는 Letter 이다.
                    if (!xDoc.Root.Name.LocalName.Equals("Letter"))
                    {
                        this.UnloadTncHandlers();
                        ui_tbxItalyInformationContent.Text = StringResource.CNetworkErrorDesc;
                        _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                    }
                    else
                    {
                        ui_tbxItalyInformationContent.Text = xDoc.Root.Value;
                    }
                }
                catch (Exception exc)
                {
                    AStoreLogger.Error("[SignUp] An exception has occurred while parse response of letter.as!", exc);
                    _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                }
                
                // Detached after the first change, so later reloads of the provider are ignored.
                // The load flag is set even when the letter failed.
                xmlDataProvider.DataChanged -= new EventHandler(tncItaly_DataChanged);

                _isItalyAccountLoad = true;

                if (IsTermsLoad) { IsLoading = false; }
            }
        }
        #endregion

        /// <summary>
        /// Code "0" compares the returned age with the limit; for example, with a limit of 14, a
        /// realAge of 13 shows the age message and resets verification. The listed codes share one
        /// message, and every other code or exception, including an unparsable age, shows a generic
        /// one. Loading always clears in finally.
        /// </summary>
        private void SsnCheckCallback(int requestID, XDocument xDoc)
        {
            try
            {
                string resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                string realAge = AStoreXmlUtil.GetElementValue(xDoc.Root, "realAge");

                AStoreLogger.Information(String.Format("[AuthenticationViewModel] resultCode : {0}", resultCode));

                switch (resultCode)
                {
                    case "0":
                        {
                            if (Int32.Parse(realAge) < StoreCommon.AgeLimit)
                            {
                                ShowNameVerificationResultMessage(String.Format(StringResource.AQuavilorApps166, StoreCommon.AgeLimit), true);
                                SetNameVerification(false);
                            }
                            else
                            {
                                ShowNameVerificationResultMessage(StringResource.AQuavilorApps325, false);
                                SetNameVerification(true);
                            }
                        }
                        break;

                    // All of these server codes produce the same verification error and reset the
                    // inputs.
                    case "7202":
                    case "7205":
                    case "7203":
                    case "7250":
                    case "7209":
                    case "7201":
                    case "7210":
                    case "7212":
                    case "7211":
                    case "7263":
                    case "7204":
                    case "7262":
                    case "7213":
                    case "7224":
                    case "7258":
                    case "7255":
                    case "7256":
                    case "7257":
                    case "7221":
                    case "7216":
                    case "7215":
                    case "7261":
                        {
                            ShowNameVerificationResultMessage(StringResource.AQuavilorApps328, true);
                            SetNameVerification(false);
                        }
                        break;
                    default:
                        {
                            ShowNameVerificationResultMessage(StringResource.AQuavilorApps337, true);
                            SetNameVerification(false);
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[SignUp] Exception 발생!", e);
                ShowNameVerificationResultMessage(StringResource.AQuavilorApps337, true);
                SetNameVerification(false);
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Code "0" passes the email, password and pgUri to the manager's SignUpSuccess job. Code
        /// "1" shows the special-character popup, other codes are only logged, and parse failures
        /// show the network popup. The finally block restores both buttons and clears loading.
        /// </summary>
        private void SignUpCallback(int requestID, XDocument xDoc)
        {
            string resultCode = String.Empty;
            string resultMessage = String.Empty;
            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                resultMessage = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultMsg");

                switch (resultCode)
                {
                    case "0":
                        string pgUri = AStoreXmlUtil.GetElementValue(xDoc.Root, "pgUri");
                        // Queued on the application dispatcher, so the job runs after this
                        // callback and its finally block finish, reading the email and password
                        // boxes at that time.
                        Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                        {
                            this._manager.DoManagerJob(AStoreManagerJob.SignUpSuccess, null, new AStoreSignUpPopupArgs(this.ui_tbxInputEmail.Text, this.ui_pwxPassword.Password, pgUri));
                        }));
                        break;
                    case "1":
                        {
                            AStoreLogger.Error(String.Format("[SignUp] An unhandled resultCode for signUp.as - resultCode : {0}", resultCode));
                            AStoreLogger.Error(String.Format("[SignUp] resultMsg : {0}", resultMessage));
                            _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage,
                                                          new AStoreSimpleArgs(StringResource.CSpecialCharError), null);
                        }
                        break;
                    default:
                        AStoreLogger.Error(String.Format("[SignUp] An unhandled resultCode for signUp.as - resultCode : {0}", resultCode));
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[SignUp] An exception has occurred while parse response of signUp.as!", e);
                _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
            }
            finally
            {
                // Restores both buttons on every outcome, since Confirm_Click disabled them before
                // DoSignUp sent the request.
                EnableAllButtons();
                IsLoading = false;
            }
        }
        #endregion Call-back
    }
}
