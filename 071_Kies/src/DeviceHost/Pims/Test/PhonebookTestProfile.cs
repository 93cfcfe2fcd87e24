/*
 * Holds five phonebook capability descriptions as compile-time XML strings, one per constant. Each
 * string is a complete document: an XML declaration, an SDP root with a version attribute, and a
 * Phonebook section. That section holds limits, enum tables and typed DataField entries, and four
 * of the strings also carry a PhonebookGroup section. The constants share no state and can be read
 * in any order; a caller picks one and passes its text to a parser. Because they are const, their
 * text is copied into each assembly that references them at compile time, so changing a string
 * means recompiling those callers.
 */
using System;

namespace DeviceHost.Pims.Test
{
    /// <summary>
    /// Static class with only string constants, so it is never instantiated and has no
    /// initialization order to respect. Each constant joins literal pieces with +, which the
    /// compiler folds into one string; the pieces end in \r\n, so the result keeps CRLF line
    /// breaks. Quotes are escaped as \" and tabs appear as \t inside tags, where XML treats them as
    /// whitespace between the element name and its attributes. Attribute and element names vary in
    /// letter case across and within the strings (Type and type, MaxLength and maxLength, Count and
    /// count). XML names are case-sensitive, so renaming one to match another changes which name a
    /// reader sees.
    /// </summary>
    public static class PhonebookTestProfile
    {
        /// <summary>
        /// Version 0.9 description with MaxItemCount -1 in both the Phonebook and PhonebookGroup
        /// sections, and MultiGroup MaxCount -1. Its TEL_TYPE enum is tagged by a value attribute
        /// rather than name, and each of its eleven elements carries an explicit number from 1 to
        /// 11. The single TelNumber entry has Count 11, matching that element count. ADDRESS_TYPE
        /// is tagged by name and its three elements carry no numbers, while the Address entry,
        /// count 3, gives AddrType value 1. Most string fields cap at 255 characters; address parts
        /// cap at 20 or 50 and Memo at 10000.
        /// </summary>
        public const string _phonebookxml_m710 = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" +
                    "<SDP version=\"0.9\">\r\n" +
                   "  <Phonebook>\r\n" +
                   "\r\n" +
                   "    <MaxItemCount value=\"-1\" />\r\n" +
                   "    <GUITemplate value=\"WM\" />\r\n" +
                   "    <DialChar value=\"+*#W-\"/>\r\n" +
                   "    <PhotoSize>\r\n" +
                   "      <Width value=\"\"/>\r\n" +
                   "      <Height value=\"\"/>\r\n" +
                   "    </PhotoSize>\r\n" +
                   "    <Enums>\r\n" +
                   "      <Enum value=\"TEL_TYPE\" >\r\n" +
                   "        <Element name=\"Mobile\" value=\"1\" />\r\n" +
                   "        <Element name=\"Landline.Business\" value=\"2\" />\r\n" +
                   "        <Element name=\"Landline.Private\" value=\"3\" />        \r\n" +
                   "        <Element name=\"Fax.Business\" value=\"4\" />\r\n" +
                   "        <Element name=\"Company\" value=\"5\" />       \r\n" +
                   "        <Element name=\"Landline.Business2\" value=\"6\" />\r\n" +
                   "        <Element name=\"Pager\" value=\"7\" />\r\n" +
                   "        <Element name=\"CarPhone\" value=\"8\" />\r\n" +
                   "        <Element name=\"Fax.Private\" value=\"9\" />\r\n" +
                   "        <Element name=\"Landline.Private2\" value=\"10\"/>\r\n" +
                   "        <Element name=\"RadioTel\" value=\"11\" />         \r\n" +
                   "      </Enum>\r\n" +
                   "\r\n" +
                   "      <Enum name=\"ADDRESS_TYPE\">\r\n" +
                   "        <Element name=\"Private\" /> \r\n" +
                   "        <Element name=\"Business\" /> \r\n" +
                   "        <Element name=\"Other\" /> \r\n" +
                   "      </Enum>\r\n" +
                   "\r\n" +
                   "    </Enums>\r\n" +
                   "\r\n" +
                   "    <DataField>\r\n" +
                   "\r\n" +
                   "      <Names>\r\n" +
                   "          <FirstName \t\tType=\"String\" Charset=\"utf-8\" MaxLength=\"255\" />\r\n" +
                   "\t\t      <LastName     Type=\"String\" Charset=\"utf-8\" MaxLength=\"255\" />\r\n" +
                   "          <TitleName \t\tType=\"String\" Charset=\"utf-8\" MaxLength=\"255\" />\r\n" +
                   "          <NickName \t\tType=\"String\" Charset=\"utf-8\" MaxLength=\"255\" />\r\n" +
                   "          <SuffixName\t\tType=\"String\" Charset=\"utf-8\" MaxLength=\"255\" />\r\n" +
                   "      </Names>\r\n" +
                   "\r\n" +
                   "      <Photo>\r\n" +
                   "        <PhotoType Type =\"Image\"/>\r\n" +
                   "      </Photo>\r\n" +
                   "\r\n" +
                   "      <Company>\r\n" +
                   "        <Name Type=\"String\" Charset=\"utf-8\" MaxLength=\"255\"/>\r\n" +
                   "        <Department Type=\"String\" Charset=\"utf-8\" MaxLength=\"255\" />\r\n" +
                   "        <Position Type=\"string\" Charset=\"utf-8\" MaxLength=\"255\"></Position>\r\n" +
                   "\t      <Address Type=\"string\" Charset=\"utf-8\" MaxLength=\"255\"></Address>\r\n" +
                   "      </Company>\r\n" +
                   "\r\n" +
                   "      <TelNumbers>\r\n" +
                   "\r\n" +
                   "        <!-- Mobile -->\r\n" +
                   "        <TelNumber Count=\"11\">\r\n" +
                   "          <TelType \tType=\"TEL_TYPE\" />\r\n" +
                   "          <TelNum \tType=\"String\" Charset=\"utf-8\"\tMaxLength=\"255\" />\r\n" +
                   "        </TelNumber>\r\n" +
                   "\r\n" +
                   "      </TelNumbers>\r\n" +
                   "\r\n" +
                   "      <Emails>\r\n" +
                   "        <Email Count=\"3\">\r\n" +
                   "          <EmailAddr Type=\"String\" Charset=\"utf-8\" MaxLength=\"255\" />\r\n" +
                   "        </Email>\r\n" +
                   "      </Emails>\r\n" +
                   "\r\n" +
                   "      <Urls>\r\n" +
                   "      \t<Url Count=\"1\">\r\n" +
                   "        \t<UrlAddr Type=\"string\" Charset=\"utf-8\" MaxLength=\"255\"></UrlAddr>\r\n" +
                   "        </Url> \r\n" +
                   "      </Urls>\r\n" +
                   "\r\n" +
                   "      <Assistant>\r\n" +
                   "\t<Name Type=\"String\" Charset=\"utf-8\" maxLength=\"255\"/>\r\n" +
                   "\t<TelNumber Type=\"String\" Charset=\"utf-8\" maxLength=\"255\"/>\r\n" +
                   "      </Assistant>\r\n" +
                   "\r\n" +
                   "      <Manager Type=\"String\" Charset=\"utf-8\" MaxLength=\"255\" />\r\n" +
                   "      <GovtID Type=\"String\" Charset=\"utf-8\" MaxLength=\"255\" />\r\n" +
                   "      <Account Type=\"String\"\tCharset=\"utf-8\"\tMaxLength=\"255\"/>\r\n" +
                   "      <CustomerID Type=\"String\"\tCharset=\"utf-8\"\tMaxLength=\"255\"/>\r\n" +
                   "\r\n" +
                   "      <RingTone>\r\n" +
                   "        <Index\tType=\"Number\"/>\r\n" +
                   "        <Path\tType=\"String\"\tCharset=\"utf-8\"\tMaxLength=\"255\"/>\r\n" +
                   "      </RingTone>\r\n" +
                   "\r\n" +
                   "\r\n" +
                   "      <Address count=\"3\">\r\n" +
                   "            <AddrType \t\t\ttype=\"ADDRESS_TYPE\" \tvalue=\"1\"/>            \r\n" +
                   "            <AddrCountry \t\ttype=\"String\" Charset=\"utf-8\" maxLength=\"20\" />\r\n" +
                   "            <AddrRegion \t\ttype=\"String\" Charset=\"utf-8\" maxLength=\"50\" />\r\n" +
                   "            <AddrLocality \t\ttype=\"String\" Charset=\"utf-8\" maxLength=\"50\" />\r\n" +
                   "            <AddrStreet \t\ttype=\"String\" Charset=\"utf-8\" maxLength=\"50\" />\r\n" +
                   "            <AddrPostalCode \ttype=\"String\" Charset=\"utf-8\" maxLength=\"20\" />\r\n" +
                   "      </Address>\r\n" +
                   "      <MessengerID count=\"3\">\t\r\n" +
                   "           <MessengerAddr type=\"String\" charset=\"utf-8\" MaxLength=\"255\" /> \r\n" +
                   "      </MessengerID>      \r\n" +
                   "\t\r\n" +
                   "      <Family>\r\n" +
                   "        <Spouse Type=\"String\" Charset=\"utf-8\" MaxLength=\"255\"/>\r\n" +
                   "        <Children Type=\"String\" Charset=\"utf-8\" MaxLength=\"255\"/>\r\n" +
                   "      </Family>\r\n" +
                   "\r\n" +
                   "      <Birthday Type=\"DateTime\" />\r\n" +
                   "      <Anniversary Type=\"DateTime\" />\r\n" +
                   "\t\r\n" +
                   "      <Memo Type=\"String\" Charset=\"utf-8\" MaxLength=\"10000\"/>\r\n" +
                   "    </DataField>\r\n" +
                   "\r\n" +
                   "  </Phonebook>\r\n" +
                   "\r\n" +
                   "  \r\n" +
                   "  <PhonebookGroup>\r\n" +
                   "\r\n" +
                   "    <MaxItemCount value=\"-1\" />\r\n" +
                   "    <MultiGroup value=\"true\">\r\n" +
                   "        <MaxCount value = \"-1\" />\r\n" +
                   "    </MultiGroup>\r\n" +
                   "\r\n" +
                   "    <DataField>\r\n" +
                   "\r\n" +
                   "      <Name Type=\"String\" Charset=\"utf-8\" MaxLength=\"255\"/>\r\n" +
                   "\r\n" +
                   "      <Photo>\r\n" +
                   "        <Index Type=\"Number\"/>\r\n" +
                   "        <Path Type=\"String\" Charset=\"utf-8\" MaxLength=\"255\" />\r\n" +
                   "      </Photo>\r\n" +
                   "\r\n" +
                   "      <RingTone>\r\n" +
                   "        <Index\tType=\"Number\"/>\r\n" +
                   "        <Path\tType=\"String\"\tCharset=\"utf-8\"\tMaxLength=\"255\"/>\r\n" +
                   "      </RingTone>\r\n" +
                   "\r\n" +
                   "    </DataField>\r\n" +
                   "\r\n" +
                   "  </PhonebookGroup>\r\n" +
                   "  \r\n" +
                   "</SDP>";

