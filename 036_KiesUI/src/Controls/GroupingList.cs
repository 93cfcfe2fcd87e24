using System.Collections.Generic;
using Kies.Interface.Sync;
using Kies.MVVM;

namespace Kies.UI.Controls
{
    /// <summary>
    /// One checkable group in a grouped list (a play list, a folder, a contacts or calendar
    /// folder): its name, files and count. The device host (071) builds play lists from the
    /// checked groups.
    /// </summary>
    public class GroupingList : ViewModelBase
    {
        private string _playListName;
        private List<FileObject> _fileList = new List<FileObject>();
        private int _count;
        private bool _isChecked;

        public string PlayListName
        {
            get { return _playListName; }
            set { _playListName = value; OnPropertyChanged("PlayListName"); }
        }

        public List<FileObject> FileList
        {
            get { return _fileList; }
            set { _fileList = value; OnPropertyChanged("FileList"); }
        }

        public int Count
        {
            get { return _count; }
            set { _count = value; OnPropertyChanged("Count"); }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; OnPropertyChanged("IsChecked"); }
        }
    }

    /// <summary>
    /// One checkable item of a thumbnail list (an e-book): its name and the one file it stands for.
    /// </summary>
    public class GroupingThumnailList : ViewModelBase
    {
        private string _name;
        private FileObject _fileInfo;
        private bool _isChecked;

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        public FileObject FileInfo
        {
            get { return _fileInfo; }
            set { _fileInfo = value; OnPropertyChanged("FileInfo"); }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; OnPropertyChanged("IsChecked"); }
        }
    }
}
