/*
 * Saves and restores the burn list as XML-serialized FileItem trees, and replays a restored or
 * detected tree into the data or audio burner helper. It also holds the checks that decide whether
 * a path may be added: existence, system attributes, DRM, audio extension, name length, folder
 * access, attached-device drives and duplicate names. It also has the size and time conversion
 * helpers. Adding runs as a chain: AddFileDialog collects paths, AddFilesThread opens an
 * AddFileWindow that calls AddItemDispatch for each path, and that method runs AddFile or
 * AddFolder on the UI dispatcher. Those methods record outcomes in the shared addFile and
 * errorFile lists, which PopUpErrorResult shows and then clears. The active _burnMode and the
 * folder being viewed, _CurrentItem, are shared state read by most methods here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using CalleVex.UI.Events;
using CalleVex.Media;
using CalleVex.Media.MetaData;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Media;
using System.IO;

using CDBurnData;

namespace CalleVex.Widget.CDBurn
{
    /// <summary>
    /// CDBurnMainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CDBurnMainWindow : UserControl, INotifyPropertyChanged
    {
        #region MessageBox Popup
        /// <summary>
        /// Shows a Yes/No dialog titled with the widget title, moves keyboard focus back to the
        /// file list view, then hands back the user's choice.
        /// </summary>
        private MessageBoxResult MessageBoxPopupSayYes(
            CalleVex.UI.Dialogs.TypedMessagePanel.MessageType msgType, string msg)
        {
            MessageBoxResult res = WidgetEventAgent.MessageBoxPopup(
                this,
                msgType,
                msg,
                Res.CDB_MainTitle,
                CalleVex.UI.Dialogs.MessageBoxOption.YesNo);

            ui_listviewFileList.Focus();
            return res;
        }
        #endregion
        #region SubMenus
        /// <summary>
        /// Writes the tree for the given mode to strPath as XML: DATADVD serializes
        /// _FileSystemForData, any other mode serializes _FileSystemForAudio. File.Create replaces
        /// an existing file. Any failure while creating or writing is logged and gives false.
        /// </summary>
        private bool SaveList(string strPath, BurnMode mode)
        {
            bool result = true;
            FileStream stream = null;
            try
            {
                stream = File.Create(strPath);

                if (mode == BurnMode.DATADVD)
                {
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(FileItem));
                    serializer.Serialize(stream, _FileSystemForData);
                }
                else
                {
                    System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(FileItem));
                    serializer.Serialize(stream, _FileSystemForAudio);
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                result = false;
                WriteError(ex);
            }
            catch (Exception ex)
            {
                result = false;
                WriteError(ex);
            }
            finally
            {
                // The stream is still null when File.Create itself threw, so only a stream that
                // was actually opened is closed.
                if (stream != null)
                {
                    stream.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Deletes the saved list file and ignores mode. Failures are logged and swallowed, so the
        /// result is true whether or not the file was removed.
        /// </summary>
        private bool RemoveSavedList(string strPath, BurnMode mode)
        {
            try
            {
                File.Delete(strPath);
            }
            catch (UnauthorizedAccessException ex)
            {
                WriteError(ex);
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
            return true;
        }

        /// <summary>
        /// Replaces the tree for the given mode with the one read from strPath. A missing file, or
        /// a read or parse error, which is only logged, leaves the current field as it was, because
        /// the assignment never runs.
        /// </summary>
        private void LoadList(string strPath, BurnMode mode)
        {
            if (File.Exists(strPath))
            {
                FileStream stream = null;

                try
                {
                    stream = File.OpenRead(strPath);
                    System.Xml.Serialization.XmlSerializer deserializer = new System.Xml.Serialization.XmlSerializer(typeof(FileItem));

                    if (mode == BurnMode.DATADVD)
                    {
                        _FileSystemForData = (FileItem)deserializer.Deserialize(stream);

                        // The freshly deserialized root goes through SetParentEntirely before any
                        // other code uses the tree.
                        SetParentEntirely(_FileSystemForData);
                    }
                    else
                    {
                        _FileSystemForAudio = (FileItem)deserializer.Deserialize(stream);

                        SetParentEntirely(_FileSystemForAudio);
                    }

                }
                catch (Exception ex)
                {
                    WriteError(ex);
                }
                finally
                {
                    if (stream != null)
                    {
                        stream.Close();
                    }
                }

            }
        }

        /// <summary>
        /// Same overwrite, logging and false-on-failure rules as the mode-based SaveList, but it
        /// serializes whatever FileItem it is given.
        /// </summary>
        private bool SaveList(string strPath, FileItem item)
        {
            bool result = true;
            FileStream stream = null;
            try
            {
                stream = File.Create(strPath);

                System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(FileItem));
                serializer.Serialize(stream, item);
            }
            catch (UnauthorizedAccessException ex)
            {
                result = false;
                WriteError(ex);
            }
            catch (Exception ex)
            {
                result = false;
                WriteError(ex);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the deserialized tree, or null when the file is missing or cannot be read or
        /// parsed. Unlike the mode-based overload, it sets no field and does not run
        /// SetParentEntirely.
        /// </summary>
        private FileItem LoadList(string strPath)
        {
            FileItem newFile = null;

            if (!File.Exists(strPath))
            {
                return null;
            }

            FileStream stream = null;

            try
            {
                stream = File.OpenRead(strPath);
                System.Xml.Serialization.XmlSerializer deserializer = new System.Xml.Serialization.XmlSerializer(typeof(FileItem));

                newFile = (FileItem)deserializer.Deserialize(stream);
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
            return newFile;
        }

        /// <summary>
        /// Replays fileitem's children into m_dataBurnerHelper, depth first. Folders are created
        /// and then descended into, and files are added. The parent argument is not read; each
        /// recursion passes fileitem on as the next parent. Example: folder A holding folder B,
        /// which holds c.txt, produces CreateFolder(A, B) and then AddFile(B, c.txt).
        /// </summary>
        public void AddSubItem(FileItem parent, FileItem fileitem)
        {
            foreach (FileItem item in fileitem.FileList)
            {
                // The parent link is set before the ".." test, so even the move-up entry is
                // relinked to fileitem.
                item.SetParent(fileitem);
                if (item.Name.Equals(".."))
                    continue;

                if (item.IsDirectory)
                {
                    m_dataBurnerHelper.CreateFolder(fileitem, item);
                    AddSubItem(fileitem, item);
                }
                else
                {
                    m_dataBurnerHelper.AddFile(fileitem, item);
                }
            }
        }

        /// <summary>
        /// Replays a restored tree into the burner helper; the branch follows _burnMode, not the
        /// mode argument. Data mode puts each top-level item under _CurrentItem and recurses into
        /// folders through AddSubItem. Audio mode passes each top-level item to AddTrack and does
        /// not walk children here.
        /// </summary>
        private void AddListFromDesialize(BurnMode mode)
        {
            if (_burnMode == BurnMode.DATADVD)
            {
                foreach (FileItem item in _FileSystemForData.FileList)
                {
                    if (item.IsDirectory)
                    {
                        m_dataBurnerHelper.CreateFolder(_CurrentItem, item);
                        AddSubItem(_CurrentItem, item);
                    }
                    else
                    {
                        m_dataBurnerHelper.AddFile(_CurrentItem, item);
                    }

                }
            }
            else
            {
                foreach (FileItem item in _FileSystemForAudio.FileList)
                {
                    m_audioBurnerHelper.AddTrack(item);
                }
            }
        }

        /// <summary>
        /// Re-adds only the direct children of _item through the deserialize add paths. Each child
        /// is linked to _item first, and move-up entries are skipped.
        /// </summary>
        private void AddListFromDetectedList(FileItem _item)
        {
            foreach (FileItem item in _item.FileList)
            {
                // 옮겨진 파일과 폴더는 parent를 지정한다.
                item.SetParent(_item);
                if (!item.IsMoveUp)
                {
                    if (item.IsDirectory)
                    {
                        AddFolderForDeserial(item);
                    }
                    else
                    {
                        AddFileForDeserial(item);
                    }
                }

            }
        }

        /// <summary>
        /// Does nothing unless mode matches the active _burnMode. Data mode skips move-up entries.
        /// Audio mode routes every top-level item by IsDirectory, with no move-up filter.
        /// </summary>
        private void AddListFromDetected(BurnMode mode)
        {
            if (_burnMode == mode)
            {
                if (_burnMode == BurnMode.DATADVD)
                {
                    foreach (FileItem item in _FileSystemForData.FileList)
                    {
                        if (item.IsMoveUp)
                            continue;

                        if (item.IsDirectory)
                        {
                            AddFolderForDeserial(item);
                        }
                        else
                        {
                            AddFileForDeserial(item);
                        }
                    }
                }
                else
                {
                    foreach (FileItem item in _FileSystemForAudio.FileList)
                    {
                        if (item.IsDirectory)
                        {
                            AddFolderForDeserial(item);
                        }
                        else
                        {
                            AddFileForDeserial(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prunes, in place, entries whose source no longer exists on disk. A missing folder is
        /// removed with everything under it, an existing folder is checked recursively, and a
        /// missing file is removed. Move-up folders are kept and not descended into. The method
        /// always returns true.
        /// </summary>
        private bool ValidateList(FileItem item)
        {
            int iCount = item.FileList.Count;
            // Walking from the last index down lets RemoveAt run without shifting entries not yet
            // visited. Example: for [a, b, c] with b missing, idx 2 keeps c, idx 1 removes b and
            // idx 0 keeps a.
            for (int idx = iCount - 1; idx >= 0; idx--)
            {
                FileItem temp = item.FileList[idx] as FileItem;

                if (temp.IsDirectory)
                {
                    if (temp.IsMoveUp)
                        continue;

                    if (Directory.Exists(temp.FullSourcePath))
                    {
                        ValidateList(temp);
                    }
                    else
                    {
                        item.FileList.RemoveAt(idx);
                    }
                }
                else
                {
                    if (!File.Exists(temp.FullSourcePath))
                    {
                        item.FileList.RemoveAt(idx);
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// lbValue / 1024 is long division done before the double conversion, so the remainder is
        /// dropped. Example: 3000 gives 2, then 2 * 2048 = 4096. Zero or negative input gives 0.
        /// </summary>
        private long ConvertLB2Kb(long lbValue)
        {
            if (lbValue > 0)
            {
                double img = (lbValue / 1024);
                return (long)(img * 2048);
            }
            return 0;
        }

        /// <summary>
        /// Divides by 1024 and truncates toward zero, so 1536 gives 1. Non-positive input gives 0.
        /// </summary>
        private long ConvertByteToKByte(double lbValue)
        {
            if (lbValue > 0)
            {
                long iKByte = (long)(lbValue / 1024);
                return iKByte;
            }
            return 0;
        }

        /// <summary>
        /// Multiplies by 1024 and truncates, so 1.5 gives 1536. Non-positive input gives 0.
        /// </summary>
        private long ConvertKByteToByte(double kbValue)
        {
            if (kbValue > 0)
            {
                long iByte = (long)(kbValue * 1024);
                return iByte;
            }
            return 0;
        }

        /// <summary>
        /// Multiplies by 153700 and truncates, so 2 gives 307400. Non-positive input gives 0.
        /// </summary>
        private long ConvertByteToSeconds(double byteValue)
        {
            if (byteValue > 0)
            {
                long seconds = (long)(byteValue * 153700);
                return seconds;
            }
            return 0;
        }

        /// <summary>
        /// Divides by the same 153700 factor and truncates, so 307400 gives 2 and 153699 gives 0.
        /// </summary>
        private long ConvertKByteToSeconds(double byteValue)
        {
            if (byteValue > 0)
            {
                long seconds = (long)(byteValue / 153700);
                return seconds;
            }
            return 0;
        }

        /// <summary>
        /// Converts to bytes through ConvertKByteToByte, then does two long divisions, by 153700
        /// and by 60. Example: 9000 gives 9216000, then 59, then 0. The first whole minute appears
        /// at 153700 * 60 = 9222000 bytes.
        /// </summary>
        private long ConvertKByteToMinutes(double byteValue)
        {
            if (byteValue > 0)
            {
                long minutes = ConvertKByteToByte(byteValue) / 153700 / 60;
                return minutes;
            }
            return 0;
        }

        /// <summary>
        /// Divides by 1024 and truncates, so 2047 gives 1. Non-positive input gives 0.
        /// </summary>
        private long ConvertKByteToMB(double lbValue)
        {
            if (lbValue > 0)
            {
                long iMByte = (long)(lbValue / 1024);
                return iMByte;
            }
            return 0;
        }

        /// <summary>
        /// Same long division as ConvertLB2Kb, then doubled, so 3000 gives 2 * 2 = 4.
        /// </summary>
        private long ConvertLB2Mb(long lbValue)
        {
            if (lbValue > 0)
            {
                double img = (lbValue / 1024);
                return (long)(img * 2);
            }
            return 0;
        }

        /// <summary>
        /// Values below 1024 print as Kb. Larger values are divided by 1024 with long division, so
        /// 1536 prints "1 Mb". Zero or negative prints "0 Mb".
        /// </summary>
        private string FormatKb2String(long kbValue)
        {
            if (kbValue > 0)
            {
                if (kbValue < 1024)
                {
                    return (kbValue).ToString() + " Kb";
                }
                else
                {
                    return ((kbValue) / 1024).ToString() + " Mb";
                }
            }
            else
            {
                return "0 Mb";
            }
        }

        /// <summary>
        /// True only in audio mode, when strPath equals the FullSourcePath of a top-level audio
        /// item. Folder paths get a trailing backslash before the comparison, so a caller passing a
        /// folder must include one to match. The string == comparison is ordinal and
        /// case-sensitive. Data mode, or a missing audio tree, always gives false.
        /// </summary>
        private bool IsSamePath(string strPath)
        {
            bool result = false;

            if (_burnMode != BurnMode.DATADVD)
            {
                if (_FileSystemForAudio == null)
                {
                    return false;
                }
                string temp1;
                foreach (FileItem item in _FileSystemForAudio.FileList)
                {
                    temp1 = item.FullSourcePath;
                    if (item.IsDirectory)
                    {
                        if (!temp1.EndsWith("\\"))
                        {
                            temp1 += "\\";
                        }

                    }
                    if (strPath == temp1)
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// True when an entry of the current folder, other than "..", has the same TargetName. The
        /// comparison is ordinal and case-sensitive.
        /// </summary>
        private bool IsSameName(FileItem fileitem)
        {
            bool result = false;
            foreach (FileItem item in _CurrentItem.FileList)
            {
                if (item.Name.Equals(".."))
                {
                    continue;
                }

                if (item.TargetName == fileitem.TargetName)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Same test as the FileItem overload, against a bare name string.
        /// </summary>
        private bool IsSameName(string filename)
        {
            bool result = false;
            foreach (FileItem item in _CurrentItem.FileList)
            {
                if (item.Name.Equals(".."))
                {
                    continue;
                }

                if (item.TargetName == filename)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// A missing disc info or DiscType_None counts as no medium and sets _mediumType to
        /// NO_MEDIUM. When a disc is present, _mediumType is left unchanged.
        /// </summary>
        private bool IsInsertedMedium()
        {
            bool result = true;
            if (m_currentDiscInfo == null)
            {
                _mediumType = MediumType.NO_MEDIUM;
                result = false;
            }
            else
            {
                if (m_currentDiscInfo.DiscType == RocketDivision.StarBurnX.DiscType.DiscType_None)
                {
                    _mediumType = MediumType.NO_MEDIUM;
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a new DRMManager for each call; any GetDRMType result other than 0 counts as
        /// protected.
        /// </summary>
        private bool IsDRM(string strPath)
        {
            CalleVex.Media.DRM.DRMManager drmManager = new CalleVex.Media.DRM.DRMManager();

            if (drmManager.GetDRMType(strPath) == 0)
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// An existing path counts as a system file when the text between its first and second dot
        /// is exactly "sys", case-sensitive. Example: "C:\pagefile.sys" splits into "C:\pagefile"
        /// and "sys", giving true, while "C:\a.b.sys" yields "b", giving false. A path with no dot
        /// throws on temp[1]; the error is caught, logged and gives false.
        /// </summary>
        public bool IsSystemFile(string filePath)
        {
            bool result = false;
            try
            {
                if (File.Exists(filePath))
                {
                    string[] temp = filePath.Split('.');

                    if (temp[1].Equals("sys"))
                    {
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }

            return result;
        }

        /// <summary>
        /// True only for an existing directory whose attributes include System. A missing folder or
        /// any exception gives false.
        /// </summary>
        public bool IsSystemFolder(string path)
        {
            bool result = false;
            try
            {
                if (Directory.Exists(path))
                {
                    DirectoryInfo dir = new DirectoryInfo(path);
                    FileAttributes attrir = File.GetAttributes(path);
                    if ((attrir & FileAttributes.System) == FileAttributes.System)
                    {
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }

            return result;
        }

        /// <summary>
        /// A path that does not exist as a file is unsupported. In audio mode the last three
        /// characters, upper-cased, must contain MP3, OGG, WMA or WAV: "song.mp3" passes and
        /// "a.flac" gives "LAC" and fails. In other modes any existing file passes. A path shorter
        /// than three characters makes Substring throw, which gives false.
        /// </summary>
        private bool IsSupportFileType(string strFile)
        {
            bool isSupport = true;

            try
            {
                FileInfo info = new FileInfo(strFile);
                if (!info.Exists)
                {
                    isSupport = false;
                    return isSupport;
                }

                // check if the contents files are kind of supporting files..

                string fileTemp;
                if (_burnMode == BurnMode.AUDIOCD)
                {
                    fileTemp = strFile.Substring(strFile.Length - 3, 3).ToUpper();
                    if (fileTemp.Contains("MP3")
                        || fileTemp.Contains("OGG")
                        || fileTemp.Contains("WMA")
                        || fileTemp.Contains("WAV"))
                    {

                        isSupport = true;
                    }
                    else
                        isSupport = false;
                }
            }
            catch (Exception ex)
            {
                WriteError(ex);
                isSupport = false;
            }
            return isSupport;
        }

        /// <summary>
        /// Names of up to 64 characters pass; 65 or more fail.
        /// </summary>
        private bool IsValidFileNameLength(string filename)
        {
            bool isValid = true;
            if (filename.Length > 64)
            {
                isValid = false;
            }

            return isValid;
        }

        /// <summary>
        /// Probes read access by listing the folder's files. Access denied, a missing folder or a
        /// bad path all end in a logged exception and false.
        /// </summary>
        private bool IsAuthorizedAccess(string strPath)
        {
            bool result = false;
            try
            {
                DirectoryInfo dir = new DirectoryInfo(strPath);
                dir.GetFiles();
                result = true;
            }
            catch (UnauthorizedAccessException ex)
            {
                WriteError(ex);
            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
            return result;
        }

        /// <summary>
        /// Uses the path's first character, upper-cased, as the drive letter and searches every
        /// connection's ENTIREDRIVE property from the device management service. Contains lets one
        /// property hold several letters. Example: "e:\music" yields "E", which matches a property
        /// of "E" or "DE".
        /// </summary>
        private bool IsDeviceFileFolder(string strPath)
        {
            string temp = strPath.Substring(0, 1).ToUpper();
            bool result = false;
            IDeviceManagement devMgr = ServiceManager.Resolve<IDeviceManagement>();
            foreach (IDevice device in devMgr.DeviceList)
            {
                foreach (IDeviceConnection connection in device.DeviceConnectionList)
                {
                    string driveLetter = connection.GetDeviceDBProperty("ENTIREDRIVE");
                    if (driveLetter.Contains(temp))
                    {
                        result = true;
                    }
                }
            }
            return result;
        }
        #endregion
        #region Sequence Method

        /// <summary>
        /// Starts a batch add; an empty array returns false at once. With fileOnly the paths are
        /// first passed through ExtractFileFolder. AddFileWindow is then shown in a subframe and
        /// reports each path to AddItemDispatch. isAdding stays true while this runs.
        /// fromDeserialized is not passed on.
        /// </summary>
        private bool AddFilesThread(string[] filePath, bool fromDeserialized, bool fileOnly)
        {
            if (filePath.Length == 0)
            {
                return false;
            }

            isAdding = true;
            AddFileWindow addFileWindow;
            if (fileOnly)
            {
                string[] filePathArray = ExtractFileFolder(filePath, true);
                addFileWindow = new AddFileWindow(filePathArray, false, EMediaType.Unknown, -1, true);
            }
            else
            {
                addFileWindow = new AddFileWindow(filePath, false, EMediaType.Unknown, -1, true);
            }
            // AddItemDispatch receives each path from the window, so it is where items are
            // actually added.
            addFileWindow.AddMediaFileToAlbumMethod = AddItemDispatch;

            CalleVex.UI.Controls.SubFrame subFrame =
                new CalleVex.UI.Controls.MessageBoxFrame(addFileWindow, Res.CDB_MSG_ADD_FILES);

            addFileWindow.SubFrameInstance = subFrame;


            subFrame.Closed += new SubFrameCloseEventHandler(subFrame_Closed);

            WidgetEventAgent.PopupSubFrame(this, subFrame, _afterLoaded);
            // Once the popup call returns, gauges are refreshed and the batch's added and failed
            // items are shown before the shared state is reset.
            SetGageValues();
            PopUpErrorResult();
            // Resetting bAllYes ends a "yes to all" chosen in IsExist, so the next batch asks
            // again about duplicates.
            bAllYes = false;
            isAdding = false;
            return true;
        }

        /// <summary>
        /// Chooses file or folder from the path's attributes and runs AddFile or AddFolder on the
        /// UI thread. contentsType and albumID are not used. A path that FileInfo rejects returns
        /// false after logging.
        /// </summary>
        private bool AddItemDispatch(string filePath, bool fromDeserialized, EMediaType contentsType, int albumID)
        {
            bool isAdd = false;
            System.IO.FileInfo fileInfo = null;

            try
            {
                fileInfo = new System.IO.FileInfo(filePath);
            }
            catch (System.Exception ex)
            {
                WriteError(ex);
            }

            if (fileInfo == null)
            {
                return false;
            }

            if ((fileInfo.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
            {
                // Dispatcher.Invoke blocks until the delegate has run, so isAdd already holds the
                // result when it is read below.
                Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate()
                    {
                        isAdd = this.AddFolder(filePath, fromDeserialized, true);
                    }));
            }
            else
            {
                Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
                    delegate()
                    {
                        isAdd = this.AddFile(filePath, fromDeserialized, true);
                    }));
            }

            if (isAdd)
            {
                // ControlNotice runs only after a successful add.
                ControlNotice();
            }

            return isAdd;
        }

        #endregion
        #region Event Handler
        /// <summary>
        /// Shows a multi-select open dialog that also allows folders. Data mode offers all file
        /// types and audio mode the four music extensions. Nothing happens unless OK was pressed
        /// and at least one name came back. If any chosen path lies on an attached device drive, an
        /// info message is shown and the whole selection is dropped.
        /// </summary>
        private void AddFileDialog()
        {
            OpenFileWindow fileWindow = new OpenFileWindow();

            fileWindow.MultiSelect = true;
            fileWindow.FolderSelectable = true;
            if (_burnMode == BurnMode.DATADVD)
            {
                fileWindow.Filter = Res.CMN_FILETYPEALLFILES;
            }
            else if (_burnMode == BurnMode.AUDIOCD)
            {
                fileWindow.Filter = "Music files (*.mp3,*.wma,*.ogg,*.wav)|*.mp3;*.wma;*.ogg;*.wav";
            }

            MessageBoxFrame subFrame = new MessageBoxFrame(fileWindow, Res.CMN_OpenFile);
            WidgetEventAgent.PopupSubFrame(this, subFrame, true);

            if (subFrame.ReturnMessageBoxResult != MessageBoxResult.OK || 
                fileWindow.FileNames == null ||
                fileWindow.FileNames.Length <= 0)
            {
                return;
            }

            int cntFiles = 0;
            string[] directoryFiles = new string[fileWindow.FileNames.Length];

            foreach (string file in fileWindow.FileNames)
            {
                // A null name is stored as an empty string, so directoryFiles keeps the length and
                // order of FileNames.
                if (file != null)
                {
                    if (this.IsDeviceFileFolder(file))
                    {
                        MessageBoxPopupSayOk(TypedMessagePanel.MessageType.INFORMATION, Res.CDB_MSG_DEVICEFILE);
                        return;
                    }
                    else
                    {
                        directoryFiles[cntFiles] = file;
                    }
                }
                else
                {
                    directoryFiles[cntFiles] = "";
                }

                cntFiles++;
            }
            AddFilesThread(directoryFiles, false, false);
        }

        #endregion

        public string ErrorCode
        {
            get;
            set;
        }

        /// <summary>
        /// 해당 폴더 사이즈 구해오기
        /// </summary>
        /// <param name="folderItem">폴더 아이템</param>
        private int CalcFolderSize(FileItem folderItem)
        {
            // Sums Size recursively. A folder that is not a move-up entry is descended into, and
            // every other entry, move-up folders included, adds its own Size. A non-folder returns
            // its own Size. Example: a file of 10 beside a subfolder holding 5 and 7 gives 22.
            // Each Size is cast to int before adding.
            int folderSize = 0;
            if (folderItem.IsDirectory == true)
            {
                foreach (FileItem item in folderItem.FileList)
                {
                    if (item.IsDirectory == true && item.IsMoveUp == false)
                    {
                        folderSize += CalcFolderSize(item);
                    }
                    else
                    {
                        folderSize += (int)item.Size;
                    }
                }
            }
            else
            {
                folderSize = (int)folderItem.Size;
            }

            return folderSize;
        }

        /// <summary>
        /// Matches by Name within the given list. It returns true, meaning "do not add it again",
        /// both when the user skips and when the old entry is replaced. Replacements go into the
        /// given list. The dialog's OK result means "yes to all" and sets bAllYes, so
        /// later duplicates in the batch are replaced without asking.
        /// </summary>
        bool IsExist(ObservableCollection<FileItem> list, FileItem file)
        {
            foreach (FileItem item in list)
            {
                if (item.Name.Equals(file.Name))
                {
                    if (bAllYes == false)
                    {
                        DuplicateFile dupFile = new DuplicateFile();
                        dupFile._MainWindow = this;
                        dupFile.originalFile = item;
                        dupFile.newFile = file;
                        MessageBoxFrame subFrame = new MessageBoxFrame(dupFile, Res.CDB_NOTICE_TITLE);

                        dupFile.SubFrameInstance = subFrame;
                        WidgetEventAgent.PopupSubFrame(this, subFrame, true);

                        // No and Cancel leave the list unchanged and report true. Yes and OK
                        // remove the old entry and append the new one at the end. Any other result
                        // falls through with no replacement but still reaches the sort and the
                        // true return.
                        switch (subFrame.ReturnMessageBoxResult)
                        {
                            case MessageBoxResult.No:
                                return true;
                            case MessageBoxResult.Yes:
                                list.Remove(item);
                                list.Add(file);
                                break;
                            case MessageBoxResult.OK:
                                bAllYes = true;
                                list.Remove(item);
                                list.Add(file);
                                break;
                            case MessageBoxResult.Cancel:
                                return true;
                        }
                    }
                    else
                    {
                        list.Remove(item);
                        list.Add(file);

                        // Without a dialog, _totalBYTESize is assigned the byte difference between
                        // the new and old entries, so 700 replacing 500 gives 200.
                        _totalBYTESize = file.ByteSize - item.ByteSize;
                    }

                    // After a replacement or fall-through, tracks are re-sorted and the new entry
                    // is put in addFile so the results dialog lists it.
                    SortTrackNumber();

                    // for Error Nortice..
                    addFile.FileList.Add(file);

                    // Each path that changes list returns before foreach advances again, which
                    // matters because an ObservableCollection enumerator throws once its
                    // collection has changed.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Shows the batch's addFile and errorFile lists in a resizable results viewer, then clears
        /// both so the next batch starts empty.
        /// </summary>
        void PopUpErrorResult()
        {
            FileAddResultViewer page = new FileAddResultViewer();
            page._MainWindow = this;
            page.ErrorFile = errorFile;
            page.AddFile = addFile;
            MessageBoxFrame subFrame = new MessageBoxFrame(page, Res.CDB_MSG_ADD_FILES);

            page.SubFrameInstance = subFrame;
            subFrame.IsResizable = true;

            WidgetEventAgent.PopupSubFrame(this, subFrame, true);
            addFile.FileList.Clear();
            errorFile.FileList.Clear();
        }

        // 파일 체크 및 생성 함수
        private bool AddFile(string strFile, bool fromDeserialize, bool isAddFile)
        {
            bool isAdd = false;

            // A missing path returns false without adding an errorFile entry.
            if (!File.Exists(strFile))
            {
                return false;
            }

            FileInfo info = new FileInfo(strFile);
            FileItem newFile = new FileItem(info);

            // Data mode rejects system files and DRM-protected files into errorFile with a reason
            // code, then checks for a duplicate name in the current folder.
            if (_burnMode == BurnMode.DATADVD)
            {
                if (IsSystemFile(strFile))
                {
                    newFile.ErrorCode = Res.CDB_SYSTEMFILE;
                    errorFile.FileList.Add(newFile);

                    return false;
                }

                if (this.IsDRM(strFile))
                {
                    newFile.ErrorCode = Res.CDB_DRMFILE;
                    errorFile.FileList.Add(newFile);

                    return false;
                }

                // _srcTemp is a shared field. Here it points at the current folder for IsExist;
                // later in this method it is pointed at the list view's source.
                _srcTemp = _CurrentItem.FileList;
                // IsExist returns true both when the user skips and when it has already replaced
                // the old entry, so AddFile adds nothing further in either case.
                if (IsExist(_srcTemp, newFile))
                {
                    return false;
                }
            }
            else if (_burnMode == BurnMode.AUDIOCD)
            {
                if (!IsSupportFileType(strFile))
                {
                    // File Type이 지원하지 않으면...
                    newFile.ErrorCode = Res.CDB_NOTSUPPOTEDFILE;
                    errorFile.FileList.Add(newFile);

                    return false;
                }

                // Tags are read according to a case-sensitive name ending: mp3, wma and ogg
                // readers fill info1 by reference. A wav file, or an upper-case ending that passed
                // IsSupportFileType, keeps what the MusicInfo constructor gave.
                MusicInfo info1 = new MusicInfo(newFile.FullSourcePath);

                if (newFile.Name.EndsWith("mp3"))
                {
                    MP3FileInfo mp3 = new MP3FileInfo();
                    mp3.GetFileInfo(ref info1);
                }
                else if (newFile.Name.EndsWith("wma"))
                {
                    WMAFileInfo wma = new WMAFileInfo();
                    wma.GetFileInfo(ref info1);
                }
                else if (newFile.Name.EndsWith("ogg"))
                {
                    OGGFileInfo ogg = new OGGFileInfo();
                    ogg.GetFileInfo(ref info1);
                }

                newFile.Artist = info1.Artist;

                // PlayLength is truncated to whole seconds.
                newFile.RealRunningSeconds = (int)info1.PlayLength;

                // Formats minutes:seconds without zero padding, so 185 seconds shows "3:5".
                newFile.FormattedRunningtime 
                    = (newFile.RealRunningSeconds / 60) + ":" + (newFile.RealRunningSeconds % 60);


                _srcTemp = _CurrentItem.FileList;
                if (IsExist(_srcTemp, newFile))
                {
                    return false;
                }
            }

            // From here on, _srcTemp is the collection bound to the list view, which is where a
            // new item is inserted.
            _srcTemp = (((ListView)ui_listviewFileList).ItemsSource
                as ObservableCollection<FileItem>);

            if (!this.IsValidFileNameLength(newFile.TargetName))
            {
                newFile.ErrorCode = "길이 초과";
                errorFile.FileList.Add(newFile);

                // The check above guarantees more than 64 characters, so taking the first 55
                // cannot run past the end.
                string temp = newFile.TargetName.Substring(0, 55);
                temp += ". . .";

                string str = string.Format(Res.CDB_MSG_LENGTH, temp);

                return false;
            }

            // On the first add, with nothing bound yet, the mode's root list is bound and the root
            // becomes current. _srcTemp is then reloaded so it is not null.
            if (((ListView)ui_listviewFileList).ItemsSource == null)
            {
                if (_burnMode == BurnMode.DATADVD)
                {

                    ((ListView)ui_listviewFileList).ItemsSource = _FileSystemForData.FileList;

                    CurrentItem = _FileSystemForData;
                }
                else
                {
                    ((ListView)ui_listviewFileList).ItemsSource = _FileSystemForAudio.FileList;

                    CurrentItem = _FileSystemForAudio;
                }
                _srcTemp = (((ListView)ui_listviewFileList).ItemsSource
                    as ObservableCollection<FileItem>);
            }

            if (_burnMode == BurnMode.AUDIOCD)
            {
                // Track number is one past the number of items shown in the list view, so 3 shown
                // gives 4.
                newFile.TrackNum = ((ListView)ui_listviewFileList).Items.Count + 1;
            }

            // Destination is the parent's DestinationPath plus its Name and a backslash: a parent
            // at "\" named "Docs" gives "\Docs\". With no current folder the item sits at "\".
            if (_CurrentItem != null)
            {
                newFile.SetParent(_CurrentItem);
                newFile.DestinationPath = newFile.Parent.DestinationPath + newFile.Parent.Name + "\\";
                newFile.IsSelected = true;
            }
            else
            {
                newFile.SetParent(null);
                newFile.DestinationPath = "\\";
                newFile.IsSelected = true;
            }

            try
            {
                // isAdd is set true in both modes whenever this point is reached.
                if (_burnMode == BurnMode.DATADVD)
                {
                    isAdd = true;
                }
                else
                {
                    isAdd = true;

                    if (!isAdd && (int)m_audioBurnerHelper.GetLastCode == 666)
                    {
                        newFile.ErrorCode = Res.CDB_NOTSUPPOTEDFILE;
                        errorFile.FileList.Add(newFile);
                    }
                }

                // Only non-deserialized adds are inserted. In audio mode IsSamePath skips a file
                // already present at top level by source path, and isAdd still stays true.
                if (!fromDeserialize)
                {
                    if (!IsSamePath(strFile))
                    {
                        _srcTemp.Add(newFile);

                        addFile.FileList.Add(newFile);
                    }
                }

            }
            catch (Exception ex)
            {
                WriteError(ex);
            }
            return isAdd;
        }

        // 폴더 체크 및 생성 함수
        private bool AddFolder(string strFolder, bool fromDeserialize, bool isAddFile)
        {
            // isAdd turns true only after a folder has been inserted and recorded in addFile
            // further down.
            bool isAdd = false;

            DirectoryInfo dir = new DirectoryInfo(strFolder);
            FileItem folder = new FileItem(dir);

            // A deserialized call skips every check and insertion below; it only recomputes the
            // data tree size and returns false.
            if (!fromDeserialize)
            {
                // An unreadable folder goes to errorFile with the access-protect code and returns
                // at once, before the size recalculation.
                if (!this.IsAuthorizedAccess(strFolder))
                {
                    folder.ErrorCode = Res.CDB_ACCESS_PROTECT;
                    errorFile.FileList.Add(folder);
                    return false;
                }

                // A folder on an attached device drive is neither added nor put in errorFile; the
                // method just reaches the size recalculation and returns false.
                if (!this.IsDeviceFileFolder(strFolder))
                {
                    if (_burnMode == BurnMode.AUDIOCD)
                    {
                        // IsSupportFileType checks FileInfo.Exists, which is false for a directory
                        // path, so in audio mode this branch sends the folder to errorFile.
                        if (this.IsSupportFileType(strFolder) == false)
                        {
                            folder.ErrorCode = "지원 하지 않는 파일";
                            errorFile.FileList.Add(folder);
                            return false;
                        }
                    }
                    else
                    {
                        // Data mode rejects folders that carry the System attribute.
                        if (IsSystemFolder(strFolder) == true)
                        {
                            folder.ErrorCode = "지원하지 않는 파일";
                            errorFile.FileList.Add(folder);
                            return false;
                        }
                    }

                    folder.IsSelected = true;
                    string temp2 = "";
                    temp2 = "\\";

                    _srcTemp = (((ListView)ui_listviewFileList).ItemsSource
                        as ObservableCollection<FileItem>);

                    // The trailing backslash matches the form IsSamePath gives folder entries
                    // before comparing.
                    if (!strFolder.EndsWith("\\"))
                    {
                        strFolder += @"\";
                    }

                    // 절대경로를 가져오기 위해 부모설정.
                    folder.SetParent(_CurrentItem);
                    try
                    {
                        // The root is recognized by an empty Name. At the root the destination is
                        // temp2, a single backslash, with any TargetName occurrence removed.
                        // Elsewhere it is prefixed with the parent's DestinationPath and Name.
                        if (_CurrentItem.Name.Equals(""))
                        {
                            folder.DestinationPath = temp2.Replace(folder.TargetName, "");
                        }
                        else
                        {
                            folder.DestinationPath = folder.Parent.DestinationPath
                                + folder.Parent.Name + temp2.Replace(folder.TargetName, "");
                        }

                        // 경로 체크!!
                        if (!IsSamePath(strFolder))
                        {
                            // Recursive byte total divided by 1024 after the ulong cast, so
                            // 3,145,728 bytes gives 3072.
                            folder.ByteSize = (ulong)GetSubFolderSize(folder.FullSourcePath)/1024;

                            // Children are listed into the folder before the duplicate-name check.
                            GetSubFileList(folder, temp2, isAddFile, false);

                            // When IsExist replaces an existing entry, it returns true, so isAdd
                            // stays false even though the list changed.
                            if (!IsExist(_srcTemp, folder))
                            {
                                if (!fromDeserialize)
                                {
                                    _srcTemp.Add(folder);
                                }

                                // After insertion the default view gets an ascending NameSort,
                                // which reorders the displayed list by name.
                                ListCollectionView view = (ListCollectionView)CollectionViewSource.GetDefaultView(
                                    ((ListView)ui_listviewFileList).ItemsSource);
                                view.CustomSort = new NameSort(ListSortDirection.Ascending);

                                addFile.FileList.Add(folder);
                                isAdd = true;
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors here go through ErrorMessageHandler, not WriteError.
                        ErrorMessageHandler(ex);
                    }
                }
            }
            // Runs on every path except the early rejections above, and always recomputes from
            // _FileSystemForData, even in audio mode.
            this.CalcFolderTotalSize(_FileSystemForData);
            return isAdd;
        }

        /// <summary>
        /// Adds the byte length of every file in filePath and in all its subfolders, recursively.
        /// Directory.GetFiles and GetDirectories throw on a missing or denied folder, and the
        /// exception goes up to the caller.
        /// </summary>
        private long GetSubFolderSize(string filePath)
        {
            long size = 0;

            string[] fileArray = Directory.GetFiles(filePath);
            foreach (string file in fileArray)
            {
                FileInfo fileInfo = new FileInfo(file);
                size += fileInfo.Length;
            }

            string[] folderArray = Directory.GetDirectories(filePath);
            foreach (string folder in folderArray)
            {
                size += GetSubFolderSize(folder);
            }

            return size;
        }

        // 폴더 체크 및 생성 함수
        private bool AddFolder(FileItem folder, bool isAddFile)
        {
            bool isAdd = false;

            // Unlike the string overload, rejections here show a warning popup instead of adding
            // an errorFile entry.
            if (!this.IsAuthorizedAccess(folder.FullSourcePath))
            {
                MessageBoxPopupSayOk(CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.WARNING,
                    Res.CDB_ERR_UNAUTHORITY);
                return false;
            }

            if (!this.IsDeviceFileFolder(folder.FullSourcePath))
            {
                if (_burnMode == BurnMode.AUDIOCD)
                {
                    if (this.IsSupportFileType(folder.FullSourcePath) == false)
                    {
                        MessageBoxPopupSayOk(CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.WARNING,
                            Res.CDB_MSG_INVALIDFILETYPE);
                        return false;
                    }
                }
                else
                {
                    if (IsSystemFolder(folder.FullSourcePath) == true)
                    {
                        MessageBoxPopupSayOk(CalleVex.UI.Dialogs.TypedMessagePanel.MessageType.WARNING,
                            Res.CDB_MSG_INVALIDFILETYPE);
                        return false;
                    }

                    // In data mode, a current-folder child whose Name equals
                    // GetLastFolderName(folder.Name) makes the method return false silently.
                    int i = 0;
                    int length = _CurrentItem.FileList.Count;
                    for (; i < length; i++)
                    {
                        if (_CurrentItem.FileList[i].Name.Equals(this.GetLastFolderName(folder.Name)))
                        {
                            // 폴더가 존재하면, 리턴!!
                            return false;
                        }
                    }
                }

                // A new FileItem is built from disk rather than reusing the one passed in. The
                // passed item only has a trailing backslash added to its FullSourcePath.
                DirectoryInfo dir = new DirectoryInfo(folder.FullSourcePath);
                FileItem originFolder = new FileItem(dir);

                originFolder.IsSelected = true;
                string temp2 = "";
                // temp2 is GetLastFolderName of the source path followed by a backslash.
                temp2 = GetLastFolderName(folder.FullSourcePath) + "\\";

                _srcTemp = (((ListView)ui_listviewFileList).ItemsSource
                    as ObservableCollection<FileItem>);

                if (!folder.FullSourcePath.EndsWith("\\"))
                {
                    folder.FullSourcePath += @"\";
                }

                originFolder.SetParent(_CurrentItem);
                try
                {
                    // At the root, recognized by an empty Name, the destination is a backslash
                    // plus temp2 with TargetName removed. Elsewhere the parent's DestinationPath
                    // and Name come first.
                    if (_CurrentItem.Name.Equals(""))
                    {
                        originFolder.DestinationPath = "\\" + temp2.Replace(originFolder.TargetName, "");
                    }
                    else
                    {
                        originFolder.DestinationPath = originFolder.Parent.DestinationPath
                            + originFolder.Parent.Name + temp2.Replace(originFolder.TargetName, "");
                    }

                    // 경로 체크!!
                    if (!IsSamePath(folder.FullSourcePath))
                    {
                        // The folder is inserted and its children listed only when the data burner
                        // helper accepts it. Insertion happens before GetSubFileList runs.
                        if (m_dataBurnerHelper.CreateFolder(_CurrentItem, originFolder))
                        {
                            _srcTemp.Add(originFolder);
                            this.GetSubFileList(originFolder, temp2, isAddFile);
                            isAdd = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    ErrorMessageHandler(ex);
                }
            }
            return isAdd;
        }

    }
}
