/*
 * User control that serves as the auto-transcoding popup through IPopupFrame. It gives ui_btn
 * keyboard focus once loaded. Commands in AutoTranscodingPopupFrameVM store the user's answer in
 * PopupResult and then call Close. Close and SetTitle only forward to the Closed and TitleChange
 * events that the host subscribes to.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Kies.MVVM;
namespace Kies.UI.Dialogs
{
	public partial class AutoTranscodingPopupFrame : UserControl, IPopupFrame
    {
        public AutoTranscodingPopupFrame()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(AutoTranscodingPopupFrame_Loaded);              
            PopupResult = MessageBoxResult.None;
        }

        void AutoTranscodingPopupFrame_Loaded(object sender, RoutedEventArgs e)
        {
            // Focus can only be set after the visual tree is loaded, which is why this runs in
            // Loaded rather than in the constructor.
            ui_btn.Focus();
        }

        public event Close Closed = null;
        public void Close()
        {
            // With no subscriber, Close returns without doing anything.
            if (this.Closed != null)
            {
                this.Closed();
            }
        }
        private bool _DialogResult = false;
        public bool DialogResult
        {
            get { return _DialogResult; }
            set { _DialogResult = value; }
        }

        private MessageBoxResult _PopupResult = MessageBoxResult.None;
        public MessageBoxResult PopupResult
        {
            get { return _PopupResult; }
            set { _PopupResult = value; }
        }

        public event SetTitle TitleChange;
        public void SetTitle(string title)
        {
            if (this.TitleChange != null)
            {
                this.TitleChange(title);
            }
        }
    }
}
