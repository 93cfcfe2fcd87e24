/*
 * Backs a popup form that recommends a product to someone by email. The constructor fills in the
 * product, the description and the sender address from the incoming args. The send command
 * validates the fields, then issues a recommendEmail service request. That request's callback
 * opens a confirmation popup and closes this one when the result code is "0". A validation failure
 * sets a message text, makes one of four message areas visible and restarts a shared three-second
 * timer that later hides all of them. A pending flag keeps a second request from starting while
 * one is in flight.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using System.Windows.Threading;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;


namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public sealed class EmailRecommendedViewModel : LayerPopupViewModelBase
    {
        #region Members

        private string _description = string.Empty;

        private string _senderEmail = string.Empty;

        private string _receivedEmailAddress = string.Empty;

        private string _senderName = string.Empty;

        private string _optionalMessage = string.Empty;

        private string _emptyMessage = string.Empty;

        private string _emailErrorMessage = string.Empty;

        private string _senderNameMessage = string.Empty;

        private string _optionalErrorMessage = string.Empty;

        /// <summary>
        /// One timer serves all four message areas. Each new error restarts it, so the messages
        /// hide three seconds after the most recent error, not after the first.
        /// </summary>
        private DispatcherTimer _timer = new DispatcherTimer();

        /// <summary>
        /// The four visibility fields start collapsed. StartVisibility is the only place that makes
        /// them Visible, and _timer_Tick collapses all of them together.
        /// </summary>
        private Visibility _emptyMessageVisible = Visibility.Collapsed;

        private Visibility _emailerrorMessageVisible = Visibility.Collapsed;

        private Visibility _senderNameMessageVisible = Visibility.Collapsed;

        private Visibility _optionalErrorMessageVisible = Visibility.Collapsed;

        /// <summary>
        /// Set when a send starts and cleared only in CallbackRecommendEmail, so further clicks are
        /// ignored until the service response has been handled.
        /// </summary>
        private bool _isSendEmailClick = false;

        private ICommand _sendEmailCommand;

        private ICommand _cancelCommand;

        private Product _sendProduct;

        #endregion
        #region Properities

        /// <summary>
        /// Created on first read and then cached, so every binding gets the same command instance.
        /// CancelCommand follows the same pattern.
        /// </summary>
        public ICommand SendEmailCommand
        {
            get
            {
                if (_sendEmailCommand == null)
                {
                    _sendEmailCommand = new RelayCommand((param) => OnSendEmailProcess(param));
                }
                return _sendEmailCommand;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new RelayCommand((param) => OnCancelProcess(param));
                }
                return _cancelCommand;
            }
        }

        public Product SendProduct
        {
            get { return _sendProduct; }
            set
            {
                _sendProduct = value;
                OnPropertyChanged("SendProduct");
            }
        }

        public string ReceivedEmailAddress
        {
            get { return _receivedEmailAddress; }
            set
            {
                _receivedEmailAddress = value;
                OnPropertyChanged("ReceivedEmailAddress");
            }
        }

        public string SenderEmail
        {
            get { return _senderEmail; }
            set
            {
                _senderEmail = value;
                OnPropertyChanged("SenderEmail");
            }
        }

        public string SenderName
        {
            get { return _senderName; }
            set
            {
                _senderName = value;
                OnPropertyChanged("SenderName");
            }
        }

        public string OptionalMessage
        {
            get { return _optionalMessage; }
            set
            {
                _optionalMessage = value;
                OnPropertyChanged("SenderName");
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        public string EmailErrorMessage
        {
            get { return _emailErrorMessage; }
            set
            {
                _emailErrorMessage = value;
                OnPropertyChanged("EmailErrorMessage");
            }
        }

        public string SenderNameMessage
        {
            get { return _senderNameMessage; }
            set
            {
                _senderNameMessage = value;
                OnPropertyChanged("SenderNameMessage");
            }
        }

        public string OptionalErrorMessage
        {
            get { return _optionalErrorMessage; }
            set
            {
                _optionalErrorMessage = value;
                OnPropertyChanged("OptionalErrorMessage");
            }
        }

        public string EmptyMessage
        {
            get { return _emptyMessage; }
            set
            {
                _emptyMessage = value;
                OnPropertyChanged("EmptyMessage");
            }
        }

        public Visibility EmailErrorMessageVisible
        {
            get { return _emailerrorMessageVisible; }
            set
            {
                _emailerrorMessageVisible = value;
                OnPropertyChanged("EmailErrorMessageVisible");
            }
        }

        public Visibility SenderNameMessageVisible
        {
            get { return _senderNameMessageVisible; }
            set
            {
                _senderNameMessageVisible = value;
                OnPropertyChanged("SenderNameMessageVisible");
            }
        }

        public Visibility OptionalErrorMessageVisible
        {
            get { return _optionalErrorMessageVisible; }
            set
            {
                _optionalErrorMessageVisible = value;
                OnPropertyChanged("OptionalErrorMessageVisible");
            }
        }

        public Visibility EmptyMessageVisible
        {
            get { return _emptyMessageVisible; }
            set
            {
                _emptyMessageVisible = value;
                OnPropertyChanged("EmptyMessageVisible");
            }
        }

        #endregion
        #region Constructor

        /// <summary>
        /// The fields are filled and InitTimer is called only when args is an
        /// AStoreEmailRecommendArgs and Manager is set. Otherwise every text keeps its empty
        /// default.
        /// </summary>
        public EmailRecommendedViewModel(AStoreManagedArgs args)
        {
            this.LayerPopupTitle = StringResource.AQuavilorApps236;
            AStoreEmailRecommendArgs emailRecomm = args as AStoreEmailRecommendArgs;
            if (emailRecomm != null && Manager != null)
            {
                SendProduct = emailRecomm.SendProduct;
                Description = emailRecomm.Description;
                // The sender address comes from the manager's current account rather than from the
                // args, and the remaining inputs start blank.
                SenderEmail = Manager.CurrentEMailID;
                ReceivedEmailAddress = string.Empty;
                OptionalMessage = string.Empty;
                SenderName = string.Empty;
                InitTimer();
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Hooks up the tick handler and a three-second interval but leaves the timer stopped. Only
        /// StartVisibility starts it.
        /// </summary>
        private void InitTimer()
        {
            _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Interval = new TimeSpan(0, 0, 3);
            _timer.IsEnabled = true;
            _timer.Stop();
        }

        /// <summary>
        /// Collapses all four message areas, whichever one was shown, then stops the timer so it
        /// fires once per countdown.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            EmailErrorMessageVisible = Visibility.Collapsed;
            SenderNameMessageVisible = Visibility.Collapsed;
            OptionalErrorMessageVisible = Visibility.Collapsed;
            EmptyMessageVisible = Visibility.Collapsed;
            _timer.Stop();
        }

        #endregion
        #region CallBackHandlers

        /// <summary>
        /// Handles the recommendEmail response by reading the root's resultCode element. A null
        /// document throws on xDoc.Root, and that exception is caught and logged like any parse
        /// failure. Whatever the outcome, loading ends and the pending flag is cleared so the user
        /// can send again.
        /// </summary>
        private void CallbackRecommendEmail(int requestID, XDocument xDoc, object obj)
        {
            string resultCode = string.Empty;
            try
            {
                resultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");
                switch (resultCode)
                {
                    case "0":
                        // The confirmation popup, which carries the receiver address, is queued at
                        // background priority on the current thread's dispatcher rather than
                        // opened inline.
                        Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, (Action)delegate()
                        {
                            AStoreSimpleArgs smapleArgs = new AStoreSimpleArgs(ReceivedEmailAddress);
                            OpenLayerPopup(LayerPopupName.EmailMessageBox, smapleArgs);
                        });
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[EmailRecommendedViewModel] An unhandled resultCode for recommendEmail.as - resultCode : {0}",
                            resultCode));
                        break;
                }
            }
            catch (Exception e)
            {
                AStoreLogger.Error("[EmailRecommendedViewModel] An exception has occurred while parse response of recommendEmail.as!", e);
            }

            IsLoading = false;
            _isSendEmailClick = false;

            // resultCode is still empty if reading it threw, so a failed parse never closes the
            // popup.
            if (resultCode == "0")
            {
                Close(null);
            }
        }

        #endregion
        #region EventHandler

        /// <summary>
        /// Runs field validation first, which also normalises the receiver and the sender name in
        /// place. If no request is pending, it sets the pending flag and the loading state, checks
        /// both the receiver and the sender addresses, and sends the request with trimmed values.
        /// </summary>
        private void OnSendEmailProcess(object param)
        {
            if (CheckFieldsValidation() == false)
            {
                return;
            }

            if (!_isSendEmailClick)
            {
                _isSendEmailClick = true;
                this.IsLoading = true;

                // The sender address is checked only here, not in CheckFieldsValidation. When this
                // check fails, no message area is shown; only loading is turned off.
                if (AStoreFieldValidUtil.CheckEmailValidation(this.ReceivedEmailAddress) == true &&
                    AStoreFieldValidUtil.CheckEmailValidation(this.SenderEmail) == true)
                {
                    // SendProduct must be set because its ProductID goes into the request. The
                    // sender address itself is not part of these args.
                    AStoreRecommendEmailRequestArgs sendEmailArg =
                        new AStoreRecommendEmailRequestArgs(
                            this.ReceivedEmailAddress.Trim(), this.SendProduct.ProductID, this.SenderName.Trim(),
                            this.OptionalMessage.Trim());
                    RequestJob(AStoreServiceRequest.recommendEmail,
                        new Action<int, XDocument, object>(CallbackRecommendEmail), sendEmailArg);
                }
                else
                {
                    IsLoading = false;
                }
            }
        }

        /// <summary>
        /// Closes with the "close" result, while the success path in the callback passes null.
        /// </summary>
        private void OnCancelProcess(object param)
        {
            Close("close");
        }

        #endregion
        #region SubMethods

        /// <summary>
        /// Stopping before starting restarts the countdown from the latest error. For example, an
        /// empty-field error at 0 s and an email error at 2 s leave both messages showing until 5
        /// s, when one tick hides both. An unknown type shows nothing but still restarts the timer.
        /// </summary>
        private void StartVisibility(EmailRecommendErrorMsgPropType type)
        {
            _timer.Stop();
            switch (type)
            {
                case EmailRecommendErrorMsgPropType.EMailErrMsg:
                    EmailErrorMessageVisible = Visibility.Visible;
                    break;
                case EmailRecommendErrorMsgPropType.SenderNameErrMsg:
                    SenderNameMessageVisible = Visibility.Visible;
                    break;
                case EmailRecommendErrorMsgPropType.OptMsgErrMsg:
                    OptionalErrorMessageVisible = Visibility.Visible;
                    break;
                case EmailRecommendErrorMsgPropType.RequiredFieldErrMsg:
                    EmptyMessageVisible = Visibility.Visible;
                    break;
                default:
                    break;
            }
            _timer.Start();
        }

        /// <summary>
        /// Checks in a fixed order: both required fields non-empty, then the receiver address
        /// format, then prohibited text in the sender name, then in the optional message. The first
        /// failure sets its message text, shows it and returns false, so only one new error appears
        /// per click. The lowercased, trimmed receiver and the trimmed sender name are written back
        /// through their properties, so the form shows the normalised text even when validation
        /// fails. The optional message is trimmed only for its check and is not stored back.
        /// </summary>
        private bool CheckFieldsValidation()
        {
            string receiver = this.ReceivedEmailAddress = this.ReceivedEmailAddress.ToLowerInvariant().Trim();
            string senderName = this.SenderName = this.SenderName.Trim();

            if (string.IsNullOrEmpty(receiver) || string.IsNullOrEmpty(senderName))
            {
                EmptyMessage = StringResource.AQuavilorApps291;
                StartVisibility(EmailRecommendErrorMsgPropType.RequiredFieldErrMsg);
                return false;
            }

            // Email
            if (AStoreFieldValidUtil.CheckEmailValidation(receiver) == false)
            {
                EmailErrorMessage = StringResource.InvalidEmail;
                StartVisibility(EmailRecommendErrorMsgPropType.EMailErrMsg);
                return false;
            }

            // Sender Name
            if (AStoreFieldValidUtil.IsContainProhibitString(senderName))
            {
                SenderNameMessage = StringResource.AQuavilorApps310;
                StartVisibility(EmailRecommendErrorMsgPropType.SenderNameErrMsg);
                return false;
            }

            // Optional message
            if (AStoreFieldValidUtil.IsContainProhibitString(OptionalMessage.Trim()))
            {
                OptionalErrorMessage = StringResource.AQuavilorApps311;
                StartVisibility(EmailRecommendErrorMsgPropType.OptMsgErrMsg);
                return false;
            }

            return true;
        }
        #endregion
    }
}
