/*
 * Holds one diary entry (text, layout, font, up to three images, theme and decoration data) and
 * builds it from a device property list. GetDiaryItem walks the property list of an IDataItem and
 * maps each known name onto fields, converting layout and font-size strings to numbers and
 * deriving Title and DateValue. Clone gives a copy whose sticker, deco and image objects are
 * separate from the source. Only LayOutKind and Content raise PropertyChanged. GetFileName turns
 * the date and title into a ".dry" name.
 */
using System;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    [Serializable]
    public class DiaryItem : INotifyPropertyChanged, ICloneable
    {
        private string _content;
        /// <summary>
        /// Starts at 0, the same value GetDiaryItem assigns for "Layout_None", so an item with no
        /// D_LAYOUT property reads as that layout.
        /// </summary>
        private int _layOutKind = 0;

        public byte[] fileByte { get; set; }

        /// <summary>
        /// XmlSerializer skips Mode, ID and MemoryType, so these three are not written or read when
        /// the item goes through XML.
        /// </summary>
        [XmlIgnore]
        public OperationMode Mode { get; set; }

        [XmlIgnore]
        public int ID { get; set; }

        [XmlIgnore]
        public MemoryType MemoryType { get; set; }

        // General

        public string Title { get; set; }
        /// <summary>
        /// Filled by GetDiaryItem as whole seconds from 1980-01-06 00:00 to Date; setting Date
        /// directly does not update it.
        /// </summary>
        public int DateValue { get; set; }
        public DateTime Date { get; set; }
        public string GroupDate { get; set; }

        public string DisplayDate
        {
            get
            {
                // A Date of 5 March 2014 shows as "2014-03-05"; the time part is dropped.
                return this.Date.ToString("yyyy-MM-dd");
            }
        }
             
        // Layout

        public int LayOutKind
        {
            get
            {
                return this._layOutKind;
            }
            set
            {
                // LayOutKind and Content are the only members that notify; changes to every other
                // property reach no listener.
                this._layOutKind = value;
                this.Notify("LayOutKind");
            }
        }


        // Content

        public string Content
        {
            get
            {
                return this._content;
            }
            set
            {
                this._content = value;
                this.Notify("Content");
            }
        }
        public string ContentColor { get; set; }
        public int FontType { get; set; }
        public string FontName { get; set; }
        public string ColorBuffer { get; set; }
        public int FontSize { get; set; }
        public FontSizeType FontSizeType { get; set; }
        public bool IsPhoto { get; set; }
        public bool IsMemo { get; set; }
        public MyDiaryImage Image1 { get; set; }
        public MyDiaryImage Image2 { get; set; }
        public MyDiaryImage Image3 { get; set; }

        // Design

        public int ThumbID { get; set; }

        public int Theme { get; set; }
        public byte[] ThemeImageBuffer { get; set; }

        public DecoItems DecoItems { get; set; }
        public StickerItems StickerItems { get; set; }

        public byte[] OriginalSource { get; set; }

        /// <summary>
        /// Empties the deco and sticker collections when the object is finalized; it relies on both
        /// still being non-null.
        /// </summary>
        ~DiaryItem()
        {
            this.DecoItems.Clear();
            this.StickerItems.Clear();
        }
        
        /// <summary>
        /// All five objects are created here so GetDiaryItem can assign into Image1 to Image3
        /// without null checks, and Clone can iterate the two collections.
        /// </summary>
        public DiaryItem()
        {
            this.DecoItems = new DecoItems();
            this.StickerItems = new StickerItems();
            this.Image1 = new MyDiaryImage();
            this.Image2 = new MyDiaryImage();
            this.Image3 = new MyDiaryImage();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void Notify(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        public object Clone()
        {
            // MemberwiseClone copies references, so fileByte, ThemeImageBuffer and OriginalSource
            // arrays stay shared with the source; only the members replaced below get their own
            // instances.
            DiaryItem newData = this.MemberwiseClone() as DiaryItem;

            newData.StickerItems = new StickerItems();
            foreach (StickerItem item in this.StickerItems)
            {
                newData.StickerItems.Add(item.Clone() as StickerItem);
            }

            newData.DecoItems = new DecoItems();
            foreach (DecoItem item in this.DecoItems)
            {
                newData.DecoItems.Add(item.Clone() as DecoItem);
            }

            if (Image1 != null)
                newData.Image1 = Image1.Clone() as MyDiaryImage;
            if (Image2 != null)
                newData.Image2 = Image2.Clone() as MyDiaryImage;
            if (Image3 != null)
                newData.Image3 = Image3.Clone() as MyDiaryImage;

            newData.Mode = this.Mode;

            return newData;
        }

        public string GetFileName()
        {
            // Strips characters that Windows rejects in file names, including '"', "\t", "\r" and
            // "\n".
            string strTitle = this.Title.Replace(@"\", "").Replace(":", "").Replace("/", "").Replace("*", "").Replace("?", "").Replace("<", "").Replace(">", "").Replace("|", "").Replace("\n", "").Replace("\r", "").Replace("\t", "").Replace("\"", "");
            // Date 2014-03-05 14:30:15 with Title "a/b:c" gives "2014-03-05;02-30-15;abc.dry",
            // since "hh" is the 12-hour hour. Title must be non-null or Replace throws.
            string fileNameTemp = string.Format("{0};{1};{2}.dry", this.Date.ToString(@"yyyy-MM-dd"), this.Date.ToString(@"hh-mm-ss"), strTitle);
            
            return fileNameTemp;
        }

        /// <summary>
        /// Unknown property names are ignored, and a name seen twice leaves the last value. Title
        /// is set only when D_CONTENT is present.
        /// </summary>
        public static DiaryItem GetDiaryItem(Interface.DeviceDataService.IDataItem dataitem)
        {
            DiaryItem newItem = new DiaryItem();

            #region "Set Property"

            int idx;
            string strvalue;
            foreach (Interface.DeviceDataService.IProperty item in dataitem.PropertyList)
            {
                // strvalue is null when Value is null; only the ID and D_FONTSIZE branches use it,
                // and the other branches call Value.ToString() directly.
                strvalue = item.Value != null ? item.Value.ToString() : null;
                switch (item.Name)
                {
                    case "ID":
                        // A null or non-numeric ID becomes 0 rather than failing.
                        if (int.TryParse(strvalue, out idx))
                            newItem.ID = idx;
                        else
                            newItem.ID = 0;
                        break;
                    case "D_DATE":
                        // An empty date skips to the next property, leaving Date and DateValue at
                        // their defaults.
                        if (string.IsNullOrEmpty(item.Value.ToString()) == true)
                            continue;

                        // DateTime.Parse throws a FormatException on text it cannot read, which
                        // ends the whole conversion.
                        newItem.Date = DateTime.Parse(item.Value.ToString());
                        DateTime startTime = new DateTime(1980, 1, 6);
                        TimeSpan startTicks = new TimeSpan(startTime.Ticks);
                        TimeSpan nowTicks = new TimeSpan(newItem.Date.Ticks);
                        // Subtracting tick counts gives the interval since the start date; for
                        // Date 1980-01-07 00:00 the interval is one day, so DateValue is 86400.
                        long retval = nowTicks.Ticks - startTicks.Ticks;
                        TimeSpan resultvalue = new TimeSpan(retval);
                        double value = resultvalue.TotalSeconds;
                        newItem.DateValue = (int)value;
                        break;
                    case "D_LAYOUT":
                        // A layout string not listed here leaves LayOutKind at its current value.
                        switch (item.Value.ToString())
                        {
                            case "Layout_None":
                                newItem.LayOutKind = 0;
                                break;
                            case "Layout_LT_RT":
                                newItem.LayOutKind = 1;
                                break;
                            case "Layout_L":
                                newItem.LayOutKind = 2;
                                break;
                            case "Layout_T":
                                newItem.LayOutKind = 3;
                                break;
                            case "Layout_LT":
                                newItem.LayOutKind = 4;
                                break;
                            case "Layout_T_LB_RB":
                                newItem.LayOutKind = 5;
                                break;
                        }
                        break;
                    case "D_CONTENT":
                        newItem.Content = item.Value.ToString();
                        int length = item.Value.ToString().Length;
                        // The title is the first eight characters of the content: "Hello world"
                        // becomes "Hello wo", and content of eight characters or fewer is used
                        // whole.
                        newItem.Title = length > 8 ? item.Value.ToString().Substring(0, 8) : item.Value.ToString().Substring(0, length); ;
                        break;
                    case "D_CONTENT_CB":
                        newItem.ContentColor = item.Value.ToString();
                        // The same colour string goes into both ContentColor and ColorBuffer.
                        newItem.ColorBuffer = item.Value.ToString();
                        break;
                    case "D_FONTNAME":
                        newItem.FontName = item.Value.ToString();
                        break;
                    case "D_FONTSIZE":
                        // Only "Small", "Normal" and "Big" are matched, to 0, 1 and 2; any other
                        // value leaves FontSize at 0 and FontSizeType at its default.
                        switch (strvalue)
                        {
                            case "Small":
                                newItem.FontSize = 0;
                                newItem.FontSizeType = FontSizeType.SMALL;
                                break;
                            case "Normal":
                                newItem.FontSize = 1;
                                newItem.FontSizeType = FontSizeType.MIDDLE;
                                break;
                            case "Big":
                                newItem.FontSize = 2;
                                newItem.FontSizeType = FontSizeType.BIG;
                                break;
                        }
                        break;
                    case "D_IMAGEFILE1":
                        // The "as" cast leaves Buffer null when the value is not a byte array. The
                        // type code for slots 1 to 3 is "00", "01" and "02".
                        newItem.Image1.Buffer = item.Value as byte[];
                        newItem.Image1.TypeCode = "00";
                        newItem.Image1.TypeString = "jpg";
                        break;
                    case "D_IMAGEFILE2":
                        newItem.Image2.Buffer = item.Value as byte[];
                        newItem.Image2.TypeCode = "01";
                        newItem.Image2.TypeString = "jpg";
                        break;
                    case "D_IMAGEFILE3":
                        newItem.Image3.Buffer = item.Value as byte[];
                        newItem.Image3.TypeCode = "02";
                        newItem.Image3.TypeString = "jpg";
                        break;
                }
            }

            #endregion

            return newItem;
        }

    }
}
