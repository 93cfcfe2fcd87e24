/*
 * Represents one file-name part choice with a checked flag, an enabled flag and a position, and
 * raises change notices so that bound check boxes update. Its state round-trips through a setting
 * string of the form index:flag. GetSettingValue writes that string, and Parse reads it back into
 * a new item.
 */
namespace CalleVex.Widget.CDRip
{
    using System;
    using System.ComponentModel;

    public class FileNameTypeItem : INotifyPropertyChanged, ICloneable
    {

        public FileNameType Type { get;set; }
        public string DisplayName { get; set; }
        #region Field
        private bool isChecked;
        public bool IsChecked
        {
            get { return isChecked; }
            set 
            {
                isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        private bool isEnabled;
        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }


        private int index;
        public int Index
        {
            get { return index; }
            set
            {
                index = value;
                OnPropertyChanged("Index");
            }
        }


        /// <summary>
        /// Writes the fields directly, so construction raises no change notices.
        /// </summary>
        public FileNameTypeItem(FileNameType type, string displayName, bool ischecked, bool isenabled, int index)
        {
            Type = type;
            DisplayName = displayName;
            isChecked = ischecked;
            isEnabled = isenabled;
            this.index = index;
        }

        #endregion

        public FileNameTypeItem() { }

        /// <summary>
        /// Builds the item enabled with index 0, then the initializer sets Index and IsChecked
        /// through their setters; for example, "2:1" gives Index 2, checked. Malformed text throws
        /// from the value helpers before any item is made.
        /// </summary>
        public static FileNameTypeItem Parse(FileNameType type, string displayName, string value)
        {
            int tmpIndex = ValueOfIndex(value);
            bool tmpValue = ValueOfBool(value);
            FileNameTypeItem item = new FileNameTypeItem(type, displayName, false, true, 0)
            {
                Index = tmpIndex,
                IsChecked = tmpValue
            };
            return item;
        }

        public static int ValueOfIndex(string value)
        {
            string[] tmpStr = value.Split(new char[] { ':' });
            return int.Parse(tmpStr[0]);
        }

        public static bool ValueOfBool(string value)
        {
            string[] tmpStr = value.Split(new char[] { ':' });
            if (int.Parse(tmpStr[1]) != 0)
            {
                return true;
            }
            return false;
        }

        public string GetSettingValue()
        {
            // For example, Index 2 and checked gives "2:1", which Parse reads back unchanged.
            // IsEnabled and Type are not stored.
            string ret = string.Format("{0:d}:{1}", Index, IsChecked ? "1" : "0");
            return ret;
        }

        #region IClonable
        /// <summary>
        /// Shallow copy. It also copies the PropertyChanged delegate, so the copy notifies the same
        /// subscribers as the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
        #endregion 
    }
}
