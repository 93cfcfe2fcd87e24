/*
 * View model that exposes a message collection for binding. The property stores whatever
 * collection is assigned to it and starts out null.
 */
using System.Collections.ObjectModel;
using CalleVex.Common.Data;
using CalleVex.UI.Common;

namespace CalleVex.Widget.MessageViewer.ViewModel
{
	/// <summary>
	/// ListViewModel Class
	/// </summary>
	public class MessageListViewModel : ViewModelBase
	{
        // Default Constructor
        public MessageListViewModel() { }

        private ObservableCollection<IMessageInfo> _messageList;
        public ObservableCollection<IMessageInfo> MessageList
        {
            get { return _messageList; }
            set { _messageList = value; }
        }
	}
}
