/*
 * Reads and writes phonebook, group and group-membership data in a Jet OLE DB (.mdb) mirror
 * database, or in an in-memory table store when the model property "UseMemDB" is "true". OpenDB
 * opens the shared connection and turns the table's create-table schema text into a column list.
 * The write methods walk that list and let the nested QueryHelper turn each matching item property
 * into INSERT or UPDATE text, or into parallel field and value lists for the in-memory store. The
 * read methods turn PB_GROUP, PHONEBOOK and GROUP_MEMBERS rows into item objects, and write JPG
 * photo blobs to a temporary image folder. Every query uses the same OleDbConnection, and the read
 * queries pass CommandBehavior.CloseConnection, so closing one of their readers also closes the
 * connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;

using CalleVex.Common;

using CalleVex.Common.Data;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    /// <summary>
    /// Owns one OleDbConnection, which it never replaces, along with the device connection and the
    /// table name. So a handler is bound to one table, and to one mirror file at a time.
    /// </summary>
    public class PhonebookDBHandler
    {
        /// <summary>
        /// Created empty by both constructors. Its connection string is set only by OpenDB or
        /// OpenMDBFormat, so one of them must succeed before any query method is called.
        /// </summary>
        private OleDbConnection _dbConnection;
        /// <summary>
        /// Supplies model DB properties: the create-table schema texts and the "UseMemDB" flag. It
        /// is assigned only by the two-argument constructor, so the methods that read properties
        /// depend on that constructor.
        /// </summary>
        private IDeviceConnection _deviceConnection;
        /// <summary>
        /// Supplies in-memory tables by name. It is used only on the UseMemDB paths and is assigned
        /// only through the DataProvider setter.
        /// </summary>
        private DeviceDataProvider _deviceDataProvider;
        /// <summary>
        /// Compared without regard to case in OpenDB and pasted into the INSERT and UPDATE
        /// statements. A name containing "SIM_" keeps the phonebook item writes on the SQL path
        /// even when UseMemDB is "true".
        /// </summary>
        private string _tableName;
        /// <summary>
        /// Column names parsed from the schema text, with "ID" and "SUID" first.
        /// SetPhonebookItemToQueryHelper walks this array, so phonebook item writes need an OpenDB
        /// call that recognised the table name. Otherwise the array stays null.
        /// </summary>
        private string[] _columnArray;
        /// <summary>
        /// Write-only: nothing in this class reads the provider back out. It must be set before any
        /// UseMemDB write reaches GetMemDBTable.
        /// </summary>
        public DeviceDataProvider DataProvider
        {
            set { _deviceDataProvider = value; }
        }

        /// <summary>
        /// JPG blobs from the XPHOTO_TEMP column are written here with File.Create. Only the
        /// parameterless constructor creates this folder; the two-argument constructor does not.
        /// </summary>
        private string _tempImageFolder = Environment.GetFolderPath(Environment.SpecialFolder.Templates) + PimsEnvironment._addedPath;

        /// <summary>
        /// Prepares the application data folder and the temp image folder. It leaves the device
        /// connection and the table name null, so OpenDB and the write methods cannot use a handler
        /// built this way.
        /// </summary>
        public PhonebookDBHandler()
        {
            checkDefaultFolderandFiles();
            this._dbConnection = new OleDbConnection();

            if (!Directory.Exists(_tempImageFolder))
            {
                Directory.CreateDirectory(_tempImageFolder);
            }
        }

        /// <summary>
        /// The constructor used for table work. The table name chosen here decides which schema
        /// property OpenDB loads and which table the item writes target.
        /// </summary>
        public PhonebookDBHandler(IDeviceConnection connection, string tableName)
        {
            checkDefaultFolderandFiles();
            this._deviceConnection = connection;
            this._dbConnection = new OleDbConnection();
            this._tableName = tableName;
        }

        #region <<<<<< DB OPEN CLOSE CALL METHOD >>>>>> 

        /// <summary>
        /// Creates the PimsEnvironment application data path if it is missing.
        /// Directory.CreateDirectory also creates any missing parent folders, and does nothing when
        /// the folder already exists.
        /// </summary>
        public void checkDefaultFolderandFiles()
        {
            /* 폴더 체크 */
            String strPath = PimsEnvironment._appDataPath;
            if (Directory.Exists(strPath) == false)
            {
                Directory.CreateDirectory(strPath);
            }
        }

        /// <summary>
        /// DB파일을 오픈하여 하나의 핸들을 유지하되 핸들의 cursor를 이동시킨다.
        /// </summary>
        /// <param name="filePath">mirror.mdb파일의 경로</param>
        public void OpenDB(string filePath)
        {
            // Opening and schema loading share one try. A missing file, a connection that is
            // already open, or a failing property lookup is logged and swallowed, so the caller
            // gets no failure signal and _columnArray keeps its previous value.
            try
            {
                // The file path is concatenated into the connection string as given, with the Jet
                // 4.0 provider.
                this._dbConnection.ConnectionString =
                "Provider=Microsoft.Jet.OLEDB.4.0; "
                            + "Data Source=" + filePath;
                // OleDbConnection.Open throws if the connection is not closed, so reopening
                // requires CloseDB (or a reader closing it) first.
                this._dbConnection.Open();

                string strSchema;
                // Each of the three accepted names maps to its own schema property key. For
                // example, "sim_phonebook" matches the second branch because of ToUpper.
                if (_tableName.ToUpper() == "PHONEBOOK")
                {
                    strSchema = _deviceConnection.GetModelDBProperty("PhoneBook.schema.PHONEBOOK.createTable");
                }
                else if (_tableName.ToUpper() == "SIM_PHONEBOOK")
                {
                    strSchema = _deviceConnection.GetModelDBProperty("SIM.schema.SIM_PHONEBOOK.createTable");
                }
                else if (_tableName.ToUpper() == "SIM_PHONEBOOK2")
                {
                    strSchema = _deviceConnection.GetModelDBProperty("SIM2.schema.SIM_PHONEBOOK2.createTable");
                }
                else
                {
                    // Any other table name returns with the connection open but without a column
                    // list, so only reads and group methods can work afterwards.
                    return;
                }

                this._columnArray = this.MakeSchemaArray(strSchema);
            }
            catch (Exception e)
            {
                // The logged line includes the connection string, so the file path appears in the
                // log.
                this.Log("Device Mirror DB가 없거나 DB핸들의 오류가 발생하였습니다", this._dbConnection.ConnectionString, e);
            }
        }

        /// <summary>
        /// Opens the file without loading any schema, and reports failure through its return value
        /// instead of only logging. Phonebook item writes still need OpenDB, because only OpenDB
        /// fills _columnArray.
        /// </summary>
        public bool OpenMDBFormat(string filePath)
        {
            try
            {
                this._dbConnection.ConnectionString =
                    "Provider=Microsoft.Jet.OLEDB.4.0; "
                    + "Data Source=" + filePath;
                this._dbConnection.Open();
            }
            catch (Exception e)
            {
                this.Log("Guest DB가 없거나 DB핸들의 오류가 발생하였습니다", this._dbConnection.ConnectionString, e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// DB핸들을 닫아줍니다 open으로 열었다면 반드시 close를 해준다.
        /// </summary>
        public void CloseDB()
        {
            // 닫힌 상태가 아닐 때 닫기
            if (ConnectionState.Closed != this._dbConnection.State)
            {
                // The state check lets CloseDB be called after a CloseConnection reader has
                // already closed the shared connection.
                this._dbConnection.Close();
            }
        }
        #endregion

        #region <<<<<< READ MIRROR DB >>>>>> 

        /// <summary>
        /// 그룹의 목록을 읽어온다
        /// </summary>
        /// <param name="refGroupList">결과를 리턴할 ArrayList</param>
        /// <returns>성공 여부를 리턴한다.</returns>
        public bool readGroupData(ref PhoneBookGroupItems refGroupList)
        {
            // The list is cleared before the query. On a failure partway through, it keeps the
            // rows read so far while the method returns false.
            refGroupList.Clear();
            // SELECT * means the columns are taken by name below. A missing column throws, and the
            // method returns false.
            string strQuery = "SELECT * FROM PB_GROUP";//필요가 있다면 SELECT 절을 수정
            OleDbCommand myCommand = new OleDbCommand(strQuery, this._dbConnection);
            OleDbDataReader myReader = null;
            try
            {
                // CommandBehavior.CloseConnection ties the shared connection's lifetime to this
                // reader's Close.
                myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
                while (myReader.Read())
                {
                    PhoneBookGroupItem groupItems = new PhoneBookGroupItem();
                    // A DBNull becomes "" through ToString, which Int32.Parse rejects. One bad
                    // XID_CONVEY value therefore ends the whole read with false.
                    groupItems.RecordID = Int32.Parse(myReader["XID_CONVEY"].ToString());
                    groupItems.GroupName = myReader["NAME"].ToString();
                    groupItems.PhotoType = myReader["PHOTO_TYPE"].ToString();
                    groupItems.Photo = myReader["PHOTO"].ToString();
                    groupItems.PhotoLocalPath = myReader["PHOTO_LOCAL_PATH"].ToString();
                    refGroupList.Add(groupItems);
                }
            } //end try
            catch (Exception e)
            {
                this.Log("NPF의 Group Data를 읽는중 DB핸들의 오류가 발생하였습니다", strQuery, e);
                return false;
            }
            return true;
        }//end readGroupData

        /// <summary>
        /// Builds one PhonebookItem per PHONEBOOK row. Fixed columns are read by name. Optional
        /// columns (telephone slots, SPEECH_RECOGNITION, TWOPHONE_MODE) are read only when
        /// SearchPresentColums finds them in the reader's schema table.
        /// </summary>
        public bool readMemberData(ref PhonebookItems refDataList)
        {
            refDataList.Clear();
            string strQuery = "SELECT * FROM PHONEBOOK";//필요가 있다면 SELECT 절을 수정
            OleDbCommand myCommand = new OleDbCommand(strQuery, this._dbConnection);
            OleDbDataReader myReader = null;
            try
            {
                myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
                while (myReader.Read())
                {
                    // GetSchemaTable returns one row per result column. SearchPresentColums
                    // matches a name against the first value of each row to test whether an
                    // optional column exists.
                    DataTable schematable = myReader.GetSchemaTable();

                    string strFieldvalue;

                    PhonebookItem item = new PhonebookItem();
                    //UNIQUE 필드
                    item.RecordID = Int32.Parse(myReader["XID_CONVEY"].ToString());
                    //이름
                    item.FirstName = myReader["FIRST_NAME"].ToString();
                    // Each name column is copied as text, and a DBNull becomes "".
                    item.LastName = myReader["LAST_NAME"].ToString();
                    item.DisplayName = myReader["DISPLAY_NAME"].ToString();
                    item.NickName = myReader["NICK_NAME"].ToString();
                    item.ReadingFirstName = myReader["READING_FIRST_NAME"].ToString();
                    item.ReadingLastName = myReader["READING_LAST_NAME"].ToString();

                    // If FIRST_NAME is empty and DISPLAY_NAME is "Alex", then FirstName becomes
                    // "Alex". A non-empty FIRST_NAME is kept.
                    if (item.FirstName.Length == 0) item.FirstName = item.DisplayName;
                    //이름//호칭, 부서
                    item.JobTitle = myReader["JOBTITLE"].ToString();
                    item.CompanyName = myReader["COMPANY"].ToString();

                    // 이하 전화번호는 함수를 통해서 처리한다. 그 이유는 이하의 필드가 계속 늘어나느 경우를 대비항 재활용성
                    // 회사와 검색시 문제가 된다면 별도의 예외 처리가 필요할 수도 있다.
                    for (int i = 0; i < item.TelNum.Length; i++)
                    {
                        // One call per TelNum slot. A slot whose TEL_NUM_n column is absent from
                        // the schema is left at its defaults.
                        this.SetNthTelNumberInfoFromData(schematable, item, myReader, i);
                    }

                    //이하 이메일, URL, 주소는 loop를 돌려야 한다.
                    // 이메일
                    item.Email[0].Value = myReader["EMAIL_ADDR_0"].ToString();
                    // Email slots 0 to 9 follow one pattern. The address is always copied, but the
                    // type column is parsed only when the address is non-empty, and an empty type
                    // text leaves the slot's default type.
                    if (item.Email[0].Value != null && item.Email[0].Value.Length > 0)
                    {
                        strFieldvalue = myReader["EMAIL_TYPE_0"].ToString();
                        if (strFieldvalue.Length > 0) item.Email[0].Type = NormalData.GetNormalType(strFieldvalue);
                    }

                    item.Email[1].Value = myReader["EMAIL_ADDR_1"].ToString();
                    if (item.Email[1].Value != null && item.Email[1].Value.Length > 0)
                    {
                        strFieldvalue = myReader["EMAIL_TYPE_1"].ToString();
                        if (strFieldvalue.Length > 0) item.Email[1].Type = (NormalData.TYPE)NormalData.GetNormalType(strFieldvalue);
                    }
                    item.Email[2].Value = myReader["EMAIL_ADDR_2"].ToString();
                    if (item.Email[2].Value != null && item.Email[2].Value.Length > 0)
                    {
                        strFieldvalue = myReader["EMAIL_TYPE_2"].ToString();
                        if (strFieldvalue.Length > 0) item.Email[2].Type = (NormalData.TYPE)NormalData.GetNormalType(strFieldvalue);
                    }
                    item.Email[3].Value = myReader["EMAIL_ADDR_3"].ToString();
                    if (item.Email[3].Value != null && item.Email[3].Value.Length > 0)
                    {
                        strFieldvalue = myReader["EMAIL_TYPE_3"].ToString();
                        if (strFieldvalue.Length > 0) item.Email[3].Type = (NormalData.TYPE)NormalData.GetNormalType(strFieldvalue);
                    }
                    item.Email[4].Value = myReader["EMAIL_ADDR_4"].ToString();
                    if (item.Email[4].Value != null && item.Email[4].Value.Length > 0)
                    {
                        strFieldvalue = myReader["EMAIL_TYPE_4"].ToString();
                        if (strFieldvalue.Length > 0) item.Email[4].Type = (NormalData.TYPE)NormalData.GetNormalType(strFieldvalue);
                    }
                    item.Email[5].Value = myReader["EMAIL_ADDR_5"].ToString();
                    if (item.Email[5].Value != null && item.Email[5].Value.Length > 0)
                    {
                        strFieldvalue = myReader["EMAIL_TYPE_5"].ToString();
                        if (strFieldvalue.Length > 0) item.Email[5].Type = (NormalData.TYPE)NormalData.GetNormalType(strFieldvalue);
                    }
                    item.Email[6].Value = myReader["EMAIL_ADDR_6"].ToString();
                    if (item.Email[6].Value != null && item.Email[6].Value.Length > 0)
                    {
                        strFieldvalue = myReader["EMAIL_TYPE_6"].ToString();
                        if (strFieldvalue.Length > 0) item.Email[6].Type = (NormalData.TYPE)NormalData.GetNormalType(strFieldvalue);
                    }
                    item.Email[7].Value = myReader["EMAIL_ADDR_7"].ToString();
                    if (item.Email[7].Value != null && item.Email[7].Value.Length > 0)
                    {
                        strFieldvalue = myReader["EMAIL_TYPE_7"].ToString();
                        if (strFieldvalue.Length > 0) item.Email[7].Type = (NormalData.TYPE)NormalData.GetNormalType(strFieldvalue);
                    }
                    item.Email[8].Value = myReader["EMAIL_ADDR_8"].ToString();
                    if (item.Email[8].Value != null && item.Email[8].Value.Length > 0)
                    {
                        strFieldvalue = myReader["EMAIL_TYPE_8"].ToString();
                        if (strFieldvalue.Length > 0) item.Email[8].Type = (NormalData.TYPE)NormalData.GetNormalType(strFieldvalue);
                    }
                    item.Email[9].Value = myReader["EMAIL_ADDR_9"].ToString();
                    if (item.Email[9].Value != null && item.Email[9].Value.Length > 0)
                    {
                        strFieldvalue = myReader["EMAIL_TYPE_9"].ToString();
                        if (strFieldvalue.Length > 0) item.Email[9].Type = (NormalData.TYPE)NormalData.GetNormalType(strFieldvalue);
                    }

                    // URL slots 0 to 9 follow the same address-then-type pattern as email, using
                    // the URL_ADDR_n and URL_TYPE_n columns.
                    item.Url[0].Value = myReader["URL_ADDR_0"].ToString();
                    if (item.Url[0].Value != null && item.Url[0].Value.Length > 0)
                    {
                        strFieldvalue = myReader["URL_TYPE_0"].ToString();
                        if (strFieldvalue.Length > 0) item.Url[0].Type = (NormalData.TYPE)NormalData.GetNormalType(strFieldvalue);
                    }
                    item.Url[1].Value = myReader["URL_ADDR_1"].ToString();
                    if (item.Url[1].Value != null && item.Url[1].Value.Length > 0)
                    {
                        strFieldvalue = myReader["URL_TYPE_1"].ToString();
                        if (strFieldvalue.Length > 0) item.Url[1].Type = (NormalData.TYPE)NormalData.GetNormalType(strFieldvalue);
                    }
                    item.Url[2].Value = myReader["URL_ADDR_2"].ToString();
                    if (item.Url[2].Value != null && item.Url[2].Value.Length > 0)
                    {
                        strFieldvalue = myReader["URL_TYPE_2"].ToString();
                        if (strFieldvalue.Length > 0) item.Url[2].Type = (NormalData.TYPE)NormalData.GetNormalType(strFieldvalue);
                    }
                    item.Url[3].Value = myReader["URL_ADDR_3"].ToString();
                    if (item.Url[3].Value != null && item.Url[3].Value.Length > 0)
                    {
                        strFieldvalue = myReader["URL_TYPE_3"].ToString();
                        if (strFieldvalue.Length > 0) item.Url[3].Type = (NormalData.TYPE)NormalData.GetNormalType(strFieldvalue);
                    }
                    item.Url[4].Value = myReader["URL_ADDR_4"].ToString();
                    if (item.Url[4].Value != null && item.Url[4].Value.Length > 0)
                    {
                        strFieldvalue = myReader["URL_TYPE_4"].ToString();
                        if (strFieldvalue.Length > 0) item.Url[4].Type = (NormalData.TYPE)NormalData.GetNormalType(strFieldvalue);
                    }
                    item.Url[5].Value = myReader["URL_ADDR_5"].ToString();
                    if (item.Url[5].Value != null && item.Url[5].Value.Length > 0)
                    {
                        strFieldvalue = myReader["URL_TYPE_5"].ToString();
                        if (strFieldvalue.Length > 0) item.Url[5].Type = (NormalData.TYPE)NormalData.GetNormalType(strFieldvalue);
                    }
                    item.Url[6].Value = myReader["URL_ADDR_6"].ToString();
                    if (item.Url[6].Value != null && item.Url[6].Value.Length > 0)
                    {
                        strFieldvalue = myReader["URL_TYPE_6"].ToString();
                        if (strFieldvalue.Length > 0) item.Url[6].Type = (NormalData.TYPE)NormalData.GetNormalType(strFieldvalue);
                    }
                    item.Url[7].Value = myReader["URL_ADDR_7"].ToString();
                    if (item.Url[7].Value != null && item.Url[7].Value.Length > 0)
                    {
                        strFieldvalue = myReader["URL_TYPE_7"].ToString();
                        if (strFieldvalue.Length > 0) item.Url[7].Type = (NormalData.TYPE)NormalData.GetNormalType(strFieldvalue);
                    }
                    item.Url[8].Value = myReader["URL_ADDR_8"].ToString();
                    if (item.Url[8].Value != null && item.Url[8].Value.Length > 0)
                    {
                        strFieldvalue = myReader["URL_TYPE_8"].ToString();
                        if (strFieldvalue.Length > 0) item.Url[8].Type = (NormalData.TYPE)NormalData.GetNormalType(strFieldvalue);
                    }
                    item.Url[9].Value = myReader["URL_ADDR_9"].ToString();
                    if (item.Url[9].Value != null && item.Url[9].Value.Length > 0)
                    {
                        strFieldvalue = myReader["URL_TYPE_9"].ToString();
                        if (strFieldvalue.Length > 0) item.Url[9].Type = (NormalData.TYPE)NormalData.GetNormalType(strFieldvalue);
                    }

                    item.Url[0].Value = myReader["URL_ADDR_0"].ToString();
                    if (item.Url[0].Value != null && item.Url[0].Value.Length > 0)
                    {
                        strFieldvalue = myReader["URL_TYPE_0"].ToString();
                        if (strFieldvalue.Length > 0) item.Url[0].Type = (NormalData.TYPE)NormalData.GetNormalType(strFieldvalue);
                    }

                    // 주소
                    strFieldvalue = myReader["ADDR_TYPE_0"].ToString();
                    // Only address slots 0 and 1 are read. Their type is parsed only when
                    // non-empty, and the remaining parts are copied as text even when empty.
                    if (strFieldvalue.Length > 0) item.Address[0].AddrType = (NormalData.TYPE)NormalData.GetNormalType(strFieldvalue);
                    item.Address[0].AddrExt = myReader["ADDR_EXTADDR_0"].ToString();
                    item.Address[0].AddrPobox = myReader["ADDR_POBOX_0"].ToString();
                    item.Address[0].AddrStreet = myReader["ADDR_STREET_0"].ToString();
                    item.Address[0].AddrLocality = myReader["ADDR_LOCALITY_0"].ToString();
                    item.Address[0].AddrRegion = myReader["ADDR_REGION_0"].ToString();
                    item.Address[0].AddrCountry = myReader["ADDR_COUNTRY_0"].ToString();
                    item.Address[0].AddrPostalCode = myReader["ADDR_POSTALCODE_0"].ToString();

                    strFieldvalue = myReader["ADDR_TYPE_1"].ToString();
                    if (strFieldvalue.Length > 0) item.Address[1].AddrType = (NormalData.TYPE)NormalData.GetNormalType(strFieldvalue);
                    item.Address[1].AddrExt = myReader["ADDR_EXTADDR_1"].ToString();
                    item.Address[1].AddrPobox = myReader["ADDR_POBOX_1"].ToString();
                    item.Address[1].AddrStreet = myReader["ADDR_STREET_1"].ToString();
                    item.Address[1].AddrLocality = myReader["ADDR_LOCALITY_1"].ToString();
                    item.Address[1].AddrRegion = myReader["ADDR_REGION_1"].ToString();
                    item.Address[1].AddrCountry = myReader["ADDR_COUNTRY_1"].ToString();
                    item.Address[1].AddrPostalCode = myReader["ADDR_POSTALCODE_1"].ToString();

                    // 생일
                    strFieldvalue = myReader["BIRTHDAY"].ToString();
                    // An empty BIRTHDAY leaves Birthday and BirthdayType untouched. Otherwise
                    // DateTime.Parse reads the text under the current culture, and a DBNull
                    // BIRTHDAY_LUNAR gives type 0.
                    if (strFieldvalue != "")
                    {
                        item.Birthday = DateTime.Parse(strFieldvalue);
                        // The DBNull test is made on the raw value, because ToString would turn
                        // DBNull into "" and int.Parse would throw on it.
                        if (myReader["BIRTHDAY_LUNAR"] == System.DBNull.Value)
                            item.BirthdayType = 0;
                        else
                            item.BirthdayType = int.Parse(myReader["BIRTHDAY_LUNAR"].ToString());
                    }

                    // 기념일
                    strFieldvalue = myReader["ANNIVERSARY_DATE_0"].ToString();
                    // Only anniversary slot 0 is read, with the same empty-text and DBNull rules
                    // as the birthday.
                    if (strFieldvalue != "")
                    {
                        item.Anniversary = DateTime.Parse(strFieldvalue);
                        if (myReader["ANNIVERSARY_LUNAR_0"] == System.DBNull.Value)
                            item.AnniversaryType = 0;
                        else
                            item.AnniversaryType = int.Parse(myReader["ANNIVERSARY_LUNAR_0"].ToString());

                    }
                    // 혈액형
                    strFieldvalue = myReader["BLOOD_TYPE"].ToString();
                    // Trim removes padding around the stored blood type text. The write side keeps
                    // only "A", "B", "AB" or "O".
                    item.BloodType = strFieldvalue.Trim();

                    item.Hobby = myReader["HOBBY"].ToString();

                    // 프로필사진
                    item.Photo_Type = myReader["PHOTO_TYPE"].ToString();
                    // ThumbNailPath starts as the stored local path. It is replaced below when a
                    // JPG blob is written out.
                    item.ThumbNailPath = myReader["PHOTO_LOCAL_PATH"].ToString();
                    item.Photo = myReader["PHOTO"].ToString();
                    // Only the Photo_Image type has its blob copied to disk. Other types keep the
                    // three text fields as read.
                    if (item.Photo_Type == PhonebookItem.Photo_Image)
                    {
                        //mdb에서 읽어온 photo
                        string strTemImagSourcePath = this._tempImageFolder + "\\" + this.ExtractFileName(false, item.ThumbNailPath);
                        // The temp file name is the last backslash-separated segment of the stored
                        // path. For example, "C:\\pics\\me.jpg" becomes "me.jpg" inside
                        // _tempImageFolder.
                        FileStream fs = null;
                        object binary = myReader["XPHOTO_TEMP"];

                        // ExtractExtension takes the text after the first dot. So "me.jpg" gives
                        // "jpg", but "my.photo.jpg" gives "photo.jpg" and goes to the None branch.
                        if (this.ExtractExtension(this.ExtractFileName(false, item.ThumbNailPath)).ToLower() == "jpg")
                        {
                            // If XPHOTO_TEMP is DBNull, the as-cast yields null and the Write call
                            // throws, which ends the whole read with false.
                            byte[] photoSource = binary as byte[];
                            //만약 같은 파일명을 가진 이미지가 존재하면 파일명 뒤에(Index)를 붙여서 handling한다.
                            if (!File.Exists(strTemImagSourcePath))
                            {
                                // When the file name is still free, the blob is written under that
                                // exact name and ThumbNailPath points at it.
                                item.ThumbNailPath = strTemImagSourcePath;

                                fs = File.Create(strTemImagSourcePath);
                                fs.Write(photoSource, 0, photoSource.Length);
                                fs.Close();
                            }
                            else
                            {
                                // On a name clash, an index is appended. If "me.jpg" exists,
                                // "me(0).jpg" is tried, then "me(1).jpg", and so on; the first
                                // free name receives the blob.
                                int iFileIndex = 0;
                                while (true)
                                {
                                    // Path.ChangeExtension with null strips the extension, so the
                                    // index lands before ".jpg".
                                    strFieldvalue = Path.ChangeExtension(strTemImagSourcePath, null) + "(" + iFileIndex + ")" + Path.GetExtension(strTemImagSourcePath);
                                    if (File.Exists(strFieldvalue) == false)
                                    {
                                        item.ThumbNailPath = strFieldvalue;

                                        fs = File.Create(strFieldvalue);
                                        fs.Write(photoSource, 0, photoSource.Length);
                                        fs.Close();
                                        break;
                                    }
                                    iFileIndex++;
                                }
                            }
                        }
                        else
                        {
                            // A non-JPG photo is downgraded to no photo, and its path is cleared
                            // so that nothing points at a file that was never written.
                            item.Photo_Type = PhonebookItem.Photo_None;//Jpg가 아니면 None으로 처리
                            item.ThumbNailPath = null;
                        }


                    }

                    //메모
                    item.Memo = myReader["NOTES"].ToString();

                    //음성인식 off/on
                    if (this.SearchPresentColums(schematable, "SPEECH_RECOGNITION"))
                    {
                        // SPEECH_RECOGNITION "0" gives false, any other non-empty text gives true,
                        // and empty text leaves the item's default.
                        strFieldvalue = myReader["SPEECH_RECOGNITION"].ToString();
                        if (strFieldvalue != "")
                        {
                            if (strFieldvalue == "0")
                            {
                                item.VoiceRecognition = false;
                            }
                            else
                            {
                                item.VoiceRecognition = true;
                            }
                        }
                    }

                    // two phone mode 데이터를 읽어와서 두줄 표시
                    if (this.SearchPresentColums(schematable, "TWOPHONE_MODE"))
                    {
                        // TWOPHONE_MODE is copied as raw text only when it is non-empty.
                        strFieldvalue = myReader["TWOPHONE_MODE"].ToString();

                        if (strFieldvalue != "")
                        {
                            item.TwophoneMode = strFieldvalue;
                        }
                    }

                    refDataList.Add(item);
                } //end while
            } //end try
            catch (Exception e)
            {
                this.Log("NPF의 Memeber Data를 읽는중 DB핸들의 오류가 발생하였습니다", strQuery, e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies telephone slot nTh from the current row and returns whether its TEL_NUM_n column
        /// exists. TEL_TYPE_n and TEL_DIAL_n are read without their own presence check, so they
        /// must exist whenever TEL_NUM_n does.
        /// </summary>
        private bool SetNthTelNumberInfoFromData(DataTable schematable, PhonebookItem item,
                                                OleDbDataReader myDataReader, int nTh)
        {
            // For nTh = 3 the columns are TEL_NUM_3, TEL_TYPE_3 and TEL_DIAL_3.
            string strColumnNumber = "TEL_NUM_" + nTh.ToString();
            string strColumnType = "TEL_TYPE_" + nTh.ToString();
            string strColumnDial = "TEL_DIAL_" + nTh.ToString();

            if (this.SearchPresentColums(schematable, strColumnNumber))
            {
                item.TelNum[nTh].TelNum = myDataReader[strColumnNumber].ToString();

                string strType = myDataReader[strColumnType].ToString();
                if (strType.Length > 0)
                {
                    // When the text maps to TYPEOTHER, the original text is kept in TypeString so
                    // that a custom label survives.
                    item.TelNum[nTh].TelType = (TelNumbers.TEL_TYPE)TelNumbers.GetTelType(strType);

                    if (item.TelNum[nTh].TelType == TelNumbers.TEL_TYPE.TYPEOTHER)
                        item.TelNum[nTh].TypeString = strType;
                }


                // KeyNumber is overwritten for every present slot. If slots 0 and 1 exist, it ends
                // up holding TEL_NUM_1, even when that value is empty.
                item.KeyNumber = myDataReader[strColumnNumber].ToString();

                strType = myDataReader[strColumnDial].ToString();
                if (strType.Length > 0)
                {
                    // A non-empty TEL_DIAL_n must be an integer. Any other text throws and ends
                    // the member read with false.
                    item.TelNum[nTh].TelShortCut = Int32.Parse(strType);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Linear, case-sensitive scan of the schema table's first column. A null or empty table
        /// gives false, so all optional columns are then treated as absent.
        /// </summary>
        private bool SearchPresentColums(DataTable datatable, string columnName)
        {
            if (null == datatable || null == datatable.Rows || 0 == datatable.Rows.Count)
            {
                return false;
            }
            foreach (DataRow row in datatable.Rows)
            {
                if (columnName == row.ItemArray[0].ToString())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the list from GROUP_MEMBERS, with each row giving one phonebook-ID and group-ID
        /// pair. It clears first and returns false on any parse or query error.
        /// </summary>
        public bool readMatchData(ref GroupMatchItems refMatchList)
        {
            refMatchList.Clear();
            string strQuery = "SELECT * FROM GROUP_MEMBERS";//필요가 있다면 SELECT 절을 수정
            OleDbCommand myCommand = new OleDbCommand(strQuery, this._dbConnection);
            OleDbDataReader myReader = null;
            try
            {
                myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
                while (myReader.Read())
                {
                    GroupMacthItem matchItems = new GroupMacthItem();
                    // Both IDs must parse as integers. A DBNull or non-numeric value aborts the
                    // read.
                    matchItems.PB_ID = Int32.Parse(myReader["PB_ID"].ToString());
                    matchItems.GROUP_ID = Int32.Parse(myReader["GROUP_ID"].ToString());
                    refMatchList.Add(matchItems);
                }
            } //end try
            catch (Exception e)
            {
                this.Log("NPF의 Match Data를 읽는중 DB핸들의 오류가 발생하였습니다", strQuery, e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Re-reads the row with the item's RecordID and writes its XPHOTO_TEMP blob to the temp
        /// folder. It returns the same item with an updated path, or null for a null item or any
        /// error. If no row matches, the item comes back unchanged.
        /// </summary>
        public PhonebookItem UpdataPhonebookItemPhoto(PhonebookItem item)
        {
            if (null == item) return null;

            // RecordID is an integer concatenated into the WHERE clause.
            string strQuery = "SELECT * FROM PHONEBOOK WHERE ID = " + item.RecordID;//필요가 있다면 SELECT 절을 수정
            this.Log(strQuery);

            OleDbCommand myCommand = new OleDbCommand(strQuery, this._dbConnection);
            OleDbDataReader myReader = null;
            try
            {
                myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);
                // The target file name comes from the item's current ThumbNailPath and is computed
                // once. A null path throws here, which the catch turns into a null result.
                string strTemImagSourcePath = this._tempImageFolder + "\\" + this.ExtractFileName(false, item.ThumbNailPath);
                FileStream fs = null;
                while (myReader.Read())
                {
                    string strNewPath = "";

                    object binary = myReader["XPHOTO_TEMP"];
                    //외부에서 변조한 파일의 사진정보 추가(이미지 컬럼은 파일확장자를 오버라이드한다(특히 JPG))
                    if (this.ExtractExtension(this.ExtractFileName(false, item.ThumbNailPath)).ToLower() == "jpg")
                    {
                        //이미지가 JPG일 경우 파일로 떨구기 PB_THUMNAIL_DIR              
                        byte[] photoSource = binary as byte[];
                        //만약 같은 파일명을 가진 이미지가 존재하면 파일명 뒤에(Index)를 붙여서 handling한다.
                        if (!File.Exists(strTemImagSourcePath))
                        {
                            // As in readMemberData, a free name is used directly and a taken one
                            // gets "(0)", "(1)" and so on appended.
                            item.ThumbNailPath = strTemImagSourcePath;

                            fs = File.Create(strTemImagSourcePath);
                            fs.Write(photoSource, 0, photoSource.Length);
                            fs.Close();

                        }
                        else
                        {
                            int iFileIndex = 0;
                            while (true)
                            {
                                // The same numbering scheme as in the member read: "me.jpg" taken
                                // means "me(0).jpg" is tried next.
                                strNewPath = Path.ChangeExtension(strTemImagSourcePath, null) + "(" + iFileIndex + ")" + Path.GetExtension(strTemImagSourcePath);
                                if (File.Exists(strNewPath) == false)
                                {
                                    item.ThumbNailPath = strNewPath;

                                    fs = File.Create(strNewPath);
                                    fs.Write(photoSource, 0, photoSource.Length);
                                    fs.Close();
                                    break;
                                }
                                iFileIndex++;
                            }
                        }
                    }
                    else
                    {
                        // The extension test uses the item's path and not the row's data, so a
                        // non-JPG path clears the photo even when the row holds a blob.
                        item.Photo_Type = "NONE";//Jpg가 아니면 None으로 처리
                        item.ThumbNailPath = null;
                    }
                }
            } //end try
            catch (Exception e)
            {
                this.Log(null, strQuery, e);
                return null;
            }

            return item;
        }

        private string ExtractExtension(string fileName)
        {
            // For "a.jpg" this returns "jpg", for "a.b.jpg" it returns "b.jpg", and for a name
            // without a dot it returns "".
            int idx = fileName.IndexOf(".");
            if (idx == -1) return "";
            string strReturn = fileName.Substring(idx + 1, fileName.Length - idx - 1);
            return strReturn;
        }

        /// <summary>
        /// With option true the split is on '/', otherwise on '\\'. With no separator, LastIndexOf
        /// gives -1 and Substring(0) returns the whole string, while a null path throws.
        /// </summary>
        private string ExtractFileName(bool option, string filePath)
        {
            int idx = 0;
            string result;
            if (option)//url일 경우
            {
                idx = filePath.LastIndexOf("/");
                result = filePath.Substring(idx + 1);
            }
            else//path일 경우
            {
                idx = filePath.LastIndexOf("\\");
                result = filePath.Substring(idx + 1);
            }
            return result;
        }

        #endregion

        #region <<<<<< UPDATE MIRROR DB >>>>>> 
        /// <summary>
        /// Starts the column walk at index 0. That is the normal case for inserts and
        /// single-statement updates.
        /// </summary>
        private void SetPhonebookItemToQueryHelper(PhonebookDBHandler.QueryHelper queryHelper, PhonebookItem phonebookItem)
        {
            SetPhonebookItemToQueryHelper(queryHelper, phonebookItem, 0);
        }

        /// <summary>
        /// Walks _columnArray from startIndex and offers each column name to the property groups in
        /// order. Inside an || chain the first AddField whose name matches wins. The last group
        /// also filters values: only A, B, AB or O for BLOOD_TYPE, PHOTO only for the icon type,
        /// PHOTO_LOCAL_PATH only for the image type, and SPEECH_RECOGNITION as 1 or 0.
        /// </summary>
        private void SetPhonebookItemToQueryHelper(PhonebookDBHandler.QueryHelper queryHelper, PhonebookItem phonebookItem, int startIndex)
        {
            queryHelper._currentFieldsIndex = startIndex;

            // The loop counter lives in the helper, so after a break it still holds the column
            // that was refused. CleanItemToMirrorDB resumes from there.
            for (; queryHelper._currentFieldsIndex < this._columnArray.Length; queryHelper._currentFieldsIndex++)
            {
                // "ID" and "SUID", which MakeSchemaArray puts first, match no group, so they are
                // never written.
                string columnName = this._columnArray[queryHelper._currentFieldsIndex];

                // These names are compared exactly. A column such as NICK_NAME_0 fails here and
                // falls through to the Contains branches below.
                if (//일반 정보
                     queryHelper.AddField("LAST_NAME", columnName, phonebookItem.LastName)
                  || queryHelper.AddField("FIRST_NAME", columnName, phonebookItem.FirstName)
                  || queryHelper.AddField("DISPLAY_NAME", columnName, phonebookItem.DisplayName)
                  || queryHelper.AddField("NICK_NAME", columnName, phonebookItem.NickName)
                  || queryHelper.AddField("READING_LAST_NAME", columnName, phonebookItem.ReadingLastName)
                  || queryHelper.AddField("READING_FIRST_NAME", columnName, phonebookItem.ReadingFirstName)
                  || queryHelper.AddField("READING_MIDDLE_NAME", columnName, phonebookItem.ReadingMiddleName)
                  || queryHelper.AddField("MIDDLE_NAME", columnName, phonebookItem.MiddleName)
                  || queryHelper.AddField("TITLE_NAME", columnName, phonebookItem.TitleName)
                  || queryHelper.AddField("SUFFIX_NAME", columnName, phonebookItem.SuffixName)
                  || queryHelper.AddField("JOBTITLE", columnName, phonebookItem.JobTitle)
                  || queryHelper.AddField("COMPANY", columnName, phonebookItem.CompanyName)
                  || queryHelper.AddField("DEPARTMENT", columnName, phonebookItem.Department)
                  || queryHelper.AddField("ASSISTANT", columnName, phonebookItem.AssistantName)
                  || queryHelper.AddField("ASSISTANT_TEL", columnName, phonebookItem.AsisstantNumber)
                  || queryHelper.AddField("MANAGER", columnName, phonebookItem.Manager)
                  || queryHelper.AddField("OFFICE_LOCATION", columnName, phonebookItem.OfficeLocation)
                  || queryHelper.AddField("GOVTID", columnName, phonebookItem.GovermentID)
                  || queryHelper.AddField("ACCOUNT", columnName, phonebookItem.Account)
                  || queryHelper.AddField("CUSTOMERID", columnName, phonebookItem.CustomerID)
                  || queryHelper.AddField("SPOUSE", columnName, phonebookItem.Spouse)
                  || queryHelper.AddField("CHILDREN", columnName, phonebookItem.Children)
                    )
                {
                }
                /******** 관계 테이블 *************************************************************************/
                else if (columnName.Contains("TEL_"))
                {
                    /* TEL_TYPE_0 ~ TEL_TYPE_14 */
                    if (!queryHelper.AddField("TEL_COUNT", columnName, phonebookItem.GetNumCount()))
                    {
                        // TEL_COUNT is matched exactly first. Any other TEL_ column has its slot
                        // index read from the name, and a column past the item's slot array is
                        // skipped.
                        int index = PhonebookDataHelper.GetIndexFromFieldName(columnName);
                        if (index >= phonebookItem.TelNum.Length) continue;

                        TelNumbers item = phonebookItem.TelNum[index];

                        // Prefixes are matched with Contains, and only indexes below 14 are
                        // written. TEL_NUM_3, for example, takes the TelNum of slot 3.
                        if (14 > index && (queryHelper.AddFieldEx("TEL_TYPE_", columnName, item.GetTypeString(), false, true)
                             || queryHelper.AddFieldEx("TEL_NUM_", columnName, item.TelNum, false, true)
                             || queryHelper.AddFieldEx("TEL_DIAL_", columnName, item.TelShortCut, false, true)))
                        {
                        }
                    }
                }
                else if (columnName.Contains("EMAIL_"))
                {
                    /* EMAIL_TYPE_0 ~ EMAIL_TYPE_9 */
                    if (!queryHelper.AddField("EMAIL_COUNT", columnName, phonebookItem.GetEmailCount()))
                    {
                        // The branch order matters: EMAIL_ADDR_0 also contains "ADDR_", but it is
                        // caught here before the address branch.
                        int index = PhonebookDataHelper.GetIndexFromFieldName(columnName);
                        if (index >= phonebookItem.Email.Length) continue;

                        NormalData item = phonebookItem.Email[index];

                        // Email addresses have their single quotes doubled by MakeInsertableString
                        // before they reach the helper.
                        if (10 > index && (queryHelper.AddFieldEx("EMAIL_TYPE_", columnName, item.GetTypeString(), false, true)
                            || queryHelper.AddFieldEx("EMAIL_ADDR_", columnName, MakeInsertableString(item.Value), false, true)))
                        {
                        }
                    }
                }
                else if (columnName.Contains("URL_"))
                {
                    /* URL_TYPE_0 ~ URL_TYPE_9 */
                    if (!queryHelper.AddField("URL_COUNT", columnName, phonebookItem.GetUrlCount()))
                    {
                        // URL_ADDR_n also contains "ADDR_", so this branch must stay ahead of the
                        // address branch.
                        int index = PhonebookDataHelper.GetIndexFromFieldName(columnName);
                        if (index >= phonebookItem.Url.Length) continue;

                        NormalData item = phonebookItem.Url[index];

                        if (10 > index && (queryHelper.AddFieldEx("URL_TYPE_", columnName, item.GetTypeString(), false, true)
                            || queryHelper.AddFieldEx("URL_ADDR_", columnName, MakeInsertableString(item.Value), false, true)))
                        {
                        }
                    }
                }
                else if (columnName.Contains("MESSENGER_"))
                {
                    /* MESSENGER_TYPE_0 ~ MESSENGER_TYPE_9 */
                    if (!queryHelper.AddField("MESSENGER_COUNT", columnName, phonebookItem.GetIMCount()))
                    {
                        // The ID test uses "MESSENGER_ID" without a trailing underscore. Contains
                        // still matches indexed names such as MESSENGER_ID_2.
                        int index = PhonebookDataHelper.GetIndexFromFieldName(columnName);
                        if (index >= phonebookItem.Messenger.Length) continue;

                        NormalData item = phonebookItem.Messenger[index];

                        if (10 > index && (queryHelper.AddFieldEx("MESSENGER_TYPE_", columnName, item.GetTypeString(), false, true)
                            || queryHelper.AddFieldEx("MESSENGER_ID", columnName, MakeInsertableString(item.Value), false, true)))
                        {
                        }
                    }
                }
                else if (columnName.Contains("ADDR_"))
                {
                    /* ADDR_TYPE_0 ~ ADDR_TYPE_9 */
                    if (!queryHelper.AddField("ADDR_COUNT", columnName, phonebookItem.GetAddressCount()))
                    {
                        // By this point, email and URL columns have already been taken, so only
                        // true address columns reach this branch.
                        int index = PhonebookDataHelper.GetIndexFromFieldName(columnName);
                        if (index >= phonebookItem.Address.Length) continue;

                        Addresses item = phonebookItem.Address[index];

                        if (10 > index && (queryHelper.AddFieldEx("ADDR_TYPE_", columnName, item.GetTypeString(), false, true)
                            || queryHelper.AddFieldEx("ADDR_POBOX_", columnName, MakeInsertableString(item.AddrPobox), false, true)
                            || queryHelper.AddFieldEx("ADDR_EXTADDR_", columnName, MakeInsertableString(item.AddrExt), false, true)
                            || queryHelper.AddFieldEx("ADDR_STREET_", columnName, MakeInsertableString(item.AddrStreet), false, true)
                            || queryHelper.AddFieldEx("ADDR_LOCALITY_", columnName, MakeInsertableString(item.AddrLocality), false, true)
                            || queryHelper.AddFieldEx("ADDR_REGION_", columnName, MakeInsertableString(item.AddrRegion), false, true)
                            || queryHelper.AddFieldEx("ADDR_COUNTRY_", columnName, MakeInsertableString(item.AddrCountry), false, true)
                            || queryHelper.AddFieldEx("ADDR_POSTALCODE_", columnName, MakeInsertableString(item.AddrPostalCode), false, true)))
                        {
                        }
                    }
                }

                else if (columnName.Contains("COMPANY_") ||
                    columnName.Contains("DEPARTMENT_"))
                {
                    /* COMPANY_TYPE_0 ~ COMPANY_TYPE_9 */
                    if (!queryHelper.AddField("COMPANY_COUNT", columnName, phonebookItem.GetCompanyCount()))
                    {
                        // DEPARTMENT_n columns share this branch and use the same slot index into
                        // CompanyList.
                        int index = PhonebookDataHelper.GetIndexFromFieldName(columnName);
                        if (index >= phonebookItem.CompanyList.Length) continue;

                        Organization item = phonebookItem.CompanyList[index];

                        // "COMPANY_" also matches COMPANY_TYPE_n and COMPANY_POS_n, so the two
                        // more specific prefixes must be tried first.
                        if (10 > index && (queryHelper.AddFieldEx("COMPANY_TYPE_", columnName, item.GetTypeString(), false, true)
                            || queryHelper.AddFieldEx("COMPANY_POS_", columnName, MakeInsertableString(item.Position), false, true)
                            || queryHelper.AddFieldEx("COMPANY_", columnName, MakeInsertableString(item.Name), false, true)
                            || queryHelper.AddFieldEx("DEPARTMENT_", columnName, MakeInsertableString(item.Department), false, true)))
                        {
                        }
                    }
                }
                else if (columnName.Contains("NOTES_"))
                {
                    // NOTES_COUNT is matched exactly. NOTES_n columns take the MemoList slot,
                    // while the plain NOTES column falls through to the last group.
                    if (!queryHelper.AddField("NOTES_COUNT", columnName, phonebookItem.GetMemoCount()))
                    {
                        int index = PhonebookDataHelper.GetIndexFromFieldName(columnName);
                        if (index >= phonebookItem.MemoList.Length) continue;
                        NormalData item = phonebookItem.MemoList[index];

                        if (10 > index && queryHelper.AddFieldEx("NOTES_", columnName, MakeInsertableString(item.Value), false, true))
                        {
                        }
                    }
                }
                else if (columnName.Contains("NICK_NAME_"))
                {
                    // The plain NICK_NAME column was already taken by the exact-match group. Only
                    // the count and indexed columns arrive here.
                    if (!queryHelper.AddField("NICK_NAME_COUNT", columnName, phonebookItem.GetNickCount()))
                    {
                        int index = PhonebookDataHelper.GetIndexFromFieldName(columnName);
                        if (index >= phonebookItem.NickNameList.Length) continue;
                        NormalData item = phonebookItem.NickNameList[index];

                        if (10 > index && queryHelper.AddFieldEx("NICK_NAME_", columnName, MakeInsertableString(item.Value), false, true))
                        {
                        }
                    }
                }
                else if (columnName.Contains("BIRTHDAY"))
                {
                    // BIRTHDAY_LUNAR also contains "BIRTHDAY", so it is tested first. Every other
                    // BIRTHDAY column is written as a date.
                    if (columnName.Contains("BIRTHDAY_LUNAR"))
                    {
                        queryHelper.AddField("BIRTHDAY_LUNAR", columnName, phonebookItem.BirthdayType);
                    }
                    else
                    {
                        queryHelper.AddDateTimeField("BIRTHDAY", columnName, phonebookItem.Birthday);
                    }
                }
                else if (columnName.Contains("ANNIVERSARY_COUNT"))
                {
                    // ANNIVERSARY_COUNT is written as 1 only when the anniversary's yyyy-MM-dd text
                    // differs from the default date string. Otherwise it is 0.
                    queryHelper.AddField("ANNIVERSARY_COUNT", columnName, (phonebookItem.Anniversary.ToString().Length > 0 && phonebookItem.Anniversary.ToString("yyyy-MM-dd") != PhonebookItem.DefaultDateTimeSting) ? 1 : 0);
                }
                else if (columnName.Contains("ANNIVERSARY_DATE"))
                {
                    // Only the exact name ANNIVERSARY_DATE_0 is written. Any other
                    // ANNIVERSARY_DATE column enters this branch and matches nothing.
                    queryHelper.AddDateTimeField("ANNIVERSARY_DATE_0", columnName, phonebookItem.Anniversary);
                }
                else if (columnName.Contains("ANNIVERSARY_LUNAR"))
                {
                    // Only the exact name ANNIVERSARY_LUNAR_0 is written, from AnniversaryType.
                    queryHelper.AddField("ANNIVERSARY_LUNAR_0", columnName, phonebookItem.AnniversaryType);
                }
                else if (//기타 속성 
                    queryHelper.AddField("HOBBY", columnName, phonebookItem.Hobby)
                   || queryHelper.AddField("BLOOD_TYPE", columnName, (phonebookItem.BloodType == "A"
                       || phonebookItem.BloodType == "B"
                       || phonebookItem.BloodType == "AB"
                       || phonebookItem.BloodType == "O") ? phonebookItem.BloodType : "")
                  || queryHelper.AddField("ACTION_FLAG", columnName, (phonebookItem.Action_Code != 0) ? phonebookItem.Action_Code : 0)
                  || queryHelper.AddField("PHOTO_TYPE", columnName, (phonebookItem.Photo_Type != null && phonebookItem.Photo_Type.ToUpper() != PhonebookItem.Photo_None) ? phonebookItem.Photo_Type : "")
                  || queryHelper.AddField("PHOTO", columnName, (phonebookItem.Photo_Type != null && phonebookItem.Photo_Type.ToUpper() == PhonebookItem.Photo_Icon && phonebookItem.Photo != null) ? phonebookItem.Photo : "")
                  || queryHelper.AddField("PHOTO_LOCAL_PATH", columnName, (phonebookItem.Photo_Type != null && phonebookItem.Photo_Type.ToUpper() == PhonebookItem.Photo_Image && phonebookItem.ThumbNailPath != null) ? phonebookItem.ThumbNailPath : "")
                  || queryHelper.AddField("NOTES", columnName, phonebookItem.Memo)
                  || queryHelper.AddField("SPEECH_RECOGNITION", columnName, phonebookItem.VoiceRecognition ? 1 : 0)
                  || queryHelper.AddField("TWOPHONE_MODE", columnName, phonebookItem.TwophoneMode)
                  || queryHelper.AddField("SYNCACCOUNT", columnName, phonebookItem.SyncAccountName)
                  )
                {
                }
                // 하나도 포함되지 않으면...넘어간다.

                if (queryHelper._queryLimitExceeded)
                {
                    // _queryLimitExceeded is only set by ClearBeforeUpdate helpers outside
                    // UseMemDB. The break skips the loop increment, so the refused column is the
                    // one the next chunk starts from.
                    break;
                }
            }

            // This closes the VALUES list of an INSERT. Update helpers never read strQueryValues,
            // so the extra text has no effect for them.
            queryHelper.strQueryValues += ")";
        }

        /// <summary>
        /// 미러 DB의 Phonebook에 항목을 추가한다.
        /// </summary>
        /// <param name="phonebookItem"></param>
        public int CreateItemToMirrorDB(PhonebookItem phonebookItem)
        {
            // Returns the new record's ID, or -1 for a null item, a missing in-memory table or any
            // failure.
            int newID = -1;
            if (null == phonebookItem) return -1;

            // The two prefixes grow in parallel. Two added fields give, for example, "INSERT INTO
            // PHONEBOOK( LAST_NAME, FIRST_NAME) VALUES ( 'Lee', 'Sam')".
            QueryHelper queryHelper = new QueryHelper(@"INSERT INTO " + _tableName + "(", ") VALUES (");
            // MemDB는 SQL를 지원하지 않음.
            if (_deviceConnection.GetModelDBProperty("UseMemDB") == "true"
                && !_tableName.Contains("SIM_"))//SIM은 오라클에 구워버리므로 여기에 적용할 필요가 없다.
            {
                // The in-memory store is used only when UseMemDB is "true" and the table name has
                // no "SIM_". SIM tables always take the SQL path.
                queryHelper.MemDB = true;
            }

            this.SetPhonebookItemToQueryHelper(queryHelper, phonebookItem);

            try
            {
                this.Log(queryHelper.strQueryInsert + queryHelper.strQueryValues);

                if (queryHelper.MemDB)
                {
                    // HEAD-Only option일 경우 DB 고치지 못함
                    {
                        // A missing in-memory table returns -1 without writing anything.
                        MemDBTable table = this._deviceDataProvider.GetMemDBTable(_tableName);
                        if (table == null) return newID;

                        // Passing 0 as the record ID and reading LUID afterwards suggests the
                        // table assigns the identifier on insert. That assigned value becomes the
                        // returned ID.
                        MemDBRecord record = table.NewRecord(0, queryHelper.Fields, queryHelper.Values);
                        table.InsertRecord(record);

                        // Insert된 데이터의 ID를 가져온다.
                        newID = (int)record.LUID;
                    }
                }
                else
                {
                    // INSERT
                    OleDbCommand myCommand = new OleDbCommand(queryHelper.strQueryInsert + queryHelper.strQueryValues, this._dbConnection);
                    // The INSERT runs first. The following SELECT @@IDENTITY on the same
                    // connection then returns the autonumber that this insert generated.
                    myCommand.ExecuteNonQuery();
                    // 리코드ID 가져온다.
                    myCommand = new OleDbCommand("SELECT @@IDENTITY", this._dbConnection);
                    // This reader has no CloseConnection behavior, so closing it leaves the shared
                    // connection open for later calls.
                    OleDbDataReader myDataReader = myCommand.ExecuteReader();

                    if (myDataReader.Read())
                        newID = myDataReader.GetInt32(0);
                    myDataReader.Close();
                }
            }//end try
            catch (Exception e)
            {
                this.Log(null, queryHelper.strQueryInsert + queryHelper.strQueryValues, e);
                // The failure is logged together with the full statement, and -1 tells the caller
                // that nothing was created.
                return -1;
            }
            return newID;
        }

        /// <summary>
        /// Starts the blanking pass at column 0.
        /// </summary>
        private void CleanItemToMirrorDB(PhonebookItem phonebookItem)
        {
            this.CleanItemToMirrorDB(phonebookItem, 0);
        }

        /// <summary>
        /// Builds one UPDATE that sets each matched column of the record to an empty value: '' for
        /// text, 0 for int and null for dates. It recurses when the helper stops at its field cap,
        /// so a wide table is cleared in several statements.
        /// </summary>
        private void CleanItemToMirrorDB(PhonebookItem phonebookItem, int startIndex)
        {
            // A ClearBeforeUpdate helper writes even null or empty values. MemDB is never set
            // here, so the field cap always applies.
            QueryHelper queryHelper = new QueryHelper("Update " + _tableName + " set ", PhonebookDBHandler.QueryHelper.QueryType.ClearBeforeUpdate);

            this.SetPhonebookItemToQueryHelper(queryHelper, phonebookItem, startIndex);
            queryHelper.strQueryUpdate = queryHelper.strQueryUpdate + " where id = " + phonebookItem.RecordID;

            this.Log(queryHelper.strQueryUpdate);

            OleDbCommand myCommand = new OleDbCommand(queryHelper.strQueryUpdate, this._dbConnection);
            try
            {
                // A failed chunk is only logged. The recursion below still tries the remaining
                // columns.
                myCommand.ExecuteNonQuery();
            }//end try
            catch (Exception e)
            {
                this.Log(null, queryHelper.strQueryUpdate, e);
            }

            // 최대 120개 필드수를 넘어섰을경우 이후것들을 업데이트 해준다.
            int nextStartIndex = queryHelper._currentFieldsIndex;
            // The cap stops each statement at 121 assignments. With 300 columns, the first call
            // stops where the 122nd match is refused and recurses from that index. When the loop
            // reaches the end, the index equals the array length and the recursion stops.
            if (this._columnArray.Length - 1 > nextStartIndex)
            {
                this.CleanItemToMirrorDB(phonebookItem, nextStartIndex);
            }
        }

        /// <summary>
        /// Writes the item's current values over the record. Outside UseMemDB, CleanItemToMirrorDB
        /// runs first because the Update helper skips empty values. Without the blanking pass, a
        /// field the user cleared would keep its old content.
        /// </summary>
        public void UpdateItemToMirrorDB(PhonebookItem phonebookItem)
        {
            string strQuery = "Update " + _tableName + " set";

            // The blanking pass is skipped whenever UseMemDB is "true", even for SIM_ tables,
            // which still take the SQL update below.
            if (this._deviceConnection.GetModelDBProperty("UseMemDB") != "true")
            { // HEAD-Only option일 경우 DB 고치지 x
                this.CleanItemToMirrorDB(phonebookItem);
            }

            // Update helpers never check the field cap, so every matched non-empty column goes
            // into this single statement.
            QueryHelper queryHelper = new QueryHelper("Update " + _tableName + " set ");
            // MemDB는 SQL를 지원하지 않음.
            if (_deviceConnection.GetModelDBProperty("UseMemDB") == "true"
                && !_tableName.Contains("SIM_"))//SIM은 오라클에 구워버리므로 여기에 적용할 필요가 없다.
            {
                queryHelper.MemDB = true;
            }

            this.SetPhonebookItemToQueryHelper(queryHelper, phonebookItem);
            queryHelper.strQueryUpdate = queryHelper.strQueryUpdate + " where id = " + phonebookItem.RecordID;

            strQuery = queryHelper.strQueryUpdate;

            this.Log(strQuery);

            try
            {
                if (queryHelper.MemDB)
                {
                    MemDBTable table = this._deviceDataProvider.GetMemDBTable(_tableName);
                    if (table == null) return;

                    // Here the record ID is passed in, so the in-memory store updates the existing
                    // record instead of creating a new one.
                    MemDBRecord record = table.NewRecord((ulong)phonebookItem.RecordID, queryHelper.Fields, queryHelper.Values);
                    table.UpdateRecord(record);
                }
                else
                {
                    // UPDATE
                    OleDbCommand myCommand = new OleDbCommand(strQuery, this._dbConnection);
                    myCommand.ExecuteNonQuery();
                } 
            }//end try
            catch (Exception e)
            {
                // Errors are only logged. The method returns nothing, so callers cannot tell
                // whether the update took place.
                this.Log(null, strQuery, e);
            }
        }

        #endregion

        #region <<<<<< UPDATE MIRROR DB >>>>>>
        /// <summary>
        /// Turns create-table text into column names, with "ID" and "SUID" in front. For example,
        /// "NAME TEXT(50),\r\n PHOTO TEXT" becomes "NAME TEXT(50),PHOTO TEXT", and the result is
        /// ID, SUID, NAME, PHOTO. A null schema gives null.
        /// </summary>
        private string[] MakeSchemaArray(string schema)
        {
            if (null == schema) return null;

            string[] item = null;
            char[] delimiterChar = { ',' };

            // These six replacements fold a comma followed by a line ending (with an optional
            // space or tab) into a bare comma, so that each column definition sits between two
            // commas.
            schema = schema.Replace(",\r\n", ",");
            schema = schema.Replace(", \r\n", ",");
            schema = schema.Replace(",\r\r\n", ",");
            schema = schema.Replace(", \r\r\n", ",");
            schema = schema.Replace(",\t\r\n", ",");
            schema = schema.Replace(", \t\r\n", ",");

            // Tabs become spaces, a comma-space becomes a comma, and stray carriage returns are
            // dropped, before the space runs are collapsed.
            schema = schema.Replace("\t", " ");
            schema = schema.Replace(", ", ",");
            schema = schema.Replace("\r", "");

            schema = schema.TrimStart(' ');

            string strOneSpace = " ";
            const int space_interval = 20;

            int i;
            // Each pass replaces one longer run of spaces with a single space, from one space up
            // to twenty. A run can still leave two spaces, so each definition is trimmed before
            // Split(' ') takes the column name at index 0.
            for (i = 0; i < space_interval; i++)
            {
                schema = schema.Replace(strOneSpace, " ");
                strOneSpace = strOneSpace + " ";
            }

            // Splitting on commas yields one segment per column definition. A trailing comma
            // yields an empty segment, and that segment becomes an empty name.
            string[] words = schema.Split(delimiterChar);

            // Two extra slots hold "ID" and "SUID", which the item writers skip because no group
            // matches them.
            item = new string[words.Length + 2];
            int p = 0;
            item.SetValue("ID", p++);
            item.SetValue("SUID", p++);

            foreach (string s in words)
            {
                // The first space-separated word of each trimmed definition is taken as the column
                // name, and the type text after it is dropped.
                string[] value = s.Trim().Split(' ');
                item.SetValue(value[0], p++);
            }
            return item;
        }

        /// <summary>
        /// Parses the PB_GROUP schema on every call and inserts one group row. The in-memory store
        /// is chosen by UseMemDB alone, with no SIM check. It returns the new ID, or -1 when
        /// nothing was created.
        /// </summary>
        public int CreateGroupToMirrorDB(PhoneBookGroupItem item)
        {
            int newID = -1;
            if (null == item) return -1;

            // mirror Table에 저장하기
            // 해더에서 Table에 정의된 스키마 가져오기.
            string strQuery = this._deviceConnection.GetModelDBProperty("Phonebook.schema.PB_GROUP.createTable");
            // A missing schema property gives a null array. The foreach below then throws outside
            // the try, so the exception reaches the caller.
            string[] columnArray = this.MakeSchemaArray(strQuery);

            QueryHelper queryHelper = new QueryHelper("INSERT INTO PB_GROUP (", ") VALUES (");
            if (_deviceConnection.GetModelDBProperty("UseMemDB") == "true")
            {
                queryHelper.MemDB = true;
            }

            // For icon-type groups, the caller's item loses its local path here. AddField then
            // skips the null value, so no path is stored.
            if (item.PhotoType != null && item.PhotoType == PhonebookItem.Photo_Icon)
            {
                item.PhotoLocalPath = null;
            }

            // 스키마에 필드가 연결되는 문자열 만들기
            foreach (string columnName in columnArray)//group타입은 키가없다.
            {
                queryHelper.AddField("NAME", columnName, item.GroupName);
                queryHelper.AddField("ATTRIBUTE", columnName, item.Attribute);
                queryHelper.AddField("PHOTO_TYPE", columnName, item.PhotoType);
                queryHelper.AddField("PHOTO_LOCAL_PATH", columnName, item.PhotoLocalPath);
                queryHelper.AddField("PHOTO", columnName, item.Photo);
                queryHelper.AddField("TWOPHONE_MODE", columnName, item.TwoPhoneMode);
                queryHelper.AddField("SYNCACCOUNT", columnName, item.SyncAccountName);
            }
            queryHelper.strQueryValues = queryHelper.strQueryValues + ")";

            string strQueryInsert = queryHelper.strQueryInsert;
            string strQueryValues = queryHelper.strQueryValues;

            {
                try
                {
                    // The UseMemDB property is read again here rather than taken from
                    // queryHelper.MemDB. Both come from the same property lookup.
                    if (_deviceConnection.GetModelDBProperty("UseMemDB") == "true")
                    {
                        // HEAD-Only option일 경우 DB 고치지 x
                        {
                            MemDBTable table = this._deviceDataProvider.GetMemDBTable("PB_GROUP");
                            if (table == null) return newID;
                            MemDBRecord record = table.NewRecord(0, queryHelper.Fields, queryHelper.Values);
                            table.InsertRecord(record);
                            // As with phonebook items, the LUID read after insert becomes the new
                            // group ID.
                            newID = (int)record.LUID;
                        }
                    }
                    else
                    {
                        // INSERT
                        OleDbCommand myCommand = new OleDbCommand(strQueryInsert + strQueryValues, this._dbConnection);
                        // This uses the same INSERT followed by @@IDENTITY sequence as
                        // CreateItemToMirrorDB, on the shared connection.
                        myCommand.ExecuteNonQuery();

                        // 리코드ID 가져온다.
                        myCommand = new OleDbCommand("SELECT @@IDENTITY", this._dbConnection);
                        OleDbDataReader myDataReader = myCommand.ExecuteReader();

                        if (myDataReader.Read())
                            newID = myDataReader.GetInt32(0);
                        myDataReader.Close();
                    }
                }//end try
                catch (Exception e)
                {
                    // The error text and the statement are logged, and newID stays -1.
                    this.Log(e.Message + " " + strQueryInsert + strQueryValues);
                }

                return newID;
            }
        }

        /// <summary>
        /// Updates one group row with no blanking pass first. Because the Update helper skips empty
        /// values, a group field that is now empty keeps its stored value.
        /// </summary>
        public void UpdateGroupToMirrorDB(PhoneBookGroupItem item)
        {
            // mirror Table에 저장하기
            // 해더에서 Table에 정의된 스키마 가져오기.
            string strQuery = this._deviceConnection.GetModelDBProperty("Phonebook.schema.PB_GROUP.createTable");
            string[] columnArray = this.MakeSchemaArray(strQuery);

            QueryHelper queryHelper = new QueryHelper("Update PB_GROUP set ");

            // MemDB는 SQL를 지원하지 않음.
            if (_deviceConnection.GetModelDBProperty("UseMemDB") == "true")
            {
                queryHelper.MemDB = true;
            }
            // As in CreateGroupToMirrorDB, an icon-type group has its local path cleared on the
            // caller's object before the fields are added.
            if (item.PhotoType != null && item.PhotoType == PhonebookItem.Photo_Icon)
            {
                item.PhotoLocalPath = null;
            }
            // 스키마에 필드가 연결되는 문자열 만들기..
            foreach (string columnName in columnArray)
            {
                queryHelper.AddField("NAME", columnName, item.GroupName);
                queryHelper.AddField("ATTRIBUTE", columnName, item.Attribute);
                queryHelper.AddField("PHOTO_TYPE", columnName, item.PhotoType);//HEAD-Only에선 없어
                queryHelper.AddField("PHOTO_LOCAL_PATH", columnName, item.PhotoLocalPath);
                queryHelper.AddField("PHOTO", columnName, item.Photo);
                queryHelper.AddField("TWOPHONE_MODE", columnName, item.TwoPhoneMode);
                queryHelper.AddField("SYNCACCOUNT", columnName, item.SyncAccountName);
            }

            // The group's RecordID selects the row. No null check is made on item, so a null item
            // throws before this point.
            queryHelper.strQueryUpdate = queryHelper.strQueryUpdate + " where id = " + item.RecordID;

            strQuery = queryHelper.strQueryUpdate;
            this.Log(strQuery);
            {
                try
                {
                    if (_deviceConnection.GetModelDBProperty("UseMemDB") == "true")
                    {
                        // HEAD-Only option일 경우 DB 고치지 x
                        {
                            MemDBTable table = this._deviceDataProvider.GetMemDBTable("PB_GROUP");
                            if (table == null) return;
                            MemDBRecord record = table.NewRecord((ulong)item.RecordID, queryHelper.Fields, queryHelper.Values);
                            table.UpdateRecord(record);
                        }
                    }
                    else
                    {
                        OleDbCommand myCommand = new OleDbCommand(strQuery, this._dbConnection);
                        myCommand.ExecuteNonQuery();
                    }
                }//end try
                catch (Exception e)
                {
                    this.Log(null, strQuery, e);
                }
            }
        }

        /// <summary>
        /// Replaces the whole GROUP_MEMBERS table: it deletes every row, then inserts one row per
        /// pair. A null or empty list therefore leaves the table empty.
        /// </summary>
        public void SaveGroupMembers(GroupMatchItems itemList)
        {
            // 다 지우기
            string strQuery = "Delete * From GROUP_MEMBERS";
            // "Delete * From" is Access SQL syntax. The command is built up front but only run on
            // the SQL path.
            this.Log(strQuery);
            OleDbCommand myCommand = new OleDbCommand(strQuery, this._dbConnection);

            // On the in-memory path the table is dropped through DeleteTable, and a missing table
            // stops the whole save.
            if (_deviceConnection.GetModelDBProperty("UseMemDB") == "true")
            {
                // HEAD-Only option일 경우 DB 고치지 x
                {
                    MemDBTable table = this._deviceDataProvider.GetMemDBTable("GROUP_MEMBERS");
                    if (table == null) return;
                    table.DeleteTable();
                }
            }
            else
            {    
                try
                {
                    myCommand.ExecuteNonQuery();
                }//end try
                catch (Exception e)
                {
                    this.Log(null, strQuery, e);
                }
            }

            // 저장하기
            if (null == itemList || 0 == itemList.Count) return;

            // The UseMemDB property is re-read for every pair inside the loop.
            foreach (GroupMacthItem item in itemList)
            {
                string strQueryInsert = "INSERT INTO GROUP_MEMBERS (PB_ID, GROUP_ID ) VALUES";
                // The IDs are formatted as bare integers, for example "(12, 3)", which is appended
                // to the fixed INSERT prefix.
                string strQueryValues = string.Format("({0}, {1})", item.PB_ID, item.GROUP_ID);

                this.Log(strQueryInsert + strQueryValues);

                if (_deviceConnection.GetModelDBProperty("UseMemDB") == "true")
                {
                    // HEAD-Only option일 경우 DB 고치지 x
                    {
                        
                        // The in-memory field list is cut out of the SQL text. "INSERT INTO
                        // GROUP_MEMBERS (PB_ID, GROUP_ID ) VALUES" becomes "PB_ID, GROUP_ID " and,
                        // after TrimEnd, "PB_ID, GROUP_ID".
                        string strFields = strQueryInsert.Replace("INSERT INTO GROUP_MEMBERS (", "");
                        strFields = strFields.Replace(") VALUES", "");
                        strFields = strFields.TrimEnd(' ');//꼭 필요
                        // The value text is reduced the same way: "(12, 3)" loses its outer
                        // parentheses and becomes "12, 3".
                        string strValues = strQueryValues.Replace(") VALUES (", "");
                        strValues = strValues.TrimStart('(');//꼭 필요
                        strValues = strValues.TrimEnd(')');//꼭 필요

                        MemDBTable table = this._deviceDataProvider.GetMemDBTable("GROUP_MEMBERS");
                        if (table == null) return;
                        // This NewRecord overload takes the field and value lists as text, plus an
                        // empty date dictionary. A null record ends the loop, leaving the later
                        // pairs unsaved.
                        MemDBRecord record = table.NewRecord(0, strFields, strValues, new Dictionary<string,DateTime>());
                        if (record == null) return;
                        table.InsertRecord(record);
                    }
                }
                else
                {
                    // INSERT
                    myCommand = new OleDbCommand(strQueryInsert + strQueryValues, this._dbConnection);
                    try
                    {
                        myCommand.ExecuteNonQuery();
                    }//end try
                    catch (Exception e)
                    {
                        // A failed insert is only logged, and the loop goes on with the next pair.
                        this.Log(null, strQueryInsert + strQueryValues, e);
                    }
                }
            }
        }

        public int SaveGroupMemberItemIntoPhoneDB(GroupMacthItem item)
        {
            int newID = -1;
            if (null == item) return -1;

            // 기존에 mdb 에 저장
            string strQueryInsert = "INSERT INTO GROUP_MEMBERS (PB_ID, GROUP_ID ) VALUES";
            string strQueryValues = string.Format("({0}, {1})", item.PB_ID, item.GROUP_ID);

            this.Log(strQueryInsert + strQueryValues);

            // INSERT
            OleDbCommand myCommand = new OleDbCommand(strQueryInsert + strQueryValues, this._dbConnection);

            try
            {
                myCommand.ExecuteNonQuery();
                // 리코드ID 가져온다.
                myCommand = new OleDbCommand("SELECT @@IDENTITY", this._dbConnection);
                OleDbDataReader myDataReader = myCommand.ExecuteReader();

                if (myDataReader.Read())
                    newID = myDataReader.GetInt32(0);
                myDataReader.Close();

            }//end try
            catch (Exception e)
            {
                this.Log(null, strQueryInsert + strQueryValues, e);
            }

            return newID;
        }

        /// <summary>
        /// Deletes one membership row by its RecordID through SQL only. A null item throws before
        /// the try.
        /// </summary>
        public void DeleteGroupMemberItemAtPhoneDB(GroupMacthItem item)
        {
            string strQuery = "Delete From GROUP_MEMBERS where id = " + item.RecordID;
            OleDbCommand myCommand = new OleDbCommand(strQuery, this._dbConnection);

            this.Log(strQuery);

            try
            {
                myCommand.ExecuteNonQuery();
            }//end try
            catch (Exception e)
            {
                this.Log(null, strQuery, e);
            }
        }
        #endregion

        #region <<<<<< OTHER FUNCTION >>>>>>
        //
        // 폰파일 capability_MultiLanguage.xml에 따라 사용 가능한 리스트 출력
        //
        public pbCountryItems LoadCountryName(string lcid)
        {
            // Returns one pbCountryItem per _CountryName row, holding the name from the column for
            // the given lcid. On an invalid lcid or a query error the list is empty or partial.
            pbCountryItems countryLists = new pbCountryItems();
            
            string strFieldNameKor = "C0409";
            // The column name is "C" followed by the lcid text. For example, lcid "1234" gives
            // column C1234.
            string strFieldNameJpn = String.Format("C{0}", lcid);

            // Any character that is not a letter or digit returns the empty list before the query
            // runs. This keeps the lcid text from changing the shape of the SELECT.
            foreach (char ch in strFieldNameJpn)
            {
                if (!char.IsLetterOrDigit(ch)) return countryLists;
            }

            // Both columns are selected, but only the lcid column is read below.
            string strQuery = "select "+ strFieldNameKor + "," + strFieldNameJpn + " from _CountryName";//필요가 있다면 SELECT 절을 수정
            OleDbCommand myCommand = new OleDbCommand(strQuery, this._dbConnection);
            OleDbDataReader myReader = null;
            try
            {
                myReader = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

                while (myReader.Read())
                {
                    pbCountryItem countryList = new pbCountryItem();
                    
                    countryList.countryName = myReader[strFieldNameJpn].ToString();//lcid

                    countryLists.Add(countryList);
                }
            } //end try
            catch (Exception e)
            {
                this.Log("나라 리스트 만들다가 오류났습니다", strQuery, e);
            }
            // Because the reader was opened with CloseConnection, closing it here also closes the
            // shared connection. OpenDB or OpenMDBFormat must run again before further queries.
            if (myReader != null) myReader.Close();
            return countryLists;
        }

        #endregion

        #region <LOG>
        /// <summary>
        /// Writes the text at logger level 3, as every logging path in this class does.
        /// </summary>
        private void Log(string msg)
        {
            OBRARENLogger.Log(msg, 3);
        }

        /// <summary>
        /// Joins the message, the query and the exception message with spaces, skipping a null
        /// query or a null exception. A null message simply leaves a leading space.
        /// </summary>
        private void Log(string msg, string query, Exception e)
        {
            string strTotal = msg;
            if (null != query) strTotal = strTotal + " " + query;
            if (null != e) strTotal = strTotal + " " + e.Message;
            OBRARENLogger.Log(strTotal, 3);
        }

        /// <summary>
        /// Doubles each single quote for SQL text, so "O'Hara" becomes "O''Hara". A null input
        /// returns null, and a string without quotes is returned as is.
        /// </summary>
        private string MakeInsertableString(string strString)
        {
            if (null == strString)
            {
                return null;
            }

            int iIdx = strString.IndexOf("'");
            if (-1 == iIdx)
            {
                return strString;
            }

            string strResult = strString;
            strResult = strString.Replace("'", "''");

            return strResult;
        }
        #endregion

        #region <Helper Class>
        /// <summary>
        /// Builds one statement incrementally as columns are offered. An Insert helper grows a
        /// column list and a VALUES list, an Update or ClearBeforeUpdate helper grows a SET list,
        /// and with MemDB set it fills parallel field and value lists instead.
        /// </summary>
        public class QueryHelper
        {
            /// <summary>
            /// Insert and Update write only non-empty values. ClearBeforeUpdate writes an empty
            /// placeholder for every matched column and is the only type that checks the field cap.
            /// </summary>
            public enum QueryType
            {
                Insert,
                Update,
                ClearBeforeUpdate,
            }

            /// <summary>
            /// This is the cap checked in ClearBeforeUpdate outside MemDB. The 121st assignment is
            /// still accepted, and the next one sets _queryLimitExceeded.
            /// </summary>
            private const int ACCESS_DB_FIELD_LIMIT = 120;

            /// <summary>
            /// strQueryInsert and strQueryValues are filled only by the Insert constructor, and
            /// strQueryUpdate only by the other two.
            /// </summary>
            public string strQueryInsert;
            public string strQueryValues;
            public string strQueryUpdate;

            private QueryType _queryType;
            private bool _isMemDB;
            public bool MemDB
            {
                get { return _isMemDB; }
                set { _isMemDB = value; }
            }

            public List<string> Fields
            {
                get { return _fields; }
            }

            public List<object> Values
            {
                get { return _values; }
            }
                       
            /// <summary>
            /// Decides whether the next piece needs a leading ", " separator. It is shared by all
            /// three query types.
            /// </summary>
            private bool _isFirstItem = true;
            /// <summary>
            /// _fields and _values stay index-aligned. Entry n of _values belongs to entry n of
            /// _fields, and the MemDB writers pass both lists together.
            /// </summary>
            public List<string> _fields = new List<string>();
            public List<object> _values = new List<object>();

            /// <summary>
            /// _queryedFieldsCount counts accepted ClearBeforeUpdate assignments.
            /// _currentFieldsIndex is the caller's column cursor, and _queryLimitExceeded tells the
            /// caller to stop.
            /// </summary>
            public int _queryedFieldsCount = 0;
            public int _currentFieldsIndex = 0;
            public bool _queryLimitExceeded = false;

            /// <summary>
            /// The two prefixes are completed separately and later concatenated. The caller closes
            /// the VALUES list with ")".
            /// </summary>
            public QueryHelper(string fields, string values)
            {
                this.strQueryInsert = fields;
                this.strQueryValues = values;

                this._queryType = QueryType.Insert;
            }

            /// <summary>
            /// The single-argument constructor always yields an Update helper.
            /// </summary>
            public QueryHelper(string updates)
                : this(updates, QueryType.Update)
            {
            }

            public QueryHelper(string updates, QueryType type)
            {
                this.strQueryUpdate = updates;

                this._queryType = type;
            }

            /// <summary>
            /// A thin alias for AddField, with exact name matching.
            /// </summary>
            public bool AddInsertField(string fieldName, string fieldNameInSchema, string value)
            {
                return this.AddField(fieldName, fieldNameInSchema, value);
            }

            /// <summary>
            /// A thin alias for AddFieldEx, with the same matching and validity rules.
            /// </summary>
            public bool AddInsertFieldEx(string fieldName, string fieldNameInSchema,
                                            object value, bool isExactCompare, bool isValidField)
            {
                return this.AddFieldEx(fieldName, fieldNameInSchema, value, isExactCompare, isValidField);
            }

            /// <summary>
            /// Exact name match, and the value always counts as valid. Only null or empty text is
            /// skipped, outside ClearBeforeUpdate.
            /// </summary>
            public bool AddField(string fieldName, string fieldNameInSchema, object value)
            {
                return AddFieldEx(fieldName, fieldNameInSchema, value, true, true);
            }

            public bool AddDateTimeField(string fieldName, string fieldNameInSchema, DateTime datetime)
            {
                // A date whose yyyy-MM-dd text equals PhonebookItem.DefaultDateTimeSting is
                // treated as unset, so it is skipped except in ClearBeforeUpdate.
                bool isValidField = (datetime.ToString("yyyy-MM-dd") != PhonebookItem.DefaultDateTimeSting);
                // For MemDB with an exact name, the DateTime object is stored even when it is the
                // default date, since the validity check is bypassed.
                if (this._isMemDB && fieldNameInSchema == fieldName)
                {
                    this._fields.Add(fieldNameInSchema);
                    this._values.Add(datetime);

                    return true;
                }

                return AddFieldEx(fieldName, fieldNameInSchema, datetime, true, isValidField);
            }

            public bool AddFieldEx(string fieldName, string fieldNameInSchema, 
                                            object value, bool isExactCompare, bool isValidField)
            {
                // With isExactCompare false the schema name only has to contain fieldName, so
                // "TEL_NUM_" matches TEL_NUM_7. With isExactCompare true the names must be equal.
                if ((( isExactCompare == false 
                    && fieldNameInSchema.Contains(fieldName) == true))
                   || ((isExactCompare == true
                    && fieldName == fieldNameInSchema)))
                {
                    if (value == null 
                        || string.IsNullOrEmpty(value.ToString()) == true
                        || isValidField == false)
                    {
                        if (_queryType != QueryType.ClearBeforeUpdate)
                        {
                            // ClearBeforeUpdate 타입에서 null은 없는 값이 아니라 NULL을 집어 넣어야 하는 값이 된다.
                            return true;
                        }
                    }

                    // MemDB stores the raw value object, whatever the query type, and applies no
                    // quote doubling or field cap.
                    if (this._isMemDB)
                    {
                        this._fields.Add(fieldNameInSchema);
                        this._values.Add(value);
                    }
                    else if (this._queryType == QueryType.Insert)
                    {
                        // The first accepted field gets no separator. Every later one prepends ",
                        // " to both the column list and the values list.
                        if (this._isFirstItem == false)
                        {
                            this.strQueryInsert = this.strQueryInsert + ", ";
                            this.strQueryValues = this.strQueryValues + ", ";
                        }
                        else
                        {
                            this._isFirstItem = false;
                        }

                        // Every value is written as quoted text with its quotes doubled. An int
                        // such as 2 becomes '2', and a DateTime uses its ToString form.
                        this.strQueryInsert = this.strQueryInsert + " " + fieldNameInSchema;
                        this.strQueryValues = this.strQueryValues + " '" 
                            + this.InnerMakeInsertableString(value.ToString()) + "'";
                    }
                    else if (this._queryType == QueryType.Update)
                    {
                        if (this._isFirstItem)
                        {
                            // Each assignment is rendered as name = 'value', and only the first
                            // one omits the leading ", ".
                            this.strQueryUpdate = this.strQueryUpdate + " " + fieldNameInSchema + " = '" 
                                + this.InnerMakeInsertableString(value.ToString()) + "'";
                            this._isFirstItem = false;
                        }
                        else
                        {
                            this.strQueryUpdate = this.strQueryUpdate + ", " + fieldNameInSchema + " = '"
                                + this.InnerMakeInsertableString(value.ToString()) + "'";
                        }
                    }
                    else if (this._queryType == QueryType.ClearBeforeUpdate)
                    {
                        // The check runs before the increment, so counts 0 through 120 are
                        // accepted (121 assignments), and the 122nd match stops the statement.
                        if (this._queryedFieldsCount > ACCESS_DB_FIELD_LIMIT
                            && this._isMemDB == false)
                        {
                            this._queryLimitExceeded = true;
                            return true;
                        }
                        else
                        {
                            this._queryedFieldsCount++;
                        }

                        // The placeholder depends on the value's runtime type: '' for a string, 0
                        // for an int, null for a DateTime, and '' for a null value or any other
                        // type.
                        string withValue = "''";

                        if (value != null)
                        {
                            if (value.GetType() == typeof(String))
                            {
                                withValue = "''";
                            }
                            else if (value.GetType() == typeof(int))
                            {
                                withValue = "0";
                            }
                            else if (value.GetType() == typeof(DateTime))
                            {
                                withValue = null;
                            }
                        }
                                                
                        if (this._isFirstItem)
                        {
                            this.strQueryUpdate = this.strQueryUpdate + " " 
                                + fieldNameInSchema + " = " + withValue;
                            this._isFirstItem = false;
                        }
                        else if (withValue == null)
                        {
                            // A DateTime column is cleared with the SQL keyword null rather than
                            // an empty string.
                            this.strQueryUpdate = this.strQueryUpdate + ", " 
                                + fieldNameInSchema + " = null";
                        }
                        else
                        {
                            this.strQueryUpdate = this.strQueryUpdate + ", " 
                                + fieldNameInSchema + " = " + withValue;
                        }
                    }

                    // True means the name matched, even when the value was skipped. This stops the
                    // callers' || chains at the first matching name.
                    return true;
                }

                // False means the name did not match, so the caller goes on to try the next
                // candidate name.
                return false;
            }

            /// <summary>
            /// The same quote doubling as MakeInsertableString, kept inside the helper for building
            /// value text.
            /// </summary>
            private string InnerMakeInsertableString(string strString)
            {
                if (null == strString)
                {
                    return null;
                }

                int iIdx = strString.IndexOf("'");

                if (-1 == iIdx)
                {
                    return strString;
                }

                string strResult = strString;
                strResult = strString.Replace("'", "''");

                return strResult;
            }
        }
        #endregion
    }
}
