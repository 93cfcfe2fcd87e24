/*
 * Groups an SBUFile with its original path, local path and transfer result.
 */
using Kies.Common.MDG;

namespace Kies.Plugin.DeviceHost.Popup
{
    public class FileItem
    {
        public SBUFile sbuFile;
        public string originalPath;
        public string localPath;
        public TransferResult Result;        
    }
}
