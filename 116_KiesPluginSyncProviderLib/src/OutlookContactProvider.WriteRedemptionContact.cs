/*
 * Copies one device phonebook entry onto an Outlook contact through the Redemption RDOContactItem
 * and saves it. The fields are written in this order: categories, names, company, phone numbers,
 * speed-dial shortcuts, web pages, IM, e-mail, other text fields, photo, dates, postal addresses
 * and relations. Phone numbers and addresses each go first to the Outlook field for their own
 * type. When that field is already taken, they wait in an overflow list and are then placed in
 * whatever field is still free. After the first save, the name order is adjusted and the contact
 * is saved a second time. The method returns false only when that save phase throws.
 */
using System;
using System.Collections.ObjectModel;
using Redemption;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
using Kies.Interface;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using System.Text.RegularExpressions;
using System.Runtime.ExceptionServices;
namespace Kies.Plugin.SyncProviderLib
{
    public partial class OutlookContactProvider : OutlookProvider
    {

        /// <summary>
        /// Writes item's data onto contact and saves it, returning true on success. It reads
        /// item.CompanyList, TelNum, Url, Messenger, Email, Address and RelationList without null
        /// checks, so each must be non-null. Each e-mail entry's Value must also be non-null. Only
        /// exceptions inside the save block are caught and turned into false; an exception thrown
        /// earlier leaves the method.
        /// </summary>
        private bool modifyContactItemUsingRC(RDOContactItem contact, PhonebookItem item)
        {
            // The matching End marker at the bottom is set only when the method returns true.
            // After a false return or an exception, Begin is the last marker this method has set.
            SetLastProcessMethodInfo("Begin : modifyContactItemUsingRC");
            // Category
            if (this.SupportGroup == true)
            {
                // A null Groups list leaves the contact's categories untouched. A non-null but
                // empty list still clears them, because the clearing step runs before the Count
                // check.
                if (item.Groups != null)
                {
                    // Clearing first means the contact ends with no categories when every group is
                    // null or has an empty name.
                    contact.Categories = string.Empty;
                    if (item.Groups.Count > 0)
                    {
                        // Used only in the debug line below; null names are passed through
                        // SyncHelper.CheckNullString before formatting.
                        string log = string.Format("SupportGroup : '{0} {1}' - grouplist : ", SyncHelper.CheckNullString(item.FirstName), SyncHelper.CheckNullString(item.LastName));
                        string categories = string.Empty;
                        foreach (PhoneBookGroupItem group in item.Groups)
                        {
                            // The separator is added before every group once anything has been
                            // collected, even when that group is then skipped. For example, groups
                            // "A", "", "B" give "A;;B".
                            if (!String.IsNullOrEmpty(categories))
                            {
                                categories += ";";
                            }

                            if (group != null && !String.IsNullOrEmpty(group.GroupName))
                            {
                                // The groups are joined with ';', so any ';' or ',' inside a group
                                // name is replaced by a space. This keeps one group from reading
                                // as two; for example, "Work;Home" becomes the single category
                                // "Work Home".
                                Regex regSemicoron = new Regex(@"[;,]");
                                categories += regSemicoron.Replace(group.GroupName, " ");
                            }
                        }
                        // When nothing was collected, the assignment is skipped and the categories
                        // stay as the empty string set above.
                        if (!string.IsNullOrEmpty(categories))
                        {
                            contact.Categories = categories;
                        }

                        DebugPrint(string.Format("Setting Category : Name:{0}, Category:{1}", log, categories), SYNC_TYPE.Outlook_Contact);
                    }

                }
            }

            // Name parts are copied as they are, nulls included. Unlike the e-mail and URL fields,
            // they are not checked first.
            contact.FirstName = item.FirstName;
            contact.LastName = item.LastName;
            contact.MiddleName = item.MiddleName;
            contact.Suffix = item.SuffixName;
            contact.Title = item.TitleName;
            contact.NickName = item.NickName;

            //yomi name
            contact.YomiFirstName = item.ReadingFirstName;
            // JobTitle is written next from item.JobTitle. The company block below may overwrite
            // it when the device profile supports the position or job-title field.
            contact.YomiLastName = item.ReadingLastName;

            // job title
            contact.JobTitle = item.JobTitle;

            // company 
            if (item.CompanyList.Count > 0 && item.CompanyList[0] != null)
            {
                #region MS Feature Guideline
                // Department
                if (IsPhoneBookFieldSupport(PROFILECATEGORY_PHONEBOOK.DEV_COMPANY_DEPARTMENT.ToString()) == true)
                {
                    // Only the first CompanyList entry is used, and each of its fields is written
                    // only when IsPhoneBookFieldSupport reports that profile field as supported.
                    contact.Department = item.CompanyList[0].Department;
                }
                // Company
                if (IsPhoneBookFieldSupport(PROFILECATEGORY_PHONEBOOK.DEV_COMPANY.ToString()) == true)
                {
                    contact.CompanyName = item.CompanyList[0].Name;
                }
                // Job Title
                if (IsPhoneBookFieldSupport(PROFILECATEGORY_PHONEBOOK.DEV_COMPANY_COMPANYPOSITION.ToString()) == true)
                {
                    // The position check here uses DEV_COMPANY_COMPANYPOSITION. The flat-field
                    // branch below checks DEV_COMPANY_JOBTITLE instead.
                    contact.JobTitle = item.CompanyList[0].Position;
                }
                #endregion
            }
            else
            {
                #region MS Feature Guideline
                // Department
                if (IsPhoneBookFieldSupport(PROFILECATEGORY_PHONEBOOK.DEV_COMPANY_DEPARTMENT.ToString()) == true)
                {
                    // This branch runs when CompanyList is empty or its first entry is null. The
                    // same support checks then pull from the item's flat Department, CompanyName
                    // and JobTitle fields.
                    contact.Department = item.Department;
                }
                // Company
                if (IsPhoneBookFieldSupport(PROFILECATEGORY_PHONEBOOK.DEV_COMPANY.ToString()) == true)
                {
                    contact.CompanyName = item.CompanyName;
                }
                // Job Title
                if (IsPhoneBookFieldSupport(PROFILECATEGORY_PHONEBOOK.DEV_COMPANY_JOBTITLE.ToString()) == true)
                {
                    contact.JobTitle = item.JobTitle;
                }
                #endregion
            }
            // Runs before any number is written. The overflow pass below treats only null fields
            // as free, so what this reset leaves in each field decides which fields that pass can
            // fill.
            ResetOutlookTelephoneNumber(contact);

            // Holds numbers whose type slot is already used, plus numbers of types with no
            // dedicated Outlook field, until the second pass.
            Collection<string> tempPhoneNumberCollection = new Collection<string>();
            // One counter per Outlook phone slot: -1 means unused, and any higher value means
            // taken. Index 0 is mobile, 1 home, 2 home2, 3 business, 4 business2, 5 business fax,
            // 6 home fax and 7 other fax. Index 8 is car, 9 ISDN, 10 radio, 11 pager, 12 callback,
            // 13 telex, 14 TTY/TDD, 15 company main and 16 other. The address block resets the
            // array later and reuses indexes 0 to 2.
            int[] outlookCount = new int[20];
            for (int i = 0; i < 20; i++)
                outlookCount[i] = -1;

            DebugPrint("GetNumCount", SYNC_TYPE.Outlook_Contact);

            {
                // Collects one speed-dial entry per number that has a shortcut; the result is
                // stored in User1 after the numbers are placed.
                string shortTelNumberValue = string.Empty;
                foreach (TelNumbers telNum in item.TelNum)
                {
                    // The hyphen-formatted value is what goes into the Outlook fields and the
                    // overflow list.
                    string phoneNumberValue = SyncHelper.AddHypenNumber(telNum.Value);

                    // -1 means no shortcut. Each entry is "shortcut/", the number with all
                    // non-digits removed, a carriage return, the shortcut and a tab. For example,
                    // "010-1234-5678" with shortcut 2 gives "shortcut/01012345678\r2\t".
                    if (telNum.TelShortCut != -1)
                    {
                        string shortCut = string.Format("shortcut/{0}\r{1}\t", Regex.Replace(phoneNumberValue.ToString(), @"\D", ""), telNum.TelShortCut);
                        shortTelNumberValue += shortCut;
                    }

                    switch (telNum.Type)
                    {
                        case TelNumbers.TEL_TYPE.MOBILE:
                        case TelNumbers.TEL_TYPE.MOBILE_EX:
                            // MOBILE and MOBILE_EX share slot 0. The first fills
                            // MobileTelephoneNumber, and every later one goes to overflow.
                            if (outlookCount[0] == -1)
                                contact.MobileTelephoneNumber = phoneNumberValue;
                            else
                                tempPhoneNumberCollection.Add(phoneNumberValue);
                            outlookCount[0] = outlookCount[0] + 1;
                            break;
                        case TelNumbers.TEL_TYPE.HOME:
                        case TelNumbers.TEL_TYPE.HOME_EX:
                            // The first HOME number fills Home and the second fills Home2, also
                            // marking slot 2. So HOME, HOME, HOME2 ends with the HOME2 number in
                            // overflow. A third HOME also goes to overflow.
                            if (outlookCount[1] == -1)
                            {
                                contact.HomeTelephoneNumber = phoneNumberValue;
                            }
                            else if (outlookCount[2] == -1)
                            {
                                contact.Home2TelephoneNumber = phoneNumberValue;
                                outlookCount[2] = outlookCount[2] + 1;
                            }
                            else
                                tempPhoneNumberCollection.Add(phoneNumberValue);
                            outlookCount[1] = outlookCount[1] + 1;
                            break;
                        case TelNumbers.TEL_TYPE.HOME2:
                            if (outlookCount[2] == -1)
                                contact.Home2TelephoneNumber = phoneNumberValue;
                            else
                                tempPhoneNumberCollection.Add(phoneNumberValue);
                            outlookCount[2] = outlookCount[2] + 1;
                            break;
                        // The first WORK number fills Business and marks slot 3. The second fills
                        // Business2 and marks slot 4, and any later one goes to overflow. A WORK2
                        // arriving after two WORK numbers therefore also overflows.
                        case TelNumbers.TEL_TYPE.WORK:
                            if (outlookCount[3] == -1)
                            {
                                contact.BusinessTelephoneNumber = phoneNumberValue;
                                outlookCount[3]++;
                            }
                            else if (outlookCount[4] == -1)
                            {
                                contact.Business2TelephoneNumber = phoneNumberValue;
                                outlookCount[4] = outlookCount[4] + 1;
                            }
                            else
                                tempPhoneNumberCollection.Add(phoneNumberValue);
                            break;
                        case TelNumbers.TEL_TYPE.WORK2:
                            if (outlookCount[4] == -1)
                                contact.Business2TelephoneNumber = phoneNumberValue;
                            else
                                tempPhoneNumberCollection.Add(phoneNumberValue);
                            outlookCount[4] = outlookCount[4] + 1;
                            break;
                        case TelNumbers.TEL_TYPE.WORK_FAX:
                            if (outlookCount[5] == -1)
                            {

                                // A throw from the BusinessFaxNumber setter is only logged. Slot 5
                                // is still marked used afterwards, so a later WORK_FAX goes to
                                // overflow.
                                try
                                {
                                    contact.BusinessFaxNumber = phoneNumberValue;
                                }
                                catch (Exception e)
                                {
                                    DebugPrint(e.ToString(), SYNC_TYPE.Outlook_Contact);
                                }
                            }
                            else
                                tempPhoneNumberCollection.Add(phoneNumberValue);
                            outlookCount[5]++;
                            break;
                        case TelNumbers.TEL_TYPE.HOME_FAX:
                            if (outlookCount[6] == -1)
                                contact.HomeFaxNumber = phoneNumberValue;
                            else
                                tempPhoneNumberCollection.Add(phoneNumberValue);
                            outlookCount[6]++;
                            break;
                        case TelNumbers.TEL_TYPE.WORK_FAX_EX:
                            if (outlookCount[7] == -1)
                                contact.OtherFaxNumber = phoneNumberValue;
                            else
                                tempPhoneNumberCollection.Add(phoneNumberValue);
                            outlookCount[7]++;
                            break;
                        case TelNumbers.TEL_TYPE.CAR:
                            if (outlookCount[8] == -1)
                                contact.CarTelephoneNumber = phoneNumberValue;
                            else
                                tempPhoneNumberCollection.Add(phoneNumberValue);
                            outlookCount[8]++;
                            break;
                        case TelNumbers.TEL_TYPE.ISDN:
                            if (outlookCount[9] == -1)
                                contact.ISDNNumber = phoneNumberValue;
                            else
                                tempPhoneNumberCollection.Add(phoneNumberValue);
                            outlookCount[9]++;
                            break;
                        case TelNumbers.TEL_TYPE.RADIO:
                            if (outlookCount[10] == -1)
                                contact.RadioTelephoneNumber = phoneNumberValue;
                            else
                                tempPhoneNumberCollection.Add(phoneNumberValue);
                            outlookCount[10]++;
                            break;
                        case TelNumbers.TEL_TYPE.PAGER:
                        case TelNumbers.TEL_TYPE.PAGER_EX:
                            if (outlookCount[11] == -1)
                                contact.PagerNumber = phoneNumberValue;
                            else
                                tempPhoneNumberCollection.Add(phoneNumberValue);
                            outlookCount[11]++;
                            break;
                        case TelNumbers.TEL_TYPE.PRIMARY:
                            if (outlookCount[12] == -1)
                                contact.CallbackTelephoneNumber = phoneNumberValue;
                            else
                                tempPhoneNumberCollection.Add(phoneNumberValue);
                            outlookCount[12]++;
                            break;
                        case TelNumbers.TEL_TYPE.TELEX:
                            if (outlookCount[13] == -1)
                                contact.TelexNumber = phoneNumberValue;
                            else
                                tempPhoneNumberCollection.Add(phoneNumberValue);
                            outlookCount[13]++;
                            break;
                        case TelNumbers.TEL_TYPE.TFTFAX:
                            if (outlookCount[14] == -1)
                                contact.TTYTDDTelephoneNumber = phoneNumberValue;
                            else
                                tempPhoneNumberCollection.Add(phoneNumberValue);
                            outlookCount[14]++;
                            break;

                        case TelNumbers.TEL_TYPE.WORK_COMPANYMAIN:
                            if (outlookCount[15] == -1)
                                contact.CompanyMainTelephoneNumber = phoneNumberValue;
                            else
                                tempPhoneNumberCollection.Add(phoneNumberValue);
                            outlookCount[15]++;
                            break;
                        case TelNumbers.TEL_TYPE.OTHER:
                            if (outlookCount[16] == -1)
                                contact.OtherTelephoneNumber = phoneNumberValue;
                            else
                                tempPhoneNumberCollection.Add(phoneNumberValue);
                            outlookCount[16]++;
                            break;
                        case TelNumbers.TEL_TYPE.MMS:
                        case TelNumbers.TEL_TYPE.VIDEO:
                        case TelNumbers.TEL_TYPE.CUSTOM:
                            // These types never get a dedicated field. The number passes through
                            // ValidateTelNumberCharForOutlook first, and when that returns null or
                            // empty the number is dropped.
                            string validatedCharacter = _pbProfile.ValidateTelNumberCharForOutlook(phoneNumberValue, string.Empty);
                            if (string.IsNullOrEmpty(validatedCharacter) == false)
                            {
                                tempPhoneNumberCollection.Add(validatedCharacter);
                            }

                            break;
                        default:
                            // Any type not listed above goes to overflow unchanged.
                            tempPhoneNumberCollection.Add(phoneNumberValue);
                            break;
                    }
                }

                DebugPrint("TempPhoneNumberCollection", SYNC_TYPE.Outlook_Contact);
                // Each overflow number takes the first field that is still null, in this fixed
                // order: Other, CompanyMain, TTY/TDD, Telex, Callback, Pager, Radio, ISDN, Car,
                // OtherFax, HomeFax, BusinessFax, Business2, Business, Home2, Home, Mobile. A
                // field holding an empty string counts as taken. Once all of them are non-null,
                // the loop stops and the remaining numbers are dropped.
                foreach (string phoneNumber in tempPhoneNumberCollection)
                {
                    if (contact.OtherTelephoneNumber == null)
                    {
                        contact.OtherTelephoneNumber = phoneNumber;
                    }
                    else if (contact.CompanyMainTelephoneNumber == null)
                    {
                        contact.CompanyMainTelephoneNumber = phoneNumber;
                    }
                    else if (contact.TTYTDDTelephoneNumber == null)
                    {
                        contact.TTYTDDTelephoneNumber = phoneNumber;
                    }
                    else if (contact.TelexNumber == null)
                    {
                        contact.TelexNumber = phoneNumber;
                    }
                    else if (contact.CallbackTelephoneNumber == null)
                    {
                        contact.CallbackTelephoneNumber = phoneNumber;
                    }
                    else if (contact.PagerNumber == null)
                    {
                        contact.PagerNumber = phoneNumber;
                    }
                    else if (contact.RadioTelephoneNumber == null)
                    {
                        contact.RadioTelephoneNumber = phoneNumber;
                    }
                    else if (contact.ISDNNumber == null)
                    {
                        contact.ISDNNumber = phoneNumber;
                    }
                    else if (contact.CarTelephoneNumber == null)
                    {
                        contact.CarTelephoneNumber = phoneNumber;
                    }
                    else if (contact.OtherFaxNumber == null)
                    {
                        contact.OtherFaxNumber = phoneNumber;
                    }
                    else if (contact.HomeFaxNumber == null)
                    {
                        contact.HomeFaxNumber = phoneNumber;
                    }
                    else if (contact.BusinessFaxNumber == null)
                    {
                        // If this setter throws, the number is logged and lost. It is not tried
                        // against the next field in the chain.
                        try
                        {
                            contact.BusinessFaxNumber = phoneNumber;
                        }
                        catch (Exception e)
                        {
                            DebugPrint(e.ToString(), SYNC_TYPE.Outlook_Contact);
                        }
                    }
                    else if (contact.Business2TelephoneNumber == null)
                    {
                        contact.Business2TelephoneNumber = phoneNumber;
                    }
                    else if (contact.BusinessTelephoneNumber == null)
                    {
                        contact.BusinessTelephoneNumber = phoneNumber;
                    }
                    else if (contact.Home2TelephoneNumber == null)
                    {
                        contact.Home2TelephoneNumber = phoneNumber;
                    }
                    else if (contact.HomeTelephoneNumber == null)
                    {
                        contact.HomeTelephoneNumber = phoneNumber;
                    }
                    else if (contact.MobileTelephoneNumber == null)
                    {
                        contact.MobileTelephoneNumber = phoneNumber;
                    }
                    else
                        break;
                }

                // User1 is written only when at least one number had a shortcut; otherwise
                // whatever it held is kept.
                if (string.IsNullOrEmpty(shortTelNumberValue) == false)
                {
                    contact.User1 = shortTelNumberValue;
                }

                tempPhoneNumberCollection.Clear();

                DebugPrint("Home Page", SYNC_TYPE.Outlook_Contact);
                // WORK, HOME, OTHER and SNS URLs are handled the same way. The first non-empty URL
                // goes to BusinessHomePage when that is null, and the next to PersonalHomePage.
                // Later URLs, and URLs of any other type, are dropped.
                ResetOutlookHomePage(contact);
                foreach (NormalData url in item.Url)
                {
                    if (!String.IsNullOrEmpty(url.Value))
                    {
                        switch (url.Type)
                        {
                            case CommonTypeElement.TYPE.WORK:
                                if (contact.BusinessHomePage == null)
                                    contact.BusinessHomePage = url.Value;
                                else if (contact.PersonalHomePage == null)
                                    contact.PersonalHomePage = url.Value;
                                break;
                            case CommonTypeElement.TYPE.HOME:
                            case CommonTypeElement.TYPE.OTHER:
                            case CommonTypeElement.TYPE.SNS:
                                if (contact.BusinessHomePage == null)
                                    contact.BusinessHomePage = url.Value;
                                else if (contact.PersonalHomePage == null)
                                    contact.PersonalHomePage = url.Value;
                                break;
                            default:
                                break;
                        }
                    }
                }
                // Only the first messenger entry is kept. With none, an empty string is written,
                // which clears the field.
                if (item.Messenger.Count > 0)
                    contact.IMAddress = item.Messenger[0].Value;
                else
                    contact.IMAddress = "";
                // A MANAGER entry in RelationList, applied later, overwrites this value.
                contact.ManagerName = item.Manager;

                ResetOutlookEmail(contact);
                // Up to three addresses map by position. An entry with an empty Value leaves its
                // slot unset without shifting the next one up; for example, "", "b" sets only
                // Email2Address. Each address written gets the type "SMTP".
                if (item.Email.Count > 0)
                {
                    if (item.Email[0].Value.Length > 0)
                    {
                        contact.Email1Address = item.Email[0].Value;
                        contact.Email1AddressType = "SMTP";
                    }
                    if (item.Email.Count > 1)
                    {
                        if (item.Email[1].Value.Length > 0)
                        {
                            contact.Email2Address = item.Email[1].Value;
                            contact.Email2AddressType = "SMTP";
                        }

                        if (item.Email.Count > 2)
                        {
                            if (item.Email[2].Value.Length > 0)
                            {
                                contact.Email3Address = item.Email[2].Value;
                                contact.Email3AddressType = "SMTP";
                            }
                        }

                    }
                }

                // A null name part concatenates as empty, so with both names null the subject is a
                // single space.
                contact.Subject = item.FirstName + " " + item.LastName;
                contact.GovernmentIDNumber = item.GovermentID;
                contact.CustomerID = item.CustomerID;
                contact.OfficeLocation = item.OfficeLocation;
                contact.Hobby = item.Hobby;
                contact.Spouse = item.Spouse;
                contact.Children = item.Children;
                if (IsPhoneBookFieldSupport(PROFILECATEGORY_PHONEBOOK.DEV_ACCOUNTS.ToString()) == true)
                {
                    contact.ContactAccount = item.Account;
                }

                contact.AssistantName = item.AssistantName;
                // AssistantName here, like Spouse and Children above, can still be overwritten by
                // matching RelationList entries.
                contact.AssistantTelephoneNumber = item.AsisstantNumber;

                contact.Body = item.Memo;

                DebugPrint("Photo_Image", SYNC_TYPE.Outlook_Contact);
                // Photos are handled only when SupportLastModificationTime is true. With
                // Photo_Type "IMAGE_PHOTO" the picture is loaded from ThumbNailPath, and any other
                // type removes it. A failure is logged and the rest of the method continues.
                if (SupportLastModificationTime == true)
                {

                    try
                    {
                        if (item.Photo_Type == "IMAGE_PHOTO")
                        {
                            contact.AddPicture(item.ThumbNailPath);
                        }
                        else
                        {
                            contact.RemovePicture();
                        }
                    }
                    catch (Exception e)
                    {
                        DebugPrint(e.ToString(), SYNC_TYPE.Outlook_Contact);
                    }
                }
                // DateTime.MinValue means the device has no date. Outlook uses 1 January 4501 to
                // mean "none", so that value is written instead of MinValue.
                if (item.Anniversary == DateTime.MinValue)
                    contact.Anniversary = new DateTime(4501, 1, 1);
                else
                    contact.Anniversary = item.Anniversary;

                if (item.Birthday == DateTime.MinValue)
                    contact.Birthday = new DateTime(4501, 1, 1);
                else
                    contact.Birthday = item.Birthday;
            }

            {
                // The address block reuses outlookCount, reset to -1: index 0 is the business
                // address, 1 home and 2 other.
                ResetOutlookAddress(contact);
                Collection<Addresses> tempAddressCollection = new Collection<Addresses>();
                for (int i = 0; i < 20; i++)
                    outlookCount[i] = -1;

                // The first address of each type fills its own block, and later ones are cloned
                // into overflow. Any type other than WORK or HOME is treated as OTHER.
                foreach (Addresses address in item.Address)
                {
                    switch (address.Type)
                    {
                        case CommonTypeElement.TYPE.WORK:
                            if (outlookCount[0] == -1)
                            {
                                contact.BusinessAddressStreet = address.AddrStreet;
                                contact.BusinessAddressState = address.AddrRegion;
                                contact.BusinessAddressCountry = address.AddrCountry;
                                contact.BusinessAddressPostalCode = address.AddrPostalCode;
                                contact.BusinessAddressPostOfficeBox = address.AddrPobox;
                                contact.BusinessAddressCity = address.AddrLocality;
                                // When the street is empty, AddrExt fills it instead. The overflow
                                // pass below copies AddrStreet only, without this fallback.
                                if (String.IsNullOrEmpty(contact.BusinessAddressStreet))
                                {
                                    contact.BusinessAddressStreet = address.AddrExt;
                                }
                            }
                            else
                                tempAddressCollection.Add((Addresses)address.Clone());
                            outlookCount[0] = outlookCount[0] + 1;
                            break;
                        case CommonTypeElement.TYPE.HOME:
                            if (outlookCount[1] == -1)
                            {
                                contact.HomeAddressStreet = address.AddrStreet;
                                contact.HomeAddressState = address.AddrRegion;
                                contact.HomeAddressCountry = address.AddrCountry;
                                contact.HomeAddressPostalCode = address.AddrPostalCode;
                                contact.HomeAddressPostOfficeBox = address.AddrPobox;
                                contact.HomeAddressCity = address.AddrLocality;
                                if (String.IsNullOrEmpty(contact.HomeAddressStreet))
                                {
                                    contact.HomeAddressStreet = address.AddrExt;
                                }
                            }
                            else
                                tempAddressCollection.Add((Addresses)address.Clone());
                            outlookCount[1] = outlookCount[1] + 1;
                            break;
                        case CommonTypeElement.TYPE.OTHER:
                        default:
                            if (outlookCount[2] == -1)
                            {
                                contact.OtherAddressStreet = address.AddrStreet;
                                contact.OtherAddressState = address.AddrRegion;
                                contact.OtherAddressCountry = address.AddrCountry;
                                contact.OtherAddressPostalCode = address.AddrPostalCode;
                                contact.OtherAddressPostOfficeBox = address.AddrPobox;
                                contact.OtherAddressCity = address.AddrLocality;
                                if (String.IsNullOrEmpty(contact.OtherAddressStreet))
                                {
                                    contact.OtherAddressStreet = address.AddrExt;
                                }
                            }
                            else
                                tempAddressCollection.Add((Addresses)address.Clone());
                            outlookCount[2] = outlookCount[2] + 1;
                            break;
                    }
                }

                // An overflow address exists only because its own type's block was taken, so it
                // lands in another free block, in the order business, home, other. For example,
                // two HOME addresses and no WORK put the second one into the business fields. Once
                // all three blocks are used, the remaining addresses are dropped.
                for (int i = 0; i < tempAddressCollection.Count; i++)
                {
                    if (outlookCount[0] == -1)
                    {
                        contact.BusinessAddressStreet = tempAddressCollection[i].AddrStreet;
                        contact.BusinessAddressState = tempAddressCollection[i].AddrRegion;
                        contact.BusinessAddressCountry = tempAddressCollection[i].AddrCountry;
                        contact.BusinessAddressPostalCode = tempAddressCollection[i].AddrPostalCode;
                        contact.BusinessAddressPostOfficeBox = tempAddressCollection[i].AddrPobox;
                        contact.BusinessAddressCity = tempAddressCollection[i].AddrLocality;
                        outlookCount[0] = outlookCount[0] + 1;

                    }
                    else if (outlookCount[1] == -1)
                    {
                        contact.HomeAddressStreet = tempAddressCollection[i].AddrStreet;
                        contact.HomeAddressState = tempAddressCollection[i].AddrRegion;
                        contact.HomeAddressCountry = tempAddressCollection[i].AddrCountry;
                        contact.HomeAddressPostalCode = tempAddressCollection[i].AddrPostalCode;
                        contact.HomeAddressPostOfficeBox = tempAddressCollection[i].AddrPobox;
                        contact.HomeAddressCity = tempAddressCollection[i].AddrLocality;
                        outlookCount[1] = outlookCount[1] + 1;

                    }
                    else if (outlookCount[2] == -1)
                    {
                        contact.OtherAddressStreet = tempAddressCollection[i].AddrStreet;
                        contact.OtherAddressState = tempAddressCollection[i].AddrRegion;
                        contact.OtherAddressCountry = tempAddressCollection[i].AddrCountry;
                        contact.OtherAddressPostalCode = tempAddressCollection[i].AddrPostalCode;
                        contact.OtherAddressPostOfficeBox = tempAddressCollection[i].AddrPobox;
                        contact.OtherAddressCity = tempAddressCollection[i].AddrLocality;
                        outlookCount[2] = outlookCount[2] + 1;
                    }
                    else
                        break;
                }
                tempAddressCollection.Clear();

                // Relations overwrite the ManagerName, Spouse, Children and AssistantName values
                // set earlier from flat fields. A later relation of the same type overwrites an
                // earlier one, and unlisted types are ignored.
                foreach (NormalData relation in item.RelationList)
                {
                    switch (relation.Type)
                    {
                        case CommonTypeElement.TYPE.MANAGER:
                            contact.ManagerName = relation.Value;
                            break;
                        case CommonTypeElement.TYPE.SPOUSE:
                            contact.Spouse = relation.Value;
                            break;
                        case CommonTypeElement.TYPE.CHILD:
                            contact.Children = relation.Value;
                            break;
                        case CommonTypeElement.TYPE.REFERREDBY:
                            contact.ReferredBy = relation.Value;
                            break;
                        case CommonTypeElement.TYPE.ASSISTANT:
                            contact.AssistantName = relation.Value;
                            break;
                    }
                }


            }
            DebugPrint("Saving...", SYNC_TYPE.Outlook_Contact);

            {
                // Everything from the first save through the second save sits in one try block. If
                // the second part throws, the first save may already have stored the contact, yet
                // the method still returns false.
                try
                {
                    contact.Save();
                    // The flag stays false when FirstName is null or empty. It becomes true only
                    // when SyncHelper.GetHangulCategory returns false for a non-empty FirstName,
                    // so the name-order branch runs in every other case.
                    bool isNotKorean = false;
                    if (!string.IsNullOrEmpty(item.FirstName))
                    {
                        isNotKorean = !SyncHelper.GetHangulCategory(item.FirstName);
                    }
                    if (!isNotKorean)
                    {
                        // FullName is set as last name, space, first name. The first and last
                        // names are then written back if they no longer match the item after that
                        // assignment.
                        contact.FullName = item.LastName + " " + item.FirstName;
                        if (contact.FirstName != item.FirstName || contact.LastName != item.LastName)
                        {
                            contact.FirstName = item.FirstName;
                            contact.LastName = item.LastName;

                        }

                        if (item.Email.Count > 0)
                        {
                            if (item.Email[0].Value.Length > 0)
                            {
                                // The display name joins the last and first names with no space,
                                // followed by the address in parentheses. For example, "Park",
                                // "Ji" and "x" give "ParkJi (x)". The same empty-Value skipping as
                                // above applies to each of the three slots.
                                contact.Email1DisplayName = item.LastName + item.FirstName + " (" + item.Email[0].Value + ")";
                            }
                            if (item.Email.Count > 1)
                            {
                                if (item.Email[1].Value.Length > 0)
                                {
                                    contact.Email2DisplayName = item.LastName + item.FirstName + " (" + item.Email[1].Value + ")";
                                }
                                if (item.Email.Count > 2)
                                {
                                    if (item.Email[2].Value.Length > 0)
                                    {
                                        contact.Email3DisplayName = item.LastName + item.FirstName + " (" + item.Email[2].Value + ")";
                                    }
                                }
                            }
                        }
                        // This second save runs only on the name-order branch. Otherwise the
                        // contact was saved once.
                        contact.Save();
                    }

                }
                catch (Exception e)
                {
                    // Only the exception message is logged, and the method reports failure to its
                    // caller.
                    DebugPrint(e.Message, SYNC_TYPE.Outlook_Contact);
                    return false;
                }
            }

            SetLastProcessMethodInfo("End: modifyContactItemUsingRC");
            // Reached only when the save phase completed without throwing.
            return true;
        }
    }
}
