/*
 * Two bindable row models for a popup: ConversionItem describes one content category in a
 * conversion list, and TransferItem describes one content category in a backup or restore
 * transfer. Each turns an outside progress code into the shared MDGConversionStatus through its
 * own SetStatus. All status changes go through the Status setter, which keeps ProGressAniMation
 * true exactly while the status is Progress. Most setters raise OnPropertyChanged from
 * ViewModelBase so a bound view refreshes, but a few properties and the public ItemTransCount
 * field raise nothing.
 */
using System;
using System.Windows.Interop;
using Kies.MVVM;
using Kies.Plugin.MDGLib;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface;
using System.Management;
using Kies.Interface.Device;
using Kies.Interface.Util;
using Kies.Common.MainUI;
using System.Windows;
using System.Windows.Media.Animation;
using Microsoft.Win32;

namespace Kies.Plugin.DeviceHost.Popup.AppleMDG
{
    /// <summary>
    /// Row for one content category with a check box, a size, counts and a conversion status;
    /// unsupported categories are shown disabled.
    /// </summary>
    public class ConversionItem : ViewModelBase
    {
        private Kies.Plugin.MDGLib.CommonForMDG.CONTENTTYPE _ContentType;
        private MDGConversionStatus _Status;
        /// <summary>
        /// Starts true so a row is enabled until IsSupportInDevice says otherwise.
        /// </summary>
        private bool _IsEnabled = true;
        private bool _bProGressAniMation;
        private bool _isAsyncStatus = true;
        /// <summary>
        /// The initial true is overwritten by both constructors.
        /// </summary>
        private bool _IsChecked = true;
        private long _ItemSize;
        private long _ItemCount;
        private long _MMSCount;
        private bool _IsSupportInDevice = true;
        private bool _IsSupportMMS;
        
        /// <summary>
        /// Builds a row from a conversion progress code. Photo copies are shown as Photo, and MMS
        /// photo, MMS voice and MMS video as MMS, so each sub-type lands under the
        /// category the list displays.
        /// </summary>
        public ConversionItem(Kies.Plugin.MDGLib.CommonForMDG.CONTENTTYPE type, Kies.Plugin.MDGLib.CommonForMDG.PROGRESS_STATUS status, bool isSupport)
        {
            // PhotoCopy becomes Photo here; for example, MMS_VOICE is stored as MMS, and any other
            // type is kept unchanged.
            if (type == Kies.Plugin.MDGLib.CommonForMDG.CONTENTTYPE.PhotoCopy)
                this.ContentType = Kies.Plugin.MDGLib.CommonForMDG.CONTENTTYPE.Photo;
            else if (type == Kies.Plugin.MDGLib.CommonForMDG.CONTENTTYPE.MMS_PHOTO)
                this.ContentType = Kies.Plugin.MDGLib.CommonForMDG.CONTENTTYPE.MMS;
            else if (type == Kies.Plugin.MDGLib.CommonForMDG.CONTENTTYPE.MMS_VOICE)
                this.ContentType = Kies.Plugin.MDGLib.CommonForMDG.CONTENTTYPE.MMS;
            else if (type == Kies.Plugin.MDGLib.CommonForMDG.CONTENTTYPE.MMS_VIDEO)
                this.ContentType = Kies.Plugin.MDGLib.CommonForMDG.CONTENTTYPE.MMS;
            else
                this.ContentType = type;
            // Goes through the Status setter, so the animation flag and change notice follow the
            // mapped status.
            SetStatus(status);
            this.IsChecked = false;//default check contents all false
            // Also sets IsEnabled, so a category the device does not support ends up with a
            // disabled check box.
            this.IsSupportInDevice = isSupport;
        }
        /// <summary>
        /// Builds a row from a known size instead of a progress code; the status is always Ready
        /// and the caller chooses the check state.
        /// </summary>
        public ConversionItem(Kies.Plugin.MDGLib.CommonForMDG.CONTENTTYPE type, long size, bool isSupport, bool isChecked)
        {
            // Only PhotoCopy is folded into Photo here; MMS sub-types keep the type passed in.
            this.ContentType = (type == Kies.Plugin.MDGLib.CommonForMDG.CONTENTTYPE.PhotoCopy) ? Kies.Plugin.MDGLib.CommonForMDG.CONTENTTYPE.Photo : type;
            this.Status = MDGConversionStatus.Ready;
            this.IsChecked = isChecked;
            this.IsSupportInDevice = isSupport;
            this.ItemSize = size;

        }

