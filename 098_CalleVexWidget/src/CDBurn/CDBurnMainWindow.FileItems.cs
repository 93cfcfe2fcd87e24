/*
 * Manages the burn list of a disc-writing control by building FileItem nodes from disk files and
 * folders and registering them with m_dataBurnerHelper or m_audioBurnerHelper, depending on
 * _burnMode. Add paths wrap the helper calls in try/catch. On failure they pick a popup text from
 * the helper's ResultCode as it stands after the exception. Remove paths first ask the matching
 * helper and only then touch the bound collections, so a helper refusal leaves the UI list
 * unchanged. Smaller helpers format durations and sizes, sort media types into audio, video and
 * image, relink parent pointers across a tree, and paint the two capacity bars and disc-type label
 * from the total size. RemoveFile relies on _srcTemp, which AddFileForDeserial fills from the list
 * view's ItemsSource.
 */
using Microsoft.Win32;
using CalleVex.Media;
using CalleVex.UI;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CDBurnData;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Resources;

namespace CalleVex.Widget.CDBurn
{
    public partial class CDBurnMainWindow : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Builds a FileItem for a disk file and links it to sourcefile through SetParent, unless
        /// IsDRM reports the file as protected. It returns true only when the item was built. When
        /// isAddFile is true the item is appended to sourcefile.FileList once: by the first branch
        /// when isSubList is false and by the second when it is true. With isAddFile false the item
        /// is built and parented but stays out of the list.
        /// </summary>
        private bool AddFileItem(FileItem sourcefile, string fileName, string dest, bool isSubList, bool isAddFile)
        {
            bool result = false;
            FileItem addItem = null;
            try
            {
                // A DRM file is only logged; result stays false and no popup is shown.
                if (!IsDRM(fileName)) //drm
                {
                    FileInfo fileInfo = new FileInfo(fileName); //size 추가
                    addItem = new FileItem(fileInfo);

                    addItem.SetParent(sourcefile);
                    addItem.IsSelected = true;
                    addItem.DestinationPath = dest;

                    if (isAddFile && isSubList == false)
                    {
                        sourcefile.FileList.Add(addItem);
                    }

                    WriteLog(string.Format("Add success : isDRM = false - FileSrcPath={0},Dest={1}", fileName, dest));
                    result = true;

                    // The second branch repeats the log line, and result is already true at this
                    // point.
                    if (isSubList == true)
                    {
                        if (isAddFile)
                        {
                            sourcefile.FileList.Add(addItem);
                        }
                        WriteLog(string.Format("Add success : isDRM = false - FileSrcPath={0},Dest={1}", fileName, dest));
                        result = true;
                    }
                }
                else
                {
                    WriteLog(string.Format("Add success : isDRM = true - FileSrcPath={0},Dest={1}", fileName, dest));
                }
            }
            catch (Exception e)
            {
                // The message is chosen from the helper's ResultCode at this point, whatever call
                // threw. The exception type does not affect it.
                WriteError(e);

                // An empty sourcefile.Name gives only the oversize resource text. Otherwise the
                // item name comes first, or the raw fileName when FileInfo threw before addItem
                // existed.
                if ((int)m_dataBurnerHelper.ResultCode == 660)
                {
                    string msg_temp = string.IsNullOrEmpty(sourcefile.Name) ? CalleVex.Common.Resources.Res.CDB_MSG_OVERSIZE : string.Format("{0}\r\n{1}", addItem != null ? addItem.Name : fileName, CalleVex.Common.Resources.Res.CDB_MSG_OVERSIZE);
                    MessageBoxPopupSayOk(TypedMessagePanel.MessageType.ERROR, msg_temp);
                }
                else if ((int)m_dataBurnerHelper.ResultCode == 597)
                {
                    // The 597 branch and the fallback branch build the same text: a fixed Korean
                    // sentence after the file name.
                    string msg_temp = string.IsNullOrEmpty(sourcefile.Name) ? CalleVex.Common.Resources.Res.CDB_MSG_OVERSIZE : string.Format("{0}\r\n{1}", addItem != null ? addItem.Name : fileName, "파일명이 SDK에서 지원하지 않는 포멧이므로 파일을 추가 할 수 없습니다.");
                    MessageBoxPopupSayOk(TypedMessagePanel.MessageType.ERROR, msg_temp);
                }
                else
                {
                    string msg_temp = string.IsNullOrEmpty(sourcefile.Name) ? CalleVex.Common.Resources.Res.CDB_MSG_OVERSIZE : string.Format("{0}\r\n{1}", addItem != null ? addItem.Name : fileName, "파일명이 SDK에서 지원하지 않는 포멧이므로 파일을 추가 할 수 없습니다.");
                    MessageBoxPopupSayOk(TypedMessagePanel.MessageType.ERROR, msg_temp);
                }
            }

            return result;
        }

