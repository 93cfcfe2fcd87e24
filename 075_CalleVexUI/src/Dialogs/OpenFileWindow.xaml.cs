/*
 * Implements an open-file dialog on top of the FileWindow base: the user browses folders, switches
 * between thumbnail and list views, sorts the list by column, and either types a name or picks
 * entries from the list. OnOK turns the typed text or the list selection into full paths, checks
 * that they exist, stores them in FileName or FileNames and only then calls base.OnOK. Navigation
 * state lives in the base (_currentFolderInfo, _folderHistory, _textInputed), and SetCurrentFolder
 * refreshes the Back and Up buttons after every move. Loaded wires keyboard handling from the
 * hosting SubFrame; Unloaded detaches the window's own handlers. PIMSOpenFileWindow adds a
 * description of the chosen file-type filter and turns on multi-select for one particular filter
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using System.Windows.Automation.Peers;
using CalleVex.Common.Util;
using System.ComponentModel;
using Microsoft.Win32;
using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.UI.Events;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// 파일을 여는(Open) Window.
    /// </summary>
    public partial class OpenFileWindow : FileWindow
    {
        /// <summary>
        /// Add 버튼에 표시되는 텍스트를 설정합니다.
        /// </summary>
        public string OpenFileButtonText
        {
            get
            {
                // Returns the button text only when Content is a plain string; any other content,
                // such as a panel or image, reads back as an empty string.
                if (ui_btnAdd.Content is string)
                {
                    return (string)ui_btnAdd.Content;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                ui_btnAdd.Content = value;
            }
        }

        /// <summary>
        /// 다중선택 설정.
        /// </summary>
        public bool MultiSelect
        {
            get
            {
                // Forwards to the base property, so reading or writing through this class or the
                // base sees the same value.
                return base.MultiSelect;
            }
            set
            {
                base.MultiSelect = value;
            }
        }

        /// <summary>
        /// LeftPanel의 Visibility 설정.
        /// </summary>
        public Visibility LeftPanelVisibility
        {
            get
            {
                return ui_stpLeft.Visibility;
            }
            set
            {
                ui_stpLeft.Visibility = value;
            }
        }

        /// <summary>
        /// constructor
        /// </summary>
        public OpenFileWindow()
        {
            // Must run first: the ui_ fields are only assigned by InitializeComponent, and
            // ControlInit and the handler wiring below depend on them.
            InitializeComponent();
            // Hands this window's file list, type combo, drive combo, name box and Add button to
            // the base ControlInit.
            ControlInit(ui_lsvFileList, ui_cbFileType, ui_cbDrive, ui_tbxFileName, ui_btnAdd);

            // These handlers, and the name box KeyDown handler, are removed again in OnUnloaded.
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
            ui_tbxFileName.KeyDown += TbxFileName_KeyDown;

            // Single selection is the default; callers set MultiSelect after construction when
            // they need more.
            MultiSelect = false;

            ui_tbxFileTypeInfo.Visibility = Visibility.Hidden;
            label_info.Visibility = Visibility.Hidden;
        }

        # region SubFrame Event
        // loaded
        private void OnLoaded(object sender, RoutedEventArgs args)
        {
            // The host frame comes from a dependency property and is null when the window is not
            // hosted in a SubFrame; in that case Enter and Backspace navigation through the frame
            // is not wired.
            SubFrame mainSubFrame = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
            if (mainSubFrame != null)
            {
                mainSubFrame.SubFrameKeyDown += new KeyEventHandler(OnSubFrameKeyDown);
            }

            // Applies the base view mode first, then checks the matching radio button so the
            // layout and the radio state agree.
            SetThumbnailView(ThumbnailViewMode);

            if (ThumbnailViewMode)
            {
                ui_rdbThumbnailView.IsChecked = true;
            }
            else
            {
                ui_rdbListView.IsChecked = true;
            }

            // Binds IsLoading to an IsLoading property on the DataContext, so the loading overlay
            // follows the data source.
            SetBinding(IsLoadingProperty, "IsLoading");

            // InputBox 초기화.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle,
                new Action(
                delegate
                {
                    // Runs at ContextIdle priority, after the loaded window has finished layout
                    // and rendering, so nothing done during loading takes the focus back; the
                    // caret is then put at the start of the text.
                    ui_tbxFileName.Focus();
                    ui_tbxFileName.SelectionStart = 0;
                }));
        }

        // unloaded
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Because OnLoaded is unsubscribed here, loading the same instance again does not
            // repeat the setup done in OnLoaded.
            Loaded -= OnLoaded;
            Unloaded -= OnUnloaded;
            ui_tbxFileName.KeyDown -= TbxFileName_KeyDown;
        }
        #endregion

        private void OnSubFrameKeyDown(object sender, KeyEventArgs args)
        {
            if (args.Key == Key.Enter)
            {
                // Enter anywhere in the host frame is handed to the base EnterOnFileList.
                EnterOnFileList();
            }
            else if ((args.Key == Key.Back) && (ui_tbxFileName.IsFocused == false) && (_isFileNameEditMode == false))
            {
                // Backspace goes up a folder only when the name box is not focused and no file
                // name is being edited, so it still deletes characters while the user types or
                // renames.
                UpFolder();
            }
        }


        /// <summary>
        /// 현재 폴더를 설정합니다.
        /// </summary>
        /// <param name="folder">현재 경로.</param>
        /// <param name="fileFilterDictionary">파일 필터.</param>
        /// <param name="addHistory">폴더 옮겨가기 히스토리에 남길것인지 지정.</param>
        protected override bool SetCurrentFolder(IFolder_ folder, Dictionary<string, string> fileFilterDictionary, bool addHistory)
        {
            // The base performs the move; its result is returned unchanged after the Back and Up
            // buttons are refreshed from the new state.
            bool result = base.SetCurrentFolder(folder, fileFilterDictionary, addHistory);

            // 이전으로 버튼 사용가능여부 설정.
            ui_btnBack.IsEnabled = _folderHistory.CanBack();

            // 상위폴더 버튼 사용가능여부 설정
            if ((_currentFolderInfo != null) && IsRootFolder(_currentFolderInfo.FullPath))
            {
                // Up is disabled at a root folder such as "C:\"; it stays enabled when there is no
                // current folder info.
                ui_btnUpFolder.IsEnabled = false;
            }
            else
            {
                ui_btnUpFolder.IsEnabled = true;
            }

            return result;
        }

        #region IsLoading property

        /// <summary>
        /// RM/HL 읽기 작업 중
        /// </summary>
        public static readonly DependencyProperty IsLoadingProperty =
            DependencyProperty.Register("IsLoading", typeof(bool), typeof(OpenFileWindow), new PropertyMetadata(false, OnIsLoadingChanged));

        /// <summary>
        /// RM/HL 읽기 작업 중
        /// </summary>
        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            // SetValue raises OnIsLoadingChanged only when the value actually changes.
            set { SetValue(IsLoadingProperty, value); }
        }

        private static void OnIsLoadingChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            // The callback is static, so the instance comes from depObj; anything that is not an
            // OpenFileWindow with a bool value is ignored.
            OpenFileWindow fileWindow = depObj as OpenFileWindow;
            if (fileWindow != null && e.NewValue is bool)
            {
                if ((bool)e.NewValue)
                {
                    fileWindow.ui_grdLoading.Visibility = Visibility.Visible;
                }
                else
                {
                    // Hidden keeps the overlay's layout space, so the window does not re-flow when
                    // loading starts or ends.
                    fileWindow.ui_grdLoading.Visibility = Visibility.Hidden;
                }
            }
        }

        #endregion

        #region LoadingView

        /// <summary>
        /// Loading 화면 보이기.
        /// </summary>
        /// <param name="visible">Loading 화면 표시.</param>
        public void SetLodingView(bool visible)
        {
            // With the default one-way binding set in OnLoaded, this local SetValue replaces that
            // binding.
            IsLoading = visible;
        }

        #endregion

        #region LsvFileList Event

        private void LsvFileListHeader_Click(object sender, RoutedEventArgs e)
        {
            // OriginalSource can be a child element rather than the header; non-header clicks and
            // the Padding header (the filler to the right of the last column) are ignored.
            GridViewColumnHeader source = e.OriginalSource as GridViewColumnHeader;
            ListSortDirection direction = ListSortDirection.Ascending;

            //GridViewColumnHeaderRole.Padding 의 경우에는 이동하지 않는다. 간혹 오류발생.(Microsoft에서 확인완료된 문제)
            if (source != null && source.Role != GridViewColumnHeaderRole.Padding)
            {
                // The column header is either a plain string or a GridViewColumnHeader whose
                // Content is the text.
                string headerText = source.Column.Header as string;

                if (headerText == null)
                {
                    headerText = (string)((GridViewColumnHeader)source.Column.Header).Content;
                }

                // On the first click on a column, Name sorts ascending, CreationTime descending
                // (newest first) and any other column ascending; a repeated click on the same
                // column reverses the last direction, e.g. Name: Ascending, then Descending, then
                // Ascending.
                if (source != _lastHeaderClicked)
                {
                    if (headerText == Res.CMN_Name)
                    {
                        direction = ListSortDirection.Ascending;
                    }
                    else if (headerText == Res.CMN_CreationTime)
                    {
                        direction = ListSortDirection.Descending;
                    }
                }
                else
                {
                    if (_lastDirection == ListSortDirection.Ascending)
                    {
                        direction = ListSortDirection.Descending;
                    }
                    else
                    {
                        direction = ListSortDirection.Ascending;
                    }
                }

                // The header text, not the column index, picks the sort key in the base Sort.
                Sort(headerText, direction);

                // header 화살표 표시설정.
                if (direction == ListSortDirection.Ascending)
                {
                    source.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowUp"] as DataTemplate;
                }
                else
                {
                    source.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowDown"] as DataTemplate;
                }

                if (_lastHeaderClicked != null && _lastHeaderClicked != source)
                {
                    // Only one column shows an arrow: the previous column's template is cleared
                    // once the new one is set.
                    _lastHeaderClicked.Column.HeaderTemplate = null;
                }

                // Remembered so the next click can decide between first-click defaults and
                // toggling.
                _lastHeaderClicked = source;
                _lastDirection = direction;
            }
        }
        #endregion

        #region tbxFileName Event

        private void TbxFileName_KeyDown(object sender, KeyEventArgs args)
        {
            if (args.Key == Key.Enter)
            {
                // Enter in the name box passes true, so a typed folder path is navigated into even
                // when folders are selectable; the Add button passes false.
                OnOK(true);
            }
        }
        #endregion

        /// <summary>
        /// Add 버튼 클릭시 실행 되는 함수.
        /// </summary>
        /// <param name="sender">이벤트 출처.</param>
        /// <param name="e">이벤트.</param>
        private void BtnAdd_Click(object sender, RoutedEventArgs e)
        {
            OnOK(false);
        }

        /// <summary>
        /// 열기/저장 수행 함수.
        /// </summary>
        protected override void OnOK()
        {
            // Routes the base's parameterless OnOK to the Add-button behaviour.
            OnOK(false);
        }

        /// <summary>
        /// 열기/저장 수행 함수.
        /// </summary>
        /// <param name="priorityFolderMove">폴더 선택 가능 여부와 상관없이 폴더를 옮길것인지 지정.</param>
        protected void OnOK(bool priorityFolderMove)
        {
            // 입력된 이름이 없으면 종료.
            if (ui_tbxFileName.Text.Length == 0)
            {
                // An empty name box stops here even when list items are selected.
                WidgetEventAgent.MessageBoxPopup(this, Res.CMN_MSG_MustSelectFile);

                return;
            }

            // 분류변수.
            string currentPath;
            // Normalizes the folder path to end with a backslash, e.g. "C:\Data" becomes
            // "C:\Data\" while "C:\" is kept; this needs a current folder with a non-empty path.
            if (_currentFolderInfo.FullPath[_currentFolderInfo.FullPath.Length - 1] != '\\')
            {
                currentPath = _currentFolderInfo.FullPath + "\\";
            }
            else
            {
                currentPath = _currentFolderInfo.FullPath;
            }

            // Chooses between the text typed into the name box and the entries picked from the
            // list.
            if (_textInputed)   // 파일 이름을 직접 입력 하였을 때
            {
                // drive 사용여부 확인.
                DriveInfo[] drives = DriveInfo.GetDrives();
                foreach (DriveInfo drive in drives)
                {
                    // Rejects a bare drive in either form, case-insensitively: with drive name
                    // "C:\", both "c:\" and "c:" match.
                    if (drive.Name.ToUpper() == ui_tbxFileName.Text.ToUpper() || drive.Name.Substring(0, drive.Name.LastIndexOf("\\")).ToUpper() == ui_tbxFileName.Text.ToUpper())
                    {
                        WidgetEventAgent.MessageBoxPopup(this, Res.CMN_MSG_RestrictDrive);
                        return;
                    }
                }

                // 입력된 값에서 상대경로 설정이 있을 경우, 풀어서 파일 이름을 파악한다.
                string fileName = "";   // 파일 이름.
                string newFilePath = "";    // 저장하려는 파일의 전체 경로.
                // Text counts as absolute only when it is longer than two characters, has ':'
                // second and a backslash after index 1: "C:\a.txt" is taken as is, while
                // "report.txt", "..\x.txt" and "C:a" are appended to currentPath.
                if (ui_tbxFileName.Text.Length <= 2 || ui_tbxFileName.Text[1] != ':' || ui_tbxFileName.Text.LastIndexOf('\\') <= 1)
                {
                    newFilePath = currentPath + ui_tbxFileName.Text;
                    fileName = ui_tbxFileName.Text;
                }
                else
                {
                    newFilePath = ui_tbxFileName.Text;
                }

                // With absolute input newFilePath is the typed path, so its folder part is
                // resolved below like any other.
                int nameIndex = newFilePath.LastIndexOf('\\');
                // A backslash at index 0 or 1, or none, skips resolution; a relative input always
                // has one further right because currentPath ends with a backslash.
                if (nameIndex > 1)
                {
                    fileName = newFilePath.Substring(nameIndex + 1);

                    string folderPath;

                    // A trailing ".." or "." means the whole path is a folder: "C:\Data\Sub\.."
                    // resolves through DirectoryInfo to "C:\Data" with an empty file name, while
                    // "C:\Data\..\a.txt" becomes "C:\a.txt".
                    if (fileName == ".." || fileName == ".")
                    {
                        folderPath = newFilePath;
                        fileName = "";
                    }
                    else
                    {
                        folderPath = newFilePath.Substring(0, nameIndex + 1);
                    }

                    // Directory.Exists also returns false for a folder that cannot be accessed, so
                    // both cases get this warning with the folder path.
                    if (Directory.Exists(folderPath))
                    {
                        newFilePath = new DirectoryInfo(folderPath).FullName + fileName;
                    }
                    else
                    {
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, Res.CMN_MSG_UnauthFolder + "\n" + folderPath,
                            Res.CMN_Warning, MessageBoxOption.OK);
                        return;
                    }
                }

                // 폴더 선택가능 상태가 아니고 폴더를 옮기는 입력이 아니면.
                if (!FolderSelectable || priorityFolderMove)
                {
                    // 폴더를 가져옴.
                    IFolder_ moveFolder = FileService_.GetFileSystemObject(null, newFilePath) as IFolder_;

                    // 이동하고자 하는 폴더가 있으면.
                    if (moveFolder != null && moveFolder.FullPath != _currentFolderInfo.FullPath)
                    {
                        // 변경하려는 폴더로 이동.
                        SetCurrentFolder(moveFolder, _fileFilterDictionary, true);
                        // Navigating ends OnOK without a selection, leaving the dialog open; when
                        // folders are selectable and Add was used, or the path is the current
                        // folder, a folder path falls through and can be accepted as the result.
                        return;
                    }
                }

                // 키보드로 직접 입력된 값이 256자를 넘어가면 서비스 실행이 불가능 하므로 처리하지 못함.
                if (newFilePath.Length > 255)
                {
                    // The limit is checked on the resolved full path, so a short relative name
                    // inside a deep folder can still exceed it.
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.WARNING, Res.CMN_MSG_FileLengthRestrict,
                        Res.CMN_Warning, MessageBoxOption.OK);
                    return;
                }

                if (!File.Exists(newFilePath) && !Directory.Exists(newFilePath))
                {
                    // Either an existing file or an existing folder passes.
                    WidgetEventAgent.MessageBoxPopup(this, Res.CMN_MSG_NoFile);
                    return;
                }

                // 다중선택.
                if (MultiSelect)
                {
                    // Typed input yields exactly one entry: the array is replaced only when its
                    // length differs, otherwise slot 0 is overwritten.
                    if (FileNames.Length != 1)
                    {
                        FileNames = new string[1];
                    }

                    FileNames[0] = newFilePath;
                }
                else
                {
                    FileName = newFilePath;
                }
            }

            else    // 리스트에서 선택하였을 때
            {
                // 다중채택일때
                if (MultiSelect == true)
                {
                    bool isAllFileExist = true;
                    string notFileName = "";

                    string[] saveFileNames = new string[FileNames.Length];

                    // Every entry is checked before anything is reported, so the message lists all
                    // missing names, one per line.
                    for (int i = 0; i < FileNames.Length; i++)
                    {
                        string inputedValue = FileNames[i];
                        string newFilePath = "";    // 저장하려는 파일의 전체 경로.

                        if (inputedValue.IndexOf('\\') < 0)
                        {
                            // A bare name is joined to the normalized folder path, e.g. "a.txt" in
                            // "C:\Data\" gives "C:\Data\a.txt".
                            newFilePath = currentPath + inputedValue;
                        }

                        saveFileNames[i] = newFilePath;     // 전체 경로로 다시 입력해준다.

                        // 파일이 존재하지 않는 파일의 이름을 뽑아온다
                        if (!File.Exists(newFilePath) && !Directory.Exists(newFilePath))
                        {
                            isAllFileExist = false;
                            notFileName = notFileName + "\n" + inputedValue;
                        }
                    }

                    // 모든 파일이 존재하지 않거나, 한개라도 존재하지 않으면 에러메시지 팝업
                    if (isAllFileExist == false)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, Res.CMN_MSG_NoFile + notFileName);
                        // Nothing is committed on failure: FileNames keeps its previous values and
                        // the dialog stays open.
                        return;
                    }
                    else
                    {
                        // Committed only when every entry exists, replacing the names with full
                        // paths.
                        FileNames = saveFileNames;
                    }
                }
                else    // 다중선택이 아닐때.
                {
                    string inputedValue = FileName;
                    string newFilePath = "";    // 저장하려는 파일의 전체 경로.

                    if (inputedValue.IndexOf('\\') < 0)
                    {
                        newFilePath = currentPath + inputedValue;
                    }

                    if (!File.Exists(newFilePath) && !Directory.Exists(newFilePath))
                    {
                        WidgetEventAgent.MessageBoxPopup(this, Res.CMN_MSG_NoFile);
                        return;
                    }
                    else
                    {
                        // Stores the full path in place of the bare list name.
                        FileName = newFilePath;
                    }
                }
            }

            // Reached only after every check passed, with FileName or FileNames holding full
            // paths.
            base.OnOK();
        }

        /// <summary>
        /// 섬네일 보기 선택.
        /// </summary>
        /// <param name="sender">이벤트 출처.</param>
        /// <param name="e">이벤트.</param>
        private void RdbThumbnailView_Click(object sender, RoutedEventArgs e)
        {
            // Radio buttons switch the base view mode directly; OnLoaded keeps them in step with
            // ThumbnailViewMode.
            SetThumbnailView(true);
        }

        /// <summary>
        /// 리스트 보기 선택.
        /// </summary>
        /// <param name="sender">이벤트 출처.</param>
        /// <param name="e">이벤트.</param>
        private void RdbListView_Click(object sender, RoutedEventArgs e)
        {
            SetThumbnailView(false);
        }

        /// <summary>
        /// 취소 함수.
        /// </summary>
        /// <param name="sender">이벤트 출처.</param>
        /// <param name="e">이벤트.</param>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel works only when hosted: it clears both result properties so callers read no
            // selection, reports Cancel when the host is a MessageBoxFrame, and closes the frame.
            SubFrame mainSubFrame = (SubFrame)GetValue(DependencyProperties.MainSubFrameProperty);
            if (mainSubFrame != null)
            {
                FileName = "";
                FileNames = new string[0];

                MessageBoxFrame messageBoxFrame = mainSubFrame as MessageBoxFrame;
                if (messageBoxFrame != null)
                {
                    messageBoxFrame.ReturnMessageBoxResult = MessageBoxResult.Cancel;
                }
                mainSubFrame.Close();
            }
        }

        /// <summary>
        /// 뒤로 가기 버튼 선택.
        /// </summary>
        /// <param name="sender">이벤트 출처.</param>
        /// <param name="e">이벤트.</param>
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            // Moves back through the base folder history; the Back button is disabled whenever
            // that history cannot go back.
            BackFolder();
        }

        /// <summary>
        /// 상위 폴더 버튼 선택.
        /// </summary>
        /// <param name="sender">이벤트 출처.</param>
        /// <param name="e">이벤트.</param>
        private void BtnUpFolder_Click(object sender, RoutedEventArgs e)
        {
            UpFolder();
        }

        /// <summary>
        /// 바탕화면 버튼 선택.
        /// </summary>
        /// <param name="sender">이벤트 출처.</param>
        /// <param name="e">이벤트.</param>
        private void BtnBatang_Click(object sender, RoutedEventArgs e)
        {
            // The special-folder path goes to the path-string SetCurrentFolder overload and is
            // added to the history like any other move.
            SetCurrentFolder(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), _fileFilterDictionary, true);
        }

        /// <summary>
        /// 내 문서 버튼 선택.
        /// </summary>
        /// <param name="sender">이벤트 출처.</param>
        /// <param name="e">이벤트.</param>
        private void BtnMyDocument_Click(object sender, RoutedEventArgs e)
        {
            SetCurrentFolder(Environment.GetFolderPath(Environment.SpecialFolder.Personal), _fileFilterDictionary, true);
        }

        /// <summary>
        /// 감시 폴더 버튼 선택.
        /// </summary>
        /// <param name="sender">이벤트 출처.</param>
        /// <param name="e">이벤트.</param>
        private void BtnMonitoringFolder_Click(object sender, RoutedEventArgs e)
        {
            // The folder path comes from RegistryManager; the move keeps the current filter and is
            // recorded in history.
            SetCurrentFolder(RegistryManager.GetMonitoringFolderPath(), _fileFilterDictionary, true);
        }

        /// <summary>
        /// 다운로드 버튼 선택.
        /// </summary>
        /// <param name="sender">이벤트 출처.</param>
        /// <param name="e">이벤트.</param>
        private void BtnDownloadFolder_Click(object sender, RoutedEventArgs e)
        {
            SetCurrentFolder(RegistryManager.GetDownloadFolderPath(), _fileFilterDictionary, true);
        }

        /// <summary>
        /// 새 폴더 버튼 선택.
        /// </summary>
        /// <param name="sender">이벤트 출처.</param>
        /// <param name="e">이벤트.</param>
        private void BtnNewFolder_Click(object sender, RoutedEventArgs e)
        {
            // Folder creation is done by the base NewFolder.
            NewFolder();
        }
    }

    /// <summary>
    /// Variant that fills the type-info text from the selected filter's description and enables
    /// multi-select only for one filter entry.
    /// </summary>
    public class PIMSOpenFileWindow : OpenFileWindow
    {
        public PIMSOpenFileWindow()
            : base()
        {
            Loaded += PIMSOpenFileWindow_Loaded;
            Unloaded += PIMSOpenFileWindow_Unloaded;

            // Only the text is filled in later; the text block and its label stay hidden unless
            // callers change their visibility.
            ui_tbxFileTypeInfo.Visibility = Visibility.Hidden;
            label_info.Visibility = Visibility.Hidden;
        }


        private void PIMSOpenFileWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscribed on Loaded and removed on Unloaded, so the handler exists only while the
            // window is loaded.
            ui_cbFileType.SelectionChanged += new SelectionChangedEventHandler(ui_cbFileType_SelectionChanged);

            if (FilterSetting != null && FilterSetting.Items != null && FilterSetting.Items.Count > 0)
            {
                // Shows the description of the filter selected when the window loads, indexed by
                // the combo's SelectedIndex.
                ui_tbxFileTypeInfo.Text = FilterSetting.Items[ui_cbFileType.SelectedIndex]._description;
            }
        }

        private void PIMSOpenFileWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            ui_cbFileType.SelectionChanged -= ui_cbFileType_SelectionChanged;
            Loaded -= PIMSOpenFileWindow_Loaded;
            Unloaded -= PIMSOpenFileWindow_Unloaded;
        }


        private void ui_cbFileType_SelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            // Reset on every filter change, so multi-select stays on only while the matching
            // filter is selected.
            MultiSelect = false;
            // Becomes null when there is no FilterSetting, which skips the multi-select check
            // below.
            ui_tbxFileTypeInfo.Text = (FilterSetting != null) ? FilterSetting.Items[ui_cbFileType.SelectedIndex]._description : null;

            if (ui_tbxFileTypeInfo.Text != null)
            {
                // Compares the selected item's text with the _filter of the sixth filter item, so
                // FilterSetting needs at least six items.
                if (ui_cbFileType.SelectedItem.ToString() == FilterSetting.Items[5]._filter)
                    MultiSelect = true;     // XML파일에서 index 5번이 zip파일이므로 이부분을 주의해야 함.
            }
        }
    }
}
