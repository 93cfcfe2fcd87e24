namespace Kies.Plugin.AStore.Controllers.Utils
{
    /// <summary>
    /// AStore device util, CIS 에서 사용하는 Device Name 을 폐스트럭 정책에 맞도록 변경하는 등의 작업을 한다.
    /// </summary>
    public sealed class AStoreDeviceUtil
    {
        /// <summary>
        /// AStore 에서 사용하도록 Device Name 을 가공한다.
        /// </summary>
        public static string AdjustDeviceName(string devName)
        {
            // Maps a device name from the device information source to the name the store expects.
            // Names without a mapping are passed through unchanged.
            switch (devName)
            {
                // #1790 : GT-B7810(Omnia II) 이 RTL 단말이여서 CIS 에서는 통상 Windows Phone 단말로 
                //         구분하지만, AStore 에서는 다른 Device Name 으로 노출해야 함.
                case "Omnia" :
                    // Omnia is shown to the store as SGH-i900 and not as the generic name.
                    return "SGH-i900";
                default:
                    return devName;
            }
        }
    }
}
