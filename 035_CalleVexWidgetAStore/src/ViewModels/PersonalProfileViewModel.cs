/*
 * Backs the personal profile page. It keeps the loaded member profile, exposes the profile's
 * easy-buy and prepaid flags as booleans, and turns UI commands into navigation, popups and a
 * delete job. The profile arrives through OnModelLoaded, which accepts only a memberProfile reply
 * whose request ID matches this page's request. Both credit card commands open the same
 * card-setting popup, using the PG URI passed as the command parameter. Deleting easy-buy asks for
 * confirmation, starts a job, and clears the easy-buy flag when the job's XML reply has result
 * code 0.
 */
namespace CalleVex.Widget.AStore.ViewModels
{
    using System;
    using CalleVex.Widget.AStore.Models;
    using CalleVex.Widget.AStore.Controllers;
    using System.Windows.Input;
    using CalleVex.UI.Common;
    using CalleVex.Widget.AStore.Controllers.Utils;
    using System.Windows;
    using System.Xml.Linq;
    using static CalleVex.Widget.AStore.Models.CommonResource;

    public class PersonalProfileViewModel : PageViewModelBase
    {
        #region Fields

        private RelayCommand _moveProfileModifyCommand;

        private RelayCommand _creditCardSettingCommand;

        private RelayCommand _editCreditCardSettingCommand;

        private RelayCommand _easyBuySettingDeleteCommand;

        private RelayCommand _prePaidCardSettingCommand;

        private MemberProfile _memberProfile;

        /// <summary>
        /// Set once a delete job has been accepted, and cleared in CheckResetEasyBuySetting's
        /// finally block. While it is set, further delete clicks are ignored, so a second request
        /// is not started before the reply arrives.
        /// </summary>
        private bool _isEasyBuySettingDeleteClick = false;

        #endregion        

        #region Properties

        public ICommand MoveProfileModifyCommand
        {
            get
            {
                // Each command is created on first read and then cached, so every binding that
                // reads the property gets the same instance.
                if (this._moveProfileModifyCommand == null)
                {
                    this._moveProfileModifyCommand = new RelayCommand(param => this.OnMoveProfileModify(param));
                }
                return this._moveProfileModifyCommand;
            }
        }

        public ICommand CreditCardSettingCommand
        {
            get
            {
                if (this._creditCardSettingCommand == null)                
                {
                    this._creditCardSettingCommand = new RelayCommand(param => this.OnCreditCardSetting(param));
                }
                return this._creditCardSettingCommand;
            }
        }

        public ICommand EditCreditCardSettingCommand
        {
            get
            {
                if (this._editCreditCardSettingCommand == null)
                {
                    this._editCreditCardSettingCommand = new RelayCommand(param => this.OnEditCreditCardSetting(param));
                }
                return this._editCreditCardSettingCommand;
            }
        }

        public ICommand EasyBuySettingDeleteCommand
        {
            get
            {
                if (this._easyBuySettingDeleteCommand == null)
                {
                    this._easyBuySettingDeleteCommand = new RelayCommand(param => this.OnEasyBuySettingDelete(param));
                }
                return this._easyBuySettingDeleteCommand;
            }
        }

        public ICommand PrePaidCardSettingCommand
        {
            get
            {
                if (this._prePaidCardSettingCommand == null)
                {
                    this._prePaidCardSettingCommand = new RelayCommand(param => OnPrePaidCardSetting(param));
                }
                return this._prePaidCardSettingCommand;
            }
        }

        public MemberProfile MemberProfile
        {
            get
            {
                return this._memberProfile;
            }
            set
            {
                this._memberProfile = value;
                // The two flag properties are derived from the profile, so their change is raised
                // here as well. Without this, bound views would keep showing the previous
                // profile's flags.
                this.OnPropertyChanged("MemberProfile");
                this.OnPropertyChanged("IsEasyBuySetting");
                this.OnPropertyChanged("IsEasyBuyPrePaidSetting");
            }
        }

        /// <summary>
        /// The getter reads MemberProfile.EasyBuyYN. Setting the value writes "true" or
        /// "false" into MemberProfile.EasyBuyYN and raises MemberProfile, so MemberProfile must be
        /// non-null.
        /// </summary>
        public bool IsEasyBuySetting
        {
            get
            {
                // A null profile reads as false. So does any EasyBuyYN other than a
                // case-insensitive "true", for example "Y", "TRUE " or null.
                return this.MemberProfile != null && string.Equals(this.MemberProfile.EasyBuyYN, "true", StringComparison.OrdinalIgnoreCase);
            }
            set
            {
                MemberProfile.EasyBuyYN = value ? "true" : "false";
                this.OnPropertyChanged("MemberProfile");
                this.OnPropertyChanged("IsEasyBuySetting");
            }
        }

