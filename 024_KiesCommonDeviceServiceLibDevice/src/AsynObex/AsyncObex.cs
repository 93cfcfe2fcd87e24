/*
 * Queries a connected device for the OBEX status of each data type, and asks it to create and open
 * a file, both through a private CoreDataEngine. The constructor creates the engine and subscribes
 * to its LoadingCallBack. The public check and create methods post a tagACTION through Do. The
 * engine's callback later parses the response params and raises NotifyAsyncObex with the
 * accumulated info list and one overall status. Which status is reported depends on _datatype, and
 * two static flags record a timeout response and a no-app acknowledgement for every instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using DeviceDataServiceLib;
using Kies.Interface.Device;
using Kies.Common.Util;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.AsynObex
{
    public class AsyncObex : IDisposable
    {
        private ActionResultHandler ResultOfSync;


        /// <summary>
        /// Supplies the connection ID and parent that are passed when the engine is initialised.
        /// </summary>
        private IDeviceConnection _connection;

        /// <summary>
        /// Created in InitDengModule instead of being taken from CoreDataEngineProvider, so it
        /// belongs to this instance alone and Dispose releases it directly.
        /// </summary>
        private CoreDataEngine _dataService;
        private bool _iscalledAction = false;

        /// <summary>
        /// Static and shared by all instances; this class only sets it to true, when a file-create
        /// acknowledgement's first ';'-separated field is "10".
        /// </summary>
        public static bool IsNoApp = false;
        /// <summary>
        /// Static and shared by all instances; set to true by any successful response whose params
        /// text contains 65523, whatever the action type.
        /// </summary>
        public static bool isObexTimeOut_AsyncObex = false;
        #region Events
        public delegate void NotifyAsyncObexInfo(object sender, AsyncObexEvent e);
        public event NotifyAsyncObexInfo NotifyAsyncObex;
        private AsyncObexType _datatype;
        /// <summary>
        /// Selects which parsed entry of a status response becomes the overall status passed to
        /// NotifyAsyncObex; the matching rules are in the callback.
        /// </summary>
        public AsyncObexType ASyncObexDataType
        {
            get
            {
                return _datatype;
            }
            set
            {
                _datatype = value;
            }
        }

        #endregion Events


        /// <summary>
        /// Receives one entry per parsed status field and is handed to every NotifyAsyncObex event;
        /// entries are only ever added, so a later event's list also holds entries from earlier
        /// responses.
        /// </summary>
        private List<AsyncObexInfo> _infoList = new List<AsyncObexInfo>();
        /// <summary>
        /// InitDengModule logs initialisation exceptions instead of throwing them, so construction
        /// completes even when the engine fails to initialise.
        /// </summary>
        public AsyncObex(IDeviceConnection connection)
        {
            _dataService = null;
            _connection = connection;
            InitDengModule();
        }
        #region LogMethod
        private void Log(string msg)
        {
            OBRARENLogger.Log(String.Format("[AsyncObex] {0}", msg), 3);
        }
        #endregion LogMethod

        #region init & dispose
        /// <summary>
        /// The null check keeps a second call from creating another engine or subscribing the
        /// callback twice; IsInitDataEngine's return value is not used, and only an exception is
        /// logged.
        /// </summary>
        private void InitDengModule()
        {
            Log("");
            if (_dataService == null)
            {
                _dataService = new CoreDataEngine();
                _dataService.LoadingCallBack += _dataService_LoadingCallBack;
            }

            try
            {
                _dataService.IsInitDataEngine("GetObexStatus",
                                              (uint) _connection.DeviceConnectionID,
                                              tagDATASTORE.AF_NONFILE, WIN32Message.NPS_MAINLIST_LOADING,
                                              _connection.Parent);
                
            }
            catch (Exception e)
            {
                Log("[AsyncObex]InitDengModule Engine error = "+e.ToString());
            }
             
        }


        /// <summary>
        /// Also records datatype in _datatype so the callback can pick this type's status out of
        /// the device's response.
        /// </summary>
        public void CheckAsyncObexStatus(AsyncObexType datatype)
        {
            List<AsyncObexType> datalist = new List<AsyncObexType>();
            datalist.Add(datatype);
            _datatype = datatype;
            DoCheckAsyncObexStatus(datalist);
        }

        /// <summary>
        /// Leaves _datatype unchanged, so the overall status in the resulting event is chosen by
        /// whatever type was last set through the property or the single-type overload.
        /// </summary>
        public void CheckAsyncObexStatus(List<AsyncObexType> dataList)
        {
            DoCheckAsyncObexStatus(dataList);
        }

        /// <summary>
        /// Nothing is sent when the list is null or empty, because MakeValidItem then returns null;
        /// otherwise the eight-character flag string becomes the action params.
        /// </summary>
        private void  DoCheckAsyncObexStatus(List<AsyncObexType> dataList)
        {
            string strtype = MakeValidItem(dataList); 
            if (strtype == null)
            {
                return;
            }

            tagACTION action = new tagACTION
            {
                actionFlag = tagACTIONFLAG.AF_GET_OBEX_STATUS,
                dataStore = tagDATASTORE.AF_NONFILE,
                luid = 0,
                @params = strtype
            };
            _dataService.Do(action);
        }


        /// <summary>
        /// The device's acknowledgement arrives in the callback's AF_AB_CERATE_FILE_AND_OPEN
        /// branch, which reports Success or Canceled.
        /// </summary>
        public void DoAsynCreateCommand(string fileName)
        {
            Log("[DoAsynCreateCommand] :: " + fileName);
            tagACTION action = new tagACTION
            {
                actionFlag = tagACTIONFLAG.AF_AB_CERATE_FILE_AND_OPEN,
                dataStore = tagDATASTORE.AF_NONFILE,
                dataType = tagDATATYPE.AF_AB_APPLICATIONFILE,
                luid = 1,
                @params = fileName
            };
            _dataService.Do(action);
        }


        #endregion init & dispose

        #region Method


        /// <summary>
        /// Runs when the engine reports a completed action. Responses with a non-zero errorCode, or
        /// without params, are ignored, and no event is raised for them.
        /// </summary>
        void _dataService_LoadingCallBack(object sender, EventArgs e)
        {
            DataServiceMessageArgs args = e as DataServiceMessageArgs;

            if (!args.isSuccessed) return;
            if (args.action.@params == null)
                return;

            // Checked before the action type, so the response to any action can set the timeout
            // flag; processing then continues as normal.
            if (args.action.@params.ToString().Contains("65523"))
            {
                isObexTimeOut_AsyncObex = true;
                OBRARENLogger.Log("[/AF_GET_OBEX_STATUS/_dataService_LoadingCallBack] --> Obex Timeout");
            }
            //AF_GET_OBEX_STATUS 처리.
            if (args.action.actionFlag == tagACTIONFLAG.AF_GET_OBEX_STATUS)
            {

                string strtype = args.action.@params as string;
                OBRARENLogger.Log("[/AF_GET_OBEX_STATUS/_dataService_LoadingCallBack]" + strtype);
                // A status response is split on ';'. Exactly two parts with an empty second part
                // means there are no entries, and Unknown is reported at once.
                string[] args2 = strtype.Split(new char[] { ';' });
                if (args2.Count() ==2 && args2[1]=="")
                {
                    NotifyAsyncObex(this, new AsyncObexEvent(_infoList,AsyncObexStatus.Unknown));
                    return;
                }

                AsyncObexStatus endstatus = AsyncObexStatus.Unknown;

                // Only the middle fields are read, since index 0 and the last field are skipped.
                // For "x;1,0;2,111;" the parts are x, 1,0, 2,111 and an empty string, so i runs
                // over 1 and 2, giving Contacts/Success and Calendaer/FailNeedApp.
                for (int i = 0; i < args2.Count() - 1; i++)
                {
                    if (i != 0)
                    {
                        AsyncObexInfo info = new AsyncObexInfo();
                        info.Status = AsyncObexStatus.Unknown;
                        info.DataType = AsyncObexType.Contacts;
                        // A middle field without a comma stops parsing. endstatus is reset to
                        // Unknown, entries already added stay in the list, and the event is still
                        // raised.
                        if (args2[i].IndexOf(',') == -1)
                        {
                            OBRARENLogger.Log("[/AF_GET_OBEX_STATUS/미구현 일 확율이 높은 오류.]" + strtype);
                            endstatus = AsyncObexStatus.Unknown;
                            break;
                        }
                        string[] tmpArray = args2[i].Split(new char[] { ',' });
                        // Codes not listed here leave DataType at its preset value of Contacts.
                        if (tmpArray[0] == "1")
                            info.DataType = AsyncObexType.Contacts;
                        else if (tmpArray[0] == "2")
                            info.DataType = AsyncObexType.Calendaer;
                        else if (tmpArray[0] == "4")
                            info.DataType = AsyncObexType.Images;
                        else if (tmpArray[0] == "8")
                            info.DataType = AsyncObexType.Video;
                        else if(tmpArray[0] =="10")
                            info.DataType = AsyncObexType.Music;
                        else if(tmpArray[0] =="20")
                            info.DataType = AsyncObexType.PlayList;
                        else if(tmpArray[0] =="40")
                            info.DataType = AsyncObexType.App;
                        else if(tmpArray[0] =="80")
                            info.DataType = AsyncObexType.JustAFile;

                        info.Status = getStatus(tmpArray[1]);
                        // Across these checks an entry sets endstatus when it has the requested
                        // type, when MusicAll is requested and the entry is PlayList, or when
                        // Media or Music is requested and the entry is Calendaer. A later matching
                        // entry overwrites an earlier one.
                        if (_datatype == info.DataType || ((_datatype == AsyncObexType.MusicAll) && info.DataType == AsyncObexType.PlayList))
                        {
                            endstatus = info.Status;
                        }

                        if (_datatype == info.DataType || ((_datatype == AsyncObexType.Media ) && info.DataType == AsyncObexType.Calendaer))
                        {
                            endstatus = info.Status;
                        }
                        if (_datatype == info.DataType || ((_datatype == AsyncObexType.Music) && info.DataType == AsyncObexType.Calendaer))
                        {
                            endstatus = info.Status;
                        }
                        if (_datatype == info.DataType || ((_datatype == AsyncObexType.Images) && info.DataType == AsyncObexType.Images))
                        {
                            endstatus = info.Status;
                        }
                        if (_datatype == info.DataType || ((_datatype == AsyncObexType.Video) && info.DataType == AsyncObexType.Video))
                        {
                            endstatus = info.Status;
                        }
                        _infoList.Add(info);
                    }
                }
                NotifyAsyncObex(this, new AsyncObexEvent(_infoList,endstatus));
            }
            else if (args.action.actionFlag == tagACTIONFLAG.AF_AB_CERATE_FILE_AND_OPEN) //ASync file 전송 시 명령에 대한 응답처리.
            {
                // An acknowledgement whose first character is '0' is Success; any other is
                // Canceled.
                AsyncObexStatus endstatus = AsyncObexStatus.Unknown;
                string strAck = args.action.@params as string;
                OBRARENLogger.Log("[/AF_END_TRANSFER/_dataService_LoadingCallBack]" + strAck);
                string[] tmpArray = strAck.Split(new char[] { ';' });
                if (strAck[0] == '0')
                {
                    endstatus = AsyncObexStatus.Success;
                }
                else
                {
                    endstatus = AsyncObexStatus.Canceled;
                    if (tmpArray[0] == "10")
                    {
                        IsNoApp = true;
                    }
                }


                NotifyAsyncObex(this, new AsyncObexEvent(_infoList, endstatus));
            }
        }


        /// <summary>
        /// Substring tests run in order, and any value containing a 0 is Success before 111 or 112
        /// are looked for. So "110" gives Success, "111" FailNeedApp, "112" FailCompareSW, and
        /// anything else Unknown.
        /// </summary>
        private AsyncObexStatus getStatus(string value)
        {
            if (value.Contains("0"))
            {
                return AsyncObexStatus.Success;
            }
            else if (value.Contains("111"))
            {
                return AsyncObexStatus.FailNeedApp;
            }
            else if (value.Contains("112"))
            {
                return AsyncObexStatus.FailCompareSW;
            }
            else
            {
                return AsyncObexStatus.Unknown;
            }
            
        }


       /// <summary>
       /// Builds one '1' or '0' per type in the fixed order Contacts, Calendaer, Images, Video,
       /// Music, PlayList, App, JustAFile, so [Images, App] gives "00100010". Types outside these
       /// eight, such as MusicAll or Media, add nothing, so a list holding only those gives all
       /// zeros.
       /// </summary>
       private string MakeValidItem(List<AsyncObexType> dataList)
       {

           if (dataList == null || dataList.Count == 0)
               return null;
           string strType = "";
        
            if (dataList.Contains(AsyncObexType.Contacts))
            {
                strType = strType + "1";
            }
            else
            {
                strType = strType + "0";
            }
            if (dataList.Contains(AsyncObexType.Calendaer))
            {
                strType = strType + "1";
            }
            else
            {
                strType = strType + "0";
            }
            if (dataList.Contains(AsyncObexType.Images))
            {
                strType = strType + "1";
            }
            else
            {
                strType = strType + "0";
            }
            if (dataList.Contains(AsyncObexType.Video))
            {
                strType = strType + "1";
            }
            else
            {
                strType = strType + "0";
            }
            if (dataList.Contains(AsyncObexType.Music))
            {
                strType = strType + "1";
            }
            else
            {
                strType = strType + "0";
            }
            if (dataList.Contains(AsyncObexType.PlayList))
            {
                strType = strType + "1";
            }
            else
            {
                strType = strType + "0";
            }
            if (dataList.Contains(AsyncObexType.App))
            {
                strType = strType + "1";
            }
            else
            {
                strType = strType + "0";
            }
            if (dataList.Contains(AsyncObexType.JustAFile))
            {
                strType = strType + "1";
            }
            else
            {
                strType = strType + "0";
            }
           
            return strType;
       }
        #endregion Method

        #region IDisposable Members

        /// <summary>
        /// Disables and disposes the engine, then clears the field so that a second Dispose does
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

        #endregion
    }

}
