/*
 * Converts one Outlook ContactItem into the device phonebook model (PhonebookItem) as part of the
 * partial OutlookContactProvider class. GetPhonebookItem copies the contact group by group:
 * categories become groups, the picture is saved to a file, and then come names, phone numbers
 * with speed-dial shortcuts read from custom user properties, URLs, addresses, messenger, dates,
 * extra personal fields, e-mail, company and memo. The filled item is passed through the profile's
 * ConvertValidTargetItem before it is returned, and any failure in the mapping yields null. The
 * method shares the pb_recordid counter and the Outlook version string with the rest of the class.
 * ExtractFileName is a small path helper that returns the part after the last backslash.
 */
using System;
using System.Linq;

using OutlookApp = Microsoft.Office.Interop.Outlook.Application;
using Microsoft.Office.Interop.Outlook;
using System.Web;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using System.Drawing.Imaging;
using System.Text.RegularExpressions;

namespace Kies.Plugin.SyncProviderLib
{
    public partial class OutlookContactProvider : OutlookProvider
    {
        #region protected methods
        /// <summary>
        /// Builds a new PhonebookItem from the Outlook contact c and returns the result of
        /// _pbProfile.ConvertValidTargetItem on it, or null if any step throws, so callers must be
        /// ready for null. Most source properties are copied only when they are non-null. An empty
        /// string from Outlook is therefore still copied, while a null one leaves the target's
        /// default in place.
        /// </summary>
        protected PhonebookItem GetPhonebookItem(ContactItem c)
        {
            // The Begin and End markers bracket the conversion. When an exception escapes into the
            // outer catch, the End marker is never written, so the last recorded info stays at
            // Begin.
            SetLastProcessMethodInfo("Begin : GetPhonebookItem");

            try
            {
                PhonebookItem pItem = new PhonebookItem();
                // The counter is advanced before any field is read, so every call uses up one
                // record ID even if the conversion later fails and returns null. IDs follow call
                // order: three calls starting at 5 give 5, 6 and 7.
                pItem.RecordID = pb_recordid++;

                // Groups are filled only when the provider supports groups and the contact has a
                // non-empty Categories string, which is split as a comma-separated list.
                if (SupportGroup && !string.IsNullOrEmpty(c.Categories))
                {
                    string[] itemGroup = c.Categories.Split(',');

                    if (itemGroup != null && 0 < itemGroup.Length)
                    {
                        string changelog = string.Format("SupportGroup : '{0}' - grouplist : ", pItem.FirstName + pItem.LastName);
                        foreach (var item in itemGroup)
                        {
                            // Split keeps the space that follows each comma, so "Red, Blue" yields
                            // "Red" and " Blue". Trimming leading spaces turns the second one into
                            // "Blue" before it is looked up. Trailing spaces are kept.
                            string category = item.TrimStart(' ');

                            //category setting error by outlook 2003
                            if (_sOutlookVersion.Equals("11"))
                            {
                                // 2003 has trouble to maintain category related between Interop.Outlook and UI
                                // if category string has duplicted string, it can get right category string.
                                // so categoryname + duplicted number is name ex) "Red0" ,"Red1"
                                if (IsCategoriesForString(category))
                                {
                                    // Under version "11", a category is converted directly from
                                    // its string only when IsCategoriesForString accepts it. A
                                    // rejected name adds no group at all.
                                    PhoneBookGroupItem ConvertedGroup = ConvertTargetGroup2Kies(category);
                                    if (ConvertedGroup != null)
                                    {
                                        pItem.Groups.Add(ConvertedGroup);
                                        changelog +=  "'" + ConvertedGroup.GroupName + "', ";
                                    }
                                }
                            }
                            else
                            {
                                // On other versions the name is first resolved with
                                // GetCetegoryByName and the result is converted. A null conversion
                                // means no matching group, and the category is skipped without
                                // error.
                                PhoneBookGroupItem ConvertedGroup = ConvertTargetGroup2Kies(GetCetegoryByName(category));
                                if (ConvertedGroup != null)
                                {
                                    pItem.Groups.Add(ConvertedGroup);
                                    changelog += "'" + ConvertedGroup.GroupName + "', ";
                                }
                            }
                        }
                        // One log line per contact lists every group that was added, each name
                        // quoted and followed by a comma.
                        DebugPrint(changelog, SYNC_TYPE.Outlook_Contact);
                    }
                }

                #region save picture in device
                DebugPrint("Start [SaveContactPicture]", SYNC_TYPE.Outlook_Contact);
                // Saving the picture depends on SupportLastModificationTime, not on a photo flag.
                // When that flag is false, the item gets no Photo_Type and no ThumbNailPath.
                if (SupportLastModificationTime)
                {
                    string filepath = SaveContactPicture(c);

                    // A null path from SaveContactPicture means no picture file is available, and
                    // the photo fields keep their defaults.
                    if (filepath != null)
                    {
                        pItem.Photo_Type = "IMAGE_PHOTO";
                        pItem.ThumbNailPath = filepath;

                    }
                }
                DebugPrint("End [SaveContactPicture]", SYNC_TYPE.Outlook_Contact);

                /*
                 * ThumbNailPath : filepath which is stored image data of contact picture to temporal path
                 **/
                #endregion

                #region set name data
                /*
                 * FirstName : first name
                 * LastName : last name
                 * MiddleName : middle name
                 * SuffixName : suffix name ?
                 * NamePrefix : title name ?
                 * ReadingFirstName : yumi name ?
                 * NickName : nikname name
                 **/
                if (c.FirstName != null)
                {
                    // Each name part is copied on its own. Yomi first and last names go to
                    // ReadingFirstName and ReadingLastName, Title goes to TitleName and Suffix
                    // goes to SuffixName.
                    pItem.FirstName = c.FirstName;
                }
                DebugPrint("End FirstName", SYNC_TYPE.Outlook_Contact);

                if (c.LastName != null)
                {
                    pItem.LastName = c.LastName;
                }
                if (c.MiddleName != null)
                {
                    pItem.MiddleName = c.MiddleName;
                }
                if (c.Suffix != null)
                {
                    pItem.SuffixName = c.Suffix;
                }
                if (c.Title != null)
                {
                    pItem.TitleName = c.Title;
                }
                if (c.NickName != null)
                {
                    pItem.NickName = c.NickName;
                }
                if (c.YomiFirstName != null)
                {
                    pItem.ReadingFirstName = c.YomiFirstName;
                }
                if (c.YomiLastName != null)
                {
                    pItem.ReadingLastName = c.YomiLastName;
                }
                #endregion

                #region set phone number data
                /*
                 * TelType : "HOME" or "WORK" or "MOBILE" or "FAX" or "FAX_HOME" or "FAX_WORK"
                 * TelValue : phone number value
                 */

                //MobileTelephone
                if (c.MobileTelephoneNumber != null)
                {
                    // Phone numbers are appended to pItem.TelNum in a fixed order: mobile, home,
                    // home 2, business, business 2, other, the three faxes, car, ISDN, company
                    // main, radio, pager, callback, telex and TTY/TDD. That gives at most 17
                    // entries per contact.
                    TelNumbers tn1 = new TelNumbers();
                    tn1.Type = TelNumbers.TEL_TYPE.TEL_MOBILE;
                    tn1.Value = c.MobileTelephoneNumber;
                    pItem.TelNum.Add(tn1);
                }

                //HomeTelephone
                if (c.HomeTelephoneNumber != null)
                {
                    TelNumbers tn2 = new TelNumbers();
                    tn2.Type = TelNumbers.TEL_TYPE.TEL_HOME;
                    tn2.Value = c.HomeTelephoneNumber;
                    pItem.TelNum.Add(tn2);
                }

                //Home2Telephone
                if (c.Home2TelephoneNumber != null)
                {
                    TelNumbers tn3 = new TelNumbers();
                    tn3.Type = TelNumbers.TEL_TYPE.TEL_HOME2;
                    tn3.Value = c.Home2TelephoneNumber;
                    pItem.TelNum.Add(tn3);
                }

                //BusinessTelephone
                if (c.BusinessTelephoneNumber != null)
                {
                    TelNumbers tn4 = new TelNumbers();
                    tn4.Type = TelNumbers.TEL_TYPE.TEL_BUSINESS;
                    tn4.Value = c.BusinessTelephoneNumber;
                    pItem.TelNum.Add(tn4);
                }

                //Business2Telephone
                if (c.Business2TelephoneNumber != null)
                {
                    TelNumbers tn5 = new TelNumbers();
                    tn5.Type = TelNumbers.TEL_TYPE.TEL_BUSINESS2;
                    tn5.Value = c.Business2TelephoneNumber;
                    pItem.TelNum.Add(tn5);
                }

                //OtherTelephone
                if (c.OtherTelephoneNumber != null)
                {
                    TelNumbers tn6 = new TelNumbers();
                    // Outlook's Other number is stored with the custom type rather than a
                    // dedicated other type.
                    tn6.Type = TelNumbers.TEL_TYPE.TEL_CUSTOM;
                    tn6.Value = c.OtherTelephoneNumber;
                    pItem.TelNum.Add(tn6);
                }

                //HomeFax
                if (c.HomeFaxNumber != null)
                {
                    TelNumbers tf1 = new TelNumbers();
                    tf1.Type = TelNumbers.TEL_TYPE.TEL_FAX_HOME;
                    tf1.Value = c.HomeFaxNumber;
                    pItem.TelNum.Add(tf1);
                }

                //BusinessFax
                if (c.BusinessFaxNumber != null)
                {
                    TelNumbers tf2 = new TelNumbers();
                    tf2.Type = TelNumbers.TEL_TYPE.TEL_FAX_WORK;
                    tf2.Value = c.BusinessFaxNumber;
                    pItem.TelNum.Add(tf2);
                }

                //OtherFax
                if (c.OtherFaxNumber != null)
                {
                    TelNumbers tf3 = new TelNumbers();
                    tf3.Type = TelNumbers.TEL_TYPE.TEL_OTHER_FAX;
                    tf3.Value = c.OtherFaxNumber;
                    pItem.TelNum.Add(tf3);
                }

                //CarTel(CAR data is not supported in UI)
                if (c.CarTelephoneNumber != null)
                {
                    TelNumbers tn7 = new TelNumbers();
                    // The car number is stored under TEL_PREF, the only slot that receives it.
                    tn7.Type = TelNumbers.TEL_TYPE.TEL_PREF;
                    tn7.Value = c.CarTelephoneNumber;
                    pItem.TelNum.Add(tn7);
                }

                //ISDN
                if (c.ISDNNumber != null)
                {
                    TelNumbers tn8 = new TelNumbers();
                    tn8.Type = TelNumbers.TEL_TYPE.TEL_ISDN;
                    tn8.Value = c.ISDNNumber;
                    pItem.TelNum.Add(tn8);
                }

                //CompanyMainTelephone(CompanyMain is not used?)
                if (c.CompanyMainTelephoneNumber != null)
                {
                    TelNumbers tn9 = new TelNumbers();
                    tn9.Type = TelNumbers.TEL_TYPE.TEL_COMPANY_MAIN;
                    tn9.Value = c.CompanyMainTelephoneNumber;
                    pItem.TelNum.Add(tn9);
                }

                //RadioTelephone(not supported in UI)
                if (c.RadioTelephoneNumber != null)
                {
                    TelNumbers tr10 = new TelNumbers();
                    tr10.Type = TelNumbers.TEL_TYPE.TEL_RADIO;
                    tr10.Value = c.RadioTelephoneNumber;
                    pItem.TelNum.Add(tr10);
                }

                //Pager
                if (c.PagerNumber != null)
                {
                    TelNumbers tp1 = new TelNumbers();
                    tp1.Type = TelNumbers.TEL_TYPE.TEL_PAGER;
                    tp1.Value = c.PagerNumber;
                    pItem.TelNum.Add(tp1);
                }

                //PrimaryTelephone(not supported in UI)
                if (c.CallbackTelephoneNumber != null)
                {
                    TelNumbers tp2 = new TelNumbers();
                    // The callback number, not Outlook's primary number, is what fills
                    // TEL_PRIMARY.
                    tp2.Type = TelNumbers.TEL_TYPE.TEL_PRIMARY;
                    tp2.Value = c.CallbackTelephoneNumber;
                    pItem.TelNum.Add(tp2);
                }

                //TeleX
                if (c.TelexNumber != null)
                {
                    TelNumbers tt1 = new TelNumbers();
                    tt1.Type = TelNumbers.TEL_TYPE.TEL_TELEXT;
                    tt1.Value = c.TelexNumber;
                    pItem.TelNum.Add(tt1);
                }

                //TTY/TDD(not supported in UI)
                if (c.TTYTDDTelephoneNumber != null)
                {
                    TelNumbers tt2 = new TelNumbers();
                    tt2.Type = TelNumbers.TEL_TYPE.TEL_TEXTPHONE;
                    tt2.Value = c.TTYTDDTelephoneNumber;
                    pItem.TelNum.Add(tt2);
                }

                // Speed-dial shortcuts are looked up for every number collected above, using
                // Outlook custom user properties whose names encode the type and the digits of the
                // number. A failure on one number is logged, and the loop moves on to the next.
                foreach (TelNumbers element in pItem.TelNum)
                {
                    try
                    {
                        // Null or empty values are skipped, since a key built from them would
                        // carry no digits.
                        if (!string.IsNullOrEmpty(element.Value))
                        {
                            //on the device, speed dial is used for mobile numbers only
                            if (element.Type.ToString().Contains("Mobile"))
                            {
                                // Every non-digit is removed by the \D pattern. For example, "+1
                                // (555) 010-2000" becomes "15550102000", and the key
                                // "shortcut/Mobile/15550102000" has 27 characters, under the 30
                                // limit.
                                string speeddial = "shortcut/Mobile/" + Regex.Replace(element.Value.ToString(), @"\D", "");
                                // Keys longer than 30 characters are truncated, so long numbers
                                // are matched by their leading digits only. With
                                // "shortcut/MobilePrivate/" (23 characters), only the first 7
                                // digits of the example survive: "shortcut/MobilePrivate/1555010".
                                if (speeddial.Length > 30)
                                    speeddial = speeddial.Substring(0, 30);
                                // Find is called with true to search custom fields. The found
                                // Value goes through Convert.ToInt32, and a value that is not a
                                // valid integer throws into the per-number catch, leaving
                                // TelShortCut unchanged.
                                if (c.UserProperties.Find(speeddial, true) != null)
                                    element.TelShortCut = Convert.ToInt32(c.UserProperties.Find(speeddial, true).Value);

                                speeddial = "shortcut/MobilePrivate/" + Regex.Replace(element.Value.ToString(), @"\D", "");
                                if (speeddial.Length > 30)
                                    speeddial = speeddial.Substring(0, 30);
                                if (c.UserProperties.Find(speeddial, true) != null)
                                    element.TelShortCut = Convert.ToInt32(c.UserProperties.Find(speeddial, true).Value);

                                speeddial = "shortcut/MobileBusiness/" + Regex.Replace(element.Value.ToString(), @"\D", "");
                                if (speeddial.Length > 30)
                                    speeddial = speeddial.Substring(0, 30);
                                if (c.UserProperties.Find(speeddial, true) != null)
                                    element.TelShortCut = Convert.ToInt32(c.UserProperties.Find(speeddial, true).Value);
                            }
                            else
                            {
                                // Other types use the type's string form as the middle segment of
                                // the key, followed by the digits. The key is cut to 30 characters
                                // in the same way.
                                string speeddial = "shortcut/" + element.Type.ToString() + "/" + Regex.Replace(element.Value.ToString(), @"\D", "");
                                if (speeddial.Length > 30)
                                    speeddial = speeddial.Substring(0, 30);
                                if (c.UserProperties.Find(speeddial, true) != null)
                                    element.TelShortCut = Convert.ToInt32(c.UserProperties.Find(speeddial, true).Value);
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Logging the exception here keeps one bad shortcut property from
                        // discarding the whole contact, which is what the outer catch would do.
                        DebugPrint(ex.ToString(), SYNC_TYPE.Outlook_Contact);
                    }
                }
                #endregion

                #region set URL data
                /*
                 * URLType : "HOME" or "WORK"
                 * URLValue : url string
                 */
                if (c.PersonalHomePage != null)
                {
                    // The personal home page becomes a home URL and the business home page a work
                    // URL, so at most two URLs are produced.
                    NormalData url1 = new NormalData();
                    url1.Type = NormalData.TYPE.TYPE_HOME;
                    url1.Value = c.PersonalHomePage;
                    pItem.Url.Add(url1);
                }

                if (c.BusinessHomePage != null)
                {
                    NormalData url2 = new NormalData();
                    url2.Type = NormalData.TYPE.TYPE_WORK;
                    url2.Value = c.BusinessHomePage;
                    pItem.Url.Add(url2);
                }
                #endregion 

                #region set Manager data
                /*
                 * Manager : manager name
                 */
                if (c.ManagerName != null)
                {
                    pItem.Manager = c.ManagerName;
                }
                #endregion

                #region set Address Data
                /*
                 * DomesticType : "DOMESTIC" or "INTERNATIONAL"
                 * Addresstype : "HOME" or "WORK" or "OTHER"
                 * AddrLocality : city
                 * AddrCountry : country
                 * AddrPobox : Post Office Box
                 * AddrPostalCode ; zip code
                 * AddrRegion : region
                 * AddrStreet : street
                 */
                if (c.BusinessAddress != null)
                {
                    // An address entry is created only when the combined address string is
                    // non-null, and its parts are then copied one by one when non-null. Every
                    // address is marked DOMESTIC, and the list order is work, home, other.
                    Addresses ad2 = new Addresses();
                    ad2.DomesticType = Addresses.DOMESTIC_TYPE.DOMESTIC;
                    ad2.Type = NormalData.TYPE.TYPE_WORK;
                    if (c.BusinessAddressCity != null)
                        ad2.AddrLocality = c.BusinessAddressCity;
                    if (c.BusinessAddressCountry != null)
                        ad2.AddrCountry = c.BusinessAddressCountry;
                    if (c.BusinessAddressPostOfficeBox != null)
                        ad2.AddrPobox = c.BusinessAddressPostOfficeBox;
                    if (c.BusinessAddressPostalCode != null)
                        ad2.AddrPostalCode = c.BusinessAddressPostalCode;
                    if (c.BusinessAddressState != null)
                        ad2.AddrRegion = c.BusinessAddressState;
                    if (c.BusinessAddressStreet != null)
                        ad2.AddrStreet = c.BusinessAddressStreet;

                    pItem.Address.Add(ad2);
                }

                if (c.HomeAddress != null)
                {
                    Addresses ad1 = new Addresses();
                    ad1.DomesticType = Addresses.DOMESTIC_TYPE.DOMESTIC;
                    ad1.Type = NormalData.TYPE.TYPE_HOME;
                    if (c.HomeAddressCity != null)
                        ad1.AddrLocality = c.HomeAddressCity;
                    if (c.HomeAddressCountry != null)
                        ad1.AddrCountry = c.HomeAddressCountry;
                    if (c.HomeAddressPostOfficeBox != null)
                        ad1.AddrPobox = c.HomeAddressPostOfficeBox;
                    if (c.HomeAddressPostalCode != null)
                        ad1.AddrPostalCode = c.HomeAddressPostalCode;
                    if (c.HomeAddressState != null)
                        ad1.AddrRegion = c.HomeAddressState;
                    if (c.HomeAddressStreet != null)
                        ad1.AddrStreet = c.HomeAddressStreet;

                    pItem.Address.Add(ad1);
                }

                if (c.OtherAddress != null)
                {
                    Addresses ad3 = new Addresses();
                    ad3.DomesticType = Addresses.DOMESTIC_TYPE.DOMESTIC;
                    ad3.Type = NormalData.TYPE.TYPE_OTHER;
                    if (c.OtherAddressCity != null)
                        ad3.AddrLocality = c.OtherAddressCity;
                    if (c.OtherAddressCountry != null)
                        ad3.AddrCountry = c.OtherAddressCountry;
                    if (c.OtherAddressPostOfficeBox != null)
                        ad3.AddrPobox = c.OtherAddressPostOfficeBox;
                    if (c.OtherAddressPostalCode != null)
                        ad3.AddrPostalCode = c.OtherAddressPostalCode;
                    if (c.OtherAddressState != null)
                        ad3.AddrRegion = c.OtherAddressState;
                    if (c.OtherAddressStreet != null)
                        ad3.AddrStreet = c.OtherAddressStreet;

                    pItem.Address.Add(ad3);
                }
                #endregion

                #region set messenger address data
                /*
                 * Messenger : instant messenging string
                 */
                if (c.IMAddress != null)
                {
                    // Outlook's single IM address becomes one custom messenger entry. Its label
                    // wraps the localized resource text MNU_Etc in "custom(...)".
                    NormalData im = new NormalData();
                    im.Type = NormalData.TYPE.TYPE_CUSTOM;
                    im.TypeString = "custom(" + Kies.Locale.Resources.Res.MNU_Etc + ")";
                    im.Value = c.IMAddress;
                    pItem.Messenger.Add(im);
                }
                #endregion

                #region set birthday/anniversary data
                /*
                 * Birthday : birthday date
                 * Anniversary : anniversary date
                 */
                if (c.Anniversary.Year < 4501)
                {
                    // Outlook reports an unset date as 1 January 4501, so any year below 4501 is
                    // treated as a real date and copied with type 0x00. The unset value leaves the
                    // device field untouched.
                    pItem.Anniversary = c.Anniversary;
                    pItem.AnniversaryType = 0x00;
                }
                if (c.Birthday.Year < 4501)
                {
                    // The same 4501 check decides whether the birthday is copied.
                    pItem.Birthday = c.Birthday;
                    pItem.BirthdayType = 0x00;
                }
                #endregion

                #region set ETC data(Spouse/Assistant/
                /*
                 * Spouse : spouse name
                 * AssistantName : Assistant name
                 * AsisstantNumber : Assistant phone number?
                 * OfficeLocation : office location
                 * CustomerID : customer id
                 * Account : account
                 * Children : children name
                 */
                if (c.Spouse != null)
                {
                    // The extra personal fields are copied one to one when non-null.
                    // AsisstantNumber receives the assistant's telephone number as a plain string,
                    // not as a TelNum entry.
                    pItem.Spouse = c.Spouse;
                }
                if (c.AssistantName != null)
                {
                    pItem.AssistantName = c.AssistantName;
                }
                if (c.AssistantTelephoneNumber != null)
                {
                    pItem.AsisstantNumber = c.AssistantTelephoneNumber;
                }
                if (c.OfficeLocation != null)
                {
                    pItem.OfficeLocation = c.OfficeLocation;
                }
                if (c.CustomerID != null)
                {
                    pItem.CustomerID = c.CustomerID;
                }
                if (c.Account != null)
                {
                    pItem.Account = c.Account;
                }
                if (c.Children != null)
                {
                    pItem.Children = c.Children;
                }
                #endregion

                #region set email data
                /*
                 * Email : email string
                 */
                if (c.Email1Address != null)
                {
                    // All three e-mail slots are stored with TYPE_HOME, in Email1, Email2, Email3
                    // order, so only their position separates them in the list.
                    NormalData em = new NormalData();
                    em.Value = c.Email1Address;
                    em.Type = NormalData.TYPE.TYPE_HOME;
                    pItem.Email.Add(em);
                }

                if (c.Email2Address != null)
                {
                    NormalData em = new NormalData();
                    em.Value = c.Email2Address;
                    em.Type = NormalData.TYPE.TYPE_HOME;
                    pItem.Email.Add(em);
                }

                if (c.Email3Address != null)
                {
                    NormalData em = new NormalData();
                    em.Value = c.Email3Address;
                    em.Type = NormalData.TYPE.TYPE_HOME;
                    pItem.Email.Add(em);
                }
                #endregion

                #region set GovermentId Data
                /*
                 * GovermentID : id string
                 */
                if (c.GovernmentIDNumber != null)
                {
                    pItem.GovermentID = c.GovernmentIDNumber;
                }
                #endregion

                #region set hobby data
                /*
                 * hobby : hobby data
                 */
                if (c.Hobby != null)
                {
                    pItem.Hobby = c.Hobby;
                }
                #endregion

                #region set Company data
                /*
                 * CompanyName : company name
                 * CompanyJobTitle : job title name
                 * CompanyDepartment : department name
                 */
                if (c.Title != null)
                {
                    pItem.TitleName = c.Title;
                }

                if (c.Suffix != null)
                {
                    pItem.SuffixName = c.Suffix;
                }

                if (c.CompanyName != null || c.JobTitle != null || c.Department != null)
                {
                    // One organization entry is added when any of company, job title or department
                    // is non-null. The other fields are copied as they are, so a contact with only
                    // a job title gets an organization with null Name and Department. The type is
                    // always work.
                    Organization org = new Organization();
                    org.Name = c.CompanyName;
                    org.Type = CommonTypeElement.TYPE.TYPE_WORK;
                    org.Position = c.JobTitle;
                    org.Department = c.Department;

                    pItem.CompanyList.Add(org);
                }
                #endregion

				#region set Memo data
				/*
                 * Memo : memo name
                 */
                string memo = null;
                // Reading Body is wrapped so that any exception from it is swallowed. In that case
                // memo stays null, and the contact converts without a memo instead of failing as a
                // whole.
                try
                {
                    memo = c.Body;
                }
                catch
                {
                }

                if (memo != null)
                {
                    pItem.Memo = memo;
                }
                #endregion

				#region set LastModificationTime
                // LastModificationTime is copied without a check, so it is set on every converted
                // item.
                pItem.LastModificationTime = c.LastModificationTime;
                #endregion

				// The filled item goes through the profile's ConvertValidTargetItem, and its
				// result replaces pItem. That result, not the raw mapping, is what the method
				// returns.
				pItem = _pbProfile.ConvertValidTargetItem(pItem);

                SetLastProcessMethodInfo("End : GetPhonebookItem");
                return pItem;
            }
            catch (System.Exception ex)
            {
                // Any exception not handled inside, for example from reading a contact property,
                // is logged with its full text and turned into a null return.
                DebugPrint(string.Format("Exception in GetPhonebookItem : {0}", ex.ToString()), SYNC_TYPE.Outlook_Contact);
                return null;
            }
        }

        /// <summary>
        /// Returns the part of filePath after the last backslash, so "C:\temp\p1.jpg" gives
        /// "p1.jpg". With no backslash, LastIndexOf returns -1, so Substring(0) returns the whole
        /// string. A trailing backslash gives an empty string, and a null path throws.
        /// </summary>
        protected string ExtractFileName(string filePath)
        {
            int divIdx = 0;
            divIdx = filePath.LastIndexOf("\\");
            string fileName = filePath.Substring(divIdx + 1);

            return fileName;
        }
        #endregion
    }
}
