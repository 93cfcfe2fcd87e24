/*
 * Code-behind for the CD information popup. It exposes Closed and TitleChange events that the
 * hosting frame subscribes to, and Close and SetTitle raise them only when a handler is attached.
 * DialogResult is a plain property the caller may read after closing. Once the control has loaded,
 * focus moves to its confirm button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Kies.UI.Dialogs;

namespace Kies.Plugin.DiscRipping.Popup
{
    public partial class CDInfoDlg : UserControl, IPopupFrame
    {
        #region field
        private event Close ev_Close;

        public event Close Closed
        {
            add { ev_Close += value; }
            remove { ev_Close -= value; }
        }

        public void Close()
        {
            if (ev_Close != null)
            {
                this.ev_Close();
            }
        }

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

        public bool DialogResult { get; set; }
        #endregion

        #region constructor

        public CDInfoDlg()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(CDInfoDlg_Loaded);
        }

        /// <summary>
        /// Runs on Loaded, when the button is in the visual tree and can accept keyboard focus.
        /// </summary>
        private void CDInfoDlg_Loaded(object sender, RoutedEventArgs e)
        {
            this.ui_btnConfirm.Focus();
        }

        #endregion
    }

}
