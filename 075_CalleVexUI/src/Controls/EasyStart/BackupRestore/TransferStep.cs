/*
 * Four ordered transfer steps, Step1 through Step4, valued 0 to 3.
 */
namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    public enum TransferStep { Step1, Step2, Step3, Step4 }
}
