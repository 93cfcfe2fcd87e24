/*
 * Converts between vCard text and phone book items. Reading goes from ReadFile through
 * UnfoldLines, splits each line into name, parameters and value, and feeds it to a VCard opened by
 * BEGIN:VCARD. On END:VCARD, ToPhonebookItem copies the card into a PhonebookItem, capped at the
 * item's slot counts. Writing goes the other way through WriteCard, which emits version 2.1 cards
 * with CRLF line ends and passes text through Escape. ToTelType and TelParameters map phone kinds
 * in the two directions, and both reading and writing use the static Encoding field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CalleVex.Common.Data;

namespace CalleVex.Common.Util.VCardUtil
{
    /// <summary>
    /// Reading and writing of vCard files (.vcf) as phone book items. A file may hold several
    /// cards; folded lines and quoted-printable values are joined and decoded before a card is
    /// parsed.
    /// </summary>
    public partial class VCardUtil
    {
        /// <summary>
        /// The first card of the file, or null when the file holds none.
        /// </summary>
        public PhonebookItem Read(string filePath)
        {
            // The whole file is parsed even though only its first finished card is kept.
            List<PhonebookItem> items = ReadFile(filePath);
            return items.Count > 0 ? items[0] : null;
        }

        /// <summary>
        /// Every card of every file, in file order.
        /// </summary>
        public PhonebookItems Reads(IEnumerable<string> filePaths)
        {
            PhonebookItems books = new PhonebookItems();
            // An exception from any file (for example a missing one thrown by File.ReadAllText)
            // propagates, so no cards are returned for the other files.
            foreach (string filePath in filePaths)
            {
                foreach (PhonebookItem item in ReadFile(filePath))
                {
                    books.Add(item);
                }
            }
            return books;
        }

        /// <summary>
        /// Writes the items as vCards to filePath and returns the path written.
        /// </summary>
        public string Save(string filePath, IEnumerable<PhonebookItem> items)
        {
            StringBuilder text = new StringBuilder();
            foreach (PhonebookItem item in items)
            {
                WriteCard(text, item);
            }
            File.WriteAllText(filePath, text.ToString(), Encoding);
            return filePath;
        }

        private static List<PhonebookItem> ReadFile(string filePath)
        {
            List<PhonebookItem> items = new List<PhonebookItem>();
            // Null means no card is open, so lines before BEGIN:VCARD or between cards are
            // skipped.
            VCard card = null;
            foreach (string line in UnfoldLines(File.ReadAllText(filePath, Encoding)))
            {
                // Only the first colon splits, so "NOTE:a:b" gives the value "a:b". Lines without
                // a colon, blank ones included, are dropped.
                int colon = line.IndexOf(':');
                if (colon < 0)
                    continue;
                string left = line.Substring(0, colon);
                string value = line.Substring(colon + 1);
                string name = left;
                string parameters = string.Empty;
                // Parameters start after the first ';' of the left part: "TEL;HOME;VOICE" gives
                // the name TEL and the parameters "HOME;VOICE".
                int semicolon = left.IndexOf(';');
                if (semicolon >= 0)
                {
                    name = left.Substring(0, semicolon);
                    parameters = left.Substring(semicolon + 1);
                }
                // A group prefix ("item1.EMAIL") does not change the property.
                int dot = name.LastIndexOf('.');
                if (dot >= 0)
                    name = name.Substring(dot + 1);
                // Only the name is upper-cased for matching; parameters keep their case and are
                // compared upper-cased where they are used.
                name = name.ToUpperInvariant();

                // A BEGIN inside an open card replaces it, so the unfinished card is lost. A card
                // with no END before the file ends is never added.
                if (name == "BEGIN" && value.Trim().ToUpperInvariant() == "VCARD")
                {
                    card = new VCard();
                    continue;
                }
                if (card == null)
                    continue;
                if (name == "END" && value.Trim().ToUpperInvariant() == "VCARD")
                {
                    items.Add(ToPhonebookItem(card));
                    card = null;
                    continue;
                }

                // The check is case-insensitive and looks anywhere in the parameters, so
                // "ENCODING=QUOTED-PRINTABLE:=41" decodes to "A".
                if (parameters.ToUpperInvariant().Contains("QUOTED-PRINTABLE"))
                    value = convertHexCode2(value);

                if (name == "N")
                {
                    // The card takes the name parts as separate entries.
                    string[] parts = value.Split(';');
                    // Parts map by position: "A;B" fills N with "A" and FirstName with "B".
                    // Missing parts are not passed on, and parts after the fifth are ignored.
                    string[] partNames = { "N", "FirstName", "MiddleName", "TitleName", "SuffixName" };
                    for (int i = 0; i < partNames.Length && i < parts.Length; i++)
                        card.Parse(partNames[i], parameters, parts[i]);
                }
                else
                {
                    card.Parse(name, parameters, value);
                }
            }
            return items;
        }

        /// <summary>
        /// Lines continued by a leading space or tab, or by a quoted-printable soft break ("=" at
        /// the end), are joined to the line before.
        /// </summary>
        private static List<string> UnfoldLines(string text)
        {
            List<string> lines = new List<string>();
            StringBuilder current = null;
            foreach (string raw in text.Replace("\r\n", "\n").Split('\n'))
            {
                // Exactly one leading space or tab is removed: " abc" appends "abc". A first line
                // that starts with a space still starts a line of its own.
                if (current != null && raw.Length > 0 && (raw[0] == ' ' || raw[0] == '\t'))
                {
                    current.Append(raw.Substring(1));
                    continue;
                }
                // A soft break applies only when the joined line mentions QUOTED-PRINTABLE. The
                // trailing '=' is dropped and the next raw line is appended whole, so "...:=41="
                // followed by "=42" becomes "...:=41=42".
                if (current != null && current.Length > 0 && current[current.Length - 1] == '='
                    && current.ToString().ToUpperInvariant().Contains("QUOTED-PRINTABLE"))
                {
                    current.Length--;
                    current.Append(raw);
                    continue;
                }
                // Every other line closes the one before it. Empty lines become empty entries here
                // and are dropped later by the colon check.
                if (current != null)
                    lines.Add(current.ToString());
                current = new StringBuilder(raw);
            }
            if (current != null && current.Length > 0)
                lines.Add(current.ToString());
            return lines;
        }

        private static PhonebookItem ToPhonebookItem(VCard card)
        {
            PhonebookItem item = new PhonebookItem();
            item.LastName = card.Name.LastName;
            item.FirstName = card.Name.FirstName;
            item.MiddleName = card.Name.MiddleName;
            item.TitleName = card.Name.TitleName;
            item.SuffixName = card.Name.SuffixName;
            item.DisplayName = card.FormattedName;
            // NickName, JobTitle, Memo and Birthday are set only when the card has them, so the
            // item's own defaults stay otherwise.
            if (card.NickName != null)
                item.NickName = card.NickName;

            // Entries beyond the item's slots are dropped: five phones and three TelNum slots keep
            // the first three.
            for (int i = 0; i < card.Phone.Count && i < item.TelNum.Length; i++)
            {
                item.TelNum[i].TelNum = card.Phone[i].Number;
                item.TelNum[i].TelType = ToTelType(card.Phone[i].Type);
            }
            for (int i = 0; i < card.Email.Count && i < item.Email.Length; i++)
            {
                item.Email[i].Value = card.Email[i].Address;
            }
            for (int i = 0; i < card.URL.Count && i < item.Url.Length; i++)
            {
                item.Url[i].Value = card.URL[i].Url;
                item.Url[i].Type = card.URL[i].Type;
            }
            for (int i = 0; i < card.Address.Count && i < item.Address.Length; i++)
            {
                Address address = card.Address[i];
                item.Address[i].AddrPobox = address.PostOfficeAddress;
                item.Address[i].AddrExt = address.ExtendedAddress;
                item.Address[i].AddrStreet = address.Street;
                item.Address[i].AddrLocality = address.Locality;
                item.Address[i].AddrRegion = address.Region;
                item.Address[i].AddrPostalCode = address.PostalCode;
                item.Address[i].AddrCountry = address.Country;
                // Work wins when both flags are set, and neither flag gives Other.
                item.Address[i].AddrType = (address.AddressType & AddressType.Work) != 0 ? NormalData.TYPE.Office
                    : (address.AddressType & AddressType.Home) != 0 ? NormalData.TYPE.Home : NormalData.TYPE.Other;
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
            if (card.Birthday != DateTime.MinValue)
                item.Birthday = card.Birthday;

            // Slot 0 is used even when no phone or email was copied into it.
            item.KeyNumber = item.TelNum.Length > 0 ? item.TelNum[0].TelNum : null;
            item.KeyEmail = item.Email.Length > 0 ? item.Email[0].Value : null;
            return item;
        }

        private static TelNumbers.TEL_TYPE ToTelType(PhoneNumberType type)
        {
            // Precedence is cellular, fax, pager, video, then home, work, voice. "CELL;HOME;WORK"
            // gives MobilePrivate, "HOME;WORK;VOICE" gives LandlinePrivate, and "PREF" alone gives
            // Etc.
            bool home = (type & PhoneNumberType.Home) != 0;
            bool work = (type & PhoneNumberType.Work) != 0;
            if ((type & PhoneNumberType.Cellular) != 0)
                return home ? TelNumbers.TEL_TYPE.MobilePrivate : work ? TelNumbers.TEL_TYPE.MobileBusiness : TelNumbers.TEL_TYPE.Mobile;
            if ((type & PhoneNumberType.Fax) != 0)
                return home ? TelNumbers.TEL_TYPE.FaxPrivate : work ? TelNumbers.TEL_TYPE.FaxBusiness : TelNumbers.TEL_TYPE.Fax;
            if ((type & PhoneNumberType.Pager) != 0)
                return TelNumbers.TEL_TYPE.Pager;
            if ((type & PhoneNumberType.Video) != 0)
                return TelNumbers.TEL_TYPE.Video;
            if (home)
                return TelNumbers.TEL_TYPE.LandlinePrivate;
            if (work)
                return TelNumbers.TEL_TYPE.LandlineBusiness;
            if ((type & PhoneNumberType.Voice) != 0)
                return TelNumbers.TEL_TYPE.Landline;
            return TelNumbers.TEL_TYPE.Etc;
        }

        private static string TelParameters(TelNumbers.TEL_TYPE type)
        {
            // These are the reverse of ToTelType: each string here reads back as the kind it came
            // from. Etc is written as "X-ETC", which GetPhoneNumberType does not recognise, so it
            // reads back as NotSpecified and therefore Etc again.
            switch (type)
            {
                case TelNumbers.TEL_TYPE.Mobile: return "CELL";
                case TelNumbers.TEL_TYPE.MobilePrivate: return "CELL;HOME";
                case TelNumbers.TEL_TYPE.MobileBusiness: return "CELL;WORK";
                case TelNumbers.TEL_TYPE.Fax: return "FAX";
                case TelNumbers.TEL_TYPE.FaxPrivate: return "FAX;HOME";
                case TelNumbers.TEL_TYPE.FaxBusiness: return "FAX;WORK";
                case TelNumbers.TEL_TYPE.Pager: return "PAGER";
                case TelNumbers.TEL_TYPE.Video: return "VIDEO";
                case TelNumbers.TEL_TYPE.Landline: return "VOICE";
                case TelNumbers.TEL_TYPE.LandlinePrivate: return "HOME";
                case TelNumbers.TEL_TYPE.LandlineBusiness: return "WORK";
                default: return "X-ETC";
            }
        }

        private static void WriteCard(StringBuilder text, PhonebookItem item)
        {
            text.Append("BEGIN:VCARD\r\n");
            text.Append("VERSION:2.1\r\n");
            // N is always written, so an item with no name parts still gives
            // "N;CHARSET=UTF-8:;;;;". CHARSET=UTF-8 is written whatever the Encoding field holds.
            text.AppendFormat("N;CHARSET=UTF-8:{0};{1};{2};{3};{4}\r\n", Escape(item.LastName), Escape(item.FirstName),
                Escape(item.MiddleName), Escape(item.TitleName), Escape(item.SuffixName));
            if (!string.IsNullOrEmpty(item.DisplayName))
                text.AppendFormat("FN;CHARSET=UTF-8:{0}\r\n", Escape(item.DisplayName));
            if (!string.IsNullOrEmpty(item.NickName))
                text.AppendFormat("NICKNAME;CHARSET=UTF-8:{0}\r\n", Escape(item.NickName));
            foreach (TelNumbers tel in item.TelNum)
            {
                if (tel != null && !string.IsNullOrEmpty(tel.TelNum))
                    text.AppendFormat("TEL;{0}:{1}\r\n", TelParameters(tel.TelType), tel.TelNum);
            }
            foreach (NormalData email in item.Email)
            {
                if (email != null && !string.IsNullOrEmpty(email.Value))
                    text.AppendFormat("EMAIL;INTERNET:{0}\r\n", email.Value);
            }
            foreach (NormalData url in item.Url)
            {
                if (url != null && !string.IsNullOrEmpty(url.Value))
                    text.AppendFormat("URL{0}:{1}\r\n", url.Type == NormalData.TYPE.Private ? ";HOME" : ";WORK", url.Value);
            }
            foreach (Addresses address in item.Address)
            {
                // Null parts concatenate to an empty string, so an address is skipped only when
                // all seven parts are null or empty.
                if (address == null || string.IsNullOrEmpty(address.AddrStreet + address.AddrLocality + address.AddrRegion
                    + address.AddrPostalCode + address.AddrCountry + address.AddrPobox + address.AddrExt))
                    continue;
                text.AppendFormat("ADR;{0};CHARSET=UTF-8:{1};{2};{3};{4};{5};{6};{7}\r\n",
                    address.AddrType == NormalData.TYPE.Office ? "WORK" : "HOME",
                    Escape(address.AddrPobox), Escape(address.AddrExt), Escape(address.AddrStreet), Escape(address.AddrLocality),
                    Escape(address.AddrRegion), Escape(address.AddrPostalCode), Escape(address.AddrCountry));
            }
            if (!string.IsNullOrEmpty(item.CompanyName) || !string.IsNullOrEmpty(item.Department))
                text.AppendFormat("ORG;CHARSET=UTF-8:{0};{1}\r\n", Escape(item.CompanyName), Escape(item.Department));
            if (!string.IsNullOrEmpty(item.JobTitle))
                text.AppendFormat("TITLE;CHARSET=UTF-8:{0}\r\n", Escape(item.JobTitle));
            // Dates in year 1, including DateTime.MinValue, are left out. Others are written as
            // eight digits, year then month then day.
            if (item.Birthday != DateTime.MinValue && item.Birthday.Year > 1)
                text.AppendFormat("BDAY:{0:yyyyMMdd}\r\n", item.Birthday);
            if (!string.IsNullOrEmpty(item.Memo))
                text.AppendFormat("NOTE;CHARSET=UTF-8:{0}\r\n", Escape(item.Memo));
            text.Append("END:VCARD\r\n");
        }

        private static string Escape(string value)
        {
            // A carriage return is dropped, a line feed becomes the two characters "\n", and ';'
            // becomes "\;". For example, "a;b\r\nc" gives "a\;b\nc".
            return value == null ? string.Empty : value.Replace("\r", "").Replace("\n", "\\n").Replace(";", "\\;");
        }
    }
}
