/*
 * Event args contract exposing a device and a device connection, both settable, as IDevice and
 * IDeviceConnection.
 */
namespace CalleVex.UI.Events
{
    #region using

    using System.Windows;
    using CalleVex.Common.Interfaces.DeviceManagement;

    #endregion using

    public interface IDeviceWidgetEventArgs
    {
        IDevice Device { get; set; }

        IDeviceConnection DeviceConnection { get; set; }
    }
}
