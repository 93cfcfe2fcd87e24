/*
 * Drives a device's story album list view. Album rows live in the inherited ItemsTable, and the
 * status bar reports their count and size for the whole table or for the current selection.
 * Changing the memory type, from a radio button or through MemoryType, updates the status bar,
 * swaps ItemsTable for ReflashData_MemType's result and clears the selection. The first
 * LoadGridView call stores the list control in _mdListView, which RequestMetaitemCreate later
 * reads by index. In UMS mode that method reads the device's BackupRestore profile to choose the
 * meta-list request and then queues the ready-to-play popup.
 */
using System;
using System.Linq;
using System.Windows;
using System.Xml;
using System.Threading;
using System.Data;
using System.ComponentModel;
using Kies.Plugin.DeviceCommonLib;

using Kies.MVVM;
using Kies.Interface.Util;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Locale.Resources;
using Kies.UI.Controls;
using Kies.UI.Dialogs;
using Kies.UI.Util;
using System.Windows.Controls;
using System.Windows.Input;
using GongSolutions.Wpf.DragDrop;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;

namespace Kies.Plugin.DeviceStoryAlbum
{
    /// <summary>
    /// Builds on the shared story-album base view model with EContentsType.StoryAlbum; ItemsTable,
    /// SelectedItems, ConMode, DevInfo_Internal and the other inherited members come from that
    /// base.
    /// </summary>
    public class DeviceStoryAlbumViewVM : DeviceCommonLib.DeviceCommBaseVMForSA
    {


        /// <summary>
        /// Returns false when the plugin is disposed or has no host, otherwise true; it registers
        /// no commands itself.
        /// </summary>
        public bool SetViewMenuCommand()
        {
            if (Plugin.IsDispose || Plugin.PluginHost == null)
                return false;

            return true;
        }

        public void UnSetViewMenuCommand()
        {
        }

        /// <summary>
        /// ViewChangeByConnectionMode sets this from the connection mode, and the constructor
        /// starts it collapsed.
        /// </summary>
        private Visibility _TitleCheckBoxVisibility = Visibility.Collapsed;
        public Visibility TitleCheckBoxVisibility
        {
            get { return _TitleCheckBoxVisibility; }
            set
            {
                _TitleCheckBoxVisibility = value;
                this.OnPropertyChanged("TitleCheckBoxVisibility");
            }
        } 

        /// <summary>
        /// Fills the localized story album name into the unsaved-selection menu template on each
        /// read.
        /// </summary>
        public string SelectUnsavedStoryAlbum
        {
            get
            {

                return string.Format(Res.MNU_SelectUnsavedStoryAlbum, Res.MNU_StoryAlbum);
            }
        }

        /// <summary>
        /// Within this class, only DoubleClick_CanExecuted sets this, and it sets it to Collapsed
        /// in both branches.
        /// </summary>
        private Visibility _pouseVisibility = Visibility.Collapsed;
        public Visibility PouseVisibility
        {
            get { return _pouseVisibility; }
            set
            {
                _pouseVisibility = value;
                this.OnPropertyChanged("PouseVisibility");
            }
        }
        private Visibility _SeparatorVisibility = Visibility.Collapsed;
        public Visibility SeparatorVisibility
        {
            get { return _SeparatorVisibility; }
            set
            {
                _SeparatorVisibility = value;
                this.OnPropertyChanged("SeparatorVisibility");
            }
        }

        private Visibility _playVisibility = Visibility.Collapsed;
        public Visibility PlayVisibility
        {
            get
            {
                return _playVisibility;
            }
            set
            {
                _playVisibility = value;
                OnPropertyChanged("PlayVisibility");
            }
        }

