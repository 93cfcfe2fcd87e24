using CalleVex.Common.Util;

namespace CalleVex.Widget.CDRip
{
    public partial class CDRipMainWindowViewModel
    {
        /// <summary>
        /// Listens to the shared CD device watcher for drives and discs that come and go.
        /// </summary>
        private void InitBurningWraper()
        {
            CDDeviceManager.Init();
            CDDeviceManager.m_BruningWraper.CDDetectedEvent += m_BruningWraper_CDDetectedEvent;
            CDDeviceManager.m_BruningWraper.CDRemovedEvent += m_BruningWraper_CDRemovedEvent;
            CDDeviceManager.m_BruningWraper.CDDeviceConnected += m_BruningWraper_CDDeviceConnected;
            CDDeviceManager.m_BruningWraper.CDDeviceDisconnected += m_BruningWraper_CDDeviceDisconnected;
        }
    }
}