        /// <summary>
        /// Version 1.1 description that adds LastModifiedTime TRUE, MaxItemCount 65535, and a 100
        /// by 100 PhotoSize given as Width and Height children. TEL_TYPE elements carry no numbers;
        /// a type attribute groups them instead, with sixteen Default, three Internet and one PTT.
        /// The TelNumbers block gives each group its own slot count through the TelType value: 5
        /// Default, 2 Internet and 1 PTT, so a contact holds up to 8 numbers. Emails and Urls label
        /// entries from GENERAL_TYPE, and MessengerIDs from MESSENGER_TYPE. The group section has
        /// MaxItemCount 31 and names up to 20 characters.
        /// </summary>
        public const string _phonebookxml_s8500 =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" +
            "<SDP version=\"1.1\">\r\n" +
            "\r\n" +
            "  <Phonebook>\r\n" +
            "\r\n" +
            "    <LastModifiedTime value=\"TRUE\" />\r\n" +
            "    <MaxItemCount value=\"65535\" />\r\n" +
            "    <GUITemplate value=\"TOUCHWIZ\"/>\r\n" +
            "    <DialChar value=\"+Pp*#\"/>\r\n" +
            "    \r\n" +
            "    <PhotoSize>\r\n" +
            "      <Width value=\"100\"/>\r\n" +
            "      <Height value=\"100\"/>\r\n" +
            "    </PhotoSize>\r\n" +
            "    \r\n" +
            "    <Enums>\r\n" +
            "      <Enum name=\"TEL_TYPE\" >\r\n" +
            "        <Element type=\"Default\" name=\"Mobile\"/>\r\n" +
            "        <Element type=\"Default\" name=\"Mobile.Private\"/>\r\n" +
            "        <Element type=\"Default\" name=\"Mobile.Business\"/>\r\n" +
            "        <Element type=\"Default\" name=\"Landline\"/>\r\n" +
            "        <Element type=\"Default\" name=\"Landline.Private\"/>\r\n" +
            "        <Element type=\"Default\" name=\"Landline.Business\"/>\r\n" +
            "        <Element type=\"Default\" name=\"Video\"/>\r\n" +
            "        <Element type=\"Default\" name=\"Video.Private\"/>\r\n" +
            "        <Element type=\"Default\" name=\"Video.Business\"/>\r\n" +
            "        <Element type=\"Default\" name=\"Fax\"/>\r\n" +
            "        <Element type=\"Default\" name=\"Fax.Private\"/>\r\n" +
            "        <Element type=\"Default\" name=\"Fax.Business\"/>\r\n" +
            "        <Element type=\"Default\" name=\"CarPhone\"/>\r\n" +
            "        <Element type=\"Default\" name=\"Etc\"/>\r\n" +
            "        <Element type=\"Default\" name=\"Pager\"/>\r\n" +
            "        <Element type=\"Default\" name=\"DTMF\"/>\r\n" +
            "        <Element type=\"Internet\" name=\"InternetPhone\"/>\r\n" +
            "        <Element type=\"Internet\" name=\"InternetPhone.Private\"/>\r\n" +
            "        <Element type=\"Internet\" name=\"InternetPhone.Business\"/>\r\n" +
            "        <Element type=\"PTT\" name=\"PushToTalk\"/>\r\n" +
            "      </Enum>\r\n" +
            "\r\n" +
            "      <Enum name=\"MESSENGER_TYPE\" >\r\n" +
            "        <Element name=\"WindowsLive\"/>\r\n" +
            "        <Element name=\"Yahoo\"/>\r\n" +
            "        <Element name=\"GoogleTalk\"/>\r\n" +
            "        <Element name=\"Skype\" />        \r\n" +
            "        <Element name=\"Jabber\"/>\r\n" +
            "        <Element name=\"QQ\"/>\r\n" +
            "      </Enum>\r\n" +
            "\r\n" +
            "      <Enum name=\"GENERAL_TYPE\">\r\n" +
            "        <Element name=\"default\"/>\r\n" +
            "        <Element name=\"private\"/>\r\n" +
            "        <Element name=\"business\"/>\r\n" +
            "      </Enum>\r\n" +
            "      \r\n" +
            "      <Enum name=\"ADDRESS_TYPE\">\r\n" +
            "        <Element name=\"default\"/>\r\n" +
            "        <Element name=\"private\"/>\r\n" +
            "        <Element name=\"business\"/>\r\n" +
            "      </Enum>\r\n" +
            "      \r\n" +
            "    </Enums>\r\n" +
            "\r\n" +
            "    <DataField>\r\n" +
            "      <Photo>\r\n" +
            "        <PhotoType Type =\"Image\"/>\r\n" +
            "      </Photo>\r\n" +
            "\r\n" +
            "      <Names>\r\n" +
            "        <FirstName \t  type=\"String\" CharSet=\"utf-8\" MaxLength=\"50\" />\r\n" +
            "        <LastName \t  type=\"String\" CharSet=\"utf-8\" MaxLength=\"50\" />        \r\n" +
            "        <MiddleName \ttype=\"String\" CharSet=\"utf-8\" MaxLength=\"50\" />        \r\n" +
            "        <TitleName \t  type=\"String\" CharSet=\"utf-8\" MaxLength=\"10\" />\r\n" +
            "        <SuffixName \ttype=\"String\" CharSet=\"utf-8\" MaxLength=\"10\" />\r\n" +
            "      </Names>\r\n" +
            "\r\n" +
            "      <TelNumbers>        \r\n" +
            "        <TelNumber Count=\"5\">\r\n" +
            "          <TelType \tType=\"TEL_TYPE\" value=\"Default\"/>\r\n" +
            "          <TelNum \tType=\"String\" CharSet=\"utf-8\"\tMaxLength=\"50\" />\r\n" +
            "        </TelNumber>\r\n" +
            "        <TelNumber Count=\"2\">\r\n" +
            "          <TelType \tType=\"TEL_TYPE\" value=\"Internet\"/>\r\n" +
            "          <TelNum \tType=\"String\" CharSet=\"utf-8\"\tMaxLength=\"50\" />\r\n" +
            "        </TelNumber>\r\n" +
            "        <TelNumber Count=\"1\">\r\n" +
            "          <TelType \tType=\"TEL_TYPE\" value=\"PTT\"/>\r\n" +
            "          <TelNum \tType=\"String\" CharSet=\"utf-8\"\tMaxLength=\"50\" />\r\n" +
            "        </TelNumber>\r\n" +
            "      </TelNumbers>\r\n" +
            "\r\n" +
            "      <Emails>\r\n" +
            "        <Email Count=\"4\">\r\n" +
            "          <EmailType Type=\"GENERAL_TYPE\"/>\r\n" +
            "          <EmailAddr Type=\"String\" CharSet=\"utf-8\" MaxLength=\"100\" />\r\n" +
            "        </Email>\r\n" +
            "      </Emails>\r\n" +
            "\r\n" +
            "      <MessengerIDs>\r\n" +
            "        <MessengerID count =\"3\">\r\n" +
            "          <MessengerType Type =\"MESSENGER_TYPE\"/>\r\n" +
            "          <MessengerAddr Type =\"String\" CharSet=\"utf-8\" MaxLength=\"50\" />\r\n" +
            "        </MessengerID>\r\n" +
            "      </MessengerIDs>\r\n" +
            "\r\n" +
            "      <Urls>\r\n" +
            "        <Url count=\"2\">\r\n" +
            "          <UrlType Type =\"GENERAL_TYPE\"/>\r\n" +
            "          <UrlAddr type=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
            "        </Url>\r\n" +
            "      </Urls>\r\n" +
            "\r\n" +
            "      <Notes>\r\n" +
            "        <Note count=\"1\">\r\n" +
            "          <Content type=\"String\" charset=\"utf-8\" maxLength=\"100\" />\r\n" +
            "        </Note>\r\n" +
            "      </Notes>\r\n" +
            "      \r\n" +
            "      <Birthday\tType=\"DateTime\" />\r\n" +
            "      <Anniversary\tType=\"DateTime\" />\r\n" +
            "\r\n" +
            "      <Organizations>\r\n" +
            "        <Organization count=\"1\">\r\n" +
            "          <Department\ttype=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
            "          <Position   type=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
            "          <Company    type=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
            "        </Organization>\r\n" +
            "      </Organizations>\r\n" +
            "\r\n" +
            "      <Addresses>\r\n" +
            "        <Address count=\"2\">\r\n" +
            "          <AddrType \t\t\t\ttype=\"ADDRESS_TYPE\"/>\r\n" +
            "          <Neighborhood \t\ttype=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
            "          <PObox\t\t        type=\"String\" charset=\"utf-8\" maxLength=\"20\" />\r\n" +
            "          <Street\t\t        type=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
            "          <PostalCode\t      type=\"String\" charset=\"utf-8\" maxLength=\"20\" />\r\n" +
            "          <City\t\t          type=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
            "          <state\t\t        type=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
            "          <country\t        type=\"String\" charset=\"utf-8\" maxLength=\"20\" />\r\n" +
            "        </Address>\r\n" +
            "      </Addresses>\r\n" +
            "\r\n" +
            "      <Assistant>\r\n" +
            "        <Name \t\t  type=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
            "        <TelNumber  type=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
            "      </Assistant>\r\n" +
            "\r\n" +
            "      <Family>\r\n" +
            "        <Spouse   type=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
            "        <Children type=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
            "      </Family>\r\n" +
            "\r\n" +
            "      <Nicknames>\r\n" +
            "        <Nickname count=\"1\">\r\n" +
            "          <Name type=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
            "        </Nickname>\r\n" +
            "      </Nicknames>\r\n" +
            "    </DataField>\r\n" +
            "  </Phonebook>\r\n" +
            "\r\n" +
            "  <PhonebookGroup>\r\n" +
            "    <MaxItemCount value=\"31\" />\r\n" +
            "    <DataField>\r\n" +
            "      <Name Type=\"String\" Charset=\"utf-8\" MaxLength=\"20\"/>\r\n" +
            "      <RingTone>\r\n" +
            "        <Index\tType=\"Number\"/>\r\n" +
            "        <Path\tType=\"String\"\tCharset=\"utf-8\"\tMaxLength=\"255\"/>\r\n" +
            "      </RingTone>\r\n" +
            "    </DataField>\r\n" +
            "  </PhonebookGroup>\r\n" +
            "</SDP>";