        private Visibility _MTPColumeVisibility = Visibility.Collapsed;
        public Visibility MTPColumeVisibility
        {
            get
            {
                // The getter ignores the backing field and derives visibility from ConMode: UMS
                // and FENLEVEL hide the column, and every other mode shows it. The setter only stores
                // the value and raises the notice.
                if (ConMode == ConnectionMode.UMS || ConMode == ConnectionMode.FENLEVEL)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
            set
            {
                _MTPColumeVisibility = value;
                OnPropertyChanged("MTPColumeVisibility");
            }
        }

        /// <summary>
        /// Exposes the inherited ConMode to callers that use a method rather than the property.
        /// </summary>
        public Kies.Interface.Device.ConnectionMode getConMode()
        {
            return ConMode;
        }

        /// <summary>
        /// tmPlaylist polls through this timer and disposes it once the device reports a positive
        /// total memory size.
        /// </summary>
        private Timer _timerListLoad;
        /// <summary>
        /// Filled through ref parameters by DeviceHelper.GetMemorySize inside tmPlaylist.
        /// </summary>
        private long _inFreeSzie = 0;
        private long _inTotalSize = 0;

        private BasicProgressControl BPC;

        bool firstListRow;
        /// <summary>
        /// The getter reloads the field from the ThumbnailSize setting on each read, so the field
        /// follows the saved value. The setter writes and saves only when the value differs, so
        /// repeated identical slider updates cause no save; 166 matches the setting's default.
        /// </summary>
        private double _ThumbnailSliderValue = 166;
        public double ThumbnailSliderValue
        {
            get
            {
                _ThumbnailSliderValue = Kies.Plugin.DeviceStoryAlbum.Properties.Settings.Default.ThumbnailSize;
                return _ThumbnailSliderValue;
            }
            set
            {
                if (_ThumbnailSliderValue != value)
                {
                    _ThumbnailSliderValue = value;
                    Kies.Plugin.DeviceStoryAlbum.Properties.Settings.Default.ThumbnailSize = _ThumbnailSliderValue;
                    Kies.Plugin.DeviceStoryAlbum.Properties.Settings.Default.Save();
                }
            }
        }

        bool IsViewLoadBeforePlayListSelected = false;

        /// <summary>
        /// With no selection, the status bar shows totals for the whole table; with one or more
        /// selected rows it shows totals for the selection only.
        /// </summary>
        public override void SetContentsInfo()
        {
            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                SetStatusBarInfo();
            }
            else
            {
                StatusBarItemInfo();
            }
        }

        /// <summary>
        /// Column names for the item table. SetStatusBarInfo reads PCFileSize, StatusBarItemInfo
        /// reads FileSize, and RequestMetaitemCreate reads id, coverImage and CoverImageSize, so
        /// renaming any of these breaks those methods.
        /// </summary>
        protected override string[] MakeDataColumns
        {
            get { return new string[] { "id", "title", "coverImage","StartTime","EndTime","CreateTime","LastModifiedTime",
            "PCCoverImagePath" ,"PCCoverImageSize" ,"CoverImageSize","FilePath","FileSize","PCFilePath" ,"PCFileSize", "Image", "CheckSum"}; }
        }

        private RelayCommand _wholeMemoryCheckCommand;
        public ICommand WholeMemoryCheckCommand
        {
            get
            {
                if (_wholeMemoryCheckCommand == null)
                    _wholeMemoryCheckCommand = new RelayCommand(WholeMemoryCheckCommand_Execute, canexecute => true );
                return _wholeMemoryCheckCommand;
            }
        }

        /// <summary>
        /// Maps the clicked radio button's Name to a memory type, and any unlisted name falls back
        /// to default(EMemoryType). It writes _type directly instead of going through MemoryType,
        /// so it raises no MemoryType change notice and reloads even when the type is unchanged.
        /// </summary>
        public void WholeMemoryCheckCommand_Execute(Object sender)
        {
            RadioButton radio = sender as RadioButton;
            if (radio == null) return;

            switch (radio.Name)
            {
                case "ui_rdb_Internal":
                    _type = EMemoryType.All;
                    break;
                case "ui_rdb_Internal_2":
                    _type = EMemoryType.Internal;
                    break;
                case "ui_rdb_Internal_3":
                    _type = EMemoryType.InternalSat;
                    break;
                case "ui_rdb_external_1":
                    _type = EMemoryType.External;
                    break;
                case "ui_rdb_external_2":
                    _type = EMemoryType.ExternalSat;
                    break;
                default:
                    _type = default(EMemoryType);
                    break;
            }
            SetStatusBarInfo();

            ItemsTable = ReflashData_MemType(_type);

            // Clears the selection after the table is replaced, so nothing stays selected from the
            // previous row set.
            if (SelectedItems != null && SelectedItems.Count > 0)
                SelectedItems.Clear();
            if (SelectedItem != null)
                SelectedItem = null;
        }

