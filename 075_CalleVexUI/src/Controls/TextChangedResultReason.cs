using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// LOSTFOCUS is 0 and the default; ENTER is 1 and ESC is 2.
    /// </summary>
    public enum TextChangedResultReason { LOSTFOCUS, ENTER, ESC, Press_Enter = ENTER, Press_Escape = ESC, WidgetNameChagned = ESC + 1, Escape = ESC,
        // Names that the phone book widget uses.
        ImplicitManual = WidgetNameChagned + 1,
        // Name the main stage's My Computer (092) uses for an edit called off.
        Cancel = ESC,
        // Name that the contents manager (091) uses.
        Canceled = ESC }
}
