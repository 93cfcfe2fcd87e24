/*
 * Moves diary data between the desktop and a connected phone. The export path lets the user pick
 * an optional date range and a save file, then returns a local file service. The import path,
 * Merge, folds a loaded file's data into the device's data and writes one binary file per item to
 * a local folder. Merge marks source items as ADD, builds their bytes, and lets MergeDatas resolve
 * duplicates and mission slots with the user. CheckOverFlow then trims what exceeds device limits,
 * and the Make* methods serialize diaries, anylogs, stickers and decos into header-plus-record
 * byte layouts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.IO;

using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.MainUI;
using Kies.Common.Util;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Plugin.DeviceHost;
using Kies.UI.Dialogs;
using Kies.Locale.Resources;
using System.Windows.Threading;
using DeviceHost.Popup;
using Category = CalleVex.Common.Data.Category;

namespace DeviceHost.Pims
{
    /// <summary>
    /// Holds the diary import and export logic on top of the shared PIMS workspace. Its only state
    /// between calls is TargetDeviceConnectionInfo and FileName. The merge helpers change the
    /// MyDiaryData objects passed to them in place, except where a Clone is taken first.
    /// </summary>
    class MyDiaryWorkspaceViewModel : PimsWorkspaceViewModel
    {
        /// <summary>
        /// Connection the imported data goes to. Merge reads its VolumeInfo to set the result's
        /// TargetMemory, and CheckDuplication reads it to decide which memory type counts as a
        /// duplicate, so it must be assigned before Merge runs; a null value throws at those reads.
        /// </summary>
        public IDeviceConnectionInfo TargetDeviceConnectionInfo { get; set; }

        #region Macro
        /// <summary>
        /// Fixed field widths of the binary layouts. A top-level header is MAIN_PART_NAME_SIZE +
        /// SIZE_HEAD_SIZE + MAIN_PART_RESERVED = 17 + 4 + 64 = 85 bytes, which is the 85 added to
        /// main-part lengths in MakeDiaryByte and MakeAnylogByte; changing any of the three
        /// constants changes that sum.
        /// </summary>
        private const int MAIN_PART_NAME_SIZE = 17;
        private const int MAIN_PART_RESERVED = 64;
        /// <summary>
        /// Each record made by MakeMainPartBytes is a zero-padded 33-byte type name, a 4-byte
        /// length, then the value, so a 4-byte int field takes 41 bytes in total.
        /// </summary>
        private const int MIME_HEAD_SIZE = 33;
        /// <summary>
        /// Width of every int field and length prefix; BitConverter.GetBytes of an int yields
        /// exactly this many bytes, so int values fill the field with no padding.
        /// </summary>
        private const int SIZE_HEAD_SIZE = 4;
        /// <summary>
        /// Width of the fixed name fields in deco and sticker blocks (block title, deco kind, image
        /// type). Shorter names are zero-padded by MakeDecoPartBytes, and a longer one makes it
        /// return null.
        /// </summary>
        private const int DECO_HEAD_SIZE = 17;
        /// <summary>
        /// Appears only in the deco length field, where together with DECO_TEXT_SIZE and the image
        /// size it gives 140 + 257 + ImageSize.
        /// </summary>
        private const int DECO_OBJ_SIZE = 140;
        private const int DECO_RESERVED = 56;
        /// <summary>
        /// Fixed width of a deco's text in Encoding.Default bytes; shorter text is zero-padded, and
        /// text longer than 257 bytes makes MakeDecoPartBytes return null.
        /// </summary>
        private const int DECO_TEXT_SIZE = 257;
        /// <summary>
        /// Whole sticker block: 17 title + 4 length + 16 for X, Y, width and height + 1 z-order
        /// byte + 8 for LCD width and height + 56 reserved + 4 sticker ID = 106. MakeStickerPart
        /// allocates exactly this size and writes STICKER_OBJ_SIZE, also 106, as its length.
        /// </summary>
        private const int STICKER_SIZE = 106;
        private const int STICKER_OBJ_SIZE = 106;
        private const int STICKER_RESERVED = 56;
        #endregion

        /// <summary>
        /// Path chosen in the export save dialog; MergeDatas also shows it in the anylog
        /// compatibility message.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// Passes the diary profile category and its display strings to the base workspace; no
        /// state of its own is set here.
        /// </summary>
        public MyDiaryWorkspaceViewModel(IDeviceHost deviceHost) : base(deviceHost, deviceHost.DeviceHelper, PROFILECATEGORY_DEVICE.PROFILE_MYDIARY, "MyDiary", "Test")
        {
        }

        /// <summary>
        /// Does no refresh work and always reports success, so the base refresh flow carries on
        /// with no diary-specific reload.
        /// </summary>
        public override bool RefreshContent(object data)
        {
            return true;
        }

        /// <summary>
        /// A diary counts as empty when the mission, anylog, diary and today counts are all zero.
        /// Today-deco items are not part of the test, so data holding only decos is still treated
        /// as empty and the export stops.
        /// </summary>
        private bool IsEmptyDiary(MyDiaryData diaryData)
        {
            if (0 == diaryData.MissionCount
                && 0 == diaryData.AnylogCount
                && 0 == diaryData.DiaryCount
                && 0 == diaryData.TodayCount)
            {
                return true;
            }

            return false;
        }

        #region EXPORT flow

        /// <summary>
        /// Export entry point: returns the local file service to write to, or null when the data is
        /// empty or the user cancels either dialog. The chosen date range is applied twice: today
        /// items outside it are removed here from sourceData itself, and the same range is handed
        /// to the service as StartTime and EndTime.
        /// </summary>
        public override IService CreateLocalService(ref Object sourceData)
        {
            // These defaults span every possible item; they stay in force when there are no today
            // items or the user picks transfer-all.
            DateTime startTime = new DateTime();
            DateTime endTime = new DateTime(9999, 12, 31);

            MyDiaryData diaryData = sourceData as MyDiaryData;
            // A null or empty source shows the empty-content message and yields null, which tells
            // the caller there is nothing to export.
            if (null == diaryData || this.IsEmptyDiary(diaryData))
            {
                KiesMessageBox.Show(string.Format(Res.MSG_EmptyContent, Res.MNU_MyDiary));
                return null;
            }

            // Only Android
            if (0 < diaryData.TodayList.Count)
            {
                // The popup only appears when today items exist; its view model supplies
                // IsAllTransfer and the start and end date strings read below. OK goes on, and any
                // other result abandons the export.
                TransferPIMsDataToDevice transferPopup = new TransferPIMsDataToDevice();
                TransferPIMsDataToDeviceVM transferVM = new TransferPIMsDataToDeviceVM(null, null);
                transferVM.PimsType = PimsTypeEnum.Mydiary;
                transferPopup.DataContext = transferVM;

                KiesPopupFrame.Show(Application.Current.MainWindow, transferPopup, Res.MNU_PIMS_Export, false);

                if (System.Windows.MessageBoxResult.OK == transferPopup.Result)
                {
                    if (false == transferVM.IsAllTransfer)
                    {
                        // Both date strings go through DateTime.Parse in the current culture, so a
                        // string it cannot read throws out of this method.
                        startTime = DateTime.Parse(transferVM.StartDate);
                        endTime = DateTime.Parse(transferVM.EndDate);

                        DateTime dt = DateTime.Parse(transferVM.EndDate);
                        // Adds one day to the parsed end date so the whole last day is inside the
                        // range. An end date parsed at midnight becomes midnight of the next day,
                        // and an item at exactly that instant still passes the <= test below.
                        endTime = new DateTime(dt.Ticks + new DateTime(new TimeSpan(24, 0, 0).Ticks).Ticks);

                        // Walks backward so removing an item does not shift the ones still to be
                        // checked. Items whose Date ticks lie in the inclusive range from
                        // startTime to endTime are kept.
                        for (int i = diaryData.TodayList.Count - 1; i >= 0; i--)
                        {
                            TodayItem items = diaryData.TodayList[i];
                            if (items.Date.Ticks >= startTime.Ticks && items.Date.Ticks <= endTime.Ticks)
                                continue;
                            diaryData.TodayList.Remove(items);
                        }
                    }
                }
                else
                {
                    return null;
                }
            }

            // Save to Pims
            PimsSaveFileDialog saveDlg = new PimsSaveFileDialog();
            // The save dialog offers only the .NFT format, and the default folder is created first
            // so the dialog can open in it.
            saveDlg.DefaultExt = "NFT";

            string InitDirectory = DefaultPIMSFolderPath;
            if (!Directory.Exists(InitDirectory))
            {
                Directory.CreateDirectory(InitDirectory);
            }

            saveDlg.InitialDirectory = InitDirectory;
            saveDlg.Filter = GetFilter(PimsTask.DataProcessFlowEnum.Save);
            // Proposes the first numbered name not yet used in that folder; see
            // GetDefaultFileNameOfCurrentService.
            saveDlg.FileName = GetDefaultFileNameOfCurrentService(saveDlg.InitialDirectory, saveDlg.DefaultExt);

            // Cancel aborts the export; any other result stores the chosen location through
            // SaveLastLocation before going on.
            if (System.Windows.Forms.DialogResult.Cancel == saveDlg.ShowDialog())
            {
                return null;
            }
            else
            {
                SaveLastLocation(saveDlg.FileName);
            }

            string password = saveDlg.Password;

            // Stops when CheckPCMemory reports that the target drive cannot take the data.
            if (false == this.CheckPCMemory(typeof(MyDiaryData), base.GetDriveName(saveDlg.FileName), diaryData))
            {
                return null;
            }

            // A file already at the chosen path is deleted before the service is created, so the
            // service starts with no file at that path.
            if (true == File.Exists(saveDlg.FileName))
            {
                File.Delete(saveDlg.FileName);
            }

            // The dialog's password goes to the local file service. The result is then cast to
            // MyDiaryLocalService to pass the date range, so the factory must return that type for
            // this category.
            IService service = _serviceProvider.CreateLocalFileService(_deviceProfileCategory, saveDlg.FileName, true, password);
            FileName = saveDlg.FileName;

            MyDiaryLocalService localService = service as MyDiaryLocalService;
            localService.StartTime = startTime;
            localService.EndTime = endTime;

            return service;
        }


        /// <summary>
        /// Builds the default save name from the profile category text with CR/LF removed, plus a
        /// three-digit counter that starts at 001, and takes the first number whose file does not
        /// exist yet. If name001.NFT and name002.NFT are present, it returns name003; the result
        /// carries no folder and no extension.
        /// </summary>
        private string GetDefaultFileNameOfCurrentService(string InitDirectory, string defaultExt)
        {
            string defName = _deviceProfileCategory.ToString();
            defName = defName.Replace("\r\n", "");

            int nFileNum = 1;
            string temp = string.Format("{0}{1:d3}", defName, nFileNum);
            // Each candidate is checked as InitDirectory\name.ext. The d3 format pads to three
            // digits but grows past 999 as needed, so the thousandth try is name1000.
            while (File.Exists(InitDirectory + "\\" + temp + "." + defaultExt))
            {
                nFileNum++;
                temp = string.Format("{0}{1:d3}", defName, nFileNum);
            }
            return temp;
        }

        #endregion // EXPORT flow


        #region IMPORT Flow

        /// <summary>
        /// Delegates to the base ExportToFile overload with no data and no target.
        /// </summary>
        public override bool ExportToFile()
        {
            return this.ExportToFile(null, null);
        }

        /// <summary>
        /// Writes each item's serialized bytes into the local diary folder. Diaries go into
        /// diary\&lt;year&gt;-&lt;MM&gt; subfolders, anylogs into anylog, and today decos into
        /// today, each under the file name the item reports; items with null bytes are skipped.
        /// </summary>
        private void CreateDiaryFile(object dstData, Dictionary<object, byte[]> fileList)
        {
            MyDiaryData data = dstData as MyDiaryData;
            // All three folders sit under MyDiaryData.localMyDiaryFilePath.
            string FilePath = MyDiaryData.localMyDiaryFilePath + "\\" + "diary";

            string FilePathAnylog = MyDiaryData.localMyDiaryFilePath + "\\" + "anylog";
            string FilePathTodayMemo = MyDiaryData.localMyDiaryFilePath + "\\" + "today";

            foreach (DiaryItem dt in data.DiaryList)
            {
                OBRARENLogger.Log(string.Format("[MyDiary] Create DiaryFile FileName : {0}", FilePath + dt.GetFileName()));
                if (dt.fileByte != null && dt.fileByte.Length >= 0)
                {
                    // Zero-pads single-digit months: month 3 becomes "03", so the folder is named
                    // <year>-03.
                    String dateYm = dt.Date.Month.ToString();

                    if (dateYm.Length < 2)
                    {
                        dateYm = "0" + dt.Date.Month.ToString();
                    }
                    else
                    {
                        dateYm = dt.Date.Month.ToString();
                    }

                    dateYm = dt.Date.Year.ToString() + "-" + dateYm;

                    // The file name comes from the item itself; only the year-month subfolder is
                    // added here.
                    CreateFile(FilePath + "\\" + dateYm, dt.fileByte, dt.GetFileName());
                }
            }

            foreach (AnyLogItem log in data.AnyLogList)
            {
                OBRARENLogger.Log(string.Format("[MyDiary] Create Anylog FileName : {0}", FilePath + log.GetFileName()));
                if (log.fileByte != null && log.fileByte.Length >= 0)
                {
                    CreateFile(FilePathAnylog, log.fileByte, log.GetFileName());
                }
            }

            // Decos with null bytes are skipped. In Merge, RemoveEmptyFile has already removed
            // those, along with decos whose bytes are empty.
            foreach (TodayDecoItem todayDeco in data.TodayDecoList)
            {
                if (todayDeco.fileByte != null)
                {
                    OBRARENLogger.Log(string.Format("[MyDiary] CreateDecoFile FileName : {0}", FilePath + todayDeco.GetFileName()));
                    CreateFile(FilePathTodayMemo, todayDeco.fileByte, todayDeco.GetFileName());
                }
            }
        }

        /// <summary>
        /// Creates the folder if needed and writes the bytes to path\fileName, replacing any
        /// existing file because File.Create truncates it. Errors are logged and swallowed, so one
        /// failed item does not stop the loops in CreateDiaryFile. The finally block closes the
        /// writer and the stream whether or not the write succeeded.
        /// </summary>
        private void CreateFile(string path, byte[] fileByte, string fileName)
        {
            FileStream fs = null;
            BinaryWriter bw = null;
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                fs = File.Create(path + "\\" + fileName);
                bw = new BinaryWriter(fs);
                bw.Write(fileByte);
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.ToString());
                OBRARENLogger.Log(e.Source);
            }
            finally
            {
                if (bw != null)
                    bw.Close();
                if (fs != null)
                    fs.Close();
            }
        }
        /// <summary>
        /// Import merge pipeline, and its order matters. ModeChange first marks every source
        /// mission, anylog, diary and today item as ADD, so the ADD filters in MergeDatas accept
        /// them. GetDiaryFileByte then sets anylog themes and builds bytes; those themes feed into
        /// the anylog names compared for duplicates. Merging, overflow trimming, empty-file removal
        /// and writing follow. Returns null when the user cancels or declines the overflow notice,
        /// and returns the merged data unwritten when it holds no items.
        /// </summary>
        public override object Merge(Object srcData, Object dstData, object srcservice, Object deviceservice, string displayName)
        {
            OBRARENLogger.Log("[MyDiary] ModeChange()");
            this.ModeChange(srcData, OperationMode.ADD);

            OBRARENLogger.Log("[MyDiary] GetDiaryFileByte()");
            this.GetDiaryFileByte(srcData, dstData);

            OBRARENLogger.Log("[MyDiary] Source(File) DiaryData List");
            MyDiaryData.DiaryLog(srcData as MyDiaryData);

            OBRARENLogger.Log("[MyDiary] Destination(Phone) DiaryData List");
            MyDiaryData.DiaryLog(dstData as MyDiaryData);

            OBRARENLogger.Log("[MyDiary] MergeDatas()");
            // MergeDatas returns null when the user cancels a duplicate, mission or today-memo
            // prompt.
            MyDiaryData data = MergeDatas(srcData, dstData) as MyDiaryData;
            
            if (null == data)
            {
                return null;
            }

            // With nothing left to add after de-duplication, the empty result is returned without
            // overflow checks or file writes.
            if(0 == data.ItemsCount)
            {
                return data;
            }

            OBRARENLogger.Log("[MyDiary] CheckOverFlow()");
            // True means the user declined the overflow notice. When it returns false, the items
            // over the device limits have already been removed from data.
            if (this.CheckOverFlow(dstData, data))
            {
                return null;
            }

            // Only a PLUGABLE_EXTERNAL connection switches the result to external memory;
            // otherwise TargetMemory keeps the value MergeDatas copied from the source.
            if (VolumeInfo.PLUGABLE_EXTERNAL == TargetDeviceConnectionInfo.VolumeInfo)
            {
                data.TargetMemory = MemoryType.External;
            }

            // Must run before CreateDiaryFile, so that items whose serialization failed or whose
            // bytes were trimmed, and later items with a repeated file name, are not written.
            RemoveEmptyFile(data);

            OBRARENLogger.Log("[MyDiary] CreateDiaryFile()");
            this.CreateDiaryFile(data, null);

            MyDiaryData.DiaryLog(data);

            return data;
        }

        /// <summary>
        /// Drops today decos, anylogs and diaries that have no bytes. It then removes later anylogs
        /// whose GetFileName_RemoveIDX matches an earlier one, and later diaries whose GetFileName
        /// matches an earlier one, so the first occurrence of each name survives. All loops run
        /// from the end so RemoveAt does not skip elements.
        /// </summary>
        private void RemoveEmptyFile(MyDiaryData data)
        {
            // Because byte-less items are removed first, an earlier empty item cannot cause a
            // later item with bytes to be dropped as its duplicate.
            for (int i = data.TodayDecoList.Count - 1; i >= 0; i--)
            {
                TodayDecoItem deco = data.TodayDecoList[i];
                if (deco.fileByte == null || deco.fileByte.Length == 0)
                {
                    data.TodayDecoList.RemoveAt(i);
                }
            }
            for (int i = data.AnylogCount - 1; i >= 0; i--)
            {
                AnyLogItem deco = data.AnyLogList[i];
                if (deco.fileByte == null || deco.fileByte.Length == 0)
                {
                    data.AnyLogList.RemoveAt(i);
                }
            }
            for (int i = data.DiaryCount - 1; i >= 0; i--)
            {
                DiaryItem deco = data.DiaryList[i];
                if (deco.fileByte == null || deco.fileByte.Length == 0)
                {
                    data.DiaryList.RemoveAt(i);
                }
            }

            // For each item from the end, earlier positions are searched for the same name and the
            // later item is removed. With names [a, b, a], index 2 matches index 0 and is removed,
            // leaving [a, b].
            for (int i = data.AnylogCount - 1; i >= 0; i--)
            {
                for (int j = i - 1; j >= 0; j--)
                {
                    if (data.AnyLogList[i].GetFileName_RemoveIDX() == data.AnyLogList[j].GetFileName_RemoveIDX())
                    {
                        data.AnyLogList.RemoveAt(i);
                        break;
                    }
                }
            }

            for (int i = data.DiaryCount - 1; i >= 0; i--)
            {
                for (int j = i - 1; j >= 0; j--)
                {
                    if (data.DiaryList[i].GetFileName() == data.DiaryList[j].GetFileName())
                    {
                        data.DiaryList.RemoveAt(i);
                        break;
                    }
                }
            }
        }
        #endregion // IMPORT Flow

        /// <summary>
        /// Builds the Windows Forms filter string of description|pattern pairs: three entries for
        /// loading, one .NFT entry for saving, and an empty string for any other flow.
        /// </summary>
        protected override String GetFilter(PimsWorkspaceViewModel.PimsTask.DataProcessFlowEnum flow)
        {
            StringBuilder strFilter = new StringBuilder();
            if (PimsTask.DataProcessFlowEnum.Load == flow)
            {
                strFilter.Append(string.Format("{0}(*.NFT, *.NTF)|*.NFT;*.NDF|", Res.MNU_LoadDiary_AllFile));
                strFilter.Append(string.Format("{0}(*.NFT)|*NFT|", Res.MNU_LoadDiary_DiaryFile));
                strFilter.Append(string.Format("{0}(*.NDF)|*.NDF", Res.MNU_LoadDiary_NPCFile));
            }
            else if (PimsTask.DataProcessFlowEnum.Save == flow)
            {
                strFilter.Append(string.Format("{0}(*.NFT)|*.NFT", Res.MNU_LoadDiary_DiaryFile));
            }

            return strFilter.ToString();
        }

        /// <summary>
        /// Counts device-side today items of one type, whatever their mode.
        /// </summary>
        private int GetDeviceTodayCount(TodayItems items, TodayType type)
        {
            int cnt = 0;

            foreach (TodayItem item in items)
            {
                if (item.Type == type)
                {
                    cnt++;
                }
            }
            return cnt;
        }

        /// <summary>
        /// Counts only source items of the type whose mode is ADD. Items that MergeDatas turned
        /// into MODIFIED overwrites of existing device entries therefore add nothing to the total.
        /// </summary>
        private int GetFileTodayCount(TodayItems items, TodayType type)
        {
            int cnt = 0;
            foreach (TodayItem item in items)
            {
                if (item.Type == type && OperationMode.ADD == item.Mode)
                {
                    cnt++;
                }
            }
            return cnt;
        }

        /// <summary>
        /// Returns how many D-Day items exceed DDayMaxCount, or 0 when the sum is at most the
        /// limit. With 8 on the device, 5 being added and a limit of 10 it returns 3; a sum of
        /// exactly 10 returns 0.
        /// </summary>
        private int CheckOverFlowDDayList(TodayItems dstToday, TodayItems addToday, DeviceProfileInfoDiary profileInfo)
        {
            int dstCount = this.GetDeviceTodayCount(dstToday, TodayType.DDAY);
            int addCount = this.GetFileTodayCount(addToday, TodayType.DDAY);

            if (dstCount + addCount < profileInfo.DDayMaxCount)
            {
                return 0;
            }
            else
            {
                return dstCount + addCount - profileInfo.DDayMaxCount;
            }
        }

        /// <summary>
        /// Schedules and anniversaries share EventMaxCount. The device side counts both types,
        /// while the added side counts only schedules: with 6 device events, 3 new schedules and a
        /// limit of 8 it returns 1.
        /// </summary>
        private int CheckOverFlowSCheduleList(TodayItems dstToday, TodayItems addToday, DeviceProfileInfoDiary profileInfo)
        {
            int dstCount = this.GetDeviceTodayCount(dstToday, TodayType.SCHEDULE) + this.GetDeviceTodayCount(dstToday, TodayType.ANNIVERSARY);
            int addCount = this.GetFileTodayCount(addToday, TodayType.SCHEDULE);

            if (dstCount + addCount < profileInfo.EventMaxCount)
            {
                return 0;
            }
            else
            {
                return dstCount + addCount - profileInfo.EventMaxCount;
            }
        }

        /// <summary>
        /// Same shared EventMaxCount check, but here both types are counted on both sides.
        /// CheckOverFlow runs it after the schedule trim, so it sees the already reduced source
        /// list.
        /// </summary>
        private int CheckOverFlowAnniversaryList(TodayItems dstToday, TodayItems addToday, DeviceProfileInfoDiary profileInfo)
        {
            int dstCount = this.GetDeviceTodayCount(dstToday, TodayType.ANNIVERSARY) + this.GetDeviceTodayCount(dstToday, TodayType.SCHEDULE);
            int addCount = this.GetFileTodayCount(addToday, TodayType.ANNIVERSARY) + this.GetFileTodayCount(addToday, TodayType.SCHEDULE);
            if (dstCount + addCount < profileInfo.EventMaxCount)
            {
                return 0;
            }
            else
            {
                return dstCount + addCount - profileInfo.EventMaxCount;
            }
        }

        /// <summary>
        /// Counts missions with non-empty content on both sides; empty missions are free slots, as
        /// MergeDatas treats them.
        /// </summary>
        private int CheckOverFlowMissionList(MissionItems dstItems, MissionItems addItems, int MaxMissionCount)
        {
            int dstCount = 0;
            int addCount = 0;

            foreach (Mission item in dstItems)
            {
                if (false == String.IsNullOrEmpty(item.Content))
                    dstCount++;
            }

            foreach (Mission item in addItems)
            {
                if (false == String.IsNullOrEmpty(item.Content))
                    addCount++;
            }

            if (dstCount + addCount < MaxMissionCount)
            {
                return 0;
            }
            else
            {
                return (MaxMissionCount - (dstCount + addCount));
            }
        }

        /// <summary>
        /// Finds the connection to measure for a memory type among all connected devices. Internal
        /// takes the first connection that is an INTERNAL MTP volume or an EXTERNAL volume;
        /// External takes a PLUGABLE_EXTERNAL volume. For a model name containing "W880", the
        /// search returns right after that device without checking CanBeBrowsed. Other devices
        /// count only browsable connections, and a later device can replace an earlier match, so
        /// the last matching device wins. Null means nothing matched.
        /// </summary>
        private IDeviceConnectionInfo TargetDevice(MemoryType memoryType)
        {
            IDeviceConnectionInfo targetDevice = null;
            IList deviceList = PluginHost.DeviceCenter.GetConnectedDeviceList();

            foreach (IDeviceInfo deviceInfo in deviceList)
            {
                if (deviceInfo.ModelName.Contains("W880")) {
                    foreach (IDeviceConnectionInfo dcfInfo in deviceInfo.DeviceConnectionList) {
                        if (memoryType == MemoryType.Internal) {
                            if (dcfInfo.VolumeInfo == VolumeInfo.INTERNAL && dcfInfo.ConnectionMode == ConnectionMode.MTP) {
                                targetDevice = dcfInfo;
                                break;
                            }
                            if (dcfInfo.VolumeInfo != VolumeInfo.EXTERNAL)
                                continue;
                            targetDevice = dcfInfo;
                            break;
                        } else if (memoryType == MemoryType.External) {
                            if (dcfInfo.VolumeInfo != VolumeInfo.PLUGABLE_EXTERNAL)
                                continue;
                            targetDevice = dcfInfo;
                            break;
                        }
                    }
                    return targetDevice;
                }
                else
                {
                    foreach (IDeviceConnectionInfo dcfInfo in deviceInfo.DeviceConnectionList)
                    {
                        if (dcfInfo.CanBeBrowsed == true)
                        {
                            if (memoryType == MemoryType.Internal)
                            {
                                if (dcfInfo.VolumeInfo == VolumeInfo.INTERNAL && dcfInfo.ConnectionMode == ConnectionMode.MTP)
                                {
                                    targetDevice = dcfInfo;
                                    break;
                                }
                                else
                                {
                                    if (dcfInfo.VolumeInfo == VolumeInfo.EXTERNAL)
                                    {
                                        targetDevice = dcfInfo;
                                        break;
                                    }
                                    continue;
                                }
                            }
                            else if (memoryType == MemoryType.External)
                            {
                                if (dcfInfo.VolumeInfo == VolumeInfo.PLUGABLE_EXTERNAL)
                                {
                                    targetDevice = dcfInfo;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            return targetDevice;
        }

        /// <summary>
        /// Runs the deco merge on a Clone of the device list, so the deletions MergeTodayDecoItem
        /// makes fall on the clone rather than on dstItem. It reports how many dates would go over
        /// the per-date limit.
        /// </summary>
        private int CheckOverFlowDecoList(TodayDecoItems dstItem, TodayDecoItems srcItem, int maxDecoCount)
        {
            int overFlow = 0;
            this.MergeTodayDecoItem(dstItem.Clone() as TodayDecoItems, srcItem, ref overFlow);

            return overFlow;
        }

        /// <summary>
        /// Adds the first size value GetMemorySize returns, logged as free memory, for the internal
        /// and the external target; a missing target contributes 0. CheckOverFlow compares byte
        /// totals against this sum.
        /// </summary>
        private long GetTargetDiskSize()
        {
            IDeviceConnectionInfo targetInternal = this.TargetDevice(MemoryType.Internal);
            IDeviceConnectionInfo targetExternal = this.TargetDevice(MemoryType.External);

            long lInternalSize = 0;
            long lInternalUsed = 0;


            long lExternalSize = 0;
            long lExternalUsed = 0;

            if (null != targetInternal)
            {
                IDeviceHelper deviceHelper = PluginHost.DeviceCenter.GetDeviceHelper(targetInternal.Parent);
                deviceHelper.GetMemorySize(targetInternal, ref lInternalSize, ref lInternalUsed);
                OBRARENLogger.Log(string.Format("[MyDiary] InternalFree Memory Size : {0}", lInternalSize));
            }

            if (null != targetExternal)
            {
                IDeviceHelper deviceHelper = PluginHost.DeviceCenter.GetDeviceHelper(targetExternal.Parent);
                deviceHelper.GetMemorySize(targetExternal, ref lExternalSize, ref lExternalUsed);
                OBRARENLogger.Log(string.Format("[MyDiary] ExternalFree Memory Size : {0}", lExternalSize));
            }

            return (lInternalSize + lExternalSize);
        }

        /// <summary>
        /// Size value of one memory type's connection. The target must exist, because its Parent is
        /// read before any null check.
        /// </summary>
        private long GetTargetDiskSize(MemoryType type)
        {
            IDeviceConnectionInfo target = this.TargetDevice(type);
            IDeviceHelper deviceHelper = PluginHost.DeviceCenter.GetDeviceHelper(target.Parent);

            long size = 0;
            long used = 0;

            deviceHelper.GetMemorySize(target, ref size, ref used);

            return size;
        }

        /// <summary>
        /// A positive result is the room left after createdFileSize bytes; a negative one means the
        /// files would not fit.
        /// </summary>
        private long CheckOverFlowDiscSpace(MemoryType memoryType, long createdFileSize)
        {
            long targetDiskSize = this.GetTargetDiskSize(memoryType);

            return targetDiskSize - createdFileSize;
        }

        /// <summary>
        /// Removes up to removeCount items of the type, starting from the end of the list. With
        /// [S1, D1, S2, S3], SCHEDULE and 2, it removes S3 and then S2, and returns as soon as the
        /// count reaches 0.
        /// </summary>
        private void RemoveOverFlowItem(TodayItems items, TodayType type, int removeCount)
        {

            for (int i = items.Count - 1; i >= 0; i --)
            {
                TodayItem item = items[i];
                if (item.Type == type)
                {
                    items.RemoveAt(i);
                    removeCount--;
                    if (0 == removeCount)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Trims srcData to fit the device and asks whether to continue. In order, it cuts D-Days,
        /// schedules and anniversaries over the device limits, checks missions, strips deco images
        /// until their bytes fit the device's combined size, then removes decos, diaries and
        /// anylogs until all file bytes fit. Returns false to continue (no overflow, or OK in the
        /// popup) and true to abort; the trimming stays in srcData either way. Non-MyDiaryData
        /// arguments skip every check.
        /// </summary>
        private bool CheckOverFlow(Object dstData, Object srcData)
        {
            MyDiaryData dstDiaryData = dstData as MyDiaryData;
            if (null == dstDiaryData)
            {
                return false;
            }

            MyDiaryData srcDiaryData = srcData as MyDiaryData;
            if (null == srcDiaryData)
            {
                return false;
            }

            // message and count are parallel lists: entry i of each becomes one row of the
            // overflow popup, while itemStrings collects the comma-separated names used in the
            // summary text.
            List<string> message = new List<string>();
            List<int> count = new List<int>();

            StringBuilder itemStrings = new StringBuilder();

            // Check D-Day over flow
            int overFlow = this.CheckOverFlowDDayList(dstDiaryData.TodayList, srcDiaryData.TodayList, dstDiaryData.DeviceInfo);
            if (0 < overFlow)
            {
                message.Add(Res.MNU_OverflowDDay);
                count.Add(overFlow);
                itemStrings.Append("D-Day");
                // Removes exactly the overflow count of D-Days from the end of the source list, so
                // the next checks see the reduced list.
                this.RemoveOverFlowItem(srcDiaryData.TodayList, TodayType.DDAY, overFlow);
            }

            // Check Schedule over flow
            overFlow = this.CheckOverFlowSCheduleList(dstDiaryData.TodayList, srcDiaryData.TodayList, dstDiaryData.DeviceInfo);
            if (0 < overFlow)
            {
                message.Add(Res.MNU_OverflowSchedule);
                count.Add(overFlow);

                if (0 != itemStrings.Length)
                {
                    itemStrings.Append(", ");
                }
                itemStrings.Append(Res.MNU_Calendar);

                // Schedules are cut from the end of the source list; the anniversary check that
                // follows counts that reduced list.
                this.RemoveOverFlowItem(srcDiaryData.TodayList, TodayType.SCHEDULE, overFlow);
            }

            // Check Anniversary over flow
            overFlow = this.CheckOverFlowAnniversaryList(dstDiaryData.TodayList, srcDiaryData.TodayList, dstDiaryData.DeviceInfo);
            if (0 < overFlow)
            {
                message.Add(Res.MNU_OverflowAnniversary);
                count.Add(overFlow);
                if (0 != itemStrings.Length)
                {
                    itemStrings.Append(", ");
                }
                itemStrings.Append(Res.MNU_CalType_Anniversary);

                this.RemoveOverFlowItem(srcDiaryData.TodayList, TodayType.ANNIVERSARY, overFlow);
            }

            // Check Mission over flow
            overFlow = this.CheckOverFlowMissionList(dstDiaryData.MissionList, srcDiaryData.MissionList, dstDiaryData.DeviceInfo.MissionInfo.MaxItemCount);
            // Missions are only reported here and not trimmed; MergeDatas has already placed them
            // into device slots.
            if (0 < overFlow)
            {
                message.Add(Res.MNU_OverflowMission);
                count.Add(overFlow);
                if (0 != itemStrings.Length)
                {
                    itemStrings.Append(", ");
                }
                itemStrings.Append(Res.MNU_Mission);
            }

            // Check Today Deco File Size Overflow
            int todayDecoOverFlowSize = 0;

            int todayDecoOverFlowCount = 0;
            // Deco image bytes are stripped one item at a time from the front of the list by
            // RemoveDecoFileItem, until their total is within the combined device size. The items
            // stay in the list with null bytes, and RemoveEmptyFile drops them later.
            long targetSize = this.GetTargetDiskSize();
            while (this.GetDecoFileSize(srcDiaryData.TodayDecoList) > targetSize)
            {
                todayDecoOverFlowSize += this.RemoveDecoFileItem(srcDiaryData.TodayDecoList, ref todayDecoOverFlowCount);
            }

            // The combined device size is read again and serves as the limit for all diary, anylog
            // and deco bytes together.
            long createdFileSize = this.GetTargetDiskSize();

            int diaryOverFlow = 0;
            int anylogOverflow = 0;

            int maximumChecker = srcDiaryData.DiaryList.Count + srcDiaryData.AnylogCount;
            // Each pass removes one whole item: decos first, then diaries, then anylogs, counting
            // diary and anylog removals for the popup. With a limit of 1,000 bytes and two
            // 600-byte diaries, the first diary goes, 600 bytes remain, and the loop ends.
            while (this.GetFileSize(srcDiaryData) > createdFileSize)
            {
                todayDecoOverFlowSize += this.RemoveFileItem(srcDiaryData, ref diaryOverFlow, ref anylogOverflow);
                maximumChecker--;
            }

            if (0 < diaryOverFlow)
            {
                message.Add(Res.MNU_OverflowDiary);
                count.Add(diaryOverFlow);

                if (0 != itemStrings.Length)
                {
                    itemStrings.Append(", ");
                }
                itemStrings.Append(Res.MNU_Diary);
            }

            if (0 < anylogOverflow)
            {
                message.Add(Res.MNU_OverflowAnylog);
                count.Add(anylogOverflow);

                if (0 != itemStrings.Length)
                {
                    itemStrings.Append(", ");
                }
                itemStrings.Append(Res.MNU_Anylog);
            }

            // Rows follow the order the checks ran: D-Day, schedule, anniversary, mission, diary,
            // anylog. OK keeps the trimmed data and continues; any other result aborts the merge.
            if (0 < message.Count)
            {
                Kies.Plugin.DeviceHost.Popup.PimsItemOverflow overflowPopup = new Kies.Plugin.DeviceHost.Popup.PimsItemOverflow();

                ObservableCollection<Kies.Plugin.DeviceHost.Popup.PimsOverflowItem> overFlowItems = new ObservableCollection<Kies.Plugin.DeviceHost.Popup.PimsOverflowItem>();
                for (int i = 0; i < message.Count; i++)
                {
                    overFlowItems.Add(new Kies.Plugin.DeviceHost.Popup.PimsOverflowItem(message[i], count[i]));
                }

                Kies.Plugin.DeviceHost.Popup.PimsItemOverflowVM viewModel = new Kies.Plugin.DeviceHost.Popup.PimsItemOverflowVM(overFlowItems);
                overflowPopup.DataContext = viewModel;

                // The model name shown is the current service's display name, so CurrentService
                // must be set whenever an overflow is found.
                viewModel.ModelNameString = CurrentService.DisplayName;
                viewModel.OverflowString = string.Format(Res.MSG_OverflowCalendar, itemStrings.ToString()) + " " +
                                            string.Format(Res.MSG_ContentOverFlow, itemStrings.ToString()) +
                                            "\n" +
                                            string.Format(Res.MSG_ContinueSending);

                KiesPopupFrame.Show(Application.Current.MainWindow, overflowPopup, Res.MNU_Notice);

                if (System.Windows.MessageBoxResult.OK == overflowPopup.Result)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Sum of deco byte lengths, skipping items whose bytes are null.
        /// </summary>
        private int GetDecoFileSize(TodayDecoItems items)
        {
            int size = 0;
            foreach (TodayDecoItem item in items)
            {
                if (null != item.fileByte)
                {
                    size += item.fileByte.Length;
                }
            }

            return size;
        }

        /// <summary>
        /// Strips the bytes of the first deco that still has them and returns their length, or 0
        /// when none has bytes; the item itself stays in the list.
        /// </summary>
        private int RemoveDecoFileItem(TodayDecoItems items, ref int todayDecoOverFlowCount)
        {
            int removeSize = 0;
            foreach (TodayDecoItem item in items)
            {
                if (null != item.fileByte)
                {
                    removeSize = item.fileByte.Length;
                    item.fileByte = null;
                    break;
                }
            }

            return removeSize;
        }

        private int GetTodayDecoList(TodayDecoItems items)
        {
            int size = 0;
            foreach (TodayDecoItem item in items)
            {
                if (null != item.fileByte)
                {
                    size += item.fileByte.Length/(1024);
                }
            }

            return size;
        }

        /// <summary>
        /// Removes one whole item and returns its byte length: the first deco with bytes, else the
        /// first diary with bytes, else the first anylog with bytes. Diary and anylog removals bump
        /// the matching counter. Returning right after Remove ends the enumeration before the
        /// changed collection is read again. Returns 0 when nothing has bytes.
        /// </summary>
        private int RemoveFileItem(MyDiaryData dstDiaryData, ref int diaryOverFlow, ref int anylogOverflow)
        {
            int removeSize = 0;

            foreach (TodayDecoItem items in dstDiaryData.TodayDecoList)
            {
                if (null != items.fileByte)
                {
                    removeSize = items.fileByte.Length;
                    dstDiaryData.TodayDecoList.Remove(items);
                    return removeSize;
                }
            }

            foreach (DiaryItem items in dstDiaryData.DiaryList)
            {
                if (null != items.fileByte)
                {
                    removeSize = items.fileByte.Length;
                    dstDiaryData.DiaryList.Remove(items);
                    diaryOverFlow++;
                    return removeSize;
                }
            }

            foreach (AnyLogItem items in dstDiaryData.AnyLogList)
            {
                if (null != items.fileByte)
                {
                    removeSize = items.fileByte.Length;
                    dstDiaryData.AnyLogList.Remove(items);
                    anylogOverflow++;
                    return removeSize;
                }
            }

            return 0;
        }

        /// <summary>
        /// Removes the first count entries from whichever diary, anylog or mission collection
        /// srcData is; any other object is left alone. A count larger than the collection throws.
        /// </summary>
        private void RemoveItem(Object srcData, int count)
        {
            DiaryItems diaryItems = null;
            AnylogItems anylogItems = null;
            MissionItems missionItems = null;

            if (srcData is DiaryItems)
            {
                diaryItems = srcData as DiaryItems;
                for (int i = 0; i < count; i++)
                {
                    diaryItems.RemoveAt(0);
                }
            }
            else if (srcData is AnylogItems)
            {
                anylogItems = srcData as AnylogItems;
                for (int i = 0; i < count; i++)
                {
                    anylogItems.RemoveAt(0);
                }
            }
            else if (srcData is MissionItems)
            {
                missionItems = srcData as MissionItems;
                for (int i = 0; i < count; i++)
                {
                    missionItems.RemoveAt(0);
                }
            }
        }

        private void RemoveItem(TodayItems items, TodayType type, int count)
        {
            foreach (TodayItem item in items)
            {
                if (item.Type == type && 0 < count)
                {
                    item.Mode = OperationMode.DELETE;
                }
            }

            for (int i = items.Count - 1; i >= 0; i--)
            {
                TodayItem item = items[i];
                if (item.Mode == OperationMode.DELETE)
                {
                    items.Remove(item);
                }
            }
        }

        /// <summary>
        /// Total byte length of diaries, anylogs and today decos that have bytes; CheckOverFlow
        /// compares this with the device size.
        /// </summary>
        private long GetFileSize(MyDiaryData diaryData)
        {
            long size = 0;

            foreach (DiaryItem items in diaryData.DiaryList)
            {
                if (items.fileByte != null)
                {
                    size += items.fileByte.Length;
                }
            }

            foreach (AnyLogItem items in diaryData.AnyLogList)
            {
                if (items.fileByte != null)
                {
                    size += items.fileByte.Length;
                }
            }

            foreach (TodayDecoItem items in diaryData.TodayDecoList)
            {
                if (items.fileByte != null)
                {
                    size += items.fileByte.Length;
                }
            }
            return size;
        }

        /// <summary>
        /// Prepares source bytes before merging. It builds every source diary's bytes, sets each
        /// anylog's Theme from its category for the device's diary version, and builds the anylog
        /// bytes. It then merges source and device decos and gives the first deco of each date the
        /// combined bytes of that date; the device list is cloned for that merge so device decos
        /// are not deleted here.
        /// </summary>
        private void GetDiaryFileByte(Object srcData, Object dstData)
        {
            MyDiaryData diarySrc = srcData as MyDiaryData;
            MyDiaryData diaryDst = dstData as MyDiaryData;

            int targetVersion = diaryDst.DeviceInfo.DiaryInfo.Version;
            if (null == diarySrc)
            {
                return;
            }
            foreach (DiaryItem items in diarySrc.DiaryList)
            {
                items.fileByte = this.MakeDiaryByte(items);
            }

            foreach (AnyLogItem log in diarySrc.AnyLogList)
            {
                // Version 1 themes: want-to-have 0, want-to-go 1, want-something 2, and every
                // other category also 2.
                if (1 == targetVersion)
                {
                    switch (log.Type)
                    {
                        case Category.WANT_TO_HAVE:
                            log.Theme = 0;
                            break;
                        case Category.WANT_TO_GO:
                            log.Theme = 1;
                            break;
                        case Category.WANT_SOMETHING:
                            log.Theme = 2;
                            break;
                        default:
                            log.Theme = 2;
                            break;
                    }
                }
                else if (2 == targetVersion)
                {
                    // Version 2 themes: want-to-have 0, want-something 2, restaurant 3, book list
                    // 4, performance 5. Want-to-go becomes theme 2 with its date string and a CRLF
                    // put in front of the memo, and MakeAnylogByte later names it WantSomething.
                    // Unlisted categories keep their current theme.
                    switch (log.Type)
                    {
                        case Category.WANT_TO_HAVE:
                            log.Theme = 0;
                            break;
                        case Category.WANT_SOMETHING:
                            log.Theme = 2;
                            break;
                        case Category.WANT_TO_GO:
                            {
                                log.Theme = 2;
                                log.Memo = log.DateString + "\r\n" + log.Memo;
                                break;
                            }
                        case Category.WANT_RESTAURANT:
                            log.Theme = 3;
                            break;
                        case Category.WANT_BOOKLIST:
                            log.Theme = 4;
                            break;
                        case Category.WANT_PERFORMANCE:
                            log.Theme = 5;
                            break;
                        default:
                            break;
                    }
                }

                OBRARENLogger.Log(string.Format("[MyDiary] MakeAnylogByte() FileName : {0}", log.GetFileName()));
                log.fileByte = this.MakeAnylogByte(log, targetVersion);

            }

            int overFlowCheck = 0;
            // Decos come back grouped by date, with the source decos of each date first. Dates
            // whose combined count went over the limit have lost their device decos.
            var items_list = this.MergeTodayDecoItem(diaryDst.TodayDecoList.Clone() as TodayDecoItems, diarySrc.TodayDecoList, ref overFlowCheck);

            TodayDecoItem temTodayItem = null;

            TodayDecoItems todeys = new TodayDecoItems();
            // Collects consecutive decos with the same Date into todeys. When the date changes,
            // the group's combined bytes go on its first item, i is stepped back so the item that
            // broke the group starts the next one, and the group is cleared. With dates [A, A, B],
            // the A pair is flushed when B is reached and B after the loop.
            for (int i = 0; i < items_list.Count; i++)
            {
                TodayDecoItem item = items_list[i];
                if (null == temTodayItem)
                {
                    temTodayItem = item;
                    todeys.Add(item);
                }
                else
                {
                    if (item.Date.Equals(temTodayItem.Date))
                    {
                        temTodayItem = item;
                        todeys.Add(item);
                    }
                    else
                    {
                        if (0 < todeys.Count)
                        {
                            todeys[0].fileByte = this.GetTodayDecoByte(todeys, MemoryType.Internal);
                            i--;
                        }
                        else
                        {
                            todeys.Add(item);
                            todeys[0].fileByte = this.GetTodayDecoByte(todeys, MemoryType.Internal);
                            i--;
                        }
                        temTodayItem = null;

                        while (0 != todeys.Count)
                        {
                            todeys.RemoveAt(0);
                        }
                    }
                }
            }

            // Flushes the last group, which the loop never closes because no later date follows
            // it.
            if (0 < todeys.Count)
            {
                todeys[0].fileByte = this.GetTodayDecoByte(todeys, MemoryType.Internal);
            }
            else
            {
                if (0 < items_list.Count)
                {
                    todeys.Add(items_list[items_list.Count - 1]);
                    todeys[0].fileByte = this.GetTodayDecoByte(todeys, MemoryType.Internal);
                }
            }
        }

        /// <summary>
        /// Sets the given mode on every mission, anylog, diary and today item of the source; today
        /// decos are not touched. srcData must be a MyDiaryData.
        /// </summary>
        private void ModeChange(Object srcData, OperationMode mode)
        {
            MyDiaryData src = srcData as MyDiaryData;
            foreach (Mission items in src.MissionList)
            {
                items.Mode = mode;
            }
            foreach (AnyLogItem items in src.AnyLogList)
            {
                items.Mode = mode;
            }
            foreach (DiaryItem items in src.DiaryList)
            {
                items.Mode = mode;
            }
            foreach (TodayItem items in src.TodayList)
            {
                items.Mode = mode;
            }
        }

        /// <summary>
        /// Concatenates the deco blocks of all items in order. An item whose block cannot be made
        /// is left out: the null result throws inside the try and is only traced. The result is
        /// sized from the blocks that succeeded.
        /// </summary>
        private byte[] GetTodayDecoByte(TodayDecoItems items, MemoryType target)
        {

            byte[] result = null;
            int resultCount = 0;
            int resultLength = 0;
            ArrayList array = new ArrayList();

            foreach (TodayDecoItem item in items)
            {
                try
                {
                    OBRARENLogger.Log(string.Format("[MyDiary] MakeAnylogByte() FileName : {0}", item.GetFileName()));
                    byte[] photoByte = this.MakeDecoPart(item);
                    resultLength += photoByte.Length;
                    array.Add(photoByte);
                }
                catch (Exception e)
                {
                    Trace.Write(e.ToString());
                }
            }


            result = new byte[resultLength];

            foreach (byte[] array_item in array)
            {
                // Each block goes right after the previous one; resultCount is the write offset.
                Array.Copy(array_item, 0, result, resultCount, array_item.Length);
                resultCount += array_item.Length;
            }

            return result;
        }

        #region [MyDiary_Import]

        public override bool Import()
        {
            return base.Import();
        }

        /// <summary>
        /// Builds a new MyDiaryData holding only what should go to the device: new anylogs, new or
        /// overwriting today items, missions renumbered into device slots, new diaries and merged
        /// today decos. It reads a clone of src but changes dst: modes reset to NOCHANGE,
        /// overwritten today items updated in place, missions given new indices, and device decos
        /// of overflowing dates deleted. Returns null when the user cancels a prompt.
        /// </summary>
        public object MergeDatas(object src, object dst)
        {
            MyDiaryData srcData = src as MyDiaryData;
            // The clone is what gets filtered and renumbered; srcData itself is read only for
            // TargetMemory.
            MyDiaryData srcDataClone = srcData.Clone() as MyDiaryData;
            MyDiaryData dstData = dst as MyDiaryData;
            MyDiaryData retData = null;
            bool bConfirm = false;

            retData = new MyDiaryData();

            // Resets device item modes before the merge re-marks the ones it changes as MODIFIED
            // or ADD.
            dstData.ChangeMode(OperationMode.NOCHANGE);
            retData.TargetMemory = srcData.TargetMemory;


            #region DUPLICATION_CHECK
            // The duplicate choice for today items starts as OverWrite and carries over from item
            // to item; once the user ticks apply-to-all, later duplicates reuse it without asking.
            DuplicateOption option = DuplicateOption.OverWrite;
            bool isApplyAll = false;
            #region ANYLOG
            if (0 < srcDataClone.AnyLogList.Count)
            {
                // Only the first source anylog's version is checked. A version-1 device facing a
                // nonzero, different source version gets a compatibility prompt. Cancel stops the
                // running tasks, closes the progress, clears CurrentService, restarts Import and
                // returns the empty result. OK continues the merge, but no anylogs are added,
                // since the adding loop sits in the other branch.
                if (1 == dstData.DeviceInfo.DiaryInfo.Version
                    && 0 != srcDataClone.AnyLogList[0].Version
                    && srcDataClone.AnyLogList[0].Version != dstData.DeviceInfo.DiaryInfo.Version)
                {
                    if (MessageBoxResult.Cancel == KiesMessageBox.Show(Application.Current.MainWindow, string.Format(Res.MSG_Anylog_Compatibility, FileName, dstData.ModelName), Res.MNU_Notice, MessageBoxButton.OKCancel))
                    {
                        _taskManager.CancelAll(true, null);
                        ProgressClose(false, true, null);
                        CurrentService = null;
                        this.Import();
                        return retData;
                    }
                }
                else
                {
                    // Only ADD-mode anylogs whose generated file name is not already on the
                    // device, in the target memory type, are carried over.
                    foreach (AnyLogItem anylog in srcDataClone.AnyLogList)
                    {
                        if (OperationMode.ADD == anylog.Mode)
                        {
                            if (false == this.CheckDuplication(DiaryType.ANYLOG, anylog, dstData))
                            {
                                retData.AnyLogList.Add(anylog);
                            }
                        }
                    }       
                }
            }
            #endregion // ANYLOG
            #region PROGRESSIVE_TODAY

            if (0 < srcDataClone.TodayList.Count)
            {
                foreach (TodayItem item in srcDataClone.TodayList)
                {
                    // A duplicate prompts the user unless apply-to-all is set. OK stores the
                    // chosen option and the apply-to-all flag, Cancel abandons the whole merge
                    // with null, and any other result keeps the previous option.
                    if (this.CheckDuplication(DiaryType.PROGRESSIVE_TODAY, item, dstData) && !isApplyAll)
                    {
                        PimsCommonDuplicationDlg dp = new PimsCommonDuplicationDlg(option);

                        dp.DeviceProfileCategory = _deviceProfileCategory;
                        dp.DataContentString = item.Content;
                        OBRARENLogger.Log(string.Format("[MyDiary] Today Duplication Content : {0}", item.Content));
                        KiesPopupFrame.Show(Application.Current.MainWindow, dp, Res.MNU_Notice,false);

                        if (dp.Result == MessageBoxResult.OK)
                        {
                            option = dp.Option;
                            isApplyAll = dp.IsApplyAll;
                        }
                        else if (dp.Result == MessageBoxResult.Cancel)
                        {
                            return null;
                        }
                    }

                    // The matching device item decides the outcome. No match adds the source item,
                    // and Add also adds it alongside the device copy. OverWrite copies the source
                    // into the device item and sends that item as MODIFIED. Any other option
                    // leaves the item out.
                    TodayItem dstItems = this.GetTodayItem(dst as MyDiaryData, item);

                    if (null == dstItems)
                    {
                        item.Mode = OperationMode.ADD;
                        retData.TodayList.Add(item);
                    }
                    else if (option == DuplicateOption.Add)
                    {
                        item.Mode = OperationMode.ADD;
                        retData.TodayList.Add(item);
                    }
                    else if (DuplicateOption.OverWrite == option)
                    {
                        dstItems.Update(item);
                        dstItems.Mode = OperationMode.MODIFIED;
                        retData.TodayList.Add(dstItems);
                    }
                }
            }
            #endregion // PROGRESSIVE_TODAY

            #region MISSION
            // Places source missions into the device's numbered mission slots, where empty content
            // marks a free slot. Four branches cover the source and device mission versions 2/2,
            // 1/2, 2/1 and 1/1. In each, one case handles a source that fits the free slots and
            // another handles one that does not, where source missions take over slots and some
            // device missions are dropped or renumbered. Other version pairs add no missions.
            if(0 < srcDataClone.MissionList.Count)
            {
                int EmptyCount = 0;
                int SrcDataCount = 0;

                int MissionIndex = 0;
                int DataCount = 0;
                int OverflowCheck = 0;

                // A device with no missions is given three empty Mission slots to fill.
                if(0 == dstData.MissionCount)
                {
                    dstData.MissionList.Add(new Mission());
                    dstData.MissionList.Add(new Mission());
                    dstData.MissionList.Add(new Mission());
                }

                // EmptyCount becomes the number of device slots with empty content and
                // SrcDataCount the number of source missions with content; the branches below
                // compare the two.
                foreach (Mission sMiss in dstData.MissionList)  //기기의 빈 공간 수 계산
                {
                    if(sMiss.Content.Equals(""))
                    {
                        EmptyCount++;
                    }
                }

                foreach (Mission dMiss in srcDataClone.MissionList) //파일 컨텐츠 카운트
                {
                    if (!dMiss.Content.Equals(""))
                    {
                        SrcDataCount++;
                    }
                }

                //SrcData가 Empty보다 크고 기기의 Count가 0이 아니면 넘침을 물어봄.
                if (SrcDataCount > EmptyCount && 0 != dstData.MissionCount)
                {
                    // Cancel in the mission overflow prompt abandons the whole merge; OK lets
                    // source missions push out device missions.
                    if (MessageBoxResult.Cancel == KiesMessageBox.Show(Res.MSG_MYD_MissionOverFlow, Res.MNU_Notice, MessageBoxButton.OKCancel))
                    {
                        return null;
                    }
                }

                // bConfirm is set true here, before every branch, so the overflow passes guarded
                // by it below always run.
                bConfirm = true;
                // The source version comes from the file's device info, or from the first mission
                // when that version is 0.
                int srcVersion =1;
                if(0 != srcDataClone.DeviceInfo.MissionInfo.Version)
                {
                    srcVersion = srcDataClone.DeviceInfo.MissionInfo.Version;
                }
                else
                {
                    srcVersion = srcDataClone.MissionList[0].Version;
                }

                // Version 2 to version 2. When the source fits, device missions with content move
                // up by SrcDataCount and are marked MODIFIED, while source missions take indices
                // from 1 as ADD. With one device mission at index 1 and two sources, the sources
                // become 1 and 2 and the device mission 3.
                if(2 == srcVersion && 2 == dstData.DeviceInfo.MissionInfo.Version)
                {
                    OverflowCheck = 1;
                    if (SrcDataCount <= EmptyCount)
                    {
                        foreach (Mission newMission in dstData.MissionList)
                        {
                            if (!newMission.Content.Equals(""))
                            {
                                newMission.MissionIndex = newMission.MissionIndex + SrcDataCount;
                                newMission.Mode = OperationMode.MODIFIED;
                                retData.MissionList.Add(newMission);
                            }
                            DataCount++;
                        }
                        

                        foreach (Mission myMission in srcDataClone.MissionList)
                        {
                            if (!myMission.Content.Equals(""))
                            {
                                myMission.MissionIndex = OverflowCheck;
                                OverflowCheck++;
                                myMission.Mode = OperationMode.ADD;
                                retData.MissionList.Add(myMission);
                            }
                        }
                    }
                    else
                    {
                        // Overflow case. The last EmptyCount source missions with content take
                        // indices EmptyCount down to 1, the rest from the start take EmptyCount+1
                        // up to SrcDataCount, and device missions from the end fill the indices
                        // above, going down toward MissionIndex. With no free slot, three full
                        // device slots and one source mission, the source gets 1, the last two
                        // device missions get 3 and 2, and the first is dropped.
                        MissionIndex = EmptyCount;
                        if(MissionIndex < 0)
                        {
                            MissionIndex = MissionIndex * -1;
                        }

                        int overIndex = MissionIndex;

                        // MissionIndex becomes the first index after the slots filled from the
                        // end, EmptyCount + 1.
                        MissionIndex++;

                        for (int i = srcDataClone.MissionList.Count-1; i >= 0; i--)
                        {
                            if (0 == overIndex)
                            {
                                break;
                            }    
                            Mission srcData_item = srcDataClone.MissionList[i];
                            if (!srcData_item.Content.Equals(""))
                            {
                                srcData_item.MissionIndex = overIndex;
                                srcData_item.Mode = OperationMode.ADD;
                                overIndex--;
                                retData.MissionList.Add(srcData_item);
                                DataCount++;
                            }                        
                        }

                        if (bConfirm == true)
                        {
                            for(var i = 0; i < srcDataClone.MissionList.Count; i++)
                            {
                                if (MissionIndex > SrcDataCount)
                                {
                                    break;
                                }

                                Mission srcData_item = srcDataClone.MissionList[i];
                                if (!srcData_item.Content.Equals(""))
                                {
                                    srcData_item.MissionIndex = MissionIndex;
                                    srcData_item.Mode = OperationMode.ADD;
                                    MissionIndex++;
                                    retData.MissionList.Add(srcData_item);
                                    DataCount++;
                                }
                            }
                        }

                        // Device missions are renumbered from the top slot downward and stop once
                        // the next index would fall below MissionIndex, so the earliest device
                        // missions are the ones pushed out.
                        overIndex = dstData.MissionList.Count;

                        //밀려난 것 추가.
                        for (int i = dstData.MissionList.Count-1; i >= 0; i--)
                        {
                            if(overIndex < MissionIndex)
                            {
                                break;
                            }

                            Mission dstData_item = dstData.MissionList[i];
                            if (!dstData_item.Content.Equals(""))
                            {
                                dstData_item.MissionIndex = overIndex;
                                overIndex--;
                                dstData_item.Mode = OperationMode.MODIFIED;
                                retData.MissionList.Add(dstData_item);
                            }
                        }
                    }
                }
                else if (1 == srcVersion && 2 == dstData.DeviceInfo.MissionInfo.Version)
                {
                    // Version 1 source into a version 2 device; every placed mission is rewritten
                    // as version 2. When the source fits, source missions take indices from 1 as
                    // ADD, and device missions with content continue the numbering as MODIFIED.
                    // With two sources and one device mission among three slots, the sources get 1
                    // and 2 and the device mission 3.
                    OverflowCheck = 1;
                    if (SrcDataCount <= EmptyCount)
                    {
                        foreach (Mission srcMission in srcDataClone.MissionList)
                        {
                            if (!srcMission.Content.Equals(""))
                            {
                                srcMission.MissionIndex = OverflowCheck;
                                srcMission.Version = 2;
                                OverflowCheck++;
                                srcMission.Mode = OperationMode.ADD;
                                retData.MissionList.Add(srcMission);
                                DataCount++;
                            }
                        }
                        foreach (Mission dstMission in dstData.MissionList)
                        {
                            // Stops once the numbering would pass the number of device slots, so
                            // device missions that no longer fit are not sent.
                            if (OverflowCheck > dstData.MissionList.Count)
                            {
                                break;
                            }

                            if (!dstMission.Content.Equals(""))
                            {
                                dstMission.MissionIndex = OverflowCheck;
                                dstMission.Version = 2;
                                OverflowCheck++;
                                dstMission.Mode = OperationMode.MODIFIED;
                                retData.MissionList.Add(dstMission);
                            }
                        }

                    }
                    else
                    {
                        // Overflow case. Source missions at positions below EmptyCount take
                        // indices from 1, marked MODIFIED, and the rest follow as ADD from the end
                        // of the list down to position EmptyCount. Device missions from position
                        // dataSp-1 onward then continue the numbering.
                        for (int i = 0; i < EmptyCount; i++)
                        {
                            Mission srcMission = srcDataClone.MissionList[i];
                            if (!srcMission.Content.Equals(""))
                            {
                                srcMission.MissionIndex = OverflowCheck;
                                srcMission.Version = 2;
                                OverflowCheck++;
                                srcMission.Mode = OperationMode.MODIFIED;
                                retData.MissionList.Add(srcMission);
                                DataCount++;
                            }
                        }
                        if (bConfirm == true)
                        {
                            for (int i = srcDataClone.MissionList.Count-1; EmptyCount <= i; i--)
                            {
                                Mission srcMission = srcDataClone.MissionList[i];
                                if (!srcMission.Content.Equals(""))
                                {
                                    srcMission.MissionIndex = OverflowCheck;
                                    srcMission.Version = 2;
                                    OverflowCheck++;
                                    srcMission.Mode = OperationMode.ADD;
                                    retData.MissionList.Add(srcMission);
                                    DataCount++;
                                }
                            }
                        }
                        // dataSp is OverflowCheck - EmptyCount. With device [d1, d2, empty] and
                        // sources [s1, s2], s1 gets 1 and s2 gets 2, dataSp is 2, d2 gets 3, and
                        // d1 is not sent.
                        int dataSp = OverflowCheck - EmptyCount;
                        for ( ; dataSp <dstData.MissionList.Count; dataSp++)
                        {
                            Mission dstMission = dstData.MissionList[dataSp-1];
                            if (!dstMission.Content.Equals(""))
                            {
                                dstMission.MissionIndex = OverflowCheck;
                                OverflowCheck++;
                                dstMission.Version = 2;
                                dstMission.Mode = OperationMode.MODIFIED;
                                retData.MissionList.Add(dstMission);
                            }
                        }
                    }
                }
                else if(2 == srcVersion && 1 == dstData.DeviceInfo.MissionInfo.Version)
                {
                    // Version 2 source into a version 1 device; placed missions are rewritten as
                    // version 1. CheckMiss marks free device slots, and device missions with
                    // content keep their index and are sent as ADD. When the source fits, source
                    // missions taken from the end fill free slots from the front, each taking
                    // index slot+1.
                    bool[] CheckMiss = new bool[dstData.MissionList.Count];
                    for(int i =0; i < dstData.MissionList.Count; i++)
                    {
                        Mission ming = dstData.MissionList[i];
                        CheckMiss[i] = true;
                        if(!ming.Content.Equals(""))
                        {
                            CheckMiss[i] = false;
                            // Device missions already in place enter the result with their own
                            // index, so a later replacement must remove them through
                            // DeleteMissionIndex.
                            ming.Mode = OperationMode.ADD;
                            retData.MissionList.Add(ming);
                        }
                    }
                    if (SrcDataCount <= EmptyCount)
                    {
                        for(int i = srcDataClone.MissionList.Count-1; i >= 0 ; i--)
                        {
                            Mission srcMission = srcDataClone.MissionList[i];
                            if (!srcMission.Content.Equals(""))
                            {
                                int j = 0;
                                for (j = 0; j < CheckMiss.Length; j++)
                                {
                                    if (CheckMiss[j])
                                    {
                                        srcMission.MissionIndex = j + 1;
                                        srcMission.Version = 1;
                                        srcMission.Mode = OperationMode.ADD;
                                        CheckMiss[j] = false;
                                        retData.MissionList.Add(srcMission);
                                        DataCount++;
                                        break;
                                    }
                                }
                                // No free slot left, so no further source mission is placed.
                                if (j == CheckMiss.Length)
                                {
                                    break;
                                }
                            }

                        }
                    }
                    else
                    {
                        // Overflow case. The first pass fills free slots, each search starting
                        // after the last slot used, and counts placements in tsCount. The second
                        // pass walks the source from the end again, skips the tsCount already
                        // placed, and lets the rest replace device missions in occupied slots from
                        // the front. With device [d1, d2, empty] at indices 1 and 2 and sources
                        // [s1, s2, s3], s3 takes 3, s2 replaces d1 at 1 and s1 replaces d2 at 2.
                        int tsCount = 0;
                        int OveCount = 0;
                        for (int i = srcDataClone.MissionList.Count - 1; i >= 0; i--)
                        {
                            Mission srcMission = srcDataClone.MissionList[i];
                            if (!srcMission.Content.Equals(""))
                            {
                                int j=0;
                                for (j = OveCount; j < CheckMiss.Length; j++)
                                {
                                    if (CheckMiss[j])
                                    {
                                        srcMission.MissionIndex = j + 1;
                                        // Any result mission already holding this index is removed
                                        // before the source one is added, so the index is not sent
                                        // twice.
                                        DeleteMissionIndex(retData.MissionList, j + 1);
                                        srcMission.Version = 1;
                                        OveCount = j + 1;
                                        srcMission.Mode = OperationMode.ADD;
                                        retData.MissionList.Add(srcMission);
                                        tsCount++;
                                        DataCount++;
                                        break;
                                    }
                                }
                                if (j >= CheckMiss.Length)
                                {
                                    break;
                                }
                            }

                        }

                        
                        if(bConfirm == true)
                        {
                            for (int i = srcDataClone.MissionList.Count - 1; i >= 0; i--)
                            {
                                Mission dstMission = srcDataClone.MissionList[i];
                                if (!dstMission.Content.Equals(""))
                                {
                                    // The first tsCount source missions met from the end were
                                    // placed in the first pass and are skipped here.
                                    if (tsCount > 0)
                                    {
                                        tsCount--;
                                    }
                                    else
                                    {
                                        int j = 0;
                                        for (j = 0; j < CheckMiss.Length; j++)
                                        {
                                            if(false == CheckMiss[j])
                                            {
                                                dstMission.MissionIndex = j + 1;
                                                DeleteMissionIndex(retData.MissionList, j + 1);
                                                dstMission.Version = 1;                                                
                                                dstMission.Mode = OperationMode.ADD;
                                                retData.MissionList.Add(dstMission);
                                                CheckMiss[j] = true;
                                                DataCount++;
                                                break;
                                            }
                                        }
                                        if(j == CheckMiss.Length)
                                        {
                                            break;
                                        }
                                        
                                    }
                                }
                            }
                        }
                    }
                }
                else if( 1 == srcVersion && 1 == dstData.DeviceInfo.MissionInfo.Version)
                {
                    // Version 1 to version 1. Device missions with content keep their index, get a
                    // title of the mission label plus that index, and are sent as MODIFIED;
                    // CheckMiss marks free slots. When the source fits, source missions in order
                    // fill free slots from the front.
                    bool[] CheckMiss = new bool[dstData.MissionList.Count];
                    for (int i = 0; i < dstData.MissionList.Count; i++)
                    {
                        Mission ming = dstData.MissionList[i];
                        CheckMiss[i] = true;

                        if (!ming.Content.Equals(""))
                        {
                            CheckMiss[i] = false;
                            ming.Title = Res.MNU_Mission + ming.MissionIndex;
                            ming.Mode = OperationMode.MODIFIED;
                            retData.MissionList.Add(ming);
                        }
                    }
                    if (SrcDataCount <= EmptyCount)
                    {
                        foreach (Mission srcMission in srcDataClone.MissionList)
                        {
                            if (!srcMission.Content.Equals(""))
                            {
                                int j = 0;
                                for (j = 0; j < CheckMiss.Length; j++)
                                {
                                    if (CheckMiss[j])
                                    {
                                        srcMission.MissionIndex = j + 1;
                                        srcMission.Mode = OperationMode.ADD;
                                        CheckMiss[j] = false;
                                        retData.MissionList.Add(srcMission);
                                        DataCount++;
                                        break;
                                    }
                                }
                                if (j == CheckMiss.Length)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Overflow case. A forward pass fills free slots after the last one used,
                        // leaving tempData as the number not yet placed. A backward pass then lets
                        // that many source missions from the end replace device missions in
                        // occupied slots from the front. With device [d1, d2, empty] and sources
                        // [s1, s2, s3], s1 takes 3, s3 replaces d1 at 1 and s2 replaces d2 at 2.
                        int tempData = SrcDataCount;
                        int tempCount = 0;

                        foreach (Mission srcMission in srcDataClone.MissionList)
                        {
                            if (!srcMission.Content.Equals(""))
                            {
                                int j = 0;
                                for (j = tempCount; j < CheckMiss.Length; j++)
                                {
                                    if (CheckMiss[j])
                                    {
                                        srcMission.MissionIndex = j + 1;
                                        retData.MissionList.Add(srcMission);
                                        tempData--;
                                        tempCount = j + 1;
                                        break;
                                    }
                                }
                                if (j == CheckMiss.Length)
                                {
                                    break;
                                }
                            }
                        }
                        if (bConfirm == true)
                        {
                            for ( int i = srcDataClone.MissionList.Count-1; i >= 0 ; i--)
                            {
                                // tempData reaches 0 once every source mission with content has a
                                // slot, which ends the pass.
                                if(tempData <= 0)
                                {
                                    break;
                                }
                                Mission srcMission = srcDataClone.MissionList[i];
                                if (!srcMission.Content.Equals(""))
                                {
                                    int j = 0;
                                    for (j = 0; j < CheckMiss.Length; j++)
                                    {
                                        if (false == CheckMiss[j])
                                        {
                                            srcMission.MissionIndex = j + 1;
                                            DeleteMissionIndex(retData.MissionList, j + 1);
                                            srcMission.Mode = OperationMode.ADD;
                                            retData.MissionList.Add(srcMission);
                                            tempData--;
                                            CheckMiss[j] = true;
                                            DataCount++;
                                            break;
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
                // InsertMission receives the number of missions placed, as counted by the branch
                // that ran.
                retData.InsertMission = DataCount;
            }
            #endregion
            #region DIARY
            // ADD-mode source diaries are carried over unless the device already has the same file
            // name in the target memory type; duplicates are skipped before any sticker change.
            if (0 < srcDataClone.DiaryList.Count)
            {
                foreach (DiaryItem item in srcDataClone.DiaryList)
                {
                    if (item.Mode == OperationMode.ADD)
                    {
                        if (this.CheckDuplication(DiaryType.DIARY, item, dstData))
                        {
                            continue;
                        }
                        // Sticker IDs above 208 are lowered by one for any device whose model name
                        // does not contain "170S". The diary bytes are rebuilt afterwards because
                        // each sticker block stores the ID.
                        foreach (StickerItem sticker in item.StickerItems)
                        {
                            if (!dstData.ModelName.Contains("170S") && sticker.StickerID > 208)
                            {
                                sticker.StickerID = sticker.StickerID - 1;
                            }
                        }
                        item.fileByte = this.MakeDiaryByte(item);
                        retData.DiaryList.Add(item);
                    }
                }
            }
            #endregion // DIARY

            #endregion // DUPLICATION_CHECK

            #region TODAY_MEMO 

            // Merges decos straight into the device list, so the device decos of any overflowing
            // date are deleted from dstData.TodayDecoList itself; overFlowCheck counts those
            // dates.
            int overFlowCheck = 0;
            retData.TodayDecoList = MergeTodayDecoItem(dstData.TodayDecoList, srcDataClone.TodayDecoList, ref overFlowCheck);

            isApplyAll = false;
            // An overflow needs the user's OK, and Cancel abandons the merge. Only in this case
            // are the per-date combined bytes rebuilt here, with the same grouping as in
            // GetDiaryFileByte; otherwise the items keep whatever bytes they already carry.
            if (0 < overFlowCheck)
            {
                if (isApplyAll == false)
                {
                    if (MessageBoxResult.Cancel == KiesMessageBox.Show(Res.MSG_MYD_TodayMemoOverFlow, Res.MNU_Notice, MessageBoxButton.OKCancel))
                    {
                        return null;
                    }
                }
                TodayDecoItem temTodayItem = null;

                TodayDecoItems todeys = new TodayDecoItems();
                for (int i = 0; i < retData.TodayDecoList.Count; i++)
                {
                    TodayDecoItem item = retData.TodayDecoList[i];
                    if (null == temTodayItem)
                    {
                        temTodayItem = item;
                        todeys.Add(item);
                    }
                    else
                    {
                        if (item.Date.Equals(temTodayItem.Date))
                        {
                            temTodayItem = item;
                            todeys.Add(item);
                        }
                        else
                        {
                            if (0 < todeys.Count)
                            {
                                todeys[0].fileByte = this.GetTodayDecoByte(todeys, MemoryType.Internal);
                                i--;
                            }
                            else
                            {
                                todeys.Add(item);
                                todeys[0].fileByte = this.GetTodayDecoByte(todeys, MemoryType.Internal);
                                i--;
                            }
                            temTodayItem = null;
                            todeys.Clear();
                        }
                    }
                }

                if (0 < todeys.Count)
                {
                    todeys[0].fileByte = this.GetTodayDecoByte(todeys, MemoryType.Internal);
                }
                else
                {
                    if (0 < retData.TodayDecoList.Count)
                    {
                        todeys.Add(retData.TodayDecoList[retData.TodayDecoList.Count - 1]);
                        todeys[0].fileByte = this.GetTodayDecoByte(todeys, MemoryType.Internal);
                    }
                }
            }

            #endregion

            // The result carries the device's info rather than the file's.
            retData.DeviceInfo = dstData.DeviceInfo;

            return retData;
        }

        /// <summary>
        /// Returns the first mission with the same MissionIndex, or null.
        /// </summary>
        private Mission GetMissionItem(MissionItems MissionList, Mission mis)
        {
            Mission result = null;

            foreach (Mission item in MissionList)
            {
                if (mis.MissionIndex == item.MissionIndex)
                {
                    result = item;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Groups PC decos by date and merges each date with the device decos of that date; decos
        /// of one date must be adjacent in pcDecoItem. For each date it counts the PC decos plus
        /// CurrentDateInDevice. When that total exceeds 3, it deletes every device deco of the date
        /// and increments refValue. Non-duplicate device decos of the date are then appended, all
        /// are flagged IsAddedDeco, and the group goes into the result.
        /// </summary>
        private TodayDecoItems MergeTodayDecoItem(TodayDecoItems deviceDecoItem, TodayDecoItems pcDecoItem, ref int refValue)
        {
            TodayDecoItems currentDecoItems = new TodayDecoItems();
            TodayDecoItems resultItems = new TodayDecoItems();

            TodayDecoItem compareItem = null;

            int cunCount = 0;
            for (int i = 0; i < pcDecoItem.Count; i++)
            {
                TodayDecoItem itemI = pcDecoItem[i];
                compareItem = itemI;
                int j;
                // The inner loop moves i past each same-date item and steps back one on the first
                // different date, so the outer i++ lands on that item. With dates [A, A, B], the A
                // group ends with i back at 1, and the outer loop moves to 2 and starts the B
                // group.
                for (j = i; j < pcDecoItem.Count; j++)
                {
                    TodayDecoItem itemJ = pcDecoItem[j];

                    if (compareItem.Date.Equals(itemJ.Date))
                    {
                        currentDecoItems.Add(itemJ);
                        cunCount++;
                        i++;
                    }
                    else
                    {
                        i--;
                        break;
                    }
                }

                cunCount += this.CurrentDateInDevice(deviceDecoItem, compareItem);

                // Take two PC decos, the first not already on the device, and two device decos on
                // the same date. They total 4, above 3, so the device decos of that date are
                // removed and only the two PC decos remain.
                if (3 < cunCount)
                {
                    DeleteDecoItemForDate(deviceDecoItem, compareItem.Date);

                    refValue = refValue + 1;
                }

                // duplicationCheck

                foreach (TodayDecoItem item in deviceDecoItem)
                {
                    // Device decos of the date join the group unless an identical one is already
                    // there; after an overflow deletion, none are left to add.
                    if (compareItem.Date.Equals(item.Date) &&
                        false == this.CheckDuplicationDecoItem(currentDecoItems, item))
                    {
                        currentDecoItems.Add(item);
                    }
                }

                foreach (TodayDecoItem item in currentDecoItems)
                {
                    item.IsAddedDeco = true;
                    resultItems.Add(item);
                }

                while (0 != currentDecoItems.Count)
                {
                    currentDecoItems.RemoveAt(0);
                }

                cunCount = 0;
            }
            return resultItems;
        }

        /// <summary>
        /// Removes every deco whose Date equals time exactly; walking from the end keeps removals
        /// from skipping items.
        /// </summary>
        private void DeleteDecoItemForDate(TodayDecoItems items, DateTime time)
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                TodayDecoItem item = items[i];
                if (item.Date.Equals(time))
                {
                    items.Remove(item);
                }
            }
        }

        /// <summary>
        /// Counts device decos on the item's date only when the item itself is not among the device
        /// decos. A PC deco already on the device therefore adds nothing to the count.
        /// </summary>
        private int CurrentDateInDevice(TodayDecoItems deviceDecoItem, TodayDecoItem currentItem)
        {
            int result = 0;
            foreach (TodayDecoItem item in deviceDecoItem)
            {
                if (item.Date.Equals(currentItem.Date) &&
                    false == this.CheckDuplicationDecoItem(deviceDecoItem, currentItem))
                {
                    result++;
                }
            }

            return result;
        }

        /// <summary>
        /// A deco is a duplicate when EqualsToday matches and the image bytes are identical.
        /// </summary>
        private bool CheckDuplicationDecoItem(TodayDecoItems currentDecoItems, TodayDecoItem item)
        {
            bool result = false;
            foreach (TodayDecoItem deco in currentDecoItems)
            {
                if (deco.EqualsToday(item))
                {
                    if (ByteCompare(deco.ImageBuffer, item.ImageBuffer))
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Byte-for-byte equality; arrays of different length are unequal at once, and both arrays
        /// must be non-null.
        /// </summary>
        private bool ByteCompare(byte[] currentImage, byte[] itemImage)
        {
            if (currentImage.Length != itemImage.Length)
            {
                return false;
            }

            for (int i = 0; i < currentImage.Length; i++)
            {
                if (currentImage[i] != itemImage[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Duplicate test against the device data for one item type. Diaries match by file name and
        /// anylogs by generated file name, both only when the device copy sits in the same memory
        /// type as the target connection. Exceptions are traced, and the result reached so far is
        /// returned.
        /// </summary>
        private bool CheckDuplication(DiaryType type, object data, object dst)
        {
            bool result = false;

            //device volume info
            var targetMemoryType = this.VolumeInfoToMemoryType(this.TargetDeviceConnectionInfo.VolumeInfo);
            
            try
            {
                switch (type)
                {
                    case DiaryType.PROGRESSIVE_TODAY:
                        {
                            TodayItem item = data as TodayItem;

                            foreach (TodayItem items in (dst as MyDiaryData).TodayList)
                            {
                                // Only same-type pairs are compared, so a D-Day never matches a
                                // schedule or an anniversary. D-Days match on content and target
                                // day.
                                if(item.Type == TodayType.DDAY && items.Type == TodayType.DDAY )
                                {
                                    if (!item.DDay.Content.Equals(items.DDay.Content))
                                    {
                                        continue;
                                    }
                                    // Dates are compared through ToShortDateString, so only the
                                    // day counts and the time of day is ignored.
                                    if (!item.DDay.TargetDate.ToShortDateString().Equals(items.DDay.TargetDate.ToShortDateString()))
                                    {
                                        continue;
                                    }
                                    result = true;
                                    break;
                                }
                                // Schedules match only on the same detail and the exact same start
                                // time.
                                if (item.Type == TodayType.SCHEDULE && items.Type == TodayType.SCHEDULE)
                                {
                                    if (!item.Calendar.Detail.Equals(items.Calendar.Detail))
                                    {
                                        continue;
                                    }
                                    if (!item.Calendar.StartTime.Equals(items.Calendar.StartTime))
                                    {
                                        continue;
                                    }
                                    result = true;
                                    break;
                                }
                                // Anniversaries compare the start day only, while the schedules
                                // above need the exact start time.
                                if (item.Type == TodayType.ANNIVERSARY && items.Type == TodayType.ANNIVERSARY)
                                {
                                    if (item.Calendar.Detail.Equals(items.Calendar.Detail))
                                    {
                                        if (item.Calendar.StartTime.ToShortDateString().Equals(items.Calendar.StartTime.ToShortDateString()))
                                        {
                                            result = true;
                                            break;
                                        }
                                    }
                                }

                            }

                            break;
                        }
                    case DiaryType.DIARY:
                        {
                            DiaryItem item = data as DiaryItem;
                            foreach (DiaryItem items in (dst as MyDiaryData).DiaryList)
                            {
                                // A match in a different memory type does not count: result is
                                // reset to false and the search goes on, so a later match in the
                                // target memory can still set it.
                                if (items.GetFileName().Equals(item.GetFileName()))
                                {
                                    if (items.MemoryType == targetMemoryType)
                                    {
                                        result = true;
                                        break;
                                    }
                                    else
                                    {
                                        result = false;
                                    }
                                }
                            }
                            break;
                        }
                    case DiaryType.ANYLOG:
                        {
                            AnyLogItem item = data as AnyLogItem;
                            foreach (AnyLogItem items in (dst as MyDiaryData).AnyLogList)
                            {
                                // Both names are generated the same way, so title cleanup,
                                // truncation and the theme all decide whether two anylogs match.
                                if (this.CreateAnylogItemFileName(item).Equals(this.CreateAnylogItemFileName(items)))
                                {
                                    if (items.MemoryType == targetMemoryType)
                                    {
                                        result = true;
                                        break;
                                    }
                                    else
                                    {
                                        result = false;
                                    }
                                }
                            }

                            break;
                        }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message + e.StackTrace);
            }

            return result;
        }

        /// <summary>
        /// This method will return a MemoryType of device(phone)
        /// </summary>
        private MemoryType VolumeInfoToMemoryType(VolumeInfo volume)
        {
            // Only PLUGABLE_EXTERNAL maps to External; INTERNAL, EXTERNAL and every other volume
            // count as Internal, matching the volumes TargetDevice accepts for each memory type.
            if (VolumeInfo.PLUGABLE_EXTERNAL == volume)
            {
                return MemoryType.External;
            }

            return MemoryType.Internal;
        }

        /// <summary>
        /// Builds the anylog name used for duplicate checks: date, hour-minute-second, score, theme
        /// and cleaned title, joined by semicolons with an .alg extension. An item created at
        /// 9:05:07 with score 3, theme 0 and title "Trip" gets 09-05-07;3;0;Trip.alg after the
        /// date. Because Theme is part of the name, the themes set in GetDiaryFileByte affect
        /// matching.
        /// </summary>
        private string CreateAnylogItemFileName(AnyLogItem item)
        {
            string hour;
            string title;

            // The hour comes from the 24-hour Hour property and is zero-padded; minutes and
            // seconds come from the mm-ss format.
            hour = item.CreateDate.Hour.ToString();
            if (hour.Length < 2)
            {
                hour = "0" + hour;
            }

            // The title is cut to 15 bytes when its encoded form exceeds 16 (see MakeString); then
            // path-unsafe characters are removed and newlines turned into spaces.
            title = this.MakeString(item.Title, 16);

            title = title.Replace("\\", "");
            title = title.Replace("/", "");

            title = title.Replace("*", "");
            title = title.Replace("?", "");
            title = title.Replace("<", "");
            title = title.Replace(">", "");
            title = title.Replace("|", "");
            title = title.Replace(":", "");
            title = title.Replace('\n', ' ');

            title = string.Format("{0};{1};{2:d};{3};{4}.alg", 
                item.CreateDate.ToString("yyyy-MM-dd"), 
                hour + "-" + item.CreateDate.ToString("mm-ss"), 
                item.Score,
                item.Theme,
                title);

            return title;
        }

        /// <summary>
        /// Finds the device today item that CheckDuplication's rules treat as a duplicate, or null;
        /// MergeDatas updates the returned item in place for OverWrite.
        /// </summary>
        private TodayItem GetTodayItem(MyDiaryData dst, TodayItem today)
        {
            TodayItem result = null;

            foreach (TodayItem items in dst.TodayList)
            {
                if (today.Type == TodayType.DDAY && items.Type == TodayType.DDAY)
                {
                    if (!today.DDay.Content.Equals(items.DDay.Content))
                    {
                        continue;
                    }
                    if (!today.DDay.TargetDate.ToShortDateString().Equals(items.DDay.TargetDate.ToShortDateString()))
                    {
                        continue;
                    }
                    result = items;
                    break;
                }

                if (today.Type == TodayType.SCHEDULE && items.Type == TodayType.SCHEDULE)
                {
                    if (!today.Calendar.Detail.Equals(items.Calendar.Detail))
                    {
                        continue;
                    }
                    if (!today.Calendar.StartTime.Equals(items.Calendar.StartTime))
                    {
                        continue;
                    }
                    result = items;
                    break;
                }

                if (today.Type == TodayType.ANNIVERSARY && items.Type == TodayType.ANNIVERSARY)
                {
                    if (today.Calendar.Detail.Equals(items.Calendar.Detail))
                    {
                        if (today.Calendar.StartTime.ToShortDateString().Equals(items.Calendar.StartTime.ToShortDateString()))
                        {
                            result = items;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// This method search target index from 'items' then delete it
        /// </summary>
        /// <param name="items">is list</param>
        /// <param name="index">is required index</param>
        private bool DeleteMissionIndex(MissionItems items, int index)
        {
            // Removes only the first mission with that index and always returns true; the break
            // ends the enumeration right after the removal.
            foreach (Mission item in items)
            {
                if (item.MissionIndex == index)
                {
                    items.Remove(item);
                    break;
                }
            }

            return true;
        }

        /// <summary>
        /// This method will make a file from 'item' then return byte[] of that file.
        /// </summary>
        private byte[] MakeDiaryByte(DiaryItem item)
        {
            // Layout: an 85-byte header named Diary whose size field holds header plus main part,
            // then the main part, every sticker block and every deco block. The size field leaves
            // out stickers and decos. With a 300-byte main part, two stickers and no decos, the
            // field holds 385 and the array is 385 + 212 = 597 bytes. Any failure, including a
            // null part, is traced and yields null, which later keeps the diary from being
            // written.
            int mainPartTotalLength = 0;
            byte[] resultBytes = null;

            try
            {
                byte[] mainPartBytes = this.MakeDiaryMainPart(item);
                int decoTotalLenth = 0;
                ArrayList decoRun = new ArrayList();
                foreach (DecoItem deco in item.DecoItems)
                {
                    byte[] decoBytes = this.MakeDecoPart(deco);
                    decoTotalLenth += decoBytes.Length;
                    decoRun.Add(decoBytes);
                }

                int stickerTotalLength = 0;
                ArrayList stickerRun = new ArrayList();
                foreach (StickerItem sticker in item.StickerItems)
                {

                    byte[] stickerByte = this.MakeStickerPart(sticker);
                    stickerTotalLength += stickerByte.Length;
                    stickerRun.Add(stickerByte);
                }

                // 85 is the header length from MakeHeaderBytes (17 + 4 + 64); the same value goes
                // into the header's size field.
                mainPartTotalLength = mainPartBytes.Length + 85;
                byte[] headerBytes = this.MakeHeaderBytes("Diary", mainPartTotalLength);

                resultBytes = new byte[mainPartTotalLength + stickerTotalLength + decoTotalLenth];

                int resultCount = 0;

                Array.Copy(headerBytes, resultBytes, headerBytes.Length);
                resultCount += headerBytes.Length;

                Array.Copy(mainPartBytes, 0, resultBytes, resultCount, mainPartBytes.Length);

                resultCount += mainPartBytes.Length;

                foreach (byte[] array_item in stickerRun)
                {
                    Array.Copy(array_item, 0, resultBytes, resultCount, array_item.Length);
                    resultCount += array_item.Length;
                }

                foreach (byte[] array_item in decoRun)
                {
                    Array.Copy(array_item, 0, resultBytes, resultCount, array_item.Length);
                    resultCount += array_item.Length;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiaryLocalService", string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace)));
                resultBytes = null;
            }

            return resultBytes;
        }

        /// <summary>
        /// Main-part records in order: Date, Layout, the NUL-terminated diary text, an optional
        /// NUL-terminated color buffer, FontType, FontSize, then up to three images. Each image
        /// record's name carries that image's type code and type string. Text is encoded with
        /// Encoding.Default, so byte lengths follow the system code page.
        /// </summary>
        private byte[] MakeDiaryMainPart(DiaryItem item)
        {
            int totalLenth = 0;
            try
            {
                // Date is stored as whole seconds since the reference date in standardDate and
                // written back to item.DateValue. An item one day and one hour after it gets
                // 90000; the int cast drops fractions of a second.
                DateTime standardDate = new DateTime(1980, 01, 06);
                TimeSpan zeroSpan = new TimeSpan(standardDate.Ticks);
                TimeSpan targetSpan = new TimeSpan(item.Date.Ticks);
                long diffSpan = targetSpan.Ticks - zeroSpan.Ticks;
                TimeSpan diffTimeSpan = new TimeSpan(diffSpan);
                item.DateValue = (int)diffTimeSpan.TotalSeconds;
                byte[] dateBytes = this.MakeMainPartBytes("Date/00/int", System.BitConverter.GetBytes(item.DateValue));
                totalLenth += dateBytes.Length;

                byte[] layoutBytes = this.MakeMainPartBytes("Layout/00/int", System.BitConverter.GetBytes(item.LayOutKind));
                totalLenth += layoutBytes.Length;

                // A NUL is appended so the stored text ends with a zero byte; empty content still
                // gives a one-byte value.
                string content = item.Content + '\0';
                byte[] diaryBytes = this.MakeMainPartBytes("Diary/00/text", System.Text.Encoding.Default.GetBytes(content.ToString()));
                totalLenth += diaryBytes.Length;
                
                byte[] colorBytes = null;
                // The color record is left out entirely when ColorBuffer is null or empty, and
                // every later record moves forward.
                if (!string.IsNullOrEmpty(item.ColorBuffer))
                {
                    string sClor = item.ColorBuffer + '\0';

                    colorBytes = this.MakeMainPartBytes("Colorbuf/00/text", System.Text.Encoding.Default.GetBytes(sClor.ToString()));
                    totalLenth += colorBytes.Length;
                }

                byte[] fontTypeBytes = this.MakeMainPartBytes("FontType/00/int", System.BitConverter.GetBytes(item.FontType));
                totalLenth += fontTypeBytes.Length;

                byte[] fontSizeBytes = this.MakeMainPartBytes("FontSize/00/int", System.BitConverter.GetBytes(item.FontSize));
                totalLenth += fontSizeBytes.Length;

                byte[] image1Bytes = null;
                byte[] image2Bytes = null;
                byte[] image3Bytes = null;

                // An image record is written only when that image has a buffer; Image1, Image2 and
                // Image3 themselves must be non-null, or the whole part becomes null.
                if (null != item.Image1.Buffer)
                {
                    image1Bytes = this.MakeMainPartBytes(
                        string.Format("Image/{0}/{1}", item.Image1.TypeCode, item.Image1.TypeString), 
                        item.Image1.Buffer);
                    totalLenth += image1Bytes.Length;
                }

                if (null != item.Image2.Buffer)
                {
                    image2Bytes = this.MakeMainPartBytes(
                        string.Format("Image/{0}/{1}", item.Image2.TypeCode, item.Image2.TypeString),
                        item.Image2.Buffer);
                    totalLenth += image2Bytes.Length;
                }

                if (null != item.Image3.Buffer)
                {
                    image3Bytes = this.MakeMainPartBytes(
                        string.Format("Image/{0}/{1}", item.Image3.TypeCode, item.Image3.TypeString),
                        item.Image3.Buffer);
                    totalLenth += image3Bytes.Length;
                }

                // The array size is the sum of the record lengths added above, so the copies that
                // follow fill it exactly.
                byte[] resultBytes = new byte[(totalLenth)]; //BYTE형 배열 만들기
                int resultCount = 0;

                Array.Copy(dateBytes, resultBytes, dateBytes.Length);
                resultCount += dateBytes.Length;

                Array.Copy(layoutBytes, 0, resultBytes, resultCount, layoutBytes.Length);
                resultCount += layoutBytes.Length;

                Array.Copy(diaryBytes, 0, resultBytes, resultCount, diaryBytes.Length);
                resultCount += diaryBytes.Length;

                if (null != colorBytes)
                {
                    Array.Copy(colorBytes, 0, resultBytes, resultCount, colorBytes.Length);
                    resultCount += colorBytes.Length;
                }

                Array.Copy(fontTypeBytes, 0, resultBytes, resultCount, fontTypeBytes.Length);
                resultCount += fontTypeBytes.Length;

                Array.Copy(fontSizeBytes, 0, resultBytes, resultCount, fontSizeBytes.Length);
                resultCount += fontSizeBytes.Length;

                if (null != image1Bytes)
                {
                    Array.Copy(image1Bytes, 0, resultBytes, resultCount, image1Bytes.Length);
                    resultCount += image1Bytes.Length;
                }

                if (null != image2Bytes)
                {
                    Array.Copy(image2Bytes, 0, resultBytes, resultCount, image2Bytes.Length);
                    resultCount += image2Bytes.Length;
                }

                if (null != image3Bytes)
                {
                    Array.Copy(image3Bytes, 0, resultBytes, resultCount, image3Bytes.Length);
                    resultCount += image3Bytes.Length;
                }

                return resultBytes;
            } 
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiaryLocalService", string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace)));
                return null;
            }
        }

        /// <summary>
        /// Builds one record: the name in a 33-byte zero-padded field, the value length as 4 bytes,
        /// then the value. For "Date/00/int" with a 4-byte value the record is 33 + 4 + 4 = 41
        /// bytes. A null value throws, and the record becomes null.
        /// </summary>
        private byte[] MakeMainPartBytes(string mime, byte[] value)
        {
            try
            {
                byte[] result = null;

                byte[] mimeByte = new byte[MIME_HEAD_SIZE];
                byte[] valueLength = new byte[SIZE_HEAD_SIZE];
                byte[] valueByte = null;

                valueByte = value;
                // The pre-sized buffers above are replaced by the encoded name and the length
                // bytes; the fixed widths come only from the offsets used below.
                mimeByte = System.Text.Encoding.Default.GetBytes(mime);
                valueLength = System.BitConverter.GetBytes(value.Length);

                int resultCount = 0;

                result = new byte[(MIME_HEAD_SIZE + SIZE_HEAD_SIZE + valueByte.Length)];

                // The name is copied at offset 0 and the cursor jumps by the full 33 bytes, so the
                // rest of the name field stays zero.
                System.Array.Copy(mimeByte, result, mimeByte.Length);
                resultCount += MIME_HEAD_SIZE;

                System.Array.Copy(valueLength, 0, result, resultCount, valueLength.Length);
                resultCount += SIZE_HEAD_SIZE;

                System.Array.Copy(valueByte, 0, result, resultCount, valueByte.Length);

                return result;
            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiaryLocalService", string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace)));
                return null;
            }
        }

        /// <summary>
        /// Fixed 106-byte sticker block: the title STICKER, a length of 106, X, Y, width, height,
        /// one z-order byte, LCD width and height, 56 zero bytes and the sticker ID. On an
        /// exception, the partly filled array is still returned rather than null.
        /// </summary>
        private byte[] MakeStickerPart(StickerItem item)
        {
            int resultCount = 0;
            byte[] result = new byte[STICKER_SIZE];

            try
            {
                byte[] titleByte = this.MakeDecoPartBytes(DECO_HEAD_SIZE, System.Text.Encoding.Default.GetBytes("STICKER"));
                byte[] decoLengthByte = this.MakeDecoPartBytes(SIZE_HEAD_SIZE, System.BitConverter.GetBytes(STICKER_OBJ_SIZE));
                byte[] decoXByte = this.MakeDecoPartBytes(SIZE_HEAD_SIZE, System.BitConverter.GetBytes(item.X));
                
                byte[] decoYByte = this.MakeDecoPartBytes(SIZE_HEAD_SIZE, System.BitConverter.GetBytes(item.Y));
                byte[] decoWidthByte = this.MakeDecoPartBytes(SIZE_HEAD_SIZE, System.BitConverter.GetBytes(item.Width));
                byte[] decoHeightByte = this.MakeDecoPartBytes(SIZE_HEAD_SIZE, System.BitConverter.GetBytes(item.Height));
                
                byte[] decoZorder = { item.ZOrder };

                byte[] decoLCDWidthByte = this.MakeDecoPartBytes(SIZE_HEAD_SIZE, System.BitConverter.GetBytes(item.LCDWidth));
                byte[] decoLCDHeightByte = this.MakeDecoPartBytes(SIZE_HEAD_SIZE, System.BitConverter.GetBytes(item.LCDHeight));
                byte[] decoReserved = new byte[DECO_RESERVED];
                byte[] decoStickerID = this.MakeDecoPartBytes(SIZE_HEAD_SIZE, System.BitConverter.GetBytes(item.StickerID));

                Array.Copy(titleByte, result, titleByte.Length);
                resultCount += DECO_HEAD_SIZE;

                Array.Copy(decoLengthByte, 0, result, resultCount, decoLengthByte.Length);
                resultCount += SIZE_HEAD_SIZE;
                Array.Copy(decoXByte, 0, result, resultCount, decoXByte.Length);
                resultCount += SIZE_HEAD_SIZE;
                Array.Copy(decoYByte, 0, result, resultCount, decoYByte.Length);
                resultCount += SIZE_HEAD_SIZE;
                Array.Copy(decoWidthByte, 0, result, resultCount, decoWidthByte.Length);
                resultCount += SIZE_HEAD_SIZE;
                Array.Copy(decoHeightByte, 0, result, resultCount, decoHeightByte.Length);
                resultCount += SIZE_HEAD_SIZE;

                Array.Copy(decoZorder, 0, result, resultCount, decoZorder.Length);
                resultCount += 1; // size of ZOrder(1byte)

                Array.Copy(decoLCDWidthByte, 0, result, resultCount, decoLCDWidthByte.Length);
                resultCount += SIZE_HEAD_SIZE;
                Array.Copy(decoLCDHeightByte, 0, result, resultCount, decoLCDHeightByte.Length);
                resultCount += SIZE_HEAD_SIZE;
                Array.Copy(decoReserved, 0, result, resultCount, decoReserved.Length);
                resultCount += DECO_RESERVED;

                Array.Copy(decoStickerID, 0, result, resultCount, decoStickerID.Length);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message + e.StackTrace);
            }

            return result;
        }

        /// <summary>
        /// Copies value into a zero-filled array of the given size; "MEMO" in a 17-byte field
        /// leaves 13 trailing zeros. A value longer than size, or a null value, throws, and the
        /// result is null.
        /// </summary>
        private byte[] MakeDecoPartBytes(int size, byte[] value)
        {
            try
            {
                byte[] byteResult = new byte[size];

                Array.Copy(value, byteResult, value.Length);

                return byteResult;
            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiaryLocalService", string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace)));
                return null;
            }
        }


        /// <summary>
        /// Builds a "MEMO" deco block. The length field written uses DECO_OBJ_SIZE +
        /// DECO_TEXT_SIZE + ImageSize, and the buffer is sized to hold every field copied.
        /// </summary>
        private byte[] MakeDecoPart(DecoItem item)
        {
            // Field order: title, length, X, Y, width, height, z-order byte, LCD width and height,
            // 56 reserved bytes, kind name, rotation, color, text size, 257-byte text, image type,
            // image width, height and length, then the image bytes.
            try
            {
                int resultSize = 0;
                byte[] result = null;

                byte[] titleBytes = this.MakeDecoPartBytes(DECO_HEAD_SIZE, System.Text.Encoding.Default.GetBytes("MEMO"));
                byte[] decoLengthBytes = this.MakeDecoPartBytes(SIZE_HEAD_SIZE, System.BitConverter.GetBytes(DECO_OBJ_SIZE + DECO_TEXT_SIZE + item.ImageSize));
                byte[] decoXBytes = this.MakeDecoPartBytes(SIZE_HEAD_SIZE, System.BitConverter.GetBytes(item.X));

                byte[] decoYBytes = this.MakeDecoPartBytes(SIZE_HEAD_SIZE, System.BitConverter.GetBytes(item.Y));
                byte[] decoWidthBytes = this.MakeDecoPartBytes(SIZE_HEAD_SIZE, System.BitConverter.GetBytes(item.Width));
                byte[] decoHeightBytes = this.MakeDecoPartBytes(SIZE_HEAD_SIZE, System.BitConverter.GetBytes(item.Height));
                byte[] decoZorderBytes = { item.ZOrder };
                byte[] decoLCDWidthBytes = this.MakeDecoPartBytes(SIZE_HEAD_SIZE, System.BitConverter.GetBytes(item.LCDWidth));
                byte[] decoLCDHeightBytes = this.MakeDecoPartBytes(SIZE_HEAD_SIZE, System.BitConverter.GetBytes(item.LCDHeight));
                byte[] decoReserved = new byte[DECO_RESERVED];
                byte[] decoType = null;
                // Only TEXT, IMAGE and PICTURE kind names exist; any other kind leaves decoType
                // null.
                if (DecoType.TEXT == item.decoKind)
                {
                    decoType = this.MakeDecoPartBytes(DECO_HEAD_SIZE, System.Text.Encoding.Default.GetBytes("TEXT"));
                }
                else if (DecoType.IMAGE == item.decoKind)
                {
                    decoType = this.MakeDecoPartBytes(DECO_HEAD_SIZE, System.Text.Encoding.Default.GetBytes("IMAGE"));
                }
                else if (DecoType.PHOTO == item.decoKind)
                {
                    decoType = this.MakeDecoPartBytes(DECO_HEAD_SIZE, System.Text.Encoding.Default.GetBytes("PICTURE"));
                }

                byte[] decoRotationAngle = this.MakeDecoPartBytes(SIZE_HEAD_SIZE, System.BitConverter.GetBytes(item.RotationAngle));
                byte[] decoColor = this.MakeDecoPartBytes(SIZE_HEAD_SIZE, System.BitConverter.GetBytes(item.Color));
                byte[] decoTextSize = this.MakeDecoPartBytes(SIZE_HEAD_SIZE, System.BitConverter.GetBytes(DECO_TEXT_SIZE));
                // Text over 257 encoded bytes makes decoText null, and its copy below then throws,
                // so the whole block becomes null.
                byte[] decoText = this.MakeDecoPartBytes(DECO_TEXT_SIZE, System.Text.Encoding.Default.GetBytes(item.Text));
                byte[] decoImageType = this.MakeDecoPartBytes(DECO_HEAD_SIZE, System.Text.Encoding.Default.GetBytes(string.Format("image/{0}", item.ImageType)));
                byte[] decoImageWidth = this.MakeDecoPartBytes(SIZE_HEAD_SIZE, System.BitConverter.GetBytes(item.ImageWidth));
                byte[] decoImageHeight = this.MakeDecoPartBytes(SIZE_HEAD_SIZE, System.BitConverter.GetBytes(item.ImageHeight));
                byte[] decoImageLength = this.MakeDecoPartBytes(SIZE_HEAD_SIZE, System.BitConverter.GetBytes(item.ImageSize));
                // A null ImageBuffer, or one longer than ImageSize, makes decoImage null; the null
                // check before the final copy then leaves the image area as zeros.
                byte[] decoImage = this.MakeDecoPartBytes(item.ImageSize, item.ImageBuffer);

                // 3 × 17 name fields + 13 × 4 int fields + 1 z-order byte + 56 reserved + 257 text
                // = 417 + ImageSize, while the length field written above holds 397 + ImageSize.
                resultSize = DECO_HEAD_SIZE * 3 + SIZE_HEAD_SIZE * 13 + 1 + DECO_RESERVED + DECO_TEXT_SIZE + item.ImageSize;
                result = new byte[resultSize];

                int resultCount = 0;
                Array.Copy(titleBytes, result, titleBytes.Length);
                resultCount += DECO_HEAD_SIZE;

                Array.Copy(decoLengthBytes, 0, result, resultCount, decoLengthBytes.Length);
                resultCount += SIZE_HEAD_SIZE;
                Array.Copy(decoXBytes, 0, result, resultCount, decoXBytes.Length);
                resultCount += SIZE_HEAD_SIZE;
                Array.Copy(decoYBytes, 0, result, resultCount, decoYBytes.Length);
                resultCount += SIZE_HEAD_SIZE;
                Array.Copy(decoWidthBytes, 0, result, resultCount, decoWidthBytes.Length);
                resultCount += SIZE_HEAD_SIZE;
                Array.Copy(decoHeightBytes, 0, result, resultCount, decoHeightBytes.Length);
                resultCount += SIZE_HEAD_SIZE;

                Array.Copy(decoZorderBytes, 0, result, resultCount, decoZorderBytes.Length);
                resultCount += 1; // size of ZOrder(1byte)

                Array.Copy(decoLCDWidthBytes, 0, result, resultCount, decoLCDWidthBytes.Length);
                resultCount += SIZE_HEAD_SIZE;
                Array.Copy(decoLCDHeightBytes, 0, result, resultCount, decoLCDHeightBytes.Length);
                resultCount += SIZE_HEAD_SIZE;
                Array.Copy(decoReserved, 0, result, resultCount, decoReserved.Length);
                resultCount += DECO_RESERVED;

                if (null != decoType)
                {
                    Array.Copy(decoType, 0, result, resultCount, decoType.Length);
                    resultCount += DECO_HEAD_SIZE;
                }

                Array.Copy(decoRotationAngle, 0, result, resultCount, decoRotationAngle.Length);
                resultCount += SIZE_HEAD_SIZE;
                Array.Copy(decoColor, 0, result, resultCount, decoColor.Length);
                resultCount += SIZE_HEAD_SIZE;
                Array.Copy(decoTextSize, 0, result, resultCount, decoTextSize.Length);
                resultCount += SIZE_HEAD_SIZE;
                Array.Copy(decoText, 0, result, resultCount, decoText.Length);
                resultCount += DECO_TEXT_SIZE;
                Array.Copy(decoImageType, 0, result, resultCount, decoImageType.Length);
                resultCount += DECO_HEAD_SIZE;
                Array.Copy(decoImageWidth, 0, result, resultCount, decoImageWidth.Length);
                resultCount += SIZE_HEAD_SIZE;
                Array.Copy(decoImageHeight, 0, result, resultCount, decoImageHeight.Length);
                resultCount += SIZE_HEAD_SIZE;
                Array.Copy(decoImageLength, 0, result, resultCount, decoImageLength.Length);
                resultCount += SIZE_HEAD_SIZE;

                if (null != decoImage)
                {
                    Array.Copy(decoImage, 0, result, resultCount, decoImage.Length);
                    resultCount += decoImage.Length;
                }

                return result;
            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiaryLocalService", string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace)));
                return null;
            }
        }

        /// <summary>
        /// Builds the 85-byte top header: the name zero-padded to 17 bytes, the size as 4 bytes,
        /// then 64 zero bytes. Both callers pass the header plus main-part length as size.
        /// </summary>
        private byte[] MakeHeaderBytes(string name, int size)
        {
            try
            {
                byte[] resultBytes = null;
                byte[] nameBytes = new byte[MAIN_PART_NAME_SIZE];
                byte[] sizeBytes = new byte[SIZE_HEAD_SIZE];
                byte[] reserved = new byte[MAIN_PART_RESERVED];

                nameBytes = System.Text.Encoding.Default.GetBytes(name);
                sizeBytes = System.BitConverter.GetBytes(size);

                resultBytes = new byte[(MAIN_PART_NAME_SIZE + SIZE_HEAD_SIZE + MAIN_PART_RESERVED)];
                int resultCount = 0;

                Array.Copy(nameBytes, resultBytes, nameBytes.Length);
                resultCount += MAIN_PART_NAME_SIZE;

                Array.Copy(sizeBytes, 0, resultBytes, resultCount, sizeBytes.Length);
                resultCount += SIZE_HEAD_SIZE;

                Array.Copy(reserved, 0, resultBytes, resultCount, reserved.Length);

                return resultBytes;
            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiaryLocalService", string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace)));
                return null;
            }
        }


        /// <summary>
        /// Anylog file bytes: an 85-byte header whose name depends on category and target version,
        /// followed by the main part. Version 2 accepts six categories and renames want-to-go to
        /// WantSomething, changing item.Type. Any other version accepts only want-to-have,
        /// want-to-go and want-something. An unsupported category returns null, so that anylog gets
        /// no file.
        /// </summary>
        private byte[] MakeAnylogByte(AnyLogItem item, int targetVersion)
        {
            try
            {
                int resultSize = 0;

                byte[] mainPartBytes = this.MakeAnylogMainPart(item, targetVersion);

                // The header's size field covers header and main part: a 200-byte main part gives
                // 285, which is also the array length.
                resultSize = mainPartBytes.Length + 85;
                String name = "";
                if (2 == targetVersion)
                {
                    switch (item.Type)
                    {
                        case Category.WANT_TO_HAVE:
                            name = "WantToHave";
                            break;
                        case Category.WANT_PERFORMANCE:
                            name = "WantPerformance";
                            break;
                        case Category.WANT_BOOKLIST:
                            name = "WantBookList";
                            break;
                        case Category.WANT_RESTAURANT:
                            name = "WantRestaurant";
                            break;
                        case Category.WANT_TO_GO:
                            {
                                name = "WantSomething";
                                item.Type = Category.WANT_SOMETHING;
                                break;
                            }
                        case Category.WANT_SOMETHING:
                            name = "WantSomething";
                            break;
                        default:
                            return null;
                    }
                }
                else
                {
                        switch (item.Type)
                        {
                            case Category.WANT_TO_HAVE:
                                name = "WantToHave";
                                break;
                            case Category.WANT_TO_GO:
                                name = "WantToGo";
                                break;
                            case Category.WANT_SOMETHING:
                                name = "WantSomething";
                                item.Type = Category.WANT_SOMETHING;
                                break;
                            default:
                                return null;
                        }
                } 

                byte[] headerBytes = this.MakeHeaderBytes(name, resultSize);

                int resultCount = 0;

                byte[] resultBytes = new byte[resultSize];
                Array.Copy(headerBytes, resultBytes, headerBytes.Length);

                resultCount += headerBytes.Length;
                Array.Copy(mainPartBytes, 0, resultBytes, resultCount, mainPartBytes.Length);

                resultCount += mainPartBytes.Length;

                return resultBytes;
            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiaryLocalService", string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace)));
                return null;
            }
        }

        /// <summary>
        /// Records: Title, Memo, optional Image, ThumbID, Score, an optional thumbnail, the
        /// category fields, then Theme when it is 0 or more. Want-to-have adds Price when present,
        /// and Store only for version-2 items. Restaurant adds Type, Location and Phone; book list
        /// adds Type, Author and Publish; performance writes Date, Time, Location and Price in that
        /// order. A null Memo, or a null Price for performance, throws and yields null.
        /// </summary>
        private byte[] MakeAnylogMainPart(AnyLogItem item, int targetVersion)
        {
            try
            {
                int mainPartSize = 0;

                // Title gets a trailing NUL only when non-empty, so an empty title gives a record
                // with a zero-length value, 37 bytes in all.
                String title = item.Title.ToString();
                if (0 < item.Title.ToString().Length)
                {
                    title += '\0';
                }

                byte[] titleBytes = null;
                byte[] memoBytes = null;
                byte[] imageBytes = null;
                byte[] thumbByte = null;
                byte[] socreBytes = null;
                byte[] thumbImageByteLength = null;
                byte[] thumbImage = null;
                byte[] priceBytes = null;
                byte[] storeBytes = null;
                byte[] typeBytes = null;
                byte[] locBytes = null;
                byte[] phoneBytes = null;
                byte[] authBytes = null;
                byte[] pubByte = null;
                byte[] dateBytes = null;
                byte[] timeBytes = null;
                byte[] themeBytes = null;

                titleBytes = this.MakeMainPartBytes("Title/00/text", System.Text.Encoding.Default.GetBytes(title));
                mainPartSize += titleBytes.Length;
                String memo = item.Memo;
                if (0 < item.Memo.Length)
                {
                    memo += '\0';
                }
                memoBytes = this.MakeMainPartBytes("Memo/00/text", System.Text.Encoding.Default.GetBytes(memo));
                mainPartSize += memoBytes.Length;

                if (null != item.Image.Buffer)
                {
                    imageBytes = this.MakeMainPartBytes(
                        string.Format("Image/{0}/{1}", item.Image.TypeCode, item.Image.TypeString),
                        item.Image.Buffer);
                    mainPartSize += imageBytes.Length;
                }

                thumbByte = this.MakeMainPartBytes("ThumbID/00/int", System.BitConverter.GetBytes(item.ThumbID));
                mainPartSize += thumbByte.Length;
                socreBytes = this.MakeMainPartBytes("Score/00/int", System.BitConverter.GetBytes(item.Score));
                mainPartSize += socreBytes.Length;
                // The thumbnail record is written only when both ThumbImage and its buffer exist;
                // its name uses 00 and the image's type string.
                if (null != item.ThumbImage && null != item.ThumbImage.Buffer)
                {
                    thumbImage = this.MakeMainPartBytes(
                        string.Format("ThumbIMG/00/{0}", item.ThumbImage.TypeString),
                        item.ThumbImage.Buffer);
                    mainPartSize += thumbImage.Length;
                }
                if (Category.WANT_TO_HAVE == item.Type)
                {

                    if (!string.IsNullOrEmpty(item.Price))
                    {
                        string strPrice = item.Price;
                        strPrice = strPrice + '\0';
                        priceBytes = this.MakeMainPartBytes("Price/00/text", System.Text.Encoding.Default.GetBytes(strPrice));
                        mainPartSize += priceBytes.Length;
                    }

                    string strStore = item.Store;
                    // Store is written only for version-2 items with a non-null store; the copy
                    // step below repeats the version test.
                    if (null != item.Store && item.Version == 2)
                    {
                        strStore = strStore + '\0';
                        storeBytes = this.MakeMainPartBytes("Store/00/text", System.Text.Encoding.Default.GetBytes(strStore));
                        mainPartSize += storeBytes.Length;
                    }

                } // Want To Have
                else if (Category.WANT_RESTAURANT == item.Type)
                {
                    typeBytes = this.MakeMainPartBytes("Type/00/int", System.BitConverter.GetBytes(item.RestaurantTypeInt));
                    mainPartSize += typeBytes.Length;

                    String strLoc = item.Location;
                    if (null != item.Location)
                    {
                        strLoc = strLoc + '\0';
                    }
                    if (null != item.Location)
                    {
                        locBytes = this.MakeMainPartBytes("Location/00/text", System.Text.Encoding.Default.GetBytes(strLoc));
                        mainPartSize += locBytes.Length;
                    }

                    if (null != item.Phone)
                    {
                        String strPhone = item.Phone + '\0';
                        phoneBytes = this.MakeMainPartBytes("Phone/00/text", System.Text.Encoding.Default.GetBytes(strPhone));
                        mainPartSize += phoneBytes.Length;
                    }

                } // Want Restaurant
                else if (Category.WANT_BOOKLIST == item.Type)
                {
                    typeBytes = this.MakeMainPartBytes("Type/00/int", System.BitConverter.GetBytes(item.BookTypeInt));
                    mainPartSize += typeBytes.Length;

                    String auth = item.Author;
                    if (item.Author != null)
                    {
                        auth = auth + '\0';
                        authBytes = this.MakeMainPartBytes("Author/00/text", System.Text.Encoding.Default.GetBytes(auth));
                        mainPartSize += authBytes.Length;
                    }

                    String pub = item.Publish;
                    if (item.Publish != null)
                    {
                        pub = pub + '\0';
                        pubByte = this.MakeMainPartBytes("Publish/00/text", System.Text.Encoding.Default.GetBytes(pub));
                        mainPartSize += pubByte.Length;
                    }

                } // Want Book List
                else if (Category.WANT_PERFORMANCE == item.Type)
                {
                    dateBytes = this.MakeMainPartBytes("Date/00/int", System.BitConverter.GetBytes(item.DateValue));
                    mainPartSize += dateBytes.Length;

                    // Time gets its NUL before the null test, so a null Time becomes just the NUL.
                    // The record is written only when Time is not null.
                    String time = item.Time + "\0";

                    if (null != item.Time)
                    {
                        timeBytes = this.MakeMainPartBytes("Time/00/text", System.Text.Encoding.Default.GetBytes(time));
                        mainPartSize += timeBytes.Length;
                    }

                    if (!item.Price.Equals(""))
                    {
                        String strPrice = item.Price;
                        strPrice = strPrice + '\0';
                        priceBytes = this.MakeMainPartBytes("Price/00/text", System.Text.Encoding.Default.GetBytes(strPrice));
                        mainPartSize += priceBytes.Length;
                    }

                    if (!string.IsNullOrEmpty(item.Location))
                    {
                        String strLoc = item.Location + "\0";
                        locBytes = this.MakeMainPartBytes("Location/00/text", System.Text.Encoding.Default.GetBytes(strLoc));
                        mainPartSize += locBytes.Length;
                    }


                } // Want Performance

                // The Theme record is skipped for negative themes. GetDiaryFileByte sets themes 0
                // to 5 for the categories it maps, which are always written.
                if (-1 < item.Theme)
                {   
                    themeBytes = this.MakeMainPartBytes("Theme/00/int", System.BitConverter.GetBytes(item.Theme));
                    mainPartSize += themeBytes.Length;
                }

                // The copies follow the record order described above and advance resultCount by
                // each record's length. The array was sized from the same records, so it is filled
                // exactly.
                byte[] resultBytes = new byte[mainPartSize];
                int resultCount = 0;


                if (null != titleBytes)
                {
                    resultCount += CopyArray(titleBytes, 0, ref resultBytes, resultCount, titleBytes.Length);
                }

                if (null != memoBytes)
                {
                    resultCount += CopyArray(memoBytes, 0, ref resultBytes, resultCount, memoBytes.Length);
                }

                if (null != imageBytes)
                {
                    resultCount += CopyArray(imageBytes, 0, ref resultBytes, resultCount, imageBytes.Length);
                }

                if (null != thumbByte)
                {
                    resultCount += CopyArray(thumbByte, 0, ref resultBytes, resultCount, thumbByte.Length);
                }

                if (null != socreBytes)
                {
                    resultCount += CopyArray(socreBytes, 0, ref resultBytes, resultCount, socreBytes.Length);
                }

                if (null != thumbImage)
                {
                    resultCount += CopyArray(thumbImage, 0, ref resultBytes, resultCount, thumbImage.Length);
                }

                if (Category.WANT_TO_HAVE == item.Type)
                {
                    if (null != priceBytes)
                    {
                        resultCount += CopyArray(priceBytes, 0, ref resultBytes, resultCount, priceBytes.Length);
                    }

                    if (null != storeBytes && item.Version == 2)
                    {
                        resultCount += CopyArray(storeBytes, 0, ref resultBytes, resultCount, storeBytes.Length);
                    }
                }
                else if (Category.WANT_RESTAURANT == item.Type)
                {
                    if (null != typeBytes)
                    {
                        resultCount += CopyArray(typeBytes, 0, ref resultBytes, resultCount, typeBytes.Length);
                    }

                    if (null != locBytes)
                    {
                        resultCount += CopyArray(locBytes, 0, ref resultBytes, resultCount, locBytes.Length);
                    }

                    if (null != phoneBytes)
                    {
                        resultCount += CopyArray(phoneBytes, 0, ref resultBytes, resultCount, phoneBytes.Length);
                    }
                }
                else if (Category.WANT_BOOKLIST == item.Type)
                {
                    if (null != typeBytes)
                    {
                        resultCount += CopyArray(typeBytes, 0, ref resultBytes, resultCount, typeBytes.Length);
                    }

                    if (null != authBytes)
                    {
                        resultCount += CopyArray(authBytes, 0, ref resultBytes, resultCount, authBytes.Length);
                    }

                    if (null != pubByte)
                    {
                        resultCount += CopyArray(pubByte, 0, ref resultBytes, resultCount, pubByte.Length);
                    }
                }
                else if (Category.WANT_PERFORMANCE == item.Type)
                {
                    if (null != dateBytes)
                    {
                        resultCount += CopyArray(dateBytes, 0, ref resultBytes, resultCount, dateBytes.Length);
                    }

                    if (null != timeBytes)
                    {
                        resultCount += CopyArray(timeBytes, 0, ref resultBytes, resultCount, timeBytes.Length);
                    }

                    if (null != locBytes)
                    {
                        resultCount += CopyArray(locBytes, 0, ref resultBytes, resultCount, locBytes.Length);
                    }

                    if (null != priceBytes)
                    {
                        resultCount += CopyArray(priceBytes, 0, ref resultBytes, resultCount, priceBytes.Length);
                    }
                }
                if (null != themeBytes)
                {
                    resultCount += CopyArray(themeBytes, 0, ref resultBytes, resultCount, themeBytes.Length);
                }

                return resultBytes;
            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("{0} : [{1}]-{2}", DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), "MyDiaryLocalService", string.Format("[{0}]:Message:{1}\r\n{0} : StacTrace:{2}", "Exception", e.Message, e.StackTrace)));
                return null;
            }
        }

        /// <summary>
        /// Copies length bytes from the start of srcArr into destArr at destIdx (callers pass 0 as
        /// srcIdx) and returns length so the caller can advance its offset.
        /// </summary>
        private int CopyArray(byte[] srcArr, long srcIdx, ref byte[] destArr, long destIdx, long length)
        {
            Array.Copy(srcArr, 0, destArr, destIdx, length);

            return (int)length;

        }

        /// <summary>
        /// Strips characters not allowed in file names and turns newlines into spaces, then limits
        /// the Encoding.Default byte length. When the length is exceeded, the first length - 1
        /// bytes are decoded back: a 20-byte title with length 16 keeps 15 bytes, while a 16-byte
        /// one is kept whole.
        /// </summary>
        private string MakeString(string temp, int length)
        {
            string newTemp = temp;
            newTemp = newTemp.Replace("\\", "");
            newTemp = newTemp.Replace("/", "");
            newTemp = newTemp.Replace("*", "");
            newTemp = newTemp.Replace("?", "");
            newTemp = newTemp.Replace("<", "");
            newTemp = newTemp.Replace(">", "");
            newTemp = newTemp.Replace("|", "");
            newTemp = newTemp.Replace(":", "");
            newTemp = newTemp.Replace('\n', ' ');

            byte[] arrByte = System.Text.Encoding.Default.GetBytes(newTemp);

            string strResult = string.Empty;

            if (arrByte.Length > length)
            {
                strResult = System.Text.Encoding.Default.GetString(arrByte, 0, (length - 1) );
            }
            else
            {
                strResult = System.Text.Encoding.Default.GetString(arrByte);
            }

            return strResult;
        }
        #endregion // [MyDiary_Import]
    }
}
