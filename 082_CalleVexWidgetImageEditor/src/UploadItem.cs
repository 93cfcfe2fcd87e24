/*
 * Holds a file path together with a file job object that each new instance creates for itself.
 */
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl;
using CalleVex.Media;
using System.Drawing.Drawing2D;
using System.Windows;
using System.Drawing.Imaging;
using System.Windows.Threading;
using CalleVex.Widget.ImageEditor.CustomControl;

namespace CalleVex.Widget.ImageEditor
{
    public class UploadItem
    {
        /// <summary>
        /// This is a public field, so callers may replace the job created in the constructor.
        /// </summary>
        public IFileJob_ FileJob;

        public string FullPath { get; set; }
        public UploadItem()
        {
            FileJob = new FileJob_();
        }
    }
}
