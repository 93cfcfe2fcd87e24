/*
 * Code-behind for a popup that a host frame dismisses and retitles through events, while bound
 * commands do the work. The host subscribes to Closed and TitleChange, and Close and SetTitle
 * raise them only when a handler is attached. DialogResult is a plain flag that the caller reads
 * after closing. Once the control has loaded, focus goes to its confirm button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Kies.UI.Dialogs;

namespace Kies.Plugin.DiscRipping
{
    public partial class AlbumInfoDlg : UserControl, IPopupFrame
    {
        #region field
        private event Close ev_Close;

        public event Close Closed
        {
            add { ev_Close += value; }
            remove { ev_Close -= value; }
        }

        /// <summary>
        /// Nothing happens when no handler is attached, so calling this before the host subscribes
        /// has no effect.
        /// </summary>
        public void Close()
        {
            if (ev_Close != null)
            {
                this.ev_Close();
            }
        }

        public bool DialogResult { get; set; }
        #endregion

        #region title
        private event SetTitle ev_Title;
        public event SetTitle TitleChange
        {
            add { ev_Title += value; }
            remove { ev_Title -= value; }
        }

        public void SetTitle(string title)
        {
            if (ev_Title != null)
            {
                this.ev_Title(title);
            }
        }

        #endregion

        #region constructor

        public AlbumInfoDlg()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(AlbumInfoDlg_Loaded);
        }

        private void AlbumInfoDlg_Loaded(object sender, RoutedEventArgs e)
        {
            this.ui_btnConfirm.Focus();
        }

        #endregion
    }
}
