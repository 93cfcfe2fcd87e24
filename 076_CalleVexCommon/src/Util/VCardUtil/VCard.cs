/*
 * Builds one contact from vCard properties fed in one at a time. A caller passes each property's
 * name, parameters and value to Parse. Parse keeps the raw triple in _item and then switches on
 * the exact, case-sensitive name to fill typed properties or to append to the phone, address,
 * e-mail, URL and messenger lists. Names with no case are kept only in _item. A PHOTO value is
 * base64-decoded and written to a numbered image file under the application data folder, and date
 * properties are parsed into DateTime, where bad input throws out of Parse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CalleVex.Common.Data;

namespace CalleVex.Common.Util.VCardUtil
{
    #region - VCard -

    /// <summary>
    /// vCardの機能を提供(1.0-3.0対応)
    /// </summary>
    public class VCard
    {

        public Encoding Encoding { get; set; }
        public string Version { get; set; }

        public Name Name { get; set; }
        public string FormattedName { get; set; }
        public string NickName { get; set; }
        public DateTime Birthday { get; set; }
        public string BirthdayType { get; set; }
        public DateTime Anniversary { get; set; }
        public string AnniversaryType { get; set; }

        /// <summary>
        /// Phone, Address, Email and URL wrap public backing lists created at construction. Parse
        /// appends to whatever list is current, so assigning null here makes later matching
        /// properties throw.
        /// </summary>
        public List<PhoneNumber> Phone
        {
            get { return _phone; }
            set { _phone = value; }
        }

        public List<Address> Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public List<EmailAddress> Email
        {
            get { return _email; }
            set { _email = value; }
        }

        public List<WebURL> URL
        {
            get { return _url; }
            set { _url = value; }
        }

        public string ImagePath { get; set; }
        public string JobTitle { get; set; }
        public string Role { get; set; }
        public Company Organization { get; set; }

        public string NoteText { get; set; }

        public string UID { get; set; }
        public string HomeURL { get; set; }
        public string WorkURL { get; set; }

        public string AssistantName { get; set; }
        public string AssistantTel { get; set; }
        public string Spouse { get; set; }
        public string Children { get; set; }
        /// <summary>
        /// Stays null until the first messenger property arrives; SetMsg creates it on demand.
        /// </summary>
        public List<NormalData> Messenger { get; set; }


        #region - member -

        /// <summary>
        /// Every property passed to Parse, recognised or not, in arrival order.
        /// </summary>
        public List<VCardItem> _item = new List<VCardItem>();

        public List<PhoneNumber> _phone = new List<PhoneNumber>();

        public List<Address> _address = new List<Address>();

        public List<EmailAddress> _email = new List<EmailAddress>();

        public List<WebURL> _url = new List<WebURL>();

        #endregion

        public VCard()
        {
            // Starts all five name parts as empty strings, so Parse can set single parts without a
            // null check.
            Name = new Name(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        public void Parse(string name, string parameters, string value)
        {
            VCardItem vCardItem = new VCardItem(name, parameters, value);

            // The raw item is stored before the switch, so it stays in _item even if a handler
            // such as GetBirthDay throws.
            _item.Add(vCardItem);

            switch (name)
            {
                case "VERSION":
                    Version = value;
                    break;
                // The whole N value goes to LastName unsplit; the other parts arrive as separate
                // calls named FirstName, MiddleName, TitleName and SuffixName.
                case "N":
                    Name.LastName = value;
                    break;
                case "FirstName":
                    Name.FirstName = value;
                    break;
                case "MiddleName":
                    Name.MiddleName = value;
                    break;
                case "TitleName":
                    Name.TitleName = value;
                    break;
                case "SuffixName":
                    Name.SuffixName = value;
                    break;
                case "FN":
                    FormattedName = value;
                    break;
                case "NICKNAME":
                case "X-NICKNAME":
                    NickName = value;
                    break;
                case "ORG":
                    Organization = Company.Parse(vCardItem);
                    break;
                case "TITLE":
                    JobTitle = value;
                    break;
                case "ROLE":
                    Role = value;
                    break;
                case "TEL":
                    Phone.Add(PhoneNumber.Parse(vCardItem));
                    break;
                case "ADR":
                    Address.Add(CalleVex.Common.Util.VCardUtil.Address.Parse(vCardItem));
                    break;
                case "X-MS-OL-DEFAULT-POSTAL-ADDRESS":
                    Address.Add(CalleVex.Common.Util.VCardUtil.Address.Parse(vCardItem));
                    break;
                case "URL":
                    // Appends to the backing list directly, which is the same list the URL
                    // property returns.
                    _url.Add(WebURL.Parse(vCardItem));
                    break;
                case "EMAIL":
                    Email.Add(EmailAddress.Parse(vCardItem));
                    break;
                case "X-MS-IMADDRESS":
                    Address.Add(CalleVex.Common.Util.VCardUtil.Address.Parse(vCardItem));
                    break;
                case "PHOTO":
                    // A later PHOTO replaces the path of an earlier one; the earlier file stays on
                    // disk.
                    ImagePath = GetPhoto(parameters, value);
                    break;
                case "BDAY":
                    Birthday = GetBirthDay(value);
                    break;
                case "LBDAY":
                    BirthdayType = value;
                    break;
                case "ANNI":
                    Anniversary = GetBirthDay(value);
                    break;
                case "LANNI":
                    AnniversaryType = value;
                    break;
                case "NOTE":
                    NoteText = value;
                    break;
                case "UID":
                    UID = value;
                    break;
                case "X-ASSISTANT":
                    SetAssistantValue(value);
                    break;
                case "X-SPOUSE":
                    Spouse = value;
                    break;
                case "X-CHILDREN":
                    Children = value;
                    break;
                case "X-GTALK":
                    SetMsg(value, NormalData.TYPE.GoogleTalk);
                    break;
                case "X-MSN":
                    SetMsg(value, NormalData.TYPE.WindowsLive);
                    break;
                case "X-AIM":
                    SetMsg(value, NormalData.TYPE.AIM);
                    break;
                case "X-ICQ":
                    SetMsg(value, NormalData.TYPE.ICQ);
                    break;
                case "X-JABBER":
                    SetMsg(value, NormalData.TYPE.Jabber);
                    break;
                case "X-QQ":
                    SetMsg(value, NormalData.TYPE.QQ);
                    break;
                case "X-SKYPE":
                    SetMsg(value, NormalData.TYPE.Skype);
                    break;
                case "X-YAHOO":
                    SetMsg(value, NormalData.TYPE.Yahoo);
                    break;
            }
        }

        /// <summary>
        /// Wraps one messenger handle with its service type and appends it, creating Messenger on
        /// first use.
        /// </summary>
        private void SetMsg(string value, NormalData.TYPE type)
        {
            if (Messenger == null)
            {
                Messenger = new List<NormalData>();
            }

            NormalData data = new NormalData();
            data.Type = type;
            data.Value = value;

            Messenger.Add(data);
        }

        /// <summary>
        /// Splits at the first ';' only: for "A;B;C" the name is "A" and the remaining "B;C" has
        /// its semicolons removed, giving "BC" as the number. Without a ';' only the name is set,
        /// and any earlier AssistantTel is kept.
        /// </summary>
        private void SetAssistantValue(string value)
        {
            if (value == null)
                return;
            if (value.Contains(";"))
            {
                string[] arr = value.ToString().Split(new char[] { ';' }, 2);
                if (arr != null)
                {
                    AssistantName = VCardUtil.convertHexCode2(arr[0]);
                    AssistantTel = VCardUtil.convertHexCode2(arr[1].Replace(";", null));
                }
            }
            else
            {
                AssistantName = VCardUtil.convertHexCode2(value);
            }
        }
        /// <summary>
        /// Returns the written image's path, or an empty string when the value is empty, does not
        /// decode, or decodes to no bytes.
        /// </summary>
        private string GetPhoto(string parameters, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                string vcfPath = PimsEnvironment._appDataPath + @"\VCF";

                if (!Directory.Exists(vcfPath))
                {
                    Directory.CreateDirectory(vcfPath);
                }

                string imagePath = vcfPath + @"\Image";

                string imageFileName = string.Empty;

                // Probes Image0.jpg, Image1.jpg and so on in the VCF folder and uses the first
                // name with no file yet, so earlier images are never overwritten.
                for (int i = 0; i <= int.MaxValue; i++)
                {
                    imageFileName = String.Format("{0}{1}.jpg", imagePath, i);

                    if (!File.Exists(imageFileName))
                    {
                        byte[] imageBytes;

                        try
                        {
                            imageBytes = Convert.FromBase64String(value);

                            if (imageBytes.Length > 0)
                            {
                                FileStream outStream = File.Create(imageFileName);

                                outStream.Write(imageBytes, 0, imageBytes.Length);

                                outStream.Close();

                                return imageFileName;
                            }
                        }
                        catch
                        {
                            // A value that is not valid base64 ends here with an empty path and no
                            // file created.
                            return string.Empty;
                        }

                        // Reached only when the decoded data is empty: no file is written and the
                        // empty path below is returned.
                        break;
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Hyphens are removed first, so "2008-08-22" parses like "20080822". The second format
        /// also accepts a trailing hour offset such as "+9", which without a DateTimeStyles flag
        /// yields local time. Any other shape throws FormatException to the caller of Parse.
        /// </summary>
        private DateTime GetBirthDay(string value)
        {
            // value : 20080822
            return DateTime.ParseExact(
                value.Replace("-", null), new string[] { "yyyyMMdd", "yyyyMMddz" }, System.Globalization.DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.None);
        }
    }

    #endregion - VCard -

}
