/*
 * Records user actions as counted rows in a database-backed table and uploads them to a collection
 * server at most once a day. Each AddAction call goes through SetValue, which inserts a row for a
 * new key of category, action, parameter and success flag, or raises the Count of an existing one.
 * SendCRMDataToServer reads a registry timestamp to decide whether a day has passed. If so,
 * MakeCRMXML uses GetCCRDataInfo to turn each row into a metric value grouped in an XML tree, and
 * MakeCCRData turns that tree into JSON. The table is then emptied and the JSON is posted as a
 * multipart form with a hashed adapter address. Init, called from the constructor, must create the
 * table before any recording or sending, because every path reads it through CRMDataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Kies.Interface.Util;
using Microsoft.Win32;
using Kies.Interface.Framework;
using Kies.Interface.Database;
using System.Management;         

namespace Kies.Common.Util
{
    /// <summary>
    /// Implements ICRMManager over one data table built from an embedded schema. The host reference
    /// and the table are the only shared state; both are set during construction and read by every
    /// recording and sending method.
    /// </summary>
    public class CRMManagerCCR : ICRMManager
    {
        #region filed
        
        /// <summary>
        /// Name used in Init to fetch the table after it is created, and in SetValue to write each
        /// new or changed row.
        /// </summary>
        public const string CRM_TABLE_NAME = "CRMData";
        
        /// <summary>
        /// Holds the same text as CRM_TABLE_NAME. The send path passes the name as a literal string
        /// rather than through either constant, so renaming the table means changing all three
        /// places.
        /// </summary>
        public const string CRMDATA_TABLE_NAME = "CRMData";

	    /// <summary>
	    /// Host that supplies the database manager, the locale and the locally known version. It is
	    /// assigned once in the constructor and used by every database and environment call without
	    /// a null check.
	    /// </summary>
	    private IPluginHost _pluginHost = null;

		/// <summary>
		/// In-memory table of recorded events, one row per distinct key with a running Count. It is
		/// assigned through the out parameter of CreateTable, so it stays null when table creation
		/// fails.
		/// </summary>
		private DataTable _crmDataTable = null;
		
		#endregion 
		#region method
		
		/// <summary>
		/// Name of the device that the host reported disconnected last.
		/// </summary>
		public string DisconnectDeviceName { get; private set; }

		/// <summary>
		/// Stores the given name as is, with no validation. No other member of this class reads
		/// DisconnectDeviceName.
		/// </summary>
		public void SetDisconnectDeviceName(string devname)
		{
			DisconnectDeviceName = devname;
		}

		//2013.8.10   传送CRM数据的方法
		        public void SendCRMDataToServer()
        {
            // The whole upload is gated by a timestamp stored in the registry under CRM-Sent-Date.
            // Every failure, whether from the registry, the table, building the body, the request
            // or reading the response, is caught by the handler at the end and logged, and the
            // stored date is left unchanged, so a later call tries again.
            try
            {
                // The empty default lets the first-run case below be told apart from a stored
                // value.
                string _dateString = RegistryManager.GetValue(string.Empty, "CRM-Sent-Date", string.Empty);
                DateTime _prevDate = new DateTime();
                // When the stored text cannot be parsed, TryParse sets _prevDate to
                // DateTime.MinValue. The difference to now is then thousands of years, so the
                // daily check passes at once and a send is attempted.
                DateTime.TryParse(_dateString, out _prevDate);
                System.DateTime _date = DateTime.Now;
                // TimeSpan.Days counts whole days only. A previous send 23 hours 59 minutes ago
                // gives 0 and nothing is sent; one exactly 24 hours ago gives 1 and the upload
                // proceeds.
                TimeSpan _ts = _date - _prevDate;

                // First run: the current time is stored as if a send had just happened, and the
                // method returns. The first real upload therefore comes no sooner than a full day
                // after the first call.
                if (_dateString == string.Empty)
                {
                    // Stored as a string so that DateTime.TryParse can read it back on the next
                    // call.
                    RegistryManager.SetValue<DateTime>(String.Empty, "CRM-Sent-Date", DateTime.Now, RegistryValueKind.String);
                    return;
                }

                //如果通过注册表判断发送日期和当前日期间隔一天以上，就发送CRM数据
                if (_ts.Days > 0)
                {
                    //CCR数据
                    string ccrXMLString = MakeCCRData(_date);

                    // MakeCCRData returns an empty string when the table has no rows, or when no
                    // row maps to a known metric so that the root has no children. Returning here
                    // keeps both the rows and the old date, so the same data is tried again on the
                    // next call.
                    if (string.IsNullOrEmpty(ccrXMLString))
                    {
                        OBRARENLogger.Log("MakeCRMXML Fail");
                        return;
                    }

                    // Every row is marked deleted before the request is made, and the next call
                    // writes that to the database. From this point the data exists only in
                    // ccrXMLString, so if the request throws it is not sent again. The sent date
                    // stays old, and the next call sends whatever was recorded after this one.
                    foreach (DataRow _row in CRMDataTable.Rows)
                    {
                        _row.Delete();
                    }

                    // Passes only the literal table name, which equals CRM_TABLE_NAME, and no
                    // single row, after the deletions above. This persists the emptied table
                    // before anything goes over the network.
                    _pluginHost.CoreDBManager.UpdateTable("CRMData");
                    //发送数据
                    string boundaryStr = "----------------------------" + DateTime.Now.Ticks.ToString("x");
                    // The boundary is a run of dashes followed by the current tick count in
                    // lowercase hex, which makes a clash with text inside the payload unlikely.
                    // The same string must appear in the Content-Type header set on the request.
                    // These bytes form the delimiter written once after all parts.
                    byte[] boundaryByte = Encoding.ASCII.GetBytes("\r\n--" + boundaryStr + "\r\n");
                    // Each part starts with CRLF, the delimiter line, a Content-Disposition header
                    // naming the field, and a blank line, followed by the value. Because the CRLF
                    // before each delimiter belongs to the next part, the values need no trailing
                    // newline of their own.
                    string _formDataFormat = "\r\n--" + boundaryStr + "\r\nContent-Disposition: form-data; name=\"{0}\";\r\n\r\n{1}";                    
                    // The whole body is built in memory first so that its exact length is known
                    // before the request stream is opened and ContentLength can be set.
                    MemoryStream _memoryStream = new MemoryStream();
                    // Holds the eight formatted parts in the order in which they are written to
                    // the body.
                    List<String> list = new List<String>();

                    // deviceID carries an MD5 hex digest of an adapter MAC address, not the raw
                    // address.
                    list.Add(string.Format(_formDataFormat, "deviceID", GetMD5EncryptedMacAddress())); //mac address
                    // Fixed model name sent with every upload; nothing in the class varies it.
                    list.Add(string.Format(_formDataFormat, "modelName", "KiesCRMTest"));// 원래 이름이 뭐인지는 모름.	// CCR 규약 필수  제품군명
                    // The version comes from the lookup near the end of the class, which falls
                    // back from the host environment to the registry and then to a constant, so
                    // this field is never null or empty.
                    list.Add(string.Format(_formDataFormat, "modelVer", GetKiesVersion()));  //要发送数据的键值   Kies程序版本号 // "6.0.0.27", "2.3.4"  CCR 규약 필수   모델 OS Verion
                    list.Add(string.Format(_formDataFormat, "surveyVer", "1.0"));
                    // Region and locale are inserted unescaped into their form fields; they are
                    // plain text fields, not JSON.
                    list.Add(string.Format(_formDataFormat, "regionCode", RegistryManager.Region));  //地区编号  RegistryManager.Region
                    list.Add(string.Format(_formDataFormat, "localeCode", _pluginHost.EnvironVar.Locale));   //区域编码  _pluginHost.EnvironVar.Locale    자동화 코드임.
                    list.Add(string.Format(_formDataFormat, "surveyType", "Dynamic"));   //조사 type
                    // The JSON built by MakeCCRData goes in as a plain form value with no further
                    // quoting or encoding. The UTF-8 encoding applied below is what carries any
                    // non-ASCII characters.
                    list.Add(string.Format(_formDataFormat, "surveyResponse", ccrXMLString));

                    //组织数据
                    foreach (string value in list)
                    {
                        // The parts are encoded as UTF-8 while the boundary uses ASCII. The
                        // boundary consists only of ASCII dashes and hex digits, so both encodings
                        // produce the same bytes for it.
                        byte[] textByte = Encoding.UTF8.GetBytes(value);
                        _memoryStream.Write(textByte, 0, textByte.Length);
                    }

                    //组织文件
                    _memoryStream.Write(boundaryByte, 0, boundaryByte.Length);

                    //创建请求
                    string poseturl1 = "http://crm-collector.example:8000/crashLog/upload/crashdata/usageProcessor.php";

                    // WebRequest.Create yields an HTTP request for an http address. The cast would
                    // throw for any other scheme, and the outer catch would log that.
                    HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(poseturl1);
                    // The boundary named in this header must be the same string used to build the
                    // body above, or the server cannot split the parts.
                    httpRequest.ContentType = "multipart/form-data; boundary=" + boundaryStr;
                    httpRequest.Method = "POST";
                    httpRequest.KeepAlive = true;
                    // Supplies the current user's default network credentials if the server or a
                    // proxy asks for authentication.
                    httpRequest.Credentials = System.Net.CredentialCache.DefaultCredentials;
                    httpRequest.UserAgent = "QUAVILOR_KIES";
                    // ContentLength must be set before GetRequestStream is called; it is the exact
                    // number of bytes written to the memory stream.
                    httpRequest.ContentLength = _memoryStream.Length;


                    //File Data 쓰기
                    Stream stream = httpRequest.GetRequestStream();
                    // The writes left the memory stream positioned at its end. Rewinding is what
                    // makes the Read below copy the body; without it Read would return zero bytes
                    // and an empty array would be sent.
                    _memoryStream.Position = 0;
                    var tempBuffer = new byte[_memoryStream.Length];
                    _memoryStream.Read(tempBuffer, 0, tempBuffer.Length);
                    _memoryStream.Close();

                    // The body is written in one piece, and the request stream is closed before
                    // GetResponse so the request is complete when the response is requested.
                    stream.Write(tempBuffer, 0, tempBuffer.Length);
                    stream.Close();
                    //發送請求并獲取相應回應數據

                    WebResponse response = httpRequest.GetResponse();
                    // The status and body are only written to the console and are not checked. Any
                    // response for which GetResponse does not throw counts as a completed send.
                    Console.WriteLine(((HttpWebResponse)response).StatusDescription);

                    //讀取伺服器返回信息
                    Stream responseStream = response.GetResponseStream();
                    StreamReader reader = new StreamReader(responseStream);
                    string responseString = reader.ReadToEnd();
                    Console.WriteLine(responseString);
                    reader.Close();
                    responseStream.Close();
                    response.Close();

                    // Reached only after the response has been read, so the 24-hour window
                    // restarts from a completed upload rather than from an attempt.
                    RegistryManager.SetValue<DateTime>(String.Empty, "CRM-Sent-Date", DateTime.Now, RegistryValueKind.String);
                }
            }
            catch (Exception e)
            {
                // Only the exception message is logged, without the stack trace, unlike the other
                // handlers in this class.
                OBRARENLogger.Log("[CRM] SendCRMDataToServer Exception :  " + e.Message);
            }
        }

        /// <summary>
        /// Serializes the tree from MakeCRMXML into JSON nested as root, then category, then
        /// metric, then an object with dataType and answer. The date passed in is stamped on every
        /// metric. For example, a category C holding an L3String of type SA named UseCount with
        /// Data items AutoRun and AutoConvert produces
        /// {"R":{"C":{"UseCount":{"dataType":"SA","answer":{"value":["AutoRun","AutoConvert"],"dateTime":"…"}}}}},
        /// where R is the document element name.
        /// </summary>
        private string MakeCCRData(DateTime date)
        {
            // MakeCRMXML returns null for an empty table. Each of the three checks below maps a
            // missing or empty tree to an empty string, which the caller treats as nothing to
            // send.
            XmlDocument xmldoc = MakeCRMXML();

            if (xmldoc == null)
            {
                return string.Empty;
            }

            if (xmldoc.DocumentElement == null)
            {
                return string.Empty;
            }

            // The children of the root are the Category elements created by MakeCRMXML, in the
            // order each category was first seen.
            XmlNodeList rootElements = xmldoc.DocumentElement.ChildNodes;

            if (rootElements.Count <= 0)
            {
                return string.Empty;
            }

            // The JSON is assembled by hand in a single pass. Every opening brace below has a
            // matching close further down, and the nesting must stay root, category, metric,
            // answer.
            StringBuilder sb = new StringBuilder();


            //2012.05.09  增加Json数据。
            sb.Append("{");

            // The document element's name becomes the only key of the outer object.
            sb.AppendFormat("\"{0}\":", xmldoc.DocumentElement.Name);
            sb.Append("{");

            // A comma is written before every category except the first, which keeps a trailing
            // comma out of the output. The same pattern is used for metrics and for array items.
            bool rootCommaComplete = false;
            foreach (XmlNode rootElement in rootElements)
            {
                if (rootCommaComplete)
                {
                    sb.Append(",");
                }
                else
                {
                    rootCommaComplete = true;
                }

                // Categories are keyed by their Name attribute, which SetValue filled with the
                // enum name, and not by the numeric Value. Every child is assumed to be an element
                // with a Name attribute, as MakeCRMXML builds them.
                sb.AppendFormat("\"{0}\":", rootElement.Attributes["Name"].Value);
                sb.Append("{");

                bool commaComplete = false;
                XmlElement xmlElement;
                // The children of a category are its metrics, each written as its own keyed
                // object.
                foreach (XmlNode childNode in rootElement.ChildNodes)
                {
                    // The cast holds because MakeCRMXML appends only L3String elements under a
                    // Category.
                    xmlElement = (XmlElement)childNode;

                    if (commaComplete)
                    {
                        sb.Append(",");
                    }
                    else
                    {
                        commaComplete = true;
                    }

                    // Type is one of the codes assigned in GetCCRDataInfo. It decides below
                    // whether items are quoted and whether they are wrapped in an array.
                    string dataType = xmlElement.Attributes["Type"].Value;

                    sb.AppendFormat("\"{0}\":", xmlElement.Attributes["Name"].Value);

                    sb.Append("{");
                    // The type code is echoed into the output so the receiver knows how to read
                    // value.
                    sb.AppendFormat("\"dataType\":\"{0}\",", dataType);

                    // The answer object stays open until after dateTime is written.
                    sb.Append("\"answer\":{");

                    sb.Append("\"value\":");

                    bool appendDoubleQuote = false;
                    bool appendBracket = false;
                    // S and SA items are JSON strings and get quotes. N, NA, O and OA items are
                    // copied verbatim, so numbers and ready-made JSON objects pass through
                    // unchanged. An A suffix wraps all Data items in an array; scalar codes write
                    // the item bare.
                    switch (dataType)
                    {
                        case "S":
                            appendDoubleQuote = true;
                            appendBracket = false;
                            break;
                        case "N":
                        case "O":
                            appendDoubleQuote = false;
                            appendBracket = false;
                            break;
                        case "SA":
                            appendDoubleQuote = true;
                            appendBracket = true;
                            break;
                        case "NA":
                        case "OA":
                            appendDoubleQuote = false;
                            appendBracket = true;
                            break;
                        default:
                            continue;
                    }

                    if (appendBracket)
                    {
                        // The opening bracket is written before the items so that, when no item
                        // has text, the bracket pair alone forms an empty array.
                        sb.Append("[");
                    }

                    //{"dataType":"S","answer":{"value":["MAIN_SUCCESS_FILE_BROWSE"]}}

                    bool hasParam = false;
                    // This checks whether any Data child has text. When none has, an array is
                    // written with no items, for example "value":[], and a scalar as "" or null.
                    foreach (XmlElement parameter in xmlElement.ChildNodes)
                    {
                        if (!string.IsNullOrEmpty(parameter.InnerText))
                        {
                            hasParam = true;
                            break;
                        }
                    }

                    // secondCheckCompleted suppresses the comma before the first item. Commas are
                    // also held back whenever hasParam is false, because then no item is written
                    // at all.
                    bool secondCheckCompleted = false;
                    bool _appendDoubleQuote = false;
                    foreach (XmlElement xmlElementData in xmlElement.ChildNodes)
                    {
                        if (secondCheckCompleted && hasParam)
                        {
                            sb.Append(",");
                        }
                        else
                        {
                            secondCheckCompleted = true;
                        }

                        _appendDoubleQuote = appendDoubleQuote;

                        if (hasParam == false)
                        {
                            // When no Data item has text, every item is skipped here, and the
                            // empty-value step after the loop writes the placeholder.
                            continue;
                        }

                        if (_appendDoubleQuote)
                        {
                            sb.Append("\"");
                            // Once at least one item has text, empty string items are written as
                            // the literal (No Param), so the array keeps one entry per Data
                            // element. Escaping happens here because S and SA data from
                            // GetCCRDataInfo, such as raw action parameters, is left unescaped
                            // there. For example, items A and an empty one give ["A","(No
                            // Param)"].
                            sb.Append(string.IsNullOrEmpty(xmlElementData.InnerText) ? "(No Param)" : EscapeJson(xmlElementData.InnerText));
                            sb.Append("\"");
                        }
                        else
                        {
                            // Unquoted codes are copied as is. An N or NA item must already be
                            // valid JSON number text, and an O or OA item a JSON object;
                            // GetCCRDataInfo builds those objects with EscapeJson applied to the
                            // embedded parameters.
                            sb.Append(xmlElementData.InnerText);
                        }
                    }


                    // A scalar with no text becomes an empty string for S, or null for N and O.
                    // Arrays need nothing here, because their brackets alone already produce [].
                    if (hasParam == false && appendBracket == false)
                    {
                        sb.Append(appendDoubleQuote ? "\"\"" : "null");
                    }

                    if (appendBracket)
                    {
                        sb.Append("]");
                    }

                    sb.Append(",");
                    // dateTime sits inside answer, after value. It uses the caller's time in
                    // 24-hour format and is the same for every metric in one upload.
                    sb.AppendFormat("\"dateTime\":\"{0}\"", date.ToString("yyyy-MM-dd HH:mm:ss"));

                    // The first brace closes answer and the second closes the metric object.
                    sb.Append("}");

                    sb.Append("}");
                }

                // Closes the category object.
                sb.Append("}");
            }


            // The two final braces close the object under the root name and the outer object.
            sb.Append("}");
            sb.Append("}");
            return sb.ToString();
        }

        /// <summary>
        /// Builds an in-memory tree: the root, then Category elements whose Value is the category
        /// id and whose Name is the category name, then L3String elements with the Type and Name
        /// from GetCCRDataInfo, then Data elements holding the text. Rows are grouped by category
        /// and metric. Rows that GetCCRDataInfo cannot map are dropped without logging. Returns
        /// null for an empty table.
        /// </summary>
        private XmlDocument MakeCRMXML()
        {

            // Returning null instead of an empty document stops MakeCCRData at its first check. A
            // null table would throw here, and the catch in SendCRMDataToServer would log it.
            if (CRMDataTable.Rows.Count == 0)
            {
                return null;
            }

            // Every element is created by this document so that it can be appended to it.
            XmlDocument xmlDocument = new XmlDocument();

            //CRM根节点  2012.05.09   Old  CrmData   New  KiesCRMData
            XmlElement element = xmlDocument.CreateElement("KiesCRMData");

            //1. 먼저 Category 별로 정렬.
            CRMDataTable.DefaultView.Sort = "Category DESC";

            //2. 그 다음 Action 별로  정렬.
            CRMDataTable.DefaultView.ToTable().DefaultView.Sort = "Action ASC";

            //3. 세번째로는 Param 별로 정렬.
            CRMDataTable.DefaultView.ToTable().DefaultView.ToTable().DefaultView.Sort = "ActionParam ASC";

            //4. 네번째로는 Success, Fail 별로 정렬
            CRMDataTable.DefaultView.ToTable().DefaultView.ToTable().DefaultView.ToTable().DefaultView.Sort = "IsSuccess ASC";
            //5. 정렬된 DataTable을 기준으로 XML 파일 작성.

            string categoryName;
            string action;
            string actionParam;
            string categoryID;
            string actionID;
            string isSuccess;
            string count;

            // Iterates copies made from the table's default view, whose Sort was set to Category
            // descending above, so rows arrive grouped in that category order. The Sort set on the
            // default view stays on CRMDataTable after this method returns.
            foreach (DataRow _row in CRMDataTable.DefaultView.ToTable().DefaultView.ToTable().DefaultView.ToTable().DefaultView.ToTable().Rows)
            {
                // Every column is read as a string. GetCCRDataInfo parses Category and Action back
                // to integers and compares IsSuccess with the text "1".
                categoryName = _row["CategoryName"].ToString();

                action = _row["ActionName"].ToString();
                actionParam = _row["ActionParam"].ToString();
                categoryID = _row["Category"].ToString();
                actionID = _row["Action"].ToString();
                isSuccess = _row["IsSuccess"].ToString();
                count = _row["Count"].ToString();

                string level3name;
                string ccrDataType;
                string data;

                // Each row that maps contributes one Data element; a row that does not map leaves
                // the tree unchanged.
                if (GetCCRDataInfo(categoryID, actionID, actionParam, isSuccess,
                                    out level3name, out ccrDataType, out data) == false)
                {
                    continue;
                }


                XmlElement firstUpElement = null;

                // Linear search for a Category element with the same id and name. Both must match,
                // so the same id under a different name would create a second element.
                foreach (XmlElement element1 in element.ChildNodes)
                {
                    if (element1.Attributes["Value"].Value == categoryID &&
                        element1.Attributes["Name"].Value == categoryName)
                    {
                        firstUpElement = element1;
                        break;
                    }
                }

                // A category is created the first time it is seen, which fixes its position among
                // the root's children.
                if (firstUpElement == null)
                {
                    firstUpElement = xmlDocument.CreateElement("Category");

                    XmlAttribute idAtrribute = xmlDocument.CreateAttribute("Value");
                    idAtrribute.Value = categoryID;

                    firstUpElement.SetAttributeNode(idAtrribute);

                    XmlAttribute nameAttribute = xmlDocument.CreateAttribute("Name");
                    nameAttribute.Value = categoryName;

                    firstUpElement.SetAttributeNode(nameAttribute);

                    element.AppendChild(firstUpElement);
                }

                XmlElement levelElement = null;
                // Within a category, a metric is identified by its Type and Name together. Actions
                // that map to the same pair share one L3String and extend its Data list; for
                // example, MAIN_SUCCESS_AUTORUN and MAIN_SUCCESS_AUTOCONVERSION both map to
                // UseCount of type SA.
                foreach (XmlElement element1 in firstUpElement.ChildNodes)
                {
                    if (element1.Attributes["Type"].Value == ccrDataType &&
                        element1.Attributes["Name"].Value == level3name)
                    {
                        levelElement = element1;
                        break;
                    }
                }

                if (levelElement == null)
                {
                    levelElement = xmlDocument.CreateElement("L3String");

                    XmlAttribute typeAtrribute = xmlDocument.CreateAttribute("Type");
                    typeAtrribute.Value = ccrDataType;
                    levelElement.SetAttributeNode(typeAtrribute);

                    XmlAttribute nameAttribute = xmlDocument.CreateAttribute("Name");
                    nameAttribute.Value = level3name;
                    levelElement.SetAttributeNode(nameAttribute);

                    firstUpElement.AppendChild(levelElement);
                }

                // One Data element per row holds the mapped value as text. For OA metrics this
                // text is a JSON object that MakeCCRData later copies out verbatim.
                XmlElement localUpElement = xmlDocument.CreateElement("Data");

                localUpElement.InnerText = data;

                levelElement.AppendChild(localUpElement);
            }

            // The root is attached only after all rows have been processed. If none mapped, it has
            // no children and MakeCCRData returns an empty string.
            xmlDocument.AppendChild(element);
            // This setting governs whitespace handling when the document is loaded or saved; it
            // does not change the tree built above.
            xmlDocument.PreserveWhitespace = true;

            return xmlDocument;
        }

        
        #region interface method
        /// <summary>
        /// Stores the host before calling Init, because table creation goes through the host's
        /// database manager. After construction the table exists, or is null if creation failed,
        /// before any AddAction call.
        /// </summary>
        public CRMManagerCCR(IPluginHost pluginHost)
        {
            _pluginHost = pluginHost;

            Init();
        }

		/// <summary>
		/// 기본 CRM 동작 액션 추가
		/// </summary>
		public bool AddAction(CRM_Category category, object action)
		{
			// Records a successful action with an empty parameter, which is part of the row key.
			return AddAction(category, action, true);
		}

		/// <summary>
		/// The empty parameter and the given flag form the key, so the success and failure of the
		/// same action are counted in separate rows. Passing null selects the nullable overload of
		/// SetValue.
		/// </summary>
		public bool AddAction(CRM_Category category, object action, bool isSuccess)
		{
			return SetValue(category, action, string.Empty, isSuccess, null);
		}

		/// <summary>
		/// A different actionParam with the same category, action and flag is a separate row with
		/// its own count.
		/// </summary>
		public bool AddAction(CRM_Category category, object action, string actionParam, bool isSuccess)
		{
			return SetValue(category, action, actionParam, isSuccess, null);
		}

		/// <summary>
		/// 범용적인 액션 레코드 추가 함수,자신이 필요한 액션을 다 정의못한다면 이 함수를 이용해 추가해도된다.
		/// </summary>
		protected bool SetValue(CRM_Category category, object action, string actionParam, bool isSuccess, int value)
		{
			// Forwards to the nullable overload, with the int converted to int?.
			return SetValue(category, action, actionParam, isSuccess, (int?)value);
		}

		/// <summary>
		/// Upserts one row keyed by category, action, parameter and success flag. A new key becomes
		/// a row with Count 1; an existing key has its Count raised by one, so three calls with the
		/// same key leave one row with Count 3. Returns false only when the table has no primary
		/// key; any exception is logged and the method still returns true.
		/// </summary>
		protected bool SetValue(CRM_Category category, object action, string actionParam, bool isSuccess, int? value)
		{
			DataRow row = null;
			bool isNewRow = false;
			
			try
			{
				// Rows.Find below throws when the table has no primary key. CreateTable sets the
				// key from the schema, and the values passed to Find must be in the order of the
				// key columns: Category, Action, ActionParam, IsSuccess.
				if (CRMDataTable.PrimaryKey.Length <= 0)	//### Primary Key를 설정하지 않았다. 타입 명시 되어 있음.
				{
					OBRARENLogger.Log("[DBManager] CRMDataTable :  if (CRMDataTable.PrimaryKey.Length <= 0)");
					return false;
				}
				
				//Primary Key : Category, Action, ActionParam, IsSuccess  (NID 는 테이블 컬럼의 유니크 한 값을 형성하는 키 2011.12.21)
				//Key를 이용해 row를 찾고

				row = CRMDataTable.Rows.Find(new Object[] { category, action, actionParam, isSuccess });

				//없으면 추가한다.
				if (row == null)
				{
					// A missing key means a new row, built here but not added to the table until
					// its columns are filled.
					isNewRow = true;
					row = CRMDataTable.NewRow();
				}

				//If Adding New Action, Set RecordData,    CCR 용 다시 추가
				if (isNewRow)
				{
					// The numeric category is what GetCCRDataInfo later switches on, and
					// CategoryName becomes the Name of the Category element in the tree.
					row["Category"] = (int)category;
					row["CategoryName"] = category.ToString();
					// Unboxing action to int succeeds only for a boxed int or a boxed enum whose
					// underlying type is int. Any other object throws, and the outer catch logs
					// it.
					row["Action"] = (int)action;
					row["ActionName"] = action.ToString();
					row["ActionParam"] = actionParam;
					row["IsSuccess"] = isSuccess;
					// A new key starts at 1 because this call is its first occurrence.
					row["Count"] = 1;
				}
				else
				{
					int count = 0;

					// A Count that does not parse as an integer is left as it is rather than
					// reset.
					if (int.TryParse(row["Count"].ToString(), out count))
					{
						row["Count"] = count + 1;
					}
				}

				if (isNewRow)
				{
					//추가
					try
					{
						// The row joins the in-memory table first, so the next Find for the same
						// key sees it even if the save below throws.
						CRMDataTable.Rows.Add(row);  

						//DB 저장(특별한 경우가 아니면 바로 저장하고 날림)
						_pluginHost.CoreDBManager.UpdateTable(CRM_TABLE_NAME, row);

						//Get the LastInsert NID of DataRow, And Set to the DataRow
						row["NID"] = _pluginHost.CoreDBManager.CommandExecuteScalar("SELECT last_insert_rowid()");
					}
					catch (Exception e)
					{
						// A failed add or insert is logged here, and the method still goes on to
						// the final save below.
						OBRARENLogger.Log("[CRMDataTable] CRMDataTable[Rows.Add(row)] : " + e.ToString());
					}
				}
				
				// Runs for new and existing rows alike. For a new row it writes the NID just
				// assigned; for an existing one it writes the increased Count.
				_pluginHost.CoreDBManager.UpdateTable(CRM_TABLE_NAME, row);
			}
			catch (Exception e)
			{
				OBRARENLogger.Log(e.ToString());
			}

			return true;
		}


		/// <summary>
		/// Read-only access to the table, null until Init has created it successfully.
		/// </summary>
		public DataTable CRMDataTable
		{
			get
			{
				return _crmDataTable;
			}
		}

        /// <summary>
        /// Creates the table described by the schema in xmlStream, fetches it by tableName and
        /// applies the schema's primary key. It returns false, with dataTable null, for a null
        /// stream, a schema that fails to load, a failed creation or a lookup that yields no table.
        /// On success dataTable is the fetched table with its key set.
        /// </summary>
        public bool CreateTable(Stream xmlStream, String tableName, out DataTable dataTable)
        {
            dataTable = null;

            if (xmlStream == null)
            {
                return false;
            }

            ExecuteResult executeResult;

            DBSchema dbSchema;
            // The out call assigns dbSchema in every case, which is why it can still be used after
            // this if/else when setting the key.
            if (_pluginHost.CoreDBManager.LoadTableSchemaFromXML(xmlStream, out dbSchema))
            {
                executeResult = _pluginHost.CoreDBManager.CreateTable(dbSchema);
                // Only ExecuteResult.Failed stops the method here; every other result goes on to
                // fetch the table by name.
                if (executeResult == ExecuteResult.Failed)
                {
                    OBRARENLogger.Log("[## DB ##] Failed to Create Table : " + dbSchema.TableName);
                    return false;
                }
            }
            else
            {
                return false;
            }

            dataTable = _pluginHost.CoreDBManager.GetTable(tableName);

            if (dataTable == null)
            {
                return false;
            }

            // This primary key is what SetValue's Rows.Find depends on. Without it SetValue
            // returns false for every call.
            _pluginHost.CoreDBManager.SetPrimaryKey(dataTable, dbSchema);

            return true;
        }

		/// <summary>
		/// Reads the schema embedded in this assembly. GetManifestResourceStream returns null when
		/// the name does not match an embedded resource exactly; CreateTable then returns false and
		/// the table stays null.
		/// </summary>
		public void Init()
		{
            //CRM DataTable 초기화

			Stream xmlStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Kies.Common.Util.CRMTable.xml");

			// Passing the field as the out argument assigns it directly, and it becomes null on
			// any failure.
			CreateTable(xmlStream, CRM_TABLE_NAME, out _crmDataTable);
		}
				        /// <summary>
        /// 获得加密的MAC Address
        /// </summary>
        private string GetMD5EncryptedMacAddress()
        {
            // Returns the MD5 of the MAC address of the first IP-enabled adapter, as 32 uppercase
            // hex characters. If the WMI query throws, a fixed error text is hashed instead, so
            // every machine in that state reports the same ID. If no adapter matches, the empty
            // starting value is hashed.
            string md5MacAddress = "";

            try
            {
                // A WQL query against the adapter configuration class. The IPEnabled filter leaves
                // out adapters without an IP binding, and the loop keeps only the first result, so
                // the choice follows WMI's enumeration order.
                ManagementObjectSearcher query = new ManagementObjectSearcher("SELECT MACAddress FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled='TRUE'");
                ManagementObjectCollection queryCollection = query.Get();
                foreach (ManagementObject mo in queryCollection)
                {
                    // The break after the first adapter means machines with several adapters
                    // report only one of them.
                    md5MacAddress = mo["MACAddress"].ToString();
                    break;
                }
            }
            catch (Exception ex)
            {
                md5MacAddress = "ErrorGetMacAddress";
                OBRARENLogger.Log(ex.ToString());
            }

            return GetHashValue(md5MacAddress);
        }


        /// <summary>
        /// Hashes the UTF-8 bytes of srcString with MD5 and writes each of the 16 result bytes as
        /// two uppercase hex digits, so byte 0x0A becomes 0A and the result is 32 characters long.
        /// </summary>
        private string GetHashValue(string srcString)
        {
            StringBuilder hashEncryptedSB = new StringBuilder();
            MD5 md5 = MD5.Create();
            md5.ComputeHash(Encoding.UTF8.GetBytes(srcString));
            foreach (byte b in md5.Hash)
            {
                hashEncryptedSB.Append(b.ToString("X2"));
            }
            // Clear releases the hash object after Hash has already been read above.
            md5.Clear();

            return hashEncryptedSB.ToString();
        }

        /// <summary>
        /// Escapes text for use inside a JSON string literal.
        /// </summary>
        private static string EscapeJson(string text)
        {
            // Null or empty text is returned unchanged. String.Format in GetCCRDataInfo then
            // inserts a null parameter as empty text.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            StringBuilder escaped = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                // Inside a JSON string, the quote and the backslash are the two printable
                // characters that need escaping; each gets a backslash in front.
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
                    // Every other character, including non-ASCII text, passes through unchanged,
                    // which JSON allows inside strings.
                    escaped.Append(c);
                }
            }
            return escaped.ToString();
        }

        /// <summary>
        /// Kies 버전 얻기　For　CRM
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

            return "1.0.0.0";
        }
        #endregion
        #endregion

        #region private

        /// <summary>
        /// Maps a stored row to the metric it belongs to. level3name is the metric key, ccrDataType
        /// the type code read by MakeCCRData, and data the text of one Data element. Returns false,
        /// with all three outputs empty, when either id is not an integer or the category or action
        /// has no case here; MakeCRMXML then drops the row.
        /// </summary>
        private bool GetCCRDataInfo(string categoryId, string actionId, string actionParam, string isSuccess,
                                    out string level3name, out string ccrDataType, out string data)
        {
            int intCategoryId = 0;
            int intActionId = 0;

            // Only the exact text "1" counts as success. Any other stored text, including an empty
            // value, gives Fail.
            string success = isSuccess == "1" ? "Success" : "Fail";

            // The outputs are set first so that every early return leaves them empty, as an out
            // parameter must be assigned on all paths.
            level3name = string.Empty;
            ccrDataType = string.Empty;
            data = string.Empty;

            // The ids arrive from the table as text, so a non-numeric or empty value rejects the
            // row here.
            if (int.TryParse(categoryId, out intCategoryId) == false)
            {
                return false;
            }

            if (int.TryParse(actionId, out intActionId) == false)
            {
                return false;
            }

            // The outer switch chooses which action enum the id is read as. The same number
            // therefore means different actions in different categories.
            switch ((CRM_Category)intCategoryId)
            {
                case CRM_Category.KiesNDrive:
                    switch ((MainAction)intActionId)
                    {
                        case MainAction.ERROR_OCCURED:
                            level3name = "ErrorLog";
                            ccrDataType = "OA";
                            // actionParam is escaped before it is placed inside a JSON string
                            // literal.
                            data = string.Format("{{\"usageObjKey\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, EscapeJson(actionParam));
                            break;
                        case MainAction.MAIN_START_RUN_COUNT:
                            level3name = "RunCount";
                            ccrDataType = "SA";    //No Param
                            data = "KiesRunCount";  //No Param
                            break;
                        // The raw parameter is acceptable for SA data because MakeCCRData escapes
                        // quoted items when it writes them.
                        case MainAction.MAIN_RUN_PLUGIN_TAB:
                            level3name = "LastUsedPlugin";
                            ccrDataType = "SA";
                            data = actionParam;
                            break;
                        case MainAction.MAIN_SUCCESS_AUTORUN:
                            level3name = "UseCount";
                            ccrDataType = "SA";
                            data = "AutoRun";
                            break;
                        case MainAction.MAIN_SUCCESS_AUTOCONVERSION:
                            level3name = "UseCount";
                            ccrDataType = "SA";
                            data = "AutoConvert";
                            break;
                        case MainAction.MAIN_FIRMWARE_UPDATE:
                            level3name = "UpdateDuration";
                            // NA items are written unquoted, so the parameter recorded for this
                            // action has to be numeric text to give valid JSON.
                            ccrDataType = "NA";
                            data = actionParam;
                            break;
                        case MainAction.MAIN_SELECTED_PLUGIN:
                            level3name = "SelectedPlugin";
                            ccrDataType = "SA";
                            data = actionParam;
                            break;
                        case MainAction.MAIN_SUCCESS_LINK_INSTALL:
                            level3name = "InstallCount";
                            ccrDataType = "SA";
                            data = "AllShare";
                            break;

                        case MainAction.MAIN_RUN_USBTRANSFERAGENT:
                            level3name = "RunCount";
                            ccrDataType = "SA";
                            data = "USBTrayAgent";
                            break;
                        case MainAction.MAIN_RUN_WIFITRANSFERAGENT:
                            level3name = "RunCount";
                            ccrDataType = "SA";
                            data = "WiFiTrayAgent";
                            break;
                        default:
                            return false;
                    }
                    break;
                case CRM_Category.MusicPlayer:
                    switch ((PCMusicAction)intActionId)
                    {
                        case PCMusicAction.MUSIC_PLAY_NOW:
                            level3name = "PlayMusicCount";
                            ccrDataType = "SA";
                            // actionParam comes from ToString on a row value, so it is never null
                            // here and ToUpper cannot throw. Values that differ only in letter
                            // case produce the same Data text.
                            data = actionParam.ToUpper();
                            break;
                        case PCMusicAction.MUSIC_VIEW_CHANGE_LIST:
                            level3name = "ChangeViewCount";
                            ccrDataType = "SA";
                            data = "ListView";
                            break;
                        case PCMusicAction.MUSIC_VIEW_CHANGE_THUMB:
                            level3name = "ChangeViewCount";
                            ccrDataType = "SA";
                            data = "ThumbnailView";
                            break;
                        case PCMusicAction.MUSIC_VIEW_CHANGE_DETAIL:
                            level3name = "ChangeViewCount";
                            ccrDataType = "SA";
                            data = "DetailView";
                            break;
                        case PCMusicAction.MUSIC_RICHINFO_OPEN:
                            level3name = "ViewRichInfoCount";
                            ccrDataType = "SA";
                            data = "Open";
                            break;
                        case PCMusicAction.MUSIC_RICHINFO_INFO:
                            level3name = "ViewRichInfoCount";
                            ccrDataType = "SA";
                            data = "Info";
                            break;
                        case PCMusicAction.MUSIC_RICHINFO_MOREINFO:
                            level3name = "ViewRichInfoCount";
                            ccrDataType = "SA";
                            data = "MoreInfo";
                            break;
                        case PCMusicAction.MUSIC_RICHINFO_ALBUM:
                            level3name = "ViewRichInfoCount";
                            ccrDataType = "SA";
                            data = "Album";
                            break;
                        case PCMusicAction.MUSIC_RICHINFO_ARTIST:
                            level3name = "ViewRichInfoCount";
                            ccrDataType = "SA";
                            data = "Artist";
                            break;
                        case PCMusicAction.MUSIC_RICHINFO_MEDIA:
                            level3name = "ViewRichInfoCount";
                            ccrDataType = "SA";
                            data = "Media";
                            break;
                        case PCMusicAction.MUSIC_BUY_BUTTON:
                            level3name = "SearchMusicToBuy";
                            ccrDataType = "SA";
                            data = "SearchMusicToBuy";
                            break;
                        case PCMusicAction.MUSIC_NEW_PLAYLIST:
                            level3name = "NewListCount";
                            ccrDataType = "SA";
                            data = "Playlist";
                            break;
                        case PCMusicAction.MUSIC_NEW_SMARTPLAYLIST:
                            level3name = "NewListCount";
                            ccrDataType = "SA";
                            data = "SmartPlaylist";
                            break;
                        case PCMusicAction.MUSIC_SELECT_ALL_LIST:
                            level3name = "SelectList";
                            ccrDataType = "SA";
                            data = "AllList";
                            break;
                        case PCMusicAction.MUSIC_SELECT_PLAYLIST:
                            level3name = "SelectList";
                            ccrDataType = "SA";
                            data = "Playlist";
                            break;
                        case PCMusicAction.MUSIC_SELECT_SMARTPLAYLIST:
                            level3name = "SelectList";
                            ccrDataType = "SA";
                            data = "SmartPlaylist";
                            break;
                        case PCMusicAction.MUSIC_LYRICS_GETLYRICS:
                            level3name = "Lyrics";
                            ccrDataType = "SA";
                            data = "GetLyrics";
                            break;
                        case PCMusicAction.MUSIC_LYRICS_SEARCHLYRICS:
                            level3name = "Lyrics";
                            ccrDataType = "SA";
                            data = "SearchLyrics";
                            break;
                        case PCMusicAction.MUSIC_LYRICS_VIEWLYRICS:
                            level3name = "ViewLyrics";
                            ccrDataType = "SA";
                            // Using the Success or Fail text itself as data means successful and
                            // failed rows of this action appear as separate items in the same
                            // array.
                            data = success;
                            break;
                        case PCMusicAction.MUSIC_LYRICS_DELETELYRICS:
                            level3name = "Lyrics";
                            ccrDataType = "SA";
                            data = "DeleteLyrics";
                            break;
                        default:
                            return false;
                    }
                    break;
                case CRM_Category.PhotoBrowser:
                    switch ((PCPhotoAction)intActionId)
                    {
                        case PCPhotoAction.PHOTO_OPEN:
                            level3name = "OpenPhotoCount";
                            ccrDataType = "SA";
                            data = actionParam.ToUpper();
                            break;
                        case PCPhotoAction.PHOTO_LISTVIEW:
                            level3name = "ChangeViewCount";
                            ccrDataType = "SA";
                            data = "ListView";
                            break;
                        case PCPhotoAction.PHOTO_THUMBVIEW_YEAR:
                            level3name = "ChangeViewCount";
                            ccrDataType = "SA";
                            data = "ThumbnailViewYear";
                            break;
                        case PCPhotoAction.PHOTO_THUMBVIEW_MONTH:
                            level3name = "ChangeViewCount";
                            ccrDataType = "SA";
                            data = "ThumbnailViewMonth";
                            break;
                        case PCPhotoAction.PHOTO_THUMBVIEW_DAY:
                            level3name = "ChangeViewCount";
                            ccrDataType = "SA";
                            data = "ThumbnailViewDay";
                            break;
                        case PCPhotoAction.PHOTO_THUMBVIEW_TAG:
                            level3name = "ChangeViewCount";
                            ccrDataType = "SA";
                            data = "ThumbnailViewTag";
                            break;
                        case PCPhotoAction.PHOTO_THUMBVIEW_FOLDER:
                            level3name = "ChangeViewCount";
                            ccrDataType = "SA";
                            data = "ThumbnailViewFolder";
                            break;
                        case PCPhotoAction.PHOTO_NEW_PLAYLIST:
                            level3name = "ExecutionCount";
                            ccrDataType = "SA";
                            data = "NewPlaylist";
                            break;
                        case PCPhotoAction.PHOTO_CREATE_TAG:
                            level3name = "CreateTag";
                            ccrDataType = "SA";
                            // As with the lyrics view, the outcome text is the value, so success
                            // and failure rows land in one CreateTag array.
                            data = success;
                            break;
                        case PCPhotoAction.PHOTO_CHECK_FAVORITE:
                            level3name = "ExecutionCount";
                            ccrDataType = "SA";
                            data = "CheckStar";
                            break;
                        case PCPhotoAction.PHOTO_ROTATION:
                            level3name = "ExecutionCount";
                            ccrDataType = "SA";
                            data = "Rotation";
                            break;
                        default:
                            return false;
                    }
                    break;
                case CRM_Category.VideoPlayer:
                    switch ((PCVideoAction)intActionId)
                    {
                        case PCVideoAction.VIDEO_PLAY_NOW:
                            level3name = "PlayVideoCount";
                            ccrDataType = "SA";
                            data = actionParam.ToUpper();
                            break;
                        case PCVideoAction.VIDEO_LISTVIEW:
                            level3name = "ChangeViewCount";
                            ccrDataType = "SA";
                            data = "ListView";
                            break;
                        case PCVideoAction.VIDEO_THUMBVIEW_YEAR:
                            level3name = "ChangeViewCount";
                            ccrDataType = "SA";
                            data = "ThumbnailViewYear";
                            break;
                        case PCVideoAction.VIDEO_THUMBVIEW_MONTH:
                            level3name = "ChangeViewCount";
                            ccrDataType = "SA";
                            data = "ThumbnailViewMonth";
                            break;
                        case PCVideoAction.VIDEO_THUMBVIEW_DAY:
                            level3name = "ChangeViewCount";
                            ccrDataType = "SA";
                            data = "ThumbnailViewDay";
                            break;
                        case PCVideoAction.VIDEO_THUMBVIEW_TAG:
                            level3name = "ChangeViewCount";
                            ccrDataType = "SA";
                            data = "ThumbnailViewTag";
                            break;
                        case PCVideoAction.VIDEO_THUMBVIEW_FOLDER:
                            level3name = "ChangeViewCount";
                            ccrDataType = "SA";
                            data = "ThumbnailViewFolder";
                            break;
                        case PCVideoAction.VIDEO_NEW_PLAYLIST:
                            level3name = "ExecutionCount";
                            ccrDataType = "SA";
                            data = "NewPlaylist";
                            break;
                        case PCVideoAction.VIDEO_CREATE_TAG:
                            level3name = "CreateTag";
                            ccrDataType = "SA";
                            data = success;
                            break;
                        case PCVideoAction.VIDEO_CHECK_FAVORITE:
                            level3name = "ExecutionCount";
                            ccrDataType = "SA";
                            data = "CheckStar";
                            break;
                        case PCVideoAction.VIDEO_ENCODING:
                            level3name = "VideoEncodingCount";
                            ccrDataType = "SA";
                            data = actionParam;
                            break;
                        default:
                            return false;
                    }
                    break;
                case CRM_Category.EbookReader:
                    switch ((PCEbookAction)intActionId)
                    {
                        case PCEbookAction.EBook_OpenFile:
                            level3name = "OpenFileCount";
                            ccrDataType = "SA";
                            data = actionParam;
                            break;
                        case PCEbookAction.EBook_Run:
                            level3name = "Count";
                            ccrDataType = "SA";
                            data = "EbookRun";
                            break;
                        case PCEbookAction.EBook_Transfer:
                            level3name = "Count";
                            ccrDataType = "SA";
                            data = "TransferEBook";
                            break;
                        case PCEbookAction.EBook_View_ListView:
                            level3name = "ChangeViewCount";
                            ccrDataType = "SA";
                            data = "ListView";
                            break;
                        case PCEbookAction.EBook_View_ThumbnailView:
                            level3name = "ChangeViewCount";
                            ccrDataType = "SA";
                            data = "ThumbnailView";
                            break;
                        case PCEbookAction.EBook_View_DetailView:
                            level3name = "ChangeViewCount";
                            ccrDataType = "SA";
                            data = "DetailView";
                            break;
                        default:
                            return false;
                    }
                    break;

                case CRM_Category.DeviceMain:
                    switch ((DMainAction)intActionId)
                    {
                        // DEVICE_CONNECT and DEVICE_MODEL both map to DeviceName of type SA, so
                        // their parameters are merged into one array under a single metric.
                        case DMainAction.DEVICE_CONNECT:
                            level3name = "DeviceName";
                            ccrDataType = "SA";
                            data = actionParam;
                            break;
                        case DMainAction.AUTO_SYNC:
                            level3name = "RunCount";
                            ccrDataType = "SA";
                            data = "AutoSync";
                            break;
                        case DMainAction.DEVICE_MODEL:
                            level3name = "DeviceName";
                            ccrDataType = "SA";
                            data = actionParam;
                            break;
                        case DMainAction.BACKUP_CONTENTS:
                            level3name = "BackupContentsCount";
                            // Backup and restore counts use NA, so their parameters are emitted as
                            // bare numbers and must be numeric text.
                            ccrDataType = "NA";
                            data = actionParam;
                            break;
                        case DMainAction.RESTORE_CONTENTS:
                            level3name = "RestoreContentsCount";
                            ccrDataType = "NA";
                            data = actionParam;
                            break;
                        case DMainAction.WIFI_CONNECT:
                            level3name = "KiesViaWifiConnectCount";
                            ccrDataType = "SA";
                            data = actionParam;
                            break;
                        case DMainAction.FIRMWARE_UPGRADE:
                            level3name = "RunCount";
                            ccrDataType = "SA";
                            data = "FirmUpgrade";
                            break;
                        default:
                            return false;
                    }
                    break;
                case CRM_Category.DeviceMusic:
                    switch ((DMusicAction)intActionId)
                    {
                        case DMusicAction.PLAY:
                            level3name = "Count";
                            ccrDataType = "SA";
                            data = "Play";
                            break;
                        case DMusicAction.CREATE_PLAYLIST:
                            level3name = "Count";
                            ccrDataType = "SA";
                            data = "CreatePlaylist";
                            break;
                        case DMusicAction.ADD_PLAYLIST_ITEM:
                            level3name = "Count";
                            ccrDataType = "SA";
                            data = "AddPlaylistItem";
                            break;
                        default:
                            return false;
                    }
                    break;
                case CRM_Category.DevicePhoto:
                    switch ((DPhotoAction)intActionId)
                    {
                        case DPhotoAction.PREVIEW:
                            level3name = "PreviewCount";
                            ccrDataType = "SA";
                            data = "Preview";
                            break;
                        default:
                            return false;
                    }
                    break;
                case CRM_Category.DeviceVideo:
                    switch ((DVideoAction)intActionId)
                    {
                        case DVideoAction.PREVIEW:
                            level3name = "PreviewCount";
                            ccrDataType = "SA";
                            data = "Preview";
                            break;
                        default:
                            return false;
                    }
                    break;
                case CRM_Category.DeviceEbook:
                    switch ((DEbookAction)intActionId)
                    {
                        case DEbookAction.EBook_OpenFile:
                            level3name = "OpenFileCount";
                            ccrDataType = "SA";
                            data = actionParam;
                            break;
                        case DEbookAction.EBook_Run:
                            level3name = "ExecutionCount";
                            ccrDataType = "SA";
                            data = "EbookRun";
                            break;
                        case DEbookAction.EBook_Transfer:
                            level3name = "ExecutionCount";
                            ccrDataType = "SA";
                            data = "TransferEBook";
                            break;
                        case DEbookAction.EBook_View_ListView:
                            level3name = "ChangeViewCount";
                            ccrDataType = "SA";
                            data = "ListView";
                            break;
                        case DEbookAction.EBook_View_ThumbnailView:
                            level3name = "ChangeViewCount";
                            ccrDataType = "SA";
                            data = "ThumbnailView";
                            break;
                        default:
                            return false;
                    }
                    break;
                case CRM_Category.DeviceContact:
                    switch ((DContactAction)intActionId)
                    {
                        // OA data is complete JSON object text built here, and MakeCCRData copies
                        // it unquoted into the array. Only the fixed Success or Fail text is
                        // inserted, so no escaping is needed in these cases.
                        case DContactAction.IMPORT:
                            level3name = "ExecutionCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Import\",\"Result\":\"{0}\"}}", success);
                            break;
                        case DContactAction.EXPORT:
                            level3name = "ExecutionCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Export\",\"Result\":\"{0}\"}}", success);
                            break;
                        case DContactAction.LOAD:
                            level3name = "ExecutionCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Load\",\"Result\":\"{0}\"}}", success);
                            break;
                        case DContactAction.SAVE:
                            level3name = "ExecutionCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Save\",\"Result\":\"{0}\"}}", success);
                            break;
                        case DContactAction.LOAD_SIM:
                            level3name = "ExecutionCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"LoadSIM\",\"Result\":\"{0}\"}}", success);
                            break;
                        case DContactAction.SAVE_SIM:
                            level3name = "ExecutionCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"SaveSIM\",\"Result\":\"{0}\"}}", success);
                            break;
                        default:
                            return false;
                    }
                    break;

                case CRM_Category.AppStore:
                    switch ((AppStoreAction)intActionId)
                    {
                        // Both actions share one mapping. The parameter becomes usageObjKey and is
                        // escaped because it is placed inside the object text.
                        case AppStoreAction.APPSTORE_TRANSFER:
                        case AppStoreAction.APPSTORE_UPGRADE:
                            level3name = "TransferCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"{0}\",\"Result\":\"{1}\"}}", EscapeJson(actionParam), success);
                            break;
                        default:
                            return false;
                    }
                    break;
                case CRM_Category.PCPodcast:
                    switch ((PCPodcastAction)intActionId)
                    {
                        case PCPodcastAction.PODCAST_ADD:
                            level3name = "NewChannelCount";
                            ccrDataType = "SA";
                            data = actionParam;
                            break;
                        case PCPodcastAction.PODCAST_DOWNLOAD:
                            level3name = "DownloadCount";
                            ccrDataType = "SA";
                            data = "Download";
                            break;
                        default:
                            return false;
                    }
                    break;
                case CRM_Category.Installer:
                    switch ((InstallerAction)intActionId)
                    {
                        // Installer metrics use the scalar codes S and N, so MakeCCRData writes
                        // each item without array brackets.
                        case InstallerAction.INSTALL_SUCCESS:
                            level3name = "InstallCount";
                            ccrDataType = "S";
                            data = actionParam;
                            break;
                        case InstallerAction.CPU:
                            level3name = "CPU";
                            ccrDataType = "S";
                            data = actionParam;
                            break;
                        case InstallerAction.MEMORY:
                            level3name = "Memory";
                            // N is written unquoted, so the recorded memory parameter must be
                            // numeric text.
                            ccrDataType = "N";
                            data = actionParam;
                            break;
                        case InstallerAction.OSVERSION:
                            level3name = "OSVersion";
                            ccrDataType = "S";
                            data = actionParam;
                            break;
                        case InstallerAction.REGIONCODE:
                            level3name = "RegionCode";
                            ccrDataType = "S";
                            data = actionParam;
                            break;
                        case InstallerAction.LANGUAGECODE:
                            level3name = "LanguageCode";
                            ccrDataType = "S";
                            data = actionParam;
                            break;
                        case InstallerAction.DOTNETVERSION:
                            level3name = "dotNETVersion";
                            ccrDataType = "S";
                            data = actionParam;
                            break;
                        case InstallerAction.BROWSERVERSION:
                            level3name = "BrowserVersion";
                            ccrDataType = "S";
                            data = actionParam;
                            break;
                        case InstallerAction.INSTALLDURATION:
                            level3name = "InstallDuration";
                            // InstallDuration is also type N, so its parameter is emitted bare as
                            // a number.
                            ccrDataType = "N";
                            data = actionParam;
                            break;
                        case InstallerAction.OUTLOOKVERSION:
                            level3name = "OutlookVersion";
                            ccrDataType = "S";
                            data = actionParam;
                            break;
                        case InstallerAction.USERPRIVILEGE:
                            level3name = "UserPrivilege";
                            ccrDataType = "S";
                            data = actionParam;
                            break;
                        default:
                            return false;
                    }
                    break;
                case CRM_Category.Sync:
                    switch ((SyncAction)intActionId)
                    {
                        // All PimsSyncCount entries share one metric. They differ only in the
                        // service name and the Type field inside each object, so every sync kind
                        // and outcome becomes one item of the same array.
                        case SyncAction.OUTLOOK_CONTACT:
                            level3name = "PimsSyncCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Outlook\",\"Type\":\"Contact\",\"Result\":\"{0}\"}}", success);
                            break;
                        case SyncAction.OUTLOOK_SCHEDULE:
                            level3name = "PimsSyncCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Outlook\",\"Type\":\"Appointment\",\"Result\":\"{0}\"}}", success);
                            break;
                        case SyncAction.OUTLOOK_MEMO:
                            level3name = "PimsSyncCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Outlook\",\"Type\":\"Memo\",\"Result\":\"{0}\"}}", success);
                            break;

                        case SyncAction.GOOGLE_CONTACT:
                            level3name = "PimsSyncCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Google\",\"Type\":\"Contact\",\"Result\":\"{0}\"}}", success);
                            break;
                        case SyncAction.YAHOO_CONTACT:
                            level3name = "PimsSyncCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Yahoo\",\"Type\":\"Contact\",\"Result\":\"{0}\"}}", success);
                            break;
                        case SyncAction.WINDOWS_ADDR_CONTACT:
                            level3name = "PimsSyncCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"WinAddr(XP)\",\"Type\":\"Contact\",\"Result\":\"{0}\"}}", success);
                            break;
                        case SyncAction.WINDOWS_CONTACT:
                            level3name = "PimsSyncCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"WinContact(Win7)\",\"Type\":\"Contact\",\"Result\":\"{0}\"}}", success);
                            break;
                        case SyncAction.OUTLOOK_CONTACT_ALLFOLDER:
                            level3name = "PimsSyncCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Outlook\",\"Type\":\"Contact_AllFolder\",\"Result\":\"{0}\"}}", success);
                            break;
                        case SyncAction.OUTLOOK_CONTACT_WITHGROUP:
                            level3name = "PimsSyncCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Outlook\",\"Type\":\"Contact_WithGroup\",\"Result\":\"{0}\"}}", success);
                            break;
                        case SyncAction.OUTLOOK_SCHEDULE_ALLFOLDER:
                            level3name = "PimsSyncCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Outlook\",\"Type\":\"Appointment_AllFolder\",\"Result\":\"{0}\"}}", success);
                            break;
                        case SyncAction.OUTLOOK_SCHEDULE_PERIOD:
                            level3name = "PimsSyncCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Outlook\",\"Type\":\"Appointment_Period\",\"Result\":\"{0}\"}}", success);
                            break;

                        // Multimedia sync actions use fixed SA text, so each distinct action adds
                        // one item regardless of its parameter.
                        case SyncAction.PHOTO_SYNC:
                            level3name = "MultimediaSyncCount";
                            ccrDataType = "SA";
                            data = "Photo";
                            break;
                        case SyncAction.MUSIC_SYNC:
                            level3name = "MultimediaSyncCount";
                            ccrDataType = "SA";
                            data = "Music";
                            break;
                        case SyncAction.VIDEO_SYNC:
                            level3name = "MultimediaSyncCount";
                            ccrDataType = "SA";
                            data = "Video";
                            break;
                        case SyncAction.PODCAST_SYNC:
                            level3name = "MultimediaSyncCount";
                            ccrDataType = "SA";
                            data = "PodCast";
                            break;
                        case SyncAction.EBOOK_SYNC:
                            level3name = "MultimediaSyncCount";
                            ccrDataType = "SA";
                            data = "Ebook";
                            break;

                        case SyncAction.IMPORT_CONTACT2PIMS:
                            level3name = "ImportPimsCount";
                            ccrDataType = "SA";
                            data = "Contact";
                            break;
                        case SyncAction.IMPORT_APPOITMENT2PIMS:
                            level3name = "ImportPimsCount";
                            ccrDataType = "SA";
                            data = "Appointment";
                            break;
                        case SyncAction.IMPORT_TIMETABLE2PIMS:
                            level3name = "ImportPimsCount";
                            ccrDataType = "SA";
                            data = "Timetable";
                            break;
                        case SyncAction.IMPORT_MEMO2PIMS:
                            level3name = "ImportPimsCount";
                            ccrDataType = "SA";
                            data = "Memo";
                            break;
                        case SyncAction.IMPORT_MYDIARY2PIMS:
                            level3name = "ImportPimsCount";
                            ccrDataType = "SA";
                            data = "Mydiary";
                            break;
                        case SyncAction.IMPORT_MESSAGE2PIMS:
                            level3name = "ImportPimsCount";
                            ccrDataType = "SA";
                            // The Message_ prefix and the parameter form one SA string, which
                            // MakeCCRData escapes when it writes it.
                            data = "Message_" + actionParam;
                            break;
                        case SyncAction.EXPORT_CONTACT2PIMS:
                            level3name = "ExportPimsCount";
                            ccrDataType = "SA";
                            data = "Contact";
                            break;
                        case SyncAction.EXPORT_APPOITMENT2PIMS:
                            level3name = "ExportPimsCount";
                            ccrDataType = "SA";
                            data = "Appointment";
                            break;
                        case SyncAction.EXPORT_TIMETABLE2PIMS:
                            level3name = "ExportPimsCount";
                            ccrDataType = "SA";
                            data = "Timetable";
                            break;
                        case SyncAction.EXPORT_MEMO2PIMS:
                            level3name = "ExportPimsCount";
                            ccrDataType = "SA";
                            data = "Memo";
                            break;
                        case SyncAction.EXPORT_MYDIARY2PIMS:
                            level3name = "ExportPimsCount";
                            ccrDataType = "SA";
                            data = "Mydiary";
                            break;
                        case SyncAction.EXPORT_MESSAGE2PIMS:
                            level3name = "ExportPimsCount";
                            ccrDataType = "SA";
                            data = "Message_" + actionParam;
                            break;

                        case SyncAction.DEVICE_TO_DEVICE_CONTACT:
                            level3name = "Device2DeviceCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Contact\",\"Result\":\"{0}\"}}", success);
                            break;
                        case SyncAction.DEVICE_TO_DEVICE_APPOITMENT:
                            level3name = "Device2DeviceCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Appointment\",\"Result\":\"{0}\"}}", success);
                            break;

                        case SyncAction.IMPORT_CONTACT_PIMS_FILETYPE:
                            level3name = "ImportPimsFileType";
                            ccrDataType = "OA";
                            // The file type is user-dependent text placed inside the object, so it
                            // is escaped here rather than later, since OA items are copied
                            // verbatim.
                            data = string.Format("{{\"usageObjKey\":\"Contact\",\"FileType\":\"{0}\"}}", EscapeJson(actionParam));
                            break;
                        case SyncAction.IMPORT_APPOITMENT_PIMS_FILETYPE:
                            level3name = "ImportPimsFileType";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Appointment\",\"FileType\":\"{0}\"}}", EscapeJson(actionParam));
                            break;
                        case SyncAction.EXPORT_CONTACT_PIMS_FILETYPE:
                            level3name = "ExportPimsFileType";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Contact\",\"FileType\":\"{0}\"}}", EscapeJson(actionParam));
                            break;
                        case SyncAction.EXPORT_APPOITMENT_PIMS_FILETYPE:
                            level3name = "ExportPimsFileType";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Appointment\",\"FileType\":\"{0}\"}}", EscapeJson(actionParam));
                            break;

                        case SyncAction.IMPORT_MUSIC_MULTI_DATA:
                            level3name = "ImportMultimediaData";
                            ccrDataType = "SA";
                            data = "Music";
                            break;
                        case SyncAction.IMPORT_VIDEO_MULTI_DATA:
                            level3name = "ImportMultimediaData";
                            ccrDataType = "SA";
                            data = "Video";
                            break;
                        case SyncAction.IMPORT_PHOTO_MULTI_DATA:
                            level3name = "ImportMultimediaData";
                            ccrDataType = "SA";
                            data = "Photo";
                            break;
                        case SyncAction.EXPORT_MUSIC_MULTI_DATA:
                            level3name = "ExportMultimediaData";
                            ccrDataType = "SA";
                            data = "Music";
                            break;
                        case SyncAction.EXPORT_VIDEO_MULTI_DATA:
                            level3name = "ExportMultimediaData";
                            ccrDataType = "SA";
                            data = "Video";
                            break;
                        case SyncAction.EXPORT_PHOTO_MULTI_DATA:
                            level3name = "ExportMultimediaData";
                            ccrDataType = "SA";
                            data = "Photo";
                            break;

                        case SyncAction.OUTLOOK_TODO:
                            level3name = "PimsSyncCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Outlook\",\"Type\":\"Todo\",\"Result\":\"{0}\"}}", success);
                            break;

                        case SyncAction.OUTLOOK_TODO_ALLFOLDER:
                            level3name = "PimsSyncCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Outlook\",\"Type\":\"Todo_AllFolder\",\"Result\":\"{0}\"}}", success);
                            break;
                        case SyncAction.OUTLOOK_TODO_PERIOD:
                            level3name = "PimsSyncCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Outlook\",\"Type\":\"Todo_Period\",\"Result\":\"{0}\"}}", success);
                            break;
                        case SyncAction.OUTLOOK_MEMO_ALLFOLDER:
                            level3name = "PimsSyncCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Outlook\",\"Type\":\"Memo_AllFolder\",\"Result\":\"{0}\"}}", success);
                            break;
                        default:
                            return false;
                    }
                    break;
                case CRM_Category.Transfer:
                    switch ((TransferAction)intActionId)
                    {
                        // The outcome is fixed in the object text instead of coming from success,
                        // so it depends only on which action id was recorded.
                        case TransferAction.MUSIC_FAIL_SAVE2PC:
                            level3name = "TransferCount";
                            ccrDataType = "OA";
                            data = "{\"usageObjKey\":\"MusicSaveToPC\",\"Result\":\"Fail\"}";
                            break;
                        case TransferAction.MUSIC_SUCCESS_SAVE2PC:
                            level3name = "TransferCount";
                            ccrDataType = "OA";
                            data = "{\"usageObjKey\":\"MusicSaveToPC\",\"Result\":\"Success\"}";
                            break;
                        case TransferAction.MUSIC_FAIL_SAVE2DEVICE:
                            level3name = "TransferCount";
                            ccrDataType = "OA";
                            data = "{\"usageObjKey\":\"MusicSaveToDevice\",\"Result\":\"Fail\"}";
                            break;
                        case TransferAction.MUSIC_SUCCESS_SAVE2DEVICE:
                            level3name = "TransferCount";
                            ccrDataType = "OA";
                            data = "{\"usageObjKey\":\"MusicSaveToDevice\",\"Result\":\"Success\"}";
                            break;
                        case TransferAction.PHOTO_FAIL_SAVE2PC:
                            level3name = "TransferCount";
                            ccrDataType = "OA";
                            data = "{\"usageObjKey\":\"PhotoSaveToPC\",\"Result\":\"Fail\"}";
                            break;
                        case TransferAction.PHOTO_SUCCESS_SAVE2PC:
                            level3name = "TransferCount";
                            ccrDataType = "OA";
                            data = "{\"usageObjKey\":\"PhotoSaveToPC\",\"Result\":\"Success\"}";
                            break;
                        case TransferAction.PHOTO_FAIL_SAVE2DEVICE:
                            level3name = "TransferCount";
                            ccrDataType = "OA";
                            data = "{\"usageObjKey\":\"PhotoSaveToDevice\",\"Result\":\"Fail\"}";
                            break;
                        case TransferAction.PHOTO_SUCCESS_SAVE2DEVICE:
                            level3name = "TransferCount";
                            ccrDataType = "OA";
                            data = "{\"usageObjKey\":\"PhotoSaveToDevice\",\"Result\":\"Success\"}";
                            break;
                        case TransferAction.VIDEO_FAIL_SAVE2PC:
                            level3name = "TransferCount";
                            ccrDataType = "OA";
                            data = "{\"usageObjKey\":\"VideoSaveToPC\",\"Result\":\"Fail\"}";
                            break;
                        case TransferAction.VIDEO_SUCCESS_SAVE2PC:
                            level3name = "TransferCount";
                            ccrDataType = "OA";
                            data = "{\"usageObjKey\":\"VideoSaveToPC\",\"Result\":\"Success\"}";
                            break;
                        case TransferAction.VIDEO_FAIL_SAVE2DEVICE:
                            level3name = "TransferCount";
                            ccrDataType = "OA";
                            data = "{\"usageObjKey\":\"VideoSaveToDevice\",\"Result\":\"Fail\"}";
                            break;
                        case TransferAction.VIDEO_SUCCESS_SAVE2DEVICE:
                            level3name = "TransferCount";
                            ccrDataType = "OA";
                            data = "{\"usageObjKey\":\"VideoSaveToDevice\",\"Result\":\"Success\"}";
                            break;
                        case TransferAction.VIDEO_ENCODE:
                            // This maps to the same metric name as the PC video encoding action,
                            // but because it sits under the Transfer category it forms a separate
                            // element in the tree.
                            level3name = "VideoEncodingCount";
                            ccrDataType = "SA";
                            data = actionParam;
                            break;
                        case TransferAction.INSTALL_APPS_SUCCESS:
                            level3name = "TransferCount";
                            ccrDataType = "OA";
                            data = "{\"usageObjKey\":\"AppsSaveToDevice\",\"Result\":\"Success\"}";
                            break;
                        case TransferAction.INSTALL_APPS_FAIL:
                            level3name = "TransferCount";
                            ccrDataType = "OA";
                            data = "{\"usageObjKey\":\"AppsSaveToDevice\",\"Result\":\"Fail\"}";
                            break;
                        default:
                            return false;

                    }
                    break;
                case CRM_Category.BackupRestore:
                    // Escaped once before the switch because every Backup and Restore object below
                    // embeds actionParam inside a JSON string. Escaping it again inside a case
                    // would double the backslashes.
                    actionParam = EscapeJson(actionParam);

                    switch ((BackUpAction)intActionId)
                    {
                        case BackUpAction.PHONEBOOK:
                            level3name = "Backup";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Phonebook\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                            break;
                        case BackUpAction.CALENDAR:
                            level3name = "Backup";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Calendar\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                            break;
                        case BackUpAction.MEMO:
                            level3name = "Backup";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Memo\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                            break;
                        case BackUpAction.TASK:
                            level3name = "Backup";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Task\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                            break;
                        case BackUpAction.MESSAGE:
                            level3name = "Backup";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Message\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                            break;
                        case BackUpAction.EMAIL:
                            level3name = "Backup";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Email\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                            break;
                        case BackUpAction.CONFIGURATION:
                            level3name = "Backup";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Configuration\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                            break;
                        case BackUpAction.BOOKMARK:
                            level3name = "Backup";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Bookmark\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                            break;
                        case BackUpAction.MINIDIARY:
                            level3name = "Backup";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Minidiary\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                            break;
                        case BackUpAction.MUSIC:
                            level3name = "Backup";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Music\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                            break;
                        case BackUpAction.PHOTO:
                            level3name = "Backup";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Photo\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                            break;
                        case BackUpAction.VIDEO:
                            level3name = "Backup";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Video\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                            break;
                        case BackUpAction.OTHERS:
                            level3name = "Backup";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Others\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                            break;
                        case BackUpAction.ACCOUNT:
                            level3name = "Backup";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Account\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                            break;
                        case BackUpAction.NETWORK:
                            level3name = "Backup";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Network\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                            break;
                        case BackUpAction.CALL:
                            level3name = "Backup";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Call\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                            break;
                        case BackUpAction.APPLICATION:
                            level3name = "Backup";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Application\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                            break;
                        case BackUpAction.NAVIGATION:
                            level3name = "Backup";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Navigation\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                            break;
                        case BackUpAction.DRM:
                            level3name = "Backup";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"DRM\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                            break;
                        case BackUpAction.PENMEMO:
                            level3name = "Backup";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"PenMemo\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                            break;
                        case BackUpAction.EBOOK:
                            level3name = "Backup";
                            ccrDataType = "OA";
                        data = string.Format("{{\"usageObjKey\":\"EBook\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                            break;
                        case BackUpAction.SMEMO:
                            level3name = "Backup";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"SMemo\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                            break;
                        case BackUpAction.SNOTE:
                            level3name = "Backup";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"SNote\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                            break;

                        default:
                            // Ids that match no BackUpAction case are tried as RestoreAction
                            // values. An id that matches a BackUpAction case is always treated as
                            // a backup, because that switch is checked first.
                            switch ((RestoreAction)intActionId)
                            {
                                case RestoreAction.PHONEBOOK:
                                    level3name = "Restore";
                                    ccrDataType = "OA";
                                    data = string.Format("{{\"usageObjKey\":\"Phonebook\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                                    break;
                                case RestoreAction.CALENDAR:
                                    level3name = "Restore";
                                    ccrDataType = "OA";
                                    data = string.Format("{{\"usageObjKey\":\"Calendar\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                                    break;
                                case RestoreAction.MEMO:
                                    level3name = "Restore";
                                    ccrDataType = "OA";
                                    data = string.Format("{{\"usageObjKey\":\"Memo\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                                    break;
                                case RestoreAction.TASK:
                                    level3name = "Restore";
                                    ccrDataType = "OA";
                                    data = string.Format("{{\"usageObjKey\":\"Task\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                                    break;
                                case RestoreAction.MESSAGE:
                                    level3name = "Restore";
                                    ccrDataType = "OA";
                                    data = string.Format("{{\"usageObjKey\":\"Message\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                                    break;
                                case RestoreAction.EMAIL:
                                    level3name = "Restore";
                                    ccrDataType = "OA";
                                    data = string.Format("{{\"usageObjKey\":\"Email\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                                    break;
                                case RestoreAction.CONFIGURATION:
                                    level3name = "Restore";
                                    ccrDataType = "OA";
                                    data = string.Format("{{\"usageObjKey\":\"Configuration\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                                    break;
                                case RestoreAction.BOOKMARK:
                                    level3name = "Restore";
                                    ccrDataType = "OA";
                                    data = string.Format("{{\"usageObjKey\":\"Bookmark\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                                    break;
                                case RestoreAction.MINIDIARY:
                                    level3name = "Restore";
                                    ccrDataType = "OA";
                                    data = string.Format("{{\"usageObjKey\":\"Minidiary\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                                    break;
                                case RestoreAction.MUSIC:
                                    level3name = "Restore";
                                    ccrDataType = "OA";
                                    data = string.Format("{{\"usageObjKey\":\"Music\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                                    break;
                                case RestoreAction.PHOTO:
                                    level3name = "Restore";
                                    ccrDataType = "OA";
                                    data = string.Format("{{\"usageObjKey\":\"Photo\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                                    break;
                                case RestoreAction.VIDEO:
                                    level3name = "Restore";
                                    ccrDataType = "OA";
                                    data = string.Format("{{\"usageObjKey\":\"Video\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                                    break;
                                case RestoreAction.OTHERS:
                                    level3name = "Restore";
                                    ccrDataType = "OA";
                                    data = string.Format("{{\"usageObjKey\":\"Others\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                                    break;
                                case RestoreAction.ACCOUNT:
                                    level3name = "Restore";
                                    ccrDataType = "OA";
                                    data = string.Format("{{\"usageObjKey\":\"Account\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                                    break;
                                case RestoreAction.NETWORK:
                                    level3name = "Restore";
                                    ccrDataType = "OA";
                                    data = string.Format("{{\"usageObjKey\":\"Network\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                                    break;
                                case RestoreAction.CALL:
                                    level3name = "Restore";
                                    ccrDataType = "OA";
                                    data = string.Format("{{\"usageObjKey\":\"Call\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                                    break;
                                case RestoreAction.APPLICATION:
                                    level3name = "Restore";
                                    ccrDataType = "OA";
                                    data = string.Format("{{\"usageObjKey\":\"Application\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                                    break;
                                case RestoreAction.NAVIGATION:
                                    level3name = "Restore";
                                    ccrDataType = "OA";
                                    data = string.Format("{{\"usageObjKey\":\"Navigation\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                                    break;
                                case RestoreAction.DRM:
                                    level3name = "Restore";
                                    ccrDataType = "OA";
                                    data = string.Format("{{\"usageObjKey\":\"DRM\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                                    break;
                                case RestoreAction.PENMEMO:
                                    level3name = "Restore";
                                    ccrDataType = "OA";
                                    data = string.Format("{{\"usageObjKey\":\"PenMemo\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                                    break;
                                case RestoreAction.EBOOK:
                                    level3name = "Restore";
                                    ccrDataType = "OA";
                                    data = string.Format("{{\"usageObjKey\":\"EBook\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                                    break;
                                case RestoreAction.SMEMO:
                                    level3name = "Restore";
                                    ccrDataType = "OA";
                                    data = string.Format("{{\"usageObjKey\":\"SMemo\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                                    break;
                                case RestoreAction.SNOTE:
                                    level3name = "Restore";
                                    ccrDataType = "OA";
                                    data = string.Format("{{\"usageObjKey\":\"SNote\",\"Result\":\"{0}\",\"ErrorMsg\":\"{1}\"}}", success, actionParam);
                                    break;
                                // An id that matches neither enum rejects the row.
                                default:
                                    return false;
                            }
                            break;
                    }
                    break;
                case CRM_Category.MDG:
                    switch ((MDGAction)intActionId)
                    {
                        // MDG objects put the escaped parameter in a Device field and the outcome
                        // text in Result.
                        case MDGAction.PHONEBOOK:
                            level3name = "BackupCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Phonebook\",\"Device\":\"{0}\",\"Result\":\"{1}\"}}", EscapeJson(actionParam), success);
                            break;
                        case MDGAction.CALENDAR:
                            level3name = "BackupCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Calendar\",\"Device\":\"{0}\",\"Result\":\"{1}\"}}", EscapeJson(actionParam), success);
                            break;
                        case MDGAction.MEMO:
                            level3name = "BackupCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Memo\",\"Device\":\"{0}\",\"Result\":\"{1}\"}}", EscapeJson(actionParam), success);
                            break;
                        case MDGAction.SMS:
                            level3name = "BackupCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"SMS\",\"Device\":\"{0}\",\"Result\":\"{1}\"}}", EscapeJson(actionParam), success);
                            break;
                        case MDGAction.MMS:
                            level3name = "BackupCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"MMS\",\"Device\":\"{0}\",\"Result\":\"{1}\"}}", EscapeJson(actionParam), success);
                            break;
                        case MDGAction.MUSIC:
                            level3name = "BackupCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Music\",\"Device\":\"{0}\",\"Result\":\"{1}\"}}", EscapeJson(actionParam), success);
                            break;
                        case MDGAction.PHOTO:
                            level3name = "BackupCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Photo\",\"Device\":\"{0}\",\"Result\":\"{1}\"}}", EscapeJson(actionParam), success);
                            break;
                        case MDGAction.VIDEO:
                            level3name = "BackupCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Video\",\"Device\":\"{0}\",\"Result\":\"{1}\"}}", EscapeJson(actionParam), success);
                            break;
                        case MDGAction.UNKNOWN:
                            level3name = "BackupCount";
                            ccrDataType = "OA";
                            data = string.Format("{{\"usageObjKey\":\"Unknown\",\"Device\":\"{0}\",\"Result\":\"{1}\"}}", EscapeJson(actionParam), success);
                            break;
                        default:
                            // The same fallback as for backup and restore: MDGAction ids that
                            // match no case are looked up as MDGInfoAction values.
                            switch ((MDGInfoAction)intActionId)
                            {
                                case MDGInfoAction.MDG_COUNTRY:
                                    level3name = "Country";
                                    ccrDataType = "SA";
                                    data = actionParam;
                                    break;
                                case MDGInfoAction.MDG_EXECUTE:
                                    level3name = "RunCount";
                                    ccrDataType = "SA";
                                    data = "MDG_Execute";
                                    break;
                                case MDGInfoAction.MDG_SOURCE_INFO:
                                    level3name = "DeviceInfo";
                                    ccrDataType = "OA";
                                    // The device name is escaped because it lands inside an OA
                                    // object that MakeCCRData copies verbatim.
                                    data = string.Format("{{\"usageObjKey\":\"Source\",\"DeviceName\":\"{0}\"}}", EscapeJson(actionParam));
                                    break;
                                case MDGInfoAction.MDG_TARGET_INFO:
                                    level3name = "DeviceInfo";
                                    ccrDataType = "OA";
                                    data = string.Format("{{\"usageObjKey\":\"Target\",\"DeviceName\":\"{0}\"}}", EscapeJson(actionParam));
                                    break;
                                default:
                                    return false;
                            }
                            break;
                    }
                    break;
                // Categories without a case here are rejected, so their rows are counted in the
                // table but never appear in the upload.
                default:
                    return false;
            }

            // Reached only after an inner case has set all three outputs.
            return true;
        }
        #endregion
    }
}
