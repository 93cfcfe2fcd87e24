/*
 * Progress view used as a popup frame. Close and SetTitle forward to the Closed and TitleChange
 * events when they have subscribers, DialogResult is a plain stored flag, and Cancel reports false
 * and raises Closed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Kies.UI.Dialogs;

namespace Kies.UI.Controls
{
    public partial class BasicProgressControl : UserControl, IPopupFrame
    {
        #region IPopupFrame 맴버

        public event Close Closed;
        public event SetTitle TitleChange;
        public void Close()
        {
            if (Closed != null)
                Closed();
        }

        public void SetTitle(string title)
        {
            if (TitleChange != null)
                TitleChange(title);
        }

        bool _bResult = false;

        public bool DialogResult
        {
            get { return _bResult; }
            set { _bResult = value; }
        }

        #endregion

        public BasicProgressControl()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(BasicProgressControl_Loaded);
        }

        void BasicProgressControl_Loaded(object sender, RoutedEventArgs e)
        {
                // The warning label is shown only when it has content at load time. A null Content
                // collapses it so that it takes no space.
                if(ui_lblWarning.Content != null)
                {
                    ui_lblWarning.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    ui_lblWarning.Visibility = System.Windows.Visibility.Collapsed;
                }
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Closed();
        }



    }
}
