/*
 * Four ordered transfer steps, Step1 to Step4, valued 0 to 3.
 */
namespace CalleVex.UI.Controls.EasyStart.MDGTransfer
{
    public enum TransferStep { Step1, Step2, Step3, Step4 }
}
