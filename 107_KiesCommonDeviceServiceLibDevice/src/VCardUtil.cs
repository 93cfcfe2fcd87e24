/*
 * Converts vCard text files to and from phonebook items. ReadCards does the line work for Read and
 * ReadGroup: it gathers each card's lines between BEGIN:VCARD and END:VCARD, joins continuation
 * lines to the item before them, and parses the items only when END arrives. Read then maps each
 * VCard to a PhonebookItem through ToPhonebookItem and ToTelType, linking the card's group ids to
 * a given group list, while Reads joins several files without groups. Save goes the other way,
 * writing vCard 3.0 text through Escape and TelParameters into a file named from the current time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// Reading and writing of vCard files as phone book items, through the VCard and VCardItem
    /// classes of this assembly. A file may hold several cards; folded lines are appended to the
    /// item before them.
    /// </summary>
    public class VCardUtil
    {
        /// <summary>
        /// Set while SPBA backup files are read: phone numbers are then taken raw.
        /// </summary>
        public static bool LoadSPBA { get; set; }

        /// <summary>
        /// Every card of the file; each card's X-GROUP ids are joined to the groups of that list.
        /// </summary>
        public PhonebookItems Read(string filePath, PhoneBookGroupItems groups)
        {
            PhonebookItems items = new PhonebookItems();
            foreach (VCard card in ReadCards(filePath))
            {
                items.Add(ToPhonebookItem(card, groups));
            }
            return items;
        }

        /// <summary>
        /// Every card of every file, in file order.
        /// </summary>
        public PhonebookItems Reads(IEnumerable<string> filePaths)
        {
            PhonebookItems items = new PhonebookItems();
            foreach (string filePath in filePaths)
            {
                // Passing null groups means X-GROUP ids on these cards link to nothing, so each
                // item's Groups stays as PhonebookItem creates it.
                items.AddRange(Read(filePath, null));
            }
            return items;
        }

        /// <summary>
        /// The group cards (X-GROUPID, GN) of a group file.
        /// </summary>
        public PhoneBookGroupItems ReadGroup(string filePath)
        {
            PhoneBookGroupItems groups = new PhoneBookGroupItems();
            foreach (VCard card in ReadCards(filePath))
            {
                PhoneBookGroupItem group = new PhoneBookGroupItem();
                int id;
                // A group id that is not a number leaves RecordID at its initial value; the card
                // still yields a group with its name.
                if (int.TryParse(card.GroupID, out id))
                    group.RecordID = id;
                group.GroupName = card.GroupName;
                groups.Add(group);
            }
            return groups;
        }

        /// <summary>
        /// Writes the items into one new .vcf file in the folder and returns its path.
        /// </summary>
        public string Save(string folderPath, IEnumerable<PhonebookItem> items)
        {
            // The name carries local time to the second, as Contacts_yyyyMMdd_HHmmss.vcf, and
            // File.WriteAllText replaces a file already at that path.
            string filePath = Path.Combine(folderPath, "Contacts_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".vcf");
            StringBuilder text = new StringBuilder();
            foreach (PhonebookItem item in items)
            {
                text.Append("BEGIN:VCARD\r\nVERSION:3.0\r\n");
                // Escape turns null into an empty string, so missing name parts keep their
                // separators: a first name "Ann" alone gives "N:;Ann;;;".
                text.AppendFormat("N:{0};{1};{2};{3};{4}\r\n", Escape(item.LastName), Escape(item.FirstName),
                    Escape(item.MiddleName), Escape(item.TitleName), Escape(item.SuffixName));
                text.AppendFormat("FN:{0}\r\n", Escape(item.DisplayName));
                foreach (TelNumbers tel in item.TelNum)
                {
                    // Numbers are written unescaped, and empty ones are skipped.
                    if (!string.IsNullOrEmpty(tel.Value))
                        text.AppendFormat("TEL;{0}:{1}\r\n", TelParameters(tel.Type), tel.Value);
                }
                foreach (NormalData email in item.Email)
                {
                    if (!string.IsNullOrEmpty(email.Value))
                        text.AppendFormat("EMAIL;INTERNET:{0}\r\n", email.Value);
                }
                foreach (Addresses address in item.Address)
                {
                    // Every address is written, even one whose parts are all empty; Office maps to
                    // WORK and any other type to HOME.
                    text.AppendFormat("ADR;{0}:{1};{2};{3};{4};{5};{6};{7}\r\n",
                        address.AddrType == CommonTypeElement.TYPE.Office ? "WORK" : "HOME",
                        Escape(address.AddrPobox), Escape(address.AddrExt), Escape(address.AddrStreet), Escape(address.AddrLocality),
                        Escape(address.AddrRegion), Escape(address.AddrPostalCode), Escape(address.AddrCountry));
                }
                if (!string.IsNullOrEmpty(item.CompanyName) || !string.IsNullOrEmpty(item.Department))
                    text.AppendFormat("ORG:{0};{1}\r\n", Escape(item.CompanyName), Escape(item.Department));
                if (!string.IsNullOrEmpty(item.JobTitle))
                    text.AppendFormat("TITLE:{0}\r\n", Escape(item.JobTitle));
                if (!string.IsNullOrEmpty(item.Memo))
                    text.AppendFormat("NOTE:{0}\r\n", Escape(item.Memo));
                text.Append("END:VCARD\r\n");
            }
            // Encoding.UTF8 makes WriteAllText put a byte order mark first, which ReadCards' UTF-8
            // read accepts.
            File.WriteAllText(filePath, text.ToString(), Encoding.UTF8);
            return filePath;
        }

        /// <summary>
        /// The value's parts split at each ';' that no backslash escapes; the escapes stay for
        /// convertHexCode3.
        /// </summary>
        public static List<string> GetValueSubstrings(string value)
        {
            List<string> parts = new List<string>();
            StringBuilder part = new StringBuilder();
            // Example: a\;b;c gives the parts "a\;b" and "c"; "a;" gives "a" and an empty part. A
            // backslash as the last character is kept as a plain character. The value must not be
            // null.
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == '\\' && i + 1 < value.Length)
                {
                    part.Append(value[i]).Append(value[++i]);
                }
                else if (value[i] == ';')
                {
                    parts.Add(part.ToString());
                    part.Length = 0;
                }
                else
                {
                    part.Append(value[i]);
                }
            }
            parts.Add(part.ToString());
            return parts;
        }

        /// <summary>
        /// Decodes one value part by the item's encoding (quoted-printable bytes in the item's
        /// charset) and undoes the vCard escapes.
        /// </summary>
        public static string convertHexCode3(string value, VCardItem item)
        {
            // Null or empty input gives an empty string whatever the item says.
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            if (item != null && item.ValueEncoding == VCardItem.EncodingType.QP)
            {
                List<byte> bytes = new List<byte>();
                for (int i = 0; i < value.Length; i++)
                {
                    // Each "=" followed by two hex digits becomes one byte, so "=C3=A9" in a UTF-8
                    // item decodes to "é". An "=" without two hex digits after it stays a literal
                    // "=", and other characters go in as their UTF-8 bytes.
                    if (value[i] == '=' && i + 2 < value.Length
                        && Uri.IsHexDigit(value[i + 1]) && Uri.IsHexDigit(value[i + 2]))
                    {
                        bytes.Add(Convert.ToByte(value.Substring(i + 1, 2), 16));
                        i += 2;
                    }
                    else
                    {
                        bytes.AddRange(Encoding.UTF8.GetBytes(value[i].ToString()));
                    }
                }
                // An item with no charset encoding is decoded as UTF-8.
                value = (item.Encoding ?? Encoding.UTF8).GetString(bytes.ToArray());
            }
            // Escapes are undone after the byte decoding, so they apply to the decoded text.
            return value.Replace("\\;", ";").Replace("\\,", ",").Replace("\\n", "\n").Replace("\\N", "\n").Replace("\\\\", "\\");
        }

        /// <summary>
        /// The encoding that a CHARSET parameter names; UTF-8 where none is named or known.
        /// </summary>
        public static Encoding GetSpecificEncoding(string parameters)
        {
            // Parameters such as "ENCODING=QUOTED-PRINTABLE;CHARSET=UTF-8" are split at ';'. A
            // charset name that GetEncoding rejects is skipped, and the search goes on to later
            // parameters; 8 is the length of "CHARSET=".
            foreach (string parameter in (parameters ?? string.Empty).Split(';'))
            {
                if (parameter.Trim().StartsWith("CHARSET=", StringComparison.OrdinalIgnoreCase))
                {
                    try
                    {
                        return Encoding.GetEncoding(parameter.Trim().Substring(8));
                    }
                    catch (ArgumentException)
                    {
                    }
                }
            }
            return Encoding.UTF8;
        }

        private static List<VCard> ReadCards(string filePath)
        {
            List<VCard> cards = new List<VCard>();
            VCard card = null;
            VCardItem last = null;
            List<VCardItem> items = new List<VCardItem>();
            // This tells each VCardItem whether the card has declared version 3.0. It is reset at
            // each BEGIN, so lines read before the card's VERSION line are parsed as non-3.0.
            bool v3 = false;
            foreach (string line in File.ReadAllLines(filePath, Encoding.UTF8))
            {
                // A continuation line starts with a blank, or follows a quoted-printable soft break.
                if (last != null && line.Length > 0 && (line[0] == ' ' || line[0] == '\t' || last.ValueEncoding == VCardItem.EncodingType.QP && line.IndexOf(':') < 0))
                {
                    last.AppendValue(line);
                    continue;
                }
                VCardItem item = new VCardItem(line, v3);
                // Clearing last keeps a continuation line from attaching to a BEGIN, END or
                // skipped line.
                last = null;
                if (item.Name == "BEGIN" && item.Value.Trim().ToUpper() == "VCARD")
                {
                    card = new VCard();
                    items.Clear();
                    v3 = false;
                    continue;
                }
                // Lines outside a card, or with no name, are dropped.
                if (card == null || item.Name.Length == 0)
                    continue;
                if (item.Name == "END" && item.Value.Trim().ToUpper() == "VCARD")
                {
                    // Items are parsed once the card is complete, so folded values are whole.
                    foreach (VCardItem cardItem in items)
                        card.Parse(cardItem);
                    cards.Add(card);
                    card = null;
                    continue;
                }
                if (item.Name == "VERSION")
                    v3 = item.Value.Trim() == "3.0";
                items.Add(item);
                last = item;
            }
            // A card still open when the file ends has no END line, so it is never parsed or
            // returned.
            return cards;
        }

        private static PhonebookItem ToPhonebookItem(VCard card, PhoneBookGroupItems groups)
        {
            PhonebookItem item = new PhonebookItem();
            item.LastName = card.Name.LastName;
            item.FirstName = card.Name.FirstName;
            item.MiddleName = card.Name.MiddleName;
            item.TitleName = card.Name.TitleName;
            item.SuffixName = card.Name.SuffixName;
            item.DisplayName = card.FormattedName;
            foreach (PhoneNumber phone in card.Phone)
            {
                TelNumbers tel = new TelNumbers();
                tel.Value = phone.Number;
                tel.Type = ToTelType(phone.Type);
                tel.TelShortCut = phone.ShortCut;
                item.TelNum.Add(tel);
            }
            foreach (EmailAddress email in card.Email)
            {
                NormalData data = new NormalData();
                data.Value = email.Address;
                item.Email.Add(data);
            }
            foreach (WebURL url in card.URL)
            {
                NormalData data = new NormalData();
                data.Value = url.Url;
                data.Type = url.Type;
                item.Url.Add(data);
            }
            foreach (Address address in card.Addresses)
            {
                Addresses data = new Addresses();
                data.AddrPobox = address.PostOfficeAddress;
                data.AddrExt = address.ExtendedAddress;
                data.AddrStreet = address.Street;
                data.AddrLocality = address.Locality;
                data.AddrRegion = address.Region;
                data.AddrPostalCode = address.PostalCode;
                data.AddrCountry = address.Country;
                // The address type's name is tested for "Work"; every other type, including none,
                // becomes Home.
                data.AddrType = address.AddressType.ToString().Contains("Work") ? CommonTypeElement.TYPE.Office : CommonTypeElement.TYPE.Home;
                item.Address.Add(data);
            }
            if (card.Organization != null)
            {
                item.CompanyName = card.Organization.CompanyName;
                item.Department = card.Organization.DepartMent;
            }
            if (card.JobTitle != null)
                item.JobTitle = card.JobTitle;
            if (card.NoteText != null)
                item.Memo = card.NoteText;
            // DateTime.MinValue marks a card with no birthday, so the item's own value stays.
            if (card.Birthday != DateTime.MinValue)
                item.Birthday = card.Birthday;
            if (groups != null && card.GroupIDs != null)
            {
                foreach (string id in card.GroupIDs)
                {
                    // An id matches a group by record id as text or by group name: "3" finds
                    // RecordID 3, and "Family" finds the group named Family. A group named twice
                    // is added once.
                    PhoneBookGroupItem group = groups.Find(g => g.RecordID.ToString() == id || g.GroupName == id);
                    if (group != null && !item.Groups.Contains(group))
                        item.Groups.Add(group);
                }
            }
            return item;
        }

        /// <summary>
        /// Flags are tested in a fixed order: cellular, fax, pager, then home, work and voice. Home
        /// wins over work. Cellular|Work gives MobileBusiness, Home|Work|Voice gives
        /// LandlinePrivate, and a pager ignores home and work.
        /// </summary>
        private static TelNumbers.TEL_TYPE ToTelType(PhoneNumberType type)
        {
            bool home = (type & PhoneNumberType.Home) != 0;
            bool work = (type & PhoneNumberType.Work) != 0;
            if ((type & PhoneNumberType.Cellular) != 0)
                return home ? TelNumbers.TEL_TYPE.MobilePrivate : work ? TelNumbers.TEL_TYPE.MobileBusiness : TelNumbers.TEL_TYPE.Mobile;
            if ((type & PhoneNumberType.Fax) != 0)
                return home ? TelNumbers.TEL_TYPE.FaxPrivate : work ? TelNumbers.TEL_TYPE.FaxBusiness : TelNumbers.TEL_TYPE.Fax;
            if ((type & PhoneNumberType.Pager) != 0)
                return TelNumbers.TEL_TYPE.Pager;
            if (home)
                return TelNumbers.TEL_TYPE.LandlinePrivate;
            if (work)
                return TelNumbers.TEL_TYPE.LandlineBusiness;
            if ((type & PhoneNumberType.Voice) != 0)
                return TelNumbers.TEL_TYPE.Landline;
            return TelNumbers.TEL_TYPE.Etc;
        }

        /// <summary>
        /// This is the reverse mapping that Save writes as TEL parameters; Etc and any type not
        /// listed become X-ETC.
        /// </summary>
        private static string TelParameters(TelNumbers.TEL_TYPE type)
        {
            switch (type)
            {
                case TelNumbers.TEL_TYPE.Mobile: return "CELL";
                case TelNumbers.TEL_TYPE.MobilePrivate: return "CELL;HOME";
                case TelNumbers.TEL_TYPE.MobileBusiness: return "CELL;WORK";
                case TelNumbers.TEL_TYPE.Fax: return "FAX";
                case TelNumbers.TEL_TYPE.FaxPrivate: return "FAX;HOME";
                case TelNumbers.TEL_TYPE.FaxBusiness: return "FAX;WORK";
                case TelNumbers.TEL_TYPE.Pager: return "PAGER";
                case TelNumbers.TEL_TYPE.Landline: return "VOICE";
                case TelNumbers.TEL_TYPE.LandlinePrivate: return "HOME";
                case TelNumbers.TEL_TYPE.LandlineBusiness: return "WORK";
                default: return "X-ETC";
            }
        }

        private static string Escape(string value)
        {
            // Backslashes are doubled first so the escapes added after them are not doubled again.
            // "Tom;Jr" becomes "Tom\;Jr", a CRLF line break becomes the two characters \n, and
            // commas are left as they are.
            return value == null ? string.Empty : value.Replace("\\", "\\\\").Replace("\r", "").Replace("\n", "\\n").Replace(";", "\\;");
        }
    }
}
