using System.Windows.Controls;

namespace CalleVex.UI.Controls
{
    /// <summary>
    /// None is 0 and the default; Radio is 1 and ButtonList is 2.
    /// </summary>
    public enum PimsListCtrlStyleType
    {
        None,
        Radio,
        ButtonList,
        // Names that the widgets use.
        IconType2,
        // Names that the phone book widget uses.
        Text_Icon,
        Type6,
        TypeC,
    }
}
