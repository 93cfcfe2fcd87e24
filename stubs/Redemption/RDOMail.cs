// Stand-in for Redemption (Interop.Redemption): a message of the Outlook stand-in's store. An RDO item
// reads the Outlook item's fields of the same names when it is opened, and Save writes them back and
// saves the Outlook item into the item's folder.
using System;
using System.Collections;
using System.Reflection;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Redemption
{
    public class RDOMail
    {
        private readonly Outlook.NameSpace _store;
        private readonly Outlook.MAPIFolder _folder;

        internal RDOMail(Outlook.NameSpace store, object item, Outlook.MAPIFolder folder)
        {
            _store = store;
            Item = item;
            _folder = folder;
            Copy(item, this);
        }

        internal object Item { get; private set; }

        internal static RDOMail Wrap(Outlook.NameSpace store, object item)
        {
            Outlook.MAPIFolder folder = (Outlook.MAPIFolder)((Outlook.OutlookItem)item).Parent;
            if (item is Outlook.ContactItem)
                return new RDOContactItem(store, (Outlook.ContactItem)item, folder);
            if (item is Outlook.AppointmentItem)
                return new RDOAppointmentItem(store, (Outlook.AppointmentItem)item, folder);
            // Any item other than a contact or an appointment, a task included, comes back as a
            // plain RDOMail in this stub, while Redemption returns its own typed object for a task
            // (RDOTaskItem).
            return new RDOMail(store, item, folder);
        }

        public string EntryID
        {
            get { return ((Outlook.OutlookItem)Item).EntryID; }
        }

        /// <summary>The folder of the item.</summary>
        public object Parent
        {
            get { return new RDOFolder(_store, _folder); }
        }

        /// <summary>
        /// Subject, Body and Categories are a snapshot copied from the Outlook item when the
        /// RDOMail is built, and they reach the Outlook item only when Save copies them back.
        /// </summary>
        public string Subject { get; set; }
        public string Body { get; set; }
        public string Categories { get; set; }

        public RDOAttachments Attachments
        {
            get
            {
                PropertyInfo attachments = Item.GetType().GetProperty("Attachments");
                return new RDOAttachments(attachments == null ? null : (IEnumerable)attachments.GetValue(Item, null));
            }
        }

        /// <summary>Writes the fields to the Outlook item and saves it in this item's folder.</summary>
        public void Save()
        {
            Copy(this, Item);
            Outlook.OutlookItem item = (Outlook.OutlookItem)Item;
            item.Save();
            if (item.Parent != _folder)
                item.Move(_folder);
        }

        /// <summary>Copies every readable field of one object to the writable field of the same name of the other.</summary>
        private static void Copy(object from, object to)
        {
            foreach (PropertyInfo target in to.GetType().GetProperties())
            {
                if (target.GetSetMethod() == null)
                    continue;
                PropertyInfo source = from.GetType().GetProperty(target.Name);
                if (source == null || !source.CanRead || source.GetIndexParameters().Length > 0)
                    continue;
                object value = source.GetValue(from, null);
                if (value != null && target.PropertyType.IsEnum && value.GetType() != target.PropertyType)
                    value = Enum.ToObject(target.PropertyType, Convert.ToInt32(value));
                if (value == null || target.PropertyType.IsInstanceOfType(value))
                    target.SetValue(to, value, null);
            }
        }
    }

    public class RDOAttachment
    {
        private readonly Outlook.Attachment _attachment;

        internal RDOAttachment(Outlook.Attachment attachment)
        {
            _attachment = attachment;
        }

        public string FileName
        {
            get { return _attachment.FileName; }
        }

        public void SaveAsFile(string Path)
        {
            _attachment.SaveAsFile(Path);
        }
    }

    public class RDOAttachments : IEnumerable
    {
        private readonly ArrayList _list = new ArrayList();

        internal RDOAttachments(IEnumerable attachments)
        {
            if (attachments != null)
            {
                foreach (Outlook.Attachment attachment in attachments)
                    _list.Add(new RDOAttachment(attachment));
            }
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return _list.GetEnumerator();
        }
    }
}
