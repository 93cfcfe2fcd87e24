/*
 * Collects the sign-up details (name, email, password, gender, birthday, email-receipt choice and
 * agreement checkboxes), checks them, and submits them through the manager's web data engine. The
 * constructor disables every field and shows a loading animation. On Loaded, XmlDataProvider
 * instances are pointed at the terms, privacy and account documents on the current store address.
 * Each DataChanged handler fills a text box, detaches itself and sets a flag, and the fields are
 * enabled only once all three flags are set. Focus-loss handlers run single checks and reveal
 * messages through the errorTextBlocks map. Confirm runs CheckSignUpFields in a fixed order and,
 * if nothing fails, posts the request, whose result SignUpCallback interprets. When
 * CurrentGALSAREN is "222", a letter document and two extra checkboxes also take part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Controllers.Commons;
using CalleVex.Widget.AStore.Controllers.Utils;
using static CalleVex.Widget.AStore.Models.CommonResource;
using CalleVex.Widget.AStore.Views.Controls;
using CalleVex.UI.Controls;
using System.Windows.Threading;
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Views.Dialogs
{
    /// <summary>
    /// SignUp.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SignUp : UserControl
    {
        /// <summary>
        /// Keys of errorTextBlocks; each value picks the TextBlock that shows one message.
        /// ValidEmail is the positive confirmation shown after the server accepts the address, not
        /// an error.
        /// </summary>
        private enum ErrorMode
        {
            InvalidEmail,
            Card,
            AlreadyUsed,
            InvalidPassword,
            DifferentPasswords,
            RequiredField,
            TermsAndConditions,
            InvalidName,
            InvalidBirthday,
            InvalidBirthdayUnder14,
            ValidEmail,
            InformationConditions,
            PrestoConditions
        }

        /// <summary>
        /// Return value of CheckSignUpFields: NoError when every check passed, otherwise the first
        /// check that failed; DoSignUp only distinguishes NoError from everything else.
        /// </summary>
        private enum ErrorFlag
        {
            NoError,
            InvalidEmailAddress,
            EmailAddressAlreadyUsed,
            InvalidPassword,
            PasswordDidntMatch,
            RequiredFieldsMustFill,
            TermsAndContitions,
            InvalidName,
            InvalidBirthday,
            InvalidBirthdayUnder14,
            InformationConditions,
            PrestoConditions
        }

        /// <summary>
        /// Supplies the store address, CurrentGALSAREN, popups and the web request engine; assigned
        /// in the constructor and set to null when the control unloads.
        /// </summary>
        private AStoreManager _manager;
        private DispatcherTimer _timer;
        /// <summary>
        /// Set by CheckEmailAlreadyUsed when the server answers 0 or 2 and the form is locked;
        /// while true the password focus-loss checks return early, and OnInputEmail_GotFocus clears
        /// it and unlocks the form.
        /// </summary>
        private bool _emailAlreadyUsed;

        #region Error text blocks
        /// <summary>
        /// Built in SetErrorTextBlock during Loaded, so it is null until then. Under "222" three
        /// keys point at the same TextBlock, so showing any of them shows the same text.
        /// </summary>
        private Dictionary<ErrorMode, TextBlock> errorTextBlocks;

        /// <summary>
        /// Host frame that Cancel, every network failure and a successful sign-up close; the
        /// creator has to assign it before any of those paths runs.
        /// </summary>
        public SubFrame KiesSubFrame { get; set; }

        /// <summary>
        /// FirstName, LastName and EmailID read and write the text boxes directly, with no trimming
        /// or checks.
        /// </summary>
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

        /// <summary>
        /// The getter treats an undetermined IsChecked (null) as false. The setter checks ui_rdbMr
        /// for true and ui_rdbMs for false.
        /// </summary>
        public bool IsMister
        {
            get
            {
                return ui_rdbMr.IsChecked ?? false;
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
        /// The setter takes a 1-based month string and turns it into a 0-based index: "3" selects
        /// index 2. Non-numeric text leaves monthval at 0, selecting the first item, and "0" gives
        /// -1, which clears the selection.
        /// </summary>
        public string BirthMonth
        {
            get
            {
                return ui_cbbMonth.Value;
            }

            set
            {
                int monthval = 0;

                if (int.TryParse(value, out monthval))
                {
                    monthval--;
                }

                ui_cbbMonth.SelectedIndex = monthval;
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

        /// <summary>
        /// Each flag is set by its own DataChanged handler, on success and on failure alike. The
        /// letter document has no flag and does not hold back enabling.
        /// </summary>
        private bool _isTACLoaded;
        private bool _isPolicyLoaded;
        private bool _isAccountLoad;
        /// <summary>
        /// True only once the terms, privacy and account handlers have all run; each handler tests
        /// it so that whichever finishes last enables the form.
        /// </summary>
        public bool IsTermsLoad
        {
            get
            {
                return _isAccountLoad && _isPolicyLoaded && _isTACLoaded;
            }
        }
        /// <summary>
        /// Sources are assigned in SignUp_Loaded; each provider raises DataChanged when its
        /// document arrives, which drives the handlers below.
        /// </summary>
        private XmlDataProvider tncTermsAndConditions = new XmlDataProvider();
        private XmlDataProvider tncPrivacy = new XmlDataProvider();
        private XmlDataProvider tncQuavilorAccounts = new XmlDataProvider();
        private XmlDataProvider tncItaly = new XmlDataProvider();

        /// <summary>
        /// GALSAREN codes for which InitializeSignUp hides the member link and its info text;
        /// filled once in the constructor.
        /// </summary>
        private List<string> _notSupportSFCLink = new List<string>();

		/// <summary>
		/// openLength is the left margin a sliding panel ends at when it closes, pushing it out of
		/// view; timeLength is the animation duration in milliseconds for both directions.
		/// </summary>
		private readonly double openLength = 600;
        private readonly double timeLength = 500;
        #endregion


        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public SignUp(AStoreManager manager)
        {
            // Must run first: every ui_ field used below is created by it.
            InitializeComponent();

            _manager = manager;
            _timer = new DispatcherTimer();

            // Filled here because InitializeSignUp reads the list during Loaded.
            SetNotSupportedSFCLink();

            // Handlers are attached before SignUp_Loaded assigns the Sources, so the first
            // DataChanged of each provider is not missed.
            tncTermsAndConditions.DataChanged += tncTermsAndConditions_DataChanged;
            tncPrivacy.DataChanged += new EventHandler(tncPrivacy_DataChanged);
            tncQuavilorAccounts.DataChanged += new EventHandler(tncQuavilorAccounts_DataChanged);
            // The letter handler is attached only for "222", the only case in which SignUp_Loaded
            // gives tncItaly a Source.
            if ( _manager.CurrentGALSAREN.Equals("222"))
            	tncItaly.DataChanged += new EventHandler(tncItaly_DataChanged);

            this.Unloaded += new RoutedEventHandler(SignUp_Unloaded);

            // The form stays disabled behind the animation until the three term documents have
            // been handled.
            ui_LoadingAni.Visibility = Visibility.Visible;

            DisableAllFields();
        }

        /// <summary>
        /// Detaches itself and the provider handlers so that a response arriving after unload does
        /// not touch the control, then drops the manager reference.
        /// </summary>
        private void SignUp_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Unloaded -= SignUp_Unloaded;
            UnloadTncHandlers();
            _manager = null;
        }
        /// <summary>
        /// Also called from a handler that got a failed response, so the documents still pending
        /// raise no further popups or frame closings. Removing a handler that was never attached,
        /// as for tncItaly outside "222", has no effect.
        /// </summary>
        void UnloadTncHandlers()
        {
            tncTermsAndConditions.DataChanged -= tncTermsAndConditions_DataChanged;
            tncPrivacy.DataChanged -= new EventHandler(tncPrivacy_DataChanged);
            tncQuavilorAccounts.DataChanged -= new EventHandler(tncQuavilorAccounts_DataChanged);
            tncItaly.DataChanged -= new EventHandler(tncItaly_DataChanged);
        }
        #endregion


        #region Events
        /// <summary>
        /// SetErrorTextBlock must run here before any focus-loss handler looks up errorTextBlocks.
        /// If the store address is null no Source is set, so no DataChanged fires and the form
        /// stays disabled behind the loading animation.
        /// </summary>
        private void SignUp_Loaded(object sender, RoutedEventArgs e)
        {
            // GALSAREN 값에 따라 UI 를 다르게 구성함
            InitializeSignUp();

            // 에러 메시지 텍스트 초기화
            SetErrorTextBlock();

            ui_tbkNationally.Text = GalsarenConverter.GALSARENToCountryName(_manager.CurrentGALSAREN);

            // Webdata의 주소를 받은 후 Uri 할당
            if (_manager.GetCurrentStoreAddress != null)
            {
                tncTermsAndConditions.Source = new Uri(string.Format("{0}{1}{2}?galsaren={3}"
                                                    ,"http://"
                                                    , _manager.GetCurrentStoreAddress
                                                    , "/member/termsNCondition.as"
                                                    , _manager.CurrentGALSAREN));

                tncPrivacy.Source = new Uri(string.Format("{0}{1}{2}?galsaren={3}"
                                                    , "http://"
                                                    , _manager.GetCurrentStoreAddress
                                                    , "/member/policy.as"
                                                    , _manager.CurrentGALSAREN));

                tncQuavilorAccounts.Source = new Uri(string.Format("{0}{1}{2}?galsaren={3}"
                                                    , "http://"
                                                    , _manager.GetCurrentStoreAddress
                                                    , "/member/accounttnc.as"
                                                    , _manager.CurrentGALSAREN));

                if ( _manager.CurrentGALSAREN.Equals("222"))
                {
                    // The letter URL carries no galsaren parameter.
                    var tmpItalyUri = new Uri(string.Format("{0}{1}{2}"
                                                    , "http://"
                                                    , _manager.GetCurrentStoreAddress
                                                    , "/member/letter.as"));

                    tncItaly.Source = tmpItalyUri;
                }
            }
        }
        

        /// <summary>
        /// Re-parses the provider's document as an XDocument and expects a root named "result"
        /// whose resultCode is "0", with the text in singleStringValue. A bad code closes the frame
        /// after detaching all handlers. An exception (no document, missing element) only shows the
        /// popup and closes the frame. Either way this handler then detaches itself, marks its
        /// document as loaded and, if it was the last of the three, hides the animation and enables
        /// the fields.
        /// </summary>
        private void tncTermsAndConditions_DataChanged(object sender, EventArgs e)
        {
            var resultXml = sender as XmlDataProvider;
            XDocument xDoc = new XDocument();
            try
            {
                xDoc = XDocument.Parse(resultXml.Document.InnerXml);
                if (!xDoc.Root.Name.LocalName.Equals("result")
                    || !xDoc.Root.Element("resultCode").Value.Equals("0"))
                {
                    UnloadTncHandlers();
                    ui_tbxTermsNConditions.Text = CommonResource.StringResource.CNetworkErrorDesc;
                    _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError, this);
                    KiesSubFrame.Close();
                }
                else
                {
                    ui_tbxTermsNConditions.Text = xDoc.Root.Element("singleStringValue").Value;
                }   
            }
            catch
            {
                _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError, this);
                KiesSubFrame.Close();
            }

            // Runs after both the success and failure paths, so the flag counts a failed load as
            // handled too.
            resultXml.DataChanged -= tncTermsAndConditions_DataChanged;
            _isTACLoaded = true;
            if (IsTermsLoad)
            {
                ui_LoadingAni.Visibility = Visibility.Collapsed;
                EnableAllFields();
            }
        }

        /// <summary>
        /// Same flow as tncTermsAndConditions_DataChanged, filling ui_tbxPrivacyPolicy and setting
        /// _isPolicyLoaded.
        /// </summary>
        void tncPrivacy_DataChanged(object sender, EventArgs e)
        {
            var resultXml = sender as XmlDataProvider;
            XDocument xDoc = new XDocument();
            try
            {
                xDoc = XDocument.Parse(resultXml.Document.InnerXml);
                if (!xDoc.Root.Name.LocalName.Equals("result")
                    || !xDoc.Root.Element("resultCode").Value.Equals("0"))
                {
                    UnloadTncHandlers();
                    ui_tbxPrivacyPolicy.Text = CommonResource.StringResource.CNetworkErrorDesc;
                    _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError, this);
                    KiesSubFrame.Close();
                }
                else
                {
                    ui_tbxPrivacyPolicy.Text = xDoc.Root.Element("singleStringValue").Value;
                }   
            }
            catch
            {
                _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError, this);
                KiesSubFrame.Close();
            }

            resultXml.DataChanged -= tncPrivacy_DataChanged;
            _isPolicyLoaded = true;
            if (IsTermsLoad)
            {
                ui_LoadingAni.Visibility = Visibility.Collapsed;
                EnableAllFields();
            }
        }

        /// <summary>
        /// Same flow again, filling ui_tbxAccountTC and setting _isAccountLoad.
        /// </summary>
        void tncQuavilorAccounts_DataChanged(object sender, EventArgs e)
        {
            var resultXml = sender as XmlDataProvider;
            XDocument xDoc = new XDocument();
            try
            {
                xDoc = XDocument.Parse(resultXml.Document.InnerXml);
                if (!xDoc.Root.Name.LocalName.Equals("result")
                    || !xDoc.Root.Element("resultCode").Value.Equals("0"))
                {
                    UnloadTncHandlers();
                    ui_tbxAccountTC.Text = CommonResource.StringResource.CNetworkErrorDesc;
                    _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError, this);
                    KiesSubFrame.Close();
                }
                else
                {
                    ui_tbxAccountTC.Text = xDoc.Root.Element("singleStringValue").Value;
                }
            }    
            catch
            {
                _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError, this);
                KiesSubFrame.Close();
            }

            resultXml.DataChanged -= tncQuavilorAccounts_DataChanged;
            _isAccountLoad = true;
            if (IsTermsLoad)
            {
                ui_LoadingAni.Visibility = Visibility.Collapsed;
                EnableAllFields();
            }
        }

        /// <summary>
        /// The letter document has a different shape: the root must be named "Letter" and its whole
        /// text becomes the content. No flag is set, so this result never gates EnableAllFields.
        /// </summary>
        void tncItaly_DataChanged(object sender, EventArgs e)
        {
            var resultXml = sender as XmlDataProvider;
            XDocument xDoc = new XDocument();
            try
            {
                xDoc = XDocument.Parse(resultXml.Document.InnerXml);
                if (!xDoc.Root.Name.LocalName.Equals("Letter"))
                {
                    UnloadTncHandlers();
                    ui_tbxItalyInformationContent.Text = CommonResource.StringResource.CNetworkErrorDesc;
                    _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError, this);
                    KiesSubFrame.Close();
                }
                else
                {
                    ui_tbxItalyInformationContent.Text = xDoc.Root.Value;
                }
            }
            catch
            {
                _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError, this);
                KiesSubFrame.Close();
            }

            resultXml.DataChanged -= tncItaly_DataChanged;
        }

        /// <summary>
        /// Runs when an opening slide finishes: greys the background and disables Confirm and
        /// Cancel while a panel covers the form. It removes itself from the clock because
        /// DoSlidingAnimation adds a new handler on every call.
        /// </summary>
        private void Open_Completed(object sender, EventArgs e)
        {
            ClockGroup clock = (ClockGroup)sender;
            ui_bdrSignUp.Background = new SolidColorBrush(Color.FromRgb(238, 238, 238));
            ui_btnConfirm.IsEnabled = false;
            ui_btnCancel.IsEnabled = false;

            clock.Completed -= Open_Completed;
        }
        
        /// <summary>
        /// Runs when a closing slide finishes and gives Confirm and Cancel back; it also removes
        /// itself for the same reason as Open_Completed.
        /// </summary>
        private void Close_Completed(object sender, EventArgs e)
        {
            ClockGroup clock = (ClockGroup)sender;

            ui_btnConfirm.IsEnabled = true;
            ui_btnCancel.IsEnabled = true;
            
            clock.Completed -= Close_Completed;
        }

        /// <summary>
        /// The button's Tag ("Apps", "Policy" or "Account") selects which panel slides in. The
        /// controls of the main form are then disabled so they cannot be used behind the open
        /// panel. These steps run even for an unmatched Tag.
        /// </summary>
        private void TermsAndConditions_Click(object sender, RoutedEventArgs e)
        {
            Button mSender = sender as Button;

            if (mSender.Tag.ToString().Equals("Apps"))
            {
                if ( !ui_tbxTermsNConditions.IsEnabled )
                    return;  //데이터 로딩이 안된 상태라면 Sliding 시키지 않는다.

                DoSlidingAnimation(ui_bdrSliding, true);
            }
            else if (mSender.Tag.ToString().Equals("Policy"))
            {
                if(!ui_tbxPrivacyPolicy.IsEnabled )
                    return;  //데이터 로딩이 안된 상태라면 Sliding 시키지 않는다.

                DoSlidingAnimation(ui_bdrPrivacyPolicySliding, true);
                
            }
            else if (mSender.Tag.ToString().Equals("Account"))
            {
                if(!ui_tbxAccountTC.IsEnabled )
                    return;  //데이터 로딩이 안된 상태라면 Sliding 시키지 않는다.

                DoSlidingAnimation(ui_bdrAccountSliding, true);
            }

            ui_tbkDescription.IsEnabled = false;
            ui_tbkGoQuavilorMember.IsEnabled = false;
            ui_chbElrarelMain.IsEnabled = false;
            ui_chbPresto.IsEnabled = false;
            ui_tbkSamMoInfor.IsEnabled = false;
            ui_chbQuavilorAppsTcMain.IsEnabled = false;
            ui_chbPrivacyPolicyMain.IsEnabled = false;
            ui_chbQuavilorAccountTcMain.IsEnabled = false;
            ui_hplTermsAndConditions.IsEnabled = false;
            ui_hplPrivacyPolicyMain.IsEnabled = false;
            ui_hplQuavilorAccount.IsEnabled = false;

            ui_grdTermsAndConditions.Visibility = Visibility.Visible;


            // Copies the in-panel agreement state onto the main apps checkbox; this runs whichever
            // Tag was clicked.
            ui_chbQuavilorAppsTcMain.IsChecked = ui_chbTermsAndConditions.IsChecked;
        }

        /// <summary>
        /// Slides in the letter panel, disables the main form controls as in
        /// TermsAndConditions_Click, and copies the in-panel checkbox state onto ui_chbElrarelMain.
        /// </summary>
        private void Information_Click(object sender, RoutedEventArgs e)
        {
            if (!ui_tbxItalyInformationContent.IsEnabled)
                return;  //데이터 로딩이 안된 상태라면 Sliding 시키지 않는다.

            DoSlidingAnimation(ui_bdrItInforSliding, true);

            ui_tbkDescription.IsEnabled = false;
            ui_tbkGoQuavilorMember.IsEnabled = false;
            ui_btnElrarel.IsEnabled = false;
            ui_chbElrarelMain.IsEnabled = false;
            ui_chbPresto.IsEnabled = false;
            ui_tbkSamMoInfor.IsEnabled = false;
            ui_chbQuavilorAppsTcMain.IsEnabled = false;
            ui_chbPrivacyPolicyMain.IsEnabled = false;
            ui_chbQuavilorAccountTcMain.IsEnabled = false;
            ui_hplTermsAndConditions.IsEnabled = false;
            ui_hplPrivacyPolicyMain.IsEnabled = false;
            ui_hplQuavilorAccount.IsEnabled = false;

            ui_grdItInfor.Visibility = Visibility.Visible;

            ui_chbElrarelMain.IsChecked = ui_chbElrarelLayer.IsChecked;
        }

        /// <summary>
        /// Slides the chosen panel back out and re-enables the main controls at once; Confirm and
        /// Cancel come back later, in Close_Completed.
        /// </summary>
        private void SlideClose_Click(object sender, RoutedEventArgs e)
        {
            Button mSender = sender as Button;

            if (mSender.Tag.ToString().Equals("Apps"))
            {
                DoSlidingAnimation(ui_bdrSliding, false);
            }
            else if (mSender.Tag.ToString().Equals("Policy"))
            {
                DoSlidingAnimation(ui_bdrPrivacyPolicySliding, false);
            }
            else if (mSender.Tag.ToString().Equals("Account"))
            {
                DoSlidingAnimation(ui_bdrAccountSliding, false);
            }

            Enable();
        }

        private void ItalyInforSlideClose_Click(object sender, RoutedEventArgs e)
        {
        	DoSlidingAnimation(ui_bdrItInforSliding, false);

        	Enable();
        }

        /// <summary>
        /// Buttons are disabled first so a second click cannot submit twice; DoSignUp or
        /// SignUpCallback enables them again whenever the attempt does not succeed.
        /// </summary>
        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            DisableAllButtons();
            DoSignUp();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            KiesSubFrame.Close();
        }

        /// <summary>
        /// Shows ui_spnErrorMessage when the reconfirm box differs from the password, comparing
        /// exact, untrimmed strings.
        /// </summary>
        private void Reconfirm_LostFocus(object sender, RoutedEventArgs e)
        {
            var p = sender as PasswordBox;
            var pwdStr = p.Password;

            if (pwdStr == ui_pwxPassword.Password)
                ui_spnErrorMessage.Visibility = Visibility.Collapsed;
            else
                ui_spnErrorMessage.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Does nothing while the link is disabled, that is, while the form is loading, locked or
        /// covered by a panel.
        /// </summary>
        private void GoQuavilorMember_Click(object sender, RoutedEventArgs e)
        {
            if (ui_tbkGoQuavilorMember.IsEnabled)
                _manager.Popup(PopupName.SignInMobileDotCom, this);
        }

        /// <summary>
        /// Checking an agreement box inside a panel closes that panel, chosen by Tag as in
        /// SlideClose_Click, and re-enables the main controls.
        /// </summary>
        private void TermsAndConditions_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox mSender = sender as CheckBox;

            if (mSender.Tag.ToString().Equals("Apps"))
            {
                DoSlidingAnimation(ui_bdrSliding, false);
            }
            else if (mSender.Tag.ToString().Equals("Policy"))
            {
                DoSlidingAnimation(ui_bdrPrivacyPolicySliding, false);
            }
            else if (mSender.Tag.ToString().Equals("Account"))
            {
                DoSlidingAnimation(ui_bdrAccountSliding, false);
            }

            Enable();
        }

        private void ItalyInformation_Checked(object sender, RoutedEventArgs e)
        {
            DoSlidingAnimation(ui_bdrItInforSliding, false);

            Enable();
        }

        private void TbxInputEmail_LostFocus(object sender, RoutedEventArgs e)
        {
            // The lowercased, trimmed text is written back into the box, so later checks and the
            // submitted Id use the normalized value.
            ui_tbxInputEmail.Text = ui_tbxInputEmail.Text.ToLower().Trim();

            if (string.IsNullOrEmpty(ui_tbxInputEmail.Text))
                return;  //값을 입력하지 않고 포커스를 이동했다면 Check 하지 않는다.

            CheckEmailField();
        }

        /// <summary>
        /// Undoes the lock that CheckEmailAlreadyUsed applies; EnableAllFields also hides every
        /// message, the already-used notice included.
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
        /// Skipped while the form is locked. Emptiness is tested on trimmed values but the
        /// comparison uses the raw ones. Example: password "abc" and reconfirm "abd" show the
        /// mismatch message. An empty password hides the message whatever the reconfirm box holds.
        /// </summary>
        private void PwxReconfirm_LostFocus(object sender, RoutedEventArgs e)
        {
            if (_emailAlreadyUsed)
                return;

            if (  String.IsNullOrEmpty(ui_pwxPassword.Password.Trim()) 
               && String.IsNullOrEmpty(ui_pwxReconfirm.Password.Trim()) )
                return; //비밀번호를 입력하지 않고 포커스를 이동했다면 Check 하지 않는다.

            if (  !String.IsNullOrEmpty(ui_pwxPassword.Password.Trim())
               && ui_pwxPassword.Password != ui_pwxReconfirm.Password)
            {
                // Hiding the others first keeps only the latest message visible.
                SetErrorMessageHidden();

                errorTextBlocks[ErrorMode.DifferentPasswords].Visibility = Visibility.Visible;
            }
            else
            {
                errorTextBlocks[ErrorMode.DifferentPasswords].Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Checks the password rule in AStoreFieldValidUtil first. Only when that passes does it
        /// compare with the reconfirm box, and then only if the reconfirm box already holds text,
        /// so leaving the first box early shows no mismatch.
        /// </summary>
        private void PwxPassword_LostFocus(object sender, RoutedEventArgs e)
        {
            if (_emailAlreadyUsed)
                return;

            if (String.IsNullOrEmpty(ui_pwxPassword.Password.Trim()) && String.IsNullOrEmpty(ui_pwxReconfirm.Password.Trim()))
                return; //비밀번호를 입력하지 않고 포커스를 이동했다면 Check 하지 않는다.

            if (!AStoreFieldValidUtil.CheckPasswordValidation(ui_pwxPassword.Password))
            {
                SetErrorMessageHidden();

                errorTextBlocks[ErrorMode.InvalidPassword].Visibility = Visibility.Visible;
            }
            else
            {
                errorTextBlocks[ErrorMode.InvalidPassword].Visibility = Visibility.Collapsed;

                if (!String.IsNullOrEmpty(ui_pwxReconfirm.Password.Trim()) && ui_pwxPassword.Password != ui_pwxReconfirm.Password)
                {
                    SetErrorMessageHidden();
                    errorTextBlocks[ErrorMode.DifferentPasswords].Visibility = Visibility.Visible;
                }
                else
                {
                    errorTextBlocks[ErrorMode.DifferentPasswords].Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Runs the same format and server check as leaving the email box, but without the
        /// lowercase and trim step.
        /// </summary>
        private void OnEmailchk_Click(object sender, RoutedEventArgs e)
        {
            CheckEmailField();
        }

        /// <summary>
        /// Both name fields share the InvalidName message, so a valid last name hides a message
        /// raised by an invalid first name, and the reverse.
        /// </summary>
        private void TbxFirstName_LostFocus(object sender, RoutedEventArgs e)
        {
            bool result = AStoreFieldValidUtil.CheckNameField(ui_tbxFirstName.Text);

            if (!result)
            {
                SetErrorMessageHidden();

                errorTextBlocks[ErrorMode.InvalidName].Visibility = Visibility.Visible;
            }
            else
            {
                errorTextBlocks[ErrorMode.InvalidName].Visibility = Visibility.Collapsed;
            }
        }

        private void TbxLastName_LostFocus(object sender, RoutedEventArgs e)
        {
            bool result = AStoreFieldValidUtil.CheckNameField(ui_tbxLastName.Text);

            if (!result)
            {
                SetErrorMessageHidden();

                errorTextBlocks[ErrorMode.InvalidName].Visibility = Visibility.Visible;
            }
            else
            {
                errorTextBlocks[ErrorMode.InvalidName].Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// These Checked handlers only ever hide the shared terms message, never show it. Outside
        /// "222" checking this box hides it at once. Under "222" both extra boxes must be checked
        /// too.
        /// </summary>
        private void ChbTermsAndConditionsMain_Checked(object sender, RoutedEventArgs e)
        {
            if(!_manager.CurrentGALSAREN.Equals("222"))
            {
                errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Collapsed;
            }
            else
            {
                if (ui_chbElrarelMain.IsChecked.Value)
                {
                    if (ui_chbPresto.IsChecked.Value)
                    {
                        errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Collapsed;
                    }
                }    
            }
        }

        /// <summary>
        /// Hides the shared message only when the three main agreement boxes and ui_chbPresto are
        /// all checked as well.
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
                            errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Collapsed;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hides the shared message only when ui_chbElrarelMain and the three main agreement boxes
        /// are all checked as well.
        /// </summary>
        private void ChbPresto_Checked(object sender, RoutedEventArgs e)
        {
            if (ui_chbElrarelMain.IsChecked.Value)
            {
                if (ui_chbQuavilorAppsTcMain.IsChecked.Value)
                {
                    if (ui_chbPrivacyPolicyMain.IsChecked.Value)
                    {
                        if (ui_chbQuavilorAccountTcMain.IsChecked.Value)
                        {
                            errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Collapsed;
                        }
                    }
                }
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// 특정 국가별 UI 구성을 변경함
        /// </summary>
        private void InitializeSignUp()
        {
            // Codes are the ones registered in SetNotSupportedSFCLink.
            if (_notSupportSFCLink.Contains(_manager.CurrentGALSAREN))
            {
                ui_tbkGoQuavilorMember.Visibility = Visibility.Collapsed;
                ui_tbkSamMoInfor.Visibility = Visibility.Collapsed;
            }

            // Outside "222" the email-receipt choice is preset to No, which satisfies that part of
            // CheckRequiedFields. The extra grid and the two checkboxes are hidden, and
            // CheckSignUpFields never reads them in that case.
            if (_manager.CurrentGALSAREN != "222")
            {
                ui_rdbEmailRecvNo.IsChecked = true;
                ui_grdItalyMoreInfo.Visibility = Visibility.Collapsed;
                ui_chbElrarelMain.Visibility = Visibility.Collapsed;
                ui_chbPresto.Visibility = Visibility.Collapsed;
            }
            else
            {
                ui_grdItalyMoreInfo.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Called once, from the constructor; the codes are compared as strings against
        /// CurrentGALSAREN.
        /// </summary>
        void SetNotSupportedSFCLink()
        {
            _notSupportSFCLink.Add("208");
            _notSupportSFCLink.Add("250");
            _notSupportSFCLink.Add("450");
            _notSupportSFCLink.Add("460");    
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so this map is built once per instance.
        /// InformationConditions and PrestoConditions are added only under "222", the only case in
        /// which CheckSignUpFields looks them up.
        /// </summary>
        void SetErrorTextBlock()
        {
            errorTextBlocks = new Dictionary<ErrorMode, TextBlock>();

            errorTextBlocks.Add(ErrorMode.AlreadyUsed, ui_tbkErrEmailAlreadyUsed);
            errorTextBlocks.Add(ErrorMode.Card, ui_tbkErrCard);
            errorTextBlocks.Add(ErrorMode.DifferentPasswords, ui_tbkErrDifferentPasswords);
            errorTextBlocks.Add(ErrorMode.InvalidEmail, ui_tbkErrInvalidEmail);
            errorTextBlocks.Add(ErrorMode.InvalidName, ui_tbkInvalidName);
            errorTextBlocks.Add(ErrorMode.InvalidBirthday, ui_tbkInvalidBirthday);
            errorTextBlocks.Add(ErrorMode.InvalidBirthdayUnder14, ui_tbkInvalidBirthdayUnder14);
            errorTextBlocks.Add(ErrorMode.InvalidPassword, ui_tbkErrInvalidPassword);
            errorTextBlocks.Add(ErrorMode.RequiredField, ui_tbkErrRequiredField);
            errorTextBlocks.Add(ErrorMode.TermsAndConditions, ui_tbkErrTermsAndConditions);
            errorTextBlocks.Add(ErrorMode.ValidEmail, ui_tbkValidEmail);

            if (_manager.CurrentGALSAREN == "222")
            {
                errorTextBlocks.Add(ErrorMode.InformationConditions, ui_tbkErrTermsAndConditions);
                errorTextBlocks.Add(ErrorMode.PrestoConditions, ui_tbkErrTermsAndConditions);
            }
        }

        /// <summary>
		/// 에러 메시지 블록을 감춤
		/// </summary>
        void SetErrorMessageHidden()
        {
            // Called before a new message is shown, so only the latest message is visible; shared
            // TextBlocks are simply hidden more than once.
            foreach (TextBlock textBlock in errorTextBlocks.Values)
            {
                textBlock.Visibility = Visibility.Collapsed;
            }
        }

		/// <summary>
		/// 슬라이딩 애니메이션 시작함
		/// </summary>
        void DoSlidingAnimation(object obj, bool isOpen)
        {
            // Works on AnimationManager's current storyboard: opening animates the Margin to zero
            // so the panel slides into place, closing animates the left margin to openLength. Both
            // take timeLength ms. A Completed handler is added on each call and removes itself
            // when it runs.
            FrameworkElement target = obj as FrameworkElement;
            var sb = AnimationManager.GetCurrentStoryBoard();

            if (isOpen == true)
            {
                AnimationManager.SetThicknessAnimation(new Thickness(0, 0, 0, 0)
                                                    , TimeSpan.FromMilliseconds(timeLength));
                sb.Completed += Open_Completed;
            }
            else
            {
                AnimationManager.SetThicknessAnimation(new Thickness(openLength, 0, 0, 0)
                                                    , TimeSpan.FromMilliseconds(timeLength));
                sb.Completed += Close_Completed;
            }

            AnimationManager.DoAnimation(0, target, FrameworkElement.MarginProperty);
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

        /// <summary>
        /// Greys the background and disables the inputs and buttons. The email box is not in the
        /// list, so the user can still correct the address while the form is locked after an
        /// already-used result.
        /// </summary>
        private void DisableAllFields()
        {
            ui_bdrSignUp.Background = new SolidColorBrush(Color.FromRgb(238, 238, 238));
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
            ui_chbElrarelLayer.IsEnabled = false;
            ui_chbTermsAndConditions.IsEnabled = false;
            ui_chbQuavilorAppsTcMain.IsEnabled = false;
            ui_chbElrarelMain.IsEnabled = false;
            ui_chbPresto.IsEnabled = false;
            ui_tbkGoQuavilorMember.IsEnabled = false;
            ui_btnConfirm.IsEnabled = false;
            ui_tbkSamMoInfor.IsEnabled = false;
            ui_hplGoQuavilorMember.IsEnabled = false;
            ui_hplTermsAndConditions.IsEnabled = false;
            ui_btnElrarel.IsEnabled = false;
            ui_chbQuavilorAppsTcMain.IsEnabled = false;
            ui_chbPrivacyPolicyMain.IsEnabled = false;
            ui_chbQuavilorAccountTcMain.IsEnabled = false;
            ui_hplPrivacyPolicyMain.IsEnabled = false;
            ui_hplQuavilorAccount.IsEnabled = false;
        }

        /// <summary>
        /// Reverses DisableAllFields, restoring the white background, and hides every message.
        /// </summary>
        private void EnableAllFields()
        {
            ui_bdrSignUp.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            ui_tbxFirstName.IsEnabled = true;
            ui_tbxLastName.IsEnabled = true;
            ui_tbxItalyInformationContent.IsEnabled = true;
            ui_rdbMr.IsEnabled = true;
            ui_rdbMs.IsEnabled = true;
            ui_rdbEmailRecvYes.IsEnabled = true;
            ui_rdbEmailRecvNo.IsEnabled = true;
            ui_pwxPassword.IsEnabled = true;
            ui_pwxReconfirm.IsEnabled = true;
            ui_cbbDay.IsEnabled = true;
            ui_cbbMonth.IsEnabled = true;
            ui_cbbYear.IsEnabled = true;
            ui_chbElrarelLayer.IsEnabled = true;
            ui_chbTermsAndConditions.IsEnabled = true;
            ui_chbQuavilorAppsTcMain.IsEnabled = true;
            ui_chbElrarelMain.IsEnabled = true;
            ui_chbPresto.IsEnabled = true;
            ui_tbkGoQuavilorMember.IsEnabled = true;
            ui_btnElrarel.IsEnabled = true;
            ui_btnConfirm.IsEnabled = true;
            ui_tbkSamMoInfor.IsEnabled = true;
            ui_hplGoQuavilorMember.IsEnabled = true;
            ui_hplTermsAndConditions.IsEnabled = true;
            ui_btnElrarel.IsEnabled = true;
            ui_chbQuavilorAppsTcMain.IsEnabled = true;
            ui_chbPrivacyPolicyMain.IsEnabled = true;
            ui_chbQuavilorAccountTcMain.IsEnabled = true;
            ui_hplPrivacyPolicyMain.IsEnabled = true;
            ui_hplQuavilorAccount.IsEnabled = true;
            SetErrorMessageHidden();
        }

        /// <summary>
        /// SignUp버튼을 클릭한 경우 입력된 값들의 유효성을 체크한다.
        /// </summary>
        private ErrorFlag CheckSignUpFields()
        {
            ErrorFlag result = ErrorFlag.NoError;

            if (!CheckRequiedFields())
            {
                errorTextBlocks[ErrorMode.RequiredField].Visibility = Visibility.Visible;
                return ErrorFlag.RequiredFieldsMustFill;
            }

            if (!AStoreFieldValidUtil.CheckPasswordValidation(ui_pwxPassword.Password))
            {
                errorTextBlocks[ErrorMode.InvalidPassword].Visibility = Visibility.Visible;
                return ErrorFlag.InvalidPassword;
            }

            if (!CheckPasswordDidntMatch())
            {
                errorTextBlocks[ErrorMode.DifferentPasswords].Visibility = Visibility.Visible;
                return ErrorFlag.PasswordDidntMatch;
            }

            if ( !AStoreFieldValidUtil.CheckNameField(ui_tbxFirstName.Text) 
                || !AStoreFieldValidUtil.CheckNameField(ui_tbxLastName.Text) )
            {
                errorTextBlocks[ErrorMode.InvalidName].Visibility = Visibility.Visible;
                return ErrorFlag.InvalidName;
            }

            var yearStr = ui_cbbYear.Value;
            // The month combo is 0-based, so index 0 is sent as "1".
            var monthStr = (ui_cbbMonth.SelectedIndex+1).ToString();

            if (!AStoreFieldValidUtil.CheckBirthdayFields(yearStr, monthStr, ui_cbbDay.Value))
            {
                errorTextBlocks[ErrorMode.InvalidBirthday].Visibility = Visibility.Visible;
                return ErrorFlag.InvalidBirthday;
            }

            // Minimum age per GALSAREN: 14 for "450", 18 for the four codes below, and 0 (no age
            // check) for any other code.
            var birthLimitYears = 0;

            switch (_manager.CurrentGALSAREN)
            {
                case "450":
                    birthLimitYears = 14;
                    break;
                case "240":
                case "242":
                case "244":
                case "238":
                    birthLimitYears = 18;
                    break;
                default:
                    break;
            }

            if (birthLimitYears > 0)
            {
                if (!AStoreFieldValidUtil.CheckBirthdayFieldsKorea(ui_cbbYear.Value, (ui_cbbMonth.SelectedIndex + 1).ToString(), ui_cbbDay.Value, birthLimitYears))
                {
                    // The message template is filled with the limit, for example with "18" for
                    // code "238", before the message is shown.
                    this.ui_tbkInvalidBirthdayTxt.Text = string.Format(CommonResource.StringResource.AQuavilorApps166, birthLimitYears.ToString()) ;
                    errorTextBlocks[ErrorMode.InvalidBirthdayUnder14].Visibility = Visibility.Visible;
                    return ErrorFlag.InvalidBirthdayUnder14;
                }
            }

            // All three agreement checks show the same TermsAndConditions message and return the
            // same flag.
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

            return result;
        }

        /// <summary>
        /// Email 주소가 유효한지 서버에 요청한다
        /// </summary>
        private int CheckEmailAlreadyUsed()
        {
            int resultCode = 0;
            XDocument xDoc = null;

            try
            {
                
                xDoc = XDocument.Load("http://" + _manager.GetCurrentStoreAddress + "/member/existID.as?emailId=" + ui_tbxInputEmail.Text);
            }
            catch (Exception)
            {
                AStoreLogger.Error("[SignUp] Failed to load response of existId.as!");
                _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError, this);
                return 0;
            }
            
            try
            {
                resultCode = Int32.Parse(xDoc.Root.Element("resultCode").Value);
            }
            catch (Exception)
            {
                AStoreLogger.Error("[SignUp] Failed to parse response of existId.as!");
                _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError, this);
                return 0;
            }

            try
            {
                switch (resultCode)
                {
                    // Codes 0 and 2 lock the form and move focus onto the control itself, so the
                    // next click into the email box raises OnInputEmail_GotFocus, which unlocks
                    // it. Any other code passes through unchanged.
                    case 0:
                    case 2:
                        _emailAlreadyUsed = true;
                        DisableAllFields();
                        this.Focus();
                        break;
                }

                return resultCode;
            }
            catch (Exception)
            {
                _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError, this);
                resultCode = 0;
            }

            return resultCode;
        }


        /// <summary>
		/// Email 주소가 이미 존재하는지 서버에 요청한다
		/// </summary>
        private void CheckEmailField()
        {
            // The address format is checked locally first, so a malformed address never reaches
            // the server.
            bool emailValidationCheckResult = AStoreFieldValidUtil.CheckEmailValidation(ui_tbxInputEmail.Text);

            if (!emailValidationCheckResult)
            {
                SetErrorMessageHidden();

                errorTextBlocks[ErrorMode.InvalidEmail].Visibility = Visibility.Visible;
                errorTextBlocks[ErrorMode.ValidEmail].Visibility = Visibility.Collapsed;
                return;
            }

            int resultCode = CheckEmailAlreadyUsed();

            // A code other than 0, 1 or 2 only hides the messages and shows none.
            if (resultCode != 1) // 0 : 이미 사용, 1 : 사용 가능, 2 : 유효하지 않은 ID
            {
                SetErrorMessageHidden();

                if (resultCode == 0)
                {
                    errorTextBlocks[ErrorMode.AlreadyUsed].Visibility = Visibility.Visible;
                    errorTextBlocks[ErrorMode.ValidEmail].Visibility = Visibility.Collapsed;
                }
                else if (resultCode == 2)
                {
                    errorTextBlocks[ErrorMode.InvalidEmail].Visibility = Visibility.Visible;
                    errorTextBlocks[ErrorMode.ValidEmail].Visibility = Visibility.Collapsed;
                }

                return;
            }

            // Only code 1 with a well-formed address reaches here, and the confirmation is shown.
            if (emailValidationCheckResult && resultCode == 1)
            {
                SetErrorMessageHidden();
                errorTextBlocks[ErrorMode.ValidEmail].Visibility = Visibility.Visible;
            }
        }


        /// <summary>
        /// 서버에 요청하기 전 비밀번호 일치 여부를 판단, 일치 여부 반환
        /// </summary>
        private bool CheckPasswordDidntMatch()
        {
            // Exact, case-sensitive comparison of the untrimmed passwords; true means they match.
            if (ui_pwxPassword.Password == ui_pwxReconfirm.Password)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 필수 항목이 비어있는지 검사, 반환
        /// </summary>
        private bool CheckRequiedFields()
        {
            // Email and password are not covered here. Names are only compared with String.Empty,
            // so a name of spaces passes and CheckNameField decides later. Exactly one of each
            // radio pair has to be checked.
            if (  ui_tbxFirstName.Text        == String.Empty
               || ui_tbxLastName.Text         == String.Empty
               || ui_cbbDay.SelectedIndex     < 0
               || ui_cbbMonth.SelectedIndex   < 0
               || ui_cbbYear.SelectedIndex    < 0
               || (ui_rdbMr.IsChecked         == false && ui_rdbMs.IsChecked      == false)
               || (ui_rdbEmailRecvNo.IsChecked == false && ui_rdbEmailRecvYes.IsChecked == false) )
            {
                return false;
            }

            return true;
        }

        /// <summary>
		/// Quavilor Terms & Conditions agree 버튼을 체크했는지 확인
		/// </summary>
        private bool CheckTermsAndConditions()
        {
            // These checks read IsChecked.Value, treating the checkbox as two-state.
            return ui_chbQuavilorAppsTcMain.IsChecked.Value;
        }

        /// <summary>
        /// Privacy Policy 버튼을 체크했는지 확인
        /// </summary>
        private bool CheckPrivacyPolicy()
        {
            return ui_chbPrivacyPolicyMain.IsChecked.Value;
        }

        /// <summary>
        /// Quavilor Account term agree 버튼을 체크했는지 확인
        /// </summary>
        private bool CheckAccountTcMain()
        {
            return ui_chbQuavilorAccountTcMain.IsChecked.Value;
        }

        /// <summary>
        /// Checking information ~ 
        /// </summary>
        private bool CheckItalyInformationConditions()
        {
            // Under "222" only, CheckSignUpFields requires the ui_chbElrarelMain box.
            return ui_chbElrarelMain.IsChecked.Value;
        }

        /// <summary>
        /// Checking Presto conditions
        /// </summary>
        private bool CheckItalyPrestoConditions()
        {
            // Under "222" only, CheckSignUpFields requires the ui_chbPresto box.
            return ui_chbPresto.IsChecked.Value;
        }

        /// <summary>
        /// Restores only the controls that opening a panel disabled, plus the white background; the
        /// text inputs and Confirm/Cancel are left as they are.
        /// </summary>
        private void Enable()
        {
            ui_bdrSignUp.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            ui_btnElrarel.IsEnabled = true;
            ui_tbkDescription.IsEnabled = true;
            ui_tbkGoQuavilorMember.IsEnabled = true;
            ui_chbElrarelMain.IsEnabled = true;
            ui_chbPresto.IsEnabled = true;
            ui_tbkSamMoInfor.IsEnabled = true;
            ui_chbQuavilorAppsTcMain.IsEnabled = true;
            ui_chbPrivacyPolicyMain.IsEnabled = true;
            ui_chbQuavilorAccountTcMain.IsEnabled = true;
            ui_hplTermsAndConditions.IsEnabled = true;
            ui_hplPrivacyPolicyMain.IsEnabled = true;
            ui_hplQuavilorAccount.IsEnabled = true;
        }

        /// <summary>
        /// 입력된 값의 에러 유무에 따라 회원가입 여부 결정
        /// </summary>
        private void DoSignUp()
        {
            // Clearing all messages first means that after validation only the first failing
            // check's message is visible.
            SetErrorMessageHidden();

            ErrorFlag result = CheckSignUpFields();

            if (result == ErrorFlag.NoError)
            {
                ui_LoadingAni.Visibility = Visibility.Visible;

                string email = ui_tbxInputEmail.Text;
                string password = ui_pwxPassword.Password;
                string rePassword = ui_pwxReconfirm.Password;
                string firstName = ui_tbxFirstName.Text;
                string lastName = ui_tbxLastName.Text;
                // Gender is "0" for ui_rdbMr and "1" for ui_rdbMs; emailAgreement is "true" or
                // "false". CheckRequiedFields has already made sure one of each pair is checked.
                string gender = String.Empty;
                // Year and day come from the combos' Text, while month is again the 0-based index
                // plus one.
                string year = ui_cbbYear.Text;
                string month = (ui_cbbMonth.SelectedIndex + 1) + String.Empty;
                string day = ui_cbbDay.Text;
                string emailAgreement = String.Empty;


                if (ui_rdbMr.IsChecked.Value == true)
                {
                    gender = "0";
                }
                else if (ui_rdbMs.IsChecked.Value == true)
                {
                    gender = "1";
                }

                if (ui_rdbEmailRecvYes.IsChecked.Value == true)
                {
                    emailAgreement = "true";
                }
                else if (ui_rdbEmailRecvNo.IsChecked.Value == true)
                {
                    emailAgreement = "false";
                }

                // Free-text values are percent-encoded, so a password "p w" is sent as "p%20w".
                // The code-like values (gender, year, month, day, agreement) are inserted as they
                // are. The reply arrives in SignUpCallback, and Confirm and Cancel stay disabled
                // until then.
                _manager.WebDataEngine.Request(AStoreServiceRequest.signUp, SignUpCallback,
                   string.Format("?{0}={1}&{2}={3}&{4}={5}&{6}={7}&{8}={9}&{10}={11}&{12}={13}&{14}={15}&{16}={17}&{18}={19}"
                        , "Id"              , Uri.EscapeDataString(email)
                        , "password"        , Uri.EscapeDataString(password)
                        , "repassword"      , Uri.EscapeDataString(rePassword)
                        , "firstName"       , Uri.EscapeDataString(firstName)
                        , "lastName"        , Uri.EscapeDataString(lastName)
                        , "genderCode"      , gender
                        , "birthYear"       , year
                        , "birthMonth"      , month
                        , "birthDate"       , day
                        , "emailAgreement"  , emailAgreement));

                ui_LoadingAni.Visibility = Visibility.Visible;
            }
            else
            {
                // On a validation failure the buttons that Confirm_Click disabled are enabled
                // again so the user can correct the form and retry.
                ui_LoadingAni.Visibility = Visibility.Collapsed;
                EnableAllButtons();
            }
        }

        /// <summary>
        /// Any exception while reading the reply, such as a missing element, becomes an error popup
        /// and gives the buttons back.
        /// </summary>
        private void SignUpCallback(int requestID, XDocument xDoc)
        {
            ui_LoadingAni.Visibility = Visibility.Collapsed;

            try
            {
                SignUpIndicator(xDoc);
            }
            catch (Exception)
            {
                _manager.MessageBoxPopup(MessageBoxPopupName.Error_Network, this);
                EnableAllButtons();
            }
        }

        private void SignUpIndicator(XDocument xDoc)
        {
            // Acts only when AStoreUtil.IsValidResultCode accepts the reply; otherwise it returns
            // without changing anything.
            if (AStoreUtil.IsValidResultCode(xDoc))
            {
                var xEl = xDoc.Element("signUp");
                Action signupSuccessAction = null;

                // The resultCode under the signUp root decides the outcome: "0" success, "1" a
                // generic failure popup, anything else a popup showing the server's resultMsg.
                switch (xEl.Element("resultCode").Value)
                {
                    case "0":
                        // The success job is queued on the application dispatcher at Normal
                        // priority, so it runs after this handler returns and after the frame
                        // below has closed. The lambda reads the email box, the password box and
                        // pgUri when it runs, not when it is queued.
                        Dispatcher dispatcher = System.Windows.Application.Current.Dispatcher;
                        if (signupSuccessAction == null)
                        {
                            signupSuccessAction = () =>
                            {
                                _manager.DoManagerJob(AStoreManagerJob.SignUpSuccess, null, new AStoreSignUpPopupArgs(ui_tbxInputEmail.Text, ui_pwxPassword.Password, xEl.Element("pgUri").Value));
                            };
                        }

                        dispatcher.BeginInvoke(signupSuccessAction, DispatcherPriority.Normal);

                        KiesSubFrame.Close(); //SignIn창과 SignUp창(Subframe)을 닫는다(Sign in 상태)
                        break;
                    case "1":
                        EnableAllButtons();
                        AStoreLogger.Information("[SignUp] Failed to sign up!");
                        _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError, this);
                        break;
                    default:
                        EnableAllButtons();
                        _manager.MessageBoxPopup(MessageBoxPopupName.Error_Msg, this, xEl.Element("resultMsg").Value);
                        break;
                }
            }
        }
        #endregion
    }
}
