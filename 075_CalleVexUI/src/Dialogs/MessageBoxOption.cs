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

        // Names the widget code uses for the same options.
        Ok = OK,
        OKOnly = OK,
        SINGLE_CONFIRM = OK,
        YesNo = YESNO,
        // Names that the widgets use.
        YesNoCancel = YESNOCANCEL,
        // Names that the message viewer uses.
        Close = OK,
        // Name that the video player uses: yes and no without a cancel button.
        HiddenCancelButton = YESNO,
        // Name that the podcast widget uses for its one-button error box.
        Cancel = OK,
        // Names that the memo widget uses.
        // Names that the to-web dialog uses.
        OKCancle = OKCANCEL,
        // Names that the memo widget uses.
        // Names that the calendar (089) uses.
        Confirm = OK,
        // Names that the phone book widget uses.
        Default = OK,
        Yes = OK,
        CloseOnly = OK,
        YesAndNo = YESNO,
        YesNoAndCancel = YESNOCANCEL,
        // Names that the image viewer uses for its error notes, which have one button.
        Error = OK,
        No = OK,
        // Name that the main stage (092) uses for a yes/no question.
        Two_Button = YESNO,
        // Names that the DLNA widget (023) uses for its one-button boxes.
        OkOnly = OK,
        OkOption = OK,
        OnlyConfirm = OK,
        NONE = OK,
        // Names that the contents manager (091) uses.
        OKButton = OK,
        OkButton = OK,
        OK_CANCEL = OKCANCEL,
        // Name that the Korean store UI (018) uses for its one-button box.
        OnlyOK = OK,
        // Name that the online shop (094) uses.
        YES_NO = YESNO,
        // Names that the AStore widget (035) uses.
        OkCancel = OKCANCEL,
        CancelOkCancel = OKCANCEL
    }
}
