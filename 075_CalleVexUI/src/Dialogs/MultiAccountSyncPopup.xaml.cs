/*
 * Shows a choice of sync accounts and reports which one was picked. Each raw entry is a string
 * whose text before the first ';' is the account name. Entries without ';' are left out of the
 * combo box, while _lstSyncAccount keeps all of them, so SelectedSyncAccount has to map the
 * display index back. Yes and No set OKClose and close the host frame, after which the caller can
 * read OKClose and SelectedSyncAccount.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using CalleVex.Common.Resources;
using CalleVex.UI.Controls;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for MultiAccountSyncPopup.xaml
    /// </summary>
    public partial class MultiAccountSyncPopup : UserControl
    {
        public List<string> _DisplaylstSyncAccount;
        public List<string> _lstSyncAccount;

        public bool OKClose
        {
            get;
            set;
        }

        public SubFrame SubFrameInstance
        {
            get;
            set;
        }

        public string SelectedSyncAccount
        {
            get
            {
                // Maps the display index back to the raw list, skipping entries without ';' as the
                // display list does. Throws when nothing is selected (index -1).
                int displayIndex = this.ui_cbbAccount.SelectedIndex;
                // The decrement runs only for entries containing ';', because && short-circuits.
                // With ["a;x", "b", "c;y"] and index 1, "a;x" moves the counter to 0, "b" is
                // skipped, and "c;y" matches.
                foreach (string account in this._lstSyncAccount)
                {
                    if (account.IndexOf(";") != -1 && displayIndex-- == 0)
                    {
                        return account;
                    }
                }
                return this._lstSyncAccount[this.ui_cbbAccount.SelectedIndex];
            }
        }

        public MultiAccountSyncPopup(List<string> lstSyncAccount)
        {
            InitializeComponent();

            this._lstSyncAccount = lstSyncAccount;
            this._DisplaylstSyncAccount = new List<string>();

            foreach (string account in lstSyncAccount)
            {
                int idxFirst = account.IndexOf(";");
                if (idxFirst != -1)
                {

                    string actName = account.Substring(0, idxFirst);
                    // The phone-contact account type is shown with its localised mobile label
                    // instead of its raw name.
                    if (actName == "vnd.sec.contact.phone")
                    {
                        actName = Res.PHB_PEP_Mobile;
                    }
                    this._DisplaylstSyncAccount.Add(actName);
                }
            }


            ui_cbbAccount.ItemsSource = this._DisplaylstSyncAccount;

            this.Loaded += new RoutedEventHandler(MultiAccountSyncPopup_Loaded);
        }
		
        void MultiAccountSyncPopup_Loaded(object sender, RoutedEventArgs e)
        {
            // The first item is preselected so that SelectedSyncAccount has a valid index whenever
            // any account is shown.
            if (this.ui_cbbAccount.Items.Count > 0)
            {
                this.ui_cbbAccount.SelectedIndex = 0;
            }
        }
        private void ui_btnYes_Click(object sender, RoutedEventArgs e)
        {            
            OKClose = true;
            this.SubFrameInstance_Closed(null, null);
        }

        private void ui_btnNo_Click(object sender, RoutedEventArgs e)
        {
            OKClose = false;
            this.SubFrameInstance_Closed(null, null);
        }

        private void SubFrameInstance_Closed(object obj, SubFrameCloseEventArgs args)
        {
            // Both buttons call this directly with null arguments. Unsubscribing from Closed first
            // keeps the method from running again if the frame raises that event while closing.
            this.SubFrameInstance.Closed -= SubFrameInstance_Closed;
            this.SubFrameInstance.Close();
        }
       
    }
  
}
