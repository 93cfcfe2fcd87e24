using System.Timers;
using System.Windows;
using System.Windows.Controls;
namespace CalleVex.UI.Dialogs
{
    public enum ProgressDlgResult
    { 
        /// <summary>
        /// Cancel is 0, so an unset result reads as Cancel.
        /// </summary>
        Cancel, CheckNow, CheckLater,
        // Names that the widgets use.
        OK,
        Confirm,
        None,
        CheckResult,
        // Names that the phone book widget uses.
        No,
    }
}
