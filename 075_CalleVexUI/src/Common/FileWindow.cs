/*
 * Provides a reusable file-browsing control for open and save dialogs. A derived control passes in
 * its list view, file-type combo, drive combo, name box and OK button through ControlInit, which
 * stores them and hooks every event handler. All navigation goes through SetCurrentFolder, which
 * lists a folder through the file service, rebuilds the drive combo as a path breadcrumb, filters
 * the children into a new list source and points a FileSystemWatcher at the folder. List selection
 * and typing fill FileName or FileNames, which enable or disable the OK button, and OnOK closes
 * the owning sub-frame with an OK result. Routed file commands run as file-service jobs whose
 * completion re-lists the folder, so ControlInit must run before DriveFilter, Filter or
 * FilterSetting are assigned, because those setters rebuild the combos it stores.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Util;
using CalleVex.UI.Dialogs;
using CalleVex.Common.Resources;
using CalleVex.Common.Data;
using CalleVex.Common;
using CalleVex.Services.FileServiceImpl;

namespace CalleVex.UI.Common
{
    public class FileWindow : UserControl
    {
        /// <summary>
        /// Direction of the last column sort, reused by ApplySort with _lastHeaderClicked to
        /// restore the order whenever the list source is replaced.
        /// </summary>
        protected ListSortDirection _lastDirection = ListSortDirection.Ascending;
        /// <summary>
        /// Header the user last clicked for sorting; while it is null, ApplySort leaves the list in
        /// listing order.
        /// </summary>
        protected GridViewColumnHeader _lastHeaderClicked = null;
        /// <summary>
        /// Set by OnOK; once it is true, LsvFileList_SelectionChanged returns at once, so selection
        /// changes made while the frame closes cannot overwrite the chosen names.
        /// </summary>
        protected bool _isClosed = false;

        /// <summary>
        /// File-system service resolved in the constructor; OnLoaded subscribes to its creation
        /// event and SubFrame_Closed unsubscribes.
        /// </summary>
        private IFileService_ _fileService = null;

        /// <summary>
        /// Maps an upper-cased drive name such as "C:" to the label shown for it; while it is
        /// non-null, only drives listed here appear in the drive combo.
        /// </summary>
        protected Dictionary<string, string> _driverFilterDictionary = null;
        /// <summary>
        /// Upper-cased dot extensions of the selected file type, such as ".TXT", used as a lookup
        /// set; null means SetCurrentFolder shows files of every extension.
        /// </summary>
        protected Dictionary<string, string> _fileFilterDictionary = null;

        /// <summary>
        /// Text block of the entry being renamed in place, kept so Rename_JobEnd can put the old
        /// name back if the rename job fails.
        /// </summary>
        private EditableTextBlock _oldTextBlock = null;

        /// <summary>
        /// True while an in-place name editor is open; set by the rename paths and cleared when the
        /// edit is committed or cancelled.
        /// </summary>
        protected bool _isFileNameEditMode = false;

        /// <summary>
        /// True from the moment CreateNewFolder starts its job until the container-generator
        /// handler in FileService_FSObjectCreated runs; while true, watcher events do not refresh
        /// the list, so the new entry inserted by that handler is not replaced before its editor
        /// opens.
        /// </summary>
        private bool _userCreateFolder = false;

        private string _filter;
        private FilterSets _filtetSetting;

        /// <summary>
        /// When true, SetCurrentFolder lists folders only.
        /// </summary>
        private bool _onlyFolderVisible = false;
        /// <summary>
        /// When true, folders can become FileName or FileNames; double-click and Enter on a folder
        /// then also clear the name box, because the click that selected the folder had already
        /// copied its name there.
        /// </summary>
        private bool _folderSelectable = true;

        /// <summary>
        /// True once the user has typed in the name box since the list last filled it;
        /// TbxFileName_GotKeyboardFocus uses it to avoid wiping typed text when several items are
        /// selected.
        /// </summary>
        protected bool _textInputed = false;
        /// <summary>
        /// True only while the name box has keyboard focus, so TbxFileName_TextChanged counts only
        /// typed changes as user input and ignores text written into the box by list selection.
        /// </summary>
        private bool _keyInputed = false;

        /// <summary>
        /// Whether hidden entries are listed; ControlInit loads it from the registry setting and
        /// SetCurrentFolder reads it for each child.
        /// </summary>
        public bool IsDisplayHiddenFile { get; set; }

        /// <summary>
        /// Takes pipe-separated drive and label pairs; for example "c:|System|d:|Data" yields the
        /// entries C: to System and D: to Data. A trailing unpaired element is ignored, a repeated
        /// drive keeps its last label, and null removes the filter so every drive shows again.
        /// </summary>
        public String DriveFilter
        {
            set
            {
                if (value != null)
                {
                    string[] mountStrings = value.Split('|');

                    // The dictionary is only created when at least one full pair exists; entries
                    // from an earlier assignment stay in place, because an existing dictionary is
                    // added to rather than replaced.
                    if (mountStrings.Length >= 2 && _driverFilterDictionary == null)
                    {
                        _driverFilterDictionary = new Dictionary<string, string>();
                    }

                    for (int i = 0; i + 1 < mountStrings.Length; i += 2)
                    {
                        _driverFilterDictionary[mountStrings[i].ToUpper()] = mountStrings[i + 1];
                    }
                }
                else
                {
                    _driverFilterDictionary = null;
                }
                // Rebuilds the drive combo at once, which goes through ui_cbDrive as stored by
                // ControlInit.
                DriveComboInit();
            }
        }

        /// <summary>
        /// Navigation history: SetCurrentFolder adds to it when asked, BackFolder steps back, and
        /// the drive-combo handlers return to its Current entry when a drive cannot be opened.
        /// </summary>
        protected HistoryList<IFolder_> _folderHistory = new HistoryList<IFolder_>();
        /// <summary>
        /// Retargeted by each successful SetCurrentFolder; its event handlers are attached once in
        /// OnLoaded after the first navigation has given it a path.
        /// </summary>
        private FileSystemWatcher _currentFolderWatcher = new FileSystemWatcher();
        /// <summary>
        /// While true, SetCurrentFolder scrolls the list to the top and re-applies the sort;
        /// RefreshChildList_JobEnd clears it for the duration of a refresh so a re-list keeps the
        /// user's scroll position.
        /// </summary>
        private bool _resetScroll = true;

        /// <summary>
        /// Records the mode last applied by SetThumbnailView; it does not switch the view when
        /// assigned directly.
        /// </summary>
        public bool ThumbnailViewMode { get; set; }

        /// <summary>
        /// Pipe-separated description and pattern pairs such as "Text|*.txt|All|*.*"; assigning it
        /// rebuilds the file-type combo.
        /// </summary>
        public String Filter
        {
            get
            {
                return _filter;
            }
            set
            {
                _filter = value;
                FileFilterComboInit();
            }
        }

        /// <summary>
        /// Builds Filter by concatenating each set's _filter and _extension in order; an empty
        /// Items collection stores the sets but leaves Filter as it was.
        /// </summary>
        public FilterSets FilterSetting
        {
            get
            {
                return _filtetSetting;
            }
            set
            {
                _filtetSetting = value;
                if (_filtetSetting.Items.Count > 0)
                {
                    string ret = "";
                    foreach (FilterSet set in FilterSetting.Items)
                    {
                        ret += set._filter + set._extension;
                    }
                    Filter = ret;
                }
            }
        }

        /// <summary>
        /// Folder opened when InitialDirectory is empty or cannot be opened.
        /// </summary>
        static private String DefaultFolder = @"c:\";
        /// <summary>
        /// Static, so it is shared by every instance: OnLoaded opens it first and OnOK stores the
        /// folder where OK was pressed, so the next window starts in the same place.
        /// </summary>
        static public string InitialDirectory { get; set; }

        /// <summary>
        /// Full path of the folder CreateNewFolder last requested; FileService_FSObjectCreated
        /// compares each new object against it to decide whether to open the name editor.
        /// </summary>
        string _lastCreatedFolderFullPath = "";

        /// <summary>
        /// Re-applies the last column sort. The header text is taken from Column.Header when that
        /// is a plain string, otherwise from the Content of a GridViewColumnHeader placed as the
        /// header, and is then matched against the localized column names in Sort.
        /// </summary>
        protected void ApplySort()
        {
            if (_lastHeaderClicked == null)
            {   // 정렬 조건이 없다.
                return;
            }
            else
            {
                string header = _lastHeaderClicked.Column.Header as string;
                if (header == null)
                {
                    header = (string)(_lastHeaderClicked.Column.Header as GridViewColumnHeader).Content;
                }
                Sort(header, _lastDirection);
            }
        }

        /// <summary>
        /// Name the entry had before an in-place rename, written back by Rename_JobEnd when the job
        /// reports an error.
        /// </summary>
        private string _oldFileName = "";

        /// <summary>
        /// Stored apart from the button so a value set before ControlInit is not lost; ControlInit
        /// copies it onto the OK button.
        /// </summary>
        private bool _enableOKButton = true;
        public bool EnableOKButton
        {
            get
            {
                return _enableOKButton;
            }
            set
            {
                _enableOKButton = value;

                if (ui_btnOK != null)
                {
                    ui_btnOK.IsEnabled = value;
                }
            }
        }        

        /// <summary>
        /// Reports true while no list view is attached, because only an attached list in Single
        /// mode reads as false. The setter re-assigns FileNames or FileName to itself so that
        /// setter re-evaluates the OK button under the new mode.
        /// </summary>
        protected bool MultiSelect
        {
            get
            {
                if (ui_lsvFileList != null && ui_lsvFileList.SelectionMode == SelectionMode.Single)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set
            {
                if (value == true)  // Using multi selection
                {
                    ui_lsvFileList.SelectionMode = SelectionMode.Extended;
                    
                    if (ui_lsvFileList as MultiDragListView != null)
                    {
                        (ui_lsvFileList as MultiDragListView).IsMultiSelectionEnabled = true;
                    }
                    // Self-assignment that runs the FileNames setter, so the OK button now follows
                    // the multi-selection names.
                    FileNames = FileNames;
                }
                else                // Using single selection
                {
                    ui_lsvFileList.SelectionMode = SelectionMode.Single;

                    if (ui_lsvFileList as MultiDragListView != null)
                    {
                        (ui_lsvFileList as MultiDragListView).IsMultiSelectionEnabled = false;
                    }
                    FileName = FileName;
                }
            }
        }

        private string _fileName;
        /// <summary>
        /// In single-selection mode a non-empty name enables OK and a null or empty one disables
        /// it; in multi-selection mode the value is only stored.
        /// </summary>
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
                if (MultiSelect == false)
                {
                    if (FileName != null && FileName.Length > 0)
                    {
                        EnableOKButton = true;
                    }
                    else
                    {
                        EnableOKButton = false;
                    }
                }
            }
        }

        private string[] _fileNames;
        /// <summary>
        /// Mirrors FileName for multi-selection: a non-empty array enables OK and a null or empty
        /// one disables it; in single-selection mode the array is only stored.
        /// </summary>
        public string[] FileNames
        {
            get
            {
                return _fileNames;
            }
            set
            {
                _fileNames = value;
                if (MultiSelect == true)
                {
                    if (FileNames != null && FileNames.Length > 0)
                    {
                        EnableOKButton = true;
                    }
                    else
                    {
                        EnableOKButton = false;
                    }
                }
            }
        }

        public bool FolderSelectable
        {
            get { return _folderSelectable; }
            set { _folderSelectable = value; }
        }

        public bool OnlyFolderVisible
        {
            get { return _onlyFolderVisible; }
            set { _onlyFolderVisible = value; }
        }

        /// <summary>
        /// Folder currently shown; SetCurrentFolder assigns it only after the drive combo has
        /// accepted the folder's drive.
        /// </summary>
        protected IFolder_ _currentFolderInfo = null;

        private ListView ui_lsvFileList;
        private ComboBox ui_cbFileType;
        private ComboBox ui_cbDrive;
        private TextBox ui_tbxFileName;
        private Button ui_btnOK;

        /// <summary>
        /// Must be called by the derived control once its parts exist and before it loads. The
        /// combos are filled first, then MultiSelect is set to false, which runs the FileName
        /// setter and so sets the OK state from the current name; handlers are attached afterwards
        /// and Loaded last, so the deferred start-up in OnLoaded sees the finished setup.
        /// </summary>
        protected void ControlInit(ListView fileListView, ComboBox fileFilterCombo, ComboBox driveCombo, TextBox fileNameTextBox, Button OKButton)
        {
            IsDisplayHiddenFile = RegistryManager.IsDisplayHideFile();

            ui_lsvFileList = fileListView;
            ui_cbFileType = fileFilterCombo;
            ui_cbDrive = driveCombo;
            ui_tbxFileName = fileNameTextBox;
            ui_btnOK = OKButton;

            if (ui_btnOK != null)
            {
                ui_btnOK.IsEnabled = EnableOKButton;
            }

            DriveComboInit();
            FileFilterComboInit();

            // Forces single selection; with the empty name set by the constructor, the FileName
            // setter turns the OK button off.
            MultiSelect = false;

            ui_cbDrive.KeyUp += new KeyEventHandler(CbDrive_KeyUp);
            ui_cbDrive.DropDownClosed += new EventHandler(CbDrive_DropDownClosed);
            ui_cbFileType.KeyDown += new KeyEventHandler(CbFileType_KeyDown);
            ui_cbFileType.DropDownClosed += new EventHandler(CbFileType_DropDownClosed);
            
            ui_lsvFileList.PreviewMouseDoubleClick += new MouseButtonEventHandler(LsvFileList_PreviewMouseDoubleClick);
            ui_lsvFileList.SelectionChanged += new SelectionChangedEventHandler(LsvFileList_SelectionChanged);
            ui_lsvFileList.MouseDown += new MouseButtonEventHandler(LsvFileList_MouseDown);

            ui_tbxFileName.GotKeyboardFocus += new KeyboardFocusChangedEventHandler(TbxFileName_GotKeyboardFocus);
            ui_tbxFileName.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(TbxFileName_LostKeyboardFocus);
            ui_tbxFileName.TextChanged += new TextChangedEventHandler(TbxFileName_TextChanged);

            this.Loaded += new RoutedEventHandler(OnLoaded);
        }

        /// <summary>
        /// Selects a file type by position; an index at or beyond the item count, or any index
        /// while the combo is empty, is ignored.
        /// </summary>
        protected void SelectFileType(int index)
        {
            if (ui_cbFileType.Items.Count > 0 && index < ui_cbFileType.Items.Count)
            {
                ui_cbFileType.SelectedIndex = index;
            }
        }

        /// <summary>
        /// When this runs no list view is attached, so MultiSelect reads true: assigning the empty
        /// FileNames array stores false for the OK state, and the FileName assignment only stores
        /// the empty string.
        /// </summary>
        public FileWindow()
        {
            FileNames = new string[0];
            FileName = "";

            GetServiceModules();
        }

        /// <summary>
        /// A failure to resolve the service is shown in a message box and leaves _fileService null.
        /// </summary>
        private void GetServiceModules()
        {
            try
            {
                _fileService = ServiceManager.Resolve<IFileService_>() as IFileService_;
            }
            catch (Exception exception)
            {
                MessageBox.Show("MyComputer(GetServiceModules) " + exception.Message);
            }
        }

        /// <summary>
        /// Rebuilds the drive combo with one entry per drive, each at indent 0. Splitting a drive
        /// name such as "C:\" on the backslash gives "C:", which serves as both the filter key and
        /// the entry's path. Drives whose names start with A or B are always skipped; with a filter
        /// only the listed drives appear, under their filter labels.
        /// </summary>
        private void DriveComboInit()
        {
            ui_cbDrive.Items.Clear();
            DriveInfo[] drives = DriveInfo.GetDrives();

            if (_driverFilterDictionary != null)
            {
                foreach (DriveInfo drive in drives)
                {
                    string[] driveElements = drive.Name.Split('\\');

                    if (!driveElements[0].ToUpper().StartsWith("A")
                        && !driveElements[0].ToUpper().StartsWith("B"))
                    {
                        string volumeLabel = "";
                        if (_driverFilterDictionary.TryGetValue(driveElements[0].ToUpper(), out volumeLabel))
                        {
                            ui_cbDrive.Items.Insert(ui_cbDrive.Items.Count, new DriveComboData(volumeLabel, driveElements[0], 0, drive.DriveType));
                        }
                    }
                }
            }
            else
            {
                foreach (DriveInfo drive in drives)
                {
                    string[] driveElements = drive.Name.Split('\\');

                    if (!driveElements[0].ToUpper().StartsWith("A")
                        && !driveElements[0].ToUpper().StartsWith("B"))
                    {
                        string volumeLabel = "";

                        // Reading VolumeLabel can throw, for example on a drive that is not ready;
                        // the error is swallowed and the entry falls back to the drive-type text.
                        try
                        {
                            volumeLabel = drive.VolumeLabel;
                        }
                        catch (Exception)
                        {
                        }

                        // A labelled drive shows as "Label (C:\)"; an unlabelled one uses
                        // GetDriveTypeString, such as the localized local-disk text followed by
                        // "(C:\)".
                        if (volumeLabel.Length > 0)
                        {
                            ui_cbDrive.Items.Insert(ui_cbDrive.Items.Count, new DriveComboData(volumeLabel + " (" + drive.Name + ")", driveElements[0], 0, drive.DriveType));
                        }
                        else
                        {
                            ui_cbDrive.Items.Insert(ui_cbDrive.Items.Count, new DriveComboData(GetDriveTypeString(drive.DriveType) + " (" + drive.Name + ")", driveElements[0], 0, drive.DriveType));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns localized names for fixed, optical, network and removable drives, and the enum
        /// name for any other type.
        /// </summary>
        private string GetDriveTypeString(DriveType driveType)
        {
            string retString = "";
            switch (driveType)
            {
                case DriveType.Fixed:
                    retString = Res.CMN_LocalDisk; 
                    break;
                case DriveType.CDRom:
                    retString = Res.CMN_CDDVDROM; 
                    break;
                case DriveType.Network:
                    retString = Res.CMN_NetworkDrive;
                    break;
                case DriveType.Removable:
                    retString = Res.CMN_RemovableDrive;
                    break;
                default:
                    retString = driveType.ToString();
                    break;
            }
            return retString;
        }

        /// <summary>
        /// Picks a comparer by matching the header text against the localized name, creation-time
        /// and size column titles; any other header leaves the view's current sort untouched.
        /// </summary>
        protected void Sort(string header, ListSortDirection direction)
        {
            // Only a ListCollectionView supports CustomSort; when the default view of the current
            // source is not one, nothing happens.
            ListCollectionView view = CollectionViewSource.GetDefaultView(ui_lsvFileList.ItemsSource) as ListCollectionView;
            if (view != null)
            {
                if (header == Res.CMN_Name)
                {
                    view.CustomSort = new FileInfoFileNameSort(direction);
                }
                else if (header == Res.CMN_CreationTime)
                {
                    view.CustomSort = new FileInfoTimeSort(FileInfoTimeSort.TimeType.Creation, direction);
                }
                else if (header == Res.CMN_File_Size)
                {
                    view.CustomSort = new FileInfoSizeSort(direction);
                }
            }
        }

        /// <summary>
        /// Fills the file-type combo from Filter pairs. For "Text|*.txt|All|*.*" it adds ("Text",
        /// "*.TXT") and ("All", "*.*"), upper-casing each pattern; an unpaired trailing element is
        /// ignored and an empty description stops the loop. The first entry is then selected.
        /// </summary>
        private void FileFilterComboInit()
        {
            ui_cbFileType.Items.Clear();

            FileFilterComboData data = null;
            if (Filter != null && Filter.Length > 0)
            {
                string[] filters = Filter.Split('|');
                if (filters.Length >= 2)
                {
                    for (int i = 0; i + 1 < filters.Length; i += 2)
                    {
                        if (filters[i].Length <= 0)
                        {
                            break;
                        }
                        data = new FileFilterComboData(filters[i], filters[i + 1].ToUpper());
                        ui_cbFileType.Items.Insert(ui_cbFileType.Items.Count, data);
                    }
                }
            }

            ui_cbFileType.SelectedIndex = 0;
        }

        /// <summary>
        /// Turns the selected type's patterns into a lookup set keyed by dot extension; no usable
        /// extension, as with "*.*", yields null, which SetCurrentFolder treats as no filtering.
        /// </summary>
        private Dictionary<string, string> GetFileFilterDIctionary(FileFilterComboData selectedComboData)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            foreach (string dot_extention in GetFileFilterArray(selectedComboData))
            {
                // A repeated extension such as "*.png;*.PNG" keeps one entry.
                dictionary[dot_extention] = "O";
            }
            return dictionary.Count == 0 ? null : dictionary;
        }

        /// <summary>
        /// Extracts upper-cased dot extensions from a pattern list; "*.TXT;*.LOG" gives ".TXT" and
        /// ".LOG". The part from the last dot is used, so "*.TAR.GZ" gives ".GZ"; entries without a
        /// dot are dropped, and null data, an empty pattern or "*.*" give an empty array.
        /// </summary>
        public string[] GetFileFilterArray(FileFilterComboData selectedComboData)
        {
            List<string> retList = new List<string>();

            if (selectedComboData != null &&
                selectedComboData.Extention.Length > 0 &&
                selectedComboData.Extention != "*.*")
            {
                char[] charSeparators = new char[] { ';' };
                string[] filterExtentions = selectedComboData.Extention.Split(charSeparators, StringSplitOptions.RemoveEmptyEntries);

                foreach (string extention in filterExtentions)
                {
                    int dotIdx = extention.LastIndexOf(".");
                    string dot_extention = dotIdx >= 0 ? extention.Substring(dotIdx) : "";
                    if (dot_extention.Length > 0)
                    {
                        retList.Add(dot_extention.ToUpper());
                    }
                }
            }            

            return retList.ToArray();
        }

        /// <summary>
        /// Runs once, because it unsubscribes itself first. The initial navigation and watcher
        /// setup are posted at SystemIdle priority so they run after the control's layout and
        /// combos have settled; the owner-frame hook and the list background are set right away.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs args)
        {
            this.Loaded -= new RoutedEventHandler(OnLoaded);
            _fileService.FSObjectCreatedForMyComputer += new EventHandler<FSObjectEventArgs>(FileService_FSObjectCreated);

            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle,
                                                          new Action(() =>
                                                          {
                                                              FileFilterComboData data = ui_cbFileType.SelectedItem as FileFilterComboData;
                                                              // The filter set is built from whatever file type is
                                                              // selected by the time the posted work runs.
                                                              _fileFilterDictionary = GetFileFilterDIctionary(data);

                                                              // A non-empty InitialDirectory is tried first, with
                                                              // DefaultFolder as the fallback when it cannot be
                                                              // opened.
                                                              if (InitialDirectory != null && InitialDirectory.Length > 0)
                                                              {
                                                                  if (SetCurrentFolder(InitialDirectory, _fileFilterDictionary, true) == false)
                                                                  {
                                                                      SetCurrentFolder(DefaultFolder, _fileFilterDictionary, true);
                                                                  }
                                                              }
                                                              else
                                                              {
                                                                  SetCurrentFolder(DefaultFolder, _fileFilterDictionary, true);
                                                              }

                                                              // The watcher's handlers are attached after the
                                                              // first SetCurrentFolder, which has already set its
                                                              // Path; all four events share FolderWatcher_Changed.
                                                              _currentFolderWatcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.Attributes | NotifyFilters.CreationTime;
                                                              _currentFolderWatcher.EnableRaisingEvents = true;
                                                              _currentFolderWatcher.Changed += new FileSystemEventHandler(FolderWatcher_Changed);
                                                              _currentFolderWatcher.Created += new FileSystemEventHandler(FolderWatcher_Changed);
                                                              _currentFolderWatcher.Deleted += new FileSystemEventHandler(FolderWatcher_Changed);
                                                              _currentFolderWatcher.Renamed += new RenamedEventHandler(FolderWatcher_Changed);
                                                          }));

            // Closing the owning sub-frame is what detaches the service and watcher handlers in
            // SubFrame_Closed.
            SubFrame ownerFrame = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);
            if (ownerFrame != null)
            {
                ownerFrame.Closed += new SubFrameCloseEventHandler(SubFrame_Closed);
            }

            // The list background is looked up by name in the list's visual tree; if that element
            // is absent the list keeps its template background.
            Grid bgGrid = VisualTreeSearch.GetDescendantByName(ui_lsvFileList, "ui_grdListViewBG") as Grid;
            if (bgGrid != null)
            {
                bgGrid.Background = this.FindResource("ListRowBackground") as Brush;
            }
        }

        /// <summary>
        /// Marks an in-place name edit as open when the editable text block starts changing.
        /// </summary>
        protected void ui_EditableTxtBlock_EditableTextChanging(object sender, RoutedEventArgs e)
        {
            _isFileNameEditMode = true;
        }

        /// <summary>
        /// Commits an in-place rename. Escape or an unchanged name only closes the edit, and
        /// objects the service does not allow to be deleted are not renamed either. Otherwise a
        /// rename job is built, its JobEnd handler attached before Begin so the result is not
        /// missed, and the old name and text block are saved for Rename_JobEnd.
        /// </summary>
        protected void ListViewFileName_EditableTextChanged(object sender, EditableTextChangedEventArgs e)
        {
            _isFileNameEditMode = false;

            if (e.Reason == TextChangedResultReason.ESC || e.OldValue == e.NewValue)
            {
                return;
            }

            ListViewItem lvi = VisualTreeSearch.FindByParentType(sender as DependencyObject, typeof(ListViewItem)) as ListViewItem;

            IFileSystemObject_ renameObj = lvi.Content as IFileSystemObject_;
            if (FileService_.IsDeletableObject(renameObj) == false)
            {
                return;
            }

            if (renameObj != null)
            {
                IFileJob_ job = new FileJob_();
                renameObj.Rename(ref job, e.NewValue);
                job.JobEnd += new EventHandler<JobEndEventArgs>(Rename_JobEnd);

                _oldFileName = e.OldValue;
                _oldTextBlock = VisualTreeSearch.GetDescendantByName(lvi, "ui_EditableTxtBlock") as EditableTextBlock;

                job.Begin();
            }
        }

        /// <summary>
        /// On any error the text block gets its old name back; an error popup follows for every
        /// error except NOT_ALLOWED_FILENAME.
        /// </summary>
        private void Rename_JobEnd(object sender, JobEndEventArgs e)
        {
            if (e.JobInfo.Error != JobError.Success)
            {
                if (_oldTextBlock != null && _oldFileName != null)
                {
                    _oldTextBlock.Text = _oldFileName;
                }

                if (e.JobInfo.Error != JobError.NOT_ALLOWED_FILENAME)
                {
                    WidgetEventAgent.MessageBoxPopup(this,
                                e.JobInfo.ErrorMessage,
                                "Error",
                                MessageBoxOption.OK);
                }
            }
        }

        /// <summary>
        /// Watcher events arrive on a worker thread; Dispatcher.Invoke runs the refresh on the UI
        /// thread and blocks the watcher thread until it finishes. While a user-created folder is
        /// pending the event is dropped, leaving FileService_FSObjectCreated to insert the new
        /// entry.
        /// </summary>
        private void FolderWatcher_Changed(object sender, FileSystemEventArgs args)
        {
            if (_userCreateFolder == false)
            {
                Dispatcher.Invoke(DispatcherPriority.ContextIdle, new Action(() =>
                    {
                        RereshFolder();
                    }));
            }
        }

        /// <summary>
        /// A close without an OK result sets both names to null, so a caller reading them sees no
        /// selection. Removing freshly created delegates works because delegate equality compares
        /// target and method, so the handlers attached earlier are detached.
        /// </summary>
        private void SubFrame_Closed(object obj, SubFrameCloseEventArgs args)
        {
            SubFrame owner = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);
            if (owner != null)
            {
                MessageBoxFrame mfOwner = owner as MessageBoxFrame;
                if (mfOwner != null && mfOwner.ReturnMessageBoxResult != MessageBoxResult.OK)
                {
                    FileName = null;
                    FileNames = null;
                }

                _fileService.FSObjectCreatedForMyComputer -= new EventHandler<FSObjectEventArgs>(FileService_FSObjectCreated);
                _currentFolderWatcher.Changed -= new FileSystemEventHandler(FolderWatcher_Changed);
                _currentFolderWatcher.Created -= new FileSystemEventHandler(FolderWatcher_Changed);
                _currentFolderWatcher.Deleted -= new FileSystemEventHandler(FolderWatcher_Changed);
                _currentFolderWatcher.Renamed -= new RenamedEventHandler(FolderWatcher_Changed);
                _currentFolderWatcher = null;
            }
        }

        /// <summary>
        /// Reacts to objects created through the service. When the creation path matches the
        /// current folder's TreePath, compared case-insensitively, the object is inserted at the
        /// top of the list and selected; when it is the folder NewFolder just requested, its name
        /// editor is opened once the list has generated the item containers.
        /// </summary>
        private void FileService_FSObjectCreated(object sender, FSObjectEventArgs e)
        {
            string strCurrentPath = "";
            if (_currentFolderInfo != null)
            {
                IFolder_ oFolder = _currentFolderInfo;
                strCurrentPath = oFolder.TreePath;
            }

            if (strCurrentPath.ToUpper() == e.Path.ToUpper())
            {
                // The cast assumes ItemsSource is the collection installed by SetCurrentFolder.
                ObservableCollection<IFileSystemObject_> oChildList = ui_lsvFileList.ItemsSource as ObservableCollection<IFileSystemObject_>;
                oChildList.Insert(0, e.FileSystemObject);
                ui_lsvFileList.SelectedItem = e.FileSystemObject;

                if (e.FileSystemObject.FullPath == _lastCreatedFolderFullPath)
                {
                    EventHandler selectWhenReadyMethod = null;

                    // Declared as null first so the lambda can refer to itself and unsubscribe
                    // once the containers exist.
                    selectWhenReadyMethod = (ds, de) =>
                                             {
                                                 // Containers for the inserted item only exist after
                                                 // generation finishes, so lookups before the
                                                 // ContainersGenerated status would find nothing.
                                                 if (ui_lsvFileList.ItemContainerGenerator.Status ==
                                                     GeneratorStatus.ContainersGenerated)
                                                 {
                                                     ui_lsvFileList.ItemContainerGenerator.StatusChanged -=
                                                         selectWhenReadyMethod;
                                                     ListViewItem newItem = null;

                                                     newItem =
                                                         (ListViewItem)
                                                         ui_lsvFileList.ItemContainerGenerator.ContainerFromItem(e.FileSystemObject);
                                                     if (newItem != null)
                                                     {
                                                         EditableTextBlock editTxtBlock =
                                                             VisualTreeSearch.GetDescendantByName(newItem,
                                                                                                  "ui_EditableTxtBlock") as
                                                             EditableTextBlock;
                                                         if (editTxtBlock != null)
                                                         {
                                                             editTxtBlock.IsInEditMode = true;
                                                             _isFileNameEditMode = true;
                                                         }
                                                     }
                                                 }
                                                 // Cleared on every status change, including any
                                                 // before generation finishes, after which watcher
                                                 // events refresh the folder again.
                                                 _userCreateFolder = false;
                                             };

                    ui_lsvFileList.ItemContainerGenerator.StatusChanged += selectWhenReadyMethod;
                }
            }
        }

        /// <summary>
        /// Re-lists the current folder without adding history; _resetScroll is false for just this
        /// call so the scroll position survives, then restored for normal navigation.
        /// </summary>
        private void RefreshChildList_JobEnd(object sender, JobEndEventArgs e)
        {
            _resetScroll = false;
            SetCurrentFolder(_currentFolderInfo, _fileFilterDictionary, false);
            _resetScroll = true;
        }

        /// <summary>
        /// Requests a re-read of the current folder's children through a refresh job on the folder
        /// cast as LocalFolder_; RefreshChildList_JobEnd re-lists the folder when the job ends.
        /// </summary>
        private void RereshFolder()
        {
            IFolder_ folder = _currentFolderInfo;

            if (folder != null)
            {
                IFileJob_ job = new FileJob_();
                job.JobEnd += new EventHandler<JobEndEventArgs>(RefreshChildList_JobEnd);
                ((LocalFolder_)folder).RefreshChildList(ref job);
            }
        }

        /// <summary>
        /// Central handler for the routed file commands, branching on the command instance.
        /// </summary>
        protected void FSCommand_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            string errMsg;
            string strNewName;
            if (e.Command == FSCommands.Refresh)
            {
                RereshFolder();
            }
            else if (e.Command == FSCommands.SelectAll)
            {
                ui_lsvFileList.SelectAll();
            }
            else if (e.Command == FSCommands.UnSelectAll)
            {
                ui_lsvFileList.UnselectAll();
            }
            else if (e.Command == FSCommands.Property)
            {
                // Properties open only for exactly one selected entry, in a non-modal message
                // frame linked back to the property window.
                if (ui_lsvFileList.SelectedItems.Count == 1)
                {
                    IFileSystemObject_ oSelectedFolderInfo = ui_lsvFileList.SelectedItems[0] as IFileSystemObject_;

                    if (oSelectedFolderInfo != null)
                    {
                        FilePropertyWindow oFilePropertyWindow = new FilePropertyWindow(oSelectedFolderInfo);
                        SubFrame oMessageBoxFrame = new MessageBoxFrame(oFilePropertyWindow, Res.SBR_Property);

                        oFilePropertyWindow.SubFrameInstance = oMessageBoxFrame;

                        WidgetEventAgent.PopupSubFrame(this, oMessageBoxFrame, false);
                    }
                }
            }
            else if (e.Command == FSCommands.Copy || e.Command == FSCommands.Cut)
            {
                // Copy and Cut both place paths on the clipboard under a custom format name that
                // Paste and Paste_CanExecute also use; IsCopy tells Paste which one it was.
                // Desktop, computer and drive objects are skipped, and nothing is placed when no
                // path remains.
                ClipboardDataFS oDataContainer = new ClipboardDataFS();
                if (e.Command == FSCommands.Copy)
                {
                    oDataContainer.IsCopy = true;
                }
                else
                {
                    oDataContainer.IsCopy = false;
                }

                if (ui_lsvFileList.SelectedItems.Count > 0)
                {
                    foreach (IFileSystemObject_ oSelectedFolderInfo in ui_lsvFileList.SelectedItems)
                    {
                        if (oSelectedFolderInfo is IDesktop_ || oSelectedFolderInfo is IMyComputer_ || oSelectedFolderInfo is IDrive_)
                        {
                            continue;
                        }
                        ClipboardItemFS oItemInfo = new ClipboardItemFS();
                        oItemInfo.ConDicIndex = -1;
                        oItemInfo.FullPath = oSelectedFolderInfo.FullPath;
                        oDataContainer.AddItem(oItemInfo);
                    }
                }

                if (oDataContainer.Count > 0)
                {
                    System.Windows.Clipboard.SetData("FileSystemObject_CB", oDataContainer);
                }
            }
            else if (e.Command == FSCommands.Paste)
            {
                // Pastes into the current folder, tracking progress in a transfer window. A local
                // target needs no destination connection; any other target is taken as a device
                // folder and its connection is passed on.
                if(System.Windows.Clipboard.ContainsData("FileSystemObject_CB"))
                {
                    ClipboardDataFS oDataContainer = (ClipboardDataFS)System.Windows.Clipboard.GetData("FileSystemObject_CB");
                    IFileJob_ oJob = null;
                    IFolder_ targetFolder = _currentFolderInfo;

                    FileXferWindow oFileXferWindow = new FileXferWindow(oDataContainer.Count);
                    oFileXferWindow.Width = 415;
                    oFileXferWindow.Height = 240;
                    SubFrame oMessageBoxFrame = new MessageBoxFrame(oFileXferWindow, Res.SBR_FileTransfering);
                    oFileXferWindow.SubFrameInstance = oMessageBoxFrame;
                    oFileXferWindow.Owner = this;
                    oFileXferWindow.SetSrcConnection(null);
                    if (targetFolder is LocalFolder_)
                    {
                        oFileXferWindow.SetDstConnection(null);
                    }
                    else
                    {
                        oFileXferWindow.SetDstConnection((targetFolder as DeviceFolder_).Connection);
                    }
                    WidgetEventAgent.PopupSubFrame(this, oMessageBoxFrame, false);

                    bool bPass = false;
                    bool bSameNameExist = false;
                    // Holds the "apply to all" choice from the name-conflict question; once it is
                    // true no further questions are asked during this paste.
                    bool? bNewFolderContinueExist = false;
                    bool bPreClipboardFileExist = false;
                    // Each clipboard item either becomes a copy or move job or is counted as
                    // passed in the transfer window; items whose path no longer resolves are
                    // passed.
                    for (int i = 0; i < oDataContainer.Count; ++i)
                    {
                        ClipboardItemFS oItemInfo = oDataContainer.GetItem(i);

                        if (oItemInfo == null)
                        {
                            continue;
                        }

                        IFileSystemObject_ oSelectedFileInfo = FileService_.GetFileSystemObject(null, oItemInfo.FullPath);
                        if (oSelectedFileInfo == null)
                        {
                            oFileXferWindow.FileXferPass();
                            continue;
                        }

                        oFileXferWindow.SetFolder(oSelectedFileInfo.ParentPath, targetFolder.FullPath);

                        bPass = false;
                        bSameNameExist = false;
                        // Scans the target's children: an entry with the same full path means the
                        // item already lives in the target; an entry with the same name but a
                        // different path triggers the conflict question.
                        foreach (IFileSystemObject_ tmp in targetFolder.ChildList)
                        {
                            if (oSelectedFileInfo == null)
                            {
                                oFileXferWindow.FileXferPass();
                                bPass = true;
                            }
                            else if (tmp.FullPath == oSelectedFileInfo.FullPath)
                            {
                                bSameNameExist = true;
                                break;
                            }
                            else if (tmp.Name == oSelectedFileInfo.Name && (bNewFolderContinueExist == false || bNewFolderContinueExist == null))
                            {
                                errMsg = string.Format(Res.SBR_SameFileExist, tmp.Name);
                                MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this,
                                                                                             TypedMessagePanel.MessageType.QUESTION,
                                                                                             Res.CMN_Ok,
                                                                                             errMsg,
                                                                                             null,
                                                                                             MessageBoxOption.YESNO, null,
                                                                                             out bNewFolderContinueExist, false, Res.CTM_AllApply);

                                
                                // Yes leaves the scan with bPass false and bSameNameExist false,
                                // so the item is copied or moved over the same name. Any other
                                // answer passes the item, and with "apply to all" checked it also
                                // sets bPreClipboardFileExist.
                                if (result == MessageBoxResult.Yes)
                                {
                                    break;
                                }

                                if (bNewFolderContinueExist == true)
                                {
                                    bPreClipboardFileExist = true;
                                }
                                oFileXferWindow.FileXferPass();
                                bPass = true;
                                break;
                            }

                            // After "apply to all" with a non-Yes answer, later same-name entries
                            // are passed without asking; after "apply to all" with Yes,
                            // bPreClipboardFileExist stays false and later conflicts go ahead
                            // silently.
                            if (bNewFolderContinueExist == true)
                            {
                                if (bPreClipboardFileExist == true && tmp.Name == oSelectedFileInfo.Name)
                                {
                                    oFileXferWindow.FileXferPass();
                                    bPass = true;
                                    oMessageBoxFrame.Select();
                                    break;
                                }
                            }
                        }

                        // MoveTo 인 경우 같은 폴더 이동 체크
                        if (oDataContainer.IsCopy == false)
                        {
                            if (oSelectedFileInfo == null || oSelectedFileInfo.FullPath == targetFolder.FullPath)
                            {
                                WidgetEventAgent.MessageBoxPopup(this, Res.CMN_FileAuthorizeFail, MessageBoxOption.OK);	//	"원하시는 작업을 완료할 수 없습니다. 파일또는 폴더에 엑세스 권한이 없거나 사용 중일 수 있습니다."
                                oFileXferWindow.FileXferPass();
                                bPass = true;
                            }
                        }

                        if (bPass == false)
                        {
                            oJob = new FileJob_();
                            if (oDataContainer.IsCopy)
                            {
                                // Copying an item into the folder it already lives in gets a fresh
                                // name from GetNewName with the copy suffix, so the copy does not
                                // collide with the original.
                                if (bSameNameExist == true)
                                {
                                    strNewName = GetNewName(oSelectedFileInfo.ParentPath,
                                                            oSelectedFileInfo.Name, true);
                                    ((FileJob_)oJob).NewName = strNewName;
                                }
                                oSelectedFileInfo.CopyTo(targetFolder, ref oJob);
                            }
                            else
                            {
                                // 같은 이름의 파일이 있더라도 skip하지 않고 이동하지 못한 파일은 남아있어야한다.
                                if (bSameNameExist == true)
                                {
                                    oFileXferWindow.FileXferPass();
                                    continue;
                                }
                                oSelectedFileInfo.MoveTo(targetFolder, ref oJob);
                            }

                            // Each job is shown in the transfer window, and its end re-lists the
                            // current folder through RefreshChildList_JobEnd.
                            oFileXferWindow.InsertFileJob(oJob, oSelectedFileInfo.Name);
                            oJob.JobEnd += new EventHandler<JobEndEventArgs>(RefreshChildList_JobEnd);

                            oJob.Begin();
                        }
                    }

                    // After a cut the clipboard is cleared once the moves are scheduled, so the
                    // same items are not moved a second time.
                    if (oDataContainer.IsCopy == false)
                    {                        
                        System.Windows.Clipboard.Clear();
                    }
                }
            }
            else if (e.Command == FSCommands.Delete)
            {
                // Deletion asks first. A single non-deletable selection returns without asking;
                // otherwise the prompt names the folder or the file, or gives the count when
                // several are selected.
                if (ui_lsvFileList.SelectedItems.Count > 0)
                {
                    string strMsgBoxText = "";
                    if (ui_lsvFileList.SelectedItems.Count == 1)
                    {
                        if (FileService_.IsDeletableObject(ui_lsvFileList.SelectedItems[0] as IFileSystemObject_) == false)
                        {
                            return;
                        }

                        if (ui_lsvFileList.SelectedItems[0] is IFolder_)    // 폴더가 포함된 것을 삭제하려고 할 경우 메시지 박스를 다르게.
                        {
                            strMsgBoxText = string.Format(Res.SBR_DeleteFolder, (ui_lsvFileList.SelectedItems[0] as IFileSystemObject_).Name);
                        }
                        else
                        {
                            strMsgBoxText = string.Format(Res.SBR_DeleteFile, (ui_lsvFileList.SelectedItems[0] as IFileSystemObject_).Name);
                        }
                    }
                    else
                    {
                        strMsgBoxText = string.Format(Res.SBR_DeleteFiles, ui_lsvFileList.SelectedItems.Count);
                    }

                    if (WidgetEventAgent.MessageBoxPopup(this,
                                                        strMsgBoxText,
                                                        Res.SBR_DelMsgBoxTitle,
                                                        MessageBoxOption.YESNO) == MessageBoxResult.Yes)
                    {
                        int nDelCount = ui_lsvFileList.SelectedItems.Count;
                        // Walking from the last index down means that if entries leave
                        // SelectedItems during the loop, the indices still to be visited are
                        // unchanged. Each entry is checked again, so non-deletable ones in a mixed
                        // selection are skipped, and an exception is reported for that entry while
                        // the loop goes on.
                        for (int i = nDelCount - 1; i >= 0; --i)
                        {
                            IFileSystemObject_ oDeleteFile = ui_lsvFileList.SelectedItems[i] as IFileSystemObject_;
                            IFileJob_ oJob = new FileJob_();
                            if (FileService_.IsDeletableObject(oDeleteFile))
                            {
                                try
                                {
                                    oDeleteFile.Delete(ref oJob);
                                    oJob.Begin();
                                }
                                catch (Exception oException)
                                {
                                    WidgetEventAgent.MessageBoxPopup(this,
                                                                     oException.Message,
                                                                     MessageBoxOption.OK);
                                }
                            }
                        }
                    }
                }
            }
            else if (e.Command == FSCommands.Rename)
            {
                // Opens the in-place editor on the selected entry; the commit arrives later in
                // ListViewFileName_EditableTextChanged. If the entry has no generated container,
                // such as one scrolled out of view, nothing happens.
                IFileSystemObject_ renameObj = ui_lsvFileList.SelectedItem as IFileSystemObject_;

                if (renameObj != null)
                {
                    ListViewItem lvi = null;

                    lvi = (ListViewItem)ui_lsvFileList.ItemContainerGenerator.ContainerFromItem(ui_lsvFileList.SelectedItem);
                    if (lvi != null)
                    {
                        EditableTextBlock editTxtBlock = VisualTreeSearch.GetDescendantByName(lvi, "ui_EditableTxtBlock") as EditableTextBlock;
                        if (editTxtBlock != null)
                        {
                            editTxtBlock.IsInEditMode = true;
                            _isFileNameEditMode = true;
                        }
                    }
                }
            }
            else if (e.Command == FSCommands.NewFolder)
            {
                NewFolder();
            }
        }

        /// <summary>
        /// Creates a new folder in the current one and remembers its expected path so
        /// FileService_FSObjectCreated can open its name editor.
        /// </summary>
        protected void NewFolder()
        {
            if (_currentFolderInfo != null && _currentFolderInfo != null)
            {
                IFolder_ oFolder = _currentFolderInfo;
                _lastCreatedFolderFullPath = CreateNewFolder(oFolder);
            }
        }

        /// <summary>
        /// Picks a unique name from the localized new-folder text, then sets _userCreateFolder
        /// before the job begins so watcher events raised by the creation do not refresh the list.
        /// Returns the trimmed parent path, a backslash and the name; for "C:\Data\" the result
        /// starts with "C:\Data\".
        /// </summary>
        private string CreateNewFolder(IFolder_ folder)
        {
            string strNewFolderText = Res.SBR_NewFolder;
            string strNewFolderName = strNewFolderText;

            strNewFolderName = GetNewName(((IFileSystemObject_)folder).FullPath.TrimEnd('\\'), strNewFolderText, false);

            IFileJob_ oJob = new FileJob_();
            _userCreateFolder = true;

			// The job is created and then begun here.
			folder.CreateChildFolder(ref oJob, strNewFolderName);
			oJob.Begin();

            return ((IFileSystemObject_)folder).FullPath.TrimEnd('\\') + '\\' + strNewFolderName;
        }

        /// <summary>
        /// Loops until the service finds nothing at the candidate path. For "Report.txt" with the
        /// copy text, the first candidate is "Report" plus the suffix plus ".txt", then "Report"
        /// plus the suffix plus "(1).txt", "(2)" and so on. Without the copy text the first
        /// candidate is the bare name, and later ones gain the suffix and a number in the same way.
        /// </summary>
        private string GetNewName(string folder, string name, bool isAddCopyText)
        {
            int index = 1;
            string strRetName = string.Empty;
            string noExtFileName = System.IO.Path.GetFileNameWithoutExtension(folder + "\\" + name);
            string extName = System.IO.Path.GetExtension(folder + "\\" + name);


            if (isAddCopyText)
                strRetName = noExtFileName + Res.SBR_NewName + extName;
            else
                strRetName = noExtFileName;

            string strPath = "";

            while (true)
            {
                strPath = folder + "\\" + strRetName;
                IFileSystemObject_ oFileInfo = FileService_.GetFileSystemObject(null, strPath);
                if (oFileInfo == null)
                {
                    break;
                }
                else
                {
                    strRetName = noExtFileName + Res.SBR_NewName + "(" + index++ + ")" + extName;
                }
            }

            return strRetName;
        }

        /// <summary>
        /// Rename is enabled when the first selected entry is deletable; copy, cut and delete need
        /// every selected entry to be deletable, and all are disabled with nothing selected.
        /// </summary>
        protected void CopyCutDeleteRename_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Command == FSCommands.Rename)
            {
                e.CanExecute = (ui_lsvFileList.SelectedItems.Count >= 1 && FileService_.IsDeletableObject(ui_lsvFileList.SelectedItems[0] as IFileSystemObject_));
            }
            else
            {
                if (ui_lsvFileList.SelectedItems.Count > 0)
                {

                    for (int i = 0; i < ui_lsvFileList.SelectedItems.Count; ++i)
                    {
                        if (FileService_.IsDeletableObject(ui_lsvFileList.SelectedItems[i] as IFileSystemObject_) == false)
                        {
                            e.CanExecute = false;
                            return;
                        }
                    }
                    e.CanExecute = true;
                }
                else
                {
                    e.CanExecute = false;
                }
            }
        }

        /// <summary>
        /// Select All is available only in multi-selection mode while some items are still
        /// unselected.
        /// </summary>
        protected void SelectAll_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (MultiSelect == false || ui_lsvFileList.SelectedItems.Count == ui_lsvFileList.Items.Count)
            {
                e.CanExecute = false;
            }
            else
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Unselect All is available whenever anything is selected.
        /// </summary>
        protected void UnSelectAll_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ui_lsvFileList.SelectedItems.Count > 0)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Properties are enabled only for exactly one selected entry; for any other count
        /// CanExecute keeps its default false.
        /// </summary>
        protected void Property_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (ui_lsvFileList.SelectedItems.Count != 1)
            {
                return;
            }
            e.CanExecute = true;
        }

        /// <summary>
        /// Paste is available only while the clipboard holds the custom file-system format placed
        /// there by Copy or Cut.
        /// </summary>
        protected void Paste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = System.Windows.Clipboard.ContainsData("FileSystemObject_CB");
        }

        /// <summary>
        /// New Folder is always offered; NewFolder itself does nothing while no folder is current.
        /// </summary>
        protected void NewFolder_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Navigates to the chosen entry, which may be a drive or a breadcrumb segment; if it
        /// cannot be opened, the history's current folder is shown again without adding history
        /// twice.
        /// </summary>
        protected void CbDrive_DropDownClosed(object sender, EventArgs e)
        {
            DriveComboData selComboData = ui_cbDrive.SelectedItem as DriveComboData;
            if (selComboData != null)
            {
                if (SetCurrentFolder(selComboData.FullPath, _fileFilterDictionary, true) == false)
                {
                    SetCurrentFolder(_folderHistory.Current, _fileFilterDictionary, true);
                }
            }
        }

        /// <summary>
        /// Keyboard version of the drive selection: Enter and the arrow keys navigate to the
        /// selected entry, with the same fallback to the history's current folder.
        /// </summary>
        protected void CbDrive_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Down || e.Key == Key.Up)
            {
                DriveComboData selComboData = ui_cbDrive.SelectedItem as DriveComboData;
                if (selComboData != null)
                {
                    if (SetCurrentFolder(selComboData.FullPath, _fileFilterDictionary, true) == false)
                    {
                        SetCurrentFolder(_folderHistory.Current, _fileFilterDictionary, true); 
                    }
                }
            }
        }

        /// <summary>
        /// Changing the file type on Enter rebuilds the filter set and re-lists the selected combo
        /// entry without adding history. Because SetCurrentFolder selects the deepest breadcrumb
        /// entry, that entry is normally the current folder.
        /// </summary>
        protected void CbFileType_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                FileFilterComboData data = ui_cbFileType.SelectedItem as FileFilterComboData;
                _fileFilterDictionary = GetFileFilterDIctionary(data);

                DriveComboData selComboData = ui_cbDrive.SelectedItem as DriveComboData;
                if (selComboData != null)
                {
                    SetCurrentFolder(selComboData.FullPath, _fileFilterDictionary, false);
                }
            }
        }

        /// <summary>
        /// Same as the Enter handler, run when the file-type list closes.
        /// </summary>
        protected void CbFileType_DropDownClosed(object sender, EventArgs e)
        {
            FileFilterComboData data = ui_cbFileType.SelectedItem as FileFilterComboData;
            _fileFilterDictionary = GetFileFilterDIctionary(data);

            DriveComboData selComboData = ui_cbDrive.SelectedItem as DriveComboData;
            if (selComboData != null)
            {
                SetCurrentFolder(selComboData.FullPath, _fileFilterDictionary, false);
            }
        }

        /// <summary>
        /// Gives the list keyboard focus on a mouse press unless the press lands inside a name
        /// editor that is open; both the original source and the source are checked, so the edit
        /// box keeps focus while typing.
        /// </summary>
        protected void LsvFileList_MouseDown(object sender, MouseButtonEventArgs e)
        {
            bool bInputFocus = true;
            EditableTextBlock editTextBlock = VisualTreeSearch.FindParentControlOfType(e.OriginalSource, typeof(EditableTextBlock)) as EditableTextBlock;
            if (editTextBlock != null && editTextBlock.IsInEditMode == true)
            {
                bInputFocus = false;
            }

            editTextBlock = VisualTreeSearch.FindParentControlOfType(e.Source, typeof(EditableTextBlock)) as EditableTextBlock;
            if (editTextBlock != null && editTextBlock.IsInEditMode == true)
            {
                bInputFocus = false;
            }

            if (bInputFocus)
            {
                ui_lsvFileList.Focus();
            }
        }

        /// <summary>
        /// Acts only when the left button is pressed; the item is found from the click position, so
        /// a double-click on empty space does nothing. A folder is entered, with the names cleared
        /// first when folders are selectable; a file runs OnOK.
        /// </summary>
        protected void LsvFileList_PreviewMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == e.LeftButton)
            {
                ListView oListView = sender as ListView;
                IFileSystemObject_ oFolder = null;

                if (oListView == null)
                {
                    return;
                }

                ListViewItem oListViewItem = VisualTreeSearch.TryFindFromPoint<ListViewItem>(oListView, e.GetPosition(oListView));

                if (oListViewItem == null)
                {
                    return;
                }

                // ListView에 바인딩된 리스트에서 ListViewItem에 해당된 항목을 가져옴.
                oFolder = oListView.ItemContainerGenerator.ItemFromContainer(oListViewItem) as IFileSystemObject_;

                if (oFolder != null)
                {
                    if (oFolder.FileType == (uint)DevFileServiceLib.FileType.FOLDER)
                    {
                        if (FolderSelectable)
                        {
                            ui_tbxFileName.Text = "";
                            _textInputed = false;
                            FileName = "";
                            FileNames = new string[0];
                        }
                        SetCurrentFolder(oFolder.FullPath, _fileFilterDictionary, true);
                    }
                    else
                    {
                        OnOK();
                    }
                }
            }
        }

        /// <summary>
        /// Copies the selection into the names. Folders count only when FolderSelectable is true,
        /// and each added name marks the box as list-filled rather than typed.
        /// </summary>
        protected void LsvFileList_SelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            if (_isClosed)
            {
                return;
            }

            // With one usable item the box shows its bare name; with several it shows quoted,
            // space-separated names such as "a.txt" "b.txt" with a trailing space. FileNames
            // changes only when at least one name was gathered, so a selection of folders alone
            // keeps the previous names.
            if (MultiSelect == true)
            {
                List<string> oFileNames = new List<string>();
                for (int i = 0; i < ui_lsvFileList.SelectedItems.Count; ++i)
                {
                    IFileSystemObject_ oFileInfo = ui_lsvFileList.SelectedItems[i] as IFileSystemObject_;
                    if (oFileInfo != null)
                    {
                        if (FolderSelectable || oFileInfo.FileType != (uint)DevFileServiceLib.FileType.FOLDER)
                        {
                            _textInputed = false;

                            oFileNames.Add(oFileInfo.Name);
                            if (ui_lsvFileList.SelectedItems.Count == 1)
                            {
                                ui_tbxFileName.Text = oFileInfo.Name;
                            }
                            else
                            {
                                if (i == 0)
                                {
                                    ui_tbxFileName.Text = "";
                                }

                                ui_tbxFileName.Text += "\"" + oFileInfo.Name + "\"" + " ";
                            }
                        }
                    }
                }
                if (oFileNames.Count > 0)
                {
                    FileNames = oFileNames.ToArray();
                }
            }
            else
            {
                // Single mode copies the selected name to both FileName and the box; a null
                // selection leaves both as they were.
                IFileSystemObject_ oFileInfo = ui_lsvFileList.SelectedItem as IFileSystemObject_;
                if (oFileInfo != null)
                {
                    if (FolderSelectable || oFileInfo.FileType != (uint)DevFileServiceLib.FileType.FOLDER)
                    {
                        _textInputed = false;

                        FileName = oFileInfo.Name;
                        ui_tbxFileName.Text = oFileInfo.Name;
                    }
                }
            }
        }

        /// <summary>
        /// Only changes made while the box has focus count as typing. They mark the text as user
        /// input and set the OK button from whether the box is empty; FileName itself is not
        /// changed here.
        /// </summary>
        private void TbxFileName_TextChanged(object sender, TextChangedEventArgs args)
        {
            if (_keyInputed == true)
            {
                _textInputed = true;

                if (ui_tbxFileName.Text.Length > 0)
                {
                    EnableOKButton = true;
                }
                else
                {
                    EnableOKButton = false;
                }
            }
        }

        /// <summary>
        /// With several items selected and nothing typed yet, the quoted list is cleared so the
        /// user starts a new name. The clear happens before _keyInputed is set, so
        /// TbxFileName_TextChanged does not treat it as typing.
        /// </summary>
        protected void TbxFileName_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs args)
        {
            if (MultiSelect == true && ui_lsvFileList.SelectedItems.Count > 1)
            {
                if (_textInputed == false)
                {
                    ui_tbxFileName.Text = "";
                }
            }

            _keyInputed = true;
        }

        /// <summary>
        /// Leaving the box stops later text changes, such as those from list selection, from
        /// counting as typing.
        /// </summary>
        protected void TbxFileName_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs args)
        {
            _keyInputed = false;
        }
        
        /// <summary>
        /// Hook for derived controls to check or prepare the result before closing; returning false
        /// cancels OK.
        /// </summary>
        protected virtual bool PrepareOK()
        {
            return true;
        }

        /// <summary>
        /// Remembers the current folder as the next InitialDirectory, marks a message-box owner's
        /// result as OK so SubFrame_Closed keeps the names, closes the owner and blocks further
        /// selection updates.
        /// </summary>
        protected virtual void OnOK()
        {
            if (!PrepareOK())
            {
                return;
            }

            InitialDirectory = _currentFolderInfo.FullPath;

            SubFrame ownerFrame = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);
            if (ownerFrame != null)
            {
                MessageBoxFrame mfOwner = ownerFrame as MessageBoxFrame;
                if (mfOwner != null)
                {
                    mfOwner.ReturnMessageBoxResult = MessageBoxResult.OK;
                }
                ownerFrame.Close();
            }
            _isClosed = true;
        }

        /// <summary>
        /// Treats a drive letter with an optional backslash as a root: "C:" and "C:\" give true,
        /// "C:\Data" and "\\server" give false.
        /// </summary>
        protected bool IsRootFolder(string fullPath)
        {
            if (fullPath.Length >= 2 && fullPath[1] == ':' && fullPath.Length <= 3)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Switches between thumbnail and list layouts by swapping the items panel and container
        /// style from resources. Thumbnail mode wraps items, disables horizontal scrolling and
        /// hides the column header row; list mode restores all three and the list background brush.
        /// </summary>
        protected void SetThumbnailView(bool isThumbnailView)
        {
            if (isThumbnailView)
            {
                ui_lsvFileList.ItemsPanel = this.FindResource("ui_tplWrapPanel") as ItemsPanelTemplate;
                ui_lsvFileList.ItemContainerStyle = this.FindResource("ui_stlFileWindowThumbnailView") as Style;

                Grid bgGrid = ui_lsvFileList.Template.FindName("ui_grdListViewBG", ui_lsvFileList) as Grid;
                if (bgGrid != null)
                {
                    bgGrid.Background = this.FindResource("ListRowBackground") as Brush;
                }
                ScrollViewer scrollerview = VisualTreeSearch.GetDescendantByName(ui_lsvFileList, "ui_scvTemplate") as ScrollViewer;
                if (scrollerview != null)
                {
                    scrollerview.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                }
                GridViewHeaderRowPresenter viewHeaderRowPresenter = VisualTreeSearch.GetDescendantByType(ui_lsvFileList, typeof(GridViewHeaderRowPresenter)) as GridViewHeaderRowPresenter;
                if (viewHeaderRowPresenter != null)
                {
                    viewHeaderRowPresenter.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                if (ui_lsvFileList != null)
                {
                    ui_lsvFileList.ItemsPanel = this.FindResource("ui_tplStackPanel") as ItemsPanelTemplate;
                    ui_lsvFileList.ItemContainerStyle = this.FindResource("ui_stlLviDefault") as Style;

                    Grid bgGrid = VisualTreeSearch.GetDescendantByName(ui_lsvFileList, "ui_grdListViewBG") as Grid;
                    if (bgGrid != null)
                    {
                        bgGrid.Background = this.FindResource("ui_brsListViewBg") as Brush;
                    }
                    ScrollViewer scrollerview = VisualTreeSearch.GetDescendantByName(ui_lsvFileList, "ui_scvTemplate") as ScrollViewer;
                    if (scrollerview != null)
                    {
                        scrollerview.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                    }
                    GridViewHeaderRowPresenter viewHeaderRowPresenter = VisualTreeSearch.GetDescendantByType(ui_lsvFileList, typeof(GridViewHeaderRowPresenter)) as GridViewHeaderRowPresenter;
                    if (viewHeaderRowPresenter != null)
                    {
                        viewHeaderRowPresenter.Visibility = Visibility.Visible;
                    }
                }
            }

            ThumbnailViewMode = isThumbnailView;
        }

        /// <summary>
        /// Steps back in history and shows that folder without adding it again, so repeated Back
        /// keeps moving backwards.
        /// </summary>
        protected void BackFolder()
        {
            if (_folderHistory.Back() == true)
            {
                SetCurrentFolder(_folderHistory.Current, _fileFilterDictionary, false);
            }
        }

        /// <summary>
        /// Moves to the parent folder, adding it to history; at a drive root nothing happens.
        /// </summary>
        protected void UpFolder()
        {
            if (_currentFolderInfo != null)
            {
                if (!IsRootFolder(_currentFolderInfo.FullPath))
                {
                    SetCurrentFolder(_currentFolderInfo.Parent as IFolder_, _fileFilterDictionary, true);
                }
            }
        }

        /// <summary>
        /// Handles Enter on the list when the selected item is a FileSystemInfo: a directory is
        /// entered, with the names cleared first when folders are selectable, and a file runs OnOK.
        /// </summary>
        protected void EnterOnFileList()
        {
            FileSystemInfo sysInfo = ui_lsvFileList.SelectedItem as FileSystemInfo;
            if (sysInfo != null)
            {
                if ((sysInfo.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    if (FolderSelectable)
                    {
                        ui_tbxFileName.Text = "";
                        _textInputed = false;
                        FileName = "";
                        FileNames = new string[0];
                    }
                    SetCurrentFolder(sysInfo.FullName, _fileFilterDictionary, true);
                }
                else
                {
                    OnOK();
                }
            }
        }

        /// <summary>
        /// Core navigation. It lists the folder, rebuilds the drive combo as a breadcrumb, filters
        /// the children into a new list source, retargets the watcher and optionally records
        /// history. For "C:\Data\Img" the path splits into "C:", "Data" and "Img"; after the "C:"
        /// entry at index k, the code inserts "Data" (path "C:\Data", indent 1) at k+1 and "Img"
        /// (path "C:\Data\Img", indent 2) at k+2, then selects the last one.
        /// </summary>
        protected virtual bool SetCurrentFolder(IFolder_ folder, Dictionary<string, string> fileFilterDictionary, bool addHistory)
        {
            IFileSystemObject_[] childList = null;
            string[] splitedPath = null;

            if (folder != null)
            {
                splitedPath = folder.FullPath.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                // The listing job runs before ChildList is copied; the copy is a snapshot, so
                // later changes to ChildList do not reach the array used below.
                FolderListing(folder);
                childList = new IFileSystemObject_[folder.ChildList.Count];
                folder.ChildList.CopyTo(childList, 0);

                try
                {
                    DriveComboData comboData = null;
                    int driveComboIdx = 0;
                    bool isValidFolderSelected = false;
                    // The drive is matched case-insensitively against each combo entry's path; a
                    // drive missing from the combo, for example one excluded by DriveFilter,
                    // produces a warning and false, and _currentFolderInfo stays unchanged.
                    for (int i = 0; i < ui_cbDrive.Items.Count; ++i)
                    {
                        DriveComboData item = ui_cbDrive.Items[i] as DriveComboData;
                        if (item != null && item.FullPath.ToUpper() == splitedPath[0].ToUpper())
                        {
                            driveComboIdx = i;
                            isValidFolderSelected = true;
                            comboData = item;
                            break;
                        }
                    }

                    if (!isValidFolderSelected)
                    {
                        WidgetEventAgent.MessageBoxPopup(this,
                                                        TypedMessagePanel.MessageType.WARNING,
                                                        Res.CMN_MSG_UnAuthDrive,
                                                        Res.CMN_Warning,
                                                        MessageBoxOption.OK);
                        return false;
                    }

                    // Trim unnecessary items.
                    DriveComboData selComboData = ui_cbDrive.Items[driveComboIdx] as DriveComboData;
                    // Entries indented deeper than the matched drive are breadcrumbs from the
                    // previous folder; the index moves on only when nothing was removed, so
                    // consecutive removals are not skipped.
                    for (int i = 0; i < ui_cbDrive.Items.Count; )
                    {
                        DriveComboData item = ui_cbDrive.Items[i] as DriveComboData;
                        if (item != null && item.Indent > selComboData.Indent)
                        {
                            ui_cbDrive.Items.RemoveAt(i);
                        }
                        else
                        {
                            i++;
                        }
                    }

                    // Segment i gets the path made of the first i+1 segments and indent i, so each
                    // breadcrumb entry can be opened on its own from the combo.
                    for (int i = 1; i < splitedPath.Length; ++i)
                    {
                        try
                        {
                            string fullPath = splitedPath[0];
                            for (int j = 0; j < i; ++j)
                            {
                                fullPath += @"\" + splitedPath[j + 1];
                            }

                            DriveComboData tmpData = new DriveComboData(splitedPath[i], fullPath, selComboData.Indent + i, DriveType.NoRootDirectory);
                            ui_cbDrive.Items.Insert(driveComboIdx + i, tmpData);
                            comboData = tmpData;
                        }
                        catch (Exception e)
                        {
                            OBRARENLogger.Log("driveComboIdx insert failed");
                            OBRARENLogger.Log(e.ToString());
                            break;
                        }
                    }
                    
                    ui_cbDrive.SelectedItem = comboData;
                    // The folder becomes current only after the breadcrumb is in place.
                    _currentFolderInfo = folder;
                }
                catch (Exception e)
                {
                    OBRARENLogger.Log("Folder Select failed");
                    OBRARENLogger.Log(e.ToString());
                    return false;
                }
            }            

            if (childList != null)
            {
                string tmpString;
                ObservableCollection<IFileSystemObject_> oFileSystemObjectList = new ObservableCollection<IFileSystemObject_>();

                foreach (IFileSystemObject_ o in childList)
                {
                    // Children pass when folder-only mode allows them and they are not hidden, or
                    // hidden entries are shown. Folders are then always kept, while files need no
                    // filter or a listed extension.
                    if (!OnlyFolderVisible || (OnlyFolderVisible && (o.FileType == (uint)DevFileServiceLib.FileType.FOLDER)))
                    {
                        if (IsDisplayHiddenFile || !o.FileInfo.IsHidden)
                        {
                            // The extension runs from the last dot of the full path, upper-cased;
                            // without a dot after index 0 it is "", which never matches a filter
                            // key because GetFileFilterArray drops entries without a dot.
                            int nDotIdx = o.FullPath.LastIndexOf(".");
                            string newDotFileExtention = "";
                            if (nDotIdx > 0)
                            {
                                newDotFileExtention = o.FullPath.Substring(nDotIdx).ToUpper();
                            }

                            if (o.FileType == (uint)DevFileServiceLib.FileType.FOLDER ||
                                fileFilterDictionary == null ||
                                fileFilterDictionary.TryGetValue(newDotFileExtention, out tmpString))
                            {
                                oFileSystemObjectList.Add(o);
                            }
                        }

                    }
                }

                // Each call installs a new collection, whose default view has no custom sort until
                // ApplySort runs.
                ui_lsvFileList.ItemsSource = oFileSystemObjectList;

                if (_resetScroll)
                {
                    try
                    {
                        // The list template is expected to have a decorator root holding a grid;
                        // every ScrollViewer directly under that grid is scrolled to the top, and
                        // any failure in this walk is ignored.
                        Decorator borderElement = VisualTreeHelper.GetChild(ui_lsvFileList, 0) as Decorator;
                        Grid grid = borderElement.Child as Grid;

                        if (grid != null)
                        {
                            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(grid); i++)
                            {
                                DependencyObject obj2 = VisualTreeHelper.GetChild(grid, i);

                                ScrollViewer header = obj2 as ScrollViewer;

                                if (header != null)
                                    header.ScrollToTop();
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    ApplySort();
                }
                
                try
                {
                    // An inaccessible folder makes the watcher path assignment throw, which shows
                    // a warning and returns false; by then the list and the combo already show the
                    // new folder.
                    _currentFolderWatcher.Path = ((IFileSystemObject_)folder).FullPath;
                }
                catch (Exception)
                {
                    WidgetEventAgent.MessageBoxPopup(this,
                                                     TypedMessagePanel.MessageType.WARNING,
                                                     Res.CMN_MSG_UnauthFolder,
                                                     Res.CMN_Warning,
                                                     MessageBoxOption.OK);
                    return false;
                }

                // History is recorded only after every step succeeded.
                if (addHistory)
                {
                    _folderHistory.Add(folder);
                }

                return true;
            }

            // A null folder produces no change and returns false.
            return false;
        }

        /// <summary>
        /// Resolves a path string to a folder and delegates to the folder overload. Trailing
        /// backslashes are trimmed first, so "C:\" is looked up as "C:"; a null path returns false.
        /// </summary>
        protected bool SetCurrentFolder(string fullPath, Dictionary<string, string> fileFilterDictionary, bool addHistory)
        {
            if (fullPath == null)
            {
                return false;
            }

            fullPath = fullPath.TrimEnd('\\');

            IFolder_ folder = null;
            folder = FileService_.GetFileSystemObject(null, fullPath) as IFolder_;

            // An unknown path falls back to the first drive and adds that to history. If that
            // drive also fails to resolve, false is returned.
            if (folder == null)
            {
                WidgetEventAgent.MessageBoxPopup(this,
                                TypedMessagePanel.MessageType.WARNING,
                                Res.CMN_MSG_NoFolder,
                                Res.CMN_Warning,
                                MessageBoxOption.OK);
                DriveComboData defaultComboData = ui_cbDrive.Items[0] as DriveComboData;
                // The case-insensitive comparison stops the recursion once the failing path is the
                // first drive itself: "X:\Gone" falls back to "C:" once, and if "C:" fails too the
                // paths are equal and false is returned.
                if (defaultComboData != null &&
                    !string.Equals(defaultComboData.FullPath.TrimEnd('\\'), fullPath, StringComparison.OrdinalIgnoreCase))
                {
                    return SetCurrentFolder(defaultComboData.FullPath, _fileFilterDictionary, true);
                }
                return false;
            }
            return SetCurrentFolder(folder, fileFilterDictionary, addHistory);
        }

        /// <summary>
        /// Starts a listing job on the folder; the result is read through folder.ChildList by
        /// SetCurrentFolder.
        /// </summary>
        private void FolderListing(IFolder_ folder)
        {
            IFileJob_ job = new FileJob_();
            folder.ListChild(ref job);
            job.Begin();
        }
    }
}
