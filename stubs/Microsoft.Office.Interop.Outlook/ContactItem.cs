// Stand-in for Microsoft.Office.Interop.Outlook (Outlook's interop assembly): Outlook itself can't run here.
// A contact: the first Save stores it in the Contacts folder and gives it an EntryID, later saves are changes,
// Move and Delete take it to another folder after the folder's BeforeItemMove.
using System;

namespace Microsoft.Office.Interop.Outlook
{
    public class ContactItem
    {
        private readonly NameSpace _session;

        internal ContactItem(NameSpace session)
        {
            _session = session;
        }

        private MAPIFolder _parent;

        public string EntryID { get; private set; }
        public DateTime LastModificationTime { get; private set; }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MobileTelephoneNumber { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string Home2TelephoneNumber { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string Business2TelephoneNumber { get; set; }
        public string HomeFaxNumber { get; set; }
        public string BusinessFaxNumber { get; set; }
        public string CarTelephoneNumber { get; set; }
        public string ISDNNumber { get; set; }
        public string CompanyMainTelephoneNumber { get; set; }
        public string RadioTelephoneNumber { get; set; }
        public string OtherTelephoneNumber { get; set; }
        public string Email1Address { get; set; }
        public string Email2Address { get; set; }
        public string Email3Address { get; set; }

        public void Save()
        {
            LastModificationTime = DateTime.Now;
            if (_parent == null)
            {
                EntryID = Guid.NewGuid().ToString("N").ToUpperInvariant();
                _parent = _session.GetDefaultFolder(OlDefaultFolders.olFolderContacts);
                _parent.Items.Add(this);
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
            DestFldr.Items.Add(this);
            return this;
        }

        /// <summary>Deleting moves the item to Deleted Items.</summary>
        public void Delete()
        {
            Move(_session.GetDefaultFolder(OlDefaultFolders.olFolderDeletedItems));
        }
    }
}