        /// <summary>
        /// Creates a directory node under parentItem, registers it with CreateFolder, then fills it
        /// through GetSubFileList using the child's destination path. It returns false when
        /// CreateFolder refuses or anything throws (the error is logged). It returns true only
        /// after the sub-walk finishes.
        /// </summary>
        private bool AddFolderItem(FileItem parentItem, string dirPath, string dest, bool isAddFile)
        {
            bool result = false;

            try
            {
                DirectoryInfo dirinfo = new DirectoryInfo(dirPath);
                FileItem dirItem = new FileItem(dirinfo); //size 추가
                dirItem.SetParent(parentItem);
                dirItem.IsSelected = true;
                dirItem.DestinationPath = dest;

                // The node is appended before CreateFolder runs, so a false from CreateFolder
                // returns with the node already in parentItem.FileList.
                if (isAddFile)
                {
                    parentItem.FileList.Add(dirItem);
                }

                if (!m_dataBurnerHelper.CreateFolder(parentItem, dirItem))
                {
                    return false;
                }

                // Joins dest and TargetName with exactly one backslash. For example, dest
                // "\\Photos\\" or "\\Photos" with TargetName "Trip" both give "\\Photos\\Trip".
                if (dest.EndsWith("\\"))
                {
                    WriteLog("DirSrcPath=" + dirItem.FullSourcePath + " , Dest=" + dest);
                    this.GetSubFileList(dirItem, dest + dirItem.TargetName, isAddFile);
                }
                else
                {
                    WriteLog("DirSrcPath=" + dirItem.FullSourcePath + " , Dest=" + dest);
                    this.GetSubFileList(dirItem, dest + "\\" + dirItem.TargetName, isAddFile);
                }

                result = true;
            }
            catch (Exception e)
            {
                WriteError(e);
            }

            return result;
        }

        /// <summary>
        /// Re-adds a file entry from a restored list. It returns silently for device paths, for
        /// paths whose attributes equal exactly Directory, and for unselected items. It stops with
        /// a warning when IsValidFileNameLength rejects the target name. Only DATACD mode registers
        /// the file, and it goes under _CurrentItem rather than fileitem.Parent.
        /// </summary>
        private void AddFileForDeserial(FileItem fileitem)
        {
            if (IsDeviceFileFolder(fileitem.FullSourcePath) == false)
            {
                FileInfo file_info = new FileInfo(fileitem.FullSourcePath);
                if (file_info.Attributes == FileAttributes.Directory)
                {
                    return;
                }
                // Caches the bound collection in _srcTemp; RemoveFile later removes items from
                // this cached reference.
                _srcTemp = ui_listviewFileList.ItemsSource as ObservableCollection<FileItem>;

                if (fileitem.IsSelected == true)
                {
                    if (!IsValidFileNameLength(fileitem.TargetName))
                    {
                        string length_msg = string.Format(CalleVex.Common.Resources.Res.CDB_MSG_LENGTH, fileitem.TargetName);
                        MessageBoxPopupSayOk(TypedMessagePanel.MessageType.WARNING, length_msg);
                        return;
                    }
                    try
                    {
                        // Exceptions from the helper go to ErrorMessageHandler instead of the
                        // ResultCode popups used by AddFileItem.
                        if (_burnMode == BurnMode.DATACD)
                        {
                            //파일 그리기
                            this.m_dataBurnerHelper.AddFile(this._CurrentItem, fileitem);
                        }
                    }
                    catch (Exception e)
                    {
                        this.ErrorMessageHandler(e);
                    }
                }
            }
        }

