/*
 * Holds one mission entry for data binding. Most setters write a backing field and raise
 * PropertyChanged, but several (the tab indexes, SyncStatus, ID and WriteDateSeconds among them)
 * raise nothing. The image is cached two ways, as a byte array and as a BitmapImage; the bytes are
 * built lazily from the bitmap, the bitmap from the bytes or from ImageFullPath, and assigning
 * either clears the other. Dates exist both as DateTime values and as seconds counted from
 * 1980-01-06, and the date strings and DateDiff read only the seconds. Clear resets content and
 * editing fields for backup or restore, and Clone returns a shallow copy.
 */
using System;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using System.Xml.Serialization;

namespace CalleVex.Common.Data
{
    [Serializable]
    public class Mission : INotifyPropertyChanged, ICloneable
    {
        private bool _isChecked;
        private bool _isDataChanged;
        private bool isDeleted;
        /// <summary>
        /// Starts at -1 and keeps that value until the constructor or the ID setter assigns one.
        /// </summary>
        private int _id = -1;
        private string _title;
        private int _syncStatus = 0;
        private int _tabIndex = 0;
        private int _scheduleTabIndex = 0;
        private int _missionTabIndex = 0;
        /// <summary>
        /// Starts at -1, below the 0–4 range given for MissionIndex, until assigned; the
        /// eight-argument constructor does not set it.
        /// </summary>
        private int _missionIndex = -1;
        private int _themeIndex = 0;
        private string _content = string.Empty;
        private string _imagePath;
        private string _level;
        /// <summary>
        /// CompleteDateSeconds and CompleteDate use separate fields and neither setter updates the
        /// other, so both must be set to keep them in step.
        /// </summary>
        private double _completeDateSeconds = 0;
        private DateTime _completeDate;
        private double _writeDateSeconds = 0;
        private DateTime _writeDate;
        private int _ddayCount;
        private int _dbListIndex;
        private int _type;

        /// <summary>
        /// Bitmap and byte forms of the same image. Whichever one is read while null is rebuilt
        /// from the other, and assigning one sets the other to null so the two cannot disagree.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapImage _imageBitmap;
        private ImageHelper imageHelper = new ImageHelper();
        private byte[] _imageByte;

