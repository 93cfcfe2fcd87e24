/*
 * Runs a file-open dialog on top of DeviceWindow, handing its list, filter, drive and name
 * controls to ControlInit and reacting to navigation buttons, header sorting and the OK path.
 * Folder changes go through SetCurrentFolder, whose override refreshes the Back and Up buttons
 * from _folderHistory and _rootFolder after the base navigation. OnOK checks typed text in order
 * (empty, folder to enter, bare drive, length, existence) before storing the choice in FileName or
 * FileNames and calling base.OnOK. Cancel empties both results and closes the hosting SubFrame.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// OpenDeviceWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class OpenDeviceWindow : CalleVex.UI.Common.DeviceWindow
    {
        /// <summary>
        /// Remember the current sort, so a second click on the same header reverses it and a click
        /// on another header can clear the old arrow.
        /// </summary>
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;
        private GridViewColumnHeader _lastHeaderClicked = null;

        /// <summary>
        /// Hides the base member but forwards to it; OnOK reads it to choose between FileNames and
        /// FileName.
        /// </summary>
        public new bool MultiSelect
        {
            get { return base.MultiSelect; }
            set { base.MultiSelect = value; }
        }

        public OpenDeviceWindow(IDeviceConnection connection)
            : base(connection)
        {
            InitializeComponent();

            ControlInit(ui_lsvFileList, ui_cbFileType, ui_cbDrive, ui_tbxFileName);
            this.Loaded += new RoutedEventHandler(OnLoaded);
            ui_tbxFileName.KeyDown += new KeyEventHandler(TbxFileName_KeyDown);

            MultiSelect = false;
        }

        private void OnLoaded(object sender, RoutedEventArgs args)
        {
            // Applies the inherited ThumbnailViewMode once the window is loaded.
            SetThumbnailView(ThumbnailViewMode);

            if (this.ThumbnailViewMode == true)
                this.ui_rdbListView.IsChecked = true;
        }

        protected override bool SetCurrentFolder(IFolder_ folder, Dictionary<string, string> fileFilterDictionary, bool addHistory)
        {
            bool result = base.SetCurrentFolder(folder, fileFilterDictionary, addHistory);
            // Runs after the base call so the buttons reflect the folder and history that
            // navigation just set.
            this.ui_btnBack.IsEnabled = _folderHistory.CanBack();

            // Up is disabled only at the first root folder, matching the check in
            // BtnUpFolder_Click.
            if (this._rootFolder[0].FullPath == this._currentFolderInfo.FullPath)
                this.ui_btnUpFolder.IsEnabled = false;
            else
                this.ui_btnUpFolder.IsEnabled = true;

            return result;
        }

        private void LsvFileListHeader_Click(object sender, RoutedEventArgs e)
        {
            var column_header = e.OriginalSource as GridViewColumnHeader;
            var dir = ListSortDirection.Ascending;

            // Clicks on the padding header that fills space after the last column are ignored, as
            // are events not from a column header.
            if (column_header != null &&
                column_header.Role != GridViewColumnHeaderRole.Padding)
            {
                // Column.Header is either the caption string or a GridViewColumnHeader whose
                // Content holds it; the caption is what Sort receives.
                var header = column_header.Column.Header as string;
                if (header == null)
                    header = (string)((GridViewColumnHeader)column_header.Column.Header).Content;

                // A newly clicked column starts ascending, except the creation time column, which
                // starts descending; a repeated click reverses the last direction.
                if (column_header != this._lastHeaderClicked)
                {
                    if (header == Res.CMN_Name)
                        dir = ListSortDirection.Ascending;
                    else if (header == Res.CMN_CreationTime)
                        dir = ListSortDirection.Descending;
                }
                else
                {
                    if (this._lastDirection == ListSortDirection.Ascending)
                        dir = ListSortDirection.Descending;
                    else
                        dir = ListSortDirection.Ascending;
                }

                this.Sort(header, dir);
                // Only the clicked column shows an arrow; the previous column's template is reset
                // to null.
                if (dir == ListSortDirection.Ascending)
                    column_header.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowUp"] as DataTemplate;
                else
                    column_header.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowDown"] as DataTemplate;
                if (this._lastHeaderClicked != null && this._lastHeaderClicked != column_header)
                    this._lastHeaderClicked.Column.HeaderTemplate = null;

                this._lastHeaderClicked = column_header;
                this._lastDirection = dir;
            }
        }

        private void TbxFileName_KeyDown(object sender, KeyEventArgs args)
        {
            // Enter passes priorityFolderMove true, so typed text naming a folder opens it even
            // when folders are selectable.
            if (args.Key == Key.Return)
            {
                OnOK(true);
            }
        }

        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            // Passes false, so with FolderSelectable set a typed folder name is accepted rather
            // than entered.
            OnOK(false);
        }

        protected override void OnOK()
        {
            OnOK(false);
        }

        /// <summary>
        /// Checks run only when _textInputed is true; otherwise the call goes straight to
        /// base.OnOK.
        /// </summary>
        protected void OnOK(bool priorityFolderMove)
        {
            if (this.ui_tbxFileName.Text.Length == 0)
            {
                WidgetEventAgent.MessageBoxPopup
                (
                    this,
                    Res.CMN_MSG_MustSelectFile
                );
                return;
            }

            if (_textInputed == true)
            {

                IFolder_ folder;
                // A found folder other than the current one is entered with a history entry, and
                // the method stops there.
                if (FolderSelectable == false || priorityFolderMove == true)
                {
                    // 폴더 검색.
                    folder = this.SearchFolder(this.ui_tbxFileName.Text);
                    if (folder != null && folder != _currentFolderInfo)
                    {
                        this.SetCurrentFolder(folder, this._fileFilterDictionary, true);
                        return;
                    }
                }
                DriveInfo[] drives = DriveInfo.GetDrives();
                foreach (DriveInfo info in drives)
                {
                    // A drive is refused whether typed as its root name such as "C:\" or without
                    // the trailing backslash such as "C:", compared with both sides upper-cased.
                    if (info.Name.ToUpper() == this.ui_tbxFileName.Text.ToUpper() || info.Name.Substring(0, (info.Name.LastIndexOf("\\"))).ToUpper() == this.ui_tbxFileName.Text.ToUpper())
                    {
                        WidgetEventAgent.MessageBoxPopup
                         (
                             this,
                             Res.CMN_MSG_RestrictDrive
                         );
                        return;
                    }
                }

                string filename;
                // Text without a backslash is taken relative to the current folder, adding a
                // separator only when FullPath lacks one.
                if (this.ui_tbxFileName.Text.IndexOf('\\') < 0)
                {
                    string path;
                    if (this._currentFolderInfo.FullPath[this._currentFolderInfo.FullPath.Length - 1] != '\\')
                        path = this._currentFolderInfo.FullPath + '\\';
                    else
                        path = this._currentFolderInfo.FullPath;

                    filename = path + this.ui_tbxFileName.Text;
                }
                else
                    filename = this.ui_tbxFileName.Text;

                // Full names over 255 characters are rejected with a warning.
                if (filename.Length > 255)
                {
                    WidgetEventAgent.MessageBoxPopup
                    (
                        this,
                        TypedMessagePanel.MessageType.WARNING,
                        Res.CMN_MSG_FileLengthRestrict,
                        Res.CMN_Warning,
                        MessageBoxOption.OK
                    );
                    return;
                }

                // The name must exist as a file or a directory.
                if (File.Exists(filename) == false && Directory.Exists(filename) == false)
                {
                    WidgetEventAgent.MessageBoxPopup
                    (
                        this,
                        Res.CMN_MSG_NoFile
                    );
                    return;
                }

                if (MultiSelect == true)
                {
                    // In multi-select mode the result is a one-element array, reallocated only
                    // when its length differs; directories are stored as DirectoryInfo.FullName.
                    if (FileNames.Length != 1)
                        FileNames = new string[1];

                    if (Directory.Exists(filename) == true)
                        FileNames[0] = new DirectoryInfo(filename).FullName;
                    else
                        FileNames[0] = filename;
                }
                else
                {
                    if (Directory.Exists(filename) == true)
                        FileName = new DirectoryInfo(filename).FullName;
                    else
                        FileName = filename;
                }
            }

            base.OnOK();
        }

        private void RdbThumbnailView_Click(object sender, RoutedEventArgs e)
        {
            this.SetThumbnailView(true);
        }

        private void RdbListView_Click(object sender, RoutedEventArgs e)
        {
            this.SetThumbnailView(false);
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Acts only when the window sits in a SubFrame; both results are emptied, and a
            // MessageBoxFrame host also reports Cancel.
            var main_sub_frame = (CalleVex.UI.Controls.SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);
            if (main_sub_frame != null)
            {
                this.FileName = "";
                this.FileNames = new string[0];

                var message_box_frame = main_sub_frame as MessageBoxFrame;
                if (message_box_frame != null)
                    message_box_frame.ReturnMessageBoxResult = MessageBoxResult.Cancel;

                main_sub_frame.Close();
            }
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            // Passes false so moving back is not recorded as a new history entry.
            if (_folderHistory.Back())
                this.SetCurrentFolder(_folderHistory.Current, this._fileFilterDictionary, false);
        }

        private void BtnUpFolder_Click(object sender, RoutedEventArgs e)
        {
            // Up adds a history entry and does nothing at the root.
            if (this._currentFolderInfo.FullPath != this._rootFolder[0].FullPath)
                this.SetCurrentFolder((IFolder_)this._currentFolderInfo.Parent, this._fileFilterDictionary, true);
        }

        private void BtnBatang_Click(object sender, RoutedEventArgs e)
        {
            // The desktop and personal-documents shortcuts use the path-string overload and add no
            // history entry.
            this.SetCurrentFolder(Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory), this._fileFilterDictionary, false);
        }

        private void BtnMyDocument_Click(object sender, RoutedEventArgs e)
        {
            this.SetCurrentFolder(Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), this._fileFilterDictionary, false);
        }

        private void ui_lsvFileList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }
}
