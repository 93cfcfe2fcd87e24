// Stand-in for Microsoft.Office.Interop.Outlook (Outlook's interop assembly): Outlook itself can't run here.
// A folder with its items and subfolders; it raises BeforeItemMove before an item leaves it. Its path is
// "\\Store\Folder\Subfolder", as Outlook gives it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Outlook
{
    public delegate void MAPIFolderEvents_12_BeforeItemMoveEventHandler(object Item, MAPIFolder MoveTo, ref bool Cancel);

    /// <summary>The message store a folder lives in.</summary>
    public class Store
    {
        internal Store(string storeID)
        {
            StoreID = storeID;
        }

        public string StoreID { get; private set; }
    }

    public class MAPIFolder
    {
        private readonly Items _items;
        private readonly Folders _folders;
        private readonly NameSpace _session;

        internal MAPIFolder(NameSpace session, string storeID, string name, OlItemType defaultItemType, MAPIFolder parent)
        {
            _session = session;
            StoreID = storeID;
            Name = name;
            DefaultItemType = defaultItemType;
            Parent = parent;
            EntryID = Guid.NewGuid().ToString("N").ToUpperInvariant();
            _items = new Items(this);
            _folders = new Folders(this);
        }

        public string EntryID { get; private set; }
        public string StoreID { get; private set; }
        public string Name { get; set; }
        public OlItemType DefaultItemType { get; private set; }

        /// <summary>The folder above, or null for a store's top folder.</summary>
        public object Parent { get; private set; }

        public NameSpace Session
        {
            get { return _session; }
        }

        public Store Store
        {
            get { return new Store(StoreID); }
        }

        public string FolderPath
        {
            get
            {
                MAPIFolder parent = Parent as MAPIFolder;
                return parent == null ? "\\\\" + Name : parent.FolderPath + "\\" + Name;
            }
        }

        /// <summary>The older object model's name of FolderPath.</summary>
        public string FullFolderPath
        {
            get { return FolderPath; }
        }

        public Items Items
        {
            get { return _items; }
        }

        public Folders Folders
        {
            get { return _folders; }
        }

        /// <summary>Deleting takes the folder out of its parent.</summary>
        public void Delete()
        {
            MAPIFolder parent = Parent as MAPIFolder;
            if (parent == null)
                throw new InvalidOperationException("A store's top folder can't be deleted.");
            parent.Folders.Remove(this);
            Parent = null;
        }

        public event MAPIFolderEvents_12_BeforeItemMoveEventHandler BeforeItemMove;

        /// <summary>Raises BeforeItemMove; true when no handler cancelled the move.</summary>
        internal bool RaiseBeforeItemMove(object item, MAPIFolder moveTo)
        {
            bool cancel = false;
            if (BeforeItemMove != null)
                BeforeItemMove(item, moveTo, ref cancel);
            return !cancel;
        }

        internal NameSpace NameSpace
        {
            get { return _session; }
        }
    }

    /// <summary>The subfolders of a folder (or a namespace's stores), by 1-based position or name.</summary>
    public class Folders : IEnumerable
    {
        private readonly MAPIFolder _owner;
        private readonly List<MAPIFolder> _list = new List<MAPIFolder>();

        internal Folders(MAPIFolder owner)
        {
            _owner = owner;
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public MAPIFolder this[object Index]
        {
            get
            {
                if (Index is int)
                    return _list[(int)Index - 1];
                MAPIFolder folder = _list.Find(f => string.Equals(f.Name, Convert.ToString(Index), StringComparison.OrdinalIgnoreCase));
                if (folder == null)
                    throw new ArgumentException("The folder could not be found: " + Index);
                return folder;
            }
        }

        /// <summary>A new subfolder holding items of the kind of the given default folder (else of its parent's kind).</summary>
        public MAPIFolder Add(string Name, object Type)
        {
            if (_list.Exists(f => string.Equals(f.Name, Name, StringComparison.OrdinalIgnoreCase)))
                throw new ArgumentException("A folder of this name already exists: " + Name);
            OlItemType kind = Type is OlDefaultFolders ? NameSpace.ItemTypeOf((OlDefaultFolders)Type) : _owner.DefaultItemType;
            MAPIFolder folder = new MAPIFolder(_owner.NameSpace, _owner.StoreID, Name, kind, _owner);
            _list.Add(folder);
            return folder;
        }

        internal void AddStore(MAPIFolder store)
        {
            _list.Add(store);
        }

        internal void Remove(MAPIFolder folder)
        {
            _list.Remove(folder);
        }

        public IEnumerator GetEnumerator()
        {
            return _list.ToArray().GetEnumerator();
        }
    }
}
