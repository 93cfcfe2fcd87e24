namespace Kies.Plugin.AStore.Controllers
{
    /// <summary>
    /// Takes a phone off the user's phone list at the store (deleteDevice.as): the phone's id goes
    /// as the request's deviceId.
    /// </summary>
    public sealed class AStoreDeleteDeviceRequestArgs : AStoreDeviceInfoRequstArgs
    {
        public AStoreDeleteDeviceRequestArgs(string deviceId)
            : base(deviceId)
        {
        }
    }
}
