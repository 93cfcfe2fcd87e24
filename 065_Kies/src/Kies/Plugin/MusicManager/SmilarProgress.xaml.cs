/*
 * Code-behind for a progress popup that implements IPopupFrame: the host subscribes to Closed and
 * TitleChange, Close and SetTitle raise them, and DialogResult keeps a flag in a backing field.
 */
using Kies.UI.Dialogs;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.MusicManager
{
	/// <summary>
	/// Interaction logic for SmilarProgress.xaml
	/// </summary>
    public partial class SmilarProgress : UserControl, IPopupFrame
    {
        private bool _DialogResult;

        public SmilarProgress()
        {
            this.InitializeComponent();
        }

        public event Close Closed;

        public void Close()
        {
            // Close tolerates a host that never subscribed and simply does nothing.
            if (Closed != null)
                Closed();
        }

        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
            // Unlike Close, this has no null check, so TitleChange must have a handler before
            // SetTitle runs.
            TitleChange(title);
        }

        public bool DialogResult
        {
            get
            {
                return this._DialogResult;
            }
            set
            {
                this._DialogResult = value;
            }
        }
    }
}
