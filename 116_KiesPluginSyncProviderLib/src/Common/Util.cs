namespace Kies.Common.DeviceServiceLib.DeviceDataService.Common
{
    /// <summary>
    /// Constants of the device data service's text handling, under the name the phone providers
    /// give them. They stand here, not in the device data service, whose own files name
    /// "Common.DeviceServiceLib..." from inside that namespace.
    /// </summary>
    public static class Util
    {
        /// <summary>The Windows code page of UTF-16 text, in which a character takes two bytes.</summary>
        public const int CP_WINUNICODE = 1200;
    }
}
