/*
 * Popup for choosing one sync account from a list. Each static PopupWindow overload builds the
 * control, hosts it in a MessageBoxFrame titled with the transfer resource and shows it through
 * WidgetEventAgent. It then returns CurrentSyncAccount as it stands once that call returns. OK
 * keeps the current account, while Cancel clears it to null before closing. The constructors
 * differ only in how they pick the initial account: the first one, one at a given index, or a
 * given account.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using CalleVex.Common.Data;
using CalleVex.Common;
using CalleVex.UI.Controls;
using CalleVex.Common.Resources;
using CalleVex.UI.Events;
using CalleVex.UI.Common;
using CalleVex.Common.Util;



namespace CalleVex.UI.Dialogs
{
    public partial class SelectSyncAccountPopup : UserControl
    {
        private SyncAccountInfos _syncAccounts;
        /// <summary>
        /// Display names are filled only when the first account has none. The phone-contacts
        /// account then gets the localized mobile label. Every other account takes the part of Name
        /// before its first ';', so "Home;Local" becomes "Home". Names without ';' keep their
        /// display name unchanged. With an empty list, the getter also clears CurrentSyncAccount
        /// and returns null.
        /// </summary>
        public SyncAccountInfos SyncAccounts
        {
            get
            {
                if (this._syncAccounts.Count > 0)
                {
                    if (string.IsNullOrEmpty(this._syncAccounts[0].DisplayName))
                    {
                        foreach (SyncAccountInfo item in this._syncAccounts)
                        {
                            if ((item.Name == "vnd.sec.contact.phone;vnd.sec.contact.phone"))
                            {
                                item.DisplayName = Res.PHB_PEP_Mobile;
                            }
                            else
                            {
                                int index = item.Name.IndexOf(";");
                                if (index != -1)
                                {
                                    item.DisplayName = item.Name.Substring(0, index);
                                }
                            }
                        }
                    }
                    return _syncAccounts;
                }
                else
                {
                    this.CurrentSyncAccount = null;
                    return null;
                }



            }

        }

        public SyncAccountInfo CurrentSyncAccount { get; set; }

        public SelectSyncAccountPopup()
        {
            InitializeComponent();
        }

        public SelectSyncAccountPopup(SyncAccountInfos deviceSyncAccount)
        {
            this._syncAccounts = deviceSyncAccount;
            // SyncAccounts is read before InitializeComponent so display names exist before
            // binding; an empty list leaves no current account.
            SyncAccountInfos accounts = SyncAccounts;
            this.CurrentSyncAccount = accounts != null ? accounts[0] : null;
            InitializeComponent();
        }

        public SelectSyncAccountPopup(SyncAccountInfos deviceSyncAccount, int sameSyncAccountIndex)
        {
            this._syncAccounts = deviceSyncAccount;
            // Reading SyncAccounts fills in the display names before the lookup;
            // sameSyncAccountIndex must lie within the list.
            this.CurrentSyncAccount = SyncAccounts[sameSyncAccountIndex];
            InitializeComponent();
        }

        public SelectSyncAccountPopup(SyncAccountInfos deviceSyncAccount, SyncAccountInfo currentSyncAccount)
        {
            this._syncAccounts = deviceSyncAccount;

            // SyncAccounts is not read here, so display names are filled in only when it is next
            // read.
            this.CurrentSyncAccount = currentSyncAccount;
            InitializeComponent();
        }

        private void ui_btnOk_Click(object sender, RoutedEventArgs e)
        {
            this.ClosePopupWindow();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Clearing before closing lets PopupWindow report a cancel as null.
            this.CurrentSyncAccount = null;
            this.ClosePopupWindow();
        }

        private void ClosePopupWindow()
        {
            // Walks up the visual tree to the hosting SubFrame; the control must sit inside one,
            // because the result is not null-checked.
            SubFrame window = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;

            window.Close();
        }

        public static SyncAccountInfo PopupWindow(object owner,
           SyncAccountInfos deviceSyncAccount)
        {
            SelectSyncAccountPopup control = new SelectSyncAccountPopup(deviceSyncAccount);

            MessageBoxFrame MB = new MessageBoxFrame(control, Res.PHB_TransferMobile);//"Transfer"
            WidgetEventAgent.PopupSubFrame(owner, MB, true);

            // Read after PopupSubFrame returns; null means Cancel was pressed or the account list
            // was empty.
            return control.CurrentSyncAccount;
        }

        public static SyncAccountInfo PopupWindow(object owner,
                    SyncAccountInfos deviceSyncAccount, SyncAccountInfo currentAccount)
        {
            // Preselects the given account; display names are filled only if something reads
            // SyncAccounts.
            SelectSyncAccountPopup control = new SelectSyncAccountPopup(deviceSyncAccount, currentAccount);

            MessageBoxFrame MB = new MessageBoxFrame(control, Res.PHB_TransferMobile);//"Transfer"
            WidgetEventAgent.PopupSubFrame(owner, MB, true);

            return control.CurrentSyncAccount;
        }

        public static SyncAccountInfo PopupWindow(object owner,
            SyncAccountInfos deviceSyncAccount, int sameSyncAccountIndex)
        {
            // Preselects the account at sameSyncAccountIndex.
            SelectSyncAccountPopup control = new SelectSyncAccountPopup(deviceSyncAccount, sameSyncAccountIndex);

            MessageBoxFrame MB = new MessageBoxFrame(control, Res.PHB_TransferMobile);//"Transfer"
            WidgetEventAgent.PopupSubFrame(owner, MB, true);

            return control.CurrentSyncAccount;
        }

    }
}
