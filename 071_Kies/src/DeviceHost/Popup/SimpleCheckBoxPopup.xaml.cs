/*
 * Popup frame showing a text message with a checkbox and OK and Cancel buttons. Each button stores
 * its MessageBoxResult in Result and then raises Closed, so a caller reads Result and IsChecked
 * after the Closed event. The checkbox's Checked and Unchecked handlers keep IsChecked in step
 * with the box.
 */
using System.Windows;
using System.Windows.Controls;
using Kies.UI.Dialogs;

namespace DeviceHost.Popup
{

    public partial class SimpleCheckBoxPopup : UserControl, IPopupFrame
    {
        private bool _isChecked = false;

        public bool IsChecked
        {
            get { return _isChecked; }
            // The setter stores the field only; the checkbox is changed only through its own
            // events.
            set { _isChecked = value; }
        }

        public event Close Closed;
        public event SetTitle TitleChange;

        /// <summary>
        /// A plain stored flag; neither button sets it.
        /// </summary>
        private bool _dialogResult;
        public bool DialogResult
        {
            get { return _dialogResult; }
            set { _dialogResult = value; }
        }

        public MessageBoxResult Result { get; set; }

        public SimpleCheckBoxPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads and writes the text block directly, so it can be set any time after construction.
        /// </summary>
        public string ContentString
        {
            get { return ui_tbkContentString.Text; }
            set { ui_tbkContentString.Text = value; }
        }

        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.OK;
            // Result is set before Close so that Closed handlers already see the chosen button.
            Close();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.Cancel;
            Close();
        }

        private void ui_chkCHB_Checked(object sender, RoutedEventArgs e)
        {
            _isChecked = true;
        }

        private void ui_chkCHB_Unchecked(object sender, RoutedEventArgs e)
        {
            _isChecked = false;
        }

        /// <summary>
        /// With no Closed subscribers this does nothing and the popup stays open.
        /// </summary>
        public void Close()
        {
            if (null != Closed)
            {
                Closed.Invoke();
            }
        }

        public void SetTitle(string title)
        {
            if (null != TitleChange)
            {
                TitleChange.Invoke(title);
            }
        }

    }
}
