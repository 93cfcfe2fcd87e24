/*
 * Holds one file in a restore transfer: the local source, its target device folder and connection,
 * an SBU file, two paths, the transfer job and its outcome.
 */
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl;
using Kies.Common.MDG;

namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    public class RestoreFileItem
    {
        public LocalFile_ sourceFile;
        public DeviceFolder_ targetFolder;
        public IDeviceConnection con;
        public IFileJob_ fileJob = new FileJob_();
        public SBUFile sbuFile;
        public string originalPath;
        public string localPath;

        public bool IsTransfered;
        public TransferResult Result;

        public RestoreFileItem() { }
    }
}
