using System;

namespace CalleVex.Widget.VideoConverter
{
    /// <summary>
    /// A file or folder handed to the converter to be added to its list.
    /// </summary>
    public class UploadItem
    {
        public String FullPath { get; set; }
    }
}
