/*
 * Event delegate signature passing the sender and an AStoreInstallEventArgs payload.
 */
using System;

namespace CalleVex.Widget.AStore.Controllers
{
    public delegate void AStoreInstallEventHandler(Object sender, AStoreInstallEventArgs args);
}
