/*
 * Asks how to handle a calendar item that duplicates an existing one. Setting DuplcatedItem fills
 * two text blocks with the item's label and start date. The radio buttons set Option, the check
 * box sets IsApplyAll, and the OK and Cancel buttons set Result and close the hosting SubFrame.
 * SubFrameInstance must therefore be assigned before either button is clicked.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.UI;
using CalleVex.Common;

namespace CalleVex.Widget.Calendar.Popup
{
    public partial class DuplicatePopup : UserControl
    {
        private DuplicateOption _option;
        /// <summary>
        /// Each write to Option moves the value it replaces into this field.
        /// </summary>
        private DuplicateOption _preOption = DuplicateOption.None;

        private bool _isApplyAll = false;

        public SubFrame SubFrameInstance { get; set; }

        public MessageBoxResult Result { get; set; }

        public DuplicateOption Option
        {
            get
            {
                return _option;
            }
            set
            {
                _preOption = _option;
                _option = value;
            }
        }

        public bool IsApplyAll
        {
            get
            {
                return _isApplyAll;
            }
        }

        private CalendarItem _duplicatedItem;
        public CalendarItem DuplcatedItem
        {
            get
            {
                return _duplicatedItem;
            }
            set
            {
                _duplicatedItem = value;

                // Subject is shown when it is non-empty; otherwise Detail is shown. An item with
                // subject "Meeting" gives "[Meeting", and the second block adds "/" plus the short
                // start date and "]".
                ui_tbkContent1.Text = string.Format("[{0}",
                    _duplicatedItem.Subject.Length > 0 ? _duplicatedItem.Subject : _duplicatedItem.Detail);
                
                ui_tbkContent2.Text = string.Format("/{0}]", _duplicatedItem.StartTime.ToShortDateString());

                
            }
        }

        public DuplicatePopup()
        {
            InitializeComponent();

            // Set Default Value
            Result = MessageBoxResult.Cancel;
        }

        // Executes when the user clicks OK button.
        private void ui_btnOK_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.OK;
            SubFrameInstance.Close();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.Cancel;
            SubFrameInstance.Close();
        }
        #region event handler
        private void OptionRadioButton_Click(object sender, RoutedEventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            // Only the button that becomes checked changes Option; unchecked events are ignored.
            if (radioButton.IsChecked == true)
            {
                // Tags are compared in lower case, so "OverWrite" and "overwrite" both match. An
                // unknown tag leaves Option unchanged.
                string option = radioButton.Tag.ToString().ToLower();
                switch(option)
                {
                    case "overwrite":
                        Option = DuplicateOption.OverWrite;
                        break;
                    case "add":
                        Option = DuplicateOption.Add;
                        break;
                    case "exclude":
                        Option = DuplicateOption.Exclude;
                        break;
                    default:
                        break;
                }
            }
        }
        private void ui_chkApplyAll_Checked(object sender, RoutedEventArgs e)
        {
            _isApplyAll = true;
        }

        private void ui_chkApplyAll_Unchecked(object sender, RoutedEventArgs e)
        {
            _isApplyAll = false;
        }
        #endregion
    }
}
