namespace CalleVex.UI.Controls
{
    /// <summary>
    /// How a message box frame stands to the frame that opens it: Separate opens it as a frame
    /// of its own (the transfer result), laid out as the two-argument MessageBoxFrame does.
    /// </summary>
    public enum Mode { Separate }
}
