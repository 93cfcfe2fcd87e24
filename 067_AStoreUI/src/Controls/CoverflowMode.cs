using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Threading;

using CalleVex.UI;
using CalleVex.Common;

namespace AStoreUI.Controls
{
    /// <summary>
    /// Coverflow의 타입
    /// Top Paid, Top Free 앱, Event Sale 앱
    /// </summary>
    public enum CoverflowMode
    { 
        /// <summary>
        /// Declaration order fixes the values TopPaid 0, TopFree 1, Event 2.
        /// </summary>
        TopPaid,
        TopFree,
        Event
    }
}
