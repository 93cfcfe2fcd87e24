/*
 * Holds the viewer's message and phonebook collections, plus a folder entry that builds its own
 * display label.
 */
using System;
using System.Collections.ObjectModel;
using CalleVex.Common.Data;
namespace CalleVex.Widget.MessageViewer.ViewModel
{
    internal class MessageViewerData : IDisposable
    {
        public ObservableCollection<IMessageInfo> _messageList = new ObservableCollection<IMessageInfo>();
        public ObservableCollection<PhonebookItem> _phonebookList = new ObservableCollection<PhonebookItem>();
        /// <summary>
        /// Empties both collections but keeps the collection objects, so they can be filled again.
        /// </summary>
        public void Dispose()
        {
            _messageList.Clear();
            _phonebookList.Clear();
        }
    }

    internal class MyFolderDisplayData
    {
        public string FolderPath
        {
            get;
            set;
        }
        public int MessageCount
        {
            get;
            set;
        }
        /// <summary>
        /// Joins the path and count in one label; for example, path "Saved" with count 3 gives
        /// "Saved (3)".
        /// </summary>
        public string DisplayName
        {
            get
            {
                return FolderPath + " (" + MessageCount.ToString() + ")";
            }
        }

        public MyFolderDisplayData(string path, int count)
        {
            this.FolderPath = path;
            this.MessageCount = count;
        }
    }
}
