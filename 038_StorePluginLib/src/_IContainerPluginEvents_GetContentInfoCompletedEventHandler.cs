/*
 * Delegate matching GetContentInfoCompleted's signature, so managed handlers receive its result
 * string.
 */
namespace StorePluginLib
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _IContainerPluginEvents_GetContentInfoCompletedEventHandler([MarshalAs(UnmanagedType.BStr)] string resultData);
}
