using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CalleVex.UI.Dialogs
{
    /// <summary>
    /// Transfer is 0 and therefore the default WorkType.
    /// </summary>
    public enum WorkType { Transfer, Loading, Delete, SAVE_DONE, TransferCompleted, Saving, PC_TO_DEVICE, DEVICE_TO_PC, Save = Saving,
        // Names that the phone book widget uses.
        Exporting = DEVICE_TO_PC + 1 }

}
