using System;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Data;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.PhoneBook.Popups
{
    /// <summary>
    /// Speed-dial pad for one phone number: one button per usable number from ShortcutMinValue
    /// to Maximum; numbers listed in LimitNumbers or held by another phone number are disabled.
    /// </summary>
    public partial class ChooseShortcut2 : UserControl
    {
        private readonly string _telNumber;

        public ChooseShortcut2(string telNumber)
        {
            this.InitializeComponent();
            _telNumber = telNumber;
            this.ShortcutMinValue = 1;
            this.SelectedNumber = -1;
            this.ui_tbkNumber.Text = telNumber;
        }

        public int Maximum { get; set; }

        public int ShortcutMinValue { get; set; }

        /// <summary>
        /// Comma-separated numbers that the phone reserves (for example the voice mail key).
        /// </summary>
        public string LimitNumbers { get; set; }

        public SubFrame SubFrameInstance { get; set; }

        /// <summary>
        /// The number chosen on the pad; -1 when it was deleted. Cancel keeps the number the pad
        /// was drawn with.
        /// </summary>
        public int SelectedNumber { get; private set; }

        /// <summary>
        /// Draws the pad; current is this number's present speed dial (-1 for none).
        /// </summary>
        public void RenderPad(ShortcutDatas shortcutList, int current)
        {
            this.SelectedNumber = current;
            this.ui_pnlPad.Children.Clear();
            this.ui_pnlPad.Maximum = this.Maximum;

            for (int number = this.ShortcutMinValue; number <= this.Maximum; number++)
            {
                Button button = new Button();
                button.Content = number.ToString();
                button.Tag = number;
                button.IsEnabled = !IsLimited(number) && !IsHeldByOther(shortcutList, number);
                if (number == current)
                {
                    button.FontWeight = FontWeights.Bold;
                }
                button.Click += this.ui_btnNumber_Click;
                this.ui_pnlPad.Children.Add(button);
            }
        }

        private bool IsLimited(int number)
        {
            if (string.IsNullOrEmpty(this.LimitNumbers))
            {
                return false;
            }
            foreach (string limit in this.LimitNumbers.Split(','))
            {
                int value;
                if (Int32.TryParse(limit.Trim(), out value) && value == number)
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsHeldByOther(ShortcutDatas shortcutList, int number)
        {
            if (shortcutList == null)
            {
                return false;
            }
            foreach (ShortcutData data in shortcutList)
            {
                if (data.Shortcut == number && data.TelNumber != _telNumber)
                {
                    return true;
                }
            }
            return false;
        }

        private void ui_btnNumber_Click(object sender, RoutedEventArgs e)
        {
            this.SelectedNumber = (int)((Button)sender).Tag;
            Close();
        }

        private void ui_btnDelete_Click(object sender, RoutedEventArgs e)
        {
            this.SelectedNumber = -1;
            Close();
        }

        private void ui_btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Close()
        {
            if (this.SubFrameInstance != null)
            {
                this.SubFrameInstance.Close();
            }
        }
    }
}
