/*
 * Immutable record of one backed-up file: its PC path, size, device path and device volume, which
 * MultimediaAutoBackup writes as one XML entry.
 */
using Kies.Interface.Device;

namespace Kies.Plugin.WifiAutoBackup
{
    public class XMLStoreInfo
    {
        public string FilePathPC { get; private set; }

        public ulong FileSize { get; private set; }

        public string FilePathDev { get; private set; }

        public VolumeInfo MemtypeDev { get; private set; }

        public XMLStoreInfo(string filepath_PC, ulong filesize, string filepath_DEV, VolumeInfo volume)
        {
            FilePathPC = filepath_PC;
            FileSize = filesize;
            FilePathDev = filepath_DEV;
            MemtypeDev = volume;
        }
    }
}