        /// <summary>
        /// Same skeleton and limits as _phonebookxml_s8500 except for what sits inside XML
        /// comments, which a standard parser leaves out of the element tree. Thirteen TEL_TYPE
        /// elements, including every Internet and PTT one, are inside such a comment. That leaves
        /// seven Default elements: Mobile plus the six after the comment. The Assistant and Family
        /// blocks are commented out too, so the DataField goes from Addresses straight to
        /// Nicknames. Removing a comment's markers brings the enclosed elements back. Any text
        /// added inside a comment must not contain a double hyphen, which XML forbids there.
        /// </summary>
        public const string _phonebookxml_bada20 = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" +
                    "<SDP version=\"1.1\">\r\n" +
                    "\r\n" +
                    "  <Phonebook>\r\n" +
                    "\r\n" +
                    "    <LastModifiedTime value=\"TRUE\" />\r\n" +
                    "    <MaxItemCount value=\"65535\" />\r\n" +
                    "    <GUITemplate value=\"TOUCHWIZ\"/>\r\n" +
                    "    <DialChar value=\"+Pp*#\"/>\r\n" +
                    "    \r\n" +
                    "    <PhotoSize>\r\n" +
                    "      <Width value=\"100\"/>\r\n" +
                    "      <Height value=\"100\"/>\r\n" +
                    "    </PhotoSize>\r\n" +
                    "    \r\n" +
                    "    <Enums>\r\n" +
                    "      <Enum name=\"TEL_TYPE\">\r\n" +
                    "        <Element type=\"Default\" name=\"Mobile\"/>\r\n" +
                    "\r\n" +
                    "<!--\r\n" +
                    "        <Element type=\"Default\" name=\"Mobile.Private\"/>\r\n" +
                    "        <Element type=\"Default\" name=\"Mobile.Business\"/>\r\n" +
                    "        <Element type=\"Default\" name=\"Landline\" hidden=\"true\"/>\r\n" +
                    "\t\t<Element type=\"Default\" name=\"Video\"/>       \r\n" +
                    "\t\t<Element type=\"Default\" name=\"Video.Private\"/>\r\n" +
                    "        <Element type=\"Default\" name=\"Video.Business\"/>\r\n" +
                    "\t\t<Element type=\"Default\" name=\"Fax\"/>\r\n" +
                    "\t\t<Element type=\"Default\" name=\"Pager\"/>\r\n" +
                    "        <Element type=\"Default\" name=\"DTMF\"/>\r\n" +
                    "        <Element type=\"Internet\" name=\"InternetPhone\"/>\r\n" +
                    "        <Element type=\"Internet\" name=\"InternetPhone.Private\"/>\r\n" +
                    "        <Element type=\"Internet\" name=\"InternetPhone.Business\"/>\r\n" +
                    "        <Element type=\"PTT\" name=\"PushToTalk\"/>\r\n" +
                    "-->\r\n" +
                    "        \r\n" +
                    "        <Element type=\"Default\" name=\"Landline.Private\"/>\r\n" +
                    "        <Element type=\"Default\" name=\"Landline.Business\"/>\r\n" +
                    "        <Element type=\"Default\" name=\"Fax.Private\"/>\r\n" +
                    "        <Element type=\"Default\" name=\"Fax.Business\"/>\r\n" +
                    "        <Element type=\"Default\" name=\"CarPhone\"/>\r\n" +
                    "        <Element type=\"Default\" name=\"Etc\"/>\r\n" +
                    "      </Enum>\r\n" +
                    "\r\n" +
                    "      <Enum name=\"MESSENGER_TYPE\" >\r\n" +
                    "        <Element name=\"WindowsLive\"/>\r\n" +
                    "        <Element name=\"Yahoo\"/>\r\n" +
                    "        <Element name=\"GoogleTalk\"/>\r\n" +
                    "        <Element name=\"Skype\" />        \r\n" +
                    "        <Element name=\"Jabber\"/>\r\n" +
                    "        <Element name=\"QQ\"/>\r\n" +
                    "      </Enum>\r\n" +
                    "\r\n" +
                    "      <Enum name=\"GENERAL_TYPE\">\r\n" +
                    "        <Element name=\"default\"/>\r\n" +
                    "        <Element name=\"private\"/>\r\n" +
                    "        <Element name=\"business\"/>\r\n" +
                    "      </Enum>\r\n" +
                    "      \r\n" +
                    "      <Enum name=\"ADDRESS_TYPE\">\r\n" +
                    "        <Element name=\"default\"/>\r\n" +
                    "        <Element name=\"private\"/>\r\n" +
                    "        <Element name=\"business\"/>\r\n" +
                    "      </Enum>\r\n" +
                    "      \r\n" +
                    "    </Enums>\r\n" +
                    "\r\n" +
                    "    <DataField>\r\n" +
                    "      <Photo>\r\n" +
                    "        <PhotoType Type =\"Image\"/>\r\n" +
                    "      </Photo>\r\n" +
                    "\r\n" +
                    "      <Names>\r\n" +
                    "        <FirstName \t  type=\"String\" CharSet=\"utf-8\" MaxLength=\"50\" />\r\n" +
                    "        <LastName \t  type=\"String\" CharSet=\"utf-8\" MaxLength=\"50\" />        \r\n" +
                    "        <MiddleName \ttype=\"String\" CharSet=\"utf-8\" MaxLength=\"50\" />        \r\n" +
                    "        <TitleName \t  type=\"String\" CharSet=\"utf-8\" MaxLength=\"10\" />\r\n" +
                    "        <SuffixName \ttype=\"String\" CharSet=\"utf-8\" MaxLength=\"10\" />\r\n" +
                    "      </Names>\r\n" +
                    "\r\n" +
                    "      <TelNumbers>        \r\n" +
                    "        <TelNumber Count=\"5\">\r\n" +
                    "          <TelType \tType=\"TEL_TYPE\" value=\"Default\"/>\r\n" +
                    "          <TelNum \tType=\"String\" CharSet=\"utf-8\"\tMaxLength=\"50\" />\r\n" +
                    "        </TelNumber>\r\n" +
                    "        <TelNumber Count=\"2\">\r\n" +
                    "          <TelType \tType=\"TEL_TYPE\" value=\"Internet\"/>\r\n" +
                    "          <TelNum \tType=\"String\" CharSet=\"utf-8\"\tMaxLength=\"50\" />\r\n" +
                    "        </TelNumber>\r\n" +
                    "        <TelNumber Count=\"1\">\r\n" +
                    "          <TelType \tType=\"TEL_TYPE\" value=\"PTT\"/>\r\n" +
                    "          <TelNum \tType=\"String\" CharSet=\"utf-8\"\tMaxLength=\"50\" />\r\n" +
                    "        </TelNumber>\r\n" +
                    "      </TelNumbers>\r\n" +
                    "\r\n" +
                    "      <Emails>\r\n" +
                    "        <Email Count=\"4\">\r\n" +
                    "          <EmailType Type=\"GENERAL_TYPE\"/>\r\n" +
                    "          <EmailAddr Type=\"String\" CharSet=\"utf-8\" MaxLength=\"100\" />\r\n" +
                    "        </Email>\r\n" +
                    "      </Emails>\r\n" +
                    "\r\n" +
                    "      <MessengerIDs>\r\n" +
                    "        <MessengerID count =\"3\">\r\n" +
                    "          <MessengerType Type =\"MESSENGER_TYPE\"/>\r\n" +
                    "          <MessengerAddr Type =\"String\" CharSet=\"utf-8\" MaxLength=\"50\" />\r\n" +
                    "        </MessengerID>\r\n" +
                    "      </MessengerIDs>\r\n" +
                    "\r\n" +
                    "      <Urls>\r\n" +
                    "        <Url count=\"2\">\r\n" +
                    "          <UrlType Type =\"GENERAL_TYPE\"/>\r\n" +
                    "          <UrlAddr type=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
                    "        </Url>\r\n" +
                    "      </Urls>\r\n" +
                    "\r\n" +
                    "      <Notes>\r\n" +
                    "        <Note count=\"1\">\r\n" +
                    "          <Content type=\"String\" charset=\"utf-8\" maxLength=\"100\" />\r\n" +
                    "        </Note>\r\n" +
                    "      </Notes>\r\n" +
                    "      \r\n" +
                    "      <Birthday\tType=\"DateTime\" />\r\n" +
                    "      <Anniversary\tType=\"DateTime\" />\r\n" +
                    "\r\n" +
                    "      <Organizations>\r\n" +
                    "        <Organization count=\"1\">\r\n" +
                    "          <Department\ttype=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
                    "          <Position   type=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
                    "          <Company    type=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
                    "        </Organization>\r\n" +
                    "      </Organizations>\r\n" +
                    "\r\n" +
                    "      <Addresses>\r\n" +
                    "        <Address count=\"2\">\r\n" +
                    "          <AddrType \t\t\t\ttype=\"ADDRESS_TYPE\"/>\r\n" +
                    "          <Neighborhood \t\ttype=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
                    "          <PObox\t\t        type=\"String\" charset=\"utf-8\" maxLength=\"20\" />\r\n" +
                    "          <Street\t\t        type=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
                    "          <PostalCode\t      type=\"String\" charset=\"utf-8\" maxLength=\"20\" />\r\n" +
                    "          <City\t\t          type=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
                    "          <state\t\t        type=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
                    "          <country\t        type=\"String\" charset=\"utf-8\" maxLength=\"20\" />\r\n" +
                    "        </Address>\r\n" +
                    "      </Addresses>\r\n" +
                    "<!--\r\n" +
                    "      <Assistant>\r\n" +
                    "        <Name \t\t  type=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
                    "        <TelNumber  type=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
                    "      </Assistant>\r\n" +
                    "\r\n" +
                    "      <Family>\r\n" +
                    "        <Spouse   type=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
                    "        <Children type=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
                    "      </Family>\r\n" +
                    "-->\r\n" +
                    "      <Nicknames>\r\n" +
                    "        <Nickname count=\"1\">\r\n" +
                    "          <Name type=\"String\" charset=\"utf-8\" maxLength=\"50\" />\r\n" +
                    "        </Nickname>\r\n" +
                    "      </Nicknames>\r\n" +
                    "    </DataField>\r\n" +
                    "  </Phonebook>\r\n" +
                    "\r\n" +
                    "  <PhonebookGroup>\r\n" +
                    "    <MaxItemCount value=\"31\" />\r\n" +
                    "    <DataField>\r\n" +
                    "      <Name Type=\"String\" Charset=\"utf-8\" MaxLength=\"20\"/>\r\n" +
                    "      <RingTone>\r\n" +
                    "        <Index\tType=\"Number\"/>\r\n" +
                    "        <Path\tType=\"String\"\tCharset=\"utf-8\"\tMaxLength=\"255\"/>\r\n" +
                    "      </RingTone>\r\n" +
                    "    </DataField>\r\n" +
                    "  </PhonebookGroup>\r\n" +
                    "</SDP>";

