using System;

namespace CalleVex.Widget.AStore.Controllers.Engines
{
    /// <summary>
    /// Event delegate signature passing the sender and an AStoreWebDownloadEventArgs payload.
    /// </summary>
    public delegate void AStoreWebDownloadEventHandler(Object sender, AStoreWebDownloadEventArgs args);
}
