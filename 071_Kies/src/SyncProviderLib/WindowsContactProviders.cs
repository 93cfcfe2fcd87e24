using System;
using Microsoft.Synchronization;
using CalleVex.Sync;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// UNFINISHED, declaration only: the contact sync target for the Windows Address Book
    /// (SyncVM_Phonebook's "Windows address" choice), in the family of 116's contact providers.
    /// Its store is not read yet, so it reports no items of its own. It belongs in 116 once written.
    /// </summary>
    public class WindowsAddressProvider : GeneralProvider_Contact
    {
        private readonly bool _checkAll;
        private readonly bool _checkBase;
        private readonly bool _checkFolder;
        private readonly string _folderPath;

        public WindowsAddressProvider(SYNC_DATASTORE datastore, Guid replicaId, string folderPath, string knowledgeFilePath, string metadataFilePath, string tickCountFilePath, IDeviceConnection connection,
            bool checkAll, bool checkBase, bool checkFolder, string contactsFolderPath)
            : base(datastore, replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection)
        {
            _checkAll = checkAll;
            _checkBase = checkBase;
            _checkFolder = checkFolder;
            _folderPath = contactsFolderPath;
        }

        public override FirstSyncDuplicateState CheckDuplicate(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            targetItem = null;
            return FirstSyncDuplicateState.NoDuplicate;
        }
    }

    /// <summary>
    /// UNFINISHED, declaration only: the contact sync target for Windows Contacts (the .contact
    /// files of the chosen folder; SyncVM_Phonebook's "Windows contacts" choice). Its store is not
    /// read yet, so it reports no items of its own. It belongs in 116 once written.
    /// </summary>
    public class WindowsContactProvider : GeneralProvider_Contact
    {
        private readonly bool _checkAll;
        private readonly bool _checkBase;
        private readonly bool _checkFolder;
        private readonly string _folderPath;

        public WindowsContactProvider(SYNC_DATASTORE datastore, Guid replicaId, string folderPath, string knowledgeFilePath, string metadataFilePath, string tickCountFilePath, IDeviceConnection connection,
            bool checkAll, bool checkBase, bool checkFolder, string contactsFolderPath)
            : base(datastore, replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection)
        {
            _checkAll = checkAll;
            _checkBase = checkBase;
            _checkFolder = checkFolder;
            _folderPath = contactsFolderPath;
        }

        public override FirstSyncDuplicateState CheckDuplicate(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            targetItem = null;
            return FirstSyncDuplicateState.NoDuplicate;
        }
    }
}
