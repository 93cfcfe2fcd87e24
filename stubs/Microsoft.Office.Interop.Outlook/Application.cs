// Stand-in for Microsoft.Office.Interop.Outlook (Outlook's interop assembly): Outlook itself can't run here.
// An in-memory Outlook session: one MAPI namespace with its default folders, items made by CreateItem.
using System;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlDefaultFolders
    {
        olFolderDeletedItems = 3,
        olFolderContacts = 10
    }

    public enum OlItemType
    {
        olContactItem = 2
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
            if (ItemType != OlItemType.olContactItem)
                throw new NotSupportedException(ItemType.ToString());
            return new ContactItem(_session);
        }
    }

    public class NameSpace
    {
        private readonly Dictionary<OlDefaultFolders, MAPIFolder> _folders = new Dictionary<OlDefaultFolders, MAPIFolder>();

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            MAPIFolder folder;
            if (!_folders.TryGetValue(FolderType, out folder))
            {
                folder = new MAPIFolder();
                _folders.Add(FolderType, folder);
            }
            return folder;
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
