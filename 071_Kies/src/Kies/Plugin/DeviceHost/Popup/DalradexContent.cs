/*
 * View model for one row of the backup popup, holding a content type, a BackupState and check,
 * existence and visibility flags. Setting BnrState stores a localized label for the state and
 * switches ProGressAniMation on only for Transfer, off for every other state. It then raises a
 * change notification. IsVisible is derived from IsVisibleItem, so setting that flag notifies both
 * names.
 */
using System.Windows;
using Kies.Interface.Framework;
using Kies.Locale.Resources;
using Kies.MVVM;

namespace Kies.Plugin.DeviceHost.Popup
{
    public class DalradexContent : ViewModelBase
    {

        /// <summary>
        /// Drives the progress animation; true only while the state is Transfer.
        /// </summary>
        private bool _bProGressAniMation = false;

        private bool isVisibleItem = false;
        
        private DeviceServiceEnum bnrContentType;
        
        private BackupState bnrState;
        
        private string stateString;
        
        private bool _IsMustBackUp = false;
        
        /// <summary>
        /// Rows start as having data and checked.
        /// </summary>
        private bool isDataExist = true;

        private bool isChecked = true;

        /// <summary>
        /// A new row starts Ready, which sets the standby label and turns the animation off.
        /// </summary>
        public DalradexContent()
        {
            this.BnrState = BackupState.Ready;
        }

        /// <summary>
        /// The state setter runs here too, so the label and animation flag match the given state
        /// from the start.
        /// </summary>
        public DalradexContent(DeviceServiceEnum contentType, BackupState state)
        {
            this.BnRContentType = contentType;
            this.BnrState = state;
        }

        public bool ProGressAniMation
        {
            get 
            {
                return _bProGressAniMation; 
            }
            set
            {
                // Notifies only on a real change, avoiding redundant animation restarts.
                if (_bProGressAniMation != value)
                {
                    _bProGressAniMation = value;
                    this.OnPropertyChanged("ProGressAniMation");
                }
            }
        }

        public BackupState BnrState
        {
            get
            {
                return bnrState;
            }
            set
            {
                // There is no equality check, so assigning the same state again still raises
                // "BnrState".
                bnrState = value;

                // None and Ready share the standby label. Transfer and any state without a case
                // leave the previous label in place.
                switch (value)
                {
                    case BackupState.None:
                        {
                            stateString = Res.MSG_PodcastStandby;
                        }
                        break;

                    case BackupState.Ready:
                        {
                            stateString = Res.MSG_PodcastStandby;
                        }
                        break;

                    case BackupState.Failed:
                        {
                            stateString = Res.MNU_ResultNotTransfer;
                            break;
                        }

                    case BackupState.Success:
                        {
                            stateString = Res.MNU_Success;
                            break;
                        }

                    case BackupState.Cancel:
                        {
                            stateString = Res.MNU_Cancel;
                            break;
                        }
                }

                // Any state other than Transfer stops the animation, including Failed and Cancel.
                if (value == BackupState.Transfer)
                {
                    ProGressAniMation = true;
                }
                else
                {
                    ProGressAniMation = false;
                }

                this.OnPropertyChanged("BnrState");
            }
        }

        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
                // Raises a notification on every assignment, even an unchanged value.
                this.OnPropertyChanged("IsChecked");
            }
        }

        public bool IsDataExist
        {
            get
            {
                return isDataExist;
            }
            set
            {
                isDataExist = value;
                this.OnPropertyChanged("IsDataExist");
            }
        }

        public bool IsVisibleItem
        {
            get
            {
                return isVisibleItem;
            }
            set
            {
                isVisibleItem = value;
                // IsVisible has no setter of its own, so its notification must be raised from
                // here.
                this.OnPropertyChanged("IsVisibleItem");
                this.OnPropertyChanged("IsVisible");
            }
        }

        /// <summary>
        /// Collapsed rather than Hidden, so an invisible row takes no layout space.
        /// </summary>
        public Visibility IsVisible
        {
            get
            {
                return (isVisibleItem ? Visibility.Visible : Visibility.Collapsed);
            }
        }

        public DeviceServiceEnum BnRContentType
        {
            get
            {
                return bnrContentType;
            }
            // This setter raises no notification, so bound views keep the type shown at their last
            // refresh.
            set
            {
                bnrContentType = value;
            }
        }

        public bool IsMustBackUp
        {
            get
            {
                return _IsMustBackUp;
            }
            set
            {
                // Notifies on every assignment, changed or not.
                _IsMustBackUp = value;
                this.OnPropertyChanged("IsMustBackUp");
            }
        }
    }
}
