/*
 * Keeps an encrypted SQLite file of downloaded-app records in the app download folder, and mirrors
 * its one table in an in-memory DataSet. The constructor opens the file. If that open fails, it
 * deletes the file and opens again, creates the table when the file is new, then loads the
 * DataSet. Inserts and updates write through parameterized SQL in a transaction and then reload
 * the whole DataSet, so LocalDataSet is replaced after each of them. Deletes instead mark the row
 * in the current in-memory table and push that change through a data adapter. One name from
 * GetLocalDbName serves as the file's base name, the SQL table name and the DataSet table name.
 */
namespace Kies.Plugin.AStore.Controllers.Engines.LocalDataEngine
{
  using System;
  using System.Data;
  using System.Data.SQLite;
  using System.IO;

  using Kies.Plugin.AStore.Controllers.Utils;
  using Kies.Plugin.AStore.Models;
  using Kies.Plugin.AStore.Properties;

  /// <summary>
  /// AStoreLocalDbManager
  /// </summary>
  public sealed class AStoreLocalDbManager
  {
    /// <summary>
    /// Snapshot of the table as last read by GetDataSet. It is null when that read failed, which
    /// makes GetDataTable return null and GetRowCount return 0.
    /// </summary>
    private DataSet _localDataSet = null;
    /// <summary>
    /// One connection, opened in the constructor and shared by every query until closeLocalDB
    /// closes it.
    /// </summary>
    private SQLiteConnection _sqlConn = null;

    /// <summary>
    /// The file name is the table name plus a .db3 extension, so the file and the table it holds
    /// share one base name.
    /// </summary>
    private string _localDbName = AStoreLocalDataEngineUtil.GetLocalDbName() + ".db3";
    private string _localDbPath = string.Empty;
    private string _key = string.Empty;
    private string _strConn = string.Empty;
    /// <summary>
    /// Starts true, then becomes false when the file was missing or could not be opened at
    /// construction; SetExistDB can set it back to true later.
    /// </summary>
    private bool _isExistDb = true;

    /// <summary>
    /// AStoreLocalDbManager
    /// </summary>
    public AStoreLocalDbManager()
    {
      // Joined with a backslash, so a download folder of C:\Apps gives C:\Apps\name.db3.
      _localDbPath = string.Format("{0}\\{1}",
                    Settings.Default.DefaultAppDownloadFolder, _localDbName);

      // The key from AStoreCryptoUtil is passed as the connection Password, so the provider reads
      // and writes the file encrypted with it.
      _strConn = string.Format("Data Source={0};Password={1}",
                    _localDbPath, AStoreCryptoUtil.Key);

      // Checked before Open, because opening creates a missing file and a later check would always
      // find it.
      _isExistDb = File.Exists(_localDbPath);

      _sqlConn = new SQLiteConnection(_strConn);

      try
      {
        if (_sqlConn.State == ConnectionState.Closed)
        {
          // If this open throws, the catch below discards the file at the path and opens again.
          _sqlConn.Open();
        }
      }
      catch (Exception e)
      {
        AStoreLogger.Error("[AStoreLocalDbManager] An exception has occurred while open local database file!", e);
        AStoreLogger.Error("[AStoreLocalDbManager] Now delete existing file and re-create.");

        // A failed delete is only logged; the second Open still runs against whatever remains at
        // the path.
        if (false == AStoreLocalDataEngineUtil.DeleteFile(_localDbPath))
        {
          AStoreLogger.Error(String.Format("[AStoreLocalDbManager] Failed to remove invalid DB file - {0}", _localDbPath));
        }

        // Marks the database as new so the table is created below, even though a file existed
        // before.
        _isExistDb = false;

        if (_sqlConn.State == ConnectionState.Closed)
        {
          // This retry is outside any try, so a second failure escapes the constructor and no
          // manager is created.
          _sqlConn.Open();
        }
      }

      // When the open failed and the old file was deleted, _isExistDb is reset to false above, so
      // the table is created in the new file.
      if (false == _isExistDb)
      {
        AStoreLogger.Information("[AStoreLocalDbUtil] Local DB is not exists.");

        // Its result is not checked; if creation fails, the SELECT in GetDataSet fails too and
        // LocalDataSet starts as null.
        CreateLocalDBTable();
      }

      AStoreLogger.Information("[AStoreLocalDbUtil] SQL connection is generated.");

      // Loads the current table contents so lookups and row counts work without querying the file.
      LocalDataSet = GetDataSet();

      AStoreLogger.Information("AStoreLocalDbUtil is created.");
    }

