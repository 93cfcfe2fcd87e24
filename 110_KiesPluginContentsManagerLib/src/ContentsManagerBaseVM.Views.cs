/*
 * View-mode, selection, menu and task hooks for a contents manager view model, all virtual so a
 * derived manager can override any step. The list and thumbnail commands only flip
 * IsThumbnailViewSelected, and the checked variants route through them. Selection changes copy the
 * ListBox selection into SelectedItems, and selection, task completion and task abort all rewrite
 * the status bar from it. The playlist methods rebuild ItemsTable from MyContentsDB and then call
 * RefreshDefaultView.
 */
using System.Collections;
using System.Windows.Controls;
using Kies.Interface.Database;
using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;

namespace Kies.Plugin.ContentsManagerLib
{
    /// <summary>
    /// The list's view, selection, menu and task steps that a contents manager (the music manager)
    /// takes over and hands on to.
    /// </summary>
    public partial class ContentsManagerBaseVM
    {
        public virtual void ShowListViewCommand_Execute(object sender)
        {
            IsThumbnailViewSelected = false;
        }

        public virtual void ShowThumbnailViewCommand_Execute(object sender)
        {
            IsThumbnailViewSelected = true;
        }

        /// <summary>
        /// Forwards to ShowListViewCommand_Execute, so an override of that method also changes what
        /// this checked command does.
        /// </summary>
        public virtual void ListViewCheckedCommand_Execute(object sender)
        {
            ShowListViewCommand_Execute(sender);
        }

        /// <summary>
        /// Forwards to ShowThumbnailViewCommand_Execute, so an override of that method also changes
        /// what this checked command does.
        /// </summary>
        public virtual void ThumnailViewCheckedCommand_Execute(object sender)
        {
            ShowThumbnailViewCommand_Execute(sender);
        }

        public virtual void OpenCommand_Execute(object sender)
        {
            // Passes the verb string to ShowSelectedFile; ViewPropertiesCommand_Execute reuses the
            // same path with "properties".
            ShowSelectedFile("open");
        }

        public virtual void ViewPropertiesCommand_Execute(object sender)
        {
            ShowSelectedFile("properties");
        }

        /// <summary>
        /// The list's selection changed: its items become SelectedItems.
        /// </summary>
        public virtual void ItemSelectionChangedCommand_Execute(object sender)
        {
            // Any sender that is not a SelectionChangedEventArgs whose Source is a ListBox leaves
            // SelectedItems and SelectedItem unchanged.
            SelectionChangedEventArgs e = sender as SelectionChangedEventArgs;
            ListBox list = e == null ? null : e.Source as ListBox;
            if (list != null)
            {
                SelectedItems = list.SelectedItems;
                SelectedItem = list.SelectedItem;
            }
            // Runs even when the selection was not copied, so the status bar is refreshed from
            // whatever SelectedItems already held.
            OnItemSelectionChanged();
        }

        public virtual void OnItemSelectionChanged()
        {
            Plugin.StatusBarMessage = GetRefreshedContentInfo(SelectedItems);
        }

        public virtual void ContextMenuOpeningCommand_Execute(object sender)
        {
        }

        /// <summary>
        /// Edits the selected smart playlist and lists it again.
        /// </summary>
        public virtual void EditSmartPlayListCommand_Execute(object sender)
        {
            // Without a contents DB, or when the selected playlist is not a smart one, nothing is
            // edited.
            if (MyContentsDB == null || !IsSmartPlaylistSelected)
            {
                return;
            }
            // The property is looked up by playlist name; a null result means the edit dialog is
            // never opened.
            SmartPlaylistProperty property = MyContentsDB.GetSmartPlaylistProperty(SelectedPlaylist.Name);
            // The table is reloaded only when the dialog returns true; the dialog receives the
            // property by ref.
            if (property != null && OpenSmartPlayListEditDialog(true, ref property))
            {
                ItemsTable = MyContentsDB.GetPlaylistItemsTable(SelectedPlaylist.Name);
                RefreshDefaultView();
            }
        }

        /// <summary>
        /// Lists the library, or the open playlist, again.
        /// </summary>
        public virtual void SetProfitTable()
        {
            if (MyContentsDB == null)
            {
                return;
            }
            // With no playlist selected the whole contents table is listed; otherwise only that
            // playlist's items, looked up by name.
            ItemsTable = SelectedPlaylist == null ? MyContentsDB.ContentsDataTable : MyContentsDB.GetPlaylistItemsTable(SelectedPlaylist.Name);
            RefreshDefaultView();
        }

        /// <summary>
        /// Empty hook; a derived manager fills in its own menu setup.
        /// </summary>
        public virtual void InitMainMenuCommand()
        {
        }

        public virtual void SetMainMenuCommand()
        {
        }

        public virtual void SetDefaultPlayList()
        {
        }

        public virtual void TaskProvider_Completed(ITaskProvider obj)
        {
            // Completion and abort both rebuild the status text from the current selection.
            Plugin.StatusBarMessage = GetRefreshedContentInfo(SelectedItems);
        }

        public virtual void TaskProvider_Aborted(ITaskProvider obj)
        {
            Plugin.StatusBarMessage = GetRefreshedContentInfo(SelectedItems);
        }

        public virtual void progressScanTaskProvider_Aborted(ITaskProvider obj)
        {
            // An aborted scan reloads the table, so the list shows what the DB holds after the
            // abort.
            SetProfitTable();
        }

        /// <summary>
        /// Progress of a transfer from the device; false stops it, which an aborted task asks for.
        /// </summary>
        protected virtual bool Callback_TransferToPC(CallbackInfo info)
        {
            // A null info returns true and the transfer goes on; only an aborted provider yields
            // false.
            return info == null || !info.ProviderAborted;
        }
    }
}
