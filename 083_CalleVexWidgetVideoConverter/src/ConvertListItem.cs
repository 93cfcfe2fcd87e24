/*
 * Holds one row of conversion list data as auto-properties with no logic or validation; play time,
 * file size and resolution are kept as strings rather than numbers.
 */
namespace CalleVex.Widget.VideoConverter
{
    public class ConvertListItem
    {
        public int NID { get; set; }

        public bool IsChecked { get; set; }

        public string FileName { get; set; }

        /// <summary>
        /// These strings are stored as given, with no parsing or format check.
        /// </summary>
        public string PlayTime { get; set; }
        public string FileSize { get; set; }

        public string Resolution { get; set; }

        public string FilePath { get; set; }

        public bool IsConverted { get; set; }

        public int MediaProperty { get; set; }
        public string IsCaption { get; set; }
        public string ConvertState { get; set; }
    }
}
