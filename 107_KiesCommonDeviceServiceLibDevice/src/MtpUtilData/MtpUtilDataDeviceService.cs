/*
 * Requests export-data generation, cancellation and result deletion for a connected device through
 * a CoreDataEngine, and reports the engine's replies to subscribers as MtpUtilDataEvent objects.
 * The constructor stores the selected data types and the connection, then initializes the engine
 * and subscribes its loading callback. Each request builds an action for the MTP util data store
 * and passes it to the engine's Do method. Replies come back through the callback, which parses
 * the status text and raises NotifyMtpUtildata. The data-type list is shared between the request
 * mask and the reply parsing, so both read the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.Util;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.MtpUtilData
{
    public class MtpUtilDataDeviceService
    {
        /// <summary>
        /// Handlers receive the parsed action type, overall status and, while exporting, one status
        /// per data type.
        /// </summary>
        public delegate void NotifyMtpUtilDataInfo(object sender, MtpUtilDataEvent e);
        public event NotifyMtpUtilDataInfo NotifyMtpUtildata;

        private IDeviceConnection _connection ;
        private MtpUtilDataType _currentDataType;
        private List<MtpUtilDataType> _dataTypes;

        private CoreDataEngine _dataService;
        /// <summary>
        /// Static, so this flag is shared by every instance; the callback sets it and nothing in
        /// this class clears it.
        /// </summary>
        public  static  Boolean  isObexTimeOut_MtpUtilDataDeviceService= false;

        /// <summary>
        /// Leaves the engine, connection and type list unset, so request methods need an instance
        /// built with the other constructor.
        /// </summary>
        public MtpUtilDataDeviceService()
        {
            
        }
        public MtpUtilDataDeviceService(List<MtpUtilDataType> types, IDeviceConnection connection)
        {
            _dataTypes = types;
            _connection = connection;
            InitDengModule();
        }

        ~MtpUtilDataDeviceService()
        {
            
        }

        /// <summary>
        /// Disables the engine before disposing it, then clears the field so a second call does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if (_dataService != null)
            {
                _dataService.DisableEngine();
                _dataService.Dispose();
                _dataService = null;
            }
        }

        /// <summary>
        /// Creates the engine and hooks the callback only once. Initialization errors are logged
        /// and swallowed, so construction still succeeds if the engine fails.
        /// </summary>
        void InitDengModule()
        {
            if (_dataService == null)
            {
                _dataService = new CoreDataEngine();
                _dataService.LoadingCallBack += new System.Windows.RoutedEventHandler(_dataService_LoadingCallBack_export);
            }
            try
            {
                _dataService.IsInitDataEngine("MTPUtilData",
                                               (uint)_connection.DeviceConnectionID,
                                               DeviceDataServiceLib.tagDATASTORE.kstoreMTPUtilData,
                                                   WIN32Message.NPS_MAINLIST_LOADING, _connection.Parent);

            }
            catch (Exception e)
            {
                Log("[RequestExportDataGenerating] Engine error = " + e.ToString());
            }
        }

        public void RequestExportDataGenerating()
        {
            // A zero mask means no recognized type was selected, and no action is sent.
            int bitParam = MakeDataParam();
            if (bitParam == 0)
            {
                Log("[RequestExportDataGenerating]Kies can't makeproper parameter");
                return;
            }

            DeviceDataServiceLib.tagACTION action = new DeviceDataServiceLib.tagACTION();
            action.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.kactGetGenerationStatus;
            action.dataStore = DeviceDataServiceLib.tagDATASTORE.kstoreMTPUtilData;
            action.luid = 0;

            // The bit mask travels in the action's params, and the engine's reply comes back
            // through the loading callback.
            action.@params = bitParam; 
            _dataService.Do(action);
        }

        /// <summary>
        /// Combines one bit per selected type; for example Photos and Music give 1 | 4 = 5.
        /// Duplicates set the same bit again, and unrecognized types add nothing. A null or empty
        /// list returns 0.
        /// </summary>
        int MakeDataParam()
        {
            int bitParams = 0;
                               
            if( _dataTypes == null ||  _dataTypes.Count == 0 )
            {
                Log("[RequestExportDataGenerating] No data Setting");
                return 0;
            }

            foreach (MtpUtilDataType type in _dataTypes)
            {
                if (type == MtpUtilDataType.Photos)
                {
                    bitParams |= 1;
                }
                else if (type == MtpUtilDataType.Videos)
                {
                    bitParams |= 2;
                }
                else if (type == MtpUtilDataType.Music)
                {
                    bitParams |= 4;
                }
                else if (type == MtpUtilDataType.Ringtone)
                {
                    bitParams |= 16;
                }
                else if (type == MtpUtilDataType.Document)
                {
                    bitParams |= 32;
                }
                else if (type == MtpUtilDataType.Memo)
                {
                    bitParams |= 64;
                }
                else if (type == MtpUtilDataType.Ebook)
                {
                    bitParams |= 128;
                }
                else if (type == MtpUtilDataType.GPS)
                {
                    bitParams |= 256;
                }
                else if (type == MtpUtilDataType.SNS)
                {
                    bitParams |= 512;
                }
                else if (type == MtpUtilDataType.Others)
                {
                    bitParams |= 1024;
                }
                else if (type == MtpUtilDataType.Downloaded_application)
                {
                    bitParams |= 8192;
                }
                Log("Add Export/Ready item : " + type + " result : " + bitParams);
            }

            return bitParams;
        }

        /// <summary>
        /// Sends a delete-result action; its reply is reported with the Import action type.
        /// </summary>
        public void RequestExportDataDeletion()
        {
            DeviceDataServiceLib.tagACTION action = new DeviceDataServiceLib.tagACTION();
            action.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.kactDeleteGenerationResult;
            action.dataStore = DeviceDataServiceLib.tagDATASTORE.kstoreMTPUtilData;
            action.luid = 0;

            _dataService.Do(action);
        }

        /// <summary>
        /// Sends a cancel action; replies for this flag are not forwarded to subscribers.
        /// </summary>
        public void RequestCancelExport()
        {
            DeviceDataServiceLib.tagACTION action = new DeviceDataServiceLib.tagACTION();
            action.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.kactCancelGeneration;
            action.dataStore = DeviceDataServiceLib.tagDATASTORE.kstoreMTPUtilData;
            action.luid = 0;
            
            _dataService.Do(action);
        }
        /// <summary>
        /// Ignores failed replies and replies without params before any parsing.
        /// </summary>
        void _dataService_LoadingCallBack_export(object sender, EventArgs e)
        {
            // Check sucessed data
            DataServiceMessageArgs args = (object)e as DataServiceMessageArgs;

            if (!args.isSuccessed)
            {
                return;
            }
            if (args.action.@params == null)
            {
                return;
            }
            // Only the params text is checked for this value; the flag is set even for action
            // flags that are ignored further down.
            if (((args.action.@params).ToString()).Contains("65523") == true)
            {
                    isObexTimeOut_MtpUtilDataDeviceService = true;
            }
            
            // Only generation-status and delete-result replies go on to raise the event.
            if (args.action.actionFlag != DeviceDataServiceLib.tagACTIONFLAG.kactGetGenerationStatus &&
                                       args.action.actionFlag != DeviceDataServiceLib.tagACTIONFLAG.kactDeleteGenerationResult)
            {
                return;
            }

            string statusResult = args.action.@params as string;

            OBRARENLogger.Log("[/_dataService_LoadingCallBack_export/]"+ statusResult);

            MtpUtilDataEvent callbackdata = new MtpUtilDataEvent();

            if (args.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.kactGetGenerationStatus)
            {
                callbackdata.MtpActionType = MtpUtilActionType.Export;
            }
            else if (args.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.kactDeleteGenerationResult)
            {
                callbackdata.MtpActionType = MtpUtilActionType.Import;
            }
            else
            {
                OBRARENLogger.Log("[/_dataService_LoadingCallBack_export/wiered action]");
            }

            // The first character of the reply gives the overall status.
            callbackdata.MtdStatus = getStatus(statusResult[0].ToString());

            // Any first character other than '0', and every delete-result reply, is reported at
            // once without per-type details.
            if (statusResult[0] != '0' || args.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.kactDeleteGenerationResult)
            {
                NotifyMtpUtildata(this, callbackdata);
                return;
            }

            // Exporting progress.

            OBRARENLogger.Log("[AsyncBnR]DeviceStatus = " + statusResult);
            string[] statusSplit = statusResult.Split(';');

            // A reply such as "0;" splits into "0" and "", which is reported as Complete.
            if( statusSplit.Length == 2 && statusSplit[1] == "")
            {
                callbackdata.MtdStatus = MtpUtilDataStatus.Complete;
                NotifyMtpUtildata(this, callbackdata);
                return;
            }

            int j = 0;
            // Skips the first two parts and the trailing part after the last ';'. For
            // "0;a;b,1;c,0;" the parts at indexes 2 and 3 give Complete, then InProgress.
            for (int i = 2; i < statusSplit.Length - 1; i++)
            {
                MtpUtilDataListItem item = new MtpUtilDataListItem();
                item.ActionStatus = MtpUtilDataStatus.Idle;
                item.DataType = MtpUtilDataType.Photos;
                item.ActionType = callbackdata.MtpActionType;

                // An entry without a comma stops parsing, and the event is raised here with the
                // items collected so far.
                if (statusSplit[i].IndexOf(',') == -1)
                {
                    OBRARENLogger.Log("[/AF_GET_OBEX_STATUS/미구현 일 확율이 높은 오류.]" + statusResult);
                    NotifyMtpUtildata(this, callbackdata);
                    break;
                }

                string[] status = statusSplit[i].Split(',');

                // Entries are matched to _dataTypes by position, so the device's order must match
                // the order used to build the request mask.
                item.DataType = _dataTypes[j++];
                item.ActionStatus = getStatus(status[1]);
                callbackdata.DataTypInfos.Add(item);
            }

            // Raised after the loop ends, including after the break above, so that case notifies
            // twice.
            NotifyMtpUtildata(this, callbackdata);
            
        }

        /// <summary>
        /// Checks digits in a fixed order, so "10" yields InProgress because "0" is tested first.
        /// "2" gives Fail, and a value with none of the listed digits, such as "3", gives Idle.
        /// </summary>
        MtpUtilDataStatus getStatus(string value)
        {
            if (value.Contains("0")) return MtpUtilDataStatus.InProgress;
            if (value.Contains("1")) return MtpUtilDataStatus.Complete    ;
            if (value.Contains("2")) return MtpUtilDataStatus.Fail      ;
            if (value.Contains("4")) return MtpUtilDataStatus.Cancel    ;
            if (value.Contains("6")) return MtpUtilDataStatus.Preparing ;

            return MtpUtilDataStatus.Idle;
        }
        void Log(string msg)
        {
            OBRARENLogger.Log(string.Format("[MtpUtilData] {0}", msg), 3);
        }
    }

}
