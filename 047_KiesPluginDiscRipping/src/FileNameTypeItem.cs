using System.ComponentModel;

namespace Kies.Plugin.DiscRipping
{
    /// <summary>
    /// One part of the ripped file's name. Its setting is stored as "index:checked" text, such as
    /// "3:1" for the fourth part, used.
    /// </summary>
    public class FileNameTypeItem : INotifyPropertyChanged
    {
        private bool isChecked;
        private int index;

        public FileNameType Type { get; set; }
        public string DisplayName { get; set; }

        public bool IsChecked
        {
            get { return isChecked; }
            set { isChecked = value; OnPropertyChanged("IsChecked"); }
        }

        public int Index
        {
            get { return index; }
            set { index = value; OnPropertyChanged("Index"); }
        }

        public FileNameTypeItem(FileNameType type, string displayName, int index, bool isChecked)
        {
            Type = type;
            DisplayName = displayName;
            this.index = index;
            this.isChecked = isChecked;
        }

        /// <summary>
        /// Reads "index:checked"; any checked number but 0 means checked.
        /// </summary>
        public static FileNameTypeItem Parse(FileNameType type, string displayName, string value)
        {
            string[] parts = value.Split(':');
            return new FileNameTypeItem(type, displayName, int.Parse(parts[0]), int.Parse(parts[1]) != 0);
        }

        /// <summary>
        /// The text that Parse reads back.
        /// </summary>
        public string ToSettingValue()
        {
            return string.Format("{0}:{1}", Index, IsChecked ? 1 : 0);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
