namespace Kies.Interface.DeviceDataService
{
    /// <summary>
    /// Most calls return only whether the request was sent; the result comes later through the
    /// handler.
    /// </summary>
    public interface ISystemMetadata
    {
        /*	get battery level(0 ~ 100%)
		                
            Requested Handler output Parameter.
            1. (uint)pPacket->lHandle 
            3. (uint)batteryLevel	        

            return
	            true : SUCCESS
	            false : FAIL
         */
        bool GetBatteryLevel(GetBatteryLevelHandler batteryLevelResultOfRequest);

        // deinitialization
        void DeInit();

        /*	get status of Metadata engine
	                
            return
	            true : SUCCESS
	            false : FAIL
         */
        bool GetdataEngineStatus();

        /*	Auto WiFi enable
	                
            return
	            true : SUCCESS
	            false : FAIL
         */
        bool AutoWiFiIconEnable(AutoWiFiIconHandler AutoWiFiIconRequest, string strUDN);


        /*	Auto WiFi disable
	                
            return
	            true : SUCCESS
	            false : FAIL
         */
        bool AutoWiFiIconDisable(AutoWiFiIconHandler AutoWiFiIconRequest, string strUDN);


        /*	Auto WiFi status for show UI
	                
            return
	            true : SUCCESS
	            false : FAIL
         */
        bool AutoWiFiIconStatus(AutoWiFiIconHandler AutoWiFiIconRequest, string strUDN);

        /*	get device profile
		                
            Requested Handler output Parameter.
            1. (uint)pPacket->lHandle 

            return
	            true : SUCCESS
	            false : FAIL
         */
        bool GetDeviceProfile(string modelName, string fileName);

        /*	create metafile
		                
            Requested Handler output Parameter.
            1. (uint)pPacket->lHandle 
            2. (binary)DataPacket
	            strContentprotocol == ALLSHARE
		            strContentBody == changed Item ID
		            Count : number of content of change item.

            return
	            true : SUCCESS
	            false : FAIL
         */
        bool CreateMetaFile(MetaFileCreateHandler MetaFileCreateRequest, string strCategory, string strFileType, int Count, string strItemID);

        /*  generate metafile for ready result
            
            Requested Handler output Parameter.
            1. (uint)pPacket->lHandle 
            2. (binary)DataPacket
	            strContentprotocol == ALLSHARE
		            strContentBody == changed Item ID
		            Count : number of content of change item.

            return
	            true : SUCCESS
	            false : FAIL
         */
        bool CreateReadyMetaFile(MetaFileCreateHandler MetaFileCreateRequest, string strCategory, string strFileType, int Count, string strItemID);

        /*  generate metafile for cancel result

            Requested Handler output Parameter.
            1. (uint)pPacket->lHandle 
            2. (binary)DataPacket
	            strContentprotocol == ALLSHARE
		            strContentBody == changed Item ID
		            Count : number of content of change item.

            return
	            true : SUCCESS
	            false : FAIL
         */
        bool CreateCancelMetaFile(MetaFileCreateHandler MetaFileCreateRequest, string strCategory, string strFileType, int Count, string strItemID);

        /*  generate metafile for finish result

            Requested Handler output Parameter.
            1. (uint)pPacket->lHandle 
            2. (binary)DataPacket
	            strContentprotocol == ALLSHARE
		            strContentBody == changed Item ID
		            Count : number of content of change item.

            return
	            true : SUCCESS
	            false : FAIL
         */
        bool CreateFinishMetaFile(MetaFileCreateHandler MetaFileCreateRequest, string strCategory, string strFileType, int Count, string strItemID);

        /*  create metafile for import files

            Requested Handler output Parameter.
            1. (uint)pPacket->lHandle 
            2. (binary)DataPacket
	            strContentprotocol == ALLSHARE
		            strContentBody == changed Item ID
		            Count : number of content of change item.

            return
	            true : SUCCESS
	            false : FAIL
         */
        bool ImportMetaFile(MetaFileCreateHandler MetaFileCreateRequest, string strCategory, string strFileType, int Count, string strFilenames);

        /*   import status

            Requested Handler output Parameter.
            1. (uint)pPacket->lHandle 
            2. (binary)DataPacket
	            strContentprotocol == ALLSHARE
		            strContentBody == changed Item ID
		            Count : number of content of change item.

            return
	            true : SUCCESS
	            false : FAIL
         */
        bool StatusReadyMetaFile(MetaFileCreateHandler MetaFileCreateRequest, string strCategory);

        /*  create metafile for deletion

            Requested Handler output Parameter.
            1. (uint)pPacket->lHandle 
            2. (binary)DataPacket
	            strContentprotocol == ALLSHARE
		            strContentBody == changed Item ID
		            Count : number of content of change item.

            return
	            true : SUCCESS
	            false : FAIL
         */
        bool DeleteMetaFile(MetaFileCreateHandler MetaFileCreateRequest, string strCategory, string strFileType, int Count, string strItemID);

        /*        get FUS information

            FUSInfoResponse		1. DataBase( 0 or 1 ) , 2. Screen( 0 or 1 ) , 3. Battery( 0 ~ 100 ) , 4. BatteryCharging( 0 or 1 ), 5. Available Size ( MegaByte )
		 
		    return
		        true : SUCCESS
		        false : FAIL
         */
        bool GetFUSInfo(FUSAction action, FUSInfoHandler fusInfoResponse);
    }
}
