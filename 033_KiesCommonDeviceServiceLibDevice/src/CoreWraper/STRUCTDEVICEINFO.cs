/*
 * Plain data holders for device state: a value type recording a device's identity, types and
 * current and target modes, a class carrying mode types and mode names for a mode change, and a
 * small class holding two numeric fields. The first two each have a copy constructor that copies
 * their fields one by one, and none of the types holds other logic.
 */
using System.Collections.Generic;

namespace Kies.Common.DeviceServiceLib.DeviceManagement.CoreWraper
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

        /// <summary>
        /// Copies every field of the given struct, so the caller gets a separate value whose fields
        /// can be reassigned without changing the source.
        /// </summary>
        public STRUCTDEVICEINFO(STRUCTDEVICEINFO info)
        {
            this.did = info.did;
            this.name = info.name;
            this.model = info.model;
            this.sn = info.sn;
            this.postname = info.postname;
            this.dtype = info.dtype;
            this.ctype = info.ctype;
            this.TargetMode = info.TargetMode;
            this.CurrentMode = info.CurrentMode;
            this.bRequestClose = info.bRequestClose;
            this.strDCAProgID = info.strDCAProgID;
            this.bAutoRunDexplorer = info.bAutoRunDexplorer;
        }       
    }


    public class ModeChangeInfo
    {
        public List<string> arrModeType;   
        public string strNPSMode;
        public int nTwoPhoneMode;        
        public string strCurrentMode;
        public string strModelName;

        private void Init()
        {
            arrModeType.Clear();
            strNPSMode = "";
            nTwoPhoneMode = 0;
            strCurrentMode = "";
            strModelName = "";
        }

        public ModeChangeInfo()
        {
            arrModeType = new List<string>();
        }

        public ModeChangeInfo(ModeChangeInfo info)
        {
            arrModeType = new List<string>();

            // The copy refers to the same list as the source, so adding or removing mode types
            // through either object is seen by both.
            arrModeType = info.arrModeType; 
            strNPSMode = info.strNPSMode;
            nTwoPhoneMode = info.nTwoPhoneMode;            
            strCurrentMode = info.strCurrentMode;
            strModelName = info.strModelName;
        }
    }
    class IDParam{
        public uint _did;
        public int _cid;
    }
}
