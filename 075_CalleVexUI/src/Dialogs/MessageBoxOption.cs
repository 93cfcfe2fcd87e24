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
        // Names the video converter uses.
        None = OK,
        Normal = OK,
        OKCancel = OKCANCEL,
        YesNo = YESNO,
        // Names that the message viewer uses.
        YesNoCancel = YESNOCANCEL,
        Close = OK
    }
}