        // HierarchicalDataTemplate에서 폴더 추가
        private void AddFolderForDeserial(FileItem fileitem)
        {
            // Items without a source path skip the device and IsSelected checks and are created
            // under their own Parent directly.
            if (fileitem.FullSourcePath == null)
            {
                try
                {
                    this.m_dataBurnerHelper.CreateFolder(fileitem.Parent, fileitem);
                    this.AddSubItem(fileitem.Parent, fileitem);
                }
                catch (Exception e)
                {
                    this.ErrorMessageHandler(e);
                }
            }
            else if (IsDeviceFileFolder(fileitem.FullSourcePath) == false)
            {
                // Folders backed by a disk path are recreated only when selected and not on a
                // device path.
                if (fileitem.IsSelected == true)
                {
                    try
                    {
                        this.m_dataBurnerHelper.CreateFolder(fileitem.Parent, fileitem);
                        this.AddSubItem(fileitem.Parent, fileitem);
                    }
                    catch (Exception e)
                    {
                        this.ErrorMessageHandler(e);
                    }
                }
            }
        }

        /// <summary>
        /// Calls RemoveFile on the same item only when AddFile returns true. Exceptions from either
        /// call reach the caller.
        /// </summary>
        private void ChangeBurnFileName(FileItem after_fileitem)
        {
            if (this.m_dataBurnerHelper.AddFile(after_fileitem.Parent, after_fileitem))
            {
                this.m_dataBurnerHelper.RemoveFile(after_fileitem);
            }
        }

