/*
 * Popup content that shows a message and one button. Clicking the button sets DialogResult to true
 * and raises Closed, so the hosting dialog can read the result when it closes.
 */
#region

using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;

#endregion

namespace Kies.Common.DeviceService
{
    /// <summary>
    /// Interaction logic for DuplicatedItem.xaml
    /// </summary>
    public partial class DuplicatedItem : UserControl, IPopupFrame
    {
        #region Events (2) 

        public event Close Closed;
        public event Kies.UI.Dialogs.SetTitle TitleChange;

        #endregion Events 

        public DuplicatedItem()
        {
            InitializeComponent();

            // Gives the only button keyboard focus once the control has loaded.
            this.Loaded += new RoutedEventHandler(ErrorPopup_Loaded);
        }

        void ErrorPopup_Loaded(object sender, RoutedEventArgs e)
        {
            ui_btn_InformationUpdate.Focus();
        }

        #region Public Methods (3) 

        /// <summary>
        /// Does nothing if no host has subscribed to Closed.
        /// </summary>
        public void Close()
        {
            if (Closed != null)
            {
                Closed();
            }
        }


        public bool DialogResult
        {
            set;
            get;
        }

        /// <summary>
        /// Forwards the title to a subscribed host; does nothing otherwise.
        /// </summary>
        public void SetTitle(string title)
        {
            if (TitleChange != null)
                TitleChange(title);
        }

        #endregion Public Methods 

        #region Event Handler

        private void ui_btn_InformationUpdate_Click(object sender, RoutedEventArgs e)
        {
            // Set before Close so the value is already in place when Closed handlers run.
            this.DialogResult = true;
            Close();
        }
        #endregion

        public void SetMsg(string msg)
        {
            ui_txtMsg.Text = msg;
        }
    }
}
