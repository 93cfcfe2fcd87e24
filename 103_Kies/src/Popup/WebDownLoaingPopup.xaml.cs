/*
 * Control shown while a web download runs, hosted through IPopupFrame. Its Cancel button only
 * raises Closed, and DialogResult stays at its default of false unless the host sets it. It does
 * no download work itself; the subscriber to Closed decides what cancelling means.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;

namespace Kies.Popup
{
    /// <summary>
    /// 웹 다운로드 진행 팝업
    /// </summary>
    public partial class WebDownLoaingPopup : UserControl, IPopupFrame
    {
        /// <summary>
        /// Backing field for DialogResult; starts as false.
        /// </summary>
        private bool _DialogResult;

        public WebDownLoaingPopup()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(WebDownLoaingPopup_Loaded);
        }

        private void WebDownLoaingPopup_Loaded(object sender, RoutedEventArgs e)
        {
        }

        #region IPopupFrame

        public event Kies.UI.Dialogs.Close Closed;

        public void Close()
        {
            if (Closed != null)
            {
                Closed();
            }
        }

        public event Kies.UI.Dialogs.SetTitle TitleChange;

        public void SetTitle(string title)
        {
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

        #endregion

        /// <summary>
        /// Leaves DialogResult unchanged, so the host sees false unless it set the value itself.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
