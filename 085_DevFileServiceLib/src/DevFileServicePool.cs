namespace DevFileServiceLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interface of the device file service pool: `new DevFileServicePool()` creates a
    /// DevFileServicePoolClass, whose default source interface is _IDevFileServiceEvents.
    /// </summary>
    [ComImport]
    [Guid("4C120D33-0167-4E59-A2A2-DF1EE624BB50")]
    [CoClass(typeof(DevFileServicePoolClass))]
    public interface DevFileServicePool : IDevFileServicePool, _IDevFileServiceEvents_Event
    {
    }
}
