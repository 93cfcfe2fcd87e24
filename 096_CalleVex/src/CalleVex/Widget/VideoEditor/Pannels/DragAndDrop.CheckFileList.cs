using System.Collections;
using System.Collections.Generic;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Media;
using CalleVex.Services.FileServiceImpl;

namespace CalleVex.Widget.VideoEditor.Pannels
{
    partial class DragAndDrop
    {
        /// <summary>
        /// The paths of the videos and pictures among files dragged or chosen on a device
        /// (deviceFile is the first device file of them).
        /// </summary>
        public static string[] CheckFileList(IList list, DeviceFile_ deviceFile)
        {
            List<string> paths = new List<string>();
            foreach (object item in list)
            {
                IFileSystemObject_ file = item as IFileSystemObject_;
                if (file == null)
                    continue;
                EMediaType category = FileFormat.Instance.RetrieveFileMediaType(file.FullPath) & EMediaType.MT_MASK;
                if (category == EMediaType.MT_VIDEO || category == EMediaType.MT_PHOTO)
                    paths.Add(file.FullPath);
            }
            return paths.ToArray();
        }
    }
}
