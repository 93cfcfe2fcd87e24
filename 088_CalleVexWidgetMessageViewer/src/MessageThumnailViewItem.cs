/*
 * Shows one message as a list entry with a content area and a bottom button bar, and turns
 * bottom-bar clicks into editor requests or view switches. Setting MessageItem rebuilds the text
 * preview from the message's pages, and setting Connection passes the device ID on to the text
 * content. The Loaded handler builds the view list and both bottom bars once and hooks their
 * btnEvent to BottomBarBtnClickedCallBack, so view switching only works after the control has
 * loaded. The item checkbox keeps the parent list's selection and the workspace's selected-count
 * label in step with the checked messages.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.Media;
using CalleVex.Common.Util;
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using CalleVex.Widget.MessageViewer.ViewModel;
namespace CalleVex.Widget.MessageViewer
{
	public partial class MessageThumnailViewItem : UserControl, IComponentConnector
	{
		public static DependencyProperty MessageItemProperty;
		public static DependencyProperty DeviceConnectionProperty;
		/// <summary>
		/// Content views, indexed by ContentsViewType value. Only the text view is put in, and that
		/// happens at load.
		/// </summary>
		private ArrayList _thumbnailItemViewList;
		private MessageThumbnailTextContent _thumbnailText = new MessageThumbnailTextContent();
		private MessageThumbnailTextBottom _thumbnailTextBottom;
		private MessageThumbnailMediaBottom _thumbnailMediaBottom;
		/// <summary>
		/// Guards the Loaded handler, because WPF can raise Loaded again when the control re-enters
		/// the visual tree. Without it, the bars would be rebuilt and their handlers added twice.
		/// </summary>
		private bool _isLoaded;
		static MessageThumnailViewItem()
		{
			System.Windows.FrameworkPropertyMetadata fpm = new FrameworkPropertyMetadata();
			fpm.DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
			fpm.PropertyChangedCallback = new PropertyChangedCallback(OnMessageItemChanged);
			MessageItemProperty = DependencyProperty.Register("MessageItem", typeof(MessageItem), typeof(MessageThumnailViewItem), fpm);
			System.Windows.FrameworkPropertyMetadata fpm1 = new FrameworkPropertyMetadata();
			fpm1.DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
			fpm1.PropertyChangedCallback = new PropertyChangedCallback(OnCeviceConnectionChanged);
			// Registered under the name "Connection", so bindings must use that name, not
			// DeviceConnection.
			DeviceConnectionProperty = DependencyProperty.Register("Connection", typeof(IDeviceConnection), typeof(MessageThumnailViewItem), fpm1);
		}
		private static void OnCeviceConnectionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MessageThumnailViewItem mtvi = d as MessageThumnailViewItem;
			IDeviceConnection conn = e.NewValue as IDeviceConnection;
			// A null new connection leaves the previous DeviceID in place.
			if ((mtvi != null) && (conn != null) && (mtvi._thumbnailText != null))
			{
				mtvi._thumbnailText.DeviceID = conn.DeviceConnectionID;
			}
		}
		public CalleVex.Common.Data.MessageItem MessageItem
		{
			get
			{
				return (CalleVex.Common.Data.MessageItem)GetValue(MessageItemProperty);
			}
			set
			{
				SetValue(MessageItemProperty, value);
			}
		}
		public CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection Connection
		{
			get
			{
				return (CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection)GetValue(DeviceConnectionProperty);
			}
			set
			{
				SetValue(DeviceConnectionProperty, value);
			}
		}
		public bool AlonePopupFlag
		{
			// The value is ignored: any assignment, true or false, hides the item checkbox.
			set
			{
				ui_chbCheckItem.Visibility = Visibility.Collapsed;
			}
		}
		private static void OnMessageItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			MessageThumnailViewItem mtvi = d as MessageThumnailViewItem;
			MessageItem item = e.NewValue as MessageItem;
			if ((mtvi != null) && (item != null))
			{
				mtvi.clearData();
				// Only used for non-MMS items, where the first text page is kept and later pages
				// are skipped. MMS items never set it, so every text page is appended on its own
				// line; for example, pages "Hi" and "Bye" give "Hi\nBye".
				bool bFirst = false;
				foreach (MessagePage page in item.PageList)
				{
					if ((!bFirst) && (page.HasText))
					{
						if (item.IsMMS)
						{
							// The newline goes only between pages, so the first page starts the
							// text with no leading break.
							if (!string.IsNullOrEmpty(mtvi._thumbnailText.ui_srvMessageContent.Text))
							{
								mtvi._thumbnailText.ui_srvMessageContent.Text = mtvi._thumbnailText.ui_srvMessageContent.Text + "\n";
							}
							mtvi._thumbnailText.ui_srvMessageContent.Text = mtvi._thumbnailText.ui_srvMessageContent.Text + page.TextContent;
						}
						else
						{
							mtvi._thumbnailText.ui_srvMessageContent.Text = page.TextContent;
							bFirst = true;
						}
					}
				}
			}
		}
		private void clearData()
		{
			// Resetting to the text view means a message change also leaves any media view that
			// was showing.
			_thumbnailText.ui_srvMessageContent.Text = "";
			ChangeContentsPanel(ContentsViewType.TEXT);
		}
		public MessageThumnailViewItem()
		{
			InitializeComponent();
			this.Loaded += new RoutedEventHandler(MessageThumnailViewItem_Loaded);
		}
		private void MessageThumnailViewItem_Loaded(object sender, RoutedEventArgs e)
		{
			if (!_isLoaded)
			{
				_thumbnailItemViewList = new ArrayList();
				_thumbnailItemViewList.Insert((int)ContentsViewType.TEXT, _thumbnailText);
				_thumbnailTextBottom = new MessageThumbnailTextBottom();
				_thumbnailMediaBottom = new MessageThumbnailMediaBottom();
				_thumbnailTextBottom.btnEvent += new TextBottomButtonEventHandler(this.BottomBarBtnClickedCallBack);
				_thumbnailMediaBottom.btnEvent += new MediaBottomButtonEventHandler(this.BottomBarBtnClickedCallBack);
				ChangeContentsPanel(ContentsViewType.TEXT);
				_isLoaded = true;
			}
		}
		/// <summary>
		/// Before Loaded, the list and both bars are null, so the content area is left as it is and
		/// the bottom area is set to null.
		/// </summary>
		private void ChangeContentsPanel(ContentsViewType type)
		{
			if (_thumbnailItemViewList != null && _thumbnailItemViewList.Count >= (int)type)
			{
				ui_contentsView.Content = _thumbnailItemViewList[(int)type];
			}
			if (type == ContentsViewType.TEXT)
			{
				ui_contentsBottom.Content = _thumbnailTextBottom;
			}
			else
			{
				ui_contentsBottom.Content = _thumbnailMediaBottom;
			}
		}
		public void BottomBarBtnClickedCallBack(int click, bool subToggle)
		{
			// The int comes from either bar's btnEvent and is cast back to BottomBarButtonClick;
			// values with no case reach default and do nothing.
			BottomBarButtonClick iClick = (BottomBarButtonClick)click;
			IMessageInfo info = this.DataContext as IMessageInfo;
			switch (iClick)
			{
				// Forward opens the editor with this message's content, sender and receivers
				// copied over.
				case BottomBarButtonClick.ForwordBtn:
					{
						MessageSenderEventArgs args = new MessageSenderEventArgs();
						args.Destination = CalleVex.UI.Events.WidgetEventDestination.MessageEditor;
						args.EventName = CalleVex.UI.Events.WidgetEventName.EditMessage;
						args.DeviceConnection = this.Connection;
						args.Item = info.Content;
						args.Sender = info.Sender;
						args.Receiver = info.Receivers;
						WidgetEventAgent.CallEvent(this, args);
						break;
					}
				// Reply opens the editor with an empty message addressed to the original sender
				// only, with no sender set.
				case BottomBarButtonClick.ReplyBtn:
					{
						MessageSenderEventArgs args = new MessageSenderEventArgs();
						args.Destination = CalleVex.UI.Events.WidgetEventDestination.MessageEditor;
						args.EventName = CalleVex.UI.Events.WidgetEventName.EditMessage;
						args.DeviceConnection = this.Connection;
						args.Item = new CalleVex.Common.Data.MessageItem();
						args.Sender = "";
						args.Receiver = new List<string>();
						args.Receiver.Add(info.Sender);
						WidgetEventAgent.CallEvent(this, args);
						break;
					}
				// Save and add-test act on whatever view is in the content area, which must
				// implement IThumbnailMediaBase.
				case BottomBarButtonClick.SaveFileBtn:
					{
						(ui_contentsView.Content as IThumbnailMediaBase).SaveCurrentFile();
						break;
					}
				case BottomBarButtonClick.MediaCloseBtn:
					{
						ChangeContentsPanel(ContentsViewType.TEXT);
						break;
					}
				case BottomBarButtonClick.AddTestBtn:
					{
						(ui_contentsView.Content as IThumbnailMediaBase).TestAddFile();
						break;
					}
				// Send opens a blank editor with no item and no receivers, only the device
				// connection.
				case BottomBarButtonClick.SendBtn:
					{
						MessageSenderEventArgs args = new MessageSenderEventArgs();
						args.Destination = CalleVex.UI.Events.WidgetEventDestination.MessageEditor;
						args.EventName = CalleVex.UI.Events.WidgetEventName.EditMessage;
						args.DeviceConnection = this.Connection;
						args.Item = null;
						args.Sender = "";
						args.Receiver = null;
						WidgetEventAgent.CallEvent(this, args);
						break;
					}
				default:
					break;
			}
		}
		/// <summary>
		/// Relays a file name and size to the media bar, so it must not be called before Loaded has
		/// created that bar.
		/// </summary>
		public void BottomBarFileInfoUpdateCallBack(string fileName, string fileInfo)
		{
			_thumbnailMediaBottom.SetFileInfo(fileName, fileInfo);
		}
		private void ui_chbCheckItem_Click(object sender, RoutedEventArgs e)
		{
			if (!(sender is CheckBox))
			{
				return;
			}
			ListViewItem lvd = VisualTreeSearch.FindParentControlOfType(sender, typeof(ListViewItem)) as ListViewItem;
			ListView lv = VisualTreeSearch.FindParentControlOfType(sender, typeof(ListView)) as ListView;
			MessageWorkspaceView mwv = VisualTreeSearch.FindParentControlOfType(sender, typeof(MessageWorkspaceView)) as MessageWorkspaceView;
			if ((lvd == null) || (lv == null) || (mwv == null))
			{
				return;
			}
			// Counts every checked message in the list. This count drives both the
			// single-selection rule and the label below.
			int sCount = 0;
			foreach (IMessageInfo info in lv.Items)
			{
				if (info.IsChecked)
				{
					sCount++;
				}
			}
			IMessageInfo item = (sender as CheckBox).DataContext as IMessageInfo;
			if (item == null)
			{
				return;
			}
			// When the count is one and this box is checked, the list's selected item moves to
			// this message.
			if (sCount == 1)
			{
				if (((sender as CheckBox).IsChecked.Value) && (lv.SelectedItem != item))
				{
					lv.SelectedItem = item;
				}
			}
			if ((sender as CheckBox).IsChecked.Value)
			{
				lvd.IsSelected = true;
			}
			else
			{
				lvd.IsSelected = false;
			}
			// The label shows the localized prefix followed by the count, and it is hidden when
			// nothing is checked.
			mwv.ui_tbxSelectedCount.Content = Res.MMW_SelectedMessageCount + sCount;
			if (sCount == 0)
			{
				mwv.ui_tbxSelectedCount.Visibility = Visibility.Collapsed;
			}
			else
			{
				mwv.ui_tbxSelectedCount.Visibility = Visibility.Visible;
			}
		}
		/// <summary>
		/// Marking the right-button release as handled stops it from bubbling to parent elements.
		/// </summary>
		private void ScrollViewer_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
		{
			e.Handled = true;
		}
	}
}
