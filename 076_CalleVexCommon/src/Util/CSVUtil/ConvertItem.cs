/*
 * One row of a mapping from phone book items to CSV columns. It pairs a phone book item name with
 * a CSV header and selection indexes. Only IsEnabled and IsExcepted raise PropertyChanged, and
 * only when the value really changes. The other properties are plain auto-properties, so bound
 * views never see their later changes.
 */
using System.ComponentModel;

namespace CalleVex.Common.Util.CSVUtil
{
    #region ConvertItem
    public class ConvertItem : INotifyPropertyChanged
    {
        public string PhoneBookItem{get;set;}

        public string CSVHeaderItem{get;set;}

        public int SelectIndex { get; set; }

        public int CSVIndex { get; set; }

        public bool IsSelected { get; set; }

        private bool isEnabled = true;

        public int ExceptedIndex { get; set; }

        private bool isExcepted = false;

        /// <summary>
        /// Every item starts enabled and not excepted, with ExceptedIndex set to -1. CSVIndex and
        /// IsSelected keep their defaults of 0 and false.
        /// </summary>
        public ConvertItem(string phonebookItem, string csvHeaderItem, int selectIndex)
        {
            PhoneBookItem = phonebookItem;
            CSVHeaderItem = csvHeaderItem;
            SelectIndex = selectIndex;
            ExceptedIndex = -1;
            isEnabled = true;
            isExcepted = false;
        }

        public bool IsEnabled
        {
            get { return isEnabled;}
            set {
                // The comparison stops a set to the current value from raising PropertyChanged
                // again.
                if (value != isEnabled)
                {
                    isEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        public bool IsExcepted
        {
            get { return isExcepted; }
            set {
                if(value != isExcepted)
                {
                    isExcepted = value;
                    OnPropertyChanged("IsExcepted");
                }
            }
        }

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
