// Stand-in for Redemption (Interop.Redemption): a folder of the Outlook stand-in's store and its items.
using System;
using System.Collections;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Redemption
{
    public class RDOFolder
    {
        private readonly Outlook.NameSpace _store;

        internal RDOFolder(Outlook.NameSpace store, Outlook.MAPIFolder folder)
        {
            _store = store;
            Folder = folder;
        }

        internal Outlook.MAPIFolder Folder { get; private set; }

        public string EntryID
        {
            get { return Folder.EntryID; }
        }

        public string StoreID
        {
            get { return Folder.StoreID; }
        }

        public RDOItems Items
        {
            get { return new RDOItems(_store, this); }
        }
    }

    public class RDOItems : IEnumerable
    {
        private readonly Outlook.NameSpace _store;
        private readonly RDOFolder _folder;

        internal RDOItems(Outlook.NameSpace store, RDOFolder folder)
        {
            _store = store;
            _folder = folder;
        }

        public int Count
        {
            get { return _folder.Folder.Items.Count; }
        }

        /// <summary>A new, unsaved item of the message class ("IPM.Contact", "IPM.Appointment"); Save puts it in this folder.</summary>
        public object Add(object Type)
        {
            string messageClass = Convert.ToString(Type);
            if (messageClass.StartsWith("IPM.Contact", StringComparison.OrdinalIgnoreCase))
                return new RDOContactItem(_store, new Outlook.ContactItem(_store), _folder.Folder);
            if (messageClass.StartsWith("IPM.Appointment", StringComparison.OrdinalIgnoreCase))
                return new RDOAppointmentItem(_store, new Outlook.AppointmentItem(_store), _folder.Folder);
            // Any other message class ends here with NotSupportedException, including a mail's or
            // an empty one from a null Type, while Redemption creates an item of whatever class it
            // is given.
            throw new NotSupportedException(messageClass);
        }

        public IEnumerator GetEnumerator()
        {
            ArrayList items = new ArrayList();
            foreach (object item in _folder.Folder.Items)
                items.Add(RDOMail.Wrap(_store, item));
            return items.GetEnumerator();
        }
    }
}
