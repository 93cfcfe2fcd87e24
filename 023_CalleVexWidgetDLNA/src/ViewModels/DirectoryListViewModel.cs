/*
 * Keeps the list of shared media folders that a local media-server service publishes, and drives
 * the UI state and background work that depend on it. LoadSharedFolders pulls the folder list from
 * the server through DmsManager and rebuilds DIR_LIST on the UI thread. addFolder, CancelDirectory
 * and CancelDirectoryNotFound change the server's set and then ask it to rebuild its database.
 * Each folder becomes one DirectoryElement per media type that has files, and the Is*FileExist
 * flags track which types are present. Every change to DIR_LIST is bracketed by
 * KillAddMediaInfoThread and StartAddMediaInfoThread, so the per-type workers that call
 * SetRichInformation on every media item re-scan the current list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Windows.Controls;
using System.ServiceProcess;

using CalleVex.UI.Dialogs;
using CalleVex.Media;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Events;
using CalleVex.Widget.DLNA.View;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.DLNA.ViewModels
{
	/// <summary>
	/// Reached through the lazily created singleton Instance, which uses the private constructor,
	/// or through the public constructor that takes the main view model. Code inside
	/// LoadSharedFolders writes notice properties through Instance, so those writes reach the
	/// singleton even when another instance is running.
	/// </summary>
	public class DirectoryListViewModel : ViewModelBase
	{
        /// <summary>
        /// Set only by the public constructor; it stays null for the singleton.
        /// </summary>
        private MainViewModel _mainVM = null;
        /// <summary>
        /// Backing field for Instance, created on first access under a lock.
        /// </summary>
        static private DirectoryListViewModel instance = null;
        
        /// <summary>
        /// One entry per folder and media type. It is also the lock object used by the methods that
        /// rebuild, add or remove entries.
        /// </summary>
        private DirectoryElementList dir_LIST = new DirectoryElementList();        
        private ServiceControllerStatus dmsStatus = ServiceControllerStatus.Stopped;        
        private Visibility notifyVisibility = Visibility.Collapsed;        
        /// <summary>
        /// Items handed to ContentListViewModel when a renderer is picked from the context menu
        /// built by AddDMRListToContextMenu.
        /// </summary>
        private MediaList selectedItems = new MediaList();
        /// <summary>
        /// Read by the cancel-directory command handler, which needs it to be non-null before it
        /// can get the path.
        /// </summary>
        private DirectoryElement selectedDirectory = null;
        private Visibility dataSearchV = Visibility.Collapsed;

        private bool allowDropState = false;
        private Visibility notDirNotDmsV = Visibility.Collapsed;
        private bool addDirBtnEnabled = true;
        
        /// <summary>
        /// Each flag is true while DIR_LIST holds at least one entry of its media type.
        /// AddSharedFolders and AddSharedFolder set them, and LoadSharedFolders and
        /// DeleteSharedFolder clear them.
        /// </summary>
        private bool isImageFileExist = false;
        private bool isSoundFileExist = false;
        private bool isVideoFileExist = false;

		/// <summary>
		/// Replacing the list, the service status, the selected items or the selected directory
		/// raises no property-change notification. Only the Visibility, bool and flag properties
		/// below notify bindings.
		/// </summary>
		public DirectoryElementList DIR_LIST
		{
			get { return dir_LIST; }
			set {
				dir_LIST = value;
			}
		}

        public ServiceControllerStatus DMSStatus
        {
            get { return dmsStatus; }
            set {
                dmsStatus = value;
            }
        }
        
        public Visibility NotifyVisibility
        {
            get { return notifyVisibility; }
            set
            {
                notifyVisibility = value;
                OnPropertyChanged("NotifyVisibility");
            }
        }

        public MediaList SelectedItems
        {
            get { return selectedItems; }
            set
            {
                selectedItems = value;
            }
        }

        public DirectoryElement SelectedDirectory
        {
            get { return selectedDirectory; }
            set
            {
                selectedDirectory = value;                
            }
        }

        public Visibility DataSearchV
        {
            get { return dataSearchV; }
            set
            {                
                dataSearchV = value;
                OnPropertyChanged("DataSearchV");
            }
        }
		#region singleton
        public static DirectoryListViewModel Instance
        {
            get
            {
                // Locking on the type object makes concurrent first callers share a single
                // instance. Later calls still take the lock before returning the field.
                lock (typeof(DirectoryListViewModel))
                {
                    if (instance == null)
                    {
                        instance = new DirectoryListViewModel();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// At runtime this only wires the cancel-directory command. In the WPF designer it fills
        /// DIR_LIST with sample data, deserialized as XML from a fixed file path.
        /// </summary>
        private DirectoryListViewModel()
        {
            // for DesignMode
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                FileStream fs = File.OpenRead("c:\\TempData\\DirectoryListViewModel.xml");
                XmlSerializer xSer = new XmlSerializer(DIR_LIST.GetType());
                DIR_LIST = (DirectoryElementList)xSer.Deserialize(fs);
                fs.Close();
            }

            // Hooks the binding's Executed event so that invoking the cancel-directory command
            // removes the currently selected directory.
            cb_DMS_CANCEL_DIR.Executed += new ExecutedRoutedEventHandler(CMD_HANDLER_DMS_CANCEL_DIR);
        }

		#endregion

		/// <summary>
		/// Keeps the main view model and wires the same cancel-directory command handler as the
		/// private constructor.
		/// </summary>
		public DirectoryListViewModel(MainViewModel mainVM)
        {
            _mainVM = mainVM;

            cb_DMS_CANCEL_DIR.Executed += new ExecutedRoutedEventHandler(CMD_HANDLER_DMS_CANCEL_DIR);
        }

        public bool AllowDropState
        {
            get { return allowDropState; }
            set
            {
                allowDropState = value;
                OnPropertyChanged("AllowDropState");
            }
        }
        public Visibility NotDirNotDmsV
        {
            get { return notDirNotDmsV; }
            set
            {
                notDirNotDmsV = value;
                OnPropertyChanged("NotDirNotDmsV");
            }
        }

        public bool AddDirBtnEnabled
        {
            get { return addDirBtnEnabled; }
            set
            {
                addDirBtnEnabled = value;
                OnPropertyChanged("AddDirBtnEnabled");
            }
        }

        /// <summary>
        /// Flattens the media of every entry into one list, grouped by type in the order sound,
        /// image, video. Within each type the order follows DIR_LIST.
        /// </summary>
        private ArrayList GetMediaList()
        {
            ArrayList mediaList = new ArrayList();

            DIRTYPE[] type = new DIRTYPE[]{ DIRTYPE.SOUND, DIRTYPE.IMAGE, DIRTYPE.VIDEO};
            foreach (var item in type)
            {
                foreach (DirectoryElement directory in DIR_LIST)
                {
                    if (directory.DirType.TYPE == item)
                    {
                        mediaList.AddRange(directory.MEDIALIST);
                    }
                }
            }
            return mediaList;
        }

        public bool IsImageFileExist
        {
            get { return this.isImageFileExist; }
            set
            {
                this.isImageFileExist = value;
                OnPropertyChanged("IsImageFileExist");
            }
        }
        public bool IsSoundFileExist
        {
            get { return this.isSoundFileExist; }
            set
            {
                this.isSoundFileExist = value;
                OnPropertyChanged("IsSoundFileExist");
            }
        }
        public bool IsVideoFileExist
        {
            get { return this.isVideoFileExist; }
            set
            {
                this.isVideoFileExist = value;
                OnPropertyChanged("IsVideoFileExist");
            }
        }
        
        /// <summary>
        /// One worker slot per media type, indexed by the type's integer value. Slots keep finished
        /// threads until a new one replaces them.
        /// </summary>
        private Thread[] AddMediaInfoThread = new Thread[3];

        /// <summary>
        /// Starts one enrichment worker each for sound, image and video; a type whose worker is
        /// still alive is left running.
        /// </summary>
        public void StartAddMediaInfoThread()
        {
            StartAddMediaInfoThread(DIRTYPE.SOUND);
            StartAddMediaInfoThread(DIRTYPE.IMAGE);
            StartAddMediaInfoThread(DIRTYPE.VIDEO);
        }
        
        public void StartAddMediaInfoThread(DIRTYPE type)
        {
            int iType = (int)type;
            // A live worker for this type means a scan is already under way, so no second thread
            // is started for it.
            if (AddMediaInfoThread[iType] != null && AddMediaInfoThread[iType].IsAlive)
            {
                Global.DebugLog("AddMediaInfoThread :" + type.ToString() + " 실행 중");
                return;
            }

            Global.DebugLog("DirectoryListViewModel.StartAddMediaInfoThread : " + type.ToString());
            ParameterizedThreadStart pTs = new ParameterizedThreadStart(AddMediaInfoThreadProc);
            AddMediaInfoThread[iType] = new Thread(pTs);
            // Background threads do not keep the process alive when the UI closes.
            AddMediaInfoThread[iType].IsBackground = true;
            AddMediaInfoThread[iType].Start(type);
        }

        public void KillAddMediaInfoThread()
        {
            KillAddMediaInfoThread(DIRTYPE.SOUND);
            KillAddMediaInfoThread(DIRTYPE.IMAGE);
            KillAddMediaInfoThread(DIRTYPE.VIDEO);
        }

        private void KillAddMediaInfoThread(DIRTYPE type)
        {
            int iType = (int)type;
            // Only a thread that is still alive gets Abort, so calling this on an empty or
            // finished slot does nothing.
            if (AddMediaInfoThread[iType] != null && AddMediaInfoThread[iType].IsAlive)
            {
                Global.DebugLog("DirectoryListViewModel.KillAddMediaInfoThread : " + type.ToString() + " - Abort");
                AddMediaInfoThread[iType].Abort();
            }
        }

        /// <summary>
        /// Collects the media of all entries of one type into a new list. The worker iterates this
        /// snapshot list rather than the entries themselves.
        /// </summary>
        private ArrayList GetMediaList(DIRTYPE type)
        {
            ArrayList mediaList = new ArrayList();
            foreach (DirectoryElement directory in DIR_LIST)
            {
                if (directory.DirType.TYPE == type)
                {
                    mediaList.AddRange(directory.MEDIALIST);
                }
            }
            return mediaList;
        }

        private void AddMediaInfoThreadProc(object obj)
        {
            DIRTYPE type = (DIRTYPE)obj;
            Global.DebugLog("DirectoryListViewModel.AddMediaInfoThreadProc(ENTER) : " + type.ToString());
            try
            {
                // Loads extra metadata for each item of this type through SetRichInformation. An
                // exception ends the loop, gets logged, and the worker stops.
                ArrayList mediaList = GetMediaList(type);

                foreach (MediaElement item in mediaList)
                {
                    item.SetRichInformation();
                }
            }
            catch (Exception ex) { Global.DebugLog(ex.ToString()); KillAddMediaInfoThread(type); }
            Global.DebugLog("DirectoryListViewModel.AddItemInfoThreadProc(EXIT) : " + type.ToString());
            KillAddMediaInfoThread(type);
        }

        /// <summary>
        /// DMS로부터 Shared Folder를 가져온다.
        /// </summary>
        public void LoadSharedFolders()
        {
            try
            {
                Global.DebugLog("DirectoryListViewModel.LoadShareFolder(ENTER)");                
                // Without a running media-server service the method returns and leaves DIR_LIST
                // and the notices unchanged.
                dmsStatus = DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");
                
                if (dmsStatus == System.ServiceProcess.ServiceControllerStatus.Running)
                {
                    // --- send & recv ---
                    String strFolderList = "";
                    DmsManager.Instance.send_DMS_MSG_CMD_GET_CURR_DIR_LIST(ref strFolderList);
                    // The server returns the folders as one string separated by NUL characters.
                    // For example "C:\A\0C:\B\0" splits into "C:\A", "C:\B" and a trailing empty
                    // string, which AddSharedFolders skips.
                    string[] folders = strFolderList.Split(new char[] { '\0' });
                    // -------------------                

                    if (folders != null && folders.Length > 0)
                    {
                        // Dispatcher.Invoke runs the delegate on the UI thread and blocks this
                        // caller until it finishes, so the notices are hidden before the list is
                        // rebuilt.
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                            delegate {
                                try
                                {
                                    Instance.DataSearchV = Visibility.Collapsed;
                                    Instance.NotDirNotDmsV = Visibility.Collapsed;
                                    Instance.addDirBtnEnabled = true;
                                    DLNAMainWindow mv = DLNAWidget.GetMainView();
                                    mv.DIR_LIST_VIEW.Notice_NotDirectory.Visibility = Visibility.Collapsed;
                                }
                                catch (Exception ex) { Global.DebugLog(ex.ToString()); }
                            }));
                    }
                    
                    // Workers are stopped before the list is cleared, so none of them is still
                    // reading the entries that are about to be replaced.
                    KillAddMediaInfoThread();

                    DIRTYPE[] enType = { DIRTYPE.SOUND, DIRTYPE.IMAGE, DIRTYPE.VIDEO };

                    {
                        try
                        {
                            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                                delegate
                                {
                                    bool bCancel;
                                    // Clearing the list, resetting the three flags and re-adding
                                    // the folders happen as one step under the list lock. Without
                                    // the reset, a type that no longer has files would keep its
                                    // flag set.
                                    lock (dir_LIST)
                                    {
                                        dir_LIST.Clear();
                                        IsImageFileExist = false;
                                        IsSoundFileExist = false;
                                        IsVideoFileExist = false;
                                        // A true result means at least one folder is missing or
                                        // holds no media of the three types. Only the missing ones
                                        // are cancelled with the server afterwards.
                                        bCancel = AddSharedFolders(folders, enType);
                                    }
                                    if (bCancel == true)
                                    {
                                        CancelDirectoryNotFound(folders, enType);
                                    }

                                }));
                        }
                        catch
                        {
                            // If the UI-thread rebuild throws, the missing folders are still
                            // cancelled with the server, and the workers are restarted below
                            // either way.
                            try
                            {
                                CancelDirectoryNotFound(folders, enType);
                            }
                            catch (Exception ex)
                            {
                                Global.DebugLog(ex.ToString());
                            }
                        }

                        // Restarts the per-type workers over the rebuilt list.
                        StartAddMediaInfoThread();
                    }
                    Global.DebugLog("DirectoryListViewModel.LoadShareFolder(EXIT)");
                }
            }
            catch (Exception ex) { Global.DebugLog(ex.ToString()); }
        }

        /// <summary>
        /// Shared Folder를 추가한다.
        /// </summary>
        /// <param name="folder"></param>
        private bool AddSharedFolders(string[] folders, DIRTYPE[] enType)
        {
            // Adds one entry per media type that has files for each existing folder and sets the
            // matching flag. It returns true if any folder is missing or has no media. Example:
            // folders A (missing) and B (3 images) give one IMAGE entry, IsImageFileExist true,
            // and a result of true because of A.
            bool bCancelDirectory = false;

            foreach (string folder in folders)
            {
                // Null or empty pieces, such as the trailing one from the split, are skipped and
                // do not count as missing.
                if (folder == null || folder.Length == 0)
                {
                    continue;
                }

                // Each of the three type scans builds its own DirectoryElement. An element with no
                // media is dropped and leaves its flag as it was.
                if (Directory.Exists(folder))
                {
                    int mediaCount = 0;

                    foreach (DIRTYPE type in enType)
                    {
                        DirectoryElement item = new DirectoryElement(folder, type);
                        if (item.MEDIALIST.Count > 0)
                        {
                            if (item.DirType.TYPE == DIRTYPE.IMAGE)
                            {
                                mediaCount += item.MEDIALIST.Count;
                                dir_LIST.Add(item);
                                IsImageFileExist = true;
                            }
                            else if (item.DirType.TYPE == DIRTYPE.SOUND)
                            {
                                mediaCount += item.MEDIALIST.Count;
                                dir_LIST.Add(item);
                                IsSoundFileExist = true;
                            }
                            else if (item.DirType.TYPE == DIRTYPE.VIDEO)
                            {
                                mediaCount += item.MEDIALIST.Count;
                                dir_LIST.Add(item);
                                IsVideoFileExist = true;
                            }
                        }
                    }

                    // An existing folder with zero media across all three types is treated like a
                    // missing one for the result.
                    if (mediaCount <= 0)
                        bCancelDirectory = true;
                }
                else
                {
                    // A folder that no longer exists on disk sets the result to true and is not
                    // added.
                    bCancelDirectory = true;
                }
                
            }
            return bCancelDirectory;
        }

        /// <summary>
        /// Shared Folder에 폴더를 추가한다.
        /// </summary>
        /// <param name="folder">추가되는 폴더</param>
        private bool AddSharedFolder(string folder)
        {
            Global.DebugLog("DirectoryListViewModel.AddSharedFolder(ENTER)");
            // Workers are stopped first because the list is about to change. Every exit path below
            // restarts them.
            KillAddMediaInfoThread();

            bool res = false;
            int mediaCount = 0;

            // This early return happens after the workers were stopped, so they are restarted
            // before returning.
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                StartAddMediaInfoThread();
                return res;
            }            

            DIRTYPE[] enType = { DIRTYPE.SOUND, DIRTYPE.IMAGE, DIRTYPE.VIDEO };
            // This is the same per-type scan as AddSharedFolders, but done under the list lock.
            // The result is true only when at least one type had media, so a folder with no media
            // adds nothing and returns false.
            lock (dir_LIST)
            {
                foreach (DIRTYPE type in enType)
                {                    
                    DirectoryElement item = new DirectoryElement(folder, type);
                    if (item.MEDIALIST.Count > 0)
                    {
                        if (item.DirType.TYPE == DIRTYPE.IMAGE)
                        {
                            mediaCount += item.MEDIALIST.Count;
                            dir_LIST.Add(item);
                            IsImageFileExist = true;
                        }
                        else if (item.DirType.TYPE == DIRTYPE.SOUND)
                        {
                            mediaCount += item.MEDIALIST.Count;
                            dir_LIST.Add(item);
                            IsSoundFileExist = true;
                        }
                        else if (item.DirType.TYPE == DIRTYPE.VIDEO)
                        {
                            mediaCount += item.MEDIALIST.Count;
                            dir_LIST.Add(item);
                            IsVideoFileExist = true;
                        }
                    }
                }
                if (mediaCount > 0)
                {
                    res = true;
                }

                // Restarts the workers while still holding the lock, after the new entries are in
                // place.
                StartAddMediaInfoThread();
            }
            Global.DebugLog("DirectoryListViewModel.AddSharedFolder(EXIT)");
            return res;
        }

        /// <summary>
        /// Shared Folder에 추가된 폴더를 삭제한다.
        /// </summary>
        /// <param name="folder">삭제하려는 폴더</param>
        public void DeleteSharedFolder(string folder)
        {
            Global.DebugLog("DirectoryListViewModel.DeleteSharedFolder(ENTER)");
            // Stops the workers before removing entries and restarts them once the removal is
            // done.
            KillAddMediaInfoThread();

            lock (dir_LIST)
            {
                ArrayList deleteDir = new ArrayList();
                // Counts the entries of each type in the whole list before anything is removed. A
                // flag is cleared only when the removed entry was the last one of its type.
                int soundCnt = 0;
                int imageCnt = 0;
                int videoCnt = 0;
                foreach (DirectoryElement dir in dir_LIST)
                {
                    // Paths must match exactly under CompareTo. Every type entry of that folder is
                    // collected, because each folder can have up to three entries.
                    if (dir.PATH.CompareTo(folder) == 0)
                    {
                        deleteDir.Add(dir);
                    }
                    if (dir.DirType.TYPE == DIRTYPE.SOUND)
                    {
                        soundCnt++;
                    }
                    else if (dir.DirType.TYPE == DIRTYPE.IMAGE)
                    {
                        imageCnt++;
                    }
                    else if (dir.DirType.TYPE == DIRTYPE.VIDEO)
                    {
                        videoCnt++;
                    }
                }

                foreach (Object o in deleteDir)
                {
                    DirectoryElement dir = (DirectoryElement)o;                    
                    dir_LIST.Remove(dir);
                    // Example: with two IMAGE entries, imageCnt is 2, so removing one leaves
                    // IsImageFileExist true. With one IMAGE entry the flag turns false.
                    if (dir.DirType.TYPE == DIRTYPE.IMAGE && imageCnt == 1)
                    {
                        IsImageFileExist = false;
                    }
                    else if (dir.DirType.TYPE == DIRTYPE.SOUND && soundCnt == 1)
                    {
                        IsSoundFileExist = false;
                    }
                    else if (dir.DirType.TYPE == DIRTYPE.VIDEO && videoCnt == 1)
                    {
                        IsVideoFileExist = false;
                    }                    
                }

                StartAddMediaInfoThread();
            }
            Global.DebugLog("DirectoryListViewModel.DeleteSharedFolder(EXIT)");
        }                         

        private bool IsAddedFolder(string folder)
        {
            bool res = false;
            
            // Walks from the folder up through each parent to the root. It returns true if the
            // folder itself or any ancestor is already in the list, so C:\Media\Rock counts as
            // added once C:\Media is shared.
            DirectoryInfo di = new DirectoryInfo(folder);
            while (di != null)
            {
                string dir = di.FullName;
                di = di.Parent;

                foreach (DirectoryElement item in dir_LIST)
                {
                    // Compares with exact string equality against DirectoryInfo.FullName, so
                    // stored paths must be in the same form to match.
                    if (item.PATH.Equals(dir))
                    {
                        res = true;
                        break;
                    }
                }

                if (res)
                {
                    break;
                }
            }
            return res;
        }

        public void addFolder()
        {
            try
            {
                // Adding is possible only while the media-server service is running. Otherwise the
                // method returns without any message.
                ServiceControllerStatus result = DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");
                if (result != ServiceControllerStatus.Running)
                {
                    return;
                }
                
                int curBuildStatus = -1;
                int percent = -1;
                
                int ret = DmsManager.Instance.send_DMS_MSG_CMD_GET_BUILD_STATUS(out curBuildStatus, out percent);
                // When the status query succeeds (ret 0) and reports build status 0, the user is
                // told the server database is updating, and no folder is added.
                if (ret == 0 && curBuildStatus == 0)
                {                 
                    String msg = Res.CHW_ServerDBUpdating + " " + Res.CMN_Msg_cant_addFolder;
                    WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), TypedMessagePanel.MessageType.Information, msg, Res.CMN_Update, MessageBoxOption.OK);
                    return;
                }

                string[] folderArray = new string[1];
                // The dialog starts in the last folder stored in the registry for this widget if
                // that folder still exists, and in the user's Documents folder otherwise.
                if (Directory.Exists(RegistryManager.GetLastOpenedFolder(@"\Widgets\CalleVex.Widget.DLNA.DLNAWidget")))
                {
                    folderArray[0] = RegistryManager.GetLastOpenedFolder(@"\Widgets\CalleVex.Widget.DLNA.DLNAWidget");
                }
                else
                {
                    folderArray[0] = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                
                ShFolderBrowserDialog dlg = new ShFolderBrowserDialog();
                                dlg.Init(Res.CHW_FolderSelectWindowGuideText1 + "\n" + Res.CHW_FolderSelectWindowGuideText2, folderArray[0]);                
                if (!dlg.ShowDialog())
                {
                    return;
                }

                // The chosen path is saved as the new last-opened folder before the checks below,
                // so it is remembered even when it is later rejected.
                folderArray[0] = dlg.SelectedPath;
                if (folderArray.Length <= 0)
                {
                    return;
                }

                RegistryManager.SetLastOpenedFolder(@"\Widgets\CalleVex.Widget.DLNA.DLNAWidget", folderArray);

                string path = folderArray[0];                
                // Rejects folders that are already shared, either directly or through a shared
                // parent folder.
                if (IsAddedFolder(path))
                {
                    string Caption = Res.MMW_CTM_AddFolder;
                    String strError = Res.CMN_Msg_exist_folder;
                    WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), TypedMessagePanel.MessageType.Information, strError, Caption, MessageBoxOption.OK);
                    return;
                }

                // A false result covers both a missing folder and one with no sound, image or
                // video files, and the same message is shown for both.
                if (AddSharedFolder(path) == false)
                {
                    string Caption = Res.MMW_CTM_AddFolder;
                    String strError = Res.CHW_Msg_not_exist_file;
                    WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), TypedMessagePanel.MessageType.Information, strError, Caption, MessageBoxOption.OK);
                }
                else
                {
                    // Only after a successful local add is the server told to share the path, the
                    // content view reset, and a database rebuild requested.
                    DmsManager.Instance.send_DMS_MSG_CMD_ADD_DIR(path);

                    ContentListViewModel.Instance.ResetItemSource(true);
                                                         
                    DmsManager.Instance.send_DMS_MSG_CMD_BUILD_DB();
                
                    // DBUpdateWindow
                    DLNADBUpdateWindow subWin = new DLNADBUpdateWindow();
                    // Shows the database-update window as a sub-frame over the main view. The
                    // window keeps a reference to its frame.
                    SubFrame subFrame = new MessageBoxFrame(subWin, Res.CMN_Update);
                    subWin.SubFrameInstance = subFrame;
                    WidgetEventAgent.PopupSubFrame(DLNAWidget.GetMainView(), subFrame, true);
                }
            }
            catch (Exception ex) { Global.DebugLog(ex.ToString()); }
        }

        public void getCurrDirList()
        {
            try
            {   
                // Reloads the folder list from the server, then refreshes the content list so it
                // shows the rebuilt entries.
                LoadSharedFolders();
                ContentListViewModel.Instance.ResetItemSource(true);
            }
            catch (Exception ex) { Global.DebugLog(ex.ToString()); }
        }        
                
        /// <summary>
        /// Created as a field initializer, so it exists before either constructor attaches the
        /// Executed handler to it.
        /// </summary>
        public CommandBinding cb_DMS_CANCEL_DIR = new CommandBinding(DLNACommands.CMD_DLNA_DMS_CANCEL_DIR);

        public void CMD_HANDLER_DMS_CANCEL_DIR(object sender, ExecutedRoutedEventArgs e)
        {
            // Works on the currently selected directory's path. A null SelectedDirectory throws
            // here, before CancelDirectory's own exception handling.
            CancelDirectory(SelectedDirectory.PATH);
        }

        public void CancelDirectory(string path)
        {
            try
            {
                // Checks run in this order: service running, database not building, no renderer
                // playing a file from the folder, path not empty, then the user's confirmation.
                // Any failed check returns without changing anything.
                ServiceControllerStatus result = DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");
                if (result != ServiceControllerStatus.Running)
                {
                    return;
                }

                int curBuildStatus = -1;
                int percent = -1;

                int ret = DmsManager.Instance.send_DMS_MSG_CMD_GET_BUILD_STATUS(out curBuildStatus, out percent);
                if (ret == 0 && curBuildStatus == 0)
                {
                    String msg = Res.CHW_ServerDBUpdating + " " + Res.CMN_Msg_cant_delFolder;
                    WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), TypedMessagePanel.MessageType.Information, msg, Res.CMN_Update, MessageBoxOption.OK);                
                    return;
                }

                string caption;
                // Refuses to stop sharing a folder while a renderer is playing one of its files.
                if (IsPlayingFileInDMRPlayer(path))
                {
                    caption = Res.CMN_FailedFunction;
                    String strWarnning = Res.CHW_PlayingDeviceMsg;
                    WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), TypedMessagePanel.MessageType.Information, strWarnning, caption, MessageBoxOption.OK);
                    return;
                }

                if (string.IsNullOrEmpty(path))
                {
                    return;
                }

                caption = Res.CHW_FolderDeleteInShared;
                // The confirmation shows only the last path segment, so "C:\Media\Photos" shows
                // "Photos". A path without a backslash gives LastIndexOf -1, and the whole path is
                // shown.
                String msgString = string.Format(Res.CHW_FolderSharedListRemove, path.Substring(path.LastIndexOf("\\") + 1));
                MessageBoxResult msgBoxResult = WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), msgString, caption, MessageBoxOption.OKCancel);

                if (msgBoxResult != MessageBoxResult.OK)
                {
                    return;
                }
                // The server is told first, then the local entries are removed, the content list
                // is reset, and the server rebuilds its database.
                DmsManager.Instance.send_DMS_MSG_CMD_CANCEL_DIR(path);
                DeleteSharedFolder(path);
                ContentListViewModel.Instance.ResetItemSource(true);
                
                DmsManager.Instance.send_DMS_MSG_CMD_BUILD_DB();
                
                // DBUpdateWindow
                DLNADBUpdateWindow subWin = new DLNADBUpdateWindow();
                SubFrame subFrame = new MessageBoxFrame(subWin, Res.CMN_Update);
                subWin.SubFrameInstance = subFrame;
                WidgetEventAgent.PopupSubFrame(DLNAWidget.GetMainView(), subFrame, true);
            }
            catch (Exception ex) { Global.DebugLog(ex.ToString()); }
        }

        private bool IsPlayingFileInDMRPlayer(string path)
        {
            bool res = false;
            try
            {
                if (string.IsNullOrEmpty(path))
                {
                    return res;
                }

                // Groups the media of every entry with this exact path into one list per type,
                // indexed by the type's integer value. Types the folder lacks stay null.
                ArrayList[] arrayList = new ArrayList[3];
                foreach (DirectoryElement item in DIR_LIST)
                {
                    if (item.PATH.Equals(path))
                    {
                        if (arrayList[(int)item.DirType.TYPE] == null)
                        {
                            arrayList[(int)item.DirType.TYPE] = new ArrayList();
                        }
                        arrayList[(int)item.DirType.TYPE].AddRange(item.MEDIALIST);
                    }
                }

                foreach (DMRElement dmr in DMRListViewModel.Instance.DMR_LIST)
                {
                    // Only renderers that are currently playing are checked. Paused or stopped
                    // ones cannot block the removal.
                    if (dmr.PlayState != Global._enumPlayState.StatePlay)
                    {
                        continue;
                    }

                    // The renderer's current item is its play list at PlayIndex.
                    MediaElement playItem = dmr.PlayList[dmr.PlayIndex];
                    int type = -1;
                    // Maps the item's media type to a folder type. Any other media type keeps -1
                    // and is skipped.
                    switch (playItem.MediaType)
                    {
                        case EMediaType.MEDIATYPE_AUDIO:
                            type = (int)DIRTYPE.SOUND;
                            break;
                        case EMediaType.MEDIATYPE_IMAGE:
                            type = (int)DIRTYPE.IMAGE;
                            break;
                        case EMediaType.MEDIATYPE_VIDEO:
                            type = (int)DIRTYPE.VIDEO;
                            break;
                    }

                    // A match on ItemPath returns true at once. Any exception is logged and gives
                    // false, which lets the removal go ahead.
                    if (!string.IsNullOrEmpty(playItem.ItemPath) && type > -1 && arrayList[type] != null)
                    {
                        foreach (MediaElement item in arrayList[type])
                        {
                            if (playItem.ItemPath.Equals(item.ItemPath))
                            {
                                res = true;
                                return res;
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { Global.DebugLog(ex.ToString()); }
            return res;
        }

        public void CancelDirectoryNotFound(string[] pathArr, DIRTYPE[] enType)
        {
            try
            {
                // Runs the same service and database-build checks as CancelDirectory, but without
                // asking the user.
                ServiceControllerStatus result = DmsManager.Instance.getServiceStatus("QUAVILOR KiesAllShare Service");
                if (result != ServiceControllerStatus.Running)
                {
                    return;
                }

                int curBuildStatus = -1;
                int percent = -1;

                int ret = DmsManager.Instance.send_DMS_MSG_CMD_GET_BUILD_STATUS(out curBuildStatus, out percent);
                if (ret == 0 && curBuildStatus == 0)
                {
                    String msg = Res.CHW_ServerDBUpdating + " " + Res.CMN_Msg_cant_delFolder;
                    WidgetEventAgent.MessageBoxPopup(DLNAWidget.GetMainView(), TypedMessagePanel.MessageType.Information, msg, Res.CMN_Update, MessageBoxOption.OK);
                    return;
                }

                bool bCanceled = false;

                // Each non-empty path that no longer exists on disk is cancelled with the server.
                // Existing folders, including ones with no media, are left shared.
                foreach (string path in pathArr)
                {
                    if (!string.IsNullOrEmpty(path))
                    {
                        if (!Directory.Exists(path))
                        {
                            bCanceled = true;
                            DmsManager.Instance.send_DMS_MSG_CMD_CANCEL_DIR(path);
                        }
                    }
                }

                // The rebuild and update window happen once, and only if at least one path was
                // cancelled.
                if (bCanceled)
                {
                    DmsManager.Instance.send_DMS_MSG_CMD_BUILD_DB();
                    
                    // DBUpdateWindow
                    DLNADBUpdateWindow subWin = new DLNADBUpdateWindow();
                    SubFrame subFrame = new MessageBoxFrame(subWin, Res.CMN_Update);
                    subWin.SubFrameInstance = subFrame;
                    WidgetEventAgent.PopupSubFrame(DLNAWidget.GetMainView(), subFrame, true);
                }
            }
            catch (Exception ex) { Global.DebugLog(ex.ToString()); }
        }

        public void AddDMRListToContextMenu(ItemCollection ic)
        {
            try
            {
                // Fills the submenu at index 1 of the given items with one entry per renderer,
                // clearing it first. If that item is not a MenuItem, the cast gives null and the
                // exception is logged.
                MenuItem defaultToDevice = ic.GetItemAt(1) as MenuItem;
                defaultToDevice.Items.Clear();

                DMRList dmrList = DMRListViewModel.Instance.DMR_LIST;
                if (dmrList.Count > 0)
                {
                    MenuItem mi;
                    foreach (DMRElement dmr in dmrList)
                    {
                        mi = new MenuItem();
                        mi.Header = dmr.NAME;
                        // The renderer is stored as the entry's DataContext, so the click handler
                        // can get it back from the sender.
                        mi.DataContext = dmr;
                        mi.Click += new RoutedEventHandler(AddToDeviceListClick);
                        defaultToDevice.Items.Add(mi);
                    }
                }
            }
            catch (Exception ex) { Global.DebugLog(ex.ToString()); }
        }

        private void AddToDeviceListClick(object sender, RoutedEventArgs e)
        {
            // Sends the current SelectedItems to the renderer attached to the clicked menu entry.
            MenuItem sendToDefaultDevice = sender as MenuItem;
            DMRElement dmr = (DMRElement)sendToDefaultDevice.DataContext;            
            ContentListViewModel.Instance.AddSelectedItemToDMRList(dmr, false, SelectedItems);
        }

        public bool AddDefaultFolder(string folderName)
        {
            // Returns false without scanning when the folder or one of its parents is already
            // shared. Otherwise the result comes from AddSharedFolder.
            if (!IsAddedFolder(folderName))
            {
                return AddSharedFolder(folderName);
            }
            return false;
        }

        public void ResetDirectory(DirectoryElement d)
        {
            // Stops the workers, rebuilds this entry's media list, then restarts them so the new
            // items get their extra metadata.
            KillAddMediaInfoThread();
            d.ResetMediaList();
            StartAddMediaInfoThread();
        }
    }
}