        /// <summary>
        /// Smaller version 0.9 description with GUITemplate SIM, MaxItemCount 100, and an FDN
        /// element whose value is the literal text shown. Every string field uses charset gsm7 with
        /// short caps: DisplayName 14, and ReadingFirstName, TelNum and EmailAddr 40 each. Its
        /// TEL_TYPE enum, tagged by value as in _phonebookxml_m710, holds one element, and the
        /// TelNumber entry allows 3 slots. Despite the indentation, TelNumber2 and TelNumber3 sit
        /// directly under DataField as siblings of TelNumbers, not inside it, and carry only Count
        /// attributes, 40 and 0. The Email entry sits on one line with its two children. The
        /// document contains only a Phonebook section.
        /// </summary>
        public const string _phonebookxml_sim_sample = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" +
"<SDP version=\"0.9\">\r\n" +
"  <Phonebook>\r\n" +
"    <GUITemplate value=\"SIM\"/>\r\n" +
"    <DialChar value=\"pPwW+*#\"/>\r\n" +
"    <MaxItemCount value=\"100\" />\r\n" +
"    <FDN value=\"@FDN\" />\r\n" +
"   <Enums>\r\n" +
"          <Enum value=\"TEL_TYPE\" >\r\n" +
"                <Element name=\"Mobile.Private\"/>\r\n" +
"            </Enum>\r\n" +
"    </Enums>\r\n" +
"    <DataField>\r\n" +
"      <Names>\r\n" +
"        <ReadingFirstName Type=\"String\" CharSet=\"gsm7\" MaxLength=\"40\" />\r\n" +
"        <DisplayName Type=\"String\" CharSet=\"gsm7\" MaxLength=\"14\" />\r\n" +
"      </Names>\r\n" +
"      <TelNumbers>\r\n" +
"        <TelNumber Count=\"3\">\r\n" +
"          <TelType Type=\"TEL_TYPE\" Value=\"1\"/>\r\n" +
"          <TelNum Type=\"String\" CharSet=\"gsm7\" MaxLength=\"40\" />\r\n" +
"        </TelNumber>\r\n" +
"      </TelNumbers>\r\n" +
"        <TelNumber2 Count=\"40\"/>\r\n" +
"        <TelNumber3 Count=\"0\"/>\r\n" +
"      <Emails>\r\n" +
"        <Email Count=\"40\"><EmailType Type=\"GENERAL_TYPE\" Value=\"1\"/><EmailAddr Type=\"String\" CharSet=\"gsm7\" MaxLength=\"40\" /></Email>\r\n" +
"      </Emails>\r\n" +
"    </DataField>\r\n" +
"  </Phonebook>\r\n" +
"</SDP>";

