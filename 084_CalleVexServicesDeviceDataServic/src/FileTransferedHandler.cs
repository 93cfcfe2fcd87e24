/*
 * Declares a parameterless void callback type, so handlers are passed no data.
 */
using CalleVex.Common.Data;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    public delegate void FileTransferedHandler();
}
