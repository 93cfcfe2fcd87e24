/*
 * Device connection states; Connected is 0, so an unset field reads Connected.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public enum AStoreDeviceIs
    {
        Connected,
        Disconnected,
        NotSupported,
        InvalidConnection,

        AirPlaneMode
    }
}
