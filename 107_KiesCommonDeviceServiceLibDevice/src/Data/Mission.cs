/*
 * Holds one goal mission's fields for data binding and XML serialization. Most string, date and
 * count setters raise PropertyChanged through Notify, while the sync, tab, theme, mission-index
 * and ID setters only store the value. Each date exists twice, as a DateTime and as a second
 * count, and only the second counts feed the yyyy-MM-dd strings. Image bytes are built lazily from
 * a held bitmap by the static ImageHelper conversion. Clear resets content through the property
 * setters, so it raises change events, and Clone returns a shallow copy.
 */
using System;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    /// <summary>
    /// Goal mission record; dates are kept as seconds from 1980-01-06, the same base that DiaryItem
    /// uses.
    /// </summary>
    [Serializable]
    public class Mission : INotifyPropertyChanged, ICloneable
    {
        private ImageHelper imageHelper = new ImageHelper();
     
        private string _title;
        /// <summary>
        /// -1 marks an id and a mission index that have not been set yet.
        /// </summary>
        private int _id = -1;
        private int _syncStatus;
        private int _tabIndex;
        private int _scheduleTabIndex;
        private int _missionTabIndex;
        private int _missionIndex = -1;
        private int _themeIndex;
        private string _content = string.Empty;
        private string _imagePath;
        private string _level;
        /// <summary>
        /// The seconds field and the DateTime field below it are independent; setting one never
        /// updates the other.
        /// </summary>
        private double _completeDateSeconds;
        private DateTime _completeDate;
        private double _writeDateSeconds;
        private DateTime _writeDate;
        private int _ddayCount;
        private int _dbListIndex;
        private int _type;
        private System.Windows.Media.Imaging.BitmapImage _imageBitmap;
        private byte[] _imageByte;

        public string Title { get { return this._title; } set { this._title = value; Notify("Title"); } }
        public int SyncStatus { get { return this._syncStatus; } set { this._syncStatus = value; } }
        public int TabIndex { get { return this._tabIndex; } set { this._tabIndex = value; } }
        public int ScheduleTabIndex { get { return this._scheduleTabIndex; } set { this._scheduleTabIndex = value; } }
        public int MissionTabIndex { get { return this._missionTabIndex; } set { this._missionTabIndex = value; } }
        public int MissionIndex { get { return this._missionIndex; } set { this._missionIndex = value; } }
        public int ThemeIndex { get { return this._themeIndex; } set { this._themeIndex = value; } }
        public string Content { get { return this._content; } set { this._content = value; Notify("Content"); } }
        public string Level { get { return this._level; } set { this._level = value; Notify("Level"); } }
        /// <summary>
        /// Version and ImageFullPath are auto-properties, so changing them raises no
        /// PropertyChanged.
        /// </summary>
        public int Version { get; set; }
        public string ImagePath { get { return this._imagePath; } set { this._imagePath = value; Notify("ImagePath"); } }
        public string ImageFullPath { get; set; }
        /// <summary>
        /// Turns the bitmap into bytes once and caches them. Setting the bytes does not clear the
        /// bitmap, and setting null converts again on the next read if a bitmap exists.
        /// </summary>
        public byte[] ImageByte
        {
            get
            {
                // Conversion runs only when no bytes are cached and a bitmap is present; with
                // neither, the getter returns null.
                if (this._imageByte == null && this._imageBitmap != null)
                {
                    this._imageByte = ImageHelper.BitmapImageToByte(this._imageBitmap);
                }
                return this._imageByte;
            }
            // The event is raised under the name ImageBitmap, so only listeners bound to that name
            // refresh when the bytes change.
            set { this._imageByte = value; Notify("ImageBitmap"); }
        }
        /// <summary>
        /// The event is raised as CompleteDate, the same name the DateTime setter uses, so one
        /// listener covers both forms.
        /// </summary>
        public double CompleteDateSeconds { get { return this._completeDateSeconds; } set { this._completeDateSeconds = value; Notify("CompleteDate"); } }
        public DateTime CompleteDate { get { return this._completeDate; } set { this._completeDate = value; Notify("CompleteDate"); } }
        public string CompleteDateString
        {
            get
            {
                // A value of 0 or less counts as no date and gives "", e.g. 86400 gives
                // "1980-01-07".
                if (this._completeDateSeconds > 0)
                {
                    DateTime completeDate = new DateTime(1980, 1, 6);
                    completeDate = completeDate.AddSeconds(Convert.ToDouble(this._completeDateSeconds));

                    return completeDate.ToString("yyyy-MM-dd");
                }
                return "";
            }
        }
        public DateTime WriteDate { get { return this._writeDate; } set { this._writeDate = value; Notify("WriteDate"); } }
        /// <summary>
        /// Unlike the completion seconds, this setter raises no event.
        /// </summary>
        public double WriteDateSeconds { get { return this._writeDateSeconds; } set { this._writeDateSeconds = value; } }
        public string WriteDateString
        {
            get
            {
                // 31536000 seconds gives "1981-01-05", not January 6, because 1980 is a leap year;
                // AddSeconds throws ArgumentOutOfRangeException if the result passes year 9999.
                if (this._writeDateSeconds > 0)
                {
                    DateTime writeDate = new DateTime(1980, 1, 6);
                    writeDate = writeDate.AddSeconds(Convert.ToDouble(this._writeDateSeconds));

                    return writeDate.ToString("yyyy-MM-dd");
                }
                return "";
            }
        }
        public int DDayCount { get { return this._ddayCount; } set { this._ddayCount = value; Notify("DDayCount"); } }
        public int DBIndex { get { return this._dbListIndex; } set { this._dbListIndex = value; Notify("DBIndex"); } }
        public int Type { get { return this._type; } set { this._type = value; Notify("Type"); } }
        public int ID { get { return this._id; } set { this._id = value; } }
        /// <summary>
        /// XmlSerializer skips Mode, so a deserialized mission gets the enum's default value.
        /// </summary>
        [XmlIgnore]
        public OperationMode Mode { get; set; }


        public Mission()
        {
        }

        /// <summary>
        /// Fields are assigned directly, so no PropertyChanged fires; MissionIndex stays -1 and the
        /// dates, level and image stay at their defaults.
        /// </summary>
        public Mission(int id, string title, int syncStatus, int tabIndex, int scheduleTabIndex, int missionTabIndex, int themeIndex, string content)
        {
            this._id = id;
            this._title = title;
            this._syncStatus = syncStatus;
            this._tabIndex = tabIndex;
            this._scheduleTabIndex = scheduleTabIndex;
            this._missionTabIndex = missionTabIndex;
            this._themeIndex = themeIndex;
            this._content = content;

        }

        /// <summary>
        /// Title, ID, SyncStatus, DDayCount, the dates and Type are kept; only the listed content
        /// fields are reset.
        /// </summary>
        public void Clear()
        {

            Content = string.Empty;
            ImagePath = string.Empty;
            // Setting null empties the byte cache, but any held bitmap stays, so the next
            // ImageByte read converts it again.
            ImageByte = null;
            ImageFullPath = string.Empty;
            Level = string.Empty;
            MissionTabIndex = 0;
            ScheduleTabIndex = 0;
            TabIndex = 0;
            ThemeIndex = 0;
            // Zeroing the second counts makes both date strings return "", while the WriteDate and
            // CompleteDate DateTime values keep whatever they held.
            WriteDateSeconds = 0;
            CompleteDateSeconds = 0;
            // Mode is reset here as well, even though it is never serialized.
            Mode = OperationMode.None;
        }

        #region Notify

        public event PropertyChangedEventHandler PropertyChanged;

        protected void Notify(string propName)
        {
            // With no subscribers the event field is null and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
        #endregion

        /// <summary>
        /// Shallow copy: the ImageHelper instance, the bitmap and the byte array are shared with
        /// the original.
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone also copies the PropertyChanged delegate, so handlers subscribed to
            // the original at clone time are called by changes on the copy too.
            return this.MemberwiseClone();
        }
    }
}
