namespace Kies.Common.DeviceServiceLib.Interface.FileService
{
    /// <summary>
    /// A folder on a device or on the PC, as the file service hands it out.
    /// </summary>
    public interface IFolder_
    {
    }
}