    /// <summary>
    /// closeLocalDB
    /// </summary>
    public void closeLocalDB()
    {
      // Only the connection is closed; LocalDataSet stays readable, but later inserts, updates and
      // reloads throw inside their own try blocks and are logged.
      _sqlConn.Close();
    }

    /// <summary>
    /// Local Database 파일 존재여부를 확인한다.
    /// </summary>
    public bool IsExistLocalDB()
    {
      // Reports the state found at construction, or set by SetExistDB, not a fresh check of the
      // file.
      return _isExistDb;
    }

    /// <summary>
    /// Local Database 파일 존재여부를 설정한다.
    /// </summary>
    public void SetExistDB()
    {
      // Changes only the flag; no file or table is touched.
      _isExistDb = true;
    }

    /// <summary>
    /// DataSet 갱신
    /// </summary>
    public void RefreshDataSet()
    {
      // Replaces LocalDataSet with a fresh read, so rows taken from the old DataSet no longer
      // belong to its table.
      LocalDataSet = GetDataSet();
    }

    /// <summary>
    /// GetRowCount
    /// </summary>
    /// <returns></returns>
    public int GetRowCount()
    {
      try
      {
        // Counts rows of the in-memory table, so the result reflects the last reload or delete,
        // not a query of the file.
        DataTable dt = GetDataTable();
        if (dt != null)
        {
          DataRowCollection drc = dt.Rows;
          if (drc != null)
          {
            return drc.Count;
          }
        }
      }
      catch (Exception e)
      {
        AStoreLogger.Error("[AStoreLocalDbManager] An exception has occurred while get row count!", e);
      }

      // Reached when the DataSet or table is missing, or reading it threw.
      return 0;
    }

