/*
 * Declares a void callback type whose only argument is a DiarySavedEventArgs.
 */
using CalleVex.Common.Data;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    public delegate void DiarySavedHandler(DiarySavedEventArgs e);
}
