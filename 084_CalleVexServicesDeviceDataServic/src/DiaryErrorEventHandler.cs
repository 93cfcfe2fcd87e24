/*
 * Declares a void callback type whose only argument is an Exception.
 */
using System;

using CalleVex.Common.Data;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    public delegate void DiaryErrorEventHandler(Exception e);  
}
