/*
 * Holds one backup file entry for display: its checkbox state, location, device model, date, size
 * and phone number, plus a set of Visibility flags, one per kind of data. Every setter stores the
 * value and then calls the base OnPropertyChanged with the property's name. There is no check for
 * an unchanged value, so assigning the same value again still notifies. All twenty-four Visibility
 * flags start as Collapsed, so an entry shows none of them until other code sets one to Visible;
 * the caller fills every property.
 */
using Kies.MVVM;
using System.Windows;

namespace Kies.MainFrame
{
    public class BackUpFilesInfo : ViewModelBase
    {
        /// <summary>
        /// The constructor body does nothing, so a new entry starts from the field defaults:
        /// ChbBackupList false, the strings null, BackupSize 0 and every flag Collapsed.
        /// </summary>
        public BackUpFilesInfo()
        {
            ;
        }

        /// <summary>
        /// Backing fields for the identifying properties; none is validated, so null or empty
        /// strings and any long size are accepted as given.
        /// </summary>
        private bool _ChbBackupList;
        private string _fullPath;
        private string _fileName;
        private string _modelName;
        /// <summary>
        /// The date is kept as a string, so it is shown as supplied and is never parsed or compared
        /// as a date here.
        /// </summary>
        private string _backupDate;
        private long _backupSize;
        private string _phoneNumber;

        /// <summary>
        /// Collapsed, unlike Hidden, reserves no room in the layout, so flags left Collapsed take
        /// up no space.
        /// </summary>
        private Visibility phonbookImgVisiblity = Visibility.Collapsed;
        private Visibility calendarVisiblity = Visibility.Collapsed;
        private Visibility taskVisiblity = Visibility.Collapsed;
        private Visibility messageVisiblity = Visibility.Collapsed;
        private Visibility memoVisiblity = Visibility.Collapsed;
        private Visibility penMemoVisiblity = Visibility.Collapsed;
        private Visibility _sMemoVisiblity = Visibility.Collapsed;
        private Visibility _sNoteVisiblity = Visibility.Collapsed;
        private Visibility miniDiaryVisiblity = Visibility.Collapsed;
        private Visibility callVisiblity = Visibility.Collapsed;
        private Visibility applicationVisiblity = Visibility.Collapsed;
        private Visibility musicImgVisiblity = Visibility.Collapsed;
        private Visibility photoImgVisiblity = Visibility.Collapsed;
        private Visibility videoImgVisiblity = Visibility.Collapsed;
        private Visibility ebookImgVisiblity = Visibility.Collapsed;
        private Visibility othersVisiblity = Visibility.Collapsed;
        private Visibility configurationImgVisiblity = Visibility.Collapsed;
        private Visibility bookmarkImgVisiblity = Visibility.Collapsed;
        private Visibility netVisiblity = Visibility.Collapsed;
        private Visibility neviVisiblity = Visibility.Collapsed;
        private Visibility emailVisiblity = Visibility.Collapsed;
        private Visibility etcVisiblity = Visibility.Collapsed;
        private Visibility pimsVisiblity = Visibility.Collapsed;
        private Visibility documentVisiblity = Visibility.Collapsed;

