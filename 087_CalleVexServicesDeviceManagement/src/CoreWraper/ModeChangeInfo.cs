/*
 * Holds mode-change data for one device: the list of mode types, the NPS mode, the current mode,
 * the model name and an int two-phone setting. The default constructor starts with an empty list.
 */
using System.Collections.Generic;


namespace CalleVex.Services.DeviceManagementImpl.CoreWraper
{    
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

            // The copy refers to the same list as the source, so adding to or clearing one changes
            // the other.
            arrModeType = info.arrModeType;
            strNPSMode = info.strNPSMode;
            nTwoPhoneMode = info.nTwoPhoneMode;
            strCurrentMode = info.strCurrentMode;
            strModelName = info.strModelName;
        }
    }
}
