/*
 * Gathers the shared pieces of the contents-manager view model: holder classes for the inputs of
 * add and delete operations, filter builders that turn dates, folders and keywords into filter
 * strings for the contents table, teardown in OnDispose, the BAT_* action entry points, and the
 * device list and selection state behind AllShareCenter. Each BAT_* method checks its arguments
 * against MyContentsDB, sets an error code on the ActionResponse and passes it to EndBatTest, or
 * hands the work to DelMediaItems. AllShareCenter events change _AllShareDeviceList on the UI
 * dispatcher and raise notifications so bindings reread IsAllShareEnable, IsAllShareModeVisible
 * and AllShareDeviceList. SelectedAllShareDevice and AllShareCenter_CurrentSelectionChanged keep
 * the view model's selection and the center's CurrentSelectedDevice in step without writing the
 * same value back and forth.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using GongSolutions.Wpf.DragDrop;
using Kies.Common.Util;
using Kies.Interface;
using Kies.Interface.AllShare;
using Kies.Interface.Database;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;
using Kies.Interface.Util;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.Plugin.ContentsManagerLib.Properties;
using Kies.UI;
using Kies.UI.Dialogs;

namespace Kies.Plugin.ContentsManagerLib
{
    public abstract partial class ContentsManagerBaseVM : ViewModelBase, IDropTarget, IDragSource, IListBoxController, IDragInfoObject, IShowLoadingAnimation, IViewProperties, IViewInWindowsExplorer
    {
        #region Data for common Playlist

        #region Smart Playlist

        /// <summary>
        /// Bundles the inputs of an add-media operation, and every constructor goes through
        /// InitParameter. The parameterless constructor leaves SelectedFiles and BATResponse null
        /// and sets both strings to string.Empty.
        /// </summary>
        public class AddMediaItemsParameter
        {
            public AddMediaItemsParameter()
            {
                InitParameter(null, false, string.Empty, string.Empty, null);
            }

            public AddMediaItemsParameter(string[] selectedFiles, bool isOnlyMyMediaType, string logpath, string currentPlaylist)
            {
                InitParameter(selectedFiles, isOnlyMyMediaType, logpath, currentPlaylist, null);
            }

            public AddMediaItemsParameter(string[] selectedFiles, bool isOnlyMyMediaType, string logpath, string currentPlaylist, ActionResponse response)
            {
                InitParameter(selectedFiles, isOnlyMyMediaType, logpath, currentPlaylist, response);
            }

            private void InitParameter(string[] selectedFiles, bool isOnlyMyMediaType, string logpath, string currentPlaylist, ActionResponse response)
            {
                this.SelectedFiles = selectedFiles;
                this.IsOnlyMyContentsType = isOnlyMyMediaType;
                this.LogFilePath = logpath;
                this.CurrentPlaylist = currentPlaylist;
                // BATResponse stays null unless the five-argument constructor is used.
                this.BATResponse = response;
            }

            public string[] SelectedFiles { get; set; }
            public bool IsOnlyMyContentsType { get; set; }
            public string LogFilePath { get; set; }
            public string CurrentPlaylist { get; set; }
            public ActionResponse BATResponse { get; set; }
        }

        /// <summary>
        /// Folder variant of AddMediaItemsParameter. It runs the base parameterless constructor
        /// first, so SelectedFiles and BATResponse stay null and LogFilePath stays empty, and
        /// SelectedPath describes the work instead of a file list.
        /// </summary>
        public class AddMediaItemsInFolderParameter : AddMediaItemsParameter
        {
            public AddMediaItemsInFolderParameter(string selectedPath, bool isOnlyMyContentsType, bool isAutoScan, string currentPlaylist)
            {
                this.SelectedPath = selectedPath;
                this.IsOnlyMyContentsType = isOnlyMyContentsType;
                this.IsAutoScan = isAutoScan;
                this.CurrentPlaylist = currentPlaylist;
            }

            public string SelectedPath { get; set; }
            public bool IsAutoScan { get; set; }
        }

        /// <summary>
        /// Carries the file list, log path and response for a delete. Unlike AddMediaItemsParameter
        /// it has no defaulting constructor, so every value comes from the caller.
        /// </summary>
        public class DeleteItemsParameter
        {
            public DeleteItemsParameter(string[] selectedFiles, string logpath, ActionResponse response)
            {
                SelectedFiles = selectedFiles;
                LogFilePath = logpath;
                BATResponse = response;
            }

            public string LogFilePath { get; set; }
            public string[] SelectedFiles { get; set; }
            public ActionResponse BATResponse { get; set; }
        }

        /// <summary>
        /// Base for builders of filter expressions over the database manager's contents. The
        /// helpers return plain strings for the caller to combine, and GetFolderFilter and
        /// GetKeywordFilter return string.Empty when no usable filter exists.
        /// </summary>
        protected abstract class FilterManager
        {
            /// <summary>
            /// GetFolderFilter dereferences this inside its try block, so a null manager is logged
            /// there and produces string.Empty rather than an exception.
            /// </summary>
            public IDBManager HostDBManager { get; set; }

            public FilterManager(IDBManager dbManager)
            {
                HostDBManager = dbManager;
            }

            protected string GetTimeFilter(string columnName, DateTime fromTime, DateTime toTime)
            {
                // Compares raw Ticks values, so the column must hold DateTime.Ticks as a number.
                // The range is half-open (start included, end excluded), so adjacent ranges never
                // overlap. For a one-day range the result reads "col >= a AND col < b" with b - a
                // = 864000000000 ticks.
                return string.Format("{2} >= {0} AND {2} < {1}", fromTime.Ticks, toTime.Ticks, columnName);
            }

            protected string GetFolderFilter(string path)
            {
                string target = string.Empty;
                try
                {
                    // File.GetAttributes throws for a path that does not exist, which lands in the
                    // catch and returns string.Empty.
                    FileAttributes attr = File.GetAttributes(path);
                    // A directory path is used as is, and a file path is reduced to its containing
                    // folder, so C:\A\b.mp3 targets C:\A.
                    if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
                    {
                        target = path;
                    }
                    else
                    {
                        target = Path.GetDirectoryName(path);
                    }

                    DirectoryInfo dir = new DirectoryInfo(target);
                    // Only immediate subfolders are listed. Excluding each of them also excludes
                    // everything nested deeper, because every deeper path begins with one of them.
                    DirectoryInfo[] dirInfos = dir.GetDirectories();

                    // Starts from every path under target, and the loop then removes subfolder
                    // contents, leaving only files directly inside target. For C:\A with a
                    // subfolder C:\A\X the result is FilePath LIKE 'C:\A\*' AND FilePath NOT LIKE
                    // 'C:\A\X\*', with each path first passed through
                    // MakeArgumentForLikeStatement.
                    string basicFilter = string.Format("FilePath LIKE '{0}\\*'", HostDBManager.MakeArgumentForLikeStatement(target));
                    StringBuilder folderFilter = new StringBuilder(basicFilter);
                    foreach (DirectoryInfo info in dirInfos)
                    {
                        folderFilter.Append(" AND ");
                        folderFilter.AppendFormat("FilePath NOT LIKE '{0}\\*'", HostDBManager.MakeArgumentForLikeStatement(info.FullName));
                    }

                    return folderFilter.ToString();
                }
                catch (Exception e)
                {
                    // Any failure, from a missing path to a denied directory listing, is logged
                    // and reported as an empty filter instead of being thrown.
                    KiesLogger.OutputDebugString(e.ToString());
                    return string.Empty;
                }
            }

            protected string GetKeywordFilter(string keyword)
            {
                if (string.IsNullOrEmpty(keyword))
                {
                    return string.Empty;
                }
                // Single quotes are doubled so the keyword stays inside the quoted literal: it's
                // becomes Keyword = 'it''s'. A null or empty keyword yields no filter at all.
                return string.Format("Keyword = '{0}'", keyword.Replace("'", "''"));
            }
        }

        /// <summary>
        /// Adds calendar-bucket filters. Each Get*Filter pair accepts a DateTime or a string, and
        /// the string form parses the value and passes it to the DateTime form through
        /// GetFilterAfterParse.
        /// </summary>
        protected abstract class GroupFilterManager : FilterManager
        {
            public GroupFilterManager(IDBManager dbManager) : base(dbManager)
            {
            }

            private string GetFilterAfterParse(string condition, string columnName, Func<DateTime, string, string> filterFunc)
            {
                string target = string.Empty;
                DateTime time;
                // TryParse follows the current culture, so which strings are accepted depends on
                // the machine's settings. An unparseable string makes the method return
                // string.Empty instead of throwing.
                bool bParseResult = DateTime.TryParse(condition, out time);
                if (bParseResult)
                {
                    DateTime dtTime = time;
                    target = filterFunc(dtTime, columnName);
                }
                return target;
            }

            protected string GetYearFilter(DateTime condition, string columnName)
            {
                DateTime dtTime = condition;
                // Truncates to midnight on the first of January and spans exactly one year, so any
                // moment in year Y maps to the range from 1 January Y up to, but not including, 1
                // January Y+1.
                DateTime fromTime = new DateTime(dtTime.Year, 1, 1, 0, 0, 0, 0);
                DateTime toTime = fromTime.AddYears(1);
                return GetTimeFilter(columnName, fromTime, toTime);
            }

            protected string GetYearFilter(string condition, string columnName)
            {
                // A bare year string Y becomes Y-1-1 so that it parses as a date. The DateTime
                // overload then keeps only the year.
                string newCondition = string.Format("{0}-1-1", condition);
                return GetFilterAfterParse(newCondition, columnName, GetYearFilter);
            }

            protected string GetMonthFilter(DateTime condition, string columnName)
            {
                DateTime dtTime = condition;
                // Drops the day and the time, so any moment in March maps to the range from the
                // first of March up to, but not including, the first of April. AddMonths also
                // carries December over into January of the next year.
                DateTime fromTime = new DateTime(dtTime.Year, dtTime.Month, 1, 0, 0, 0, 0);
                DateTime toTime = fromTime.AddMonths(1);
                return GetTimeFilter(columnName, fromTime, toTime);
            }

            protected string GetMonthFilter(string condition, string columnName)
            {
                return GetFilterAfterParse(condition, columnName, GetMonthFilter);
            }

            protected string GetDayFilter(DateTime condition, string columnName)
            {
                DateTime dtTime = condition;
                // Keeps only the calendar day, covering midnight up to the next midnight.
                DateTime fromTime = new DateTime(dtTime.Year, dtTime.Month, dtTime.Day, 0, 0, 0, 0);
                DateTime toTime = fromTime.AddDays(1);
                return GetTimeFilter(columnName, fromTime, toTime);
            }

            protected string GetDayFilter(string condition, string columnName)
            {
                return GetFilterAfterParse(condition, columnName, GetDayFilter);
            }
        }
        #endregion Smart Playlist

        #endregion Data for common Playlist

        #region IDragInfoObject Members

        public class DeviceConnectionInfoWithPlaylist
        {
            public IDeviceConnectionInfo DeviceConnectionInfo { get; set; }
            public string PlaylistName { get; set; }
            public DeviceConnectionInfoWithPlaylist(IDeviceConnectionInfo deviceConnectionInfo, string playlistName)
            {
                DeviceConnectionInfo = deviceConnectionInfo;
                PlaylistName = playlistName;
            }
        }
        #endregion

        /// <summary>
        /// Null is the first member, so a default-initialized ManagerType is Null.
        /// </summary>
        protected enum ManagerType
        {
            Null,
            Photo,
            Video,
            Music,
            Podcast
        }

        /// <summary>
        /// Device와의 Performance type을 정의함.
        /// </summary>
        public enum PerformanceType
        {
            Unknown,    //!< 현재 상태를 모름
            PC2Device,  //!< 현재 상태는 PC에서 Device로 파일 전송
            Device2PC,	//!< 현재 상태는 Device에서 PC로 파일 전송
            Delete      //!< 현재 상태는 Device에서 파일 삭제
        }
        /// <summary>
        /// Static, so this flag is shared by every instance of every derived view model rather than
        /// held per view.
        /// </summary>
        private static bool _isContentsViewMode = false;
        /// <summary>
        /// Also static, so every instance sees and changes the same value.
        /// </summary>
        private static bool _isAutoScanDlgOpened = false;

        #region AllShare

        /// <summary>
        /// Public and static, so all instances and any outside code read and write one shared
        /// count.
        /// </summary>
        public static int nSuccessCount = 0;
        #endregion AllShare

        /// <summary>
        /// Detaches the handlers this view model attached to context menus, tables and plugin-host
        /// events, and stops the tooltip timer. When the items table has no rows, it also empties
        /// the thumbnail cache folder that matches the table name. References are cleared only
        /// after that, because the cleanup reads ItemsTable and Plugin.
        /// </summary>
        protected override void OnDispose()
        {
            if (_smartPlaylistContextMenu != null)
            {
                // An event source holds a reference to each subscriber, so unsubscribing lets this
                // instance be collected and stops it from being called after disposal.
                _smartPlaylistContextMenu.Opened -= PlaylistContextMenu_Opened;
                _smartPlaylistContextMenu = null;
            }
            if (_autoPlaylistContextMenu != null)
            {
                _autoPlaylistContextMenu.Opened -= PlaylistContextMenu_Opened;
                _autoPlaylistContextMenu = null;
            }
            if (_userPlaylistContextMenu != null)
            {
                _userPlaylistContextMenu.Opened -= PlaylistContextMenu_Opened;
                _userPlaylistContextMenu = null;
            }

            if (_ThumbnailTooltipTimer != null)
            {
                _ThumbnailTooltipTimer.Stop();
                _ThumbnailTooltipTimer = null;
            }

            if (bgwSearch != null)
            {
                bgwSearch = null;
            }

            if (PlaylistTable != null)
            {
                PlaylistTable.RowChanged -= PlaylistTable_RowChanged;
                PlaylistTable.RowDeleted -= PlaylistTable_RowDeleted;
            }
            // Plugin is nulled at the end of this method, so these unsubscriptions must run before
            // that.
            if (this.Plugin != null)
            {
                this.Plugin.PluginHost.OnSplashWindowClosed -= PluginHost_OnSplashWindowClosed;
                this.Plugin.PluginHost.DeviceCenter.OnDeviceConnected -= DeviceCenter_OnDeviceConnected;
                this.Plugin.PluginHost.DeviceCenter.OnDeviceDisconnected -= DeviceCenter_OnDeviceDisconnected;
            }
            if (ItemsTable != null)
            {
                ItemsTable.RowChanged -= ItemsTable_RowChanged;
                // Cached thumbnails are deleted only when the table is empty. A table with rows
                // keeps its cache.
                if (ItemsTable.Rows.Count == 0)
                {
                    try
                    {
                        string deletePath = string.Empty;
                        if (ItemsTable.TableName == "Music")
                        {
                            // Each media table name maps to its own thumbnail subfolder under the
                            // user's Personal folder. Any other table name leaves deletePath
                            // empty, and the check below skips deletion.
                            deletePath = string.Format(@"{0}\Quavilor\Kies\thumbnail\music", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                        }
                        else if (ItemsTable.TableName == "Photo")
                        {
                            deletePath = string.Format(@"{0}\Quavilor\Kies\thumbnail\photo", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                        }
                        else if (ItemsTable.TableName == "Video")
                        {
                            deletePath = string.Format(@"{0}\Quavilor\Kies\thumbnail\video", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                        }

                        if (ItemsTable.TableName == "Music" || ItemsTable.TableName == "Photo" || ItemsTable.TableName == "Video")
                        {
                            if (System.IO.Directory.Exists(deletePath))
                            {
                                // GetFiles lists only top-level files, so subfolders of the cache
                                // are left in place.
                                string[] delfileNames = System.IO.Directory.GetFiles(deletePath);
                                try
                                {
                                    foreach (string delfileName in delfileNames)
                                    {
                                        // Resetting the attributes to Normal first lets read-only
                                        // files be deleted, since File.Delete throws on them.
                                        System.IO.File.SetAttributes(delfileName, System.IO.FileAttributes.Normal);
                                        System.IO.File.Delete(delfileName);
                                    }
                                }
                                catch (Exception e)
                                {
                                    // One failing file ends the loop and leaves the remaining
                                    // files in place. The error is only logged.
                                    KiesLogger.Log(e.ToString());
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        KiesLogger.Log(e.ToString());
                    }
                }
            }
            // Clearing these last leaves the base OnDispose with no links back to the database,
            // the table or the plugin.
            MyContentsDB = null;
            ItemsTable = null;
            Plugin = null;
            base.OnDispose();
        }

        #region Action interface

        /// <summary>
        /// Adds one library file to an existing user playlist. The checks run in this order: null
        /// response, empty arguments, missing playlist, file not in the library. The first check
        /// that fails sets its error code and ends the test.
        /// </summary>
        public void BAT_AddToList(string listName, string filePath, ActionResponse response)
        {
            if (response == null)
            {
                // With no response object there is nowhere to write an error code, so the test is
                // ended with null.
                EndBatTest(null);
                return;
            }

            if (string.IsNullOrEmpty(listName) || string.IsNullOrEmpty(filePath))
            {
                response.Parameter.ErrorCode = BATErrorCode.InvalidParameter;
                EndBatTest(response);
                return;
            }

            if (!UserListExist(MyContentsDB, listName))
            {
                response.Parameter.ErrorCode = BATErrorCode.NoPlaylist;
                EndBatTest(response);
                return;
            }
            // Rows.Find searches by the table's primary key, so ContentsDataTable must be keyed on
            // the file path. A path that is not in the library gives FileNotFound.
            DataRow playListDataRow = MyContentsDB.ContentsDataTable.Rows.Find(filePath);
            if (playListDataRow == null)
            {
                response.Parameter.ErrorCode = BATErrorCode.FileNotFound;
                EndBatTest(response);
                return;
            }

            // Success or Fail follows AddToPlaylist's return value directly.
            bool bResult = MyContentsDB.AddToPlaylist(listName, filePath);

            response.Parameter.ErrorCode = bResult ? BATErrorCode.Success : BATErrorCode.Fail;
            EndBatTest(response);
        }

        /// <summary>
        /// Adds every library row to the named playlist. File paths come from all rows of
        /// ContentsDataTable, not from the filtered DefaultView that GetAllFilePaths reads.
        /// </summary>
        public void BAT_AddAllToList(string listName, ActionResponse response)
        {
            if (response == null)
            {
                EndBatTest(null);
                return;
            }

            if (string.IsNullOrEmpty(listName))
            {
                response.Parameter.ErrorCode = BATErrorCode.InvalidParameter;
                EndBatTest(response);
                return;
            }

            // An empty library is reported as Fail before the playlist is checked.
            if (MyContentsDB.ContentsDataTable == null ||
                MyContentsDB.ContentsDataTable.Rows == null ||
                MyContentsDB.ContentsDataTable.Rows.Count == 0)
            {
                response.Parameter.ErrorCode = BATErrorCode.Fail;
                EndBatTest(response);
                return;
            }

            if (!UserListExist(MyContentsDB, listName))
            {
                response.Parameter.ErrorCode = BATErrorCode.NoPlaylist;
                EndBatTest(response);
                return;
            }

            // AddUserList(false, listName) must return true before any items are added.
            if (AddUserList(false, listName))
            {
                int i = 0;
                // The array is sized from Rows.Count and filled in enumeration order, so it lines
                // up one-to-one with the rows.
                string[] selectedItems = new string[MyContentsDB.ContentsDataTable.Rows.Count];
                foreach (DataRow eachRow in MyContentsDB.ContentsDataTable.Rows)
                {
                    selectedItems[i] = eachRow["FilePath"].ToString();
                    i++;
                }
                bool bResult = AddLibraryItemsToPlaylist(listName, selectedItems, false);
                // A failed add is reported here as NoPlaylist rather than Fail.
                response.Parameter.ErrorCode = bResult ? BATErrorCode.Success : BATErrorCode.NoPlaylist;

                EndBatTest(response);
            }
        }

        /// <summary>
        /// Removes a user playlist by name after the same null, empty and existence checks as the
        /// other playlist actions. The error code is Success or Fail, taken from DeletePlaylist.
        /// </summary>
        public void BAT_DeleteList(string listName, ActionResponse response)
        {
            if (response == null)
            {
                EndBatTest(null);
                return;
            }

            if (string.IsNullOrEmpty(listName))
            {
                response.Parameter.ErrorCode = BATErrorCode.InvalidParameter;
                EndBatTest(response);
                return;
            }

            if (!UserListExist(MyContentsDB, listName))
            {
                response.Parameter.ErrorCode = BATErrorCode.NoPlaylist;
                EndBatTest(response);
                return;
            }

            bool bResult = MyContentsDB.DeletePlaylist(listName);
            response.Parameter.ErrorCode = bResult ? BATErrorCode.Success : BATErrorCode.Fail;
            EndBatTest(response);
        }

        /// <summary>
        /// Deletes the files named in the request by passing them, with the request's log path and
        /// the response, to DelMediaItems.
        /// </summary>
        public void BAT_Delete(ActionRequest request, ActionResponse response)
        {
            if (response == null)
            {
                EndBatTest(null);
                return;
            }

            string[] selectFilePaths = null;

            // FileList takes precedence, and the single File value is used only when FileList is
            // null or empty. Three paths in FileList give a three-element array in the list's
            // order.
            if (request.Parameter.FileList != null &&
                request.Parameter.FileList.Count > 0)
            {
                selectFilePaths = new string[request.Parameter.FileList.Count];
                int i = 0;
                foreach (string each in request.Parameter.FileList)
                {
                    selectFilePaths[i] = each;
                    i++;
                }
            }
            else if (!string.IsNullOrEmpty(request.Parameter.File))
            {
                selectFilePaths = new string[1];
                selectFilePaths[0] = request.Parameter.File;
            }

            if (selectFilePaths != null && selectFilePaths.Length > 0)
            {
                DelMediaItems(selectFilePaths, request.Parameter.LogFilePath, response);
            }
        }
        
        /// <summary>
        /// Deletes whatever GetAllFilePaths returns, which is the rows visible through the table's
        /// DefaultView, not necessarily the whole table.
        /// </summary>
        public void BAT_DeleteAll(ActionRequest request, ActionResponse response)
        {
            string[] selectedItems = null;

            selectedItems = GetAllFilePaths();

            DelMediaItems(selectedItems, request.Parameter.LogFilePath, response);
        }
        #endregion Action interface

        /// <summary>
        /// Reads FilePath from each row of DefaultView, so an active RowFilter or sort on that view
        /// limits and orders the result. An empty view gives a zero-length array.
        /// </summary>
        public string[] GetAllFilePaths()
        {
            string[] selectedItems = new string[MyContentsDB.ContentsDataTable.DefaultView.Count];

            int i = 0;
            foreach (DataRowView eachRowView in MyContentsDB.ContentsDataTable.DefaultView)
            {
                selectedItems[i] = eachRowView.Row["FilePath"].ToString();
                i++;
            }
            return selectedItems;
        }

        #region All Share Manager

        public Visibility AllShareVisibility
        {
            get
            {
                return _allShareVisibility;
            }

            set
            {
                _allShareVisibility = value;
                OnPropertyChanged("AllShareVisibility");
            }
        }

        /// <summary>
        /// The getter reads live state from AllShareCenter and returns false when there is no
        /// center. The setter's visible effect is the change notification, which makes bindings
        /// call the getter again.
        /// </summary>
        public bool IsAllShareEnable
        {
            get
            {
                if (Plugin.PluginHost.AllShareCenter == null)
                {
                    return false;
                }
                return Plugin.PluginHost.AllShareCenter.IsContainDevice;
            }
            set
            {
                _isAllShareEnable = value;
                OnPropertyChanged("IsAllShareEnable");
            }
        }

        /// <summary>
        /// Runs on whatever thread AllShareCenter raises the event from, so changes to the bound
        /// collection are marshalled to the UI dispatcher with a blocking Invoke.
        /// </summary>
        private void AllShareCenter_DeviceChanged(DeviceChangedType type, IAllShareDevice device)
        {
            if (DeviceChangedType.Connected == type)
            {
                Application.Current.Dispatcher.Invoke(() => {
                                                                  // A connect event for a device whose DeviceID and
                                                                  // ModelName are already in the list is ignored, so
                                                                  // repeated connects do not create duplicates.
                                                                  if (CheckSameAllShareDevice(device) == false)
                                                                  {
                                                                      _AllShareDeviceList.Add(device);
                                                                  }
                                                              });
            }
            else if (DeviceChangedType.Disconnected == type)
            {
                // Disconnects are matched by reference, not by DeviceID and ModelName, so the
                // event must pass the same object that was added.
                IAllShareDevice remDevice = null;
                foreach (IAllShareDevice each in AllShareDeviceList)
                {
                    if (each == device)
                    {
                        remDevice = each;
                        break;
                    }
                }
                if (remDevice != null)
                {
                    Application.Current.Dispatcher.Invoke(() => _AllShareDeviceList.Remove(remDevice));
                }
            }
            // These notifications are raised for both event types, even when the list did not
            // change.
            OnPropertyChanged("IsAllShareEnable");
            OnPropertyChanged("IsAllShareModeVisible");
            OnPropertyChanged("AllShareDeviceList");
        }

        /// <summary>
        /// Clears the list, then rebuilds it through RefreshAllShareDeviceList before notifying
        /// bindings.
        /// </summary>
        private void AllShareCenter_DeviceLiseCleared()
        {
            if (AllShareDeviceList != null)
            {
                AllShareDeviceList.Clear();
            }
            RefreshAllShareDeviceList();
            OnPropertyChanged("AllShareDeviceList");
        }

        /// <summary>
        /// Two entries count as the same device when both DeviceID and ModelName are equal. A list
        /// that has not been created yet holds nothing, so the result is false.
        /// </summary>
        private bool CheckSameAllShareDevice(IAllShareDevice device)
        {
            if (_AllShareDeviceList == null)
            {
                return false;
            }
            foreach (IAllShareDevice each in _AllShareDeviceList)
            {
                if (each.DeviceID == device.DeviceID && each.ModelName == device.ModelName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies the center's selection onto the UI thread. The center already holds newDevice, so
        /// the setter below sees no difference and does not write it back.
        /// </summary>
        public virtual void AllShareCenter_CurrentSelectionChanged(IAllShareDevice oldDevice, IAllShareDevice newDevice)
        {
            Application.Current.Dispatcher.Invoke(() => SelectedAllShareDevice = newDevice);
        }
        

        public IAllShareDevice SelectedAllShareDevice
        {
            get
            {
                return _selectedAllShareDevice;
            }
            set
            {
                // Setting the current value again does nothing and raises no notification.
                if (_selectedAllShareDevice == value)
                {
                    return;
                }

                // The center is updated only when its selection differs. This stops a change that
                // arrived through AllShareCenter_CurrentSelectionChanged from being pushed back to
                // the center.
                if (_allShareCenter != null
                    && _selectedAllShareDevice != value
                    && _allShareCenter.CurrentSelectedDevice != value)
                {
                    _allShareCenter.CurrentSelectedDevice = value;
                }
                _selectedAllShareDevice = value;
                OnPropertyChanged("SelectedAllShareDevice");
            }
        }
        /// <summary>
        /// Created lazily on first read, so the getter never returns null, even before any device
        /// connects. The setter replaces the whole collection and notifies.
        /// </summary>
        public ObservableCollection<IAllShareDevice> AllShareDeviceList
        {
            get
            {
                if (_AllShareDeviceList == null)
                {
                    _AllShareDeviceList = new ObservableCollection<IAllShareDevice>();
                }
                return _AllShareDeviceList;
            }
            set
            {
                _AllShareDeviceList = value;
                OnPropertyChanged("AllShareDeviceList");
            }
        }
        /// <summary>
        /// Visible once the center reports one or more connected devices, otherwise Collapsed.
        /// </summary>
        public Visibility IsAllShareModeVisible
        {
            get
            {
                if (Plugin.PluginHost.AllShareCenter.ConnectedDeviceList != null &&
                    Plugin.PluginHost.AllShareCenter.ConnectedDeviceList.Count >= 1)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Returns true when playback of nextFilePath may go ahead. That happens at once if no
        /// device is selected or the device is stopped or in an unknown state, and otherwise only
        /// after the user confirms a change of media category. For example, moving a device from a
        /// video to a photo shows a Yes/No prompt and No returns false, while moving between two
        /// music files asks nothing.
        /// </summary>
        public bool AskAllShareMediaChangeNPlay(string nextFilePath)
        {
            if (Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice == null
                || Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice.PlayState == AllShareState.STOPPED
                || Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice.PlayState == AllShareState.UNKNOWN)
            {
                return true;
            }

            string curFilePath = Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice.CurrentMediaPath;
            string curMediaTypeString = GetMediaTypeString(curFilePath);
            string nxtMediaTypeString = GetMediaTypeString(nextFilePath);

            // The prompt appears only when the two category labels differ.
            if (!string.IsNullOrEmpty(nxtMediaTypeString) && nxtMediaTypeString != curMediaTypeString)
            {
                // Trailing NUL characters are trimmed from ModelName before it is placed in the
                // message.
                String strMessage = String.Format(Res.MSG_CurrentlyPlaytoOther, Plugin.PluginHost.AllShareCenter.CurrentSelectedDevice.ModelName.TrimEnd(new char[] { '\0' }), curMediaTypeString, nxtMediaTypeString);
                MessageBoxResult resultConformDlg = KiesMessageBox.Show(strMessage, Res.MSG_CheckPlaybackPlayto, MessageBoxButton.YesNo);
                if (resultConformDlg == MessageBoxResult.Yes)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Maps a file's media-type flags to a localized category label, testing audio, then video,
        /// then photo. A value with both the audio and video flags therefore reads as music, and a
        /// file with none of the three flags also falls back to the music label.
        /// </summary>
        private string GetMediaTypeString(string filepath)
        {
            EMediaType curMediatype = Plugin.PluginHost.FileFormatManager.RetrieveFileMediaType(filepath);
            string curMediaTypeString = Res.MNU_Music;
            if ((curMediatype & EMediaType.MT_AUDIO) == EMediaType.MT_AUDIO)
            {
                curMediaTypeString = Res.MNU_Music;
            }
            else if ((curMediatype & EMediaType.MT_VIDEO) == EMediaType.MT_VIDEO)
            {
                curMediaTypeString = Res.MNU_Video;
            }
            else if ((curMediatype & EMediaType.MT_PHOTO) == EMediaType.MT_PHOTO)
            {
                curMediaTypeString = Res.MNU_Photo;
            }
            return curMediaTypeString;
        }

        #endregion All Share Manager

        #region Nested type: CurrentAction

        private enum CurrentAction
        {
            Create,
            Ready,
            Cancel,
            Finish,
            Initial
        }

        #endregion

        #region Nested type: CurrentState

        private enum CurrentState
        {
            Sending,
            Receive,
            Initial
        }

        #endregion

        #region Nested type: FileSizeUnit

        /// <summary>
        /// Backed by byte, with members in ascending order of unit size from B up to YB.
        /// </summary>
        private enum FileSizeUnit : byte
        {
            B, //!< Byte
            KB, //!< Kilo Byte
            MB, //!< Mega Byte
            GB, //!< Giga Byte
            TB, //!< Tera Byte
            PB, //!< Peta Byte
            EB, //!< Exa Byte
            ZB, //!< Zetta Byte
            YB //!< Yotta Byte
        }

        #endregion
    }
}