        /// <summary>
        /// Removes item through the helper for the current mode, then from _srcTemp only if the
        /// helper succeeded. The final result is the collection's Remove result, so it is false
        /// when the item is not in _srcTemp. In AUDIOCD mode RemoveTrack is used whatever
        /// IsDirectory says. The file named by the path field is deleted if present, whether or not
        /// RemoveTrack succeeded.
        /// </summary>
        private bool RemoveFile(FileItem item)
        {
            bool isSuccess = false;

            if (_burnMode == BurnMode.AUDIOCD)
            {
                isSuccess = this.m_audioBurnerHelper.RemoveTrack(item);
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            else if (item.IsDirectory == true)
            {
                isSuccess = this.m_dataBurnerHelper.RemoveFolder(item);
            }
            else
            {
                isSuccess = this.m_dataBurnerHelper.RemoveFile(item);
            }

            if (isSuccess == true)
            {
                // _srcTemp must already hold the list view's collection at this point.
                isSuccess = _srcTemp.Remove(item);
            }
            return isSuccess;
        }

        /// <summary>
        /// Does the same helper dispatch as RemoveFile but leaves every collection untouched; the
        /// caller updates the list on success.
        /// </summary>
        private bool RemoveBurnFileitem(FileItem prev_fileitem)
        {
            bool isSuccess = false;

            if (_burnMode == BurnMode.AUDIOCD)
            {
                isSuccess = this.m_audioBurnerHelper.RemoveTrack(prev_fileitem);
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            else if (prev_fileitem.IsDirectory == true)
            {
                isSuccess = this.m_dataBurnerHelper.RemoveFolder(prev_fileitem);
            }
            else
            {
                isSuccess = this.m_dataBurnerHelper.RemoveFile(prev_fileitem);
            }

            return isSuccess;
        }

        /// <summary>
        /// Walks indexes from last to first so each removal does not shift indexes still to be
        /// visited. For example, with three rows where 0 and 2 are checked, removing 2 first keeps
        /// index 0 valid. Items[i] is read against the source count, so view order must match the
        /// source collection.
        /// </summary>
        private void RemoveCheckedList()
        {
            ObservableCollection<FileItem> RealObsCollection = ui_listviewFileList.ItemsSource as ObservableCollection<FileItem>;
            int listcount_temp = RealObsCollection.Count;
            for (int i = listcount_temp - 1; i >= 0; i--)
            {
                FileItem file = ui_listviewFileList.Items[i] as FileItem;
                if (file.IsSelected == true)
                {
                    // Audio rows leave only the bound collection and no helper is called. Data
                    // rows are removed from the view only after RemoveBurnFileitem succeeds.
                    if (_burnMode == BurnMode.AUDIOCD)
                    {
                        RealObsCollection.RemoveAt(i);
                    }
                    else
                    {
                        if (RemoveBurnFileitem(file))
                        {
                            RemoveListview(file);
                        }
                    }
                }
            }
            // Totals are recalculated once, after all removals.
            CalcTotalTotalSize();
        }

        /// <summary>
        /// Removes selected rows from _CurrentItem.FileList only, without calling either burner
        /// helper, and keeps rows whose IsMoveUp is true. The loop runs in reverse because
        /// SelectedItems shrinks as rows leave the list.
        /// </summary>
        private void RemoveFiles()
        {
            int count = ui_listviewFileList.SelectedItems.Count;  //선택된 row 각각의 리스트위치 반환
            for (int i = count - 1; i >= 0; i--)
            {
                FileItem file = ui_listviewFileList.SelectedItems[i] as FileItem;  //선택된 ui_listviewFileList의 FileItem타입인 모든 Row객체 반환
                if (file.IsMoveUp == false)
                {
                    RemoveListview(file);
                }
            }
            SetGageValues();
            ui_listviewFileList.UnselectAll();
        }

        /// <summary>
        /// Both modes remove from _CurrentItem.FileList. Any exception is caught and dropped, so a
        /// failed removal returns silently.
        /// </summary>
        private void RemoveListview(FileItem file)
        {
            try
            {
                if (this._burnMode == BurnMode.DATACD)
                {
                    this._CurrentItem.FileList.Remove(file);
                }
                else
                {
                    this._CurrentItem.FileList.Remove(file);

                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Registers an already built FileItem with the data helper, passing true as the third
        /// argument. It returns the helper's result, or false on exception. Failures produce the
        /// same ResultCode-based popups as the path-based overload, but nothing is logged.
        /// </summary>
        private bool AddFileItem(FileItem parentItem, FileItem item, bool isAddFile)//파일 그리기
        {
            bool result = false;
            try
            {
                result = this.m_dataBurnerHelper.AddFile(parentItem, item, true);
            }
            catch (Exception e)
            {
                string msg = e.Message;

                if ((int)m_dataBurnerHelper.ResultCode == 660)
                {
                    string msg_temp = string.IsNullOrEmpty(parentItem.Name) ? CalleVex.Common.Resources.Res.CDB_MSG_OVERSIZE : string.Format("{0}\r\n{1}", item.Name, CalleVex.Common.Resources.Res.CDB_MSG_OVERSIZE);
                    MessageBoxPopupSayOk(TypedMessagePanel.MessageType.ERROR, msg_temp);
                }
                else if ((int)m_dataBurnerHelper.ResultCode == 597)
                {
                    string msg_temp = string.IsNullOrEmpty(parentItem.Name) ? CalleVex.Common.Resources.Res.CDB_MSG_OVERSIZE : string.Format("{0}\r\n{1}", item.Name, "파일명이 SDK에서 지원하지 않는 포멧이므로 파일을 추가 할 수 없습니다.");
                    MessageBoxPopupSayOk(TypedMessagePanel.MessageType.ERROR, msg_temp);
                }
                else
                {
                    string msg_temp = string.IsNullOrEmpty(parentItem.Name) ? CalleVex.Common.Resources.Res.CDB_MSG_OVERSIZE : string.Format("{0}\r\n{1}", item.Name, "파일명이 SDK에서 지원하지 않는 포멧이므로 파일을 추가 할 수 없습니다.");
                    MessageBoxPopupSayOk(TypedMessagePanel.MessageType.ERROR, msg_temp);
                }

            }

            return result;
        }

        /// <summary>
        /// Creates the folder through the helper and, on success, walks its contents with
        /// GetRenameFileList. The path is DestinationPath and Name joined with no separator, so
        /// "\\A\\" + "B" gives "\\A\\B" while "\\A" + "B" gives "\\AB". A false from CreateFolder
        /// returns at once; exceptions go to ErrorMessageHandler and return false.
        /// </summary>
        private bool AddFolderItem(FileItem parentItem, FileItem item, bool isAddFile)//폴더 그리기
        {
            bool result = false;
            try
            {
                result = this.m_dataBurnerHelper.CreateFolder(parentItem, item);

                if (result == false)
                {
                    return result;
                }

                GetRenameFileList(item, item.DestinationPath + item.Name);
            }
            catch (Exception e)
            {
                this.ErrorMessageHandler(e);
            }

            return result;
        }

        /// <summary>
        /// Wraps the audio helper: it returns the helper's answer, or false after
        /// ErrorMessageHandler when the call throws.
        /// </summary>
        private bool AddTrack(FileItem item)
        {
            bool result = false;
            try
            {
                result = this.m_audioBurnerHelper.AddTrack(item);
            }
            catch (Exception e)
            {
                this.ErrorMessageHandler(e);
            }
            return result;
        }

        /// <summary>
        /// Same wrapper pattern for track removal; false covers both refusal and exception.
        /// </summary>
        private bool RemoveTrack(FileItem item)
        {
            bool result = false;
            try
            {
                result = this.m_audioBurnerHelper.RemoveTrack(item);
            }
            catch (Exception e)
            {
                this.ErrorMessageHandler(e);
            }
            return result;
        }

        /// <summary>
        /// Folder removal through the data helper; exceptions are reported and turned into false.
        /// </summary>
        private bool RemoveFolderItem(FileItem item)
        {
            bool result = false;
            try
            {
                result = this.m_dataBurnerHelper.RemoveFolder(item);
            }
            catch (Exception e)
            {
                this.ErrorMessageHandler(e);
            }
            return result;
        }

        /// <summary>
        /// File removal through the data helper, with the same false-on-exception rule.
        /// </summary>
        private bool RemoveFileItem(FileItem item)
        {
            bool result = false;
            try
            {
                result = this.m_dataBurnerHelper.RemoveFile(item);
            }
            catch (Exception e)
            {
                this.ErrorMessageHandler(e);
            }

            return result;
        }

        /// <summary>
        /// Maps the detected media type to a coarse category. Any type not listed in the three
        /// groups falls through to MT_UNKNOWN.
        /// </summary>
        private FileType GetFileType(string filePath)
        {
            EMediaType type = FileFormat.Instance.RetrieveFileMediaType(filePath);

            FileType resultType = FileType.MT_UNKNOWN;

            if (type == EMediaType.MT_MPEG1 || type == EMediaType.MT_MPEG1LAYER3 || type == EMediaType.MT_MPEG1LAYER2 || type == EMediaType.MT_WMA
             || type == EMediaType.MT_AIFF || type == EMediaType.MT_FLAC
             || type == EMediaType.MT_3GPP || type == EMediaType.MT_AAC || type == EMediaType.MT_OGG)
            {
                resultType = FileType.MT_AUDIO;
            }
            else if (type == EMediaType.MT_AVI || type == EMediaType.MT_MPEG2TS || type == EMediaType.MT_ASF || type == EMediaType.MT_MPEG2PS
             || type == EMediaType.MT_MP4 || type == EMediaType.MT_QUICKTIME || type == EMediaType.MT_RM || type == EMediaType.MT_M2TS
             || type == EMediaType.MT_MKV || type == EMediaType.MT_TS || (type == EMediaType.MT_WMV) || type == EMediaType.MT_DIVX || type == EMediaType.MT_XVID)
            {
                resultType = FileType.MT_VIDEO;
            }
            else if (type == EMediaType.MT_JPEG || type == EMediaType.MT_JPEG2 || type == EMediaType.MT_PNG || type == EMediaType.MT_TIFF)
            {
                resultType = FileType.MT_IMAGE;
            }

            return resultType;
        }

        /// <summary>
        /// Checks membership of the built-in Administrators group. It also stores the answer in
        /// _isAdmin as a side effect.
        /// </summary>
        private bool IsAdministrator()
        {
            bool bResult = false;

            WindowsIdentity windowsPrincipal = WindowsIdentity.GetCurrent();

            WindowsPrincipal principal = new WindowsPrincipal(windowsPrincipal);

            if (principal.IsInRole(WindowsBuiltInRole.Administrator))
            {
                this._isAdmin = true;
                bResult = true;
            }
            else
            {
                this._isAdmin = false;
            }

            return bResult;
        }
        /// <summary>
        /// 파일을 실행할 수 있는 위젯타입을 리턴한다.
        /// </summary>
        /// <param name="file">파일명</param>
        /// <returns></returns>
        private String GetExecutableWidgetType(String file)
        {
            String executableWidgetType = String.Empty;

            FileFormat.Instance.GetMediaTypeString(file);

            return executableWidgetType;
        }

        /// <summary>
        /// 상위 부모파일에 자기 부모파일을 입힘.
        /// </summary>
        /// <param name="parent"></param>
        private void SetParentEntirely(FileItem parent)
        {
            // Sets each child's parent to the node that holds it, then recurses depth-first, so
            // the whole subtree is relinked. Recursion depth equals tree depth.
            foreach (FileItem item in parent.FileList)
            {
                item.SetParent(parent);
                SetParentEntirely(item);
            }
        }

        /// <summary>
        /// 오디오의 시간 표현 문자열 포맷
        /// </summary>
        /// <param name="pSeconds"></param>
        /// <returns></returns>
        private string FormatDurationTime(long pSeconds)
        {
            if (pSeconds <= 0)
            {
                return " 00:00 ";
            }
            else if (pSeconds < 60)
            {
                return " 00:" + pSeconds + " ";
            }
            else if (pSeconds < 3600)
            {
                long lmin, lsec;

                lmin = pSeconds / 60; //분
                lsec = (pSeconds) - (lmin * 60); //초

                return string.Format(" {0:00}:{1:00} ", lmin, lsec);
            }

            else
            {
                // Takes whole hours first, then minutes from the remainder. For 3725, lhour is 1
                // and ltemp 3600, lmin is 2 and ltemp 3720, lsec is 5, giving " 01:02:05 ".
                long lhour, lmin, lsec;
                long ltemp = 0;
                lhour = pSeconds / 60 / 60;
                ltemp += lhour * 60 * 60;
                lmin = (pSeconds - ltemp) / 60;
                ltemp += lmin * 60;
                lsec = (pSeconds - ltemp);

                return string.Format(" {0:00}:{1:00}:{2:00} ", lhour, lmin, lsec);
            }
        }

        /// <summary>
        /// Kbytes, Mbytes 크기 표현 문자열 포맷
        /// </summary>
        /// <param name="pSize"></param>
        /// <returns></returns>
        private string FormatSize(long pSize)
        {
            // The integer division runs before the cast, so Math.Round always sees a whole number
            // and the size is truncated. For example, 1536 gives "1 Kb", 1048575 gives "1023 Kb"
            // and 5500000 gives "5 Mb". Zero or negative gives "0 Kb".
            if (pSize > 0)
            {
                if (pSize < (1024 * 1024))
                {
                    return Math.Round((double)(pSize / 1024), 0) + " Kb";
                }
                else
                {
                    return Math.Round((double)(pSize / (1024 * 1024)), 0) + " Mb";
                }
            }

            return "0 Kb";
        }

        /// <summary>
        /// Shows megaTemp (total size) against diskSize on two bars: the main bar up to capacity
        /// and the Ex bar for the overflow. It then colours the disc-type label and may enable the
        /// burn button. A diskSize of 0 uses a fixed threshold of 8.5 * 1000 against the main bar's
        /// Maximum. That branch returns early and skips the label colouring below.
        /// </summary>
        private void SetProgressBarLarge(double megaTemp, long diskSize)
        {
            // Called with null sender and arguments before the bar values are set.
            this.CdBurnProgressBar_SizeChange(null, null);

            if (diskSize == 0)
            {
                if (megaTemp > 8.5 * 1000)
                {
                    //ex bar 2
                    this.ui_cdBurnProgressBar_Ex.StandardValue = 1e-006;
                    this.ui_cdBurnProgressBar_Ex.OverbunValue = 1e-006;
                    this.ui_cdBurnProgressBar_Ex.Value = megaTemp - this.ui_cdBurnProgressBar.Maximum;

                    //standard bar 1
                    this.ui_cdBurnProgressBar.StandardValue = 1;
                    this.ui_cdBurnProgressBar.OverbunValue = 1;
                    this.ui_cdBurnProgressBar.Value = this.ui_cdBurnProgressBar.Maximum;
                    return;
                }
                else
                {
                    this.ui_cdBurnProgressBar_Ex.Value = 0;
                    this.ui_cdBurnProgressBar.Value = megaTemp;
                    return;
                }
            }
            else
            {
                // For example, with diskSize 700 and megaTemp 800, the main bar shows 700 and the
                // Ex bar 100. The later check 700 < 800 then picks the over-capacity colours and
                // enables burning.
                if (diskSize < megaTemp)
                {
                    //bar 1
                    this.ui_cdBurnProgressBar.StandardValue = 1e-006;
                    this.ui_cdBurnProgressBar.OverbunValue = 1e-006;
                    this.ui_cdBurnProgressBar.Value = (double)diskSize;

                    //bar2
                    this.ui_cdBurnProgressBar_Ex.StandardValue = 1e-006;
                    this.ui_cdBurnProgressBar_Ex.OverbunValue = 1e-006;
                    this.ui_cdBurnProgressBar_Ex.Value = megaTemp - diskSize;
                }
                else
                {
                    // Within capacity, StandardValue is set to diskSize. For example, 500 of 700
                    // leaves the Ex bar at 0 and the main bar at 500.
                    this.ui_cdBurnProgressBar_Ex.Value = 0;
                    this.ui_cdBurnProgressBar.StandardValue = diskSize;
                    this.ui_cdBurnProgressBar.OverbunValue = diskSize;
                    this.ui_cdBurnProgressBar.Value = megaTemp;

                    ui_tbkDiskType.Background = new SolidColorBrush(Color.FromRgb(204, 214, 229));
                    ui_tbkDiskType.Foreground = new SolidColorBrush(Color.FromRgb(70, 89, 112));
                }
            }

            // With no medium the label is greyed and the burn button is left as it was.
            if (MediumType.NO_MEDIUM == this._mediumType)
            {
                this.ui_tbkDiskType.Background = new SolidColorBrush(Color.FromRgb(202, 203, 205));
                this.ui_tbkDiskType.Foreground = new SolidColorBrush(Color.FromRgb(129, 129, 129));

            }
            else
            {
                if (this.ui_cdBurnProgressBar.Value < megaTemp)
                {
                    ui_tbkDiskType.Background = new SolidColorBrush(Color.FromRgb(246, 213, 186));
                    ui_tbkDiskType.Foreground = new SolidColorBrush(Color.FromRgb(248, 104, 25));
                    this.ui_btnCDBurn.IsEnabled = true;
                }
                else if (0d == this.ui_cdBurnProgressBar.Value)
                {
                    ui_tbkDiskType.Background = new SolidColorBrush(Color.FromRgb(204, 214, 229));
                    ui_tbkDiskType.Foreground = new SolidColorBrush(Color.FromRgb(70, 89, 112));
                }
                else
                {
                    ui_tbkDiskType.Background = new SolidColorBrush(Color.FromRgb(204, 214, 229));
                    ui_tbkDiskType.Foreground = new SolidColorBrush(Color.FromRgb(70, 89, 112));
                    this.ui_btnCDBurn.IsEnabled = true;
                }
            }
        }
    }
}
