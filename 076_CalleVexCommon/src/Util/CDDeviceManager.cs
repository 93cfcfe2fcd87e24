/*
 * Static holder for one shared BurningWraper and for the drive names currently used for ripping
 * and burning.
 */
using CDBurnCOMLib;

namespace CalleVex.Common.Util
{
    public static class CDDeviceManager
    {
        public static BurningWraper m_BruningWraper { get; set; }

        public static string CurrentRippingDrive { get; set; }

        public static string CurrentBurnningDrive { get; set; }

        public static void Init()
        {
            // Guards Init so that the wrapper is created and initialised only on a call made while
            // the property is still null.
            if (m_BruningWraper == null)
            {
                m_BruningWraper = new BurningWraper();
                m_BruningWraper.Init();
            }
        }

        public static void Deinit()
        {
            if (m_BruningWraper != null)
            {
                m_BruningWraper.DeInit();
            }
        }
    }
}
