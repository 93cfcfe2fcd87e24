using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CalleVex.Widget.ImageEditor.CustomControl
{
    /// <summary>
    /// The editor's value box: a text box that takes digits (and a leading minus) only.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        private static readonly Regex NotNumeric = new Regex("[^0-9-]");

        public NumericTextBox()
        {
            PreviewTextInput += NumericTextBox_PreviewTextInput;
            DataObject.AddPastingHandler(this, NumericTextBox_Pasting);
        }

        /// <summary>
        /// Unhooks the box's own input handlers before its view is dropped.
        /// </summary>
        public void RleaseEvent()
        {
            PreviewTextInput -= NumericTextBox_PreviewTextInput;
            DataObject.RemovePastingHandler(this, NumericTextBox_Pasting);
        }

        private void NumericTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = NotNumeric.IsMatch(e.Text);
        }

        private void NumericTextBox_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            string text = e.DataObject.GetData(typeof(string)) as string;
            if (text == null || NotNumeric.IsMatch(text))
                e.CancelCommand();
        }
    }
}
