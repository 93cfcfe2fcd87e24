/*
 * Models a memo record with dates, location text and attached file links, and builds the SQL
 * INSERT that stores it. CreateSMemoQuery also appends the column names and raw values to the
 * static Fields and Values lists. All instances share these lists, they grow with every call, and
 * nothing in this class clears them. Clone deep-copies the links, while Compare matches only on
 * the two dates.
 */
namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
	using System;
	using System.Collections.Generic;
	using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

	[Serializable]
	public class SMemoItem : ICloneable
	{
		private static List<string> _fields = new List<string>();

		private static List<object> _values = new List<object>();

		#region DataMember Get, Set Zone
		public int RecordID { get; set; }

		public string CreateDate { get; set; }

		public string ModifiedDate { get; set; }

		public string Location { get; set; }

		public string LocationDecode { get; set; }

		public List<SMemolink> FilePath { get; set; }

		#endregion

		public static List<string> Fields
		{
			get { return _fields; }
		}

		public static List<object> Values
		{
			get { return _values; }
		}

		public SMemoItem()
		{
			this.CreateDate = "";
			this.ModifiedDate = "";
			this.Location = "";
			this.LocationDecode = "";
			this.FilePath = new List<SMemolink>();
		}

		~SMemoItem()
		{
		}

		public object Clone()
		{
			
			SMemoItem cloneItem = new SMemoItem();
			cloneItem.RecordID = this.RecordID;
			cloneItem.CreateDate = this.CreateDate;
			cloneItem.ModifiedDate = this.ModifiedDate;
			cloneItem.Location = this.Location;
			cloneItem.LocationDecode = this.LocationDecode;

			// Links are cloned one by one so the copy doesn't share SMemolink objects; a null or
			// empty list becomes a fresh empty list.
			if (this.FilePath != null && this.FilePath.Count > 0)
			{
				foreach (SMemolink item in this.FilePath)
				{
					cloneItem.FilePath.Add(item.Clone() as SMemolink);
				}
			}
			else
			{
				cloneItem.FilePath = new List<SMemolink>();
			}
			
			return cloneItem;
		}

		#region Query Generation Zone
		//              STATIC METHOD, FUNCTION                 //
		//////////////////////////////////////////////////////////

		public static string CreateSMemoQuery(SMemoItem item, IDeviceConnection connection)
		{
			string query = "INSERT INTO SMEMO(";
			string queryFields = "";
			string queryValues = ") VALUES ('";

			queryFields = "CREATE_DATE, MODIFY_DATE, LOCATION";

			// Values are quoted after their single quotes are doubled. A null date or location
			// becomes an empty quoted string, because concatenating null adds nothing. The result
			// has the form INSERT INTO SMEMO(CREATE_DATE, MODIFY_DATE, LOCATION) VALUES ('a', 'b',
			// 'c').
			queryValues += MakeInsertableString(item.CreateDate) + "', '" + MakeInsertableString(item.ModifiedDate) + "', '" + MakeInsertableString(item.Location);

			
			_fields.Add("CREATE_DATE");
			_values.Add(item.CreateDate);
			_fields.Add("MODIFY_DATE");
			_values.Add(item.ModifiedDate);
			_fields.Add("LOCATION");
			_values.Add(item.Location);
			
			// Create Insert Query
			return query + queryFields + queryValues + "')";
		}

		#endregion

		/// <summary>
		/// Doubles each single quote for a SQL literal, so it's becomes it''s. Null and quote-free
		/// input come back unchanged.
		/// </summary>
		private static string MakeInsertableString(string strString)
		{
			if (strString == null)
				return strString;

			int nResult = strString.IndexOf("'");
			if (nResult == -1)
				return strString;

			string strReturn = strString;
			strReturn = strString.Trim();
			strReturn = strString.Replace("'", "''");

			return strReturn;
		}


		#region MakeSchemaArray
		/// <summary>
		/// Turns a comma-separated list of column definitions into column names, prefixed by ID and
		/// SUID. For "NAME TEXT," followed by a line break and " AGE INT", the break and the space
		/// after the comma are removed, giving ID, SUID, NAME, AGE.
		/// </summary>
		private static string[] MakeSchemaArray(string schema)
		{
			if (schema == null)
				return null;

			string[] schemaArray = null;
			char[] separator = new char[] { ',' };

			schema = schema.Replace(",\r\n", ",");
			schema = schema.Replace(", \r\n", ",");
			schema = schema.Replace(",\r\r\n", ",");
			schema = schema.Replace(", \r\r\n", ",");
			schema = schema.Replace(",\t\r\n", ",");
			schema = schema.Replace(", \t\r\n", ",");
			schema = schema.Replace("\t", " ");
			schema = schema.Replace(", ", ",");
			schema = schema.TrimStart(' ');
			string strBlank = " ";

			// Shortens runs of spaces, working from 2 up to 20 wide.
			for(int i = 0 ; i < 20 ; i++)
			{
				schema = schema.Replace(strBlank, " ");
				strBlank += " ";
			}


			string[] stringArray = schema.Split(separator);

			schemaArray = new string[stringArray.Length + 2];

			
			int schemaCount = 0;

			schemaArray.SetValue("ID", schemaCount++);
			schemaArray.SetValue("SUID", schemaCount++);
			

			string[] splitSchema;
			foreach(string str in stringArray)
			{
				splitSchema = str.Trim().Split(' ');
				schemaArray.SetValue(splitSchema[0], schemaCount++);
			}

			return schemaArray;

		} 
		#endregion
		/// <summary>
		/// Returns -1 when item is null, 1 when either date string differs, and 0 otherwise.
		/// Location and FilePath are ignored.
		/// </summary>
		public int Compare(SMemoItem item)
		{
			if (this == null || item == null)
			{
				return -1;
			}

			if (item.CreateDate != this.CreateDate) { return 1; }

			if (item.ModifiedDate != this.ModifiedDate) { return 1; }

			return 0;
		}

	}
}
