/*
 * Shows the disclaimer popup and sends the user's decision. Each constructor sets the title, marks
 * the text as not loaded, and requests the disclaimer from WebDataEngine with a galsaren query,
 * passing OnModelLoaded as the callback. A successful reply fills TermsAndConditions, while a bad
 * result code, missing text or parse failure shows an error popup, closes the popup and reports
 * false. Confirm reports the agreement checkbox, and Cancel and other string-parameter closes
 * report false, so each of these paths sends one CheckDisclaimer job.
 */
using System;
using System.Security;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    /// <summary>
    /// Layer popup that fetches the disclaimer text for the current GALSAREN and reports the user's
    /// answer through the CheckDisclaimer job.
    /// </summary>
    public class TermsNConditionsViewModel : LayerPopupViewModelBase
    {
        #region Private Members
        private ICommand _confirmCommand;
        private ICommand _cancelCommand;
        private string _termsAndConditions;
        private bool _isCheckedAgreement;
        /// <summary>
        /// Stays false until a disclaimer text has been received and stored.
        /// </summary>
        private bool _isLoaded;
        /// <summary>
        /// True only for DisclaimerType.VersionUpdated; it also selects the popup title.
        /// </summary>
        private bool _isUpdateVersion;
        private Visibility _isLoadingControlVisibility;
        #endregion

        #region Properties

        public ICommand ConfirmCommand
        {
            get
            {
                if(_confirmCommand == null)
                {
                    _confirmCommand = new RelayCommand((param) => OnConfirmCommand());
                }

                return _confirmCommand;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                if(_cancelCommand == null)
                {
                    _cancelCommand = new RelayCommand((param) => OnCancelCommand());
                }

                return _cancelCommand;
            }
        }

        public string TermsAndConditions
        {
            get
            {
                return _termsAndConditions;
            }
            set
            {
                _termsAndConditions = value;
                OnPropertyChanged("TermsAndConditions");
            }               
        }

        public bool IsCheckedAgreement
        {
            get
            {
                return _isCheckedAgreement;
            }
            set
            {
                _isCheckedAgreement = value;
                OnPropertyChanged("IsCheckedAgreement");
            }                
        }
        public bool IsLoaded
        {
            get
            {
                return _isLoaded;
            }
            set
            {
                _isLoaded = value;
                OnPropertyChanged("IsLoaded");
            }
        }

        public bool IsUpdateVersion
        {
            get
            {
                return _isUpdateVersion;
            }
            set
            {
                _isUpdateVersion = value;
                OnPropertyChanged("IsUpdateVersion");
            }
        }

        public Visibility IsLoadingControlVisibility
        {
            get
            {
                return _isLoadingControlVisibility;
            }
            set
            {
                _isLoadingControlVisibility = value;
                OnPropertyChanged("IsLoadingControlVisibility");
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Requests the disclaimer for the manager's current GALSAREN but leaves IsUpdateVersion
        /// false and does not set the loading-control visibility.
        /// </summary>
        public TermsNConditionsViewModel()
        {
            this.LayerPopupTitle = StringResource.CDisclaimerTitle;

            this.IsLoaded = false;
            
            ManagedViewModelBase.Manager.WebDataEngine.Request(AStoreServiceRequest.disclaimer, OnModelLoaded,
                            string.Format(@"?galsaren={0}", ManagedViewModelBase.Manager.CurrentGALSAREN));
        }

        /// <summary>
        /// Uses the manager's current GALSAREN as the galsaren value.
        /// </summary>
        public TermsNConditionsViewModel(DisclaimerType checkType)
            : this(checkType, ManagedViewModelBase.Manager.CurrentGALSAREN)
        {
        }

        /// <summary>
        /// The disclaimer of the store galsaren.
        /// </summary>
        public TermsNConditionsViewModel(DisclaimerType checkType, string galsaren)
        {
            // Only VersionUpdated sets the update flag; UnChecked and any other value fall through
            // to false.
            switch (checkType)
            {               
                case DisclaimerType.VersionUpdated:
                    this.IsUpdateVersion = true;
                    break;
                case DisclaimerType.UnChecked:
                default:
                    this.IsUpdateVersion = false;
                    break;
            }

            if(this.IsUpdateVersion)
            {
                this.LayerPopupTitle = StringResource.AQuavilorApps170;
            }
            else
            {
                this.LayerPopupTitle = StringResource.CDisclaimerTitle;
            }

            this.IsLoaded = false;
            this.IsLoadingControlVisibility = Visibility.Visible;

            // The response arrives through OnModelLoaded; the galsaren value is formatted straight
            // into the query, so "X1" gives "?galsaren=X1".
            ManagedViewModelBase.Manager.WebDataEngine.Request(AStoreServiceRequest.disclaimer, OnModelLoaded,
                            string.Format(@"?galsaren={0}", galsaren));
        }
        #endregion

        /// <summary>
        /// A non-empty string parameter, as passed by Cancel, closes the popup as a refusal and
        /// reports false. The error paths pass null, so they report false themselves and the report
        /// is not made twice.
        /// </summary>
        protected override void Close(object param)
        {
            string check = param as string;

            if(string.IsNullOrEmpty(check) == false)
            {
                // no command is activated
                DisclaimerProcess(false);
            }    
            base.Close(param);
        }

        private void OnModelLoaded(int requestID, XDocument xDoc)
        {
            string strResultCode = string.Empty;
            string strDisclaimer = string.Empty;            
            try
            {
                // A resultCode of "0" is the only success; any other code shows a network error
                // with that code, closes the popup and reports false.
                strResultCode = AStoreXmlUtil.GetElementValue(xDoc.Root, "resultCode");

                switch(strResultCode)
                {
                    case "0":
                        strDisclaimer = AStoreXmlUtil.GetElementValue(xDoc.Root, "singleStringValue");

                        // A success response without singleStringValue is handled as an error like
                        // the others.
                        if(strDisclaimer == null)
                        {
                            AStoreLogger.Error("[TermsNConditionsViewModel] Disclaimer string is null!");
                            ManagedViewModelBase.Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
                            Close(null);

                            DisclaimerProcess(false);
                            return;
                        }
                        // The text is stored before IsLoaded becomes true and the loading control
                        // is hidden.
                        this.TermsAndConditions = strDisclaimer;
                        this.IsLoaded = true;
                        this.IsLoadingControlVisibility = Visibility.Collapsed;
                        break;
                    default:
                        AStoreLogger.Error(string.Format("[TermsNConditionsViewModel] An unhandled resultCode for disclaimer.as - resultCode : {0}", strResultCode));
                        ManagedViewModelBase.Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkErrorWithCode, new AStoreSimpleArgs(strResultCode));
                        Close(null);
                        DisclaimerProcess(false);
                        break;
                }
            }
            catch(Exception exception)
            {
                // Any parse failure, including a null document, takes the same error path:
                // message, close, report false.
                AStoreLogger.Error("[TermsNConditionsViewModel] An exception has occurred while parse response of disclaimer.as!", exception);
                ManagedViewModelBase.Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.NetworkError);
                Close(null);
                DisclaimerProcess(false);
            }
        }
        private void OnConfirmCommand()
        {          
            // Reports the checkbox state, so confirming without ticking the agreement sends false;
            // base.Close is called directly, skipping the override, so no second report is made.
            DisclaimerProcess(this.IsCheckedAgreement);
            base.Close(null);
        }

        private void OnCancelCommand()
        {
            // Closing with a non-empty string makes the Close override report a refusal.
            Close("close");
        }

        private void DisclaimerProcess(bool isConfirm)
        {            
            // Every outcome ends here: the bool is wrapped in AStoreSimpleArgs and sent as a
            // CheckDisclaimer job.
            AStoreSimpleArgs simpleArgs = new AStoreSimpleArgs(isConfirm);

            DoJob(AStoreManagerJob.CheckDisclaimer, simpleArgs);
        }
    }
}
