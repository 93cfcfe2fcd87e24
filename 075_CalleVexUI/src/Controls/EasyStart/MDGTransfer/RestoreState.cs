/*
 * Restore states for MDGTransfer: ready, restoring, then success, failed, overflow, disc full, or
 * cancel.
 */
namespace CalleVex.UI.Controls.EasyStart.MDGTransfer
{
    public enum RestoreState { None, Ready, Restoring, Success, Failed, ItemOverFlow, DiscFull, Cancel }
}
