/*
 * Contract for a list of data items bound to a device. Init attaches an IDeviceConnection. The
 * load, delete, save and update calls each take a completion callback and return a ulong. Events
 * report created, deleted and changed items, and the end of a sync.
 */
#region

using System.Collections.Generic;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Interface.DeviceDataService;

#endregion

namespace Kies.Common.DeviceServiceLib.Interface.DeviceDataService
{
    public interface IDataContainer
    {
        List<IDataItem> ItemList { get; }

        bool IsAllActionsComplete { get; }

        IDataItem this[int index] { get; set; }

        IDeviceConnection DeviceConnection { get; }

        int ActionCount { get; set; }

        ulong LoadData(ActionResultHandler resultOfSync);
        ulong DeleteItem(uint itemID, ActionResultHandler resultOfSync);
        ulong SaveItemInDevice(uint itemID, ActionResultHandler resultOfSync);
        ulong UpdateItem(uint itemID, ActionResultHandler resultOfSync);
        bool Init(IDeviceConnection connection);
        void DeInit();
        /// <summary>
        /// Takes a ulong action ID, which is the same type that the load, delete, save and update
        /// calls return.
        /// </summary>
        bool CancelAction(ulong actionID);

        event System.EventHandler ItemCreated;
        event System.EventHandler ItemDeleted;
        event System.EventHandler ItemChanged;
        event System.EventHandler SyncStatusEnded;
    }
}
