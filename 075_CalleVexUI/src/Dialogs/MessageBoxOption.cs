using System.Windows;
using System.Windows.Controls;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// OK is 0 and the default; EXITCANCEL is last, value 5.
    /// </summary>
    public enum MessageBoxOption
    {
        OK,
        OKCANCEL,
        YESNO,
        YESNOCANCEL,
        ALLYESNO,
        EXITCANCEL,
        // Names that the memo widget uses.
        YesNo = YESNO,
        YesNoCancel = YESNOCANCEL,
        Ok = OK
    }
}
