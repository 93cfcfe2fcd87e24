/*
 * Loads a device phonebook (contacts, groups and group-member links) from data-engine tables into
 * PhoneBookData, works out what changed against an edited copy, and writes the changes back.
 * MakeChangeLog, MakeImportMTPData or MakeMTPData turn old and new data into a
 * PhonebookCompareResult, which a save entry point later casts back and applies. Saves write each
 * record into a mirror DB file named from the connection ID and move temporary IDs in the match
 * list to the IDs that DB returns. They then queue device requests, whose replies reach the
 * response handlers. The MTP paths instead send one bulk file to the device.
 */
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Common.DeviceServiceLib.DeviceManagement;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook
{
    public class PhonebookDeviceDataStore : PimsDeviceDataStoreBase<Data.PhoneBookData>
    {
        #region Declaration
        /// <summary>
        /// Holds the three parts of a change log: records to add, to delete and to update, each as
        /// its own PhoneBookData with item, group and match lists. The Make methods return it as
        /// object and the save methods cast it back. Save, RequestSaveToDENG and the two MTP saves
        /// return false when that cast gives null.
        /// </summary>
        class PhonebookCompareResult
        {
            public PhoneBookData added;
            public PhoneBookData deleted;
            public PhoneBookData updated;
            public PhonebookCompareResult()
            {
                added = new PhoneBookData();
                deleted = new PhoneBookData();
                updated = new PhoneBookData();

                // _needManageGroup is set false on all three item lists, so these delta containers
                // differ from the PhoneBookData objects built by the load path, which keep their
                // default setting.
                added.dataList._needManageGroup = false;
                deleted.dataList._needManageGroup = false;
                updated.dataList._needManageGroup = false;
            }
        }
        #endregion

        /// <summary>
        /// Static, so every instance shares it. LoadItemsFromDB passes it straight as GetIconPath's
        /// out argument, which sets it to the local copy path of the icon, or to an empty string
        /// when the icon file is absent on the device.
        /// </summary>
        public static string PhonebookIconCopyedPath = string.Empty; // temp directory path that copied from Phone File System
        /// <summary>
        /// Each read builds the Phonebook subfolder under PimsTempFileFolder and creates it if it
        /// is missing, so callers can copy into the returned path without checking it first.
        /// </summary>
        private string _tempDeviceImagePath
        {
            get
            {
                string path = string.Format(@"{0}\Phonebook", PimsTempFileFolder);
                if (Directory.Exists(path) == false)
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }
        /// <summary>
        /// Same as the property above, for the PBGroup folder one level deeper. CreateDirectory
        /// also creates the Phonebook parent when needed.
        /// </summary>
        private string _tempDeviceGroupImagePath
        {
            get
            {
                string path = string.Format(@"{0}\Phonebook\PBGroup", PimsTempFileFolder);
                if (Directory.Exists(path) == false)
                {
                    Directory.CreateDirectory(path);
                }
                return path;
            }
        }
        
        /// <summary>
        /// Photo type that marks a contact or group whose photo is a file to be copied. The
        /// thumbnail and photo-budget code act only on records of this type, and several failure
        /// paths fall back to it. AddItemsToDB and AddPhonebookItem compare against the same text
        /// written as a literal.
        /// </summary>
        private readonly string _defaultImageType = "IMAGE_PHOTO";
        /// <summary>
        /// Fixed amount added to _mergedPicuteTotalSize when deciding whether an updated contact
        /// may keep its photo. It is compared against _deviceFreeSize alongside real file lengths.
        /// </summary>
        private const UInt32 MAX_PHOTO_SIZE = 3600;
        private StorageLocationType _storageLocation = StorageLocationType.Phone;
        private PhonebookProfile _profile;
        /// <summary>
        /// Set to false by SaveDataByMTP and to true by SaveDataByImportMTP. The later MTP reply
        /// handler and the file callbacks read it to choose between the ContactBulk and
        /// ContactImport file names, and between the two end-transfer calls.
        /// </summary>
        private bool ImportMTPTransfer = false;

        /// <summary>
        /// Running total of photo sizes accepted during one save. It is reset only when the store
        /// is not SIM and is checked against _deviceFreeSize before each photo is kept. When the
        /// operator flag is set, it is subtracted from the device's MMDAFreeSize at the end of the
        /// save.
        /// </summary>
        private ulong _mergedPicuteTotalSize;
        private ulong _deviceFreeSize;

        /// <summary>
        /// Set from the profile's Operator string at the start of SaveDataToDB and Save. It picks
        /// where GetFreeSpace reads from, and whether the device's free size is reduced after
        /// saving.
        /// </summary>
        private bool _isOperatorSKT = false;

        /// <summary>
        /// Number of group creations requested by AddGroupsToDevice. RequestSaveToDENG waits on
        /// _groupCreateEndEvent only when this is above zero, because the event is created only
        /// then.
        /// </summary>
        private int _requestedGroupCnt = 0;
        protected AutoResetEvent _groupCreateEndEvent = null;

        /// <summary>
        /// Mirror DB path, DB handler, match list and session ID of the save in progress. Save and
        /// the per-record helpers it calls share them, and LastModifyOperation clears them once the
        /// save ends.
        /// </summary>
        private string _dbPath = string.Empty;
        private PhonebookDBHandler _dataDB = null;
        private GroupMatchItems _matchGroupItems = null;
        private ulong _recentSessionID = 0;
        /// <summary>
        /// Read from the model DB property "UseMemDB" at the start of Save. When true, the
        /// close-and-reopen of the mirror DB before every 50th contact is skipped. The memory
        /// tables are also written to XML at the end, provided the log-level check passes too.
        /// </summary>
        private bool _isUseMemDB = false;

        /// <summary>
        /// phonebookProfile is expected to be a PhonebookProfile: the as-cast yields null for any
        /// other type, and nearly every load and save member reads _profile. The connection and
        /// store details go to the base constructor.
        /// </summary>
        public PhonebookDeviceDataStore(IDeviceHelper deviceHelper, IDeviceConnection connection, string appNameForDataEngine, string appName, DeviceDataServiceLib.tagDATASTORE dataStore, DeviceDataServiceLib.tagDATATYPE itemType, StorageLocationType storageLocation, IPimsProfile phonebookProfile, TwoPhoneModeType twoPhoneMode)
            : base(connection, appNameForDataEngine, appName, dataStore, itemType)
        {
            this.DeviceHelper = deviceHelper;

            this._profile = phonebookProfile as PhonebookProfile;
            this._storageLocation = storageLocation;
            this._twoPhoneMode = twoPhoneMode;
        }

        /// <summary>
        /// Reads the SIM table chosen by the current data store. Each row becomes a PhonebookItem
        /// built by MakeDevSIMPhoneBookItemList, with no groups, photos or cancellation checks. A
        /// null row list gives empty data, and the method returns true either way.
        /// </summary>
        private bool LoadSimDataFromDB(out PhoneBookData data)
        {
            Log();

            string tableName = "";
            if (this._dataStore == DeviceDataServiceLib.tagDATASTORE.SIM)
            {
                tableName = "SIM";
            }
            else if (this._dataStore == DeviceDataServiceLib.tagDATASTORE.SIM2)
            {
                tableName = "SIM2";
            }
            else if (this._dataStore == DeviceDataServiceLib.tagDATASTORE.SIM3)
            {
                tableName = "SIM3";
            }

            // The first argument is tableName and the second comes from GetTableNameByDataStore;
            // for SIM the call reads "SIM" with "SIM_PHONEBOOK". Only LoadDataFromDB calls this
            // method, and only for the three SIM stores, so tableName is never left empty.
            List<Interface.DeviceDataService.IDataItem> itemList = base.GetFieldValuePairListFromTable(tableName, GetTableNameByDataStore(_dataStore), Debug_TableState.LOAD);
            PhoneBookData phonebookData = new PhoneBookData();

            if (itemList == null)
            {
                data = phonebookData;
                return true;
            }
            foreach (IDataItem dataItem in itemList)
            {
                PhonebookItem PhoneBookItem = new PhonebookItem();
                PhoneBookItem.MakeDevSIMPhoneBookItemList(dataItem);
                phonebookData.dataList.Add(PhoneBookItem);
            }

            data = phonebookData;
            return true;
        }
        /// <summary>
        /// Builds the icon's device path from the connection's Drive string, minus any leading '('
        /// and trailing ')' characters, plus the profile's IconPath with '/' turned into '\'. For
        /// example, "(E:)" and "/pb/icon" give "E:\pb\icon". The local target is built and true
        /// returned only when that file exists; otherwise pcPath is empty and the result is false.
        /// </summary>
        private bool GetIconPath(out string devicePath, out string pcPath)
        {
            char[] tobetrimmed = new char[] { '(', ')' };
            devicePath = _deviceDataProvider.DeviceConnection.Drive.TrimStart(tobetrimmed).TrimEnd(tobetrimmed) + _profile.IconPath.Replace("/", "\\");
            if (File.Exists(devicePath))
            {
                // The local path is IconPath with every "brew" and "shared" substring removed,
                // appended directly to the temp Phonebook folder. The slashes in this part are not
                // converted.
                StringBuilder sb = new StringBuilder(_profile.IconPath);
                sb.Replace("brew", null).Replace("shared", null);
                sb.Insert(0, this._tempDeviceImagePath);
                pcPath = sb.ToString();
                return true;
            }
            pcPath = string.Empty;
            return false;
        }
        /// <summary>
        /// Copies a contact's photo file from ThumbNailPath into the temp Phonebook folder and
        /// returns the copy's path. It returns an empty string when the provider says the path is
        /// not a phonebook photo, when that check throws, or when an outer exception is caught. It
        /// returns null when the copy itself fails, after setting Photo_Type to the default type.
        /// </summary>
        private string GetCopiedThumbnailPath(PhonebookItem phonebookItem)
        {
            try
            {
                if (_deviceDataProvider.IsPhoneBookPhoto(phonebookItem.ThumbNailPath) == false)
                {
                    return string.Empty;
                }
            }
            catch
            {
                Log("_deviceDataProvider.IsPhoneBookPhoto ERROR");
                return string.Empty;
            }
            
            // Only the part after the last backslash is kept, so photos with the same file name
            // from different device folders meet in the one temp folder. The File.Exists branch
            // below handles that clash.
            string fileName = ExtractFileName(phonebookItem.ThumbNailPath);
            string pcPath = this._tempDeviceImagePath + "\\" + fileName;

            try
            {
                if (File.Exists(pcPath))
                {
                    try
                    {
                        // Picks the first free name by appending "(i)" after the whole file name,
                        // extension included. If "a.jpg" is taken, "a.jpg(0)" is tried next, then
                        // "a.jpg(1)", and the copy goes to the first name that does not exist.
                        for (int i = 0; ; i++)
                        {
                            pcPath = this._tempDeviceImagePath + "\\" + fileName + "(" + i + ")";
                            if (File.Exists(pcPath) == false)
                            {
                                File.Copy(phonebookItem.ThumbNailPath, pcPath, true);
                                break;
                            }
                        }
                    }
                    catch
                    {
                        phonebookItem.Photo_Type = _defaultImageType;
                        pcPath = null;
                    }
                }
                else
                {
                    try
                    {
                        File.Copy(phonebookItem.ThumbNailPath, pcPath, true);
                    }
                    catch
                    {
                        phonebookItem.Photo_Type = _defaultImageType;
                        pcPath = null;
                    }
                }
               
                return pcPath;
            }
            catch (Exception ex)
            {
                Log(ex.ToString());
            }
            return string.Empty;
        }
        /// <summary>
        /// With photo support, a contact of the default photo type gets its ThumbNailPath replaced
        /// by the local copy, or by null when the copy step gave null or empty. Any other type gets
        /// a null path. Without photo support the path is left as read. It returns true in every
        /// case, and LoadItemsFromDB ignores the result.
        /// </summary>
        private bool SetPhonebookItemThumbnail(PhonebookItem phonebookItem)
        {
            if (_profile.IsPhotoSupported == false)
            {
                return true;
            }
            if (phonebookItem.Photo_Type == this._defaultImageType)
            {
                string copiedPath = this.GetCopiedThumbnailPath(phonebookItem);
                phonebookItem.ThumbNailPath = string.IsNullOrEmpty(copiedPath) ? null : copiedPath;
            }
            else
                phonebookItem.ThumbNailPath = null;
            return true;
        }
        /// <summary>
        /// For a group of the default photo type, copies PhotoLocalPath into the temp PBGroup
        /// folder under a free name and points PhotoLocalPath at the copy if it now exists. A
        /// missing source, or a group of another type, gets a null path. A SystemException from the
        /// file calls is written to the console and leaves the path as it was.
        /// </summary>
        private bool SetGroupItemThumbnail(PhoneBookGroupItem groupItem)
        {
            if (groupItem.PhotoType == this._defaultImageType)
            {
                string pcPath = this._tempDeviceGroupImagePath + "\\" + this.ExtractFileName(groupItem.PhotoLocalPath);
                StringBuilder newPath = new StringBuilder(pcPath);

                try
                {
                    if (File.Exists(groupItem.PhotoLocalPath))
                    {
                        // newPath starts as the plain target name, and each taken name moves it to
                        // pcPath with "(seqn)" appended. The names checked are therefore "x", then
                        // "x(0)", "x(1)" and so on, and the first free one receives the copy.
                        for (int seqn = 0; seqn < int.MaxValue; seqn++)
                        {
                            if (File.Exists(newPath.ToString()))
                            {
                                newPath.Length = 0;
                                newPath.AppendFormat("{0}({1})", pcPath, seqn);
                            }
                            else
                            {
                                File.Copy(groupItem.PhotoLocalPath, newPath.ToString());
                                // Copy is called without overwrite, since the loop only reaches it
                                // with a name just found free. The existence re-check keeps
                                // PhotoLocalPath from pointing at a file that was not written.
                                groupItem.PhotoLocalPath = File.Exists(newPath.ToString()) ? newPath.ToString() : null;
                                break;
                            }
                        }
                    }
                    else
                    {
                        groupItem.PhotoLocalPath = null;
                        return false;
                    }
                }
                catch (System.SystemException ex)
                {
                    System.Console.Write("[PhonebookDeviceService][PhonebookGroupItem]" + ex.ToString());
                    return false;
                }
            }
            else
                groupItem.PhotoLocalPath = null;
            return false;
        }

        /// <summary>
        /// SIM stores read only the contact rows of their SIM table. Other stores build fresh data
        /// in a fixed order: sync accounts when the profile supports several, then groups, contacts
        /// and group-member links. Cancellation inside the loaders throws instead of returning;
        /// otherwise the result is true.
        /// </summary>
        public override bool LoadDataFromDB(ref PhoneBookData data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            switch (_dataStore)
            {
                case DeviceDataServiceLib.tagDATASTORE.SIM:
                case DeviceDataServiceLib.tagDATASTORE.SIM2:
                case DeviceDataServiceLib.tagDATASTORE.SIM3:
                    return LoadSimDataFromDB(out data);
                default:
                    data = new PhoneBookData();
                    if (_profile.IsMultipleAccountSupport)
                        SetSyncAccountsInfo(data.syncAccountList);
                    LoadGroupsFromDB(data, worker);
                    LoadItemsFromDB(data, worker);
                    LoadMatchItemsFromDB(data, worker);
                    return true;
            }
            
        }
        /// <summary>
        /// Reads the GROUP_MEMBERS table into data.matchList, one GroupMacthItem per row. Nothing
        /// is read without group support, and a null table read leaves the list as it was.
        /// Cancellation is checked before each row.
        /// </summary>
        private void LoadMatchItemsFromDB(PhoneBookData data, BackgroundWorker worker)
        {
            if (!_profile.IsGroupSupported)
            {
                return;
            }
            List<Interface.DeviceDataService.IDataItem> itemList = base.GetFieldValuePairListFromTable("Phonebook", "GROUP_MEMBERS", Debug_TableState.LOAD);
            if (itemList == null)
            {
                return;
            }
            foreach (IDataItem dataItem in itemList)
            {
                // Cancellation is reported as ApplicationException("CanceledByUser") rather than a
                // return value, and every loop in this class that checks it uses that same
                // exception. SaveDataToDB, Save and the two MTP saves catch that type to set
                // ev.Cancel before rethrowing.
                if (worker.CancellationPending)
                {
                    throw new System.ApplicationException("CanceledByUser");
                }
                GroupMacthItem group = new GroupMacthItem();
                group.MakeDevGroupMatchitem(dataItem);
                data.matchList.Add(group);
            }
        }
        /// <summary>
        /// When the profile supports an icon and the icon file exists on the device, the provider
        /// copies it to PhonebookIconCopyedPath before the contacts are read. Each PHONEBOOK row is
        /// then turned into a PhonebookItem using the profile's TargetMarket, given a local
        /// thumbnail copy, and appended. The raw row list is returned, null included, but
        /// LoadDataFromDB ignores it.
        /// </summary>
        private List<Interface.DeviceDataService.IDataItem> LoadItemsFromDB(PhoneBookData data, BackgroundWorker worker)
        {
            if (_profile.IsSupportIcon)
            {
                string devicePath = string.Empty; // phonebook image path in device file system
                if (GetIconPath(out devicePath, out PhonebookIconCopyedPath))
                {
                    _deviceDataProvider.CopyPhoneBookPhoto(devicePath, PhonebookIconCopyedPath);
                }
            }

           

            List<IDataItem> itemList = base.GetFieldValuePairListFromTable("Phonebook", "PHONEBOOK", Debug_TableState.LOAD);
            if (itemList != null)
            {
                Log(itemList.Count.ToString());
                foreach (IDataItem dataItem in itemList)
                {
                    if (worker.CancellationPending)
                    {
                        throw new System.ApplicationException("CanceledByUser");
                    }
                    PhonebookItem phoBookItem = new PhonebookItem();
                    string objMarket = _profile == null ? "" : _profile.TargetMarket;
                    phoBookItem.MakeDevPhoneBookItemList(dataItem, objMarket);
                    SetPhonebookItemThumbnail(phoBookItem);
                    data.dataList.Add(phoBookItem);
                } 
            }
            return itemList;
        }
        /// <summary>
        /// Reads PB_GROUP rows into data.groupList, giving each group a local copy of its photo
        /// through SetGroupItemThumbnail. It returns early without group support, or when the read
        /// gives null or no rows. When the profile supports group photos, the PBGroup folder is
        /// made ready before the loop.
        /// </summary>
        private void LoadGroupsFromDB(PhoneBookData data, BackgroundWorker worker)
        {
            if (!_profile.IsGroupSupported)
            {
                return;
            }
            List<Interface.DeviceDataService.IDataItem> itemList = base.GetFieldValuePairListFromTable("Phonebook", "PB_GROUP", Debug_TableState.LOAD);
            if (itemList == null || itemList.Count == 0)
            {
                return;
            }
            if (_profile.IsSupportPhotoGroup == true && Directory.Exists(this._tempDeviceGroupImagePath) == false)
            {
                Directory.CreateDirectory(this._tempDeviceGroupImagePath);
            }
            foreach (IDataItem dataItem in itemList)
            {
                if (worker.CancellationPending)
                {
                    throw new System.ApplicationException("CanceledByUser");
                }
                PhoneBookGroupItem groupItem = new PhoneBookGroupItem();
                groupItem.MakeDevPhoneBookGroupItem(dataItem);
                SetGroupItemThumbnail(groupItem);
                data.groupList.Add(groupItem);
            }
        }

        /// <summary>
        /// Returns the text after the last backslash. With no backslash, LastIndexOf gives -1, so
        /// the whole string comes back: "C:\tmp\a.jpg" gives "a.jpg", and "a.jpg" stays "a.jpg".
        /// </summary>
        private string ExtractFileName(string filePath)
        {
            return filePath.Substring(filePath.LastIndexOf("\\") + 1);
        }

        #region device copy sync account info from device profile and metadata files
        /// <summary>
        /// True when the account string contains any key of SyncAccountInfos.AcceptableAccountDic
        /// as a substring. string.Contains matches ordinally and case-sensitively, and an empty
        /// dictionary accepts nothing.
        /// </summary>
        public static bool IsAcceptableAccountType(string accountName)
        {
            foreach (KeyValuePair<string, Data.SyncAccountType> acceptableType in Data.SyncAccountInfos.AcceptableAccountDic)
            {
                if (accountName.Contains(acceptableType.Key))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Instance shortcut that fills accountInfos using this store's own device connection.
        /// </summary>
        private void SetSyncAccountsInfo(SyncAccountInfos accountInfos)
        {
            SetSyncAccountsInfo(accountInfos, _deviceDataProvider.DeviceConnection);
        }
        /// <summary>
        /// Loads the device metadata XML for the connection and reads the PB_ACCOUNT / ACCOUNT_INFO
        /// property. For each non-empty, acceptable value it adds a SyncAccountInfo with ID -1 and
        /// its own PhonebookProfile. If the XML does not load, or the property has no value list,
        /// nothing is added.
        /// </summary>
        public static void SetSyncAccountsInfo(SyncAccountInfos accountInfos, IDeviceConnection con)
        {
            DeviceMetadatParser metadataParser = new DeviceMetadatParser(con.DeviceConnectionID);
            if (metadataParser != null && metadataParser.LoadXML())
            {
                DevPropertyWrapper pbAccountCapabilityProperty = metadataParser.GetProperty("PB_ACCOUNT", "ACCOUNT_INFO");
                if (pbAccountCapabilityProperty != null && pbAccountCapabilityProperty.ValueEnums != null)
                {
                    foreach (string accountInfo in pbAccountCapabilityProperty.ValueEnums)
                    {
                        if (string.IsNullOrEmpty(accountInfo) == false && IsAcceptableAccountType(accountInfo))
                        {
                            // The key is "Phonebook_" plus the text after the last ';', so
                            // "a;b;acct" gives "Phonebook_acct". A value with no ';' makes
                            // LastIndexOf return -1, so the whole value is used.
                            string key = "Phonebook_" + accountInfo.Substring(accountInfo.LastIndexOf(";") + 1, accountInfo.Length - accountInfo.LastIndexOf(";") - 1);
                            IDeviceInfo deviceInfo = con.Parent as IDeviceInfo;
                            IDeviceProfile deviceProfile = null;

                            bool isSupportAsyncObex = false;
                            // When an account-specific profile file exists, it is used and the
                            // account is marked as supporting async OBEX. Otherwise the generic
                            // "Phonebook" profile is used and the flag stays false, while
                            // profilePath is still passed to GetProfileContentString.
                            string profilePath = deviceInfo.GetDeviceProfilePath(key, true);
                            if (File.Exists(profilePath))
                            {
                                deviceProfile = deviceInfo.GetDeviceProfileFromFile(profilePath);
                                isSupportAsyncObex = true;
                            }
                            else
                            {
                                deviceProfile = deviceInfo.GetDeviceProfile("Phonebook");
                            }
                            SyncAccountInfo syncAccountInfo = new SyncAccountInfo(-1, accountInfo
                                , Data.PhoneBookData.GetProfileContentString(deviceProfile, profilePath));
                            syncAccountInfo.Profile = new PhonebookProfile(deviceProfile, null, SIMType.None, null, deviceInfo, isSupportAsyncObex, syncAccountInfo);
                            accountInfos.Add(syncAccountInfo);
                        }
                    }
                }
            }
        }
        #endregion

        // Target device file system is not always supporting long file name (260 length)
        // To avoid file path too long, use temporary file path.
        private string GetTempProfileFileName(string folder) 
        {
            // Tries folder\tempProfile0, tempProfile1 and so on, and returns the first name that
            // has no file. It returns null only if every suffix below Int32.MaxValue is taken. The
            // name is only checked, not created.
            string fileNameBase = folder + @"\tempProfile";
            string newFileName = string.Empty;
            for (int i = 0; i < Int32.MaxValue; i++)
            {
                newFileName = fileNameBase + i;
                if (File.Exists(newFileName) == false)
                {
                    return newFileName;
                }
            }
            return null;
        }

        // for mtp tranfser
     
        internal override object MakeMTPData(PhoneBookData oldData, ref int totalcount)
        {
            // Builds a change log that treats every group and contact of oldData as new. Clones
            // are added, so later ID changes do not reach oldData. Both the ref count and
            // _totalCount are set to 1, however many records are copied.
            PhonebookCompareResult PhoneBookData = new PhonebookCompareResult();
            foreach (var gitem in oldData.groupList)
            {
                PhoneBookData.added.groupList.Add(gitem.Clone() as PhoneBookGroupItem);
            }
            foreach (var gitem in oldData.dataList)
            {
                PhoneBookData.added.dataList.Add(gitem.Clone() as PhonebookItem);
            }
            totalcount = _totalCount = 1;
            return PhoneBookData;
        }



        #region To make DataChangeLog
        /// <summary>
        /// Builds the change log for the DB-then-device and per-record saves by comparing records
        /// by RecordID.
        /// </summary>
        internal override object MakeChangeLog(PhoneBookData oldData, PhoneBookData newData)
        {
            // Outside SIM storage, in Home or Business two-phone mode, oldData is cut down to
            // clones of the records tagged with that mode, and every new record is stamped with
            // it. The delta then compares only that mode's records, and the new records carry the
            // mode into the save.
            if (_storageLocation != StorageLocationType.SIM)
            {
                switch (this._twoPhoneMode)
                {
                    case TwoPhoneModeType.Home:
                        oldData = this.FilterTwoPhoneData(oldData, "home");
                        this.SetTwoPhoneModeOfNewData(newData, "home");
                        break;
                    case TwoPhoneModeType.Business:
                        oldData = this.FilterTwoPhoneData(oldData, "business");
                        this.SetTwoPhoneModeOfNewData(newData, "business");
                        break;
                    case TwoPhoneModeType.None:
                        break;
                }
            }
            

            PhonebookCompareResult PhoneBookData = new PhonebookCompareResult();
            // MakeDeltaData fills the three containers. When nothing is added, updated or deleted,
            // the method returns null instead of an empty log.
            MakeDeltaData(oldData, newData, PhoneBookData.added, PhoneBookData.updated, PhoneBookData.deleted);

            if (PhoneBookData.added.IsEmpty && PhoneBookData.updated.IsEmpty && PhoneBookData.deleted.IsEmpty)
                return null;
            // _totalCount is the number of contact and group records across all three lists: 2
            // added contacts, 1 updated contact and 1 deleted group give 4. SaveDataToDB and Save
            // copy it into _leftCount.
            int count = PhoneBookData.added.dataList.Count + PhoneBookData.updated.dataList.Count + PhoneBookData.deleted.dataList.Count;
            int groups = PhoneBookData.added.groupList.Count + PhoneBookData.updated.groupList.Count + PhoneBookData.deleted.groupList.Count;
            _totalCount = count + groups;

            return PhoneBookData;
        }
        /// <summary>
        /// Uses the same two-phone filtering as MakeChangeLog but calls MakeImportDeltaData, whose
        /// update list holds added contacts matched to existing records. _totalCount is fixed at 1
        /// rather than the record count, and null still means no change.
        /// </summary>
        internal override object MakeImportMTPData(PhoneBookData oldData, PhoneBookData newData)
        {
            if (_storageLocation != StorageLocationType.SIM)
            {
                switch (this._twoPhoneMode)
                {
                    case TwoPhoneModeType.Home:
                        oldData = this.FilterTwoPhoneData(oldData, "home");
                        this.SetTwoPhoneModeOfNewData(newData, "home");
                        break;
                    case TwoPhoneModeType.Business:
                        oldData = this.FilterTwoPhoneData(oldData, "business");
                        this.SetTwoPhoneModeOfNewData(newData, "business");
                        break;
                    case TwoPhoneModeType.None:
                        break;
                }
            }
             PhonebookCompareResult PhoneBookData = new PhonebookCompareResult();
            MakeImportDeltaData(oldData, newData, PhoneBookData.added, PhoneBookData.updated, PhoneBookData.deleted);

            if (PhoneBookData.added.IsEmpty && PhoneBookData.updated.IsEmpty && PhoneBookData.deleted.IsEmpty)
                return null;
            _totalCount = 1;
            return PhoneBookData;
        }
        #endregion

        #region To save all list data to DB

        
        /// <summary>
        /// First stage of the DB-then-device save. It writes the change log into the mirror DB file
        /// and stores the log in ev.Result, which RequestSaveToDENG reads next, so both calls need
        /// the same DoWorkEventArgs and this one must run first. ev.Argument must hold the full
        /// PhoneBookData, whose match list is kept in step with the new IDs. The DB is closed on
        /// every exit.
        /// </summary>
        public override bool SaveDataToDB(object changeLogObj, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            PhonebookCompareResult delta = changeLogObj as PhonebookCompareResult;
            this.bt = worker;
            PhoneBookData allItemLists = ev.Argument as PhoneBookData;
             allItemLists.UpdateMatchList();

            string tableName = GetTableNameByDataStore(this._dataStore);

            this._isOperatorSKT = _profile.Operator != null && _profile.Operator.ToLower() == "skt";

            IDeviceConnection connection = _deviceDataProvider.DeviceConnection;

            
            // Free space and the photo counter are set only outside SIM storage. For SIM, both
            // keep whatever values this instance already holds.
            if (_storageLocation != StorageLocationType.SIM)
            {
                this._deviceFreeSize = this.GetFreeSpace(connection);
                this._mergedPicuteTotalSize = 0;
            }

            Log(string.Format("Device size : (free){0}", _deviceFreeSize));
            PhonebookDBHandler db = new PhonebookDBHandler(tableName, this._deviceDataProvider);
            // True when the registry log level is below MAX. Together with the UseMemDB model
            // property, it decides whether the memory tables are written to XML after the save.
            bool isFormatLogLevel = RegistryManager.GetLogLevel() < Kies.Interface.Util.LOG_LEVEL.MAX;

            try
            {
                // The mirror DB file is named after the connection ID padded to eight digits, so
                // ID 42 gives \00000042.dat under the app data folder.
                string idPart = string.Format(@"\{0:D8}.dat", connection.DeviceConnectionID);
                string dbPath = PimsEnvironment._appDataPath + idPart;
                db.OpenDB(dbPath);

                // Groups are written before contacts, so AddGroupsToDB moves group IDs in the
                // match list before the contacts are handled. The DB is then closed, because
                // AddItemsToDB opens the same file itself and closes it when done.
                if (_profile.IsGroupSupported)
                {
                    // 그룹 추가
                    allItemLists.matchList = this.AddGroupsToDB(db, delta.added.groupList, allItemLists.matchList);
                    UpdateGroupsInDB(db, delta.updated.groupList);
                }
                db.CloseDB();

                //아이템 추가
                allItemLists.matchList = this.AddItemsToDB(db, dbPath, delta.added.dataList, allItemLists.matchList);

                db.OpenDB(dbPath);
                if (_profile.IsGroupSupported)
                {
                    // Rebuilds the match list from a clone, keeping only the first entry for each
                    // GROUP_ID/PB_ID pair. Remapping can leave two entries naming the same group
                    // and contact, and this hands each pair to SaveGroupMembers once.
                    GroupMatchItems allItemGroupMatchList = (GroupMatchItems)(allItemLists.matchList.Clone() as GroupMatchItems);
                    allItemLists.matchList.Clear();
                    foreach (GroupMacthItem item in allItemGroupMatchList)
                    {
                        if (!allItemLists.matchList.HasExactItem(item.GROUP_ID, item.PB_ID))
                        {
                            allItemLists.matchList.Add(item);
                        }
                    }
                    db.SaveGroupMembers(allItemLists.matchList);
                }

                // 아이템 업데이트
                UpdateDBItems(db, delta.updated.dataList);

                // _leftCount is reset to the total set by the Make method that built this log,
                // which is 1 for the MTP builders.
                _leftCount = _totalCount;


                ev.Result = delta;

                // The memory tables are written to XML only when the log level is below MAX and
                // the model uses a memory DB. The two group tables are written only with group
                // support.
                if (isFormatLogLevel && (_connection.Parent as IDeviceInfo).GetModelDBProperty("UseMemDB") == "true")
                {
                    // DB 파일 저장
                    if (_profile.IsGroupSupported)
                    {
                        _deviceDataProvider.GetMemDBTable("PB_GROUP").SaveToXmlFile();
                        _deviceDataProvider.GetMemDBTable("GROUP_MEMBERS").SaveToXmlFile();
                    }
                    _deviceDataProvider.GetMemDBTable("PHONEBOOK").SaveToXmlFile();
                }
            }
            catch (System.ApplicationException ex)
            {
                ev.Cancel = true;
                throw ex;
            }
            finally
            {
                db.CloseDB();
                db = null;
            }

            // Runs after the finally block has closed the DB. Debug_CheckRawDBTable reads tables
            // only when the debug view is enabled.
            Debug_CheckRawDBTable(Debug_TableState.SAVE_BEFORE);

            return true;
        }
        /// <summary>
        /// Returns the free-space figure that photos are budgeted against. Under the operator flag,
        /// the device's MMDAFreeSize is used as is. Otherwise a non-zero MMDAFreeSize is used
        /// unless IsA350KDevice matches; failing that, the helper measures remaining memory.
        /// Without a helper, the result is 0.
        /// </summary>
        private ulong GetFreeSpace(IDeviceConnection dc)
        {
            // This local shadows the field of the same name. Callers store the return value into
            // the field themselves.
            ulong _deviceFreeSize = 0;
            IDeviceHelper helper = this.DeviceHelper;
            if (this._isOperatorSKT)
            {
                _deviceFreeSize = (ulong)(dc.Parent as IDeviceInfo).MMDAFreeSize;
            }
            else
            {
                long remainedSpace = 0;
                long totalSpace = 0;

                if ((long)((dc.Parent as IDeviceInfo).MMDAFreeSize) != 0 && this.IsA350KDevice(dc) == false)
                {
                    _deviceFreeSize = (ulong)(dc.Parent as IDeviceInfo).MMDAFreeSize;
                }
                else if (helper != null)
                {
                    helper.GetMemorySize(dc as IDeviceConnectionInfo, ref remainedSpace, ref totalSpace);
                    _deviceFreeSize = (ulong)remainedSpace;

                    if (this.IsA350KDevice(dc) == true)
                    {
                        Log("[GetFreeSpace] Model = " + dc.Parent.ModelName + "before reamin = " + _deviceFreeSize);
                        // Reserves 7 × 1024 × 1024 = 7,340,032. A reading of 10,000,000 becomes
                        // 2,659,968, while any reading at or below 7,340,032 becomes 0 instead of
                        // wrapping below zero as an unsigned value.
                        if (_deviceFreeSize > 1024 * 1024 * 7)
                        {
                            _deviceFreeSize = _deviceFreeSize - (1024 * 1024 * 7);
                        }
                        else
                        {
                            _deviceFreeSize = 0;
                        }
                        Log("[GetFreeSpace] Model = " + dc.Parent.ModelName + "after reamin = " + _deviceFreeSize);
                    }

                    if (dc.CanBeBrowsed != true)
                        helper.DisConnectFileSize(dc as IDeviceConnectionInfo);
                }
                else
                {
                    _deviceFreeSize = 0;
                }
            }

            return _deviceFreeSize;
        }

        /// <summary>
        /// True only when the parent's Platform and ModelName match the literals tested. Every link
        /// is null-checked first, so a null connection, parent, platform or model name gives false.
        /// </summary>
        private bool IsA350KDevice(IDeviceConnection dc)
        {
            if (dc != null && dc.Parent != null && dc.Parent.Platform != null && dc.Parent.Platform == "SPACE" && dc.Parent.ModelName != null && dc.Parent.ModelName.Contains("A350K"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// When the debug view is enabled, re-reads the contact table for the current store plus
        /// PB_GROUP and GROUP_MEMBERS, tagged with the given state. The returned lists are not
        /// used.
        /// </summary>
        private void Debug_CheckRawDBTable(Debug_TableState tableState)
        {
            if (PimsEnvironment.IsDebugViewEnabled == true)
            {
                string tableName;
                switch (this._dataStore)
                {
                    case DeviceDataServiceLib.tagDATASTORE.SIM:
                        tableName = "SIM";
                        break;
                    case DeviceDataServiceLib.tagDATASTORE.SIM2:
                        tableName = "SIM2";
                        break;
                    case DeviceDataServiceLib.tagDATASTORE.SIM3:
                        tableName = "SIM3";
                        break;
                    default:
                        tableName = "Phonebook";
                        break;
                }
                GetFieldValuePairListFromTable(tableName, GetTableNameByDataStore(_dataStore), tableState);
                GetFieldValuePairListFromTable("Phonebook", "PB_GROUP", tableState);
                GetFieldValuePairListFromTable("Phonebook", "GROUP_MEMBERS", tableState);
            }
        }
        #endregion
        #region to make delta data
        /// <summary>
        /// Sorts records by RecordID into added, updated and deleted, first for groups and then for
        /// contacts. Every old record starts in the delete list. A new record whose ID is not among
        /// the old ones is added, except groups flagged IsNotAssigned. One whose ID is found and
        /// bItemChanged is set is updated, and old records whose ID reappears leave the delete
        /// list. The lists hold the same objects as oldData and newData, not copies.
        /// </summary>
        private bool MakeDeltaData(PhoneBookData oldData, PhoneBookData newData, PhoneBookData addedData, PhoneBookData updatedData, PhoneBookData deletedData)
        {
            Log();

            //Added
            PhonebookItems newItemList = addedData.dataList;
            PhonebookItems updateItemList = updatedData.dataList;
            PhonebookItems deletedItemList = deletedData.dataList;

            PhoneBookGroupItems newGroupList = addedData.groupList;
            PhoneBookGroupItems updateGroupList = updatedData.groupList;
            PhoneBookGroupItems deleteGroupList = deletedData.groupList;

            bool isExist = false;


            // This is the method to make delta data
            // 1. Deep copy all old list and insert into deleteGroupList, deletedItemList
            // 2. Scan new group and Execute O(n) to find the new added group or updated group
            // 3. Do the above for items.



            //GROUP
            foreach (PhoneBookGroupItem oldGroupItem in oldData.groupList)
            {
                deleteGroupList.Add(oldGroupItem); 
            }
            foreach (PhoneBookGroupItem item in newData.groupList)
            {
                isExist = false;

                foreach (PhoneBookGroupItem oldGroupItem in oldData.groupList)  
                {
                    if (item.RecordID == oldGroupItem.RecordID)
                    {
                        isExist = true;
                        break;
                    }
                }

                if (isExist == false)
                {
                    if (!item.IsNotAssigned)
                    {
                        newGroupList.Add(item);
                    }
                }
                else if (item.bItemChanged)
                {
                    updateGroupList.Add(item);
                }
            }
            // An old default group also leaves the delete list, but that test sits inside the
            // inner loop, so it needs at least one new group. With an empty new group list, every
            // old group stays in the delete list, default ones included.
            foreach (PhoneBookGroupItem oldGroupItem in oldData.groupList)     
            {
                foreach (PhoneBookGroupItem groupItem in newData.groupList)
                {
                    if (oldGroupItem.RecordID == groupItem.RecordID || oldGroupItem.IsDefault)
                    {
                        deleteGroupList.Remove(oldGroupItem); 
                        break;
                    }
                }
            }

            //ITEM
            foreach (PhonebookItem oldItem in oldData.dataList)   
            {
                deletedItemList.Add(oldItem);
            }
            // Example: old IDs {1,2,3} and new IDs {2,3,9}, with contact 3 flagged as changed,
            // give added {9}, updated {3} and deleted {1}. Each pass is a nested scan, so its cost
            // grows with the old count times the new count.
            foreach (PhonebookItem item in newData.dataList)
            {
                isExist = false;

                foreach (PhonebookItem oldItem in oldData.dataList)
                {
                    if (item.RecordID == oldItem.RecordID)
                    {
                        isExist = true;
                        break;
                    }
                }

                if (isExist == false)
                {
                    newItemList.Add(item);
                }
                else if (item.bItemChanged)
                {
                    updateItemList.Add(item);
                }
                // The flag is cleared on every new contact once it has been classed. Group flags
                // are left as they are.
                item.bItemChanged = false;
            }
            foreach (PhonebookItem oldItem in oldData.dataList)   
            {
                foreach (PhonebookItem item in newData.dataList)
                {
                    if (oldItem.RecordID == item.RecordID)
                    {
                        deletedItemList.Remove(oldItem);
                        break;
                    }
                }
            }


            return true;
        }

        /// <summary>
        /// Starts with the same ID-based split as MakeDeltaData, then reshapes it for import. Added
        /// contacts whose content matches a contact in the delete list take that contact's
        /// RecordID, become the update list, and leave the added list. The delete list is kept. The
        /// lists share objects with the inputs, so RecordID changes also show on newData's items.
        /// </summary>
        private bool MakeImportDeltaData(PhoneBookData oldData, PhoneBookData newData, PhoneBookData addedData, PhoneBookData updatedData, PhoneBookData deletedData)
        {
            Log("MakeImportDeltaData start");


            PhonebookItems newItemList = addedData.dataList;
            PhonebookItems updateItemList = updatedData.dataList;
            PhonebookItems deletedItemList = deletedData.dataList;

            PhoneBookGroupItems newGroupList = addedData.groupList;
            PhoneBookGroupItems updateGroupList = updatedData.groupList;
            PhoneBookGroupItems deleteGroupList = deletedData.groupList;

            bool isExist = false;


            // This is the method to make delta data
            // 1. Deep copy all old list and insert into deleteGroupList, deletedItemList
            // 2. Scan new group and Execute O(n) to find the new added group or updated group
            // 3. Do the above for items.



            //GROUP
            foreach (PhoneBookGroupItem oldGroupItem in oldData.groupList)
            {
                deleteGroupList.Add(oldGroupItem);
            }
            foreach (PhoneBookGroupItem item in newData.groupList)
            {
                isExist = false;

                foreach (PhoneBookGroupItem oldGroupItem in oldData.groupList)
                {
                    if (item.RecordID == oldGroupItem.RecordID)
                    {
                        isExist = true;
                        break;
                    }
                }

                if (isExist == false)
                {
                    if (!item.IsNotAssigned)
                    {
                        newGroupList.Add(item);
                    }
                }
                else if (item.bItemChanged)
                {
                    updateGroupList.Add(item);
                }
            }
            foreach (PhoneBookGroupItem oldGroupItem in oldData.groupList)
            {
                foreach (PhoneBookGroupItem groupItem in newData.groupList)
                {
                    if (oldGroupItem.RecordID == groupItem.RecordID || oldGroupItem.IsDefault)
                    {
                        deleteGroupList.Remove(oldGroupItem);
                        break;
                    }
                }
            }

            //ITEM
            foreach (PhonebookItem oldItem in oldData.dataList)
            {
                deletedItemList.Add(oldItem);
            }
            foreach (PhonebookItem item in newData.dataList)
            {
                isExist = false;

                foreach (PhonebookItem oldItem in oldData.dataList)
                {
                    if (item.RecordID == oldItem.RecordID)
                    {
                        isExist = true;
                        break;
                    }
                }

                if (isExist == false)
                {
                    newItemList.Add(item);
                }
                else if (item.bItemChanged)
                {
                    updateItemList.Add(item);
                }
                item.bItemChanged = false;
            }
            foreach (PhonebookItem oldItem in oldData.dataList)
            {
                foreach (PhonebookItem item in newData.dataList)
                {
                    if (oldItem.RecordID == item.RecordID)
                    {
                        if (deletedItemList.Count > 0)
                            deletedItemList.Remove(oldItem);
                        break;
                    }
                }
            }
            #region Restore groups of re-added items
                        // tmpNewitemList and tmpdeletedItemList are the same list objects as
                        // newItemList and deletedItemList. The update list becomes a clone of the
                        // delete list, which replaces the changed-contact updates collected above.
                        // For each deleted contact, an added contact with the same RecordID leaves
                        // the added list and hands over its Groups. The break after Remove ends
                        // the inner enumeration before it can advance over the changed list.
                        PhonebookItems tmpNewitemList = newItemList;
                        PhonebookItems tmpdeletedItemList = deletedItemList;
                        updateItemList = (PhonebookItems)deletedItemList.Clone();
                        foreach (PhonebookItem deleteItem in tmpdeletedItemList)
                        {
                            foreach (PhonebookItem addItem in tmpNewitemList)
                            {
                                if (deleteItem.RecordID == addItem.RecordID)
                                {
                                    if (newItemList.Count > 0)
                                        newItemList.Remove(addItem);
                                    deleteItem.Groups = addItem.Groups;
                           
                                    break;
                                }
                            }
                        }
                        addedData.dataList = newItemList;
                        updatedData.dataList = updateItemList;
                        deletedData.dataList = deletedItemList;
            #endregion
            #region Issue xml
                        // Each pair of updated (the cloned deleted) and added contacts is compared
                        // with Compare using the Name, Tel, Email and Messenger settings of
                        // PhonebookProfile._info. On a match, where Compare returns 0, the added
                        // contact takes the existing RecordID and is collected. An added contact
                        // matching several deleted ones is collected once per match and ends with
                        // the last match's ID.
                        PhonebookItems tmpupdateItemList = new PhonebookItems();
                        foreach (PhonebookItem updateItem in updatedData.dataList)
                        {
                            foreach (PhonebookItem addItem in addedData.dataList)
                            {
                                if(addItem.Compare(updateItem,
                                            PhonebookProfile._info.Name,
                                            PhonebookProfile._info.Tel,
                                            PhonebookProfile._info.Email,
                                            PhonebookProfile._info.Messenger) == 0)
                                {
                                    addItem.RecordID = updateItem.RecordID;
                                    tmpupdateItemList.Add(addItem);
                                }
            
                            }
                        }
            
                        #region Issue #193470
                        // The add list indexes that matched a deleted item are collected, then
                        // removed from the highest index down so the lower indexes stay valid. An
                        // index that matched several deleted items is removed once.
                        List<int> Removelist = new List<int>();
                        for (int i = 0; i < deletedData.dataList.Count; i++)
                        {
                            for (int j = 0; j < addedData.dataList.Count; j++)
                            {
                                PhonebookItem delItem = deletedData.dataList[i];
                                PhonebookItem addItem = addedData.dataList[j];
                                if (addItem.Compare(delItem,
                                        PhonebookProfile._info.Name,
                                        PhonebookProfile._info.Tel,
                                        PhonebookProfile._info.Email,
                                        PhonebookProfile._info.Messenger) == 0)
                                {
                                    Removelist.Add(j);
                                }
                            }
                        }
                        // Example: matches at add indexes 4, 1 and 4 give [1, 4]; index 4 is
                        // removed first, then index 1.
                        Removelist = Removelist.Distinct().OrderBy(x => x).ToList();
                        for (int i = Removelist.Count - 1; i >= 0; i--)
                        {
                            PhonebookItem source = null;
                            if (Removelist.Count > 0)
                            {
                                int idx = Removelist[i];
                                if (addedData.dataList.Count > idx)
                                {
                                    source = (PhonebookItem)addedData.dataList[Removelist[i]];
                                    addedData.dataList.Remove(source);
                                }
                            }
                        }
            
                        #endregion
                        // The final update list holds the matched added contacts, and the added
                        // list keeps only contacts that matched no deleted one.
                        updatedData.dataList = tmpupdateItemList;
                        return true;
            #endregion


        }

        /// <summary>
        /// True when dst.Compare(src, ...) returns 0, using the same four PhonebookProfile._info
        /// settings as the import matching. dst is the object whose Compare runs.
        /// </summary>
        private bool ComparePhoneItem(PhonebookItem src, PhonebookItem dst)
        {
            if (dst.Compare(src,
                            PhonebookProfile._info.Name,
                            PhonebookProfile._info.Tel,
                            PhonebookProfile._info.Email,
                            PhonebookProfile._info.Messenger) == 0)
            {
                return true;
            }

            return false;
        }

        #endregion

        #region Save to DENG
        /// <summary>
        /// Maps the store to its contact table: EXTERNAL to PHONEBOOK, and the three SIM stores to
        /// SIM_PHONEBOOK, SIM_PHONEBOOK2 and SIM_PHONEBOOK3. Every other store, including COMBISIM,
        /// the USIM stores and FLEXDISK, gives null, which callers pass on as the table name.
        /// </summary>
        private string GetTableNameByDataStore(DeviceDataServiceLib.tagDATASTORE dataStore)
        {

            switch (dataStore)
            {
                case DeviceDataServiceLib.tagDATASTORE.EXTERNAL:
                    return "PHONEBOOK";
                case DeviceDataServiceLib.tagDATASTORE.SIM:
                    return "SIM_PHONEBOOK";
                case DeviceDataServiceLib.tagDATASTORE.SIM2:
                    return "SIM_PHONEBOOK2";
                case DeviceDataServiceLib.tagDATASTORE.SIM3:
                    return "SIM_PHONEBOOK3";
                case DeviceDataServiceLib.tagDATASTORE.COMBISIM:
                case DeviceDataServiceLib.tagDATASTORE.USIM:
                case DeviceDataServiceLib.tagDATASTORE.USIM2:
                case DeviceDataServiceLib.tagDATASTORE.USIM3:
                case DeviceDataServiceLib.tagDATASTORE.FLEXDISK:
                default:
                    return null;
            }
        }
        /// <summary>
        /// Returns clones of only the contacts and groups whose two-phone mode text equals keyword
        /// exactly, with case counting. The match list is cloned whole, without filtering, and only
        /// when it is not empty; otherwise the result keeps the fresh PhoneBookData's own list.
        /// </summary>
        private PhoneBookData FilterTwoPhoneData(PhoneBookData data, string keyword)
        {
            PhoneBookData result = new PhoneBookData();
            foreach (PhonebookItem item in data.dataList)
            {
                if (item.TwophoneMode == keyword)
                    result.dataList.Add(item.Clone() as PhonebookItem);
            }
            foreach (PhoneBookGroupItem item in data.groupList)
            {
                if (item.TwoPhoneMode == keyword)
                    result.groupList.Add(item.Clone() as PhoneBookGroupItem);
            }
            if (data.matchList.Count > 0)
            {
                result.matchList = data.matchList.Clone() as GroupMatchItems;
            }
            return result;
        }
        /// <summary>
        /// Stamps every new contact and group with the mode text in place, so the records the delta
        /// marks as added or updated carry it into the save.
        /// </summary>
        private void SetTwoPhoneModeOfNewData(PhoneBookData data, string twoPhoneModeString)
        {
            foreach (PhonebookItem item in data.dataList)
            {
                item.TwophoneMode = twoPhoneModeString;
            }
            foreach (PhoneBookGroupItem item in data.groupList)
            {
                item.TwoPhoneMode = twoPhoneModeString;
            }
        }

        #region to update group data
        /// <summary>
        /// Writes each changed group to the mirror DB only; UpdateGroupsInDevice queues the device
        /// side later. Cancellation is checked before each group, and the result is always true.
        /// </summary>
        private bool UpdateGroupsInDB(PhonebookDBHandler db, PhoneBookGroupItems phoneBookGroupItems)
        {
            Log(phoneBookGroupItems.Count.ToString());
            foreach (PhoneBookGroupItem groupItem in phoneBookGroupItems)
            {
                if (bt.CancellationPending)
                {
                    throw new System.ApplicationException("CanceledByUser");
                }
                db.UpdateGroupToMirrorDB(groupItem);
            }
            return true;
        }
        /// <summary>
        /// Queues a device update for each group by RecordID. Replies go to OnResponseSaveInternal,
        /// and RecentActionID keeps only the ID of the last request.
        /// </summary>
        private bool UpdateGroupsInDevice(PhoneBookGroupItems phoneBookGroupItems)
        {
            Log(phoneBookGroupItems.Count.ToString());
            foreach (PhoneBookGroupItem groupItem in phoneBookGroupItems)
            {
                if (bt.CancellationPending)
                {
                    throw new System.ApplicationException("CanceledByUser");
                }
                RecentActionID = _deviceDataProvider.UpdateItemEx(DeviceDataServiceLib.tagDATATYPE.GROUP, (uint)groupItem.RecordID, new ActionResultHandler(OnResponseSaveInternal));
            }
            return true;
        }
        #endregion
        #region to delete group data
        /// <summary>
        /// Queues a device delete for each group by RecordID, with the same cancellation check and
        /// reply handler as the update. The mirror DB is not touched here.
        /// </summary>
        private bool DeleteGroupsFromDevice(PhoneBookGroupItems phoneBookGroupItems)
        {
            Log(phoneBookGroupItems.Count.ToString());
            foreach (PhoneBookGroupItem groupItem in phoneBookGroupItems)
            {
                if (bt.CancellationPending)
                {
                    throw new System.ApplicationException("CanceledByUser");
                }
                RecentActionID = _deviceDataProvider.DeleteItemEx(DeviceDataServiceLib.tagDATATYPE.GROUP, (uint)groupItem.RecordID, new ActionResultHandler(OnResponseSaveInternal));
            }
            return true;
        }
        #endregion
        #region to add group data
        /// <summary>
        /// Creates each new group in the mirror DB and moves match-list entries from the group's
        /// temporary RecordID to the ID the DB returns. Flags are reset first, and an entry moves
        /// at most once. If temporary ID 3 becomes 7 and a later group has temporary ID 7, the
        /// entries already moved to 7 stay flagged and do not move again. Afterwards the list's
        /// LastAllocatedID is set to 1.
        /// </summary>
        private GroupMatchItems AddGroupsToDB(PhonebookDBHandler db, PhoneBookGroupItems grouplist, GroupMatchItems matchList)
        {
            Log(grouplist.Count.ToString());
            int LastAllocatedID = 0;
            matchList.ResetAllChangedValue();
            foreach (PhoneBookGroupItem group in grouplist)
            {
                if (bt.CancellationPending)
                {
                    throw new System.ApplicationException("CanceledByUser");
                }
                LastAllocatedID = group.RecordID;
                group.RecordID = db.CreateGroupToMirrorDB(group);
                foreach (GroupMacthItem matchItem in matchList)
                {
                    if (matchItem.GROUP_ID == LastAllocatedID && !matchItem.bChanged)
                    {
                        matchItem.GROUP_ID = group.RecordID;
                        matchItem.bChanged = true;
                    }
                }
            }
            grouplist.LastAllocatedID = 1;
            return matchList;
        }
        /// <summary>
        /// Queues a device save for each new group. The last group's reply goes through
        /// OnResponseSaveInternalForLastGroupItem, which sets _groupCreateEndEvent, and
        /// RequestSaveToDENG waits on that event before handling contacts. The event is created
        /// only for a non-empty list, which is why that wait checks _requestedGroupCnt.
        /// </summary>
        private void AddGroupsToDevice(PhoneBookGroupItems grouplist)
        {
            _requestedGroupCnt = grouplist.Count;
            if (grouplist.Count > 0)
            {
                _groupCreateEndEvent = new AutoResetEvent(false);
                _groupCreateEndEvent.Reset();
            }

            Log(grouplist.Count.ToString());
            foreach (PhoneBookGroupItem groupItem in grouplist)
            {
                if (bt.CancellationPending)
                {
                    throw new System.ApplicationException("CanceledByUser");
                }

                ActionResultHandler responseHandler;
                if (grouplist.Last() == groupItem)
                {
                    responseHandler = new ActionResultHandler(OnResponseSaveInternalForLastGroupItem);
                }
                else
                {
                    responseHandler = new ActionResultHandler(OnResponseSaveInternal);
                }

                RecentActionID = _deviceDataProvider.SaveItemInDeviceEx(DeviceDataServiceLib.tagDATATYPE.GROUP, (uint)groupItem.RecordID, responseHandler);
            }
        }

        /// <summary>
        /// Sets the event before passing the reply on, whatever isEnd says, so the wait in
        /// RequestSaveToDENG ends as soon as the last group's reply arrives.
        /// </summary>
        private void OnResponseSaveInternalForLastGroupItem(bool isEnd)
        {
            _groupCreateEndEvent.Set();
            OnResponseSaveInternal(isEnd);
        }
        #endregion
        #region to add item data
        /// <summary>
        /// Opens the mirror DB itself, creates each added contact there, and moves match entries
        /// from the contact's temporary RecordID to the new one. It uses the same move-once flag as
        /// AddGroupsToDB. The DB is closed and reopened after every 50 contacts, and closed at the
        /// end.
        /// </summary>
        private GroupMatchItems AddItemsToDB(PhonebookDBHandler db, string dbPath, PhonebookItems itemList, GroupMatchItems matchList)
        {
            Log(itemList.Count.ToString());
            int LastAllocatedID = 0;
            int count = 0;
            matchList.ResetAllChangedValue();
            db.OpenDB(dbPath);
            foreach (PhonebookItem item in itemList)
            {
                if (bt.CancellationPending)
                {
                    throw new System.ApplicationException("CanceledByUser");
                }

                LastAllocatedID = item.RecordID;

                // The action code is recomputed from the contact's current content before
                // insertion. On domestic devices with the platform flag, an IMAGE_PHOTO photo is
                // then checked against the free-space budget.
                item.Action_Code = PhonebookItemHelper.GenerateActionCode(item, _profile.IsDomestic); // post process action mask values

                    bool IsPlatformSpace = _profile.IsPlatformSpace && _profile.IsDomestic;
                    if (IsPlatformSpace && item.Photo_Type == "IMAGE_PHOTO")
                    {
                        ValidatePhotoForDevice(item);
                    }
                    item.RecordID = db.CreateItemToMirrorDB(item);
                    foreach (GroupMacthItem matchItem in matchList)  
                    {
                        if (matchItem.PB_ID == LastAllocatedID && !matchItem.bChanged)
                        {
                            matchItem.PB_ID = item.RecordID;
                            matchItem.bChanged = true;
                        }
                    }
                    // count is incremented before the test, so the 50th, 100th and later multiples
                    // trigger the reopen. 120 contacts cause two reopens, after contacts 50 and
                    // 100.
                    if (++count % 50 == 0)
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
        /// Decides whether a contact keeps its photo. A contact with no path loses it: type "NONE",
        /// Photo null, path null. An existing file is kept only while the running total plus its
        /// length stays strictly below the free size. With free 10,000 and 6,000 used, a 3,000 file
        /// is kept, making 9,000; a following 2,000 file is dropped, since 11,000 is not below
        /// 10,000. A missing file only resets the type to the default and clears the path.
        /// </summary>
        private void ValidatePhotoForDevice(PhonebookItem tempItem)
        {
            if (string.IsNullOrEmpty(tempItem.ThumbNailPath))
            {
                tempItem.Photo_Type = "NONE";
                tempItem.Photo = null;
                tempItem.ThumbNailPath = null;
            }
            else
            {
                FileInfo info = new FileInfo(tempItem.ThumbNailPath);
                if (File.Exists(tempItem.ThumbNailPath))
                {
                    // check device free size 
                    Log(string.Format("Device size : (usage){0} (free){1}", _mergedPicuteTotalSize +  (ulong)info.Length, _deviceFreeSize));
                    if ((ulong)this._mergedPicuteTotalSize + (ulong)info.Length < _deviceFreeSize)
                    {
                        _mergedPicuteTotalSize = _mergedPicuteTotalSize + (ulong)info.Length;
                    }
                    else
                    {
                        tempItem.Photo_Type = "NONE";
                        tempItem.Photo = null;
                        tempItem.ThumbNailPath = null;                        
                    }
                }
                else
                {
                    Log(string.Format("Phonebook image Not Exist : {0}", tempItem.ThumbNailPath));
                    tempItem.Photo_Type = _defaultImageType;
                    tempItem.ThumbNailPath = null;
                }
            }
        }

        /// <summary>
        /// Opens one device session sized to the contact count, queues a save for each contact and
        /// closes the session, with the same handler receiving every reply. The contacts must
        /// already carry the RecordIDs the mirror DB assigned, since those are what the requests
        /// name. An empty list opens no session and returns false.
        /// </summary>
        private bool AddItemsToDevice(PhonebookItems phonebookItems)
        {
            Log(phonebookItems.Count.ToString());
            if (phonebookItems.Count == 0)
                return false;
            // StartSession gets 0 here, as in AddItemsSessionStart. The update sessions pass 1 and
            // the delete sessions pass 2.
            ulong session = _deviceDataProvider.StartSession(0, (uint)phonebookItems.Count, new ActionResultHandler(OnResponseSaveInternal));
            foreach (PhonebookItem item in phonebookItems)
            {
                if (bt.CancellationPending)
                {
                    throw new System.ApplicationException("CanceledByUser");
                }
                RecentActionID = _deviceDataProvider.SaveItemInDevice((uint)item.RecordID, new ActionResultHandler(OnResponseSaveInternal));
            }
            _deviceDataProvider.EndSession(session, new ActionResultHandler(OnResponseSaveInternal));
            return true;
        }
        #endregion

 

        #endregion

        #region item delete
        /// <summary>
        /// Same session shape as AddItemsToDevice, with 2 as the first StartSession argument and
        /// one delete per contact. An empty list returns false without opening a session.
        /// </summary>
        private bool DeleteItemsFromDevice(PhonebookItems phonebookItems)
        {
            Log(phonebookItems.Count.ToString());
            if (phonebookItems.Count == 0)
                return false;
            ulong session = _deviceDataProvider.StartSession(2, (uint)phonebookItems.Count, new ActionResultHandler(OnResponseSaveInternal));
            foreach (PhonebookItem item in phonebookItems)
            {
                if (bt.CancellationPending)
                {
                    throw new System.ApplicationException("CanceledByUser");
                }
                RecentActionID = _deviceDataProvider.DeleteItem((uint)item.RecordID, new ActionResultHandler(OnResponseSaveInternal));
            }
            _deviceDataProvider.EndSession(session, new ActionResultHandler(OnResponseSaveInternal));
            return true;
        }

        /// <summary>
        /// Writes each updated contact to the mirror DB after recomputing its action code. On
        /// domestic devices with the platform flag, a contact keeps its photo only if the total
        /// plus MAX_PHOTO_SIZE is below the free size. With free 5,000 and 1,500 used, 5,100 is not
        /// below 5,000, so the photo is dropped. A kept default-type photo adds its real file
        /// length to the total, and one with no path is dropped.
        /// </summary>
        private bool UpdateDBItems(PhonebookDBHandler db, PhonebookItems phonebookItems)
        {
            Log(phonebookItems.Count.ToString());
            foreach (PhonebookItem item in phonebookItems)
            {
                item.Action_Code = PhonebookItemHelper.GenerateActionCode(item, _profile.IsDomestic); // post process action mask values
                if (_profile.IsDomestic && _profile.IsPlatformSpace)
                {
                    Log(string.Format("Device size : (usage){0} (free){1}", _mergedPicuteTotalSize + MAX_PHOTO_SIZE, _deviceFreeSize));
                    bool IsPictureWriteable = (_mergedPicuteTotalSize + (ulong)MAX_PHOTO_SIZE) < _deviceFreeSize;
                    if (IsPictureWriteable == false)
                    {
                        item.Photo_Type = "NONE";
                        item.Photo = null;
                        item.ThumbNailPath = null;
                    }
                    else
                    {
                        // check file size
                        if (item.Photo_Type == _defaultImageType)
                        {
                            if (string.IsNullOrEmpty(item.ThumbNailPath))
                            {
                                item.Photo_Type = "NONE";
                                item.Photo = null;
                                item.ThumbNailPath = null;
                            }
                            else if (File.Exists(item.ThumbNailPath))
                            {
                                FileInfo info = new FileInfo(item.ThumbNailPath);
                                _mergedPicuteTotalSize += (ulong)info.Length;
                            }
                        }
                    }
                }
                db.UpdateItemToMirrorDB(item);
            }
            return true;
        }

        /// <summary>
        /// Queues a device update for each contact inside one session. The session is opened with
        /// the full count, and an empty list returns false. For SIM storage, the update order
        /// changes as described below.
        /// </summary>
        private bool UpdateItemsInDevice(PhonebookItems phonebookItems, bool isSim)
        {
            Log(phonebookItems.Count.ToString());
            if (phonebookItems.Count == 0)
                return false;
            ulong session = _deviceDataProvider.StartSession(1, (uint)phonebookItems.Count, new ActionResultHandler(OnResponseSaveInternal));

            //contacts with Email can not save to SIM phonebook
            PhonebookItems tmpItemList = new PhonebookItems();
            PhonebookItems orgItemList = new PhonebookItems();

            // Contacts with no email are queued first and those with email after them, each part
            // in its original order. The same contacts are sent; only the order changes.
            if (isSim)
            {
                foreach (PhonebookItem item in phonebookItems)
                {
                    if (item.Email.Count == 0)
                    {
                        tmpItemList.Add(item);
                    }
                    else
                    {
                        orgItemList.Add(item);
                    }
                }
                foreach (PhonebookItem item in orgItemList)
                {
                    tmpItemList.Add(item);
                }
            }
            else
            {
                tmpItemList = phonebookItems;
            }

            foreach (PhonebookItem item in tmpItemList)
            {
                if (bt.CancellationPending)
                {
                    throw new System.ApplicationException("CanceledByUser");
                }
                RecentActionID = _deviceDataProvider.UpdateItem((uint)item.RecordID, new ActionResultHandler(OnResponseSaveInternal));
            }

            _deviceDataProvider.EndSession(session, new ActionResultHandler(OnResponseSaveInternal));
            return true;
        }

        #endregion

        /// <summary>
        /// Second stage after SaveDataToDB: reads the change log from ev.Result and queues the
        /// device actions. Outside SIM, groups go first (delete, update, then add), and the thread
        /// blocks until the last group creation replies. Contacts follow: delete, update, then add.
        /// Under the operator flag, the device's free size is then reduced by the photo total.
        /// </summary>
        public override bool RequestSaveToDENG(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave)
        {
            this._onResponseSave = onResponseSave;
            this.bt = worker;
            PhonebookCompareResult PhoneBookData = ev.Result as PhonebookCompareResult;
            if (PhoneBookData == null)
            {
                return false;
            }
            Data.PhoneBookData addedData = PhoneBookData.added;
            Data.PhoneBookData deletedData = PhoneBookData.deleted;
            Data.PhoneBookData updatedData = PhoneBookData.updated;

            if (_storageLocation != StorageLocationType.SIM)
            {
                //group
                DeleteGroupsFromDevice(deletedData.groupList);
                UpdateGroupsInDevice(updatedData.groupList);
                AddGroupsToDevice(addedData.groupList);

                // wait group creation
                if (this._requestedGroupCnt > 0)
                {
                    this._groupCreateEndEvent.WaitOne();
                }
            }

            //item
            Log("[PhonebookDeviceServcie]All Data are appliesd to DB");
            DeleteItemsFromDevice(deletedData.dataList);
            UpdateItemsInDevice(updatedData.dataList, this._storageLocation == StorageLocationType.SIM);
            AddItemsToDevice(addedData.dataList);

            Log("[PhonebookDeviceServcie]all Action are executed");
            if (_isOperatorSKT)
            {
                 IDeviceConnection connection = _deviceDataProvider.DeviceConnection;
                (connection.Parent as IDeviceInfo).MMDAFreeSize -= (int)(this._mergedPicuteTotalSize);
            }

            //return source
            Data.PhoneBookData allItemLists = ev.Argument as Data.PhoneBookData;

            if (allItemLists != null)
            {
                // After BuildGroupListOfAllItemsFromMatchList(true) runs on it, the full data from
                // ev.Argument becomes ev.Result, so ev.Result no longer holds the change log.
                allItemLists.BuildGroupListOfAllItemsFromMatchList(true);
                ev.Result = allItemLists;
            }
           
            return true;
        }
        /// <summary>
        /// Runs the debug table read tagged SAVE_AFTER; SaveDataToDB ran the same read tagged
        /// SAVE_BEFORE.
        /// </summary>
        internal override bool OnSavingWorkCompleted(object sender, DoWorkEventArgs ev)
        {
            Debug_CheckRawDBTable(Debug_TableState.SAVE_AFTER);

            return true;
        }

        /// <summary>
        /// Single-stage save that writes each record to the mirror DB and queues its device request
        /// right away. Groups come first (delete, add, then update). Contacts are then deleted,
        /// added and updated, each batch inside its own device session. LastModifyOperation ends
        /// the save and puts the full data into ev.Result. Cancellation closes the DB, sets
        /// ev.Cancel and rethrows; any other exception is logged and gives false.
        /// </summary>
        public override bool Save(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave)
        {
            // UseMemDB is read again on each call, so it affects only this save and its
            // LastModifyOperation.
            this._isUseMemDB = (_connection.Parent as IDeviceInfo).GetModelDBProperty("UseMemDB") == "true";
            this._onResponseSave = onResponseSave;
            PhonebookCompareResult delta = changeLog as PhonebookCompareResult;
            if (delta == null)
            {
                return false;
            }
            this.bt = worker;

            PhoneBookData allItemLists = ev.Argument as PhoneBookData;
            allItemLists.UpdateMatchList();

            string tableName = GetTableNameByDataStore(this._dataStore);

            this._isOperatorSKT = _profile.Operator != null && _profile.Operator.ToLower() == "skt";

            IDeviceConnection connection = _deviceDataProvider.DeviceConnection;

            if (_storageLocation != StorageLocationType.SIM)
            {
                this._deviceFreeSize = this.GetFreeSpace(connection);
                this._mergedPicuteTotalSize = 0;
            }

            Log(string.Format("Device size : (free){0}", _deviceFreeSize));
            this._dataDB = new PhonebookDBHandler(tableName, this._deviceDataProvider);
            _leftCount = _totalCount;

            try
            {
                string dbPathIdPart = string.Format(@"\{0:D8}.dat", connection.DeviceConnectionID);
                string dbPath = PimsEnvironment._appDataPath + dbPathIdPart;
                this._dataDB.OpenDB(dbPath);
                // The path is kept in _dbPath so DBReset can reopen the same file during the
                // contact loops. The file name follows the same rule as in SaveDataToDB.
                this._dbPath = dbPath;

                if (_profile.IsGroupSupported)
                {
                    Log("Group operation START");
                    // 그룹 추가, 수정, 삭제 전에 GROUP_MEMENER를 _gDB에 갖고 있음. GROUP_MEMBER 갱신은 나중에 그룹을 upsert, delete한 후 그룹 리스트를 확인하여 그룹이 실제로 발생하였는지 여부를 체크하여 group_members를 upsert 한다.,여기서 DB파일도 save 된다. 
                    this._matchGroupItems = allItemLists.matchList;
                    // _matchGroupItems, taken from the full data's match list just above, is the
                    // list the group and contact helpers remap. SaveGroupMembers is called with
                    // null here, and GroupStartOperation clears the move-once flags so
                    // AddGroupItem can move each entry once.
                    _dataDB.SaveGroupMembers(null);
                    GroupStartOperation(null, null);

                    Log(delta.deleted.groupList.Count.ToString());
                    foreach (PhoneBookGroupItem groupItem in delta.deleted.groupList)
                    {
                        DeleteGroupItem(groupItem, new ActionResultHandler(OnResponseSaveInternal));
                    }

                    Log(delta.added.groupList.Count.ToString());
                    foreach (PhoneBookGroupItem groupItem in delta.added.groupList)
                    {
                        this.AddGroupItem(groupItem, new ActionResultHandler(OnResponseSaveInternal));
                    }

                    Log(delta.updated.groupList.Count.ToString());
                    foreach (PhoneBookGroupItem groupItem in delta.updated.groupList)
                    {
                        this.UpdateGroupItem(groupItem, new ActionResultHandler(OnResponseSaveInternal));
                    }

                    // GroupEndOperation sets the added group list's LastAllocatedID to 1. DBReset
                    // closes and reopens the mirror DB before contacts are written.
                    GroupEndOperation(delta.added.groupList, null);

                    DBReset(null, null);

                    Log("Group operation END");
                }

                //Delete Operation
                if (delta.deleted.dataList.Count > 0)
                {
                    Log("Delete Item operation START");
                    Log(delta.deleted.dataList.Count.ToString());
                    DeleteItemsSessionStart(delta.deleted.dataList, new ActionResultHandler(OnResponseSaveInternal));
                    foreach (PhonebookItem item in delta.deleted.dataList)
                    {
                        DeletePhonebookItem(item, new ActionResultHandler(OnResponseSaveInternal));
                    }
                    DeleteItemsSessionEnd(delta.deleted.dataList, new ActionResultHandler(OnResponseSaveInternal));
                    Log("Delete Item operation END");
                }

                //ADD Operation
                if (delta.added.dataList.Count > 0)
                {
                    Log("Add Item operation START");
                    Log(delta.added.dataList.Count.ToString());
                    AddItemsSessionStart(delta.added.dataList, new ActionResultHandler(OnResponseSaveInternal));

                    int count = 0;
                    foreach (PhonebookItem item in delta.added.dataList)
                    {
                        // Without a memory DB, the mirror file is closed and reopened before the
                        // 50th, 100th and later contacts, matching the reopen in AddItemsToDB.
                        // With a memory DB, no reset happens.
                        if (this._isUseMemDB == false)
                        {
                            if ((++count % 50) == 0)
                            {
                                DBReset(null, null);
                            }
                        }   
                        this.AddPhonebookItem(item, new ActionResultHandler(OnResponseSaveInternal));
                    }

                    AddItemsSessionEnd(delta.added.dataList, new ActionResultHandler(OnResponseSaveInternal));
                    Log("Add Item operation END");
                }

                //Update Operation
                if (delta.updated.dataList.Count > 0)
                {
                    Log("Update Item operation END");
                    Log(delta.updated.dataList.Count.ToString());
                    UpdateItemsSessionStart(delta.updated.dataList, new ActionResultHandler(OnResponseSaveInternal));
                    int count = 0;
                    foreach (PhonebookItem item in delta.updated.dataList)
                    {
                        if (this._isUseMemDB == false)
                        {
                            if ((++count % 50) == 0)
                            {
                                this.DBReset(null, null);
                            }
                        }

                        this.UpdatePhonebookItem(item, new ActionResultHandler(OnResponseSaveInternal));
                    }
                    UpdateItemsSessionEnd(delta.updated.dataList, new ActionResultHandler(OnResponseSaveInternal));
                    Log("Update Item operation END");
                }
                this.LastModifyOperation(ev, null);

            }
            catch (System.ApplicationException ex)
            {
                this.Log(ex.ToString());
                if (this._dataDB != null)
                {
                    this._dataDB.CloseDB();
                }
                this._dataDB = null;
                ev.Cancel = true;
                throw ex;
            }
            catch (Exception ex)
            {
                this.Log(ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Bulk path that handles only added contacts; updates, deletes and groups in the log are
        /// not written here. It starts an MTP transfer sized to the added count, inserts each
        /// contact into the mirror DB with the total and its position, then asks the device for one
        /// batch over the new IDs. OnResponseSaveInternalForMTP carries on from there.
        /// </summary>
        public override bool SaveDataByMTP(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave, NotifyProgressHandler onNotifyProgress)
        {
            this._onResponseSave = onResponseSave;
            this._onNotifyProgress = onNotifyProgress;
            _iscalledEndMTPTransfer = false;
            ImportMTPTransfer = false;
            PhonebookCompareResult phonebookUpdateData = changeLog as PhonebookCompareResult;
            if (phonebookUpdateData == null)
            {
                return false;
            }
            this.bt = worker;
            PhoneBookData allItemLists = ev.Argument as PhoneBookData;
            allItemLists.UpdateMatchList();

            string tableName = GetTableNameByDataStore(this._dataStore);
            this._dataDB = new PhonebookDBHandler(tableName, this._deviceDataProvider);
            _leftCount = _totalCount;

            try
            {

                if (phonebookUpdateData.added.dataList.Count > 0)
                {
                    // ADD Operation
                    Log("[bmwe3]Add Item operation START");
                    Log(phonebookUpdateData.added.dataList.Count.ToString());
                    AddItemsSessionStartForMTP(new ActionResultHandler(OnResponseSaveInternalForMTP), phonebookUpdateData.added.dataList.Count);

                    int count = 0;
                    int tempid = -1;
                    List<int> changedids = new List<int>();
                    Log("[bmwe3]Add Item operation DB Insert START(+)");

                    foreach (PhonebookItem item in phonebookUpdateData.added.dataList)
                    {
                        if (bt.CancellationPending)
                        {
                            throw new System.ApplicationException("CanceledByUser");
                        }

                        // CreateItemToMirrorDB returns -1 or an ID, and each ID that differs from
                        // the previous recorded one is added. changedids thus lists the IDs
                        // returned, and only its first entry is used below.
                        int changedID = this._dataDB.CreateItemToMirrorDB(item, phonebookUpdateData.added.dataList.Count, ++count);
                        if(changedID != -1 && tempid != changedID)
                        {
                            tempid = changedID;
                            changedids.Add(tempid);
                        }
                }

                    Log("[bmwe3]Add Item operation DB Insert START(-)");

                    Log("[bmwe3]ItemIDUPdate(+)");
                    // ItemIDUpdate numbers the added contacts one after another, starting after
                    // the first recorded ID. With first ID 100 and three contacts, they become
                    // 101, 102 and 103, and the batch request below starts at 101 with count 3.
                    this.ItemIDUpdate(phonebookUpdateData.added.dataList, changedids);
                    Log("[bmwe3]ItemIDUPdate(-)");

                    Log("[bmwe3]ACtion Do Start(+)");
                    this.AddPhoneboitemBatchForMTP(changedids[0] + 1, phonebookUpdateData.added.dataList.Count, new ActionResultHandler(OnResponseSaveInternalForMTP));


                    Log("[bmwe3]ACtion Do Start(-)");
                    Log("Add Item operation END");
                }
            }
            catch (System.ApplicationException ex)
            {
                this.Log(ex.ToString());
                if (this._dataDB != null)
                {
                    this._dataDB.CloseDB();
                }
                this._dataDB = null;
                ev.Cancel = true;
                throw ex;
            }
            catch (Exception ex)
            {
                // Passed on, so a failed bulk insert (no ID recorded) ends the save with an
                // error instead of leaving it waiting for a batch that was never sent.
                this.Log(ex.ToString());
                throw;
            }
            return true;
        }
        /// <summary>
        /// Import version of the bulk path. Groups are added first with remapped member links.
        /// Added contacts are then inserted and updated contacts rewritten in the mirror DB, and
        /// one batch request names both sets by ID lists. Member links are written for each contact
        /// as soon as its final ID is known. Cancellation closes the DB and rethrows, and
        /// OnResponseSaveInternalForMTP finishes the device transfer.
        /// </summary>
        public override bool SaveDataByImportMTP(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave, NotifyProgressHandler onNotifyProgress)
        {
            this._onResponseSave = onResponseSave;
            this._onNotifyProgress = onNotifyProgress;
            _iscalledEndMTPTransfer = false;
            ImportMTPTransfer = true;
            PhonebookCompareResult phonebookUpdateData = changeLog as PhonebookCompareResult;
            if (phonebookUpdateData == null)
            {
                return false;
            }
            this.bt = worker;
            PhoneBookData allItemLists = ev.Argument as PhoneBookData;
            allItemLists.UpdateMatchList();

            string tableName = GetTableNameByDataStore(this._dataStore);
            this._dataDB = new PhonebookDBHandler(tableName, this._deviceDataProvider);
            // The DB handler gets the profile here; no other save path in this class sets it.
            this._dataDB._profile = _profile;
            _leftCount = _totalCount;

            try
            {
                //GROUP
                if (_profile.IsGroupSupported)
                {
                    Log("Group operation START");
                    // 그룹 추가, 수정, 삭제 전에 GROUP_MEMENER를 _gDB에 갖고 있음. GROUP_MEMBER 갱신은 나중에 그룹을 upsert, delete한 후 그룹 리스트를 확인하여 그룹이 실제로 발생하였는지 여부를 체크하여 group_members를 upsert 한다.,여기서 DB파일도 save 된다. 
                    this._matchGroupItems = allItemLists.matchList;
                    this._dataDB.SaveGroupMembers(null);
                    GroupStartOperation(null, null);

					Log (phonebookUpdateData.added.groupList.Count.ToString ());
					foreach (PhoneBookGroupItem groupItem in phonebookUpdateData.added.groupList) {
						this.AddGroupItem(groupItem, new ActionResultHandler(OnResponseSaveInternalForMTP));
					}

					GroupEndOperation (phonebookUpdateData.added.groupList, null);

					Log ("Group operation END");

					// After group IDs are remapped, the added data's own match list becomes the
					// one used to remap contact IDs, replacing the full data's list.
					phonebookUpdateData.added.UpdateMatchList ();
					this._matchGroupItems = phonebookUpdateData.added.matchList;
                }

                if ((phonebookUpdateData.added.dataList.Count + phonebookUpdateData.updated.dataList.Count) > 0)
                {
                    Log("[bmwe3]Add Item operation START");
                    Log(phonebookUpdateData.added.dataList.Count.ToString());
                    AddItemsSessionStartForImportMTP(new ActionResultHandler(OnResponseSaveInternalForMTP), phonebookUpdateData.added.dataList.Count + phonebookUpdateData.updated.dataList.Count);
                    string strAddList = null;
                    int changedID = -1;
                    Log("[bmwe3]Add Item operation DB Insert START(+)");

                    foreach (PhonebookItem item in phonebookUpdateData.added.dataList)
                    {
                        // The contact's temporary RecordID is kept before the insert, so match
                        // entries carrying it can move to the returned ID. Each moved entry is
                        // written to the mirror DB at once.
                        changedID = item.RecordID;
                        if (bt.CancellationPending)
                        {
                            throw new System.ApplicationException("CanceledByUser");
                        }

                        item.RecordID = this._dataDB.CreateItemToMirrorDB(item);
                        #region Group Members Do (+)
                        if (this._matchGroupItems != null)
                        foreach (GroupMacthItem matchItem in this._matchGroupItems)
                        {
                            if (matchItem.PB_ID == changedID && !matchItem.bChanged)
                            {
                                matchItem.PB_ID = item.RecordID;
                                matchItem.bChanged = true;
                                _dataDB.CreateGroupMembersToMirrorDB(matchItem);
                            }
                        }
                        #endregion
                        // strAddList collects the final IDs comma-separated, for example
                        // "12,13,14". It stays null when no contact was added, and that null is
                        // still passed to the batch call.
                        if (strAddList == null)
                        {
                            strAddList = item.RecordID.ToString();
                        }
                        else
                        {
                            strAddList = strAddList + "," + item.RecordID.ToString();
                        }
                    }
                    string strUpdateList = null;
                    // From here the updated data's match list is used. Every member entry whose
                    // PB_ID equals an updated contact's ID is written again, without the move-once
                    // flag.
                    allItemLists = phonebookUpdateData.updated;                    
                    allItemLists.UpdateMatchList();
                    this._matchGroupItems = allItemLists.matchList;
                    foreach (PhonebookItem item in phonebookUpdateData.updated.dataList)
                    {
                        if (bt.CancellationPending)
                        {
                            throw new System.ApplicationException("CanceledByUser");
                        }
                        this._dataDB.UpdateItemToMirrorDB(item);
                        if (strUpdateList == null)
                        {
                            strUpdateList = item.RecordID.ToString();
                        }
                        else
                        {
                            strUpdateList = strUpdateList + "," + item.RecordID.ToString();
                        }
                        #region Group Members Do (+)
                        foreach (GroupMacthItem matchItem in this._matchGroupItems)
                        {
                            if (matchItem.PB_ID == item.RecordID)
                            {
                                _dataDB.CreateGroupMembersToMirrorDB(matchItem);
                            }
                        }
                        #endregion
                    }
                    // The string overload is used: the created-ID list, the added and updated
                    // counts, and the update-ID list.
                    AddPhoneImportitemBatchForMTP(strAddList, phonebookUpdateData.added.dataList.Count, phonebookUpdateData.updated.dataList.Count, strUpdateList, new ActionResultHandler(OnResponseSaveInternalForMTP));
                }


            }
            catch (System.ApplicationException ex)
            {
                this.Log(ex.ToString());
                if (this._dataDB != null)
                {
                    this._dataDB.CloseDB();
                }
                this._dataDB = null;
                ev.Cancel = true;
                throw ex;
            }
            catch (Exception ex)
            {
                this.Log(ex.ToString());
            }
            return true;
        }


         
        /// <summary>
        /// Only CurentNumList[0] is read. The first item gets that value plus one and each later
        /// item one more, so the IDs are consecutive whatever the other entries are. The list needs
        /// at least one entry when Data is not empty, or the indexing throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void ItemIDUpdate(PhonebookItems Data, List<int> CurentNumList)
        {
            int n = 0, count = 0;
            int tempid = 0;

            foreach (PhonebookItem item in Data)
            {
                if (n == 0)
                {
                    tempid = CurentNumList[count++];
                    ++n;
                }
                item.RecordID = ++tempid;
            }
        }
        #region to do DB CLOSE & OPEN
        /// <summary>
        /// Closes and reopens the mirror DB at _dbPath. It depends on Save having set _dbPath and
        /// _dataDB, and its arguments are ignored.
        /// </summary>
        private bool DBReset(object data, ActionResultHandler dengResultHandler)
        {
            _dataDB.CloseDB();
            _dataDB.OpenDB(this._dbPath);
            return true;
        }
        #endregion

        #region to do Group Save to DENG
                /// <summary>
                /// Queues the device delete for a group by RecordID without touching the mirror DB;
                /// data must be a PhoneBookGroupItem.
                /// </summary>
                private bool DeleteGroupItem(object data, ActionResultHandler dengResultHandler)
                {
                    if (bt.CancellationPending)
                    {
                        throw new System.ApplicationException("CanceledByUser");
                    }
                    RecentActionID = _deviceDataProvider.DeleteItemEx(DeviceDataServiceLib.tagDATATYPE.GROUP, (uint)(data as PhoneBookGroupItem).RecordID, dengResultHandler);
                    return true;
                }

                /// <summary>
                /// Creates the group in the mirror DB, moves match entries from its temporary
                /// RecordID to the new ID once each, then queues the device save under the new ID.
                /// _matchGroupItems must be set beforehand, as Save and SaveDataByImportMTP do.
                /// </summary>
                private bool AddGroupItem(object data, ActionResultHandler dengResultHandler)
                {
                    if (bt.CancellationPending)
                    {
                        throw new System.ApplicationException("CanceledByUser");
                    }
                    PhoneBookGroupItem group = data as PhoneBookGroupItem;
                    int LastAllocatedID = 0;
                    LastAllocatedID = group.RecordID;
                    group.RecordID = _dataDB.CreateGroupToMirrorDB(group);
                    foreach (GroupMacthItem matchItem in _matchGroupItems)
                    {
                        if (matchItem.GROUP_ID == LastAllocatedID && !matchItem.bChanged)
                        {
                            matchItem.GROUP_ID = group.RecordID;
                            matchItem.bChanged = true;
                        }
                    }

                    RecentActionID = _deviceDataProvider.SaveItemInDeviceEx(DeviceDataServiceLib.tagDATATYPE.GROUP, (uint)group.RecordID, dengResultHandler);
                    return true;
                }

                /// <summary>
                /// Writes the group to the mirror DB first, then queues the device update under the
                /// same RecordID.
                /// </summary>
                private bool UpdateGroupItem(object data, ActionResultHandler dengResultHandler)
                {
                    if (bt.CancellationPending)
                    {
                        throw new System.ApplicationException("CanceledByUser");
                    }
                    PhoneBookGroupItem bookGroupItem = data as PhoneBookGroupItem;
                    _dataDB.UpdateGroupToMirrorDB(bookGroupItem);
                    RecentActionID = _deviceDataProvider.UpdateItemEx(DeviceDataServiceLib.tagDATATYPE.GROUP, (uint)bookGroupItem.RecordID, dengResultHandler);
                    return true;
                }

        /// <summary>
        /// Clears every bChanged flag in _matchGroupItems so each entry can be moved once during
        /// this save. The arguments are ignored.
        /// </summary>
        private bool GroupStartOperation(object data, ActionResultHandler dengResultHandler)
        {
            _matchGroupItems.ResetAllChangedValue();
            return true;
        }

        /// <summary>
        /// Sets LastAllocatedID to 1 on the group list passed as data. A null or differently typed
        /// argument makes the cast null and the assignment throw.
        /// </summary>
        private bool GroupEndOperation(object data, ActionResultHandler dengResultHandler)
        {
            (data as PhoneBookGroupItems).LastAllocatedID = 1;
            return true;
        }

        #endregion

        #region to do Item Save to DENG
                /// <summary>
                /// Queues a device delete for one contact by RecordID, within the session opened by
                /// DeleteItemsSessionStart. Nothing is removed from the mirror DB here.
                /// </summary>
                private bool DeletePhonebookItem(object data, ActionResultHandler dengResultHandler)
                {
                    if (bt.CancellationPending)
                    {
                        throw new System.ApplicationException("CanceledByUser");
                    }
                    PhonebookItem phoneBookItem = data as PhonebookItem;
                    RecentActionID = _deviceDataProvider.DeleteItem((uint)phoneBookItem.RecordID, dengResultHandler);
                    Log("End delete - " + (data as PhonebookItem).ToString());
return true;
                }

        /// <summary>
        /// Opens the delete session with the list count and keeps its ID in _recentSessionID. Only
        /// one session ID is held, so the start and end calls of one batch must not overlap another
        /// batch.
        /// </summary>
        private bool DeleteItemsSessionStart(object data, ActionResultHandler dengResultHandler)
        {
            if (bt.CancellationPending)
            {
                throw new System.ApplicationException("CanceledByUser");
            }
            _recentSessionID = _deviceDataProvider.StartSession((uint)2, (uint)(data as PhonebookItems).Count, dengResultHandler);
            return true;
        }

        private bool DeleteItemsSessionEnd(object data, ActionResultHandler dengResultHandler)
        {
            _deviceDataProvider.EndSession(_recentSessionID, dengResultHandler);
            return true;
        }

        /// <summary>
        /// Per-contact add used by Save. It recomputes the action code and checks an IMAGE_PHOTO
        /// photo against the free-space budget on domestic devices with the platform flag. It then
        /// inserts the contact into the mirror DB, writes each match entry moved from the temporary
        /// ID, and queues the device save under the new ID.
        /// </summary>
        private bool AddPhonebookItem(object data, ActionResultHandler dengResultHandler)
        {
            if (bt.CancellationPending)
            {
                throw new System.ApplicationException("CanceledByUser");
            }
            PhonebookItem phoneBookItem = data as PhonebookItem;  
            int changedID = 0;
            changedID = phoneBookItem.RecordID;

			phoneBookItem.Action_Code = PhonebookItemHelper.GenerateActionCode (phoneBookItem, _profile.IsDomestic); // post process action mask values
#region Validate photo
                        bool IsPlatformSpace = _profile.IsPlatformSpace && _profile.IsDomestic;
                        if (IsPlatformSpace && phoneBookItem.Photo_Type == "IMAGE_PHOTO")
                        {
                            ValidatePhotoForDevice(phoneBookItem);
                        }
#endregion
            phoneBookItem.RecordID = _dataDB.CreateItemToMirrorDB(phoneBookItem);
            if (_matchGroupItems != null)
            foreach (GroupMacthItem matchItem in _matchGroupItems)
            {
                if (matchItem.PB_ID == changedID && !matchItem.bChanged)
                {
                    matchItem.PB_ID = phoneBookItem.RecordID;
                    matchItem.bChanged = true;
                    _dataDB.CreateGroupMembersToMirrorDB(matchItem);
                }
            }

            RecentActionID = _deviceDataProvider.SaveItemInDevice((uint)phoneBookItem.RecordID, dengResultHandler);
            
            Log("End add - " + phoneBookItem.ToString());
            return true;
        }

        /// <summary>
        /// Clears the move-once flags before the add batch. Entries whose GROUP_ID moved while
        /// groups were added can then still have their PB_ID moved by AddPhonebookItem.
        /// </summary>
        private bool AddItemsSessionStart(object data, ActionResultHandler dengResultHandler)
        {
            if (bt.CancellationPending)
            {
                throw new System.ApplicationException("CanceledByUser");
            }
            if (_matchGroupItems != null)
                _matchGroupItems.ResetAllChangedValue();

            _recentSessionID = _deviceDataProvider.StartSession((uint)0, (uint)(data as PhonebookItems).Count, dengResultHandler);
            return true;
        }

        /// <summary>
        /// Sets the list's LastAllocatedID to 1 and closes the session opened by
        /// AddItemsSessionStart.
        /// </summary>
        private bool AddItemsSessionEnd(object data, ActionResultHandler dengResultHandler)
        {
            if (bt.CancellationPending)
            {
                throw new System.ApplicationException("CanceledByUser");
            }
            (data as PhonebookItems).LastAllocatedID = 1;
            _deviceDataProvider.EndSession(_recentSessionID, dengResultHandler);
            return true;
        }

        /// <summary>
        /// Per-contact update used by Save, with the same photo budget rule as UpdateDBItems. After
        /// the DB update, every match entry for this contact's ID is written to the mirror DB, then
        /// the device update is queued.
        /// </summary>
        private bool UpdatePhonebookItem(object data, ActionResultHandler dengResultHandler)
        {
            if (bt.CancellationPending)
            {
                throw new System.ApplicationException("CanceledByUser");
            }
            PhonebookItem phonebookItem = data as PhonebookItem;


            phonebookItem.Action_Code = PhonebookItemHelper.GenerateActionCode(phonebookItem, _profile.IsDomestic); // post process action mask values

            if (_profile.IsDomestic && _profile.IsPlatformSpace)
            {
                Log(string.Format("Device size : (usage){0} (free){1}", _mergedPicuteTotalSize + MAX_PHOTO_SIZE, _deviceFreeSize));
                bool IsPictureWriteable = (_mergedPicuteTotalSize + (ulong)MAX_PHOTO_SIZE) < _deviceFreeSize;
                if (IsPictureWriteable == false)
                {
                    phonebookItem.Photo_Type = "NONE";
                    phonebookItem.Photo = null;
                    phonebookItem.ThumbNailPath = null;
                }
                else
                {
                    // check file size
                    if (phonebookItem.Photo_Type == _defaultImageType)
                    {
                        if (string.IsNullOrEmpty(phonebookItem.ThumbNailPath))
                        {
                            phonebookItem.Photo_Type = "NONE";
                            phonebookItem.Photo = null;
                            phonebookItem.ThumbNailPath = null;
                        }
                        else
                        {
                            FileInfo info = new FileInfo(phonebookItem.ThumbNailPath);
                            _mergedPicuteTotalSize += (ulong)info.Length;
                        }
                    }
                }
            }


            _dataDB.UpdateItemToMirrorDB(phonebookItem);

            if (_matchGroupItems != null)
            foreach (GroupMacthItem matchItem in _matchGroupItems)
            {
                if (matchItem.PB_ID == phonebookItem.RecordID)
                {
                    _dataDB.CreateGroupMembersToMirrorDB(matchItem);
                }
            }

            RecentActionID = _deviceDataProvider.UpdateItem((uint)phonebookItem.RecordID, dengResultHandler);
           
            Log("End update - " + phonebookItem.ToString());

            
            return true;
        }

        /// <summary>
        /// Like AddItemsSessionStart, clears the move-once flags and opens a session, here with 1
        /// as the first argument.
        /// </summary>
        private bool UpdateItemsSessionStart(object data, ActionResultHandler dengResultHandler)
        {
            if (bt.CancellationPending)
            {
                throw new System.ApplicationException("CanceledByUser");
            }
            if (_matchGroupItems != null)
                _matchGroupItems.ResetAllChangedValue();

            _recentSessionID = _deviceDataProvider.StartSession((uint)1, (uint)(data as PhonebookItems).Count, dengResultHandler);

            return true;
        }

        private bool UpdateItemsSessionEnd(object data, ActionResultHandler dengResultHandler)
        {
            if (bt.CancellationPending)
            {
                throw new System.ApplicationException("CanceledByUser");
            }
            _deviceDataProvider.EndSession(_recentSessionID, dengResultHandler);
            return true;
        }

        /// <summary>
        /// Ends a Save: closes the DB and clears _dataDB, _dbPath, _matchGroupItems and
        /// _recentSessionID. Under the operator flag, it reduces the device's free size by the
        /// photo total. data must be the DoWorkEventArgs, whose Argument becomes its Result after
        /// BuildGroupListOfAllItemsFromMatchList(true).
        /// </summary>
        private bool LastModifyOperation(object data, ActionResultHandler dengResultHandler)
        {
            _dataDB.CloseDB();
            _dataDB = null;
            this._dbPath = string.Empty;
            this._matchGroupItems = null;
            _recentSessionID = 0;


            if (_isOperatorSKT)
            {
               IDeviceConnection connection = _deviceDataProvider.DeviceConnection;
                (connection.Parent as IDeviceInfo).MMDAFreeSize -= (int)(this._mergedPicuteTotalSize);
            }

            PhoneBookData allItemLists = (data as DoWorkEventArgs).Argument as PhoneBookData;
            if (allItemLists != null)
            {
                allItemLists.BuildGroupListOfAllItemsFromMatchList(true);
                (data as DoWorkEventArgs).Result = allItemLists;
            }
#region guided format verf. memdb
            // The same memory-table XML write as in SaveDataToDB, gated by the log level and by
            // _isUseMemDB.
            if (RegistryManager.GetLogLevel() < Kies.Interface.Util.LOG_LEVEL.MAX && this._isUseMemDB)  // guided format verification일때 memdb 저장에서는 DEx1.5/DEx3.0 동일
            {  
                // DB 파일 저장
                if (_profile.IsGroupSupported)
                {
                    _deviceDataProvider.GetMemDBTable("PB_GROUP").SaveToXmlFile();
                    _deviceDataProvider.GetMemDBTable("GROUP_MEMBERS").SaveToXmlFile();
                }
                _deviceDataProvider.GetMemDBTable("PHONEBOOK").SaveToXmlFile();
            }
#endregion
            Log("[PhonebookDeviceServcie]all Action are executed");
            return true;
        }

        #region dx2.0 contact mtp
        // +
        private bool AddItemsSessionStartForMTP(ActionResultHandler dengResultHandler, int count)
        {
            if (bt.CancellationPending)
            {
                throw new System.ApplicationException("CanceledByUser");
            }


            // Starts the bulk transfer for the contact type with the expected count. The returned
            // value goes into _recentSessionID, the field the per-record sessions also use.
            _recentSessionID = _deviceDataProvider.SetMTPTransfer(DeviceDataServiceLib.tagDATATYPE.PHONEBOOK, dengResultHandler, (uint)count);
            return true;
        }

        /// <summary>
        /// Import version of the call above, started with the combined added and updated count.
        /// </summary>
        private bool AddItemsSessionStartForImportMTP(ActionResultHandler dengResultHandler, int count)
        {
            if (bt.CancellationPending)
            {
                throw new System.ApplicationException("CanceledByUser");
            }


            _recentSessionID = _deviceDataProvider.SetImportMTPTransfer(DeviceDataServiceLib.tagDATATYPE.PHONEBOOK, dengResultHandler, (uint)count);
            return true;
        }

        /// <summary>
        /// Single-contact MTP add: action code, mirror DB insert, then the device request under the
        /// new ID. No photo budget or match-list remapping is applied.
        /// </summary>
        private bool AddPhonebookItemForMTP(object data, ActionResultHandler dengResultHandler)
        {
            if (bt.CancellationPending)
            {
                throw new System.ApplicationException("CanceledByUser");
            }
            PhonebookItem phoneBookItem = data as PhonebookItem;

            phoneBookItem.Action_Code = PhonebookItemHelper.GenerateActionCode(phoneBookItem, _profile.IsDomestic); // post process action mask values


            phoneBookItem.RecordID = _dataDB.CreateItemToMirrorDB(phoneBookItem);


            RecentActionID = _deviceDataProvider.SaveItemInDeviceByMTP((uint)phoneBookItem.RecordID, DeviceDataServiceLib.tagDATATYPE.PHONEBOOK, dengResultHandler);

            Log("End add - " + phoneBookItem.ToString());
            return true;
        }

        /// <summary>
        /// Queues the MTP save for a contact that is already in the mirror DB, by its ID.
        /// </summary>
        private bool AddPhonebookItemForMTP(int recordID, ActionResultHandler dengResultHandler)
        {                        
			Log("[bmwe3]AddPhonebookItemForMTP (+) " + recordID.ToString());
            RecentActionID = _deviceDataProvider.SaveItemInDeviceByMTP((uint)recordID, DeviceDataServiceLib.tagDATATYPE.PHONEBOOK, dengResultHandler);
			Log("[bmwe3]AddPhonebookItemForMTP (-) ");
            return true;
        }
        /// <summary>
        /// Asks the provider for one batch starting at startIndex and covering itemcount
        /// consecutive IDs. SaveDataByMTP passes the first new ID and the added count.
        /// </summary>
        private bool AddPhoneboitemBatchForMTP(int startIndex, int itemcount, ActionResultHandler dengResultHandler)
        {
			Log("[bmwe3]AddPhoneboitemBatchForMTP (+) ");
			_deviceDataProvider.SaveBatchItemInDeviceByMTP(startIndex, itemcount, DeviceDataServiceLib.tagDATATYPE.PHONEBOOK, dengResultHandler);
			Log("[bmwe3]AddPhoneboitemBatchForMTP (-) ");
		    return true;
        }
        /// <summary>
        /// Import batch overloads: this one takes a start index, the next a comma-separated
        /// created-ID list. Both also pass the updated count and the update-ID list.
        /// </summary>
        private bool AddPhoneImportitemBatchForMTP(int startIndex, int itemcount, int updataitecount, string updatelist, ActionResultHandler dengResultHandler)
        {
			_deviceDataProvider.SaveBatchItemInDeviceByImportMTP(startIndex, itemcount, updataitecount, updatelist, DeviceDataServiceLib.tagDATATYPE.PHONEBOOK, dengResultHandler);
            return true;
        }
        private bool AddPhoneImportitemBatchForMTP(string CreateList, int itemcount, int updataitecount, string updatelist, ActionResultHandler dengResultHandler)
        {
            _deviceDataProvider.SaveBatchItemInDeviceByImportMTP(CreateList, itemcount, updataitecount, updatelist, DeviceDataServiceLib.tagDATATYPE.PHONEBOOK, dengResultHandler);
            return true;
        }
        #region  +: MTP 모드를 지원하는 MMS 모델을 위한 API 추가 

        /// <summary>
        /// Group add for the MTP path, with the same remapping as AddGroupItem, but the group is
        /// sent through SaveGroupInDeviceByMTP.
        /// </summary>
        private bool AddGroupItemForMTP(object data, ActionResultHandler dengResultHandler)
        {
            if (bt.CancellationPending)
            {
                throw new System.ApplicationException("CanceledByUser");
            }
            PhoneBookGroupItem bookGroupItem = data as PhoneBookGroupItem;
            int LastAllocatedID = 0;

            LastAllocatedID = bookGroupItem.RecordID;
            bookGroupItem.RecordID = _dataDB.CreateGroupToMirrorDB(bookGroupItem);

            foreach (GroupMacthItem matchItem in _matchGroupItems)
            {
                if (matchItem.GROUP_ID == LastAllocatedID && !matchItem.bChanged)
                {
                    matchItem.GROUP_ID = bookGroupItem.RecordID;
                    matchItem.bChanged = true;
                }
            }

            RecentActionID = _deviceDataProvider.SaveGroupInDeviceByMTP((uint)bookGroupItem.RecordID, dengResultHandler);
        return true;
        }
        # endregion
        # endregion
        #region EndMTPtransfer
        /// <summary>
        /// Tells the device that the bulk transfer is complete, passing _totalCount, which
        /// MakeMTPData set to 1. MTPTransferCallback passes OnResponseSaveFileTransfer as the reply
        /// handler.
        /// </summary>
        private bool EndMTPTransfer(ActionResultHandler dengResultHandler)
        {
            if (bt.CancellationPending)
            {
                throw new System.ApplicationException("CanceledByUser");
            }

            _recentSessionID = _deviceDataProvider.SetMTPTransferEnd(DeviceDataServiceLib.tagDATATYPE.PHONEBOOK, dengResultHandler, (uint)_totalCount);
            return true;
        }

        /// <summary>
        /// Copies the reboot-after-restore flag to the provider before ending the import transfer,
        /// so the provider has it when the end call runs.
        /// </summary>
        private bool EndImportMTPTransfer(ActionResultHandler dengResultHandler)
        {
            if (bt.CancellationPending)
            {
                throw new System.ApplicationException("CanceledByUser");
            }

            _deviceDataProvider._isRebootAfterRestore = _isRebootAfterRestore;
            _recentSessionID = _deviceDataProvider.SetImportMTPTransferEnd(DeviceDataServiceLib.tagDATATYPE.PHONEBOOK, dengResultHandler, (uint)_totalCount);
            return true;
        }
        #endregion
        #endregion End of save to DENG

        #region Response Handler
        /// <summary>
        /// Runs on every MTP reply. Once a reply marks the end, LeftCount is at or below zero, and
        /// no transfer has started, the bulk file in the temp folder is sent to the device. With
        /// async OBEX support it goes to the profile's AsyncObexFilePath without the "internal:"
        /// prefix; without support, the target is \DCIM\Camera. _iscalledEndMTPTransfer keeps later
        /// end replies from sending it again.
        /// </summary>
        protected override void OnResponseSaveInternalForMTP(bool isEnd)
        {
            NotifyProgressToService();

            if (isEnd && LeftCount <= 0 && this._iscalledEndMTPTransfer == false)
            {
                string sourceZipFile;
                 if (ImportMTPTransfer) // Import
                    {
                        sourceZipFile = PimsTempFileFolder + @"\ContactImport.bin";
                    }
                    else // Add
                    {
                        sourceZipFile = PimsTempFileFolder + @"\ContactBulk.bin";
                    }
                if (File.Exists(sourceZipFile))
                {
                    Log("[AsncObex support] = " + this._profile.IsSupportAsyncObex);

                    // With async OBEX but no AsyncObexFilePath, the handler returns without
                    // sending the file.
                    if (this._profile.IsSupportAsyncObex)
                    {
                        if (this._profile.AsyncObexFilePath == null)
                        {
                            Log("[AsncObex support AsyncObexFilePath] = null");
                            return;
                        }
                        Log("[AsncObex support AsyncObexFilePath](+) = " + this._profile.AsyncObexFilePath);
                        string destinationZipFile = this._profile.AsyncObexFilePath.Replace("internal:", "");
                        string isExisted;
                        if (!ImportMTPTransfer)
                        {
                            isExisted = this.DeviceHelper.IsExistFileInDevice(this.GetDeviceConnection(_deviceDataProvider.DeviceConnection, false), destinationZipFile, "ContactBulk.bin", false, false);
                        }
                        else
                        {
                            // Dex3.0 MTP import
                            string encKey = this.DeviceHelper.Device.GetCurrentSessionKeyFunc();
                            // For import, the bin file is packed first: a manifest is built with
                            // the current session key, then the files are zipped into
                            // ContactImport.bk, and that .bk file is the one sent.
                            this.DeviceHelper.MakeImportManifestfile(PimsTempFileFolder, "ContactImport.bin", "ContactImport", encKey);
                            this.DeviceHelper.MakeImportZIPfile(PimsTempFileFolder, "ContactImport.bin", "ContactImport", "ContactImport.bk");
                            isExisted = this.DeviceHelper.IsExistFileInDevice(this.GetDeviceConnection(_deviceDataProvider.DeviceConnection, false), destinationZipFile, "ContactImport.bk", false, false);
                            sourceZipFile = PimsTempFileFolder + @"\ContactImport.bk";  
                        }
                        Log("[AsncObex support AsyncObexFilePath](-) = " + this._profile.AsyncObexFilePath);
                        // A non-empty result from IsExistFileInDevice is taken as an existing file
                        // at the target. That file is deleted first, and OnMTPFileDeleteCallback
                        // starts the transfer; otherwise the transfer starts here.
                        if (string.IsNullOrEmpty(isExisted) == false)
                        {
                            Log("[AsncObex support] Existed File Delete");
                            if (!ImportMTPTransfer)
                            {
                                this.DeviceHelper.Delete(this.GetDeviceConnection(_deviceDataProvider.DeviceConnection, false), (destinationZipFile + "\\ContactBulk.bin"), null, new ExecCallback(this.OnMTPFileDeleteCallback));
                            }
                            else
                            {
                                this.DeviceHelper.Delete(this.GetDeviceConnection(_deviceDataProvider.DeviceConnection, false), (destinationZipFile + "\\ContactImport.bk"), null, new ExecCallback(this.OnMTPFileDeleteCallback));
                            }
                        }
                        else
                        {
                            Log("[AsncObex support] File Transfer");
                            this.DeviceHelper.TransferToDevice(this.GetDeviceConnection(_deviceDataProvider.DeviceConnection, false), new string[1] { sourceZipFile }, destinationZipFile, string.Empty, new ExecCallback(this.MTPTransferCallback), TransferDeviceSyncFlag.SilentMode | TransferDeviceSyncFlag.SyncMode | TransferDeviceSyncFlag.DeleteNonAssociatedTarget);
                            _iscalledEndMTPTransfer = true;
                        }
                    }
                    else
                    {
                        Log("[AsncObex support] = NOT Profile");
                        string destinationZipFile = @"\DCIM\Camera";
                        Log("[AsncObex support AsyncObexFilePath] = " + this._profile.AsyncObexFilePath);
                        this.DeviceHelper.TransferToDevice(this.GetDeviceConnection(_deviceDataProvider.DeviceConnection, false), new string[1] { sourceZipFile }, destinationZipFile, string.Empty, new ExecCallback(this.MTPTransferCallback), TransferDeviceSyncFlag.SilentMode | TransferDeviceSyncFlag.SyncMode | TransferDeviceSyncFlag.DeleteNonAssociatedTarget);
                        _iscalledEndMTPTransfer = true;
                    }
                }
                else
                {
                    Log("[AsncObex support xxxxxxxxxxxxxxxxxx] = " + this._profile.IsSupportAsyncObex);
                }

            }
        }

        /// <summary>
        /// After the old device file is deleted, sends the new bulk file to AsyncObexFilePath and
        /// marks the transfer as started. A failed delete stops there and returns false. For import
        /// the .bk name is used, since the packing step ran before the delete was requested.
        /// </summary>
        protected override bool OnMTPFileDeleteCallback(CallbackInfo info)
        {
            Log();

            if (info.Status == CallStatus.Fail)
            {
                Log("[AsncObex support AsyncObexFilePath Transfer Status] = fail || cancel");
                return false;
            }
            else if (info.Status == CallStatus.Success)
            {
                string sourceZipFile;
                if (!ImportMTPTransfer) // Add
                {
                    sourceZipFile = PimsTempFileFolder + @"\ContactBulk.bin";
                }
                else // Import
                {
                    sourceZipFile = PimsTempFileFolder + @"\ContactImport.bk";
                }

                string destinationZipFile = this._profile.AsyncObexFilePath.Replace("internal:", "");
                Log("[AsncObex support][OnMTPFileDeleteCallback] File Transfer");
                this.DeviceHelper.TransferToDevice(this.GetDeviceConnection(_deviceDataProvider.DeviceConnection, false), new string[1] { sourceZipFile }, destinationZipFile, string.Empty, new ExecCallback(this.MTPTransferCallback), TransferDeviceSyncFlag.SilentMode | TransferDeviceSyncFlag.SyncMode | TransferDeviceSyncFlag.DeleteNonAssociatedTarget);
                _iscalledEndMTPTransfer = true;
                return true;
            }
            return true;
        }

        /// <summary>
        /// When the file copy succeeds, ends either the import or the plain MTP transfer, depending
        /// on ImportMTPTransfer. A failure returns false and nothing else is done, and any other
        /// status returns true.
        /// </summary>
        protected override bool MTPTransferCallback(CallbackInfo info)
        {
            if (info.Status == CallStatus.Fail)
            {
                Log("[AsncObex support AsyncObexFilePath Transfer Status] = fail || cancel");
                return false;
            }
            else if (info.Status == CallStatus.Success)
            {
                if (ImportMTPTransfer) // Import
                {
                    EndImportMTPTransfer(new ActionResultHandler(OnResponseSaveFileTransfer));
                }
                else // Add
                {
                    EndMTPTransfer(new ActionResultHandler(OnResponseSaveFileTransfer));
                }
            }
            return true;
        }
        #endregion
    }
}
