/*
 * View model for one row of the restore popup, mirroring the backup row but tracking a
 * RestoreState. Setting BnrState to a new value stores a localized label and switches
 * ProGressAniMation on only for Transfer. It then raises a "BnrState" notification. Setting the
 * same state again returns early, so neither the label nor any notification changes. IsVisible is
 * derived from IsVisibleItem, so setting that flag notifies both names.
 */
using System.Windows;
using Kies.Interface.Framework;
using Kies.Locale.Resources;
using Kies.MVVM;

namespace Kies.Plugin.DeviceHost.Popup
{
    public class DalradexRContent : ViewModelBase
    {

        /// <summary>
        /// Drives the progress animation; true only while the state is Transfer.
        /// </summary>
        private bool _bProGressAniMation = false;

        private bool isVisibleItem = false;
        
        private DeviceServiceEnum bnrContentType;
        
        private UI.Util.RestoreState bnrState;
        
        private string stateString;
        
        private bool _IsMustBackUp = false;
        
        /// <summary>
        /// Rows start as having data and checked.
        /// </summary>
        private bool isDataExist = true;

        private bool isChecked = true;

        /// <summary>
        /// Starts the row in Standby. If Standby equals the field's default enum value, the early
        /// return in the setter skips the label assignment.
        /// </summary>
        public DalradexRContent()
        {
            this.BnrState = UI.Util.RestoreState.Standby;
        }

        /// <summary>
        /// Goes through the state setter, so a state equal to the field's current default is
        /// skipped in the same way.
        /// </summary>
        public DalradexRContent(DeviceServiceEnum contentType, UI.Util.RestoreState state)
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
                // Notifies only on a real change.
                if (_bProGressAniMation != value)
                {
                    _bProGressAniMation = value;
                    this.OnPropertyChanged("ProGressAniMation");
                }
            }
        }

        public UI.Util.RestoreState BnrState
        {
            get
            {
                return bnrState;
            }
            set
            {
                // The return leaves the setter entirely, so an unchanged state raises no
                // "BnrState" notification.
                if (value == bnrState)
                {
                    return;
                }
                else
                {
                    bnrState = value;

                    // Prepare and Standby share the standby label. LowBattery and LowMemory both
                    // map to the disk-full label. Transfer and states without a case keep the
                    // previous label.
                    switch (value)
                    {
                        case UI.Util.RestoreState.Prepare:
                            {
                                stateString = Res.MSG_PodcastStandby;
                            }
                            break;

                        case UI.Util.RestoreState.Standby:
                            {
                                stateString = Res.MSG_PodcastStandby;
                            }
                            break;

                        case UI.Util.RestoreState.Fail:
                            {
                                stateString = Res.MNU_ResultNotTransfer;
                                break;
                            }

                        case UI.Util.RestoreState.Complete:
                            {
                                stateString = Res.MNU_Success;
                                break;
                            }

                        case UI.Util.RestoreState.LowBattery:
                            {
                                stateString = Res.MNU_ResultFailDiskFull;
                                break;
                            }
                        case UI.Util.RestoreState.LowMemory:
                            {
                                stateString = Res.MNU_ResultFailDiskFull;
                                break;
                            }

                        case UI.Util.RestoreState.Cancel:
                            {
                                stateString = Res.MNU_Cancel;
                                break;
                            }
                    }

                    // Every state except Transfer stops the animation, including Fail, LowBattery
                    // and Cancel.
                    if (value == UI.Util.RestoreState.Transfer)
                    {
                        ProGressAniMation = true;
                    }
                    else
                    {
                        ProGressAniMation = false;
                    }
                }

                // Reached only after a real state change.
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
                // IsVisible is computed from this flag, so its notification must be raised here as
                // well.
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
            // This setter raises no notification, so bound views are not told of later changes.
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
