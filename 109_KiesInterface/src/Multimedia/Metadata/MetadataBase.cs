/*
 * Common file fields that every metadata type shares: path, name, extension, size, media type,
 * format and two dates.
 */
using System;

namespace Kies.Interface.Multimedia.Metadata
{
    public abstract class MetadataBase
    {
        private string _Title = string.Empty;
        /// <summary>
        /// Both dates start at default(DateTime), which equals DateTime.MinValue, until set.
        /// </summary>
        private DateTime _CreateDate = default(DateTime);
        private DateTime _ModifyDate = default(DateTime);

        public string FilePath { get; set; }
        public string FileName { get; set; }

        /// <summary>
        /// Reads back FileName whenever the stored title is null or empty, so assigning "" restores
        /// the fallback instead of clearing the title.
        /// </summary>
        public string Title
        {
            get
            {
                if (string.IsNullOrEmpty(_Title))
                {
                    return FileName;
                }
                return _Title;
            }
            set { _Title = value; }
        }

        public string Extention { get; set; }
        public long FileSize { get; set; }
        public EMediaType MediaType { get; set; }
        public string Format { get; set; }

        public DateTime CreateDate
        {
            get { return _CreateDate; }
            set { _CreateDate = value; }
        }

        public DateTime ModifyDate
        {
            get { return _ModifyDate; }
            set { _ModifyDate = value; }
        }
    }
}
