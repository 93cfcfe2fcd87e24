/*
 * Handler signatures for device change, install and sideloading events, each taking the sender and
 * its own argument type.
 */
namespace Kies.Plugin.AStore.Controllers.Engines.DeviceEngine {
    public delegate void AStoreDeviceChangedEventHandler(object sender, AStoreDeviceEventArgs args);

    public delegate void AStoreInstallEventHandler(object sender, AStoreInstallEventArgs args);

    public delegate void AStoreSideloadingEventHandler(object sender, AStoreSideloadingEventArgs args);
}
