using System;
using Microsoft.Synchronization;
using CalleVex.Sync;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// UNFINISHED, declaration only: the common part of the two Windows contact sync targets below
    /// (SyncVM_Phonebook's "Windows address" and "Windows contacts" choices), in the family of 116's
    /// contact providers. Their stores are not read yet, so they report no items of their own.
    /// They belong in 116 once written.
    /// </summary>
    public abstract class WindowsProvider_Contact : GeneralProvider_Contact
    {
        protected readonly bool _checkAll;
        protected readonly bool _checkBase;
        protected readonly bool _checkFolder;
        /// <summary>The contacts folder the user chose (CONTACTS_FolderPath of the sync settings).</summary>
        protected readonly string _contactsFolderPath;

        protected WindowsProvider_Contact(SYNC_DATASTORE datastore, Guid replicaId, string folderPath, string knowledgeFilePath, string metadataFilePath, string tickCountFilePath, IDeviceConnection connection,
            bool checkAll, bool checkBase, bool checkFolder, string contactsFolderPath)
            : base(datastore, replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection)
        {
            _checkAll = checkAll;
            _checkBase = checkBase;
            _checkFolder = checkFolder;
            _contactsFolderPath = contactsFolderPath;
        }

        public override FirstSyncDuplicateState CheckDuplicate(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            targetItem = null;
            return FirstSyncDuplicateState.NoDuplicate;
        }
    }

    /// <summary>UNFINISHED: the Windows Address Book as contact sync target.</summary>
    public class WindowsAddressProvider : WindowsProvider_Contact
    {
        public WindowsAddressProvider(SYNC_DATASTORE datastore, Guid replicaId, string folderPath, string knowledgeFilePath, string metadataFilePath, string tickCountFilePath, IDeviceConnection connection,
            bool checkAll, bool checkBase, bool checkFolder, string contactsFolderPath)
            : base(datastore, replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection, checkAll, checkBase, checkFolder, contactsFolderPath)
        {
        }
    }

    /// <summary>UNFINISHED: Windows Contacts (the .contact files of the chosen folder) as contact sync target.</summary>
    public class WindowsContactProvider : WindowsProvider_Contact
    {
        public WindowsContactProvider(SYNC_DATASTORE datastore, Guid replicaId, string folderPath, string knowledgeFilePath, string metadataFilePath, string tickCountFilePath, IDeviceConnection connection,
            bool checkAll, bool checkBase, bool checkFolder, string contactsFolderPath)
            : base(datastore, replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection, checkAll, checkBase, checkFolder, contactsFolderPath)
        {
        }
    }
}