        private EMemoryType _type;
        /// <summary>
        /// Returns early on an unchanged value; otherwise it does the same status bar, reload and
        /// selection-clearing steps as the radio command, then raises the change notice last.
        /// </summary>
        public EMemoryType MemoryType
        {
            get { return _type; }
            set
            {
                if (_type == value) return;

                _type = value;

                SetStatusBarInfo();

                ItemsTable = ReflashData_MemType(_type);

                if (SelectedItems != null && SelectedItems.Count > 0)
                    SelectedItems.Clear();
                if (SelectedItem != null)
                    SelectedItem = null;
                OnPropertyChanged("MemoryType");
            }
        }

        private RelayCommand _LoadGridViewCommand;
        public ICommand LoadGridViewCommand
        {
            get
            {
                if (_LoadGridViewCommand == null)
                    _LoadGridViewCommand = new RelayCommand(LoadGridViewCommand_Execute, canexecute => true);
                return _LoadGridViewCommand;
            }
        }
        /// <summary>
        /// The first call keeps the sender as the list control and sets the main menu with true;
        /// later calls ignore the sender and set it with false. If the first sender is not a
        /// MultiDragListView, the method returns with the field still null, so the next call tries
        /// again.
        /// </summary>
        public void LoadGridViewCommand_Execute(object sender)
        {
            if (_mdListView == null)
            {
                _mdListView = sender as MultiDragListView;
                if (_mdListView == null) return;
                
                UnloadMainMenuCommand();

                SetMainMenuCommand(true);
            }
            else
            {
                UnloadMainMenuCommand();

                SetMainMenuCommand(false);
            }

            // Loads only when the list has not been listed yet or the privacy lock was cancelled,
            // so showing the view again does not reload data already listed.
            if (IsListed == false || Plugin.DeviceHost.IsPrivacyLockCanceled)
            {
                // A composite connection whose parent is in UMS or FENLEVEL mode re-reads its
                // connection info, as does a missing current device.
                if (DevInfo_Internal != null && DevInfo_Internal.ConnectionMode == ConnectionMode.Composite)
                {
                    if (DevInfo_Internal.Parent.DeviceConnectionMode == DeviceConnectMode.UMS ||
                        DevInfo_Internal.Parent.DeviceConnectionMode == DeviceConnectMode.FENLEVEL)
                        InitConnectionInfo();
                }
               
                if (DevInfo_Current == null)
                    InitConnectionInfo();

                if (Plugin != null && Plugin.DeviceHelper != null)
                {
                    // Names the connected device in the loading message before the load starts.
                    DeviceStoryAlbumViewLodingMessage =
                        string.Format(Res.MSG_LoadMusicFromDevice, Plugin.DeviceHelper.DeviceName);
                }
                
                DataLoading(false);
            }
        }

        /// <summary>
        /// Timer callback, run on a thread-pool thread by System.Threading.Timer. While the device
        /// reports a total size of 0 it returns without disposing the timer; once the total is
        /// positive it disposes the timer and queues ListPlayList. Exceptions are logged here
        /// instead of escaping the callback.
        /// </summary>
        private void tmPlaylist(Object obj)
        {
            try
            {
                if (DevInfo_Internal != null && Plugin.DeviceHelper != null)
                {
                    Plugin.DeviceHelper.GetMemorySize(DevInfo_Internal, ref _inFreeSzie, ref _inTotalSize);
                    if (_inTotalSize > 0)
                    {
                        _timerListLoad.Dispose();
                    }
                    else
                    {
                        return;
                    }

                    // Queued on the UI dispatcher because this callback does not run on the UI
                    // thread.
                    Application.Current.Dispatcher.BeginInvoke(new NoParamTimerDelegete(ListPlayList), null);
                }
            }
            catch (Exception e)
            {
                KiesLogger.Log(e.Message);
            }
        }

