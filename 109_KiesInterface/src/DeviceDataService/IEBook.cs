namespace Kies.Interface.DeviceDataService
{
    /// <summary>
    /// The list given to Load holds at most 100 entries.
    /// </summary>
    public interface IEBook
    {
        /*  get e-book list
	    vecFileList = attachment 'datPacked' 를 unpack 한 data.
	    e.g. /MyContent/Ebook/<pathfolder_1>:~<pathfolder_3>:<pathfolder_4>':'<filename>
	     
	    maximum of the list = 100

	    return
		    true : SUCCESS
		    false : FAIL
         */
        bool Load(LoadDataHandler loadResultOfRequest);

        /*  request to start e-book scanning
	    return
		    true : SUCCESS
		    false : FAIL	         */
        bool EbookScan();
        
        /*  get scanning status
	    progress: 0 ~ 100. 
	    status:
		    0(SCAN_STATUS_ERROR) : error
		    1(SCAN_STATUS_SCANNING) : SCANNING , 
		    2(SCAN_STATUS_IDLE),2SCAN_STATUS_LOW_CAPACITY: SUCCESS
		    3(SCAN_STATUS_LOW_CAPACITY): LOW_CAPACITY
		    4(SCAN_STATUS_IA_CHANGED): Reload           
	    return
		    true : SUCCESS
		    false : FAIL	          
         */
        bool CheckScan(CheckScanDataHandler checkScanResultOfRequest);
        
        /*  request to refresh e-book
	    vecScanList.clear();
	    vecScanList = attachment 'datPacked' 를 unpack list 
	    e.g. E:\\MyContent\\Ebook\\<drive>;MyContent\\Ebook\\<pathfolder_1>:~<pathfolder_3>:<pathfolder_4>':'<filename>
	    maximum of the list = EBOOK_MAX_SCAN_LIST

	    return
		    true : SUCCESS
		    false : FAIL
         */
        bool Refresh(byte[] fileList);

        // deinitialization
        void DeInit();
        
    }
}
