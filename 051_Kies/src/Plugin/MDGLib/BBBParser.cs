/*
 * Reads a zip backup archive and turns its binary database tables into contacts, calendar entries,
 * tasks, memos and SMS messages. OpenBBBFile must run first. It reads the archive's XML index into
 * a map from table name to uid and record count, and it builds timezone lookups from the "Time
 * Zones" table. Each public getter then finds the matching "Databases/<uid>.dat" entry, extracts
 * it to memory, skips a shared header and walks records made of fields, each with a length and a
 * one-byte tag. The shared fields _dbId, _timeZone and _timeZoneSMS carry state from one pass to
 * the next, so the order of calls changes results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZipStore;
using System.IO;
using System.Xml;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using CalendarEnumType = CalleVex.Common.Data.CalendarEnumType;
using FolderType = CalleVex.Common.Data.FolderType;

namespace Kies.Plugin.MDGLib
{
    /// <summary>
    /// Holds at most one open archive at a time. Every getter depends on the maps that OpenBBBFile
    /// fills. Before a successful open, those maps are empty, so the count getters return 0 and the
    /// item getters return empty collections without touching the archive.
    /// </summary>
    public class BBBParser
    {
        #region DB관련
        /// <summary>
        /// Maps each table name, which is the text of a DATABASE element in the XML index, to that
        /// table's uid and record count. Every parse method looks up its table here by a fixed name
        /// and returns an empty result when the name is missing.
        /// </summary>
        private Dictionary<string, DatabaseInfo> _tableInfo = new Dictionary<string, DatabaseInfo>();
        /// <summary>
        /// Built from the "Time Zones" table: the uint read from a record's tag 1 maps to the
        /// signed value read from its tag 3. That value is later used as a minute offset by
        /// AdjustTimezone.
        /// </summary>
        private Dictionary<uint, int> _timezoneInfo = new Dictionary<uint, int>();
        /// <summary>
        /// Built from the same records: the ASCII name in tag 2 maps to the same offset. It is used
        /// to match a timezone name found in the messenger table.
        /// </summary>
        private Dictionary<string, int> _tzNameInfo = new Dictionary<string, int>();
        /// <summary>
        /// Central directory entries of the open archive, kept so each parse can search them for
        /// its table's .dat entry by exact path.
        /// </summary>
        private List<ZipStorer.ZipFileEntry> _fileEntry;
        /// <summary>
        /// The archive stays open after OpenBBBFile so later getters can extract entries on demand.
        /// It is closed only when another file is opened.
        /// </summary>
        private ZipStorer _zipStore;
        /// <summary>
        /// Table id that record scanning looks for. Each parse overwrites it with its own table's
        /// uid, so it only holds for the pass that set it last.
        /// </summary>
        private ushort _dbId;
        /// <summary>
        /// Timezone offset in minutes, set whenever a task or schedule record carries a timezone
        /// field. It is not reset between records or between calendar and task passes, so a record
        /// without that field is adjusted with the last value seen.
        /// </summary>
        private int _timeZone;
        /// <summary>
        /// Offset in minutes taken from the messenger table by GetSMSItems before SMS records are
        /// parsed.
        /// </summary>
        private int _timeZoneSMS;
        #endregion

        #region enum
        /// <summary>
        /// Tells a record loop how to read a field's payload. UINT, INT and USHORT read fixed-width
        /// little-endian values. BYTE reads one byte. STRING reads the field's stated length. EXT
        /// marks payloads that are skipped or have their own layout.
        /// </summary>
        public enum DATA_TYPE { STRING, UINT, USHORT, BYTE, INT, EXT };
        #endregion

        #region Public Method
        /// <summary>
        /// Returns false if opening, directory reading or index parsing throws. For example, a
        /// duplicate table name in the index makes Dictionary.Add throw. It returns true when no
        /// .xml entry exists; the maps are then empty and every getter yields nothing.
        /// </summary>
        public bool OpenBBBFile(string filePath)
        {
            try
            {
                // Closes any archive left open by an earlier call before replacing the reference.
                if (_zipStore != null)
                {
                    _zipStore.Close();
                }
                // Opened read-only; an unreadable or non-zip path throws here and the method
                // returns false.
                _zipStore = ZipStore.ZipStorer.Open(filePath, FileAccess.Read);
                if (_fileEntry != null)
                {
                    _fileEntry.Clear();
                }
                // Replaces the entry list wholesale, so entries of an earlier archive never mix
                // with the new one.
                _fileEntry = _zipStore.ReadCentralDir();

                // All three maps are cleared before parsing, so tables and timezones from a
                // previously opened archive cannot leak into this one.
                _tableInfo.Clear();
                _timezoneInfo.Clear();
                _tzNameInfo.Clear();
                foreach (ZipStore.ZipStorer.ZipFileEntry entry in _fileEntry)
                {
                    // Only the first entry whose name ends in ".xml" is treated as the index; the
                    // break below stops at it.
                    if (entry.FilenameInZip.EndsWith(".xml"))
                    {
                        ParseXmlInfo(entry);
                        // Must follow ParseXmlInfo because it looks up the "Time Zones" uid in the
                        // map just filled.
                        MakeTimezoneTable();
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // Exceptions are swallowed and reported only as false; the state built so far
                // stays as it is.
                return false;
            }

            return true;
        }

        // Parsing XML
        private void ParseXmlInfo(ZipStorer.ZipFileEntry entry)
        {
            // The index entry is extracted fully into memory and then read from the start.
            MemoryStream ms = new MemoryStream();
            // extract the xml file
            if (_zipStore.ExtractFile(entry, ms))
            {
                // The using block disposes the stream; the Close call after it has no further
                // effect on an already-disposed MemoryStream.
                using (MemoryStream fs = ms)
                {
                    fs.Seek(0, SeekOrigin.Begin);
                    XmlTextReader reader = new XmlTextReader(fs);
                    // A null resolver stops the reader from fetching any external DTD or entity
                    // the index might reference.
                    reader.XmlResolver = null;

                    // nextValue links two reader steps: a DATABASE element's attributes are saved
                    // first, and the text node that follows supplies the table name used as the
                    // key.
                    bool nextValue = false;
                    string uidVal = "";
                    string countVal = "";
                    while (reader.Read())
                    {
                        // Database node
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            // The name is upper-cased before comparison, so "database" or
                            // "Database" also match. Elements without attributes are ignored.
                            if (reader.Name.ToUpper() == "DATABASE" && reader.HasAttributes == true)
                            {
                                // record count
                                countVal = reader.GetAttribute("recordcount");
                                // uid
                                uidVal = reader.GetAttribute("uid");
                                // Whitespace and other non-text nodes that come between the
                                // element and its text leave this flag set. Only a Text node
                                // consumes the saved attributes.
                                nextValue = true;
                            }
                        }
                        else if (nextValue == true)
                        {
                            if (reader.NodeType == XmlNodeType.Text)
                            {
                                int count = 0;
                                // A missing or non-numeric recordcount fails TryParse, so that
                                // table is left out of the map entirely, though the pending values
                                // are still cleared.
                                bool parseRes = Int32.TryParse(countVal, out count);
                                if (parseRes == true)
                                {
                                    DatabaseInfo info = new DatabaseInfo();
                                    info.uid = uidVal;
                                    info.count = count;
                                    // The text is used as the key exactly as written, with no
                                    // trimming. A second table with the same name throws here and
                                    // makes OpenBBBFile return false.
                                    _tableInfo.Add(reader.Value, info);
                                }
                                // Resetting the saved attributes means a later stray text node
                                // cannot reuse them for a second entry.
                                countVal = "";
                                uidVal = "";
                                nextValue = false;
                            }
                        }
                    }
                }
            }
            ms.Close();
        }
        #endregion

        # region Make Timezone
        /// <summary>
        /// Fills _timezoneInfo and _tzNameInfo. It does nothing when the index has no "Time Zones"
        /// table, in which case timezone lookups fall back to GetTimeZone.
        /// </summary>
        private void MakeTimezoneTable()
        {
            if (_tableInfo.ContainsKey("Time Zones") == false)
            {
                return;
            }
            // Table data lives at "Databases/<uid>.dat", so a uid of "12" matches the entry
            // "Databases/12.dat".
            string entryToMatch = "Databases/" + _tableInfo["Time Zones"].uid + ".dat";
            // The uid must parse as a 16-bit unsigned number because records start with it as a
            // two-byte id. A non-numeric uid throws, and that exception reaches OpenBBBFile's
            // catch.
            _dbId = UInt16.Parse(_tableInfo["Time Zones"].uid);

            // Unlike the memo, task, calendar and SMS passes, this loop does not break after the
            // first match and keeps checking the remaining entries.
            foreach (ZipStorer.ZipFileEntry zentry in _fileEntry)
            {
                if (zentry.FilenameInZip == entryToMatch)
                {
                    MemoryStream ms2 = new MemoryStream();
                    if (_zipStore.ExtractFile(zentry, ms2))
                    {
                        using (MemoryStream fs = ms2)
                        {
                            BinaryReader br = new BinaryReader(fs);
                            using (br)
                            {
                                // Extraction leaves the stream position at its end, so it is
                                // rewound before the header is read.
                                br.BaseStream.Seek(0, SeekOrigin.Begin);
                                // The header must be consumed first so the body parser starts at
                                // the first record.
                                ParseHeader(ref br);
                                ParseTimezoneBody(ref br);
                            }
                            br.Close();
                            ms2.Close();
                        }
                    }
                }
            }
        }
        // Parsing Body
        private void ParseTimezoneBody(ref BinaryReader br)
        {
            // Each pass through this loop reads one record. The record layout is: a two-byte table
            // id, a four-byte length, then seven bytes of version and unknown fields, then tagged
            // fields until the length is used up.
            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                try
                {
                    //Table ID
                    ushort id = 0;
                    // Scans forward two bytes at a time until it reads the table id. Reading past
                    // the end throws, which ends the record in the catch below and leaves Position
                    // at Length, so the outer loop stops.
                    do
                    {
                        if (br.BaseStream.Position > br.BaseStream.Length)
                        {
                            break;
                        }
                        id = ReadUShort(ref br);

                    } while (id != _dbId);
                    //Data Length
                    uint length = ReadUInt(ref br);
                    // actLength counts bytes from the version byte onward. The seven header bytes
                    // are 1 + 2 + 4. For example, a record length of 20 covers those 7 bytes plus
                    // one field of 3 header bytes and 10 payload bytes.
                    uint actLength = 0;
                    //Version
                    byte byIndex = ReadByte(ref br);
                    //Unknown1
                    ushort usLength = ReadUShort(ref br);
                    //Unknown2
                    uint unknown = ReadUInt(ref br);

                    // The length read above is not counted, so it is measured from the version
                    // byte and does not include itself.
                    actLength += 7;
                    //data value
                    string name = null;
                    uint localtime = 0;
                    Int32 diff = 0;

                    // Each field is a two-byte payload length and a one-byte tag followed by the
                    // payload, so each field advances the counter by 3 plus the payload length.
                    while (actLength < length)
                    {
                        // get data
                        usLength = ReadUShort(ref br);
                        byIndex = ReadByte(ref br);
                        actLength += 3;

                        // Only tags 1, 3 and 2 are read. GetDataType4TZ maps 1 to UINT and 3 to
                        // INT, and each of those reads four bytes.
                        if (byIndex == 1 || byIndex == 3)
                        {
                            DATA_TYPE type = this.GetDataType4TZ(byIndex);
                            if (type == DATA_TYPE.UINT)
                            {
                                if (byIndex == 1)
                                {
                                    localtime = ReadUInt(ref br);
                                }
                            }
                            else if (type == DATA_TYPE.INT)
                            {
                                if(byIndex == 3)
                                {
                                    diff = ReadInt(ref br);
                                }
                            }
                        }
                        else if (byIndex == 2)
                        {
                            // Tag 2 holds the timezone name as ASCII text of the stated length.
                            name = ReadStringA(ref br, usLength);
                        }
                        else
                        {
                            // Any other tag is skipped by its stated length, which keeps the
                            // reader on the next field.
                            Next(ref br, usLength);
                        }
                        // Added after the payload is read or skipped, so the loop ends once the
                        // header and all field bytes reach the record length.
                        actLength += usLength;
                    }
                    // A record that lacks tag 1 or tag 3 adds key 0 or offset 0. A second record
                    // with a key already present throws here, the catch logs it, and its name is
                    // not added.
                    _timezoneInfo.Add(localtime, diff);
                    if (string.IsNullOrEmpty(name) == false)
                    {
                        // Names are added only when present; a duplicate name throws and is logged
                        // in the same way.
                        _tzNameInfo.Add(name, diff);
                    }
                }
                catch (Exception ex)
                {
                    // A failure only drops the current record; the loop resumes scanning from the
                    // reader's current position.
                    Console.WriteLine(ex);
                }
            }
        }
        /// <summary>
        /// Tag 2 is text. Tags 3, 8 and 13 are signed values. Every other tag, including tag 1, is
        /// treated as unsigned.
        /// </summary>
        private DATA_TYPE GetDataType4TZ(byte index)
        {
            switch (index)
            {
                case 0x02: //Name
                    {
                        return DATA_TYPE.STRING;
                    }
               
                case 0x03: //difference
                case 0x08: //Bias
                case 0x0D: //Std Bias
                    {
                        return DATA_TYPE.INT;
                    }
            }

            return DATA_TYPE.UINT;
        }
        #endregion

        #region Private Method
        /// <summary>
        /// Skips the fixed part of the table header: 37 ASCII bytes, two single bytes and three
        /// reserved bytes. It then reads a two-byte length and skips a string of that length. Every
        /// table parser calls it before reading records.
        /// </summary>
        private void ParseHeader(ref BinaryReader br)
        {
            try
            {
                //String(36) + 1Byte + 1Byte + Reserved(3byte)
                ReadStringA(ref br, 37);

                // These two single bytes are read only to advance past them; their values are not
                // used.
                ReadByte(ref br);
                ReadByte(ref br);
                this.Next(ref br, 3);

                // The length prefix tells how long the variable part is. For example, 5 makes the
                // next read consume 5 bytes.
                ushort length = ReadUShort(ref br);
                // The string is read only to move the reader past it; the value is discarded.
                string pb = ReadStringA(ref br, length);
            }
            catch (Exception ex)
            {
                // A short or damaged header is logged and parsing of the body goes on from
                // wherever the reader stopped.
                Console.WriteLine(ex);
            }
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Returns the recordcount declared in the index, not a count of parsed records, so it can
        /// differ from the number of items GetPhonebookItems returns.
        /// </summary>
        public uint GetPhonebookCount()
        {
            if (_tableInfo.ContainsKey("Address Book - All") == false)
            {
                return 0;
            }
            return (uint)(_tableInfo["Address Book - All"].count);
        }

        /// <summary>
        /// Returns 0 unless both the calendar and task tables are listed, even if one of them has
        /// records.
        /// </summary>
        public uint GetCalendarCount()
        {
            if (_tableInfo.ContainsKey("Calendar - All") == false)
            {
                return 0;
            }

            if (_tableInfo.ContainsKey("Tasks") == false)
            {
                return 0;
            }

            // Adds the declared counts of both tables. For example, 12 calendar records and 5
            // tasks give 17.
            return (uint)(_tableInfo["Calendar - All"].count + _tableInfo["Tasks"].count);
        }

        /// <summary>
        /// Declared SMS count from the index; 0 when the table is not listed.
        /// </summary>
        public uint GetSMSCount()
        {
            if (_tableInfo.ContainsKey("SMS Messages") == false)
            {
                return 0;
            }
            return (uint)(_tableInfo["SMS Messages"].count);
        }
        /// <summary>
        /// Declared memo count from the index; 0 when the table is not listed.
        /// </summary>
        public uint GetMemoCount()
        {
            if (_tableInfo.ContainsKey("Memos") == false)
            {
                return 0;
            }
            return (uint)(_tableInfo["Memos"].count);
        }
        /// <summary>
        /// Each call parses the contact table again. A contact with a photo writes a new thumbnail
        /// file on every call.
        /// </summary>
        public PhonebookItems GetPhonebookItems()
        {
            return ContactParse();
        }

        /// <summary>
        /// Calendar records are parsed before tasks. Because _timeZone carries over, tasks with no
        /// timezone field of their own are adjusted by the last offset that calendar parsing left.
        /// </summary>
        public CalendarItems GetCalendarItems()
        {
            CalendarItems items1 = CalendarParse();
            CalendarItems items2 = TaskParse();
            // Tasks are appended after all calendar entries into the calendar list, which is
            // returned.
            foreach (CalendarItem item in items2.Items)
            {
                items1.Items.Add(item);
            }
            return items1;
        }

        /// <summary>
        /// Parses the memo table on each call.
        /// </summary>
        public MemoItems GetMemoItems()
        {
            return MemoParse();
        }

        /// <summary>
        /// Requires that OpenBBBFile succeeded; otherwise the table map is empty and an empty list
        /// is returned.
        /// </summary>
        public List<MessageSMSInfo> GetSMSItems()
        {
            // Must run before SMSParse. Both passes overwrite _dbId, and SMSParse sets it back to
            // the SMS table's uid.
            _timeZoneSMS = this.GetTimezoneValue4SMS();
            return SMSParse();
        }
        #endregion

        #region Contact
        /// <summary>
        /// Returns an empty PhonebookItems when the address book table is missing or its .dat entry
        /// cannot be found or extracted.
        /// </summary>
        private PhonebookItems ContactParse()
        {
            PhonebookItems items = new PhonebookItems();

            if (_tableInfo.ContainsKey("Address Book - All") == false)
            {
                return items;
            }
            // The uid both locates the .dat entry and serves as the record id the body scan looks
            // for.
            string entryToMatch = "Databases/" + _tableInfo["Address Book - All"].uid + ".dat";
            _dbId = UInt16.Parse(_tableInfo["Address Book - All"].uid);

            // If more than one entry matched, a later match would replace the items from an
            // earlier one, because there is no break here.
            foreach (ZipStorer.ZipFileEntry zentry in _fileEntry)
            {
                if (zentry.FilenameInZip == entryToMatch)
                {
                    MemoryStream ms2 = new MemoryStream();
                    if (_zipStore.ExtractFile(zentry, ms2))
                    {
                        using (MemoryStream fs = ms2)
                        {
                            BinaryReader br = new BinaryReader(fs);
                            using (br)
                            {
                                br.BaseStream.Seek(0, SeekOrigin.Begin);
                                ParseHeader(ref br);
                                // The result of the last matching entry becomes the return value.
                                items = ParseContactBody(ref br);
                            }
                            br.Close();
                            ms2.Close();
                        }
                    }
                }
            }

            return items;
        }

        // Parsing Contact
        private PhonebookItems ParseContactBody(ref BinaryReader br)
        {
            // Each record becomes one PhonebookItem, added only when all of its fields were read
            // without an exception.
            PhonebookItems items = new PhonebookItems();

            // Loops until the reader reaches the end of the extracted table data.
            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                // Created before the try, so a record that fails partway is discarded rather than
                // added half-filled.
                PhonebookItem contactInfo = new PhonebookItem();

                try
                {
                    //Table ID
                    ushort id = 0;
                    do
                    {
                        if (br.BaseStream.Position > br.BaseStream.Length)
                        {
                            break;
                        }

                        id = ReadUShort(ref br);
                    } while (id != _dbId);

                    //Data Length
                    uint length = ReadUInt(ref br);
                    uint actLength = 0;
                    //Version
                    byte byIndex = ReadByte(ref br);
                    //Unknown1
                    ushort usLength = ReadUShort(ref br);
                    //Unknown2
                    uint unknown = ReadUInt(ref br);

                    // The values read just above are discarded; the counters restart so the skip
                    // loop below begins from a clean state.
                    actLength += 7;
                    usLength = 0;
                    byIndex = 0;

                    //Data가 시작되는 부분 까지 Skip
                    while (byIndex != 0x0A)
                    {
                        // Fields before the one tagged 0x0A are skipped along with their payloads.
                        // The 0x0A field's payload is not skipped: its inner fields are read as
                        // the contact's data.
                        usLength = ReadUShort(ref br);
                        byIndex = ReadByte(ref br);
                        actLength += 3;
                        // For the 0x0A field, only its 3 header bytes are counted. The inner
                        // fields' bytes are added one by one below, so the total still reaches the
                        // record length.
                        if (byIndex != 0x0A)
                        {
                            this.Next(ref br, usLength);
                            actLength += usLength;
                        }
                    }

                    // Each inner field is a two-byte length and a one-byte tag, counted as 2 and 1
                    // bytes, then the payload.
                    while (actLength < length)
                    {
                        usLength = ReadUShort(ref br);
                        // The length and the tag are counted separately because the loop below may
                        // read more length words before the tag.
                        actLength += 2;

                        // Sometimes it's a wrong length
                        while (br.BaseStream.Length < usLength)
                        {
                            // A length larger than the whole stream cannot be right, so the next
                            // two bytes are read as the length instead, and each extra word is
                            // counted. For example, with a 500-byte stream, a length of 60000 is
                            // replaced by the next word.
                            usLength = ReadUShort(ref br);
                            actLength += 2;
                        }

                        // The tag comes after the length that was finally accepted.
                        byIndex = ReadByte(ref br);
                        actLength += 1;

                        // get data
                        string value = null;
                        // photo                   
                        if (byIndex == 0x4d)
                        {
                            // A photo payload is raw image bytes. It is read whole and written to
                            // a temporary .jpg file, and the file's path becomes the field's
                            // value.
                            byte[] data = new byte[(int)usLength];
                            data = br.ReadBytes((int)usLength);
                            // The stored value is the file path, not the image data.
                            value = this.CreateThunbNail(data, data.Length);
                        }
                        else if (GetEncodingType(byIndex) == true) // Unicode
                        {
                            // For tags that GetEncodingType reports, the payload's first byte
                            // chooses UTF-8 or UTF-16 decoding in ReadStringEx.
                            value = ReadStringEx(ref br, usLength);
                        }
                        else // ASCII
                        {
                            // All other tags are decoded as ASCII.
                            value = ReadStringA(ref br, usLength);
                        }

                        // Tags that SetPBItemValue does not handle are read and then dropped.
                        SetPBItemValue(ref contactInfo, byIndex, value);
                        actLength += usLength;
                    }
                    // Added only after the record's field loop finishes without throwing.
                    items.Add(contactInfo);
                    
                }
                catch (Exception ex)
                {
                    // The failing record is dropped and logged; scanning resumes at the current
                    // position.
                    Console.WriteLine(ex);
                }
            }
            return items;
        }

        /// <summary>
        /// Returns true for tags whose payload starts with an encoding byte. Most of these tags are
        /// another tag plus 0x80, and SetPBItemValue treats each such pair as the same field; for
        /// example, 0xA0 and 0x20 are both a name.
        /// </summary>
        private bool GetEncodingType(byte index)
        {
            switch (index)
            {
                case 0xA0:
                case 0xA1:
                case 0xA3:
                case 0xA4:
                case 0xA6:
                case 0xA7:
                case 0xA9:
                case 0xAA:
                case 0xB6:
                case 0xB7:
                case 0xBB:
                case 0xBD:
                case 0xBE:
                case 0xC0:
                case 0xC1:
                case 0xC2:
                case 0xC3:
                case 0xC4:
                case 0xC5:
                case 0xC6:
                case 0xC8:
                case 0xD6:
                    return true;               
            }
            return false;
        }

        /// <summary>
        /// Assigns one decoded field to the contact by tag. Repeated tags add more entries to lists
        /// or overwrite single values, as each case shows.
        /// </summary>
        private void SetPBItemValue(ref PhonebookItem item, byte index, string value)
        {
            // Removes every NUL, newline and carriage return from the value before it is stored,
            // so multi-line notes end up on one line.
            if (index != 0x40 || index != 0xC0)
            {
                value = value.Replace("\0", "");
                value = value.Replace("\n", "");
                value = value.Replace("\r", "");
            }
            switch (index)
            {
                // Email
                case 0x01:
                    NormalData mail = new NormalData();
                    mail.Value = value;
                    mail.Type = CommonTypeElement.TYPE.HOME;
                    item.Email.Add(mail);
                    break;
                // Name
                case 0x20:
                case 0xA0:
                    // The first name-tag value becomes FirstName and every later one becomes
                    // LastName. With "Anna" then "Berg", the first name is Anna and the last name
                    // is Berg.
                    if (string.IsNullOrEmpty(item.FirstName))
                    {
                        item.FirstName = value;
                    }
                    else
                    {
                        item.LastName = value;

                    }
                    break;

                // Company
                case 0x21:
                case 0xA1:
                    {
                        // Company and department share the first Organization in the list, so
                        // whichever field comes first creates it and the other fills in the same
                        // entry.
                        if (item.CompanyList.Count > 0)
                        {
                            item.CompanyList[0].Name = value;
                        }
                        else
                        {
                            Organization org = new Organization();
                            org.Name = value;
                            item.CompanyList.Add(org);
                        }
                    }
                    break;
                // Department
                case 0x2A:
                case 0xAA:
                    {
                        // The department value is stored in the Position property of the shared
                        // Organization.
                        if (item.CompanyList.Count > 0)
                        {
                            item.CompanyList[0].Position = value;
                        }
                        else
                        {
                            Organization org = new Organization();
                            org.Position = value;
                            item.CompanyList.Add(org);
                        }
                    }
                    break;
                // JobTitle
                case 0x37:
                case 0xB7:
                    {
                        item.TitleName = value;
                    }
                    break;
                // Work Tel
                case 0x06:
                    TelNumbers workTel = new TelNumbers();
                    workTel.Type = TelNumbers.TEL_TYPE.WORK;
                    workTel.Value = value;
                    item.TelNum.Add(workTel);
                    break;
                // Home Tel
                case 0x07:
                    TelNumbers homeTel = new TelNumbers();
                    homeTel.Type = TelNumbers.TEL_TYPE.HOME;
                    homeTel.Value = value;
                    item.TelNum.Add(homeTel);
                    break;
                // Mobile
                case 0x08:
                    TelNumbers mobile = new TelNumbers();
                    mobile.Type = TelNumbers.TEL_TYPE.MOBILE;
                    mobile.Value = value;
                    item.TelNum.Add(mobile);
                    break;
                // Pager
                case 0x09:
                    TelNumbers pager = new TelNumbers();
                    pager.Type = TelNumbers.TEL_TYPE.PAGER;
                    pager.Value = value;
                    item.TelNum.Add(pager);
                    break;
                // Work Tel 2
                case 0x10:
                    TelNumbers workTel2 = new TelNumbers();
                    workTel2.Type = TelNumbers.TEL_TYPE.WORK_2;
                    workTel2.Value = value;
                    item.TelNum.Add(workTel2);
                    break;
                // Home Tel 2
                case 0x11:
                    TelNumbers homeTel2 = new TelNumbers();
                    homeTel2.Type = TelNumbers.TEL_TYPE.HOME_2;
                    homeTel2.Value = value;
                    item.TelNum.Add(homeTel2);
                    break;
                // Other Tel
                case 0x12:
                    TelNumbers otherTel = new TelNumbers();
                    otherTel.Type = TelNumbers.TEL_TYPE.OTHER;
                    otherTel.Value = value;
                    item.TelNum.Add(otherTel);
                    break;
                // Mobile 2
                case 0x13:
                    TelNumbers mobile2 = new TelNumbers();
                    mobile2.Type = TelNumbers.TEL_TYPE.MOBILE;
                    mobile2.Value = value;
                    item.TelNum.Add(mobile2);
                    break;
                // Home Fax
                case 0x14:
                    TelNumbers homeFax = new TelNumbers();
                    homeFax.Type = TelNumbers.TEL_TYPE.HOME_FAX;
                    homeFax.Value = value;
                    item.TelNum.Add(homeFax);
                    break;
                // Fax
                case 0x03:
                    TelNumbers fax = new TelNumbers();
                    fax.Type = TelNumbers.TEL_TYPE.WORK_FAX;
                    fax.Value = value;
                    item.TelNum.Add(fax);
                    break;
                //GovernmentID
                case 0x0A:
                    {
                        item.GovermentID = value;
                    }
                    break;
                //Office addr country
                case 0x29:
                case 0xA9:
                    {
                        // Each work-address part goes into the first address of type WORK, or into
                        // a new one if none exists yet, so all parts of one contact gather into a
                        // single work address.
                        bool sw = false;
                        if (item.Address.Count > 0)
                        {
                            foreach (Addresses addr in item.Address)
                            {
                                if (addr.Type == CommonTypeElement.TYPE.WORK)
                                {
                                    addr.AddrCountry = value;
                                    sw = true;
                                    break;
                                }
                            }
                        }

                        if (sw == false)
                        {
                            Addresses work = new Addresses();
                            work.Type = CommonTypeElement.TYPE.WORK;
                            work.AddrCountry = value;
                            item.Address.Add(work);
                        }
                    }
                    break;
                //Work addr Postal Code
                case 0x28:
                    {
                        bool sw = false;
                        if (item.Address.Count > 0)
                        {
                            foreach (Addresses addr in item.Address)
                            {
                                if (addr.Type == CommonTypeElement.TYPE.WORK)
                                {
                                    addr.AddrPostalCode = value;
                                    sw = true;
                                    break;
                                }
                            }
                        }

                        if (sw == false)
                        {
                            Addresses work = new Addresses();
                            work.Type = CommonTypeElement.TYPE.WORK;
                            work.AddrPostalCode = value;
                            item.Address.Add(work);
                        }
                    }
                    break;
                // Work addr region
                case 0x27:
                case 0xA7:
                    {
                        bool sw = false;
                        if (item.Address.Count > 0)
                        {
                            foreach (Addresses addr in item.Address)
                            {
                                if (addr.Type == CommonTypeElement.TYPE.WORK)
                                {
                                    addr.AddrRegion = value;
                                    sw = true;
                                    break;
                                }
                            }
                        }

                        if (sw == false)
                        {
                            Addresses work = new Addresses();
                            work.Type = CommonTypeElement.TYPE.WORK;
                            work.AddrRegion = value;
                            item.Address.Add(work);
                        }
                    }
                    break;
                // Work addr locality
                case 0x26:
                case 0xA6:
                    {
                        bool sw = false;
                        if (item.Address.Count > 0)
                        {
                            foreach (Addresses addr in item.Address)
                            {
                                if (addr.Type == CommonTypeElement.TYPE.WORK)
                                {
                                    addr.AddrLocality = value;
                                    sw = true;
                                    break;
                                }
                            }
                        }

                        if (sw == false)
                        {
                            Addresses work = new Addresses();
                            work.Type = CommonTypeElement.TYPE.WORK;
                            work.AddrLocality = value;
                            item.Address.Add(work);
                        }
                    }
                    break;
                // Work addr street 1
                case 0x24:
                case 0xA4:
                    {
                        bool sw = false;
                        if (item.Address.Count > 0)
                        {
                            foreach (Addresses addr in item.Address)
                            {
                                if (addr.Type == CommonTypeElement.TYPE.WORK)
                                {
                                    // Both street tags append to AddrStreet with no separator. For
                                    // example, "1 Main St" followed by "Suite 4" gives "1 Main
                                    // StSuite 4".
                                    addr.AddrStreet += value;
                                    sw = true;
                                    break;
                                }
                            }
                        }

                        if (sw == false)
                        {
                            Addresses work = new Addresses();
                            work.Type = CommonTypeElement.TYPE.WORK;
                            work.AddrStreet += value;
                            item.Address.Add(work);
                        }
                    }
                    break;
                // Work addr street 2
                case 0x23:
                case 0xA3:
                    {
                        bool sw = false;
                        if (item.Address.Count > 0)
                        {
                            foreach (Addresses addr in item.Address)
                            {
                                if (addr.Type == CommonTypeElement.TYPE.WORK)
                                {
                                    addr.AddrStreet += value;
                                    sw = true;
                                    break;
                                }
                            }
                        }

                        if (sw == false)
                        {
                            Addresses work = new Addresses();
                            work.Type = CommonTypeElement.TYPE.WORK;
                            work.AddrStreet += value;
                            item.Address.Add(work);
                        }
                    }
                    break;
                //Home addr country
                case 0x48:
                case 0xC8:
                    {
                        bool sw = false;
                        if (item.Address.Count > 0)
                        {
                            foreach (Addresses addr in item.Address)
                            {
                                if (addr.Type == CommonTypeElement.TYPE.HOME)
                                {
                                    // Home-address parts follow the same rule using the first HOME
                                    // address.
                                    addr.AddrCountry = value;
                                    sw = true;
                                    break;
                                }
                            }
                        }

                        if (sw == false)
                        {
                            Addresses home = new Addresses();
                            home.Type = CommonTypeElement.TYPE.HOME;
                            home.AddrCountry = value;
                            item.Address.Add(home);
                        }
                    }
                    break;
                //Home addr Postal Code
                case 0x47:
                    {
                        bool sw = false;
                        if (item.Address.Count > 0)
                        {
                            foreach (Addresses addr in item.Address)
                            {
                                if (addr.Type == CommonTypeElement.TYPE.HOME)
                                {
                                    addr.AddrPostalCode = value;
                                    sw = true;
                                    break;
                                }
                            }
                        }

                        if (sw == false)
                        {
                            Addresses home = new Addresses();
                            home.Type = CommonTypeElement.TYPE.HOME;
                            home.AddrPostalCode = value;
                            item.Address.Add(home);
                        }
                    }
                    break;
                // Home addr region
                case 0x46:
                case 0xC6:
                    {
                        bool sw = false;
                        if (item.Address.Count > 0)
                        {
                            foreach (Addresses addr in item.Address)
                            {
                                if (addr.Type == CommonTypeElement.TYPE.HOME)
                                {
                                    addr.AddrRegion = value;
                                    sw = true;
                                    break;
                                }
                            }
                        }

                        if (sw == false)
                        {
                            Addresses home = new Addresses();
                            home.Type = CommonTypeElement.TYPE.HOME;
                            home.AddrRegion = value;
                            item.Address.Add(home);
                        }
                    }
                    break;
                // Home addr locality
                case 0x45:
                case 0xC5:
                    {
                        bool sw = false;
                        if (item.Address.Count > 0)
                        {
                            foreach (Addresses addr in item.Address)
                            {
                                if (addr.Type == CommonTypeElement.TYPE.HOME)
                                {
                                    addr.AddrLocality = value;
                                    sw = true;
                                    break;
                                }
                            }
                        }

                        if (sw == false)
                        {
                            Addresses home = new Addresses();
                            home.Type = CommonTypeElement.TYPE.HOME;
                            home.AddrLocality = value;
                            item.Address.Add(home);
                        }
                    }
                    break;
                // Home addr street 1
                case 0x3E:
                case 0xBE:
                    {
                        bool sw = false;
                        if (item.Address.Count > 0)
                        {
                            foreach (Addresses addr in item.Address)
                            {
                                if (addr.Type == CommonTypeElement.TYPE.HOME)
                                {
                                    addr.AddrStreet += value;
                                    sw = true;
                                    break;
                                }
                            }
                        }

                        if (sw == false)
                        {
                            Addresses home = new Addresses();
                            home.Type = CommonTypeElement.TYPE.HOME;
                            home.AddrStreet += value;
                            item.Address.Add(home);
                        }
                    }
                    break;
                // Home addr street 2
                case 0x3D:
                case 0xBD:
                    {
                        bool sw = false;
                        if (item.Address.Count > 0)
                        {
                            foreach (Addresses addr in item.Address)
                            {
                                if (addr.Type == CommonTypeElement.TYPE.HOME)
                                {
                                    // Like the other street tags, this one appends to any street
                                    // text already read for the home address.
                                    addr.AddrStreet += value;
                                    sw = true;
                                    break;
                                }
                            }
                        }

                        if (sw == false)
                        {
                            Addresses home = new Addresses();
                            home.Type = CommonTypeElement.TYPE.HOME;
                            // A newly created home address starts from this street value alone.
                            home.AddrStreet = value;
                            item.Address.Add(home);
                        }
                    }
                    break;
                //Url
                case 0x36:
                case 0xB6:
                    // Each URL is added as a new entry of type HOME.
                    NormalData url = new NormalData();
                    url.Type = CommonTypeElement.TYPE.HOME;
                    url.Value = value;
                    item.Url.Add(url);
                    break;
                //Memo
                case 0x41:
                case 0xC1:
                    // Tags 0x40 to 0x44 and 0xC0 to 0xC4 each add a separate memo entry; all of
                    // them go into the same MemoList.
                    NormalData memo = new NormalData();
                    memo.Value = value;
                    item.MemoList.Add(memo);
                    break;
                //Memo
                case 0x42:
                case 0xC2:
                    NormalData memo1 = new NormalData();
                    memo1.Value = value;
                    item.MemoList.Add(memo1);
                    break;
                //Memo
                case 0x43:
                case 0xC3:
                    NormalData memo2 = new NormalData();
                    memo2.Value = value;
                    item.MemoList.Add(memo2);
                    break;
                //Memo
                case 0x44:
                case 0xC4:
                    NormalData memo3 = new NormalData();
                    memo3.Value = value;
                    item.MemoList.Add(memo3);
                    break;
                //Memo
                case 0x40:
                case 0xC0:
                    NormalData memo4 = new NormalData();
                    memo4.Value = value;
                    item.MemoList.Add(memo4);
                    break;
                // NickName
                case 0x56:
                case 0xD6:
                    NormalData nickName = new NormalData();
                    nickName.Value = value;
                    item.NickNameList.Add(nickName);
                    break;
                // Birthday
                case 0x52:
                    {
                        // dateParse reads "day/month/year". For example, "25/12/1980" becomes 25
                        // December 1980. A value that is not three parts separated by slashes
                        // becomes the current time, and a non-numeric part throws and drops the
                        // contact.
                        DateTime birthDate = dateParse(value);
                        item.BirthdayType = 0;
                        item.Birthday = birthDate;
                    }
                    break;
                // Anniversary
                case 0x53:
                    {
                        // Each anniversary field adds an entry using the same day/month/year
                        // parsing.
                        EventDay anniversary = new EventDay();
                        anniversary.DateType = 0;
                        anniversary.Date = dateParse(value);
                        item.Anniversarys.Add(anniversary);
                    }
                    break;
                // photo
                case 0x4d:
                    // ThumbNailPath receives the file path produced in ParseContactBody.
                    item.Photo_Type = "IMAGE_PHOTO";
                    item.ThumbNailPath = value;
                    break;
            }
        }

        // Memo
        private MemoItems MemoParse()
        {
            // Returns an empty MemoItems when the memo table is missing or cannot be extracted.
            MemoItems items = new MemoItems();

            if (_tableInfo.ContainsKey("Memos") == false)
            {
                return items;
            }

            string entryToMatch = "Databases/" + _tableInfo["Memos"].uid + ".dat";
            // The memo table's uid becomes the record id that ParseMemoBody scans for.
            _dbId = UInt16.Parse(_tableInfo["Memos"].uid);

            foreach (ZipStorer.ZipFileEntry zentry in _fileEntry)
            {
                if (zentry.FilenameInZip == entryToMatch)
                {
                    MemoryStream ms2 = new MemoryStream();
                    if (_zipStore.ExtractFile(zentry, ms2))
                    {
                        using (MemoryStream fs = ms2)
                        {
                            BinaryReader br = new BinaryReader(fs);
                            using (br)
                            {
                                br.BaseStream.Seek(0, SeekOrigin.Begin);
                                ParseHeader(ref br);
                                items = ParseMemoBody(ref br);
                            }
                            br.Close();
                            ms2.Close();
                            // Stops after the first matching entry.
                            break;
                        }
                    }
                }
            }

            return items;
        }

        // Parsing MEMO
        private MemoItems ParseMemoBody(ref BinaryReader br)
        {
            // Memo records use the same layout as other tables, but their fields are flat, with no
            // container field.
            MemoItems items = new MemoItems();

            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                MemoItem memoInfo = new MemoItem();
                try
                {
                    //Table ID
                    ushort id = 0;
                    do
                    {

                        if (br.BaseStream.Position > br.BaseStream.Length)
                        {
                            break;
                        }

                        id = ReadUShort(ref br);

                    } while (id != _dbId);

                    //Data Length
                    uint length = ReadUInt(ref br);
                    uint actLength = 0;
                    //Version
                    byte byIndex = ReadByte(ref br);
                    //Unknown1
                    ushort usLength = ReadUShort(ref br);
                    //Unknown2
                    uint unknown = ReadUInt(ref br);

                    // The seven bytes of version and unknown fields are counted toward the record
                    // length.
                    actLength += 7;

                    while (actLength < length)
                    {
                        // get data
                        usLength = ReadUShort(ref br);
                        byIndex = ReadByte(ref br);
                        actLength += 3;

                        string value = null;
                        // UTF-8 Unicode
                        if (byIndex == 0x81 || byIndex == 0x82)
                        {
                            // Tags 0x81 and 0x82 carry an encoding byte, like the Unicode contact
                            // tags; every other tag is read as ASCII.
                            value = ReadStringEx(ref br, usLength);
                        }
                        // String
                        else
                        {
                            value = ReadStringA(ref br, usLength);
                        }
                        // Only one trailing NUL is removed; NULs elsewhere in the text are kept.
                        if (value.EndsWith("\0"))
                        {
                            value = value.Substring(0,value.Length-1);
                        }
                        this.SetMemoItemValue(ref memoInfo, byIndex, value);

                        actLength += usLength;
                    }

                    // The date is the time of parsing, formatted with the current culture's
                    // ToString, not a date read from the record.
                    memoInfo.CreateDate = DateTime.Now.ToString();
                    items.Items.Add(memoInfo);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            return items;
        }
        /// <summary>
        /// Builds Content from two tags: the body is put before any existing text and the note
        /// after it.
        /// </summary>
        private void SetMemoItemValue(ref MemoItem item, byte index, string value)
        {
            switch (index)
            {
                // Body
                case 0x01:
                case 0x81:
                    {
                        // For example, if Content starts empty, a body of "A" gives "A\n" and a
                        // later note "B" gives "A\n\nB".
                        item.Content = value + '\n' + item.Content;
                    } break;
                // Note body
                case 0x02:
                case 0x82:
                    {
                        // A note is appended after a newline, so it follows the body whichever
                        // order the two tags arrive in.
                        item.Content = item.Content + '\n' + value;
                    } break;
            }
        }
        #endregion

        #region Calendar Related
        private CalendarItems TaskParse()
        {
            CalendarItems items = new CalendarItems();
            if (_tableInfo.ContainsKey("Tasks") == false)
            {
                return items;
            }
            string entryToMatch = "Databases/" + _tableInfo["Tasks"].uid + ".dat";
            // Overwrites _dbId with the task table's uid for the scan in ParseTaskBody.
            _dbId = UInt16.Parse(_tableInfo["Tasks"].uid);

            foreach (ZipStorer.ZipFileEntry zentry in _fileEntry)
            {
                if (zentry.FilenameInZip == entryToMatch)
                {
                    MemoryStream ms2 = new MemoryStream();
                    if (_zipStore.ExtractFile(zentry, ms2))
                    {
                        using (MemoryStream fs = ms2)
                        {
                            BinaryReader br = new BinaryReader(fs);
                            using (br)
                            {
                                br.BaseStream.Seek(0, SeekOrigin.Begin);
                                ParseHeader(ref br);
                                items = ParseTaskBody(ref br);
                            }
                            br.Close();
                            ms2.Close();
                            // Stops after the first matching entry.
                            break;
                        }
                    }
                }
            }

            return items;
        }

        // Parsing Task
        private CalendarItems ParseTaskBody(ref BinaryReader br)
        {
            CalendarItems items = new CalendarItems();
            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                CalendarItem calendarInfo = new CalendarItem();
                calendarInfo.CalendarType = CalendarEnumType.TODO;

                try
                {
                    //Table ID
                    ushort id = 0;
                    do
                    {
                        if (br.BaseStream.Position > br.BaseStream.Length)
                        {
                            break;
                        }
                        id = ReadUShort(ref br);
                    } while (id != _dbId);

                    //Actual Data Length
                    uint length = ReadUInt(ref br);
                    uint actLength = 0;
                    //Version
                    byte byIndex = ReadByte(ref br);
                    ushort usLength = ReadUShort(ref br);
                    uint unknown = ReadUInt(ref br);

                    // The seven bytes of version and unknown fields count toward the record
                    // length.
                    actLength += 7;

                    //실제 데이터를 갖는 부분 시작
                    while (actLength < (uint)length)
                    {

                        usLength = ReadUShort(ref br);
                        byIndex = ReadByte(ref br);
                        actLength += 3;

                        // Tag 0x0C is skipped whole by its stated length.
                        if (byIndex == 0x0c)
                        {
                            this.Next(ref br, usLength);
                        }
                        else
                        {
                            // Numeric tags read exactly four bytes. String tags read the stated
                            // length. Tag 0x1F reads one byte, which is discarded.
                            DATA_TYPE type = this.GetDataType4Task(byIndex);
                            if (type == DATA_TYPE.UINT)
                            {
                                // Four bytes are read, and the counter below still adds the
                                // field's stated length.
                                uint value = ReadUInt(ref br);
                                SetTaskItemUIntValue(ref calendarInfo, byIndex, value);
                            }
                            else if (type == DATA_TYPE.STRING)
                            {
                                string value = null;
                                // Unicode
                                if (byIndex == 0x82 || byIndex == 0x83)
                                {
                                    // Subject (0x82) and note (0x83) carry an encoding byte; their
                                    // counterparts 0x02 and 0x03 are plain ASCII.
                                    value = ReadStringEx(ref br, usLength);
                                }
                                else
                                {
                                    value = ReadStringA(ref br, usLength);
                                }
                                // Removes every NUL in the text, not only trailing ones.
                                value = value.Replace("\0", "");
                                SetTaskItemStringValue(ref calendarInfo, byIndex, value);
                            }
                            else if (type == DATA_TYPE.BYTE)
                            {
                                // The byte is consumed only to advance the reader.
                                ReadByte(ref br);
                            }
                        }
                        // The field's stated length is added however many bytes the branch above
                        // actually read.
                        actLength += usLength;
                    }
                    // When _timeZone is 0, including when no timezone was ever found, dates are
                    // left unadjusted.
                    if (_timeZone != 0)
                    {
                        AdjustTimezone(ref calendarInfo);
                    }
                    items.Items.Add(calendarInfo);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            return items;
        }
        /// <summary>
        /// Tags 0x02/0x82 set the subject and 0x03/0x83 set the detail. A repeated tag overwrites
        /// the earlier value.
        /// </summary>
        private void SetTaskItemStringValue(ref CalendarItem item, byte index, string value)
        {
            switch (index)
            {
                // Subject
                case 0x02:
                case 0x82:
                    item.Subject = value;
                    break;
                // note (Detail)
                case 0x03:
                case 0x83:
                    item.Detail = value;
                    break;
            }
        }
        /// <summary>
        /// Converts the numeric task fields: due time, priority, timezone and alarm time.
        /// </summary>
        private void SetTaskItemUIntValue(ref CalendarItem item, byte index, UInt32 value)
        {
            switch (index)
            {
                // Due time
                case 0x05:
                    {
                        // A task has only a due time, so start and end are both set to it, which
                        // makes the task a zero-length item.
                        item.EndTime = GetDate(value);
                        item.StartTime = item.EndTime;
                        break;
                    }
                // priority
                case 0x0A:
                    // The stored value 0 maps to High, 1 to Normal and 2 to Low. Any other value
                    // leaves Priority unchanged.
                    if (value == 0)
                    {
                        item.Priority = "High";
                    }
                    else if (value == 1)
                    {
                        item.Priority = "Normal";
                    }
                    else if (value == 2)
                    {
                        item.Priority = "Low";
                    }
                    break;
                // Timezone
                case 0x10:
                    {
                        // The value is first looked up as a key from the "Time Zones" table. The
                        // result is stored in the shared _timeZone rather than in the item, so it
                        // applies to this record and to every later one until changed.
                        if (this._timezoneInfo.ContainsKey(value))
                        {
                            _timeZone = this._timezoneInfo[value];
                        }
                        else
                        {
                            // Values missing from the table fall back to the fixed mapping in
                            // GetTimeZone.
                            this._timeZone = this.GetTimeZone(value);
                        }
                    }
                    break;
                // Alarm time
                case 0x0F:
                    {
                        // The alarm is stored as an absolute target date, in minutes since 1900
                        // like the other dates.
                        item.AlarmType = "Target";
                        item.AlarmTargetDate = GetDate(value);
                        break;
                    }
            }
        }

        /// <summary>
        /// Chooses how ParseTaskBody reads each tag. Only the nine listed tags are numeric, and
        /// tags not listed at all are read as strings.
        /// </summary>
        private DATA_TYPE GetDataType4Task(byte index)
        {
            switch (index)
            {
                case 0x0C:  //Ext
                    {
                        return DATA_TYPE.EXT;
                    }
                case 0x1F:  //Byte
                    {
                        return DATA_TYPE.BYTE;
                    }
                case 0x05:  // UInt
                case 0x06:  // UInt
                case 0x08:  // UInt
                case 0x09:  // UInt
                case 0x0A:  // UInt
                case 0x0E:  // UInt
                case 0x0F:  // UInt
                case 0x10:  // UInt
                case 0x12:  // UInt
                    {
                        return DATA_TYPE.UINT;
                    }
            }
            return DATA_TYPE.STRING;
        }

        // Parsing Calendar
        private CalendarItems CalendarParse()
        {
            // Returns an empty collection when the "Calendar - All" table is missing.
            CalendarItems items = new CalendarItems();

            if (_tableInfo.ContainsKey("Calendar - All") == false)
            {
                return items;
            }
            string entryToMatch = "Databases/" + _tableInfo["Calendar - All"].uid + ".dat";
            // Overwrites _dbId with the calendar table's uid for the scan in ParseCalendarBody.
            _dbId = UInt16.Parse(_tableInfo["Calendar - All"].uid);

            foreach (ZipStorer.ZipFileEntry zentry in _fileEntry)
            {
                if (zentry.FilenameInZip == entryToMatch)
                {
                    MemoryStream ms2 = new MemoryStream();
                    if (_zipStore.ExtractFile(zentry, ms2))
                    {
                        using (MemoryStream fs = ms2)
                        {
                            BinaryReader br = new BinaryReader(fs);
                            using (br)
                            {

                                br.BaseStream.Seek(0, SeekOrigin.Begin);
                                ParseHeader(ref br);
                                items = ParseCalendarBody(ref br);
                            }
                            br.Close();
                            ms2.Close();
                            break;
                        }
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// Each record becomes one SCHEDULE item. Its useful fields are nested inside a single
        /// field tagged 0x0A, and all other top-level fields are skipped.
        /// </summary>
        private CalendarItems ParseCalendarBody(ref BinaryReader br)
        {
            CalendarItems items = new CalendarItems();
            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                CalendarItem calendarInfo = new CalendarItem();
                // The type is set before parsing, so every record yields a SCHEDULE item.
                calendarInfo.CalendarType = CalendarEnumType.SCHEDULE;
                try
                {
                    //Table ID
                    ushort id = 0;
                    do
                    {
                        if (br.BaseStream.Position > br.BaseStream.Length)
                        {
                            break;
                        }

                        id = ReadUShort(ref br);

                    } while (id != _dbId);

                    //Data Length
                    uint length = ReadUInt(ref br);
                    uint actLength = 0;
                    //Version
                    byte byIndex = ReadByte(ref br);
                    ushort usLength = ReadUShort(ref br);
                    uint unknown = ReadUInt(ref br);

                    actLength += 7;

                    while (actLength < length)
                    {

                        usLength = ReadUShort(ref br);
                        byIndex = ReadByte(ref br);
                        actLength += 3;

                       
                        // The 0x0A payload is itself a series of tagged fields, and GetDataEx
                        // walks it up to the stated length.
                        if (byIndex == 0x0A)
                        {
                            this.GetDataEx(ref br, ref calendarInfo, usLength);
                        }
                        else
                        {
                            // Any other top-level field is skipped by its stated length.
                            Next(ref br, usLength);
                        }
                        actLength += usLength;
                    }

                    // adjust timezone
                    if (_timeZone != 0)
                    {
                        // Adjustment comes after every field is read, so it sees the final start,
                        // end, alarm and recurrence dates.
                        AdjustTimezone(ref calendarInfo);
                    }

                    // Applied after the timezone shift, so the end is 23:59:59 on the start's
                    // shifted date. For example, a start of 3 May 00:00 gives an end of 3 May
                    // 23:59:59.
                    if (calendarInfo.IsAllDay == true)
                    {
                        calendarInfo.EndTime = new DateTime(calendarInfo.StartTime.Year, calendarInfo.StartTime.Month, calendarInfo.StartTime.Day, 23, 59, 59);
                    }
                    items.Items.Add(calendarInfo);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            return items;
        }

        /// <summary>
        /// Reads the inner fields of a 0x0A container until totalLength bytes are counted. Each
        /// inner field has the same two-byte length and one-byte tag as top-level fields.
        /// </summary>
        private void GetDataEx(ref BinaryReader br, ref CalendarItem item, ushort totalLength)
        {
            uint actLength = 0;

            // The counter is local, so the caller adds the container's stated length separately
            // after this returns.
            while (actLength < totalLength)
            {

                ushort usLength = ReadUShort(ref br);
                byte byIndex = ReadByte(ref br);
                actLength += 3;

                // GetDataType4Schedule decides how each payload is read: four bytes for UINT, two
                // for USHORT, one for BYTE, the stated length for STRING, and special handling for
                // EXT.
                DATA_TYPE type = GetDataType4Schedule(byIndex);
                if (type == DATA_TYPE.UINT)
                {
                    // Four bytes are read for UINT tags regardless of the stated length, while the
                    // counter adds the stated length.
                    uint value = ReadUInt(ref br);
                    SetScheduleItemUintValue(ref item, byIndex, value);
                }
                else if (type == DATA_TYPE.STRING)
                {
                    string value = null;
                    // Summary, description and location each come in a plain form (0x02 to 0x04)
                    // and an encoded form (0x82 to 0x84). Only the encoded form carries a leading
                    // encoding byte.
                    if (byIndex == 0x82 || byIndex == 0x83 || byIndex == 0x84)
                    {
                        value = ReadStringEx(ref br, usLength);
                    }
                    else
                    {
                        value = ReadStringA(ref br, usLength);
                    }
                    value = value.Replace("\0", "");
                    // Text starting with "CCM" or "CCP" is split on spaces and line breaks. The
                    // total length of every such token, plus one separator each, is removed from
                    // the front. For example, "CCM12 CCP34 Lunch" gives 6 + 6 = 12 and leaves
                    // "Lunch".
                    if (value.StartsWith("CCM") || value.StartsWith("CCP"))
                    {
                        char[] seps = new char[] { ' ', '\n', '\r' };
                        List<string> idList = value.Split(seps).ToList();
                        if (idList.Count > 1)
                        {
                            int prefixLength = 0;
                            foreach (string idSample in idList)
                            {
                                if (idSample.StartsWith("CCM") || idSample.StartsWith("CCP"))
                                {
                                    // Every token with either prefix counts, wherever it appears
                                    // in the text, and each is assumed to be followed by one
                                    // separator character.
                                    prefixLength += idSample.Length + 1;
                                }
                            }
                            if (prefixLength > 0)
                            {
                                // A value that is only one prefixed token splits into a single
                                // part and is kept as it is, because the split must yield more
                                // than one part.
                                value = value.Substring(prefixLength);
                            }
                        }
                    }
                    // NULs were already removed above, so this check finds nothing to strip.
                    if (value.EndsWith("\0"))
                    {
                        value = value.Substring(0, value.Length - 1);
                    }
                    SetScheduleItemStringValue(ref item, byIndex, value);
                }
                else if (type == DATA_TYPE.BYTE)
                {
                    byte value = ReadByte(ref br);
                    SetScheduleItemByteValue(ref item, byIndex, value);
                }
                else if (type == DATA_TYPE.USHORT)
                {
                    // Tag 0x1E, the timezone, is two bytes wide here. It is widened and passed to
                    // the same setter as four-byte values.
                    ushort value = ReadUShort(ref br);
                    SetScheduleItemUintValue(ref item, byIndex, value);
                }
                else if (type == DATA_TYPE.EXT)
                {
                    // Tag 0x0C holds the recurrence rule, read by SetItemRecRule. The other EXT
                    // tags are skipped by their stated length.
                    if (byIndex == 0x0C)
                    {
                        this.SetItemRecRule(ref br, ref item);
                    }
                    else
                    {
                        // Reading the bytes and discarding them advances the reader the same way
                        // Next would.
                        br.ReadBytes(usLength);
                    }
                }

                // Every inner field advances the counter by its header and stated length, whatever
                // the branch actually read.
                actLength += usLength;
            }
        }

        /// <summary>
        /// Sets the timezone, alarm, start and end from an inner field. Dates are minutes since 1
        /// January 1900, converted by GetDate.
        /// </summary>
        private void SetScheduleItemUintValue(ref CalendarItem item, byte index, UInt32 value)
        {
            switch (index)
            {
                case 0x1E:       // Timezone
                    {
                        // Same lookup as for tasks: first the "Time Zones" table, then
                        // GetTimeZone. The result goes into the shared _timeZone.
                        if (this._timezoneInfo.ContainsKey(value))
                        {
                            _timeZone = this._timezoneInfo[value];
                        }
                        else
                        {
                            this._timeZone = this.GetTimeZone(value);
                        }
                    }
                    break;
                case 0x05:      //Alarm Time
                    item.AlarmType = "Minute";
                    // The alarm is stored as minutes before the start, measured from whatever
                    // StartTime holds when this field is read. For example, a start of 10:00 and
                    // an alarm at 09:45 give 15.
                    TimeSpan timeSpan = item.StartTime.Subtract(GetDate(value));
                    item.AlarmMinutes = (int)timeSpan.TotalMinutes;
                    // Each alarm field increments AlarmCount, while AlarmMinutes keeps only the
                    // last one.
                    item.AlarmCount += 1;
                    break;
                case 0x06:      // Start Time
                    item.StartTime = GetDate(value);
                    break;
                case 0x07:      // end Time
                    item.EndTime = GetDate(value);
                    break;
                // Tags 0x1C and 0x1D are recognised and deliberately left without effect.
                // GetDataType4Schedule lists 0x1C as a single byte, while 0x1D falls through to
                // STRING.
                case 0x1C:      // sub_start Time
                case 0x1d:      // sub_end Time    
                    break;
            }
        }
        /// <summary>
        /// Only tag 0xFF is used; a byte value of 1 marks the item all-day, and any other value
        /// leaves the flag unchanged.
        /// </summary>
        private void SetScheduleItemByteValue(ref CalendarItem item, byte index, byte value)
        {
            switch (index)
            {
                // An all-day item gets its end time rewritten to 23:59:59 of the start date in
                // ParseCalendarBody.
                case 0xFF:          // Allday
                    if (value == 0x01)
                    {
                        item.IsAllDay = true;
                    }
                    break;
            }
        }
        /// <summary>
        /// Maps the plain and encoded forms of summary, location and description to the same
        /// properties; a later value overwrites an earlier one.
        /// </summary>
        private void SetScheduleItemStringValue(ref CalendarItem item, byte index, string value)
        {
            switch (index)
            {
                case 0x02:      //Summary
                case 0x82:      
                    item.Subject = value;
                    break;
                case 0x04:      //Location
                case 0x84:
                    item.Location = value;
                    break;
                case 0x03:        // Description
                case 0x83:        
                    item.Detail = value;
                    break;
            }
        }
        /// <summary>
        /// Tells GetDataEx how wide each inner field's payload is. Any tag not listed is read as a
        /// string of the stated length.
        /// </summary>
        private DATA_TYPE GetDataType4Schedule(byte index)
        {
            switch (index)
            {
                case 0x05: //UINT
                case 0x06:
                case 0x07:
                case 0x12:
                    return DATA_TYPE.UINT;
                case 0x1E: // USHORT
                    return DATA_TYPE.USHORT;
                case 0x01: // BYTE
                case 0x1C:
                case 0x1f:
                case 0x28:
                case 0xFF:
                    {
                        return DATA_TYPE.BYTE;
                    }
                case 0x0C:  //EXT(recurrence
                case 0x1B:
                case 0x2A:
                case 0x2b:
                case 0x2c:
                    {
                        return DATA_TYPE.EXT;
                    }
            }
            return DATA_TYPE.STRING;
        }
        /// <summary>
        /// Reads a recurrence rule from the current position. Every recognised type consumes 18
        /// bytes: 12 common bytes plus 6 type-specific ones. An unrecognised type id consumes only
        /// the 12 common bytes.
        /// </summary>
        private void SetItemRecRule(ref BinaryReader br, ref CalendarItem item)
        {
            // Defaults are set first, so an unknown type id leaves an empty type with an interval
            // and start date taken from the stream.
            item.RecurrenceType = "";
            item.RecurrenceEvery = 1;
            item.RecurrenceFlag = 0;
            item.RecurrenceExpireType = "";
            item.RecurrenceExpireValue = 0;
            item.RecurrenceExpireDate = new DateTime();
            item.RecurrenceStartDate = item.StartTime;
            // 1 byte version id
            byte id = ReadByte(ref br);
            // 1 byte padding
            this.Next(ref br, 1);
            // 1Byte interval
            byte interval = ReadByte(ref br);
            // 1Byte padding
            this.Next(ref br, 1);
            // Interval is how many periods lie between occurrences; for example, 2 with the weekly
            // type means every second week.
            item.RecurrenceEvery = (int)interval;
            // 4 byte due
            uint startTime = ReadUInt(ref br);
            // This overwrites the default taken from StartTime with the rule's own start, in
            // minutes since 1900.
            item.RecurrenceStartDate = GetDate(startTime);

            // 4 byte until
            uint endTime = ReadUInt(ref br);
            // An end of 0xFFFFFFFF means the rule has no end date; it sets expire type "2" and
            // leaves the default date.
            if (endTime == 0xffffffff)
            {
                item.RecurrenceExpireType = "2";
            }
            else
            {
                item.RecurrenceExpireType = "0";
                // A finite end gets one day added. For example, an end stored as 10 June becomes
                // an expire date of 11 June.
                item.RecurrenceExpireDate = GetDate(endTime).AddDays(1);
            }
            // The type id is mapped to RecurrenceType as follows: 0x01 gives "1", 0x0C gives "2",
            // 0x03 to 0x06 give "3" to "6".
            if (id == (byte)0x01)
            {
                // none
                item.RecurrenceType = "1";
                item.RecurrenceFlag = 0;
                this.Next(ref br, 6);
            }
            else if (id == (byte)0x0C)
            {
                // daily
                item.RecurrenceType = "2";
                // week day
                byte flag = ReadByte(ref br);
                // For the 0x0C type, the stored byte is merged into the flags as it is, without
                // GetRecurrenceWeekFlag.
                item.RecurrenceFlag |= flag;
                this.Next(ref br, 5);
            }
            else if (id == (byte)0x03)
            {
                // weekly
                item.RecurrenceType = "3";
                ReadByte(ref br);
                this.Next(ref br, 5);
            }
            else if (id == (byte)0x04)
            {
                // monthly
                item.RecurrenceType = "4";
                // week day
                byte flag = ReadByte(ref br);
                // For the monthly type, the weekday byte and the week-of-month byte are combined
                // into one flag word. For example, weekday 2 gives 0x04 and week 3 gives 0x200, so
                // the flag is 0x204.
                item.RecurrenceFlag |= this.GetRecurrenceWeekFlag(flag);
                // mohthly
                byte monthly = ReadByte(ref br);
                // The month flag occupies bits 0x80 to 0x800, above the seven weekday bits, so the
                // two never overlap.
                item.RecurrenceFlag |= this.GetRecurrenceMonthFlag(monthly);
                this.Next(ref br, 4);
            }
            else if (id == (byte)0x05)
            {
                // yearly
                item.RecurrenceType = "5";
                // The yearly type reuses the start date as the date that repeats each year.
                item.RecurrenceEveryDate = item.RecurrenceStartDate;
                ReadByte(ref br);
                this.Next(ref br, 1);
                ReadByte(ref br);
                this.Next(ref br, 3);
            }
            else if (id == (byte)0x06)
            {
                // yearly_sub
                item.RecurrenceType = "6";
                // week
                byte flag = ReadByte(ref br);
                item.RecurrenceFlag |= this.GetRecurrenceWeekFlag(flag);
                // mohthly
                byte monthly = ReadByte(ref br);
                item.RecurrenceFlag |= this.GetRecurrenceMonthFlag(monthly);
                
                ReadByte(ref br);
                this.Next(ref br, 3);
            }
        }
        /// <summary>
        /// Maps a week-of-month number 1 to 5 to one bit, from 0x80 up to 0x800, doubling each
        /// step. Any other value gives 0, which adds no bit.
        /// </summary>
        private int GetRecurrenceMonthFlag(byte value)
        {
            if (value == 0x01)
            {
                return 0x80;
            }
            else if (value == 0x02)
            {
                return 0x100;
            }
            else if (value == 0x03)
            {
                return 0x200;
            }
            else if (value == 0x04)
            {
                return 0x400;
            }
            else if (value == 0x05)
            {
                return 0x800;
            }

            return 0x00;
        }
        /// <summary>
        /// Maps weekday numbers 0 to 6 to single bits 0x01 to 0x40, doubling each step; for
        /// example, 3 gives 0x08.
        /// </summary>
        private int GetRecurrenceWeekFlag(byte value)
        {
            if (value == 0x00)
            {
                return 0x01;
            }
            else if (value == 0x01)
            {
                return 0x02;
            }
            else if (value == 0x02)
            {
                return 0x04;
            }
            else if (value == 0x03)
            {
                return 0x08;
            }
            else if (value == 0x04)
            {
                return 0x10;
            }
            else if (value == 0x05)
            {
                return 0x20;
            }
            else if (value == 0x06)
            {
                return 0x40;
            }

            return -1;
        }
        /// <summary>
        /// Shifts each date by _timeZone minutes. For example, a start of 09:00 with an offset of
        /// 540 becomes 18:00.
        /// </summary>
        private void AdjustTimezone(ref CalendarItem item)
        {
            DateTime  _alarmTargetDate = item.AlarmTargetDate;
            // Any date in 1901 or earlier is treated as unset and left alone. This covers default
            // DateTime values and raw values near zero.
            if (_alarmTargetDate.Year > 1901)
            {
                item.AlarmTargetDate = item.AlarmTargetDate.AddMinutes(_timeZone);
            }
            DateTime _endTime = item.EndTime;
            if (_endTime.Year > 1901)
            {
                item.EndTime = item.EndTime.AddMinutes(_timeZone);
            }
            DateTime _startTime = item.StartTime;
            if (_startTime.Year > 1901)
            {
                item.StartTime = item.StartTime.AddMinutes(_timeZone);
            }
            DateTime _startRecurrenceTime = item.RecurrenceStartDate;
            if (_startRecurrenceTime.Year > 1901)
            {
                item.RecurrenceStartDate = item.RecurrenceStartDate.AddMinutes(_timeZone);
            }
            DateTime _eveyTime = item.RecurrenceEveryDate;
            if (_eveyTime.Year > 1901)
            {
                item.RecurrenceEveryDate = item.RecurrenceEveryDate.AddMinutes(_timeZone);
            }

        }

        /// <summary>
        /// Dates in these tables are minutes since 1 January 1900. For example, 1440 gives 2
        /// January 1900 and 0 gives the epoch itself.
        /// </summary>
        private DateTime GetDate(UInt32 value)
        {
            DateTime date = new DateTime(1900, 1, 1, 0, 0, 0);
            // AddMinutes takes a double, so any uint value converts without overflow; the largest
            // value, 0xFFFFFFFF, is still inside DateTime's range.
            return date.AddMinutes(value);
        }
        #endregion

        #region SMS
        // Parsing SMS
        private List<MessageSMSInfo> SMSParse()
        {
            // Returns an empty list when the SMS table is missing or cannot be extracted.
            List<MessageSMSInfo> itemList = new List<MessageSMSInfo>();

            if (_tableInfo.ContainsKey(("SMS Messages")) == false)
            {
                return itemList;
            }

            string entryToMatch = "Databases/" + _tableInfo["SMS Messages"].uid + ".dat";
            // Resets _dbId to the SMS table after GetTimezoneValue4SMS pointed it at the messenger
            // table.
            _dbId = UInt16.Parse(_tableInfo["SMS Messages"].uid);

            foreach (ZipStorer.ZipFileEntry zentry in _fileEntry)
            {
                if (zentry.FilenameInZip == entryToMatch)
                {
                    MemoryStream ms2 = new MemoryStream();
                    if (_zipStore.ExtractFile(zentry, ms2))
                    {
                        using (MemoryStream fs = ms2)
                        {
                            BinaryReader br = new BinaryReader(fs);
                            using (br)
                            {
                                br.BaseStream.Seek(0, SeekOrigin.Begin);
                                ParseHeader(ref br);
                                // Records are parsed into save-data objects first, and each is
                                // then wrapped in a MessageSMSInfo.
                                List<MessageSMSInfoSaveData> datalist = ParseSMSBody(ref br);
                                foreach(MessageSMSInfoSaveData sdata in datalist)
                                {
                                    MessageSMSInfo msg = new MessageSMSInfo(sdata);
                                    itemList.Add(msg);
                                }
                            }
                            br.Close();
                            ms2.Close();
                            break;
                        }
                    }
                }
            }

            return itemList;
        }
        /// <summary>
        /// SMS records have the same framing as other tables, with extra realignment rules. The
        /// address field is kept in a local variable and becomes either the sender or the receiver
        /// once the folder is known.
        /// </summary>
        private List<MessageSMSInfoSaveData> ParseSMSBody(ref BinaryReader br)
        {
            List<MessageSMSInfoSaveData> itemList = new List<MessageSMSInfoSaveData>();
            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                MessageSMSInfoSaveData item = new MessageSMSInfoSaveData();
                try
                {
                    //Table ID
                    ushort id = 0;
                    do
                    {
                        if (br.BaseStream.Position > br.BaseStream.Length)
                        {
                            break;
                        }

                        id = ReadUShort(ref br);
                        // When the scanned word equals 8, one extra byte is skipped, so the
                        // two-byte scan continues at the other byte alignment.
                        if (id == 0x08)
                        {
                            Next(ref br, 1);
                        }

                    } while (id != _dbId);

                    //Data Length
                    uint length = ReadUInt(ref br);
                    uint actLength = 0;
                    //Version
                    byte byIndex = ReadByte(ref br);
                    //Unknown1
                    ushort usLength = ReadUShort(ref br);
                    //Unknown2
                    uint unknown = ReadUInt(ref br);

                    actLength += 7;
                    string to = null;
                    //실제 데이터를 갖는 부분 시작
                    while (actLength < length)
                    {
                        usLength = ReadUShort(ref br);
                        // A field length at least as large as the whole record is treated as read
                        // one byte off. The reader steps back one byte, re-reads the length, and
                        // counts that byte. For example, with a record length of 40, a field
                        // length of 300 triggers this.
                        if (usLength >= length)
                        {
                            // Position is a long, so stepping back one byte stays in range
                            // whenever at least one byte has been read.
                            br.BaseStream.Position -= 1;
                            usLength = ReadUShort(ref br);
                            actLength++;
                        }
                        byIndex = ReadByte(ref br);

                        actLength += 3;

                        // Tag 0x01 is a fixed 64-byte block: 2 skipped bytes, a read-state byte,
                        // 10 skipped bytes, two 8-byte timestamps and 35 skipped bytes. The
                        // counter still adds the field's stated length.
                        if (byIndex == 0x01)
                        {
                            this.Next(ref br, 2);
                            // Only the value 1 means read; every other value means unread.
                            byte stateFlag = ReadByte(ref br);
                            if (stateFlag == 0x01)
                            {
                                item.MsgState = MessageState.READ;
                            }
                            else
                            {
                                item.MsgState = MessageState.UNREAD;
                            }
                            this.Next(ref br, 10);
                            // Timestamps are milliseconds since 1 January 1970, converted by
                            // GetDate4SMS.
                            UInt64 createTick = br.ReadUInt64() ;
                            item.CreateDate = this.GetDate4SMS(createTick);
                            UInt64 reserveTick = br.ReadUInt64();
                            item.ReserveDate = this.GetDate4SMS(reserveTick);

                            this.Next(ref br, 35);
                        }
                        else
                        {
                            // Tag 0x0B reads four bytes. The EXT tags are skipped by their stated
                            // length. All other tags are read as text.
                            DATA_TYPE type = GetDataType4SMS(byIndex);
                            if (type == DATA_TYPE.BYTE)
                            {
                                ReadByte(ref br);
                            }
                            else if (type == DATA_TYPE.EXT)
                            {
                                br.ReadBytes(usLength);
                            }
                            else if (type == DATA_TYPE.UINT)
                            {
                                UInt32 value = ReadUInt(ref br);
                                // Tag 0x0B can state a length of 0 while still holding four bytes,
                                // so those bytes are counted here instead.
                                if (usLength == 0x00)
                                {
                                    actLength += 4;
                                }
                                //Traffic Type
                                if (byIndex == 0x0B)
                                {
                                    // The traffic value 0 means sent; 0x00020001 or 0x00010001
                                    // means received; any other value means reserved.
                                    if (value == 0x00000000)
                                    {
                                        item.Folder = FolderType.SENT;
                                    }
                                    else if (value == 0x00020001 || value == 0x00010001)
                                    {
                                        item.Folder = FolderType.RECEIVED;
                                    }
                                    else
                                    {
                                        item.Folder = FolderType.RESERVED;
                                    }
                                }
                            }
                            else
                            {
                                string value = null;
                                // Tag 0x0F uses the encoding-byte reader. Tag 0x04, the body, uses
                                // the byte-pair reader. All other tags are ASCII.
                                switch (byIndex)
                                {
                                    // unicode
                                    case 0x0F:
                                        value = ReadStringEx(ref br, usLength);
                                        break;
                                    // sms ex text
                                    case 0x04:
                                        // The body's encoding is chosen by its length alone: an
                                        // even byte count is decoded as UTF-16 with each byte pair
                                        // swapped, and an odd count as ASCII.
                                        value = ReadStringSMSEx(ref br, usLength);
                                        break;
                                    default:
                                        value = ReadStringA(ref br, usLength);
                                        break;
                                }
                                // Only a single trailing NUL is removed before the value is used.
                                if (value.EndsWith("\0"))
                                {
                                    value = value.Substring(0, value.Length - 1);
                                }

                                // Tag 0x02 is split on NUL, and only its last part is kept as the
                                // phone number. For example, "a\0b\0+100" keeps "+100".
                                if (byIndex == 0x02)
                                {
                                    // Only the last part is used; the earlier parts are dropped.
                                    List<string> tempList = value.Split('\0').ToList();
                                    to = tempList.Last<string>();
                                    value = to;
                                } 
                                else
                                {
                                    // Only tag 0x04 has an effect there; other string tags are
                                    // read and dropped.
                                    this.SetSMSItemStringValue(ref item, byIndex, value);
                                }
                            }
                        }
                        // Each field advances the counter by its stated length, on top of the 3
                        // bytes counted for its header.
                        actLength += usLength;

                        // If this field ran past the record length, the reader moves back over the
                        // field's payload and 3-byte header. The next record's id scan then starts
                        // from where this field began.
                        if (actLength > length)
                        {
                            br.BaseStream.Position -= (uint)(usLength + 3);
                        }
                    }
                    // The address from tag 0x02 becomes the only receiver for sent or outbox
                    // messages and the sender for every other folder. Without that tag it is null.
                    if (item.Folder == FolderType.OUTBOX || item.Folder == FolderType.SENT)
                    {
                        List<string> numbers = new List<string>();
                        numbers.Add(to);
                        item.Receivers = numbers;
                    }
                    else
                    {
                        // Messages in received, reserved or unset folders take the number as their
                        // sender.
                        item.Sender = to;
                    }
                    
                    // Added only when the whole record parsed without an exception.
                    itemList.Add(item);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            return itemList;
        }
        /// <summary>
        /// Only the body tag 0x04 is stored. Its text is encoded to UTF-8 and then to Base64, so
        /// "Hi" becomes "SGk=".
        /// </summary>
        private void SetSMSItemStringValue(ref MessageSMSInfoSaveData item, byte index, string value)
        {
            switch (index)
            {
                // Body
                case 0x04:
                    {
                        // A new UTF8Encoding built with no arguments emits no byte order mark, so
                        // the Base64 text covers only the message bytes.
                        UTF8Encoding utf8 = new UTF8Encoding();
                        byte[] data = utf8.GetBytes(value);
                        item.EncodedContent = System.Convert.ToBase64String(data);
                        break;
                    }
            }
        }
        /// <summary>
        /// Tag 0x0B is numeric and the listed tags are skipped as EXT. Every other tag, including
        /// the body and address tags, is read as a string.
        /// </summary>
        private DATA_TYPE GetDataType4SMS(byte index)
        {
            switch (index)
            {
                // UINT
                case 0x0B:     
                    {
                        return DATA_TYPE.UINT;
                    }
                // Tag 0x01 is listed as EXT, but ParseSMSBody handles it before this lookup, so
                // that entry is never reached there.
                case 0x01:      //FF(AV도 이쪽)
                case 0x07:
                case 0x09:
                case 0x0C:
                case 0x10:
                case 0x11:
                    {
                        return DATA_TYPE.EXT;
                    }
            }
            return DATA_TYPE.STRING;
        }
        /// <summary>
        /// Converts a millisecond count since 1 January 1970 into a DateTime with unspecified kind.
        /// For example, 86400000 gives 2 January 1970.
        /// </summary>
        private DateTime GetDate4SMS(UInt64 tick)
        {
            DateTime date = new DateTime(1970, 1, 1);

            // AddMilliseconds takes a double, so the UInt64 is converted; a value beyond
            // DateTime's range makes it throw, and the record is dropped in ParseSMSBody.
            return date.AddMilliseconds(tick);
        }
        /// <summary>
        /// Finds the timezone offset named in the messenger table. It returns 0 when that table is
        /// missing or holds no known timezone name.
        /// </summary>
        private int GetTimezoneValue4SMS()
        {
            if (_tableInfo.ContainsKey("BlackBerry Messenger") == false)
            {
                return 0;
            }
            string entryToMatch = "Databases/" + _tableInfo["BlackBerry Messenger"].uid + ".dat";
            int timezone = 0;
            // Points _dbId at the messenger table; SMSParse must set it again afterwards.
            _dbId = UInt16.Parse(_tableInfo["BlackBerry Messenger"].uid);

            foreach (ZipStorer.ZipFileEntry zentry in _fileEntry)
            {
                if (zentry.FilenameInZip == entryToMatch)
                {
                    MemoryStream ms2 = new MemoryStream();
                    if (_zipStore.ExtractFile(zentry, ms2))
                    {
                        using (MemoryStream fs = ms2)
                        {
                            BinaryReader br = new BinaryReader(fs);
                            using (br)
                            {
                                br.BaseStream.Seek(0, SeekOrigin.Begin);
                                ParseHeader(ref br);
                                // With several matching entries, the last one parsed decides the
                                // returned value, because this loop does not break.
                                timezone = ParseBlackBerryMessengerBody(ref br);
                            }
                            br.Close();
                            ms2.Close();
                        }
                    }
                }
            }
            return timezone;
        }

        /// <summary>
        /// Walks every messenger record, looking inside fields tagged 0x14 for a timezone name, and
        /// returns the offset of the last name it recognises.
        /// </summary>
        private int ParseBlackBerryMessengerBody(ref BinaryReader br)
        {
            int timezone = 0;
            while (br.BaseStream.Position < br.BaseStream.Length)
            {
                try
                {
                    //Table ID
                    ushort id = 0;
                    do
                    {
                        if (br.BaseStream.Position > br.BaseStream.Length)
                        {
                            break;
                        }

                        id = ReadUShort(ref br);

                    } while (id != _dbId);

                    //Data Length
                    uint length = ReadUInt(ref br);
                    uint actLength = 0;
                    //Version
                    byte byIndex = ReadByte(ref br);
                    //Unknown1
                    ushort usLength = ReadUShort(ref br);
                    //Unknown2
                    uint unknown = ReadUInt(ref br);

                    actLength += 7;

                    while (actLength < length)
                    {

                        usLength = ReadUShort(ref br);
                        byIndex = ReadByte(ref br);
                        actLength += 3;

                        // Tag 0x14 is a container: its payload is made of nested fields, each with
                        // a two-byte length, a one-byte tag and ASCII text.
                        if (byIndex == 0x14)
                        {
                            uint subActLength = 0;
                            // The nested loop stops once the counted bytes reach the container's
                            // stated length.
                            while (subActLength < usLength)
                            {
                                ushort subUsLength = ReadUShort(ref br);
                                // The single tag byte is widened to ushort; its value is
                                // unchanged.
                                ushort subByIndex = ReadByte(ref br);
                                subActLength += 3;

                                string value = ReadStringA(ref br, subUsLength);
                                // A nested field tagged 0x35 whose text exactly matches a name
                                // from the "Time Zones" table supplies the offset. Text that is
                                // unknown or has different spacing is ignored.
                                if (subByIndex == 0x35 && _tzNameInfo.ContainsKey(value))
                                {
                                    // No break follows, so a later match in the same record or a
                                    // later one replaces this value.
                                    timezone = _tzNameInfo[value];
                                }
                                subActLength += subUsLength;
                            }
                        }
                        else
                        {
                            // All other fields are skipped whole by their stated length.
                            this.Next(ref br, usLength);
                        }
                        actLength += usLength;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            return timezone;
        }
        private DATA_TYPE GetDataType4BBMessenger(byte index)
        {
            switch (index)
            {
                // Timestamp
                case 0x17:
                case 0x19:
                    {
                        return DATA_TYPE.UINT;               // UInt64
                    }
                case 0x07:
                    {
                        return DATA_TYPE.EXT;
                    }
                default:
                    {
                        return DATA_TYPE.STRING;
                    }
            }
        }
        #endregion
        #region UTIL
        /// <summary>
        /// These helpers read little-endian values from the current position; each throws if fewer
        /// bytes remain than the type needs.
        /// </summary>
        public byte ReadByte(ref BinaryReader br)
        {
            byte value = br.ReadByte();
            return value;
        }

        public UInt16 ReadUShort(ref BinaryReader br)
        {
            return br.ReadUInt16();
        }

        public UInt32 ReadUInt(ref BinaryReader br)
        {
            return br.ReadUInt32();
        }

        public Int32 ReadInt(ref BinaryReader br)
        {
            return br.ReadInt32();
        }

        /// <summary>
        /// Reads count bytes and decodes them as ASCII; bytes above 0x7F become '?'.
        /// </summary>
        public string ReadStringA(ref BinaryReader br, int count)
        {
            Encoding unicodeEncoding = Encoding.ASCII;
            // ReadBytes returns fewer bytes than asked when the stream ends early, and it does not
            // throw in that case.
            byte[] usString = br.ReadBytes(count);
            string name = "";
            try
            {
                if (usString.Length > 0)
                {
                    // An empty read returns "", so callers never receive null from this method.
                    name = unicodeEncoding.GetString(usString);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return name;
        }

        // 유니코드인 경우 처리하는 루틴 - 1Byte는 id, ID에 따라서 UTF8 유니코드인지 ASCII String인지가 구분됨
        public string ReadStringEx(ref BinaryReader br, int count)
        {
            // The first payload byte picks the decoding: 0 means UTF-8 for the rest, 1 means
            // UTF-16 whose byte pairs are swapped before decoding, and any other value returns "".
            Encoding unicodeEncoding = Encoding.ASCII;
            byte[] usString = br.ReadBytes(count);
            string name = "";
            try
            {

                if (usString.Length > 0)
                {
                    // With the encoding byte 0, the remaining bytes are decoded as UTF-8; for
                    // example, 00 48 69 gives "Hi".
                    if (usString[0] == 0x00)
                    {
                        unicodeEncoding = Encoding.UTF8;

                        // The copy drops the leading encoding byte so only text bytes are decoded.
                        byte[] data = new byte[usString.Length - 1];
                        //첫 1바이트는 index임으로 처리하지 않는다.
                        for (int i = 1; i < usString.Length; i++)
                        {
                            data[i - 1] = usString[i];
                        }
                        name = unicodeEncoding.GetString(data);
                    }
                    else if (usString[0] == 0x01)
                    {
                        // With the encoding byte 1, each pair of bytes after it is swapped, so
                        // high-byte-first text decodes as UTF-16 little-endian. For example, 01 00
                        // 41 00 42 becomes 41 00 42 00, which gives "AB".
                        unicodeEncoding = Encoding.Unicode;
                        byte[] data = new byte[usString.Length - 1];
                        // Each odd index i keeps its byte at data[i] and each even index moves to
                        // data[i-2]. Together, these two rules swap every pair relative to the
                        // dropped leading byte.
                        for (int i = 1; i < usString.Length; i++)
                        {
                            if (i % 2 == 0)
                            {
                                data[i - 2] = usString[i];
                            }
                            else
                            {
                                data[i] = usString[i];
                            }
                        }
                        name = unicodeEncoding.GetString(data);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return name;
        }

        // 유니코드이면서 SMS일때 Encoding 처리하는 루틴 - 2Byte 어디든 0x00으로 시작됨
        public string ReadStringSMSEx(ref BinaryReader br, int count)
        {
            // Even-length payloads are read as UTF-16 with each byte pair swapped; odd-length
            // payloads are read as ASCII.
            Encoding unicodeEncoding = Encoding.ASCII;
            byte[] usString = br.ReadBytes(count);
            string name = "";
            try
            {
                if (usString.Length > 0)
                {
                    // The even or odd byte count alone decides the encoding; the content is not
                    // inspected.
                    if (usString.Length % 2 == 0)
                    {
                        unicodeEncoding = Encoding.Unicode;
                        byte[] data = new byte[usString.Length];
                        // Byte i goes to i+1 when i is even and to i-1 when i is odd, which swaps
                        // every pair. For example, 00 48 00 69 becomes 48 00 69 00, which gives
                        // "Hi".
                        for (int i = 0; i < usString.Length; i++)
                        {
                            if (i % 2 == 0)
                            {
                                data[i + 1] = usString[i];
                            }
                            else
                            {
                                data[i - 1] = usString[i];
                            }
                        }
                        name = unicodeEncoding.GetString(data);
                    }
                    else
                    {
                        // Odd-length payloads cannot be whole UTF-16 units, so they are decoded
                        // byte by byte as ASCII.
                        unicodeEncoding = Encoding.ASCII;
                        name = unicodeEncoding.GetString(usString);
                    }
                }
            }
            catch (Exception)
            {
                // Any decoding exception falls back to plain ASCII of the same bytes.
                unicodeEncoding = Encoding.ASCII;
                name = unicodeEncoding.GetString(usString);
            }
            return name;
        }

        public void Next(ref BinaryReader br, int count)
        {
            // Skips count bytes relative to the current position. On a MemoryStream, seeking past
            // the end is allowed, and the next read then fails or returns nothing.
            br.BaseStream.Seek(count, SeekOrigin.Current);
        }
        /// <summary>
        /// Writes the photo bytes to a new .jpg file and returns its path. The path is returned
        /// even when the write failed, and the caller stores it as the thumbnail path.
        /// </summary>
        private string CreateThunbNail( byte[] photoImageByte, int count)
        {
            // The folder is built under the user's Personal special folder with backslash
            // separators, and it is created if missing.
            string tempFilePath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor";
            string finalFileFolder = string.Format(@"{0}\Kies\MDGTransfer\Temp\PhoneBookThunbNail", tempFilePath);

            string finalFilePath = string.Empty;
            if (Directory.Exists(finalFileFolder) == false)
            {
                Directory.CreateDirectory(finalFileFolder);
            }
            // File names are the current UTC file time. The 100 ms sleep before each attempt makes
            // a repeated time unlikely, and the loop retries until no file with that name exists.
            do
            {
                // Every thumbnail costs at least one 100 ms wait, which adds up when many contacts
                // have photos.
                System.Threading.Thread.Sleep(100);
                finalFilePath = string.Format(@"{0}\{1}.jpg", finalFileFolder, DateTime.Now.ToFileTimeUtc());

            } while (System.IO.File.Exists(finalFilePath));

            FileStream fthumb = null;
            try
            {
                // OpenOrCreate with write access; the name was checked free just above, so a new
                // file is normally created.
                fthumb = System.IO.File.Open(finalFilePath, FileMode.OpenOrCreate, FileAccess.Write);
                fthumb.Write(photoImageByte, 0, photoImageByte.Length);

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            finally
            {
                if (fthumb != null)
                {
                    fthumb.Close();
                }
            }
            // The path is returned whether or not the write succeeded.
            return finalFilePath;
        }
        /// <summary>
        /// Fallback mapping from a timezone code to an offset in minutes, used when the code is not
        /// a key from the "Time Zones" table. Codes not listed give 0, which makes AdjustTimezone
        /// skip the item.
        /// </summary>
        private int GetTimeZone(UInt32 value)
        {
            int timezone = 0;
            switch (value)
            {
                // For example, code 0 gives -720 minutes and code 205 gives 420 minutes, so a
                // 09:00 start with code 205 is shifted to 16:00.
                case 0:
                    timezone = -720;
                    break;
                case 1:
                    timezone = -660;
                    break;
                case 2:
                    timezone = -600;
                    break;
                case 3:
                    timezone = -540;
                    break;
                case 4:
                    timezone = -480;
                    break;
                case 10:
                case 13:
                case 15:
                    timezone = -420;
                    break;
                case 20:
                case 25:
                case 30:
                case 33:
                    timezone = -360;
                    break;
                case 35:
                case 40:
                case 45:
                    timezone = -300;
                    break;
                case 50:
                case 55:
                case 56:
                    timezone = -240;
                    break;
                case 60:
                    timezone = -210;
                    break;
                case 65:
                case 70:
                case 73:
                    timezone = -180;
                    break;
                case 75:
                    timezone = -120;
                    break;
                case 80:
                case 83:
                    timezone = -60;
                    break;
                case 85:
                case 90:
                    timezone = 0;
                    break;
                case 95:
                case 100:
                case 105:
                case 110:
                case 113:
                    timezone = 60;
                    break;
                case 115:
                case 120:
                case 125:
                case 130:
                case 135:
                case 140:
                    timezone = 120;
                    break;
                case 145:
                    timezone = 240;
                    break;
                case 150:
                case 155:
                case 158:
                    timezone = 180;
                    break;
                case 160:
                    timezone = 210;
                    break;
                case 165:
                case 170:
                    timezone = 240;
                    break;
                case 175:
                    timezone = 270;
                    break;
                case 180:
                    timezone = 360;
                    break;
                case 185:
                    timezone = 300;
                    break;
                case 190:
                    timezone = 330;
                    break;
                case 193:
                    timezone = 345;
                    break;
                case 195:
                    timezone = 360;
                    break;
                case 200:
                    timezone = 330;
                    break;
                case 201:
                    timezone = 360;
                    break;
                case 203:
                    timezone = 390;
                    break;
                case 205:
                    timezone = 420;
                    break;
                case 207:
                case 210:
                case 215:
                case 220:
                case 225:
                    timezone = 480;
                    break;
                case 227:
                case 230:
                case 235:
                    timezone = 540;
                    break;
                case 240:
                case 255:
                case 260:
                case 265:
                case 275:
                    timezone = 600;
                    break;
                case 245:
                case 250:
                    timezone = 570;
                    break;
                case 270:
                    timezone = 660;
                    break;
                case 280:
                case 285:
                case 290:
                    timezone = 720;
                    break;
                case 300:
                    timezone = 780;
                    break;
                // The codes from 16448 up form a second block of entries with their own offsets.
                case 16448:
                case 16455:
                case 16458:
                    timezone = 240;
                    break;
                case 16449:
                case 16450:
                    timezone = 120;
                    break;
                case 16451:
                    timezone = -360;
                    break;
                case 16452:
                    timezone = -420;
                    break;
                case 16453:
                    timezone = -480;
                    break;
                case 16454:
                    timezone = 60;
                    break;
                case 16456:
                    timezone = -240;
                    break;
                case 16457:
                case 16460:
                    timezone = -180;
                    break;
                case 16459:
                    timezone = -270;
                    break;
                case 16462:
                    timezone = 300;
                    break;
                case 16467:
                    timezone = 360;
                    break;
                case 16469:
                    timezone = 480;
                    break;
            }
            // Returns the minute offset that the caller stores in the shared _timeZone.
            return timezone;
        }
        /// <summary>
        /// Parses "day/month/year" text into a date. Any other number of slash-separated parts
        /// gives the current time.
        /// </summary>
        private DateTime dateParse(string date)
        {
            // Text with no slash is one part and text with extra slashes is more than three parts;
            // both take the current-time branch.
            List<string> spdate = date.Split('/').ToList();
            DateTime dt;
            if (spdate.Count == 3)
            {
                int year = Convert.ToInt32(spdate[2]);
                int month = Convert.ToInt32(spdate[1]);
                int day = Convert.ToInt32(spdate[0]);
                // Convert.ToInt32 throws on non-numeric parts, and the DateTime constructor throws
                // on an impossible date such as "31/02/2000". Either exception drops the contact
                // in ParseContactBody.
                dt = new DateTime(year, month, day);
            }
            else
            {
                // The fallback is the time of parsing, so a contact with an unreadable birthday
                // gets today's date instead of none.
                dt = DateTime.Now;
            }
            return dt;
        }
        #endregion
    }
}