        /// <summary>
        /// Sums FileSize over the selected rows, skipping deleted and detached rows, whose values
        /// cannot be read, and counting an empty FileSize as 0. For example, two selected rows of
        /// 1000 and 2500 give "2 StoryAlbums, " plus GetFileSize(3500).
        /// </summary>
        protected void StatusBarItemInfo()
        {
            string sCnt = SelectedItems.Count.ToString();
            int sSize = 0;

            if (sCnt.Equals("0"))
            {
                StatusBarMessage = string.Format(Res.MSG_CountPhoto_Multi, sCnt);
            }
            else
            {
                foreach (DataRowView data in SelectedItems)
                {
                    if (data.Row.RowState != DataRowState.Deleted && data.Row.RowState != DataRowState.Detached)
                    {
                        sSize += int.Parse(data["FileSize"].ToString() == "" ? "0" : data["FileSize"].ToString());
                    }
                }
               
                // N0 adds group separators, so a count of 1234 becomes "1,234" under an en-US
                // culture.
                sCnt = String.Format("{0:N0}", long.Parse(sCnt));
                if (SelectedItems.Count == 1)
                {
                    StatusBarMessage = string.Format("1 StoryAlbum, " + DeviceCommonLib.Util.GetFileSize(sSize));
                }
                else
                {
                    StatusBarMessage = string.Format("{0} StoryAlbums", sCnt) + ", " + DeviceCommonLib.Util.GetFileSize(sSize);
                }
            }
        }

        private RelayCommand _doubleClickCommand;
        public ICommand DoubleClickCommand
        {
            get
            {
                if (_doubleClickCommand == null)
                    _doubleClickCommand = new RelayCommand(DoubleClickCommand_Executed, p => DoubleClick_CanExecuted());
                return _doubleClickCommand;
            }
        }

        /// <summary>
        /// Forwards to the base unchanged in both directions.
        /// </summary>
        public override object SelectedItem
        {
            get
            {
                return base.SelectedItem;
            }
            set
            {
                base.SelectedItem = value;
            }
        }

        /// <summary>
        /// Besides answering CanExecute, this sets the play, pause and separator visibility as a
        /// side effect, so those controls follow the selection whenever WPF requeries the command.
        /// Exactly one selection that is a DataRowView shows play and the separator; any other case
        /// hides all three.
        /// </summary>
        public bool DoubleClick_CanExecuted()
        {
            if (SelectedItems != null && SelectedItems.Count == 1)
            {
                DataRowView drv = SelectedItem as DataRowView;
                if (drv == null)
                    return false;

                PlayVisibility = Visibility.Visible;
                PouseVisibility = Visibility.Collapsed;
                SeparatorVisibility = Visibility.Visible;
                return true;
            }
            else
            {
                PlayVisibility = Visibility.Collapsed;
                PouseVisibility = Visibility.Collapsed;
                SeparatorVisibility = Visibility.Collapsed;
                return false;
            }
        }

        public override void ReadToPlayInfoCancel_Exec()
        {
            base.ReadToPlayInfoCancel_Exec();
        }

