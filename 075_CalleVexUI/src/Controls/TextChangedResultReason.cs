using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// LOSTFOCUS is 0 and the default; ENTER is 1 and ESC is 2.
    /// </summary>
    public enum TextChangedResultReason { LOSTFOCUS, ENTER, ESC, Press_Enter = ENTER, Press_Escape = ESC, WidgetNameChagned = ESC + 1, Escape = ESC,
 // Name that the contents manager (091) uses.
 Canceled = ESC
}
}
