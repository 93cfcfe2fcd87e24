/*
 * Holds one diary entry for display and XML serialization: text, font and colour settings, a
 * layout kind, three image slots, and deco and sticker collections. GetDiaryItem builds an entry
 * from a property-list data item by matching each property name and converting its value. It also
 * derives Title from the first eight characters of the content and DateValue as whole seconds
 * since 1980-01-06. Clone returns a copy whose sticker and deco collections and images are cloned
 * rather than shared. GetFileName and MaxHeight compute a file name and a display height from the
 * date, title, stickers and layout kind.
 */
using System;
using System.ComponentModel;
using CalleVex.Common.Resources;
using System.Xml.Serialization;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// Members marked XmlIgnore are left out when the entry is written with XmlSerializer. Only
    /// IsDataChanged, IsChecked, IsDeleted, LayOutKind and Content raise PropertyChanged.
    /// </summary>
    [Serializable]
    public class DiaryItem : INotifyPropertyChanged, ICloneable
    {
        #region [field area]

        private bool _isDataChanged;
        private bool _isChecked;
        private bool _isDeleted;
        private string _content;
        private int _layOutKind;
        #endregion

        #region [event handler]
        /// <summary>
        /// The handler is kept in an explicit field so that Notify can invoke it; subscribers are
        /// added and removed through the PropertyChanged accessors below.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;
        #endregion

        #region [attribute area]

        [XmlIgnore]
        public OperationMode Mode { get; set; }

        [XmlIgnore]
        public string FileName { get; set; }

        [XmlIgnore]
        public string FullPath { get; set; }

        /// <summary>
        /// 데이터가 변경되는지의 여부
        /// </summary>
        [XmlIgnore]
        public bool IsDataChanged
        {
            get
            {
                return this._isDataChanged;
            }
            set
            {
                // This setter notifies on every assignment, even when the value is unchanged,
                // unlike IsChecked and IsDeleted.
                this._isDataChanged = value;
                Notify("IsDataChanged");
            }
        }

        /// <summary>
        /// 체크 유무 판단
        /// </summary>
        [XmlIgnore]
        public bool IsChecked
        {
            get
            {
                return this._isChecked;
            }
            set
            {
                // Comparing first means that assigning the current value again raises no
                // PropertyChanged event.
                if (this._isChecked != value)
                {
                    this._isChecked = value;
                    Notify("IsChecked");
                }
            }
        }

        [XmlIgnore]
        public bool IsDeleted
        {
            get
            {
                return this._isDeleted;
            }
            set
            {
                if (this._isDeleted != value)
                {
                    this._isDeleted = value;
                    Notify("IsDeleted");
                }
            }
        }

        /// <summary>
        /// ID
        /// </summary>
        [XmlIgnore]
        public int ID
        {
            get;
            set;
        }

        [XmlIgnore]
        public int SyncStatus
        {
            get;
            set;
        }

        /// <summary>
        /// 메모리 타입
        /// </summary>
        [XmlIgnore]
        public MemoryType MemoryType
        {
            get;
            set;
        }

        /// <summary>
        /// Title값
        /// </summary>
        public string Title
        {
            get;
            set;

        }

        /// <summary>
        /// 1980-01-06 기준 날짜 값(초)
        /// </summary>
        public int DateValue
        {
            // Only GetDiaryItem keeps this value in step with Date; assigning Date directly leaves
            // DateValue unchanged.
            get;
            set;
        }

        /// <summary>
        /// 날짜
        /// </summary>

        public DateTime Date
        {
            get;
            set;
        }

        #endregion

        #region [inner class area]

        public string GroupDate
        {
            get;
            set;
        }

        public string DisplayDate
        {
            get
            {
                // This uses a fixed pattern, so 5 March 2014 always shows as "2014-03-05" whatever
                // the current culture.
                return Date.ToString("yyyy-MM-dd");
            }
        }

        /// <summary>
        /// Layout타입
        /// </summary>
        public LayOutType Type
        {
            get;
            set;
        }

        /// <summary>
        /// 레이아웃 종류 LayOut_LT_RT
        /// </summary>
        public int LayOutKind
        {
            get
            {
                return this._layOutKind;
            }
            set
            {
                // Notifies on every set, so bindings that depend on the layout, such as MaxHeight
                // readers, can refresh.
                this._layOutKind = value;
                this.Notify("LayOutKind");
            }
        }

        /// <summary>
        /// 내용
        /// </summary>
        public string Content
        {
            get
            {
                return this._content;
            }
            set
            {
                // Setting Content does not re-derive Title; only GetDiaryItem takes Title from the
                // content.
                this._content = value;
                this.Notify("Content");
            }
        }

        /// <summary>
        /// 컨텐츠컬러
        /// </summary>
        public string ContentColor
        {
            get;
            set;
        }

        /// <summary>
        /// Fonttype
        /// </summary>
        public int FontType
        {
            get;
            set;
        }

        /// <summary>
        /// Font이름
        /// </summary>
        public string FontName
        {
            get;
            set;
        }

        /// <summary>
        /// 글자색
        /// </summary>
        public string ColorBuffer
        {
            get;
            set;
        }

        /// <summary>
        /// 글자크기
        /// </summary>
        public int FontSize
        {
            get;
            set;

        }

        /// <summary>
        /// 글자 크기 타입
        /// </summary>
        public FontSizeType FontSizeType
        {
            get;
            set;
        }

        /// <summary>
        /// 사진 유무
        /// </summary>
        public bool IsPhoto
        {
            get;
            set;
        }

        /// <summary>
        /// 메모 유무
        /// </summary>
        public bool IsMemo
        {
            get;
            set;
        }

        /// <summary>
        /// 사진1 이미지
        /// </summary>
        public MyDiaryImage Image1
        {
            get;
            set;
        }

        /// <summary>
        /// 사진2 이미지
        /// </summary>
        public MyDiaryImage Image2
        {
            get;
            set;
        }

        /// <summary>
        /// 사진3 이미지
        /// </summary>

        public MyDiaryImage Image3
        {
            get;
            set;
        }

        public int ThumbID
        {
            get;
            set;
        }

        public int Theme
        {
            get;
            set;
        }

        public Byte[] ThemeImageBuffer
        {
            get;
            set;
        }
        /// <summary>
        /// 데코아이템
        /// </summary>
        public DecoItems DecoItems
        {
            get;
            set;
        }

        /// <summary>
        /// 스티커 아이템
        /// </summary>
        public StickerItems StickerItems
        {
            get;
            set;
        }



        /// <summary>
        /// 저장되는 메모리 타입
        /// </summary>
        [XmlIgnore]
        public string MemoryTypeString
        {
            get
            {
                // A MemoryType other than External or Internal yields an empty string.
                string type = String.Empty;

                if (MemoryType == MemoryType.External)
                {
                    type = Res.DMI_EXTERNAL_MEMORY;
                }
                else if (MemoryType == MemoryType.Internal)
                {
                    type = Res.PCW_InternelMemory;
                }

                return type;
            }
        }

        /// <summary>
        /// 다이어리 png통쨰로 들어오는 값
        /// </summary>
        public Byte[] OriginalSource
        {
            get;
            set;
        }

        public int MaxHeight
        {
            get
            {
                // The height is recomputed on every read from the current stickers and layout
                // kind; no value is cached.
                return GetMaxHeight();
            }
        }

        #endregion

        /// <summary>
        /// 기본 생성자
        /// </summary>
        public DiaryItem()
        {
            // These objects are created up front, so GetDiaryItem can assign image buffers
            // straight into Image1 to Image3, and Clone and GetMaxHeight can enumerate the
            // collections.
            DecoItems = new DecoItems();
            StickerItems = new StickerItems();
            Image1 = new MyDiaryImage();
            Image2 = new MyDiaryImage();
            Image3 = new MyDiaryImage();
        }

        #region [PropertyChanged member]
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }
        #endregion

        #region [method area]

        protected void Notify(string propName)
        {
            // With no subscribers, the handler field is null and nothing is raised.
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// DiaryItem을 복사하여 복사된 DiaryItem을 반환
        /// </summary>
        /// <returns>Object</returns>
        public object Clone()
        {
            // MemberwiseClone copies every field shallowly. Byte arrays such as ThemeImageBuffer
            // and OriginalSource, and the event handler field, are therefore shared with the
            // original; listeners attached to the original also receive the copy's notifications.
            DiaryItem item = this.MemberwiseClone() as DiaryItem;
            // New collections filled with cloned items mean that editing the copy's stickers or
            // decos leaves the original's untouched.
            item.StickerItems = new StickerItems();
            foreach (StickerItem sItem in this.StickerItems)
            {
                item.StickerItems.Add(sItem.Clone() as StickerItem);
            }
            item.DecoItems = new DecoItems();
            foreach (DecoItem dItem in this.DecoItems)
            {
                item.DecoItems.Add(dItem.Clone() as DecoItem);
            }
            // A null image stays null in the copy, because the memberwise copy already carried the
            // null over.
            if (Image1 != null)
            {
                item.Image1 = this.Image1.Clone() as MyDiaryImage;
            }
            if (Image2 != null)
            {
                item.Image2 = this.Image2.Clone() as MyDiaryImage;
            }
            if (Image3 != null)
            {
                item.Image3 = this.Image3.Clone() as MyDiaryImage;
            }

            item.Mode = this.Mode;

            return item;
        }


        /// <summary>
        /// 파일명 받아오기
        /// </summary>
        /// <returns></returns>
        public string GetFileName()
        {
            // "HH" is the 24-hour clock, so 09:30:00 and 21:30:00 on the same day with the same
            // Title give different names. For example, 2014-03-05 21:30:00 with Title
            // "Picnic" gives "2014-03-05;21-30-00;Picnic.dry".
            return string.Format("{0};{1};{2}.dry", Date.ToString("yyyy-MM-dd"), Date.ToString("HH-mm-ss"), Title);
        }


        /// <summary>
        /// data를 DairyItem으로 변화 해주는 함수
        /// </summary>
        /// <param name="dataitem"></param>
        /// <returns>DiaryItem</returns>
        public static DiaryItem GetDiaryItem(IDataItem dataitem)
        {
            // Properties whose names are not matched are ignored. Members with no matching
            // property keep their defaults, and a name that appears twice is overwritten by its
            // later value.
            DiaryItem item = new DiaryItem();
            foreach (IProperty prop in dataitem.PropertyList)
            {
                // A null Value, such as an empty image column, gives a null string here.
                string value = prop.Value != null ? prop.Value.ToString() : null;
                switch (prop.Name)
                {
                    case "ID":
                        int iID;
                        // A non-numeric or null ID value gives 0.
                        if (int.TryParse(value, out iID))
                        {
                            item.ID = iID;
                        }
                        else
                        {
                            item.ID = 0;
                        }
                        break;

                    case "D_DATE":
                        // In this switch, continue skips to the next property in the loop. An
                        // empty date leaves Date at DateTime.MinValue and DateValue at 0.
                        if (string.IsNullOrEmpty(prop.Value.ToString())) continue;
                        // DateTime.Parse reads the string using the current culture's date format.
                        item.Date = DateTime.Parse(prop.Value.ToString());
                        DateTime bfore = new DateTime(1980, 1, 6);
                        TimeSpan _before = new TimeSpan(bfore.Ticks);
                        TimeSpan _future = new TimeSpan(item.Date.Ticks);
                        // The tick difference from 1980-01-06 is turned into seconds and truncated
                        // to int. For example, 1980-01-07 00:00:00 gives 86400, and any date
                        // before 1980-01-06 gives a negative value.
                        long _safter = _future.Ticks - _before.Ticks;
                        TimeSpan _new = new TimeSpan(_safter);
                        item.DateValue = (int)(_new.TotalSeconds);
                        break;

                    case "D_LAYOUT":
                        if (prop.Value.ToString() == null) continue;
                        // The six layout names map to 0 to 5. An unrecognised name leaves
                        // LayOutKind as it was, which is 0 unless an earlier property set it.
                        switch (prop.Value.ToString())
                        {
                            case "Layout_None":
                                item.LayOutKind = 0;
                                break;

                            case "Layout_LT_RT":
                                item.LayOutKind = 1;
                                break;

                            case "Layout_L":
                                item.LayOutKind = 2;
                                break;

                            case "Layout_T":
                                item.LayOutKind = 3;
                                break;

                            case "Layout_LT":
                                item.LayOutKind = 4;
                                break;

                            case "Layout_T_LB_RB":
                                item.LayOutKind = 5;
                                break;
                        }
                        break;
                    case "D_CONTENT":
                        item.Content = prop.Value.ToString();
                        int length = prop.Value.ToString().Length;
                        // Title is the first eight characters of the content. For example, "Went
                        // to the park" gives "Went to ", while a shorter string such as "Rain" is
                        // kept whole.
                        item.Title = length > 8 ? prop.Value.ToString().Substring(0, 8) : prop.Value.ToString().Substring(0, length);
                        break;
                    case "D_CONTENT_CB":
                        // The same colour string is stored in both ContentColor and ColorBuffer.
                        item.ContentColor = prop.Value.ToString();
                        item.ColorBuffer = prop.Value.ToString();
                        break;
                    case "D_FONTNAME":
                        item.FontName = prop.Value.ToString();
                        break;
                    case "D_FONTSIZE":
                        if (value == null) continue;
                        // "Small", "Normal" and "Big" set FontSize to 0, 1 and 2 along with the
                        // matching FontSizeType. Any other text leaves both at their defaults.
                        switch (value)
                        {
                            case "Small":
                                item.FontSize = 0;
                                item.FontSizeType = FontSizeType.SMALL;
                                break;
                            case "Normal":
                                item.FontSize = 1;
                                item.FontSizeType = FontSizeType.MIDDLE;
                                break;
                            case "Big":
                                item.FontSize = 2;
                                item.FontSizeType = FontSizeType.BIG;
                                break;
                        }
                        break;
                    case "D_IMAGEFILE1":
                        // The "as" cast gives a null buffer when the value is not a byte array.
                        // Each slot gets its own type code ("00", "01" and "02"), and all three
                        // slots are marked as jpg.
                        item.Image1.Buffer = prop.Value as byte[];
                        item.Image1.TypeCode = "00";
                        item.Image1.TypeString = "jpg";
                        break;
                    case "D_IMAGEFILE2":
                        item.Image2.Buffer = prop.Value as byte[];
                        item.Image2.TypeCode = "01";
                        item.Image2.TypeString = "jpg";
                        break;
                    case "D_IMAGEFILE3":
                        item.Image3.Buffer = prop.Value as byte[];
                        item.Image3.TypeCode = "02";
                        item.Image3.TypeString = "jpg";
                        break;
                }
            }
            return item;
        }

        /// <summary>
        /// 해당 DiaryItem의 높이 값을 가져오는 함수
        /// </summary>
        /// <returns></returns>
        private int GetMaxHeight()
        {
            // The height starts at 200 and is raised to the largest sticker CanvasTop. A
            // layout-specific amount is then added, followed by a fixed 50. For example, a sticker
            // at 350 with LayOutKind 2 gives 350 + 197 + 50 = 597. No stickers with kind 0 gives
            // 250, and kind 5 falls to the default, giving 200 + 60 + 50 = 310.
            int maxHeight = 200;

            foreach (StickerItem item in StickerItems)
            {
                if (item.CanvasTop > maxHeight)
                {
                    maxHeight = item.CanvasTop;
                }
            }

            switch (LayOutKind)
            {
                case 1:
                    maxHeight += 78;
                    break;
                case 2:
                    maxHeight += 197;
                    break;
                case 3:
                    maxHeight += 106;
                    break;
                case 4:
                    maxHeight += 135;
                    break;
                case 0:
                    break;
                default:
                    maxHeight += 60;
                    break;
            }

            return maxHeight + 50;
        }
        #endregion
    }
}
