/*
 * Event delegate signature passing the sender and an AStoreDeviceEventArgs payload.
 */
using System;

namespace CalleVex.Widget.AStore.Controllers
{
    public delegate void AStoreDeviceChangedEventHandler(Object sender, AStoreDeviceEventArgs args);
}
