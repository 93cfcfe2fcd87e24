// Stand-in for the Google Data API client library (Google.GData.Contacts), which no registry serves.
// The atom entries of a contact and of a contact group.
using System;
using Google.GData.Client;
using Google.GData.Extensions;

namespace Google.GData.Contacts
{
    public class GroupMembership
    {
        public string HRef { get; set; }
        /// <summary>"true" for a membership that was taken away.</summary>
        public string Deleted { get; set; }
    }

    /// <summary>
    /// The library's contact entry reads and writes these fields as elements of the entry's atom
    /// XML. Here they are plain properties and lists that are never turned into or read from XML.
    /// </summary>
    public class ContactEntry : AbstractEntry
    {
        public ContactEntry()
        {
            Emails = new ExtensionCollection<EMail>();
            Phonenumbers = new ExtensionCollection<PhoneNumber>();
            IMs = new ExtensionCollection<IMAddress>();
            PostalAddresses = new ExtensionCollection<StructuredPostalAddress>();
            Organizations = new ExtensionCollection<Organization>();
            Websites = new ExtensionCollection<Website>();
            Relations = new ExtensionCollection<Relation>();
            Events = new ExtensionCollection<Event>();
            UserDefinedFields = new ExtensionCollection<UserDefinedField>();
            Hobbies = new ExtensionCollection<Hobby>();
            GroupMembership = new ExtensionCollection<GroupMembership>();
        }

        public Name Name { get; set; }
        public string Nickname { get; set; }
        public string MaidenName { get; set; }
        public string Birthday { get; set; }
        public AtomContent Content { get; set; }
        public ExtensionCollection<EMail> Emails { get; private set; }
        public ExtensionCollection<PhoneNumber> Phonenumbers { get; private set; }
        public ExtensionCollection<IMAddress> IMs { get; private set; }
        public ExtensionCollection<StructuredPostalAddress> PostalAddresses { get; private set; }
        public ExtensionCollection<Organization> Organizations { get; private set; }
        public ExtensionCollection<Website> Websites { get; private set; }
        public ExtensionCollection<Relation> Relations { get; private set; }
        public ExtensionCollection<Event> Events { get; private set; }
        public ExtensionCollection<UserDefinedField> UserDefinedFields { get; private set; }
        public ExtensionCollection<Hobby> Hobbies { get; private set; }
        public ExtensionCollection<GroupMembership> GroupMembership { get; private set; }
    }

    public class GroupEntry : AbstractEntry
    {
        public string Title { get; set; }
        public string Content { get; set; }
        public string SystemGroup { get; set; }
    }
}
