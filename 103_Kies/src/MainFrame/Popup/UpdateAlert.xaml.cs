/*
 * Popup content asking whether to update, implementing IPopupFrame through privately backed Closed
 * and TitleChange events. When loaded, it moves keyboard focus to the update button. Close and
 * SetTitle raise their events directly on the calling thread and do nothing when no one has
 * subscribed.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;
using Kies.MVVM;

namespace Kies.MainFrame.Popup
{
    /// <summary>
    /// Interaction logic for UpdateAlert.xaml
    /// </summary>
    public partial class UpdateAlert : UserControl,IPopupFrame
    {
		private event Close _closeHandler;
		private event SetTitle _setTitleHandler;
		public UpdateAlert()
		{
			this.InitializeComponent();
			// Focus is requested in Loaded because the button cannot take focus before the control
			// is in a loaded tree.
			Loaded += new RoutedEventHandler(UpdateAlert_Loaded);
		}

         void UpdateAlert_Loaded(object sender, RoutedEventArgs e)
        {
            ui_btnUpdate.Focus();
        }

		public event Close Closed
		{
			add
			{
				// Combine with a null field returns value itself, and removing the last subscriber
				// yields null again, which Close checks.
				this._closeHandler = (Close)System.Delegate.Combine(this._closeHandler, value);
			}
			remove
			{
				this._closeHandler = (Close)System.Delegate.Remove(this._closeHandler, value);
			}
		}

		public void Close()
		{
			if (this._closeHandler != null)
			{
				this._closeHandler();
			}
		}

		public bool DialogResult
		{
			get;
			set;
		}

		public event SetTitle TitleChange
		{
			add
			{
				this._setTitleHandler = (SetTitle)System.Delegate.Combine(this._setTitleHandler, value);
			}
			remove
			{
				this._setTitleHandler = (SetTitle)System.Delegate.Remove(this._setTitleHandler, value);
			}
		}

		public void SetTitle(string title)
		{
			if (this._setTitleHandler != null)
			{
				this._setTitleHandler(title);
			}
		}
    }
}
