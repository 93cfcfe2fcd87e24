/*
 * Wraps a shared CoreDataEngine for the contents-store data store on Wi-Fi connections and sends
 * the music-store state to it. The engine comes from CoreDataEngineProvider under a key built from
 * the connection, and DeInit or Dispose hand that reference back to the provider.
 */
using System;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using DeviceDataServiceLib;
using Kies.Common.Util;
using Kies.Interface.Device;
using Kies.Interface.Util;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class ContentsStore : IContentsStore, IDisposable
    {
        CoreDataEngine _dataService = null;
        private string _key = "";
        /// <summary>
        /// Only Wi-Fi connections get an engine; other modes leave _dataService null. An
        /// initialisation failure drops the key from the provider and throws, and the catch here
        /// turns that into DeInit and a log entry, so this block does not throw. DeInit then finds
        /// no key and does nothing.
        /// </summary>
        public ContentsStore(IDeviceConnection connection)
        {
            try
            {
                if (_dataService == null && connection.ConnectionMode == ConnectionMode.WiFi)
                {
                    _key = DeviceDataProvider.MakeKeyForDictionary("CONTENTSSTORE", connection,
                                                                   tagDATASTORE.AF_CONTENTSSTORE);
                    _dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);
                    if (
                        !_dataService.IsInitDataEngine("CONTENTSSTORE", (uint) connection.DeviceConnectionID,
                                                       tagDATASTORE.AF_CONTENTSSTORE, 0, connection.Parent))
                    {
                        CoreDataEngineProvider.RemoveValue(_key);
                        throw new Exception("Fail to initialize AStore dataengine.");
                    }
                }
            }
            catch (Exception e)
            {
                DeInit();
                OBRARENLogger.Log(String.Format("[AStore] {0}", e.Message + e.StackTrace), LOG_LEVEL.ERR, 3);
            }
        }

        /// <summary>
        /// The placeholder params object is replaced by the state cast to ushort, so in the default
        /// unchecked context 70000 becomes 4464. The value returned by Do is passed back.
        /// </summary>
        public ulong SetMusicStoreState(int state)
        {
            tagACTION action = new tagACTION
            {
                actionFlag = tagACTIONFLAG.AF_SET_MUSICSTORE_STATE,
                dataStore = tagDATASTORE.AF_CONTENTSSTORE,
                dataType = tagDATATYPE.AF_CS_LUID_NOTI,
                luid = 0,
                @params = new object()
            };
            action.@params = (ushort)state;
            return _dataService.Do(action);
        }

        #region IContentsStore Members



        /// <summary>
        /// Releases one provider reference and clears the field, so repeated calls do nothing;
        /// Dispose does the same.
        /// </summary>
        public void DeInit()
        {
            if (_dataService != null)
            {
                CoreDataEngineProvider.Dispose(_key);
                _dataService = null;
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            if (_dataService != null)
            {
                CoreDataEngineProvider.Dispose(_key);
                _dataService = null;
            }
        }
        #endregion
    }
}
