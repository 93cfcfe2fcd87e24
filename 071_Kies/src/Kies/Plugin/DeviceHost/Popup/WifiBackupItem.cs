/*
 * Holds the progress and status of one Wi-Fi backup item for binding, raising a change
 * notification from each setter through ViewModelBase. The status setter also picks a localized
 * status text and turns the progress animation on only while the item is paused. The position and
 * progress values are stored as given, with no clamping against MinPosition and MaxPosition.
 */
using Kies.Common.DeviceServiceLib;
using Kies.Interface.MainUI;
using Kies.Locale;
using Kies.MVVM;
using Kies.Locale.Resources;

namespace Kies.Plugin.DeviceHost.Popup
{
    public class WifiBackupItem : ViewModelBase, Kies.Interface.MainUI.IWifiBackupItem
    {
        int progressValue;
        string progressString;
        /// <summary>
        /// Backs ProGressAniMation; only the WifiBackupStatus setter changes it in this class.
        /// </summary>
        private bool _bProGressAniMation;
        public int ProgressValue
        {
            get { return progressValue; }
            // Notifies on every assignment, even when the value is unchanged.
            set
            {
                progressValue = value;
                OnPropertyChanged("ProgressValue");
            }
        }
        public string ProgressString
        {
            get { return progressString; }
            set
            {
                progressString = value;
                OnPropertyChanged("ProgressString");
            }
        }
        public bool ProGressAniMation
        {
            get { return _bProGressAniMation; }
            // Unlike the other setters, this one raises PropertyChanged only when the value
            // actually changes.
            set
            {
                if (_bProGressAniMation != value)
                {
                    _bProGressAniMation = value;
                    this.OnPropertyChanged("ProGressAniMation");
                }
            }
        }
        private string _ItemResource;
        public string ItemResource
        {
            get { return _ItemResource; }
            set
            {
                _ItemResource = value;
                OnPropertyChanged("ItemResource");
            }
        }

        /// <summary>
        /// Text picked by the status setter; it keeps its previous value for any status not listed
        /// in the switch.
        /// </summary>
        string stateString;
        private ItemStatus _WifiBackupStatus;
        public ItemStatus WifiBackupStatus
        {
            get { return _WifiBackupStatus; }
            set
            {
                _WifiBackupStatus = value;
                // Several statuses share text: Standby and Transfer both use the standby message,
                // and Cancel, Fail and DeviceFull all use the cancel text.
                switch (value)
                {
                    case ItemStatus.Standby:
                        stateString = Res.MSG_PodcastStandby;
                        break;
                    case ItemStatus.Transfer:
                        stateString = Res.MSG_PodcastStandby;
                        break;
                    case ItemStatus.Pause:
                        stateString = Res.MNU_ResultNotTransfer;
                        break;
                    case ItemStatus.Complete:
                        stateString = Res.MNU_Success;
                        break;
                    case ItemStatus.Cancel:
                        stateString = Res.MNU_Cancel;
                        break;
                    case ItemStatus.Fail:
                        stateString = Res.MNU_Cancel;
                        break;
                    case ItemStatus.DeviceFull:
                        stateString = Res.MNU_Cancel;
                        break;

                    default:
                        break;
                }

                // Pause is the only status that turns the animation on; every other status,
                // including unknown ones, turns it off.
                if (value == ItemStatus.Pause)
                {
                    ProGressAniMation = true;
                }
                else
                {
                    ProGressAniMation = false;
                }
                // Raised after stateString and the animation flag are updated, so a listener
                // reading them on this event sees the new values.
                OnPropertyChanged("WifiBackupStatus");
            }
        }
        private int _MaxPosition;
        public int MaxPosition
        {
            get { return _MaxPosition; }
            // The three position setters store the raw value and notify on every set; keeping
            // MinPosition ≤ CurrentPostion ≤ MaxPosition is left to the caller.
            set
            {
                _MaxPosition = value;
                OnPropertyChanged("MaxPosition");
            }
        }
        private int _MinPosition;
        public int MinPosition
        {
            get { return _MinPosition; }
            set
            {
                _MinPosition = value;
                OnPropertyChanged("MinPosition");
            }
        }
        private int _CurrentPostion;
        public int CurrentPostion
        {
            get { return _CurrentPostion; }
            set
            {
                _CurrentPostion = value;
                OnPropertyChanged("CurrentPostion");
            }
        }

        public WifiBackupItem()
        {
        }
    }
}
