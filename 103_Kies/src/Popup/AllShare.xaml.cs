/*
 * Popup content offering to install the item named by Res.MNU_AllShare. The install and cancel
 * buttons write true or false to DialogResult and then raise Closed, so the host reads the choice
 * from its Closed handler, while InstallString supplies the localized prompt text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Kies.Locale.Resources;
using Kies.UI.Dialogs;

namespace Kies.Popup
{
    public partial class AllShare : UserControl, IPopupFrame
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
            // Called without a null check, so the host must subscribe to Closed before the popup's
            // buttons are used.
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
            _TitleChange(title);
        }
        #endregion

        public string InstallString
        {
            // Res.MSG_Install serves as the format string and Res.MNU_AllShare fills its {0}
            // placeholder; the text is rebuilt on every read.
            get { return string.Format(Res.MSG_Install, Res.MNU_AllShare); }
        }

        public AllShare()
        {
            InitializeComponent();

            
        }
        private bool _DialogResult;

        public bool DialogResult
        {
            get { return _DialogResult; }
            set { _DialogResult = value; }
        }

        private void btnInstall_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Cancel also closes the popup, leaving DialogResult false for the host to read.
            DialogResult = false;
            Close();
        }

        
    }
}
