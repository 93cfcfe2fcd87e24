/*
 * Sends app-store state changes for one connected device through a data engine that is created and
 * kept under a key built from the connection. The constructor builds the engine only when the
 * connection is in Plug mode. If the engine fails to initialize, its key is removed, the error is
 * logged and the object keeps no engine. SetMusicStoreState then uses that engine. DeInit and
 * Dispose both release it by key and clear the field, so a second call does nothing.
 */
using System;


using CalleVex.Common.Data;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    public class ContentsStore : IContentsStore, IDisposable
    {
        #region implements IContentsStore Methods

        /// <summary>
        /// Any error here, including a failed initialization, is caught and logged and is not
        /// rethrown. DeInit then releases whatever was registered under _key.
        /// </summary>
        public ContentsStore(IDeviceConnection connection)
        {
            try
            {
                if (_dataService != null)
                    return;

                if (connection.ConnectionMode == ConnectionMode.Plug)
                {
                    _key = DeviceDataProvider.MakeKeyForDictionary("CONTENTSSTORE", connection, DeviceDataServiceLib.tagDATASTORE.DS_AMINSTALLER);
                    _dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);

                    if (!_dataService.IsInitDataEngine("CONTENTSSTORE", connection,DeviceDataServiceLib.tagDATASTORE.DS_AMINSTALLER , 0))
                    {
                        CoreDataEngineProvider.RemoveValue(_key);
                        throw new Exception("Fail to initialize AStore dataengine.");
                    }
                }
            }
            catch (Exception ex)
            {
                DeInit();
                OBRARENLogger.Log(string.Format("[AStore] {0}", ex.Message + ex.StackTrace), LOG_LEVEL.ERROR);
            }
        }

        /// <summary>
        /// Wraps state in a process action aimed at the installer data store and returns the
        /// engine's ulong result from Do. The cast to ushort keeps only the low 16 bits, so in the
        /// default unchecked context a state of 65536 is sent as 0.
        /// </summary>
        public ulong SetMusicStoreState(int state)
        {
            DeviceDataServiceLib.tagACTION action = new DeviceDataServiceLib.tagACTION();

            action.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.ACTIONFLAG_PROCESS_ACTION;
            action.dataStore = DeviceDataServiceLib.tagDATASTORE.DS_AMINSTALLER ;
            action.dataType = DeviceDataServiceLib.tagDATATYPE.DT_APP_STORE_STATE;
            action.luid = 0;

            action.@params = new object();
            action.@params = (ushort)state;

            return _dataService.Do(action);
        }

        #endregion

        #region Dispose


        public void DeInit()
        {
            if (_dataService != null)
            {
                CoreDataEngineProvider.Dispose(_key);
                _dataService = null;
            }
        }

        public void Dispose()
        {
            if (_dataService != null)
            {
                CoreDataEngineProvider.Dispose(_key);
                _dataService = null;
            }
        }

        private CoreDataEngine _dataService = null;
        private string _key = "";
        #endregion
    }
}
