/*
 * Device-backed list of IDataItem records: Init binds a connection; LoadData, DeleteItem,
 * SaveItemInDevice and UpdateItem each return a ulong action ID and report completion through an
 * ActionResultHandler, and CancelAction takes such an ID. Items are also reachable by index, and
 * three events signal items created, deleted and changed.
 */
using System;
using System.Collections.Generic;

using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Common.Interfaces.DeviceDataService
{
    public interface IDataContainer
    {
        List<IDataItem> ItemList { get; }

        IDataItem this[int index]
        {
            get;
            set;
        }

        ulong LoadData(ActionResultHandler resultOfSync);

        ulong DeleteItem(uint itemID, ActionResultHandler resultOfSync);

        ulong SaveItemInDevice(uint itemID, ActionResultHandler resultOfSync);

        ulong UpdateItem(uint itemID, ActionResultHandler resultOfSync);

        bool Init(IDeviceConnection connection);

        void DeInit();

        bool CancelAction(ulong actionID);

        event EventHandler ItemCreated;

        event EventHandler ItemDeleted;

        event EventHandler ItemChanged;

        IDeviceConnection DeviceConnection { get; }

        int ActionCount { get; set; }
    }
}
