/*
 * Reads voice memo rows from the device table "VOICEMEMO" into a MemoItems collection.
 * LoadDataFromDB builds one MemoItem for each row from its named columns and filters rows by the
 * two-phone mode and the lock flag. When a file sits in phone-book photo storage, it copies that
 * file into a local temp folder. The store is read-only: both MTP save paths throw
 * NotSupportedException, and SaveDataToDB and RequestSaveToDENG return false. The helper methods
 * derive display names from file paths and format play lengths as minutes and seconds.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;

using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Interface.Device;

using DeviceDataServiceLib;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class VoiceMemoDeviceDataStore : PimsDeviceDataStoreBase<MemoItems>
    {
        public VoiceMemoDeviceDataStore(IDeviceConnection connection, string appNameForDataEngine, string appName, tagDATASTORE dataStore, tagDATATYPE itemType,
            TwoPhoneModeType twoPhoneMode, IDeviceProfile deviceprofile)
            : base(connection, appNameForDataEngine, appName, dataStore, itemType)
        {
            _deviceProfile = deviceprofile;
            _twoPhoneMode = twoPhoneMode;
            _categoryType = itemType;
        }

        public override bool SaveDataByMTP(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev,
            Common.DeviceServiceLib.Interface.DeviceDataService.ActionResultHandler onResponseSave, NotifyProgressHandler onNotifyProgress)
        {
            throw new NotSupportedException();
        }

        public override bool SaveDataByImportMTP(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev,
            Common.DeviceServiceLib.Interface.DeviceDataService.ActionResultHandler onResponseSave, NotifyProgressHandler onNotifyProgress)
        {
            throw new NotSupportedException();
        }

        public override bool LoadDataFromDB(ref MemoItems data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            // A null collection is created here. An existing one is appended to and not cleared,
            // so loading twice into the same object adds the rows again.
            if (data == null)
            {
                data = new MemoItems();
                data.SetProfileInfo(_deviceProfile);
            }

            // A null result means the table could not be read. The method returns false, and data
            // keeps whatever was created or passed in.
            List<IDataItem> props = GetFieldValuePairListFromTable("VOICEMEMO", "VOICEMEMO", Debug_TableState.Active);

            if (props == null)
            {
                return false;
            }

            bool fillAll = false;
            int nDBID;
            long nValue;

            foreach (IDataItem item in props)
            {
                // The flag is reset for each row and only the MODE column sets it. A row with no
                // MODE column is therefore never added.
                fillAll = false;

                List<IProperty> columns = item.PropertyList;
                MemoItem newItem = new MemoItem();
                newItem.SupportCreateDate = data.SupportDateTime;

                for (int column = 0; column < columns.Count; column++)
                {
                    string strData = (string)columns[column].Value;

                    switch (columns[column].Name)
                    {
                        case "ID":
                            // An ID that cannot be parsed becomes 0.
                            newItem.RecordID = int.TryParse(strData, out nDBID) ? nDBID : 0;
                            break;

                        case "ATTRIBUTE":
                            // A row counts as locked only when its value equals Memo_LOCK exactly.
                            // Locked rows are dropped before they are added.
                            if (strData != null && strData.Length > 0 && strData == MemoItem.Memo_LOCK)
                                newItem.IsLock = true;
                            else
                                newItem.IsLock = false;
                            break;

                        case "CREATE_DATE":
                            newItem.CreateDate = strData;
                            break;

                        case "FILE_PATH":
                            newItem.VoiceFilePath = strData;
                            break;

                        case "FILE_SIZE":
                            newItem.VoiceFileSize = long.TryParse(strData, out nValue) ? nValue : 0L;
                            break;

                        case "FILE_PLAYTIME":
                            // The parsed value goes through GetDurationString; for example, 125
                            // becomes "02:05", and an unparsable value becomes "00:00".
                            newItem.VoiceFilePlayTime = GetDurationString(long.TryParse(strData, out nValue) ? nValue : 0L);
                            break;

                        case "NAME":
                            newItem.VoiceName = strData;
                            break;

                        case "MODE":
                            // A Home tag is kept only in Home mode, and a Business tag only in
                            // Business mode. Any other value is kept as a home voice memo when the
                            // mode is None or Home. In Business mode, a row with no recognised tag
                            // is skipped.
                            if (strData == MemoItem.TwoPhoneMode_Home)
                            {
                                if (_twoPhoneMode == TwoPhoneModeType.Home)
                                {
                                    newItem.MemoType = MemoEnumType.H_MODE_VOICE_MEMO;
                                    fillAll = true;
                                }
                            }
                            else if (strData == MemoItem.TwoPhoneMode_Business)
                            {
                                if (_twoPhoneMode == TwoPhoneModeType.Business)
                                {
                                    newItem.MemoType = MemoEnumType.B_MODE_VOICE_MEMO;
                                    fillAll = true;
                                }
                            }
                            else if (_twoPhoneMode == TwoPhoneModeType.None || _twoPhoneMode == TwoPhoneModeType.Home)
                            {
                                newItem.MemoType = MemoEnumType.H_MODE_VOICE_MEMO;
                                fillAll = true;
                            }
                            break;
                    }
                }

                // When a file path exists, the file name without its extension replaces the value
                // read from the NAME column.
                if (newItem.VoiceFilePath != null)
                    newItem.VoiceName = GetNameFormFilePath(newItem.VoiceFilePath);
                // The device path is kept here, before the temp-copy step below can replace
                // VoiceFilePath with a local path.
                newItem.VoiceOrginalFilePath = newItem.VoiceFilePath;
                newItem.IsSaved = true;

                //이전 버전에서 Photo 데이터베이스에 저장 되었을 경우 읽어서 Temp폴더에 저장 한다.
                if (_deviceDataProvider.IsPhoneBookPhoto(newItem.VoiceFilePath))
                {
                    // Files from phone-book photo storage are copied into
                    // Documents\Temp\VoiceMemo, and the folder is created when it is missing.
                    string photoPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Temp\\VoiceMemo\\";
                    if (!System.IO.Directory.Exists(photoPath))
                        System.IO.Directory.CreateDirectory(photoPath);

                    string[] splitPath = { "\\" };
                    // The last backslash segment becomes the local file name; for example,
                    // a\b\rec.amr is copied to ...\VoiceMemo\rec.amr.
                    string[] fpath = newItem.VoiceFilePath.Split(splitPath, StringSplitOptions.RemoveEmptyEntries);
                    photoPath += fpath[fpath.Length - 1];

                    // Size and path switch to the local copy only when the copy succeeds.
                    // Otherwise the device path and the size from the table stay.
                    if (true == _deviceDataProvider.CopyPhoneBookPhoto(newItem.VoiceFilePath, photoPath))
                    {
                        System.IO.FileInfo fi = new System.IO.FileInfo(photoPath);

                        newItem.VoiceFileSize = fi.Length;
                        newItem.VoiceFilePath = photoPath;
                    }
                }

                if (newItem.VoiceFilePath != null)
                {
                        try
                        {
                            newItem.VoiceFilePlayTime = " 코덱관련 코드 수정해주세요";
                        }
                        catch (Exception e)
                        {
                            Log(e.ToString());
                        }
                }

                // Only rows that passed the MODE filter and are not locked are added to the
                // collection.
                if (fillAll && !newItem.IsLock)
                    data.Items.Add(newItem);
            }

            // Returns true even when no row passed the filters.
            return true;
        }

        public override bool SaveDataToDB(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            // Saving to the database is not supported by this store, so it reports failure.
            return false;
        }

        public override bool RequestSaveToDENG(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, Interface.DeviceDataService.ActionResultHandler onResponseSave)
        {
            // Saving through the data engine is not supported by this store, so it reports
            // failure.
            return false;
        }

        public string GetNameFormFilePath(string filePath)
        {
            // Takes the last backslash segment and keeps the text before its first dot; for
            // example, x\my.rec.amr gives "my". The caller checks for a null path first.
            string[] path = filePath.Split('\\');
            string filename = path[path.Length - 1];
            string[] fparse = filename.Split(new char[] { '.' });

            return fparse[0];
        }

        private string GetDurationString(long playLength)
        {
            // The value is cast to int before dividing by 60. 125 gives 2 minutes and 5 seconds,
            // so "02:05". Minutes above 99 print with three digits.
            int length = (int)playLength / 60;
            return length.ToString("00") + ":" + ((int)playLength % 60).ToString("00");
        }

        private string GetFileNameWithoutExt(string filename)
        {
            // A null name gives an empty string.
            if (filename == null)
                return "";

            String[] splitByPath = { @"\" };
            String[] fpath = filename.Split(splitByPath, StringSplitOptions.RemoveEmptyEntries);
            String[] fname = fpath[fpath.Length - 1].Split(new char[] { '.' });
            String str = "";

            // Unlike GetNameFormFilePath, only the last extension is removed, so x\my.rec.amr
            // gives "my.rec". A name with no dot is returned whole.
            str = fname[0];
            if (fname.Length > 2)
            {
                for (int i = 1; i < fname.Length - 1; i++)
                {
                    str += ("." + fname[i]);
                }
            }

            return str;
        }
    }
}
