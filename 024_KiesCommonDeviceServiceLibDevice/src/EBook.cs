/*
 * Sends media commands for the device's e-book store over a direct-transport channel and routes
 * the replies to handlers supplied by the caller. The constructor creates a core data engine only
 * for USB_DM connections, keyed from the connection, wraps it in a DirectTransport and subscribes
 * ResponseObexCommandCallBack to its response event. For other connection modes _DT stays null,
 * and every send method returns true without sending. Load goes out with the repeat-transport
 * flag, while CheckScan, EbookScan and Refresh use the plain direct flag; the callback uses that
 * flag to pick which stored handler, if any, receives the parsed reply. Any exception in a send
 * method calls DeInit, which detaches the callback and releases the engine.
 */
using System;
using System.Linq;
using System.Windows;

using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Interface.DeviceDataService;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
	/// <summary>
	/// Direct Transport channel EBook operation control class
	/// 
	/// EBook: Direct Transport channel EBook operation control class
	/// - This class is used in Request and Response of Ebook directly.
    /// Every command will be controled by way of DirectTransport.
    /// </summary>
    /// <example>
    /// <code>
    /// EBook e = new EBook(devicekConnection);
    /// e.EbookScan();
    /// </code>
    /// </example>
	public class EBook : IEBook, IDisposable
	{
		const UInt32 SUCCESSED = 0x00000000;
		const UInt32 UNKNOWN_ERROR = 0xFFFFFFFF;

		private CoreDataEngine _dataService;
		private DirectTransport _DT;
		/// <summary>
		/// Identifies this instance's engine in CoreDataEngineProvider; the same key creates it and
		/// later releases it in DeInit and Dispose.
		/// </summary>
		private string _key = "";
		/// <summary>
		/// Set by Load and invoked with the response and body when a load reply arrives.
		/// </summary>
		public LoadDataHandler _loadResultOfRequest = null;                    
        /// <summary>
        /// Set by CheckScan and invoked with the file count from a check-scan reply.
        /// </summary>
        public CheckScanDataHandler _checkScanResultOfRequest = null;

        /// <summary>
        /// Constructor of EBook class
        /// </summary>
        /// <param name="connection">Device's connection information</param>
		public EBook(IDeviceConnection connection)
		{
            try
            {
                if (_dataService == null)
                {
                    if (connection.ConnectionMode == Kies.Interface.Device.ConnectionMode.USB_DM)
                    {
                        _key = DeviceDataProvider.MakeKeyForDictionary("EBOOK", connection, DeviceDataServiceLib.tagDATASTORE.DS_EBOOK);

                        _dataService = CoreDataEngineProvider.CreateCoreDataEngine(_key);

                        // On initialisation failure the key is removed and the exception thrown
                        // here lands in the catch below, which runs DeInit and logs. The
                        // constructor itself never throws, so a failed setup is not visible to the
                        // caller at construction.
                        if (!_dataService.IsInitDataEngine("EBOOK", (uint)connection.DeviceConnectionID,
                            DeviceDataServiceLib.tagDATASTORE.DS_EBOOK, WIN32Message.UM_OBEXCOMMAND_SEND_CALLBACK, connection.Parent))
                        {
                            CoreDataEngineProvider.RemoveValue(_key);
                            throw (new Exception("Fail to initialize EBOOK dataengine."));
                        }
                        _DT = new DirectTransport(_dataService);
                        _dataService.ResponseObexCommand += new RoutedEventHandler(ResponseObexCommandCallBack);
                    }
                }
            }
            catch (Exception ex)
            {
                DeInit();
                Kies.Interface.Util.KiesLogger.Log(String.Format("[EBOOK] {0}", ex.Message + ex.StackTrace), Kies.Interface.Util.LOG_LEVEL.ERR);
            }
		}

        /// <summary>
        /// This method calls the M-Obex message m-obex/media/load which loads the device's EBook information.
        /// </summary>
        /// <param name="loadResultOfRequest">runs when data service receives the response from the device</param>
        /// <returns>TRUE if succeed in sending messages. or return FALSE</returns>
		public bool Load(LoadDataHandler loadResultOfRequest)
		{
			try
			{
				// A null handler leaves the previously stored one in place, so a repeated Load can
				// pass null and still be answered.
				if (loadResultOfRequest != null)
				{
					_loadResultOfRequest = loadResultOfRequest;
				}

				if (_DT != null)
				{
					DIRECTTRANSPORTPARAMS dt = new DIRECTTRANSPORTPARAMS();

					dt.obexCommand = "m-obex/media/load";
					dt.actionType = (UInt32)MediaActionType.MEDIA_LOAD; //1;
					dt.requestType = (int)MediaRequestType.GET;

					// Load allows the longest timeout of these commands: 120000, against 60000 for
					// CheckScan and 30000 for EbookScan and Refresh.
					dt.timeOut = 120000;
					dt.param1 = (UInt32)MediaPathTypeThick.EBOOK_PATH;
					dt.delta1 = 0;
					dt.param2 = 0;
					dt.delta2 = 1;
					dt.param3 = 0;
					dt.delta3 = 0;
					dt.body = null;

					DeviceDataServiceLib.tagACTION action = new DeviceDataServiceLib.tagACTION();
					// This repeat flag is what makes the callback treat the reply as a load
					// result.
					action.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.AF_REPEAT_DIRECT_TRANSPORT;
					action.dataStore = DeviceDataServiceLib.tagDATASTORE.DS_EBOOK;
					action.dataType = DeviceDataServiceLib.tagDATATYPE.DT_DRM;
					action.luid = 0;

					// A true result only means the request was handed over; the data arrives later
					// through ResponseObexCommandCallBack.
					_DT.RepeatSend(dt, action);
				}
			}
			catch (Exception ex)
			{
                DeInit();
                Kies.Interface.Util.KiesLogger.Log(String.Format("[EBOOK] Load : {0}", ex.Message + ex.StackTrace), Kies.Interface.Util.LOG_LEVEL.ERR);
				return false;
			}
			return true;
		}

        /// <summary>
        /// This method calls the M-Obex message m-obex/media/checkscan which returnns the EBook scan results. 
        /// </summary>
        /// <param name="checkScanResultOfRequest">runs when data service receives the response from the device</param>
        /// <returns>TRUE if succeed in sending messages. or return FALSE</returns>
        public bool CheckScan(CheckScanDataHandler checkScanResultOfRequest)
        {
            try
            {
                if (checkScanResultOfRequest != null)
                {
                    _checkScanResultOfRequest = checkScanResultOfRequest;
                }

                if (_DT != null)
                {
                    DIRECTTRANSPORTPARAMS dt = new DIRECTTRANSPORTPARAMS();

                    dt.obexCommand = "m-obex/media/checkscan";
                    dt.actionType = (UInt32)MediaActionType.MEDIA_CHECKSCAN;
                    dt.requestType = (int)MediaRequestType.GET;
                    
                    dt.timeOut = 60000;
                    dt.param1 = (UInt32)MediaPathTypeThick.EBOOK_PATH;
                    dt.param2 = 0;
                    dt.param3 = 0;
                    dt.body = null;

                    DeviceDataServiceLib.tagACTION action = new DeviceDataServiceLib.tagACTION();
                    // With the plain direct flag the reply reaches the callback's second branch,
                    // which calls the handler only for MEDIA_CHECKSCAN_RESP.
                    action.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.AF_DIRECT_TRANSPORT;
                    action.dataStore = DeviceDataServiceLib.tagDATASTORE.DS_EBOOK;
                    action.dataType = DeviceDataServiceLib.tagDATATYPE.DT_DRM;
                    action.luid = 0;

                    _DT.Send(dt, action);
                }
            }
            catch (Exception ex)
            {
                DeInit();
                Kies.Interface.Util.KiesLogger.Log(String.Format("[EBOOK] CheckScan : {0}", ex.Message + ex.StackTrace), Kies.Interface.Util.LOG_LEVEL.ERR);
                return false;
            }
            return true;
        }

        /// <summary>
        /// This method executes when EBook receives the response from the device
        /// </summary>
        /// <param name="sender">the object in which the event has occured</param>
        /// <param name="e">event data</param>
        public void ResponseObexCommandCallBack(object sender, RoutedEventArgs e)
        {
            UInt32 mediaType = 0;
            UInt32 fileCount = 0;
            UInt32 remain = 0;
            UInt32 maxCount = 0;
            Byte[] responseBody = null;
            Byte[] _body = null;

            DataServiceMessageArgs args = e as DataServiceMessageArgs;

            System.Diagnostics.Trace.WriteLine(String.Format("[EBOOK] current aciton flag({0}) aciton flag({1}), poped({2}), overflown({3}, response({4}))",
                args.action.actionFlag, args.action.actionFlag, args.poped, args.isOverflown, args.action.response));

            if (args.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.AF_REPEAT_DIRECT_TRANSPORT)
            {
                UInt32 errorCode = args.errorCode;
                if (errorCode == SUCCESSED)
                {
                    responseBody = (byte[])args.action.@params;
                    // The body buffer is sized to the response length less 12 bytes, so a 40-byte
                    // response gives a 28-byte buffer. At 12 bytes or fewer it stays null and is
                    // passed that way.
                    int bodyLength = responseBody.Length - 12;
                    if (bodyLength > 0)
                    {
                        _body = new Byte[bodyLength];
                    }

                    // The five values go by reference. Of them, this method then reads mediaType
                    // and either _body or fileCount.
                    _DT.ParsingResponseData(responseBody, ref mediaType, ref fileCount, ref maxCount, ref remain, ref _body);

                    if (mediaType == (uint)MediaRequestRespType.MEDIA_LOAD_RESP)
                    {
                        if (_loadResultOfRequest != null)
                        {
                            _loadResultOfRequest(args.action.response, _body);
                        }
                    }
                }
                else
                {
                    // A non-zero error code is only logged; the handler is not called, so the
                    // caller receives no result.
                    Kies.Interface.Util.KiesLogger.Log("[EBOOK] AF_REPEAT_DIRECT_TRANSPORT Error Code : " + args.errorCode.ToString());
                }
            }
            else if (args.action.actionFlag == DeviceDataServiceLib.tagACTIONFLAG.AF_DIRECT_TRANSPORT)
            {
                UInt32 errorCode = args.errorCode;
                if (errorCode == SUCCESSED)
                {
                    responseBody = (byte[])args.action.@params;
                    int bodyLength = responseBody.Length - 12;
                    if (bodyLength > 0)
                    {
                        _body = new Byte[bodyLength];
                    }

                    _DT.ParsingResponseData(responseBody, ref mediaType, ref fileCount, ref maxCount, ref remain, ref _body);


                    // Replies to EbookScan and Refresh also arrive in this branch, but they carry
                    // other media types and reach no handler.
                    if (mediaType == (uint)MediaRequestRespType.MEDIA_CHECKSCAN_RESP)
                    {
                        if (_checkScanResultOfRequest != null)
                        {
                            // Only the file count is passed on; the parsed body is not used.
                            _checkScanResultOfRequest(fileCount);
                        }
                    }
                }
                else
                {
                    Kies.Interface.Util.KiesLogger.Log("[EBOOK] AF_DIRECT_TRANSPORT Error Code : " + args.errorCode.ToString());
                }
            }
        }


        /// <summary>
        /// This method calls m-obex/media/scan which scans the device's Ebook.
        /// </summary>
        /// <returns>TRUE if succeed in sending messages. or return FALSE</returns>
		public bool EbookScan()
		{
			try
			{
				if (_DT != null)
				{
					DIRECTTRANSPORTPARAMS dt = new DIRECTTRANSPORTPARAMS();

					dt.obexCommand = "m-obex/media/scan";
					dt.actionType = (UInt32)MediaActionType.MEDIA_SCAN;
					dt.requestType = (int)MediaRequestType.GET;

					dt.timeOut = 30000;
					dt.param1 = (UInt32)MediaPathTypeThick.EBOOK_PATH;
					dt.param2 = 0;
					dt.param3 = 0;
					dt.body = null;

					DeviceDataServiceLib.tagACTION action = new DeviceDataServiceLib.tagACTION();
					action.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.AF_DIRECT_TRANSPORT;
					action.dataStore = DeviceDataServiceLib.tagDATASTORE.DS_EBOOK;
					action.dataType = DeviceDataServiceLib.tagDATATYPE.DT_DRM;
					action.luid = 0;

					_DT.Send(dt, action);
				}
			}
			catch (Exception ex)
			{
                DeInit();
                Kies.Interface.Util.KiesLogger.Log(String.Format("[EBOOK] EbookScan : {0}",ex.Message + ex.StackTrace), Kies.Interface.Util.LOG_LEVEL.ERR);
				return false;
			}
			return true;
		}

		public bool Refresh(Byte[] fileList)
		{
			try
			{
				if (_DT != null)
				{
					DIRECTTRANSPORTPARAMS dt = new DIRECTTRANSPORTPARAMS();

					dt.obexCommand = "m-obex/media/refresh";
					dt.actionType = (UInt32)MediaActionType.MEDIA_REFRESH;//5;
					dt.requestType = (int)MediaRequestType.PUT;

					dt.timeOut = 30000;
					dt.param1 = (UInt32)MediaPathTypeThick.EBOOK_PATH; //4 
					dt.param2 = 0;
					dt.param3 = 0;

					// The caller's byte array is sent unchanged as the PUT body; its layout is not
					// checked here.
					dt.body = fileList;

					DeviceDataServiceLib.tagACTION action = new DeviceDataServiceLib.tagACTION();
					action.actionFlag = DeviceDataServiceLib.tagACTIONFLAG.AF_DIRECT_TRANSPORT;
					action.dataStore = DeviceDataServiceLib.tagDATASTORE.DS_EBOOK;
					action.dataType = DeviceDataServiceLib.tagDATATYPE.DT_DRM;
					action.luid = 0;

					_DT.Send(dt, action);
				}
			}
			catch (Exception ex)
			{
                DeInit();
                Kies.Interface.Util.KiesLogger.Log(String.Format("[EBOOK] Refresh : {0}", ex.Message + ex.StackTrace), Kies.Interface.Util.LOG_LEVEL.ERR);
				return false;
			}
			return true;
		}

        /// <summary>
        /// This method calls Deinit.
        /// </summary>
        public void DeInit()
        {
            // Clearing _dataService makes any later DeInit or Dispose call do nothing.
            if (_dataService != null)
            {
                // Removing a newly created delegate works because delegates to the same method on
                // the same instance compare equal.
                _dataService.ResponseObexCommand -= new RoutedEventHandler(ResponseObexCommandCallBack);
                CoreDataEngineProvider.Dispose(_key);

                _dataService = null;
            }
        }

        /// <summary>
        /// This method Disposes EBook dataengine.
        /// </summary>
        public void Dispose()
        {
            // Releases the engine like DeInit does, but leaves ResponseObexCommandCallBack
            // subscribed.
            if (_dataService != null)
            {
                //Dispose CoreDataEngine dependent to Provider.
                CoreDataEngineProvider.Dispose(_key);

                _dataService = null;
            }
        }
	}
}
