/*
 * Loads voice memo records from a connected device into a MemoItems collection, keeping only
 * unlocked items that match the configured two-phone mode. The constructor fetches the "Memo"
 * device profile and stores the mode. LoadDataFromDB pulls the "VOICEMEMO" stream from the data
 * provider and maps each item's properties onto a MemoItem. When the provider's IsPhoneBookPhoto
 * check passes, it copies the audio file into a local temp folder, then recomputes the play time
 * from the file. Saving is not supported here, and helper methods derive the display name and the
 * mm:ss duration text.
 */
using System;
using System.Collections.Generic;
using CalleVex.Common.Interfaces.DeviceManagement;
using DeviceDataServiceLib;
using CalleVex.Common.Data;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.DeviceDataService;
using System.ComponentModel;
using CalleVex.Common;
using CalleVex.Common.VideoConverter;
using System.IO;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    /// <summary>
    /// Implements a device data accessor to VoiceMemo PIM type.
    /// Routes a request to storage-type specific provider.
    /// </summary>
    public class VoiceMemoDeviceDataStore : PimsDeviceDataStoreBase<MemoItems>
    {
        public VoiceMemoDeviceDataStore(IDeviceConnection connection, string appNameForDataEngine, string appName,
                                            tagDATASTORE dataStore, tagDATATYPE itemType, TwoPhoneModeType twoPhoneMode)
            : base(connection, appNameForDataEngine, appName, dataStore, itemType)
        {
            ProfileAccessor ac = new ProfileAccessor(connection);
            // The profile is kept so that LoadDataFromDB can attach it to a MemoItems collection
            // it creates.
            _deviceProfile = ac.GetDeviceProfile("Memo");
            _twoPhoneMode = twoPhoneMode;

            _categoryType = itemType;
        }

        public override bool LoadDataFromDB(ref MemoItems data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            // A collection passed in is appended to, not cleared, so repeated calls with the same
            // object add the items again.
            if (data == null)
            {
                data = new MemoItems();
                data.SetProfileInfo(_deviceProfile);
            }

            List<IDataItem> dataStream = _deviceDataProvider.GetDataStream("VOICEMEMO", "VOICEMEMO");           

            // A null stream makes the method return false, leaving data as it is, which may be the
            // collection just created.
            if (dataStream == null)
                return false;

            bool bIsDataVisible = false;
            foreach (IDataItem item in dataStream)
            {
                // Reset for each item; only the MODE property can set it, so an item without MODE
                // is never added.
                bIsDataVisible = false;
                var pList = item.PropertyList;
                MemoItem info = new MemoItem();
                info.SupportCreateDate = data.SupportDateTime;
                
                for (int j = 0; j < pList.Count; ++j)
                {
                    // Each property value is cast to string, so a non-string value would throw
                    // InvalidCastException here.
                    var val = (string)pList[j].Value;
                    switch (pList[j].Name)
                    {
                        case "ID":
                            int result;                                   
                            // An ID that does not parse becomes 0.
                            info.RecordID = int.TryParse(val, out result) ? result : 0;
                            break;
                        case "ATTRIBUTE":
                            if (val != null && val.Length > 0 && val == MemoItem.Memo_LOCK)
                            {
                                info.IsLock = true;
                            }
                            else
                            {
                                info.IsLock = false;
                            }

                            break;
                        case "CREATE_DATE":
                            info.CreateDate = val;
                            DateTime dateTime;
                            // CreateDate keeps the raw text, while an unparsable date gives
                            // OriginalTime DateTime.MinValue.
                            info.OriginalTime = DateTime.TryParse(val, out dateTime) ? dateTime : DateTime.MinValue;
                            break;
                        case "FILE_PATH":
                            info.VoiceFilePath = val;
                            break;
                        case "FILE_SIZE":
                            long size;
                            info.VoiceFileSize = long.TryParse(val, out size) ? size : 0;
                            break;
                        case "FILE_PLAYTIME":
                            long playTime;
                            // This value is provisional: it is replaced later when the file path
                            // is set and the converter call succeeds. For example, "125" gives
                            // "02:05".
                            info.VoiceFilePlayTime = GetDurationString(long.TryParse(val, out playTime) ? playTime : 0);                           
                            break;
                        case "NAME":
                            info.VoiceName = val;
                            break;
                        case "MODE":
                            // Home-tagged items show only in Home mode, as VoiceMemo.
                            // Business-tagged items show only in Business mode, as VoiceMemo_2nd.
                            // Any other value, including null, shows in Normal or Home mode as
                            // VoiceMemo.
                            if (val == MemoItem.TwoPhoneMode_Home)
                            {
                                if (_twoPhoneMode == TwoPhoneModeType.Home)
                                {
                                    info.MemoType = MemoEnumType.VoiceMemo;
                                    bIsDataVisible = true;
                                }
                            }
                            else if (val == MemoItem.TwoPhoneMode_Business)
                            {
                                if (_twoPhoneMode == TwoPhoneModeType.Business)
                                {
                                    info.MemoType = MemoEnumType.VoiceMemo_2nd;
                                    bIsDataVisible = true;
                                }
                            }
                            else
                            {
                                if (_twoPhoneMode == TwoPhoneModeType.Normal || _twoPhoneMode == TwoPhoneModeType.Home)
                                {
                                    info.MemoType = MemoEnumType.VoiceMemo;
                                    bIsDataVisible = true;
                                }
                            }

                            break;
                    }
                }
                // A name derived from the path overrides any NAME property read above.
                if (info.VoiceFilePath != null)
                    info.VoiceName = GetNameFormFilePath(info.VoiceFilePath);
                // Keeps the device path before it may be replaced by the local copy's path below.
                info.VoiceOrginalFilePath = info.VoiceFilePath;
                info.IsSaved = true;

                if (_deviceDataProvider.IsPhoneBookPhoto(info.VoiceFilePath))
                {
                    // Copies go under the user's Personal (Documents) folder, and the folder is
                    // created on first use.
                    string dest = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\Temp\\VoiceMemo\\";

                    if (!Directory.Exists(dest))
                        Directory.CreateDirectory(dest);
                    string[] splitArray = new string[] {"\\"};
                    string[] strSourcePath = info.VoiceFilePath.Split(splitArray, StringSplitOptions.RemoveEmptyEntries);
                    // Only the last path segment is kept, so "\\Sounds\\memo1.amr" becomes
                    // "...\\Temp\\VoiceMemo\\memo1.amr".
                    dest += strSourcePath[strSourcePath.Length-1];
                    // If the copy fails, the item keeps its device path and reported size.
                    if (_deviceDataProvider.CopyPhoneBookPhoto(info.VoiceFilePath, dest))
                    {
                          FileInfo fi = new FileInfo(dest);
                          info.VoiceFileSize = fi.Length;
                          info.VoiceFilePath = dest;
                    }
                }

                if (info.VoiceFilePath != null)
                {
                    // A failure here is only logged, and the play time from FILE_PLAYTIME (or
                    // none) stays.
                    try
                    {
                        info.VoiceFilePlayTime = GetDurationString(VideoConverter.MCL_GetVoiceMemoPlayLength(info.VoiceFilePath));
                    }
                    catch (Exception ex)
                    {
                        Log(ex.ToString());
                    }
                }
                // Locked and mode-hidden items are dropped only after the copy and play-time work
                // has already run for them.
                if(bIsDataVisible&&!info.IsLock)
                data.Items.Add(info);
            }
            // Returns true even when no item passed the filters.
            return true;
        }

        public override bool SaveDataToDB(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            // Saving is not supported, so both save paths report failure.
            return false;
        }

        public override bool RequestSaveToDENG(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave)
        {
            return false;
        }

        /// <summary>
        /// Takes the last backslash segment and the text before its first dot, so "a\\b.c.amr"
        /// gives "b". A null path throws, which is why the caller checks for null first.
        /// </summary>
        public string GetNameFormFilePath(string filePath)
        {
            
            string[] splitArray = filePath.Split('\\');

            string FileName = splitArray[splitArray.Length-1];
            string[] splitArray1=FileName.Split('.');
            return splitArray1[0];
        }

        private string GetDurationString(long playLength ) 
        {
            // The long is cast to int before dividing, and minutes are not capped at 60, so 3725
            // seconds gives "62:05".
            int minutes = (int)playLength / 60;
            string UriItem = minutes.ToString("00") + ":" + ((int)playLength % 60).ToString("00");
            return UriItem;
        }
        /// <summary>
        /// Unlike GetNameFormFilePath, this keeps inner dots and drops only the last extension, so
        /// "a\\b.c.amr" gives "b.c". A null name gives "".
        /// </summary>
        private string GetFileNameWithoutExt(string filename)
        {
            if (filename == null)
            {
                return "";
            }

            string[] splitArray = new string[] {"\\"};
            string[] strSourcePath = filename.Split(splitArray, StringSplitOptions.RemoveEmptyEntries);

            string[] fileName = strSourcePath[strSourcePath.Length - 1].Split('.');
            string sourceFileName = "";

            sourceFileName = fileName[0];
            // A name with no dot, or only one, is returned as fileName[0], for example "memo" or
            // "memo.amr" gives "memo".
            if (fileName.Length > 2)
            {
                for (int i = 1; i < fileName.Length-1; i++)
                {
                    sourceFileName = sourceFileName + "." + fileName[i];
                }
            }

            return sourceFileName;
        }
    }
}
