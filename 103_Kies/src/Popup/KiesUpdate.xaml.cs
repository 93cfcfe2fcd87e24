/*
 * Popup content for an update notice, implementing IPopupFrame through privately backed Closed and
 * TitleChange events and a DialogResult flag. When loaded, it focuses the confirm button. Close
 * and SetTitle call their subscribers synchronously on the calling thread and do nothing if no one
 * has subscribed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Kies.UI.Dialogs;
using Kies.MVVM;
using Kies.Locale.Resources;

namespace Kies.Popup
{
    /// <summary>
    /// Interaction logic for KiesUpdate.xaml
    /// </summary>
    public partial class KiesUpdate : UserControl, IPopupFrame
    {

		private event Close _closeHandler;
		private event SetTitle _setTitleHandler;
        
        public KiesUpdate()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(KiesUpdate_Loaded);
        }

        void KiesUpdate_Loaded(object sender, RoutedEventArgs e)
        {
            ui_btnConfirm.Focus();
        }

        public event Close Closed
        {
            // += on the private event field combines delegates, and removing the last subscriber
            // leaves null, which Close checks.
            add { this._closeHandler += value; }
            remove { this._closeHandler -= value; }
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
            add { this._setTitleHandler += value; }
            remove { this._setTitleHandler -= value; }
        }

        /// <summary>
        /// With no title subscriber the call is ignored, so the title can be set before any frame
        /// is attached without error.
        /// </summary>
        public void SetTitle(string title)
        {
            if (this._setTitleHandler != null)
            {
                this._setTitleHandler(title);
            }
        } 
    }
}
