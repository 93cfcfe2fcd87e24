/*
 * View model for the e-book list of the connected device, built on DeviceCommBaseVM. ItemsTable
 * holds the rows of the chosen memory, as read by ReflashData_MemType, and EbookList exposes its
 * default view to the view. Choosing a memory, either directly or through one of the radio-button
 * booleans, reloads the table, clears the selection and refreshes the status bar. OnPluginLoaded
 * does the first read. The Delete and Save commands work on the selected rows and are enabled only
 * while something is selected.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Input;
using Kies.Interface.Multimedia;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.Plugin.DeviceCommonLib;

namespace Kies.Plugin.DeviceEbook
{
    /// <summary>
    /// The e-books on the connected device: the list of one memory or of all, deletion and saving
    /// to the PC.
    /// </summary>
    public class DeviceEbookVM : DeviceCommBaseVM
    {
        /// <summary>
        /// When true, OnPluginLoaded reads nothing, so the list stays as the test sets it.
        /// </summary>
        private readonly bool _isBasicTest;
        /// <summary>
        /// Starts at Total, so the first read covers every memory.
        /// </summary>
        private EMemoryType _memoryType = EMemoryType.Total;
        private bool _addFileFinished;
        private RelayCommand _deleteCommand;
        private RelayCommand _saveCommand;

        /// <summary>
        /// isBasicTest is true when an automated test, not the user, drives the list.
        /// </summary>
        public DeviceEbookVM(DeviceEbookPlugin plugin, bool isBasicTest)
            : base(plugin, EContentsType.Ebook)
        {
            _isBasicTest = isBasicTest;
            Type = ManagerType.EBOOK;
            InitConnectionInfo();
        }

        protected override string[] MakeDataColumns
        {
            get
            {
                // GetMetaData and SetStatusBarInfo read the Title, FileName and FileSize cells by
                // these exact names.
                return new string[] { "id", "Title", "FileName", "FilePath", "Author", "Category", "ReadDate", "Publisher",
                    "PublishDate", "FileSize", "Copyright", "ISBN", "Position" };
            }
        }

        public DataView EbookList
        {
            // Null until a table is loaded, so a binding shows no rows instead of failing.
            get { return ItemsTable == null ? null : ItemsTable.DefaultView; }
        }

        public override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            // EbookList is derived from ItemsTable and raises nothing of its own, so each
            // ItemsTable change must also announce EbookList or the view keeps the old rows.
            if (propertyName == "ItemsTable")
                base.OnPropertyChanged("EbookList");
        }

        #region Memory
        public EMemoryType MemoryType
        {
            get { return _memoryType; }
            set
            {
                // Without this guard, setting the same memory again would re-read the list and
                // drop the user's selection.
                if (_memoryType == value) return;
                _memoryType = value;
                // The table is reloaded before the selection is cleared and the status bar is
                // counted, because the old selected rows belong to the old table.
                ItemsTable = ReflashData_MemType(_memoryType);
                SelectedItems.Clear();
                SelectedItem = null;
                SetStatusBarInfo();
                // Every radio-button boolean is computed from _memoryType, so all of them are
                // announced together: the new one reads true and the old one false.
                OnPropertyChanged("MemoryType", "UseViewEMemoryType", "IsTotalMemorySelected", "IsInternalMemorySelected",
                    "IsInternalMemorySelected_2", "IsInternalMemorySelected_3", "IsExternalMemorySelected");
            }
        }

        /// <summary>The memory that the view's radio buttons show.</summary>
        public override EMemoryType UseViewEMemoryType
        {
            get { return MemoryType; }
            set { MemoryType = value; }
        }

        public bool IsTotalMemorySelected
        {
            get { return _memoryType == EMemoryType.Total; }
            // A false value is ignored, so a button that gets unchecked changes nothing; only the
            // button set to true picks the memory.
            set { if (value) MemoryType = EMemoryType.Total; }
        }

        public bool IsInternalMemorySelected
        {
            get { return _memoryType == EMemoryType.Internal_1; }
            set { if (value) MemoryType = EMemoryType.Internal_1; }
        }

        public bool IsInternalMemorySelected_2
        {
            get { return _memoryType == EMemoryType.Internal_2; }
            set { if (value) MemoryType = EMemoryType.Internal_2; }
        }

        public bool IsInternalMemorySelected_3
        {
            get { return _memoryType == EMemoryType.Internal_3; }
            set { if (value) MemoryType = EMemoryType.Internal_3; }
        }

        public bool IsExternalMemorySelected
        {
            get { return _memoryType == EMemoryType.external_1; }
            set { if (value) MemoryType = EMemoryType.external_1; }
        }
        #endregion

        /// <summary>One-shot signal to the view that added files are in the list.</summary>
        public bool AddFileFinished
        {
            get { return _addFileFinished; }
            set
            {
                // There is no equality check, so setting true again still notifies the view each
                // time.
                _addFileFinished = value;
                OnPropertyChanged("AddFileFinished");
            }
        }

        /// <summary>
        /// Reads the device's list the first time the plug-in is shown.
        /// </summary>
        public void OnPluginLoaded()
        {
            // This is set before the early return, so SetStatusBarInfo may write the status bar
            // even in a test or when the list is already loaded.
            StatusMessageOwner = true;
            if (_isBasicTest || IsListed)
                return;
            // The connection info is read again if it is missing.
            if (DevInfo_Internal == null)
                InitConnectionInfo();
            DataLoading(false);
            ItemsTable = ReflashData_MemType(_memoryType);
            UIUpdate = true;
        }

        /// <summary>
        /// A book without a title shows its file name without the extension.
        /// </summary>
        public override void GetMetaData()
        {
            // Deleted rows are skipped because reading their cells throws. Example: an empty Title
            // with FileName "Tale.epub" becomes "Tale".
            foreach (DataRow row in OriginTable.Rows)
            {
                if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                    continue;
                if (string.IsNullOrEmpty(row["Title"].ToString()))
                    row["Title"] = Path.GetFileNameWithoutExtension(row["FileName"].ToString());
            }
            UIUpdate = true;
        }

        protected override void SetStatusBarInfo()
        {
            int count = 0;
            long size = 0;
            if (ItemsTable != null)
            {
                foreach (DataRow row in ItemsTable.Rows)
                {
                    if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                        continue;
                    long value;
                    // A FileSize that doesn't parse adds no bytes but the book is still counted.
                    // Example: sizes 1000, "" and 2500 give count 3 and size 3500.
                    if (long.TryParse(row["FileSize"].ToString(), out value))
                        size += value;
                    count++;
                }
            }
            if (StatusMessageOwner)
                StatusBarMessage = string.Format("{0} {1}, {2}", count, Res.MNU_EBOOK, Util.GetFileSize(size));
        }

        #region Commands
        public ICommand DeleteCommand
        {
            get
            {
                // Created on first read and then reused. CanExecute is false for a null or empty
                // selection.
                return _deleteCommand ?? (_deleteCommand = new RelayCommand(p => DeleteSelected(), p => SelectedItems != null && SelectedItems.Count > 0));
            }
        }

        public ICommand SaveCommand
        {
            get
            {
                return _saveCommand ?? (_saveCommand = new RelayCommand(p => SaveSelected(), p => SelectedItems != null && SelectedItems.Count > 0));
            }
        }

        private List<DataRow> SelectedRows()
        {
            List<DataRow> rows = new List<DataRow>();
            foreach (object item in SelectedItems)
            {
                DataRowView view = item as DataRowView;
                // Only DataRowView items whose rows are still live are taken, so a row removed by
                // an earlier reload is passed over.
                if (view != null && view.Row.RowState != DataRowState.Deleted && view.Row.RowState != DataRowState.Detached)
                    rows.Add(view.Row);
            }
            return rows;
        }

        private void DeleteSelected()
        {
            if (Plugin == null || Plugin.DeviceHelper == null)
                return;
            // After the delete the list is read again so it matches the device. The selection is
            // then cleared because its rows are gone.
            DeleteFromDevice(SelectedRows());
            ItemsTable = ReflashData_MemType(_memoryType);
            SelectedItems.Clear();
            SetStatusBarInfo();
        }

        private void SaveSelected()
        {
            if (Plugin == null || Plugin.DeviceHelper == null)
                return;
            // Falls back to My Documents when no recent save folder is known.
            string folder = string.IsNullOrEmpty(RecentSaveDirecotry)
                ? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments)
                : RecentSaveDirecotry;
            TransferRowsToPC(SelectedRows(), folder);
        }
        #endregion
    }
}
