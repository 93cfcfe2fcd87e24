/*
 * Declares the contract of a center that tracks AllShare devices: a list of connected
 * IAllShareDevice objects, one current selection, and events for list changes, selection changes,
 * state changes and clearing of the list. RequestCurrentDeviceState and ResearchAllShareDevices
 * return nothing, so callers learn their results only through the properties and the four events.
 */
using System.Collections.Generic;

namespace Kies.Interface.AllShare
{
    public enum DeviceChangedType
    {
        Unknown = 0,
        Connected = 1,
        Disconnected = 2
    }

    /// <summary>
    /// The PlayState of IAllShareDevice and the CurrentStateChanged event both report values of
    /// this enum.
    /// </summary>
    public enum AllShareState
    {
        STOPPED = 0,
        BUFFERING = 1,
        PLAYING = 2,
        PAUSED = 3,
        UNKNOWN = 4,
        ERROR = 5,
    }

    public delegate void OnDeviceListChangedEvent(DeviceChangedType type, IAllShareDevice device);
    public delegate void OnCurrentSelectedDeviceChangedEvent(IAllShareDevice oldDevice, IAllShareDevice newDevice);
    public delegate void OnCurrentStateChangedEvent(AllShareState state);
    public delegate void OnDeviceListClearEvent();

    // delegate declare for Device
    public delegate void OnDeviceConnectionEvent(IAllShareDevice device);
    public delegate void OnStateChangedEvent(IAllShareDevice device, AllShareState state);

    public interface IAllShareCenter
    {
        bool IsInitialized { get; set; }

        bool IsContainDevice { get; }

        List<IAllShareDevice> ConnectedDeviceList { get; }

        IAllShareDevice CurrentSelectedDevice { get; set;}

        event OnDeviceListChangedEvent DeviceChanged;
        event OnCurrentSelectedDeviceChangedEvent CurrentSelectionChanged;
        event OnCurrentStateChangedEvent CurrentStateChanged;
        event OnDeviceListClearEvent DeviceListCleared;

        void RequestCurrentDeviceState();

        // Recall AllShare Device Find Api
        void ResearchAllShareDevices();
    }
}
