/*
 * Wraps one device, picked by a numeric id, over a COM device manager created for the current
 * process. Per-device properties come from the manager's device database. Model-wide properties
 * come from a model database and are cached in a static dictionary that all instances share.
 * Connection state and type come from a connection object fetched for this device and process.
 * MakeType derives a type string from the DCA ProgID, model name and connection type and writes it
 * under "TYPE"; GetDeviceType reads it back and refines it, so MakeType must run first for a
 * specific type to appear. The string-returning getters catch exceptions, trace the stack and
 * return "".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Diagnostics;
using DeviceManagerLib;
using System.Windows;
using System.Windows.Controls;
using ConnectionManagerLib;
using DeviceServiceModelDBLib;
using System.Data.OleDb;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Security.Permissions;


namespace CalleVex.Services.DeviceManagementImpl.CoreWraper
{    
    /// <summary>
    /// Holds a device id plus plain public fields describing the device; every lookup works from
    /// did and the process-bound deviceManager.
    /// </summary>
    class CDeviceInfo
    {
        /// <summary>
        /// Static cache of model-database values keyed "ModelDB:&lt;model&gt;:&lt;property&gt;",
        /// shared by every instance and never emptied, so a value fetched once stays for the life
        /// of the process.
        /// </summary>
        static Dictionary<string, string> propertyStore =
         new Dictionary<string, string>();

        public int did;
        public string name;
        public string postname;

        public int dtype;
        public int ctype;

        public int nTargetMode;
        public int nCurrentMode;        
        public bool bRequestClose;
        public string strDCAProgID;

        public bool bAutoRunDexplorer;        

        /// <summary>
        /// COM device manager bound to this process; only the id constructor sets it.
        /// </summary>
        private IDeviceManager deviceManager;

        public CDeviceInfo(int deviceID)
        {
            did = deviceID;
            deviceManager = new DeviceManagerClass();
            // The factory ties the manager to the current process id, and that manager replaces
            // the one created just above; all later calls use it.
            IDeviceManagerFactory factory = new DeviceManagerFactoryClass();      
            int pID = Process.GetCurrentProcess().Id;
            deviceManager = factory.CreateDeviceManager((uint)pID);     
            factory = null; 
        }

        ~CDeviceInfo()
        {
            
        }

        /// <summary>
        /// Copies only the public fields and leaves deviceManager null, so in a copy the methods
        /// that use the manager fall into their catch blocks and return "", or throw where they
        /// have none.
        /// </summary>
        public CDeviceInfo(CDeviceInfo device2)
        {
            did = device2.did;
            name = device2.name;
            postname = device2.postname;

            dtype = device2.dtype;
            ctype = device2.ctype;

            nTargetMode = device2.nTargetMode;
            nCurrentMode = device2.nCurrentMode;         
            bRequestClose = device2.bRequestClose;
            strDCAProgID = device2.strDCAProgID;

            bAutoRunDexplorer = device2.bAutoRunDexplorer;    
        }

        public string GetName()
        {
            try
            {               
                string strModel = "";   
                strModel = GetDBProperty("Name");              
                // GetDBProperty passes the COM result through unchanged, so a null from the
                // manager becomes "" here; GetModelName, GetSN and GetDrive do not do this.
                if(strModel == null)
                {
                    strModel = "";
                }
                return strModel;
            }
            catch(Exception e)
            {
                Trace.WriteLine(e.StackTrace);

                return "";
            }
        }

        public string GetModelName()
        {
            try
            {
                string strModel = GetDBProperty("Model Name");
                return strModel;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);

                return "";
            }
        }

        public string GetSN()
        {
            try
            {
                string strIMEI = GetDBProperty("IMEI");
                return strIMEI;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);

                return "";
            }
        }

        public string GetDrive()
        {
            try
            {
                string strDrive = GetDBProperty("Drive");
                return strDrive;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);

                return "";
            }
        }

        public string GetUMSVolumeName()
        {
            try
            {
                string strUMSVolume = "";
                string strDrive = GetDrive();
                
                // An empty drive gives an empty volume name; a null drive throws on Length and the
                // catch below returns "".
                if (strDrive.Length > 0)
                {                   
                    // For a drive string such as "E:", DriveInfo.Name gives the root "E:\".
                    DriveInfo dinfo = new DriveInfo(strDrive);
                    strUMSVolume = dinfo.Name;                   
                }

                return strUMSVolume;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);

                return "";
            }
        }
        
        public string GetDBProperty(string strProperty)
        {
            try
            {
                string strTemp = "";   
                // The manager reads the named property of device did from its device database.
                strTemp = deviceManager.getDeviceDBProperty((uint)did, strProperty);                
                
                return strTemp;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);

                // Logs which device and property failed, so a trace entry can be matched to the
                // call.
                string errorMessage = "did=>" + did.ToString() + "strProperty=>" + strProperty;

                Trace.WriteLine(errorMessage);

                return "";
            }
        }

        public string GetModelDBProperty(string property)
        {
            try
            {
                // Locks the static cache itself, so other instances wait for it too.
                lock (propertyStore)
                {
                    string strModelName = GetModelName();

                    // Example: model "A1" and property "Supply ModeChange" give the key
                    // "ModelDB:A1:Supply ModeChange". The model name is part of the key because
                    // the cache is shared by all devices.
                    string storageKey = "ModelDB:" + strModelName + ":" + property;

                    string Value; 

                    if (propertyStore.ContainsKey(storageKey))
                    {
                        Value = propertyStore[storageKey];
                    }
                    else
                    {
                        // On a miss, the value is read from the model database and both COM
                        // objects are released before the value is cached.
                        IModelDB modelDB = new ModelDBClass();
                        IModel model = modelDB.getModel(strModelName);
                        Value = model.getProperty(property);

                        Marshal.ReleaseComObject(model);
                        Marshal.ReleaseComObject(modelDB);

                        modelDB = null;

                        // The cache lock keeps another thread from storing the same key first.
                        propertyStore.Add(storageKey, Value);
                    }

                    return Value;
                }

            }
            
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);                

                // An exception before the Add leaves nothing cached, so the next call tries the
                // model database again.
                return "";
            }
        }

        public string GetModelDBProperty2(string stProperty)
        {
            try
            {
                string strModelName = GetModelName();

                string strReturnValue = "";
                // Reads a model property straight from a Jet database file under the common
                // application data folder, bypassing the static cache.
                string strPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Quavilor\Kies\QuavilorModelDB.dat";

                OleDbConnection conn = new OleDbConnection();
                conn.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + strPath;
                conn.Open();

                string sqlText = "select propVal from npsquavilormodeldb where modelName=? and propName=?";
                OleDbCommand command = new OleDbCommand(sqlText, conn);
                // Positional ? parameters bind in the order added, so modelName must be added
                // before propName.
                command.Parameters.AddWithValue("@modelName", strModelName ?? "");
                command.Parameters.AddWithValue("@propName", stProperty ?? "");
                // CloseConnection makes reader.Close also close conn.
                OleDbDataReader reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                // If several rows match, the last row's value wins; if no row matches, the result
                // stays "".
                while (reader.Read())
                {
                    string readerValueColumn = "propVal";
                    strReturnValue = reader[readerValueColumn].ToString();       
                }
                reader.Close();

                return strReturnValue;

            }
            catch (Exception e)
            {
                Trace.WriteLine(e.StackTrace);

                return "";
            }
        }

        public string GetDCAProgID()
        {
            try
            {
                // Locks this instance only, so different CDeviceInfo objects may query the model
                // database at the same time.
                lock (this)
                {
                    string strModelName = GetModelName();

                    IModelDB modelDB = new ModelDBClass();
                    IModel model = modelDB.getModel(strModelName);

                    string strDcaProgId = model.getProperty("DCAProgID");

                    Marshal.ReleaseComObject(modelDB);
                    modelDB = null;

                    if (strDcaProgId != null && strDcaProgId.Length > 0)
                    {

                        Guid clsidActx;
                        // Looks up the class id registered for the ProgID.
                        WIN32API.CLSIDFromProgID(strDcaProgId, out clsidActx);

                        // An unregistered ProgID gives an empty CLSID and is not returned.
                        if (clsidActx != Guid.Empty)
                        {
                            return strDcaProgId;
                        }

                        return "";
                    }

                    return "";
                }
                   
            }
            catch(Exception e)
            {
                Trace.WriteLine(e.StackTrace);

                return "";
            }
        }

        public CONNECTIONSTATE GetConnectionState()
        {
            IConnection connection = new ConnectionClass();
            // Stays CONNECTION_STATE_INIT when the manager returns no connection.
            CONNECTIONSTATE connectionState = CONNECTIONSTATE.CONNECTION_STATE_INIT;

            int pId = Process.GetCurrentProcess().Id;
            object tempObj = connection;
            // The manager returns, through the out parameter, the connection for this device and
            // process; it may be null.
            deviceManager.GetConnection((uint)did, (uint)pId, out tempObj);
            connection = (IConnection)tempObj;

            if (connection != null)
            {
                connection.GetConnectionState(out connectionState);
            }

            return connectionState;
        }

        public CONNECTIONTYPE GetConnectionType()
        {
            IConnection connection = new ConnectionClass();
            // Stays CONNECTION_TYPE_ETC when the manager returns no connection.
            CONNECTIONTYPE connectionType = CONNECTIONTYPE.CONNECTION_TYPE_ETC;

            int pId = Process.GetCurrentProcess().Id;
            object tempObj = connection;
            deviceManager.GetConnection((uint)did, (uint)pId, out tempObj);
            connection = (IConnection)tempObj;

            if (connection != null)
            {
                if (IsValidDeviceDB(did, "CONNECTIONTYPE"))
                {                   
                    connection.GetConnectionType(out connectionType);
                }
                else
                {
                    connection.GetConnectionType(out connectionType);
                }
            }

            return connectionType;
        }

        public bool IsValidDeviceDB(int did, string property)
        {
            bool valid = false;

            // {0:D} formats did as a plain decimal, so device 3 gives the subkey ending in
            // DeviceDB\3.
            string registryPath = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
            // Registry.GetValue returns null only when the key is missing; an absent value under
            // an existing key returns the "" default. The result therefore depends on whether the
            // device's key exists, not on the named property.
            string value = (string)(Registry.GetValue(registryPath, property, ""));

            if (value != null)
            {
                valid = true;
            }

            return valid;
        }

        public DEVICESTATE GetDeviceState()
        {
            DEVICESTATE state = deviceManager.GetDeviceState((uint)did);
            return state;
        }

        public bool SupportModechange()
        {
            // Compared with the exact string "true", so "True" or an empty value gives false.
            string bSupport = GetModelDBProperty("Supply ModeChange");

            if (bSupport == "true")
            {
                return true;
            }

            return false;
        }

        void SetDBProperty(string strProperty, string strValue)
        {
            deviceManager.setDeviceDBProperty((uint)did, strProperty, strValue);
        }        

        public void MakeName()
        {            
            string bComposite = GetDBProperty("IsComposite");
        }

        public void MakeType()
        {
            string strType;
            // The ?? "" guards against a null model name, so the Contains calls below cannot
            // throw.
            string strModelName = GetModelName() ?? "";
            CONNECTIONTYPE connectionType = GetConnectionType();

            // Order matters: a registered DCA ProgID decides first, then the model name patterns,
            // then an MTP connection, and otherwise ETC.
            if (GetDCAProgID().Length > 0)
            {
                if (connectionType == CONNECTIONTYPE.CONNECTION_TYPE_AP)
                {
                    strType = "PHONEEXT";
                }
                else
                {
                    strType = "PHONE";
                }
            }
            else if (strModelName.Contains("SCH-") || strModelName.Contains("SPH-")
                || (strModelName.Contains("SH") && strModelName.Length > 3 && strModelName.Substring(3, 1).Contains("-")))
            {
                // Example: "SCH-A1" matches directly; "SHW-M110" contains "SH" and has '-' at
                // index 3, so it is also a PHONE.
                strType = "PHONE";
            }
            else if (strModelName.Contains("YP-"))
            {
                strType = "MP3";
            }
            else if (strModelName.Contains("MINIKET") || strModelName.Contains("CAMCORDER") || strModelName.Contains("CAMERA"))
            {
                strType = "CAMERA";
            }            
            else if (connectionType == CONNECTIONTYPE.CONNECTION_TYPE_MTP)
            {
                strType = "MTP";
            }
            else
            {
                strType = "ETC";
            }
            
        
            // GetDeviceType reads this TYPE value back.
            SetDBProperty("TYPE", strType);
        }

        public DEVICETYPE GetDeviceType()
        {
            // An unknown or empty TYPE falls through to DEVICE_TYPE_ETC.
            string type = GetDBProperty("TYPE");

            if (type == "PHONE")
            {
                string connectionType = GetDBProperty("CONNECTIONTYPE");
                if (connectionType == "MODEM")
                {
                   CONNECTIONSTATE state = GetConnectionState();
                   string ProgID =  GetDCAProgID();

                   // A MODEM phone that is connected and whose ProgID lacks "DeviceDataDU" matches
                   // none of the later checks and ends as plain DEVICE_TYPE_PHONE.
                   if( state != CONNECTIONSTATE.CONNECTION_STATE_CONNECTED || ProgID.Contains("DeviceDataDU") )
                   {
                       return DEVICETYPE.DEVICE_TYPE_PHONE_MODEM;
                   }
                }

                if (connectionType == "UMS_MMDA")
                {
                    string registryPath = string.Format("HKEY_CURRENT_USER\\Software\\Quavilor\\Kies\\DeviceDB\\{0:D}", did);
                    string value = (string)(Registry.GetValue(registryPath, "TWOPHONEMODE", ""));

                    // "1" is tested before "2", so a value containing both gives PHONE_HOME; a
                    // value with neither gives plain PHONE.
                    if (value.Contains("1"))
                        return DEVICETYPE.DEVICE_TYPE_PHONE_HOME;

                    if (value.Contains("2"))
                        return DEVICETYPE.DEVICE_TYPE_PHONE_BUSINESS;
                }
                
                if (connectionType == "MTP")
                {
                    return DEVICETYPE.DEVICE_TYPE_PHONE_MTP;
                }

                if (connectionType == "MUSIC")
                {
                    return DEVICETYPE.DEVICE_TYPE_PHONE_MUSIC;
                }

                return DEVICETYPE.DEVICE_TYPE_PHONE;
            }

            if (type == "MP3")
            {
                return DEVICETYPE.DEVICE_TYPE_MP3;
            }

            if (type == "CAMERA")
            {
                return DEVICETYPE.DEVICE_TYPE_CAMERA;
            }

            if (type == "PDA")
            {
                return DEVICETYPE.DEVICE_TYPE_PDA;
            }

            return DEVICETYPE.DEVICE_TYPE_ETC;
        }
    }
}
