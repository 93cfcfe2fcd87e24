/*
 * Handles the user and device events of the disc-burning window: drive removal and selection,
 * switching between data and audio mode, building the folder tree of files to burn, renaming
 * entries, and the checks that run before a burn starts. Most handlers work on `_CurrentItem`, the
 * folder shown in the file list. That folder's `FileList` holds child entries, including a ".."
 * entry, and `Parent` links lead up to the root `_FileSystemForData`, whose `Name` is empty. The
 * folder combo is rebuilt from this tree each time navigation changes. A burn runs only after a
 * fixed chain of checks passes; each check shows its own modal notice and returns false to stop
 * the click.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.Media;
using CalleVex.UI.Common;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using RocketDivision.StarBurnX;
using MessageType = CalleVex.UI.Dialogs.TypedMessagePanel.MessageType;
using ListHeaderCommand = CalleVex.Widget.CDRip.ListHeaderCommand;

namespace CalleVex.Widget.CDBurn
{
    public partial class CDBurnMainWindow : UserControl
    {
        /// <summary>
        /// CD-Drive Disconnect Event Handler
        /// </summary>
        /// <param name="drive">removed Drive String</param>
        private void CDBURN_CDDeviceDisConnectedEvent(string drive)
        {
            // The colon is stripped so that, for example, "E:" becomes "E" before it is compared
            // with `_currentDrive`.
            WriteLog(string.Format("Removed Drive:{0}", drive));
            Eventdrive = drive.Replace(":", "");
            // Drives that `IsExistDrive` does not recognise are ignored entirely, with no
            // interruption and no device refresh.
            if (!IsExistDrive(drive)) return;
            // A running burn is interrupted only when the removed drive is the selected one and a
            // progress window exists.
            if (_currentDrive.Equals(Eventdrive) && burningProgress != null)
            {
                // The status stays ERROR while the message box is shown and the progress frame is
                // force-closed, and is set back to NORMAL afterwards.
                _burnStatus = BurnStatus.ERROR;

                WidgetEventAgent.MessageBoxPopup(this,
                   CalleVex.Common.Resources.Res.CDB_DEVICE_DISCONNECTED,
                   CalleVex.Common.Resources.Res.CDB_MainTitle,
                   CalleVex.UI.Dialogs.MessageBoxOption.OK);

                MainSubFrame.ForcedClose(false);

                _burnStatus = BurnStatus.NORMAL;
            }            
            // The device list is refreshed for every recognised drive, whether or not a burn was
            // interrupted.
            RefreshDevice(DeviceOperation.Disconnected, drive);
        }

        private void ui_btnBurnSetting_Click(object sender, RoutedEventArgs e)
        {
            // The settings panel gets both this window and its hosting frame, so it can reach back
            // to the window and close its own frame.
            BurnSetting obj = new BurnSetting();
            obj._MainWindow = this;

            MessageBoxFrame m = new MessageBoxFrame(obj, Res.CMN_Setting);
            obj.SubFrameInstance = m;
            WidgetEventAgent.PopupSubFrame(this, m, true);
        }

        private void ui_TabCtrl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ui_TabCtrl.SelectedItem != null)
            {   
                // Tab index 0 selects data mode and any other index selects audio mode;
                // `ChangePanel` runs only when the mode actually differs.
                if (ui_TabCtrl.SelectedIndex == 0)
                {
                    if (_burnMode != BurnMode.DATACD)
                        ChangePanel(BurnMode.DATACD, true, true);
                }
                else
                {
                    if (_burnMode != BurnMode.AUDIOCD)
                        ChangePanel(BurnMode.AUDIOCD, true, true);
                }
                // The Remove button state is recomputed because the list now shows the other
                // mode's files.
                ui_btnRemoveFileList.IsEnabled = IsDeletable();
                ui_listviewFileList.Focus();
            }
        }

        private void ui_cbDriveList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CDDeviceInfo item = ui_cbDriveList.SelectedItem as CDDeviceInfo;
            if (item != null)
            {
                _currentDrive = item.DriveName;
                // Cached disc, drive and speed data for the old drive are cleared; `EnableDisk`
                // treats a null `m_currentDiscInfo` as no disc inserted.
                m_currentDiscInfo = null;
                m_activeDrive = null;
                m_driveSpeed = null;
                ui_tbkDiskType.Text = item.DriveTypeName;
                InitGageCtrl();
                SetGageValues();
                SetCurrentDrive(item.Drive);
            }
        }

        /// <summary>
        /// Marks the disc name as user-edited whenever the typed text differs from the default name
        /// built from today's date and the total size.
        /// </summary>
        private void ui_cbbDiscName_TextChanged(object sender, RoutedEventArgs e)
        {
            string sDiscChanged = ui_cbbDiscName.Text;
            DateTime now = System.DateTime.Now;
            string sYY, sMM, sDD, sSize;
            sYY = now.Year.ToString();
            sMM = now.Month.ToString();
            sDD = now.Day.ToString();
            // The size is in whole kilobytes, truncated; for example, 3,146,000 bytes gives 3072.
            int nTS = (int)(_totalBYTESize / 1024);
            sSize = nTS.ToString();
            string s = string.Format(Res.CDB_FORMAT_DISCNAME, sYY, sMM, sDD, sSize);
            if (s != sDiscChanged)
                _bDiscChanged = true;
        }

        /// <summary>
        /// Counts the selected list rows that are not the ".." entry and whose `IsSelected` flag is
        /// set; an empty selection gives 0.
        /// </summary>
        private int GetCheckedItems()
        {
            int count = 0;

            if (ui_listviewFileList.SelectedItems.Count != 0)
            {
                foreach (CDBurnData.FileItem item in ui_listviewFileList.SelectedItems)
                {
                    if (item.Name.Equals("..") == false)
                    {
                        if (item.IsSelected)
                            count++;
                    }
                }
            }

            return count;
        }

        private void ui_btnRemoveFileList_Click(object sender, RoutedEventArgs e)
        {
            // Removal needs at least one checked, non-".." row, but the count in the question
            // below includes every selected row.
            if (GetCheckedItems() > 0)
            {
                int i = 0;
                string strType = "";
                bool bFolder = true;
                bool bFile = true;

                foreach (CDBurnData.FileItem item in ui_listviewFileList.SelectedItems)
                {
                    // `bFile` stays true only if no directory is selected, and `bFolder` only if
                    // no file is; for example, two files and one folder leave both false, so the
                    // mixed caption is used with a count of 3.
                    if (item.IsDirectory)
                        bFile = false;
                    else
                        bFolder = false;
                    
                    i++;                
                }

                if (bFile)
                {
                    strType = Res.CDB_CAPTION_FILE;
                }
                else if (bFolder)
                {
                    strType = Res.CTM_Folder;
                }
                else
                {
                    strType = Res.MYD_MemberTitle;
                }


                MessageBoxResult result = MessageBoxPopupSayYes(MessageType.Question, string.Format(Res.CDB_FILEDELETE_QS, i, strType));


                if (result == MessageBoxResult.Yes)
                {
                    // The flag is cleared only after a confirmed Yes, just before `RemoveFiles`
                    // runs.
                    _loadDeserialize = false;
                    RemoveFiles();
                }
                
               }
        }

        public void ComboBoxStyle_Insert(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Moves the list one level up, unless it is already showing the root, and rebuilds the
        /// folder combo for the new level.
        /// </summary>
        public void ui_btnUpFolder_Click(object sender, RoutedEventArgs e)
        {
            if (_CurrentItem != null)
            {
                if (_CurrentItem != _FileSystemForData)
                {
                    _CurrentItem = _CurrentItem.Parent;
                    ui_listviewFileList.ItemsSource = _CurrentItem.FileList;
                    InitCD_DirectoryList(_CurrentItem);
                }
            }
        }

        /// <summary>
        /// Rebuilds the folder combo, then selects the first entry whose file item equals
        /// `DisplayItem` by counting entries until a match is found.
        /// </summary>
        private void InitCD_DirectoryList(CDBurnData.FileItem DisplayItem)
        {
            ui_cbDrive.Items.Clear();

            int index = 0;
            // The entries are built from the `CurrentItem` property, so `DisplayItem` is expected
            // to be the folder currently shown.
            DriveComboAddSubFolder(0, DisplayItem, 0);

            foreach (DriveComboData data in ui_cbDrive.Items)
            {
                if (data.fileItem.Equals(DisplayItem))
                {
                    break;
                }
                index++;
            }

            ui_cbDrive.SelectedIndex = index;
        }

        /// <summary>
        /// Builds the ".." entry placed in each new folder. Its paths are copied from
        /// `_CurrentItem`, not from `parent`. Other code skips this entry by its ".." name.
        /// </summary>
        public CDBurnData.FileItem CreateDotDirectory(CDBurnData.FileItem parent)
        {
            CDBurnData.FileItem file = new CDBurnData.FileItem();
            file.SetParent(parent);
            file.Name = "..";
            file.FullSourcePath = _CurrentItem.FullSourcePath;
            file.DestinationPath = _CurrentItem.DestinationPath;
            file.IsDirectory = true;
            file.IsSelected = true;
            file.TargetName = "..";
            file.IsMoveUp = true;
            return file;
        }

        public void ui_btnNewFolder_Click(object sender, RoutedEventArgs e)
        {
            if (_CurrentItem != null)
            {

                CDBurnData.FileItem temp = new CDBurnData.FileItem();
                temp.SetParent(_CurrentItem);
                temp.DestinationPath = _CurrentItem.DestinationPath;
                // A new folder inherits the current folder's destination; inside the root, whose
                // name is empty, the destination becomes "\" instead.
                temp.CurrentDir = _CurrentItem.CurrentDir + @"\" + "NewFolder";
                if (_CurrentItem.Name.Equals(""))
                {
                    temp.DestinationPath = @"\";
                }

                temp.IsDirectory = true;
                temp.IsSelected = true;
                // Each new folder starts with its own ".." entry, so navigating into it offers a
                // way back up.
                temp.FileList.Add(CreateDotDirectory(temp));

                int index = 0;

                index = FindLastNewFolder();

                // The number is the lowest one not already used by a "NewFolder n" entry in this
                // folder.
                temp.Name = string.Format("NewFolder {0}", index);
                temp.TargetName = string.Format("NewFolder {0}", index);

                _CurrentItem.FileList.Add(temp);
                ui_listviewFileList.ItemsSource = _CurrentItem.FileList;
                ui_listviewFileList.SelectedValue = temp;
                ui_notice.Visibility = Visibility.Hidden;
                InitUI();
            }
        }

        /// <summary>
        /// Returns the smallest n for which "NewFolder n" is not a name in the current folder.
        /// After each match the scan restarts from the first entry, because setting i to -1 makes
        /// the loop continue at 0. For example, "NewFolder 1" listed before "NewFolder 0" gives 2.
        /// </summary>
        private int FindLastNewFolder()
        {
            int index = 0;
            int count = _CurrentItem.FileList.Count;
            for (int i=0; i < count; i++)
            {
                if (_CurrentItem.FileList[i].Name.Equals(string.Format("NewFolder {0}", index)))
                {
                    i = -1;
                    index++;    
                }
            }
            return index;
        }

        private void ui_cbDrive_DropDownClosed(object sender, EventArgs e)
        {
            // When the drop-down closes, the chosen folder becomes the current one; if nothing is
            // selected, the combo is rebuilt around the folder already shown.
            DriveComboData item = ui_cbDrive.SelectedItem as DriveComboData;
            if (item != null)
            {
                ui_listviewFileList.ItemsSource = item.fileItem.FileList;
                _CurrentItem = item.fileItem;
            }

            ui_cbDrive.Items.Clear();
            InitCD_DirectoryList(_CurrentItem);
        }

        /// <summary>
        /// `tempFile.FileList` holds the ancestor chain: index 0 is the parent of the current
        /// folder and the last index is the root. This method inserts the subfolders of ancestor i
        /// at `nIndex` with indent `tab`. When one of them is the next ancestor down (index i-1),
        /// it recurses into that ancestor one indent deeper, so the siblings of each folder on the
        /// path appear beneath it. It returns the next free insertion index.
        /// </summary>
        private int SubFolderAdd(int nIndex, CDBurnData.FileItem tempFile, int i, int tab)
        {
            foreach (CDBurnData.FileItem temp in tempFile.FileList[i].FileList)
            {
                if (temp.IsDirectory && !temp.Name.Equals(".."))
                {
                    ui_cbDrive.Items.Insert(nIndex, new DriveComboData(temp.Name, temp.FullSourcePath, tab, temp));
                    nIndex++;
                    if (i > 0)
                    {
                        if (temp == tempFile.FileList[i - 1])
                        {
                            nIndex = SubFolderAdd(nIndex, tempFile, i - 1, tab + 1);
                        }
                    }
                }
            }

            return nIndex;
        }

        private void DriveComboAddSubFolder(int nIndex, CDBurnData.FileItem checkItem, int tab)
        {
            // `tempFile` serves only as a list to hold the ancestors of the current folder.
            CDBurnData.FileItem tempFile = new CDBurnData.FileItem();
            CDBurnData.FileItem currentPath = CurrentItem;

            /* Move to Root */
            ui_cbDrive.Items.Insert(0, new DriveComboData(@"\", @"\", 0, _FileSystemForData));
            // At the root, the combo holds only the "\" entry.
            if (_FileSystemForData == currentPath)
                return;

            // Walks `Parent` links up to the root, so the list ends with `_FileSystemForData`.
            do
            {
                currentPath = currentPath.Parent;
                tempFile.FileList.Add(currentPath);
            } while (currentPath != _FileSystemForData);

            tab++;
            int i = tempFile.FileList.Count - 1;
            nIndex++;
            // This is the same expansion as `SubFolderAdd`, applied to the root. For example, with
            // the current folder at \A\B and root folders A and C, the combo reads \, A, B, D, C,
            // where D is a sibling of B; it does not list the children of the current folder.
            foreach (CDBurnData.FileItem temp in tempFile.FileList[i].FileList)
            {
                if (temp.IsDirectory && !temp.Name.Equals(".."))
                {
                    ui_cbDrive.Items.Insert(nIndex, new DriveComboData(temp.Name, temp.FullSourcePath, tab, temp));
                    nIndex++;
                    if (i > 0)
                    {
                        if (temp == tempFile.FileList[i - 1])
                        {
                            nIndex = SubFolderAdd(nIndex, tempFile, i - 1, tab + 1);
                        }
                    }
                }
            }
        }

        private void ui_btnAddFileList_Click(object sender, RoutedEventArgs e)
        {
            AddFileDialog();
            // Selects every row once the add dialog returns.
            ui_listviewFileList.SelectAll();
        }

        /// <summary>
        /// Walks `Parent` links up to the first entry with an empty name, which is taken as the
        /// root, and returns that entry's children; the burn helper uses this list as its root
        /// content.
        /// </summary>
        private ObservableCollection<CDBurnData.FileItem> GetRootList()
        {
            CDBurnData.FileItem item = _CurrentItem;

            if (_CurrentItem.Name.Equals(""))
                return _CurrentItem.FileList;

            while (item.Name.Equals("") == false)
            {
                item = item.Parent;
            }

            return item.FileList;
        }

        private bool EnableDisk()
        {
            // A null `m_currentDiscInfo` counts as no usable disc: a modal notice listing
            // acceptable media is shown and the burn stops.
            if (m_currentDiscInfo == null)
            {
                DiskInsertErrorPopUp main = new DiskInsertErrorPopUp();
                main._MainWindow = this;

                MessageBoxFrame messageBoxsFrame = new MessageBoxFrame(main, Res.CDB_NOTICE_TITLE);
                main.SubFrameInstance = messageBoxsFrame;
                if (m_currentDiscInfo != null)
                {
                    main.DiskState = CalleVex.Common.Resources.Res.CDB_NOT_EMPTYDISK;
                    main.InsertMessage = CalleVex.Common.Resources.Res.CDB_INSERT_BURNABLE_DISK;
                }
                else
                {
                    main.DiskState = CalleVex.Common.Resources.Res.CDB_INSERT_DISK;
                }

                main.EnableDisk = CalleVex.Common.Resources.Res.CDB_USERABEL_DISK;
                main.CDMessage = "CD-R/RW";

                // Audio mode shows the text saying DVDs are not used; data mode lists the DVD
                // formats instead.
                if (BurnMode.AUDIOCD == _burnMode)
                    main.DVDMessage = CalleVex.Common.Resources.Res.CDB_NOT_USE_DVD;
                else
                    main.DVDMessage = "DVD-R/RW, DVD+R/RW, DVD-R DL, DVD+R DL";
                WidgetEventAgent.PopupSubFrame(this, messageBoxsFrame, true);
                return false;
            }

            return true;
        }

        private void ui_btnBurn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The checks run in a fixed order. Each one shows its own notice and returns false
                // to end the click without burning; any exception goes to `ErrorMessageHandler`.
                IsBurningCancel = false;
                // All rows are selected before the checks run.
                ui_listviewFileList.SelectAll();
                if (!CheckItemExist())
                    return;
                m_dataBurnerHelper.RootList = GetRootList();

                if (!EnableDisk())
                    return;

                // `CheckMedium` and `CheckMode_Disk` read the disc info through `m_activeDrive`
                // rather than `m_currentDiscInfo`.
                if (!CheckMedium(m_activeDrive.DiscInfo))
                    return;

                if (!CheckMode_Disk(m_activeDrive.DiscInfo))
                    return;

                if (!CheckDiskSize())
                    return;

                if (!CheckBurnSpeed())
                    return;

                // All audio entries are checked before `Burn` starts, and the progress window
                // opens afterwards.
                AllCheck(_FileSystemForAudio, true);
                Burn();
                PopupProgressWindow();
            }
            catch (Exception ex)
            {
                ErrorMessageHandler(ex);
            }
        }

        /// <summary>
        /// Shows the settings dialog in burning mode, titled with the burn text. The result is read
        /// right after `PopupSubFrame` returns, so Cancel in that dialog stops the burn.
        /// </summary>
        private bool CheckBurnSpeed()
        {
            BurnSetting obj = new BurnSetting();
            obj._MainWindow = this;
            MessageBoxFrame m = new MessageBoxFrame(obj, CalleVex.Common.Resources.Res.CDB_TT_BURNBTN_1);
            obj.SubFrameInstance = m;
            obj.bBurning = true;
            WidgetEventAgent.PopupSubFrame(this, m, true);

            if (m.ReturnMessageBoxResult == MessageBoxResult.Cancel)
            {
                return false;
            }
            return true;
        }

        private bool CheckMode_Disk(DiscInfo discInfo)
        {
            // Only disc types 8, 2 and 4 pass; any other type gets a notice saying only CD-R/RW is
            // usable.
            if (discInfo.DiscType == 8
                || discInfo.DiscType == 2
                || discInfo.DiscType == 4
                )
                return true;
            DiskInsertErrorPopUp main = new DiskInsertErrorPopUp();
            main._MainWindow = this;
            MessageBoxFrame messageBoxsFrame = new MessageBoxFrame(main, Res.CDB_NOTICE_TITLE);
            main.SubFrameInstance = messageBoxsFrame;
            main.DiskState = CalleVex.Common.Resources.Res.CDB_NOT_USE_DVD;
            main.EnableDisk = CalleVex.Common.Resources.Res.CDB_USERABEL_DISK;
            main.DVDMessage = "CD-R/RW";
            WidgetEventAgent.PopupSubFrame(this, messageBoxsFrame, true);
            return false;
        }

        /// <summary>
        /// `&amp;&amp;` binds tighter than `||`, so each mode tests only its own condition. In data
        /// mode with 716,800 KB of media, 734,003,200 bytes is 716,800 KB and passes, because the
        /// test is a strict less-than. In audio mode with 80 minutes of media, 4800 seconds passes
        /// and 4801 fails.
        /// </summary>
        private bool CheckDiskSize()
        {
            // In data mode, kilobytes are compared against the media size. In audio mode, seconds
            // are compared against the media size in whole minutes, times 60.
            if (_burnMode == BurnMode.DATACD && m_currentMediaTotalSize < _totalBYTESize / 1024
                || _burnMode == BurnMode.AUDIOCD && _totalSeconds > ConvertKByteToMinutes(m_currentMediaTotalSize) * 60)
            {
                DiskInsertErrorPopUp main = new DiskInsertErrorPopUp();
                main._MainWindow = this;
                MessageBoxFrame messageBoxsFrame = new MessageBoxFrame(main, Res.CDB_NOTICE_TITLE);
                main.SubFrameInstance = messageBoxsFrame;
                main.DiskState = CalleVex.Common.Resources.Res.CDB_MSG_NOT_ENOUGH_CAPACITY;
                main.InsertMessage = CalleVex.Common.Resources.Res.CDB_MSG_DISK_SIZE_CHECKED;
                // The maximum capacity is shown in whole megabytes; for example, 716,800 KB shows
                // as 700.
                main.EnableDisk = String.Format(CalleVex.Common.Resources.Res.CDB_MSG_MAXIMUM_CAPACITY, (int)(m_currentMediaTotalSize / 1024));

                WidgetEventAgent.PopupSubFrame(this, messageBoxsFrame, true);
                return false;
            }
            return true;
        }

        private void ui_chbColumnHeader_Checked(object sender, RoutedEventArgs e)
        {
            // `isHeaderCheck` stays true while the whole folder is updated, so the per-row Checked
            // and Unchecked handlers skip their own work during the change.
            isHeaderCheck = true;
            if (_burnMode == BurnMode.DATACD)
            {
                SetChecked(_CurrentItem, true);
            }
            else
            {
                SetChecked(_CurrentItem, true);
            }

            CalcTotalTotalSize();
            isHeaderCheck = false;
            // The event is left unhandled so it keeps routing after the totals are recalculated.
            e.Handled = false;
        }

        private void ui_chbColumnHeader_Unchecked(object sender, RoutedEventArgs e)
        {
            isHeaderCheck = true;
            if (_burnMode == BurnMode.DATACD)
            {
                SetChecked(_CurrentItem, false);
            }
            else
            {
                SetChecked(_CurrentItem, false);
            }

            CalcTotalTotalSize();
            isHeaderCheck = false;
            e.Handled = false;
        }

        /// <summary>
        /// Applies the clicked checkbox's state to the whole current folder, not only to the
        /// clicked row.
        /// </summary>
        private void ItemChoice_Click(object sender, RoutedEventArgs e)
        {
            CheckBox chb = e.OriginalSource as CheckBox;

            if (chb.IsChecked.Value)
                SetChecked(_CurrentItem, true);
            else
                SetChecked(_CurrentItem, false);
        }

        /// <summary>
        /// Gates the per-row check handlers: while it is false, they do nothing and leave the event
        /// unhandled.
        /// </summary>
        private bool ChangeAble
        {
            get;
            set;
        }

        private void ui_cbListItem_Checked(object sender, RoutedEventArgs e)
        {
            if (ChangeAble)
            {
                if (isHeaderCheck == false)
                {
                    CheckBox chb = e.OriginalSource as CheckBox;
                    CDBurnData.FileItem b = null;
                    // The row's entry is found through the checkbox `Tag` text.
                    b = GetListItem(chb.Tag.ToString());

                    if (b != null)
                    {
                        // `SetChecked` applies to the entry only when its `IsSelected` flag
                        // already matches the new checked state.
                        if (b.IsSelected)
                            SetChecked(b, true);
                    }
                    CalcTotalTotalSize();
                    SetCheckSubFolderItem(b, true);
                    isAllChecked = GetAllChecked();

                    // On check, `IsAllChecked` is raised only when every entry is now checked; the
                    // Unchecked handler always raises it so the header box can clear.
                    if (isAllChecked == true)
                        OnPropertyChanged("IsAllChecked");
                }
                e.Handled = true;
            }
        }

        private void ui_cbListItem_Unchecked(object sender, RoutedEventArgs e)
        {
            if (ChangeAble)
            {
                if (isHeaderCheck == false)
                {
                    CheckBox chb = e.OriginalSource as CheckBox;
                    CDBurnData.FileItem b = null;
                    b = GetListItem(chb.Tag.ToString());

                    if (b != null)
                    {
                        if (!b.IsSelected)
                            SetChecked(b, false);
                    }
                    SetCheckSubFolderItem(b, false);

                    CalcTotalTotalSize();
                    isAllChecked = GetAllChecked();
                    OnPropertyChanged("IsAllChecked");
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Validates and applies a rename made in an editable name cell. An empty name, an
        /// unchanged name, a change of reason `WidgetNameChagned` or a name with illegal characters
        /// is reverted or ignored before the visual tree is searched.
        /// </summary>
        private void ui_EditableTxtBlock_TextChanged(object sender, EditableTextChangedEventArgs e)
        {

            DependencyObject visual = (DependencyObject)e.OriginalSource;
            DependencyObject parent = (DependencyObject)e.OriginalSource;

            if (e.NewValue == ""){
                EditableTextBlock txt = sender as EditableTextBlock;
                txt.Text = e.OldValue;
                e.Handled = true;
                return;
            }

            if (e.NewValue.Equals(e.OldValue)) return;
            if (e.Reason == TextChangedResultReason.WidgetNameChagned) return;    

                bool enable = true;
                CheckillegalCharacter(e.NewValue, ref enable);

                if (!enable)
                {
                    EditableTextBlock txt = sender as EditableTextBlock;
                    txt.Text = e.OldValue;
                    e.Handled = true;
                    return;
                }

            // Both walks climb to the nearest enclosing `ListView`; only edits inside the file
            // list are applied.
            while (parent != null && !(parent is ListView))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }

            while (visual != null && !(visual is ListView))
            {
                visual = VisualTreeHelper.GetParent(visual);
            }

            if (visual is ListView)
            {
                ListView listView = visual as ListView;
                if (listView.Name == "ui_listviewFileList")
                {
                    if (e.NewValue.Equals(e.OldValue)) return;
                    if (e.Reason == TextChangedResultReason.WidgetNameChagned) return;                    

                    enable = true;
                    CheckillegalCharacter(e.NewValue, ref enable);

                    if (!enable)
                        return;


                    EditableTextBlock txt = null;

                    CDBurnData.FileItem editItem = ui_listviewFileList.Items.CurrentItem as CDBurnData.FileItem;
                    // Renamed data-mode files are copied into a temporary folder under the common
                    // application data folder, so the source file keeps its own name.
                    string tempDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Quavilor\Kies\CDBurnTemp";

                    if (e.NewValue == "")
                    {
                        txt = sender as EditableTextBlock;
                        txt.Text = e.OldValue;
                        e.Handled = true;
                        return;
                    }


                    // When the entry has an extension, the new name must contain it and be more
                    // than the extension alone. For example, for "song.mp3", "a.mp3" is accepted
                    // while "song" and ".mp3" are reverted.
                    if (editItem.Extension != "")
                    {
                        if (!e.NewValue.Contains(editItem.Extension))
                        {
                            txt = sender as EditableTextBlock;
                            txt.Text = e.OldValue;
                            e.Handled = true;
                            return;
                        }

                        string buffer = "";
                        buffer = e.NewValue.Replace(editItem.Extension, "");

                        if (buffer == "")
                        {
                            txt = sender as EditableTextBlock;
                            txt.Text = e.OldValue;
                            e.Handled = true;
                            return;
                        }
                    }

                    txt = sender as EditableTextBlock;
                    CDBurnData.FileItem selectItem = ui_listviewFileList.SelectedItem as CDBurnData.FileItem;

                    txt.Text = e.NewValue;

                    if (editItem.IsDirectory == false)
                    {
                        if (_burnMode == BurnMode.DATACD)
                        {

                            if (e.NewValue.Equals(e.OldValue))
                                return;
                            // `OriginalFile` records the source path only on the first rename.
                            if (editItem.OriginalFile == null)
                                editItem.OriginalFile = editItem.FullSourcePath;
                            // Names must be unique among the current folder's direct children; a
                            // duplicate shows an error and restores the old name.
                            if (!IsExistFile(_CurrentItem, e.NewValue))
                            {
                                editItem.Name = e.NewValue;
                                editItem.TargetName = e.NewValue;
                                path = tempDirectory + @"\" + editItem.Name;

                                // When the temporary copy would collide, a subfolder is created
                                // and the copy goes inside it. With an extension, the path minus
                                // the extension becomes a folder; for example, temp\a.mp3 existing
                                // leads to temp\a\a.mp3. Without an extension, a randomly named
                                // folder is used.
                                while (File.Exists(path))
                                {


                                    path = editItem.Extension != "" ? path.Replace(editItem.Extension, "") : Path.Combine(Path.GetDirectoryName(path), Path.GetRandomFileName());
                                    Directory.CreateDirectory(path);
                                    path = path+@"\"+editItem.Name;
                                }
                                File.Copy(editItem.FullSourcePath, path);
                                // From here on, the entry's source points at the renamed copy.
                                editItem.FullSourcePath = path;
                            }
                            else
                            {
                                MessageBoxPopupSayOk(MessageType.TypeError, Res.CDB_MSG_ISDUPLICATE);
                                editItem.TargetName = e.OldValue;
                                editItem.Name = e.OldValue;
                                txt.Text = e.OldValue;
                                e.Handled = true;
                                return;
                            }
                        }
                        else
                        {
                            // In audio mode, only the names on the selected entry change and no
                            // file is copied.
                            selectItem.Name = e.NewValue;
                            selectItem.TargetName = e.NewValue;
                            e.Handled = true;
                            return;
                        }

                    }
                    else
                    {
                        if (e.NewValue.Equals(e.OldValue)) return;
                        if (editItem.OriginalFile == null)
                            editItem.OriginalFile = editItem.FullSourcePath;

                        if (!IsExistFile(_CurrentItem, e.NewValue))
                        {
                            editItem.TargetName = e.NewValue;
                            editItem.Name = e.NewValue;
                            txt.Text = e.NewValue;
                            // After a folder rename, the destination paths of everything beneath
                            // it are rebuilt.
                            subFileDirChanege(editItem);
                        }
                        else
                        {
                            MessageBoxPopupSayOk(MessageType.TypeError, Res.CDB_MSG_EXIST_FOLDER);
                            editItem.TargetName = e.OldValue;
                            editItem.Name = e.OldValue;
                            txt.Text = e.OldValue;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets each child's `DestinationPath` to the folder's destination plus "\" plus the
        /// folder's name, recursing into subfolders. For example, folder "B" with destination "\A"
        /// gives its children "\A\B".
        /// </summary>
        private void subFileDirChanege(CDBurnData.FileItem item)
        {
            foreach (CDBurnData.FileItem i in item.FileList)
            {
                i.DestinationPath = item.DestinationPath + @"\" + item.Name;
                if (i.IsDirectory)
                {
                    subFileDirChanege(i);
                }
            }
        }

        /// <summary>
        /// Checks only direct children, with a case-sensitive exact match; the ".." entry counts,
        /// so a rename to ".." is rejected.
        /// </summary>
        private bool IsExistFile(CDBurnData.FileItem item, string newName)
        {
            foreach (CDBurnData.FileItem i in item.FileList)
            {
                if (i.Name.Equals(newName))
                    return true;
            }
            return false;
        }

        private void ui_EditableTxtBlock_ArtistChanged(object sender, EditableTextChangedEventArgs e)
        {
            CDBurnData.FileItem editItem = ui_listviewFileList.SelectedItem as CDBurnData.FileItem;

            // The artist text is written to the selected row's entry.
            editItem.Artist = e.NewValue;
        }

        private void ui_listviewFileList_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            RoutedEventArgs args = e as RoutedEventArgs;

            Grid grid = args.OriginalSource as Grid;
            TextBlock text = args.OriginalSource as TextBlock;

            EditableTextBlock editableText = VisualTreeSearch.GetDescendantByName(grid, "ui_EditableTxtBlock") as EditableTextBlock;

            // Clicks whose source is neither a Grid nor a TextBlock, or that land on a Grid
            // holding a row's editable name block, get the item context menu; other Grid or
            // TextBlock clicks get the column header menu. Both paths clear the selection first.
            if (grid == null && text == null || editableText != null)
            {
                ui_listviewFileList.Focus();
                ui_listviewFileList.UnselectAll();
                ui_listviewFileList.ContextMenu = GetContextMenu(false, false);
                return;
            }

            ui_listviewFileList.Focus();
            ui_listviewFileList.UnselectAll();
            ui_listviewFileList.ContextMenu = GetListHeaderMenu();
        }

        private ContextMenu GetListHeaderMenu()
        {
            ContextMenu ctxMenu = new ContextMenu()
            {
                Items =
                {
                    GetHeaderMenuItem(ListHeaderCommand.ColumnInit),
                    GetHeaderMenuItem(ListHeaderCommand.ColumnReSize),
                    GetHeaderMenuItem(ListHeaderCommand.ColumnSetUp),
                }
            };
            return ctxMenu;
        }

        /// <summary>
        /// Each menu item's command is bound both to `ListHeaderCommand_Execute` and to the
        /// `FSCommands` handlers on this control.
        /// </summary>
        private MenuItem GetHeaderMenuItem(RoutedUICommand command)
        {
            MenuItem menuItem = new MenuItem();
            menuItem.Command = command;
            CommandBindings.Add(new CommandBinding(command, ListHeaderCommand_Execute, ListHeaderCommand_CanExecute));
            CommandBindings.Add(new CommandBinding(command, FSCommands_Executed, FSCommands_CanExecute));
            return menuItem;
        }

        private void ListHeaderCommand_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // Resetting clears the saved column widths only for the current mode, saves the
            // settings, and rebuilds the header from defaults.
            if (ListHeaderCommand.ColumnInit == e.Command)
            {
                if (_burnMode == BurnMode.DATACD)
                {
                    Settings.DataHeaderSize = "";
                }
                else
                {
                    Settings.AudioHeaderSize = "";
                }
                Settings.SaveSetting();
                MakeColHeader();
            }
            else if (ListHeaderCommand.ColumnReSize == e.Command)
            {
                MakeColHeader();
            }
            else if (ListHeaderCommand.ColumnSetUp == e.Command)
            {
                string hideCol = "";
                string showCol = "";
                ListViewHeaderSetUp obj = new ListViewHeaderSetUp();
                // The current visible and hidden columns are passed to the setup dialog as
                // strings.
                GetVisibleHeader(ref showCol, ref hideCol);
                obj.ShowColumn = showCol;
                obj.HideColumn = hideCol;
                obj._MainWindow = this;
                MessageBoxFrame m = new MessageBoxFrame(obj, CalleVex.Common.Resources.Res.PCW_ColumnSetting);
                obj.SubFrameInstance = m;
                WidgetEventAgent.PopupSubFrame(this, m, true);
                // Only OK applies the chosen layout and saves its widths under the current mode;
                // any other result leaves the columns unchanged.
                if (m.ReturnMessageBoxResult == MessageBoxResult.OK)
                {
                    ShowHead(showCol, obj);
                    HideHead(obj.HideColumn);
                    if (_burnMode == BurnMode.DATACD)
                    {
                        Settings.DataHeaderSize = HeaderSize(obj);
                    }
                    else
                    {
                        Settings.AudioHeaderSize = HeaderSize(obj);
                    }
                    Settings.SaveSetting();
                }
            }
        }
    }
}