        /// <summary>
        /// Ignores double-clicks on a column header, outside any list item, or on a checkbox,
        /// whether the click lands on the checkbox itself or on an Image or Grid inside its
        /// template. Only clicks on an item's body open the album, and a sender that is not mouse
        /// event args skips these checks entirely.
        /// </summary>
        public void DoubleClickCommand_Executed(object sender)
        {
            MouseButtonEventArgs args = sender as MouseButtonEventArgs;
            if (args != null)
            {
                UIElement ui = args.OriginalSource as UIElement;
                if (ui != null)
                {
                    GridViewColumnHeader myGridViewColumnHeader = VisualTreeSearch.FindByParentType(ui, typeof(GridViewColumnHeader)) as GridViewColumnHeader;
                    if (myGridViewColumnHeader != null)
                        return;
                    ListViewItem myListViewItem = VisualTreeSearch.FindByParentType(ui, typeof(ListViewItem)) as ListViewItem;
                    if (myListViewItem == null)
                        return;
                    CheckBox cbox = args.OriginalSource as CheckBox;
                    if (cbox == null)
                    {
                        Image img = args.OriginalSource as Image;
                        if (img != null)
                            cbox = img.TemplatedParent as CheckBox;

                        Grid gr = args.OriginalSource as Grid;
                        if (gr != null)
                            cbox = gr.TemplatedParent as CheckBox;
                    }
                    if (cbox != null)
                        return;
                }
            }

            RequestMetaitemCreate();
        }

        /// <summary>
        /// Stops when the HTML5 viewer check fails or the list is empty, and when SelectedIndex is
        /// past the last item. A SelectedIndex of -1 falls back to the first item. Albums whose
        /// CoverImageSize is "0" get a not-supported notice instead of opening, and the method
        /// stops when _transfertToPC is set.
        /// </summary>
        private void RequestMetaitemCreate()
        {
            if (this.CheckHTML5Viewer() == false) return;

            DataRowView drv = null;

            if (this.SelectedIndex >= _mdListView.Items.Count ||
                   _mdListView.Items.Count < 1
                )
                return;

            if (this.SelectedIndex > -1)
            {
                drv = _mdListView.Items.GetItemAt(this.SelectedIndex) as DataRowView;
            }
            else
            {
                drv = _mdListView.Items.GetItemAt(0) as DataRowView;
            }

            if (drv.Row["CoverImageSize"].ToString() == "0")
            {
                DeleteFailDialog wDelete = new DeleteFailDialog();
                wDelete.DataContext = new DeleteFailDialogVM(string.Format(Res.MSG_NotSupportedFilePormat2, drv.Row["coverImage"].ToString(), CheckedDeviceName));
                KiesPopupFrame.Show(Application.Current.MainWindow, wDelete, Res.MNU_Notice);
                return;
            }

            if (_transfertToPC) return;

            bool info_Null = false;
            if (SelectedItem != null)
                info_Null = (SelectedItem == null || DevInfo_Internal == null);
            if (info_Null)
            {
                if (PopUpErrorMsgBox(DeviceStoryAlbumPlugin.DeviceHelper.Device.DisplayName))
                    RefreshList();
                return;
            }

            // The meta-list request and the ready-to-play popup happen only in UMS mode; in any
            // other mode the method ends here.
            if (ConMode == ConnectionMode.UMS)
            {
                DataRowView pPlaylist = SelectedItem as DataRowView;
                string albumId = pPlaylist.Row["id"].ToString();

                string operation = "storyalbum";
                string param = "metaitem";
                int count = 1;

                _IsShowHTML5Viewer = true;

                try
                {
                    // Reads the device's BackupRestore profile; setting XmlResolver to null keeps
                    // the load from resolving external entities or DTDs.
                    string profileFileName = Plugin.DeviceHelper.Device.GetDeviceProfilePath("BackupRestore", true);

                    var xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(profileFileName);

                    XmlElement root = xmlDoc.DocumentElement;
                    XmlNodeList nodeList = root.ChildNodes;

                    String bnrv = null;
                    // Attributes are read by position, not by name. A top-level node whose second
                    // attribute is "StoryAlbum" takes its third attribute as the version and ends
                    // the scan. Inside an "Applications" node, a child with "StoryAlbum" and a
                    // third attribute of 2 or more sets "2" while the scan continues.
                    foreach (XmlNode node in nodeList)
                    {
                        XmlAttributeCollection nodeAttributeCollection = node.Attributes;

                        if (nodeAttributeCollection.Count >= 3)
                        {
                            if (nodeAttributeCollection[1].Value.Equals("StoryAlbum"))
                            {
                                bnrv = nodeAttributeCollection[2].Value;
                                break;
                            }
                        }
                        if ("Applications".Equals(node.Name))
                        {
                            XmlNodeList appNodeList = node.ChildNodes;
                            foreach (XmlNode app in appNodeList)
                            {
                                XmlAttributeCollection appAttributeCollection = app.Attributes;
                                if (appAttributeCollection.Count >= 3)
                                {
                                    if (appAttributeCollection[1].Value.Equals("StoryAlbum") && int.Parse(appAttributeCollection[2].Value) >= 2)
                                    {
                                        bnrv = "2";
                                    }
                                }
                            }
                        }
                    }
                    // With no match the version is "1". The comparison below checks equality with
                    // "2": "2" sends "metaview", and any other value sends "metaitem". For
                    // example, a top-level third attribute of "3" gives "metaitem", but the same 3
                    // under Applications becomes "2" and gives "metaview".
                    if (bnrv == null) bnrv = "1";
                    if (!bnrv.ToLower().CompareTo("2").Equals(0))
                    {
                        SendCreateMetaListFile(operation, param, count, albumId);
                    }
                    else
                    {
                        SendCreateMetaListFile(operation, "metaview", count, albumId);
                    }
                    Application.Current.Dispatcher.BeginInvoke(new NoParamTimerDelegete(PopupReadyToPlayInfo), null);
                }
                catch (Exception e)
                {
                    KiesLogger.Log("RequestMetaitemCreate error: " + e.Message);
                    SendCreateMetaListFile("storyalbum", "metaview", 1, albumId);
                    Application.Current.Dispatcher.BeginInvoke(new NoParamTimerDelegete(PopupReadyToPlayInfo), null);
                }
               
            }
        }

