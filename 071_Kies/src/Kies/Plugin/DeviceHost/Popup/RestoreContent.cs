/*
 * View models for a restore popup: RestoreItem wraps the list of RestoreContent rows, and each
 * RestoreContent is one content type with its check, enabled, visibility and progress state.
 * Setting BnrState maps a RestoreState to a localized status text and turns the progress animation
 * on only for Restoring. Setting IsDataExist drives IsVisbleItem, so a row stays collapsed until
 * it is marked as having data.
 */
namespace Kies.Plugin.DeviceHost.Popup
{
    using Kies.Interface.Device;
    using Kies.Locale.Resources;
    using Kies.MVVM;
    using Kies.UI.Controls;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Controls;

    public class RestoreItem : ViewModelBase
    {
        private ObservableCollection<RestoreContent> restoreContentList = null;

        public ObservableCollection<RestoreContent> RestoreContentList
        {
            get
            {
                return restoreContentList;
            }
            set
            {
                restoreContentList = value;
                OnPropertyChanged("RestoreContentList");
            }
        }

        /// <summary>
        /// Stores the caller's collection by reference through the field, so no change notification
        /// is raised here.
        /// </summary>
        public RestoreItem(ObservableCollection<RestoreContent> restoreContentList)
        {
            this.restoreContentList = restoreContentList;
        }

        /// <summary>
        /// Clearing empties the collection for every other holder of the same reference; the
        /// property is then set to null so bound views get a change notification before the base
        /// disposal runs.
        /// </summary>
        protected override void OnDispose()
        {
            if (RestoreContentList != null)
            {
                RestoreContentList.Clear();
                this.RestoreContentList = null;
            }
            base.OnDispose();
        }
    }

    public class RestoreContent : ViewModelBase
    {
        bool isEnabled = true;

        bool isDataExist;

        BackupRestoreItem bnrContentType;

        BackupRestoreWMItem bnrContentWMType;

        RestoreState bnrState;

        string stateString;

        public RestoreState BnrState
        {
            get
            {
                return bnrState;
            }
            set
            {
                // Setting the same state again returns at once, so neither the text nor the
                // animation flag is touched and no notification is raised.
                if (value == bnrState)
                    return;

                this.bnrState = value;
                // Several states share a text: None and Ready both show the standby message, and
                // DiscFull and ItemOverFlow both show the disk-full message. Restoring has no case
                // here, so stateString keeps its previous text.
                switch (value)
                {
                    case RestoreState.None:
                        this.stateString = Res.MSG_PodcastStandby;
                        break;
                    case RestoreState.Ready:
                        this.stateString = Res.MSG_PodcastStandby;
                        break;
                    case RestoreState.Failed:
                        this.stateString = Res.MNU_ResultNotTransfer;
                        break;
                    case RestoreState.Success:
                        this.stateString = Res.MNU_Success;
                        break;
                    case RestoreState.DiscFull:
                        this.stateString = Res.MNU_ResultFailDiskFull;
                        break;
                    case RestoreState.ItemOverFlow:
                        this.stateString = Res.MNU_ResultFailDiskFull;
                        break;
                    case RestoreState.Cancel:
                        this.stateString = Res.MNU_Cancel;
                        break;

                }
                // For example, going from Ready to Restoring sets ProGressAniMation true, and
                // going from Restoring to Success sets it back to false.
                if (value == RestoreState.Restoring)
                {
                    this.ProGressAniMation = true;
                }
                else
                {
                    this.ProGressAniMation = false;
                }
                OnPropertyChanged("BnrState");
            }
        }

        bool isChecked = true;
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                this.isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        public bool IsDataExist
        {
            get
            {
                return isDataExist;
            }
            // No IsDataExist notification is raised; the view learns of the change through
            // IsVisbleItem, which becomes Visible for true and Collapsed for false.
            set
            {
                this.isDataExist = value;
                if (isDataExist == false)
                {
                    IsVisbleItem = Visibility.Collapsed;
                }
                else
                {
                    IsVisbleItem = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Collapsed by default, so a row built with the parameterless constructor stays hidden
        /// until IsDataExist is set to true.
        /// </summary>
        private Visibility _isVisbleItem = Visibility.Collapsed;

        public Visibility IsVisbleItem
        {
            get
            {
                return _isVisbleItem;
            }
            set
            {
                _isVisbleItem = value;
                OnPropertyChanged("IsVisbleItem");
            }
        }

        public bool IsEnabled
        {
            get
            {
                return isEnabled;
            }
            set
            {
                this.isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        /// <summary>
        /// Unlike the other properties here, this setter and the BnRContentWMType setter call no
        /// OnPropertyChanged.
        /// </summary>
        public BackupRestoreItem BnRContentType
        {
            get
            {
                return bnrContentType;
            }
            set
            {
                this.bnrContentType = value;
            }
        }

        public BackupRestoreWMItem BnRContentWMType
        {
            get
            {
                return bnrContentWMType;
            }
            set
            {
                this.bnrContentWMType = value;
            }
        }

        bool _bProGressAniMation;
        public bool ProGressAniMation
        {
            get
            {
                return _bProGressAniMation;
            }
            set
            {
                _bProGressAniMation = value;
                OnPropertyChanged("ProGressAniMation");
            }
        }

        public RestoreContent()
        {
        }

        /// <summary>
        /// IsDataExist is set first so the row is visible; if state equals the still-default
        /// bnrState, the BnrState setter returns early and stateString stays null.
        /// </summary>
        public RestoreContent(BackupRestoreItem contentType, RestoreState state)
        {
            this.IsDataExist = true;
            this.BnRContentType = contentType;
            this.BnrState = state;
        }
    }
}
