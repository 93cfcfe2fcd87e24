using CalleVex.UI.Events;

namespace CalleVex.UI.Controls {
    /// <summary>
    /// Sender-then-args handler whose args type comes from CalleVex.UI.Events.
    /// </summary>
    public delegate void MainCanvasSizeEventHandler(object obj, MainCanvasSizeEventArgs args);
}
