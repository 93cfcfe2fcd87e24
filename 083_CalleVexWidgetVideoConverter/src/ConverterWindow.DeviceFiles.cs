using System.Collections;
using System.Collections.Generic;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Media;
using CalleVex.Services.FileServiceImpl;

namespace CalleVex.Widget.VideoConverter
{
    public partial class ConverterWindow
    {
        /// <summary>
        /// The paths to add for files dragged from a device (deviceFile is the first of them): a
        /// video keeps its device path, anything else becomes "NotSupported" as for local files.
        /// </summary>
        private string[] CheckFileList(IList rows, DeviceFile_ deviceFile)
        {
            List<string> files = new List<string>();
            foreach (object row in rows)
            {
                DeviceFile_ file = row as DeviceFile_;
                if (file == null)
                    continue;
                if ((file.FileMediaType & (int)EMediaType.MT_MASK) == (int)EMediaType.MT_VIDEO)
                    files.Add(file.FullPath);
                else
                    files.Add("NotSupported");
            }
            return files.ToArray();
        }
    }
}
