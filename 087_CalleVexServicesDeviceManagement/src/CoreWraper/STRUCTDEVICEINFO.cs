/*
 * Value-type snapshot of one device: ids, names, model, serial, type codes, mode-change targets
 * and flags. The copy constructor copies each field one by one; because this is a struct, plain
 * assignment copies it as well, and the string fields refer to the same immutable strings.
 */
namespace CalleVex.Services.DeviceManagementImpl.CoreWraper
{    
    public struct STRUCTDEVICEINFO
    {        
        public int did;
        public string name;
        public string postname;
        public string model;
        public string sn;

        public int dtype;
        public int ctype;

        public MODECHANGE TargetMode;
        public MODECHANGE CurrentMode;        
        public bool bRequestClose;
        public string strDCAProgID;

        public bool bAutoRunDexplorer;

        public STRUCTDEVICEINFO(STRUCTDEVICEINFO info)
        {
            did = info.did;
            name = info.name;
            model = info.model;
            sn = info.sn;      

            postname = info.postname;

            dtype = info.dtype;
            ctype = info.ctype;

            TargetMode = info.TargetMode;
            CurrentMode = info.CurrentMode;            
            bRequestClose = info.bRequestClose;
            strDCAProgID = info.strDCAProgID;

            bAutoRunDexplorer = info.bAutoRunDexplorer;

        }
    }
}