        /// <summary>
        /// Version 1.1 description with SyncHistory and LastModifiedTime TRUE and MaxItemCount
        /// 65535. Its PhotoSize puts both dimensions in one value, 138*138, plus an accessibility
        /// attribute, instead of Width and Height children. Every string field is utf-16 with
        /// MaxLength 2000. TEL_TYPE has nine Default elements and one Internet, matched by
        /// TelNumber slot counts of 10 and 1. ADDRESS_TYPE carries a DataLength attribute and
        /// numbered elements. Birthday and Anniversary are counted containers holding a Date-typed
        /// child, not single DateTime elements. MultipleAccount TRUE appears in both sections, and
        /// the group section has MaxItemCount 65535, MultiGroup MaxCount 65535 and only a Name
        /// field.
        /// </summary>
        public const string _phonebookxml_i9100 = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" +
"<SDP version=\"1.1\">\r\n" +
"  <Phonebook>\r\n" +
"    <SyncHistory value = \"TRUE\" />\r\n" +
"    <LastModifiedTime value=\"TRUE\" />\r\n" +
"    <MaxItemCount value=\"65535\" />\r\n" +
"    <GUITemplate value=\"ANDROID\"/>\r\n" +
"    <PhotoSize accessibility=\"all\" value=\"138*138\"/>\r\n" +
"    <DialChar value=\"*#,+,;()/N- .\"/>\r\n" +
"    <Enums>\r\n" +
"      <Enum name=\"TEL_TYPE\" >\r\n" +
"        <Element type=\"Default\" name=\"Mobile\" />\r\n" +
"        <Element type=\"Default\" name=\"Landline.Private\" />\r\n" +
"        <Element type=\"Default\" name=\"Landline.Business\" />\r\n" +
"        <Element type=\"Default\" name=\"Fax.Business\" />\r\n" +
"        <Element type=\"Default\" name=\"Fax.Private\" />\r\n" +
"        <Element type=\"Default\" name=\"Pager\" />\r\n" +
"        <Element type=\"Default\" name=\"Etc\" />\r\n" +
"        <Element type=\"Default\" name=\"Custom\" />\r\n" +
"        <Element type=\"Default\" name=\"Callback\" />\r\n" +
"        <Element type=\"Internet\" name=\"InternetPhone\" />\r\n" +
"      </Enum>\r\n" +
"\r\n" +
"      <Enum name=\"GENERAL_TYPE\">\r\n" +
"        <Element name=\"Private\" />\r\n" +
"        <Element name=\"Business\" />\r\n" +
"        <Element name=\"Mobile\" />\r\n" +
"        <Element name=\"Other\" />\r\n" +
"        <Element name=\"Custom\" />\r\n" +
"      </Enum>\r\n" +
"\r\n" +
"      <Enum name=\"ADDRESS_TYPE\" DataLength=\"1\">\r\n" +
"        <Element name=\"Private\" value=\"1\" />\r\n" +
"        <Element name=\"Business\" value=\"2\" />\r\n" +
"        <Element name=\"Other\" value=\"3\" />\r\n" +
"        <Element name=\"Custom\" value=\"3\" />\r\n" +
"      </Enum>\r\n" +
"\r\n" +
"      <Enum name=\"MESSENGER_TYPE\" >\r\n" +
"        <Element name=\"GoogleTalk\" />\r\n" +
"        <Element name=\"AIM\" />\r\n" +
"        <Element name=\"WindowsLive\" />\r\n" +
"        <Element name=\"Yahoo\" />\r\n" +
"        <Element name=\"Skype\" />\r\n" +
"        <Element name=\"QQ\" />\r\n" +
"        <Element name=\"ICQ\" />\r\n" +
"        <Element name=\"Jabber\" />\r\n" +
"        <Element name=\"Custom\" />\r\n" +
"      </Enum>\r\n" +
"    </Enums>\r\n" +
"\r\n" +
"    <DataField>\r\n" +
"      <Names>\r\n" +
"        <FirstName \ttype=\"String\" charset=\"utf-16\" MaxLength=\"2000\" />\r\n" +
"        <MiddleName \ttype=\"String\" charset=\"utf-16\" MaxLength=\"2000\"  />\r\n" +
"        <LastName \ttype=\"String\" charset=\"utf-16\" MaxLength=\"2000\" />\r\n" +
"        <TitleName type=\"String\" charset=\"utf-16\" MaxLength=\"2000\"  />\r\n" +
"        <SuffixName type=\"String\" charset=\"utf-16\" MaxLength=\"2000\"  />\r\n" +
"        <ReadingFirstName type=\"String\" charset=\"utf-16\" MaxLength=\"2000\"  />\r\n" +
"        <ReadingMiddleName type=\"String\" charset=\"utf-16\" MaxLength=\"2000\"  />\r\n" +
"        <ReadingLastName type=\"String\" charset=\"utf-16\" MaxLength=\"2000\"  />\r\n" +
"      </Names>\r\n" +
"\r\n" +
"      <TelNumbers>\r\n" +
"        <TelNumber Count=\"10\">\r\n" +
"          <TelType \tType=\"TEL_TYPE\" value=\"Default\"/>\r\n" +
"          <TelNum \tType=\"String\" charset=\"utf-16\" MaxLength=\"2000\" />\r\n" +
"        </TelNumber>\r\n" +
"        <TelNumber Count=\"1\">\r\n" +
"          <TelType  Type=\"TEL_TYPE\" value=\"Internet\"/>\r\n" +
"          <TelNum  Type=\"String\" CharSet=\"utf-16\" MaxLength=\"2000\" />\r\n" +
"        </TelNumber>    \r\n" +
"      </TelNumbers>\r\n" +
"\r\n" +
"      <Emails>\r\n" +
"        <Email Count=\"10\">\r\n" +
"          <EmailType Type=\"GENERAL_TYPE\" value=\"1\"/>\r\n" +
"          <EmailAddr type=\"String\" charset=\"utf-16\" MaxLength=\"2000\" />\r\n" +
"        </Email>\r\n" +
"      </Emails>\r\n" +
"\r\n" +
"      <MessengerIDs>\r\n" +
"        <MessengerID count =\"10\">\r\n" +
"          <MessengerType Type =\"MESSENGER_TYPE\" value=\"1\"/>\r\n" +
"          <MessengerAddr type=\"String\" charset=\"utf-16\" MaxLength=\"2000\" />\r\n" +
"        </MessengerID>\r\n" +
"      </MessengerIDs>\r\n" +
"\r\n" +
"      <Addresses>\r\n" +
"        <address count=\"5\">\r\n" +
"          <AddrType \ttype=\"ADDRESS_TYPE\" \tvalue=\"3\"/>\r\n" +
"          <Street\t\ttype=\"String\" charset=\"utf-16\" MaxLength=\"2000\" />\r\n" +
"          <City\t\ttype=\"String\" charset=\"utf-16\" MaxLength=\"2000\"/>\r\n" +
"          <state\t\ttype=\"String\" charset=\"utf-16\" MaxLength=\"2000\" />\r\n" +
"          <PostalCode\ttype=\"String\" charset=\"utf-16\" MaxLength=\"2000\" />\r\n" +
"          <PObox\ttype=\"String\" charset=\"utf-16\" MaxLength=\"2000\" />\r\n" +
"          <country\ttype=\"String\" charset=\"utf-16\" MaxLength=\"2000\" />\r\n" +
"          <Neighborhood type=\"String\" charset=\"utf-16\" MaxLength=\"2000\" />\r\n" +
"        </address>\r\n" +
"      </Addresses>\r\n" +
"\r\n" +
"      <Organizations>\r\n" +
"        <Organization count=\"1\">\r\n" +
"          <Company type=\"String\" charset=\"utf-16\" MaxLength=\"2000\"/>\r\n" +
"          <Position type=\"String\" charset=\"utf-16\" MaxLength=\"2000\" />\r\n" +
"        </Organization>\r\n" +
"      </Organizations>\r\n" +
"\r\n" +
"      <Notes>\r\n" +
"        <Note count=\"1\">\r\n" +
"          <Content  type=\"String\" charset=\"utf-16\" MaxLength=\"2000\" />\r\n" +
"        </Note>\r\n" +
"      </Notes>\r\n" +
"      <Nicknames>\r\n" +
"        <Nickname count=\"1\">\r\n" +
"          <Name  type=\"String\" charset=\"utf-16\" MaxLength=\"2000\" />\r\n" +
"        </Nickname>\r\n" +
"      </Nicknames>\r\n" +
"      <Urls>\r\n" +
"        <Url count=\"10\">\r\n" +
"          <UrlAddr  type=\"String\" charset=\"utf-16\" MaxLength=\"2000\" />\r\n" +
"        </Url>\r\n" +
"      </Urls>\r\n" +
"      <Birthday>\r\n" +
"        <Birthday count=\"1\">\r\n" +
"          <BirthdayDate type=\"Date\" />\r\n" +
"        </Birthday>\r\n" +
"      </Birthday>\r\n" +
"      <Anniversary>\r\n" +
"        <Anniversary count=\"1\">\r\n" +
"          <AnniversaryDate type=\"Date\" />\r\n" +
"        </Anniversary>\r\n" +
"      </Anniversary>\r\n" +
"    </DataField>\r\n" +
"\t<MultipleAccount value=\"TRUE\"/>    \r\n" +
"  </Phonebook>\r\n" +
"  <PhonebookGroup>\r\n" +
"\t<MaxItemCount value=\"65535\" />\r\n" +
"\t <MultipleAccount value=\"TRUE\"/>\r\n" +
"\t<MultiGroup value=\"true\">\r\n" +
"\t\t<MaxCount value=\"65535\" />\r\n" +
"\t</MultiGroup>\r\n" +
"\t<DataField>\r\n" +
"\t\t<Name type=\"String\" charset=\"utf-16\" MaxLength=\"2000\" />\r\n" +
"\t</DataField>\r\n" +
"  </PhonebookGroup>\r\n" +
"</SDP>";
    }
}
