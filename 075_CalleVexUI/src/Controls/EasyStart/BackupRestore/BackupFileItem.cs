/*
 * Bundles, as public fields, what one backup file transfer uses: a source file, a target device
 * folder, a connection, a file job created fresh for each item, two paths, a transferred flag that
 * starts false, and a result.
 */
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl;
using Kies.Common.MDG;

namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    public class BackupFileItem
    {

        public LocalFile_ sourceFile;
        public DeviceFolder_ targetFolder;
        public IDeviceConnection con;
        public SBUFile sbuFile;

        public IFileJob_ fileJob = new FileJob_();

        public string originalPath;
        public string localPath;

        public bool IsTransfered = false;
        public TransferResult Result;

    }
}
