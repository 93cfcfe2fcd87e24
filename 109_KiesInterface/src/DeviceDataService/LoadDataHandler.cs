/*
 * Callback type that IEBook.Load takes: a response code and the packed list data as bytes.
 */
namespace Kies.Interface.DeviceDataService
{
    public delegate void LoadDataHandler(long response, byte[] mediaLibraryData);
}
