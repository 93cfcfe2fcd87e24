// Stand-in for the Google Data API client library (Google.Contacts), which no registry serves.
// Contacts and groups of one account, and the requests that list, read, insert, update, delete and
// batch them. Google's contacts server can't be reached from here, so the account's data is kept in
// this process; signing in to Google's account service (Service.QueryClientLoginToken) is refused.
using System;
using System.Collections.Generic;
using System.IO;
using Google.GData.Client;
using Google.GData.Contacts;
using Google.GData.Extensions;

namespace Google.Contacts
{
    /// <summary>A contact entry of the contacts feed.</summary>
    public class Contact
    {
        public Contact()
        {
            AtomEntry = new ContactEntry();
        }

        public AbstractEntry AtomEntry { get; set; }

        public ContactEntry ContactEntry
        {
            get { return AtomEntry as ContactEntry; }
        }

        public string Id
        {
            get { return AtomEntry.Id; }
        }

        public string Self
        {
            get { return AtomEntry.SelfUri; }
        }

        public DateTime Updated
        {
            get { return AtomEntry.Updated; }
        }

        public Name Name
        {
            get { return ContactEntry.Name; }
            set { ContactEntry.Name = value; }
        }

        public ExtensionCollection<EMail> Emails
        {
            get { return ContactEntry.Emails; }
        }

        public ExtensionCollection<PhoneNumber> Phonenumbers
        {
            get { return ContactEntry.Phonenumbers; }
        }

        public ExtensionCollection<IMAddress> IMs
        {
            get { return ContactEntry.IMs; }
        }

        public ExtensionCollection<StructuredPostalAddress> PostalAddresses
        {
            get { return ContactEntry.PostalAddresses; }
        }

        public ExtensionCollection<Organization> Organizations
        {
            get { return ContactEntry.Organizations; }
        }

        public ExtensionCollection<GroupMembership> GroupMembership
        {
            get { return ContactEntry.GroupMembership; }
        }

        /// <summary>The address of the contact's photo; its etag is null while it has none.</summary>
        public Uri PhotoUri { get; internal set; }
        public string PhotoEtag { get; internal set; }

        public GDataBatchEntryData BatchData { get; set; }
    }

    /// <summary>A group entry of the groups feed.</summary>
    public class Group
    {
        public Group()
        {
            AtomEntry = new GroupEntry();
        }

        public AbstractEntry AtomEntry { get; set; }

        public GroupEntry GroupEntry
        {
            get { return AtomEntry as GroupEntry; }
        }

        public string Id
        {
            get { return AtomEntry.Id; }
        }

        public string Self
        {
            get { return AtomEntry.SelfUri; }
        }

        public DateTime Updated
        {
            get { return AtomEntry.Updated; }
        }

        public string Title
        {
            get { return GroupEntry.Title; }
            set { GroupEntry.Title = value; }
        }

        public string Content
        {
            get { return GroupEntry.Content; }
            set { GroupEntry.Content = value; }
        }

        /// <summary>The system group's name ("Contacts", "Friends", ...), null for a user's group.</summary>
        public string SystemGroup
        {
            get { return GroupEntry.SystemGroup; }
        }
    }

    /// <summary>A contacts query: the account's contacts feed, optionally only one group's members.</summary>
    public class ContactsQuery : FeedQuery
    {
        public ContactsQuery(string baseUri)
            : base(baseUri)
        {
        }

        public static string CreateContactsUri(string userEmailAddress)
        {
            return "https://www.google.com/m8/feeds/contacts/" + userEmailAddress + "/full";
        }

        public static string CreateGroupsUri(string userEmailAddress)
        {
            return "https://www.google.com/m8/feeds/groups/" + userEmailAddress + "/full";
        }

        /// <summary>The Id of the group whose members to list.</summary>
        public string Group { get; set; }
    }

    /// <summary>The account service under the requests.</summary>
    public class Service
    {
        private readonly ContactsRequest _request;

        internal Service(ContactsRequest request)
        {
            _request = request;
        }

        /// <summary>Google's account service can't be reached from here, so no token is given.</summary>
        public string QueryClientLoginToken()
        {
            throw new InvalidCredentialsException("The Google account service can't be reached.");
        }

