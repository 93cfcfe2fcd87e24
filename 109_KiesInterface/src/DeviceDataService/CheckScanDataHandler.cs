/*
 * Callback type that IEBook.CheckScan takes, handing back the scan status as an unsigned number.
 */
namespace Kies.Interface.DeviceDataService
{
    public delegate void CheckScanDataHandler(uint scanStatus);
}
