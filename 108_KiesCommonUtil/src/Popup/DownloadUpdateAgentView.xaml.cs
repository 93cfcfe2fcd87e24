/*
 * Hosts the update agent download UI as a UserControl that satisfies IPopupFrame. Closing and
 * retitling are delegated by raising the Closed and TitleChange events to the hosting frame.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;

namespace Kies.Common.Util.Popup
{
    /// <summary>
    /// Interaction logic for DownloadUpdateAgentView.xaml
    /// </summary>
    public partial class DownloadUpdateAgentView : UserControl, IPopupFrame
    {
        public event Close Closed;
        public DownloadUpdateAgentView()
        {
            InitializeComponent();
        }

        #region IPopupFrame member
        public void Close()
        {
            // Raises Closed only when a handler is attached; otherwise the call is silently
            // ignored.
            if (this.Closed != null)
            {
                this.Closed();
            }
        }

        /// <summary>
        /// Not assigned here; the value is left for the view's bindings or its host to set and
        /// read.
        /// </summary>
        public bool DialogResult
        {
            get;
            set;
        }

        public event SetTitle TitleChange;

        public void SetTitle(string title)
        {
            if (TitleChange != null)
            {
                TitleChange(title);
            }
        }

        #endregion
  }
}
