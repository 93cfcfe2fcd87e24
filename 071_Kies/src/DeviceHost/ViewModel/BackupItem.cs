/*
 * Holds the state of one backup run for a data-bound view: a progress value and text, plus a
 * fixed-slot collection of per-content entries. Each entry pairs a backup/restore content type
 * with a state and maps that state to a localized status string. Each entry also keeps checked,
 * visible and data-exists flags that raise change notifications. Assigning CurBackup writes the
 * entry into the slot reserved for its content type, so the collection must already hold those
 * slots before the first assignment.
 */
using Kies.Interface.Device;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.Plugin.DeviceHost.Popup;
using System.Collections.ObjectModel;

namespace DeviceHost.ViewModel
{
    /// <summary>
    /// View model for one backup run. The entry collection it is given is kept by reference, so the
    /// caller and this object see the same items.
    /// </summary>
    public class BackupItem : ViewModelBase
    {
        private int progressValue;

        public int ProgressValue
        {
            get { return progressValue; }
            set
            {
                progressValue = value;
                OnPropertyChanged("ProgressValue");
            }
        }

        private string progressString;

        public string ProgressString
        {
            get { return progressString; }
            set
            {
                progressString = value;
                OnPropertyChanged("ProgressString");
            }
        }

        private ObservableCollection<BackupContent> backupContentList;

        public ObservableCollection<BackupContent> BackupContentList
        {
            get { return backupContentList; }
            set
            {
                backupContentList = value;
                OnPropertyChanged("backupContent");
            }
        }

        private BackupContent curbackup;

        public BackupContent CurBackup
        {
            get { return curbackup; }
            set
            {
                curbackup = value;


                // Replaces the collection slot fixed by the content type, from APPLICATIONS at
                // index 0 through EMAIL at index 11; for example, an AUDIO entry replaces index 5.
                // The collection needs an item at that index, or the indexer throws
                // ArgumentOutOfRangeException. A type outside these twelve is stored as current
                // without touching the collection, and a null value throws when its type is read.
                if (curbackup.BnRContentType == BackupRestoreContent.APPLICATIONS)
                {
                    BackupContentList[0] = value;
                }
                else if (curbackup.BnRContentType == BackupRestoreContent.APPLICATIONDATA)
                {
                    BackupContentList[1] = value;
                }
                else if(curbackup.BnRContentType == BackupRestoreContent.LOCALAPPLICATIONS)
                {
                    BackupContentList[2] = value;
                }
                else if (curbackup.BnRContentType == BackupRestoreContent.LOCALAPPLICATIONDATA)
                {
                    BackupContentList[3] = value;
                }
                else if (curbackup.BnRContentType == BackupRestoreContent.ALBUMS)
                {
                    BackupContentList[4] = value;
                }
                else if (curbackup.BnRContentType == BackupRestoreContent.AUDIO)
                {
                    BackupContentList[5] = value;
                }
                else if (curbackup.BnRContentType == BackupRestoreContent.EBOOKS)
                {
                    BackupContentList[6] = value;
                }
                else if (curbackup.BnRContentType == BackupRestoreContent.MMS)
                {
                    BackupContentList[7] = value;
                }
                else if (curbackup.BnRContentType == BackupRestoreContent.MY_FILES)
                {
                    BackupContentList[8] = value;
                }
                else if (curbackup.BnRContentType == BackupRestoreContent.MYFILEDATA)
                {
                    BackupContentList[9] = value;
                }
                else if (curbackup.BnRContentType == BackupRestoreContent.CALLLOG)
                {
                    BackupContentList[10] = value;
                }
                else if (curbackup.BnRContentType == BackupRestoreContent.EMAIL)
                {
                    BackupContentList[11] = value;
                }
                OnPropertyChanged("backupContent");
            }
        }

        /// <summary>
        /// Assigns the field directly, so no change notification is raised for the initial
        /// collection.
        /// </summary>
        public BackupItem(ObservableCollection<BackupContent> backupContentList)
        {
            this.backupContentList = backupContentList;
        }
    }

    /// <summary>
    /// One entry in a backup run. All three flags start true, so a new entry is checked, visible
    /// and treated as having data.
    /// </summary>
    public class BackupContent : ViewModelBase
    {
        private BackupRestoreContent bnrContentType;
        private BackupState bnrState;
        private string stateString;
        private bool isDataExist = true;
        private bool isVisibleItem = true;
        private bool isChecked = true;

        /// <summary>
        /// Leaves type and state at their enum defaults and skips the state setter, so the status
        /// string stays null until BnrState is assigned.
        /// </summary>
        public BackupContent()
        {

        }

        /// <summary>
        /// Goes through the setters, so the status string is filled from the given state.
        /// </summary>
        public BackupContent(BackupRestoreContent contentType, BackupState state)
        {
            this.BnRContentType = contentType;
            this.BnrState = state;
        }

        public BackupState BnrState
        {
            get { return bnrState; }
            set
            {
                bnrState = value;

                // None and Ready share the standby text. A value not listed here leaves the
                // previous status string in place.
                switch (value)
                {
                    case BackupState.None:
                        stateString = Res.MSG_PodcastStandby;
                        break;

                    case BackupState.Ready:
                        stateString = Res.MSG_PodcastStandby;
                        break;

                    case BackupState.Failed:
                        stateString = Res.MNU_ResultNotTransfer;
                        break;

                    case BackupState.Success:
                        stateString = Res.MNU_Success;
                        break;

                    case BackupState.Cancel:
                        stateString = Res.MNU_Cancel;
                        break;
                }

                OnPropertyChanged("BnrState");
            }

        }

        /// <summary>
        /// Checking or unchecking an item also shows or hides it. The visibility field is written
        /// directly, and an "IsVisibleItem" notification is raised for it as well.
        /// </summary>
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                isVisibleItem = value;
                OnPropertyChanged("IsChecked");
                OnPropertyChanged("IsVisibleItem");
            }
        }

        public bool IsDataExist
        {
            get { return isDataExist; }
            set {
                isDataExist = value;
                OnPropertyChanged("IsDataExist");
            }
        }      
        
        /// <summary>
        /// Setting this alone does not change IsChecked; only the IsChecked setter links the two.
        /// </summary>
        public bool IsVisibleItem
        {
            get { return isVisibleItem; }
            set {
                isVisibleItem = value;
                OnPropertyChanged("IsVisibleItem");
            }
        }

        /// <summary>
        /// Raises no change notification, so bound views do not see later type changes. CurBackup
        /// reads this value to pick the slot.
        /// </summary>
        public BackupRestoreContent BnRContentType
        {
            get { return bnrContentType; }
            set { bnrContentType = value; }
        }
    }

}
