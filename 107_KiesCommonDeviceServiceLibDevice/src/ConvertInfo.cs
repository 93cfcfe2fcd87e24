/*
 * Holds the data that maps phone book fields to CSV header columns, with change notification so
 * listeners can observe edits. ConvertItem pairs a phone book field with a CSV header and a
 * selected index, and raises PropertyChanged for IsEnabled and IsExcepted only when the value
 * actually changes. MappingInfo raises PropertyChanged on every property set, even when the value
 * is the same. ConvertModel groups a list of CSVHeader wrappers with an observable collection of
 * ConvertItem rows.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Kies.Common.DeviceServiceLib.Util;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;


namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// One row pairing a phone book field with a CSV header; only IsEnabled and IsExcepted notify
    /// listeners, while the auto-properties change silently.
    /// </summary>
    public class ConvertItem : INotifyPropertyChanged
    {
        private bool isExcepted = false;

		public string PhoneBookItem { get; set; }
		public string CSVHeaderItem { get; set; }
        public int SelectIndex { get; set; }
        public int CSVIndex { get; set; }
        public bool IsSelected { get; set; }
        /// <summary>
        /// Starts at -1 in the constructor, which reads as "no excepted index" until a caller
        /// assigns one.
        /// </summary>
        public int ExceptedIndex { get; set; }
        
        

        private bool isEnabled = true;
        

        /// <summary>
        /// Resets the enabled and excepted flags directly through the fields, so constructing an
        /// item never raises PropertyChanged.
        /// </summary>
        public ConvertItem(string phonebookItem, string csvHeaderItem, int selectIndex)
        {
            this.PhoneBookItem = phonebookItem;
            this.CSVHeaderItem = csvHeaderItem;
            this.SelectIndex = selectIndex;
            this.ExceptedIndex = -1;
            this.isEnabled = true;
            this.isExcepted = false;
        }

        public bool IsEnabled
        {
            get 
            { 
                return this.isEnabled;
            }
            set
            {
                // Notifies only on a real change, so setting the same value twice fires the event
                // once.
                if (value != this.isEnabled)
                {
                    this.isEnabled = value;
                    this.OnPropertyChanged("IsEnabled");
                }
            }
        }

        public bool IsExcepted
        {
            get
            {
                return isExcepted;                
            }
            set
            {
                if (value != this.isExcepted)
                {
                    this.isExcepted = value;
                    this.OnPropertyChanged("IsExcepted");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, so the check skips the raise instead of
            // throwing.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Unlike ConvertItem, every setter here raises PropertyChanged even when the new value equals
    /// the old one.
    /// </summary>
    public class MappingInfo : INotifyPropertyChanged
    {
        public string PhoneBookHeaderItem
        {
            get
            {
                return _phoneBookHeaderItem;
            }
            set
            {
                _phoneBookHeaderItem = value;

                OnPropertyChanged("PhoneBookHeaderItem");
            }
        }

        public int PhoneBookHeaderIndex
        {
            get
            {
                return _phoneBookHeaderIndex;
            }
            set
            {
                _phoneBookHeaderIndex = value;

                OnPropertyChanged("PhoneBookHeaderIndex");
            }
        }

        public string CSVHeaderItem
        {
            get
            {
                return _csvHeaderItem;
            }
            set 
            { 
                _csvHeaderItem = value;

                OnPropertyChanged("CSVHeaderItem");
            }
        }

        public int CSVHeaderIndex
        {
            get
            {
                return _csvHeadrIndex;
            }

            set
            {
                _csvHeadrIndex = value;

                OnPropertyChanged("CSVHeaderIndex");
            }
        }

        public int ItemTypeIndex
        {
            get
            {
                return _itemTypeIndex;
            }
            set
            {
                _itemTypeIndex = value;
                OnPropertyChanged("ItemTypeIndex");
            }
        }
        
        private string _phoneBookHeaderItem = "";
        /// <summary>
        /// Indexes default to -1, and strings to "", until a constructor or setter assigns them;
        /// the parameterless constructor keeps these defaults.
        /// </summary>
        private int _phoneBookHeaderIndex = -1;

        /// <summary>
        /// These two fields are public, so writing them directly bypasses the properties and raises
        /// no PropertyChanged.
        /// </summary>
        public string _csvHeaderItem = "";
        public int _csvHeadrIndex = -1;
        private int _itemTypeIndex = -1;

        public MappingInfo()
        {
        }

        public MappingInfo(string _pbHeader, string _csvHeader, int _pbIdx, int _csvIdx)
        {
            PhoneBookHeaderItem = _pbHeader;
            PhoneBookHeaderIndex = _pbIdx;

            CSVHeaderItem = _csvHeader;
            CSVHeaderIndex = _csvIdx;
        }

        /// <summary>
        /// Runs the four-argument constructor first, so all five properties are set and each set
        /// raises its own notification.
        /// </summary>
        public MappingInfo(string _pbHeader, string _csvHeader, int _pbIdx, int _csvIdx, int _itemTypeIndex) :
            this(_pbHeader, _csvHeader, _pbIdx, _csvIdx)
        {
            ItemTypeIndex = _itemTypeIndex;
        }
        #region PropertyChangedEventHandler 멤버

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }

    /// <summary>
    /// The constructor sets only CSVHeaders, so ConvertItems stays null until a caller assigns it.
    /// </summary>
    public class ConvertModel
    {
        public ObservableCollection<ConvertItem> ConvertItems { get; set; }
        public List<CSVHeader> CSVHeaders { get; set; }

        public ConvertModel(List<CSVHeader> csvHeaders)
        {
            this.CSVHeaders = csvHeaders;
        }
    }

    public class CSVHeader
    {
        public CSVHeader(string header)
        {
            this.Header = header;
        }

        public string Header { get; set; }
    }
}
