// Stand-in for Redemption (Interop.Redemption), the outside library that reaches Outlook's MAPI store
// without Outlook's security prompts; no registry serves it. It works on the store of the Outlook
// stand-in: a session opens a MAPI namespace (the one handed in as MAPIOBJECT, or a new Outlook
// session at Logon), and its folders and items are views of that namespace's folders and items.
using System;
using System.Runtime.InteropServices;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Redemption
{
    public enum rdoDefaultFolders
    {
        olFolderDeletedItems = 3,
        olFolderCalendar = 9,
        olFolderContacts = 10,
        olFolderTasks = 13
    }

    public interface IRDOSession
    {
        object MAPIOBJECT { get; set; }
        void Logon(object ProfileName, object Password, object ShowDialog, object NewSession, object ParentWindowHandle, object NoMailbox);
        RDOFolder GetDefaultFolder(rdoDefaultFolders FolderType);
        RDOFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore, object Flags);
        RDOMail GetMessageFromID(string EntryIDMessage, object EntryIDStore, object Flags);
    }

    [ComImport, Guid("29AB7A12-B531-450E-8F7A-EA94C2F3C05F"), CoClass(typeof(RDOSessionClass))]
    public interface RDOSession : IRDOSession
    {
    }

    public class RDOSessionClass : RDOSession
    {
        private Outlook.NameSpace _store;

        /// <summary>The MAPI session to work on: an Outlook namespace's MAPIOBJECT.</summary>
        public object MAPIOBJECT
        {
            get { return _store; }
            set
            {
                Outlook.NameSpace store = value as Outlook.NameSpace;
                if (store == null)
                    throw new ArgumentException("Not a MAPI session object.");
                _store = store;
            }
        }

        /// <summary>Logging on opens the session of the Outlook in this process.</summary>
        public void Logon(object ProfileName, object Password, object ShowDialog, object NewSession, object ParentWindowHandle, object NoMailbox)
        {
            if (_store == null)
                _store = new Outlook.Application().GetNamespace("MAPI");
        }

        public RDOFolder GetDefaultFolder(rdoDefaultFolders FolderType)
        {
            return new RDOFolder(Store, Store.GetDefaultFolder((Outlook.OlDefaultFolders)FolderType));
        }

        /// <summary>The default folder of the store with this EntryID; MAPI fails for an unknown id.</summary>
        public RDOFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore, object Flags)
        {
            foreach (rdoDefaultFolders kind in Enum.GetValues(typeof(rdoDefaultFolders)))
            {
                Outlook.MAPIFolder folder = Store.GetDefaultFolder((Outlook.OlDefaultFolders)kind);
                if (folder.EntryID == EntryIDFolder)
                    return new RDOFolder(Store, folder);
            }
            throw new COMException("MAPI_E_NOT_FOUND: " + EntryIDFolder);
        }

        public RDOMail GetMessageFromID(string EntryIDMessage, object EntryIDStore, object Flags)
        {
            return RDOMail.Wrap(Store, Store.GetItemFromID(EntryIDMessage, EntryIDStore));
        }

        private Outlook.NameSpace Store
        {
            get
            {
                if (_store == null)
                    throw new COMException("MAPI_E_NOT_INITIALIZED: the session is not logged on.");
                return _store;
            }
        }
    }
}
