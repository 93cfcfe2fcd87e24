/*
 * Builds and drives a member sign-up form hosted in a SubFrame, in one of two modes chosen by the
 * channel args. ODC loads an existing profile from a URL and submits updateProfile, while OSP and
 * Seller prefill from the args, load three terms documents, submit ospSignUp and then log in
 * again. XmlDataProvider fields fetch the terms texts, and their DataChanged handlers either fill
 * read-only boxes or close the frame on a bad reply; a local provider fetches the ODC profile.
 * Confirm_Click disables the inputs and runs CheckSignUpFields. It then either sends the request,
 * whose callbacks re-enable the form on failure, or re-enables the form and starts a three-second
 * timer that hides the error text. Terms panels slide in and out by animating their Margin, and
 * the extra checkboxes, error mappings and letter document apply only when CurrentGALSAREN is
 * "222".
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Data;
using System.Xml.Linq;

using CalleVex.UI.Controls;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Controllers.Utils;
using static CalleVex.Widget.AStore.Models.CommonResource;
using CalleVex.Widget.AStore.Views.Controls;
using CalleVex.Widget.AStore.Controllers.Commons;
using System.Windows.Threading;
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Views.Dialogs
{
    public partial class SellerMemberSignUp : UserControl
    {
        #region Properties

        /// <summary>
        /// AStoreView Manager Instance
        /// </summary>
        private AStoreManager _manager;
        /// <summary>
        /// Hides all error texts once, three seconds after the last Start; InitTimer leaves it
        /// stopped, and Confirm_Click and the name LostFocus handlers restart it.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer _timer;
        /// <summary>
        /// ChannelType picks the mode, and EmailID, Password, FirstName, LastName and BirthDate
        /// prefill the form or feed the requests; the field is set to null on Unloaded.
        /// </summary>
        private AStoreOtherChannelArgs _args;
        /// <summary>
        /// Closed by Cancel, by a successful sign-in and by a failed terms load; the code calls
        /// Close on it with no null check, so it must be assigned before any of those paths run.
        /// </summary>
        public SubFrame KiesSubFrame { get; set; }
        /// <summary>
        /// Registered with default metadata, so IsODC reads false until the constructor sets it;
        /// CheckSignUpFields skips the three terms checkboxes when it is true.
        /// </summary>
        public static readonly DependencyProperty IsODCProperty =
            DependencyProperty.Register("IsODC", typeof(bool), typeof(SellerMemberSignUp), new PropertyMetadata());
        public bool IsODC
        {
            get { return (bool)GetValue(IsODCProperty); }
            set { SetValue(IsODCProperty, value); }
        }
        #endregion

        /// <summary>
        /// Left margin, in device-independent units, of a closed sliding panel; opening animates
        /// the margin back to zero, so a panel travels 600 units.
        /// </summary>
        private readonly double openLength = 600;
        /// <summary>
        /// Duration in milliseconds of every slide, open or close.
        /// </summary>
        private readonly double timeLength = 500;
        /// <summary>
        /// Keys of errorTextBlocks, each naming which error TextBlock to show; several keys can map
        /// to the same block.
        /// </summary>
        private enum ErrorMode
        {
            InvalidEmail,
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
        /// Result of CheckSignUpFields; only NoError lets Confirm_Click send a request, and the
        /// other values only say which check failed first.
        /// </summary>
        private enum ErrorFlag
        {
            NoError,
            InvalidName,
            InvalidBirthday,
            InvalidBirthdayUnder14,
            RequiredFieldsMustFill,
            TermsAndContitions,
            InformationConditions,
            PrestoConditions
        }
        /// <summary>
        /// Built by SetErrorTextBlock in the constructor and null before that, so nothing that
        /// indexes it may run earlier.
        /// </summary>
        private Dictionary<ErrorMode, TextBlock> errorTextBlocks = null;
        /// <summary>
        /// Each of these providers feeds one terms text box through its DataChanged handler, which
        /// detaches itself after its first call.
        /// </summary>
        XmlDataProvider tncTermsAndConditions = new XmlDataProvider();
        XmlDataProvider tncPrivacy = new XmlDataProvider();
        XmlDataProvider tncQuavilorAccounts = new XmlDataProvider();
        /// <summary>
        /// Given a Source and a handler only when CurrentGALSAREN is "222".
        /// </summary>
        XmlDataProvider tncItaly = new XmlDataProvider();
        #region Construct
        /// <summary>
        /// Order matters: _manager must be set before SetErrorTextBlock and the mode setup read
        /// CurrentGALSAREN, and the DataChanged handlers are attached before SetODCMode or
        /// SetOSPMode assigns a provider's Source, so a finished load always finds its handler.
        /// </summary>
        public SellerMemberSignUp(AStoreManager manager, AStoreOtherChannelArgs args)
        {
            InitializeComponent();
            _manager = manager;
            _timer = new DispatcherTimer();
            _args = args;
            InitTimer();
            SetErrorTextBlock();

            tncTermsAndConditions.DataChanged += tncTermsAndConditions_DataChanged;
            tncPrivacy.DataChanged += tncPrivacy_DataChanged;
            tncQuavilorAccounts.DataChanged += tncQuavilorAccounts_DataChanged;

            // The letter handler is attached under the same "222" condition that sets
            // tncItaly.Source and that UnloadTncHandlers uses to detach it.
            if (_manager.CurrentGALSAREN.Equals("222"))
            {
                tncItaly.DataChanged += tncItaly_DataChanged;
            }
            // ODC sets IsODC, then starts the profile load whose reply overwrites the fields; OSP
            // and Seller share one path. Any other ChannelType leaves IsODC false and sets up
            // neither mode.
            switch (args.ChannelType)
            {
                case AStoreOtherChannel.ODC:
                    IsODC = true;
                    SetODCMode();
                    MemberSignUpDo(_args.Url);
                    break;
                case AStoreOtherChannel.OSP:
                case AStoreOtherChannel.Seller:
                    IsODC = false;
                    SetOSPMode(args);
                    OSPMemberSignUpDo();
                    break;
            }
            // The country name is shown in both modes, from the GALSAREN code alone.
            ui_tbkNationally.Text = GalsarenConverter.GALSARENToCountryName(_manager.CurrentGALSAREN);
            Unloaded += SellerMemberSignUp_Unloaded;
        }

        /// <summary>
        /// Detaches everything before dropping references; UnloadTncHandlers reads _manager, so it
        /// has to run before _manager is set to null.
        /// </summary>
        void SellerMemberSignUp_Unloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= SellerMemberSignUp_Unloaded;
            UnloadTncHandlers();

            _manager = null;
            _args = null;
        }

        /// <summary>
        /// Removing a delegate that is no longer subscribed is a no-op for C# events, so this can
        /// run after handlers have already detached themselves, as long as _manager is still set.
        /// </summary>
        private void UnloadTncHandlers()
        {
            tncTermsAndConditions.DataChanged -= tncTermsAndConditions_DataChanged;
            tncPrivacy.DataChanged -= tncPrivacy_DataChanged;
            tncQuavilorAccounts.DataChanged -= tncQuavilorAccounts_DataChanged;

            if (_manager.CurrentGALSAREN.Equals("222"))
            {
                tncItaly.DataChanged -= tncItaly_DataChanged;
            }
        }

        /// <summary>
        /// Sets a three-second interval and leaves the timer stopped, so the first tick comes only
        /// three seconds after a later Start.
        /// </summary>
        private void InitTimer()
        {
            _timer.Tick += _timer_Tick;
            _timer.Interval = new TimeSpan(0, 0, 3);
            _timer.IsEnabled = true;
            _timer.Stop();
        }

        /// <summary>
        /// A provider whose load failed has no document; it reads as an "error" root, which no
        /// handler takes for a result.
        /// </summary>
        private static XDocument ReadProviderDocument(XmlDataProvider provider)
        {
            // A loaded document is re-parsed from its InnerXml into an XDocument so the handlers
            // can use LINQ to XML.
            return provider.Document == null ? new XDocument(new XElement("error")) : XDocument.Parse(provider.Document.InnerXml);
        }

        /// <summary>
        /// Percent-encodes a query value and turns null into an empty string; for example "a+b@c"
        /// becomes "a%2Bb%40c", so a '&amp;' or '=' in a name cannot break the query.
        /// </summary>
        private static string Encode(string value)
        {
            return Uri.EscapeDataString(value ?? string.Empty);
        }

        /// <summary>
        /// Handles the replies to both updateProfile and ospSignUp. "0" continues to sign-in, "1"
        /// shows a network error and re-enables the form, "99" signs out, and any other code
        /// re-enables the form without a message. A reply with no resultCode element throws, and
        /// the catch logs, shows a network error and closes the frame.
        /// </summary>
        private void SignUpCallback(int requestID, XDocument xDoc)
        {
            string resultCode = string.Empty;
            try
            {
                resultCode = xDoc.Root.Element("resultCode").Value;
                switch (resultCode)
                {
                    case "0": break;
                    case "1":
                        _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
                        EnableAllFields();
                        return;
                    case "99":
                        _manager.DoManagerJob(AStoreManagerJob.SignOut, null, null);
                        return;
                    default:
                        EnableAllFields();
                        return;
                }
                //OSP sign up
                if (this._args.ChannelType == AStoreOtherChannel.OSP || this._args.ChannelType == AStoreOtherChannel.Seller)
                {
                    // A successful OSP or Seller sign-up is followed by a login with the args'
                    // EmailID and Password, which CallbackReSignIn completes.
                    _manager.WebDataEngine.Request(AStoreServiceRequest.login, CallbackReSignIn, string.Format("?Id={0}&password={1}", Encode(this._args.EmailID), Encode(this._args.Password)));
                }
                else //ODC signup
                {
                    // ODC needs no login request: the manager signs in with empty credentials and
                    // the frame closes at once.
                    _manager.DoManagerJob(AStoreManagerJob.SignIn, null, new UserLoginRequestArgs(string.Empty, string.Empty));
                    KiesSubFrame.Close();
                }
            }
            catch (Exception exp)
            {
                AStoreLogger.CriticalError("[SellerMemberSignUp] Failed to parse response of ospSignUp.as!");
                AStoreLogger.Information(string.Format(exp.StackTrace + "\r\n" + exp.Message));
                this._manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError, this);
                KiesSubFrame.Close();
            }
        }
        /// <summary>
        /// On "0" the args' EmailID and Password are copied into the manager only where it already
        /// holds a non-empty value, and the same id and password go to SignIn. For example, if
        /// UserEmail is empty, id stays "" and SignIn gets an empty id. Other codes or a parse
        /// failure show an error and re-enable the form, and the frame stays open.
        /// </summary>
        private void CallbackReSignIn(int requestID, XDocument xDoc)
        {
            string id = string.Empty;
            string password = string.Empty;
            string resultCode = string.Empty;
            try
            {
                resultCode = xDoc.Root.Element("resultCode").Value;
                switch (resultCode)
                {
                    case "0":// ret ok
                        if (!string.IsNullOrEmpty(_manager.UserEmail))
                        {
                            id = this._args.EmailID;
                            _manager.UserEmail = id;
                        }
                        if (!string.IsNullOrEmpty(_manager.UserPassword))
                        {
                            password = this._args.Password;
                            _manager.UserPassword = password;
                        }
                        _manager.DoManagerJob(AStoreManagerJob.SignIn, null, new UserLoginRequestArgs(id, password));
                        KiesSubFrame.Close();
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[SellerMemberSignUp] An unhandled resultCode for ospSignUp.as - resultCode : {0}", resultCode));
                        _manager.MessageBoxPopup(AStoreMessageBoxNormal.NormalError, this);
                        EnableAllFields();
                        break;
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error("[SellerMemberSignUp] An exception is occured while parse response of ospSignUp.as!");
                _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError, this);
                EnableAllFields();
            }
        }
        /// <summary>
        /// Fields are disabled before validation so that a second click cannot send another request
        /// while one is pending; once a request is sent they stay disabled until a callback
        /// re-enables them or the frame closes.
        /// </summary>
        private void Confirm_Click(object sender, RoutedEventArgs e)
        {
            DisableAllFields();
            SetErrorMessageHidden();
            ErrorFlag errRes = CheckSignUpFields();
            if (errRes == ErrorFlag.NoError)
            {
                this.ui_spnErrorMessage.Visibility = Visibility.Collapsed;
                string proID = string.Empty;
                string email = this.ui_tbxInputEmail.Text;
                string firstName = this.ui_tbxFirstName.Text;
                string lastName = this.ui_tbxLastName.Text;
                string genderCode = string.Empty;
                // Gender code "0" for Mr and "1" for Ms; CheckRequiedFields has already ensured
                // that one of them is checked.
                if (this.ui_rdbMr.IsChecked == true)
                {
                    genderCode = "0";
                }
                else if (this.ui_rdbMs.IsChecked == true)
                {
                    genderCode = "1";
                }
                string birthDate = this.ui_cbbDay.Text;
                // The month combo is zero-based, so SelectedIndex 0 is sent as "1" and 11 as "12".
                string birthMonth = (this.ui_cbbMonth.SelectedIndex + 1).ToString();
                string birthYear = this.ui_cbbYear.Text;
                string password = this._args.UserID;
                string rePassword = this._args.Password;
                // "01" for OSP and "02" for Seller; the ODC request does not send this value.
                string country = this._args.ChannelType == AStoreOtherChannel.OSP ? "01" : "02";
                string newsAgrement = string.Empty;
                // "Y" or "N"; CheckRequiedFields has already ensured that one email-receipt radio
                // is checked.
                if (this.ui_rdbEmailRecvYes.IsChecked == true)
                {
                    newsAgrement = "Y";
                }
                else if (this.ui_rdbEmailRecvNo.IsChecked == true)
                {
                    newsAgrement = "N";
                }

                // ODC updates an existing profile with names, gender, birth date and email
                // agreement, while the other channels create the account with ospSignUp; both
                // replies go to SignUpCallback.
                if (this._args.ChannelType == AStoreOtherChannel.ODC)
                {
                    _manager.WebDataEngine.Request(
                        AStoreServiceRequest.updateProfile, SignUpCallback,
                        string.Format(
                            "?firstName={1}&lastName={2}&genderCode={3}&birthYear={4}&birthMonth={5}&birthDate={6}&emailAgreement={7}",
                            Encode(email),
                            Encode(firstName),
                            Encode(lastName),
                            genderCode,
                            birthYear,
                            birthMonth,
                            birthDate,
                            newsAgrement
                        )
                    );
                }
                else
                {
                    _manager.WebDataEngine.Request(
                        AStoreServiceRequest.ospSignUp,
                        SignUpCallback,
                        string.Format(
                            "?Id={0}&password={1}&repassword={2}&firstName={3}&lastName={4}&genderCode={5}&birthYear={6}&birthMonth={7}&birthDate={8}&emailAgreement={9}&userId={10}&code={11}",
                            Encode(email),
                            Encode(rePassword),
                            Encode(rePassword),
                            Encode(firstName),
                            Encode(lastName),
                            genderCode,
                            birthYear,
                            birthMonth,
                            birthDate,
                            newsAgrement,
                            Encode(this._args.UserID),
                            country
                        )
                    );
                }
                // Returning here leaves the form disabled while the reply is awaited.
                return;
            }
            // Validation failed and CheckSignUpFields has shown the matching error; the timer
            // restarts so the error hides three seconds from now, and the form is re-enabled for
            // correction.
            this._timer.Stop();
            EnableAllFields();
            this._timer.Start();
        }
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            KiesSubFrame.Close();
        }
        /// <summary>
        /// Checks the first name as the user leaves it; Trim makes whitespace-only count as blank
        /// here. The panel is shown even when no error text is visible, and the timer hides the
        /// texts after three seconds.
        /// </summary>
        private void TbxFirstName_LostFocus(object sender, RoutedEventArgs e)
        {
            this._timer.Stop();
            SetErrorMessageHidden();
            if (string.IsNullOrEmpty(this.ui_tbxFirstName.Text.Trim()))
            {
                errorTextBlocks[ErrorMode.RequiredField].Visibility = Visibility.Visible;
            }
            else if (!AStoreFieldValidUtil.CheckNameField(this.ui_tbxFirstName.Text))
            {
                errorTextBlocks[ErrorMode.InvalidName].Visibility = Visibility.Visible;
            }
            this.ui_spnErrorMessage.Visibility = Visibility.Visible;
            this._timer.Start();
        }
        /// <summary>
        /// The same check as the first-name handler, applied to the last name.
        /// </summary>
        private void TbxLastName_LostFocus(object sender, RoutedEventArgs e)
        {
            this._timer.Stop();
            SetErrorMessageHidden();
            if (string.IsNullOrEmpty(ui_tbxLastName.Text.Trim()))
            {
                errorTextBlocks[ErrorMode.RequiredField].Visibility = Visibility.Visible;
            }
            else if (!AStoreFieldValidUtil.CheckNameField(this.ui_tbxLastName.Text))
            {
                errorTextBlocks[ErrorMode.InvalidName].Visibility = Visibility.Visible;
            }
            this.ui_spnErrorMessage.Visibility = Visibility.Visible;
            this._timer.Start();
        }
        /// <summary>
        /// A reply counts only with root "result" and resultCode "0", and then the box shows its
        /// singleStringValue text. Anything else, including the "error" root from a failed load,
        /// detaches all terms handlers, shows a network error and closes the frame. The handler
        /// then detaches itself, so it runs once per provider.
        /// </summary>
        void tncTermsAndConditions_DataChanged(object sender, EventArgs e)
        {
            XmlDataProvider sourceProvider = sender as XmlDataProvider;

            XDocument rootDoc = new XDocument();
            rootDoc = ReadProviderDocument(sourceProvider);

            if (!rootDoc.Root.Name.LocalName.Equals("result") || !rootDoc.Root.Element("resultCode").Value.Equals("0"))
            {
                UnloadTncHandlers();
                ui_tbxTermsNConditions.Text = CommonResource.StringResource.CNetworkErrorDesc;
                _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
                KiesSubFrame.Close();
            }
            else
            {
                ui_tbxTermsNConditions.Text = rootDoc.Root.Element("singleStringValue").Value;
            }
            sourceProvider.DataChanged -= tncTermsAndConditions_DataChanged;
        }

        /// <summary>
        /// Applies the same acceptance rule as the terms handler and fills the privacy policy box.
        /// </summary>
        void tncPrivacy_DataChanged(object sender, EventArgs e)
        {
            XmlDataProvider sourceProvider = sender as XmlDataProvider;

            XDocument rootDoc = new XDocument();
            rootDoc = ReadProviderDocument(sourceProvider);

            if (!rootDoc.Root.Name.LocalName.Equals("result") ||
                !rootDoc.Root.Element("resultCode").Value.Equals("0"))
            {
                UnloadTncHandlers();
                ui_tbxPrivacyPolicy.Text = CommonResource.StringResource.CNetworkErrorDesc;
                _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
                KiesSubFrame.Close();
            }
            else
            {
                ui_tbxPrivacyPolicy.Text = rootDoc.Root.Element("singleStringValue").Value;
            }
            sourceProvider.DataChanged -= tncPrivacy_DataChanged;
        }

        /// <summary>
        /// Applies the same acceptance rule as the terms handler and fills the account terms box.
        /// </summary>
        void tncQuavilorAccounts_DataChanged(object sender, EventArgs e)
        {
            XmlDataProvider sourceProvider = sender as XmlDataProvider;

            XDocument rootDoc = new XDocument();
            rootDoc = ReadProviderDocument(sourceProvider);

            if (!rootDoc.Root.Name.LocalName.Equals("result") ||
                !rootDoc.Root.Element("resultCode").Value.Equals("0"))
            {
                UnloadTncHandlers();
                ui_tbxAccountTC.Text = CommonResource.StringResource.CNetworkErrorDesc;
                _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
                KiesSubFrame.Close();
            }
            else
            {
                ui_tbxAccountTC.Text = rootDoc.Root.Element("singleStringValue").Value;
            }
            sourceProvider.DataChanged -= tncQuavilorAccounts_DataChanged;
        }

        /// <summary>
        /// Accepts any document whose root is named "Letter", with no resultCode check, and shows
        /// the concatenated text of the whole root.
        /// </summary>
        void tncItaly_DataChanged(object sender, EventArgs e)
        {
            XmlDataProvider sourceProvider = sender as XmlDataProvider;

            XDocument rootDoc = new XDocument();
            rootDoc = ReadProviderDocument(sourceProvider);

            if (!rootDoc.Root.Name.LocalName.Equals("Letter"))
            {
                UnloadTncHandlers();
                ui_tbxItalyInformationContent.Text = CommonResource.StringResource.CNetworkErrorDesc;
                _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
                KiesSubFrame.Close();
            }
            else
            {
                ui_tbxItalyInformationContent.Text = rootDoc.Root.Value;
            }
            sourceProvider.DataChanged -= tncItaly_DataChanged;
        }

        /// <summary>
        /// Acts as a one-shot: hides every error text, then stays stopped until the next Start.
        /// </summary>
        void _timer_Tick(object sender, EventArgs e)
        {
            SetErrorMessageHidden();
            _timer.Stop();
        }
        /// <summary>
        /// For "222" the form is 440 high and shows the extra information block; otherwise it is
        /// 360 high, defaults email receipt to No and hides the two extra checkboxes. The three
        /// terms grids are hidden and their providers get no Source here, so in ODC mode only the
        /// letter document is loaded.
        /// </summary>
        public void SetODCMode()
        {
            if (_manager.CurrentGALSAREN.Equals("222"))
            {
                //Default height
                this.Height = 440;
                ui_grdItalyMoreInfo.Visibility = Visibility.Visible;
            }
            else
            {
                this.Height = 360;
                ui_rdbEmailRecvNo.IsChecked = true;
                ui_grdItalyMoreInfo.Visibility = Visibility.Collapsed;
                ui_chbHolettoMain.Visibility = Visibility.Collapsed;
                ui_chbPresto.Visibility = Visibility.Collapsed;
            }
            if (_manager.CurrentGALSAREN.Equals("222"))
            {
                // The letter URL is the store address plus a fixed path, with no query string.
                Uri url = new Uri(string.Format("{0}{1}{2}", "http://", _manager.GetCurrentStoreAddress, "/member/letter.as"));
                tncItaly.Source = url;
            }
            this.ui_grdQuavilorAppsTC.Visibility = Visibility.Collapsed;
            this.ui_grdPrivacyPolicy.Visibility = Visibility.Collapsed;
            this.ui_grdAccountTC.Visibility = Visibility.Collapsed;
            // The email is not editable; in ODC mode it comes from the profile reply.
            this.ui_tbxInputEmail.IsEnabled = false;
            this.ui_rdbMr.IsChecked = true;
        }

        /// <summary>
        /// The form is 560 high in this mode, the three terms grids are shown, and the names stay
        /// editable while the email does not.
        /// </summary>
        public void SetOSPMode(AStoreOtherChannelArgs args)
        {
            if (args == null)
            {
                return;
            }
            //Default resize
            this.Height = 560;
            if (_manager.CurrentGALSAREN != "222")
            {
                ui_rdbEmailRecvNo.IsChecked = true;
                ui_grdItalyMoreInfo.Visibility = Visibility.Collapsed;
                ui_chbHolettoMain.Visibility = Visibility.Collapsed;
                ui_chbPresto.Visibility = Visibility.Collapsed;
            }
            else
            {
                ui_grdItalyMoreInfo.Visibility = Visibility.Visible;
            }

            tncTermsAndConditions.Source = new Uri(string.Format("{0}{1}{2}?galsaren={3}", "http://", _manager.GetCurrentStoreAddress, "/member/termsNCondition.as", _manager.CurrentGALSAREN));
            tncPrivacy.Source = new Uri(string.Format("{0}{1}{2}?galsaren={3}", "http://", _manager.GetCurrentStoreAddress, "/member/policy.as", _manager.CurrentGALSAREN));
            tncQuavilorAccounts.Source = new Uri(string.Format("{0}{1}{2}?galsaren={3}", "http://", _manager.GetCurrentStoreAddress, "/member/accounttnc.as", _manager.CurrentGALSAREN));

            if (_manager.CurrentGALSAREN.Equals("222"))
            {
                Uri url = new Uri(string.Format("{0}{1}{2}", "http://", _manager.GetCurrentStoreAddress, "/member/letter.as"));
                tncItaly.Source = url;
            }

            this.ui_grdQuavilorAppsTC.Visibility = Visibility.Visible;
            this.ui_grdPrivacyPolicy.Visibility = Visibility.Visible;
            this.ui_grdAccountTC.Visibility = Visibility.Visible;

            this.ui_tbxInputEmail.IsEnabled = false;
            this.ui_tbxFirstName.IsEnabled = true;
            this.ui_tbxLastName.IsEnabled = true;
            this.ui_rdbMr.IsChecked = true;
        }
        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each ErrorMode is added at most once. For
        /// "222", InformationConditions and PrestoConditions reuse the terms block, so all three
        /// errors show the same text. For other codes those two keys are absent, and
        /// CheckSignUpFields looks them up only inside its "222" branch.
        /// </summary>
        private void SetErrorTextBlock()
        {
            errorTextBlocks = new Dictionary<ErrorMode, TextBlock>();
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
        /// Collapses every mapped block; a block shared by several keys is simply collapsed once
        /// per key.
        /// </summary>
        private void SetErrorMessageHidden()
        {
            foreach (TextBlock tblk in errorTextBlocks.Values)
            {
                tblk.Visibility = Visibility.Collapsed;
            }
        }

        #endregion

        #region Methods
        #region member sign-up functions
        /// <summary>
        /// Loads the ODC profile from an absolute URL; new Uri throws UriFormatException on a
        /// relative or malformed string. The handler is attached before Source is set, so the reply
        /// is not missed.
        /// </summary>
        private void MemberSignUpDo(string url)
        {
            string resultCode = string.Empty;

            XmlDataProvider provider = new XmlDataProvider();
            provider.DataChanged += provider_DataChanged;
            provider.Source = new Uri(url);
        }
        /// <summary>
        /// Fills the form from the args without a request.
        /// </summary>
        private void OSPMemberSignUpDo()
        {
            //Email
            ui_tbxInputEmail.Text = _args.EmailID;
            ui_tbxFirstName.Text = _args.FirstName;
            ui_tbxLastName.Text = _args.LastName;
            // BirthDate is read as yyyyMMdd: "19900315" gives year "1990", month index 3 - 1 = 2
            // and day "15". A non-empty value shorter than eight characters makes Substring throw,
            // and non-digit month characters make int.Parse throw.
            if (!String.IsNullOrEmpty(_args.BirthDate))
            {
                ui_cbbYear.Value = _args.BirthDate.Substring(0, 4);
                ui_cbbDay.Value = _args.BirthDate.Substring(6, 2);
                ui_cbbMonth.SelectedIndex = int.Parse(_args.BirthDate.Substring(4, 2)) - 1;
            }
        }

        /// <summary>
        /// A missing or empty document shows a network error and leaves the fields as SetODCMode
        /// set them. On "0" every profile field is copied into the form. "1", "99", "100" and
        /// unknown codes all show the same network error.
        /// </summary>
        void provider_DataChanged(object sender, EventArgs e)
        {
            XmlDataProvider data = sender as XmlDataProvider;
            if (data.Document == null || string.IsNullOrEmpty(data.Document.InnerXml))
            {
                _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError, this);
                return;
            }
            XDocument doc = XDocument.Parse(data.Document.InnerXml);
            string resultCode = doc.Root.Element("resultCode").Value;
            switch(resultCode)
            {
                case "1":
                case "99":
                case "100":
                    _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError, this);
                    break;
                case "0":
                    var memberProfile = doc.Root.Element("memberProfile");
                    this.ui_tbxInputEmail.Text = memberProfile.Element("email").Value;
                    this.ui_tbxFirstName.Text = memberProfile.Element("firstName").Value;
                    this.ui_tbxLastName.Text = memberProfile.Element("lastName").Value;
                    this.ui_cbbDay.Value = memberProfile.Element("birthDate").Value;
                    // A birthMonth of "12" becomes SelectedIndex 11; a non-numeric value makes
                    // int.Parse throw.
                    this.ui_cbbMonth.SelectedIndex = int.Parse(memberProfile.Element("birthMonth").Value) - 1;
                    this.ui_cbbYear.Value = memberProfile.Element("birthYear").Value;
                    string newsAgreement = memberProfile.Element("newsAgreementYn").Value;
                    // "Y" or "true" in any letter case checks Yes; any other value, including an
                    // empty one, checks No.
                    if (newsAgreement.Equals("Y", StringComparison.OrdinalIgnoreCase) || newsAgreement.Equals("true", StringComparison.OrdinalIgnoreCase))
                    {
                        this.ui_rdbEmailRecvYes.IsChecked = true;
                    }
                    else
                    {
                        this.ui_rdbEmailRecvNo.IsChecked = true;
                    }
                    break;
                default:
                    _manager.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError, this);
                    break;
            }
        }

        #endregion

        #region Sign-Up Input Process Control
        /// <summary>
        /// Runs the checks in a fixed order and stops at the first failure, so only that error is
        /// shown. The order is required fields, then the three terms boxes (outside ODC), then the
        /// two extra boxes (for "222"), then name format, birthday validity and the minimum age.
        /// </summary>
        private ErrorFlag CheckSignUpFields()
        {
            if (!CheckRequiedFields())
            {
                errorTextBlocks[ErrorMode.RequiredField].Visibility = Visibility.Visible;
                return ErrorFlag.RequiredFieldsMustFill;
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
            if (AStoreFieldValidUtil.CheckNameField(this.ui_tbxFirstName.Text) == false ||
                AStoreFieldValidUtil.CheckNameField(this.ui_tbxLastName.Text) == false)
            {
                errorTextBlocks[ErrorMode.InvalidName].Visibility = Visibility.Visible;
                return ErrorFlag.InvalidName;
            }
            if (AStoreFieldValidUtil.CheckBirthdayFields(
                    this.ui_cbbYear.Value,
                    (this.ui_cbbMonth.SelectedIndex + 1).ToString(),
                    this.ui_cbbDay.Value) == false)
            {
                errorTextBlocks[ErrorMode.InvalidBirthday].Visibility = Visibility.Visible;
                return ErrorFlag.InvalidBirthday;
            }
            // The minimum age depends on the GALSAREN code: 14 for "450", 18 for the four codes
            // listed, and 0, meaning no check, otherwise.
            int limAge = 0;
            switch (this._manager.CurrentGALSAREN)
            {
                case "450": limAge = 14; break; //South_Korea
                case "240":
                case "242":
                case "244":
                case "238": limAge = 18; break; //Europe (border)
                default: limAge = 0; break; //not use
            }
            if (limAge > 0)
            {
                if (AStoreFieldValidUtil.CheckBirthdayFieldsKorea(this.ui_cbbYear.Value, (this.ui_cbbMonth.SelectedIndex + 1).ToString(), this.ui_cbbDay.Value, limAge) == false)
                {
                    // The same InvalidBirthdayUnder14 block serves both limits, so its text is
                    // rebuilt by formatting the resource string with the limit, e.g. "18".
                    this.ui_tbkInvalidBirthdayTxt.Text =
                        string.Format(CommonResource.StringResource.AQuavilorApps166, limAge.ToString());
                    errorTextBlocks[ErrorMode.InvalidBirthdayUnder14].Visibility = Visibility.Visible;
                    return ErrorFlag.InvalidBirthdayUnder14;
                }
            }
            return ErrorFlag.NoError;
        }
        /// <summary>
        /// Names must be non-empty (whitespace passes here), each birth combo must have a
        /// selection, and one gender radio and one email-receipt radio must be checked.
        /// </summary>
        private bool CheckRequiedFields()
        {
            if (this.ui_tbxFirstName.Text != string.Empty
                && this.ui_tbxLastName.Text != string.Empty
                && this.ui_cbbDay.SelectedIndex >= 0
                && this.ui_cbbMonth.SelectedIndex >= 0
                && this.ui_cbbYear.SelectedIndex >= 0
                && (this.ui_rdbMr.IsChecked == true || this.ui_rdbMs.IsChecked == true)
                && (this.ui_rdbEmailRecvNo.IsChecked == true || this.ui_rdbEmailRecvYes.IsChecked == true))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Cancel stays enabled, so the frame can still be closed while a request is pending. The
        /// email box, ui_chbHolettoMain and ui_chbPresto are not touched.
        /// </summary>
        private void DisableAllFields()
        {
            this.ui_tbxFirstName.IsEnabled = false;
            this.ui_tbxLastName.IsEnabled = false;
            this.ui_cbbYear.IsEnabled = false;
            this.ui_cbbMonth.IsEnabled = false;
            this.ui_cbbDay.IsEnabled = false;
            this.ui_rdbMr.IsEnabled = false;
            this.ui_rdbMs.IsEnabled = false;
            this.ui_rdbEmailRecvYes.IsEnabled = false;
            this.ui_rdbEmailRecvNo.IsEnabled = false;
            this.ui_btnConfirm.IsEnabled = false;

            this.ui_chbTermsAndConditions.IsEnabled = false;
            this.ui_chbQuavilorAppsTcMain.IsEnabled = false;
            this.ui_chbPrivacyPolicyMain.IsEnabled = false;
            this.ui_chbQuavilorAccountTcMain.IsEnabled = false;
            this.ui_hplTermsAndConditions.IsEnabled = false;
            this.ui_hplPrivacyPolicyMain.IsEnabled = false;
            this.ui_hplQuavilorAccount.IsEnabled = false;
            this.ui_chbHolettoLayer.IsEnabled = false;
        }
        /// <summary>
        /// Mirrors DisableAllFields control for control; the two lists must be changed together.
        /// </summary>
        private void EnableAllFields()
        {
            this.ui_tbxFirstName.IsEnabled = true;
            this.ui_tbxLastName.IsEnabled = true;
            this.ui_cbbYear.IsEnabled = true;
            this.ui_cbbMonth.IsEnabled = true;
            this.ui_cbbDay.IsEnabled = true;
            this.ui_rdbMr.IsEnabled = true;
            this.ui_rdbMs.IsEnabled = true;
            this.ui_rdbEmailRecvYes.IsEnabled = true;
            this.ui_rdbEmailRecvNo.IsEnabled = true;
            this.ui_btnConfirm.IsEnabled = true;
            
            this.ui_chbTermsAndConditions.IsEnabled = true;
            this.ui_chbQuavilorAppsTcMain.IsEnabled = true;
            this.ui_chbPrivacyPolicyMain.IsEnabled = true;
            this.ui_chbQuavilorAccountTcMain.IsEnabled = true;
            this.ui_hplTermsAndConditions.IsEnabled = true;
            this.ui_hplPrivacyPolicyMain.IsEnabled = true;
            this.ui_hplQuavilorAccount.IsEnabled = true;
            this.ui_chbHolettoLayer.IsEnabled = true;
        }

        /// <summary>
        /// Outside "222", ticking the box hides the terms error at once. For "222" the error is
        /// hidden only if ui_chbHolettoMain and ui_chbPresto are also ticked, because the same
        /// block reports those two conditions.
        /// </summary>
        private void ChbTermsAndConditionsMain_Checked(object sender, RoutedEventArgs e)
        {
            if (!_manager.CurrentGALSAREN.Equals("222"))
            {
                errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Collapsed;
            }
            else
            {
                if (ui_chbHolettoMain.IsChecked == true && ui_chbPresto.IsChecked == true)
                {
                    errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Collapsed;

                }
            }
        }

        /// <summary>
        /// Hides the shared error only when the three terms boxes and ui_chbPresto are all ticked.
        /// </summary>
        private void ChbInformationConditionsMain_Checked(object sender, RoutedEventArgs e)
        {
            if (ui_chbQuavilorAppsTcMain.IsChecked == true
                && ui_chbPrivacyPolicyMain.IsChecked == true
                && ui_chbQuavilorAccountTcMain.IsChecked == true)
            {
                if (ui_chbPresto.IsChecked == true)
                {
                    errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Hides the shared error only when ui_chbHolettoMain and the three terms boxes are all
        /// ticked.
        /// </summary>
        private void ChbPresto_Checked(object sender, RoutedEventArgs e)
        {
            if (ui_chbHolettoMain.IsChecked == true
                && ui_chbQuavilorAppsTcMain.IsChecked == true
                && ui_chbPrivacyPolicyMain.IsChecked == true
                && ui_chbQuavilorAccountTcMain.IsChecked == true)
            {
                errorTextBlocks[ErrorMode.TermsAndConditions].Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The Tag picks the panel that slides in: "Apps", "Policy" or "Account". A Tag must be
        /// set, because ToString is called on it. A disabled panel text box cancels the click. With
        /// an unmatched Tag no panel moves, but the main controls are still disabled.
        /// </summary>
        private void TermsAndConditions_Click(object sender, RoutedEventArgs e)
        {
            Button chBox = sender as Button;
            if (chBox.Tag.ToString().Equals("Apps"))
            {
                if (ui_tbxTermsNConditions.IsEnabled == false)
                {
                    return;
                }
                DoSlidingAnimation(ui_bdrSliding, true);
            }
            else if (chBox.Tag.ToString().Equals("Policy"))
            {
                if (ui_tbxPrivacyPolicy.IsEnabled == false)
                {
                    return;
                }
                DoSlidingAnimation(ui_bdrPrivacyPolicySliding, true);
            }
            else if (chBox.Tag.ToString().Equals("Account"))
            {
                if (ui_tbxAccountTC.IsEnabled == false)
                {
                    return;
                }
                DoSlidingAnimation(ui_bdrAccountSliding, true);
            }
            // The main checkboxes and links stay disabled while a panel is open; SlideClose_Click,
            // or ticking the box inside the panel, re-enables them through Enable.
            ui_tbkDescription.IsEnabled = false;
            ui_hplTermsAndConditions.IsEnabled = false;
            ui_chbQuavilorAppsTcMain.IsEnabled = false;
            ui_chbPrivacyPolicyMain.IsEnabled = false;
            ui_chbQuavilorAccountTcMain.IsEnabled = false;
            ui_hplTermsAndConditions.IsEnabled = false;
            ui_hplPrivacyPolicyMain.IsEnabled = false;
            ui_hplQuavilorAccount.IsEnabled = false;
            ui_chbHolettoMain.IsEnabled = false;
            ui_chbPresto.IsEnabled = false;
            ui_grdTermsAndConditions.Visibility = Visibility.Visible;
            // Carries the panel checkbox state over to the matching main checkbox.
            ui_chbQuavilorAppsTcMain.IsChecked = ui_chbTermsAndConditions.IsChecked;
        }

        /// <summary>
        /// Opens the information panel unless its text box is disabled, and locks the main controls
        /// until Enable runs.
        /// </summary>
        private void Information_Click(object sender, RoutedEventArgs e)
        {
            if (ui_tbxItalyInformationContent.IsEnabled == false)
            {
                return;
            }
            DoSlidingAnimation(ui_bdrItInforSliding, true);
            ui_tbkDescription.IsEnabled = false;
            ui_btnHoletto.IsEnabled = false;
            ui_chbHolettoMain.IsEnabled = false;
            ui_chbPresto.IsEnabled = false;
            ui_chbQuavilorAppsTcMain.IsEnabled = false;
            ui_chbPrivacyPolicyMain.IsEnabled = false;
            ui_chbQuavilorAccountTcMain.IsEnabled = false;
            ui_hplTermsAndConditions.IsEnabled = false;
            ui_hplPrivacyPolicyMain.IsEnabled = false;
            ui_hplQuavilorAccount.IsEnabled = false;
            ui_grdItInfor.Visibility = Visibility.Visible;
            // Carries the in-panel checkbox state over to ui_chbHolettoMain.
            ui_chbHolettoMain.IsChecked = ui_chbHolettoLayer.IsChecked;
        }
        /// <summary>
        /// Closes the panel chosen by the same Tag values as TermsAndConditions_Click; Enable runs
        /// even when no Tag matches.
        /// </summary>
        private void SlideClose_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn.Tag.ToString().Equals("Apps"))
            {
                DoSlidingAnimation(this.ui_bdrSliding, false);
            }
            else if (btn.Tag.ToString().Equals("Policy"))
            {
                DoSlidingAnimation(this.ui_bdrPrivacyPolicySliding, false);
            }
            else if (btn.Tag.ToString().Equals("Account"))
            {
                DoSlidingAnimation(this.ui_bdrAccountSliding, false);
            }
            Enable();
        }
        /// <summary>
        /// Closes the information panel and unlocks the main controls.
        /// </summary>
        private void ItalyInforSlideClose_Click(object sender, RoutedEventArgs e)
        {
            DoSlidingAnimation(this.ui_bdrItInforSliding, false);
            Enable();
        }
        /// <summary>
        /// Ticking the information checkbox closes its panel, just as the close button does.
        /// </summary>
        private void ItalyInformation_Checked(object sender, RoutedEventArgs e)
        {
            DoSlidingAnimation(this.ui_bdrItInforSliding, false);
            Enable();
        }
        /// <summary>
        /// Restores the white background that Open_Completed greyed and re-enables the controls the
        /// open handlers disabled; Confirm and Cancel come back through Close_Completed instead.
        /// </summary>
        private void Enable()
        {
            ui_bdrSignUp.Background = new SolidColorBrush(Color.FromRgb(0xFF, 0xFF, 0xFF));
            ui_hplTermsAndConditions.IsEnabled = true;
            ui_btnHoletto.IsEnabled = true;
            ui_tbkDescription.IsEnabled = true;
            ui_chbHolettoMain.IsEnabled = true;
            ui_chbPresto.IsEnabled = true;
            ui_chbQuavilorAppsTcMain.IsEnabled = true;
            ui_chbPrivacyPolicyMain.IsEnabled = true;
            ui_chbQuavilorAccountTcMain.IsEnabled = true;
            ui_hplTermsAndConditions.IsEnabled = true;
            ui_hplPrivacyPolicyMain.IsEnabled = true;
            ui_hplQuavilorAccount.IsEnabled = true;
        }
        /// <summary>
        /// Opening animates Margin to zero and closing animates it to a left margin of openLength,
        /// both over timeLength. For example, a close moves the panel from 0 to 600 units of left
        /// margin in 500 ms. The matching Completed handler is attached to the storyboard from
        /// AnimationManager before DoAnimation is called.
        /// </summary>
        private void DoSlidingAnimation(object obj, bool isOpen)
        {
            Storyboard board;
            FrameworkElement sliding = obj as FrameworkElement;
            board = AnimationManager.GetCurrentStoryBoard();
            if (isOpen)
            {
                AnimationManager.SetThicknessAnimation(new Thickness(0, 0, 0, 0), TimeSpan.FromMilliseconds(timeLength));
                board.Completed += Open_Completed;
            }
            else
            {
                AnimationManager.SetThicknessAnimation(new Thickness(openLength, 0, 0, 0), TimeSpan.FromMilliseconds(timeLength));
                board.Completed += Close_Completed;
            }
            AnimationManager.DoAnimation(0, sliding, FrameworkElement.MarginProperty);
        }
        /// <summary>
        /// Once a panel is fully open, the form behind it is greyed and Confirm and Cancel are
        /// disabled; the handler then unsubscribes from the clock that raised it.
        /// </summary>
        private void Open_Completed(object sender, EventArgs e)
        {
            ClockGroup group = (ClockGroup)sender;
            ui_bdrSignUp.Background = new SolidColorBrush(Color.FromRgb(0xEE, 0xEE, 0xEE));
            ui_btnConfirm.IsEnabled = false;
            ui_btnCancel.IsEnabled = false;
            
            group.Completed -= Open_Completed;
        }

        /// <summary>
        /// Re-enables Confirm and Cancel once a panel has fully closed, then unsubscribes from the
        /// clock that raised it.
        /// </summary>
        private void Close_Completed(object sender, EventArgs e)
        {
            ClockGroup group = (ClockGroup)sender;

            ui_btnConfirm.IsEnabled = true;
            ui_btnCancel.IsEnabled = true;

            group.Completed -= Close_Completed;
        }

        /// <summary>
        /// IsChecked.Value throws InvalidOperationException when a checkbox is indeterminate, so
        /// all checkboxes read this way must stay two-state.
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

        private bool CheckItalyInformationConditions()
        {
            return ui_chbHolettoMain.IsChecked.Value;
        }

        private bool CheckItalyPrestoConditions()
        {
            return ui_chbPresto.IsChecked.Value;
        }
        #endregion


        /// <summary>
        /// Ticking the box inside a panel closes that panel, chosen by the same Tag values, and
        /// re-enables the main controls through Enable.
        /// </summary>
        private void TermsAndConditions_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox chBox = sender as CheckBox;
            if (chBox.Tag.ToString().Equals("Apps"))
            {
                DoSlidingAnimation(this.ui_bdrSliding, false);
            }
            else if (chBox.Tag.ToString().Equals("Policy"))
            {
                DoSlidingAnimation(this.ui_bdrPrivacyPolicySliding, false);
            }
            else if (chBox.Tag.ToString().Equals("Account"))
            {
                DoSlidingAnimation(this.ui_bdrAccountSliding, false);
            }
            Enable();
        }
        #endregion
    }
}
