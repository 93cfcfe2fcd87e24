/*
 * Moves phonebook contacts, groups and group memberships between a connected device's data
 * provider and an in-memory PhoneBookData, and writes edits back in two phases. LoadDataFromDB
 * reads the PHONEBOOK, PB_GROUP and GROUP_MEMBERS streams, or a single SIM table, and copies
 * contact and group pictures into a local temp folder. MakeChangeLog compares old and new data by
 * RecordID into added, updated and deleted sets. SaveDataToDB writes those sets to a local mirror
 * database and remaps group-member IDs as new records get their IDs. RequestSaveToDENG then sends
 * deletes, updates and adds to the device through response callbacks; it reads ev.Result and the
 * size fields that SaveDataToDB leaves behind, so SaveDataToDB must run first.
 */
namespace CalleVex.Services.DeviceDataServiceImpl.Phonebook
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using Common;
    using Common.Data;
    using Common.Interfaces;
    using Common.Interfaces.DeviceDataService;
    using Common.Interfaces.DeviceManagement;
    using Common.Util;
    using DeviceDataServiceLib;
    using DeviceServiceModelDBLib;
    using FileServiceImpl;
    using Microsoft.Win32;


    /// <summary>
    /// Serves one data store of one device connection. The data store picks the table and the
    /// SIM-only load path, and the storage location decides whether groups are sent to the device.
    /// </summary>
    public class PhonebookDeviceDataStore: PimsDeviceDataStoreBase<PhoneBookData>
    {

        /// <summary>
        /// Headroom estimate that UpdateDBItems checks before counting a picture; the bytes
        /// actually added to the running total are the real file length, not this constant.
        /// </summary>
        const uint MAX_PHOTO_SIZE = 3600; // bytes
        /// <summary>
        /// Created in AddGroupsToDevice only when groups are being added, set by the last group's
        /// response handler, and waited on in RequestSaveToDENG so contacts are sent only after
        /// that response.
        /// </summary>
        protected AutoResetEvent _groupCreateEndEvent;
        /// <summary>
        /// Photo type marker: only items carrying it get their picture copied on load, and it is
        /// also the fallback type whenever a picture copy or lookup fails.
        /// </summary>
        private readonly string _defaultImageType = "IMAGE_PHOTO";
        private PhonebookProfile _profile = null;
        /// <summary>
        /// Running total of picture bytes accepted during SaveDataToDB, reset to 0 at its start;
        /// RequestSaveToDENG subtracts it from MMDAFreeSize for the skt operator.
        /// </summary>
        private ulong _mergedPicuteTotalSize = 0;
        /// <summary>
        /// Free space that picture sizes are checked against; filled in SaveDataToDB before
        /// AddItemsToDB and UpdateDBItems read it.
        /// </summary>
        private ulong _deviceFreeSize = 0;
        private BackgroundWorker _curBackgroundWorker = null;
        /// <summary>
        /// Set in SaveDataToDB from the profile operator and read in RequestSaveToDENG to decide
        /// whether MMDAFreeSize is reduced.
        /// </summary>
        private bool bSKTConnetion = false;
        /// <summary>
        /// Number of groups passed to AddGroupsToDevice; RequestSaveToDENG waits on
        /// _groupCreateEndEvent only when it is above 0, since the event exists only then.
        /// </summary>
        private int _requestedGroupCnt = 0;

        /// <summary>
        /// Local folder under the user's Templates folder that receives copied contact pictures and
        /// the icon.
        /// </summary>
        private string _tempDeviceImagePath = System.Environment.GetFolderPath(Environment.SpecialFolder.Templates) + PimsEnvironment._addedPath;
        /// <summary>
        /// Subfolder for copied group pictures; LoadDataFromDB creates it before any group picture
        /// is copied.
        /// </summary>
        private string _tempDeviceGroupImagePath = System.Environment.GetFolderPath(Environment.SpecialFolder.Templates) + PimsEnvironment._addedPath + "\\PBGroup";
        private StorageLocationType _storageLocation = StorageLocationType.Phone;
        /// <summary>
        /// Static, so shared by every instance: each load with icon support overwrites it through
        /// GetIconPath's out parameter.
        /// </summary>
        public static string PhonebookIconCopyedPath = "";
        /// <summary>
        /// Filled on first read of AcceptableAccountTypes and reused afterwards.
        /// </summary>
        private static List<string> _acceptableAccountTypes = null;

        public PhonebookDeviceDataStore(IDeviceConnection connection, string appNameForDataEngine, string appName, tagDATASTORE dataStore, tagDATATYPE itemType, StorageLocationType storageLocation, IPimsProfile deviceProfile, TwoPhoneModeType twoPhoneMode)
            :base(connection, appNameForDataEngine, appName, dataStore, itemType)
        {
            // The `as` cast yields null for any other profile type, and most members dereference
            // _profile, so a PhonebookProfile is expected here.
            _profile = deviceProfile as PhonebookProfile;
            this._storageLocation = storageLocation;
            this._twoPhoneMode = twoPhoneMode;
        }

        /// <summary>
        /// SIM loads take only contact records: no thumbnails, groups, matches or accounts. Returns
        /// true in every case.
        /// </summary>
        private bool LoadSimDataFromDB(out PhoneBookData data)
        {
            Log("");

            // Any store other than DATASTORE_SIM maps to "SIM2"; only SIM and SIM2 stores reach
            // this method.
            string deviceDataStore = _dataStore == tagDATASTORE.DATASTORE_SIM ? "SIM" : "SIM2";
            List<IDataItem> wdis = new List<IDataItem>();
            wdis = _deviceDataProvider.GetDataStream(deviceDataStore, GetTableNameByDataStore(_dataStore));

            PhoneBookData sim = new PhoneBookData();

            foreach (IDataItem wd in wdis)
            {
                PhonebookItem record = new PhonebookItem();
                record.MakeDevSIMPhoneBookItemList(wd);
                sim.dataList.Add(record);
            }
            data = sim;

            return true;
        }

        /// <summary>
        /// Builds the device-side icon path from the connection drive with its parentheses trimmed,
        /// for example "(E:)" becomes "E:", followed by the profile icon path with '/' turned into
        /// '\'. Returns false and leaves pcPath empty when that file is not on the device.
        /// </summary>
        private bool GetIconPath(out string devicePath, out string pcPath)
        {
            pcPath = "";
            var icon_path = _profile.IconPath;
            char[] charsToTrim = { '(', ')' };
            string result = _deviceDataProvider.DeviceConnection.Drive.TrimStart(charsToTrim).TrimEnd(charsToTrim);
            devicePath = result + icon_path.Replace("/", "\\"); ;

            string copiedPath = "";
            if (File.Exists(devicePath))
            {
                // The local path is the icon path with every "brew" and "shared" substring
                // removed, appended to the temp image folder; its forward slashes are kept as they
                // are.
                copiedPath = icon_path.Replace("brew", "");
                copiedPath = copiedPath.Replace("shared", "");
                pcPath = this._tempDeviceImagePath + copiedPath;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies a contact picture to the temp folder and returns the local path. Returns "" when
        /// the path is not a phonebook photo or the check throws, and null when the copy fails, in
        /// which case it also resets Photo_Type to the default marker.
        /// </summary>
        private string GetCopiedThumbnailPath(PhonebookItem phonebookItem)
        {
            string devicePath = "";
            string pcPath = "";
            //copy img to pc and get PhotoPath
            //if original file is in the device, copy it

            devicePath = phonebookItem.ThumbNailPath;
            try
            {
                if (!this._deviceDataProvider.IsPhoneBookPhoto(devicePath))
                {
                    return "";
                }
            }
            catch
            {
                this.Log("_deviceDataProvider.IsPhoneBookPhoto ERROR");
                return "";
            }

            // The local copy keeps only the file name, so pictures with the same name from
            // different device folders would collide without the numbered-suffix branch below.
            string fileName = this.ExtractFileName(phonebookItem.ThumbNailPath);
            pcPath = this._tempDeviceImagePath + "\\" + fileName;

            try
            {
                // An existing local file is never overwritten: with "a.jpg" already present the
                // loop tries "a.jpg(0)", then "a.jpg(1)", and so on, with the suffix placed after
                // the extension.
                if (!File.Exists(pcPath))
                {
                    try
                    {
                        File.Copy(phonebookItem.ThumbNailPath, pcPath, true);
                    }
                    catch
                    {
                        phonebookItem.Photo_Type = this._defaultImageType;
                        pcPath = null;

                    }
                    return pcPath;
                }
                else
                {
                    try
                    {
                        int i = 0;
                        while (true)
                        {
                            pcPath = this._tempDeviceImagePath + "\\" + fileName + "(" + i + ")";
                            if (!File.Exists(pcPath))
                            {
                                File.Copy(phonebookItem.ThumbNailPath, pcPath, true);
                                break;
                            }
                            i++;
                        }
                    }
                    catch
                    {
                        phonebookItem.Photo_Type = this._defaultImageType;
                        pcPath = null;
                    }
                    return pcPath;
                }
            }
            catch (System.Exception exp)
            {
                this.Log(exp.ToString());
            }

            return "";
        }

        /// <summary>
        /// Only items with the default marker type keep a picture path, pointing at the local copy;
        /// every other type has its ThumbNailPath cleared. Returns true in every case.
        /// </summary>
        private bool SetPhonebookItemThumbnail(PhonebookItem phonebookItem)
        {
            if (phonebookItem.Photo_Type != _defaultImageType)
            {
                phonebookItem.ThumbNailPath = null;
            }
            else
            {
                string filename = this.GetCopiedThumbnailPath(phonebookItem);
                // IsNullOrEmpty covers both GetCopiedThumbnailPath failure results, "" and null,
                // and both are handled the same way.
                if (!string.IsNullOrEmpty(filename))
                {
                    phonebookItem.ThumbNailPath = filename;
                }
                else
                {
                    phonebookItem.Photo_Type = this._defaultImageType;
                    phonebookItem.ThumbNailPath = null;
                }
            }
            return true;
        }
        /// <summary>
        /// Group counterpart of SetPhonebookItemThumbnail that copies into the PBGroup folder. It
        /// returns false on every path, and LoadDataFromDB does not read the result.
        /// </summary>
        private bool SetGroupItemThumbnail(PhoneBookGroupItem groupItem)
        {
            //must check that the file exist or not
            if (groupItem.PhotoType != _defaultImageType)
            {
                groupItem.PhotoLocalPath = null;
            }
            else
            {
                string sourcePath = groupItem.PhotoLocalPath;
                string directoryName = "";
                string filename = this.ExtractFileName(groupItem.PhotoLocalPath);
                filename = this._tempDeviceGroupImagePath + "\\" + filename;
                directoryName = filename;
                try
                {
                    // A missing source file resets the group to the default marker type with no
                    // local path.
                    if (File.Exists(sourcePath))
                    {
                        int i = 0;
                        while (true)
                        {
                            // The first free name wins: the plain name first, then "(0)", "(1)"
                            // and so on appended to it.
                            if (!File.Exists(directoryName))
                            {
                                File.Copy(groupItem.PhotoLocalPath, directoryName);
                                // The copy is confirmed by checking that the target now exists; if
                                // it does not, the group falls back to the default marker.
                                if (File.Exists(directoryName))
                                {
                                    groupItem.PhotoLocalPath = directoryName;
                                    break;
                                }
                                else
                                {
                                    groupItem.PhotoType = this._defaultImageType;
                                    groupItem.PhotoLocalPath = null;
                                    break;
                                }
                            }
                            else
                            {
                                directoryName = filename + "(" + i + ")";
                                i++;
                            }
                        }

                    }
                    else
                    {
                        groupItem.PhotoType = this._defaultImageType;
                        groupItem.PhotoLocalPath = null;
                        return false;
                    }
                }
                catch (SystemException exp)
                {
                    Console.Write("[PhonebookDeviceService][PhonebookGroupItem]" + exp.ToString());
                    return false;
                }
            }
            return false;
        }

        public override bool LoadDataFromDB(ref PhoneBookData data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            // SIM stores take the simpler path and skip pictures, groups, matches and accounts.
            if (_dataStore == tagDATASTORE.DATASTORE_SIM || _dataStore == tagDATASTORE.DATASTORE_SIM2)
            {
                return this.LoadSimDataFromDB(out data);
            }
            PhoneBookData phoneBookData = new PhoneBookData();

            //Support Group ?
            phoneBookData.SupportGroup = this._profile.IsGroupSupported;
            //Set Icon Path
            if (_profile.IsSupportIcon)
            {
                var devicePath = ""; 
                // The icon is copied only when GetIconPath finds it on the device; the static
                // PhonebookIconCopyedPath is overwritten either way.
                if(this.GetIconPath(out devicePath, out PhonebookDeviceDataStore.PhonebookIconCopyedPath))
                {
                     _deviceDataProvider.CopyPhoneBookPhoto(devicePath, PhonebookDeviceDataStore.PhonebookIconCopyedPath);
                }
            }

            List<IDataItem> wdis = this._deviceDataProvider.GetDataStream(
                "Phonebook",
                "PHONEBOOK");
            if (null != wdis)
            {
                Log(wdis.Count.ToString());

                //getPhonebook ItemList
                foreach (IDataItem wd in wdis)
                {
                    // Cancellation is checked before each record and surfaces as an
                    // ApplicationException with "CanceledByUser", so a cancelled load never
                    // assigns the ref parameter.
                    if (worker.CancellationPending)
                    {
                        throw (new ApplicationException("CanceledByUser"));
                    }

                    PhonebookItem phonebookItem = new PhonebookItem();
                    phonebookItem.MakeDevPhoneBookItemList(wd);
                    // The thumbnail step runs per record, so a load with many pictures makes one
                    // file copy per picture.
                    this.SetPhonebookItemThumbnail(phonebookItem);
                    phoneBookData.dataList.Add(phonebookItem);
                }
            }

            if (null != wdis)
            {
                wdis.Clear();
            }
            // The same variable is reused for the group stream, which is why the contact list is
            // cleared first.
            wdis = this._deviceDataProvider.GetDataStream(
                "Phonebook",
                "PB_GROUP");

            if (null != wdis && wdis.Count > 0)
            {
                // The group picture folder must exist before SetGroupItemThumbnail copies into it;
                // it is only created when at least one group exists.
                if (!Directory.Exists(this._tempDeviceGroupImagePath))
                    Directory.CreateDirectory(this._tempDeviceGroupImagePath);

                foreach (IDataItem wd in wdis)
                {
                    if (worker.CancellationPending)
                    {
                        throw (new ApplicationException("CanceledByUser"));
                    }

                    PhoneBookGroupItem gitem = new PhoneBookGroupItem();
                    gitem.MakeDevPhoneBookGroupItem(wd);
                    this.SetGroupItemThumbnail(gitem);
                    phoneBookData.groupList.Add(gitem);
                }
            }

            if (null != wdis && wdis.Count > 0)
            {
                wdis.Clear();
            }

            wdis = this._deviceDataProvider.GetDataStream(
                "Phonebook",
                "GROUP_MEMBERS");

            if (null != wdis && wdis.Count > 0)
            {
                foreach (IDataItem wd in wdis)
                {
                    if (worker.CancellationPending)
                    {
                        throw (new ApplicationException("CanceledByUser"));
                    }

                    // Each match record pairs a group ID with a contact ID and is read from the
                    // GROUP_MEMBERS stream.
                    GroupMacthItem ci = new GroupMacthItem();

                    ci.MakeDevGroupMatchitem(wd);

                    phoneBookData.matchList.Add(ci);

                }
            }

            // Must run after both the contact list and the match list are filled, since it derives
            // each item's groups from the match entries.
            phoneBookData.BuildGroupListOfAllItemsFromMatchList();

            // Account profiles are attached only when the profile reports multiple-account
            // support.
            if (_profile.IsMultipleAccountSupport)
            {
                SetSyncAccountsInfo(phoneBookData.syncAccountList);
            }

            data = phoneBookData;

            return true;
        }

        /// <summary>
        /// LastIndexOf returns -1 when there is no backslash, so Substring(0) returns the whole
        /// string; "C:\x\b.jpg" gives "b.jpg", a path using '/' comes back whole, and a null path
        /// throws.
        /// </summary>
        private String ExtractFileName(string filePath)
        {
            int lastBackSlashIndex = 0;
            lastBackSlashIndex = filePath.LastIndexOf("\\");
            string fileName = filePath.Substring(lastBackSlashIndex + 1);

            return fileName;
        }

        /// <summary>
        /// Built on first access and then reused; the list is never changed after that.
        /// </summary>
        private static List<string> AcceptableAccountTypes
        {
            get
            {
                if (_acceptableAccountTypes == null)
                {
                    _acceptableAccountTypes = new List<string>();

                    _acceptableAccountTypes.Add("vnd.sec.contact.phone");
                    _acceptableAccountTypes.Add("com.google");
                    _acceptableAccountTypes.Add("com.android.exchange");
                }
                return _acceptableAccountTypes;
            }
        }

        /// <summary>
        /// Uses a substring test, so a name passes when it contains any listed type anywhere in it.
        /// A null name throws, which is why SetSyncAccountsInfo checks for empty names first.
        /// </summary>
        public static bool IsAcceptableAccountType(string accountName)
        {
            foreach (var accountType in AcceptableAccountTypes)
            {
                if (accountName.Contains(accountType))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the account list from the device metadata XML (PB_ACCOUNT / ACCOUNT_INFO) and adds
        /// one SyncAccountInfo per accepted account, each with profile content loaded from a path
        /// chosen per account. Nothing is added when the XML does not load or the property or its
        /// values are missing.
        /// </summary>
        private void SetSyncAccountsInfo(SyncAccountInfos accountInfos)
        {
            var deviceMetadataParser = new DeviceMetadatParser(this._deviceDataProvider.DeviceConnection.DeviceConnectionID);
            if (deviceMetadataParser != null && deviceMetadataParser.LoadXML())
            {
                var devPropertyWrapper = deviceMetadataParser.GetProperty("PB_ACCOUNT", "ACCOUNT_INFO");
                if (devPropertyWrapper == null)
                {
                    return;
                }
                if (devPropertyWrapper.ValueEnums != null)
                {
                    var profileAccessor = new ProfileAccessor(this._deviceDataProvider.DeviceConnection);

                    foreach (var accountName in devPropertyWrapper.ValueEnums)
                    {
                        if (!(string.IsNullOrEmpty(accountName)) && IsAcceptableAccountType(accountName))
                        {
                            string profileName = "Phonebook_";
                            // Keeps the text after the first ';': "x;user" gives "Phonebook_user".
                            // Without a ';', IndexOf is -1 and the Substring arguments become (0,
                            // Length), so the whole account name is kept.
                            profileName += accountName.Substring(accountName.IndexOf(";") + 1, accountName.Length - accountName.IndexOf(";") - 1);
                            var deviceProfile = profileAccessor.GetDeviceProfile("Phonebook");
                            string path = "";


                            // With no profile path on the parent, the file is resolved from the
                            // model name; otherwise it is built in that folder from the profile
                            // name.
                            if(_deviceDataProvider.DeviceConnection.Parent.ProfilePath == null
                               || _deviceDataProvider.DeviceConnection.Parent.ProfilePath.Length ==0)
                            {
                                path = profileAccessor.GetDeviceProfilePathByModelName(_deviceDataProvider.DeviceConnection.Parent.ModelName, profileName, true);
                                }
                            else
                            {
                            
                                if(profileName != null)
                                {
                                    if(profileName.Contains(SyncAccountInfo.PHONE_CONTACT_STRING_FOR_ANDROID_Profile))
                                    {

                                        // When the name contains the phone-contact marker, that
                                        // marker is replaced by ".xml"; other names simply get
                                        // ".xml" appended.
                                        profileName = profileName.Replace(SyncAccountInfo.PHONE_CONTACT_STRING_FOR_ANDROID_Profile,".xml");
                                        }
                                    else
                                    {

                                        profileName	=	profileName+".xml";
                                        }
                                    path = _deviceDataProvider.DeviceConnection.Parent.ProfilePath + "\\" + profileName;
                                    }
                                else
                                {
                                    path = _deviceDataProvider.DeviceConnection.Parent.ProfilePath + "\\"  + "Phonebook.xml";
                                    }
                                }
                            // Each account is added with ID -1 and the profile content read from
                            // the chosen path.
                            accountInfos.Add(new SyncAccountInfo(-1, accountName, PhoneBookData.GetProfileContentString(deviceProfile, path)));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds the three diff buckets. MakeChangeLog returns it as object, and SaveDataToDB and
        /// RequestSaveToDENG cast it back.
        /// </summary>
        private class PhonebookCompareResult
        {
            public PhoneBookData added = null;
            public PhoneBookData deleted = null;
            public PhoneBookData updated = null;

            public PhonebookCompareResult()
            {
                added = new PhoneBookData();
                deleted = new PhoneBookData();
                updated = new PhoneBookData();
            }
        }

        internal override object MakeChangeLog(PhoneBookData oldData, PhoneBookData newData)
        {
            // In two-phone mode, for non-SIM storage, the old data is narrowed to items in the
            // active mode and the new data is stamped with that mode, so the diff covers only the
            // active side. FilterTwoPhoneData returns copies, while the stamping changes newData
            // in place.
            if (this._twoPhoneMode != TwoPhoneModeType.None && this._storageLocation != StorageLocationType.SIM)
            {
                if (this._twoPhoneMode == TwoPhoneModeType.Home)
                {
                    //oldData에 대하여 BUSINESS 를 지운다.
                    oldData = this.FilterTwoPhoneData(oldData, PhonebookItem.TwoPhoneMode_Home);

                    this.SetTwoPhoneModeOfNewData(newData, PhonebookItem.TwoPhoneMode_Home);
                }
                else
                {
                    oldData = this.FilterTwoPhoneData(oldData, PhonebookItem.TwoPhoneMode_Business);

                    //newData에 대하여 BUSINESS 를 추가한다.
                    this.SetTwoPhoneModeOfNewData(newData, PhonebookItem.TwoPhoneMode_Business);
                }
            }

            PhonebookCompareResult result = new PhonebookCompareResult();
            this.MakeDeltaData(oldData, newData, result.added, result.updated, result.deleted);
            // Returns null when nothing changed, so callers can skip saving.
            if (result.added.IsEmpty && result.updated.IsEmpty && result.deleted.IsEmpty)
            {
                return null;
            }
            // The progress total counts contacts and groups across all three buckets; for example
            // 2 added contacts, 1 updated group and 3 deleted contacts give 6.
            this._totalCount =
                result.added.dataList.Count
                + result.added.groupList.Count
                + result.updated.dataList.Count
                + result.updated.groupList.Count
                + result.deleted.dataList.Count
                + result.deleted.groupList.Count;

            return result;
        }

        /// <summary>
        /// First save phase: writes the change log into the local mirror database and remaps
        /// group-member IDs. Device commands are not sent here; ev.Result is set to the change log
        /// for RequestSaveToDENG. Cancellation or any ApplicationException sets ev.Cancel and is
        /// rethrown, and the finally block always closes the database.
        /// </summary>
        public override bool SaveDataToDB(object changeLogObj, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            PhonebookCompareResult result = changeLogObj as PhonebookCompareResult;

            this._curBackgroundWorker = worker;

            PhoneBookData data = ev.Argument as PhoneBookData;

            string tableName = GetTableNameByDataStore(_dataStore);
            this._mergedPicuteTotalSize = 0;

            // MMDA
            this.bSKTConnetion = false;

            IDeviceConnection conn = this._deviceDataProvider.DeviceConnection;
            // For the "skt" operator, compared without case, free space comes from the parent's
            // MMDAFreeSize. Otherwise the drive's free space is used, falling back to MMDAFreeSize
            // when the drive reports 0.
            if (_profile.Operator != null && _profile.Operator.ToLower() == "skt")
            {
                this.bSKTConnetion = true;
                this._deviceFreeSize = (ulong)conn.Parent.MMDAFreeSize;
            }
            else
            {
                this._deviceFreeSize = FileService_.GetDriveFreeSpace(conn, (uint)conn.HarewareIndex);
                if (this._deviceFreeSize == 0)
                    this._deviceFreeSize = (ulong)conn.Parent.MMDAFreeSize;
            }


            PhonebookDBHandler db = new PhonebookDBHandler(conn, tableName);
            db.DataProvider = this._deviceDataProvider;

            MemDBTable phonebookMemTable = null;
            bool useMemDB = RegistryManager.GetLogLevel() < LOG_LEVEL.MAX;
            bool oldSupportGroup = data.SupportGroup;
            OBRARENLogger.Log("Old = " + oldSupportGroup);
            try
            {
                // The database file name is the connection ID padded to 8 digits, for example ID
                // 42 gives "\00000042.dat" under the app data path.
                string fileName = string.Format(
                    @"\{0:D8}.dat",
                    conn.DeviceConnectionID);

                string dbPath = PimsEnvironment._appDataPath + fileName;


                db.OpenDB(dbPath);
                // Groups are written before contacts so their new record IDs are already in the
                // match list when contacts are remapped.
                if (oldSupportGroup)
                {
                    data.matchList = this.AddGroupsToDB(db, result.added.groupList, data.matchList);
                    this.UpdateGroupsInDB(db, result.updated.groupList);
                }

                // Closed here because AddItemsToDB opens and closes its own connection on the same
                // file.
                db.CloseDB();

                data.matchList = this.AddItemsToDB(db, dbPath, result.added.dataList, data.matchList);

                db.OpenDB(dbPath);
                if (oldSupportGroup)
                {
                    // The list is cloned before it is cleared so the loop walks a snapshot. Only
                    // the first entry of each group/contact pair is kept: two entries for group 3
                    // and contact 10 save as one.
                    GroupMatchItems toBeSavedMatches = data.matchList.Clone() as GroupMatchItems;
                    data.matchList.Clear();
                    foreach(GroupMacthItem matchItem in toBeSavedMatches)
                    {
                        if(!data.matchList.HasExactItem(matchItem.GROUP_ID, matchItem.PB_ID))
                        {
                            data.matchList.Add(matchItem);
                        }
                    }
                    db.SaveGroupMembers(data.matchList);
                }
                // Updates go to the mirror database after the adds; deleted items are not written
                // in this phase.
                this.UpdateDBItems(db, result.updated.dataList);


                //UI progress bar
                this._leftCount = this._totalCount;
                ev.Result = result;

                // Memory tables are saved to XML only when the log level is below MAX and the
                // model DB property "UseMemDB" is "true"; group tables are saved only when groups
                // are supported.
                if (useMemDB == true && this._connection.GetModelDBProperty("UseMemDB") == "true")
                {
                    if (oldSupportGroup)
                    {
                        phonebookMemTable = this._deviceDataProvider.GetMemDBTable(
                            "PB_GROUP");
                        phonebookMemTable.SaveToXmlFile();
                        phonebookMemTable = this._deviceDataProvider.GetMemDBTable(
                            "GROUP_MEMBERS");
                        phonebookMemTable.SaveToXmlFile();
                    }

                    phonebookMemTable = this._deviceDataProvider.GetMemDBTable(
                        "PHONEBOOK");
                    phonebookMemTable.SaveToXmlFile();
                }
            }
            catch (ApplicationException exp)
            {
                ev.Cancel = true;
                throw (exp);
            }
            finally
            {
                db.CloseDB();
                db = null;
            }
            return true;
        }

        /// <summary>
        /// Compares by RecordID with nested loops, so the cost grows with old times new. Example:
        /// old {1,2} and new {2 changed, 5} give added {5}, updated {2} and deleted {1}. Also
        /// copies SupportGroup from old to new, and returns true in every case.
        /// </summary>
        private bool MakeDeltaData(PhoneBookData oldData, PhoneBookData newData, PhoneBookData addedData, PhoneBookData updatedData, PhoneBookData deletedData)
        {

            Log("");

            PhonebookItems addeditems = addedData.dataList;
            PhonebookItems updateditems = updatedData.dataList;
            PhonebookItems deleteditems = deletedData.dataList;

            PhoneBookGroupItems addedGroupItems = addedData.groupList;
            PhoneBookGroupItems updatedGroupItems = updatedData.groupList;
            PhoneBookGroupItems deletedGroupItems = deletedData.groupList;

            bool findMatch = false;

            newData.SupportGroup = oldData.SupportGroup;

            // Every old group starts out as deleted and is removed from that list below once a
            // match is found.
            foreach (PhoneBookGroupItem goitem in oldData.groupList)
            {
                deletedGroupItems.Add(goitem);
            }
            foreach (PhoneBookGroupItem gnitem in newData.groupList)
            {
                findMatch = false;

                foreach (PhoneBookGroupItem goitem in oldData.groupList)
                {
                    if (gnitem.RecordID == goitem.RecordID)
                    {
                        if (gnitem.bItemChanged == true)
                        {
                            updatedGroupItems.Add(gnitem);
                        }
                        findMatch = true;
                        break;
                    }
                }

                // New groups flagged IsDefault are never treated as additions.
                if (findMatch == false && gnitem.IsDefault == false)
                {
                    addedGroupItems.Add(gnitem);
                }
            }

            foreach (PhoneBookGroupItem goitem in oldData.groupList)
            {

                foreach (PhoneBookGroupItem gnitem in newData.groupList)
                {
                    // An old default group leaves the deleted list, but only while the new group
                    // list has at least one entry, because the check runs inside the loop over the
                    // new groups.
                    if (goitem.RecordID == gnitem.RecordID
                        || goitem.IsDefault == true)
                    {
                        deletedGroupItems.Remove(goitem);
                        break;
                    }
                }
            }


            //Copy the data to delete, with all fields.
            foreach (PhonebookItem oitem in oldData.dataList)
            {
                deleteditems.Add(oitem);
            }

            // A matched contact counts as updated only when its bItemChanged flag is set;
            // unchanged matches land in no bucket.
            foreach (PhonebookItem nitem in newData.dataList)
            {
                findMatch = false;

                foreach (PhonebookItem oitem in oldData.dataList)
                {
                    if ((nitem.RecordID == oitem.RecordID))
                    {
                        if (nitem.bItemChanged == true)
                        {
                            updateditems.Add(nitem);
                        }
                        findMatch = true;
                        break;
                    }
                }

                if (findMatch == false)
                {
                    addeditems.Add(nitem);
                }
            }

            //Remove the matching delete + add data. -> delete that are match with added item should be removed for the not adding delete list.
            foreach (PhonebookItem oitem in oldData.dataList)
            {

                foreach (PhonebookItem nitem in newData.dataList)
                {
                    if (oitem.RecordID == nitem.RecordID)
                    {
                        deleteditems.Remove(oitem);
                        break;
                    }
                }
            }

            return true;
        }

        #region TwoPhonebook Member

        /// <summary>
        /// Maps a data store to its table; any store other than DEFAULT, SIM or SIM2 gives null.
        /// </summary>
        private string GetTableNameByDataStore(tagDATASTORE dataStore)
        {
            string tableName = null;
            if (dataStore == tagDATASTORE.DATASTORE_DEFAULT)
            {
                tableName = "PHONEBOOK";
            }
            else if (dataStore == tagDATASTORE.DATASTORE_SIM)
            {
                tableName = "SIM_PHONEBOOK";
            }
            else if (dataStore == tagDATASTORE.DATASTORE_SIM2)
            {
                tableName = "SIM_PHONEBOOK2";
            }
            else
            {
                tableName = null;
            }

            return tableName;
        }


        /// <summary>
        /// Returns a new PhoneBookData holding clones of the contacts and groups whose mode equals
        /// keyword. The match list is cloned whole, without filtering.
        /// </summary>
        private PhoneBookData FilterTwoPhoneData(PhoneBookData data, string keyword)
        {
            PhoneBookData result = new PhoneBookData();
            result.SupportGroup = data.SupportGroup;

            if (data.dataList.Count > 0)
            {
                foreach (PhonebookItem phonebookItem in data.dataList)
                {
                    if (phonebookItem.TwophoneMode == keyword)
                    {
                        result.dataList.Add(phonebookItem.Clone() as PhonebookItem);
                    }
                }
            }

            if (data.groupList.Count > 0)
            {
                foreach (PhoneBookGroupItem groupItem in data.groupList)
                {
                    if (groupItem.TwoPhoneMode == keyword)
                    {
                        result.groupList.Add(groupItem.Clone() as PhoneBookGroupItem);
                    }
                }
            }

            if (data.matchList.Count > 0)
            {
                result.matchList = data.matchList.Clone() as GroupMatchItems;
            }

            return result;
        }

        /// <summary>
        /// Changes the given data in place, giving every contact and group the same mode string.
        /// </summary>
        private void SetTwoPhoneModeOfNewData(PhoneBookData data, string twoPhoneModeString)
        {
            if (data.dataList.Count > 0)
            {
                foreach (PhonebookItem phonebookItem in data.dataList)
                {
                    phonebookItem.TwophoneMode = twoPhoneModeString;
                }
            }

            if (data.groupList.Count > 0)
            {
                foreach (PhoneBookGroupItem groupItem in data.groupList)
                {
                    groupItem.TwoPhoneMode = twoPhoneModeString;
                }
            }
        }

        #endregion



        /// <summary>
        /// Needs _curBackgroundWorker to be set, which SaveDataToDB does before calling this
        /// method.
        /// </summary>
        private bool UpdateGroupsInDB(PhonebookDBHandler db, PhoneBookGroupItems phoneBookGroupItems)
        {
            Log(phoneBookGroupItems.Count.ToString());
            foreach (PhoneBookGroupItem wbgi in phoneBookGroupItems)
            {
                if (this._curBackgroundWorker.CancellationPending == true)
                {
                    throw (new ApplicationException("CanceledByUser"));
                }
                db.UpdateGroupToMirrorDB(wbgi);
            }

            return true;
        }


        /// <summary>
        /// Sends one update request per group; each reply goes to OnResponseSaveInternal, and
        /// RecentActionID keeps only the last request's ID.
        /// </summary>
        private bool UpdateGroupsInDevice(PhoneBookGroupItems phoneBookGroupItems)
        {
            Log(phoneBookGroupItems.Count.ToString());
            foreach (PhoneBookGroupItem wbgi in phoneBookGroupItems)
            {
                if (this._curBackgroundWorker.CancellationPending == true)
                {
                    throw (new ApplicationException("CanceledByUser"));
                }
                this.RecentActionID = this._deviceDataProvider.UpdateItemEx(
                    tagDATATYPE.DATATYPE_SUB_PB_GROUP,
                    (uint)wbgi.RecordID,
                    this.OnResponseSaveInternal);
            }

            return true;
        }


        /// <summary>
        /// Same pattern as UpdateGroupsInDevice, but with delete requests.
        /// </summary>
        private bool DeleteGroupsFromDevice(PhoneBookGroupItems phoneBookGroupItems)
        {
            Log(phoneBookGroupItems.Count.ToString());
            foreach (PhoneBookGroupItem wbgi in phoneBookGroupItems)
            {
                if (this._curBackgroundWorker.CancellationPending == true)
                {
                    throw (new ApplicationException("CanceledByUser"));
                }
                this.RecentActionID = this._deviceDataProvider.DeleteItemEx(
                    tagDATATYPE.DATATYPE_SUB_PB_GROUP,
                    (uint)wbgi.RecordID,
                    this.OnResponseSaveInternal);
            }

            return true;
        }

        /// <summary>
        /// The mirror database assigns each new group its real record ID, and match entries still
        /// pointing at the old ID are moved to it. The bChanged flag, reset first, keeps an entry
        /// from moving twice: if group 7 becomes 3, entry (7, x) becomes (3, x) and is skipped when
        /// a later group's old ID is 3.
        /// </summary>
        private GroupMatchItems AddGroupsToDB(PhonebookDBHandler db, PhoneBookGroupItems grouplist, GroupMatchItems matchList)
        {
            Log(grouplist.Count.ToString());
            int grouprecordID = 0;

            matchList.ResetAllChangedValue();

            foreach (PhoneBookGroupItem wbgi in grouplist)
            {
                if (this._curBackgroundWorker.CancellationPending == true)
                {
                    throw (new ApplicationException("CanceledByUser"));
                }
                grouprecordID = wbgi.RecordID;
                wbgi.RecordID = (db.CreateGroupToMirrorDB(wbgi));

                foreach (GroupMacthItem gm in matchList)
                {
                    if (gm.GROUP_ID == grouprecordID && gm.bChanged != true)
                    {
                        gm.GROUP_ID = wbgi.RecordID;
                        gm.bChanged = true;
                    }
                }
            }

            // LastAllocatedID is reset to 1 once the list's IDs have been replaced by database
            // IDs.
            grouplist.LastAllocatedID = 1;

            return matchList;
        }


        private void AddGroupsToDevice(PhoneBookGroupItems grouplist, GroupMatchItems matchList)
        {
            // The count is stored before the loop so RequestSaveToDENG knows whether the event was
            // created and must be waited on.
            this._requestedGroupCnt = grouplist.Count;
            if (grouplist.Count > 0)
            {
                this._groupCreateEndEvent = new AutoResetEvent(false);
                this._groupCreateEndEvent.Reset();
            }
            Log(grouplist.Count.ToString());

            ActionResultHandler actionResultHandler;
            foreach (PhoneBookGroupItem wbgi in grouplist)
            {
                if (this._curBackgroundWorker.CancellationPending == true)
                {
                    throw (new ApplicationException("CanceledByUser"));
                }

                // The last item is found by reference with LINQ Last(), so only that group's reply
                // releases the wait in RequestSaveToDENG.
                if (grouplist.Last() == wbgi) // The last group item signals completion, because all contacts wait for the group save result.
                {
                    actionResultHandler = this.OnResponseSaveInternalForLastGroupItem;
                }
                else
                {
                    actionResultHandler = this.OnResponseSaveInternal;
                }

                this.RecentActionID =
                    this._deviceDataProvider.SaveItemInDeviceEx(
                        tagDATATYPE.DATATYPE_SUB_PB_GROUP,
                        (uint)wbgi.RecordID,
                        actionResultHandler);
            }
        }

        /// <summary>
        /// Sets the event before forwarding the reply, so the waiting RequestSaveToDENG can go on
        /// to the contacts.
        /// </summary>
        private void OnResponseSaveInternalForLastGroupItem(bool isEnd)
        {
            this._groupCreateEndEvent.Set();
            this.OnResponseSaveInternal(isEnd);
        }

        /// <summary>
        /// Writes new contacts to the mirror database and remaps match entries from each contact's
        /// old ID to the database ID, using the same bChanged rule as AddGroupsToDB. Opens and
        /// closes its own connection.
        /// </summary>
        private GroupMatchItems AddItemsToDB(PhonebookDBHandler db, string dbPath, PhonebookItems itemList, GroupMatchItems matchList)
        {
            Log(itemList.Count.ToString());
            int recordID = 0;
            int loopCounter = 0;
            matchList.ResetAllChangedValue();

            db.OpenDB(dbPath);

            foreach (PhonebookItem wbpi in itemList)
            {
                if (this._curBackgroundWorker.CancellationPending == true)
                {
                    throw (new ApplicationException("CanceledByUser"));
                }

                recordID = wbpi.RecordID;
                // The action code is generated before the insert so the stored record carries it.
                wbpi.Action_Code = wbpi.GenerateActionCode(_profile.IsDomestic);

                // Pictures count against free space only for domestic profiles with platform
                // space. Other profiles keep their photo fields as they are.
                if (_profile.IsDomestic && wbpi.Photo_Type == PhonebookItem.Photo_Image)
                {
                    if (_profile.IsPlatformSpace)
                    {
                        FileInfo fileInfo = new FileInfo(wbpi.ThumbNailPath);
                        if (File.Exists(wbpi.ThumbNailPath))
                        {

                            // The check is strict: with 10000 bytes free, 8000 already counted and
                            // a 2500-byte file, 10500 is not below 10000, so that photo is
                            // removed.
                            if ((_mergedPicuteTotalSize + (ulong)fileInfo.Length) < this._deviceFreeSize)
                            {
                                _mergedPicuteTotalSize += ((ulong)fileInfo.Length);
                            }
                            else
                            {
                                wbpi.Photo_Type = PhonebookItem.Photo_None;
                                wbpi.Photo = null;
                                wbpi.ThumbNailPath = null;
                            }
                        }
                        else
                        {
                            // A picture file that no longer exists resets the item to the default
                            // marker with no path, instead of dropping the photo type.
                            wbpi.Photo_Type = _defaultImageType; //Default Photo
                            wbpi.ThumbNailPath = null;

                        }
                    }
                }


                wbpi.RecordID = (db.CreateItemToMirrorDB(wbpi));

                if (matchList != null)
                {
                    foreach (GroupMacthItem gm in matchList)
                    {
                        if (gm.PB_ID == recordID && gm.bChanged != true)
                        {
                            gm.PB_ID = wbpi.RecordID;
                            gm.bChanged = true;
                        }
                    }
                }

                // The database is closed and reopened after every 50th contact (the 50th, 100th
                // and so on), so long imports are written in batches.
                if (++loopCounter % 50 == 0)
                {
                    db.CloseDB();
                    db.OpenDB(dbPath);
                }
            }

            db.CloseDB();

            itemList.LastAllocatedID = 1;

            return matchList;
        }

        /// <summary>
        /// Sends new contacts to the device inside a session opened with code 0 and the item count.
        /// An empty list returns false without opening a session.
        /// </summary>
        private bool AddItemsToDevice(PhonebookItems phonebookItems)
        {
            Log(phonebookItems.Count.ToString());

            if (phonebookItems.Count == 0)
            {
                return false;
            }

            ulong sessionID = this._deviceDataProvider.StartSession(
                                    0,
                                    (uint)phonebookItems.Count,
                                    this.OnResponseSaveInternal);

            foreach (PhonebookItem wbpi in phonebookItems)
            {
                if (this._curBackgroundWorker.CancellationPending == true)
                {
                    throw (new ApplicationException("CanceledByUser"));
                }

                this.RecentActionID = (this._deviceDataProvider.SaveItemInDevice(
                    (uint)wbpi.RecordID,
                    this.OnResponseSaveInternal));
            }

            this._deviceDataProvider.EndSession(sessionID, this.OnResponseSaveInternal);

            return true;
        }

        /// <summary>
        /// Same session pattern as AddItemsToDevice, opened with code 2 and using delete requests.
        /// </summary>
        private bool DeleteItemsFromDevice(PhonebookItems phonebookItems)
        {
            Log(phonebookItems.Count.ToString());

            if (phonebookItems.Count == 0)
            {
                return false;
            }

            ulong sessionID = this._deviceDataProvider.StartSession(
                                    2,
                                    (uint)phonebookItems.Count,
                                    this.OnResponseSaveInternal);

            foreach (PhonebookItem wbpi in phonebookItems)
            {
                if (this._curBackgroundWorker.CancellationPending == true)
                {
                    throw (new ApplicationException("CanceledByUser"));
                }

                this.RecentActionID = (this._deviceDataProvider.DeleteItem(
                    (uint)wbpi.RecordID,
                    this.OnResponseSaveInternal));
            }

            this._deviceDataProvider.EndSession(sessionID, this.OnResponseSaveInternal);

            return true;
        }

        /// <summary>
        /// Applies updated contacts to the mirror database. For domestic platform-space profiles a
        /// picture is kept only while the running total plus MAX_PHOTO_SIZE is below free space.
        /// With 5000 free and 2000 counted, 5600 fails, so the photo is cleared whether or not the
        /// item had one.
        /// </summary>
        private bool UpdateDBItems(PhonebookDBHandler db, PhonebookItems phonebookItems)
        {
            Log(phonebookItems.Count.ToString());
            foreach (PhonebookItem wbpi in phonebookItems)
            {
                wbpi.Action_Code = wbpi.GenerateActionCode(_profile.IsDomestic);

                var profileAccessor = new ProfileAccessor(this._deviceDataProvider.DeviceConnection);
                var deviceProfile = profileAccessor.GetDeviceProfile("Device");
                // The device profile value is read and logged for each item; it does not change
                // what is written.
                string devConnectMode = deviceProfile.GetPropertyValue(4);
                Log(devConnectMode);

                if (_profile.IsDomestic && _profile.IsPlatformSpace)
                {

                    if (_mergedPicuteTotalSize + MAX_PHOTO_SIZE < this._deviceFreeSize)
                    {
                        if (wbpi.Photo_Type == PhonebookItem.Photo_Image && File.Exists(wbpi.ThumbNailPath))
                        {
                            FileInfo fileInfo = new FileInfo(wbpi.ThumbNailPath);
                            _mergedPicuteTotalSize += (ulong)fileInfo.Length;
                        }
                    }
                    else
                    {
                        wbpi.Photo_Type = PhonebookItem.Photo_None;
                        wbpi.Photo = null;
                        wbpi.ThumbNailPath = null;
                    }
                }

                db.UpdateItemToMirrorDB(wbpi);
            }

            return true;
        }

        /// <summary>
        /// Same session pattern as AddItemsToDevice, opened with code 1 and using update requests.
        /// </summary>
        private bool UpdateItemsInDevice(PhonebookItems phonebookItems)
        {
            Log(phonebookItems.Count.ToString());

            if (phonebookItems.Count == 0)
            {
                return false;
            }

            ulong sessionID = this._deviceDataProvider.StartSession(
                                    1,
                                    (uint)phonebookItems.Count,
                                    this.OnResponseSaveInternal);

            foreach (PhonebookItem wbpi in phonebookItems)
            {
                if (this._curBackgroundWorker.CancellationPending == true)
                {
                    throw (new ApplicationException("CanceledByUser"));
                }

                this.RecentActionID = (this._deviceDataProvider.UpdateItem(
                    (uint)wbpi.RecordID,
                    this.OnResponseSaveInternal));
            }

            this._deviceDataProvider.EndSession(sessionID, this.OnResponseSaveInternal);

            return true;
        }

        /// <summary>
        /// Second save phase: sends the change log left in ev.Result by SaveDataToDB to the device.
        /// Returns false when no change log is there. Group deletes, updates and adds come first
        /// for non-SIM storage, and the call then waits for the last group's reply so that contacts
        /// sent afterwards refer to existing groups. Contacts follow in the order delete, update,
        /// add.
        /// </summary>
        public override bool RequestSaveToDENG(
            object changeLog,
            BackgroundWorker worker,
            DoWorkEventArgs ev,
            ActionResultHandler onResponseSave)
        {
            this._onResponseSave = onResponseSave;
            this._curBackgroundWorker = worker;

            PhonebookCompareResult compareResult = ev.Result as PhonebookCompareResult;
            if (compareResult == null)
            {
                return false;
            }

            PhoneBookData addedData = compareResult.added;
            PhoneBookData deletedData = compareResult.deleted;
            PhoneBookData updatedData = compareResult.updated;

            if (this._storageLocation != StorageLocationType.SIM)
            {

                this.DeleteGroupsFromDevice(deletedData.groupList);
                this.UpdateGroupsInDevice(updatedData.groupList);

                this.AddGroupsToDevice(addedData.groupList, addedData.matchList);
                if (this._requestedGroupCnt > 0)
                {
                    this._groupCreateEndEvent.WaitOne();
                }
            }

            Log("[PhonebookDeviceServcie]All Data are appliesd to DB");

            this.DeleteItemsFromDevice(deletedData.dataList);
            this.UpdateItemsInDevice(updatedData.dataList);
            this.AddItemsToDevice(addedData.dataList);

            Log("[PhonebookDeviceServcie]all Action are executed");

            // For the skt operator, the counted picture bytes are subtracted from MMDAFreeSize,
            // with the ulong total cast to int.
            if (this.bSKTConnetion == true)
            {
                IDeviceConnection conn = this._deviceDataProvider.DeviceConnection;
                conn.Parent.MMDAFreeSize -= (int)this._mergedPicuteTotalSize;
            }
            //Attaching group information
            PhoneBookData savedData = ev.Argument as PhoneBookData;
            // Group lists are rebuilt from the match list before the saved data replaces the
            // change log in ev.Result.
            savedData.BuildGroupListOfAllItemsFromMatchList();
            ev.Result = savedData;
            return true;
        }

        /// <summary>
        /// After a PC-to-device save, reloads the full phonebook from the device data and returns
        /// it in ev.Result. ProfileContent is copied over from the saved data because
        /// LoadDataFromDB does not fill it. Returns true in every case.
        /// </summary>
        internal override bool OnSavingWorkCompleted(object sender, DoWorkEventArgs ev)
        {
            PhoneBookData savedData = ev.Argument as PhoneBookData;

            if (savedData.SaveFromPcToDevice == true)
            {
                PhoneBookData data = new PhoneBookData();
                this.LoadDataFromDB(ref data, sender as BackgroundWorker, ev);
                data.ProfileContent = savedData.ProfileContent;
                ev.Result = data;
            }

            return true;
        }
    }
}