        //Check box
        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                _IsEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        public bool IsAsyncStatus
        {
            get { return _isAsyncStatus; }
            set
            {
                _isAsyncStatus = value;
                OnPropertyChanged("IsAsyncStatus");
            }
        }

        public bool IsChecked
        {
            get { return _IsChecked; }
            set
            {
                _IsChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// Setting this raises no notice for itself, only the IsEnabled notice through the line
        /// below.
        /// </summary>
        public bool IsSupportInDevice
        {
            get { return _IsSupportInDevice; }
            set
            {
                _IsSupportInDevice = value;
                this.IsEnabled = _IsSupportInDevice;
            }
        }

        /// <summary>
        /// Plain auto-property with no change notice, so a bound view does not see later changes.
        /// </summary>
        public bool IsFinished
        {
            get;
            set;
        }



        public Kies.Plugin.MDGLib.CommonForMDG.CONTENTTYPE ContentType
        {
            get { return _ContentType; }
            set 
            {
                _ContentType = value;
                OnPropertyChanged("ContentType");
            }
        }

        /// <summary>
        /// The setter keeps the invariant that ProGressAniMation is true only for Progress; writing
        /// Success after Progress, for example, turns the animation off.
        /// </summary>
        public MDGConversionStatus Status
        {
            get { return _Status; }
            set 
            {
                _Status = value;
                if (_Status == MDGConversionStatus.Progress)
                {
                    ProGressAniMation = true;
                }
                else
                {
                    ProGressAniMation = false;
                }
                // Raised after ProGressAniMation is updated, so the animation flag already matches
                // when a listener of Status reads it.
                OnPropertyChanged("Status");
            }
        }

        public bool ProGressAniMation
        {
            get { return _bProGressAniMation; }
            set
            {
                _bProGressAniMation = value;
                OnPropertyChanged("ProGressAniMation");
            }
        }

        public long ItemSize
        {
            get { return _ItemSize; }
            set
            {
                _ItemSize = value;
                OnPropertyChanged("ItemSize");
            }
        }

        public long ItemCount
        {
            get { return _ItemCount; }
            set
            {
                _ItemCount = value;
                OnPropertyChanged("ItemCount");
            }
        }

        /// <summary>
        /// Neither this nor IsSupportMMS raises a change notice, so they act as plain data for code
        /// that reads the row.
        /// </summary>
        public long MMSCount
        {
            get { return _MMSCount; }
            set
            {
                _MMSCount = value;
            }
        }
        public bool IsSupportMMS
        {
            get { return _IsSupportMMS ; }
            set
            {
                _IsSupportMMS = value;
            }
        }
        #region Set Status
        /// <summary>
        /// Both START and PROGRESS map to Progress. A code with no case leaves Status at its
        /// previous value, which right after construction is the enum's default, and the setter is
        /// not called.
        /// </summary>
        private void SetStatus(Kies.Plugin.MDGLib.CommonForMDG.PROGRESS_STATUS status)
        {
            switch (status)
            {
                case Kies.Plugin.MDGLib.CommonForMDG.PROGRESS_STATUS.READY:
                    Status = MDGConversionStatus.Ready;
                    break;
                case Kies.Plugin.MDGLib.CommonForMDG.PROGRESS_STATUS.START:
                case Kies.Plugin.MDGLib.CommonForMDG.PROGRESS_STATUS.PROGRESS:
                    Status = MDGConversionStatus.Progress;
                    break;
                case Kies.Plugin.MDGLib.CommonForMDG.PROGRESS_STATUS.SUCCESS:
                    Status = MDGConversionStatus.Success;
                    break;
                case Kies.Plugin.MDGLib.CommonForMDG.PROGRESS_STATUS.FAIL:
                    Status = MDGConversionStatus.Fail;
                    break;
            }
        }
        #endregion
    }

    /// <summary>
    /// Row for one backup or restore content type; its status comes from a device data service
    /// state instead of a conversion progress code.
    /// </summary>
    public class TransferItem : ViewModelBase
    {
        /// <summary>
        /// The initial value is replaced by the constructor argument before any binding can read
        /// it.
        /// </summary>
        private Kies.Interface.Device.BackupRestoreContent _ContentType = Interface.Device.BackupRestoreContent.ContentsTotalCount;

        private MDGConversionStatus _Status;
        private bool _bProGressAniMation;
        private long _ItemSize;
        private int _TotalCount;
        private int _TransCount;
        /// <summary>
        /// Public field, not a property, so changes to it raise no change notice.
        /// </summary>
        public long ItemTransCount = 0;

        public TransferItem(BackupRestoreContent type, ServiceState state)
        {
            this.ContentType = type;
            this.ItemTransCount = 0;
            // Maps the state into Status only; the State property is not set here.
            this.SetStatus(state);
        }
        public bool IsFinished
        {
            get;
            set;
        }

        public Kies.Interface.Device.BackupRestoreContent ContentType
        {
            get { return _ContentType; }
            set
            {
                _ContentType = value;
                OnPropertyChanged("ContentType");
            }
        }


        /// <summary>
        /// Nothing in these classes writes this, so it stays at its default unless outside code
        /// assigns it.
        /// </summary>
        public ServiceState State
        {
            get;
            set;
        }


        public MDGConversionStatus Status
        {
            get { return _Status; }
            set
            {
                _Status = value;
                if (_Status == MDGConversionStatus.Progress)
                {
                    ProGressAniMation = true;
                }
                else
                {
                    ProGressAniMation = false;
                }
                OnPropertyChanged("Status");
            }
        }

        public bool ProGressAniMation
        {
            get { return _bProGressAniMation; }
            set
            {
                _bProGressAniMation = value;
                OnPropertyChanged("ProGressAniMation");
            }
        }

        public long ItemSize
        {
            get { return _ItemSize; }
            set
            {
                _ItemSize = value;
                OnPropertyChanged("ItemSize");
            }
        }
        public int TotalCount
        {
            get { return _TotalCount; }
            set
            {
                _TotalCount = value;
                OnPropertyChanged("TotalCount");
            }
        }
        public int TransCount
        {
            get { return _TransCount; }
            set
            {
                _TransCount = value;
                OnPropertyChanged("TransCount");
            }
        }

        #region Set Status
        /// <summary>
        /// Logs the incoming state, maps it through the Status setter, then logs the resulting
        /// status. Because the method is public, the owner can call it again as each new service
        /// state arrives.
        /// </summary>
        public void SetStatus(ServiceState status)
        {
                KiesLogger.Log("[MDGConversionPopupVM][SetStatus]ServiceState :  " + status.ToString());
                switch (status)
                {
                    // Example: READY gives Ready, RESTORE then gives Progress with the animation
                    // on, and DONE_RESTORE then gives Success with the animation off.
                    case ServiceState.DEVICEDATASERVICE_STATE_READY:
                        Status = MDGConversionStatus.Ready;
                        break;
                    // Backup and restore share one in-progress status, so the row does not show
                    // the direction.
                    case ServiceState.DEVICEDATASERVICE_STATE_BACKUP:
                    case ServiceState.DEVICEDATASERVICE_STATE_RESTORE:
                        Status = MDGConversionStatus.Progress;
                        break;
                    case ServiceState.DEVICEDATASERVICE_STATE_DONE_BACKUP:
                    case ServiceState.DEVICEDATASERVICE_STATE_DONE_RESTORE:
                        Status = MDGConversionStatus.Success;
                        break;
                    case ServiceState.DEVICEDATASERVICE_STATE_STOP:
                    case ServiceState.DEVICEDATASERVICE_STATE_INVALID:
                    case ServiceState.DEVICEDATASERVICE_STATE_INVALID_PARAM:
                    case ServiceState.DEVICEDATASERVICE_STATE_NOT_SUPPORT:
                    case ServiceState.DEVICEDATASERVICE_STATE_INSUFFICIENT_STORAGE:
                    // Any state not listed above, as well as the listed stop and error states,
                    // becomes Fail.
                    default:
                        Status = MDGConversionStatus.Fail;
                        break;
                }
                // Logs after the switch, so the entry shows the status the row actually holds.
                KiesLogger.Log("[MDGConversionPopupVM][SetStatus]Status :  " + Status.ToString());
        }
        #endregion
    }
}
