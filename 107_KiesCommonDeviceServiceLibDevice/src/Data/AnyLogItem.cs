/*
 * Holds one log entry for a wish, place, book or restaurant, and turns it to and from other forms.
 * GetAnylogItem builds an entry from the named properties of an IDataItem. It parses the ID, score
 * and date, and wraps image bytes in MyDiaryImage objects. GetFileName and GetFileName_RemoveIDX
 * build a semicolon-separated .alg file name from CreateDate, Score, IDX, Theme and a cleaned,
 * byte-limited Title. The paired category methods turn BookCategory and RestaurantCategory into
 * the small integers kept in files and back again, so each pair has to change together.
 */
using System;
using System.Text;
using System.Data;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Locale.Resources;
using System.Xml.Serialization;
using System.ComponentModel;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    /// <summary>
    /// Log entry for wish, place, book or restaurant categories; the book and restaurant codes are
    /// used as numbers in files.
    /// </summary>
    [Serializable]
    public class AnyLogItem : INotifyPropertyChanged, ICloneable
    {
        public byte[] fileByte { get; set; }

        public Category Type { get; set; }

        public MyDiaryImage CategoryImage { get; set; }

        public string Title { get; set; }

        public string Memo { get; set; }

        public int Score { get; set; }

        public MyDiaryImage Image { get; set; }

        public MyDiaryImage ThumbImage { get; set; }

        public int ThumbID { get; set; }

        public string Price { get; set; }

        public DateTime Date { get; set; }

        /// <summary>
        /// Empty when Date is unset; otherwise Date is formatted with the localized resource
        /// pattern.
        /// </summary>
        public string DateString
        {
            get
            {
                string strDate = string.Empty;
                if (!Date.Equals(default(DateTime)))
                {
                    strDate = string.Format(Res.MSG_DiaryDateFormat, Date.Year, Date.Month, Date.Day);
                }
                return strDate;
            }
        }

        /// <summary>
        /// Filled only by GetAnylogItem, as the yyyyMMdd number of Date.
        /// </summary>
        public int DateValue { get; set; }

        /// <summary>
        /// GetFileName writes this as at least three digits, e.g. 7 becomes "007"; a value over
        /// 999, such as 1234, prints in full.
        /// </summary>
        public int IDX { get; set; }

        /// <summary>
        /// Written into both file names as a plain number.
        /// </summary>
        public int Theme { get; set; }

        public DateTime CreateDate { get; set; }

        /// <summary>
        /// Unlike DateString, this has no unset check, so a CreateDate that was never assigned
        /// gives "0001-01-01".
        /// </summary>
        public string DisplayDate
        {
            get
            {
                return this.CreateDate.ToString("yyyy-MM-dd");
            }
        }

        public byte[] OriginalSource { get; set; }

        public int Version { get; set; }

        public string Location { get; set; }

        public string Time { get; set; }

        public string Author { get; set; }

        public string Publish { get; set; }

        public string Phone { get; set; }

        public BookCategory BookType { get; set; }

        public RestaurantCategory RestaurantType { get; set; }

        public string Store { get; set; }


        /// <summary>
        /// Computed from BookType on every read, e.g. BookCategory.Economy gives 2.
        /// </summary>
        public int BookTypeInt
        {
            get
            {
                return GetBookTypeInt(BookType);
            }
        }

        /// <summary>
        /// The codes 0 to 9 must stay the inverse of GetBookCategory; an unlisted value gives 0.
        /// </summary>
        public int GetBookTypeInt(BookCategory bookType)
        {
            // Fiction also has code 0, so an unlisted value read back through GetBookCategory
            // becomes Fiction, not Etc.
            int iType = 0;
            switch (bookType)
            {
                case BookCategory.Fiction:
                    iType = 0;
                    break;
                case BookCategory.PoemNEssays:
                    iType = 1;
                    break;
                case BookCategory.Economy:
                    iType = 2;
                    break;
                case BookCategory.Self_Development:
                    iType = 3;
                    break;
                case BookCategory.HumanitiesNSocialScience:
                    iType = 4;
                    break;
                case BookCategory.ArtsNCulture:
                    iType = 5;
                    break;
                case BookCategory.TravelNOversea:
                    iType = 6;
                    break;
                case BookCategory.HobbiesNHealth:
                    iType = 7;
                    break;
                case BookCategory.ForeignLauguageNLearning:
                    iType = 8;
                    break;
                case BookCategory.Etc:
                    iType = 9;
                    break;
            }
            return iType;
        }

        /// <summary>
        /// Computed from RestaurantType on every read, e.g. RestaurantCategory.Japan gives 3.
        /// </summary>
        public int RestaurantTypeInt
        {
            get
            {
                return GetRestaurantType(RestaurantType);
            }
        }

        /// <summary>
        /// Any category not in the list, including Etc, gives 5, matching the default in
        /// GetRestaurantCategory.
        /// </summary>
        public int GetRestaurantType(RestaurantCategory restaurantType)
        {
            // Every branch, default included, assigns iType, so this 0 is never returned.
            int iType = 0;
            switch (restaurantType)
            {
                case RestaurantCategory.Korea:
                    iType = 0;
                    break;
                case RestaurantCategory.Western:
                    iType = 1;
                    break;
                case RestaurantCategory.China:
                    iType = 2;
                    break;
                case RestaurantCategory.Japan:
                    iType = 3;
                    break;
                case RestaurantCategory.Desert:
                    iType = 4;
                    break;
                default:
                    iType = 5;
                    break;
            }
            return iType;
        }

        /// <summary>
        /// XmlSerializer skips Mode, ID and MemoryType. An entry written to XML and read back has
        /// them at their defaults, even though GetAnylogItem fills ID.
        /// </summary>
        [XmlIgnore]
        public OperationMode Mode { get; set; }

        [XmlIgnore]
        public int ID { get; set; }

        [XmlIgnore]
        public MemoryType MemoryType { get; set; }

        public AnyLogItem()
        {
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name when at least one handler is attached; with
        /// none attached the call does nothing.
        /// </summary>
        protected void Notify(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Shallow copy: images, buffers and OriginalSource are shared with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion

        /// <summary>
        /// Matches properties by exact name. Unknown names are ignored, and a name given twice
        /// keeps its last value. Version comes from the argument, not from the property list.
        /// </summary>
        public static AnyLogItem GetAnylogItem(int version, Interface.DeviceDataService.IDataItem dataitem)
        {
            // Starts from a blank entry, so any field not named in the list keeps its type
            // default, e.g. Date stays at default(DateTime).
            AnyLogItem newItem = new AnyLogItem();

            #region "Set Property"

            int idx;
            string strvalue;
            newItem.Version = version;
            foreach (Interface.DeviceDataService.IProperty item in dataitem.PropertyList)
            {
                // A null Value stays null rather than becoming an empty string, so the string
                // cases below can store null.
                strvalue = item.Value != null ? item.Value.ToString() : null;
                switch (item.Name)
                {
                    case "ID":
                        // Text that is not an integer, null included, gives ID 0 instead of
                        // throwing.
                        if (int.TryParse(strvalue, out idx))
                            newItem.ID = idx;
                        else
                            newItem.ID = 0;
                        break;
                    case "A_TYPE":
                        // The value is matched by prefix; an unmatched type keeps the default
                        // Category.
                        if (strvalue == null)
                            break;
                        if (strvalue.StartsWith("WantToHave"))
                            newItem.Type = Category.Wish;
                        else if (strvalue.StartsWith("WantToGo"))
                            newItem.Type = Category.Place;
                        else if (strvalue.StartsWith("WantSomething"))
                            newItem.Type = Category.Etc;
                        break;
                    case "A_TITLE":
                        newItem.Title = strvalue;
                        break;
                    case "A_MEMO":
                        newItem.Memo = strvalue;
                        break;
                    case "A_PRICE":
                        newItem.Price = strvalue;
                        break;
                    case "A_DATE":
                        // continue moves straight to the next property, so Date and DateValue keep
                        // whatever they held before.
                        if (string.IsNullOrEmpty(strvalue) == true)
                            continue;

                        // DateTime.Parse reads the text with the current culture and throws
                        // FormatException on text it cannot read, which ends the whole build.
                        newItem.Date = DateTime.Parse(strvalue);
                        // Date as a yyyyMMdd number, e.g. 2015-03-07 gives 20150307; unlike
                        // DiaryItem, this is not seconds.
                        newItem.DateValue = int.Parse(newItem.Date.ToString("yyyyMMdd"));
                        break;
                    case "A_SCORE":
                        // A non-numeric or missing score becomes 0.
                        if (int.TryParse(strvalue, out idx))
                            newItem.Score = idx;
                        else
                            newItem.Score = 0;
                        break;
                    case "A_IMAGEFILE":
                        newItem.Image = new MyDiaryImage();
                        // The as cast gives a null Buffer when the value is not a byte array, but
                        // the image object is still created and typed as jpg.
                        newItem.Image.Buffer = item.Value as byte[];
                        newItem.Image.TypeCode = "00";
                        newItem.Image.TypeString = "jpg";
                        break;
                    case "A_THUMBFILE":
                        newItem.ThumbImage = new MyDiaryImage();
                        newItem.ThumbImage.Buffer = item.Value as byte[];
                        // The thumbnail gets no TypeCode, unlike Image.
                        newItem.ThumbImage.TypeString = "jpg";
                        break;
                }
            }
            #endregion

            return newItem;
        }

        /// <summary>
        /// Same as GetFileName but without the three-digit IDX field.
        /// </summary>
        public string GetFileName_RemoveIDX()
        {
            string hour, title;
            hour = CreateDate.Hour.ToString();
            // Pads the 24-hour hour to two digits, e.g. 9 becomes "09".
            if (hour.Length < 2)
            {
                hour = "0" + hour;
            }

            // The same characters are stripped again from MakeString's result, so the title part
            // never holds a slash, wildcard, angle bracket, pipe or colon. A null Title throws
            // inside MakeString first.
            title = MakeString(this.Title, 16).Replace("\\", "").Replace("/", "").Replace("*", "").Replace("?", "").Replace("<", "").Replace(">", "").Replace("|", "").Replace(":", "").Replace('\n', ' ');

            // e.g. CreateDate 2015-03-07 09:05:09, Score 3, Theme 2 and Title "Trip" give
            // "2015-03-07;09-05-09;3;2;Trip.alg".
            string fileNameTemp = string.Format("{0};{1};{2:d};{3};{4}.alg", CreateDate.ToString("yyyy-MM-dd"), hour + "-" + CreateDate.ToString("mm-ss"), Score, Theme, title);

            return fileNameTemp;
        }
        public string GetFileName()
        {
            string hour, title;
            hour = CreateDate.Hour.ToString();
            // Same two-digit hour padding as GetFileName_RemoveIDX, so both names start with the
            // same date and time fields.
            if (hour.Length < 2)
            {
                hour = "0" + hour;
            }
            title = MakeString(this.Title, 16).Replace("\\", "").Replace("/", "").Replace("*", "").Replace("?", "").Replace("<", "").Replace(">", "").Replace("|", "").Replace(":", "").Replace('\n', ' ');
            // e.g. "2015-03-07;09-05-09;3;007;2;Title.alg"; IDX is padded to three digits.
            string fileNameTemp = string.Format("{0};{1};{2:d};{3:d};{4};{5}.alg", CreateDate.ToString("yyyy-MM-dd"), hour + "-" + CreateDate.ToString("mm-ss"), Score, IDX.ToString("000"), Theme, title);
            
            return fileNameTemp;
        }

        /// <summary>
        /// Cuts to `length` bytes in the system ANSI code page and keeps length-1 bytes when it is
        /// too long, e.g. 16 keeps 15 bytes. Cutting in the middle of a multi-byte character can
        /// leave a broken last character. It throws on a null title.
        /// </summary>
        private string MakeString(string temp, int length)
        {
            // Besides the characters barred from file names, double quotes are dropped, and
            // carriage returns and tabs become spaces, so the result stays on one line.
            string strTemp = temp.Replace("\\", "").Replace("/", "").Replace("*", "").Replace("?", "").Replace("<", "").Replace(">", "").Replace("|", "").Replace(":", "").Replace('\n', ' ').Replace('\r', ' ').Replace('\t', ' ').Replace("\"", "");

            // Byte counts depend on the machine's code page, so the same title can be cut at
            // different places on different systems. A 10-letter ASCII title is 10 bytes and is
            // kept whole.
            byte[] b = System.Text.Encoding.Default.GetBytes(strTemp); 
            string str = string.Empty;
            // Exactly length bytes is not too long: with 16, a 16-byte title is kept whole and a
            // 17-byte one drops to 15 bytes.
            if (b.Length > length)
                str = System.Text.Encoding.Default.GetString(b, 0, length - 1);
            else
                str = System.Text.Encoding.Default.GetString(b);

            return str;
        }

        /// <summary>
        /// Numbers outside 0 to 9 give Etc.
        /// </summary>
        public BookCategory GetBookCategory(int type)
        {
            BookCategory category = BookCategory.Etc;
            switch (type)
            {
                case 0:
                    category = BookCategory.Fiction;
                    break;
                case 1:
                    category = BookCategory.PoemNEssays;
                    break;
                case 2:
                    category = BookCategory.Economy;
                    break;
                case 3:
                    category = BookCategory.Self_Development;
                    break;
                case 4:
                    category = BookCategory.HumanitiesNSocialScience;
                    break;
                case 5:
                    category = BookCategory.ArtsNCulture;
                    break;
                case 6:
                    category = BookCategory.TravelNOversea;
                    break;
                case 7:
                    category = BookCategory.HobbiesNHealth;
                    break;
                case 8:
                    category = BookCategory.ForeignLauguageNLearning;
                    break;
                case 9:
                    category = BookCategory.Etc;
                    break;
            }

            return category;
        }

        /// <summary>
        /// Inverse of GetRestaurantType: 0 to 4 give the named kinds, and 5 or any other number
        /// gives Etc, so Etc round-trips through 5.
        /// </summary>
        public RestaurantCategory GetRestaurantCategory(int type)
        {
            RestaurantCategory category = RestaurantCategory.Etc;
            switch (type)
            {
                case 0:
                    category = RestaurantCategory.Korea;
                    break;
                case 1:
                    category = RestaurantCategory.Western;
                    break;
                case 2:
                    category = RestaurantCategory.China;
                    break;
                case 3:
                    category = RestaurantCategory.Japan;
                    break;
                case 4:
                    category = RestaurantCategory.Desert;
                    break;
                default:
                    category = RestaurantCategory.Etc;
                    break;
            }

            return category;
        }
    }
}
