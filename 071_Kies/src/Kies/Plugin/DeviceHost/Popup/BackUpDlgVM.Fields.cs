using System.Collections.Generic;
using Kies.Common.MDG;
using Kies.Interface.Device;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// The blocks of one backup file, one a content kind: AddBlock2SBU fills each, and the save step
    /// hands them to the SBU manager.
    /// </summary>
    public struct BnRContentBlock
    {
        public ContentBlock _configurationBlock;
        public ContentBlock _bookmarkBlock;
        public ContentBlock _phonebookBlock;
        public ContentBlock _phonebookGroupBlock;
        public ContentBlock _calendarBlock;
        public ContentBlock _calendarGroupBlock;
        public ContentBlock _taskBlock;
        public ContentBlock _taskGroupBlock;
        public ContentBlock _memoBlock;
        public ContentBlock _messageBlock;
        public ContentBlock _emailBlock;
        public ContentBlock _accountBlock;
        public ContentBlock _NetworkBlock;
        public ContentBlock _callBlock;
        public ContentBlock _minidiaryBlock;
        public ContentBlock _penmemoBlock;
        public ContentBlock _smemoBlock;
    }

    // The state the backup popup's pieces share (written from their uses).
    public partial class BackUpDlgVM
    {
        private IDeviceHelper _deviceHelper;
        private SBUManager _sbuManager = new SBUManager();
        private BnRContentBlock _stBnRContentBlock;
    }

    // The state the restore popup's pieces share (written from their uses).
    public partial class RestoreDlgVM
    {
        private IDeviceHelper _deviceHelper;
        /// <summary>Applications restored so far; the progress is this over checkApplicationInfoList.</summary>
        private int _numberOfApp;
        /// <summary>The applications the user checked for restore.</summary>
        private List<BnRApplicationInfo> checkApplicationInfoList = new List<BnRApplicationInfo>();
    }
}
