namespace CalleVex.UI.Controls
{
    /// <summary>
    /// What a transfer item's progress stands for: the copy itself or the conversion before it.
    /// </summary>
    public enum TransferMode
    {
        TRANSFER_MODE,
        CONVERT_MODE
    }
}
