/*
 * Builds the popup's pairing of source sync accounts to destination sync accounts for a transfer,
 * then reports the user's final choices as a name-keyed map. The constructor stores both account
 * lists and runs InitMatching, which makes one SyncAccountInfoModel per source account with a
 * proposed destination and a state. The view binds to ModelList and edits each model's check box
 * and destination. Confirm_Command then runs ComplateMatching to fill MatchingDic and closes the
 * popup with DialogResult true; Cancel_Command closes it with false and leaves MatchingDic
 * untouched.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Locale.Resources;
using Kies.MVVM;
using System.Collections.Generic;
using System.Linq;

namespace DeviceHost.Popup
{
    public class SelectTransferSyncAccountPopUpVM : DependencyObject, INotifyPropertyChanged
    {

        /// <summary>
        /// Formats the header text from SourceName and the full count of SrcSyncAccountList, local
        /// account included; it is empty until a source list is set.
        /// </summary>
        public string SyncAccountMainMessage
        {
            get
            {
                string str = "";
                if (SrcSyncAccountList != null)
                {
                    str = string.Format(Res.MSG_IncludeSomeAccounts + "\n" + Res.MSG_SelectItemToTransfer1, SourceName, SrcSyncAccountList.Count);
                }
                return str;
            }
        }
        public bool IsNormalPhone { get; set; }
        /// <summary>
        /// Count of non-local source accounts, written once by InitMatching; a change raises
        /// PropertyChanged for SyncAccountMainMessage so the bound header text is read again.
        /// </summary>
        private int _srcSyncAccountCountsExceptLocalAccount;
        public int SrcSyncAccountCountsExceptLocalAccount
        {
            get { return _srcSyncAccountCountsExceptLocalAccount; }
            set
            {
                // Notifies only on a real change, so setting the same count twice raises no event.
                if (_srcSyncAccountCountsExceptLocalAccount != value)
                {
                    _srcSyncAccountCountsExceptLocalAccount = value;
                    OnPropertyChanged("SyncAccountMainMessage");
                }
            }
        }

        public static readonly DependencyProperty SourceNameProperty = DependencyProperty.Register("SourceName", typeof(string), typeof(SelectTransferSyncAccountPopUpVM), new UIPropertyMetadata(""));
        public string SourceName
        {
            get { return (string)GetValue(SourceNameProperty); }
            set { SetValue(SourceNameProperty, value); }
        }

        public static readonly DependencyProperty DestinationNameProperty = DependencyProperty.Register("DestinationName", typeof(string), typeof(SelectTransferSyncAccountPopUpVM), new UIPropertyMetadata(""));
        public string DestinationName
        {
            get { return (string)GetValue(DestinationNameProperty); }
            set { SetValue(DestinationNameProperty, value); }
        }

        public static readonly DependencyProperty DstSyncAccountListProperty = DependencyProperty.Register("DstSyncAccountList", typeof(SyncAccountInfos), typeof(SelectTransferSyncAccountPopUpVM), new UIPropertyMetadata(null));
        public SyncAccountInfos DstSyncAccountList
        {
            get { return (SyncAccountInfos)GetValue(DstSyncAccountListProperty); }
            set { SetValue(DstSyncAccountListProperty, value); }
        }

        public static readonly DependencyProperty SrcSyncAccountListProperty = DependencyProperty.Register("SrcSyncAccountList", typeof(SyncAccountInfos), typeof(SelectTransferSyncAccountPopUpVM), new UIPropertyMetadata(null));
        public SyncAccountInfos SrcSyncAccountList
        {
            get { return (SyncAccountInfos)GetValue(SrcSyncAccountListProperty); }
            set { SetValue(SrcSyncAccountListProperty, value); }
        }

        /// <summary>
        /// Stays null until a confirm builds it, so after a cancel a caller reading this map gets
        /// null unless an earlier confirm filled it.
        /// </summary>
        public static readonly DependencyProperty MatchingDicProperty = DependencyProperty.Register("MatchingDic", typeof(Dictionary<string, SyncAccountInfo>), typeof(SelectTransferSyncAccountPopUpVM), new UIPropertyMetadata(null));
        public Dictionary<string, SyncAccountInfo> MatchingDic
        {
            get { return (Dictionary<string, SyncAccountInfo>)GetValue(MatchingDicProperty); }
            set { SetValue(MatchingDicProperty, value); }
        }

        public static readonly DependencyProperty ModelListProperty = DependencyProperty.Register("ModelList", typeof(ObservableCollection<SyncAccountInfoModel>), typeof(SelectTransferSyncAccountPopUpVM), new UIPropertyMetadata(null));
        public ObservableCollection<SyncAccountInfoModel> ModelList
        {
            get { return (ObservableCollection<SyncAccountInfoModel>)GetValue(ModelListProperty); }
            set { SetValue(ModelListProperty, value); }
        }

        /// <summary>
        /// Rebuilds the map from scratch on each confirm, keyed by source account name.
        /// </summary>
        private void ComplateMatching()
        {
            MatchingDic = new Dictionary<string, SyncAccountInfo>();
            foreach (SyncAccountInfoModel item in ModelList)
            {
                SyncAccountInfo dstItem = item.DstSyncAccount;

                // An unchecked row maps to the shared skip marker rather than to its chosen
                // destination.
                if (!item.IsChecked)
                {
                    // not transfer
                    dstItem = SyncAccountInfo.MergeSkipSyncAccountInfo;
                }

                // Dictionary.Add throws on a duplicate key, so source account names must be
                // unique.
                MatchingDic.Add(item.SrcSyncAccount.Name, dstItem);
                // A local source is also stored under the phone-account constant, so lookups by
                // either name give the same destination; that constant must not also appear as
                // another source's name.
                if (SyncAccountInfo.IsLocalName(item.SrcSyncAccount.Name))
                {
                    MatchingDic.Add(Const.SYNC_PHONE_ACCOUNT_NAME, dstItem);
                }
            }
        }

        public SelectTransferSyncAccountPopUpVM(string srcName, string dstName, SyncAccountInfos src, SyncAccountInfos dst, bool isNormalPhone)
        {
            this.SourceName = srcName;
            this.DestinationName = dstName;
            this.SrcSyncAccountList = src;
            this.DstSyncAccountList = dst;
            this.IsNormalPhone = isNormalPhone;

            InitMatching();
        }

        /// <summary>
        /// Walks SrcSyncAccountList in order; both lists must be non-null, and DstSyncAccountList
        /// must be non-empty whenever a source finds no match, because index 0 is then used as the
        /// default.
        /// </summary>
        private void InitMatching()
        {
            int cnt = 0;
            ModelList = new ObservableCollection<SyncAccountInfoModel>();
            foreach (var srcItem in SrcSyncAccountList)
            {
                SyncAccountInfo dstInfo = null;
                // A local source pairs with the first local destination whatever its name, while
                // any other source needs an exact, case-sensitive name match.
                if (srcItem.IsLocal)
                {
                    dstInfo = DstSyncAccountList.FirstOrDefault(d => d.IsLocal);
                }
                else
                {
                    dstInfo = DstSyncAccountList.FirstOrDefault(d => d.Name.Equals(srcItem.Name));
                    // Only non-local sources are counted; for sources {local, "a", "b"} the count
                    // ends at 2.
                    cnt++;
                }

                // This initial value is always replaced by one of the branches below.
                SyncAccountInfoModelState state = SyncAccountInfoModelState.SkipTransfer;
                if (dstInfo == null)
                {
                    // With no match, a normal phone or a destination holding only its local
                    // account sends the row to the local account; one non-local destination gives
                    // ToOneSyncAccount; two or more give NeedSelection. Example: dst {local, "a"}
                    // on a non-normal phone, source "b" unmatched, gives NeedSelection.
                    if (IsNormalPhone || (DstSyncAccountList.Count == 1 && DstSyncAccountList[0].IsLocal))
                    {
                        // do not need to show Listbox
                        // check local syncaccount bundle item
                        state = SyncAccountInfoModelState.ToLocalSyncAccount;
                    }
                    else if (DstSyncAccountList.Count == 1)
                    {
                        // check first item
                        state = SyncAccountInfoModelState.ToOneSyncAccount;
                    }
                    else
                    {
                        state = SyncAccountInfoModelState.NeedSelection;
                    }
                }
                else
                {
                    // A name or local match makes the pairing fixed.
                    state = SyncAccountInfoModelState.Fix;
                }

                // Unmatched rows default to the first destination. The last argument is true for a
                // local-named source or when there is only one source.
                ModelList.Add(new SyncAccountInfoModel(DestinationName, srcItem, dstInfo == null ? DstSyncAccountList[0] : dstInfo, state, SyncAccountInfo.IsLocalName(srcItem.Name) || SrcSyncAccountList.Count == 1));
            }
            // Set after the loop, so the header is refreshed once with the final count.
            SrcSyncAccountCountsExceptLocalAccount = cnt;
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private RelayCommand _confirm_Command;
        public ICommand Confirm_Command
        {
            get
            {
                if (_confirm_Command == null)
                {
                    // Created on first access and reused; it can always execute, and the popup
                    // window is expected as the command parameter.
                    _confirm_Command = new RelayCommand(param => this.ConfirmCommand_Execute(param), canexecute => true);
                }
                return _confirm_Command;
            }
        }

        private void ConfirmCommand_Execute(object sender)
        {
            // Does nothing unless the parameter is the popup, so no map is built and the popup
            // stays open for any other argument.
            if (sender is SelectTransferSyncAccountPopUp)
            {
                // The map is built before DialogResult and Close, so code that reacts to the
                // closed dialog already sees the final pairing.
                ComplateMatching();
                var popup = sender as SelectTransferSyncAccountPopUp;
                popup.DialogResult = true;
                popup.Close();
            }
        }

        private RelayCommand _cancel_Command;
        public ICommand Cancel_Command
        {
            get
            {
                if (_cancel_Command == null)
                {
                    _cancel_Command = new RelayCommand(param => this.Cancel_Command_Execute(param), canexecute => true);
                }
                return _cancel_Command;
            }
        }

        /// <summary>
        /// Closes with DialogResult false without building MatchingDic, and ignores any parameter
        /// that is not the popup.
        /// </summary>
        private void Cancel_Command_Execute(object sender)
        {
            if (sender is SelectTransferSyncAccountPopUp)
            {
                var popup = sender as SelectTransferSyncAccountPopUp;
                popup.DialogResult = false;
                popup.Close();
            }
        }
    }
}
