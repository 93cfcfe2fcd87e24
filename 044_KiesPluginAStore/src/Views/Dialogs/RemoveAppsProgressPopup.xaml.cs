/*
 * Shows a popup while a background thread removes a set of downloaded apps. The constructor copies
 * the selected apps into a list. Loading the control starts a RemoveAppThread that gets both that
 * list and this popup. Unloading aborts the thread, and closing is refused while the list still
 * holds items.
 */
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Models;
using Kies.UI.Dialogs;
using System.Collections;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.AStore.Views.Dialogs
{
	/// <summary>
	/// Interaction logic for RemoveAppsProgressPopup.xaml
	/// </summary>
	public partial class RemoveAppsProgressPopup : UserControl, IPopupFrame, IPopupFrameClosing
	{
		private AStoreManager _manager = null;
		/// <summary>
		/// The worker thread gets this same list object, so Closing sees any items it removes.
		/// </summary>
		private ArrayList _appList = new ArrayList();

		private Thread _removeThread = null;

		public RemoveAppsProgressPopup(AStoreManager manager, AStoreMyDownDeleteArgs args)
		{
			this.InitializeComponent();
			this._manager = manager;
			foreach (DownloadStatusItem item in args.AppList)
			{
				this._appList.Add(item);
			}
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Work starts on Loaded rather than in the constructor, so the thread runs only once
			// the popup is displayed.
			RemoveAppThread removeAppThread = new RemoveAppThread();
			removeAppThread.ProgressWindow = this;
			removeAppThread.AppList = this._appList;
			ThreadStart start = new ThreadStart(removeAppThread.ThreadFunc);
			this._removeThread = new Thread(start);
			this._removeThread.Start();
		}

		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			if (this._removeThread != null)
			{
				// Stops the worker if the popup is unloaded before removal finishes.
				this._removeThread.Abort();
			}
		}

		internal void ClosePopupFromThread()
		{
			// Internal entry point that raises Closed through the private helper.
			this.ClosePopup();
		}

		private void ClosePopup()
		{
			if (this.Closed != null)
			{
				this.Closed();
			}
		}

		#region IPopupFrame implementation

		public event Close Closed;
		/// <summary>
		/// Does nothing; the popup closes only by raising the Closed event.
		/// </summary>
		public void Close() { }

		public bool DialogResult { get; set; }

		public event SetTitle TitleChange;

		public void SetTitle(string title)
		{
			if (TitleChange != null)
			{
				TitleChange(title);
			}
		}

		#endregion IPopupFrame implementation

		#region IPopupFrameClosing implementation

		public void Closing(out bool Cancel)
		{
			Cancel = false;
			// Example: with two apps still listed, Cancel becomes true and the frame stays open.
			if (this._appList.Count > 0)
			{
				Cancel = true;
			}
		}

		#endregion IPopupFrameClosing implementation
	}
}
