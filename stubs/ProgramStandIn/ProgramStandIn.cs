// Stand-in for the maker's programs that the code starts from fixed places and no part holds:
// the video editor's renderer (Trans Modules\SelfMV.exe, SelfMV2.exe), the firmware loader
// (BinaryLoaderMgr.exe), the firmware agent's updater (External\FirmwareUpdate\AgentUpdate.exe),
// the tray agent (KiesTrayAgent.exe) and the COM registration tool (External\DeviceModules\RegisterCOM.exe).
// The builds of 092 and 103 copy it under each of those names; it starts, does nothing and exits 0.
namespace ProgramStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
