using CalleVex.Common.Util;
using System.Collections.ObjectModel;

namespace CalleVex.Common.Data
{
    // shortcut data structure
    public class ShortcutData
    {
        /// <summary>
        /// Display name of the contact who owns the number, shown with the shortcut.
        /// </summary>
        public string TelOwnerName { get; set; }         // the owner name of the telephone number
        public string TelNumber { get; set; }            // telephone number
        /// <summary>
        /// Same meaning as pbTelItem.TelShortcut, where -1 means none.
        /// </summary>
        public int Shortcut { get; set; }                // shortcut of telephone number
    }

    // list of shortcut data
    public class ShortcutDatas : ObservableCollection<ShortcutData>
    {
    }
}