        public bool IsEasyBuyPrePaidSetting
        {
            get
            {
                // Uses the same rule as IsEasyBuySetting, but over PpcYN. Like that setter, this
                // setter writes through MemberProfile and needs a non-null profile.
                return this.MemberProfile != null && string.Equals(this.MemberProfile.PpcYN, "true", StringComparison.OrdinalIgnoreCase);
            }
            set
            {
                MemberProfile.PpcYN = value ? "true" : "false";
                this.OnPropertyChanged("MemberProfile");
                this.OnPropertyChanged("IsEasyBuyPrePaidSetting");
            }
        }
        #endregion  

        #region Constructor
        /// <summary>
        /// Only stores the request arguments. Nothing is requested here.
        /// </summary>
        public PersonalProfileViewModel(AStoreRequestArgs args)
        {            
            this._currentArgument = args;            
        }
        #endregion

        #region Event Handlers

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Replies for another service, another model type or another request ID (such as a
            // stale reply) are dropped, and the base handler is not called for them.
            if (e.ServiceType == AStoreServiceRequest.memberProfile &&
                e.Model is MemberProfile  &&
                e.RequestID == this._requestID)
            {
                // The profile is assigned before the base handler runs, so its property-change
                // notifications go out first.
                this.MemberProfile = e.Model as MemberProfile;                
                base.OnModelLoaded(sender, e);                
            }
        }
        #endregion

        #region Methods

        private void OnMoveProfileModify(object param)
        {
            // The command parameter must be the MemberProfile itself. A null parameter, or one of
            // any other type, does nothing.
            MemberProfile memberProfile = param as MemberProfile;

            if (memberProfile != null)
            {
                this.DoJob(AStoreManagerJob.NavigateProfileModify, new MemberProfileModifyArgs(memberProfile, null));
            }
        }

        private void OnCreditCardSetting(object param)
        {
            // The parameter must be the PG URI as a string. A null, empty or non-string parameter
            // is logged and shown as a network error instead of opening the popup.
            string pgUri = param as string;

            if (!String.IsNullOrEmpty(pgUri))
            {
                this.EditCreditCardInfo(pgUri);
            }
            else
            {
                AStoreLogger.Error("PG Uri is Null or Empty.");
                this.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
            }
        }

        private void OnEditCreditCardSetting(object param)
        {
            // Handled exactly like OnCreditCardSetting.
            string pgUri = param as string;

            if (!String.IsNullOrEmpty(pgUri))
            {
                this.EditCreditCardInfo(pgUri);
            }
            else
            {
                AStoreLogger.Error("PG Uri is Null or Empty.");
                this.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
            }
        }

        private void OnEasyBuySettingDelete(object param)
        {
            // Drops clicks while an accepted delete request is still waiting for its reply.
            if (this._isEasyBuySettingDeleteClick) return;

            // Nothing is sent unless the user confirms with OK.
            if (this.MessageBoxPopup(AStoreMessageBoxNormal.ConfirmDeleteEasyBuy) == MessageBoxResult.OK)
            {
                // CheckResetEasyBuySetting is passed as the reply callback. The guard flag is set
                // only when the job result is RequestOK, so a rejected job leaves further clicks
                // possible.
                AStoreJobResultArgs jobResultArgs = this.DoJob(AStoreManagerJob.DeleteEasyBuySetting, new AStoreRequestArgs(), this.CheckResetEasyBuySetting);

                if (jobResultArgs.JobResult == AStoreJobResult.RequestOK)
                {
                    this._isEasyBuySettingDeleteClick = true;
                }
            }
        }

        private void CheckResetEasyBuySetting(int requestID, XDocument xDoc)
        {
            try
            {
                // Only a resultCode element equal to "0" counts as success. Any other code throws
                // on purpose, and a missing root or element throws NullReferenceException. Both
                // cases end in the catch, which logs the error and shows a network error.
                if (xDoc.Root.Element("resultCode").Value.Equals("0"))
                {
                    // Going through the property writes "false" into the profile and raises the
                    // change, so the easy-buy view updates.
                    this.IsEasyBuySetting = false;
                    return;
                }
                else
                {
                    throw new Exception("failed to parse the result code.");
                }
            }
            catch (Exception ex)
            {
                AStoreLogger.Error(string.Format("{0} : {1}", ex.Message, ex.StackTrace));
                this.MessageBoxPopup(AStoreMessageBoxNormal.NetworkError);
            }
            finally
            {
                // Runs after success and after failure alike, so delete clicks are accepted again
                // after every reply.
                this._isEasyBuySettingDeleteClick = false;
            }
        } 

        private void EditCreditCardInfo(string pgUri)
        {
            AStoreUrlArgs args = new AStoreUrlArgs(pgUri);
            // The popup gets a reference to this view model through its arguments.
            args.MemberProfileVM = this;
            this.Popup(PopupName.CardSetting, args);
        }

        private void OnPrePaidCardSetting(object param)
        {           
            // There is no payload object: the view model reference is the only data handed over.
            // This popup is opened through the static manager rather than this.Popup.
            AStoreObjectArgs args = new AStoreObjectArgs(null);
            args.TempRefPersonalProfileVM = this;
            ManagedViewModelBase.Manager.Popup(PopupName.PrePaidCardSetting, args);
        }
        #endregion
    }
}
