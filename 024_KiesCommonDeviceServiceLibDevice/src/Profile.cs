/*
 * Gets a device profile file for a profile code and caches it as XML, one folder per model, under
 * the machine-wide application data folder. Init builds a key from the connection and the profile
 * store, gets a shared engine for that key from CoreDataEngineProvider and initialises it. DeInit
 * and Dispose release the engine through the same key. LoadProfile returns the cached file when
 * one exists and otherwise asks the engine to write it. RefreshProfile deletes the cached file
 * first to force a new fetch. Both need Init to have run, because the file path uses the
 * connection's model name.
 */
using System;
using Kies.Common.DeviceServiceLib.Interface;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Interface.Device;
using Kies.Common.Util;


namespace Kies.Common.DeviceServiceLib.DeviceDataService
{    public class Profile : IProfile
    {
        #region Variable

        private IDeviceConnection _connection;
        private CoreDataEngine _dataService;
        /// <summary>
        /// Key of the shared engine in the provider; releasing the engine needs this same key.
        /// </summary>
        string _key = "";

        #endregion

        #region Constructor

        /// <summary>
        /// The connection is taken in Init, not here.
        /// </summary>
        public Profile(IDeviceConnection connection)
        {
            this._dataService = null;
            this._connection = null;
        }

        private void Log(string strMsg)
        {
            OBRARENLogger.Log("[Profile] " + strMsg, 3);
        }

        #endregion


        #region IProfile Members


        public bool Init(IDeviceConnection connection)
        {
            try
            {
                _connection = connection;

                _key = DeviceDataProvider.MakeKeyForDictionary("PROFILE", connection, DeviceDataServiceLib.tagDATASTORE.DATASTORE_DEVICEPROFILE);
                if (this._dataService == null)
                {
                    this._dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);
                }

                if (!this._dataService.IsInitDataEngine("PROFILE", (uint)connection.DeviceConnectionID,
                    DeviceDataServiceLib.tagDATASTORE.DATASTORE_DEVICEPROFILE, WIN32Message.NPS_MAINLIST_LOADING, connection.Parent))
                {
                    // A failed init removes the provider's entry before throwing, so no
                    // uninitialised engine stays shared under the key.
                    CoreDataEngineProvider.RemoveValue(_key);
                    this._dataService = null;
                    throw new Exception("Fail to initialize PROFILE dataengine.");
                }

            }
            catch (Exception e)
            {
                Log(e.Message + e.StackTrace);
                return false;
            }
            return true;
        }

        public void DeInit()
        {
            if (this._dataService != null)
            {
                // Released through the provider by key instead of being disposed directly.
                CoreDataEngineProvider.Dispose(_key);
                this._dataService = null;
            }
        }

        public bool LoadProfile(string dpc, out string path)
        {
            _CreateCacheFolder();
            path = _GetCacheFileName(dpc);
            bool ret = _LoadProfile(dpc, path);
            // A false result always comes with an empty path, never a path to a missing file.
            if (!ret)
                path = "";
            return ret;
        }

        public bool RefreshProfile(string dpc, out string path)
        {
            // Skips _CreateCacheFolder, but _GetCacheFileName creates the model folder, and
            // CreateDirectory makes any missing parents too.
            path = _GetCacheFileName(dpc);
            if (System.IO.File.Exists(path))
                System.IO.File.Delete(path);
            bool ret = _LoadProfile(dpc, path);
            if (!ret)
                path = "";
            return ret;

        }

        void _CreateCacheFolder()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string mpath = path + "\\Quavilor\\DeviceProfile\\Cache";

            if (System.IO.Directory.Exists(mpath) == false)
            {
                System.IO.Directory.CreateDirectory(mpath);
            }
        }

        string _CreateModelFolder(string modelName)
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string mpath = path + "\\Quavilor\\DeviceProfile\\Cache\\";
            mpath += modelName;

            if (System.IO.Directory.Exists(mpath) == false)
            {
                System.IO.Directory.CreateDirectory(mpath);
            }

            return mpath;
        }

        string _GetCacheFileName(string dpc)
        {
            string path = _CreateModelFolder(_connection.Parent.ModelName);
            path += "\\";
            string fileName = dpc + ".xml";
            path += fileName;
            return path;
        }

        public  bool _LoadProfile(string dpc, string path)
        {

            // An existing file counts as success without contacting the device. Otherwise only Ums
            // and Scs connections ask the engine to write the file. Success then depends on
            // whether the file exists afterwards, so other modes return false when nothing is
            // cached.
            if(!System.IO.File.Exists(path))
            {
                if(this._connection.ConnectionMode == ConnectionMode.Ums ||
                    this._connection.ConnectionMode == ConnectionMode.Scs)
                    this._dataService.LoadDeviceProfile(dpc, path);
            }
            else
                return true;

            if (!System.IO.File.Exists(path))
            {
                return false;
            }
            return true;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Same release as DeInit, so calling both in either order releases the key only once.
        /// </summary>
        public void Dispose()
        {
            if (this._dataService != null)
            {
                CoreDataEngineProvider.Dispose(_key);
                this._dataService = null;
            }
        }

        #endregion
    }    
}
