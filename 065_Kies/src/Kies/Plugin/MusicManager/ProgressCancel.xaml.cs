/*
 * Code-behind for a progress popup that implements IPopupFrame: Close and SetTitle raise Closed
 * and TitleChange for the hosting frame, and DialogResult keeps a flag in a backing field.
 */
using Kies.UI.Dialogs;
using System.Windows;
using System.Windows.Controls;

namespace Kies.Plugin.MusicManager
{
	/// <summary>
	/// Interaction logic for ProgressCancel.xaml
	/// </summary>
    public partial class ProgressCancel : UserControl, IPopupFrame
    {
        private bool _DialogResult;

        public ProgressCancel()
        {
            this.InitializeComponent();
        }

        public event Close Closed;

        public void Close()
        {
            // There is no null check, so a Closed handler must be attached before Close is called.
            Closed();
        }

        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
            // As with Close, TitleChange needs a subscriber first.
            TitleChange(title);
        }

        public bool DialogResult
        {
            get
            {
                return _DialogResult;
            }
            set
            {
                _DialogResult = value;
            }
        }
    }
}
