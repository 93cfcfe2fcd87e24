/*
 * Holds the data for one file transfer: its job object, name, source and converted paths, media
 * type, and conversion and video settings.
 */
using CalleVex.Common.Interfaces.FileService;

namespace CalleVex.UI.Controls
{
    public class TransferItem
    {
        public IFileJob_ FileJob
        {
            get;
            set;
        }
        public string FileName
        {
            get;
            set;
        }
        public string FilePath
        {
            get;
            set;
        }
        public string ConvertPath
        {
            get;
            set;
        }
        public CalleVex.Media.EMediaType MediaType
        {
            get;
            set;
        }
        /// <summary>
        /// Unlike the members above, these are public fields rather than properties, so WPF data
        /// binding cannot target them.
        /// </summary>
        public bool isNeedConvert;
        public int nVideoWidth;
        public int nVideoHeight;
        public long Bitrate;
        public int FrameRate;
    }
}
