using System.Collections.Generic;
using System.Data;
using System.Windows.Input;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.MVVM;

namespace Kies.Plugin.DeviceCommonLib
{
    /// <summary>
    /// The playing, playlist, search and row removal hooks of the device lists.
    /// </summary>
    public abstract partial class DeviceCommBaseVM
    {
        private RelayCommand _viewPropertiesCommand;
        private string _searchText = string.Empty;

        /// <summary>The host's player, which every plug-in shares.</summary>
        public IPlayerControl Player
        {
            get { return Plugin == null || Plugin.PluginHost == null ? null : Plugin.PluginHost.Player; }
        }

        public IPluginPlaylist SelectedPlaylist { get; set; }

        /// <summary>Sets the memory whose rows the list shows.</summary>
        protected virtual void SetMemoryType(EMemoryType type)
        {
        }

        public virtual void OnPlaylistSelected(IPluginPlaylist playlist, bool isSelected)
        {
            SelectedPlaylist = isSelected ? playlist : null;
        }

        /// <summary>Puts the player back on this list's rows after the list changed.</summary>
        protected virtual void PlayerRelocate(bool forceReset)
        {
        }

        /// <summary>Stops the player when it plays this list; bDelete when its item is deleted.</summary>
        public virtual void PlayStop(bool bDelete)
        {
            IPlayerControl player = Player;
            if (player != null && player.OwnerPlugin == Plugin)
            {
                player.Stop();
            }
        }

        /// <summary>Whether the player plays the file of the given memory, and in which state.</summary>
        public virtual bool IsItemPlayed(string filePath, string memPosition, ref PlayStates state)
        {
            return false;
        }

        /// <summary>Ends the wait for an item that the device prepares to be played.</summary>
        public virtual void ReadToPlayInfoCancel_Exec()
        {
            _IsShowHTML5Viewer = false;
            ShowLoadingAnimation = false;
        }

        /// <summary>Drops the handlers that the view model set on the device and the host.</summary>
        protected virtual void EventUnregister()
        {
        }

        public ICommand ViewPropertiesCommand
        {
            get
            {
                return _viewPropertiesCommand ?? (_viewPropertiesCommand = new RelayCommand(ViewPropertiesCommand_Execute, p => SelectedItem != null));
            }
        }

        public virtual void ViewPropertiesCommand_Execute(object sender)
        {
        }

        /// <summary>The text the list is filtered on; empty shows every row.</summary>
        public string SearchText
        {
            get { return _searchText; }
        }

        /// <summary>
        /// Shows only the rows whose file name, title, artist or album holds the text.
        /// </summary>
        public virtual void SearchRealTime(string strSearchText)
        {
            _searchText = strSearchText ?? string.Empty;
            if (ItemsTable == null)
                return;
            ItemsTable.DefaultView.RowFilter = MemoryFilter.SearchFilter(ItemsTable, _searchText);
            OnPropertyChanged("ItemsTable");
        }

        /// <summary>Removes the rows of a deleted file of the given memory.</summary>
        protected virtual void DelToTable(string _curMemType, string strFilePos, IDeviceConnectionInfo _connMode)
        {
            RemoveRows("FilePath", strFilePos, _curMemType);
        }

        /// <summary>Removes the rows of a deleted device object of the given memory.</summary>
        protected virtual void DelToTable(string _curMemType, string strPUOID)
        {
            RemoveRows("PUOID", strPUOID, _curMemType);
        }

        private void RemoveRows(string column, string value, string position)
        {
            foreach (DataTable table in new DataTable[] { OriginTable, ItemsTable })
            {
                if (table == null || !table.Columns.Contains(column))
                    continue;
                foreach (DataRow row in new List<DataRow>(LiveRowsOf(table)))
                {
                    bool samePosition = string.IsNullOrEmpty(position) || !table.Columns.Contains("Position") || row["Position"].ToString() == position;
                    if (samePosition && row[column].ToString() == value)
                        row.Delete();
                }
                table.AcceptChanges();
                if (table == ItemsTable)
                    break;
            }
            SetStatusBarInfo();
        }

        protected static IEnumerable<DataRow> LiveRowsOf(DataTable table)
        {
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                    yield return row;
            }
        }
    }
}
