/*
 * Transfer outcome: none yet, success, failure, or cancelled.
 */
namespace CalleVex.UI.Controls.EasyStart.MDGTransfer
{
    public enum TransferResult { None, Success, Failed, Cancel }
}
