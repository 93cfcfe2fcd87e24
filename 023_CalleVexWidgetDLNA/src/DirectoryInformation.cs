/*
 * Models a folder as a name plus an optional list of child folders, so instances can nest into a
 * tree. Both setters raise PropertyChanged so bindings follow changes, and DirectoryList is the
 * observable collection used for the children.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace CalleVex.Widget.DLNA
{
    public class DirectoryInformation : INotifyPropertyChanged
    {
        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        private String directoryName;
        public String DirectoryName 
        {
            get { return directoryName; }
            set { 
                directoryName = value;
                Notify("DirectoryName");
            }
        }

        /// <summary>
        /// Neither constructor creates this list, so it is null until assigned and callers must
        /// check it before walking children.
        /// </summary>
        private DirectoryList subDirectory;
        public DirectoryList SubDirectory
        {
            get { return subDirectory; }
            set
            {
                subDirectory = value;
                Notify("SubDirectory");
            }
        }

        public DirectoryInformation()
        {
        }

        public DirectoryInformation(String name)
        {
            directoryName = name;
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    public class DirectoryList : ObservableCollection<DirectoryInformation>
    {

    }

}
