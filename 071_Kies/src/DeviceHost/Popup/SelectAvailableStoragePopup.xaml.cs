/*
 * Implements a popup frame that returns a yes/no result. The confirm and cancel buttons store the
 * answer and then raise Closed, so a host that handles Closed can read DialogResult from the
 * handler. TitleChange lets the popup ask its host to change the frame's title.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

using Kies.UI.Dialogs;

namespace DeviceHost.Popup
{
    public partial class SelectAvailableStoragePopup : UserControl, IPopupFrame
    {
        #region Member Variable

        /// <summary>
        /// Backing field for DialogResult. The button handlers also write to it directly.
        /// </summary>
        public bool _DialogResult;

        /// <summary>
        /// Private delegate behind the Closed accessors. It stays null until a handler is added.
        /// </summary>
        private event Close closedHandler; //Event for Popup Close
        private event SetTitle titleChangeHandler; //Event for Title Name Setting

        #endregion

        #region Constructor

        public SelectAvailableStoragePopup()
        {
            InitializeComponent();

        }

        #endregion

        #region Event Handler

        public event Close Closed
        {
            add
            {
                closedHandler += value;
            }

            remove
            {
                closedHandler -= value;
            }
        }

        /// <summary>
        /// Invokes the subscribers with no null check, so at least one Closed handler must be
        /// attached before Close runs, or a NullReferenceException is thrown.
        /// </summary>
        public void Close()
        {
            closedHandler();
        }

        public event SetTitle TitleChange
        {
            add
            {
                titleChangeHandler += value;
            }

            remove
            {
                titleChangeHandler -= value;
            }
        }

        /// <summary>
        /// Same rule as Close: with no TitleChange handler attached, this call throws a
        /// NullReferenceException.
        /// </summary>
        public void SetTitle(string title)
        {
            titleChangeHandler(title);
        }

        #endregion

        #region IPopupInterface Implementation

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

        #region Event

        private void OnConfirmClick(object sender, RoutedEventArgs e)
        {
            // The result is stored before Close, so a Closed handler that reads DialogResult sees
            // true.
            _DialogResult = true;
            Close();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            _DialogResult = false;
            Close();
        }

        #endregion
    }
}
