using System.Collections.Generic;
using System.Windows;
using Kies.Interface.Device;
using Kies.MVVM;

namespace Kies.Plugin.DeviceHost.Popup
{
    // The restore view model's run state that its pieces share (written from their uses).
    public partial class RestoreDlgVM
    {
        /// <summary>A file of the category being restored failed; the category then finishes as Failed.</summary>
        private bool bSumFilesTransferFail;

        /// <summary>The previous file's transfer ended, so the next new path counts one more file.</summary>
        private bool _callbackEnd = true;

        /// <summary>The path of the last transfer callback (one file counts once however often it reports).</summary>
        private string prevName;

        /// <summary>Files counted so far, against TransferProgressMax.</summary>
        private int _tempProgressValue;

        private int _transferProgressMax;
        /// <summary>The number of files that make 100 percent.</summary>
        public int TransferProgressMax
        {
            get { return _transferProgressMax; }
            set { _transferProgressMax = value; OnPropertyChanged("TransferProgressMax"); }
        }

        /// <summary>Part of the restore (of the applications) did not complete.</summary>
        private bool bRestorePartComliete;
        private bool bRestoreappPartComliete;

        /// <summary>The message file shown now, of the restore's message list.</summary>
        private int _restoreFileListIndex;

        /// <summary>The applications restored, failed, and failed for lack of memory, by name.</summary>
        private List<string> _restoreSucceed = new List<string>();
        private List<string> _restoreFailed = new List<string>();
        private List<string> _restoreFailed_NEM = new List<string>();

        /// <summary>The memory that the applications' restore needs, summed from the device's answer.</summary>
        private uint _requireMemorySize;

        /// <summary>The categories (a bit mask) that the device cannot take for lack of memory.</summary>
        private uint _discardItem;

        /// <summary>The device's hidden volumes, searched by their volume name for a restore file's drive.</summary>
        private List<IDeviceConnectionInfo> _deviceConnectionListHidden = new List<IDeviceConnectionInfo>();

        /// <summary>The cancel warning is not shown again.</summary>
        private bool _skipShowCancelWarning;

        /// <summary>The restore has started.</summary>
        private bool bRestoreStart;

        /// <summary>The PIMS categories are finished (the Temp flags: their finish is still to be handled).</summary>
        private bool bFinishFiles;
        private bool bFinishCals;
        private bool bFinishCalsTemp;
        private bool bFinishTasks;
        private bool bFinishTasksTemp;
        private bool bFinishMemos;
        private bool bFinishMemosTemp;
        private bool bFinishPIMsTemp;

        private bool _cancelEnable = true;
        /// <summary>The Cancel button can be pressed.</summary>
        public bool CancelEnable
        {
            get { return _cancelEnable; }
            set { _cancelEnable = value; OnPropertyChanged("CancelEnable"); }
        }

        private Visibility _cancelBtnVisibility = Visibility.Visible;
        /// <summary>The Cancel button shows.</summary>
        public Visibility CancelBtnVisibility
        {
            get { return _cancelBtnVisibility; }
            set { _cancelBtnVisibility = value; OnPropertyChanged("CancelBtnVisibility"); }
        }

        /// <summary>The category is chosen for the restore (its row is checked).</summary>
        private bool IsSelecetedItem(BackupRestoreItem item)
        {
            return GetCategoryIsChecked(item);
        }

        /// <summary>The app-verification popup while it is up (null once closed), and the answer of the last one.</summary>
        private ApplicationRestoreVerifyPopup AppVerifyPopup;
        private ApplicationRestoreVerifyPopupResult AppPopupResult;

        /// <summary>The connected device's platform ("" without a device); a backup of another model restores its media only onto the same platform.</summary>
        private string CurrentPlatformName
        {
            get
            {
                if (_deviceHelper == null || _deviceHelper.Device == null || _deviceHelper.Device.Platform == null)
                    return string.Empty;
                return _deviceHelper.Device.Platform;
            }
        }
    }
}