        /// <summary>Deletes the entry (a contact's photo) at the address; the etag must be the current one.</summary>
        public void Delete(Uri uri, string etag)
        {
            _request.DeletePhoto(uri, etag);
        }
    }

    public class ContactsRequest
    {
        private class Account
        {
            public readonly List<Contact> Contacts = new List<Contact>();
            public readonly List<Group> Groups = new List<Group>();
            public readonly Dictionary<string, byte[]> Photos = new Dictionary<string, byte[]>();
        }

        private static readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
        private static int _lastId;

        private readonly Account _account;
        private readonly string _user;

        public ContactsRequest(RequestSettings settings)
        {
            // Google's library keeps no account data locally and reads each account from the
            // server. Here entries live in a static dictionary keyed by user name, else auth
            // token, else "default". So every request built with the same settings sees the same
            // contacts, groups and photos for the life of the process.
            _user = settings.UserName ?? settings.AuthToken ?? "default";
            lock (Accounts)
            {
                if (!Accounts.TryGetValue(_user, out _account))
                {
                    _account = new Account();
                    Accounts.Add(_user, _account);
                }
            }
            Service = new Service(this);
        }

        public Service Service { get; private set; }

        public Feed<Contact> GetContacts()
        {
            // The library fetches the feed from the server page by page, following
            // RequestSettings. Here PageSize and AutoPaging are not read, and the feed is a copy
            // of every stored contact at this moment.
            return new Feed<Contact>(FeedOf(ContactsQuery.CreateContactsUri("default")), new List<Contact>(_account.Contacts));
        }

        public Feed<Group> GetGroups()
        {
            return new Feed<Group>(FeedOf(ContactsQuery.CreateGroupsUri("default")), new List<Group>(_account.Groups));
        }

        /// <summary>The contacts of the query; with a group, only that group's members.</summary>
        public Feed<T> Get<T>(FeedQuery query) where T : class
        {
            ContactsQuery contactsQuery = query as ContactsQuery;
            List<T> entries = new List<T>();
            foreach (Contact contact in _account.Contacts)
            {
                if (contactsQuery == null || string.IsNullOrEmpty(contactsQuery.Group)
                    || contact.GroupMembership.Exists(m => m.HRef == contactsQuery.Group && m.Deleted != "true"))
                {
                    entries.Add(contact as T);
                }
            }
            return new Feed<T>(FeedOf(query.Uri), entries);
        }

        /// <summary>The entry at its Self address; the server answers 404 for an unknown one.</summary>
        public T Retrieve<T>(Uri uri) where T : class
        {
            // Entries are matched by exact Self string. The library raises a GDataRequestException
            // carrying the server's 404 for an unknown address. Here an unknown address throws
            // WebException404, a type private to this class, so callers can only catch it as a
            // plain Exception.
            object entry = (object)_account.Contacts.Find(c => c.Self == uri.ToString()) ?? _account.Groups.Find(g => g.Self == uri.ToString());
            if (entry == null)
                throw new WebException404(uri);
            return (T)entry;
        }

        public T Insert<T>(Uri feedUri, T entry) where T : class
        {
            AbstractEntry atom = AtomOf(entry);
            int id;
            lock (Accounts)
            {
                id = ++_lastId;
            }
            string kind = entry is Group ? "groups" : "contacts";
            // The server assigns ids in the library. Here one counter shared by all accounts
            // numbers inserts in hex, so the tenth insert of the process, for user a@b, ends its
            // Id in a%40b/base/a and its Self in a%40b/full/a.
            atom.Id = "http://www.google.com/m8/feeds/" + kind + "/" + Uri.EscapeDataString(_user) + "/base/" + id.ToString("x");
            atom.SelfUri = "https://www.google.com/m8/feeds/" + kind + "/" + Uri.EscapeDataString(_user) + "/full/" + id.ToString("x");
            Touch(atom);
            Contact contact = entry as Contact;
            if (contact != null)
            {
                contact.PhotoUri = new Uri("https://www.google.com/m8/feeds/photos/media/" + Uri.EscapeDataString(_user) + "/" + id.ToString("x"));
                _account.Contacts.Add(contact);
            }
            else
            {
                _account.Groups.Add((Group)(object)entry);
            }
            return entry;
        }

