/*
 * Keeps a device's files as rows of a DataTable, one row per file, and moves files between the
 * device and the PC through the plug-in's DeviceHelper. RefreshList clears the flags,
 * InitConnectionInfo gives each device connection a memory slot, and DataLoading lists every ready
 * connection; ListCallback and AddFileRow then add rows to OriginTable, with a "Position" taken
 * from the connection the file came from. Deleting and copying go the other way: GetConnectionInfo
 * turns a row's "Position" back into a connection. ItemsTable begins as the same object as
 * OriginTable. The test methods find rows by name, act on them and report a count and size to the
 * host through EndTest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using GongSolutions.Wpf.DragDrop;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.UI.Controls;
using Kies.UI.Dialogs;

namespace Kies.Plugin.DeviceCommonLib
{
    /// <summary>
    /// A callback that takes no arguments and returns nothing.
    /// </summary>
    public delegate void NoParamTimerDelegete();

    /// <summary>
    /// Base of the device content view models (music, e-book, story album): the device's item
    /// table, the memory filter, the selection, the connection of the device and the transfers
    /// between the device and the PC.
    /// </summary>
    public abstract partial class DeviceCommBaseVM : ViewModelBase
    {
        /// <summary>
        /// Which list a device view model shows.
        /// </summary>
        protected enum ManagerType
        {
            Null,
            MUSIC_PLAY,
            EBOOK,
            StoryAlbum
        }

        private DevicePluginBase _plugin;
        /// <summary>
        /// Names the item table and the temp folder, and is passed to every listing call so the
        /// device returns only this kind of content.
        /// </summary>
        private readonly EContentsType _contentsType;
        /// <summary>
        /// The table the view binds to; it starts as the same object as OriginTable.
        /// </summary>
        protected DataTable _itemsTable;
        private object _selectedItem;
        /// <summary>
        /// Starts as an empty list so that DeviceDisconnected can clear it before the view ever
        /// sets a selection.
        /// </summary>
        private IList _selectedItems = new ArrayList();
        private string _statusBarMessage = string.Empty;
        private bool _isAllSelected;
        private bool _showLoadingAnimation;

        protected MultiDragListView _mdListView;
        protected bool _transfertToPC;
        /// <summary>
        /// Read by PopupReadyToPlayInfo, which shows the loading animation while it is true.
        /// </summary>
        protected bool _IsShowHTML5Viewer;
        protected ITaskProvider _globalProvider;

        /// <summary>
        /// MakeDataColumns is virtual and is read here in the base constructor, so a derived
        /// override runs before the derived constructor's body and must not depend on fields that
        /// body sets.
        /// </summary>
        protected DeviceCommBaseVM(DevicePluginBase plugin, EContentsType contentsType)
        {
            _plugin = plugin;
            _contentsType = contentsType;
            // Because OriginTable and ItemsTable are one object, rows added by AddFileRow appear
            // in the view until ItemsTable is set to another table.
            _itemsTable = CreateItemsTable();
            OriginTable = _itemsTable;
        }

        protected ManagerType Type { get; set; }

        public DevicePluginBase Plugin
        {
            get { return _plugin; }
        }

        /// <summary>
        /// The names of the columns of the item table; each list names its own.
        /// </summary>
        protected virtual string[] MakeDataColumns
        {
            // A derived list may also name "ObjectID" or "PUOID", which AddFileRow fills;
            // AddFileRow skips any column that is not named here.
            get { return new string[] { "id", "FileName", "FilePath", "FileSize", "Position" }; }
        }

        protected DataTable CreateItemsTable()
        {
            // The table is named after the contents type, for example "Music". Columns added by
            // name alone hold strings, so "FileSize" is stored as text and SizeOf parses it.
            DataTable table = new DataTable(_contentsType.ToString());
            foreach (string column in MakeDataColumns)
            {
                table.Columns.Add(column);
            }
            return table;
        }

        /// <summary>
        /// Every item read from the device, whatever memory the view filters on.
        /// </summary>
        protected DataTable OriginTable { get; set; }

        public DataTable ItemsTable
        {
            get { return _itemsTable; }
            set
            {
                _itemsTable = value;
                OnPropertyChanged("ItemsTable");
            }
        }

        public virtual object SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        public IList SelectedItems
        {
            get { return _selectedItems; }
            set
            {
                _selectedItems = value;
                OnPropertyChanged("SelectedItems");
            }
        }

        /// <summary>
        /// -1 stands for no selected row, as list controls use it.
        /// </summary>
        private int _selectedIndex = -1;
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                OnPropertyChanged("SelectedIndex");
            }
        }

        public bool IsAllSelected
        {
            get { return _isAllSelected; }
            set
            {
                _isAllSelected = value;
                OnPropertyChanged("IsAllSelected");
            }
        }

        public string StatusBarMessage
        {
            get { return _statusBarMessage; }
            set
            {
                _statusBarMessage = value;
                OnPropertyChanged("StatusBarMessage");
                // The plug-in's status bar gets the message only while this list owns it and the
                // plug-in is not disposed; otherwise the message stays on this view model.
                if (StatusMessageOwner && Plugin != null && !Plugin.IsDispose)
                {
                    Plugin.StatusBarMessage = value;
                }
            }
        }

        /// <summary>
        /// True while this list's plug-in is the one shown, so its messages go to the status bar.
        /// </summary>
        public bool StatusMessageOwner { get; set; }

        public bool ShowLoadingAnimation
        {
            get { return _showLoadingAnimation; }
            set
            {
                _showLoadingAnimation = value;
                OnPropertyChanged("ShowLoadingAnimation");
            }
        }

        /// <summary>True once the device's list has been read.</summary>
        public bool IsListed { get; set; }

        /// <summary>True once the list holds at least one item read from the device.</summary>
        public bool IsItemsAdded { get; set; }

        public virtual string RecentSaveDirecotry { get; set; }

        public string TempFolderPath
        {
            get
            {
                // For example %TEMP%\Kies\Music for the music list; the folder is created on the
                // first read that finds it missing.
                string path = Path.Combine(Path.GetTempPath(), "Kies", _contentsType.ToString());
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }

        #region Connection
        public IDeviceConnectionInfo DevInfo_Internal { get; protected set; }
        public IDeviceConnectionInfo DevInfo_Internal2 { get; protected set; }
        public IDeviceConnectionInfo DevInfo_Internal3 { get; protected set; }
        public IDeviceConnectionInfo DevInfo_External { get; protected set; }
        public IDeviceConnectionInfo DevInfo_External2 { get; protected set; }
        public IDeviceConnectionInfo DevInfo_Current { get; protected set; }

        public ConnectionMode ConMode
        {
            get
            {
                // Falls back to the first internal memory, and to General when no connection is
                // set, as before InitConnectionInfo runs or after a disconnect.
                IDeviceConnectionInfo info = DevInfo_Current ?? DevInfo_Internal;
                return info == null ? ConnectionMode.General : info.ConnectionMode;
            }
        }

        public string CheckedDeviceName
        {
            get
            {
                if (Plugin == null || Plugin.DeviceHelper == null)
                    return string.Empty;
                return Plugin.DeviceHelper.DeviceName;
            }
        }

        /// <summary>
        /// Takes the device's connections in their order: internal memories first, then the
        /// external cards, as the position names "in", "in_2", "in_3", "out_add1", "out_add2" say.
        /// </summary>
        public virtual void InitConnectionInfo()
        {
            // Clears every slot first so that a device with fewer connections than the last one
            // leaves no stale slot behind.
            DevInfo_Internal = DevInfo_Internal2 = DevInfo_Internal3 = null;
            DevInfo_External = DevInfo_External2 = DevInfo_Current = null;
            if (Plugin == null || Plugin.DeviceHelper == null || Plugin.DeviceHelper.Device == null)
                return;
            List<IDeviceConnectionInfo> list = Plugin.DeviceHelper.Device.DeviceConnectionList;
            if (list == null)
                return;
            // The list's order decides each slot. For example, a list of two connections fills
            // DevInfo_Internal and DevInfo_External; a list of three also fills DevInfo_Internal2.
            for (int i = 0; i < list.Count; i++)
            {
                SetConnectionInfo(GetMemoryTypeFromIndex(i), list[i]);
            }
            // The first internal memory becomes current, or null when the list was empty.
            DevInfo_Current = DevInfo_Internal;
            // Hook for derived lists to adapt the view once the connections are known; empty here.
            ViewChangeByConnectionMode();
        }

        private static EMemoryType GetMemoryTypeFromIndex(int index)
        {
            switch (index)
            {
                case 0: return EMemoryType.Internal_1;
                case 1: return EMemoryType.external_1;
                case 2: return EMemoryType.Internal_2;
                case 3: return EMemoryType.Internal_3;
                // Every index from 4 up maps here, so each later connection overwrites
                // DevInfo_External2 and the last one in the list is kept.
                default: return EMemoryType.external_2;
            }
        }

        /// <summary>
        /// Memory types without a case, such as Total, are ignored.
        /// </summary>
        private void SetConnectionInfo(EMemoryType type, IDeviceConnectionInfo info)
        {
            switch (type)
            {
                case EMemoryType.Internal_1: DevInfo_Internal = info; break;
                case EMemoryType.Internal_2: DevInfo_Internal2 = info; break;
                case EMemoryType.Internal_3: DevInfo_Internal3 = info; break;
                case EMemoryType.external_1: DevInfo_External = info; break;
                case EMemoryType.external_2: DevInfo_External2 = info; break;
            }
        }

        /// <summary>
        /// The connection that holds the memory a row's "Position" names.
        /// </summary>
        public IDeviceConnectionInfo GetConnectionInfo(string position)
        {
            switch (GetMemoryType(position))
            {
                case EMemoryType.Internal_2: return DevInfo_Internal2;
                case EMemoryType.Internal_3: return DevInfo_Internal3;
                case EMemoryType.external_1: return DevInfo_External;
                case EMemoryType.external_2: return DevInfo_External2;
                // "Position" strings of the first internal memory, and of any type not matched
                // above, resolve to DevInfo_Internal.
                default: return DevInfo_Internal;
            }
        }

        /// <summary>
        /// AddFileRow writes positions with this method and BATExportTest compares against it, so
        /// both sides use the same strings.
        /// </summary>
        public static string GetPositionString(EMemoryType type)
        {
            return MemoryFilter.PositionOf(type);
        }

        public static EMemoryType GetMemoryType(string position)
        {
            return MemoryFilter.MemoryTypeOf(position);
        }

        /// <summary>
        /// Called when the view's device goes away: the lists and connections are dropped.
        /// </summary>
        public virtual void DeviceDisconnected()
        {
            // Drops every connection and resets the flags before clearing rows; when ItemsTable is
            // still OriginTable, the view empties as well.
            DevInfo_Internal = DevInfo_Internal2 = DevInfo_Internal3 = null;
            DevInfo_External = DevInfo_External2 = DevInfo_Current = null;
            InitListFlag();
            OriginTable.Rows.Clear();
            SelectedItems.Clear();
            SelectedItem = null;
        }

        public virtual void ViewChangeByConnectionMode()
        {
        }
        #endregion

        #region List
        /// <summary>
        /// The rows of one memory, a copy of the whole list for Total or a table without positions.
        /// </summary>
        public DataTable ReflashData_MemType(EMemoryType type)
        {
            SetMemoryType(type);
            return MemoryFilter.Filter(OriginTable, type);
        }

        public virtual void ReflashData()
        {
            // Points the view back at the full table and drops any memory filter.
            ItemsTable = OriginTable;
        }

        public void InitListFlag()
        {
            IsListed = false;
            IsItemsAdded = false;
        }

        /// <summary>
        /// Reads the list of every memory of the device into the item table.
        /// </summary>
        public virtual void DataLoading(bool isRefresh)
        {
            // Without a device helper nothing changes, and IsListed keeps its old value.
            if (Plugin == null || Plugin.DeviceHelper == null)
                return;
            // Without a refresh, the listed rows are added to the ones already there, so loading
            // twice without it lists each file twice.
            if (isRefresh)
            {
                OriginTable.Rows.Clear();
            }
            ShowLoadingAnimation = true;
            // Memories are listed in the order internal 1, 2, 3 and then the two cards; null slots
            // and drives that are not ready are skipped.
            foreach (IDeviceConnectionInfo info in new IDeviceConnectionInfo[] { DevInfo_Internal, DevInfo_Internal2, DevInfo_Internal3, DevInfo_External, DevInfo_External2 })
            {
                if (info == null || !Plugin.DeviceHelper.IsDriveReady(info))
                    continue;
                Plugin.DeviceHelper.ListAllFiles(info, _contentsType, ListCallback);
            }
            // Set even when no drive was ready, so it means that the listing was tried, not that
            // rows exist; IsItemsAdded tells that.
            IsListed = true;
            ShowLoadingAnimation = false;
            SetStatusBarInfo();
        }

        private bool ListCallback(CallbackInfo info)
        {
            // Callbacks of other statuses, without file info, or for directories add no row. The
            // callback returns true in every case.
            if (info == null || info.Status != CallStatus.List || info.FileInfo == null || info.FileInfo.IsDirectory)
                return true;
            AddFileRow(info.FileInfo);
            return true;
        }

        /// <summary>
        /// Adds a row for a file read from the device, with the columns the list has.
        /// </summary>
        protected virtual void AddFileRow(FileInfo_ file)
        {
            DataRow row = OriginTable.NewRow();
            // The device's ObjectID fills both "id" and "ObjectID" when the table has those
            // columns.
            SetColumn(row, "id", file.ObjectID);
            SetColumn(row, "ObjectID", file.ObjectID);
            SetColumn(row, "PUOID", file.PUOID);
            SetColumn(row, "FileName", Path.GetFileName(file.Path));
            SetColumn(row, "FilePath", file.Path);
            // The size goes in as decimal text, which SizeOf and TransferRowsToPC parse back.
            SetColumn(row, "FileSize", file.Size.ToString());
            // The memory comes from comparing the file's connection with the slots set by
            // InitConnectionInfo.
            SetColumn(row, "Position", GetPositionString(GetMemoryTypeOf(file.ConInfo)));
            OriginTable.Rows.Add(row);
            IsItemsAdded = true;
        }

        /// <summary>
        /// Absent columns are skipped without error, so one AddFileRow serves lists whose column
        /// sets differ.
        /// </summary>
        private static void SetColumn(DataRow row, string column, string value)
        {
            if (row.Table.Columns.Contains(column))
                row[column] = value;
        }

        private EMemoryType GetMemoryTypeOf(IDeviceConnectionInfo info)
        {
            // Compares by reference with the slots, so a null connection or one not held by any
            // slot counts as the first internal memory.
            if (info == null || info == DevInfo_Internal) return EMemoryType.Internal_1;
            if (info == DevInfo_Internal2) return EMemoryType.Internal_2;
            if (info == DevInfo_Internal3) return EMemoryType.Internal_3;
            if (info == DevInfo_External) return EMemoryType.external_1;
            if (info == DevInfo_External2) return EMemoryType.external_2;
            return EMemoryType.Internal_1;
        }

        public virtual void RefreshList()
        {
            // The order matters: DataLoading walks the DevInfo slots, so the connections must be
            // read before it runs, and it clears the old rows because isRefresh is true.
            InitListFlag();
            InitConnectionInfo();
            DataLoading(true);
        }

        public virtual void GetMetaData()
        {
        }

        public virtual void SetContentsInfo()
        {
            SetStatusBarInfo();
        }

        protected virtual void SetStatusBarInfo()
        {
        }

        public virtual void UpdateLoaingControlMessage(string message)
        {
        }

        public void DeleteMultiDragList()
        {
            _mdListView = null;
        }
        #endregion

        #region Menus
        public virtual void InitPluginContextMenu()
        {
        }

        public virtual void SetMainMenuCommand(bool isFirst)
        {
        }

        public virtual void UnloadMainMenuCommand()
        {
        }
        #endregion

        #region Messages
        /// <summary>
        /// Tells that the device cannot be reached; true when the user asks to read the list again.
        /// </summary>
        public bool PopUpErrorMsgBox(string deviceName)
        {
            // Shows the device name above the localized disconnect message; only OK returns true,
            // so any other result returns false.
            return KiesMessageBox.Show(string.Format("{0}\n{1}", deviceName, Res.MSG_DeviceDisconnected), Res.MNU_Error, MessageBoxButton.OKCancel) == MessageBoxResult.OK;
        }
        #endregion

        #region Drag and drop
        public virtual void DragOver(DropInfo dropInfo)
        {
            if (dropInfo == null)
                return;
            // Only a data object or an array of strings can be copied in; anything else shows the
            // drop as refused.
            dropInfo.Effects = dropInfo.Data is IDataObject || dropInfo.Data is string[] ? DragDropEffects.Copy : DragDropEffects.None;
        }

        public virtual void Drop(DropInfo dropInfo)
        {
        }

        public virtual void Drop(DropInfo dropInfo, IPluginPlaylist playlist)
        {
            // The playlist is ignored here and the drop goes to the general handler; derived lists
            // may override either overload.
            Drop(dropInfo);
        }
        #endregion

        #region Basic automated test
        /// <summary>
        /// The action that a basic automated test's result answers; the plug-in's own when unset.
        /// </summary>
        public string BatActionID { get; set; }

        /// <summary>
        /// The files of a folder that a test imports; null when the folder does not exist.
        /// </summary>
        public virtual string[] GetFilesFromDirectory(string directory)
        {
            if (!Directory.Exists(directory))
                return null;
            // Returns full paths of the files directly in the folder; subfolders are not searched.
            return Directory.GetFiles(directory);
        }

        /// <summary>
        /// Sends the result of a basic automated test to the host.
        /// </summary>
        public void EndTest(BATErrorCode code, string description)
        {
            EndTest(code, description, 0, 0);
        }

        protected void EndTest(BATErrorCode code, string description, int count, long size)
        {
            // Without a plug-in or host no result is sent at all.
            if (Plugin == null || Plugin.PluginHost == null)
                return;
            ActionResponse response = new ActionResponse();
            // A test-specific action id takes precedence over the plug-in's own one.
            response.ActionID = BatActionID ?? Plugin.BatActionID;
            response.Parameter.ErrorCode = code;
            // A null description is sent as an empty string.
            response.Parameter.ErrorDescription = description ?? string.Empty;
            response.Parameter.ValidFileCount = count;
            response.Parameter.TotalValidFileSize = size;
            Plugin.PluginHost.SendBATResult(response);
        }

        private List<DataRow> LiveRows()
        {
            List<DataRow> rows = new List<DataRow>();
            foreach (DataRow row in OriginTable.Rows)
            {
                // Deleted rows are left out because reading their current values throws;
                // AcceptChanges later removes them from the table.
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                    rows.Add(row);
            }
            return rows;
        }

        protected static string RowValue(DataRow row, string column)
        {
            // A missing column gives an empty string, and so does a DBNull value, whose ToString
            // is empty.
            return row.Table.Columns.Contains(column) ? row[column].ToString() : string.Empty;
        }

        /// <summary>
        /// The rows whose file name or device path is one of the names; every row for null.
        /// </summary>
        protected List<DataRow> FindRows(IEnumerable<string> names)
        {
            List<DataRow> rows = LiveRows();
            if (names == null)
                return rows;
            List<string> wanted = new List<string>(names);
            // A name matches case-insensitively on the file name, on the full device path, or on
            // the file-name part of both. For example, "C:\Music\Song.MP3" matches a row whose
            // "FilePath" is "/Music/song.mp3", since both give "song.mp3" ignoring case. One name
            // can match several rows, such as the same file name in two memories.
            return rows.FindAll(row => wanted.Exists(name =>
                string.Equals(name, RowValue(row, "FileName"), StringComparison.OrdinalIgnoreCase) ||
                string.Equals(name, RowValue(row, "FilePath"), StringComparison.OrdinalIgnoreCase) ||
                string.Equals(Path.GetFileName(name), Path.GetFileName(RowValue(row, "FilePath")), StringComparison.OrdinalIgnoreCase)));
        }

        protected static long SizeOf(IEnumerable<DataRow> rows)
        {
            long size = 0;
            foreach (DataRow row in rows)
            {
                long value;
                // Empty or unparsable sizes add nothing; for example, "1024" and "abc" sum to
                // 1024.
                if (long.TryParse(RowValue(row, "FileSize"), out value))
                    size += value;
            }
            return size;
        }

        /// <summary>
        /// Reads the device's list and answers with its count and size.
        /// </summary>
        public void BATListTest(EContentsType type, string folder = null)
        {
            if (Plugin == null || Plugin.DeviceHelper == null)
            {
                EndTest(BATErrorCode.NotConnectedDevice, string.Empty);
                return;
            }
            // The list is read again first, so the count reflects the device now and not an
            // earlier listing.
            RefreshList();
            List<DataRow> rows = LiveRows();
            EndTest(BATErrorCode.Success, string.Empty, rows.Count, SizeOf(rows));
        }

        /// <summary>
        /// Copies the files to the device's default folder of this list, on the external card
        /// when asked.
        /// </summary>
        public void BATImportTest(string[] files, string playlist, bool toExternal = false)
        {
            // Only the first card is a target for an external import.
            IDeviceConnectionInfo target = toExternal ? DevInfo_External : DevInfo_Internal;
            if (Plugin == null || Plugin.DeviceHelper == null || target == null)
            {
                EndTest(BATErrorCode.NotConnectedDevice, string.Empty);
                return;
            }
            if (files == null || files.Length == 0)
            {
                EndTest(BATErrorCode.InvalidParameter, string.Empty);
                return;
            }
            BATErrorCode result = BATErrorCode.Success;
            // The device's default folder for this list's media type.
            string folder = Plugin.DeviceHost.GetDefaultFolder(target, ToMediaType(_contentsType), false);
            // A callback that reports an error turns the result into CannotWriteFile; the result
            // is read right after the call returns.
            Plugin.DeviceHelper.TransferToDevice(target, files, folder, null, info =>
            {
                if (info.Error != CallError.Success)
                    result = BATErrorCode.CannotWriteFile;
                return true;
            }, TransferDeviceSyncFlag.NONE);
            // Reports the number of files asked for and a size of 0, not what the device received.
            EndTest(result, string.Empty, files.Length, 0);
        }

        /// <summary>
        /// Deletes the named files from the device.
        /// </summary>
        public void BATDeleteTest(List<string> files, EMediaType mediaType)
        {
            // The empty check comes first because FindRows treats null as every row, so a missing
            // list would otherwise delete everything.
            if (files == null || files.Count == 0)
            {
                EndTest(BATErrorCode.InvalidParameter, string.Empty);
                return;
            }
            DeleteRows(FindRows(files));
        }

        /// <summary>
        /// Deletes every file of the list from the device.
        /// </summary>
        public void BATDeleteAllTest(EMediaType mediaType)
        {
            // Null asks FindRows for every live row.
            DeleteRows(FindRows(null));
        }

        private void DeleteRows(List<DataRow> rows)
        {
            if (Plugin == null || Plugin.DeviceHelper == null)
            {
                EndTest(BATErrorCode.NotConnectedDevice, string.Empty);
                return;
            }
            if (rows.Count == 0)
            {
                EndTest(BATErrorCode.FileNotFound, string.Empty);
                return;
            }
            // Count and size are read before DeleteFromDevice, since its deleted rows could no
            // longer be read.
            int count = rows.Count;
            long size = SizeOf(rows);
            EndTest(DeleteFromDevice(rows) ? BATErrorCode.Success : BATErrorCode.Fail, string.Empty, count, size);
        }

        /// <summary>
        /// Deletes the rows' files from the device and the rows from the list; false when a file
        /// could not be deleted.
        /// </summary>
        protected bool DeleteFromDevice(List<DataRow> rows)
        {
            bool ok = true;
            foreach (DataRow row in rows)
            {
                // Path and position are read before any deletion in this pass, since the row
                // itself may be one of the OriginTable rows deleted below.
                string path = RowValue(row, "FilePath");
                // The file is deleted on the connection that the row's "Position" names.
                Plugin.DeviceHelper.Delete(GetConnectionInfo(RowValue(row, "Position")), path, null, info =>
                {
                    if (info.Error != CallError.Success)
                        ok = false;
                    return true;
                });
                string position = RowValue(row, "Position");
                // The passed rows may belong to another table, such as a filtered copy, so
                // OriginTable rows with the same path and position are deleted too.
                foreach (DataRow origin in LiveRows())
                {
                    if (RowValue(origin, "FilePath") == path && RowValue(origin, "Position") == position)
                        origin.Delete();
                }
                // When the row was itself in OriginTable it is already Deleted here and is
                // skipped.
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                    row.Delete();
            }
            // Deleted rows leave OriginTable for good here; a row from another table stays in the
            // Deleted state until that table accepts its changes. Rows are deleted whatever the
            // callbacks reported; ok only records whether a device call failed.
            OriginTable.AcceptChanges();
            return ok;
        }

        /// <summary>
        /// Copies the rows' files from the device into the folder; false when a copy failed.
        /// </summary>
        protected bool TransferRowsToPC(List<DataRow> rows, string folder)
        {
            bool ok = true;
            foreach (DataRow row in rows)
            {
                ulong size;
                // An unparsable size leaves 0, which is passed on as the size.
                ulong.TryParse(RowValue(row, "FileSize"), out size);
                // Each file is copied in its own call, from the connection its "Position" names.
                Plugin.DeviceHelper.TransferToPC(GetConnectionInfo(RowValue(row, "Position")), new string[] { RowValue(row, "FilePath") }, size, folder, info =>
                {
                    if (info.Error != CallError.Success)
                        ok = false;
                    return true;
                }, TransferPCFlag.NONE);
            }
            // The folder is remembered even when a copy failed, and SaveToPCPlayListCommand uses
            // it next.
            RecentSaveDirecotry = folder;
            return ok;
        }

        /// <summary>
        /// Copies the named files (every file for null) from the device into the folder.
        /// </summary>
        public void BATExportTest(string[] files, string folder, EMediaType mediaType, bool fromExternal = false)
        {
            if (Plugin == null || Plugin.DeviceHelper == null)
            {
                EndTest(BATErrorCode.NotConnectedDevice, string.Empty);
                return;
            }
            if (string.IsNullOrEmpty(folder))
            {
                EndTest(BATErrorCode.InvalidParameter, string.Empty);
                return;
            }
            // Only rows of the first internal memory, or of the first card when asked, are
            // exported; a table without "Position" keeps every match.
            string position = GetPositionString(fromExternal ? EMemoryType.external_1 : EMemoryType.Internal_1);
            List<DataRow> rows = FindRows(files).FindAll(row => !OriginTable.Columns.Contains("Position") || RowValue(row, "Position") == position);
            if (rows.Count == 0)
            {
                EndTest(BATErrorCode.FileNotFound, string.Empty);
                return;
            }
            EndTest(TransferRowsToPC(rows, folder) ? BATErrorCode.Success : BATErrorCode.CannotWriteFile, string.Empty, rows.Count, SizeOf(rows));
        }

        private static EMediaType ToMediaType(EContentsType type)
        {
            switch (type)
            {
                case EContentsType.Music: return EMediaType.Music;
                case EContentsType.Ebook: return EMediaType.eBook;
                case EContentsType.Photo: return EMediaType.Photo;
                case EContentsType.Video: return EMediaType.Movie;
                // Video maps to Movie, and contents types without a case map to Unknown.
                default: return EMediaType.Unknown;
            }
        }
        #endregion

        protected override void Dispose(bool isDisposing)
        {
            _mdListView = null;
            // After this Plugin is null, and the methods that check it return early.
            _plugin = null;
            base.Dispose(isDisposing);
        }
    }
}
