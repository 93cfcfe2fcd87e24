/*
 * A save-file dialog built on the FileWindow base class, which supplies folder navigation,
 * filtering and history. The constructor hands the named controls to ControlInit. The Loaded
 * handler then hooks the host SubFrame's key events, applies the view mode and initial name, binds
 * IsLoading and focuses the name box. OnOK turns the typed text into a full path. Along the way it
 * may navigate to a typed folder or stop at a warning or a declined overwrite question. Only when
 * every check passes does it store the path in FileName and call the base OnOK. Cancel clears
 * FileName and FileNames and closes the SubFrame with a Cancel result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

using CalleVex.Common;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// SaveFileWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SaveFileWindow : FileWindow
    {
        #region Dependency Properties

        /// <summary>
        /// Defaults to false; OnIsLoadingChanged turns each change into the visibility of the
        /// loading grid ui_grdLoading.
        /// </summary>
        public static readonly DependencyProperty IsLoadingProperty =
            DependencyProperty.Register("IsLoading", typeof(bool), typeof(SaveFileWindow), new PropertyMetadata(false, new PropertyChangedCallback(OnIsLoadingChanged)));

        #endregion

        #region - Properties

        /// <summary>
        /// 멀티 선택을 허용할지 여부.
        /// </summary>
        public bool MultiSelect
        {
            // Forwards to the base property; the constructor sets it to false, so this dialog
            // picks a single file.
            get { return base.MultiSelect; }
            set { base.MultiSelect = value; }
        }

        /// <summary>
        /// 폴더 선택을 허용할지 여부.
        /// </summary>
        public bool FolderSelectable
        {
            // Read-only here; the constructor sets the base value to false, so only files can be
            // chosen.
            get { return base.FolderSelectable; }
        }

        /// <summary>
        /// 초기 파일 처리명.
        /// </summary>
        public string InitialFileName { get; set; }

        /// <summary>
        /// 사용 중인지 경로.
        /// </summary>
        public string CurrentUsedFileName { get; set; }

        /// <summary>
        /// 사용 중인 파일에 대한 경고를 내어야 할지 여부
        /// </summary>
        public bool IsAlertCurrentUsedFile { get; set; }

        /// <summary>
        /// Used only when IsAlertCurrentUsedFile is set and the target is the file in use. False
        /// asks a single Yes/No question. True refuses outright when IsDataChanged is set, and
        /// otherwise asks the same question.
        /// </summary>
        public bool OverWritingOption { get; set; }

        /// <summary>
        /// 파일 유형 콤보(필터링) 인덱스.
        /// </summary>
        public int FilterIndex
        {
            // Returns the ComboBox SelectedIndex, which is -1 when no file type is selected.
            get { return ui_cbFileType.SelectedIndex; }
        }

        /// <summary>
        /// 좌측 패널(빠른 경로, 유틸 버튼 패널) 가시성.
        /// </summary>
        public Visibility LeftPanelVisibility
        {
            get { return ui_stpLeft.Visibility; }
            set { ui_stpLeft.Visibility = value; }
        }

        // 사용자 확인창이 나왔을 때
        // 사용자가 자료를 수정했는 지 유무 확인변수
        public bool IsDataChanged { get; set; }
        
        #endregion

        public SaveFileWindow()
        {
            InitializeComponent();

            // Passes the list, file-type combo, drive combo, name box and save button to the base
            // class before any handlers are attached.
            ControlInit(ui_lsvFileList, ui_cbFileType, ui_cbDrive, ui_tbxFileName, ui_btnSave);

            // Enter in the name box goes straight to OnOK, the same path as the Save button.
            ui_tbxFileName.KeyDown += new KeyEventHandler(TbxFileName_KeyDown);

            MultiSelect = false;
            base.FolderSelectable = false;
            // The rest of the setup waits for Loaded, because it needs the SubFrame attached
            // property and the view mode.
            Loaded += new RoutedEventHandler(SaveFileWindow_Loaded);
        }

        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            set { SetValue(IsLoadingProperty, value); }
        }

        /// <summary>
        /// Ignores objects that are not a SaveFileWindow and values that are not bool; true shows
        /// the loading grid and false collapses it.
        /// </summary>
        private static void OnIsLoadingChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            SaveFileWindow saveFileWindow = depObj as SaveFileWindow;
            if (saveFileWindow != null)
            {
                if (e.NewValue is bool)
                {
                    if ((bool)e.NewValue)
                        saveFileWindow.ui_grdLoading.Visibility = Visibility.Visible;
                    else
                        saveFileWindow.ui_grdLoading.Visibility = Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Goes through the dependency property, so the change callback updates the grid.
        /// </summary>
        public void SetLodingView(bool visible)
        {
            IsLoading = visible;
        }

        /// <summary>
        /// Handles keys raised by the host SubFrame. Return opens the selected list entry.
        /// Backspace goes up a folder only when the name box is not focused and no name is being
        /// edited, so that deleting typed characters never navigates.
        /// </summary>
        private void OnSubFrameKeyDown(object sender, KeyEventArgs args)
        {
            if (args.Key == Key.Return)
            {
                EnterOnFileList();
                return;
            }

            if (args.Key == Key.Back)
            {
                if (!ui_tbxFileName.IsFocused && !_isFileNameEditMode)
                {
                    UpFolder();
                }
            }
        }

        private void RdbThumbnailView_Click(object sender, RoutedEventArgs e)
        {
            SetThumbnailView(true);
        }

        private void RdbListView_Click(object sender, RoutedEventArgs e)
        {
            SetThumbnailView(false);
        }

        /// <summary>
        /// Sorts by the clicked column. A newly clicked header starts Descending for the creation
        /// time column and Ascending for the others, while clicking the same header again flips the
        /// direction. For example, clicking Name twice sorts ascending, then descending.
        /// </summary>
        private void LsvFileListHeader_Click(object sender, RoutedEventArgs e)
        {
            var headerClicked = e.OriginalSource as GridViewColumnHeader;

            ListSortDirection direction = ListSortDirection.Ascending;
            if (headerClicked != null)
            {
                if (headerClicked.Role != GridViewColumnHeaderRole.Padding)
                {
                    // The header may be a plain string or a GridViewColumnHeader whose Content
                    // holds the text; either way it is compared with the resource column names.
                    string headerTag = headerClicked.Column.Header as string;
                    if (headerTag == null)
                        headerTag = (string)((GridViewColumnHeader)headerClicked.Column.Header).Content;

                    if (headerClicked != _lastHeaderClicked)
                    {
                        if (headerTag == Res.CMN_Name)
                            direction = ListSortDirection.Ascending;
                        else if (headerTag == Res.CMN_CreationTime)
                            direction = ListSortDirection.Descending;
                    }
                    else
                    {
                        if (_lastDirection == ListSortDirection.Ascending)
                            direction = ListSortDirection.Descending;
                        else
                            direction = ListSortDirection.Ascending;
                    }

                    Sort(headerTag, direction);

                    // Swaps in the up or down arrow template to show the direction just applied.
                    if (direction == ListSortDirection.Ascending)
                        headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
                    else
                        headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;

                    // Remove arrow from previously sorted header 
                    if (_lastHeaderClicked != null && _lastHeaderClicked != headerClicked)
                    {
                        _lastHeaderClicked.Column.HeaderTemplate = null;
                    }

                    // These two fields carry the toggle state from one click to the next.
                    _lastHeaderClicked = headerClicked;
                    _lastDirection = direction;
                }
            }
        }

        private void SaveFileWindow_Loaded(object sender, RoutedEventArgs args)
        {
            SubFrame subFrame = GetValue(DependencyProperties.MainSubFrameProperty) as SubFrame;
            if (subFrame != null)
            {
                // Lets Return and Backspace reach OnSubFrameKeyDown while the dialog is shown in a
                // SubFrame.
                subFrame.SubFrameKeyDown += new KeyEventHandler(OnSubFrameKeyDown);
            }

            SetThumbnailView(ThumbnailViewMode);
            if (ThumbnailViewMode)
                ui_rdbListView.IsChecked = true;

            // A non-empty initial name is shown and the OK state enabled at once, so the user can
            // save without typing.
            if (InitialFileName != null && InitialFileName.Length > 0)
            {
                ui_tbxFileName.Text = InitialFileName;
                EnableOKButton = true;
            }

            // Binds IsLoading to an "IsLoading" property of the DataContext, so the loading grid
            // follows it.
            SetBinding(IsLoadingProperty, "IsLoading");

            // Queued at ContextIdle, so focus and selection run after the window has finished
            // loading and layout; the user can then type over the whole initial name.
            Dispatcher.BeginInvoke(
                DispatcherPriority.ContextIdle,
                new Action(delegate()
                {
                    ui_tbxFileName.Focus();
                    ui_tbxFileName.SelectAll();
                }));
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            OnOK();
        }

        private void TbxFileName_KeyDown(object sender, KeyEventArgs args)
        {
            if (args.Key == Key.Return)
            {
                OnOK();
            }
        }

        protected override void OnOK()
        {
            // An empty name never reaches path building; the user sees a message and the dialog
            // stays open.
            if (ui_tbxFileName.Text.Length == 0)
            {
                WidgetEventAgent.MessageBoxPopup(this, Res.CMN_MSG_MustSelectFile);
                return;
            }

            string fileName = "";
            string fullPath = "";

            string seperator;
            // Despite its name, seperator holds the current folder path with exactly one trailing
            // backslash: "C:\Docs" becomes "C:\Docs\", while "C:\" is kept as it is.
            if (_currentFolderInfo.FullPath[_currentFolderInfo.FullPath.Length - 1] != '\\')
                seperator = _currentFolderInfo.FullPath + "\\";
            else
                seperator = _currentFolderInfo.FullPath;

            if (ui_tbxFileName.Text.Length > 0)
            {
                // Text that looks like an absolute path, such as "D:\x\y.txt", is not used as a
                // relative name. It is taken as the full path with fileName left empty, so the
                // character check passes and the seperatorPos test below splits it.
                if (ui_tbxFileName.Text.Length <= 2 || ui_tbxFileName.Text[1] != ':' || ui_tbxFileName.Text.LastIndexOf('\\') <= 1)
                {
                    // A relative name is appended to the current folder: in "C:\Docs\", typing
                    // "a.txt" gives fullPath "C:\Docs\a.txt" and fileName "a.txt".
                    fullPath = seperator + ui_tbxFileName.Text;
                    fileName = ui_tbxFileName.Text;
                }
                else
                {
                    fullPath = ui_tbxFileName.Text;
                }

                // Reserved path characters and a leading dot are rejected in the relative name,
                // which is shown in the warning.
                if (fileName.IndexOf('/') >= 0 ||
                    fileName.IndexOf(':') >= 0 ||
                    fileName.IndexOf('*') >= 0 ||
                    fileName.IndexOf('?') >= 0 ||
                    fileName.IndexOf('"') >= 0 ||
                    fileName.IndexOf('\\') >= 0 ||
                    fileName.IndexOf('<') >= 0 ||
                    fileName.IndexOf('>') >= 0 ||
                    fileName.IndexOf('|') >= 0 ||
                    fileName.IndexOf('.') == 0)
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, Res.CMN_MSG_RestrictFileName + "\n" + fileName,
                        Res.CMN_Warning, MessageBoxOption.OK);

                    return;
                }

                // A position above 1 means a backslash follows the drive part. The last segment
                // becomes fileName, and the part before it is the folder that must exist.
                int seperatorPos = fullPath.LastIndexOf('\\');
                if (seperatorPos > 1)
                {
                    fileName = fullPath.Substring(seperatorPos + 1);

                    string parentPath;
                    // "." or ".." means a folder rather than a file, so the whole path is kept and
                    // fileName is cleared. For example, "C:\Docs\.." normalises through
                    // DirectoryInfo to "C:\".
                    if (fileName == ".." || fileName == ".")
                    {
                        parentPath = fullPath;
                        fileName = "";
                    }
                    else
                    {
                        parentPath = fullPath.Substring(0, seperatorPos + 1);
                    }

                    // A missing parent folder stops the save with a warning that shows that
                    // folder.
                    if (System.IO.Directory.Exists(parentPath))
                    {
                        // The extension is added only for a non-empty name, which SetAutoExtention
                        // needs, since it reads the last character.
                        if (fileName.Length > 0)
                            fileName = SetAutoExtention(fileName);
                        // DirectoryInfo.FullName normalises the parent, and for an existing
                        // "C:\Docs\" it keeps the trailing backslash, so the file name can be
                        // appended directly.
                        fullPath = new DirectoryInfo(parentPath).FullName + fileName;
                    }
                    else
                    {
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING,
                            Res.CMN_MSG_UnauthFolder + "\n" + parentPath, Res.CMN_Warning, MessageBoxOption.OK);
                        return;
                    }
                }

                if (_textInputed)
                {
                    // When the typed text resolves to a folder other than the current one, the
                    // dialog navigates there, records it in history and saves nothing. For
                    // example, typing ".." moves to the parent folder.
                    IFolder_ folder = FileService_.GetFileSystemObject(null, fullPath) as IFolder_;
                    if (folder != null && folder.FullPath != _currentFolderInfo.FullPath)
                    {
                        // fullpath를 입력하여 현재 폴더가 변경 될 경우의 처리.
                        SetCurrentFolder(folder, _fileFilterDictionary, true);
                        return;
                    }
                }

                // The limit applies to the whole resolved path, not only to the file name.
                if (fullPath.Length > 255)
                {
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING,
                        Res.CMN_MSG_FileLengthRestrict, Res.CMN_Warning, MessageBoxOption.OK);
                    return;
                }

                //
                // 사용중인 파일인지 체크해 본다.
                //
                if (IsAlertCurrentUsedFile)
                {
                    // This branch is taken when no in-use name is set, or when the target equals
                    // it ignoring case and that file exists. Other targets fall to the ordinary
                    // overwrite question below.
                    if (CurrentUsedFileName == null ||
                        (fullPath.ToUpper() == CurrentUsedFileName.ToUpper() && System.IO.File.Exists(CurrentUsedFileName)))
                    {
                        // Without the option, one Yes/No question decides; any answer other than
                        // Yes keeps the dialog open.
                        if (OverWritingOption == false)
                        {
                            // 최종저장위치일 경우
                            if (WidgetEventAgent.MessageBoxPopup(
                                    this, TypedMessagePanel.MessageType.QUESTION,
                                    Res.SCH_OpenedFileOverwrite,
                                    Res.PHB_StoreFile,
                                    MessageBoxOption.YESNO) != MessageBoxResult.Yes)
                                return;
                            
                        }
                        else
                        {
                            // 사용자가 파일을 수정했을 경우
                            if (IsDataChanged)
                            {
                                // 에러창 출력
                                // 관리자 몰래 <자료를 변경>하지 못하도록 경고창 출력
                                WidgetEventAgent.MessageBoxPopup(this, Res.CMN_AlarmFileUsingAndEdied);
                                // With the option set and data changed, saving over the file in
                                // use is refused with no question.
                                return ; 
                            }

                            // 한번더 물어보기
                            if (WidgetEventAgent.MessageBoxPopup(
                                    this, TypedMessagePanel.MessageType.QUESTION,
                                    Res.SCH_OpenedFileOverwrite,
                                    Res.PHB_StoreFile,
                                    MessageBoxOption.YESNO) != MessageBoxResult.Yes)
                                return;
                        }
                    }
                    else
                    {
                        // An existing file that is not the one in use still needs an overwrite
                        // confirmation naming fileName.
                        if (System.IO.File.Exists(fullPath))
                        {
                            if (WidgetEventAgent.MessageBoxPopup(this,
                                    TypedMessagePanel.MessageType.QUESTION,
                                    string.Format(Res.VCW_ConvertSameFile, fileName),
                                    Res.PHB_StoreFile,
                                    MessageBoxOption.YESNO) != MessageBoxResult.Yes)
                                return;
                        }
                    }
                }
                else
                {
                    if (System.IO.File.Exists(fullPath))
                    {
                        if (WidgetEventAgent.MessageBoxPopup(this,
                                TypedMessagePanel.MessageType.QUESTION,
                                String.Format(Res.VCW_ConvertSameFile, fileName),
                                Res.PHB_StoreFile,
                                MessageBoxOption.YESNO) != MessageBoxResult.Yes)
                            return;
                    }
                }
            }

            // Reached only after every check above has passed or been confirmed; FileName receives
            // the resolved path before the base class completes the dialog.
            FileName = fullPath;

            base.OnOK();
        }

        /// <summary>
        /// 입력된 파일명의 확장자가 존재 하지 않으면 설정된 확장자를 붙인다.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private string SetAutoExtention(string fileName)
        {
            // Returns the name unchanged when no filter dictionary is set, or when it ends in '.',
            // ':' or '\'. Otherwise it keeps a known extension and appends the first extension of
            // the selected type.
            if (_fileFilterDictionary == null) return fileName; // 필터가 없으면 자동 확장명을 붙이지 않는다.
            int dotPos = fileName.LastIndexOf('.');
            // This indexes the last character, so fileName must not be empty; the caller skips
            // an empty name.
            if (fileName[fileName.Length - 1] == '.' ||
                fileName[fileName.Length - 1] == ':' ||
                fileName[fileName.Length - 1] == '\\')
            {
                return fileName;
            }
            bool isFileFilterMatch = false;
            if (dotPos > 0)
            {
                // dotPos is taken from fileName and applied to it, so a typed absolute path
                // gives the extension of its file name.
                string inputExtWithDot = fileName.Substring(dotPos);
                string found = null;
                // Keys are upper-cased extensions with their dot, so "report.TXT" is looked up as
                // ".TXT".
                if (_fileFilterDictionary.TryGetValue(inputExtWithDot.ToUpper(), out found))
                {
                    isFileFilterMatch = true;
                }
            }
            if (!isFileFilterMatch)
            {
                // With no match, the first extension of the selected file type is appended unless
                // it is ".*". With a first entry of ".csv", "report" becomes "report.csv", and
                // "report.v2", whose ".V2" is not in the dictionary, becomes "report.v2.csv".
                string[] extList = GetFileFilterArray(ui_cbFileType.SelectedItem as FileFilterComboData);
                if (extList[0] != ".*")
                {
                    return fileName + extList[0];
                }
            }
            return fileName;
        }

        protected override bool SetCurrentFolder(IFolder_ folder, Dictionary<string, string> fileFilterDictionary, bool addHistory)
        {
            // After the base class changes folder, the button states are refreshed from the new
            // location.
            bool bRet = base.SetCurrentFolder(folder, fileFilterDictionary, addHistory);

            // Back is enabled only while the folder history has an earlier entry.
            ui_btnBack.IsEnabled = _folderHistory.CanBack();

            // Up is disabled at a root folder and enabled everywhere else, including when no
            // folder is set.
            if (_currentFolderInfo != null && IsRootFolder(_currentFolderInfo.FullPath))
                ui_btnUpFolder.IsEnabled = false;
            else
                ui_btnUpFolder.IsEnabled = true;

            return bRet;
        }

        #region Button Event

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Without a host SubFrame, nothing is cleared or closed.
            SubFrame subFrame = GetValue(DependencyProperties.MainSubFrameProperty) as SubFrame;
            if (subFrame != null)
            {
                // Both results are emptied, so the caller sees no file chosen.
                FileName = "";
                FileNames = new string[0];

                MessageBoxFrame messageBox = subFrame as MessageBoxFrame;
                if (messageBox != null)
                {
                    // When the host is a MessageBoxFrame, its result is set to Cancel before
                    // closing, so the caller can tell cancel from OK.
                    messageBox.ReturnMessageBoxResult = MessageBoxResult.Cancel;
                }

                subFrame.Close();
            }
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            BackFolder();
        }

        private void BtnUpFolder_Click(object sender, RoutedEventArgs e)
        {
            UpFolder();
        }

        private void BtnBatang_Click(object sender, RoutedEventArgs e)
        {
            // Opens the user's desktop directory and adds it to the folder history.
            SetCurrentFolder(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory),
                _fileFilterDictionary, true);
        }

        private void BtnMyDocument_Click(object sender, RoutedEventArgs e)
        {
            SetCurrentFolder(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                _fileFilterDictionary, true);
        }

        private void BtnMonitoringFolder_Click(object sender, RoutedEventArgs e)
        {
            // The monitoring and download shortcuts take their folders from RegistryManager and
            // add them to history like the other shortcuts.
            SetCurrentFolder(RegistryManager.GetMonitoringFolderPath(),
                _fileFilterDictionary, true);
        }

        private void BtnDownloadFolder_Click(object sender, RoutedEventArgs e)
        {
            SetCurrentFolder(RegistryManager.GetDownloadFolderPath(),
                _fileFilterDictionary, true);
        }

        private void BtnNewFolder_Click(object sender, RoutedEventArgs e)
        {
            NewFolder();
        }

        #endregion
    }
}