        private RelayCommand _openStoryAlbumCommand;
        public ICommand OpenStoryAlbumCommand
        {
            get
            {
                if (_openStoryAlbumCommand == null)
                    _openStoryAlbumCommand = new RelayCommand(OpenStoryAlbumCommand_Executed, p => OpenStoryAlbumCommand_CanExecuted());
                return _openStoryAlbumCommand;
            }
        }
        /// <summary>
        /// Enabled whenever anything is selected, whatever its type; the execute handler filters
        /// further.
        /// </summary>
        public bool OpenStoryAlbumCommand_CanExecuted()
        {
            if (SelectedItem != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Opens only when the selection is a DataRowView with a row, and then goes through the
        /// same checks as a double-click.
        /// </summary>
        public void OpenStoryAlbumCommand_Executed(object sender)
        {
            if (SelectedItem != null)
            {
                DataRowView drv = SelectedItem as DataRowView;
                if(drv != null && drv.Row != null)
                {
                    RequestMetaitemCreate();
                }
            }
        }

        private RelayCommand _selectedDonotSavePCItemsCommand;
        public ICommand SelectedDonotSavePCItemsCommand
        {
            get
            {
                if (_selectedDonotSavePCItemsCommand == null)
                    _selectedDonotSavePCItemsCommand = new RelayCommand(SelectedDonotSavePCItemsCommand_Executed, p => SelectedDonotSavePCItemsCommand_CanExecuted());
                return _selectedDonotSavePCItemsCommand;
            }
        }
        /// <summary>
        /// Reports enabled in all cases, and its execute handler does nothing.
        /// </summary>
        public bool SelectedDonotSavePCItemsCommand_CanExecuted()
        {
            return true;
        }

        public void SelectedDonotSavePCItemsCommand_Executed(object sender)
        {
        }

        /// <summary>
        /// Kept in the RecentSaveDirectoryMusic setting. A failed save is logged and not rethrown,
        /// so the caller continues.
        /// </summary>
        public override string RecentSaveDirecotry
        {
            get
            {
                return Properties.Settings.Default.RecentSaveDirectoryMusic;
            }
            set
            {
                try
                {
                    Kies.Plugin.DeviceStoryAlbum.Properties.Settings.Default.RecentSaveDirectoryMusic = value;
                    Kies.Plugin.DeviceStoryAlbum.Properties.Settings.Default.Save();
                }
                catch (Exception e)
                {
                    KiesLogger.Log("error: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Totals PCFileSize, not FileSize, over every live row of the table, counting an empty
        /// value as 0. The message is written only when StatusMessageOwner is true. For example, 0
        /// rows give "0 StoryAlbums" with no size, 1 row gives "1 StoryAlbum, " plus the size, and
        /// 3 rows give "3 StoryAlbums, " plus the size.
        /// </summary>
        protected override void SetStatusBarInfo()
        {
            int _nCount = 0;
            long _nSize = 0;

            foreach (DataRow DR in ItemsTable.Rows)
            {
                if (DR.RowState != DataRowState.Deleted && DR.RowState != DataRowState.Detached)
                {
                    _nSize += long.Parse(DR["PCFileSize"].ToString() == "" ? "0" : DR["PCFileSize"].ToString());
                    _nCount++;
                }
            }

            string sCnt;
            
            if (StatusMessageOwner)
            {
                if (_nCount == 0)
                {
                    StatusBarMessage = string.Format("{0} StoryAlbums", _nCount.ToString());
                }
                else if (_nCount == 1)
                {
                    StatusBarMessage = string.Format("1 StoryAlbum, " + DeviceCommonLib.Util.GetFileSize(_nSize));
                }
                else
                {
                    sCnt = String.Format("{0:N0}", long.Parse(_nCount.ToString()));
                    StatusBarMessage = string.Format("{0} StoryAlbums", sCnt) + ", " + DeviceCommonLib.Util.GetFileSize(_nSize);
                }
            }
        }

        /// <summary>
        /// Hides the title checkbox in MTP and Composite modes and shows it in every other mode.
        /// </summary>
        public override void ViewChangeByConnectionMode()
        {
            if (ConMode == ConnectionMode.MTP || ConMode == ConnectionMode.Composite)
            {
                TitleCheckBoxVisibility = Visibility.Collapsed;
            }
            else
            {
                TitleCheckBoxVisibility = Visibility.Visible;
            }
        }

        public void OnPluginLoaded()
        {
            if (ItemsTable != null && ItemsTable.Columns != null && SelectedItems != null)
            {
                if (ItemsTable.Columns.Count == SelectedItems.Count)
                    IsAllSelected = true;
                else
                    IsAllSelected = false;
            }

            // Hides the loading animation when the global provider reports no running task
            // (TaskStatus.None).
            if (_globalProvider != null)
            {
                TaskStatus _status = _globalProvider.TaskStatus;
                Kies.Interface.Util.KiesLogger.Log("status is " + _status.ToString());
                if (_status == TaskStatus.None)
                    ShowLoadingAnimation = false;
            }

            Kies.Interface.Util.KiesLogger.Log("IsListed: " + IsListed);
            // Reloads once when the helper asks for a story album reload and the list is already
            // loaded, then clears the flag so the next load does not reload again.
            if (Plugin.DeviceHelper.IsNeedReloadForSA && IsListed)
            {
                Kies.Interface.Util.KiesLogger.Log("IsNeedReloadForSA is true");
                RefreshList();
                Plugin.DeviceHelper.IsNeedReloadForSA = false;
            }
        }

        public void UnloadPlugin()
        {
        }

        private string TempPath { get; set; }


        /// <summary>
        /// Only server playlists pass on to the base drag handling; any other playlist type gets a
        /// None effect, which refuses the drop.
        /// </summary>
        public void DragOver(DropInfo dropInfo, IPluginPlaylist playlist)
        {
            bool playlistCheck = (playlist.PlaylistType == EPlaylistType.ServerPlaylist);

            if (playlistCheck)
            {
                DragOver(dropInfo);
            }
            else
            {
                if (dropInfo != null)
                {
                    dropInfo.Effects = DragDropEffects.None;
                }
            }
        }

        /// <summary>
        /// Set by the constructor and cleared in Dispose; InitPluginContextMenu reads its
        /// ContextMenu.
        /// </summary>
        private DeviceStoryAlbumPlugin _storyAlbumPlugin;

        public DeviceStoryAlbumPlugin DeviceStoryAlbumPlugin
        {
            get
            {
                return _storyAlbumPlugin;
            }
            set
            {
                _storyAlbumPlugin = value;
            }
        }

        /// <summary>
        /// UpgradeRequired defaults to True, so under a fresh settings file Upgrade runs once and
        /// false is saved. The table handlers only log. DeviceStoryAlbumPlugin must be assigned
        /// before Initialization, because InitPluginContextMenu dereferences it.
        /// </summary>
        public DeviceStoryAlbumViewVM(DeviceStoryAlbumPlugin _deviceStoryAlbumPlugin)
            : base(_deviceStoryAlbumPlugin, EContentsType.StoryAlbum)
        {
            if (Kies.Plugin.DeviceStoryAlbum.Properties.Settings.Default.UpgradeRequired)
            {
                Kies.Plugin.DeviceStoryAlbum.Properties.Settings.Default.Upgrade();
                Kies.Plugin.DeviceStoryAlbum.Properties.Settings.Default.UpgradeRequired = false;
                Kies.Plugin.DeviceStoryAlbum.Properties.Settings.Default.Save();
            }
             this.ItemsTable.RowChanged += new System.Data.DataRowChangeEventHandler(ItemsTable_RowChanged);
            this.ItemsTable.RowDeleted += new System.Data.DataRowChangeEventHandler(ItemsTable_RowDeleted);
            this.ItemsTable.TableCleared += new System.Data.DataTableClearEventHandler(ItemsTable_TableCleared);
            DeviceStoryAlbumPlugin = _deviceStoryAlbumPlugin;
            this.Initialization();
            TitleCheckBoxVisibility = Visibility.Collapsed;
            this.Type = ManagerType.StoryAlbum;
        }
        
        void ItemsTable_TableCleared(object sender, System.Data.DataTableClearEventArgs e)
        {
            KiesLogger.Log(string.Format("{0}", e.TableName));
        }
        void ItemsTable_RowDeleted(object sender, System.Data.DataRowChangeEventArgs e)
        {
            Kies.Interface.Util.KiesLogger.Log(string.Format("{0}", e.Action.ToString()));

        }

        /// <summary>
        /// Reads e.Row["id"], so every row added to ItemsTable needs an "id" column;
        /// MakeDataColumns provides one.
        /// </summary>
        void ItemsTable_RowChanged(object sender, System.Data.DataRowChangeEventArgs e)
        {
            Kies.Interface.Util.KiesLogger.Log(string.Format("{0}/{1}", e.Action.ToString(), e.Row["id"]));
        }

        /// <summary>
        /// Hides the context menu, caches the temp folder path in TempPath, then reads the
        /// connection info, in that order.
        /// </summary>
        public void Initialization()
        {
            InitPluginContextMenu();
            TempPath = TempFolderPath;

            InitConnectionInfo();
        }

        public override void InitPluginContextMenu()
        {
            DeviceStoryAlbumPlugin.ContextMenu.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Disconnects from the device while a plugin is still attached, then drops the plugin
        /// reference and the cached commands so their getters would build new ones, and finally
        /// lets the base dispose.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (this.Plugin != null)
            {
                DeviceDisconnected();
            }

            DeviceStoryAlbumPlugin = null;
           
            _wholeMemoryCheckCommand = null;
            _LoadGridViewCommand = null;
            _doubleClickCommand = null;
            base.Dispose(isDisposing);
        }

       
        /// <summary>
        /// The loading text bound by the view; LoadGridViewCommand_Execute and
        /// UpdateLoaingControlMessage both set it, and each set raises the change notice.
        /// </summary>
        private string _DeviceStoryAlbumViewLodingMessage = "";
        public string DeviceStoryAlbumViewLodingMessage
        {
            get { return _DeviceStoryAlbumViewLodingMessage; }
            set 
            {
                _DeviceStoryAlbumViewLodingMessage = value;
                OnPropertyChanged("DeviceStoryAlbumViewLodingMessage");
            }
        }
        public override void UpdateLoaingControlMessage(string message)
        {
            DeviceStoryAlbumViewLodingMessage = message;
        }
    }
}
