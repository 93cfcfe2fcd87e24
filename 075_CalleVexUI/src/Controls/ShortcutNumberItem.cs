/*
 * Holds the number, label, rate, tooltip and name of one shortcut number entry as plain
 * properties.
 */
using System.Windows.Controls;
using System.Windows;

using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using KeyEventHandler = System.Windows.Input.KeyEventHandler;

using CalleVex.Common.Resources;

namespace CalleVex.UI.Controls
{
    #region [ShortcutNumberItem]

    public class ShortcutNumberItem
    {

        private string _toolTip;
        private string _phoneNumber;
        private string _content;
        private int _rate;

        public int Rate
        {
            get { return _rate; }
            set { _rate = value; }
        }

        public string Content
        {
            get { return _content; }
            set { _content = value; }
        }

        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set
            {
                // A null or empty value is ignored, so the earlier number stays.
                if (value != null && value.Length > 0)
                {
                    _phoneNumber = value;
                }
            }
        }

        public string Name
        {
            get;
            set;
        }

        public string ToolTip
        {
            get { return _toolTip; }
            set
            {
                // As with PhoneNumber, a null or empty tooltip leaves the earlier one in place.
                if (value != null && value.Length > 0)
                {
                    _toolTip = value;
                }
            }
        }
    } 
    #endregion [ShortcutNumberItem]
}
