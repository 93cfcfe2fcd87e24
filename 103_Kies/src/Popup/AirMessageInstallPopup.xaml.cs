/*
 * Popup content asking the user to install or cancel. Each button handler stores the choice in
 * DialogResult and only then raises Closed, so a host subscribed to Closed can read DialogResult
 * inside its handler to learn which button was pressed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Kies.UI.Dialogs;

namespace Kies.Popup
{
    public partial class AirMessageInstallPopup : UserControl, IPopupFrame
    {
        #region [ Event Handler ]

        private Close _Closed;

        /// <summary>
        /// Window 종료 요청시 호출.
        /// </summary>
        public event Close Closed
        {
            add { _Closed += value; }
            remove { _Closed -= value; }
        }

        /// <summary>
        /// Closed 이벤는 호출.
        /// </summary>
        public void Close()
        {
            // The delegate is invoked without a null check, so a Closed handler must be attached
            // before either button can be clicked.
            _Closed();
        }

        private SetTitle _TitleChange;

        /// <summary>
        /// 부모 메세지 박스 Title Change Event.
        /// </summary>
        public event SetTitle TitleChange
        {
            add { _TitleChange += value; }
            remove { _TitleChange -= value; }
        }

        /// <summary>
        /// 부모 메세지 박스 Title Change Event 를 호출.
        /// </summary>
        /// <param name="title"></param>
        public void SetTitle(string title)
        {
            // Likewise requires a TitleChange subscriber before it is called.
            _TitleChange(title);
        }
        #endregion

        public AirMessageInstallPopup()
        {
            InitializeComponent();
        }

        private bool _DialogResult;

        public bool DialogResult
        {
            get { return _DialogResult; }
            set { _DialogResult = value; }
        }

        private void ui_btnInstall_Click(object sender, RoutedEventArgs e)
        {
            // Set before Close so the value is already in place when Closed handlers run.
            DialogResult = true;
            Close();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

    }
}
