/*
 * Popup content showing a version update message with a single confirm button, implementing
 * IPopupFrame through privately backed Closed and TitleChange events. When loaded, it focuses the
 * confirm button. Close and SetTitle invoke their subscribers synchronously on the caller's
 * thread. DialogResult is a plain flag that callers set before Close.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;

namespace Kies.MainFrame.Popup
{
    /// <summary>
    /// Interaction logic for UpdateVersion.xaml
    /// </summary>
    public partial class UpdateVersion : UserControl, IPopupFrame
    {
		private event Close _closeHandler;
		private event SetTitle _setTitleHandler;
        public UpdateVersion()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(UpdateVersion_Loaded);
        }

        void UpdateVersion_Loaded(object sender, RoutedEventArgs e)
        {
            ui_btnConfirm.Focus();
        }

		public event Close Closed
		{
			add
			{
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
				// With no subscriber, Close does nothing: DialogResult stays set, but no owner is
				// notified.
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
