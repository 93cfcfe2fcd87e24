/*
 * Declares a void callback type whose only argument is a DiaryLoadedEventArgs.
 */
using CalleVex.Common.Data;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    public delegate void DiaryLoadedHandler(DiaryLoadedEventArgs e);
}
