// Stand-in for Microsoft.Office.Interop.Outlook (Outlook's interop assembly): Outlook itself can't run here.
// A contact: saved in the Contacts folder; its picture is kept as the attachment "ContactPicture.jpg".
using System;
using System.IO;

namespace Microsoft.Office.Interop.Outlook
{
    public class ContactItem : OutlookItem
    {
        private readonly UserProperties _userProperties = new UserProperties();
        private readonly Attachments _attachments = new Attachments();

        internal ContactItem(NameSpace session)
            : base(session)
        {
            // Outlook's "no date".
            Birthday = new DateTime(4501, 1, 1);
            Anniversary = new DateTime(4501, 1, 1);
        }

        internal override OlDefaultFolders DefaultFolder
        {
            get { return OlDefaultFolders.olFolderContacts; }
        }

        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        /// <summary>
        /// FullName is a plain stored value here, separate from FirstName, MiddleName, LastName,
        /// Title and Suffix. Outlook composes it from those parts and parses a FullName that is set
        /// back into them.
        /// </summary>
        public string FullName { get; set; }
        public string Title { get; set; }
        public string Suffix { get; set; }
        public string NickName { get; set; }
        public string YomiFirstName { get; set; }
        public string YomiLastName { get; set; }
        public string Categories { get; set; }
        public string PrimaryTelephoneNumber { get; set; }
        public string OtherFaxNumber { get; set; }
        public string ReferredBy { get; set; }
        public string User1 { get; set; }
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
        public string PagerNumber { get; set; }
        public string TelexNumber { get; set; }
        public string TTYTDDTelephoneNumber { get; set; }
        public string CallbackTelephoneNumber { get; set; }
        public string AssistantTelephoneNumber { get; set; }
        public string Email1Address { get; set; }
        public string Email1AddressType { get; set; }
        public string Email1DisplayName { get; set; }
        public string Email2Address { get; set; }
        public string Email2AddressType { get; set; }
        public string Email2DisplayName { get; set; }
        public string Email3Address { get; set; }
        public string Email3AddressType { get; set; }
        public string Email3DisplayName { get; set; }
        public string IMAddress { get; set; }
        public string BusinessHomePage { get; set; }
        public string PersonalHomePage { get; set; }
        public string CompanyName { get; set; }
        public string Department { get; set; }
        public string JobTitle { get; set; }
        public string OfficeLocation { get; set; }
        public string ManagerName { get; set; }
        public string AssistantName { get; set; }
        public string Spouse { get; set; }
        public string Children { get; set; }
        public string Hobby { get; set; }
        public string Account { get; set; }
        public string CustomerID { get; set; }
        public string GovernmentIDNumber { get; set; }
        public DateTime Birthday { get; set; }
        public DateTime Anniversary { get; set; }
        /// <summary>
        /// HomeAddress, BusinessAddress and OtherAddress are stored separately from their Street,
        /// City, State, PostalCode, Country and PostOfficeBox parts here. Outlook keeps each full
        /// address and its parts in step.
        /// </summary>
        public string HomeAddress { get; set; }
        public string HomeAddressStreet { get; set; }
        public string HomeAddressCity { get; set; }
        public string HomeAddressState { get; set; }
        public string HomeAddressPostalCode { get; set; }
        public string HomeAddressCountry { get; set; }
        public string HomeAddressPostOfficeBox { get; set; }
        public string BusinessAddress { get; set; }
        public string BusinessAddressStreet { get; set; }
        public string BusinessAddressCity { get; set; }
        public string BusinessAddressState { get; set; }
        public string BusinessAddressPostalCode { get; set; }
        public string BusinessAddressCountry { get; set; }
        public string BusinessAddressPostOfficeBox { get; set; }
        public string OtherAddress { get; set; }
        public string OtherAddressStreet { get; set; }
        public string OtherAddressCity { get; set; }
        public string OtherAddressState { get; set; }
        public string OtherAddressPostalCode { get; set; }
        public string OtherAddressCountry { get; set; }
        public string OtherAddressPostOfficeBox { get; set; }

        public UserProperties UserProperties
        {
            get { return _userProperties; }
        }

        public Attachments Attachments
        {
            get { return _attachments; }
        }

        /// <summary>The file becomes the contact's picture, replacing an earlier one.</summary>
        public void AddPicture(string Path)
        {
            byte[] data = File.ReadAllBytes(Path);
            _attachments.Set("ContactPicture.jpg", data);
        }

        public bool HasPicture
        {
            get { return _attachments.Contains("ContactPicture.jpg"); }
        }

        public void RemovePicture()
        {
            _attachments.Remove("ContactPicture.jpg");
        }
    }
}
