/*
 * Event delegate signature passing the sender and an AStorePopupBaseEventArgs payload.
 */
using System;

namespace CalleVex.Widget.AStore.Controllers
{
    public delegate void AStorePopupEventHandler(Object sender, AStorePopupBaseEventArgs args);
}
