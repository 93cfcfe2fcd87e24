/*
 * Describes how one phone book header maps to one CSV header, with an index for each and an item
 * type index. PhoneBookHeaderItem, PhoneBookHeaderIndex and ItemTypeIndex raise PropertyChanged on
 * every set, even when the value does not change. CSVHeaderItem and CSVHeaderIndex never notify.
 */
using System.ComponentModel;

namespace CalleVex.Common.Util.CSVUtil
{
    #region Mapping
    public class MappingInfo:INotifyPropertyChanged
    {
        /// <summary>
        /// A MappingInfo made by the parameterless constructor keeps "" and -1 here. The
        /// four-argument constructor leaves ItemTypeIndex at -1.
        /// </summary>
        private string _phoneBookHeaderItem = "";
        private int _phoneBookHeaderIndex = -1;
        private int _itemTypeIndex = -1;

        public string PhoneBookHeaderItem
        {
            get { return _phoneBookHeaderItem; }

            set
            {
                _phoneBookHeaderItem = value;
                OnPropertyChanged("PhoneBookHeaderItem");
            }
        }

        public int PhoneBookHeaderIndex
        {
            get { return _phoneBookHeaderIndex; }

            set
            {
                _phoneBookHeaderIndex = value;
                OnPropertyChanged("PhoneBookHeaderIndex");
            }
        }      

        public string CSVHeaderItem { get; set; }

        public int CSVHeaderIndex { get; set; }

        public int ItemTypeIndex
        {
            get { return _itemTypeIndex; }

            set 
            { 
                _itemTypeIndex = value; 
                OnPropertyChanged("ItemTypeIndex");
            }
        }

        #region constructors
        public MappingInfo()
        {
        }

        /// <summary>
        /// This assigns through the properties, so three of the four assignments raise
        /// PropertyChanged. No handler can be attached yet during construction.
        /// </summary>
        public MappingInfo(string _pbHeader, string _csvHeader, int _pbIdx, int _csvIdx)
        {
            this.PhoneBookHeaderItem = _pbHeader;
            this.PhoneBookHeaderIndex = _pbIdx;
            this.CSVHeaderItem = _csvHeader;
            this.CSVHeaderIndex = _csvIdx;
        }

        /// <summary>
        /// Runs the four-argument constructor first and then sets ItemTypeIndex. For example, new
        /// MappingInfo("Name", "Col", 0, 2, 1) ends with the indexes 0, 2 and 1.
        /// </summary>
        public MappingInfo(string _pbHeader, string _csvHeader, int _pbIdx, int _csvIdx, int _itemTypeIndex)
            : this(_pbHeader, _csvHeader, _pbIdx, _csvIdx)
        {
            this.ItemTypeIndex = _itemTypeIndex;
        }

        #endregion

        #region Propertychanged

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
    #endregion
}
