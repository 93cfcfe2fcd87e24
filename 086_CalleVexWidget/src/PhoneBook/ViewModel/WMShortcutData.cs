/*
 * Value type holding shortcut settings: a support flag, an integer minimum and maximum, and a
 * limit stored as a string.
 */
using System.Windows;
using System.Windows.Threading;

using CalleVex.Common.Interfaces.DeviceDataService;
using  CalleVex.Common;
using  CalleVex.Common.Interfaces;
using  CalleVex.UI.Controls;
using  CalleVex.Widget.PhoneBook.View;
namespace CalleVex.Widget.PhoneBook.ViewModel
{
    public struct WMShortcutData
    {
        /// <summary>
        /// As a struct, its default value has false and zero for these fields and null for the
        /// limit.
        /// </summary>
        public bool GetWMShortcutSupport { get; set; }
        public int WMShortcutMinValue { get; set; }
        public int WMShortcutMaxValue { get; set; }
        public string WMShortcutLimit { get; set; }
    }

}