        /// <summary>
        /// Selection state of the entry's checkbox; every write notifies, including a write of the
        /// current value.
        /// </summary>
        public bool ChbBackupList
        {
            get
            {
                return _ChbBackupList;
            }
            set
            {
                _ChbBackupList = value;
                OnPropertyChanged("ChbBackupList");
            }
        }
        /// <summary>
        /// FullPath and FileName are stored independently; setting one does not update the other,
        /// so callers must keep them consistent.
        /// </summary>
        public string FullPath
        {
            get
            {
                return _fullPath;
            }
            set
            {
                _fullPath = value;
                OnPropertyChanged("FullPath");
            }
        }
        public string FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
                OnPropertyChanged("FileName");
            }
        }
        /// <summary>
        /// ModelName is a plain string here; nothing in this class ties it to any other device
        /// record.
        /// </summary>
        public string ModelName
        {
            get
            {
                return _modelName;
            }
            set
            {
                _modelName = value;
                OnPropertyChanged("ModelName");
            }
        }
        public string BackupDate
        {
            get
            {
                return _backupDate;
            }
            set
            {
                _backupDate = value;
                OnPropertyChanged("BackupDate");
            }
        }
        /// <summary>
        /// Size is a raw long; no unit conversion or formatting happens here, and negative values
        /// are not rejected.
        /// </summary>
        public long BackupSize
        {
            get
            {
                return _backupSize;
            }
            set
            {
                _backupSize = value;
                OnPropertyChanged("BackupSize");
            }
        }
        /// <summary>
        /// PhoneNumber is free text; no format check is made before it is stored.
        /// </summary>
        public string PhoneNumber
        {
            get
            {
                return _phoneNumber;
            }
            set
            {
                _phoneNumber = value;
                OnPropertyChanged("PhoneNumber");
            }
        }
        /// <summary>
        /// In each flag's setter the string passed to OnPropertyChanged must match the property
        /// name exactly as declared, including the Visiblity spelling. It is the only thing tying
        /// the notification to this property, so renaming a property without changing the string
        /// breaks that link.
        /// </summary>
        public Visibility PhonbookImgVisiblity
        {
            get
            {
                return phonbookImgVisiblity;
            }
            set
            {
                phonbookImgVisiblity = value;
                OnPropertyChanged("PhonbookImgVisiblity");
            }
        }
		public Visibility CalendarVisiblity
		{
			get
			{
				return calendarVisiblity;
			}
			set
			{
				calendarVisiblity = value;
				OnPropertyChanged("CalendarVisiblity");
			}
		}
		public Visibility TaskVisiblity
		{
			get
			{
				return taskVisiblity;
			}
			set
			{
				taskVisiblity = value;
				OnPropertyChanged("TaskVisiblity");
			}
		}
		public Visibility MessageVisiblity
		{
			get
			{
				return messageVisiblity;
			}
			set
			{
				messageVisiblity = value;
				OnPropertyChanged("MessageVisiblity");
			}
		}
		public Visibility MemoVisiblity
		{
			get
			{
				return memoVisiblity;
			}
			set
			{
				memoVisiblity = value;
				OnPropertyChanged("MemoVisiblity");
			}
		}
		public Visibility PenMemoVisiblity
		{
			get
			{
				return penMemoVisiblity;
			}
			set
			{
				penMemoVisiblity = value;
				OnPropertyChanged("PenMemoVisiblity");
			}
		}
		/// <summary>
		/// SMemoVisiblity and SNoteVisiblity are separate flags with separate backing fields;
		/// setting one leaves the other unchanged.
		/// </summary>
		public Visibility SMemoVisiblity
		{
			get
			{
				return _sMemoVisiblity;
			}
			set
			{
				_sMemoVisiblity = value;
				OnPropertyChanged("SMemoVisiblity");
			}
		}
        public Visibility SNoteVisiblity
        {
            get
            {
                return _sNoteVisiblity;
            }
            set
            {
                _sNoteVisiblity = value;
                OnPropertyChanged("SNoteVisiblity");
            }
        }
		public Visibility MiniDiaryVisiblity
		{
			get
			{
				return miniDiaryVisiblity;
			}
			set
			{
				miniDiaryVisiblity = value;
				OnPropertyChanged("MiniDiaryVisiblity");
			}
		}
		public Visibility CallVisiblity
		{
			get
			{
				return callVisiblity;
			}
			set
			{
				callVisiblity = value;
				OnPropertyChanged("CallVisiblity");
			}
		}
		public Visibility ApplicationVisiblity
		{
			get
			{
				return applicationVisiblity;
			}
			set
			{
				applicationVisiblity = value;
				OnPropertyChanged("ApplicationVisiblity");
			}
		}
		public Visibility MusicImgVisiblity
		{
			get
			{
				return musicImgVisiblity;
			}
			set
			{
				musicImgVisiblity = value;
				OnPropertyChanged("MusicImgVisiblity");
			}
		}
		public Visibility PhotoImgVisiblity
		{
			get
			{
				return photoImgVisiblity;
			}
			set
			{
				photoImgVisiblity = value;
				OnPropertyChanged("PhotoImgVisiblity");
			}
		}
		public Visibility VideoImgVisiblity
		{
			get
			{
				return videoImgVisiblity;
			}
			set
			{
				videoImgVisiblity = value;
				OnPropertyChanged("VideoImgVisiblity");
			}
		}
		public Visibility EbookImgVisiblity
		{
			get
			{
				return ebookImgVisiblity;
			}
			set
			{
				ebookImgVisiblity = value;
				OnPropertyChanged("EbookImgVisiblity");
			}
		}
		/// <summary>
		/// OthersVisiblity and EtcVisiblity are likewise independent; nothing here sets one from
		/// the other.
		/// </summary>
		public Visibility OthersVisiblity
		{
			get
			{
				return othersVisiblity;
			}
			set
			{
				othersVisiblity = value;
				OnPropertyChanged("OthersVisiblity");
			}
		}
		public Visibility ConfigurationImgVisiblity
		{
			get
			{
				return configurationImgVisiblity;
			}
			set
			{
				configurationImgVisiblity = value;
				OnPropertyChanged("ConfigurationImgVisiblity");
			}
		}
		public Visibility BookmarkImgVisiblity
		{
			get
			{
				return bookmarkImgVisiblity;
			}
			set
			{
				bookmarkImgVisiblity = value;
				OnPropertyChanged("BookmarkImgVisiblity");
			}
		}
		public Visibility NetVisiblity
		{
			get
			{
				return netVisiblity;
			}
			set
			{
				netVisiblity = value;
				OnPropertyChanged("NetVisiblity");
			}
		}
		public Visibility NeviVisiblity
		{
			get
			{
				return neviVisiblity;
			}
			set
			{
				neviVisiblity = value;
				OnPropertyChanged("NeviVisiblity");
			}
		}
		public Visibility EmailVisiblity
		{
			get
			{
				return emailVisiblity;
			}
			set
			{
				emailVisiblity = value;
				OnPropertyChanged("EmailVisiblity");
			}
		}
		public Visibility EtcVisiblity
		{
			get
			{
				return etcVisiblity;
			}
			set
			{
				etcVisiblity = value;
				OnPropertyChanged("EtcVisiblity");
			}
		}
		/// <summary>
		/// PimsVisiblity is not derived from individual flags such as CalendarVisiblity or
		/// TaskVisiblity; it changes only when assigned.
		/// </summary>
		public Visibility PimsVisiblity
		{
			get
			{
				return pimsVisiblity;
			}
			set
			{
				pimsVisiblity = value;
				OnPropertyChanged("PimsVisiblity");
			}
		}
		/// <summary>
		/// As with every flag, the value is stored before the notification is raised, so a handler
		/// that reads DocumentVisiblity during the notification sees the new value.
		/// </summary>
		public Visibility DocumentVisiblity
		{
			get
			{
				return documentVisiblity;
			}
			set
			{
				documentVisiblity = value;
				OnPropertyChanged("DocumentVisiblity");
			}
		}
	}
}
