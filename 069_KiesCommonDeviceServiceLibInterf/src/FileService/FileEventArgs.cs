/*
 * Three job event argument types built on JobEventArgs. One carries a file, one carries a path
 * with its new name and new PUOID, and one carries metadata info. Each passes its JobInfo to the
 * base class and sets its own values once, because the setters are private.
 */
#region

using Kies.Interface.Device;

#endregion

namespace Kies.Common.DeviceServiceLib.Interface.FileService
{
    public class FileEventArgs : JobEventArgs
    {
        public FileEventArgs(JobInfo jobInfo, IFile_ file)
            : base(jobInfo)
        {
            File = file;
        }

        public IFile_ File { get; private set; }
    }

    public class FileNameChangedEventArgs : JobEventArgs
    {
        public FileNameChangedEventArgs(JobInfo jobInfo, string path, string newName, string newPUOID)
            : base(jobInfo)
        {
            Path = path;
            NewName = newName;
            NewPUOID = newPUOID;
        }

        public string Path { get; private set; }
        public string NewName { get; private set; }
        public string NewPUOID { get; private set; }
    }

    public class MetaDataEventArgs : JobEventArgs
    {
        public MetaDataEventArgs(JobInfo jobInfo, IMetaDataInfo_ info)
            : base(jobInfo)
        {
            Info = info;
        }

        public IMetaDataInfo_ Info { get; private set; }
    }
}
