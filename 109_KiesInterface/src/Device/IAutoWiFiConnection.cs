/*
 * Starts, toggles and removes automatic Wi-Fi connection for a device host; each start call takes
 * the host and a state flag.
 */
using Kies.Interface.Framework;


namespace Kies.Interface.Device
{
    public interface IAutoWiFiConnection
    {
        void StartAutoWiFiConnection(IDeviceHost deviceHost, bool autoWiFiConnectionState);

        void StartAutoWiFiIconToggle(IDeviceHost deviceHost, bool autoWiFiConnectionState, bool Toggle);

        bool GetAutoConnectionCheckToggle();

        void RemoveAutoWiFiConnection();
    }
}