        #region 속성
        /// <summary>
        /// 제목
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                Notify("Title");
            }
        }

        /// <summary>
        /// Sync Status
        /// </summary>
        public int SyncStatus
        {
            get
            {
                return _syncStatus;
            }
            set
            {
                // No PropertyChanged is raised here, nor by the tab and theme index setters below,
                // so bound views see these values only when they read them again.
                _syncStatus = value;
            }
        }

        /// <summary>
        /// TabIndex
        /// </summary>
        public int TabIndex
        {
            get
            {
                return _tabIndex;
            }
            set
            {
                _tabIndex = value;
            }
        }

        /// <summary>
        /// 스케줄에서 선택된 상단 탭 인덱스
        /// 복원시 스케줄, 미니디어리 구분하기 위해 사용
        /// </summary>
        public int ScheduleTabIndex
        {
            get
            {
                return _scheduleTabIndex;
            }
            set
            {
                _scheduleTabIndex = value;
            }
        }

        /// <summary>
        /// 미션에서 선택된 상단 탭 인덱스
        /// 복원시 스케줄, 미니디어리 구분하기 위해 사용
        /// </summary>
        public int MissionTabIndex
        {
            get
            {
                return _missionTabIndex;
            }
            set
            {
                _missionTabIndex = value;
            }
        }

        /// <summary>
        /// 미션 인덱스 0~4
        /// </summary>
        public int MissionIndex
        {
            get
            {
                return _missionIndex;
            }
            set
            {
                _missionIndex = value;
            }
        }

        /// <summary>
        /// 테마 인덱스 0~5
        /// </summary>
        public int ThemeIndex
        {
            get
            {
                return _themeIndex;
            }
            set
            {
                _themeIndex = value;
            }
        }

        /// <summary>
        /// 내용
        /// </summary>
        public string Content
        {
            get
            {
                return _content;
            }
            set
            {
                _content = value;
                Notify("Content");
            }
        }

        /// <summary>
        /// 완성도
        /// </summary>
        public string Level
        {
            get
            {
                return _level;
            }
            set
            {
                _level = value;
                Notify("Level");
            }
        }

        /// <summary>
        /// DB Version
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        /// 이미지 상대경로
        /// </summary>
        public string ImagePath
        {
            get
            {
                return _imagePath;
            }
            set
            {
                _imagePath = value;
                Notify("ImagePath");
            }
        }

        /// <summary>
        /// 이미지 파일 전체 경로
        /// </summary>
        public string ImageFullPath { get; set; }

        /// <summary>
        /// 이미지 바이트 배열
        /// </summary>
        public byte[] ImageByte
        {
            get
            {
                // Made lazily from the bitmap and then cached; assigning a new bitmap clears
                // this cached array.
                if (_imageByte == null)
                {
                    if (_imageBitmap != null)
                    {
                        _imageByte = ImageHelper.BitmapImageToByte(_imageBitmap);
                    }
                }

                return _imageByte;
            }
            set
            {
                _imageByte = value;
                // Raises "ImageBitmap" and clears the bitmap cache so it is rebuilt from the
                // new bytes.
                _imageBitmap = null;
                Notify("ImageBitmap");
            }
        }

        /// <summary>
        /// 완료일 (1980-01-06 기준 초)
        /// </summary>
        public double CompleteDateSeconds
        {
            get
            {
                return _completeDateSeconds;
            }
            set
            {
                _completeDateSeconds = value;
                // The notification is raised under the name CompleteDate, so a binding on
                // CompleteDateSeconds or CompleteDateString gets no event named for itself from
                // this setter.
                Notify("CompleteDate");
            }
        }

        /// <summary>
        /// 완료일
        /// </summary>
        public DateTime CompleteDate
        {
            get
            {
                return _completeDate;
            }
            set
            {
                _completeDate = value;
                Notify("CompleteDate");
            }
        }

        /// <summary>
        /// 완료일 문자열 yyyy-MM-dd
        /// </summary>
        public string CompleteDateString
        {
            get
            {
                // Zero or negative seconds give an empty string. Otherwise the seconds are added
                // to 1980-01-06, so 86400 gives 1980-01-07.
                if (_completeDateSeconds > 0.0)
                {
                    System.DateTime stdTime = new System.DateTime(1980, 1, 6);
                    return stdTime.AddSeconds(System.Convert.ToDouble(_completeDateSeconds)).ToString("yyyy-MM-dd");
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// 작성날짜
        /// </summary>
        public DateTime WriteDate
        {
            get
            {
                return _writeDate;
            }
            set
            {
                _writeDate = value;
                Notify("WriteDate");
            }
        }

        /// <summary>
        /// 작성날짜 (1980-01-06 기준 초)
        /// </summary>
        public double WriteDateSeconds
        {
            get
            {
                return _writeDateSeconds;
            }
            set
            {
                // Raises no notification, so a bound WriteDateString is not refreshed when this
                // value changes.
                _writeDateSeconds = value;
            }
        }

        /// <summary>
        /// 작성날짜 문자열 yyyy-MM-dd
        /// </summary>
        public string WriteDateString
        {
            get
            {
                // Follows the same rule as CompleteDateString: zero or less gives an empty string,
                // and 172800 seconds gives 1980-01-08.
                if (_writeDateSeconds > 0.0)
                {
                    System.DateTime stdTime = new System.DateTime(1980, 1, 6);
                    return stdTime.AddSeconds(System.Convert.ToDouble(_writeDateSeconds)).ToString("yyyy-MM-dd");
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// DDay Count
        /// </summary>
        public int DDayCount
        {
            get
            {
                return _ddayCount;
            }

            set
            {
                _ddayCount = value;
                Notify("DDayCount");
            }
        }

        /// <summary>
        /// DB리스트에서 선택된 아이템의 인덱스
        /// </summary>
        public int DBIndex
        {
            get
            {
                return _dbListIndex;
            }

            set
            {
                _dbListIndex = value;
                Notify("DBIndex");
            }
        }

        /// <summary>
        /// 기본 미니 다이어리(0) 그외(1)
        /// </summary>
        public int Type
        {
            get
            {
                return _type;
            }

            set
            {
                _type = value;
                Notify("Type");
            }
        }
        #endregion

        # region 전체 선택 혹은 개별 삭제를 위한 속성
        /// <summary>
        /// 체크 상태
        /// </summary>
        [XmlIgnore]
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                _isChecked = value;
                Notify("IsChecked");
            }
        }

        /// <summary>
        /// 내부적으로 사용됨(데이터 변경 여부 확인)
        /// </summary>
        [XmlIgnore]
        public bool IsDataChanged
        {
            get { return _isDataChanged; }
            set
            {
                _isDataChanged = value;
                Notify("IsDataChanged");
            }
        }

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
        # endregion

        /// <summary>
        /// DB ID (Identity)
        /// </summary>
        [XmlIgnore]
        public int ID
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// ImageFullPath, ImageSource가 설정되어 있으면
        /// 그것을 뿌리고 없으면 ImgeByte정보로 보여준다.
        /// </summary>
        [XmlIgnore]
        public System.Windows.Media.Imaging.BitmapImage ImageBitmap
        {
            get
            {
                if (_imageBitmap == null)
                {
                    // The byte array takes priority over the file path; the path is loaded only
                    // when no bytes are cached. The result is kept until ImageBitmap or ImageByte
                    // is assigned again.
                    if (_imageByte != null)
                    {
                        _imageBitmap = ImageHelper.ByteToBitmapImage(_imageByte);
                    }
                    else if (!string.IsNullOrEmpty(ImageFullPath))
                    {
                        _imageBitmap = ImageHelper.LoadImage(ImageFullPath);
                    }
                }
                return _imageBitmap;
            }

            set
            {
                _imageBitmap = value;
                // Drops the byte cache so that ImageByte is rebuilt from the new bitmap the next
                // time it is read.
                _imageByte = null;
                Notify("ImageBitmap");
            }
        }

        /// <summary>
        /// (DB데이터가 아님)데이터를 조작할 때 어떤 상태인지 데이터 조작을 완료했을 때 이 정보에 따라 DB에 커밋할지 결정합니다.
        /// </summary>
        [XmlIgnore]
        public OperationMode Mode
        { get; set; }

        /// <summary>
        /// D-Day 계수
        /// </summary>
        [XmlIgnore]
        public string DateDiff
        {
            get
            {
                string dateDiff = string.Empty;
                // The completion moment is 1980-01-06 plus the stored seconds. With no seconds set
                // it is 1980-01-06 itself, so the count is a large positive number of days.
                System.DateTime completeDate = new System.DateTime(1980, 1, 6);
                completeDate = completeDate.AddSeconds(System.Convert.ToDouble(_completeDateSeconds));
                System.DateTime thisDate = DateTime.Now;

                System.TimeSpan nowSpan = new System.TimeSpan(thisDate.Ticks);
                System.TimeSpan completeSpan = new System.TimeSpan(completeDate.Ticks);

                System.TimeSpan diffSpan = completeSpan - nowSpan;

                // Convert.ToInt32 rounds TotalDays to the nearest whole number (ties to even), and
                // the sign is then flipped. A date 3.4 days ahead gives -3, and one 2 days past
                // gives 2.
                int diffDays = System.Convert.ToInt32(diffSpan.TotalDays) * -1;

                if (diffDays == 0)
                {
                    dateDiff = "DDay";
                }
                else
                {
                    // Positive counts get an explicit plus sign and negative ones keep their
                    // minus, giving D+2 for a passed date and D-3 for a coming one.
                    dateDiff = string.Format("D{0}{1:d}", diffDays > 0 ? "+" : "", diffDays);
                }
                return dateDiff;
            }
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
            // Raises the event only when a handler is attached, because invoking a null delegate
            // would throw.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// 생성자
        /// </summary>
        public Mission()
        {
        }

        /// <summary>
        /// Writes the backing fields directly, so no PropertyChanged is raised. MissionIndex stays
        /// -1, and the dates, level and image stay at their defaults.
        /// </summary>
        public Mission(int id, string title, int syncStatus, int tabIndex, int scheduleTabIndex, int missionTabIndex, int themeIndex, string content)
        {
            _id = id;
            _title = title;
            _syncStatus = syncStatus;
            _tabIndex = tabIndex;
            _scheduleTabIndex = scheduleTabIndex;
            _missionTabIndex = missionTabIndex;
            _themeIndex = themeIndex;
            _content = content;
        }

        /// <summary>
        /// 백업데이터또는 복원할 데이터 정보 제거
        /// </summary>
        public void Clear()
        {
            // IsDeleted notifies only if it was true before, while IsChecked and the other
            // notifying setters used here raise PropertyChanged on every call.
            IsDeleted = false;
            IsChecked = false;
            Content = string.Empty;

            ImagePath = string.Empty;
            // Setting ImageByte to null also clears a cached ImageBitmap.
            ImageByte = null;
            ImageFullPath = string.Empty;
            Level = string.Empty;
            // Resets the indexes and the date seconds but keeps ID, Title, SyncStatus,
            // MissionIndex, DDayCount, DBIndex, Type, Version, WriteDate and CompleteDate.
            MissionTabIndex = 0;
            ScheduleTabIndex = 0;
            TabIndex = 0;
            ThemeIndex = 0;
            WriteDateSeconds = 0;
            CompleteDateSeconds = 0;
            Mode = OperationMode.None;
        }

        /// <summary>
        /// Object를 복사하여 얕은 복사본을 리턴합니다.
        /// </summary>
        /// <returns></returns>
        public Object Clone()
        {
            // The copy shares the byte array, the BitmapImage and the PropertyChanged handlers
            // with this object. Assigning a new image through a setter on one copy does not change
            // the other, but editing the shared array's contents does.
            return this.MemberwiseClone();
        }
    }
}
