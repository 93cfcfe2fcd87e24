// Stand-in for Microsoft.Office.Interop.Outlook (Outlook's interop assembly): Outlook itself can't run here.
// An in-memory Outlook session: one MAPI namespace with its default folders, items made by CreateItem.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlDefaultFolders
    {
        olFolderDeletedItems = 3,
        olFolderCalendar = 9,
        olFolderContacts = 10,
        olFolderTasks = 13
    }

    public enum OlItemType
    {
        olMailItem = 0,
        olAppointmentItem = 1,
        olContactItem = 2,
        olTaskItem = 3
    }

    public class Application
    {
        private readonly NameSpace _session;

        public Application()
        {
            _session = new NameSpace();
        }

        /// <summary>Outlook has the one namespace "MAPI".</summary>
        public NameSpace GetNamespace(string Type)
        {
            if (Type != "MAPI")
                throw new ArgumentException("Unknown namespace: " + Type);
            return _session;
        }

        /// <summary>A new, unsaved item; Save puts it into the default folder of its kind.</summary>
        public object CreateItem(OlItemType ItemType)
        {
            switch (ItemType)
            {
                case OlItemType.olContactItem:
                    return new ContactItem(_session);
                case OlItemType.olAppointmentItem:
                    return new AppointmentItem(_session);
                case OlItemType.olTaskItem:
                    return new TaskItem(_session);
            }
            throw new NotSupportedException(ItemType.ToString());
        }

        /// <summary>The MAPI namespace of this Outlook.</summary>
        public NameSpace Session
        {
            get { return _session; }
        }

        /// <summary>The version of the Outlook that this stand-in plays.</summary>
        public string Version
        {
            get { return "14.0.0.0"; }
        }
    }

    /// <summary>The creatable Outlook application object.</summary>
    public class ApplicationClass : Application
    {
    }

    /// <summary>The namespace's interface, as Outlook's interop names it.</summary>
    public interface _NameSpace
    {
        object MAPIOBJECT { get; }
        Categories Categories { get; }
        object GetItemFromID(string EntryIDItem, object EntryIDStore);
    }

    public class NameSpace : _NameSpace
    {
        private readonly Dictionary<OlDefaultFolders, MAPIFolder> _folders = new Dictionary<OlDefaultFolders, MAPIFolder>();
        private readonly string _storeID = Guid.NewGuid().ToString("N").ToUpperInvariant();
        private readonly Categories _categories = new Categories();
        private readonly MAPIFolder _root;

        public NameSpace()
        {
            _root = new MAPIFolder(this, _storeID, "Personal Folders", OlItemType.olMailItem, null);
            _stores = new Folders(_root);
            _stores.AddStore(_root);
        }

        private readonly Folders _stores;

        /// <summary>The MAPI session under the namespace, which other MAPI clients (Redemption) open.</summary>
        public object MAPIOBJECT
        {
            get { return this; }
        }

        /// <summary>The master category list.</summary>
        public Categories Categories
        {
            get { return _categories; }
        }

        /// <summary>The top folder of each store; this session has one store.</summary>
        public Folders Folders
        {
            get { return _stores; }
        }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            MAPIFolder folder;
            if (!_folders.TryGetValue(FolderType, out folder))
            {
                folder = _root.Folders.Add(NameOf(FolderType), FolderType);
                _folders.Add(FolderType, folder);
            }
            return folder;
        }

        /// <summary>The saved item with this EntryID in the given store; Outlook fails for an unknown id.</summary>
        public object GetItemFromID(string EntryIDItem, object EntryIDStore)
        {
            if (!string.IsNullOrEmpty((string)EntryIDStore) && (string)EntryIDStore != _storeID)
                throw new ArgumentException("Unknown store: " + EntryIDStore);
            object found = Find(_root, EntryIDItem);
            if (found == null)
                throw new ArgumentException("The item could not be found: " + EntryIDItem);
            return found;
        }

        private static object Find(MAPIFolder folder, string entryID)
        {
            foreach (object item in folder.Items)
            {
                OutlookItem saved = item as OutlookItem;
                if (saved != null && saved.EntryID == entryID)
                    return item;
            }
            foreach (MAPIFolder child in folder.Folders)
            {
                object found = Find(child, entryID);
                if (found != null)
                    return found;
            }
            return null;
        }

        internal static OlItemType ItemTypeOf(OlDefaultFolders folder)
        {
            switch (folder)
            {
                case OlDefaultFolders.olFolderCalendar:
                    return OlItemType.olAppointmentItem;
                case OlDefaultFolders.olFolderContacts:
                    return OlItemType.olContactItem;
                case OlDefaultFolders.olFolderTasks:
                    return OlItemType.olTaskItem;
            }
            return OlItemType.olMailItem;
        }

        private static string NameOf(OlDefaultFolders folder)
        {
            switch (folder)
            {
                case OlDefaultFolders.olFolderCalendar:
                    return "Calendar";
                case OlDefaultFolders.olFolderContacts:
                    return "Contacts";
                case OlDefaultFolders.olFolderTasks:
                    return "Tasks";
                case OlDefaultFolders.olFolderDeletedItems:
                    return "Deleted Items";
            }
            return folder.ToString();
        }
    }

    /// <summary>An Outlook window showing one item; ribbons are kept per window.</summary>
    public class Inspector
    {
    }

    /// <summary>An Outlook window showing a folder; ribbons are kept per window.</summary>
    public class Explorer
    {
    }
}
