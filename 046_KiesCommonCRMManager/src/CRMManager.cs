/*
 * Keeps usage counters in one database-backed DataTable, with one row per distinct category,
 * action, parameter and success flag, and uploads them in two forms. The AddAction and SetValue
 * overloads find or create the matching row, raise its Count and write it back through the plugin
 * host's CoreDBManager. Init, which the constructor runs, must have loaded the table before any of
 * that works. SendCRMDataToServer turns the rows into a grouped XML report (MakeCRMXML), zips it,
 * posts it and stores the send time. It then builds a second XML tree (MakeCRMXMLCCR, with
 * GetCCRDataInfo mapping each row) and flattens that tree to JSON (MakeCCRData). Between the two
 * uploads the rows are deleted, and the JSON is then posted as a multipart form together with
 * device and version fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Reflection;
using System.IO;
using System.Xml;
using System.Management;
using System.Security.Cryptography;
using System.Globalization;
using System.Net;
using Microsoft.Win32;
using ZipStore;

using Kies.Interface.Framework;
using Kies.Interface.Database;
using Kies.Interface.Util;

using Kies.Common.Util;

namespace Kies.Common.CRMManager
{
	/// <summary>
	/// Counting, both report builders and the clearing step all read or change the single table
	/// held in _crmDataTable, which is reached through CRMDataTable.
	/// </summary>
	public class CRMManager : ICRMManager
	{
		/// <summary>
		/// Init passes this name to GetTable, and every UpdateTable call uses it too. CreateTable
		/// makes the table under the name given in the schema resource and then looks it up by this
		/// one, so the two names have to agree for a table to be found.
		/// </summary>
		public const string CRM_TABLE_NAME = "CRMData";

		/// <summary>
		/// Only ConnectStatus parameters are checked for this prefix, and the check ignores case,
		/// so "0X1F" is read as hex just like "0x1f".
		/// </summary>
		private const string HEX_PREFIX = "0x";

		public const string CRMDATA_TABLE_NAME = "CRMData";

        #region ## 9th Survey ##

        /// <summary>
        /// Runs the whole upload in a fixed order. It zips and posts the XML report, records the
        /// send time, and builds the survey JSON. Only then does it clear the counters and post the
        /// JSON. Any exception stops the sequence at that point and is logged, and the method
        /// itself never throws.
        /// </summary>
        public void SendCRMDataToServer()
        {
            try
            {
                // The stored value is the text of a DateTime written by an earlier call. An empty
                // result is treated below as the first run.
                string settedTime = RegistryManager.GetValue(string.Empty, "CRM-Sent-Date", string.Empty);

                DateTime time;
                time = new DateTime();

                DateTime.TryParse(settedTime, out time);

                DateTime premionth = DateTime.Now;

                TimeSpan timeDiff = premionth - time;
                // On the first run the current time is stored at once, so the value exists even if
                // the upload below fails. It is written again after the first server answers.
                if (settedTime == string.Empty)
                {
                    ////First Time
                    RegistryManager.SetValue(string.Empty, "CRM-Sent-Date", DateTime.Now, RegistryValueKind.String);
                }

                // The report is built in memory. MakeCRMXML returns false when the table has no
                // rows, so an empty table sends nothing and leaves the stored send date alone.
                MemoryStream stream = new MemoryStream();
                if (!MakeCRMXML(stream))
                {
                    ////CRM Data Make Fail
                    stream.Close();
                    OBRARENLogger.Log("MakeCRMXML Fail");
                    return;
                }

                // The target address can be overridden through the CRMURL registry value. The
                // built-in address is the fallback passed to GetValue.
                string url = RegistryManager.GetValue(string.Empty, "CRMURL", "https://crm.vendor.example/Crm20GatherServlet");

                WebRequest request = WebRequest.Create(url);
                request.Method = "POST";

                // The timeout is in milliseconds, so this request gets five seconds both for
                // opening the request stream and for the response. The survey request below keeps
                // the default timeout.
                request.Timeout = 5000;

                using (MemoryStream ms = new MemoryStream())
                {
                    //Creating a zip file of CRM data
                    ZipStorer zip = ZipStorer.Create(ms, string.Empty);
                    // MakeCRMXML leaves the stream positioned at its end after saving. Without
                    // this rewind AddStream would read nothing and the archive entry would be
                    // empty.
                    stream.Position = 0;
                    // This marks the entry name as UTF-8 in the archive headers.
                    zip.EncodeUTF8 = true;
                    // The archive holds exactly one deflated entry, stamped with the current time
                    // and carrying no comment.
                    zip.AddStream(ZipStorer.Compression.Deflate, "KiesCRMData.xml", stream, DateTime.Now, string.Empty);

                    // Close writes the zip's central directory, so it comes before the bytes are taken.
                    zip.Close();
                    //Convert Zip file into Byte Stream
                    byte[] byteArray = ms.ToArray();

                    // The body is the raw archive bytes followed by a single zero byte, not form
                    // fields.
                    request.ContentType = "application/x-www-form-urlencoded";
                    //Specify the length of ByteStream
                    request.ContentLength = byteArray.Length + 1;
                    //Get ready to write the data to the stream
                    Stream crmDataStream = request.GetRequestStream();
                    //Write the data
                    crmDataStream.Write(byteArray, 0, byteArray.Length);
                    // This zero byte is the extra one counted in ContentLength. A 1,200-byte
                    // archive is declared and sent as 1,201 bytes, so the two must change
                    // together.
                    crmDataStream.WriteByte(0);

                    // Close streams
                    crmDataStream.Close();
                }
                // The uncompressed report is no longer needed once its bytes are inside the
                // archive.
                stream.Close();
                ///////////////////////////////


                // Sends the request and waits for a response.
                WebResponse response = request.GetResponse();

                // GetResponse throws for error statuses, which sends control to the catch before
                // the send date is updated or the rows are cleared. The status line and body are
                // only written to the console and do not change what happens next.
                Console.WriteLine(((HttpWebResponse)response).StatusDescription);

                // Get the stream containing content returned by the server.
                Stream dataStream = response.GetResponseStream();

                // Open the stream using a StreamReader for easy access.
                StreamReader reader = new StreamReader(dataStream);

                // Read the content.
                string responseFromServer = reader.ReadToEnd();

                // Display the content.
                Console.WriteLine(responseFromServer);

                // Clean up the streams and the response.
                reader.Close();
                // Each of the reader, the stream and the response is closed to release the
                // connection before the second request opens another.
                dataStream.Close();
                response.Close();
                ///////////////////////////////

                // Update Registry
                RegistryManager.SetValue(string.Empty, "CRM-Sent-Date", DateTime.Now, RegistryValueKind.String);

                // CCR
                string ccrData = MakeCCRData(premionth);
                // premionth was captured at the start, so every survey value is stamped with the
                // time this send began. An empty result returns here before the rows are deleted,
                // so the counters stay in the table for the next call.
                if (string.IsNullOrEmpty(ccrData))
                {
                    OBRARENLogger.Log("MakeCCRData Fail : nothing to send.");
                    return;
                }

                // By this point the first server has accepted the report and the survey text is
                // already held in ccrData. Deleting marks every row, and the second upload below
                // works only from that text, not from the table.
                foreach (DataRow row in CRMDataTable.Rows)
                {
                    row.Delete();
                }

                // This hands the marked rows to the database manager so the deletions are written
                // to the stored table as well.
                _pluginHost.CoreDBManager.UpdateTable(CRM_TABLE_NAME);
                /////////////////////////////////
                string boundary = "----------------------------" + DateTime.Now.Ticks.ToString("x");
                // The boundary is a run of dashes followed by the current tick count in hex, so
                // each send uses a different marker. These bytes are the final marker, written
                // once after all fields.
                byte[] boundarybytes = Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");

                // Each field opens with CRLF, two dashes, the boundary, its header line and a
                // blank line, then its value with no CRLF after it. The next field's leading CRLF
                // closes the previous value.
                string formdataTemplate = "\r\n--" + boundary +
                                            "\r\nContent-Disposition: form-data; name=\"{0}\";\r\n\r\n{1}";

                List<string> formitems = new List<string>();
                // The device is identified by an MD5 hex digest of its first network adapter's MAC
                // address, never by the raw address.
                formitems.Add(string.Format(formdataTemplate, "deviceID", GetMD5EncryptedMacAddress()));
                formitems.Add(string.Format(formdataTemplate, "modelName", "Kies"));
                // The version goes through the same fallbacks GetKiesVersion uses, so this field
                // is never empty.
                formitems.Add(string.Format(formdataTemplate, "modelVer", GetKiesVersion()));
                formitems.Add(string.Format(formdataTemplate, "surveyVer", "1.0"));
                // The region comes from RegistryManager, the same source MakeCRMXML uses for its
                // Region element.
                formitems.Add(string.Format(formdataTemplate, "regionCode", RegistryManager.Region));
                formitems.Add(string.Format(formdataTemplate, "localeCode", _pluginHost.EnvironVar.Locale));
                formitems.Add(string.Format(formdataTemplate, "surveyType", "Dynamic"));
                // The whole JSON document from MakeCCRData travels as the text of this single form
                // field.
                formitems.Add(string.Format(formdataTemplate, "surveyResponse", ccrData));

                using (MemoryStream ms = new MemoryStream())
                {
                    foreach (string item in formitems)
                    {
                        // Field text is encoded as UTF-8, so non-ASCII characters in survey values
                        // reach the body intact. The boundary bytes are ASCII.
                        byte[] itembytes = Encoding.UTF8.GetBytes(item);
                        ms.Write(itembytes, 0, itembytes.Length);
                    }

                    //Merely use byte array to write boundary text
                    ms.Write(boundarybytes, 0, boundarybytes.Length);

                    // Unlike the first endpoint, this address is fixed in code and cannot be
                    // overridden from the registry.
                    string URL = "http://ccr.vendor.example/crashLog/upload/crashdata/usageProcessor.php";
                    HttpWebRequest surveyRequest = WebRequest.Create(URL) as HttpWebRequest;

                    // The header names the same boundary string that was written into the body;
                    // they come from one variable, so they cannot drift apart.
                    surveyRequest.ContentType = "multipart/form-data; boundary=" + boundary;
                    surveyRequest.Method = "POST";
                    surveyRequest.KeepAlive = true;
                    // The current Windows user's default credentials are offered only if the
                    // server challenges for authentication.
                    surveyRequest.Credentials = System.Net.CredentialCache.DefaultCredentials;
                    surveyRequest.UserAgent = "QUAVILOR_KIES";
                    // The length covers every field plus the final boundary, exactly the bytes
                    // copied out of ms below.
                    surveyRequest.ContentLength = ms.Length;

                    // Write out the file contents
                    Stream postStream = surveyRequest.GetRequestStream();
                    // Writing left the position at the end, so it is rewound before the whole body
                    // is copied into tempBuffer.
                    ms.Position = 0;
                    byte[] tempBuffer = new byte[ms.Length];
                    ms.Read(tempBuffer, 0, tempBuffer.Length);
                    // Closing ms here is harmless because tempBuffer already holds a full copy of
                    // the body.
                    ms.Close();
                    postStream.Write(tempBuffer, 0, tempBuffer.Length);
                    postStream.Close();

                    // Send Msg
                    // Sends the HttpWebRequest and waits for a response.
                    response = surveyRequest.GetResponse();
                    // As with the first request, an error status throws into the catch. The
                    // counters have already been deleted at that point, so only the survey upload
                    // is lost.
                    Console.WriteLine(((HttpWebResponse)response).StatusDescription);

                    // Get the stream containing content returned by the server.
                    dataStream = response.GetResponseStream();

                    // Open the stream using a StreamReader for easy access.
                    reader = new StreamReader(dataStream);

                    // Read the content.
                    responseFromServer = reader.ReadToEnd();

                    // Display the content.
                    Console.WriteLine(responseFromServer);

                    // Clean up the streams and the response.
                    reader.Close();
                    dataStream.Close();
                    // The survey response is only printed. Nothing records that the second upload
                    // succeeded.
                    response.Close();
                }
                ///////////////////////////////
            }
            catch (Exception ex)
            {
                // Only the exception message is logged. How much was done depends on where the
                // throw happened. For example, a failed first POST leaves both the send date and
                // the rows untouched.
                OBRARENLogger.Log(string.Format("[CRM] SendCRMDataToServer Exception :  {0}", ex.Message));
            }
        }

        /// <summary>
        /// Flattens the tree from MakeCRMXMLCCR into JSON nested by root name, category Name and
        /// entry Name, giving each entry a dataType and an answer. Returns an empty string when
        /// there is no tree, no root element or no category under it, and the caller treats empty
        /// as nothing to send.
        /// </summary>
        private string MakeCCRData(DateTime date)
        {
            XmlDocument doc = MakeCRMXMLCCR();
            if (doc == null)
            {
                return string.Empty;
            }

            if (doc.DocumentElement == null)
            {
                return string.Empty;
            }

            // Whenever the table has rows, the root has at least the MainFrame category that
            // MakeCRMXMLCCR always adds first.
            XmlNodeList DocumentChildList = doc.DocumentElement.ChildNodes;
            if (DocumentChildList.Count <= 0)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            // The outermost key is the root element's name, so the result starts with that key
            // wrapped around the map of categories.
            sb.AppendFormat("\"{0}\":", doc.DocumentElement.Name);
            sb.Append("{");

            // 공통
            bool bTag = false;
            // bTag through bTag4 decide where commas go at the category, entry and value levels.
            // bTag3 additionally records whether an entry has any non-empty value.
            bool bTag2 = false;
            bool bTag3 = false;
            bool bTag4 = false;
            bool bStringType = false;
            bool bArrayType = false;
            // This builds year-month-day hour:minute:second with zero padding from the local time
            // passed in. Minute 7 becomes "07", and the year always has four digits.
            string formatedate = string.Format("{0}-{1}-{2} {3}:{4}:{5}",
                                                date.Year.ToString("D4"),
                                                date.Month.ToString("D2"),
                                                date.Day.ToString("D2"),
                                                date.Hour.ToString("D2"),
                                                date.Minute.ToString("D2"),
                                                date.Second.ToString("D2"));

            string ccrDataType;

            bTag = false;
            // Each Category element becomes one JSON key taken from its Name attribute. bTag
            // places a comma before every category except the first.
            foreach (XmlNode categoryNode in DocumentChildList)
            {
                if (bTag)
                {
                    sb.Append(",");
                }
                else
                {
                    bTag = true;
                }

                // level1
                sb.AppendFormat("\"{0}\":", categoryNode.Attributes["Name"].Value);
                sb.Append("{");

                bTag2 = false;
                // Every child here is an L3String element, because MakeCRMXMLCCR appends nothing
                // else under a category, which is why the cast to XmlElement holds.
                foreach (XmlElement actionNode in categoryNode.ChildNodes)
                {
                    if (bTag2)
                    {
                        sb.Append(",");
                    }
                    else
                    {
                        bTag2 = true;
                    }

                    // The Type attribute comes from GetCCRDataInfo, or is "S" for the version
                    // entry, and decides both quoting and shape below.
                    ccrDataType = actionNode.Attributes["Type"].Value;

                    // level2
                    sb.AppendFormat("\"{0}\":", actionNode.Attributes["Name"].Value);
                    sb.Append("{");

                    //dataType
                    sb.AppendFormat("\"dataType\":\"{0}\",", ccrDataType);

                    // S and SA values are quoted and escaped here. N, NA, O and OA values are
                    // copied as they are. The A suffix selects the shape with one shared value
                    // array and timestamp instead of a list of value objects.
                    switch (ccrDataType)
                    {
                        case "S":
                            bStringType = true;
                            bArrayType = false;
                            break;
                        case "N":
                        case "O":
                            bStringType = false;
                            bArrayType = false;
                            break;
                        case "SA":
                            bStringType = true;
                            bArrayType = true;
                            break;
                        case "NA":
                        case "OA":
                            bStringType = false;
                            bArrayType = true;
                            break;
                        default:
                            continue;
                    }

                    // Single-value shape: "answer" is a list holding one object with "value" and
                    // "dateTime" for each Data element. One S Data "x" gives
                    // "answer":[{"value":"x","dateTime":"..."}].
                    if (bArrayType == false)
                    {
                        // level3 string (value == string)
                        sb.Append("\"answer\":");
                        sb.Append("[");

                        // NoParam 추가하면 Sum에 들어가기 때문에 Data가 없으면 보내도 들어가지 않음 NoParam를 보내지 않도록 예외처리
                        bTag3 = false;
                        // This looks for any Data element with text. If none has any, nothing is
                        // written and the list stays "[]".
                        foreach (XmlElement answerNode in actionNode.ChildNodes)
                        {
                            if (!string.IsNullOrEmpty(answerNode.InnerText))
                            {
                                bTag3 = true;
                                break;
                            }
                        }

                        bTag4 = false;
                        foreach (XmlElement valueNode in actionNode.ChildNodes)
                        {
                            // A comma is written only before the second and later values, and only
                            // when values are being written at all.
                            if (bTag4 && bTag3)
                            {
                                sb.Append(",");
                            }
                            else
                            {
                                bTag4 = true;
                            }

                            // Values are written only when at least one entry has text; an entry
                            // with no text is then sent as "(No Param)" for string types, and
                            // commas are written only between values.
                            if (bTag3)
                            {
                                sb.Append("{");
                                sb.Append("\"value\":");
                                if (bStringType)
                                {
                                    sb.Append("\"");
                                    // Values are escaped here rather than in GetCCRDataInfo, so S
                                    // and SA data can be handed over raw. Empty text is sent as
                                    // "(No Param)".
                                    sb.Append(string.IsNullOrEmpty(valueNode.InnerText) ? "(No Param)" : EscapeJson(valueNode.InnerText));
                                    sb.Append("\"");
                                }
                                else
                                {
                                    // O and OA data is already JSON object text built and escaped
                                    // in GetCCRDataInfo. Quoting it here would turn the object
                                    // into a plain string.
                                    sb.Append(valueNode.InnerText);
                                }
                                sb.Append(",");
                                sb.AppendFormat("\"dateTime\":\"{0}\"", formatedate);
                                sb.Append("}");
                            }
                        }

                        sb.Append("]");
                    }
                    else
                    {
                        // level3 array (value == array)
                        sb.Append("\"answer\":");
                        // Array shape: "answer" is one object whose "value" is an array of every
                        // Data value plus a single "dateTime". Two SA Data elements "AutoRun" give
                        // "value":["AutoRun","AutoRun"], and repeats stay as separate entries.
                        sb.Append("{");
                        sb.Append("\"value\":");
                        sb.Append("[");

                        // NoParam 추가하면 Sum에 들어가기 때문에 Data가 없으면 보내도 들어가지 않음 NoParam를 보내지 않도록 예외처리
                        bTag3 = false;
                        foreach (XmlElement answerNode in actionNode.ChildNodes)
                        {
                            if (!string.IsNullOrEmpty(answerNode.InnerText))
                            {
                                bTag3 = true;
                                break;
                            }
                        }

                        bTag4 = false;
                        // The comma rule matches the single-value branch, but values go in bare,
                        // with no per-value wrapper or timestamp.
                        foreach (XmlElement valueNode in actionNode.ChildNodes)
                        {
                            if (bTag4 && bTag3)
                            {
                                sb.Append(",");
                            }
                            else
                            {
                                bTag4 = true;
                            }

                            if (bTag3)
                            {
                                if (bStringType)
                                {
                                    sb.Append("\"");
                                    sb.Append(string.IsNullOrEmpty(valueNode.InnerText) ? "(No Param)" : EscapeJson(valueNode.InnerText));
                                    sb.Append("\"");
                                }
                                else
                                {
                                    sb.Append(valueNode.InnerText);
                                }
                            }
                        }

                        sb.Append("]");
                        sb.Append(",");
                        sb.AppendFormat("\"dateTime\":\"{0}\"", formatedate);
                        sb.Append("}");
                    }

                    // end - level2
                    sb.Append("}");
                }

                // end - level1
                sb.Append("}");
            }

            // These close the category map and then the outer object opened with the root name.
            sb.Append("}");
            sb.Append("}");

            return sb.ToString();
        }
        #endregion

#region crmFunctions
		// CRMHelper
		private DataTable _crmDataTable;

		/// <summary>
		/// This is the host whose CoreDBManager stores the table and whose EnvironVar supplies
		/// locale and version. _crmDataTable, declared just above, is set only by Init and is null
		/// if loading failed.
		/// </summary>
		private IPluginHost _pluginHost;

		/// <summary>
		/// Init runs inside the constructor, so the host's database manager has to be usable before
		/// this object is created.
		/// </summary>
		public CRMManager(IPluginHost pluginHost)
		{
			_pluginHost = pluginHost;

			Init();
		}

		private string _disconnectDeviceName;

		/// <summary>
		/// Keeps the name of the device that was last disconnected.
		/// </summary>
		public void SetDisconnectDeviceName(string devname)
		{
			_disconnectDeviceName = devname;
		}

		/// <summary>
		/// This counts one more successful occurrence with an empty parameter, which is the
		/// commonest form of a counter.
		/// </summary>
		public bool AddAction(CRM_Category category, object action)
		{
			return AddAction(category, action, true);
		}

		/// <summary>
		/// The parameter is always empty here, so only the category, action and flag pick the row.
		/// </summary>
		public bool AddAction(CRM_Category category, object action, bool isSuccess)
		{
			return (SetValue(category, action, string.Empty, isSuccess, new Nullable<int>()));
		}

		/// <summary>
		/// The parameter is part of the row key, so "mp3" and "avi" for the same action are counted
		/// in separate rows.
		/// </summary>
		public bool AddAction(CRM_Category category, object action, string actionParam, bool isSuccess)
		{
			return (SetValue(category, action, actionParam, isSuccess, new Nullable<int>()));
		}

		/// <summary>
		/// The int is only wrapped and passed on to the nullable overload.
		/// </summary>
		public bool SetValue(CRM_Category category, object action, string actionParam, bool isSuccess, int value)
		{
			return (SetValue(category, action, actionParam, isSuccess, new Nullable<int>(value)));
		}

		//value is nullable
		public bool SetValue(CRM_Category category, object action, string actionParam, bool isSuccess, Nullable<int> value)
		{
            // Finds the row for the four-part key, or builds a new one with Count 1, and raises
            // Count on a hit. A new row is inserted, its database id is read back, and then the
            // row is written again.
            DataRow row = null;
			bool isNew = false;

			try
			{
				// Rows.Find needs a primary key and throws without one, so this check comes first.
				// It is the only path that returns false.
				if (_crmDataTable.PrimaryKey.Length <= 0)
				{
					OBRARENLogger.Log("[DBManager] CRMDataTable :  if (CRMDataTable.PrimaryKey.Length <= 0)");
					return false;
				}

				// The key values are given in the order category, action, parameter, success,
				// which the primary key columns set from the schema have to follow.
				object[] rowkeys = new object[]{category, action, actionParam, isSuccess};
				row = _crmDataTable.Rows.Find(rowkeys);

				if (row == null)
				{
					isNew = true;
					// NewRow gives a row that is detached from the table until Rows.Add below.
					row = _crmDataTable.NewRow();
				}
				if (isNew)
				{
					// Both the number and the enum name are stored. MakeCRMXMLCCR matches category
					// elements on both, and both report builders read the names.
					row["Category"] = (int)category;
					row["CategoryName"] = category.ToString();
					row["Action"] = (int)action;
					row["ActionName"] = action.ToString();
					row["ActionParam"] = actionParam;
					row["IsSuccess"] = isSuccess;
					row["Count"] = 1;
				}
				else
				{
					int _count = 0;
					// An existing count is raised by one, so 4 becomes 5. A count that does not
					// parse is left as it is.
					if (int.TryParse(row["Count"].ToString(), out _count))
					{
						row["Count"] = _count + 1;
					}
				}

				if (isNew)
				{
					try
					{
						// The row is added to the table, inserted through UpdateTable, and then
						// SQLite's last_insert_rowid() supplies its id. That function reports the
						// latest insert on the connection, so the query has to follow the insert
						// directly.
						_crmDataTable.Rows.Add(row);
						_pluginHost.CoreDBManager.UpdateTable(CRM_TABLE_NAME, row);
						row["NID"] = _pluginHost.CoreDBManager.CommandExecuteScalar("SELECT last_insert_rowid()");
					}
					catch (Exception ex)
					{
						// A failed insert is only logged, and the closing UpdateTable still runs
						// with the same row.
						OBRARENLogger.Log("[CRMDataTable] CRMDataTable[Rows.Add(row)] : " + ex.ToString());
					}
				}

				// This second write stores the raised Count for existing rows and the NID for new
				// ones.
				_pluginHost.CoreDBManager.UpdateTable(CRM_TABLE_NAME, row);
			}
			catch (Exception e)
			{
				OBRARENLogger.Log(e.ToString());
			}
			// Any exception is logged and the call still returns true, so true does not prove the
			// count was stored.
			return true;
		}

		/// <summary>
		/// This is the live table object, not a copy. The upload path reads it and deletes its
		/// rows, and it is null when Init could not load it.
		/// </summary>
		public DataTable CRMDataTable
		{
			get { return _crmDataTable; }
		}

		/// <summary>
		/// Creates the table from an XML schema stream, or finds it already there, and loads it with
		/// its primary key. Returns false with a null table when the stream is null, the schema does
		/// not parse, the table cannot be created, or it cannot be loaded.
		/// </summary>
		public bool CreateTable(Stream xmlStream, string tableName, out DataTable dataTable)
		{
			dataTable = null;

			if (xmlStream == null)
			{
				return false;
			}

			DBSchema tableSchema;
			ExecuteResult result;

			// A schema that does not parse means no table is created or looked up. The out table
			// stays null and false is returned.
			if (_pluginHost.CoreDBManager.LoadTableSchemaFromXML(xmlStream, out tableSchema))
			{
				result = _pluginHost.CoreDBManager.CreateTable(tableSchema);

				// Only CreateFailed is treated as failure here; any other result goes on to load the
				// table.
				if (result == ExecuteResult.CreateFailed)
				{
					OBRARENLogger.Log("[## DB ##] Failed to Create Table : " + tableSchema.TableName);
					return false;
				}
			}
			else
			{
				return false;
			}

			// The lookup uses the caller's tableName, not the name inside the schema.
			dataTable = _pluginHost.CoreDBManager.GetTable(tableName);

			if (dataTable == null)
			{
				return false;
			}

			// The primary key set here is what SetValue's Rows.Find relies on. Without it every
			// SetValue returns false.
			_pluginHost.CoreDBManager.SetPrimaryKey(dataTable, tableSchema);

			return true;
		}

		/// <summary>
		/// This loads the embedded schema resource and builds the table from it. CreateTable's
		/// result is ignored, so a failure shows up only as a null CRMDataTable.
		/// </summary>
		public void Init()
		{
			Stream resourceAsStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Kies.Common.CRMManager.CRMTable.xml");
			CreateTable(resourceAsStream, CRM_TABLE_NAME, out _crmDataTable);
		}

        #region ## ETC ##
        /// <summary>
        /// This reads the MAC address of the first IP-enabled adapter that WMI returns and hashes
        /// it. On any error, including a null address value, a fixed fallback text is hashed
        /// instead. With no enabled adapter, an empty string is hashed.
        /// </summary>
        private string GetMD5EncryptedMacAddress()
        {
            string macString = "";

            try
            {
                ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT MACAddress FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled='TRUE'");
                ManagementObjectCollection moc = mos.Get();

                foreach (ManagementObject mo in moc)
                {
                    macString = mo["MACAddress"].ToString();

                    // Only the first adapter in WMI's result order is used, so the choice depends
                    // on that order and not on any ranking made here.
                    break;
                }
            }
            catch (Exception err)
            {
                macString = "ErrorGetMacAddress";
                OBRARENLogger.Log(err.ToString());
            }

            return GetHashValue(macString);
        }

        /// <summary>
        /// Computes the MD5 digest of the UTF-8 bytes and formats each of its 16 bytes as two
        /// uppercase hex digits, giving 32 characters. A byte of 10 becomes "0A".
        /// </summary>
        private string GetHashValue(string srcString)
        {
            StringBuilder sb = new StringBuilder();
            MD5 md5 = MD5.Create();
            md5.ComputeHash(Encoding.UTF8.GetBytes(srcString));

            foreach (byte b in md5.Hash)
            {
                sb.Append(b.ToString("X2"));
            }

            // Clear releases the hash object's resources once the digest has been formatted.
            md5.Clear();

            return sb.ToString();
        }

        /// <summary>
        /// Escapes text for use inside a JSON string literal.
        /// </summary>
        private static string EscapeJson(string text)
        {
            // Null and empty text come back unchanged, so a null input returns null rather than an
            // empty string.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            StringBuilder escaped = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                // Quotes and backslashes get a backslash in front, so a"b becomes a\"b and stays
                // inside the string literal.
                if (c == '"' || c == '\\')
                {
                    escaped.Append('\\').Append(c);
                }
                else if (c < ' ')
                {
                    escaped.Append("\\u").Append(((int)c).ToString("x4"));
                }
                else
                {
                    escaped.Append(c);
                }
            }
            return escaped.ToString();
        }

        /// <summary>
        /// Returns the host's local version when it is set, then the registry's local version, and
        /// last a fixed default, so callers always get a non-empty string.
        /// </summary>
        public string GetKiesVersion()
        {
            if (!string.IsNullOrEmpty(_pluginHost.EnvironVar.LocalVer))
            {
                return _pluginHost.EnvironVar.LocalVer;
            }
            else if (!string.IsNullOrEmpty(RegistryManager.LocalVersion))
            {
                return RegistryManager.LocalVersion;
            }
            else
            {
                return "1.0.0.0";
            }
        }
        #endregion

        #region ## 9th Survey ##
		/// <summary>
		/// Writes all rows as nested XML into the caller's stream, with Category, Action,
		/// ActionParam and IsSuccess levels and one Count element for each row. Returns false
		/// without writing anything when the table is empty.
		/// </summary>
		private bool MakeCRMXML(MemoryStream memoryStream)
		{
			if (CRMDataTable.Rows.Count == 0)
			{
				return false;
			}

			XmlDocument doc = new XmlDocument();
			// The root carries the XML Schema instance namespace and names a schema file, so the
			// output declares which schema it follows.
			XmlElement root = doc.CreateElement("KiesCRMData");
			doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));
			XmlAttribute xmlns=doc.CreateAttribute("xmlns:xsi");
			xmlns.Value = "http://www.w3.org/2001/XMLSchema-instance";
			root.SetAttributeNode(xmlns);
			xmlns=doc.CreateAttribute("xsi:noNamespaceSchemaLocation");
			xmlns.Value = "KiesCRMDataSchema.xsd";
			root.SetAttributeNode(xmlns);

			// The rows are read below from a copy of the default view, which is sorted here by
			// category, highest number first.
			CRMDataTable.DefaultView.Sort = "Category DESC";
			CRMDataTable.DefaultView.ToTable().DefaultView.Sort = "Action ASC";
			CRMDataTable.DefaultView.ToTable().DefaultView.ToTable().DefaultView.Sort = "ActionParam ASC";
			CRMDataTable.DefaultView.ToTable().DefaultView.ToTable().DefaultView.ToTable().DefaultView.Sort = "IsSuccess ASC";

			// These hold the previous row's values. A new element is started only when a value
			// differs from the one just before, so only consecutive rows share parents.
			int nCategoryValueCheck = 0;
			int nActionValueCheck = 0;
			string actionParamCheck = string.Empty;
			bool isSuccessCheck = false;

			XmlElement categoryElement = null;
			XmlElement actionElement = null;
			XmlElement actionParamElement = null;
			XmlElement isSuccessElement = null;

			bool bMakeCategoryElement = false;
			bool bMakeActionElement = false;
			bool bMakeActionParamElement = false;

			// Region is the root's first child, ahead of every category.
			XmlElement regionElement = doc.CreateElement("Region");
			regionElement.InnerText = RegistryManager.Region;
			root.AppendChild(regionElement);

			int nCategoryValue;
			string categoryName;
			int nActionValue;
			string actionName;
			string actionParam;
			bool isSuccess;
			int nCount;
			XmlAttribute attribute;
			XmlElement countElement;

			foreach (DataRow row in CRMDataTable.DefaultView.ToTable().DefaultView.ToTable().DefaultView.ToTable().DefaultView.ToTable().Rows)
			{
				categoryName = row["CategoryName"].ToString();
				actionName = row["ActionName"].ToString();
				actionParam = row["ActionParam"].ToString();
				// A value that fails to parse leaves the number at 0 or the flag at false, and
				// that is then written as is.
				int.TryParse(row["Category"].ToString(), out nCategoryValue);
				int.TryParse(row["Action"].ToString(), out nActionValue);
				bool.TryParse(row["IsSuccess"].ToString(), out isSuccess);
				int.TryParse(row["Count"].ToString(), out nCount);

				// Category Element
				if (nCategoryValueCheck != nCategoryValue || categoryElement == null)
				{
					// A category change, or the first row, starts a new Category. Setting
					// bMakeCategoryElement forces a new Action under it even when the action
					// number matches the previous row.
					categoryElement = doc.CreateElement("Category");
					attribute = doc.CreateAttribute("Value");
					attribute.Value = nCategoryValue.ToString();
					categoryElement.SetAttributeNode(attribute);
					attribute = doc.CreateAttribute("Name");
					attribute.Value = categoryName;
					categoryElement.SetAttributeNode(attribute);
					bMakeCategoryElement = true;
				}

				// Action Element
				if (bMakeCategoryElement || nActionValueCheck != nActionValue || actionElement == null)
				{
					// A new Action is made when its category is new or the action number changed.
					// bMakeActionElement then forces a new ActionParam.
					actionElement = doc.CreateElement("Action");
					attribute = doc.CreateAttribute("Value");
					attribute.Value = nActionValue.ToString();
					actionElement.SetAttributeNode(attribute);
					attribute = doc.CreateAttribute("Name");
					attribute.Value = actionName;
					actionElement.SetAttributeNode(attribute);
					bMakeActionElement = true;
				}

				// ActionParam Element
				if (bMakeActionElement || !actionParamCheck.Equals(actionParam) || actionParamElement == null)
				{
					// The Action is attached to its category here, and this happens once per new
					// Action because bMakeActionElement forces this branch right after it is made.
					categoryElement.AppendChild(actionElement);
					actionParamElement = doc.CreateElement("ActionParam");
					attribute = doc.CreateAttribute("Name");
					attribute.Value = actionParam;
					actionParamElement.SetAttributeNode(attribute);
					actionElement.AppendChild(actionParamElement);
					bMakeActionParamElement = true;
				}

				// IsSuccess Element
				if (bMakeActionParamElement || isSuccessCheck != isSuccess || isSuccessElement == null)
				{
					// IsSuccess is written in lowercase, "true" or "false". With rows
					// (3,1,"",true,2) and (3,1,"",false,5) in a row, one ActionParam holds two
					// IsSuccess elements with counts 2 and 5.
					isSuccessElement = doc.CreateElement("IsSuccess");
					attribute = doc.CreateAttribute("Value");
					attribute.Value = isSuccess.ToString().ToLowerInvariant();
					isSuccessElement.SetAttributeNode(attribute);
					actionParamElement.AppendChild(isSuccessElement);
				}

				// Each row adds exactly one Count element under whichever IsSuccess element is
				// current.
				countElement = doc.CreateElement("Count");
				countElement.InnerText = nCount.ToString();
				isSuccessElement.AppendChild(countElement);

				// AppendChild first removes a node that is already in the tree, so re-appending on
				// every row moves the current category to the end and never duplicates it. The
				// same holds for the root.
				root.AppendChild(categoryElement);
				doc.AppendChild(root);

				nCategoryValueCheck = nCategoryValue;
				nActionValueCheck = nActionValue;
				actionParamCheck = actionParam;
				isSuccessCheck = isSuccess;

				// The flags are reset so that a forced element affects only the row that caused
				// it.
				bMakeCategoryElement = false;
				bMakeActionElement = false;
				bMakeActionParamElement = false;
			}

			// Change for no data, send xml
			if (CRMDataTable.DefaultView.ToTable().DefaultView.ToTable().DefaultView.ToTable().DefaultView.ToTable().Rows.Count == 0)
			{
				doc.AppendChild(root);
			}

			// With PreserveWhitespace set, Save adds no indentation, so the output has no
			// whitespace beyond what the text holds.
			doc.PreserveWhitespace = true;
			// Save leaves the stream positioned at its end, which is why SendCRMDataToServer
			// rewinds it before zipping.
			doc.Save(memoryStream);
			return true;
		}


		/// <summary>
		/// Builds the tree MakeCCRData reads: Category elements keyed by Value and Name, each
		/// holding L3String entries keyed by Type and Name, each holding one Data element per
		/// mapped row. Returns null for an empty table.
		/// </summary>
		private XmlDocument MakeCRMXMLCCR()
		{
			if (CRMDataTable.Rows.Count == 0)
			{
				return null;
			}

			// Doc start
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("KiesCRMData"); // root node

			// Actions
			CRMDataTable.DefaultView.Sort = "Category DESC";
			// These are the same view settings MakeCRMXML uses, so both reports read their rows
			// the same way.
			CRMDataTable.DefaultView.ToTable().DefaultView.Sort = "Action ASC";
			CRMDataTable.DefaultView.ToTable().DefaultView.ToTable().DefaultView.Sort = "ActionParam ASC";
			CRMDataTable.DefaultView.ToTable().DefaultView.ToTable().DefaultView.ToTable().DefaultView.Sort = "IsSuccess ASC";

            // The MainFrame category with a KiesVersion entry is always first, so every survey
            // reports the version.
            XmlElement categoryElement = doc.CreateElement("Category");
            // The category's Value is the enum's number and its Name is the enum's name, the same
            // form SetValue stores. That lets MainFrame rows find this element in the lookup
            // below.
            XmlAttribute categoryValue = doc.CreateAttribute("Value");
            categoryValue.Value = ((int)CRM_Category.MainFrame).ToString();
            categoryElement.SetAttributeNode(categoryValue);
            XmlAttribute categoryName_AT = doc.CreateAttribute("Name");
            categoryName_AT.Value = CRM_Category.MainFrame.ToString();
            categoryElement.SetAttributeNode(categoryName_AT);

            root.AppendChild(categoryElement);

            XmlElement categoryChild = null;
            XmlElement categoryChildValue = null;
            XmlAttribute categoryChildTagName = null;

            // Kies Version
            categoryChild = doc.CreateElement("L3String");
            categoryChildTagName = doc.CreateAttribute("Type");
            categoryChildTagName.Value = "S";
            categoryChild.SetAttributeNode(categoryChildTagName);
            categoryChildTagName = doc.CreateAttribute("Name");
            categoryChildTagName.Value = "KiesVersion";
            categoryChild.SetAttributeNode(categoryChildTagName);

            categoryElement.AppendChild(categoryChild); // base

            categoryChildValue = doc.CreateElement("Data");
            categoryChildValue.InnerText = GetKiesVersion();
            categoryChild.AppendChild(categoryChildValue); // base + 1

            // Rows are not grouped by position here. Each row looks up its category and entry by
            // attribute values, so row order only affects the order of Data elements.
            foreach (DataRow row in CRMDataTable.DefaultView.ToTable().DefaultView.ToTable().DefaultView.ToTable().DefaultView.ToTable().Rows)
            {
                string categoryName = row["CategoryName"].ToString();
                string actionName = row["ActionName"].ToString();
                string actionParam = row["ActionParam"].ToString();
                string categoryValueStr = row["Category"].ToString();
                string actionValueStr = row["Action"].ToString();
                string isSuccess = row["IsSuccess"].ToString();
                string count = row["Count"].ToString();

                // 실제 데이터를 파싱해서 CCR의 Category, Action, Value로 변환
                string ccrLevel3Name;
                string ccrDataType;
                string ccrData;

                // GetCCRDataInfo returns false for ids that do not parse and for categories or
                // actions it has no case for. Those rows are left out of the survey.
                if(GetCCRDataInfo(categoryValueStr, actionValueStr, actionParam, isSuccess, out ccrLevel3Name, out ccrDataType, out ccrData) == false)
                {
                    // CCR에 정의되지 않는 데이터는 처리하지 않음
                    continue;
                }

                // The lookup is a linear scan matching both Value and Name, so the same number
                // stored under a different name would get its own category.
                categoryElement = null;
                foreach(XmlElement node in root.ChildNodes)
                {
                    if(node.Attributes["Value"].Value == categoryValueStr && node.Attributes["Name"].Value == categoryName)
                    {
                        categoryElement = node;
                        break;
                    }
                }

                // A missing category is appended after the existing ones, so categories keep
                // first-seen order with MainFrame first.
                if(categoryElement == null)
                {
                    categoryElement = doc.CreateElement("Category");
                    categoryValue = doc.CreateAttribute("Value");
                    categoryValue.Value = categoryValueStr;
                    categoryElement.SetAttributeNode(categoryValue);
                    categoryName_AT = doc.CreateAttribute("Name");
                    categoryName_AT.Value = categoryName;
                    categoryElement.SetAttributeNode(categoryName_AT);

                    root.AppendChild(categoryElement);
                }

                // Entries are shared by Type and Name. For example, AutoRun and AutoConvert both
                // map to "UseCount" with "SA" and end up as two Data elements under one entry.
                categoryChild = null;
                foreach (XmlElement node in categoryElement.ChildNodes)
                {
                    if (node.Attributes["Type"].Value == ccrDataType && node.Attributes["Name"].Value == ccrLevel3Name)
                    {
                        categoryChild = node;
                        break;
                    }
                }

                if(categoryChild == null)
                {
                    categoryChild = doc.CreateElement("L3String");
                    categoryChildTagName = doc.CreateAttribute("Type");
                    categoryChildTagName.Value = ccrDataType;
                    categoryChild.SetAttributeNode(categoryChildTagName);
                    categoryChildTagName = doc.CreateAttribute("Name");
                    categoryChildTagName.Value = ccrLevel3Name;
                    categoryChild.SetAttributeNode(categoryChildTagName);

                    categoryElement.AppendChild(categoryChild); // base
                }

                // One Data element is added for each row that maps, with the text produced by
                // GetCCRDataInfo.
                categoryChildValue = doc.CreateElement("Data");
                categoryChildValue.InnerText = ccrData;
                categoryChild.AppendChild(categoryChildValue); // base + 1
            }

            // The root is attached only once, after all rows, because nothing reads the document
            // before it is returned.
            doc.AppendChild(root);
            doc.PreserveWhitespace = true;

            return doc;
        }

        /// <summary>
        /// Maps one row's raw values to a survey entry name, a data type and its data text. Returns
        /// false, with all three outputs empty, when an id does not parse or the category or action
        /// has no case. The types are S (one string), N (one number), SA (string array), NA (number
        /// array) and OA (array of JSON objects).
        /// </summary>
        private bool GetCCRDataInfo(string categoryId, string actionId, string actionParam, string isSuccess, out string level3name, out string ccrDataType, out string data)
        {
            int category = 0;
            int action = 0;
            int param = 0;
            bool isSuccessBool = false;
            // The result text is "Success" only when the flag parses to true. DataRow values print
            // as "True", and bool.TryParse accepts that. Anything that does not parse counts as
            // "Fail".
            string success = "Fail";

            if (bool.TryParse(isSuccess, out isSuccessBool))
            {
                if (isSuccessBool)
                {
                    success = "Success";
                }
            }

            // The outputs are cleared before the first early return, so callers always see empty
            // strings on false.
            level3name = string.Empty;
            ccrDataType = string.Empty;
            data = string.Empty;

            if (int.TryParse(categoryId, out category) == false)
            {
                return false;
            }

            if (int.TryParse(actionId, out action) == false)
            {
                return false;
            }

            // An empty parameter becomes "(No Param)" before any case reads it, so cases that copy
            // the parameter never produce empty data.
            if (string.IsNullOrEmpty(actionParam))
            {
                actionParam = "(No Param)";
            }
            
            // Casting to the enum never fails. A number with no listed category reaches the outer
            // default and returns false.
            CRM_Category categoryEnum = (CRM_Category)category;

            switch (categoryEnum)
            {
                case CRM_Category.MainFrame:
                    #region formating KiesRunCount
                    switch ((MainAction)action)
                    {
                        case MainAction.ErrorLog:
                            level3name = "ErrorLog";
                            ccrDataType = "OA";
                            // For ErrorLog the object key is the result text itself. The message
                            // is escaped because OA data goes into the JSON without further
                            // escaping.
                            data = string.Format("{{\"usageObjKey\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, EscapeJson(actionParam));
                            break;
                        case MainAction.RunCount:
                            // Cases with constant data count how often a named event happened.
                            // Each row adds one such value to the entry's array.
                            level3name = "RunCount";
                            ccrDataType = "SA";
                            data = "KiesRunCount";
                            break;
                        case MainAction.LastUsedPlugin:
                            level3name = "LastUsedPlugin";
                            ccrDataType = "SA";
                            // SA data taken straight from the parameter is left unescaped because
                            // MakeCCRData escapes string types when it writes them.
                            data = actionParam;
                            break;
                        case MainAction.AutoRun:
                            level3name = "UseCount";
                            ccrDataType = "SA";
                            data = "AutoRun";
                            break;
                        case MainAction.AutoConvert:
                            level3name = "UseCount";
                            ccrDataType = "SA";
                            data = "AutoConvert";
                            break;
                        case MainAction.UpdateDuration:
                            level3name = "UpdateDuration";
                            // NA data is copied as it is and written unquoted by MakeCCRData, so
                            // only numeric parameter text gives a JSON number there.
                            ccrDataType = "NA";
                            data = actionParam;
                            break;
                        case MainAction.SelectedPlugin:
                            level3name = "SelectedPlugin";
                            ccrDataType = "SA";
                            data = actionParam;
                            break;
                        case MainAction.AllShareInstall:
                            level3name = "InstallCount";
                            ccrDataType = "SA";
                            data = "AllShare";
                            break;
                        case MainAction.TrayAgentRunCount:
                            level3name = "RunCount"; // 디바이스 사용의 경우 MDG 트래픽 때문에 RunCount와 UsageCount를 구분.
                            ccrDataType = "SA";
                            data = "USBTrayAgent";
                            break;
                        case MainAction.WifiTrayAgentRunCount:
                            level3name = "RunCount"; // 디바이스 사용의 경우 MDG 트래픽 때문에 RunCount와 UsageCount를 구분.
                            ccrDataType = "SA";
                            data = "WiFiTrayAgent";
                            break;
						default:
							return false;
                    }
                    #endregion
                    break;
                case CRM_Category.PC_Music:
                    #region formating PCMusic
					switch ((PCMusicAction)action)
                    {
						case PCMusicAction.PlayMusic:
							level3name = "PlayMusicCount";
							ccrDataType = "SA";
							// The parameter is uppercased, so "mp3" and "MP3" are sent as the same
							// value.
							data = actionParam.ToUpperInvariant();
							break;
						case PCMusicAction.ListView:
							level3name = "ChangeViewCount";
							ccrDataType = "SA";
							data = "ListView";
							break;
						case PCMusicAction.ThumbnailView:
							level3name = "ChangeViewCount";
							ccrDataType = "SA";
							data = "ThumbnailView";
							break;
						case PCMusicAction.DetailView:
							level3name = "ChangeViewCount";
							ccrDataType = "SA";
							data = "DetailView";
							break;
						case PCMusicAction.OpenSideRichInfo:
							level3name = "ViewRichInfoCount";
							ccrDataType = "SA";
							data = "Open";
							break;
						case PCMusicAction.SideAreaGetRichInfo:
							level3name = "ViewRichInfoCount";
							ccrDataType = "SA";
							data = "Info";
							break;
						case PCMusicAction.OpenMoreRichInfo:
							level3name = "ViewRichInfoCount";
							ccrDataType = "SA";
							data = "MoreInfo";
							break;
						case PCMusicAction.RichinfoAlbum:
							level3name = "ViewRichInfoCount";
							ccrDataType = "SA";
							data = "Album";
							break;
						case PCMusicAction.RichinfoArtist:
							level3name = "ViewRichInfoCount";
							ccrDataType = "SA";
							data = "Artist";
							break;
						case PCMusicAction.RichInfoMedia:
							level3name = "ViewRichInfoCount";
							ccrDataType = "SA";
							data = "Media";
							break;
						case PCMusicAction.SearchMusicToBuy:
							level3name = "SearchMusicToBuy";
							ccrDataType = "SA";
							data = "SearchMusicToBuy";
							break;
						case PCMusicAction.NewPlaylist:
							level3name = "NewListCount";
							ccrDataType = "SA";
							data = "Playlist";
							break;
						case PCMusicAction.NewSmartPlaylist:
							level3name = "NewListCount";
							ccrDataType = "SA";
							data = "SmartPlaylist";
							break;
						case PCMusicAction.SelectAllList:
							level3name = "SelectList";
							ccrDataType = "SA";
							data = "AllList";
							break;
						case PCMusicAction.SelectPlaylist:
							level3name = "SelectList";
							ccrDataType = "SA";
							data = "Playlist";
							break;
						case PCMusicAction.SelectSmartPlaylist:
							level3name = "SelectList";
							ccrDataType = "SA";
							data = "SmartPlaylist";
							break;
						case PCMusicAction.GetLyrics:
							level3name = "Lyrics";
							ccrDataType = "SA";
							data = "GetLyrics";
							break;
						case PCMusicAction.SearchLyrics:
							level3name = "Lyrics";
							ccrDataType = "SA";
							data = "SearchLyrics"; // 기존 검색하시겠습니까?
							break;
						case PCMusicAction.ViewLyrics:
							level3name = "ViewLyrics";
							ccrDataType = "SA";
							// Here the data is the result text, so the array holds "Success" or
							// "Fail" for each row.
							data = success;
							break;
						case PCMusicAction.DeleteLyrics:
							level3name = "Lyrics";
							ccrDataType = "SA";
							data = "DeleteLyrics";
							break;
						default:
							return false;
					}
					#endregion
                    break;
                case CRM_Category.PC_Photo:
                    #region formating PCPhoto
					switch ((PCPhotoAction)action)
					{
						case PCPhotoAction.OpenPhoto:
							level3name = "OpenPhotoCount";
							ccrDataType = "SA";
							data = actionParam.ToUpperInvariant();
							break;
						case PCPhotoAction.ListView:
							level3name = "ChangeViewCount";
							ccrDataType = "SA";
							data = "ListView";
							break;
						case PCPhotoAction.ThumbnailViewYear:
							level3name = "ChangeViewCount";
							ccrDataType = "SA";
							data = "ThumbnailViewYear";
							break;
						case PCPhotoAction.ThumbnailViewMonth:
							level3name = "ChangeViewCount";
							ccrDataType = "SA";
							data = "ThumbnailViewMonth";
							break;
						case PCPhotoAction.ThumbnailViewDay:
							level3name = "ChangeViewCount";
							ccrDataType = "SA";
							data = "ThumbnailViewDay";
							break;
						case PCPhotoAction.ThumbnailViewTag:
							level3name = "ChangeViewCount";
							ccrDataType = "SA";
							data = "ThumbnailViewTag";
							break;
						case PCPhotoAction.ThumbnailViewFolder:
							level3name = "ChangeViewCount";
							ccrDataType = "SA";
							data = "ThumbnailViewFolder";
							break;
						case PCPhotoAction.NewPlaylist:
							level3name = "ExecutionCount";
							ccrDataType = "SA";
							data = "NewPlaylist";
							break;
						case PCPhotoAction.CreateTag:
							level3name = "CreateTag";
							ccrDataType = "SA";
							// As with ViewLyrics, the tag result text is the value rather than a
							// fixed event name.
							data = success;
							break;
						case PCPhotoAction.CheckStar:
							level3name = "ExecutionCount";
							ccrDataType = "SA";
							data = "CheckStar";
							break;
						case PCPhotoAction.Rotation:
							level3name = "ExecutionCount";
							ccrDataType = "SA";
							data = "Rotation";
							break;
						case PCPhotoAction.Collage:
							level3name = "ExecutionCount";
							ccrDataType = "SA";
							data = "Collage";
							break;
						case PCPhotoAction.PhotoEditorInstalltaion:
							level3name = "ExecutionCount";
							ccrDataType = "SA";
							data = "PhotoEditorInstalltaion";
							break;
						case PCPhotoAction.PhotoEditorExecutionInKies:
							level3name = "ExecutionCount";
							ccrDataType = "SA";
							data = "PhotoEditorExecutionInKies";
							break;
						default:
							return false;
					}
                    #endregion
                    break;
                case CRM_Category.PC_Video:
                    #region formating PCVideo
					switch ((PCVideoAction)action)
					{
						case PCVideoAction.PlayVideo:
							level3name = "PlayVideoCount";
							ccrDataType = "SA";
							data = actionParam.ToUpperInvariant();
							break;
						case PCVideoAction.ListView:
							level3name = "ChangeViewCount";
							ccrDataType = "SA";
							data = "ListView";
							break;
						case PCVideoAction.ThumbnailViewYear:
							level3name = "ChangeViewCount";
							ccrDataType = "SA";
							data = "ThumbnailViewYear";
							break;
						case PCVideoAction.ThumbnailViewMonth:
							level3name = "ChangeViewCount";
							ccrDataType = "SA";
							data = "ThumbnailViewMonth";
							break;
						case PCVideoAction.ThumbnailViewDay:
							level3name = "ChangeViewCount";
							ccrDataType = "SA";
							data = "ThumbnailViewDay";
							break;
						case PCVideoAction.ThumbnailViewTag:
							level3name = "ChangeViewCount";
							ccrDataType = "SA";
							data = "ThumbnailViewTag";
							break;
						case PCVideoAction.ThumbnailViewFolder:
							level3name = "ChangeViewCount";
							ccrDataType = "SA";
							data = "ThumbnailViewFolder";
							break;
						case PCVideoAction.NewPlaylist:
							level3name = "ExecutionCount";
							ccrDataType = "SA";
							data = "NewPlaylist";
							break;
						case PCVideoAction.CreateTag:
							level3name = "CreateTag";
							ccrDataType = "SA";
							data = success;
							break;
						case PCVideoAction.CheckStar:
							level3name = "ExecutionCount";
							ccrDataType = "SA";
							data = "CheckStar";
							break;
						case PCVideoAction.VideoEncoding:
							level3name = "VideoEncodingCount";
							ccrDataType = "SA";
							data = actionParam; // PC or Mobile
							break;
						case PCVideoAction.VideoEditorInstalltaion:
							level3name = "ExecutionCount";
							ccrDataType = "SA";
							data = "VideoEditorInstalltaion";
							break;
						case PCVideoAction.VideoEditorExecutionInKies:
							level3name = "ExecutionCount";
							ccrDataType = "SA";
							data = "VideoEditorInstalltaion";
							break;
						default:
							return false;
					}
                    #endregion
                    break;
                case CRM_Category.PC_EBook:
                    #region formating PCEbook
					switch ((PCEbookAction)action)
					{
						case PCEbookAction.OpenFile:
							level3name = "OpenFileCount";
							ccrDataType = "SA";
							data = actionParam;
							break;
						case PCEbookAction.EbookRun:
							level3name = "Count";
							ccrDataType = "SA";
							data = "EbookRun";
							break;
						case PCEbookAction.TransferEBook:
							level3name = "Count";
							ccrDataType = "SA";
							data = "TransferEBook";
							break;
						case PCEbookAction.ListView:
							level3name = "ChangeViewCount";
							ccrDataType = "SA";
							data = "ListView";
							break;
						case PCEbookAction.ThumbnailView:
							level3name = "ChangeViewCount";
							ccrDataType = "SA";
							data = "ThumbnailView";
							break;
						case PCEbookAction.DetailView:
							level3name = "ChangeViewCount";
							ccrDataType = "SA";
							data = "DetailView";
							break;
						default:
							return false;
					}
                    #endregion
                    break;
                case CRM_Category.PC_Podcast:
                    #region formating PCPodCast
					switch ((PCPodcastAction)action)
					{
						case PCPodcastAction.NewChannel:
							level3name = "NewChannelCount";
							ccrDataType = "SA";
							data = actionParam;
							break;
						case PCPodcastAction.Download:
							level3name = "DownloadCount";
							ccrDataType = "SA";
							data = "Download";
							break;
						default:
							return false;
					}
                    #endregion
                    break;
                case CRM_Category.Device_Main:
                    #region formating DMainCategory
					switch ((DMainAction)action)
					{
						case DMainAction.DeviceName:
							level3name = "DeviceName";
							ccrDataType = "SA";
							data = actionParam;
							break;
						case DMainAction.AutoSync:
							level3name = "RunCount";
							ccrDataType = "SA";
							data = "AutoSync";
							break;
						case DMainAction.FileCopyTarget:
							level3name = "DeviceName"; ////Not "MusicSync", as it is count for music sending executed or not
							ccrDataType = "SA";
							data = actionParam;
							break;
						case DMainAction.Backup:
							level3name = "BackupContentsCount";
							// Backup and restore counts use NA, so the parameter is sent as a bare
							// number in the values array.
							ccrDataType = "NA";
							data = actionParam;
							break;
						case DMainAction.Restore:
							level3name = "RestoreContentsCount";
							ccrDataType = "NA";
							data = actionParam;
							break;
						case DMainAction.KiesViaWiFi:
							level3name = "KiesViaWifiConnectCount";
							ccrDataType = "SA";
							data = actionParam;
							break;
						case DMainAction.FirmUpgrade:
							level3name = "RunCount";
							ccrDataType = "SA";
							data = "FirmUpgrade";
							break;
						// For ConnectStatus a success sends "(No Error)". A failure turns the
						// parameter into a code and then into a name. "0x14" is 20 and gives
						// "RestrictedByPolicy". " 8 " trims to 8 and gives "DeviceNotSupported".
						// Decimal "14" gives "(Unknown)".
						case DMainAction.ConnectStatus:
							level3name = "ConnectionStatus";
							ccrDataType = "OA";
							if (isSuccessBool)
							{
								actionParam = "(No Error)";
							}
							else
							{
								actionParam = actionParam.Trim();
								if (actionParam.StartsWith(HEX_PREFIX, StringComparison.OrdinalIgnoreCase))
								{
									// The prefix is stripped because parsing with HexNumber does
									// not accept it. A failed parse leaves param at 0, which maps
									// to "(Illegal Code)", as does the "(No Param)" placeholder.
									_ = int.TryParse(actionParam.Remove(0, HEX_PREFIX.Length), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out param);
								}
								else
								{
									_ = int.TryParse(actionParam, out param);
								}
								actionParam = GetConnectionErrorString(param);
							}
							// The error name goes into OA object text, so it is escaped here.
							data = string.Format("{{\"usageObjKey\":\"{0}\",\"ErrorCode\":\"{1}\"}}", success, EscapeJson(actionParam));
							break;
						default:
							return false;
					}
                    #endregion
                    break;
                case CRM_Category.Device_Music:
                    #region formating DMusicCategory
					switch ((DMusicAction)action)
					{
						case DMusicAction.Play:
							level3name = "Count";
							ccrDataType = "SA";
							data = "Play";
							break;
						case DMusicAction.CreatePlaylist:
							level3name = "Count";
							ccrDataType = "SA";
							data = "CreatePlaylist";
							break;
						case DMusicAction.AddPlaylistItem:
							level3name = "Count";
							ccrDataType = "SA";
							data = "AddPlaylistItem";
							break;
						default:
							return false;
					}
                    #endregion
                    break;
                case CRM_Category.Device_Photo:
                    #region formating DPhotoCategory
					switch ((DPhotoAction)action)
					{
						case DPhotoAction.Preview:
							level3name = "PreviewCount";
							ccrDataType = "SA";
							data = "Preview";
							break;
						default:
							return false;
					}
                    #endregion
                    break;
                case CRM_Category.Device_Video:
                    #region formating DVideoCategory
					switch ((DVideoAction)action)
					{
						case DVideoAction.Preview:
							level3name = "PreviewCount";
							ccrDataType = "SA";
							data = "Preview";
							break;
						default:
							return false;
					}
                    #endregion
                    break;
                case CRM_Category.Device_EBook:
                    #region formating DEbookCategory
					switch ((DEbookAction)action)
					{
						case DEbookAction.OpenFile:
							level3name = "OpenFileCount";
							ccrDataType = "SA";
                            if (!string.IsNullOrEmpty(actionParam))
                                data = actionParam;     // a file parameter is required.
                            else
                                data = "";
							break;
						case DEbookAction.EbookRun:
							level3name = "ExecutionCount";
							ccrDataType = "SA";
							data = "EbookRun";
							break;
						case DEbookAction.TransferEBook:
							level3name = "ExecutionCount";
							ccrDataType = "SA";
							data = "TransferEBook";
							break;
						case DEbookAction.ListView:
							level3name = "ChangeViewCount";
							ccrDataType = "SA";
							data = "ListView";
							break;
						case DEbookAction.ThumbnailView:
							level3name = "ChangeViewCount";
							ccrDataType = "SA";
							data = "ThumbnailView";
							break;
						default:
							return false;
					}
                    #endregion
                    break;
                case CRM_Category.Device_Contact:
                    #region formating DContacts
					switch ((DContactAction) action)
					{
						case DContactAction.Import:
							level3name = "ExecutionCount";
							ccrDataType = "OA";
							// Contact operations produce objects with a fixed operation key and
							// the row's result text. All of them share the one "ExecutionCount"
							// entry.
							data = string.Format("{{\"usageObjKey\":\"Import\",\"Result\":\"{0}\"}}", success);
							break;
						case DContactAction.Export:
							level3name = "ExecutionCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Export\",\"Result\":\"{0}\"}}", success);
							break;
						case DContactAction.Load:
							level3name = "ExecutionCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Load\",\"Result\":\"{0}\"}}", success);
							break;
						case DContactAction.Save:
							level3name = "ExecutionCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Save\",\"Result\":\"{0}\"}}", success);
							break;
						case DContactAction.LoadSIM:
							level3name = "ExecutionCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"LoadSIM\",\"Result\":\"{0}\"}}", success);
							break;
						case DContactAction.SaveSIM:
							level3name = "ExecutionCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"SaveSIM\",\"Result\":\"{0}\"}}", success);
							break;
						case DContactAction.SaveToDevice:
							level3name = "ExecutionCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"SaveToDevice\",\"Result\":\"{0}\"}}", success);
							break;
                        default:
							return false;
					}
					#endregion
                    break;
                case CRM_Category.AppStore:
                    // This category's parameter is escaped once, up front, because every case
                    // places it inside OA object text that MakeCCRData writes raw.
                    actionParam = EscapeJson(actionParam);
                    #region formating DAppStore
					switch ((AppStoreAction) action)
					{
						case AppStoreAction.AppsSaveToDeviceSuccess:
							level3name = "TransferCount";
							ccrDataType = "OA";
							// The success and fail actions produce the same shape. The Result text
							// comes from the row's flag, not from which action was recorded.
							data = string.Format("{{\"usageObjKey\":\"{0}\",\"Result\":\"{1}\"}}", actionParam, success);
							break;
						case AppStoreAction.AppsSaveToDeviceFail:
							level3name = "TransferCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"{0}\",\"Result\":\"{1}\"}}", actionParam, success);
							break;
                        default:
							return false;
					}
					#endregion
                    break;
                case CRM_Category.Install:
                    #region formating InstallCategory
					switch ((InstallerAction) action)
					{
						case InstallerAction.Install:
							level3name = "InstallCount";
							// Install entries use the single-value types S and N, so MakeCCRData
							// gives each matching row its own value object with a timestamp.
							ccrDataType = "S";
							data = actionParam;
							break;
						case InstallerAction.HWCPU:
							level3name = "CPU";
							ccrDataType = "S";
							data = actionParam;
							break;
						case InstallerAction.HWMemory:
							level3name = "Memory";
							ccrDataType = "N";
							// Memory is parsed to an int before sending, so "4096" stays "4096"
							// while "4 GB" or "(No Param)" become "0".
							_ = int.TryParse(actionParam, out param);
							data = param.ToString();
							break;
						case InstallerAction.OSVer:
							level3name = "OSVersion";
							ccrDataType = "S";
							data = actionParam;
							break;
						case InstallerAction.RegionCode:
							level3name = "RegionCode";
							ccrDataType = "S";
							data = actionParam;
							break;
						case InstallerAction.LangCode:
							level3name = "LanguageCode";
							ccrDataType = "S";
							data = actionParam;
							break;
						// These cases use offsets past LangCode, so the action
						// values right after it must keep this order.
						case InstallerAction.LangCode + 1:
							level3name = "dotNETVersion";
							ccrDataType = "S";
							data = actionParam;
							break;
						case InstallerAction.LangCode + 2:
							level3name = "BrowserVersion";
							ccrDataType = "S";
							data = actionParam;
							break;
						case InstallerAction.LangCode + 3:
							level3name = "InstallDuration";
							ccrDataType = "N";
							data = actionParam;
							break;
						case InstallerAction.LangCode + 4:
							level3name = "OutlookVersion";
							ccrDataType = "S";
							data = actionParam;
							break;
						case InstallerAction.LangCode + 5:
							level3name = "UserPrivilege";
							ccrDataType = "S";
							data = actionParam;
							break;
                        default:
							return false;
					}
					#endregion
                    break;
                case CRM_Category.Sync:
                    #region formating PimsCategory
					switch ((SyncAction) action)
					{
						case SyncAction.OutlookContactSync:
							level3name = "PimsSyncCount";
							ccrDataType = "OA";
							// Sync entries share "PimsSyncCount". Each object names the source and
							// item type, and the result comes from the row's flag.
							data = string.Format("{{\"usageObjKey\":\"Outlook\",\"Type\":\"Contact\",\"Result\":\"{0}\"}}", success);
							break;
						case SyncAction.OutlookAppointmentSync:
							level3name = "PimsSyncCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Outlook\",\"Type\":\"Appointment\",\"Result\":\"{0}\"}}", success);
							break;
						case SyncAction.OutlookMemoSync:
							level3name = "PimsSyncCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Outlook\",\"Type\":\"Memo\",\"Result\":\"{0}\"}}", success);
							break;
						case SyncAction.GoogleContactSync:
							level3name = "PimsSyncCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Google\",\"Type\":\"Contact\",\"Result\":\"{0}\"}}", success);
							break;
						case SyncAction.YahooContactSync:
							level3name = "PimsSyncCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Yahoo\",\"Type\":\"Contact\",\"Result\":\"{0}\"}}", success);
							break;
						case SyncAction.WinAddrSync:
							level3name = "PimsSyncCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"WinAddr(XP)\",\"Type\":\"Contact\",\"Result\":\"{0}\"}}", success);
							break;
						case SyncAction.WinContactSync:
							level3name = "PimsSyncCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"WinContact(Win7)\",\"Type\":\"Contact\",\"Result\":\"{0}\"}}", success);
							break;
						case SyncAction.OutlookContactSyncAllFolder:
							level3name = "PimsSyncCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Outlook\",\"Type\":\"Contact_AllFolder\",\"Result\":\"{0}\"}}", success);
							break;
						case SyncAction.OutlookContactSyncWithGroup:
							level3name = "PimsSyncCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Outlook\",\"Type\":\"Contact_WithGroup\",\"Result\":\"{0}\"}}", success);
							break;
						case SyncAction.OutlookAppointmentSyncAllFolder:
							level3name = "PimsSyncCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Outlook\",\"Type\":\"Appointment_AllFolder\",\"Result\":\"{0}\"}}", success);
							break;
						case SyncAction.OutlookAppointmentSyncPeriod:
							level3name = "PimsSyncCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Outlook\",\"Type\":\"Appointment_Period\",\"Result\":\"{0}\"}}", success);
							break;
						case SyncAction.PhotoSync:
							level3name = "MultimediaSyncCount";
							ccrDataType = "SA";
							data = "Photo";
							break;
						case SyncAction.MusicSync:
							level3name = "MultimediaSyncCount";
							ccrDataType = "SA";
							data = "Music";
							break;
						case SyncAction.VideoSync:
							level3name = "MultimediaSyncCount";
							ccrDataType = "SA";
							data = "Video";
							break;
						case SyncAction.PodCastSync:
							level3name = "MultimediaSyncCount";
							ccrDataType = "SA";
							data = "PodCast";
							break;
						case SyncAction.EbookSync:
							level3name = "MultimediaSyncCount";
							ccrDataType = "SA";
							data = "Ebook";
							break;
						case SyncAction.ImportContact:
							level3name = "ImportPimsCount";
							ccrDataType = "SA";
							data = "Contact";
							break;
						case SyncAction.ImportAppointment:
							level3name = "ImportPimsCount";
							ccrDataType = "SA";
							data = "Appointment";
							break;
						case SyncAction.ImportTimetable:
							level3name = "ImportPimsCount";
							ccrDataType = "SA";
							data = "Timetable";
							break;
						case SyncAction.ImportMemo:
							level3name = "ImportPimsCount";
							ccrDataType = "SA";
							data = "Memo";
							break;
						case SyncAction.ImportMydiary:
							level3name = "ImportPimsCount";
							ccrDataType = "SA";
							data = "Mydiary";
							break;
						case SyncAction.ImportMessage:
							level3name = "ImportPimsCount";
							ccrDataType = "SA"; ////Type with param
							// Message imports and exports add the parameter after a fixed prefix,
							// so a parameter "X" becomes "Message_X".
							data = "Message_" + actionParam;
							break;
						case SyncAction.ExportContact:
							level3name = "ExportPimsCount";
							ccrDataType = "SA";
							data = "Contact";
							break;
						case SyncAction.ExportAppointment:
							level3name = "ExportPimsCount";
							ccrDataType = "SA";
							data = "Appointment";
							break;
						case SyncAction.ExportTimetable:
							level3name = "ExportPimsCount";
							ccrDataType = "SA";
							data = "Timetable";
							break;
						case SyncAction.ExportMemo:
							level3name = "ExportPimsCount";
							ccrDataType = "SA";
							data = "Memo";
							break;
						case SyncAction.ExportMydiary:
							level3name = "ExportPimsCount";
							ccrDataType = "SA";
							data = "Mydiary";
							break;
						case SyncAction.ExportMessage:
							level3name = "ExportPimsCount";
							ccrDataType = "SA"; ////Type with param
							data = "Message_" + actionParam;
							break;
						case SyncAction.Device2DeviceContact:
							level3name = "Device2DeviceCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Contact\",\"Result\":\"{0}\"}}", success);
							break;
						case SyncAction.Device2DeviceAppointment:
							level3name = "Device2DeviceCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Appointment\",\"Result\":\"{0}\"}}", success);
							break;
						case SyncAction.ImportContactFileType: //// Contact
							level3name = "ImportPimsFileType";
							ccrDataType = "OA";
							// The file type parameter is escaped because it goes into OA object
							// text.
							data = string.Format("{{\"usageObjKey\":\"Contact\",\"FileType\":\"{0}\"}}", EscapeJson(actionParam));
							break;
						case SyncAction.ImportAppointmentType: //// Appointment
							level3name = "ImportPimsFileType";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Appointment\",\"FileType\":\"{0}\"}}", EscapeJson(actionParam));
							break;
						case SyncAction.ExportContactFileType: //// Contact
							level3name = "ExportPimsFileType";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Contact\",\"FileType\":\"{0}\"}}", EscapeJson(actionParam));
							break;
						case SyncAction.ExportAppointmentType: //// Appointment
							level3name = "ExportPimsFileType";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Appointment\",\"FileType\":\"{0}\"}}", EscapeJson(actionParam));
							break;
						case SyncAction.ImportMusic:
							level3name = "ImportMultimediaData";
							ccrDataType = "SA";
							data = "Music";
							break;
						case SyncAction.ImportVideo:
							level3name = "ImportMultimediaData";
							ccrDataType = "SA";
							data = "Video";
							break;
						case SyncAction.ImportPhoto:
							level3name = "ImportMultimediaData";
							ccrDataType = "SA";
							data = "Photo";
							break;
						case SyncAction.ExportMusic:
							level3name = "ExportMultimediaData";
							ccrDataType = "SA";
							data = "Music";
							break;
						case SyncAction.ExportVideo:
							level3name = "ExportMultimediaData";
							ccrDataType = "SA";
							data = "Video";
							break;
						case SyncAction.ExportPhoto:
							level3name = "ExportMultimediaData";
							ccrDataType = "SA";
							data = "Photo";
							break;
						case SyncAction.OutlookTodoSync:
							level3name = "PimsSyncCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Outlook\",\"Type\":\"Todo\",\"Result\":\"{0}\"}}", success);
							break;
						case SyncAction.OutlookTodoSyncAllFolder:
							level3name = "PimsSyncCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Outlook\",\"Type\":\"Todo_AllFolder\",\"Result\":\"{0}\"}}", success);
							break;
						case SyncAction.OutlookTodoSyncPeriod:
							level3name = "PimsSyncCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Outlook\",\"Type\":\"Todo_Period\",\"Result\":\"{0}\"}}", success);
							break;
						case SyncAction.OutlookMemoSyncAllFolder:
							level3name = "PimsSyncCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Outlook\",\"Type\":\"Memo_AllFolder\",\"Result\":\"{0}\"}}", success);
							break;
                        default:
							return false;
					}
					#endregion
                    break;
                case CRM_Category.Transfer:
                    #region formating TransferCategory
					switch ((TransferAction) action)
					{
						case TransferAction.MusicSaveToPCFail:
							level3name = "TransferCount";
							ccrDataType = "OA";
							// Transfer objects are fixed text. The result is part of the action
							// itself, so the row's flag is not used here.
							data = "{\"usageObjKey\":\"MusicSaveToPC\",\"Result\":\"Fail\"}";
							break;
						case TransferAction.MusicSaveToPCSuccess:
							level3name = "TransferCount";
							ccrDataType = "OA";
							data = "{\"usageObjKey\":\"MusicSaveToPC\",\"Result\":\"Success\"}";
							break;
						case TransferAction.MusicSaveToDeviceFail:
							level3name = "TransferCount";
							ccrDataType = "OA";
							data = "{\"usageObjKey\":\"MusicSaveToDevice\",\"Result\":\"Fail\"}";
							break;
						case TransferAction.MusicSaveToDeviceSuccess:
							level3name = "TransferCount";
							ccrDataType = "OA";
							data = "{\"usageObjKey\":\"MusicSaveToDevice\",\"Result\":\"Success\"}";
							break;
						case TransferAction.PhotoSaveToPCFail:
							level3name = "TransferCount";
							ccrDataType = "OA";
							data = "{\"usageObjKey\":\"PhotoSaveToPC\",\"Result\":\"Fail\"}";
							break;
						case TransferAction.PhotoSaveToPCSuccess:
							level3name = "TransferCount";
							ccrDataType = "OA";
							data = "{\"usageObjKey\":\"PhotoSaveToPC\",\"Result\":\"Success\"}";
							break;
						case TransferAction.PhotoSaveToDeviceFail:
							level3name = "TransferCount";
							ccrDataType = "OA";
							data = "{\"usageObjKey\":\"PhotoSaveToDevice\",\"Result\":\"Fail\"}";
							break;
						case TransferAction.PhotoSaveToDeviceSuccess:
							level3name = "TransferCount";
							ccrDataType = "OA";
							data = "{\"usageObjKey\":\"PhotoSaveToDevice\",\"Result\":\"Success\"}";
							break;
						case TransferAction.VideoSaveToPCFail:
							level3name = "TransferCount";
							ccrDataType = "OA";
							data = "{\"usageObjKey\":\"VideoSaveToPC\",\"Result\":\"Fail\"}";
							break;
						case TransferAction.VideoSaveToPCSuccess:
							level3name = "TransferCount";
							ccrDataType = "OA";
							data = "{\"usageObjKey\":\"VideoSaveToPC\",\"Result\":\"Success\"}";
							break;
						case TransferAction.VideoSaveToDeviceFail:
							level3name = "TransferCount";
							ccrDataType = "OA";
							data = "{\"usageObjKey\":\"VideoSaveToDevice\",\"Result\":\"Fail\"}";
							break;
						case TransferAction.VideoSaveToDeviceSuccess:
							level3name = "TransferCount";
							ccrDataType = "OA";
							data = "{\"usageObjKey\":\"VideoSaveToDevice\",\"Result\":\"Success\"}";
							break;
						case TransferAction.VideoEncoding:
							level3name = "VideoEncodingCount";
							ccrDataType = "SA"; ////PC or Mobile
							data = actionParam;
							break;
						case TransferAction.AppsSaveToDeviceSuccess:
							level3name = "TransferCount";
							ccrDataType = "OA";
							data = "{\"usageObjKey\":\"AppsSaveToDevice\",\"Result\":\"Success\"}";
							break;
						case TransferAction.AppsSaveToDeviceFail:
							level3name = "TransferCount";
							ccrDataType = "OA";
							data = "{\"usageObjKey\":\"AppsSaveToDevice\",\"Result\":\"Fail\"}";
							break;
                        default:
							return false;
					}
					#endregion
                    break;
                case CRM_Category.BackupRestore:
                    // As in the app store category, the parameter is escaped once before the cases
                    // place it in ErrorMsg.
                    actionParam = EscapeJson(actionParam);
                    #region formating BackUpCategory
					switch ((BackUpAction) action)
					{
						case BackUpAction.Backup_cat_Phonebook:
							level3name = "Backup";
							ccrDataType = "OA";
							// Backup objects carry the item kind, the row's result text and the
							// parameter as ErrorMsg. When no parameter was recorded, ErrorMsg
							// holds "(No Param)".
							data = string.Format("{{\"usageObjKey\":\"Phonebook\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_Calendar:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Calendar\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_Memo:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Memo\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_Task:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Task\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_Message:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Message\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_Email:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Email\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_Configuration:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Configuration\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_Bookmark:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Bookmark\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_Minidiary:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Minidiary\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_Music:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Music\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_Photo:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Photo\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_Video:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Video\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_Others:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Others\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_Account:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Account\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_Network:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Network\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_Call:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Call\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_Application:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Application\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_Navigation:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Navigation\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_DRM:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"DRM\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_PenMemo:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"PenMemo\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_EBook:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"EBook\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_SMemo:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"SMemo\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_SNote:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"SNote\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_SPlanner:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"SNote\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_SMemo2:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"SPlanner\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_TMemo2:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"SMemo2\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
						case BackUpAction.Backup_cat_SNote3:
							level3name = "Backup";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"TMemo2\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
							break;
                        default:
							// A number that matches no listed backup case is tried again as a
							// restore action. A number that is listed as a backup case never
							// reaches these restore cases.
							switch ((RestoreAction) action)
							{
								case RestoreAction.Restore_cat_Phonebook:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"Phonebook\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_Calendar:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"Calendar\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_Memo:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"Memo\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_Task:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"Task\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_Message:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"Message\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_Email:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"Email\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_Configuration:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"Configuration\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_Bookmark:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"Bookmark\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_Minidiary:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"Minidiary\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_Music:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"Music\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_Photo:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"Photo\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_Video:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"Video\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_Others:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"Others\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_Account:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"Account\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_Network:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"Network\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_Call:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"Call\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_Application:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"Application\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_Navigation:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"Navigation\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_DRM:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"DRM\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_PenMemo:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"PenMemo\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_EBook:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"EBook\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_SMemo:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"SMemo\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_SNote:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"SNote\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_SPlanner:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"SNote\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_SMemo2:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"SPlanner\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_TMemo2:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"SMemo2\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
								case RestoreAction.Restore_cat_SNote3:
									level3name = "Restore";
									ccrDataType = "OA";
									data = string.Format("{{\"usageObjKey\":\"TMemo2\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
									break;
                                default:
									return false;
							}
							// This break leaves the outer switch once a restore case has filled
							// the outputs.
							break;
					}
                    #endregion
                    break;
                case CRM_Category.MDG:
                    #region formating MDGCategory
					switch ((MDGAction) action)
					{
						case MDGAction.MDG_Phonebook:
							level3name = "BackupCount";
							ccrDataType = "OA";
							// MDG objects record the item kind, the escaped parameter as the
							// device, and the row's result text.
							data = string.Format("{{\"usageObjKey\":\"Phonebook\",\"Device\":\"{0}\",\"Result\":\"{1}\"}}", EscapeJson(actionParam), success);
							break;
						case MDGAction.MDG_Calendar:
							level3name = "BackupCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Calendar\",\"Device\":\"{0}\",\"Result\":\"{1}\"}}", EscapeJson(actionParam), success);
							break;
						case MDGAction.MDG_Memo:
							level3name = "BackupCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Memo\",\"Device\":\"{0}\",\"Result\":\"{1}\"}}", EscapeJson(actionParam), success);
							break;
						case MDGAction.MDG_SMS:
							level3name = "BackupCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"SMS\",\"Device\":\"{0}\",\"Result\":\"{1}\"}}", EscapeJson(actionParam), success);
							break;
						case MDGAction.MDG_MMS:
							level3name = "BackupCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"MMS\",\"Device\":\"{0}\",\"Result\":\"{1}\"}}", EscapeJson(actionParam), success);
							break;
						case MDGAction.MDG_Music:
							level3name = "BackupCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Music\",\"Device\":\"{0}\",\"Result\":\"{1}\"}}", EscapeJson(actionParam), success);
							break;
						case MDGAction.MDG_Photo:
							level3name = "BackupCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Photo\",\"Device\":\"{0}\",\"Result\":\"{1}\"}}", EscapeJson(actionParam), success);
							break;
						case MDGAction.MDG_Video:
							level3name = "BackupCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Video\",\"Device\":\"{0}\",\"Result\":\"{1}\"}}", EscapeJson(actionParam), success);
							break;
						case MDGAction.MDG_Podcast:
							level3name = "BackupCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Podcast\",\"Device\":\"{0}\",\"Result\":\"{1}\"}}", EscapeJson(actionParam), success);
							break;
						case MDGAction.MDG_UNKNOWN:
							level3name = "BackupCount";
							ccrDataType = "OA";
							data = string.Format("{{\"usageObjKey\":\"Unknown\",\"Device\":\"{0}\",\"Result\":\"{1}\"}}", EscapeJson(actionParam), success);
							break;
                        default:
							// As with backups, numbers that match no listed MDG item are tried
							// again as MDG info actions, and only unmatched ones return false.
							switch ((MDGInfoAction) action)
							{
								case MDGInfoAction.MDG_Country:
									level3name = "Country";
									ccrDataType = "SA";
									data = actionParam;
									break;
								case MDGInfoAction.MDG_Excute:
									level3name = "RunCount";
									ccrDataType = "SA";
									data = "MDG_Execute";
									break;
								case MDGInfoAction.MDG_SourceDeviceName:
									level3name = "Device_Source";
									ccrDataType = "SA";
									data = actionParam;
									break;
								case MDGInfoAction.MDG_TargetDeviceName:
									level3name = "Device_Target";
									ccrDataType = "SA";
									data = actionParam;
									break;
								case MDGInfoAction.MDG_ThirdParty:
									level3name = "Device_Vendor";
									ccrDataType = "SA";
									data = actionParam;
									break;
                                default:
									return false;
							}
							// This break leaves the outer switch after an info action has filled
							// the outputs.
							break;
					}
                    #endregion
                    break;
                case CRM_Category.LiveUpdate:
                    #region formating LiveUpdateCategory
					// Live update runs share one "LiveUpdate" entry, with a constant value for
					// each kind of run.
					switch ((LiveUpdateAction) action)
					{
						case LiveUpdateAction.PluginHostUpdateRunCount:
							level3name = "LiveUpdate";
							ccrDataType = "SA";
							data = "PluginHostUpdateRunCount";
							break;
						case LiveUpdateAction.EachPluginUpdateRunCount:
							level3name = "LiveUpdate";
							ccrDataType = "SA";
							data = "EachPluginUpdateRunCount";
							break;
						case LiveUpdateAction.SilentUpdateRunCount:
							level3name = "LiveUpdate";
							ccrDataType = "SA";
							data = "SilentUpdateRunCount";
							break;
                        default:
							return false;
					}
					#endregion
                    break;
                case CRM_Category.StoryAlbum:
                    #region formating ForcedInstallBundle
					// Album actions share one "StoryAlbum" entry, with a constant value for each
					// action.
					switch ((StoryAlbumAction) action)
					{
						case StoryAlbumAction.DownloadCount:
							level3name = "StoryAlbum";
							ccrDataType = "SA";
							data = "DownloadCount";
							break;
						case StoryAlbumAction.AlbumOpenCount:
							level3name = "StoryAlbum";
							ccrDataType = "SA";
							data = "AlbumOpenCount";
							break;
						case StoryAlbumAction.AddDevicePluginCount:
							level3name = "StoryAlbum";
							ccrDataType = "SA";
							data = "AddDevicePluginCount";
							break;
						case StoryAlbumAction.AddPCLibraryCount:
							level3name = "StoryAlbum";
							ccrDataType = "SA";
							data = "AddPCLibraryCount";
							break;
						case StoryAlbumAction.SaveToPCCount:
							level3name = "StoryAlbum";
							ccrDataType = "SA";
							data = "SaveToPCCount";
							break;
                        default:
							return false;
					}
					#endregion
                    break;
                // A category number with no case returns false, so its rows are left out of the
                // survey.
                default:
                    return false;
            }

            // Reaching here means a case has set all three outputs.
            return true;
        }

        /// <summary>
        /// Maps a parsed connection error code to a name. 0 maps to "(Illegal Code)", which is also
        /// what a parameter that does not parse ends up as. 0x24 (36) gives "NoAtCmdResponse", and
        /// any code not listed gives "(Unknown)".
        /// </summary>
        private string GetConnectionErrorString(int errorCode)
        {
            switch (errorCode)
            {
                case 0x00: return "(Illegal Code)";
                case 0x01: return "TimeOut";
                case 0x02: return "XmlParseFailure";
                case 0x04: return "ConnModeNotSupported";
                case 0x08: return "DeviceNotSupported";
                case 0x0F: return "NoSimInserted";
                case 0x10: return "DeviceNotRespond";
                case 0x11: return "BtConnNotSupported";
                case 0x12: return "DevMgrTerminated";
                case 0x14: return "RestrictedByPolicy";
                case 0x18: return "MmdaDevNotIdle";
                case 0x1F: return "ActiveSyncNotInstalled";
                case 0x20: return "ModemNotDetected";
                case 0x21: return "ConInfoNotMatch";
                case 0x24: return "NoAtCmdResponse";
                default: return "(Unknown)";
            }
        }
        #endregion
#endregion
	}
}
