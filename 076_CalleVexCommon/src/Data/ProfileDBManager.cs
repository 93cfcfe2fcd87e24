/*
 * Keeps one shared connection to the SQLite file MSProInfo.dat in the registry working folder.
 * Construction opens it, loads all VideoInfo rows into a static DataSet and hooks RowUpdated so
 * inserted rows get their key in NID. GetData refills that same table with a filtered query.
 */
using System;
using CalleVex.Common.Util;
using System.Data;
using System.Data.SQLite;


namespace CalleVex.Common.Data
{
	public sealed class ProfileDBManager
	{
		/// <summary>
		/// Must stay declared before _instance, because static initializers run in textual order
		/// and the constructor's Initialize fills this set.
		/// </summary>
		private static DataSet _dataSet = new DataSet();
		private static ProfileDBManager _instance = new ProfileDBManager();
		
		public static ProfileDBManager Instance { get {return _instance;} }

		private static SQLiteConnection _dbConnect;
		private static SQLiteDataAdapter	_dataAdapter;
		private static SQLiteCommand _dbCommand;
		
		#region ProfileDBManger constructor, destructor
		public ProfileDBManager()
		{
			String WorkingFolder = RegistryManager.WorkingFolder;

			string strWorkingFolder = "Data Source=" + WorkingFolder + "\\MSProInfo.dat";

			_dbConnect = new SQLiteConnection(strWorkingFolder);

			Initialize();
		}

		~ProfileDBManager()
		{
			_dbCommand.Dispose();
			_dbConnect.Close();
		}
		#endregion ProfileDBManger constructor, destructor

		private static void Adapter_RowUpdated(object sender, System.Data.Common.RowUpdatedEventArgs e)
		{
			if (e.StatementType == StatementType.Insert)
			{
				// Reads the rowid SQLite gave the just-inserted row and stores it in NID, using
				// the shared command on the same connection.
				_dbCommand.CommandText = "SELECT last_insert_rowid()";
				e.Row["NID"] = _dbCommand.ExecuteScalar();
			}
		}

		private void Initialize()
		{
			_dbConnect.Open();
			_dbCommand = _dbConnect.CreateCommand();

			string strSelect = "select * from VideoInfo";
			_dataAdapter = new SQLiteDataAdapter(strSelect, _dbConnect);

			_dataAdapter.Fill(_dataSet, "VideoInfo");

			_dataAdapter.RowUpdated += new EventHandler<System.Data.Common.RowUpdatedEventArgs>(Adapter_RowUpdated);
		}

		public DataTable GetData( string strColumn, string strData, string strOption)
		{
			// With strColumn "ModelName" and a null option, this yields: select ModelName from
			// VideoInfo where Device=@Device and convertext != "NOT" Order by USE_COUNT DESC.
			string strSelect = string.Format("select {0} from VideoInfo where Device=@Device and convertext != " + "\"" + "NOT" + "\"", strColumn);

			if (strOption != null)
			{
				strSelect += "and ModelName=@ModelName";
			}

			strSelect += string.Format(" Order by USE_COUNT DESC");

			SQLiteDataAdapter adpaterDevice = new SQLiteDataAdapter(strSelect, _dbConnect);
			adpaterDevice.SelectCommand.Parameters.AddWithValue("@Device", strData ?? string.Empty);

			if (strOption != null)
			{
				adpaterDevice.SelectCommand.Parameters.AddWithValue("@ModelName", strOption);
			}

			// Empties the shared table's rows and columns so the fill below rebuilds it from this
			// query alone, which also changes the table for any caller holding it.
			DataTable tempTable = _dataSet.Tables[0];

			if (tempTable != null)
			{
				tempTable.Clear();
				tempTable.Columns.Clear();
			}

			adpaterDevice.Fill(_dataSet, "VideoInfo");

			return _dataSet.Tables[0];
		}
	}
}
