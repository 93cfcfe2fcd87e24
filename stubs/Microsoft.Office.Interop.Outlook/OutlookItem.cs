// Stand-in for Microsoft.Office.Interop.Outlook (Outlook's interop assembly): Outlook itself can't run here.
// What contacts, appointments and tasks share: the first Save stores the item in the default folder of its
// kind and gives it an EntryID, later saves are changes, Move and Delete take it to another folder after the
// folder's BeforeItemMove.
using System;

namespace Microsoft.Office.Interop.Outlook
{
    public abstract class OutlookItem
    {
        private readonly NameSpace _session;
        private MAPIFolder _parent;

        internal OutlookItem(NameSpace session)
        {
            _session = session;
        }

        /// <summary>The folder a first Save puts the item in.</summary>
        internal abstract OlDefaultFolders DefaultFolder { get; }

        /// <summary>The folder whose Items.Add made the item, where its first Save puts it.</summary>
        internal MAPIFolder Target { get; set; }

        public string EntryID { get; private set; }
        public DateTime LastModificationTime { get; private set; }

        /// <summary>The folder holding the saved item.</summary>
        public object Parent
        {
            get { return _parent; }
        }

        public string Subject { get; set; }
        public string Body { get; set; }

        public void Save()
        {
            LastModificationTime = DateTime.Now;
            if (_parent == null)
            {
                EntryID = Guid.NewGuid().ToString("N").ToUpperInvariant();
                _parent = Target ?? _session.GetDefaultFolder(DefaultFolder);
                _parent.Items.Put(this);
            }
            else
            {
                _parent.Items.Change(this);
            }
        }

        /// <summary>Moves the saved item unless a BeforeItemMove handler of its folder cancels.</summary>
        public object Move(MAPIFolder DestFldr)
        {
            if (_parent == null)
                throw new InvalidOperationException("The item has not been saved.");
            if (!_parent.RaiseBeforeItemMove(this, DestFldr))
                return null;
            _parent.Items.Remove(this);
            _parent = DestFldr;
            DestFldr.Items.Put(this);
            return this;
        }

        /// <summary>Deleting moves the item to Deleted Items.</summary>
        public void Delete()
        {
            Move(_session.GetDefaultFolder(OlDefaultFolders.olFolderDeletedItems));
        }
    }
}