        public T Update<T>(T entry) where T : class
        {
            AbstractEntry atom = AtomOf(entry);
            Retrieve<T>(new Uri(atom.SelfUri));
            Touch(atom);
            return entry;
        }

        public void Delete<T>(T entry) where T : class
        {
            AbstractEntry atom = AtomOf(entry);
            object stored = Retrieve<T>(new Uri(atom.SelfUri));
            if (stored is Contact)
                _account.Contacts.Remove((Contact)stored);
            else
                _account.Groups.Remove((Group)stored);
        }

        /// <summary>
        /// Each entry's BatchData says what to do with it (the default operation where it says nothing);
        /// the answer lists the entries with their status: 201 inserted, 200 updated or deleted, 404 unknown.
        /// </summary>
        public Feed<T> Batch<T>(List<T> entries, Uri batchUri, GDataBatchOperationType defaultOperation) where T : class
        {
            List<T> results = new List<T>();
            foreach (T entry in entries)
            {
                Contact contact = entry as Contact;
                GDataBatchEntryData data = contact != null ? contact.BatchData : null;
                if (data == null)
                {
                    data = new GDataBatchEntryData { Type = defaultOperation };
                    if (contact != null)
                        contact.BatchData = data;
                }
                // An entry's Default operation takes the passed-in one, and a Default there also
                // runs as an insert. Only a Contact keeps its BatchData, so a Group's outcome
                // shows only in whether it was stored.
                GDataBatchOperationType operation = data.Type == GDataBatchOperationType.Default ? defaultOperation : data.Type;
                data.Status = new GDataBatchStatus();
                try
                {
                    switch (operation)
                    {
                        case GDataBatchOperationType.insert:
                        case GDataBatchOperationType.Default:
                            Insert(batchUri, entry);
                            data.Status.Code = 201;
                            break;
                        case GDataBatchOperationType.update:
                            Update(entry);
                            data.Status.Code = 200;
                            break;
                        case GDataBatchOperationType.delete:
                            Delete(entry);
                            data.Status.Code = 200;
                            break;
                        default:
                            Retrieve<T>(new Uri(AtomOf(entry).SelfUri));
                            data.Status.Code = 200;
                            break;
                    }
                }
                catch (WebException404 e)
                {
                    data.Status.Code = 404;
                    data.Status.Reason = e.Message;
                    data.Status.Errors.Add(new GDataBatchError { Reason = e.Message });
                }
                results.Add(entry);
            }
            return new Feed<T>(FeedOf(batchUri.ToString()), results);
        }

        /// <summary>The stream becomes the contact's photo, with a new etag.</summary>
        public void SetPhoto(Contact contact, Stream photo)
        {
            MemoryStream copy = new MemoryStream();
            photo.CopyTo(copy);
            // The library uploads the stream to Google's server. Here the bytes stay in this
            // process under the contact's PhotoUri string, replacing any earlier photo.
            _account.Photos[contact.PhotoUri.ToString()] = copy.ToArray();
            contact.PhotoEtag = Guid.NewGuid().ToString("N");
        }

        internal void DeletePhoto(Uri uri, string etag)
        {
            Contact contact = _account.Contacts.Find(c => c.PhotoUri != null && c.PhotoUri.ToString() == uri.ToString());
            if (contact == null || contact.PhotoEtag != etag)
                throw new WebException404(uri);
            _account.Photos.Remove(uri.ToString());
            contact.PhotoEtag = null;
        }

        private static AbstractEntry AtomOf(object entry)
        {
            Contact contact = entry as Contact;
            return contact != null ? contact.AtomEntry : ((Group)entry).AtomEntry;
        }

        private static void Touch(AbstractEntry atom)
        {
            atom.Updated = DateTime.UtcNow;
            atom.Etag = Guid.NewGuid().ToString("N");
        }

        private static AtomFeed FeedOf(string uri)
        {
            return new AtomFeed { Feed = uri, Batch = uri.TrimEnd('/') + "/batch" };
        }

        /// <summary>The server's answer for an entry it does not hold.</summary>
        private class WebException404 : Exception
        {
            public WebException404(Uri uri)
                : base("Not Found: " + uri)
            {
            }
        }
    }
}
