/*
 * Turns one row of ADODB fields, read through Redemption, into a flat contact record by matching
 * each column name and copying its text into a public field. Alongside those fields it fills three
 * private key arrays for names, phones and emails. The getters read these arrays and return the
 * first non-empty entry in a fixed priority order, giving one key value of each kind. When the row
 * says the item has a picture, the constructor uses a Redemption session shared by all instances
 * to open the message by entry ID and store ID. It then keeps the first attachment whose file name
 * contains "ContactPicture". A body of 255 or more characters sets IsMemoExel255Char and stops
 * parsing early, leaving the remaining fields at their defaults.
 */
using System;
using System.Collections.Generic;
using Kies.Interface;
using Redemption;

namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// All state is filled once, in the constructor. The key arrays keep their constructor-time
    /// values, so later writes to the public phone, email or name fields do not change
    /// GetKeyPhoneNumber, GetKeyEmailAddress, GetFirstName or GetLastName. GetKeyMessengerAddress
    /// is different: it reads the IMAddress field directly.
    /// </summary>
    public class RedemptionParsing
    {
        /// <summary>
        /// Slot 0 holds the last name and slot 1 the first name. Both are assigned only at the very
        /// end of the constructor, so they stay null when the constructor returns early on a long
        /// body.
        /// </summary>
        private string[] keyName = new string[2];
        /// <summary>
        /// One slot per phone column, in the priority order used by GetKeyPhoneNumber. Each index
        /// must match the idx value the constructor assigns to that column name, from 0 for mobile
        /// to 16 for other.
        /// </summary>
        private string[] keyPhoneNumber = new string[17];
        /// <summary>
        /// Slot 0 comes from Email1Address. Slots 1 and 2 are shared by Email2Address/Email3Address
        /// and two quoted named-property columns. Whichever of a pair arrives first keeps the slot.
        /// </summary>
        private string[] keyEmail = new string[3];
        /// <summary>
        /// Stays null when the row has no EntryID column or its value is empty. The picture lookup
        /// passes it to GetMessageFromID.
        /// </summary>
        private string entryID;
        /// <summary>
        /// Keeps default(DateTime), which is DateTime.MinValue, when the column is absent. It
        /// becomes DateTime.Now when the column text cannot be parsed.
        /// </summary>
        public DateTime LastModificationTime;
        /// <summary>
        /// Assigned only through the ref argument to SyncHelper.GetCategoryArray, so it remains
        /// null for a row without a categories column.
        /// </summary>
        private List<string> categories;

        #region PublicPropety
        public string GetEntryID
        {
            get { return entryID; }
        }

        public DateTime GetLastModified
        {
            get { return LastModificationTime; }
        }

        /// <summary>
        /// Returns string.Empty rather than null, which covers the early-return case where keyName
        /// was never filled.
        /// </summary>
        public string GetLastName
        {
            get
            {
                if (!string.IsNullOrEmpty(keyName[0])) return keyName[0];
                else return string.Empty;
            }
        }

        public string GetFirstName
        {
            get
            {
                if (!string.IsNullOrEmpty(keyName[1])) return keyName[1];
                else return string.Empty;
            }
        }

        /// <summary>
        /// Example: if only BusinessTelephoneNumber (slot 3) and PagerNumber (slot 11) were
        /// present, the loop stops at slot 3 and returns the business number.
        /// </summary>
        public string GetKeyPhoneNumber
        {
            get
            {
                for (int i = 0; i < keyPhoneNumber.Length; i++)
                {
                    if (!string.IsNullOrEmpty(keyPhoneNumber[i])) return keyPhoneNumber[i];
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Scans slots 0 to 2, so Email1 wins over the slot-1 and slot-2 sources. It returns
        /// string.Empty when all three slots are empty.
        /// </summary>
        public string GetKeyEmailAddress
        {
            get
            {
                for (int i = 0; i < keyEmail.Length; i++)
                {
                    if (!string.IsNullOrEmpty(keyEmail[i])) return keyEmail[i];
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Reads the public field, not a key array, so an external assignment to IMAddress after
        /// construction is reflected here.
        /// </summary>
        public string GetKeyMessengerAddress
        {
            get
            {
                if (!string.IsNullOrEmpty(IMAddress)) return IMAddress;
                else return string.Empty;
            }
        }

        /// <summary>
        /// Exposes the list instance itself, so callers share it with this object. It can be null,
        /// as noted on the field.
        /// </summary>
        public List<string> Categories
        {
            get
            {
                return categories;
            }
        }
        #endregion

        #region PublicField
        /// <summary>
        /// The public text fields start as string.Empty, so a column that is missing or skipped
        /// reads as empty rather than null.
        /// </summary>
        public string FirstName = string.Empty;
        public string LastName = string.Empty;
        public string MiddleName = string.Empty;
        public string Suffix = string.Empty;
        public string Title = string.Empty;
        public string NickName = string.Empty;
        public string YomiFirstName = string.Empty;
        public string YomiLastName = string.Empty;

        // Phone Number
        public string MobileTelephoneNumber = string.Empty;
        /// <summary>
        /// Each phone field below is set from its own column name. The same text also goes into
        /// keyPhoneNumber at the index given in the constructor, so the field and its slot hold
        /// equal values.
        /// </summary>
        public string HomeTelephoneNumber = string.Empty;
        public string Home2TelephoneNumber = string.Empty;
        public string BusinessTelephoneNumber = string.Empty;
        public string Business2TelephoneNumber = string.Empty;
        public string HomeFaxNumber = string.Empty;
        public string BusinessFaxNumber = string.Empty;
        public string OtherFaxNumber = string.Empty;
        public string CarTelephoneNumber = string.Empty;
        public string ISDNNumber = string.Empty;
        public string RadioTelephoneNumber = string.Empty;
        public string PagerNumber = string.Empty;
        public string CallbackTelephoneNumber = string.Empty;
        public string TelexNumber = string.Empty;
        public string TTYTDDTelephoneNumber = string.Empty;
        public string CompanyMainTelephoneNumber = string.Empty;
        public string OtherTelephoneNumber = string.Empty;
        /// <summary>
        /// Filled from the column named "User1", not from a column of its own name.
        /// </summary>
        public string ShortCutList = string.Empty;

        // 주소 BusinessAddress 
        public string BusinessAddress = string.Empty;
        /// <summary>
        /// The address parts are copied verbatim by the switch in the constructor. Nothing combines
        /// or checks the street, city and the full address against each other.
        /// </summary>
        public string BusinessAddressCity = string.Empty;
        public string BusinessAddressCountry = string.Empty;
        public string BusinessAddressPostOfficeBox = string.Empty;
        public string BusinessAddressPostalCode = string.Empty;
        public string BusinessAddressState = string.Empty;
        public string BusinessAddressStreet = string.Empty;

        public string HomeAddress = string.Empty;
        public string HomeAddressCity = string.Empty;
        public string HomeAddressCountry = string.Empty;
        public string HomeAddressPostOfficeBox = string.Empty;
        public string HomeAddressPostalCode = string.Empty;
        public string HomeAddressState = string.Empty;
        public string HomeAddressStreet = string.Empty;

        public string OtherAddress = string.Empty;
        public string OtherAddressCity = string.Empty;
        public string OtherAddressCountry = string.Empty;
        public string OtherAddressPostOfficeBox = string.Empty;
        public string OtherAddressPostalCode = string.Empty;
        public string OtherAddressState = string.Empty;
        public string OtherAddressStreet = string.Empty;

        /// <summary>
        /// These fields always take their column's value. The matching keyEmail slot may instead
        /// hold an earlier named-property value, so the field and the key can differ.
        /// </summary>
        public string Email1Address = string.Empty;
        public string Email2Address = string.Empty;
        public string Email3Address = string.Empty;
        /// <summary>
        /// Set only by a column named exactly "IMAddress". It has no key array and is read directly
        /// by GetKeyMessengerAddress.
        /// </summary>
        public string IMAddress = string.Empty;

        public string PersonalHomePage = string.Empty;
        public string BusinessHomePage = string.Empty;
        public string ManagerName = string.Empty;
        public string Spouse = string.Empty;
        public string AssistantName = string.Empty;
        public string AssistantTelephoneNumber = string.Empty;
        public string OfficeLocation = string.Empty;
        public string CustomerID = string.Empty;
        public string ContactAccount = string.Empty;
        public string Children = string.Empty;
        public string GovernmentIDNumber = string.Empty;
        public string Hobby = string.Empty;
        public string CompanyName = string.Empty;
        public string JobTitle = string.Empty;
        public string Department = string.Empty;
        /// <summary>
        /// Holds the body with at most one trailing "\r\n" removed. Its length decides the early
        /// return described at that step.
        /// </summary>
        public string Body = string.Empty;
        /// <summary>
        /// Anniversary and Birthday stay at DateTime.MinValue when the column is absent or its text
        /// fails DateTime.TryParse.
        /// </summary>
        public DateTime Anniversary = DateTime.MinValue;
        public DateTime Birthday = DateTime.MinValue;
        #endregion

        #region Constructor
        /// <summary>
        /// storeId is used only for the picture lookup after the loop. columns is walked by index,
        /// and each column's Name and Value drive the assignment.
        /// </summary>
        public RedemptionParsing(ADODB.Fields columns, string storeId)
        {
            string name;
            object type, value;
            string valueStr;

            // dt and hasPicture act only as out targets for TryParse and are reused for every
            // matching column.
            DateTime dt = DateTime.MinValue;
            bool hasPicture = false;

            int k;
            // Columns are handled in their given order. That order matters: it decides which
            // source keeps a shared email slot, and the fields parsed before a long Body are kept
            // while those after it are not.
            for (k = 0; k < columns.Count; k++)
            {
                name = columns[k].Name;
                type = columns[k].Type;
                value = columns[k].Value;

                // Skips any column whose value prints as empty. This includes DBNull, so such a
                // column never overwrites a field's default.
                if (string.IsNullOrEmpty(value.ToString())) continue;
                valueStr = value.ToString();

                // Names are compared case-sensitively. The only exception is the categories
                // column, which is lowered before comparing.
                if (name == "EntryID")
                {
                    entryID = valueStr;
                    continue;
                }
                else if (name == "LastModificationTime")
                {
                    // There is no continue in this branch, but it ends the else-if chain, so
                    // nothing else runs for this column.
                    string converTime = valueStr;
                    if (!string.IsNullOrEmpty(converTime))
                    {
                        // DateTime.Parse uses the current culture. Unparsable text falls back to
                        // the current local time instead of aborting the whole row.
                        try
                        {
                            DateTime convertDT = DateTime.Parse(converTime);
                            LastModificationTime = convertDT;
                        }
                        catch(Exception e) 
                        {
                            LastModificationTime = DateTime.Now;
                        }
                        
                    }
                }
                else if (name == "FirstName")
                {
                    FirstName = valueStr;
                    continue;
                }
                else if (name == "LastName")
                {
                    LastName = valueStr;
                    continue;
                }
                else {
                    // idx starts at -1 to mean "not a phone column". Each phone name sets its
                    // field and its slot index; only one name can match because the names are
                    // distinct.
                    int idx = -1;
                    if (name == "MobileTelephoneNumber")
                    {
                        MobileTelephoneNumber = valueStr;
                        idx = 0;
                    }
                    if (name == "HomeTelephoneNumber")
                    {
                        HomeTelephoneNumber = valueStr;
                        idx = 1;
                    }   
                    if (name == "Home2TelephoneNumber")
                    { 
                        Home2TelephoneNumber = valueStr;
                        idx = 2;
                    }
                    if (name == "BusinessTelephoneNumber")
                    {
                        BusinessTelephoneNumber = valueStr;
                        idx = 3;
                    }
                    if (name == "Business2TelephoneNumber")
                    {
                        Business2TelephoneNumber = valueStr;
                        idx = 4;
                    }
                    if (name == "HomeFaxNumber")
                    {
                        HomeFaxNumber = valueStr;
                        idx = 5;
                    }
                    if (name == "BusinessFaxNumber")
                    {
                        BusinessFaxNumber = valueStr;
                        idx = 6;
                    }
                    if (name == "OtherFaxNumber")
                    {
                        OtherFaxNumber = valueStr;
                        idx = 7;
                    }
                    if (name == "CarTelephoneNumber")
                    {
                        CarTelephoneNumber = valueStr;
                        idx = 8;
                    }
                    if (name == "ISDNNumber")
                    {
                        ISDNNumber = valueStr;
                        idx = 9;
                    }
                    if (name == "RadioTelephoneNumber")
                    {
                        RadioTelephoneNumber = valueStr;
                        idx = 10;
                    }
                    if (name == "PagerNumber")
                    {
                        PagerNumber = valueStr;
                        idx = 11;
                    }
                    if (name == "CallbackTelephoneNumber")
                    {
                        CallbackTelephoneNumber = valueStr;
                        idx = 12;
                    }
                    if (name == "TelexNumber")
                    {
                        TelexNumber = valueStr;
                        idx = 13;
                    }
                    if (name == "TTYTDDTelephoneNumber")
                    {
                        TTYTDDTelephoneNumber = valueStr;
                        idx = 14;
                    }
                    if (name == "CompanyMainTelephoneNumber")
                    {
                        CompanyMainTelephoneNumber = valueStr;
                        idx = 15;
                    }
                    if (name == "OtherTelephoneNumber")
                    {
                        OtherTelephoneNumber = valueStr;
                        idx = 16;
                    }

                    // A phone column ends its iteration here. A repeated phone column simply
                    // overwrites both the field and the slot.
                    if (idx != -1)
                    {
                        keyPhoneNumber[idx] = valueStr;
                        continue;
                    }
                    else
                    {   
                        // This reached only for non-phone columns; idx is reused as the email slot
                        // index, with -1 again meaning no match.
                        idx = -1;
                        if (name == "Email1Address")
                        {
                            Email1Address = valueStr;
                            idx = 0;
                        }
                        if (name == "Email2Address")
                        {
                            Email2Address = valueStr;
                            idx = 1;
                        }
                        if (name == "Email3Address") 
                        { 
                            Email3Address = valueStr;
                            idx = 2;
                        }
                        // These two quoted columns set no EmailN field. They only compete for
                        // keyEmail slots 1 and 2 with Email2Address and Email3Address.
                        if (name == "\"http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/FFFFFFFF8094001E\"")
                        {
                            idx = 1; 
                        }

                        if (name == "\"http://schemas.microsoft.com/mapi/id/{00062004-0000-0000-C000-000000000046}/FFFFFFFF80A4001E\"")
                        {
                            idx = 2; 
                        }
                           
                        // When idx is set but the slot is already taken, nothing more happens and
                        // the loop moves on. The IMAddress, categories and switch checks are
                        // skipped for email columns.
                        if (idx != -1)
                        {
                            // First value wins. Example: if Email2Address "a@x" comes before the
                            // slot-1 named column "b@y", keyEmail[1] is "a@x". In the reverse
                            // order it is "b@y", while Email2Address is "a@x" either way.
                            if (string.IsNullOrEmpty(keyEmail[idx]))
                            {
                                keyEmail[idx] = valueStr;
                                continue;
                            }
                        }
                        else
                        {
                            // Reached only when the column is neither a phone column nor one of
                            // the five email sources.
                            if (name == "IMAddress")
                            {
                                IMAddress = valueStr;
                                continue;
                            }
                            // Matches "Categories", "categories" or any other casing. The list is
                            // built by SyncHelper.GetCategoryArray through the ref argument.
                            if (name.ToLowerInvariant() == "categories")
                            {
                                SyncHelper.GetCategoryArray(valueStr, ref categories);
                                continue;
                            }
                            // Any name not listed below falls to default and is ignored, so new
                            // columns need a case here before their values are kept.
                            switch (name)
                            {
                                case "MiddleName":
                                    MiddleName = valueStr;
                                    break;
                                case "Suffix":
                                    Suffix = valueStr;
                                    break;
                                case "Title":
                                    Title = valueStr;
                                    break;
                                case "NickName":
                                    NickName = valueStr;
                                    break;
                                case "YomiFirstName":
                                    YomiFirstName = valueStr;
                                    break;
                                case "YomiLastName":
                                    YomiLastName = valueStr;
                                    break;
                                case "User1":
                                    ShortCutList = valueStr;
                                    break;
                                case "BusinessAddress":
                                    BusinessAddress = valueStr;
                                    break;
                                case "BusinessAddressCity":
                                    BusinessAddressCity = valueStr;
                                    break;
                                case "BusinessAddressCountry":
                                    BusinessAddressCountry = valueStr;
                                    break;
                                case "BusinessAddressPostOfficeBox":
                                    BusinessAddressPostOfficeBox = valueStr;
                                    break;
                                case "BusinessAddressPostalCode":
                                    BusinessAddressPostalCode = valueStr;
                                    break;
                                case "BusinessAddressState":
                                    BusinessAddressState = valueStr;
                                    break;
                                case "BusinessAddressStreet":
                                    BusinessAddressStreet = valueStr;
                                    break;
                                case "HomeAddress":
                                    HomeAddress = valueStr;
                                    break;
                                case "HomeAddressCity":
                                    HomeAddressCity = valueStr;
                                    break;
                                case "HomeAddressCountry":
                                    HomeAddressCountry = valueStr;
                                    break;
                                case "HomeAddressPostOfficeBox":
                                    HomeAddressPostOfficeBox = valueStr;
                                    break;
                                case "HomeAddressPostalCode":
                                    HomeAddressPostalCode = valueStr;
                                    break;
                                case "HomeAddressState":
                                    HomeAddressState = valueStr;
                                    break;
                                case "HomeAddressStreet":
                                    HomeAddressStreet = valueStr;
                                    break;
                                case "OtherAddress":
                                    OtherAddress = valueStr;
                                    break;
                                case "OtherAddressCity":
                                    OtherAddressCity = valueStr;
                                    break;
                                case "OtherAddressCountry":
                                    OtherAddressCountry = valueStr;
                                    break;
                                case "OtherAddressPostOfficeBox":
                                    OtherAddressPostOfficeBox = valueStr;
                                    break;
                                case "OtherAddressPostalCode":
                                    OtherAddressPostalCode = valueStr;
                                    break;
                                case "OtherAddressState":
                                    OtherAddressState = valueStr;
                                    break;
                                case "OtherAddressStreet":
                                    OtherAddressStreet = valueStr;
                                    break;
                                case "PersonalHomePage":
                                    PersonalHomePage = valueStr;
                                    break;
                                case "BusinessHomePage":
                                    BusinessHomePage = valueStr;
                                    break;
                                case "ManagerName":
                                    ManagerName = valueStr;
                                    break;
                                case "Spouse":
                                    Spouse = valueStr;
                                    break;
                                case "AssistantName":
                                    AssistantName = valueStr;
                                    break;
                                case "AssistantTelephoneNumber":
                                    AssistantTelephoneNumber = valueStr;
                                    break;
                                case "OfficeLocation":
                                    OfficeLocation = valueStr;
                                    break;
                                case "CustomerID":
                                    CustomerID = valueStr;
                                    break;
                                case "ContactAccount":
                                    ContactAccount = valueStr;
                                    break;
                                case "Children":
                                    Children = valueStr;
                                    break;
                                case "GovernmentIDNumber":
                                    GovernmentIDNumber = valueStr;
                                    break;
                                case "Hobby":
                                    Hobby = valueStr;
                                    break;
                                case "CompanyName":
                                    CompanyName = valueStr;
                                    break;
                                case "JobTitle":
                                    JobTitle = valueStr;
                                    break;
                                case "Department":
                                    Department = valueStr;
                                    break;
                                case "Body":
                                    {
                                        // The Length > 1 check keeps Substring from running on a
                                        // one-character string. Example: "note\r\n" has length 6
                                        // and becomes "note"; a lone "\n" is left as it is.
                                        if (valueStr.Length > 1 && valueStr.Substring(valueStr.Length - 2, 2).Equals("\r\n"))
                                        {
                                            Body = valueStr.Substring(0, valueStr.Length - 2);
                                        }
                                        else
                                        {
                                            Body = valueStr;
                                        }
                                    }
                                    // The length is measured after trimming, so 256 characters
                                    // ending in "\r\n" give 254 and are not flagged. Returning
                                    // here skips the later columns, the picture lookup and the
                                    // keyName assignment, so GetFirstName and GetLastName return
                                    // empty for such a row.
                                    if (Body.Length >= 255)
                                    {
                                        IsMemoExel255Char = true;
                                        return;
                                    }
                                    break;
                                case "Anniversary":
                                    {
                                        // Unparsable text is ignored and the field keeps
                                        // DateTime.MinValue. dt is shared with the Birthday case.
                                        if (DateTime.TryParse(valueStr, out dt))
                                        {
                                            Anniversary = dt;
                                        }
                                    }
                                    break;
                                case "Birthday":
                                    {
                                        if (DateTime.TryParse(valueStr, out dt))
                                        {
                                            Birthday = dt;
                                        }
                                    }
                                    break;
                                case "HasPicture":
                                    {
                                        // Only text that bool.TryParse accepts, such as "True" or
                                        // "false", sets HasPicture. Anything else leaves it false.
                                        if (bool.TryParse(valueStr, out hasPicture))
                                        {
                                            HasPicture = hasPicture;
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
            }

            // Runs once the row is fully parsed, because entryID and HasPicture must both be
            // known. The search needs the message itself, since the row holds only the flag.
            if (HasPicture && Picture == null)
            {
                                
                // The session is static and created on first need from a running Outlook
                // application's MAPI session. Every later instance reuses it.
                if(_session==null)
                {
                    _session = new RDOSessionClass();
                    Microsoft.Office.Interop.Outlook.Application ol = new Microsoft.Office.Interop.Outlook.ApplicationClass();
                    _session.MAPIOBJECT = ol.Session.MAPIOBJECT;
                }
                // Opens the message by entryID and the caller's storeId. Passing null for the last
                // argument asks for no extra open flags.
                RDOMail mail = _session.GetMessageFromID(entryID, storeId, null);
                // Takes the first attachment whose file name contains "ContactPicture". If none
                // matches, Picture stays null even though HasPicture is true.
                foreach(RDOAttachment att in mail.Attachments)
                {
                    if(att.FileName.Contains("ContactPicture"))
                    {
                        Picture = att;
                        break;
                    }
                }
            }

            // Filled last, from the parsed LastName and FirstName fields, so the name getters
            // reflect the final values in the row.
            keyName[0] = LastName;
            keyName[1] = FirstName; 
        }
        #endregion

        /// <summary>
        /// This one session is shared by every instance and set once by the first constructor that
        /// needs a picture.
        /// </summary>
        public static Redemption.RDOSession _session;
        /// <summary>
        /// Set from the row's HasPicture column and left false when that column is missing or not a
        /// valid boolean.
        /// </summary>
        public bool HasPicture;
        /// <summary>
        /// The first matching contact-picture attachment, or null when none was found or no lookup
        /// ran.
        /// </summary>
        public RDOAttachment Picture;
        /// <summary>
        /// True when the trimmed body reached 255 characters. In that case parsing stopped at the
        /// Body column.
        /// </summary>
        public bool IsMemoExel255Char;
    }
}
