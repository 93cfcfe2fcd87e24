/*
 * Wraps one device id and answers questions about that device from three sources: per-device
 * properties held by the COM device manager (some also read straight from a per-device registry
 * key), model-wide properties from the COM model database or a Jet data file, and the live
 * connection object the device manager hands out for this process. Model lookups use a target
 * name, BaseModel or else Model Name, and their results go into a static cache shared by every
 * instance. MakeType classifies the device and writes the result back as the TYPE property.
 * GetDeviceType later reads that property and refines it by connection type. Most getters catch
 * exceptions, trace the stack and return an empty string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using Kies.Common.DeviceServiceLib.DeviceManagement.CoreWraper;
using DeviceManagerLib;
using ConnectionManagerLib;
using DeviceServiceModelDBLib;
using System.Data.OleDb;
using Microsoft.Win32;
using Kies.Interface;
using System.IO;

namespace Kies.Common.DeviceServiceLib.DeviceManagement.CoreWraper
{
    internal class CDeviceInfo
    {
        #region param
        //device information
        public Int32 did;
		public string name;
		public string postname;
		public Int32 dtype;
		public Int32 ctype;
		public Int32 nTargetMode;
		public Int32 nCurrentMode;
		public bool bRequestClose;
		public string strDCAProgID;
		public bool bAutoRunDexplorer;        // When device start running each device explorer.			

        /// <summary>
        /// COM device manager created for the current process id. All per-device property reads and
        /// writes and all connection lookups go through it.
        /// </summary>
        private DeviceManagerLib.DeviceManager deviceManager;
        /// <summary>
        /// Static cache of model-database answers keyed "ModelDB:&lt;model&gt;:&lt;property&gt;",
        /// shared by every instance and by both GetModelDBProperty overloads. Entries are only
        /// added, and a null answer is stored too, so a property missing from the model database is
        /// not queried again.
        /// </summary>
        private static Dictionary<string, string> propertyStore = new Dictionary<string, string>();
        #endregion
        #region ctor
        /// <summary>
        /// Asks the factory for a device manager created for this process's id. Only did is set
        /// here; the other public fields stay at their defaults until a caller fills them.
        /// </summary>
        public CDeviceInfo(Int32 deviceID)
        {
            this.did = deviceID;

            deviceManager = new DeviceManagerLib.DeviceManagerClass();

            DeviceManagerLib.IDeviceManagerFactory dmf = (DeviceManagerLib.DeviceManagerFactory)new DeviceManagerLib.DeviceManagerFactoryClass();
            int pID = System.Diagnostics.Process.GetCurrentProcess().Id;
            deviceManager = dmf.CreateDeviceManager((UInt32)pID);
            dmf = null;
        }
        ~CDeviceInfo()
        {
            
        }
        /// <summary>
        /// Copy contructor
        /// </summary>
        /// <param name="device2"></param>
        public CDeviceInfo(CDeviceInfo device2)
        {
            this.did = device2.did;
            this.name = device2.name;
            this.postname = device2.postname;
            this.dtype = device2.dtype;
            this.ctype = device2.ctype;
            this.nTargetMode = device2.nTargetMode;
            this.nCurrentMode = device2.nCurrentMode;
            this.bRequestClose = device2.bRequestClose;
            this.strDCAProgID = device2.strDCAProgID;
            this.bAutoRunDexplorer = device2.bAutoRunDexplorer;
            // Shares the same device manager object, so both copies make their calls through one
            // COM instance.
            this.deviceManager = device2.deviceManager;
        }
        #endregion       
        #region public method
        /// <summary>
        /// Returns the device-DB "Name" property. A null from the COM call is turned into an empty
        /// string, so callers never see null.
        /// </summary>
        public string GetName()
        {
            try
            {
                string name = "";
                name = GetDBProperty("Name");
                if (name == null) name = "";
                return name;
            }
            catch (Exception e)
            {
                Trace.WriteLine("[KIESDM] " + e.StackTrace);
                return "";
            }
        }
        /// <summary>
        /// Chooses the key for every model-database lookup: BaseModel when it is set, otherwise
        /// Model Name. For example, BaseModel "" and Model Name "SCH-W760" give "SCH-W760". If both
        /// come back null, null is returned.
        /// </summary>
        public string GetModelDBTargetName()
        {
            try
            {
                string result = string.Empty;
                result = GetDBProperty("BaseModel");
                if (string.IsNullOrEmpty(result))
                {
                    result = GetDBProperty("Model Name");
                }
                return result;
            }
            catch (Exception e)
            {
                Trace.WriteLine("[KIESDM] " + e.StackTrace);
                return "";
            }
        }
        /// <summary>
        /// Reads Model Name alone, without the BaseModel preference of GetModelDBTargetName.
        /// </summary>
        public string GetModelName()
        {
            try
            {
                string modelName = string.Empty;
                modelName = GetDBProperty("Model Name");
                return modelName;
            }
            catch (Exception e)
            {
                Trace.WriteLine("[KIESDM] " + e.StackTrace);
                return "";
            }
        }
        public string GetSN()
        {
            try
            {
                string value = GetDBProperty("IMEI");
                return value;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[KIESDM] " + ex.StackTrace);
                return "";
            }            
        }        
        public string GetDrive()
        {
            try
            {
                string strVal = GetDBProperty("Drive");
                return strVal;
            }
            catch (Exception e)
            {
                Trace.WriteLine("[KIESDM] " + e.StackTrace);
                return "";
            }
        }
        /// <summary>
        /// Turns the device's Drive property into a root name through DriveInfo, so "E:" gives
        /// "E:\". An empty drive gives "". A null drive, or a string DriveInfo rejects, throws
        /// inside the try and also ends as "".
        /// </summary>
        public string GetUMSVolumeName()
        {
            try
            {
                string s = "";
                string strDrive = GetDrive();
                if (strDrive.Length > 0)
                {
                    DriveInfo d = new System.IO.DriveInfo(strDrive);
                    s = d.Name;
                }
                return s;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[KIESDM] " + ex.StackTrace);
                return "";
            }
        }
        /// <summary>
        /// Reads a per-device property through the COM device manager. On failure it traces the
        /// stack plus the device id and property name, then returns "", so callers see a missing
        /// property and a failed call the same way.
        /// </summary>
        public string GetDBProperty(string strProperty)
        {
            try
            {
                string prop = "";
                prop = deviceManager.getDeviceDBProperty((UInt32)did, strProperty);
                return prop;
            }
            catch (Exception e)
            {
                Trace.WriteLine("[KIESDM] " + e.StackTrace);
                string s = "did=>" + this.did.ToString() + "strProperty=>" + strProperty;
                Trace.WriteLine("[KIESDM] " + s);
                return "";
            }
        }
        /// <summary>
        /// Reads the same-named value straight from the registry key for the given device id,
        /// without the device manager. Registry.GetValue gives null when the key itself is absent
        /// and "" when only the value is. A non-string value makes the cast throw, and nothing here
        /// catches it.
        /// </summary>
        public static string GetDBProperty(int did, string property)
        {
            string fullPath = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
            string prop = (string)Registry.GetValue(fullPath, property, "");
            return prop;
        }
        /// <summary>
        /// Resolves the target name inside the lock. It then returns the cached answer, or queries
        /// the COM model database once and stores the result. A null answer is returned as "".
        /// </summary>
        public string GetModelDBProperty(string property)
        {
            try
            {
                // Locks the shared static cache, so it excludes the static overload and other
                // instances.
                lock (propertyStore)
                {
                    string tname = this.GetModelDBTargetName();
                    string key = "ModelDB:" + tname + ":" + property;
                    string prop;

                    if (propertyStore.ContainsKey(key))
                        prop = propertyStore[key];
                    else
                    {
                        ModelDB mdb = new ModelDBClass();
                        DeviceServiceModelDBLib.model model = mdb.getModel(tname);
                        prop = model.getProperty(property);
                        // Releases the runtime-callable wrappers at once, so the COM objects are
                        // freed without waiting for garbage collection.
                        Marshal.ReleaseComObject(model);
                        Marshal.ReleaseComObject(mdb);
                        mdb = null;
                        // The cache lock keeps another thread from adding the same key first.
                        propertyStore.Add(key, prop);
                    }

                    if (prop == null) return "";
                    else return (string)prop;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("[KIESDM] " + e.StackTrace);
                return "";
            }
        }
        /// <summary>
        /// Uses the same cache and key format as the instance overload but takes the model name
        /// directly, so both overloads share entries for the same model. Unlike the instance
        /// overload, it returns a null answer as null instead of "".
        /// </summary>
        public static string GetModelDBProperty(string strModel, string property)
        {
            try
            {
                // Locks the cache itself, as the instance overload does.
                lock (propertyStore)
                {
                    string key = "ModelDB:" + strModel + ":" + property;
                    string prop;

                    if (propertyStore.ContainsKey(key))
                        prop = propertyStore[key];
                    else
                    {
                        ModelDB mdb = new ModelDBClass();
                        DeviceServiceModelDBLib.model model = mdb.getModel(strModel);
                        prop = model.getProperty(property);
                        Marshal.ReleaseComObject(model);
                        Marshal.ReleaseComObject(mdb);
                        mdb = null;
                        propertyStore.Add(key, prop);
                    }

                    return (string)prop;
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("[KIESDM] " + e.StackTrace);
                return "";
            }
        }
        /// <summary>
        /// Reads the property straight from the Jet data file under the common application-data
        /// folder, without the COM model database or the cache. When several rows match, the last
        /// one read wins. When no row matches, the result is "".
        /// </summary>
        public string GetModelDBProperty2(string stProperty)
        {
            try
            {
                string strPropVal = GetModelDBTargetName();
                string strPropName = "";
                string CommonPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                CommonPath += "\\Quavilor\\Kies\\QuavilorModelDB.dat";
                OleDbConnection myConnection = new OleDbConnection();
                myConnection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + CommonPath;
                myConnection.Open();
                string sqlHead = "select propVal from npsquavilormodeldb where modelName=? and propName=?";
                OleDbCommand myCommand = new OleDbCommand(sqlHead, myConnection);
                // OLE DB binds ? placeholders by position, not by name, so these two AddWithValue
                // calls must stay in the same order as modelName and propName in the SQL.
                myCommand.Parameters.AddWithValue("@modelName", strPropVal ?? "");
                myCommand.Parameters.AddWithValue("@propName", stProperty ?? "");
                // Call Close when done reading.
                OleDbDataReader myReader = myCommand.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                while (myReader.Read())
                {
                    string fieldName = "propVal";
                    strPropName = myReader[fieldName].ToString();
                }
                // Because of CommandBehavior.CloseConnection, closing the reader also closes
                // myConnection.
                myReader.Close();
                return strPropName;
            }
            catch (Exception e)
            {
                Trace.WriteLine("[KIESDM] " + e.StackTrace);
                return "";
            }
        }
        /// <summary>
        /// Looks up DCAProgID for the target model on every call, without the cache. It returns the
        /// ProgID only when the ProgID maps to a CLSID on this machine. lock(this) serializes calls
        /// on a single instance only.
        /// </summary>
        public string GetDCAProgID()
        {
            try
            {
                lock (this)
                {
                    string tname = this.GetModelDBTargetName();
                    ModelDB mDB = new ModelDBClass();
                    DeviceServiceModelDBLib.model model = mDB.getModel(tname);
                    string s = model.getProperty("DCAProgID");
                    Marshal.ReleaseComObject(mDB);
                    mDB = null;
                    if (s != null && s.Length > 0)
                    {
                        Guid classId;
                        WIN32API.CLSIDFromProgID(s, out classId);
                        // An unregistered ProgID gives an empty CLSID and is not returned.
                        if (classId != Guid.Empty)
                        {
                            //if comregs is invalid, clsid return 00000...
                            return s;
                        }
                        else
                        {
                            return "";
                        }
                    }
                    else
                    {
                        return "";
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("[KIESDM] " + e.StackTrace);
                return "";
            }
        }
        /// <summary>
        /// Asks the device manager for this device's connection object in this process; the out
        /// parameter replaces conn. When no connection comes back, the state stays NOTRUNNING. COM
        /// failures are not caught here.
        /// </summary>
        public CONNECTIONSTATE GetConnectionState()
        {
            ConnectionManagerLib.Connection conn = new ConnectionManagerLib.ConnectionClass();
            CONNECTIONSTATE state = CONNECTIONSTATE.NOTRUNNING;

            int pid = Process.GetCurrentProcess().Id;

            object objConn = conn;
            deviceManager.GetConnection((UInt32)this.did, (UInt32)pid, out objConn);
            conn = (Connection)objConn;
            
            if (conn != null)
            {
                conn.GetConnectionState(out state);
            }
            return state;
        }
        /// <summary>
        /// Does the same connection lookup as GetConnectionState, but catches failures and writes
        /// them to the debug output. MODEM is the answer after a failure and when no connection
        /// exists.
        /// </summary>
        public CONNECTIONTYPE GetConnectionType()
        {
            ConnectionManagerLib.Connection conn = new ConnectionManagerLib.ConnectionClass();
            CONNECTIONTYPE type = CONNECTIONTYPE.MODEM;

            try
            {
                int pid = Process.GetCurrentProcess().Id;

                object objConn = conn;
                deviceManager.GetConnection((UInt32)this.did, (UInt32)pid, out objConn);
                conn = (Connection)objConn;

                if (conn != null)
                {
                    bool isValid = IsValidDeviceDB(this.did, "CONNECTIONTYPE");
                    if (isValid == true)
                    {
                        conn.GetConnectionType(out type);
                    }
                    else
                    {
                        conn.GetConnectionType(out type);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
            }
            return type;
        }
        /// <summary>
        /// Gives true whenever the device's registry key exists. Registry.GetValue returns null
        /// only for a missing key; a missing value under an existing key yields the default "".
        /// </summary>
        public bool IsValidDeviceDB(int did, string property)
        {
            bool chk = false;
            string fullPath = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
            string prop = (string)Registry.GetValue(fullPath, property, "");
            if (prop != null)
            {
                chk = true;
            }

            return chk;
        }
        /// <summary>
        /// Passes the device manager's state for this device straight through; COM errors propagate
        /// to the caller.
        /// </summary>
        public DEVICESTATE GetDeviceState()
        {
            DEVICESTATE state = deviceManager.GetDeviceState((UInt32)did);
            return state;
        }
        // Supply mode Change - 1.7.2.0
        public bool SupportModechange()
        {
            string type2 = GetModelDBProperty("Supply ModeChange");
            if (type2 == "true")
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Writes a device-DB property through the device manager. MakeType uses it to store TYPE,
        /// which GetDeviceType reads back.
        /// </summary>
        private void SetDBProperty(string strProperty, string strValue)
        {
            deviceManager.setDeviceDBProperty((UInt32)this.did, strProperty, strValue);
        }
        public void MakeName()
        {
            string model = GetDBProperty("IsComposite");
            if (model == "true")
            {
            }
        }
        /// <summary>
        /// Classifies the device and stores the result as TYPE. The checks run in order and the
        /// first match wins: a registered DCA ProgID (PHONEEXT on a composite connection), then
        /// model-name patterns, then an MTP connection, else ETC. The name tests use Contains, so
        /// they match anywhere in the name.
        /// </summary>
        public void MakeType()
        {
            string strType;
            string model = GetModelName() ?? "";
            ConnectionManagerLib.CONNECTIONTYPE connType = GetConnectionType();

            if (GetDCAProgID().Length > 0)                      // NSC
            {
                if (connType == CONNECTIONTYPE.COMPOSITE)
                    strType = "PHONEEXT";
                else
                    strType = "PHONE";
            }
            else if (model.Contains("SCH-") || model.Contains("SPH-") || ((model.Contains("SH") && model.Length > 3 && (model.Substring(3, 1).Contains("-")))))
            {
                // A name such as "SHW-A180S" gets here through the SH test: it contains "SH", is
                // longer than three characters and has '-' at index 3.
                strType = "PHONE";
            }
            else if (model.Contains("YP-"))
            {
                strType = "MP3";
            }
            else if (model.Contains("MINIKET") || model.Contains("CAMCORDER") || model.Contains("CAMERA"))
            {
                strType = "CAMERA";
            }
            else if (connType == CONNECTIONTYPE.MTP)
            {
                // MTP is chosen by connection only after every name rule has failed. An MTP device
                // whose name contains "CAMERA" therefore stays CAMERA.
                strType = "MTP";
            }
            else
            {
                strType = "ETC";
            }
            SetDBProperty("TYPE", strType);
        }
        /// <summary>
        /// Maps the stored TYPE back to a DEVICETYPE and refines PHONE by the CONNECTIONTYPE
        /// device-DB property. Any TYPE other than PHONE, MP3, CAMERA and PDA gives
        /// DEVICE_TYPE_ETC. That includes the PHONEEXT, MTP and ETC values MakeType can write, and
        /// an empty value.
        /// </summary>
        public DEVICETYPE GetDeviceType()
        {
            string strType = GetDBProperty("TYPE");

            if (strType == "PHONE")
            {
                string strConnectType = GetDBProperty("CONNECTIONTYPE");
                if (strConnectType == "MODEM")
                {                   
                    CONNECTIONSTATE state = GetConnectionState();
                    string strProgID = GetDCAProgID();
                    // A MODEM phone counts as a modem device while its connection is anything but
                    // DISCONNECTED, or whenever its ProgID contains "DeviceDataDU". Otherwise it
                    // drops through the later checks to plain DEVICE_TYPE_PHONE.
                    if (state != CONNECTIONSTATE.DISCONNECTED || strProgID.Contains("DeviceDataDU"))
                    {
                        return DEVICETYPE.DEVICE_TYPE_PHONE_MODEM;
                    }
                }
                if (strConnectType == "UMS_MMDA")
                {
                    string fullPath = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
                    string twoPhoneMode = (string)Registry.GetValue(fullPath, "TWOPHONEMODE", "");
                    // The "1" test comes first, so a value containing both digits, such as "12",
                    // gives the home mode. A value with neither digit falls through to
                    // DEVICE_TYPE_PHONE.
                    if (twoPhoneMode.Contains("1"))
                    {
                        return DEVICETYPE.DEVICE_TYPE_PHONE_HOME;
                    }
                    else if (twoPhoneMode.Contains("2"))
                    {
                        return DEVICETYPE.DEVICE_TYPE_PHONE_BUSINESS;
                    }
                }
                if (strConnectType == "MTP")
                {
                    return DEVICETYPE.DEVICE_TYPE_PHONE_MTP;
                }
                if (strConnectType == "MUSIC")
                {
                    return DEVICETYPE.DEVICE_TYPE_PHONE_MUSIC;
                }
                return DEVICETYPE.DEVICE_TYPE_PHONE;
            }
            else if (strType == "MP3")
            {
                return DEVICETYPE.DEVICE_TYPE_MP3;
            }
            else if (strType == "CAMERA")
            {
                return DEVICETYPE.DEVICE_TYPE_CAMERA;
            }
            else if (strType == "PDA")
            {
                return DEVICETYPE.DEVICE_TYPE_PDA;
            }

            return DEVICETYPE.DEVICE_TYPE_ETC;
        } 
        #endregion
    }
}