    /// <summary>
    /// AStoreAppFileInfo 정보로부터 새로운 내부 DataRow를 생성한다.
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public bool InsertFromAppInfo(AStoreAppFileInfo info)
    {
      bool retVal = false;
      SQLiteTransaction transaction = null;

      try
      {
        // VALUES has no column list, so its 32 parameters must stay in the column order used by
        // CreateLocalDBTable; adding a column means changing both.
        String sqlText = string.Format("INSERT INTO {0} " +
                            "VALUES (@{1}, @{2}, @{3}, @{4}, @{5}, @{6}, @{7}, @{8}, @{9}, @{10}, " +
                                    "@{11}, @{12}, @{13}, @{14}, @{15}, @{16}, @{17}, @{18}, @{19}, @{20}, " +
                                    "@{21}, @{22}, @{23}, @{24}, @{25}, @{26}, @{27}, @{28}, @{29}, @{30}, " +
                                    "@{31}, @{32})",
                                    AStoreLocalDataEngineUtil.GetLocalDbName(),
                                    "Order_ID",
                                    "Title",
                                    "Version",
                                    "App_ID",
                                    "App_Version",
                                    "Product_ID",
                                    "Download_Date",
                                    "Install_Date",
                                    "IMEI",
                                    "Install_Complete",
                                    "Supported_Device",
                                    "Seller_ID",
                                    "Selling_Price",
                                    "Normal_Price",
                                    "Category",
                                    "Thumbnail_Path",
                                    "Thumbnail_URL",
                                    "Application_Type",
                                    "App_File_Path",
                                    "App_File_Size",
                                    "Real_App_Size",
                                    "Real_App_Offset",
                                    "User_ID",
                                    "Rate",
                                    "LCID",
                                    "Age_Limit",
                                    "Is_Hashed_App",
                                    "Is_Hacked_App",
                                    "Can_Resume",
                                    "Resume_Path",
                                    "Local_Data_Version",
                                    "Platform_Version"
                                    );

        // If anything below throws, the transaction is disposed in the catch block, which rolls it
        // back so the connection can begin later transactions.
        transaction = _sqlConn.BeginTransaction();

        SQLiteCommand cmd = new SQLiteCommand(sqlText, _sqlConn);
        cmd.Transaction = transaction;

        cmd.Parameters.Clear();
        // Parameters bind by name, so these calls may come in a different order from the VALUES
        // list, as Real_App_Size shows. Order_ID is filled from ShopID.
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Order_ID"), info.ShopID);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Title"), info.title);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Version"), info.version);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "App_ID"), info.AppID);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "App_Version"), info.AppVersion);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Real_App_Size"), info.RealAppSize);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Real_App_Offset"), info.RealAppOffset);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Product_ID"), info.productID);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Download_Date"), info.downloadDate);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Install_Date"), info.installDate);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "IMEI"), info.installDevIMEI);
        // Stored as a bit: an installComplete of 0 gives false, and any other value, such as 1 or
        // 2, gives true.
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Install_Complete"), (info.installComplete == 0) ? false : true);
        // Only the first supported model is stored; a null first entry becomes an empty string.
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Supported_Device"), info.supportedModels[0]??string.Empty);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "User_ID"), info.EMailID);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Seller_ID"), info.sellerID);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Selling_Price"), info.sellingPrice);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Normal_Price"), info.normalPrice);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Category"), info.category);
        // The thumbnail path is derived from the app file path, so a FilePath of C:\Apps\game
        // gives C:\Apps\game.img.
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Thumbnail_Path"), info.FilePath + ".img");
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Thumbnail_URL"), info.reserveString1);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Application_Type"), info.targetPlatform);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "App_File_Path"), info.FilePath);
        // The size columns are nvarchar, so numbers are stored as text; a size of 1048576 is
        // stored as the string 1048576.
        cmd.Parameters.AddWithValue(string.Format("@{0}", "App_File_Size"), info.FileSize.ToString());
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Rate"), info.rate);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "LCID"), info.LCID);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Age_Limit"), info.ageLimit);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Is_Hashed_App"), info.IsHashed);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Is_Hacked_App"), info.IsHacked);
        // A new record never starts as resumable, whatever the info holds.
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Can_Resume"), false);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Resume_Path"), string.Empty);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Local_Data_Version"), info.LocalDataVer.ToString());
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Platform_Version"), info.PlatformVer);

        int result = cmd.ExecuteNonQuery(); // no need to fire the reader, since no records will be returned
        transaction.Commit();

        // Reloads only after the commit, so the new row appears in LocalDataSet.
        LocalDataSet = GetDataSet();

        // ExecuteNonQuery returns the count of affected rows, 1 for this insert. A repeated
        // Order_ID and Product_ID pair breaks the primary key and throws instead, ending in the
        // catch with false.
        if (result > 0)
        {
          retVal = true;
        }
      }
      catch (Exception e)
      {
        AStoreLogger.Error("[AStoreLocalDbManager] An exception has occurred while convert AppInfo to DataRow!", e);

        if (transaction != null)
        {
          transaction.Dispose();
        }

        retVal = false;
      }

      return retVal;
    }

    /// <summary>
    /// AStoreAppFileInfo 정보로부터 기존 DataRow를 갱신한다.
    /// </summary>
    /// <param name="info"></param>
    public void UpdateDataRowFromAppInfo(AStoreAppFileInfo info)
    {
      try
      {
        // Only the install state, date, device and user change. Every row whose Order_ID matches
        // is updated, whatever its Product_ID.
        String sqlText = string.Format("UPDATE {0} SET {1}=@{1}, {2}=@{2}, {3}=@{3}, {4}=@{4} ",
                                        AStoreLocalDataEngineUtil.GetLocalDbName(),
                                        "Install_Complete",
                                        "Install_Date",
                                        "IMEI",
                                        "User_ID");

        sqlText += string.Format("WHERE {0}=@{0}",
                                  "Order_ID");

        SQLiteTransaction transaction = _sqlConn.BeginTransaction();

        SQLiteCommand cmd = new SQLiteCommand(sqlText, _sqlConn);
        cmd.Transaction = transaction;

        cmd.Parameters.Clear();
        // Here only an installComplete equal to 1 stores true; 0 or 2 stores false.
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Install_Complete"), (info.installComplete == 1) ? true : false);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Install_Date"), info.installDate);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "IMEI"), info.installDevIMEI);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "User_ID"), info.EMailID);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Order_ID"), info.ShopID);

        cmd.ExecuteNonQuery();
        transaction.Commit();

        // Reloads after the commit. An Order_ID that matches no row updates nothing and raises no
        // error, but the DataSet is still reloaded.
        LocalDataSet = GetDataSet();
      }
      catch (Exception e)
      {
        AStoreLogger.Error("[AStoreLocalDbManager] An exception has occurred while update DataRow!", e);
      }
    }

    /// <summary>
    /// DownloadStatusItem 정보로부터 기존 DataRow를 갱신한다.
    /// </summary>
    /// <param name="item"></param>
    public void UpdateDataRowFromDownloadItem(DownloadStatusItem item)
    {
      try
      {
        // Writes a new download over an existing order: version, app version, download date and
        // file path, again keyed by Order_ID alone.
        String sqlText = string.Format("UPDATE {0} SET {1}=@{1}, {2}=@{2}, {3}=@{3}, {4}=@{4} ",
                                        AStoreLocalDataEngineUtil.GetLocalDbName(),
                                        "Version",
                                        "App_Version",
                                        "Download_Date",
                                        "App_File_Path");

        sqlText += string.Format("WHERE {0}=@{0}",
                                  "Order_ID");

        SQLiteTransaction transaction = _sqlConn.BeginTransaction();

        SQLiteCommand cmd = new SQLiteCommand(sqlText, _sqlConn);
        cmd.Transaction = transaction;

        cmd.Parameters.Clear();
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Version"), item.Version);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "App_Version"), item.AppVersion);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Download_Date"), item.DownloadDate);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "App_File_Path"), item.AppPath);
        cmd.Parameters.AddWithValue(string.Format("@{0}", "Order_ID"), item.OrderID);

        cmd.ExecuteNonQuery();
        transaction.Commit();

        LocalDataSet = GetDataSet();

      }
      catch (Exception e)
      {
        AStoreLogger.Error("[AStoreLocalDbManager] An exception is occurred while update DataRow!", e);
      }
    }

    /// <summary>
    /// shopID, productID를 입력 받아 해당하는 DataRow를 삭제한다.
    /// shopID(ORDER_ID), productID(PRODUCT_ID) 모두 Primary Key이므로 2가지 값 모두 입력받는다.
    /// </summary>
    /// <param name="orderId"></param>
    /// <param name="productId"></param>
    public void DeleteWithKey(String orderId, String productId)
    {
      // The order must follow the PrimaryKey columns set in GetDataTable: Order_ID first, then
      // Product_ID.
      String[] findTheseVals = { orderId, productId };
      try
      {
        DataTable dt = GetDataTable();
        if (dt != null)
        {
          // Find works only because GetDataTable sets the two-column primary key; it returns null
          // when no row matches.
          DataRow findRow = dt.Rows.Find(findTheseVals);

          // A null row makes DeleteWithDataRow throw on its first column read, which its own catch
          // logs, so nothing is deleted.
          DeleteWithDataRow(findRow);
        }
      }
      catch (Exception e)
      {
        AStoreLogger.Error("[AStoreLocalDbManager] An exception has occurred while remove DataRow!", e);
      }

    }

    /// <summary>
    /// DataRow가 Locak DataSet의 Key이므로 DataRow가 입력되어 해당하는 DataRow를 Delete
    /// </summary>
    /// <param name="row"></param>
    public void DeleteWithDataRow(DataRow row)
    {
      try
      {
        // dataRow 삭제
        DataTable dt = GetDataTable();
        if (dt != null)
        {
          String sqlText = String.Format("DELETE FROM {0} WHERE {1}=@{1} AND {2}=@{2}",
                                          AStoreLocalDataEngineUtil.GetLocalDbName(),
                                          "Order_ID",
                                          "Product_ID"
                                          );
          // Key values are read before Delete, because a row marked deleted can no longer be read
          // through its current values.
          object orderIdValue = row["Order_ID"];
          object productIdValue = row["Product_ID"];

          // A row from an earlier DataSet, taken before a reload, is not in this table and gives
          // -1, so the call returns without deleting anything.
          int index = dt.Rows.IndexOf(row);
          if (index < 0 || index > dt.Rows.Count)
          {
            return;
          }

          // Marks the row as Deleted in memory; the adapter below sends that change to the file.
          dt.Rows[index].Delete();
          SQLiteDataAdapter adapter = new SQLiteDataAdapter();
          SQLiteTransaction transaction = _sqlConn.BeginTransaction();

          SQLiteCommand cmd = _sqlConn.CreateCommand();
          cmd.Transaction = transaction;
          cmd.CommandText = sqlText;
          // The parameters hold fixed values rather than column mappings, so the command deletes
          // this one key pair.
          cmd.Parameters.AddWithValue(string.Format("@{0}", "Order_ID"), orderIdValue);
          cmd.Parameters.AddWithValue(string.Format("@{0}", "Product_ID"), productIdValue);

          adapter.DeleteCommand = cmd;
          // Update runs DeleteCommand for the row in Deleted state and, on success, removes it
          // from dt, so LocalDataSet stays in step without a reload.
          adapter.Update(dt);

          // The commit comes after Update so the DELETE runs inside the transaction set on the
          // command.
          transaction.Commit();
        }
      }
      catch (Exception e)
      {
        AStoreLogger.Error("[AStoreLocalDbManager] An exception has occurred while remove DataRow!", e);
      }
    }

    /// <summary>
    /// Local Database를 생성한다.
    /// </summary>
    /// <returns></returns>
    private bool CreateLocalDBTable()
    {
      bool retVal = false;

      try
      {
        // The table takes the same base name as the database file.
        String sqlText = string.Format(@"CREATE TABLE {0} (", AStoreLocalDataEngineUtil.GetLocalDbName());

        sqlText += string.Format(@"{0} {1} ({2}), ", "Order_ID", "nvarchar", 30);
        sqlText += string.Format(@"{0} {1} ({2}), ", "Title", "nvarchar", 2000);
        sqlText += string.Format(@"{0} {1} ({2}), ", "Version", "nvarchar", 30);
        sqlText += string.Format(@"{0} {1} ({2}), ", "App_ID", "nvarchar", 1000);
        sqlText += string.Format(@"{0} {1} ({2}), ", "App_Version", "nvarchar", 30);
        sqlText += string.Format(@"{0} {1} ({2}), ", "Product_ID", "nvarchar", 30);
        sqlText += string.Format(@"{0} {1} ({2}), ", "Download_Date", "nvarchar", 30);
        sqlText += string.Format(@"{0} {1} ({2}), ", "Install_Date", "nvarchar", 30);
        sqlText += string.Format(@"{0} {1} ({2}), ", "IMEI", "nvarchar", 50);
        // The bit columns hold the booleans bound by the insert and update methods.
        sqlText += string.Format(@"{0} {1}, ", "Install_Complete", "bit");
        sqlText += string.Format(@"{0} {1} ({2}), ", "Supported_Device", "nvarchar", 1000);
        sqlText += string.Format(@"{0} {1} ({2}), ", "Seller_ID", "nvarchar", 200);
        sqlText += string.Format(@"{0} {1} ({2}), ", "Selling_Price", "nvarchar", 30);
        sqlText += string.Format(@"{0} {1} ({2}), ", "Normal_Price", "nvarchar", 30);
        sqlText += string.Format(@"{0} {1} ({2}), ", "Category", "nvarchar", 100);
        sqlText += string.Format(@"{0} {1} ({2}), ", "Thumbnail_Path", "nvarchar", 2000);
        sqlText += string.Format(@"{0} {1} ({2}), ", "Thumbnail_URL", "nvarchar", 800);
        sqlText += string.Format(@"{0} {1} ({2}), ", "Application_Type", "nvarchar", 30);
        sqlText += string.Format(@"{0} {1} ({2}), ", "App_File_Path", "nvarchar", 800);
        sqlText += string.Format(@"{0} {1} ({2}), ", "App_File_Size", "nvarchar", 50);
        sqlText += string.Format(@"{0} {1} ({2}), ", "Real_App_Size", "nvarchar", 50);
        sqlText += string.Format(@"{0} {1} ({2}), ", "Real_App_Offset", "nvarchar", 20);
        sqlText += string.Format(@"{0} {1} ({2}), ", "User_ID", "nvarchar", 100);
        sqlText += string.Format(@"{0} {1} ({2}), ", "Rate", "nvarchar", 20);
        sqlText += string.Format(@"{0} {1} ({2}), ", "LCID", "nvarchar", 50);
        sqlText += string.Format(@"{0} {1} ({2}), ", "Age_Limit", "nvarchar", 20);
        sqlText += string.Format(@"{0} {1}, ", "Is_Hashed_App", "bit");
        sqlText += string.Format(@"{0} {1}, ", "Is_Hacked_App", "bit");
        sqlText += string.Format(@"{0} {1}, ", "Can_Resume", "bit");
        sqlText += string.Format(@"{0} {1} ({2}), ", "Resume_Path", "nvarchar", 800);
        sqlText += string.Format(@"{0} {1} ({2}), ", "Local_Data_Version", "nvarchar", 100);
        sqlText += string.Format(@"{0} {1} ({2}), ", "Platform_Version", "nvarchar", 100);

        // Order_ID and Product_ID together form the key, so one order may hold several products,
        // and an insert that repeats both values fails.
        sqlText += string.Format("PRIMARY KEY ({0}, {1})",
                      "Order_ID",
                      "Product_ID");

        sqlText += ")";

        // Runs without a transaction, as a single statement.
        SQLiteCommand cmd = new SQLiteCommand(sqlText, _sqlConn);
        cmd.ExecuteNonQuery();

        retVal = true;
        AStoreLogger.Information("[AStoreLocalDbUtil] Local DB Table is created.");
      }
      catch (Exception ec)
      {
        AStoreLogger.Error("[AStoreLocalDbManager] An exception has occurred while create local DB!", ec);
        retVal = false;
      }

      return retVal;
    }

    /// <summary>
    /// Local Database 파일로 부터 DataSet을 생성하여 리턴한다.
    /// </summary>
    /// <returns></returns>
    private DataSet GetDataSet()
    {
      DataSet ds = null;

      try
      {
        ds = new DataSet();

        String sqlText = string.Format("SELECT * FROM {0}", AStoreLocalDataEngineUtil.GetLocalDbName());
        // The read runs inside a transaction that is committed once the fill is done.
        SQLiteTransaction transaction = _sqlConn.BeginTransaction();

        SQLiteCommand cmd = _sqlConn.CreateCommand();
        cmd.Transaction = transaction;
        cmd.CommandText = sqlText;

        SQLiteDataAdapter sqlAdapter = new SQLiteDataAdapter();
        sqlAdapter.SelectCommand = cmd;
        // Naming the filled table after the database name lets GetDataTable find it by that name.
        sqlAdapter.Fill(ds, AStoreLocalDataEngineUtil.GetLocalDbName());

        transaction.Commit();
      }
      catch (Exception e)
      {
        AStoreLogger.Error("[AStoreLocalDbManager] An exception has occurred while extract DataSet from local DB!", e);
        // On failure, callers see a null DataSet rather than a partly filled one.
        ds = null;
      }

      return ds;
    }

    // 조회, 변경시에 사용하는 DataTable을 리턴한다.
    private DataTable GetDataTable()
    {
      // A null DataSet, left by a failed reload, gives a null table, which each caller checks.
      if (null == LocalDataSet)
      {
        return null;
      }

      DataTable dt = LocalDataSet.Tables[AStoreLocalDataEngineUtil.GetLocalDbName()];
      // The key is set on every call because each reload brings a fresh table without one, and
      // Rows.Find in DeleteWithKey needs it.
      dt.PrimaryKey = new DataColumn[] { dt.Columns["Order_ID"], dt.Columns["Product_ID"] };

      return dt;
    }

    /// <summary>
    /// 메모리에 존재하는 DataSet
    /// </summary>
    public DataSet LocalDataSet
    {
      get
      {
        return _localDataSet;
      }
      private set
      {
        // Private, so only this class replaces the snapshot, which it does after each insert,
        // update and refresh.
        _localDataSet = value;
      }
    }
  }
}
