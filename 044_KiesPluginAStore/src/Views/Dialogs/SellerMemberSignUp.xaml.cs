/*
 * A WPF user control that collects a member's name, gender, birth date and e-mail consent, then
 * sends them either as a profile update (ODC channel) or as a new sign-up (OSP and Seller
 * channels). The constructor that takes a manager and channel args waits for the first Loaded
 * event and then runs Init. Init builds the error-message map and picks the channel mode: ODC asks
 * the server for the stored profile, while OSP and Seller fill the fields from the args and keep
 * the form disabled until the region's agreement boxes are ticked. Confirm validates through
 * CheckSignUpFields and sends the request. CallbackSignUp then signs in directly for ODC, or logs
 * in again through CallbackReSignIn for OSP and Seller, before going home. For Korea, the
 * first-name and last-name boxes hold swapped server fields, both when filling and when
 * submitting.
 */
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Controllers.Converters;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Views.Controls;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Data;
using System.Xml.Linq;

namespace Kies.Plugin.AStore.Views.Dialogs
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public partial class SellerMemberSignUp : UserControl
    {
        #region PUBLIC PROPERTIES
        /// <summary>
        /// Set by Init to true only for the ODC channel. When true, CheckSignUpFields skips every
        /// agreement check. Because it is a dependency property, XAML bindings can react to it.
        /// </summary>
        public bool IsODC
        {
            get { return (bool)GetValue(IsODCProperty); }
            set { SetValue(IsODCProperty, value); }
        }
        /// <summary>
        /// Reads and writes the text box directly, without the Korea swap that OSPMemberSignUpDo
        /// and DoSignUp apply between the boxes and the server fields.
        /// </summary>
        public string FirstName
        {
            set
            {
                ui_tbxFirstName.Text = value;
            }
            get
            {
                return ui_tbxFirstName.Text;
            }
        }
        public string LastName
        {
            set
            {
                ui_tbxLastName.Text = value;
            }
            get
            {
                return ui_tbxLastName.Text;
            }
        }
        public string EmailID
        {
            set
            {
                ui_tbxInputEmail.Text = value;
            }
            get
            {
                return ui_tbxInputEmail.Text;
            }
        }
        /// <summary>
        /// The setter checks Mr for true and Ms for false. The getter is true only when Mr is
        /// checked, so an unset gender reads as false, the same as Ms.
        /// </summary>
        public bool IsMister
        {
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
            get
            {
                return ui_rdbMr.IsChecked == true;
            }
        }
        public string BirthYear
        {
            set
            {
                ui_cbbYear.Value = value;
            }
            get
            {
                return ui_cbbYear.Value;
            }
        }
        /// <summary>
        /// The setter turns a one-based month string into the combo's zero-based index, so "5"
        /// gives index 4. A non-numeric value leaves nMonth at 0 and selects the first entry. The
        /// getter returns the combo's Value, not the number.
        /// </summary>
        public string BirthMonth
        {
            set
            {
                int nMonth = 0;
                if (int.TryParse(value, out nMonth)) nMonth--;
                ui_cbbMonth.SelectedIndex = nMonth;
            }
            get
            {
                return ui_cbbMonth.Value;
            }
        }
        public string BirthDate
        {
            set
            {
                ui_cbbDay.Value = value;
            }
            get
            {
                return ui_cbbDay.Value;
            }
        }
        /// <summary>
        /// PropertyMetadata with no default value gives default(bool), so IsODC starts false until
        /// Init sets it.
        /// </summary>
        public static readonly DependencyProperty IsODCProperty = DependencyProperty.Register(
            "IsODC", typeof(bool), typeof(SellerMemberSignUp),
            new PropertyMetadata());
        #endregion

        #region PRIVATE MEMBERS
        /// <summary>
        /// Each of these flags is set once its agreement text has been shown, so checking the same
        /// toggle again does not download it again. The download handlers set their flag only on
        /// success, so a failed load is retried on the next check.
        /// </summary>
        private bool _isPDPLoaded = false;
        private bool _isPDULoaded = false;
        private bool _isPolicyLoaded = false;
        private bool _isTCLoaded = false;
        /// <summary>
        /// Set by tncItaly_DataChanged whatever root element the reply has, so the IHT toggle asks
        /// for the letter only once.
        /// </summary>
        private bool _isItalyAccountLoad = false;
        private AStoreManager _manager;
        private AStoreOtherChannelArgs _args;
        /// <summary>
        /// Maps each validation error to the element that shows it. It stays null until
        /// SetErrorTextBlock runs inside Init, and that happens only when a manager was given.
        /// Every indexer use assumes the key was added; the Italy-only keys exist only for Italy.
        /// </summary>
        private Dictionary<ErrorMode, UIElement> errorTextBlocks;
        #endregion
        
        #region DEPENDENCY PROPERTIES

        /// <summary>
        /// Set true when Init starts. It is cleared once the form has been filled from args or
        /// profile, or when a sign-up or login reply has been handled.
        /// </summary>
        public static readonly DependencyProperty IsLoadingProperty = DependencyProperty.Register(
            "IsLoading", typeof(bool), typeof(SellerMemberSignUp),
            new PropertyMetadata(false)
            );

        /// <summary>
        /// IsLoadingProperty를 가져오거나 설정 합니다.
        /// </summary>
        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            set { SetValue(IsLoadingProperty, value); }
        }

        /// <summary>
        /// Each of the following loading flags is raised just before its agreement text is
        /// requested and lowered in the matching completion handler. The flags are raised and
        /// lowered whether the request succeeds or fails.
        /// </summary>
        public static readonly DependencyProperty IsTCLoadingProperty = DependencyProperty.Register(
            "IsTCLoading", typeof(bool), typeof(SellerMemberSignUp),
            new FrameworkPropertyMetadata(false)
            );

        /// <summary>
        /// IsTCLoadingProperty를 가져오거나 설정 합니다.
        /// </summary>
        public bool IsTCLoading
        {
            get { return (bool)GetValue(IsTCLoadingProperty); }
            set { SetValue(IsTCLoadingProperty, value); }
        }

        public static readonly DependencyProperty IsPDULoadingProperty = DependencyProperty.Register(
    "IsPDULoading", typeof(bool), typeof(SellerMemberSignUp),
    new FrameworkPropertyMetadata(false)
    );

        /// <summary>
        /// IsPDULoadingProperty를 가져오거나 설정 합니다.
        /// </summary>
        public bool IsPDULoading
        {
            get { return (bool)GetValue(IsPDULoadingProperty); }
            set { SetValue(IsPDULoadingProperty, value); }
        }

        public static readonly DependencyProperty IsPDPLoadingProperty = DependencyProperty.Register(
    "IsPDPLoading", typeof(bool), typeof(SellerMemberSignUp),
    new FrameworkPropertyMetadata(false)
    );

        /// <summary>
        /// IsPDPLoadingProperty를 가져오거나 설정 합니다.
        /// </summary>
        public bool IsPDPLoading
        {
            get { return (bool)GetValue(IsPDPLoadingProperty); }
            set { SetValue(IsPDPLoadingProperty, value); }
        }

        public static readonly DependencyProperty IsPPTLoadingProperty = DependencyProperty.Register(
    "IsPPTLoading", typeof(bool), typeof(SellerMemberSignUp),
    new FrameworkPropertyMetadata(false)
    );

        /// <summary>
        /// IsPPTLoadingProperty를 가져오거나 설정 합니다.
        /// </summary>
        public bool IsPPTLoading
        {
            get { return (bool)GetValue(IsPPTLoadingProperty); }
            set { SetValue(IsPPTLoadingProperty, value); }
        }

        /// <summary>
        /// Lowered in tncItaly_DataChanged, not in a WebClient handler, because the IHT letter is
        /// loaded through _tncItaly.
        /// </summary>
        public static readonly DependencyProperty IsIHTLoadingProperty = DependencyProperty.Register(
    "IsIHTLoading", typeof(bool), typeof(SellerMemberSignUp),
    new FrameworkPropertyMetadata(false)
    );

        /// <summary>
        /// IsIHTLoadingProperty를 가져오거나 설정 합니다.
        /// </summary>
        public bool IsIHTLoading
        {
            get { return (bool)GetValue(IsIHTLoadingProperty); }
            set { SetValue(IsIHTLoadingProperty, value); }
        }
        #endregion

        #region PUBLIC FUNCTION

        /// <summary>
        /// Loads the IHT letter when its Source is set in OnTermsAndCondition_Checked. Init
        /// attaches tncItaly_DataChanged to it only when the current GALSAREN is Italy.
        /// </summary>
        private XmlDataProvider _tncItaly = new XmlDataProvider();

        /// <summary>
        /// With this constructor no Loaded handler is attached, so Init never runs. The fields keep
        /// their XAML state and errorTextBlocks stays null.
        /// </summary>
        public SellerMemberSignUp()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the manager and channel args for every later step and defers all setup until the
        /// control is first loaded.
        /// </summary>
        public SellerMemberSignUp(AStoreManager manager, AStoreOtherChannelArgs args)
        {
            InitializeComponent();
            _manager = manager;
            _args = args;

            this.Loaded += SellerMemberSignUp_Loaded;
        }

        void SellerMemberSignUp_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching first means that re-adding the control to the tree does not run Init
            // again. A second run would re-send the profile request and add the error keys twice.
            this.Loaded -= SellerMemberSignUp_Loaded;
            this.Init();
        }

        /// <summary>
        /// Drops the Italy letter handler and the manager and args references when the object is
        /// finalized.
        /// </summary>
        ~SellerMemberSignUp()
        {
            this.Deinit();
        }

        /// <summary>
        /// Order matters here. The manager check comes first because every later step reads
        /// CurrentGALSAREN. The error map must exist before SetODCMode, which reaches
        /// SetErrorMessageHidden through EnableAllFields.
        /// </summary>
        private void Init()
        {
            // If either null check below returns early, this stays true because nothing clears it.
            IsLoading = true;

            if (_manager == null)
            {
                AStoreLogger.Error(string.Format("[SellerMemberSignUp.Init()] _manager is NULL!!"));
                return;
            }
            // The country label uses FakeCurrentGALSAREN, while every region rule in this control
            // uses CurrentGALSAREN.
            ui_tbkNationally.Text = GalsarenConverter.GALSARENToCountryName(this._manager.FakeCurrentGALSAREN);

            if(_manager.CurrentGALSAREN == AXMLSTRING.GALSAREN.Italy)
            {
                _tncItaly.DataChanged += tncItaly_DataChanged;
            }

            this.SetErrorTextBlock();

            if (_args == null)
            {
                AStoreLogger.Error(string.Format("[SellerMemberSignUp.Init()] _args is NULL!!"));
                return;
            }
            // Channel values other than the three listed leave IsODC false and the form in its
            // XAML state, with loading still shown.
            switch (_args.ChannelType)
            {
                case AStoreOtherChannel.ODC:
                    IsODC = true;
                    SetODCMode();
                    // ODC needs the member's stored profile, so args.Url is sent as a request and
                    // the reply fills the form in CallbackMemberProfileData.
                    this.MemberSignUpDo(_args.Url);
                    break;
                case AStoreOtherChannel.OSP:
                case AStoreOtherChannel.Seller:
                    IsODC = false;
                    // OSP and Seller already carry the entered data in the args, so no request is
                    // sent. SetOSPMode runs first so that the fields are disabled before
                    // OSPMemberSignUpDo fills them.
                    SetOSPMode(_args);
                    this.OSPMemberSignUpDo();
                    break;
            }
        }

        /// <summary>
        /// Detaches the letter handler and clears both references. Handlers that check _manager for
        /// null do nothing after this.
        /// </summary>
        private void Deinit()
        {
            UnloadTncHandlers();

            _manager = null;
            _args = null;
        }

        /// <summary>
        /// Runs when _tncItaly has finished loading the IHT letter. A root named "Letter" puts its
        /// text into the Italy information box. Any other root is treated as a network error: the
        /// text box gets the error description and a popup opens.
        /// </summary>
        private void tncItaly_DataChanged(object sender, EventArgs e)
        {
            XmlDataProvider xmp = sender as XmlDataProvider;

            if (xmp != null && xmp.Document != null)
            {
                try
                {
                    XDocument xDoc = new XDocument();
                    // Re-parses the XmlDocument's markup into an XDocument so that LINQ to XML can
                    // read the root name and value.
                    xDoc = XDocument.Parse(xmp.Document.InnerXml);
                    if(xDoc != null)
                    {
                        if (!xDoc.Root.Name.LocalName.Equals("Letter"))
                        {
                            // Detaches before showing the popup, so a later DataChanged does not
                            // reach this handler again.
                            UnloadTncHandlers();
                            ui_tbxItalyInformationContent.Text = StringResource.CNetworkErrorDesc;
                            _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                        }
                        else
                        {
                            this.ui_tbxItalyInformationContent.Text = xDoc.Root.Value;
                        }
                        // Set on both branches, so an error reply is not requested again when the
                        // IHT toggle is re-checked.
                        _isItalyAccountLoad = true;
                        IsIHTLoading = false;
                    }
                }
                catch (Exception ex)
                {
                    // A parse failure is logged and reported with the plain network-error popup.
                    AStoreLogger.Error("[SellerMemberSignUp] An exception has occurred while parse response of letter.as!", ex);
                    _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError, null);
                }
                
                // The handler is detached after the first document, so each subscription handles
                // exactly one load. Removing a handler that is already gone has no effect.
                xmp.DataChanged -= tncItaly_DataChanged;
            }
        }

        #endregion

        #region CALLBACK FROM WEBDATAENGINE
        /// <summary>
        /// Handles the updateProfile (ODC) or ospSignUp (OSP, Seller) reply. Only resultCode "0"
        /// counts as success; any other code is logged and shown to the user together with the code.
        /// </summary>
        private void CallbackSignUp(int requestID, XDocument xDoc, Object obj)
        {
            string resultCode = string.Empty;
            try
            {
                // The reply's resultCode decides the path. The catch below also covers a missing
                // root, which would make xDoc.Root null.
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        if(this._args.ChannelType == AStoreOtherChannel.OSP ||
                            this._args.ChannelType == AStoreOtherChannel.Seller)
                        {
                            this._manager.WebDataEngine.Request(AStoreServiceRequest.login, new Action<int, XDocument, object>(CallbackReSignIn), 
                                string.Format("?{0}={1}&{2}={3}&{4}={5}",
                                "Id", Uri.EscapeDataString(this._args.EmailID ?? string.Empty),
                                "password", Uri.EscapeDataString(this._args.Password ?? string.Empty),
                                "galsaren", _manager.CurrentGALSAREN));
                        }
                        else
                        {
                            // ODC members already have an account, so they are signed in straight
                            // from the args values with no second request.
                            _manager.DoManagerJob(AStoreManagerJob.SignIn, null,
                            new UserLoginRequestArgs(this._args.EmailID, this._args.UserID,
                                                    this._args.Password, this._args.NameAuthYn, this._args.RealAge));
                            _manager.NavigateHome();
                        }
                        break;
                    default:
                        if (this._args.ChannelType == AStoreOtherChannel.OSP ||
                                this._args.ChannelType == AStoreOtherChannel.Seller)
                        {
                            AStoreLogger.Error(string.Format("[SellerMemberSignUp] An unhandled resultCode for ospSignUp.as - resultCode : {0}", resultCode));
                        }
                        else
                        {
                            AStoreLogger.Error(string.Format("[SellerMemberSignUp] An unhandled resultCode for updateProfile.as - resultCode : {0}", resultCode));
                        }
                        // The popup includes the unexpected resultCode so the user can report it.
                        _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), null);
                        break;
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
            // Runs after success, error and exception alike, turning the buttons back on that
            // Confirm_Click disabled. For OSP and Seller this runs while the login request is
            // still pending, and CallbackReSignIn repeats it.
            IsLoading = false;
            EnableAllButtons();
        }

        /// <summary>
        /// Handles the login sent after an OSP or Seller sign-up. On resultCode "0" it signs in
        /// with the server's userId, name-auth flag and age, then goes home. Any other code shows a
        /// popup with the code.
        /// </summary>
        private void CallbackReSignIn(int requestID, XDocument xDoc, Object obj)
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
                        // The login args always carry the credentials just signed up with.
                        // Cached credentials are replaced only when a value is already cached.
                        email = _args.EmailID;
                        password = _args.Password;
                        if(!string.IsNullOrEmpty(_manager.CachedUserEmail)){
                            _manager.CachedUserEmail = email;
                        }
                        if (!string.IsNullOrEmpty(_manager.CachedUserPassword))
                        {
                            _manager.CachedUserPassword = password;
                        }
                        
                        
                        // userId is taken from the login reply because the args do not hold it for
                        // a new account.
                        string userID = AStoreXmlUtil.GetElementValue(xDoc.Root, "userId");

                        bool nameContractCheck = false;
                        int userAge = 0;
                        try
                        {
                            // A missing nameAuthYn falls back to "False" and a missing realAge to
                            // "0". bool.Parse accepts only true or false in any letter case, so a
                            // value like "Y" throws. The catch below then sets both values to
                            // false and 0.
                            nameContractCheck = bool.Parse(AStoreXmlUtil.GetElementValue(xDoc.Root, "nameAuthYn", bool.FalseString));
                            userAge = int.Parse(AStoreXmlUtil.GetElementValue(xDoc.Root, "realAge", "0"));
                        }
                        catch (Exception ex)
                        {
                            AStoreLogger.Error(string.Format("[SellerMemberSignUp] An exception has occurred while parse nameauth value!"), ex);
                            nameContractCheck = false;
                            userAge = 0;

                        }

                        // Sign-in must finish its DoManagerJob call before NavigateHome, so the
                        // home view is opened for the member who just signed in.
                        _manager.DoManagerJob(AStoreManagerJob.SignIn, null,
                            new UserLoginRequestArgs(email, userID, password, nameContractCheck, userAge));
                        _manager.NavigateHome();
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[SellerMemberSignUp] An unhandled resultCode for signIn.as - resultCode : {0}", resultCode));
                        _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), null);
                        break;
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
            IsLoading = false;
            EnableAllButtons();
        }

        /// <summary>
        /// Fills the ODC form from the memberProfile reply. The guard means nothing happens once
        /// Deinit has cleared the manager.
        /// </summary>
        private void CallbackMemberProfileData(int requestID, XDocument xDoc, Object obj)
        {
            if (_manager != null)
            {
                string resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        XElement memberProfileXml = xDoc.Root.Element("memberProfile");
                        // A memberProfile element that is missing, or not attached to a document,
                        // is treated like an error code: the user sees a popup and is sent back.
                        if (memberProfileXml != null && memberProfileXml.Document != null)
                        {
                            ui_tbxInputEmail.Text = AStoreXmlUtil.GetElementValue(memberProfileXml, "email");
                            string firtName = AStoreXmlUtil.GetElementValue(memberProfileXml, "firstName");
                            string secondName = AStoreXmlUtil.GetElementValue(memberProfileXml, "lastName");
                            // For Korea the server's lastName goes into the first-name box and
                            // firstName into the last-name box. For example, firstName "A" and
                            // lastName "B" show as "B" then "A". DoSignUp swaps them back before
                            // sending.
                            ui_tbxFirstName.Text = (_manager.CurrentGALSAREN == AXMLSTRING.GALSAREN.Korea) ? secondName : firtName;
                            ui_tbxLastName.Text = (_manager.CurrentGALSAREN == AXMLSTRING.GALSAREN.Korea) ? firtName : secondName;
                            ui_cbbDay.Value = AStoreXmlUtil.GetElementValue(memberProfileXml, "birthDate");
                            // birthMonth is one-based and the combo index is zero-based, so "03"
                            // becomes index 2. A missing birthMonth defaults to "1" and selects
                            // index 0.
                            ui_cbbMonth.SelectedIndex = AStoreDataParsingUtil.ParseIntValue(AStoreXmlUtil.GetElementValue(memberProfileXml, "birthMonth", "1")) - 1;
                            ui_cbbYear.Value = AStoreXmlUtil.GetElementValue(memberProfileXml, "birthYear");
                            // Only the Yes radio is set. When the flag is false, the No radio that
                            // SetODCMode already checked stays checked.
                            ui_rdbEmailRecvYes.IsChecked = AStoreDataParsingUtil.ParseBooleanValue(AStoreXmlUtil.GetElementValue(memberProfileXml, "newsAgreementYn"));
                            // The same codes DoSignUp sends: "0" checks Mr and "1" checks Ms. "2"
                            // and unknown values leave both radios unchanged.
                            switch (AStoreXmlUtil.GetElementValue(memberProfileXml, "genderCode"))
                            {
                                case "2":
                                    break;
                                case "0":
                                    ui_rdbMr.IsChecked = true;
                                    break;
                                case "1":
                                    ui_rdbMs.IsChecked = true;
                                    break;
                            }
                            // Loading is cleared only on success. On error the popup stays up and
                            // closing it navigates back.
                            this.IsLoading = false;
                        }
                        else
                        {
                            AStoreLogger.Error(string.Format("[SellerMemberSignUp] An exception has occurred while parse response of memberprofile - resultCode : {0}", resultCode));
                            _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), result =>
                                {
                                    _manager.NavigateBack();
                                });
                        }
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[SellerMemberSignUp] An unhandled resultCode for memberProfile.as - resultCode : {0}", resultCode));
                        _manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(resultCode), result =>
                            {
                                _manager.NavigateBack();
                            });
                        break;
                }
            }
        }
        #endregion

        #region PRIVACY HANDLER
        /// <summary>
        /// Builds the privacy page address with the current GALSAREN as a query parameter and
        /// passes it to AStoreUtil.LaunchWebUrl. Nothing happens without a manager.
        /// </summary>
        private void PrivacyTreatment_Click(object sender, RoutedEventArgs e)
        {
            if (_manager != null)
            {
                string url = string.Format("{0}?{1}={2}",
                                    "http://static.store.example/contents/legal/kor/kor/pp.txt",
                                    "galsaren", _manager.CurrentGALSAREN);

                AStoreUtil.LaunchWebUrl(url);
            }
        }

        /// <summary>
        /// Same pattern as PrivacyTreatment_Click, using the fixed PDP text path.
        /// </summary>
        private void PrivacyProcess_Click(object sender, RoutedEventArgs e)
        {
            if (_manager != null)
            {
                string url = string.Format("{0}?{1}={2}",
                                   "http://static.store.example/contents/legal/kor/kor/pdp.txt",
                                   "galsaren", _manager.CurrentGALSAREN);
                AStoreUtil.LaunchWebUrl(url);
            }
        }
        #endregion

        #region TERMS AND CONDITIONS CHECK
        /// <summary>
        /// Runs when an agreement toggle is checked. The toggle's Tag picks which text to fetch:
        /// TC, PDU, PP, PDP or IHT. Each text loads asynchronously into its own text box, and its
        /// flag stops it from loading again after success.
        /// </summary>
        private void OnTermsAndCondition_Checked(object sender, RoutedEventArgs e)
        {
            if(_manager == null) return;
            ToggleButton controlButton = sender as ToggleButton;
 
            // Without a store address no text can be loaded, so the whole form and both buttons
            // are disabled instead.
            if (this._manager.GetCurrentStoreAddress != null)
            {
                WebClient client = new WebClient();
                client.Encoding = Encoding.UTF8;
                switch(controlButton.Tag.ToString())
                {
                    case "TC":
                        if (!_isTCLoaded)
                        {
                            IsTCLoading = true;
                            // The completion handler writes the downloaded text or, on error, the
                            // network-error description. Only success sets _isTCLoaded, so a
                            // failure is retried on the next check.
                            client.DownloadStringCompleted += (s, arg) =>
                            {
                                if (arg.Error == null)
                                {
                                    ui_tbxAccountTC.Text = arg.Result;
                                    _isTCLoaded = true;
                                }
                                else
                                {
                                    AStoreLogger.Error(string.Format("[SignUp] Failed to load Terms and Conditions."));
                                    ui_tbxAccountTC.Text = StringResource.CNetworkErrorDesc;
                                }

                                IsTCLoading = false;
                            };

                            // The TC and PP paths include the current GALSAREN, while the PDU and
                            // PDP paths are fixed.
                            client.DownloadStringAsync(new Uri(string.Format("http://static.store.example/contents/legal/{0}/all/allinone.txt", _manager.CurrentGALSAREN)));
                        }
                        break;
                    case "PDU":
                        if (!_isPDULoaded)
                        {
                            IsPDULoading = true;
                            client.DownloadStringCompleted += (s, arg) =>
                            {
                                if (arg.Error == null)
                                {
                                    ui_tbxPDU.Text = arg.Result;
                                    _isPDULoaded = true;
                                }
                                else
                                {
                                    AStoreLogger.Error(string.Format("[SignUp] Failed to load PDU."));
                                    ui_tbxPDU.Text = StringResource.CNetworkErrorDesc;
                                }

                                IsPDULoading = false;
                            };

                            client.DownloadStringAsync(new Uri("http://static.store.example/contents/legal/kor/kor/pdu.txt"));
                        }
                        break;
                    case "PP":
                        if (!_isPolicyLoaded)
                        {
                            IsPPTLoading = true;
                            client.DownloadStringCompleted += (s, arg) =>
                            {
                                if (arg.Error == null)
                                {
                                    ui_tbxPP.Text = arg.Result;
                                    _isPolicyLoaded = true;
                                }
                                else
                                {
                                    AStoreLogger.Error(string.Format("[SignUp] Failed to load PrivacyPolicy."));
                                    ui_tbxPP.Text = StringResource.CNetworkErrorDesc;
                                }

                                IsPPTLoading = false;
                            };

                            client.DownloadStringAsync(new Uri(string.Format("http://static.store.example/contents/legal/{0}/all/pp.txt", _manager.CurrentGALSAREN)));
                        }
                        break;
                    case "PDP":
                        if (!_isPDPLoaded)
                        {
                            IsPDPLoading = true;
                            client.DownloadStringCompleted += (s, arg) =>
                            {
                                if (arg.Error == null)
                                {
                                    ui_tbxPDP.Text = arg.Result;
                                    _isPDPLoaded = true;
                                }
                                else
                                {
                                    AStoreLogger.Error(string.Format("[SignUp] Failed to load PDP."));
                                    ui_tbxPDP.Text = StringResource.CNetworkErrorDesc;
                                }

                                IsPDPLoading = false;
                            };

                            client.DownloadStringAsync(new Uri("http://static.store.example/contents/legal/kor/kor/pdp.txt"));
                        }
                        break;
                    case "IHT":
                        // Italy is checked here as well because the IHT letter, and its
                        // DataChanged handler, exist only for Italy.
                        if (!_isItalyAccountLoad && _manager.CurrentGALSAREN == AXMLSTRING.GALSAREN.Italy)
                        {
                            IsIHTLoading = true;
                            Uri letterURI = new Uri(string.Format("{0}{1}{2}", "http://", _manager.GetCurrentStoreAddress, "/member/letter.as"));
                            // Setting Source starts the XmlDataProvider load. The result arrives
                            // in tncItaly_DataChanged, which clears IsIHTLoading.
                            _tncItaly.Source = letterURI;   

                        }
                        break;
                    default:
                        break;
                }
                client.Dispose();
            }
            else
            {
                DisableAllFields();
                DisableAllButtons();
            }
        }
        #endregion
        #region CONFIRM AND CANCEL HANDLER
        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
                // Buttons are disabled before the request so a second click cannot send it twice.
                // DoSignUp re-enables them on a validation error, and the callbacks re-enable them
                // once the reply has been handled.
                DisableAllButtons();
                this.DoSignUp();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (_manager != null)
            {
                // Signs out before going back, then drops this control's references through
                // Deinit.
                _manager.DoManagerJob(AStoreManagerJob.SignOut, null, null);
                _manager.NavigateBack();
            }
            this.Deinit();
        }
        #endregion
        
        /// <summary>
        /// Validates the first-name box when it loses focus and hides all other messages before
        /// showing one. For Korea it uses the InvalidLastName key, which SetErrorTextBlock maps to
        /// the first-name message block. So the message shown always sits by the box just left.
        /// </summary>
        private void TbxFirstName_LostFocus(object sender, RoutedEventArgs e)
        {
            if (_manager == null) return;
            if (!AStoreFieldValidUtil.CheckNameField(ui_tbxFirstName.Text))
            {
                SetErrorMessageHidden();
                if (_manager.CurrentGALSAREN == AXMLSTRING.GALSAREN.Korea)
                    this.errorTextBlocks[ErrorMode.InvalidLastName].Visibility = Visibility.Visible;
                else
                    this.errorTextBlocks[ErrorMode.InvalidFirstName].Visibility = Visibility.Visible;
            }
            else
            {
                if (_manager.CurrentGALSAREN == AXMLSTRING.GALSAREN.Korea)
                    this.errorTextBlocks[ErrorMode.InvalidLastName].Visibility = Visibility.Hidden;
                else
                    this.errorTextBlocks[ErrorMode.InvalidFirstName].Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Mirror of TbxFirstName_LostFocus for the last-name box, using the InvalidFirstName key
        /// for Korea.
        /// </summary>
        private void TbxLastName_LostFocus(object sender, RoutedEventArgs e)
        {
            if (_manager == null) return;
            if (!AStoreFieldValidUtil.CheckNameField(ui_tbxLastName.Text))
            {
                SetErrorMessageHidden();
                if (_manager.CurrentGALSAREN == AXMLSTRING.GALSAREN.Korea)
                    this.errorTextBlocks[ErrorMode.InvalidFirstName].Visibility = Visibility.Visible;
                else
                    this.errorTextBlocks[ErrorMode.InvalidLastName].Visibility = Visibility.Visible;
            }
            else
            {
                if (_manager.CurrentGALSAREN == AXMLSTRING.GALSAREN.Korea)
                    this.errorTextBlocks[ErrorMode.InvalidFirstName].Visibility = Visibility.Hidden;
                else
                    this.errorTextBlocks[ErrorMode.InvalidLastName].Visibility = Visibility.Hidden;
            }
        }
        #region ENABLE/DISABLE FIELDS / TERMS & CONDITIONS CHECKED.UNCHECKED
        /// <summary>
        /// Runs when any agreement check box is checked. It enables the form only once the region's
        /// full set of boxes is ticked.
        /// </summary>
        private void OnChbTermsAndCondition_Checked(object sender, RoutedEventArgs e)
        {
            if (_manager == null) return;
            bool allCheckBoxValueChecked = false;

            // Italy is tested before the EEA rule, so its three-box rule applies even if
            // IsEEACheck also accepts its GALSAREN. The form is enabled only when every box required
            // for the region is checked. Italy needs TC, information and Presto; EEA needs TC and
            // data-outside; Korea needs TC and PDU; others need TC alone.
            if (_manager.CurrentGALSAREN == AXMLSTRING.GALSAREN.Italy)
            {
                if (ui_chbTermsNConditions.IsChecked.Value == true &&
                    ui_chbHolettoMain.IsChecked.Value == true &&
                    ui_chbPresto.IsChecked.Value == true)
                {
                    allCheckBoxValueChecked = true;
                }
            }
            else if(AStoreUtil.IsEEACheck(_manager.CurrentGALSAREN))
            {
                if (ui_chbTermsNConditions.IsChecked.Value == true &&
                    ui_cnbDataOutSideCheck.IsChecked.Value == true)
                {
                    allCheckBoxValueChecked = true;
                }
            }
            else if(_manager.CurrentGALSAREN == AXMLSTRING.GALSAREN.Korea)
            {
                if (ui_chbTermsNConditions.IsChecked.Value == true &&
                   ui_chbPDUMain.IsChecked.Value == true)
                {
                    allCheckBoxValueChecked = true;
                }
            }
            else
            { 
                if (ui_chbTermsNConditions.IsChecked.Value == true)
                {
                    allCheckBoxValueChecked = true;
                }
            }

            // This handler only enables. Unchecking any box goes through
            // OnChbTermsAndCondition_Unchecked, which disables the form again.
            if (allCheckBoxValueChecked)
            {
                this.errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Hidden;
                this.EnableAllFields();
            }
        }

        /// <summary>
        /// Any single uncheck disables the whole form, whichever box it was, because every region
        /// requires all of its boxes.
        /// </summary>
        private void OnChbTermsAndCondition_Unchecked(object sender, RoutedEventArgs e)
        {

            if (_manager == null) return;
            this.DisableAllFields();
        }

        /// <summary>
        /// The e-mail box stays disabled even here, because its value always comes from the args or
        /// the stored profile. Every other input and Confirm is enabled, and stale error messages
        /// are hidden.
        /// </summary>
        private void EnableAllFields()
        {
            ui_bdrSignUp.Background = new SolidColorBrush(Color.FromRgb(255, 255, 255));
            ui_tbxInputEmail.IsEnabled = false;
            ui_rdbEmailRecvYes.IsEnabled = true;
            ui_rdbEmailRecvNo.IsEnabled = true;
            ui_tbxFirstName.IsEnabled = true;
            ui_tbxLastName.IsEnabled = true;
            ui_rdbMr.IsEnabled = true;
            ui_rdbMs.IsEnabled = true;
            ui_cbbDay.IsEnabled = true;
            ui_cbbMonth.IsEnabled = true;
            ui_cbbYear.IsEnabled = true;
            ui_btnConfirm.IsEnabled = true;
            this.SetErrorMessageHidden();
        }

        private void DisableAllFields()
        {
            // A grey background marks the disabled state, the opposite of EnableAllFields' white.
            // Cancel stays usable, since only DisableAllButtons turns it off.
            ui_bdrSignUp.Background = new SolidColorBrush(Color.FromRgb(238, 238, 238));
            ui_tbxInputEmail.IsEnabled = false;
            ui_tbxFirstName.IsEnabled = false;
            ui_tbxLastName.IsEnabled = false;
            ui_rdbMr.IsEnabled = false;
            ui_rdbMs.IsEnabled = false;
            ui_rdbEmailRecvYes.IsEnabled = false;
            ui_rdbEmailRecvNo.IsEnabled = false;
            ui_cbbDay.IsEnabled = false;
            ui_cbbMonth.IsEnabled = false;
            ui_cbbYear.IsEnabled = false;
            ui_btnConfirm.IsEnabled = false;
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
        #endregion

        /// <summary>
        /// Validates the form and sends it. ODC sends updateProfile, and OSP and Seller send
        /// ospSignUp. CallbackSignUp handles either reply.
        /// </summary>
        private void DoSignUp()
        {
            IsLoading = true;
            this.SetErrorMessageHidden();
            ErrorFlag checkResult = CheckSignUpFields();
            if (checkResult == ErrorFlag.NoError)
            {
                // Reverses the Korea box swap from CallbackMemberProfileData and
                // OSPMemberSignUpDo, so the server gets its own firstName and lastName fields.
                string firstName = _manager.CurrentGALSAREN == AXMLSTRING.GALSAREN.Korea ? ui_tbxLastName.Text : ui_tbxFirstName.Text;
                string lastName = _manager.CurrentGALSAREN == AXMLSTRING.GALSAREN.Korea ? ui_tbxFirstName.Text : ui_tbxLastName.Text;

                string sex = string.Empty;

                // Gender codes match those read in CallbackMemberProfileData: neither radio gives
                // "2", Mr gives "0" and Ms gives "1".
                if(ui_rdbMr.IsChecked == false && ui_rdbMs.IsChecked == false)
                    sex = "2";
                else
                {

                    if (ui_rdbMr.IsChecked == true)
                        sex = "0";
                    else if (ui_rdbMs.IsChecked == true)
                        sex = "1";
                }

                string day = ui_cbbDay.Text;
                // The zero-based index becomes a two-digit month, so index 2 gives 3 and then
                // "03".
                int numMonth = ui_cbbMonth.SelectedIndex + 1;
                string month = numMonth.ToString("00");
                string year = ui_cbbYear.Text;

                AStoreOtherChannel channelType = _args.ChannelType;

                string emailAgreement = string.Empty;
                // Sends "true" or "false". CheckRequiedFields has already made sure that one of
                // the two radios is checked.
                if (ui_rdbEmailRecvYes.IsChecked == true)
                    emailAgreement = "true";
                else if (ui_rdbEmailRecvNo.IsChecked == true)
                    emailAgreement = "false";
                
                // updateProfile sends only profile fields. ospSignUp also sends Id, the password
                // twice (placeholder 8 fills both password and repassword), userId, and code "01"
                // for OSP or "02" for Seller.
                if (channelType == AStoreOtherChannel.ODC)
                    this._manager.WebDataEngine.Request(AStoreServiceRequest.updateProfile,
                        CallbackSignUp, string.Format("?firstName={0}&lastName={1}&genderCode={2}&birthYear={3}&birthMonth={4}&birthDate={5}&emailAgreement={6}",
                        Uri.EscapeDataString(firstName), Uri.EscapeDataString(lastName), sex, Uri.EscapeDataString(year), month, Uri.EscapeDataString(day), emailAgreement));
                else
                    this._manager.WebDataEngine.Request(AStoreServiceRequest.ospSignUp,
                        CallbackSignUp, string.Format("?Id={7}&password={8}&repassword={8}&firstName={0}&lastName={1}&genderCode={2}&birthYear={3}&birthMonth={4}&birthDate={5}&emailAgreement={6}&userId={9}&code={10}",
                        Uri.EscapeDataString(firstName), Uri.EscapeDataString(lastName), sex, Uri.EscapeDataString(year), month, Uri.EscapeDataString(day), emailAgreement,
                        Uri.EscapeDataString(_args.EmailID ?? string.Empty), Uri.EscapeDataString(_args.Password ?? string.Empty), Uri.EscapeDataString(_args.UserID ?? string.Empty), channelType == AStoreOtherChannel.OSP ? "01" : "02"));
            }
            else
            {
                // Validation failed: the message is already showing, so only the loading state and
                // the buttons are restored.
                IsLoading = false;
                EnableAllButtons();
            }   
        }

        /// <summary>
        /// Used by Deinit and by the letter handler on a bad reply. Removing a handler that is not
        /// attached has no effect.
        /// </summary>
        private void UnloadTncHandlers()
        {
            _tncItaly.DataChanged -= tncItaly_DataChanged;
        }

        #region MEMBER SIGN UP
        /// <summary>
        /// ODC members have no agreements to accept, so that area is hidden and the form is enabled
        /// at once. E-mail consent defaults to No until the profile reply may set Yes.
        /// </summary>
        private void SetODCMode()
        {
            ui_bdrTermsAndConditionsArea.Visibility = Visibility.Hidden;
            this.EnableAllFields();
            ui_rdbEmailRecvNo.IsChecked = true;
        }
        /// <summary>
        /// OSP and Seller start with the form disabled and the agreement area shown.
        /// OnChbTermsAndCondition_Checked enables the form once the boxes are ticked. Which extra
        /// rows appear depends on the region: Italy, EEA, Korea or other.
        /// </summary>
        private void SetOSPMode(AStoreOtherChannelArgs args)
        {
            if (args == null) return;
            
            ui_bdrTermsAndConditionsArea.Visibility = Visibility.Visible;
            this.DisableAllFields();

            // Italy shows the information and Presto rows and does not preset e-mail consent. All
            // other regions preset it to No below.
            if (_manager.CurrentGALSAREN == AXMLSTRING.GALSAREN.Italy)
            {
                ui_grdItalyMoreInfo.Visibility = Visibility.Visible;
                ui_chbHolettoMain.Visibility = Visibility.Visible;
                ui_chbPresto.Visibility = Visibility.Visible;
                ui_grdPPLine.Visibility = Visibility.Visible;
                ui_grdPP.Margin = new Thickness(0, 13, 0, 10);
                
            }
            else
            {
                this.ui_rdbEmailRecvNo.IsChecked = true;
                ui_grdItalyMoreInfo.Visibility = Visibility.Hidden;
                ui_chbHolettoMain.Visibility = Visibility.Hidden;
                ui_chbPresto.Visibility = Visibility.Hidden;
                ui_grdPPLine.Visibility = Visibility.Hidden;

                if (AStoreUtil.IsEEACheck(_manager.CurrentGALSAREN))
                {
                    ui_grdDataOutSideCheck.Visibility = Visibility.Visible;
                    ui_cnbDataOutSideCheck.Visibility = Visibility.Visible;
                    ui_grdPPLine.Visibility = Visibility.Visible;
                    ui_grdPP.Margin = new System.Windows.Thickness(0, 13, 0, 10);
                }
                else if(_manager.CurrentGALSAREN == AXMLSTRING.GALSAREN.Korea)
                {
                    ui_grdPDU.Visibility = Visibility.Visible;
                    ui_grdPDULine.Visibility = Visibility.Visible;
                    ui_grdPPLine.Visibility = Visibility.Visible;
                    ui_grdPDP.Visibility = Visibility.Visible;
                    ui_grdPP.Margin = new Thickness(0, 13, 0, 10);
                }
                else
                {
                    // Regions with only the TC box get no extra rows, just a margin on the PP
                    // layer.
                    ui_grdPPLayer.Margin = new Thickness(0, -6, 0, 16);
                }
            }
        }

        #endregion
        /// <summary>
        /// Builds errorTextBlocks once per Init. Dictionary.Add throws on a duplicate key, so a
        /// second call on the same instance would fail. For Korea the name keys point at the
        /// opposite blocks, the same way the boxes are swapped.
        /// </summary>
        private void SetErrorTextBlock()
        {
            this.errorTextBlocks = new Dictionary<ErrorMode, UIElement>();
            this.errorTextBlocks.Add(ErrorMode.InvalidEmail, ui_tbkErrInvalidEmail);

            if (_manager != null && _manager.CurrentGALSAREN == AXMLSTRING.GALSAREN.Korea)
            {
                this.errorTextBlocks.Add(ErrorMode.InvalidFirstName, ui_tbkInvalidLastName);
                this.errorTextBlocks.Add(ErrorMode.InvalidLastName, ui_tbkInvalidFirstName);
            }
            else
            {
                this.errorTextBlocks.Add(ErrorMode.InvalidFirstName, ui_tbkInvalidFirstName);
                this.errorTextBlocks.Add(ErrorMode.InvalidLastName, ui_tbkInvalidLastName);
            }

            this.errorTextBlocks.Add(ErrorMode.InvalidBirthday, ui_tbkInvalidBirthday);
            this.errorTextBlocks.Add(ErrorMode.InvalidBirthdayUnder14, ui_tbkInvalidBirthdayUnder14);
            this.errorTextBlocks.Add(ErrorMode.RequiredField, ui_tbkErrRequiredField);
            this.errorTextBlocks.Add(ErrorMode.TermsAndConditions, ui_tbkErrTermsAndConditions);
            this.errorTextBlocks.Add(ErrorMode.ValidEmail, ui_tbkValidEmail);

            if(_manager != null && _manager.CurrentGALSAREN == AXMLSTRING.GALSAREN.Italy)
            {
                // Italy's two extra errors share the TC message block, so both show the same text.
                this.errorTextBlocks.Add(ErrorMode.InformationConditions, ui_tbkErrTermsAndConditions);
                this.errorTextBlocks.Add(ErrorMode.PrestoConditions, ui_tbkErrTermsAndConditions);
            }
        }

        /// <summary>
        /// Hides every mapped block. Blocks shared by several keys are simply hidden more than
        /// once.
        /// </summary>
        private void SetErrorMessageHidden()
        {
            foreach (UIElement temp in this.errorTextBlocks.Values)
            {
                temp.Visibility = Visibility.Hidden;
            }
        }

        private void MemberSignUpDo(string url)
        {
            // args.Url is used as the request itself, and the reply goes to
            // CallbackMemberProfileData.
            this._manager.WebDataEngine.Request(url, new Action<int, XDocument, object>(CallbackMemberProfileData), null);
        }

        /// <summary>
        /// Fills the OSP or Seller form from the args with the Korea name swap and clears loading.
        /// No server request is made.
        /// </summary>
        private void OSPMemberSignUpDo()
        {
            ui_tbxInputEmail.Text = _args.EmailID;
            ui_tbxFirstName.Text = (_manager.CurrentGALSAREN == AXMLSTRING.GALSAREN.Korea) ? _args.LastName : _args.FirstName;
            ui_tbxLastName.Text = (_manager.CurrentGALSAREN == AXMLSTRING.GALSAREN.Korea) ? _args.FirstName : _args.LastName;
            // BirthDate must be yyyyMMdd with at least eight characters, or Substring throws. For
            // example, "19840312" gives year "1984", month "03" through MonthConverter, and day
            // "12".
            if (!string.IsNullOrEmpty(_args.BirthDate))
            {
                MonthConverter monthConverter = new MonthConverter();

                ui_cbbYear.Value = _args.BirthDate.Substring(0, 4);
                ui_cbbMonth.Value = monthConverter.Convert(_args.BirthDate.Substring(4, 2), null, null, null) as string;
                ui_cbbDay.Value = _args.BirthDate.Substring(6, 2);
            }

            this.IsLoading = false;

        }

        /// <summary>
        /// Checks in a fixed order: required fields, names, birthday, age limit, then the
        /// agreements for non-ODC channels. It stops at the first failure and shows only that one
        /// message, returning its flag.
        /// </summary>
        private ErrorFlag CheckSignUpFields()
        {
            ErrorFlag result = ErrorFlag.NoError;
            if (!CheckRequiedFields())
            {
                this.errorTextBlocks[ErrorMode.RequiredField].Visibility = Visibility.Visible;
                return ErrorFlag.RequiredFieldsMustFill;
            }
            else
            {
                if (_manager == null)
                {
                    AStoreLogger.Error("[SellerMemberSignUp] _manager is NULL in CheckSignUpFields()!");
                    this.errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Visible;
                    return ErrorFlag.TermsAndContitions;
                }

                if (!AStoreFieldValidUtil.CheckNameField(ui_tbxFirstName.Text.Trim()))
                {
                    this.errorTextBlocks[ErrorMode.InvalidFirstName].Visibility = Visibility.Visible;
                    return ErrorFlag.InvalidFirstName;
                }
                if (!AStoreFieldValidUtil.CheckNameField(ui_tbxLastName.Text.Trim()))
                {
                    this.errorTextBlocks[ErrorMode.InvalidLastName].Visibility = Visibility.Visible;
                    return ErrorFlag.InvalidLastName;
                }
                // The month is rebuilt from the index the same way DoSignUp builds it, so index 0
                // is checked as "01".
                if (!AStoreFieldValidUtil.CheckBirthdayFields(ui_cbbYear.Value, (ui_cbbMonth.SelectedIndex + 1).ToString("00"), ui_cbbDay.Value))
                {
                    this.errorTextBlocks[ErrorMode.InvalidBirthday].Visibility = Visibility.Visible;
                    return ErrorFlag.InvalidBirthday;
                }
                else
                {
                    int LimitAge = StoreCommon.AgeLimit;
                    // An AgeLimit of zero or less turns the age check off.
                    if (LimitAge > 0)
                    {
                        if (!AStoreFieldValidUtil.CheckAgeLimit(ui_cbbYear.Value, (ui_cbbMonth.SelectedIndex + 1).ToString("00"), ui_cbbDay.Value, LimitAge))
                        {
                            // The message is formatted with the current limit, so a limit of 14
                            // puts "14" into the resource text.
                            ui_tbkInvalidBirthdayUnder14.Message = String.Format(StringResource.AQuavilorApps209, LimitAge.ToString());
                            this.errorTextBlocks[ErrorMode.InvalidBirthdayUnder14].Visibility = Visibility.Visible;
                            return ErrorFlag.InvalidBirthdayUnder14;
                        }
                    }
                }
                // ODC has no agreement area, so none of the check box rules apply to it.
                if (!IsODC)
                {
                    if (_manager == null || !CheckTcMain())
                    {
                        this.errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Visible;
                        return ErrorFlag.TermsAndContitions;
                    }

                    if (_manager.CurrentGALSAREN == AXMLSTRING.GALSAREN.Korea)
                    {
                        if (!CheckPDUMain())
                        {
                            this.errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Visible;
                            return ErrorFlag.TermsAndContitions;
                        }
                    }

                    if (_manager.CurrentGALSAREN == AXMLSTRING.GALSAREN.Italy)
                    {
                        if (!CheckItalyInformationConditions())
                        {
                            this.errorTextBlocks[ErrorMode.InformationConditions].Visibility = Visibility.Visible;
                            return ErrorFlag.InformationConditions;
                        }

                        if (!CheckItalyPrestoConditions())
                        {
                            this.errorTextBlocks[ErrorMode.PrestoConditions].Visibility = Visibility.Visible;
                            return ErrorFlag.PrestoConditions;
                        }
                    }

                    // Italy is handled above, and any GALSAREN accepted by IsEEACheck also needs
                    // the data-outside box.
                    if (AStoreUtil.IsEEACheck(_manager.CurrentGALSAREN))
                    {
                        if (!CheckDataOutSideConditions())
                        {
                            this.errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Visible;
                            return ErrorFlag.TermsAndContitions;
                        }
                    }
                }
            }
            return result;
        }


        #region CheckFields
        /// <summary>
        /// &amp;&amp; binds tighter than ||, so the consent part fails only when neither radio is
        /// checked. Names must contain more than white space, and all three birth-date combos must
        /// have a selection.
        /// </summary>
        private bool CheckRequiedFields()
        {
            bool check = false;
            if (ui_tbxFirstName.Text.Trim() == string.Empty ||
                ui_tbxLastName.Text.Trim() == string.Empty ||
                ui_cbbDay.SelectedIndex < 0 ||
                ui_cbbMonth.SelectedIndex < 0 ||
                ui_cbbYear.SelectedIndex < 0 ||
                ui_rdbEmailRecvNo.IsChecked == false &&
                ui_rdbEmailRecvYes.IsChecked == false)
                check = false;
            else
                check = true;

            return check;
        }

        private bool CheckPDUMain()
        {
            return ui_chbPDUMain.IsChecked.Value;
        }

        private bool CheckTcMain()
        {
            return ui_chbTermsNConditions.IsChecked.Value;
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
        #endregion
    }
}
