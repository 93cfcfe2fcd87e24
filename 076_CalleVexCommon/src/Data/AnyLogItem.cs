/*
 * Holds one AnyLog entry in a form shared by every phone model. GetAnylogItem builds an instance
 * from a device IDataItem by matching property names, and the other members turn the stored values
 * into display text, database numbers or a backup file name. Book and restaurant categories
 * convert both ways, with GetBookTypeInt/GetBookCategory and
 * GetRestaurantType/GetRestaurantCategory as matching pairs of enum-to-number maps. IsChecked,
 * IsDeleted and IsDataChanged raise PropertyChanged so a bound grid can follow selection and edit
 * state. Members marked XmlIgnore and the read-only computed strings stay out of XML
 * serialization, and Clone gives a shallow copy.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Resources;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// 폰 모델에 상관없이 공통으로 사용하는 데이터 형식
    /// </summary>
    [Serializable]
    public class AnyLogItem : INotifyPropertyChanged, ICloneable
    {
        #region 애니,로그
        /// <summary>
        /// AnyLog 타입 (원티드, 원투고, 원두해)
        /// </summary>
        public Category Type { get; set; }

        /// <summary>
        /// Anylog 카테고리 이미지
        /// </summary>
        public MyDiaryImage CategoryImage { get; set; }

        /// <summary>
        /// Title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Memo
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 별점
        /// </summary>
        public int Score { get; set; }

        /// <summary>
        /// 썸네일 이미지
        /// </summary>
        public MyDiaryImage Image { get; set; }

        /// <summary>
        /// Anylog 큰 이미지
        /// </summary>
        public MyDiaryImage ThumbImage { get; set; }

        /// <summary>
        /// 썸네일 이미지 ID
        /// </summary>
        public int ThumbID { get; set; }

        /// <summary>
        /// 가격
        /// </summary>
        public string Price { get; set; }

        /// <summary>
        /// 날짜
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// 날짜 (2012년 09월 10일 형식)
        /// </summary>
        public string DateString
        {
            get
            {
                // Stays empty when Date still holds default(DateTime), which is what an item keeps
                // when no A_DATE property was read.
                string date = string.Empty;
                if (Date != null)
                {
                    if (!Date.Equals(new DateTime()))
                    {
                        // Places the localized year, month and day words after their numbers,
                        // without zero padding. For Date 2012-09-10 the text is 2012 and the year
                        // word, a space, 9 and the month word, a space, then 10 and the day word.
                        date = string.Format("{3:d}{0} {4:d}{1} {5:d}{2}",
                            CalleVex.Common.Resources.Res.SCH_MainWnd_Year, CalleVex.Common.Resources.Res.SCH_Month1,
                            CalleVex.Common.Resources.Res.CTM_Day,
                            Date.Year, Date.Month, Date.Day);
                    }
                }
                return date;
            }
        }

        /// <summary>
        /// 날짜를 숫자형으로
        /// </summary>
        public int DateValue { get; set; }

        /// <summary>
        /// 인덱스
        /// </summary>
        public int IDX { get; set; }

        /// <summary>
        /// 테마 인덱스
        /// </summary>
        public int Theme { get; set; }

        /// <summary>
        /// 생성날짜
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// 데이터 조회를 위한 날짜 정보 (yyyy-MM-dd형태의 문자열)
        /// </summary>
        public String DisplayDate
        {
            get
            {
                // Reads CreateDate, not Date, so an item whose CreateDate was never set yields
                // 0001-01-01.
                return CreateDate.ToString("yyyy-MM-dd");
            }
        }

        /// <summary>
        /// OriginalSource From Phone DB 이미지
        /// </summary>
        public byte[] OriginalSource { get; set; }

        /// <summary>
        /// DB Version
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        /// 장소
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// 시간
        /// </summary>
        public string Time { get; set; }

        /// <summary>
        /// 시간(오전 오후 9시 20분 형식)
        /// </summary>
        public string TimeString
        {
            get
            {
                // Time must hold three integers joined by '^': the AM/PM flag, the hour and the
                // minute. Fewer than three parts throws IndexOutOfRangeException, a non-numeric
                // part makes int.Parse throw, and a null Time throws NullReferenceException.
                string[] timeArray = Time.Split('^');
                int pmVal = int.Parse(timeArray[0]);
                int hour = int.Parse(timeArray[1]);
                int minute = int.Parse(timeArray[2]);

                string time;
                DateTime dateTime = new DateTime(Date.Year, Date.Month, Date.Day, hour, minute, 0);

                // A flag of 0 picks the AM word and any other value picks PM. For Time "1^9^20"
                // the result is the PM word, then 9 with the hour word and 20 with the minute
                // word; the hour is printed exactly as parsed.
                time = String.Format("{0} {3:d}{1} {4:d}{2}", pmVal == 0 ? CalleVex.Common.Resources.Res.SCH_AM : CalleVex.Common.Resources.Res.SCH_PM, CalleVex.Common.Resources.Res.MYD_Today_Hour,
                        CalleVex.Common.Resources.Res.SCH_DetailWindow_Minute, hour, minute);

                return time;
            }
        }
        #endregion

        #region Wanted

        /// <summary>
        /// 저자
        /// </summary>
        public string Author { get; set; }

        /// <summary>
        /// 출판사
        /// </summary>
        public string Publish { get; set; }

        #endregion

        #region WantToGo

        /// <summary>
        /// WantToGo에서 사용하는 전화번호
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// 원두원에서 사용하는 책 종류
        /// </summary>
        public BookCategory BookType { get; set; }

        /// <summary>
        /// 원두원에서 사용하는 레스토랑 종류
        /// </summary>
        public RestaurantCategory RestaurantType { get; set; }

        /// <summary>
        /// 원두원에서 사용하는 안간분식에서 사용하는 'Store'
        /// </summary>
        public string Store { get; set; }

        /// <summary>
        /// 원두원에서 사용하는 책 종류(int)
        /// (0: 소설, 1: 에세이, 2: 경제, 3: 자기계발, 4:인문사회,
        /// 5:예술문화, 6:여행해외, 7:취미건강, 8:어학, 9:기타)
        /// </summary>
        public int BookTypeInt
        {
            get
            {
                // Recomputed from BookType on every read, so it follows changes to BookType but
                // raises no PropertyChanged of its own.
                return GetBookTypeInt(BookType);
            }
        }

        /// <summary>
        /// 원두원에서 사용하는 음식점 종류(int)
        /// 0: 한식, 1: 양식, 2: 중식, 3: 일식, 4: 후식, 5: 기타
        /// </summary>
        public int RestaurantTypeInt
        {
            get
            {
                // Recomputed from RestaurantType on every read; Etc and any unlisted value both
                // give 5.
                return GetRestaurantType(RestaurantType);
            }
        }
        #endregion

        /// <summary>
        /// 데이터베이스에 따른 책 종류(int) (0: 소설, 1: 에세이, 2: 경제, 3: 자기계발, 4:인문사회
        /// 5:예술문화, 6:여행해외, 7:취미건강, 8:어학, 9:기타)
        /// </summary>
        /// <param name="bookType"></param>
        /// <returns></returns>
        public int GetBookTypeInt(BookCategory bookType)
        {
            // Starts at 0, so any BookCategory value without a case below comes out as 0, the same
            // number as Fiction.
            int type = 0;

            switch (bookType)
            {
                case BookCategory.Fiction:
                    type = 0;
                    break;
                case BookCategory.PoemNEssays:
                    type = 1;
                    break;
                case BookCategory.Economy:
                    type = 2;
                    break;
                case BookCategory.Self_Development:
                    type = 3;
                    break;
                case BookCategory.HumanitiesNSocialScience:
                    type = 4;
                    break;
                case BookCategory.ArtsNCulture:
                    type = 5;
                    break;
                case BookCategory.TravelNOversea:
                    type = 6;
                    break;
                case BookCategory.HobbiesNHealth:
                    type = 7;
                    break;
                case BookCategory.ForeignLauguageNLearning:
                    type = 8;
                    break;
                case BookCategory.Etc:
                    type = 9;
                    break;
            }

            return type;
        }

        /// <summary>
        /// 데이터베이스에 따른 음식점 종류
        /// 0: 한식, 1: 양식, 2: 중식, 3: 일식, 4: 후식, 5: 기타
        /// </summary>
        /// <param name="restaurantType"></param>
        /// <returns></returns>
        public int GetRestaurantType(RestaurantCategory restaurantType)
        {
            // Korea through Desert map to 0–4. The default branch sends Etc and every other value
            // to 5, and GetRestaurantCategory(5) turns that back into Etc.
            int type = 0;

            switch (restaurantType)
            {
                case RestaurantCategory.Korea:
                    type = 0;
                    break;
                case RestaurantCategory.Western:
                    type = 1;
                    break;
                case RestaurantCategory.China:
                    type = 2;
                    break;
                case RestaurantCategory.Japan:
                    type = 3;
                    break;
                case RestaurantCategory.Desert:
                    type = 4;
                    break;

                default:
                    type = 5;
                    break;
            }

            return type;
        }

        /// <summary>
        /// (DB데이터가 아님)데이터를 조작할 때 어떤 상태인지 데이터 조작을 완료했을 때 이 정보에 따라 DB에 커밋할지 결정합니다.
        /// </summary>
        [XmlIgnore]
        public OperationMode Mode
        { get; set; }

        /// <summary>
        /// Batch 파일명 (백업이나 복원시 사용됨)
        /// </summary>
        [XmlIgnore]
        public string FileName
        { get; set; }

        /// <summary>
        /// Batch 파일 전체 경로 (백업이나 복원시 사용됨)
        /// </summary>
        [XmlIgnore]
        public string FullPath
        { get; set; }

        /// <summary>
        /// 내부적으로 사용됨(데이터 변경 여부 확인)
        /// </summary>
        [XmlIgnore]
        public bool IsDataChanged
        {
            get { return _isDataChanged; }
            // Unlike IsChecked and IsDeleted, this setter raises PropertyChanged on every
            // assignment, even when the value does not change.
            set
            {
                _isDataChanged = value;
                Notify("IsDataChanged");
            }
        }

        #region 개별 삭제를 위한 속성

        /// <summary>
        /// Backing field for IsChecked. The setter below notifies only on a real change, so
        /// assigning the same value again raises nothing.
        /// </summary>
        private bool isChecked;

        /// <summary>
        /// DataGrid에서 개별 아이템 CheckBox에 연결된 프로퍼티
        /// </summary>
        [XmlIgnore]
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                if (isChecked != value)
                {
                    isChecked = value;
                    Notify("IsChecked");
                }
            }
        }

        private bool _isDataChanged;
        private bool isDeleted;

        /// <summary>
        /// 삭제 상태 정보
        /// </summary>
        [XmlIgnore]
        public bool IsDeleted
        {
            get { return isDeleted; }
            set
            {
                if (isDeleted != value)
                {
                    isDeleted = value;
                    Notify("IsDeleted");
                }
            }
        }
        #endregion

        /// <summary>
        /// DB ID (Identity)
        /// </summary>
        [XmlIgnore]
        public int ID { get; set; }

        /// <summary>
        /// 단말기-웹 동기화 상태
        /// SYNC_STATUS 0 : SYNC 된 아이템
        /// SYNC_STATUS 1 : 추가됨
        /// SYNC_STATUS 2 : 수정됨
        /// SYNC_STATUS 3 : 삭제됨
        /// </summary>
        [XmlIgnore]
        public int SyncStatus { get; set; }

        /// <summary>
        /// Memory Type
        /// 0 : Phone Memory
        /// 1 : External SD Memory
        /// </summary>
        [XmlIgnore]
        public MemoryType MemoryType { get; set; }

        /// <summary>
        /// 메모리 타입 (문자열)
        /// </summary>
        [XmlIgnore]
        public String MemoryTypeString
        {
            get
            {
                // Any MemoryType value other than External or Phone leaves the string empty.
                string memoryType = string.Empty;

                if (this.MemoryType == MemoryType.External)
                {
                    memoryType = CalleVex.Common.Resources.Res.DMI_EXTERNAL_MEMORY;
                }
                else if (this.MemoryType == MemoryType.Phone)
                {
                    memoryType = CalleVex.Common.Resources.Res.PCW_InternelMemory;
                }
                return memoryType;
            }
        }

        /// <summary>
        /// 타입 Text
        /// </summary>
        [XmlIgnore]
        public string TypeString
        {
            get
            {
                // Any Category value without a case below returns an empty string.
                string type = string.Empty;

                switch (Type)
                {
                    case Category.Book:
                        type = CalleVex.Common.Resources.Res.MYD_ANYLOG_Book;
                        break;

                    case Category.Etc:
                        type = CalleVex.Common.Resources.Res.MYD_ANYLOG_Etc;
                        break;

                    case Category.Performance:
                        type = CalleVex.Common.Resources.Res.MYD_ANYLOG_Performance;
                        break;

                    case Category.Place:
                        type = CalleVex.Common.Resources.Res.MYD_ANYLOG_Place;
                        break;

                    case Category.Restaurant:
                        type = CalleVex.Common.Resources.Res.MYD_ANYLOG_Restaurant;
                        break;

                    case Category.Wish:
                        type = CalleVex.Common.Resources.Res.MYD_ANYLOG_Wish;
                        break;
                }

                return type;
            }
        }

        /// <summary>
        /// 책종류 Text
        /// </summary>
        [XmlIgnore]
        public string BookTypeStr
        {
            get
            {
                // A BookType outside the listed cases gives an empty string here, while
                // RestaurantTypeStr falls back to the Etc text instead.
                return GetBookTypeString(BookType);
            }
        }

        /// <summary>
        /// 식당종류 Text
        /// </summary>
        [XmlIgnore]
        public string RestaurantTypeStr
        {
            get
            {
                return GetRestaurantTypeString(RestaurantType);
            }
        }

        /// <summary>
        /// BookType을 문자열로 변환합니다.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private string GetBookTypeString(BookCategory type)
        {
            string typeString = string.Empty;

            switch (type)
            {
                case BookCategory.Fiction:
                    typeString = Res.MYD_ANYLOG_Novel;
                    break;
                case BookCategory.PoemNEssays:
                    typeString = Res.MYD_ANYLOG_Essays;
                    break;
                case BookCategory.Economy:
                    typeString = Res.MYD_ANYLOG_Business;
                    break;
                case BookCategory.Self_Development:
                    typeString = Res.MYD_ANYLOG_SelfDevelopment;
                    break;
                case BookCategory.HumanitiesNSocialScience:
                    typeString = Res.MYD_ANYLOG_Humanities;
                    break;
                case BookCategory.ArtsNCulture:
                    typeString = Res.MYD_ANYLOG_Art;
                    break;
                case BookCategory.TravelNOversea:
                    typeString = Res.MYD_ANYLOG_Travel;
                    break;
                case BookCategory.HobbiesNHealth:
                    typeString = Res.MYD_ANYLOG_Hobby;
                    break;
                case BookCategory.ForeignLauguageNLearning:
                    typeString = Res.MYD_ANYLOG_ForeignLanguage;
                    break;
                case BookCategory.Etc:
                    typeString = Res.MYD_ANYLOG_Etc;
                    break;
            }

            return typeString;
        }

        /// <summary>
        /// RestaurantType을 문자열로 변환합니다.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private string GetRestaurantTypeString(RestaurantCategory type)
        {
            // The default branch gives unknown values the same Etc text as RestaurantCategory.Etc,
            // which matches the number 5 from GetRestaurantType.
            string typeString = string.Empty;

            switch (type)
            {
                case RestaurantCategory.Korea:
                    typeString = Res.MYD_ANYLOG_Korean;
                    break;
                case RestaurantCategory.Western:
                    typeString = Res.MYD_ANYLOG_WesternFood;
                    break;
                case RestaurantCategory.China:
                    typeString = Res.MYD_ANYLOG_Chinese;
                    break;
                case RestaurantCategory.Japan:
                    typeString = Res.MYD_ANYLOG_Japanese;
                    break;
                case RestaurantCategory.Desert:
                    typeString = Res.MYD_ANYLOG_Dessert;
                    break;
                default:
                    typeString = Res.MYD_ANYLOG_Etc;
                    break;
            }

            return typeString;
        }

        /// <summary>
        /// PropertyChanged 이벤트 핸들러
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 프로퍼티 값이 변경되었을 때 PropertyChanged 이벤트를 보냅니다.
        /// </summary>
        /// <param name="propName"></param>
        protected void Notify(string propName)
        {
            // Raises the event only when a handler is attached, because invoking a null event
            // delegate would throw.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Object를 복사하여 얕은 복사본을 리턴합니다.
        /// </summary>
        /// <returns></returns>
        public Object Clone()
        {
            // MemberwiseClone copies field values only. The copy shares OriginalSource and the
            // MyDiaryImage objects with this item, and its PropertyChanged starts with the same
            // handlers, so a change inside a shared image shows through both.
            return this.MemberwiseClone();
        }

        /// <summary>
        ///  Phone에서 Data를 가져와서 AnyLogItem으로 변환
        /// </summary>
        /// <param name="version"></param>
        /// <param name="dataitem"></param>
        /// <returns></returns>
        public static AnyLogItem GetAnylogItem(int version, IDataItem dataitem)
        {
            // Version 정보 저장
            AnyLogItem item = new AnyLogItem();
            // Version is set before the loop, and the properties matched below fill in the rest;
            // fields with no matching property keep their defaults.
            item.Version = version;

            // Properties are read in list order: unknown names are skipped, and when a name
            // appears twice the later value wins.
            foreach (IProperty property in dataitem.PropertyList)
            {
                // 조회된 데이터
                string sValue = (property.Value != null ? property.Value.ToString() : null);

                int intValue = 0;

                switch (property.Name)
                {
                    // ID
                    case "ID":
                        // An ID or score that is null or not an integer falls back to 0 instead of
                        // throwing.
                        item.ID = int.TryParse(sValue, out intValue) ? intValue : 0;
                        break;

                    // 타입
                    case "A_TYPE":
                        // A null type leaves Type at its default. Otherwise only the prefix is
                        // tested, so "WantToGo" followed by any suffix still becomes Place, and a
                        // value that matches no prefix also leaves Type unchanged.
                        if (sValue == null)
                        {
                            break;
                        }
                        if (sValue.StartsWith("WantToHave"))
                        {
                            item.Type = Category.Wish;
                        }
                        else if (sValue.StartsWith("WantToGo"))
                        {
                            item.Type = Category.Place;
                        }
                        else if (sValue.StartsWith("WantSomething"))
                        {
                            item.Type = Category.Etc;
                        }
                        break;

                    case "A_TITLE":
                        item.Title = sValue;
                        break;

                    case "A_MEMO":
                        item.Memo = sValue;
                        break;

                    case "A_PRICE":
                        item.Price = sValue; ;
                        break;

                    case "A_DATE":
                        if (!string.IsNullOrEmpty(sValue))
                        {
                            // DateTime.Parse throws on text it cannot read, so a malformed A_DATE
                            // stops the whole conversion. A null or empty value keeps Date at its
                            // default and DateValue at 0.
                            item.Date = DateTime.Parse(sValue);
                            // Packs the date into yyyyMMdd digits, so 2012-09-10 becomes 20120910,
                            // and these numbers sort in date order.
                            item.DateValue = int.Parse(item.Date.ToString("yyyyMMdd"));
                        }
                        break;

                    case "A_SCORE":
                        item.Score = int.TryParse(sValue, out intValue) ? intValue : 0;
                        break;

                    case "A_IMAGEFILE":
                        // The value is cast with as, so anything that is not a byte array leaves
                        // Buffer null instead of throwing. TypeCode and TypeString are fixed for
                        // every entry.
                        item.Image = new MyDiaryImage();
                        item.Image.Buffer = property.Value as byte[];
                        item.Image.TypeCode = "00";
                        item.Image.TypeString = "jpg";
                        break;

                    case "A_THUMBFILE":
                        item.ThumbImage = new MyDiaryImage();
                        // Unlike Image, ThumbImage gets a TypeString but no TypeCode.
                        item.ThumbImage.Buffer = property.Value as byte[];
                        item.ThumbImage.TypeString = "jpg";
                        break;
                }
            }

            return item;
        }

        /// <summary>
        /// 저장, 백업, 복원할 때 사용할 파일 이름
        /// </summary>
        /// <returns></returns>
        public string GetFileName()
        {
            // Joins six fields with ';' and appends .alg, using a 12-hour clock for the time part.
            // CreateDate 2012-09-10 14:05:30, Score 4, IDX 7, Theme 2 and Title Book give
            // 2012-09-10;02-05-30;4;007;2;Book.alg. Title is inserted as it stands.
            return string.Format("{0};{1};{2:d};{3:d};{4};{5}.alg",
                CreateDate.ToString("yyyy-MM-dd"),
                CreateDate.ToString("hh-mm-ss"),
                Score,
                IDX.ToString("000"),
                Theme,
                Title);
        }

        /// <summary>
        /// 숫자형 책타입을 BookCategory로 변환합니다.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public BookCategory GetBookCategory(int type)
        {
            // Starts at Etc, so numbers outside 0–9 come back as Etc. For 0–9 this is the reverse
            // of GetBookTypeInt.
            BookCategory bookType = BookCategory.Etc;

            switch (type)
            {
                case 0:
                    bookType = BookCategory.Fiction;
                    break;
                case 1:
                    bookType = BookCategory.PoemNEssays;
                    break;
                case 2:
                    bookType = BookCategory.Economy;
                    break;
                case 3:
                    bookType = BookCategory.Self_Development;
                    break;
                case 4:
                    bookType = BookCategory.HumanitiesNSocialScience;
                    break;
                case 5:
                    bookType = BookCategory.ArtsNCulture;
                    break;
                case 6:
                    bookType = BookCategory.TravelNOversea;
                    break;
                case 7:
                    bookType = BookCategory.HobbiesNHealth;
                    break;
                case 8:
                    bookType = BookCategory.ForeignLauguageNLearning;
                    break;
                case 9:
                    bookType = BookCategory.Etc;
                    break;
            }

            return bookType;
        }

        /// <summary>
        /// 숫자형 식당타입을 RestaurantCategory로 변환합니다.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public RestaurantCategory GetRestaurantCategory(int type)
        {
            // Numbers 0–4 give the named kinds and every other number gives Etc, the reverse of
            // GetRestaurantType.
            RestaurantCategory restaurantType = RestaurantCategory.Etc;

            switch (type)
            {
                case 0:
                    restaurantType = RestaurantCategory.Korea;
                    break;
                case 1:
                    restaurantType = RestaurantCategory.Western;
                    break;
                case 2:
                    restaurantType = RestaurantCategory.China;
                    break;
                case 3:
                    restaurantType = RestaurantCategory.Japan;
                    break;
                case 4:
                    restaurantType = RestaurantCategory.Desert;
                    break;
                default:
                    restaurantType = RestaurantCategory.Etc;
                    break;
            }

            return restaurantType;
        }
    }
}
