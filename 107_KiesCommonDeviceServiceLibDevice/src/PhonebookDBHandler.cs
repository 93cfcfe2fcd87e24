/*
 * Moves phonebook contacts, groups and group memberships between app objects and either an OLE DB
 * file opened through the Jet provider or, when the device provider's "UseMemDB" model property is
 * "true", an in-memory table from DeviceDataProvider. Reads dispatch on DBType. NPF readers map
 * flat PHONEBOOK columns. MDB readers join t_group, t_telbook, t_phone, t_speed and t_tel_extend
 * through dictionaries, and must run groups, then members, then matches. Writes take a column list
 * built from a model schema property and feed each column through QueryHelper, which produces
 * either SQL text or field/value lists. On the file path an item's columns are blanked in chunks
 * before it is updated.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Collections.Generic;
using System.Text;


using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
using System.Globalization;
using Kies.Common.Util;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// Each instance works on one table name and keeps state between calls: the connection, the
    /// lazily built column list, the cached MemDB table, a batch of pending MemDB records and the
    /// MDB lookup dictionaries filled by the read methods.
    /// </summary>
    public class PhonebookDBHandler
    {
        /// <summary>
        /// Picks the reader family used by readGroupData, readMemberData and readMatchData. None,
        /// the default, makes all three return false without touching the database.
        /// </summary>
        public enum DBType
        {
            None,
            NPFFile,
            MDBFile
        }

        /// <summary>
        /// Only the DBType constructor sets this, so handlers built from a table name keep None and
        /// get false from the read dispatch methods.
        /// </summary>
        private DBType _dbType = DBType.None;
        /// <summary>
        /// Either created here unopened or handed in by the caller. OpenDB and OpenMDBFormat set
        /// its connection string and open it, and every SQL command in the class runs on it.
        /// </summary>
        private OleDbConnection _dbConnection;
        /// <summary>
        /// Supplies model properties (schema text, UseMemDB), the platform type and MemDB tables.
        /// It is null for handlers built with the parameterless or DBType constructor, and on those
        /// InitColumnArray and any write that reads a schema property cannot run.
        /// </summary>
        private DeviceDataProvider _deviceDataProvider;
        /// <summary>
        /// Goes straight into INSERT and UPDATE text and chooses the schema property in
        /// InitColumnArray. When it contains "SIM_", it also keeps non-OWL platforms off the MemDB
        /// path.
        /// </summary>
        private String _tableName;
        /// <summary>
        /// Column names in schema order, with "ID" and "SUID" first. OpenDB builds it, or the first
        /// item write does. Its length decides how many chunked clear queries CleanItemToMirrorDB
        /// issues.
        /// </summary>
        private string[] _columnArray;

        /// <summary>
        /// When this is set before the column list is built and MemDB is enabled, indexed PHONEBOOK
        /// columns are expanded to the profile's per-field maximum counts. GetCount also reads it
        /// and falls back to 10 when it is null.
        /// </summary>
        public PhonebookProfile _profile = null;

        private bool IsMemDBEnabled
        {
            get
            {
                // Handlers built with the parameterless constructor have no provider, and for
                // them this property is false.
                if(_deviceDataProvider != null && _deviceDataProvider.DevicePlatformType == PlatformType.OWL)
                {
                    // On OWL platforms every table, SIM tables included, uses MemDB when the model
                    // enables it and a table name is set. The provider is asked again on every
                    // read of this property.
                    return _deviceDataProvider != null && _deviceDataProvider.GetModelDBProperty("UseMemDB") == "true" && _tableName != null;
                }
                // On other platforms, tables whose names contain "SIM_" (a case-sensitive test)
                // stay on the file path. Under the same model setting, "SIM_PHONEBOOK" gives false
                // while "PHONEBOOK" gives true.
                return _deviceDataProvider != null && _deviceDataProvider.GetModelDBProperty("UseMemDB") == "true" && _tableName != null && _tableName.Contains("SIM_") != true;
            }
        }

        /// <summary>
        /// Filled by readMDBGroupData and keyed by a t_group row's "address" value, which is what
        /// t_telbook.f_group stores. readMDBMemberData returns false while this is null.
        /// </summary>
        private Dictionary<int, PhoneBookGroupItem> _dicPhonebookGroupItem;
        /// <summary>
        /// The outer key is the contact id (t_phone.f_id) and the inner key the phone kind code
        /// (spec). PrepareTelNumbers builds it before the member rows are read.
        /// </summary>
        private Dictionary<int, Dictionary<int, TelNumbers>> _dicTelNumItem;
        /// <summary>
        /// Maps contact id to item for the current MDB read. The t_tel_extend pass enriches items
        /// through it and readMDBMatchData walks its values, so readMDBMemberData must fill it
        /// first.
        /// </summary>
        private Dictionary<int, PhonebookItem> _dicPhonebookItem;

        /// <summary>
        /// MemDB table for _tableName, fetched from the provider on the first item write and reused
        /// after that. A null result makes that write return its failure value, and the fetch is
        /// tried again on the next write.
        /// </summary>
        private MemDBTable _table = null;
        /// <summary>
        /// Set once the batch CreateItemToMirrorDB overload sees IsMemDBEnabled true, and never
        /// cleared. Later batch calls therefore stay on the MemDB path without asking the provider
        /// again.
        /// </summary>
        private bool firstflag;

        // Constructor
        public PhonebookDBHandler(DBType dbType) : this()
        {
            // Chaining to the parameterless constructor creates the unopened connection and the
            // photo folder. No table name or provider is set, so IsMemDBEnabled stays false and
            // InitColumnArray cannot run on this handler.
            _dbType = dbType;
        }

        /// <summary>
        /// MemDB records built by the batch insert overload. They are held until the call whose
        /// current count equals the max count writes them together and empties the list.
        /// </summary>
        private List<MemDBRecord> InsertItemList = new List<MemDBRecord>();

        /// <summary>
        /// Folder for photos pulled out of PHOTO blobs. Field initializers run for every
        /// constructor, but only the parameterless one creates this folder on disk.
        /// </summary>
        private string _tempImageFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.Templates) + PimsEnvironment._addedPath;

        public PhonebookDBHandler()
        {
            // Ensures PimsEnvironment._appDataPath exists; the table-name constructors do the
            // same.
            checkDefaultFolderandFiles();
            _dbConnection = new OleDbConnection();

            if (!Directory.Exists(_tempImageFolder))
            {
                Directory.CreateDirectory(_tempImageFolder);
            }
        }

        /// <summary>
        /// Same as the three-argument form with no shared connection, so the handler gets its own
        /// unopened one.
        /// </summary>
        public PhonebookDBHandler(String tableName, DeviceDataProvider deviceDataProvider) : this(tableName, deviceDataProvider, null)
        {
        }

        /// <summary>
        /// Passing an existing connection lets several handlers work on the same opened file. With
        /// null, a new connection is made that OpenDB or OpenMDBFormat must still open.
        /// </summary>
        public PhonebookDBHandler(String tableName, DeviceDataProvider deviceDataProvider, OleDbConnection oleDbConnection)
        {
            checkDefaultFolderandFiles();
            if (oleDbConnection == null)
            {
                _dbConnection = new OleDbConnection();
            }
            else
            {
                _dbConnection = oleDbConnection;
            }
            _tableName = tableName;
            _deviceDataProvider = deviceDataProvider;
        }

        /// <summary>
        /// Swaps the connection used by all later commands; the previous one is neither closed nor
        /// disposed here.
        /// </summary>
        public void SetDbConnection(OleDbConnection conn)
        {
            _dbConnection = conn;
        }

        /// <summary>
        /// Creates PimsEnvironment._appDataPath when it is missing. Directory.CreateDirectory also
        /// builds any missing parent folders.
        /// </summary>
        public void checkDefaultFolderandFiles()
        {
            string path = PimsEnvironment._appDataPath;
            if (Directory.Exists(path) == false)
            {
                Directory.CreateDirectory(path);
            }
        }

        /* Open An NPF File */
        public void OpenDB(string filePath)
        {
            // With MemDB enabled nothing is opened and no column list is built here.
            // SetPhonebookItemToQueryHelper builds the list when it first needs it.
            if (IsMemDBEnabled) return;

            try
            {
                // The path is concatenated as-is into the Jet OLE DB connection string. Assigning
                // the connection string to an already open connection throws, and the catch below
                // logs it.
                _dbConnection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + filePath;
                _dbConnection.Open();

                // Runs only after Open succeeds, so a failure while building the column list is
                // logged but leaves the connection open.
                InitColumnArray();
            }
            catch (Exception e)
            {
                // Failures are logged, not rethrown, so OpenDB itself does not report whether the
                // file opened. The connection's State shows it.
                Log("Device Mirror DB가 없거나 DB핸들의 오류가 발생하였습니다", _dbConnection.ConnectionString, e);
            }
        }

        private void InitColumnArray()
        {
            string schemaName;
            // Table names match case-insensitively: "sim_phonebook2" selects
            // "SIM2.schema.SIM_PHONEBOOK2.createTable". Any other name returns early and leaves
            // _columnArray as it was, which may be null.
            switch (_tableName.ToUpper(CultureInfo.InvariantCulture))
            {
                case "PHONEBOOK":
                    schemaName = "PhoneBook.schema.PHONEBOOK.createTable";
                    break;
                case "SIM_PHONEBOOK":
                    schemaName = "SIM.schema.SIM_PHONEBOOK.createTable";
                    break;
                case "SIM_PHONEBOOK2":
                    schemaName = "SIM2.schema.SIM_PHONEBOOK2.createTable";
                    break;
                case "SIM_PHONEBOOK3":
                    schemaName = "SIM3.schema.SIM_PHONEBOOK3.createTable";
                    break;
                default:
                    return;
            }

            // The profile-aware overload runs only when MemDB is enabled and a profile has been
            // set. Otherwise the plain overload keeps the schema's own columns.
            if (IsMemDBEnabled && _profile != null)
            {
                _columnArray = MakeSchemaArray(_deviceDataProvider.GetModelDBProperty(schemaName), schemaName);
            }
            else
            {
                _columnArray = MakeSchemaArray(_deviceDataProvider.GetModelDBProperty(schemaName));
            }
        }

        /* Open a MDB File */
        public bool OpenMDBFormat(string filePath)
        {
            // Unlike OpenDB, this ignores MemDB, builds no column list and reports failure through
            // its return value.
            try
            {
                _dbConnection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + filePath;
                _dbConnection.Open();
            }
            catch (Exception e)
            {
                Log("Guest DB가 없거나 DB핸들의 오류가 발생하였습니다", _dbConnection.ConnectionString, e);
                return false;
            }

            return true;
        }

        public void CloseDB()
        {
            // Under MemDB, OpenDB never opened the connection, so it is left alone. Otherwise it
            // is closed only when it is not already Closed.
            if (IsMemDBEnabled) return;
            if (_dbConnection.State != ConnectionState.Closed)
                _dbConnection.Close();
        }

        /* NPF and MDB Exposure port*/

        /* Read NPF Groups And MDB Groups Information */
        public bool readGroupData(ref PhoneBookGroupItems refGroupList)
        {
            // Returns true whenever the type is NPF or MDB, even if the chosen reader failed,
            // because the reader's false result is dropped; read failures show up only in the log.
            // For MDB this must run before readMemberData.
            if (_dbType == DBType.NPFFile)
            {
                readNPFGroupData(ref refGroupList);
            }
            else if (_dbType == DBType.MDBFile)
            {
                readMDBGroupData(ref refGroupList);
            }
            else
            {
                return false;
            }
            return true;
        }

        /* Read NPF Members And MDB Item Information */
        public bool readMemberData(ref PhonebookItems refDataList)
        {
            // Same dispatch rule as readGroupData. For MDB this must follow readGroupData, since
            // readMDBMemberData returns false while the group dictionary is null.
            if (_dbType == DBType.NPFFile)
            {
                readNPFMemberData(ref refDataList);
            }
            else if (_dbType == DBType.MDBFile)
            {
                readMDBMemberData(ref refDataList);
            }
            else
            {
                return false;
            }
            return true;
        }

        /* Read NPF Match And MDB Match Information */
        public bool readMatchData(ref GroupMatchItems refMatchList)
        {
            // For MDB this must follow readMemberData, because the matches are rebuilt from the
            // groups attached to the cached items rather than read from a table.
            if (_dbType == DBType.NPFFile)
            {
                readNPFMatchData(ref refMatchList);
            }
            else if (_dbType == DBType.MDBFile)
            {
                readMDBMatchData(ref refMatchList);
            }
            else
            {
                return false;
            }
            return true;
        }


        /* Read NPF Part */

        /* Read Group Data From NPF File Port */        
        private bool readNPFGroupData(ref PhoneBookGroupItems refGroupList)
        {
            // The list is cleared before the query runs. If an exception stops the loop, the list
            // keeps only the rows read before it.
            refGroupList.Clear();
            string sqlQuery = "SELECT * FROM PB_GROUP";
            OleDbCommand cmd = new OleDbCommand(sqlQuery, _dbConnection);
            OleDbDataReader reader = null;
            try
            {
                // CloseConnection ties the shared connection to this reader: once the reader is
                // closed, the connection closes too, and later commands need it reopened.
                reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                while (reader.Read())
                {
                    PhoneBookGroupItem item = new PhoneBookGroupItem();
                    // XID_CONVEY becomes the group's RecordID. A NULL or non-numeric value makes
                    // int.Parse throw, which ends the whole read at that row with false.
                    item.RecordID = int.Parse(reader["XID_CONVEY"].ToString());
                    item.GroupName = reader["NAME"].ToString();
                    item.PhotoType = reader["PHOTO_TYPE"].ToString();
                    item.Photo = reader["PHOTO"].ToString();
                    item.PhotoLocalPath = reader["PHOTO_LOCAL_PATH"].ToString();
                    refGroupList.Add(item);
                }
            }
            catch (Exception e)
            {
                Log("NPF의 Group Data를 읽는중 DB핸들의 오류가 발생하였습니다", sqlQuery, e);
                return false;
            }
            return true;
        }

        /* Read Member Data From NPF File Port */
        private bool readNPFMemberData(ref PhonebookItems refDataList)
        {
            // As with groups, items read before an exception stay in the list; the method then
            // logs and returns false.
            refDataList.Clear();
            string sqlQuery = "SELECT * FROM PHONEBOOK";
            OleDbCommand cmd = new OleDbCommand(sqlQuery, _dbConnection);
            OleDbDataReader reader = null;
            try
            {
                reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                while (reader.Read())
                {
                    // The schema table is fetched for each row. It is used only to test whether
                    // optional columns such as TEL_NUM_5 or SPEECH_RECOGNITION exist in this file.
                    DataTable schematable = reader.GetSchemaTable();

                    PhonebookItem item = new PhonebookItem();
                    item.RecordID = int.Parse(reader["XID_CONVEY"].ToString());

                    item.FirstName = reader["FIRST_NAME"].ToString();
                    item.LastName = reader["LAST_NAME"].ToString();
                    item.DisplayName = reader["DISPLAY_NAME"].ToString();
                    item.NickName = reader["NICK_NAME"].ToString();
                    item.ReadingFirstName = reader["READING_FIRST_NAME"].ToString();
                    item.ReadingLastName = reader["READING_LAST_NAME"].ToString();
                    // When FIRST_NAME is empty, the display name is copied into it, so FirstName
                    // has text whenever either column does.
                    if (item.FirstName.Length == 0)
                    {
                        item.FirstName = item.DisplayName;
                    }

                    item.JobTitle = reader["JOBTITLE"].ToString();
                    item.CompanyName = reader["COMPANY"].ToString();

                    SetTelNumberInfoFromData(schematable, item, reader);
                    SetEmailInfoFromData(schematable, item, reader);
                    SetUrlInfoFromData(schematable, item, reader);
                    SetAddressInfoFromData(schematable, item, reader);

                    // An empty BIRTHDAY leaves Birthday and BirthdayType at the item's defaults.
                    // When BIRTHDAY has text, a NULL BIRTHDAY_LUNAR gives type 0.
                    string strDate = reader["BIRTHDAY"].ToString();
                    if (!string.IsNullOrEmpty(strDate))
                    {
                        // DateTime.Parse uses the current culture, so text it cannot read throws
                        // and aborts the rest of the member read.
                        item.Birthday = DateTime.Parse(strDate);
                        if (reader["BIRTHDAY_LUNAR"] == DBNull.Value)
                        {
                            item.BirthdayType = 0;
                        }
                        else
                        {
                            item.BirthdayType = int.Parse(reader["BIRTHDAY_LUNAR"].ToString());
                        }
                    }

                    // Only anniversary slot 0 is read, into the single Anniversary field; other
                    // ANNIVERSARY columns are not read here.
                    strDate = reader["ANNIVERSARY_DATE_0"].ToString();
                    if (!string.IsNullOrEmpty(strDate))
                    {
                        item.Anniversary = DateTime.Parse(strDate);
                        if (reader["ANNIVERSARY_LUNAR_0"] == DBNull.Value)
                        {
                            item.AnniversaryType = 0;
                        }
                        else
                        {
                            item.AnniversaryType = int.Parse(reader["ANNIVERSARY_LUNAR_0"].ToString());
                        }
                    }

                    // Blood type is trimmed, so padded text such as "AB " becomes "AB", which the
                    // write path's A/B/AB/O check accepts.
                    string bloodType = reader["BLOOD_TYPE"].ToString();
                    if (!string.IsNullOrEmpty(bloodType))
                    {
                        item.BloodType = bloodType.Trim();
                    }
                    item.Hobby = reader["HOBBY"].ToString();

                    item.Photo_Type = reader["PHOTO_TYPE"].ToString();
                    item.ThumbNailPath = reader["PHOTO_LOCAL_PATH"].ToString();
                    item.Photo = reader["PHOTO"].ToString();
                    // Only IMAGE_PHOTO rows have their XPHOTO_TEMP blob written to the temp
                    // folder. Other photo types keep the PHOTO_LOCAL_PATH text as ThumbNailPath.
                    if (item.Photo_Type == "IMAGE_PHOTO")
                    {
                        string imagePath = GetTempImagePath(item.ThumbNailPath);
                        Stream stream = null;
                        // The extension test takes the file name after the last backslash and the
                        // text after its first dot, compared in lower case. So "a.jpg" passes,
                        // while "a.b.jpg" yields "b.jpg" and is sent to NONE.
                        var image = reader["XPHOTO_TEMP"];
                        // Remember - JPG files are the only thing for the photo. gif is not supported so far.
                        if (ExtractExtension(ExtractFileName(false, item.ThumbNailPath)).ToLower() == "jpg")
                        {
                            var buffer = (image as byte[]);
                            // When the plain temp path is free, the blob goes there. ThumbNailPath
                            // switches to the local copy only when a file is actually written.
                            if (File.Exists(imagePath) == false)
                            {
                                item.ThumbNailPath = imagePath;
                                stream = File.Create(imagePath);
                                stream.Write(buffer, 0, buffer.Length);
                                stream.Close();
                            }
                            else
                            {
                                // Name clashes get a numeric suffix after the whole name,
                                // extension included. With "pic.jpg" present, the tries are
                                // "pic.jpg(0)", "pic.jpg(1)" and so on until one is free.
                                int i = 0;
                                while (true)
                                {
                                    string newImagePath = imagePath + "(" + i + ")";
                                    if (File.Exists(newImagePath) == false)
                                    {   // Copy into the file as the suffix 'i' ;
                                        item.ThumbNailPath = newImagePath;
                                        stream = File.Create(newImagePath);
                                        stream.Write(buffer, 0, buffer.Length);
                                        stream.Close();
                                        break;
                                    }
                                    //This file already exists. Update the file index i.
                                    i++;
                                }
                            }
                        }
                        else
                        {
                            // Non-JPG photos are dropped: the type becomes NONE and the path null.
                            // Later inserts and updates then leave PHOTO_TYPE and PHOTO_LOCAL_PATH
                            // out.
                            item.Photo_Type = "NONE";
                            item.ThumbNailPath = null;
                        }
                    }
                    item.Memo = reader["NOTES"].ToString();

                    //아이템 에서 음성 인식 이름 구한다.
                    if (SearchPresentColumns(schematable, "SPEECH_RECOGNITION"))
                    {
                        string val = reader["SPEECH_RECOGNITION"].ToString();
                        if (!string.IsNullOrEmpty(val))
                        {
                            // Any non-empty value other than "0" turns recognition on; an empty
                            // value leaves the item's default.
                            if (val == "0")
                            {
                                item.VoiceRecognition = false;
                            }
                            else
                            {
                                item.VoiceRecognition = true;
                            }
                        }

                    }

                    // Probed first because the reader's indexer throws for a column the file does
                    // not have.
                    if (SearchPresentColumns(schematable, "TWOPHONE_MODE"))
                    {
                        string twoPhoneMode = reader["TWOPHONE_MODE"].ToString();
                        if(!string.IsNullOrEmpty(twoPhoneMode))
                        {
                            item.TwophoneMode = twoPhoneMode;
                        }
                    }

                    refDataList.Add(item);
                }
            }
            catch (Exception e)
            {
                Log("NPF의 Memeber Data를 읽는중 DB핸들의 오류가 발생하였습니다", sqlQuery, e);
                return false;
            }
            return true;
        }

        /* Read GroupMatch Information From NPF File Port */
        private bool readNPFMatchData(ref GroupMatchItems refMatchList)
        {
            // Each row links a contact (PB_ID) to a group (GROUP_ID). The row's own id is not
            // read, so the match's RecordID stays at its default.
            refMatchList.Clear();
            string sqlQuery = "SELECT * FROM GROUP_MEMBERS";
            OleDbCommand cmd = new OleDbCommand(sqlQuery, _dbConnection);
            OleDbDataReader reader = null;
            try
            {
                reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                while (reader.Read())
                {
                    GroupMacthItem item = new GroupMacthItem();
                    item.PB_ID = int.Parse(reader["PB_ID"].ToString());
                    item.GROUP_ID = int.Parse(reader["GROUP_ID"].ToString());
                    refMatchList.Add(item);
                }
            }
            catch (Exception e)
            {
                Log("NPF의 Match Data를 읽는중 DB핸들의 오류가 발생하였습니다", sqlQuery, e);
                return false;
            }
            return true;
        }

        /* Read NPF item Part's Utils */

        private void SetTelNumberInfoFromData(DataTable schematable, PhonebookItem item, OleDbDataReader reader)
        {
            // Slots 0 to 13 are probed. A slot counts when its TEL_NUM column exists, and then
            // TEL_TYPE and TEL_DIAL of the same index must exist too, or the indexer throws.
            // Unlike email and URL, an empty number still takes a place in TelNum.
            for (int index = 0; index < 14; index++)
            {
                string columnName = string.Format("TEL_NUM_{0}", index);
                if (SearchPresentColumns(schematable, columnName))
                {
                    TelNumbers telNumbers = new TelNumbers();
                    telNumbers.Value = reader[columnName].ToString();
                    string telType = reader[string.Format("TEL_TYPE_{0}", index)].ToString();
                    if (!string.IsNullOrEmpty(telType))
                    {
                        // When GetTypeByString yields Custom, the raw type text is kept in
                        // TypeString as well.
                        telNumbers.Type = TelNumbers.GetTypeByString(telType);
                        if (telNumbers.Type == TelNumbers.TEL_TYPE.Custom)
                        {
                            telNumbers.TypeString = telType;
                        }
                    }

                    string telShortCut = reader[string.Format("TEL_DIAL_{0}", index)].ToString();
                    if (!string.IsNullOrEmpty(telShortCut))
                    {
                        // A non-numeric TEL_DIAL value makes int.Parse throw, which ends the
                        // member read.
                        telNumbers.TelShortCut = int.Parse(telShortCut);
                    }
                    item.TelNum.Add(telNumbers);
                }
            }
        }

        private void SetEmailInfoFromData(DataTable schematable, PhonebookItem item, OleDbDataReader reader)
        {
            // Up to 10 email slots are read. Slots with an empty address are skipped, so list
            // positions can differ from column indexes: addresses in slots 0 and 2 land at
            // positions 0 and 1.
            for (int index = 0; index < 10; index++)
            {
                string columnName = string.Format("EMAIL_ADDR_{0}", index);
                if (SearchPresentColumns(schematable, columnName))
                {
                    NormalData email = new NormalData();
                    email.Value = reader[columnName].ToString();
                    string emailType = reader[string.Format("EMAIL_TYPE_{0}", index)].ToString();
                    if (!string.IsNullOrEmpty(emailType))
                    {
                        email.Type = CommonTypeElement.GetTypeByString(emailType);
                    }
                    if (!string.IsNullOrEmpty(email.Value))
                        item.Email.Add(email);
                }
            }
        }

        private void SetUrlInfoFromData(DataTable schematable, PhonebookItem item, OleDbDataReader reader)
        {
            // Same scheme as email for 10 URL slots; empty URL_ADDR values are dropped.
            for (int index = 0; index < 10; index++)
            {
                string columnName = string.Format("URL_ADDR_{0}", index);
                if (SearchPresentColumns(schematable, columnName))
                {
                    NormalData url = new NormalData();
                    url.Value = reader[columnName].ToString();
                    string urlType = reader[string.Format("URL_TYPE_{0}", index)].ToString();
                    if (!string.IsNullOrEmpty(urlType))
                    {
                        url.Type = CommonTypeElement.GetTypeByString(urlType);
                    }
                    if (!string.IsNullOrEmpty(url.Value))
                        item.Url.Add(url);
                }
            }
        }


        private void SetAddressInfoFromData(DataTable schematable, PhonebookItem item, OleDbDataReader reader)
        {
            // Two address slots, keyed on the ADDR_TYPE column existing. An address is added only
            // if at least one of its seven text parts has text, so a slot with only a type is
            // dropped.
            for (int index = 0; index < 2; index++)
            {
                string columnName = string.Format("ADDR_TYPE_{0}", index);
                if (SearchPresentColumns(schematable, columnName))
                {
                    Addresses address = new Addresses();
                    string type = reader[columnName].ToString();
                    if (!string.IsNullOrEmpty(type))
                    {
                        address.Type = CommonTypeElement.GetTypeByString(type);
                    }
                    address.AddrExt = reader[string.Format("ADDR_EXTADDR_{0}", index)].ToString();
                    address.AddrPobox = reader[string.Format("ADDR_POBOX_{0}", index)].ToString();
                    address.AddrStreet = reader[string.Format("ADDR_STREET_{0}", index)].ToString();
                    address.AddrLocality = reader[string.Format("ADDR_LOCALITY_{0}", index)].ToString();
                    address.AddrRegion = reader[string.Format("ADDR_REGION_{0}", index)].ToString();
                    address.AddrCountry = reader[string.Format("ADDR_COUNTRY_{0}", index)].ToString();
                    address.AddrPostalCode = reader[string.Format("ADDR_POSTALCODE_{0}", index)].ToString();
                    if (!String.IsNullOrEmpty(address.AddrExt) || 
                        !String.IsNullOrEmpty(address.AddrPobox) || 
                        !String.IsNullOrEmpty(address.AddrStreet) || 
                        !String.IsNullOrEmpty(address.AddrLocality) || 
                        !String.IsNullOrEmpty(address.AddrRegion) || 
                        !String.IsNullOrEmpty(address.AddrCountry) ||
                        !String.IsNullOrEmpty(address.AddrPostalCode))
                    {
                        item.Address.Add(address);
                    }
                }
            }
        }

        /// <summary>
        /// Matches on the first column of each schema row, which in a reader's GetSchemaTable is
        /// the column name. The comparison is exact and case-sensitive, and a null table means the
        /// column is reported missing.
        /// </summary>
        private bool SearchPresentColumns(DataTable datatable, string columnName)
        {
            if (datatable != null && datatable.Rows != null)
            {
                foreach (DataRow schemarow in datatable.Rows)
                {
                    if (schemarow.ItemArray[0].ToString() == columnName)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Re-reads one row by ID to extract its JPG blob into the temp folder, using the same
        /// naming rules as the member read. Returns null for a null item or any failure; otherwise
        /// it returns the same item with ThumbNailPath updated.
        /// </summary>
        public PhonebookItem UpdataPhonebookItemPhoto(PhonebookItem item)
        {
            if (item == null) { return null; }
            // RecordID is an int, so concatenating it yields plain digits in the SQL text.
            string sqlQuery = "SELECT * FROM PHONEBOOK WHERE ID = " + item.RecordID;
            Log(sqlQuery);
            OleDbCommand cmd = new OleDbCommand(sqlQuery, _dbConnection);
            OleDbDataReader reader = null;
            try
            {
                reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                // The target path is computed once, before any row is read, from the item's
                // current ThumbNailPath. A null path makes ExtractFileName throw, and the catch
                // turns that into a null return.
                string imagePath = GetTempImagePath(item.ThumbNailPath);
                Stream stream = null;
                while (reader.Read())
                {
                    // Remember - JPG files are the only thing for the photo. gif is not supported so far.
                    if (ExtractExtension(ExtractFileName(false, item.ThumbNailPath)).ToLower() == "jpg")
                    {
                        var buffer = (reader["XPHOTO_TEMP"] as byte[]);
                        if (File.Exists(imagePath) == false)
                        {
                            item.ThumbNailPath = imagePath;
                            stream = File.Create(imagePath);
                            stream.Write(buffer, 0, buffer.Length);
                            stream.Close();
                        }
                        else
                        {
                            // Suffix search as in the member read, bounded by int.MaxValue tries.
                            // With "pic.jpg" and "pic.jpg(0)" present, the copy goes to
                            // "pic.jpg(1)".
                            for (int i = 0; i < int.MaxValue; i++)
                            {
                                string newImagePath = string.Format("{0}({1})", imagePath, i);
                                if (File.Exists(newImagePath) == false)
                                {   // Copy into the file as the suffix 'i' 
                                    item.ThumbNailPath = newImagePath;
                                    stream = File.Create(newImagePath);
                                    stream.Write(buffer, 0, buffer.Length);
                                    stream.Close();
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        item.Photo_Type = "NONE";
                        item.ThumbNailPath = null;
                    }
                }
            }
            catch (Exception ex)
            {
                Log(null, sqlQuery, ex);
                return null;
            }
            return item;
        }


        /// <summary>
        /// Keeps only the part after the last backslash, then after the last slash. Both
        /// "a\b/c.jpg" and "x/y/c.jpg" end up as c.jpg inside the temp folder.
        /// </summary>
        private string GetTempImagePath(string thumbNailPath)
        {
            string fileName = ExtractFileName(false, thumbNailPath);
            fileName = fileName.Substring(fileName.LastIndexOf('/') + 1);
            return _tempImageFolder + "\\" + fileName;
        }

        /// <summary>
        /// Returns everything after the first dot, not the last. "photo.jpg" gives "jpg",
        /// "photo.v2.jpg" gives "v2.jpg", and a name with no dot gives an empty string.
        /// </summary>
        private string ExtractExtension(string fileName)
        {
            int pos = fileName.IndexOf(".");
            if (pos == -1) { return string.Empty; }
            return fileName.Substring(pos + 1, fileName.Length - pos - 1);
        }

        /// <summary>
        /// option true splits on "/" and false on "\". With no separator, LastIndexOf returns -1
        /// and the whole path comes back.
        /// </summary>
        private string ExtractFileName(bool option, string filePath)
        {
            int lastposition = 0;
            if (option == true)
            {
                lastposition = filePath.LastIndexOf("/");
            }
            else
            {
                lastposition = filePath.LastIndexOf("\\");
            }
            return filePath.Substring(lastposition + 1);
        }

        /* Read MDB Part */

        /* Read Group Data From MDB File Port */
        private bool readMDBGroupData(ref PhoneBookGroupItems refGroupList)
        {
            // Rows are fetched one index at a time through GetItemsInTable, which reruns SELECT *
            // for each index. Each index refers to the same row only while the provider returns
            // rows in a stable order.
            try
            {
                // A fresh dictionary is made on every call; readMDBMemberData attaches members to
                // the groups stored here.
                _dicPhonebookGroupItem = new Dictionary<int, PhoneBookGroupItem>();
                int RowCount = GetRowCount("t_group");
                List<string> gropuNames = new List<string>();
                for (int i = 0; i < RowCount; i++)
                {
                    Dictionary<string, object> ObjRepository = new Dictionary<string, object>();
                    if (GetItemsInTable("t_group", ref ObjRepository, i))
                    {
                        PhoneBookGroupItem item = new PhoneBookGroupItem();
                        // The type checks skip DBNull values. A NULL p_no leaves RecordID at its
                        // default. A NULL address keeps the group out of the lookup, so no member
                        // can be attached to it, though the group is still returned.
                        if (ObjRepository["p_no"] is int)
                        {
                            item.RecordID = (int)ObjRepository["p_no"];
                        }

                        if (ObjRepository["name"] is string)
                        {
                            item.GroupName = ObjRepository["name"] as string;
                            // Groups with duplicate names are skipped after the first. Members
                            // whose f_group points at a skipped row's address are then left
                            // without that group.
                            if (gropuNames.Contains(item.GroupName)) { continue; }
                            gropuNames.Add(item.GroupName);
                        }

                        if (ObjRepository["address"] is int)
                        {
                            // Dictionary.Add throws on a second group with the same address, which
                            // ends the read with false after logging.
                            _dicPhonebookGroupItem.Add((int)ObjRepository["address"], item);
                        }

                        refGroupList.Add(item);
                    }
                }
            }
            catch(Exception e)
            {
                Log("MDB의 Group Data를 읽는중 오류가 발생하였습니다", "t_group", e);
                return false;
            }
            return true;
        }

        /* Read Member Data From MDB File Port */
        private bool readMDBMemberData(ref PhonebookItems refDataList)
        {
            // Without a prior readMDBGroupData the group lookup is null, and this returns false
            // before reading anything.
            if (_dicPhonebookGroupItem == null) { return false; }

            try
            {
                // Phone numbers are gathered first, so each contact row can take its whole number
                // list with one lookup.
                PrepareTelNumbers();
                int RowCount;

                _dicPhonebookItem = new Dictionary<int, PhonebookItem>();
                RowCount = GetRowCount("t_telbook");
                for (int i = 0; i < RowCount; i++)
                {
                    /* Account Name */
                    Dictionary<string, object> ObjRepository = new Dictionary<string, object>();
                    // Rows with a NULL p_id are skipped entirely. p_id becomes RecordID and is the
                    // key for numbers, extended rows and matches.
                    if (GetItemsInTable("t_telbook", ref ObjRepository, i) && ObjRepository["p_id"] is int)
                    {

                        PhonebookItem item = new PhonebookItem();
                        item.RecordID = (int)ObjRepository["p_id"];
                        // Whitespace-only text counts as empty, but the untrimmed original is
                        // stored. The single name column fills LastName only.
                        if (ObjRepository["name"] is string && !string.IsNullOrEmpty((ObjRepository["name"] as string).Trim()))
                        {
                            item.LastName = ObjRepository["name"] as string;
                        }
                        if (ObjRepository["email"] is string && !string.IsNullOrEmpty((ObjRepository["email"] as string).Trim()))
                        {
                            NormalData email = new NormalData();
                            email.Value = ObjRepository["email"] as string;
                            item.Email.Add(email);
                        }

                        if (ObjRepository["memos"] is string && !string.IsNullOrEmpty((ObjRepository["memos"] as string).Trim()))
                        {
                            item.Memo = ObjRepository["memos"] as string;
                        }
                        // The contact's numbers are added in the inner dictionary's enumeration
                        // order, at most one per spec code.
                        if (_dicTelNumItem.ContainsKey((int)ObjRepository["p_id"]))
                        {
                            foreach (TelNumbers telNumbers in _dicTelNumItem[(int)ObjRepository["p_id"]].Values)
                            {
                                item.TelNum.Add(telNumbers);
                            }
                        }

                        // set Groups
                        if (ObjRepository["f_group"] is int && ((int)ObjRepository["f_group"]) > 0 &&
                            _dicPhonebookGroupItem.ContainsKey((int)ObjRepository["f_group"]))
                        {
                            // An f_group of 0 or less means no group, and an address missing from
                            // the group lookup is ignored.
                            _dicPhonebookGroupItem[(int)ObjRepository["f_group"]].AddItem(item);
                        }

                        // A duplicate p_id makes Add throw, stopping the read with false; earlier
                        // rows are already in refDataList.
                        _dicPhonebookItem.Add((int)ObjRepository["p_id"], item);
                        refDataList.Add(item);
                    }
                }

                // Second pass: extended rows are matched to contacts by f_id and fill company,
                // department, job title and up to two addresses. Rows for unknown contacts are
                // skipped.
                RowCount = GetRowCount("t_tel_extend");
                for (int i = 0; i < RowCount; i++)
                {
                    Dictionary<string, object> ObjRepository = new Dictionary<string, object>();
                    if (GetItemsInTable("t_tel_extend", ref ObjRepository, i) &&
                        ObjRepository["f_id"] is int &&
                        _dicPhonebookItem.ContainsKey((int)ObjRepository["f_id"]))
                    {

                        if (ObjRepository["off_name"] is string && !string.IsNullOrEmpty((ObjRepository["off_name"] as string).Trim()))
                        {
                            _dicPhonebookItem[(int)ObjRepository["f_id"]].CompanyName = ObjRepository["off_name"] as string;
                        }

                        if (ObjRepository["depart"] is string && !string.IsNullOrEmpty((ObjRepository["depart"] as string).Trim()))
                        {
                            _dicPhonebookItem[(int)ObjRepository["f_id"]].Department = ObjRepository["depart"] as string;
                        }

                        if (ObjRepository["grade"] is string && !string.IsNullOrEmpty((ObjRepository["grade"] as string).Trim()))
                        {
                            _dicPhonebookItem[(int)ObjRepository["f_id"]].JobTitle = ObjRepository["grade"] as string;
                        }

                        // House fields go into a Private address and office fields into an Office
                        // one. The two parts are joined with no separator, so "12 Main" and "Apt
                        // 3" give "12 MainApt 3". Each address is added only when not IsEmpty.
                        Addresses Address = new Addresses();
                        Address.Type = CommonTypeElement.TYPE.Private;

                        if (ObjRepository["mailnum"] is string && !string.IsNullOrEmpty((ObjRepository["mailnum"] as string).Trim()))
                        {
                            Address.AddrPostalCode = ObjRepository["mailnum"] as string;
                        }

                        if (ObjRepository["house1"] is string && !string.IsNullOrEmpty((ObjRepository["house1"] as string).Trim()))
                        {
                            Address.AddrExt += ObjRepository["house1"] as string;
                        }

                        if (ObjRepository["house2"] is string && !string.IsNullOrEmpty((ObjRepository["house2"] as string).Trim()))
                        {
                            Address.AddrExt += ObjRepository["house2"] as string;
                        }

                        if (!Address.IsEmpty)
                        {
                            _dicPhonebookItem[(int)ObjRepository["f_id"]].Address.Add(Address);
                        }

                        Addresses Address2 = new Addresses();
                        Address2.Type = CommonTypeElement.TYPE.Office;

                        if (ObjRepository["mailnum2"] is string && !string.IsNullOrEmpty((ObjRepository["mailnum2"] as string).Trim()))
                        {
                            Address2.AddrPostalCode = ObjRepository["mailnum2"] as string;
                        }

                        if (ObjRepository["office1"] is string && !string.IsNullOrEmpty((ObjRepository["office1"] as string).Trim()))
                        {
                            Address2.AddrExt += ObjRepository["office1"] as string;
                        }

                        if (ObjRepository["office2"] is string && !string.IsNullOrEmpty((ObjRepository["office2"] as string).Trim()))
                        {
                            Address2.AddrExt += ObjRepository["office2"] as string;
                        }

                        if (!Address2.IsEmpty)
                        {
                            _dicPhonebookItem[(int)ObjRepository["f_id"]].Address.Add(Address2);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log("MDB의 Item Data를 읽는중 오류가 발생하였습니다", "t_telbook", e);
                return false;
            }
            return true;
        }

        /* Read MatchInfo From MDB File Port */
        private bool readMDBMatchData(ref GroupMatchItems refMatchList)
        {
            // Matches come from the group links on the items cached by readMDBMemberData, not from
            // a table. RecordID is a counter starting at 0 within this call, and refMatchList is
            // not cleared first.
            if (_dicPhonebookItem == null) { return false; }

            int index = 0;
            foreach (PhonebookItem item in _dicPhonebookItem.Values)
            {
                foreach (PhoneBookGroupItem group in item.Groups)
                {
                    GroupMacthItem match = new GroupMacthItem();
                    match.PB_ID = item.RecordID;
                    match.GROUP_ID = group.RecordID;
                    match.RecordID = index++;
                    refMatchList.Add(match);
                }
            }
            return true;
        }

        /* MDB Item Part's Utils */
        private bool PrepareTelNumbers()
        {
            // Builds the per-contact number map from t_phone, then applies speed-dial keys from
            // t_speed. It always returns true, since GetRowCount and GetItemsInTable absorb their
            // own errors.
            _dicTelNumItem = new Dictionary<int, Dictionary<int, TelNumbers>>();
            int RowCount = GetRowCount("t_phone");
            for (int i = 0; i < RowCount; i++)
            {
                /* Account Name */
                Dictionary<string, object> ObjRepository = new Dictionary<string, object>();
                if (GetItemsInTable("t_phone", ref ObjRepository, i) &&
                    ObjRepository["f_id"] is int &&
                    ObjRepository["spec"] is int)
                {
                    // A NULL phone still passes this test and yields a number whose Value is null;
                    // only empty or whitespace strings are skipped.
                    if (!(ObjRepository["phone"] is string) ||
                        !string.IsNullOrEmpty((ObjRepository["phone"] as string).Trim()))
                    {
                        TelNumbers telNumbers = new TelNumbers();

                        telNumbers.Value = ObjRepository["phone"] as string;
                        // Spec codes 1 to 5 map to Landline, Mobile, Company, Etc and Fax. Any
                        // other code also maps to Etc but keeps its own key, so spec 7 and spec 4
                        // can both exist for one contact.
                        switch ((int)ObjRepository["spec"])
                        {
                            case 1:
                                telNumbers.Type = TelNumbers.TEL_TYPE.Landline;
                                break;
                            case 2:
                                telNumbers.Type = TelNumbers.TEL_TYPE.Mobile;
                                break;
                            case 3:
                                telNumbers.Type = TelNumbers.TEL_TYPE.Company;
                                break;
                            case 4:
                                telNumbers.Type = TelNumbers.TEL_TYPE.Etc;
                                break;
                            case 5:
                                telNumbers.Type = TelNumbers.TEL_TYPE.Fax;
                                break;
                            default:
                                telNumbers.Type = TelNumbers.TEL_TYPE.Etc;
                                break;
                        }

                        // Numbers are keyed per contact by spec. A second row with the same f_id
                        // and spec replaces the earlier one.
                        if (_dicTelNumItem.ContainsKey((int)ObjRepository["f_id"]))
                        {
                            _dicTelNumItem[(int)ObjRepository["f_id"]][(int)ObjRepository["spec"]] = telNumbers;
                        }
                        else
                        {
                            Dictionary<int, TelNumbers> dic = new Dictionary<int, TelNumbers>();
                            dic.Add((int)ObjRepository["spec"], telNumbers);
                            _dicTelNumItem.Add((int)ObjRepository["f_id"], dic);
                        }
                    }
                }
            }

            // Speed-dial rows apply only where both the contact and its spec already have a
            // number. p_hotkey becomes TelShortCut, and a later row for the same pair overwrites
            // it.
            int RowCount2 = GetRowCount("t_speed");

            for (int i = 0; i < RowCount2; i++)
            {
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                if (GetItemsInTable("t_speed", ref dictionary, i) &&
                    dictionary["f_id"] is int &&
                    dictionary["spec"] is int &&
                    dictionary["p_hotkey"] is int &&
                    _dicTelNumItem.ContainsKey((int)dictionary["f_id"]) &&
                    _dicTelNumItem[(int)dictionary["f_id"]].ContainsKey((int)dictionary["spec"]))
                {
                    _dicTelNumItem[(int)dictionary["f_id"]][(int)dictionary["spec"]].TelShortCut = (int)dictionary["p_hotkey"];
                }
            }

            return true;
        }

        /* Read MDB's Row Count */
        private int GetRowCount(string TableName)
        {
            // Counts rows with COUNT(*). Any failure, such as a missing table, gives 0, so the
            // callers' loops simply run zero times.
            try
            {
                System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand("SELECT COUNT(*) AS CNT FROM " + TableName, _dbConnection);
                using (System.Data.OleDb.OleDbDataReader reader = cmd.ExecuteReader())
                {
                    int RowCount = 0;

                    if (reader.Read())
                        RowCount = (int)reader["CNT"];
                    return RowCount;
                }
            }
            catch
            {
                return 0;
            }
        }

        /* Read MDB's Attributes */
        public bool GetItemsInTable(string TableName, ref Dictionary<string, object> ObjRepository, int ItemIndex)
        {
            // Reads row ItemIndex by opening a fresh SELECT * and stepping past the earlier rows;
            // index 2 calls Read three times. Walking n rows this way performs 1+2+…+n reads.
            try
            {
                System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand("SELECT * FROM " + TableName, _dbConnection);
                using (System.Data.OleDb.OleDbDataReader reader = cmd.ExecuteReader())
                {
                    // Read's result is not checked. For an index past the end, GetValue throws and
                    // the method returns false. ObjRepository must start empty, since a repeated
                    // key makes Add throw, which also returns false.
                    for (int i = 0; i < ItemIndex + 1; i++)
                        reader.Read(); // Select ItemIndex'th Data.

                    for (int i = 0; i < reader.FieldCount; i++)
                        ObjRepository.Add(reader.GetName(i), reader.GetValue(i));

                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /* QueryHelper */
        public class QueryHelper
        {
            /// <summary>
            /// Builds one statement for one item. In file mode it appends SQL text to the builders;
            /// in MemDB mode it collects parallel Fields and Values lists. ACCESS_DB_FIELD_LIMIT
            /// caps a clearing UPDATE at 121 assignments, after which _queryLimitExceeded is
            /// raised.
            /// </summary>
            private const int ACCESS_DB_FIELD_LIMIT = 120;

            /// <summary>
            /// Insert mode writes column names to strQueryInsert and quoted values to
            /// strQueryValues. Update and clear modes write "name = value" pairs to strQueryUpdate.
            /// </summary>
            public StringBuilder strQueryInsert = null;
            public StringBuilder strQueryValues = null;
            public StringBuilder strQueryUpdate = null;

            public QueryType _queryType;
            private bool _isFirstItem = true;
            private bool _isMemDB = false;
            /// <summary>
            /// _queryedFieldsCount counts clear assignments toward the limit. _currentFieldsIndex
            /// is driven by SetPhonebookItemToQueryHelper's loop and tells CleanItemToMirrorDB
            /// where the next chunk starts.
            /// </summary>
            public int _queryedFieldsCount = 0;
            public int _currentFieldsIndex = 0;
            public bool _queryLimitExceeded = false;

            /// <summary>
            /// In MemDB mode nothing is quoted or escaped; values go into Values with their
            /// original types.
            /// </summary>
            public bool MemDB { get { return _isMemDB; } set { _isMemDB = value; } }

            public List<string> _fields = new List<string>();
            public List<object> _values = new List<object>();
            public List<string> Fields { get { return _fields; } }
            public List<object> Values { get { return _values; } }

            /// <summary>
            /// Insert form: fields is the "INSERT INTO table(" prefix and values the ") VALUES ("
            /// joint. The closing parenthesis is appended by the caller.
            /// </summary>
            public QueryHelper(string fields, string values)
            {
                strQueryInsert = new StringBuilder(fields);
                strQueryValues = new StringBuilder(values);
                strQueryUpdate = new StringBuilder();
                _queryType = QueryType.Insert;
            }

            /// <summary>
            /// Plain update: empty values are skipped, so columns the item leaves blank keep their
            /// stored contents unless a clear pass ran first.
            /// </summary>
            public QueryHelper(string updates)
                : this(updates, QueryType.Update)
            {
            }

            /// <summary>
            /// With ClearBeforeUpdate, every matched field, empty or not, becomes an assignment of
            /// a blank value for its type.
            /// </summary>
            public QueryHelper(string updates, QueryType type)
            {
                strQueryInsert = new StringBuilder();
                strQueryValues = new StringBuilder();
                strQueryUpdate = new StringBuilder(updates);
                _queryType = type;
            }

            public enum QueryType
            {
                Insert,
                Update,
                ClearBeforeUpdate
            }

            public bool AddInsertField(string fieldName, string fieldNameInSchema, string value)
            {
                return AddField(fieldName, fieldNameInSchema, value);
            }

            public bool AddInsertFieldEx(string fieldName, string fieldNameInSchema, object value, bool isExactCompare, bool isValidField)
            {
                return AddFieldEx(fieldName, fieldNameInSchema, value, isExactCompare, isValidField);
            }


            /// <summary>
            /// Exact-name variant: the field is taken only when fieldName equals the schema column,
            /// and the value is treated as valid.
            /// </summary>
            public bool AddField(string fieldName, string fieldNameInSchema, object value)
            {
                return AddFieldEx(fieldName, fieldNameInSchema, value, true, true);
            }

            /// <summary>
            /// Expects yyyyMMdd text. Empty text or "00010101" marks the field invalid, so insert
            /// and update skip it and a clear pass sets it to null.
            /// </summary>
            public bool AddDateTimeField(string fieldName, string fieldNameInSchema, string datetime)
            {
                bool isValidField = !string.IsNullOrEmpty(datetime) && datetime != "00010101";
                //in MemDB is used by string value, so do not using 
                //DateTime.MinValue
                if (!isValidField)
                {
                    datetime = null;
                }

                // MemDB gets the date string itself, or null when it is invalid, and only when the
                // names match exactly. Unlike AddFieldEx, this adds null values too.
                if (_isMemDB && fieldNameInSchema == fieldName)
                {
                    _fields.Add(fieldNameInSchema);
                    _values.Add(datetime);
                    return true;
                }

                DateTime dateTime = DateTime.MinValue;
                try
                {
                    // 연도가 빠져있는 경우도 있다. 우선 임시 변경. 인식 안될 경우 DateTime.MinValue 처리
                    int dt_year = DateTime.MinValue.Year, dt_month = DateTime.MinValue.Month, dt_day = DateTime.MinValue.Day;
                    // The text is cut by position: characters 0–3 are the year, 4–5 the month and
                    // 6–7 the day. Shorter or non-numeric text throws, is logged, and leaves
                    // DateTime.MinValue.
                    if (!string.IsNullOrEmpty(datetime))
                    {
                        dt_year = string.IsNullOrEmpty(datetime) ? 0 : int.Parse(datetime.Substring(0, 4));
                        dt_month = int.Parse(datetime.Substring(4, 2));
                        dt_day = int.Parse(datetime.Substring(6, 2));
                    }
                    // When the string was empty, the MinValue parts give DateTime.MinValue. That
                    // value then reaches AddFieldEx with isValidField false.
                    dateTime = new DateTime(dt_year, dt_month, dt_day);
                }
                catch (Exception exp)
                {
                    OBRARENLogger.Log(string.Format("AddDateTimeField error: {0}", exp.ToString()), 3);
                }
                return AddFieldEx(fieldName, fieldNameInSchema, dateTime, true, isValidField);
            }

            /// <summary>
            /// Exact compare needs equal names. Loose compare needs the schema column to contain
            /// fieldName, so "TEL_NUM_" accepts "TEL_NUM_3". Returns false only when the column
            /// does not match; a skipped empty value still returns true.
            /// </summary>
            public bool AddFieldEx(string fieldName, string fieldNameInSchema, object value, bool isExactCompare, bool isValidField)
            {
                if ((!isExactCompare && fieldNameInSchema.Contains(fieldName)) || (isExactCompare && fieldName == fieldNameInSchema))
                {
                    // 입력값이 비어있을 때는 무조건 건너뛰고, UPDATE 시에 삭제가 필요한 값은 넣어설 안된다.
                    if (value == null || string.IsNullOrEmpty(value.ToString()) || isValidField == false)
                    {
                        // In clear mode an empty or invalid value is not skipped; it falls through
                        // and is written as a blank below.
                        if (_queryType != QueryType.ClearBeforeUpdate)
                        {
                            return true; // 필요한 경우 스키마에 있는 Index 만 넣어준다. 
                        }
                    }

                    if (_isMemDB)
                    {
                        _fields.Add(fieldNameInSchema);
                        _values.Add(value);
                    }
                    else
                    {
                        switch (_queryType)
                        {
                            case QueryType.Insert:
                                // Each value is single-quoted after doubling embedded quotes, so
                                // it's is written as 'it''s'. Numbers and dates are quoted as
                                // their ToString text too.
                                if (_isFirstItem) { _isFirstItem = false;
                                    strQueryInsert.AppendFormat(" {0}", fieldNameInSchema);
                                    strQueryValues.AppendFormat(" '{0}'", InnerMakeInsertableString(value.ToString()));
                                }
                                else
                                {
                                    strQueryInsert.AppendFormat(", {0}", fieldNameInSchema);
                                    strQueryValues.AppendFormat(", '{0}'", InnerMakeInsertableString(value.ToString()));
                                }
                                break;
                            case QueryType.Update:
                                if (_isFirstItem) { _isFirstItem = false;
                                    strQueryUpdate.AppendFormat(" {0} = '{1}'", fieldNameInSchema, InnerMakeInsertableString(value.ToString()));
                                }
                                else
                                {
                                    strQueryUpdate.AppendFormat(", {0} = '{1}'", fieldNameInSchema, InnerMakeInsertableString(value.ToString()));
                                }
                                break;
                            case QueryType.ClearBeforeUpdate:
                                // The check runs before counting. With the limit of 120, one clear
                                // query holds at most 121 assignments, and the 122nd field raises
                                // _queryLimitExceeded without being added.
                                if (_queryedFieldsCount > ACCESS_DB_FIELD_LIMIT)
                                {
                                    _queryLimitExceeded = true;
                                    return true; // Update 쿼리를 한번에 215개 이상 실행할 수 없다. 그 이상을 지우려할 경우 Query를 중지시키도록 유도한다.
                                }
                                _queryedFieldsCount++;
                                // The blank depends on the value's type: strings become '', ints
                                // 0, DateTime null, and any other type falls back to ''.
                                string sNullLowValue = "''";
                                if (value.GetType() == typeof(string))
                                {
                                    sNullLowValue = "''";
                                }
                                else if (value.GetType() == typeof(int))
                                {
                                    sNullLowValue = "0";
                                }
                                else if (value.GetType() == typeof(DateTime))
                                {
                                    sNullLowValue = "null";
                                }

                                if (_isFirstItem)
                                {
                                    _isFirstItem = false;
                                    strQueryUpdate.AppendFormat(" {0} = {1}", fieldNameInSchema, sNullLowValue);
                                }
                                else
                                {
                                    strQueryUpdate.AppendFormat(", {0} = {1}", fieldNameInSchema, sNullLowValue);
                                }
                                break;
                        }
                    }


                    return true;
                }

                return false;
            }

            /// <summary>
            /// Doubles each single quote so the text can sit inside a '...' SQL literal; null stays
            /// null.
            /// </summary>
            private string InnerMakeInsertableString(string strString)
            {
                if (strString == null) { return null; }
                int index = strString.IndexOf("'");
                if (index == -1)
                {
                    return strString;
                }
                string newStr = strString.Replace("'", "''");
                return newStr;
            }
        }


        /// <summary>
        /// Starts at column 0, the case for inserts, plain updates and the first clear chunk.
        /// </summary>
        private void SetPhonebookItemToQueryHelper(QueryHelper queryHelper, PhonebookItem phonebookItem, string sSuid, bool bClear)
        {
            SetPhonebookItemToQueryHelper(queryHelper, phonebookItem, 0, sSuid, bClear);
        }

        private void SetPhonebookItemToQueryHelper(QueryHelper queryHelper, PhonebookItem phonebookItem, int startIndex, string sSuid, bool bClear)
        {
            int telCountNotDistinct = 0;
            // Builds the column list on first use when OpenDB skipped it, for example under MemDB.
            if (_columnArray == null)
            {
                InitColumnArray();
            }

            // SUID is written only on insert; updates use it in the WHERE clause instead.
            // Non-numeric SUID text makes int.Parse throw.
            if (!string.IsNullOrEmpty(sSuid) && queryHelper._queryType == QueryHelper.QueryType.Insert)
            {
                queryHelper.AddField("SUID", "SUID", int.Parse(sSuid));
            }

            bool calledAddTelNumCount = false; // clear query에서 TEL_COUNT를 설정하지 못 하므로 이를 위한 호출 여부 파악
            // The loop index lives on the helper, so a clear pass stopped by the field limit can
            // report where it stopped.
            for (queryHelper._currentFieldsIndex = startIndex; queryHelper._currentFieldsIndex < _columnArray.Length; queryHelper._currentFieldsIndex++)
            {
                string tempSchema = _columnArray[queryHelper._currentFieldsIndex];
                // The text after the last underscore decides the column kind. "TEL_NUM_3" ends in
                // "3", so it is an indexed column with head "TEL_NUM_" and index 3. "LAST_NAME"
                // ends in "NAME" and is matched by full name.
                string tempSraw = tempSchema.Substring((tempSchema.LastIndexOf("_") == -1) ? 0 : tempSchema.LastIndexOf("_") + 1);

                if (char.IsNumber(tempSraw[0]))
                {
                    string fieldHead = tempSchema.Substring(0, tempSchema.LastIndexOf("_") + 1);
                    // index selects the matching entry of the item's list. Past the list's end a
                    // new empty object is used, which insert and update then skip and a clear pass
                    // blanks.
                    int index = PhonebookParseHelper.GetIndexFromFieldName(tempSchema);
                    switch (fieldHead)
                    {
                        case "TEL_TYPE_":
                            {
                                TelNumbers telNumbers = index < phonebookItem.TelNum.Count ? phonebookItem.TelNum[index] : new TelNumbers();
                                // Type and dial columns are written only for slots that have a
                                // number, unless clearing, so a slot with no number writes no
                                // type.
                                if (!string.IsNullOrEmpty(telNumbers.Value) == false && bClear == false) { break; }

                                queryHelper.AddFieldEx("TEL_TYPE_", tempSchema, telNumbers.GetTypeString(), false, true);
                            }
                            break;
                        case "TEL_NUM_":
                            {
                                TelNumbers telNumbers = index < phonebookItem.TelNum.Count ? phonebookItem.TelNum[index] : new TelNumbers();
                                // The count rises only for numbers actually written, or for every
                                // matched slot in a clear pass. Two numbers with an empty one
                                // between them give a count of 2 on insert.
                                if ((string.IsNullOrEmpty(telNumbers.Value) && bClear == false) || queryHelper.AddFieldEx("TEL_NUM_", tempSchema, telNumbers.Value, false, true) == false) { break; }
                                telCountNotDistinct++;
                            }
                            break;
                        case "TEL_DIAL_":
                            {
                                TelNumbers telNumbers = index < phonebookItem.TelNum.Count ? phonebookItem.TelNum[index] : new TelNumbers();
                                if (!string.IsNullOrEmpty(telNumbers.Value) == false && bClear == false) { break; }

                                queryHelper.AddFieldEx("TEL_DIAL_", tempSchema, telNumbers.TelShortCut, false, true);
                            }
                            break;
                        case "EMAIL_TYPE_":
                            {
                                // Email, URL, messenger, address, company, note, nickname and
                                // relation slots are passed straight through. AddFieldEx drops
                                // their empty values outside a clear pass.
                                NormalData email = index < phonebookItem.Email.Count ? phonebookItem.Email[index] : new NormalData();
                                queryHelper.AddFieldEx("EMAIL_TYPE_", tempSchema, email.GetTypeString(), false, true);
                            }
                            break;
                        case "EMAIL_ADDR_":
                            {
                                NormalData email = index < phonebookItem.Email.Count ? phonebookItem.Email[index] : new NormalData();
                                queryHelper.AddFieldEx("EMAIL_ADDR_", tempSchema, email.Value, false, true);
                            }
                            break;
                        case "URL_TYPE_":
                            {
                                NormalData url = index < phonebookItem.Url.Count ? phonebookItem.Url[index] : new NormalData();
                                queryHelper.AddFieldEx("URL_TYPE_", tempSchema, url.GetTypeString(), false, true);
                            }
                            break;
                        case "URL_ADDR_":
                            {
                                NormalData url = index < phonebookItem.Url.Count ? phonebookItem.Url[index] : new NormalData();
                                queryHelper.AddFieldEx("URL_ADDR_", tempSchema, url.Value, false, true);
                            }
                            break;
                        case "MESSENGER_TYPE_":
                            {
                                NormalData messenger = index < phonebookItem.Messenger.Count ? phonebookItem.Messenger[index] : new NormalData();
                                queryHelper.AddFieldEx("MESSENGER_TYPE_", tempSchema, messenger.GetTypeString(), false, true);
                            }
                            break;
                        case "MESSENGER_ID_":
                            {
                                NormalData messenger = index < phonebookItem.Messenger.Count ? phonebookItem.Messenger[index] : new NormalData();
                                queryHelper.AddFieldEx("MESSENGER_ID_", tempSchema, messenger.Value, false, true);
                            }
                            break;
                        case "ADDR_TYPE_":
                            {
                                Addresses addr = index < phonebookItem.Address.Count ? phonebookItem.Address[index] : new Addresses();
                                queryHelper.AddFieldEx("ADDR_TYPE_", tempSchema, addr.GetTypeString(), false, true);
                            }
                            break;
                        case "ADDR_POBOX_":
                            {
                                Addresses addr = index < phonebookItem.Address.Count ? phonebookItem.Address[index] : new Addresses();
                                queryHelper.AddFieldEx("ADDR_POBOX_", tempSchema, addr.AddrPobox, false, true);
                            }
                            break;
                        case "ADDR_EXTADDR_":
                            {
                                Addresses addr = index < phonebookItem.Address.Count ? phonebookItem.Address[index] : new Addresses();
                                queryHelper.AddFieldEx("ADDR_EXTADDR_", tempSchema, addr.AddrExt, false, true);
                            }
                            break;
                        case "ADDR_STREET_":
                            {
                                Addresses addr = index < phonebookItem.Address.Count ? phonebookItem.Address[index] : new Addresses();
                                queryHelper.AddFieldEx("ADDR_STREET_", tempSchema, addr.AddrStreet, false, true);
                            }
                            break;
                        case "ADDR_LOCALITY_":
                            {
                                Addresses addr = index < phonebookItem.Address.Count ? phonebookItem.Address[index] : new Addresses();
                                queryHelper.AddFieldEx("ADDR_LOCALITY_", tempSchema, addr.AddrLocality, false, true);
                            }
                            break;
                        case "ADDR_REGION_":
                            {
                                Addresses addr = index < phonebookItem.Address.Count ? phonebookItem.Address[index] : new Addresses();
                                queryHelper.AddFieldEx("ADDR_REGION_", tempSchema, addr.AddrRegion, false, true);
                            }
                            break;
                        case "ADDR_COUNTRY_":
                            {
                                Addresses addr = index < phonebookItem.Address.Count ? phonebookItem.Address[index] : new Addresses();
                                queryHelper.AddFieldEx("ADDR_COUNTRY_", tempSchema, addr.AddrCountry, false, true);
                            }
                            break;
                        case "ADDR_POSTALCODE_":
                            {
                                Addresses addr = index < phonebookItem.Address.Count ? phonebookItem.Address[index] : new Addresses();
                                queryHelper.AddFieldEx("ADDR_POSTALCODE_", tempSchema, addr.AddrPostalCode, false, true);
                            }
                            break;

                        case "ADDR_NEIGHBOR_":
                            {
                                Addresses addr = index < phonebookItem.Address.Count ? phonebookItem.Address[index] : new Addresses();
                                queryHelper.AddFieldEx("ADDR_NEIGHBOR_", tempSchema, addr.AddrNeighbor, false, true);
                            }
                            break;

                        case "COMPANY_TYPE_":
                            {
                                Organization org = index < phonebookItem.CompanyList.Count ? phonebookItem.CompanyList[index] : new Organization();
                                queryHelper.AddFieldEx("COMPANY_TYPE_", tempSchema, org.GetTypeString(), false, true);
                            }
                            break;
                        case "COMPANY_POS_":
                            {
                                Organization org = index < phonebookItem.CompanyList.Count ? phonebookItem.CompanyList[index] : new Organization();
                                queryHelper.AddFieldEx("COMPANY_POS_", tempSchema, org.Position, false, true);
                            }
                            break;
                        case "COMPANY_":
                            {
                                Organization org = index < phonebookItem.CompanyList.Count ? phonebookItem.CompanyList[index] : new Organization();
                                queryHelper.AddFieldEx("COMPANY_", tempSchema, org.Name, false, true);
                            }
                            break;
                        case "DEPARTMENT_":
                            {
                                Organization org = index < phonebookItem.CompanyList.Count ? phonebookItem.CompanyList[index] : new Organization();
                                queryHelper.AddFieldEx("DEPARTMENT_", tempSchema, org.Department, false, true);
                            }
                            break;
                        case "NOTES_":
                            {
                                NormalData normal = index < phonebookItem.MemoList.Count ? phonebookItem.MemoList[index] : new NormalData();
                                queryHelper.AddFieldEx("NOTES_", tempSchema, normal.Value, false, true);
                            }
                            break;
                        case "NICK_NAME_":
                            {
                                NormalData normal = index < phonebookItem.NickNameList.Count ? phonebookItem.NickNameList[index] : new NormalData();
                                queryHelper.AddFieldEx("NICK_NAME_", tempSchema, normal.Value, false, true);
                            }
                            break;

                        // Anniversary columns are skipped for indexes past the list, and for a
                        // list whose only entry is empty. In those cases nothing is written, even
                        // in a clear pass.
                        case "ANNIVERSARY_LUNAR_":
                            if (phonebookItem.Anniversarys.Count > index && !(phonebookItem.Anniversarys.Count == 1 && phonebookItem.Anniversarys[0].IsEmpty))
                            {
                                EventDay item = index < phonebookItem.Anniversarys.Count ? phonebookItem.Anniversarys[index] : new EventDay(); // 기념일 최대 갯수 이상은 공백으로 처리
                                queryHelper.AddFieldEx("ANNIVERSARY_LUNAR_", tempSchema, (int)item.DateType, false, true);
                            }

                            break;
                        case "ANNIVERSARY_DATE_":
                            if (phonebookItem.Anniversarys.Count > index && !(phonebookItem.Anniversarys.Count == 1 && phonebookItem.Anniversarys[0].IsEmpty))
                            {
                                EventDay item = index < phonebookItem.Anniversarys.Count ? phonebookItem.Anniversarys[index] : new EventDay(); // 기념일 최대 갯수 이상은 공백으로 처리
                                // The field name is "ANNIVERSARY_DATE_" plus the index, such as
                                // ANNIVERSARY_DATE_2, and must equal the schema column exactly or
                                // the date is left out.
                                queryHelper.AddDateTimeField("ANNIVERSARY_DATE_" + index.ToString(), tempSchema, item.DateTimeString);
                            }
                            break;

                        // Events follow the same rule as anniversaries, but without the
                        // single-empty-entry exception.
                        case "EVENT_LUNAR_":
                            if (phonebookItem.EventList.Count > index)
                            {
                                EventDay item = index < phonebookItem.EventList.Count ? phonebookItem.EventList[index] : new EventDay(); // 이벤트 최대 갯수 이상은 공백으로 처리
                                queryHelper.AddFieldEx("EVENT_LUNAR_", tempSchema, (int)item.DateType, false, true);
                            }
                            break;
                        case "EVENT_TYPE_":
                            if (phonebookItem.EventList.Count > index)
                            {
                                EventDay item = index < phonebookItem.EventList.Count ? phonebookItem.EventList[index] : new EventDay(); // 이벤트 최대 갯수 이상은 공백으로 처리
                                queryHelper.AddFieldEx("EVENT_TYPE_", tempSchema, item.GetTypeString(), false, true);
                            }
                            break;
                        case "EVENT_DATE_":
                            if (phonebookItem.EventList.Count > index)
                            {
                                EventDay item = index < phonebookItem.EventList.Count ? phonebookItem.EventList[index] : new EventDay(); // 이벤트 최대 갯수 이상은 공백으로 처리
                                queryHelper.AddDateTimeField("EVENT_DATE_" + index.ToString(), tempSchema, item.DateTimeString);
                            }
                            break;

                        case "RELATION_TYPE_":
                            {
                                NormalData normal = index < phonebookItem.RelationList.Count ? phonebookItem.RelationList[index] : new NormalData();
                                queryHelper.AddFieldEx("RELATION_TYPE_", tempSchema, normal.GetTypeString(), false, true);
                            }
                            break;
                        case "RELATION_DATA_":
                            {
                                NormalData normal = index < phonebookItem.RelationList.Count ? phonebookItem.RelationList[index] : new NormalData();
                                queryHelper.AddFieldEx("RELATION_DATA_", tempSchema, normal.Value, false, true);
                            }
                            break;
                    }
                }
                else
                {
                    // Non-indexed columns are matched by exact name. Schema columns with no case
                    // here, such as ID and SUID, add nothing.
                    switch (tempSchema)
                    {
                        case "LAST_NAME":
                            queryHelper.AddField("LAST_NAME", tempSchema, phonebookItem.LastName);
                            break;
                        case "FIRST_NAME":
                            queryHelper.AddField("FIRST_NAME", tempSchema, phonebookItem.FirstName);
                            break;
                        case "DISPLAY_NAME":
                            queryHelper.AddField("DISPLAY_NAME", tempSchema, phonebookItem.DisplayName);
                            break;
                        case "NICK_NAME":
                            queryHelper.AddField("NICK_NAME", tempSchema, phonebookItem.NickName);
                            break;
                        case "READING_LAST_NAME":
                            queryHelper.AddField("READING_LAST_NAME", tempSchema, phonebookItem.ReadingLastName);
                            break;
                        case "READING_FIRST_NAME":
                            queryHelper.AddField("READING_FIRST_NAME", tempSchema, phonebookItem.ReadingFirstName);
                            break;
                        case "READING_MIDDLE_NAME":
                            queryHelper.AddField("READING_MIDDLE_NAME", tempSchema, phonebookItem.ReadingMiddleName);
                            break;
                        case "MIDDLE_NAME":
                            queryHelper.AddField("MIDDLE_NAME", tempSchema, phonebookItem.MiddleName);
                            break;
                        case "TITLE_NAME":
                            queryHelper.AddField("TITLE_NAME", tempSchema, phonebookItem.TitleName);
                            break;
                        case "SUFFIX_NAME":
                            queryHelper.AddField("SUFFIX_NAME", tempSchema, phonebookItem.SuffixName);
                            break;
                        case "JOBTITLE":
                            queryHelper.AddField("JOBTITLE", tempSchema, phonebookItem.JobTitle);
                            break;
                        case "COMPANY":
                            queryHelper.AddField("COMPANY", tempSchema, phonebookItem.CompanyName);
                            break;
                        case "DEPARTMENT":
                            queryHelper.AddField("DEPARTMENT", tempSchema, phonebookItem.Department);
                            break;
                        case "ASSISTANT":
                            queryHelper.AddField("ASSISTANT", tempSchema, phonebookItem.AssistantName);
                            break;
                        case "ASSISTANT_TEL":
                            queryHelper.AddField("ASSISTANT_TEL", tempSchema, phonebookItem.AsisstantNumber);
                            break;
                        case "MANAGER":
                            queryHelper.AddField("MANAGER", tempSchema, phonebookItem.Manager);
                            break;
                        case "OFFICE_LOCATION":
                            queryHelper.AddField("OFFICE_LOCATION", tempSchema, phonebookItem.OfficeLocation);
                            break;
                        case "GOVTID":
                            queryHelper.AddField("GOVTID", tempSchema, phonebookItem.GovermentID);
                            break;
                        case "ACCOUNT":
                            queryHelper.AddField("ACCOUNT", tempSchema, phonebookItem.Account);
                            break;
                        case "CUSTOMERID":
                            queryHelper.AddField("CUSTOMERID", tempSchema, phonebookItem.CustomerID);
                            break;
                        case "SPOUSE":
                            queryHelper.AddField("SPOUSE", tempSchema, phonebookItem.Spouse);
                            break;
                        case "CHILDREN":
                            queryHelper.AddField("CHILDREN", tempSchema, phonebookItem.Children);
                            break;
                        case "HOBBY":
                            queryHelper.AddField("HOBBY", tempSchema, phonebookItem.Hobby);
                            break;

                        case "BLOOD_TYPE":
                            // Only A, B, AB and O are kept. Any other text, lower case included,
                            // becomes empty and is skipped outside a clear pass.
                            queryHelper.AddField("BLOOD_TYPE", tempSchema, phonebookItem.BloodType == "A" ||
                                phonebookItem.BloodType == "B" ||
                                phonebookItem.BloodType == "AB" ||
                                phonebookItem.BloodType == "O" ? phonebookItem.BloodType : ""
                                );
                            break;
                        case "ACTION_FLAG":
                            // Action_Code is passed as-is either way. A 0 is an int whose text is
                            // "0", not empty, so it is still written.
                            queryHelper.AddField("ACTION_FLAG", tempSchema, phonebookItem.Action_Code == 0 ? 0 : phonebookItem.Action_Code);
                            break;
                        case "PHOTO_TYPE":
                            // PHOTO_TYPE is dropped when it is NONE in any letter case. PHOTO is
                            // kept only for IMAGE_ICON items and PHOTO_LOCAL_PATH only for
                            // IMAGE_PHOTO items, so at most one of the two carries text.
                            queryHelper.AddField("PHOTO_TYPE", tempSchema, phonebookItem.Photo_Type != null && phonebookItem.Photo_Type.ToUpper(CultureInfo.InvariantCulture) != "NONE" ? phonebookItem.Photo_Type : "");
                            break;
                        case "PHOTO":
                            queryHelper.AddField("PHOTO", tempSchema, phonebookItem.Photo_Type != null && phonebookItem.Photo_Type.ToUpper(CultureInfo.InvariantCulture) == "IMAGE_ICON" && phonebookItem.Photo != null ? phonebookItem.Photo : "");
                            break;
                        case "PHOTO_LOCAL_PATH":
                            queryHelper.AddField("PHOTO_LOCAL_PATH", tempSchema, phonebookItem.Photo_Type != null && phonebookItem.Photo_Type.ToUpper(CultureInfo.InvariantCulture) == "IMAGE_PHOTO" && phonebookItem.ThumbNailPath != null ? phonebookItem.ThumbNailPath : "");
                            break;
                        case "NOTES":
                            queryHelper.AddField("NOTES", tempSchema, phonebookItem.Memo);
                            break;
                        case "SPEECH_RECOGNITION":
                            // Booleans become 1 or 0 here, but "SET" or "UNSET" for FAVORITE and
                            // BIRTHDAY_YEAR below.
                            queryHelper.AddField("SPEECH_RECOGNITION", tempSchema, phonebookItem.VoiceRecognition == true ? 1 : 0);
                            break;

                        case "TWOPHONE_MODE":
                            queryHelper.AddField("TWOPHONE_MODE", tempSchema, phonebookItem.TwophoneMode == null ? "" : phonebookItem.TwophoneMode);
                            break;

                        case "SYNCACCOUNT":
                            queryHelper.AddField("SYNCACCOUNT", tempSchema, phonebookItem.SyncAccountName);
                            break;

                        case "EMAIL_COUNT":
                            // Counts come from the lists' sizes, and a count of 0 is still
                            // written, since its text "0" is not empty.
                            queryHelper.AddField("EMAIL_COUNT", tempSchema, phonebookItem.Email.Count);
                            break;
                        case "URL_COUNT":
                            queryHelper.AddField("URL_COUNT", tempSchema, phonebookItem.Url.Count);
                            break;
                        case "MESSENGER_COUNT":
                            queryHelper.AddField("MESSENGER_COUNT", tempSchema, phonebookItem.Messenger.Count);
                            break;
                        case "ADDR_COUNT":
                            queryHelper.AddField("ADDR_COUNT", tempSchema, phonebookItem.Address.Count);
                            break;
                        case "COMPANY_COUNT":
                            queryHelper.AddField("COMPANY_COUNT", tempSchema, phonebookItem.CompanyList.Count);
                            break;
                        case "NICK_NAME_COUNT":
                            queryHelper.AddField("NICK_NAME_COUNT", tempSchema, phonebookItem.NickNameList.Count);
                            break;
                        case "NOTES_COUNT":
                            queryHelper.AddField("NOTES_COUNT", tempSchema, phonebookItem.MemoList.Count);
                            break;
                        case "FAVORITE":
                            queryHelper.AddField("FAVORITE", tempSchema, phonebookItem.Favorite ? "SET" : "UNSET");
                            break;
                        case "BIRTHDAY_LUNAR":
                            queryHelper.AddField("BIRTHDAY_LUNAR", tempSchema, phonebookItem.BirthdayType);
                            break;
                        case "BIRTHDAY_YEAR":
                            queryHelper.AddField("BIRTHDAY_YEAR", tempSchema, phonebookItem.BirthdayYear == true ? "SET" : "UNSET");
                            break;
                        case "BIRTHDAY":
                            queryHelper.AddDateTimeField("BIRTHDAY", tempSchema, phonebookItem.BirthdayString);
                            break;
                        case "ANNIVERSARY_COUNT":
                            // A list whose only entry is empty counts as 0, in line with the
                            // skipped anniversary slot columns above.
                            int anniSize = phonebookItem.Anniversarys.Count;
                            if (anniSize == 1 && phonebookItem.Anniversarys[0].IsEmpty)
                            {
                                anniSize = 0;
                            }
                            queryHelper.AddField("ANNIVERSARY_COUNT", tempSchema, anniSize);
                            break;
                        case "EVENT_COUNT":
                            int newEventCnt = phonebookItem.EventList.Count;
                            queryHelper.AddField("EVENT_COUNT", tempSchema, newEventCnt);
                            break;
                        case "RELATION_COUNT":
                            queryHelper.AddField("RELATION_COUNT", tempSchema, phonebookItem.RelationList.Count);
                            break;
                        case "TEL_COUNT":
                            // TEL_COUNT is deferred until the whole loop has run, since its value
                            // comes from the TEL_NUM columns. It is added only if the schema has a
                            // TEL_COUNT column.
                            calledAddTelNumCount = true;
                            break;
                    }
                }

                // Stops at the column that hit the clear limit. _currentFieldsIndex still points
                // at it, so the next chunk starts there.
                if (queryHelper._queryLimitExceeded)
                {
                    break;
                }
            }
            // In a clear pass the int count is written as 0, whatever its value.
            if (calledAddTelNumCount)
            {
                queryHelper.AddField("TEL_COUNT", "TEL_COUNT", telCountNotDistinct);
            }
            // Closes the VALUES list; for update helpers this appends to a builder that is never
            // used.
            queryHelper.strQueryValues.Append(")");
        }

        // 입력시 CreateItemToMirrorDB(item, ""); 하면 SUID Update가 되지 않음으로 하여 Update가 이루어진다는 자체가 PC->Mobile로 다시 올려보낼 수도 있음.
        public int CreateItemToMirrorDB(PhonebookItem phonebookItem)
        {
            // With an empty SUID, no SUID column is written.
            return CreateItemToMirrorDB(phonebookItem, "");
        }

        /// <summary>
        /// Fills the string forms that AddDateTimeField reads for the birthday, anniversaries and
        /// events, always formatting for the "KOREA" market. The item's objects are changed in
        /// place.
        /// </summary>
        public void AddBirthdayAnniversaryString(ref PhonebookItem item)
        {
            // PC가 한국을 Target으로 할 상황이 더 많을 것이기에 기준을 한국으로 일단 둠.
            item.BirthdayString = PhonebookParseHelper.GetDateTimeStringWithDateTimeAndTargetMarket(item.Birthday, item.BirthdayType, "KOREA");
            foreach (EventDay eventday in item.Anniversarys)
            {
                eventday.DateTimeString = PhonebookParseHelper.GetDateTimeStringWithDateTimeAndTargetMarket(eventday.Date, eventday.DateType, "KOREA");
            }

            foreach (EventDay eventday in item.EventList)
            {
                eventday.DateTimeString = PhonebookParseHelper.GetDateTimeStringWithDateTimeAndTargetMarket(eventday.Date, eventday.DateType, "KOREA");
            }
        }

        public int CreateItemToMirrorDB(PhonebookItem phonebookItem, string sSuid)
        {
            int iRecordID = -1;
            if (phonebookItem == null) { return -1; }
            Dictionary<string, DateTime> dateDict = new Dictionary<string, DateTime>();

            // The opening parenthesis sits in the insert prefix and the closing one is added by
            // SetPhonebookItemToQueryHelper, giving "INSERT INTO T( A, B) VALUES ( 'x', 'y')".
            QueryHelper queryHelper = new QueryHelper("INSERT INTO " + _tableName + "(", ") VALUES (");
            if (IsMemDBEnabled)
            {
                queryHelper.MemDB = true;
            }
            AddBirthdayAnniversaryString(ref phonebookItem);
            SetPhonebookItemToQueryHelper(queryHelper, phonebookItem, sSuid, false);

            StringBuilder strQuery = new StringBuilder(queryHelper.strQueryInsert.ToString());
            strQuery.Append(queryHelper.strQueryValues.ToString());

            try
            {
                // The SQL text is logged even in MemDB mode, where it is built but not executed.
                Log(strQuery.ToString());

                if (queryHelper.MemDB)
                {
                    if (_table == null) { _table = _deviceDataProvider.GetMemDBTable(_tableName);}
                    if (_table == null) { return iRecordID; }
                    // The LUID read back after InsertRecord is returned as the new record id.
                    var item = _table.NewRecord(0, queryHelper.Fields, queryHelper.Values);
                    _table.InsertRecord(item);
                    iRecordID = (int)item.LUID;
                }
                else
                {
                    OleDbCommand cmd = new OleDbCommand(strQuery.ToString(), _dbConnection);
                    cmd.ExecuteNonQuery();

                    // @@IDENTITY on the same connection returns the autonumber of the row just
                    // inserted. -1 stays the result if it yields no row.
                    cmd = new OleDbCommand("SELECT @@IDENTITY", _dbConnection);
                    OleDbDataReader reader = cmd.ExecuteReader();
                    if (reader.Read())
                    {
                        iRecordID = reader.GetInt32(0);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                Log(null, strQuery.ToString(), e);
                return -1;
            }
            return iRecordID;
        }

        public int CreateItemToMirrorDB(PhonebookItem phonebookItem, int maxcount, int curentcount)
        {
            int iRecordID = -1;
            if (phonebookItem == null) { return -1; }
            Dictionary<string, DateTime> dateDict = new Dictionary<string, DateTime>();

            QueryHelper queryHelper = new QueryHelper("INSERT INTO " + _tableName + "(", ") VALUES (");
            // The MemDB decision is made on the first call that finds MemDB enabled and is then
            // kept in firstflag.
            if (firstflag == false)
            {
                if (IsMemDBEnabled) { firstflag = true; }
            }
            if (firstflag == true)
            {
                queryHelper.MemDB = true;
            }
            AddBirthdayAnniversaryString(ref phonebookItem);
            SetPhonebookItemToQueryHelper(queryHelper, phonebookItem, "", false);

            try
            {
                if (queryHelper.MemDB)
                {
                    if (_table == null) { _table = _deviceDataProvider.GetMemDBTable(_tableName); }
                    if (_table == null) { return iRecordID; }
                    var item = _table.NewRecord(0, queryHelper.Fields, queryHelper.Values);
                    InsertItemList.Add(item);
                    // Records pile up in InsertItemList until maxcount equals curentcount. With
                    // calls numbered 1 to 50 and maxcount 50, all fifty are written on the last
                    // call. Earlier calls return -1, and the last returns what InsertRecord
                    // reports for the batch.
                    if (maxcount == curentcount)
                    {
                        iRecordID = _table.InsertRecord(InsertItemList);
                        InsertItemList.Clear();
                    }
                }
                else
                {
                    StringBuilder strQuery = new StringBuilder(queryHelper.strQueryInsert.ToString());
                    strQuery.Append(queryHelper.strQueryValues.ToString());
                    Log(strQuery.ToString());
                    OleDbCommand cmd = new OleDbCommand(strQuery.ToString(), _dbConnection);
                    cmd.ExecuteNonQuery();
                    cmd = new OleDbCommand("SELECT @@IDENTITY", _dbConnection);
                    OleDbDataReader reader = cmd.ExecuteReader();
                    if (reader.Read())
                    {
                        iRecordID = reader.GetInt32(0);
                    }
                    reader.Close();
                }
            }
            catch (Exception ex)
            {
                Log("[CreateItemToMirrorDB]" + ex.ToString());
                return -1;
            }
            return iRecordID;
        }

        private void CleanItemToMirrorDB(PhonebookItem phonebookItem, string sSuid)
        {
            CleanItemToMirrorDB(phonebookItem, 0, sSuid);
        }

        /// <summary>
        /// Builds one UPDATE that blanks up to 121 matched columns of the item from startIndex on
        /// and runs it. It then recurses from the column where it stopped. Execution errors are
        /// logged, not thrown.
        /// </summary>
        private void CleanItemToMirrorDB(PhonebookItem phonebookItem, int startIndex, string sSuid)
        {
            QueryHelper queryHelper = new QueryHelper("Update " + _tableName + " set ", QueryHelper.QueryType.ClearBeforeUpdate);
            SetPhonebookItemToQueryHelper(queryHelper, phonebookItem, startIndex, sSuid, true);

            if (string.IsNullOrEmpty(sSuid))
            {
                // Without a SUID the row is found by its ID. With one, it is found by SUID, as a
                // bare number when the text parses as a long and as a quoted, escaped string
                // otherwise.
                queryHelper.strQueryUpdate.AppendFormat(" where id = {0}", phonebookItem.RecordID);
            }
            else
            {
                queryHelper.strQueryUpdate.AppendFormat(" where SUID = {0}", MakeSqlNumberLiteral(sSuid));
            }
            Log(queryHelper.strQueryUpdate.ToString());
            OleDbCommand cmd = new OleDbCommand(queryHelper.strQueryUpdate.ToString(), _dbConnection);
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                Log(null, queryHelper.strQueryUpdate.ToString(), e);
            }

            int tempCount = queryHelper._currentFieldsIndex;
            // Recursion continues while the stop index is below the last column index; a chunk
            // that reaches the end leaves the index at Length. If every column yielded a field,
            // 300 columns would clear in chunks starting at 0, 121 and 242.
            if (_columnArray.Length - 1 > tempCount)
            {
                CleanItemToMirrorDB(phonebookItem, tempCount, sSuid);
            }
        }

        public bool UpdateItemToMirrorDB(PhonebookItem phonebookItem)
        {
            return UpdateItemToMirrorDB(phonebookItem, "");
        }

        public bool UpdateItemToMirrorDB(PhonebookItem phonebookItem, string sSuid)
        {
            // On the file path the item's columns are blanked first, so fields the item no longer
            // has lose their old values. The plain update that follows writes only fields with
            // text.
            if (!IsMemDBEnabled)
            {
                CleanItemToMirrorDB(phonebookItem, sSuid);
            }

            QueryHelper queryHelper = new QueryHelper("Update " + _tableName + " set ");
            if (IsMemDBEnabled)
            {
                queryHelper.MemDB = true;
            }

            AddBirthdayAnniversaryString(ref phonebookItem);
            SetPhonebookItemToQueryHelper(queryHelper, phonebookItem, sSuid, false);

            if (string.IsNullOrEmpty(sSuid))
            {
                queryHelper.strQueryUpdate.AppendFormat(" where id = {0}", phonebookItem.RecordID);
            }
            else
            {
                queryHelper.strQueryUpdate.AppendFormat(" where suid = {0}", MakeSqlNumberLiteral(sSuid));
            }

            Log(queryHelper.strQueryUpdate.ToString());
            try
            {
                if (queryHelper.MemDB)
                {
                    if (_table == null) { _table = _deviceDataProvider.GetMemDBTable(_tableName); }
                    if (_table == null) { return false; }
                    // MemDB updates address the record by RecordID cast to ulong; sSuid only
                    // affects the SQL text, which MemDB does not run.
                    var item = _table.NewRecord((ulong)phonebookItem.RecordID, queryHelper.Fields, queryHelper.Values);
                    _table.UpdateRecord(item);
                }
                else
                {
                    OleDbCommand cmd = new OleDbCommand(queryHelper.strQueryUpdate.ToString(), _dbConnection);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                Log(null, queryHelper.strQueryUpdate.ToString(), e);
                return false;
            }
            return true;
        }


        /* 전체 메서드 초기화 */
        private string[] MakeSchemaArray(string schema)
        {
            // Turns comma-separated column definitions into names. Line breaks and tabs are
            // flattened, space runs squeezed, and the first word of each item kept, with ID and
            // SUID prepended. "NAME TEXT(50),\r\n PHOTO MEMO" gives ID, SUID, NAME, PHOTO.
            if (schema == null) { return null; }
            string[] resultArray = null;
            char[] delimiter = { ',' };
            // 2010.01.24 xml 편집시 엔터로 시작하는게 있을 수 있으므로 \r\n 을 없애줌.
            schema = schema.Replace(",\r\n", ",");
            schema = schema.Replace(", \r\n", ",");
            schema = schema.Replace(",\r\r\n", ",");
            schema = schema.Replace(", \r\r\n", ",");
            schema = schema.Replace(",\t\r\n", ",");
            schema = schema.Replace(", \t\r\n", ",");
            schema = schema.Replace("\t", " ");
            schema = schema.Replace(", ", ",");
            schema = schema.Replace("\r", null);
            schema = schema.Replace("\n", null);

            schema = schema.TrimStart(' ');
            string findspace = " ";
            // Collapses runs of spaces, so splitting an item on a space puts the column name
            // first.
            for (int i = 0; i < 20; i++)
            {
                schema = schema.Replace(findspace, " ");
                findspace += " ";
            }

            string[] columns = schema.Split(delimiter);
            resultArray = new string[columns.Length + 2]; // ID SUID 2개의 기본 리스트 추가
            int tempCount = 0;
            resultArray.SetValue("ID", tempCount++);
            resultArray.SetValue("SUID", tempCount++);

            foreach (string temp in columns)
            {
                string[] tempArray = temp.Trim().Split(' ');
                resultArray.SetValue(tempArray[0], tempCount++);
            }

            return resultArray;
        }

        /// <summary>
        /// Slot counts per indexed head, used to expand columns: the profile's maximums when a
        /// profile is set, otherwise 10 each. GROUP_ID_ is always 10.
        /// </summary>
        private Dictionary<string, int> GetCount()
        {
            return new Dictionary<string, int>()
            {
                { "NICK_NAME_", _profile != null ? _profile.NicknameMaxCount : 10 }, //스키마상에는 NICKNAME_COUNT
                { "COMPANY_TYPE_", _profile != null ? _profile.OrganizationMaxCount : 10 },
                { "COMPANY_", _profile != null ? _profile.OrganizationMaxCount : 10 },
                { "DEPARTMENT_", _profile != null ? _profile.OrganizationMaxCount : 10 },
                { "COMPANY_POS_", _profile != null ? _profile.OrganizationMaxCount : 10 },
                { "TEL_TYPE_", _profile != null ? _profile.TelNumCnt : 10 },
                { "TEL_NUM_", _profile != null ? _profile.TelNumCnt : 10 },
                { "TEL_DIAL_", _profile != null ? _profile.TelNumCnt : 10 },
                { "EMAIL_TYPE_", _profile != null ? _profile.EmailMaxCnt : 10 },
                { "EMAIL_ADDR_", _profile != null ? _profile.EmailMaxCnt : 10 },
                { "URL_TYPE_", _profile != null ? _profile.UrlMaxCount : 10 },
                { "URL_ADDR_", _profile != null ? _profile.UrlMaxCount : 10 },
                { "ADDR_TYPE_", _profile != null ? _profile.AddressMaxCount : 10 },
                { "ADDR_POBOX_", _profile != null ? _profile.AddressMaxCount : 10 },
                { "ADDR_EXTADDR_", _profile != null ? _profile.AddressMaxCount : 10 },
                { "ADDR_STREET_", _profile != null ? _profile.AddressMaxCount : 10 },
                { "ADDR_LOCALITY_", _profile != null ? _profile.AddressMaxCount : 10 },
                { "ADDR_REGION_", _profile != null ? _profile.AddressMaxCount : 10 },
                { "ADDR_COUNTRY_", _profile != null ? _profile.AddressMaxCount : 10 },
                { "ADDR_POSTALCODE_", _profile != null ? _profile.AddressMaxCount : 10 },
                { "ADDR_NEIGHBOR_", _profile != null ? _profile.AddressMaxCount : 10 },
                { "NOTES_", _profile != null ? _profile.MemoMaxCount : 10 },
                { "MESSENGER_TYPE_", _profile != null ? _profile.ImMaxCnt : 10 },
                { "MESSENGER_ID_", _profile != null ? _profile.ImMaxCnt : 10 },
                { "ANNIVERSARY_TYPE_", _profile != null ? _profile.AnniversaryMaxCount : 10 },
                { "ANNIVERSARY_DATE_", _profile != null ? _profile.AnniversaryMaxCount : 10 },
                { "ANNIVERSARY_LUNAR_", _profile != null ? _profile.AnniversaryMaxCount : 10 },
                { "EVENT_TYPE_", _profile != null ? _profile.EventMaxCount : 10 },
                { "EVENT_DATE_", _profile != null ? _profile.EventMaxCount : 10 },
                { "EVENT_LUNAR_", _profile != null ? _profile.EventMaxCount : 10 },
                { "RELATION_TYPE_", _profile != null ? _profile.RelationMaxCount : 10 },
                { "RELATION_DATA_", _profile != null ? _profile.RelationMaxCount : 10 },
                { "GROUP_ID_", 10 }
            };
        }

        /// <summary>
        /// Parses like the one-argument form. For the PHONEBOOK schema, each indexed head is placed
        /// once, expanded to GetCount's number of slots, and heads missing from GetCount are
        /// dropped. Other schemas keep their columns unchanged.
        /// </summary>
        private string[] MakeSchemaArray(string schema, string strColumn)
        {
            if (schema == null) { return null; }
            string[] resultArray = null;
            char[] delimiter = { ',' };
            // 2010.01.24 xml 편집시 엔터로 시작하는게 있을 수 있으므로 \r\n 을 없애줌.
            schema = schema.Replace(",\r\n", ",");
            schema = schema.Replace(", \r\n", ",");
            schema = schema.Replace(",\r\r\n", ",");
            schema = schema.Replace(", \r\r\n", ",");
            schema = schema.Replace(",\t\r\n", ",");
            schema = schema.Replace(", \t\r\n", ",");
            schema = schema.Replace("\t", " ");
            schema = schema.Replace(", ", ",");
            schema = schema.Replace("\r", null);
            schema = schema.Replace("\n", null);

            schema = schema.TrimStart(' ');
            string findspace = " ";
            for (int i = 0; i < 20; i++)
            {
                schema = schema.Replace(findspace, " ");
                findspace += " ";
            }

            string[] columns = schema.Split(delimiter);
            // A 1024-slot buffer, trimmed to the used length at the end. The expanded list, ID and
            // SUID included, must fit in it, or SetValue throws.
            resultArray = new string[1024]; // ID SUID 2개의 기본 리스트 추가

            int tempCount = 0;
            resultArray.SetValue("ID", tempCount++);
            resultArray.SetValue("SUID", tempCount++);

            if (strColumn == "PhoneBook.schema.PHONEBOOK.createTable")
            {
                Dictionary<string, int> countDic = GetCount();
                List<string> headList = new List<string>();
                foreach (string temp in columns)
                {
                    string[] tempArray = temp.Trim().Split(' ');
                    
                    string name = tempArray[0].Substring((tempArray[0].LastIndexOf("_") == -1) ? 0 : tempArray[0].LastIndexOf("_") + 1);
                    if (char.IsNumber(name[0]))
                    {
                        string head = tempArray[0].Substring(0, tempArray[0].LastIndexOf("_") + 1);
                        // TEL_NUM_0 and TEL_NUM_1 in the schema, with a profile TelNumCnt of 3,
                        // give TEL_NUM_0, TEL_NUM_1 and TEL_NUM_2, placed where TEL_NUM_0 first
                        // appeared.
                        if (headList.Contains(head) == false)
                        {
                            headList.Add(head);

                            if (countDic.ContainsKey(head))
                            {
                                for (int i = 0; i < countDic[head]; i++)
                                {
                                    resultArray.SetValue(head + i.ToString(), tempCount++);
                                }
                            }                           
                        }

                    }
                    else
                    {
                        resultArray.SetValue(tempArray[0], tempCount++);
                    }
                }
            }
            else
            {
                foreach (string temp in columns)
                {
                    string[] tempArray = temp.Trim().Split(' ');
                    resultArray.SetValue(tempArray[0], tempCount++);
                }
            }
            string[] schemaArray = new string[tempCount];
            for (int i = 0; i < tempCount; i++)
            {
                schemaArray[i] = resultArray[i];
            }
            return schemaArray;
        }

        /* Create Group To Column Area */
        public int CreateGroupToMirrorDB(PhoneBookGroupItem item)
        {
            // Builds one insert from the PB_GROUP schema. Every AddField call is tried against
            // every schema column, and exact matching places each value once, provided its column
            // exists.
            int iRecordID = -1;
            if (item == null) { return -1; }
            String schema = _deviceDataProvider.GetModelDBProperty("Phonebook.schema.PB_GROUP.createTable");

            string[] columnArray = MakeSchemaArray(schema);
            QueryHelper queryHelper = new QueryHelper("INSERT INTO PB_GROUP (", ") VALUES (");
            if (IsMemDBEnabled)
            {
                queryHelper.MemDB = true;
            }
            // IMAGE_ICON groups drop their local path, so only PHOTO is stored; the item itself is
            // changed.
            if (item.PhotoType != null)
            {
                if (item.PhotoType == "IMAGE_ICON")
                {
                    item.PhotoLocalPath = null;
                }
            }
            foreach (string tempSchema in columnArray)
            {
                // DisplayGroupName wins over GroupName when it has text; the update method below
                // always uses GroupName.
                if (item.DisplayGroupName != null && item.DisplayGroupName.Length > 0)
                {
                    queryHelper.AddField("NAME", tempSchema, item.DisplayGroupName);
                }
                else
                {
                    queryHelper.AddField("NAME", tempSchema, item.GroupName);
                }

                queryHelper.AddField("ATTRIBUTE", tempSchema, item.Attribute);
                queryHelper.AddField("PHOTO_TYPE", tempSchema, item.PhotoType);
                queryHelper.AddField("PHOTO_LOCAL_PATH", tempSchema, item.PhotoLocalPath);
                queryHelper.AddField("PHOTO", tempSchema, item.Photo);
                queryHelper.AddField("TWOPHONE_MODE", tempSchema, item.TwoPhoneMode);
                queryHelper.AddField("SYNCACCOUNT", tempSchema, item.SyncAccountName);
            }
            queryHelper.strQueryValues.Append(")");

            StringBuilder strQuery = new StringBuilder(queryHelper.strQueryInsert.ToString());
            strQuery.Append(queryHelper.strQueryValues.ToString());

            try
            {
                if (queryHelper.MemDB)
                {
                    // Group writes fetch the PB_GROUP table on every call instead of using _table,
                    // which holds the item table.
                    MemDBTable table = _deviceDataProvider.GetMemDBTable("PB_GROUP");
                    if (table == null) { return iRecordID; }
                    var record = table.NewRecord(0, queryHelper.Fields, queryHelper.Values);
                    table.InsertRecord(record);
                    iRecordID = (int)record.LUID;
                }
                else
                {
                    OleDbCommand cmd = new OleDbCommand(strQuery.ToString(), _dbConnection);
                    cmd.ExecuteNonQuery();

                    cmd = new OleDbCommand("SELECT @@IDENTITY", _dbConnection);
                    OleDbDataReader reader = cmd.ExecuteReader();
                    if (reader.Read())
                    {
                        iRecordID = reader.GetInt32(0);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                // Errors are logged with the exception message, and -1 is returned.
                Log(e.Message + " " + strQuery.ToString());
            }
            return iRecordID;
        }

        /* Update UpdateGroupToMirrorDB */
        public void UpdateGroupToMirrorDB(PhoneBookGroupItem item)
        {
            // Same column walk as the group insert, with no clear pass first, so empty fields keep
            // their stored values.
            String schema = _deviceDataProvider.GetModelDBProperty("Phonebook.schema.PB_GROUP.createTable");
            string[] columnArray = MakeSchemaArray(schema);
            QueryHelper queryHelper = new QueryHelper("Update PB_GROUP set ");
            if (IsMemDBEnabled)
            {
                queryHelper.MemDB = true;
            }
            if (item.PhotoType != null)
            {
                if (item.PhotoType == "IMAGE_ICON")
                {
                    item.PhotoLocalPath = null;
                }
            }
            foreach (string tempSchema in columnArray)
            {
                queryHelper.AddField("NAME", tempSchema, item.GroupName);
                queryHelper.AddField("ATTRIBUTE", tempSchema, item.Attribute);
                queryHelper.AddField("PHOTO_TYPE", tempSchema, item.PhotoType);
                queryHelper.AddField("PHOTO_LOCAL_PATH", tempSchema, item.PhotoLocalPath);
                queryHelper.AddField("PHOTO", tempSchema, item.Photo);
                queryHelper.AddField("TWOPHONE_MODE", tempSchema, item.TwoPhoneMode);
                queryHelper.AddField("SYNCACCOUNT", tempSchema, item.SyncAccountName);
            }
            queryHelper.strQueryUpdate.AppendFormat(" where id = {0}", item.RecordID);
            Log(queryHelper.strQueryUpdate.ToString());

            try
            {
                if (queryHelper.MemDB)
                {
                    MemDBTable table = _deviceDataProvider.GetMemDBTable("PB_GROUP");
                    if (table == null) { return; }
                    var record = table.NewRecord((ulong)item.RecordID, queryHelper.Fields, queryHelper.Values);
                    table.UpdateRecord(record);
                }
                else
                {
                    OleDbCommand cmd = new OleDbCommand(queryHelper.strQueryUpdate.ToString(), _dbConnection);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                Log(null, queryHelper.strQueryUpdate.ToString(), e);
            }
        }

        /// <summary>
        /// Replaces all membership rows: it first deletes every GROUP_MEMBERS row, or the whole
        /// MemDB table, then inserts one row per item. A null or empty list therefore leaves the
        /// table empty.
        /// </summary>
        public void SaveGroupMembers(GroupMatchItems itemList)
        {

            // "Delete * From" is accepted by the Jet SQL dialect; the command is built here but
            // run only on the file path.
            String query = "Delete * From GROUP_MEMBERS";
            Log(query);
            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(query, this._dbConnection);

            if (IsMemDBEnabled)
            {
                MemDBTable table = _deviceDataProvider.GetMemDBTable("GROUP_MEMBERS");
                if (table == null) { return; }
                table.DeleteTable();
            }
            else
            {
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    Log(null, query, e);
                }

            }

            // The clear above has already run at this point, whatever the list holds.
            if( itemList == null || itemList.Count == 0) { return; }

            foreach(GroupMacthItem item in itemList)
            {
                string strSchema = "INSERT INTO GROUP_MEMBERS (PB_ID, GROUP_ID ) VALUES";
                string insertStr = string.Format("({0}, {1})", item.PB_ID, item.GROUP_ID);
                Log(strSchema + insertStr);

                // MirrorDB에 패치하면 저장하고 NPF 게이트웨이를 이용하지 않는다.
                if (IsMemDBEnabled)
                {
                    // The SQL pieces are reused as MemDB input. The field text becomes "PB_ID,
                    // GROUP_ID", and for an item linking contact 12 to group 5 the value text
                    // becomes "12, 5".
                    string field = strSchema.Replace("INSERT INTO GROUP_MEMBERS (", "");
                    field = field.Replace(") VALUES", "");
                    field = field.TrimEnd(' ');

                    string value = insertStr.Replace(") VALUES (", "");
                    value = value.TrimStart('(');
                    value = value.TrimEnd(')');

                    MemDBTable table = _deviceDataProvider.GetMemDBTable("GROUP_MEMBERS");
                    // A missing table or a null record ends the loop early, leaving the remaining
                    // items unwritten.
                    if (table == null) { return; }
                    var record = table.NewRecord(0, field, value, new Dictionary<string, DateTime>());
                    if (record == null) { return; }
                    table.InsertRecord(record);
                    var luid = record.LUID;
                }
                else
                {
                    cmd = new System.Data.OleDb.OleDbCommand(strSchema + insertStr, this._dbConnection);

                    try
                    {
                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception e)
                    {
                        Log(null, strSchema + insertStr, e);
                    }
                }

            }
        }

        /* Create GroupMembers To Mirror KIES */
        public int CreateGroupMembersToMirrorDB(GroupMacthItem item)
        {
            // Same conversion as SaveGroupMembers for one item. On the file path it returns -1
            // even after a successful insert, since no identity is read.
            int iRecordID = -1;
            string strSchema = "INSERT INTO GROUP_MEMBERS (PB_ID, GROUP_ID ) VALUES";
            string insertStr = string.Format("({0}, {1})", item.PB_ID, item.GROUP_ID);
            Log(strSchema + insertStr);

            // MirrorDB에 패치하면 저장하고 NPF 게이트웨이를 이용하지 않는다.
            if (IsMemDBEnabled)
            {
                string field = strSchema.Replace("INSERT INTO GROUP_MEMBERS (", "");
                field = field.Replace(") VALUES", "");
                field = field.TrimEnd(' ');

                string value = insertStr.Replace(") VALUES (", "");
                value = value.TrimStart('(');
                value = value.TrimEnd(')');

                MemDBTable table = _deviceDataProvider.GetMemDBTable("GROUP_MEMBERS");
                if (table == null) { return -1; }
                var record = table.NewRecord(0, field, value, new Dictionary<string, DateTime>());
                if (record == null) { return -1; }
                table.InsertRecord(record);
                iRecordID = (int)record.LUID;
            }
            else
            {
                System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(strSchema + insertStr, this._dbConnection);

                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    Log(null, strSchema + insertStr, e);
                }
            }
            return iRecordID;
        }

        /* Save GroupMemberItem Into Phone */
        public int SaveGroupMemberItemIntoPhoneDB(GroupMacthItem item)
        {
            // Runs on the file path with no MemDB check. Returns the new row's autonumber via
            // @@IDENTITY, or -1 on failure.
            int iRecordID = -1;
            if (item == null) { return -1; }

            String queryStr = "INSERT INTO GROUP_MEMBERS (PB_ID, GROUP_ID ) VALUES";
            String insertStr = string.Format("({0}, {1})", item.PB_ID, item.GROUP_ID);
            Log(queryStr + insertStr);

            OleDbCommand cmd = new OleDbCommand(queryStr + insertStr, _dbConnection);
            try
            {
                cmd.ExecuteNonQuery();

                cmd = new OleDbCommand("SELECT @@IDENTITY", _dbConnection);
                OleDbDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    iRecordID = reader.GetInt32(0);
                }
                reader.Close();
            }
            catch (Exception e)
            {
                Log(null, queryStr + insertStr, e);
            }

            return iRecordID;
        }

        /* Delete GroupMember Item At Phone Mirror Port */
        public void DeleteGroupMemberItemAtPhoneDB(GroupMacthItem item)
        {
            // Deletes by the match row's own id, so the item must carry the id assigned on insert;
            // an id that matches no row deletes nothing.
            String query = "Delete From GROUP_MEMBERS where id = " + item.RecordID;

            OleDbCommand cmd = new OleDbCommand(query, _dbConnection);
            Log(query);
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                Log(null, query, e);
            }
        }

        /// <summary>
        /// Level 3 is passed for every message this class logs.
        /// </summary>
        void Log(string msg)
        {
            OBRARENLogger.Log(msg, 3);
        }

        /// <summary>
        /// Joins message, query and exception message with spaces, skipping null parts. A null msg
        /// adds nothing in front, so the text then starts with a space.
        /// </summary>
        void Log(string msg, string query, Exception e)
        {
            string syncMessage = msg;
            if (query != null)
            {
                syncMessage += " " + query;
            }
            if (e != null)
            {
                syncMessage += " " + e.Message;
            }
            OBRARENLogger.Log(syncMessage, 3);
        }

        /// <summary>
        /// Same quote doubling as QueryHelper's private helper; used here for SUID text that is not
        /// a number.
        /// </summary>
        string MakeInsertableString(string strString)
        {
            if (strString == null) { return null; }
            int index = strString.IndexOf("'");
            if (index == -1)
            {
                return strString;
            }
            string newStr = strString.Replace("'", "''");
            return newStr;
        }

        /// <summary>
        /// Numeric SUIDs stay unquoted so they compare as numbers. Integer style allows surrounding
        /// whitespace and a sign, so " 42 " becomes 42, while "A1" becomes 'A1'.
        /// </summary>
        string MakeSqlNumberLiteral(string value)
        {
            long number;
            if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                return number.ToString(CultureInfo.InvariantCulture);
            }
            return "'" + MakeInsertableString(value) + "'";
        }
    }
}
