/*
 * Event delegate signature passing the sender and an AStoreSideloadingEventArgs payload.
 */
using System;

namespace CalleVex.Widget.AStore.Controllers
{
    public delegate void AStoreSideloadingEventHandler(Object sender, AStoreSideloadingEventArgs args);
}
