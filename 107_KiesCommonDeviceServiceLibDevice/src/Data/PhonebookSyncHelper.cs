/*
 * Flattens a PhonebookItem into a string dictionary keyed by Outlook-style field names, compares
 * two such dictionaries to find changed fields, and works out which fields one item can copy into
 * another without conflict. The static _SyncType is shared state that GetDataDictionary reads to
 * format messenger and group values, so it must be set before converting items. GetDataDictionary
 * relies on private extension helpers that pick phone numbers by type and position, addresses by
 * type, and homepages by type. GetDataDiff and GetMergeItemSource2Target then apply field-specific
 * equality: phone numbers ignore spaces and some punctuation, lists compare as unordered sets, and
 * other text ignores line breaks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    public static class PhonebookSyncHelper
    {
        /// <summary>
        /// Shared by every caller in the process; GetDataDictionary reads it for the IMAddress and
        /// Group fields.
        /// </summary>
        public static SYNC_TYPES _SyncType;

        /// <summary>
        /// Adds exactly one "IMAddress" entry, so calling this on a dictionary that already has
        /// that key makes Dictionary.Add throw. For Google or Yahoo, two entries of types X and Y
        /// with values a and b become "X : a, Y : b"; for any other sync type only the first
        /// entry's value is kept, and the rest are dropped.
        /// </summary>
        public static void AddMessengerToDictionary(PhonebookItem item, ref Dictionary<string, string> data)
        {
            // For Google dropped each messenger(formatted "Type : Value")
            if (_SyncType == SYNC_TYPES.Google || _SyncType == SYNC_TYPES.Yahoo)
            {
                if (item.Messenger.Count > 0)
                {
                    System.Text.StringBuilder IMAddite = new System.Text.StringBuilder();
                    foreach (NormalData normalData in item.Messenger)
                    {
                        IMAddite.Append(normalData.Type.ToString()
                            + " : " + normalData.Value + ", ");
                    }

                    string stringIM = IMAddite.ToString();
                    // Drops the trailing ", " left by the last appended entry; Count > 0
                    // guarantees at least those two characters exist.
                    stringIM = stringIM.Remove(stringIM.Length - 2);
                    data.Add("IMAddress", stringIM);
                    return;
                }
                else if (item.Messenger.Count == 0)
                {
                    data.Add("IMAddress", "");
                    return;
                }

            }
            else
            {
                // For Outlook_Contacts first messenger item formatted "Value"
                data.Add("IMAddress", item.Messenger.Count > 0 ? item.Messenger[0].Value : string.Empty);
            }
        }

        /// <summary>
        /// Converts PhonebookItem to Dictionary
        /// </summary>
        /// <returns>Dictionary as (KEY, VALUE)</returns>
        public static Dictionary<string, string> GetDataDictionary(this PhonebookItem item)
        {
            // Each fixed key is added once with Add, which throws on duplicates; only the shortcut
            // keys below are guarded with ContainsKey.
            Dictionary<string, string> data = new Dictionary<string, string>();

            // Only the five name fields pass through NormalizeString; the remaining text fields
            // are copied unchanged.
            data.Add("FirstName", PhonebookItemHelper.NormalizeString(item.FirstName));
            data.Add("LastName", PhonebookItemHelper.NormalizeString(item.LastName));
            data.Add("MiddleName", PhonebookItemHelper.NormalizeString(item.MiddleName));
            data.Add("ReadingFirstName", PhonebookItemHelper.NormalizeString(item.ReadingFirstName));
            data.Add("ReadingLastName", PhonebookItemHelper.NormalizeString(item.ReadingLastName));
            data.Add("Suffix", item.SuffixName);
            data.Add("Title", item.TitleName);
            data.Add("NickName", item.NickName);
            data.Add("JobTitle", item.JobTitle);
            data.Add("Department", item.Department);
            data.Add("CompanyName", item.CompanyName);
            data.Add("Memo", item.Memo);
            data.Add("ManagerName", item.Manager);
            data.Add("GovernmentIDNumber", item.GovermentID);
            data.Add("CustomerID", item.CustomerID);
            data.Add("OfficeLocation", item.OfficeLocation);
            data.Add("Hobby", item.Hobby);
            data.Add("Spouse", item.Spouse);
            data.Add("Account", item.Account);
            data.Add("AssistantName", item.AssistantName);

            // messenger, mobile phone number, home phone number
            AddMessengerToDictionary(item, ref data);
            // Mobile and home numbers come from the first entry of a matching type in list order,
            // and are normalized by PhonebookItemHelper.
            data.Add("MobileTelephoneNumber", item.GetMobilePhoneNumber());
            data.Add("HomeTelephoneNumber", item.GetHomePhoneNumber());

            // home2 & office2 phone number (at least two home & office phone number required)
            data.Add("Home2TelephoneNumber", item.GetPhoneNumberForHome2AndOffice2(TelNumbers.TEL_TYPE.Landline2));
            // This uses the first LandlineBusiness entry, while Business2 below uses the second
            // LandlineBusiness entry, so one list can fill both keys.
            data.Add("BusinessTelephoneNumber", item.GetPhoneNumber(TelNumbers.TEL_TYPE.LandlineBusiness));
            data.Add("Business2TelephoneNumber", item.GetPhoneNumberForHome2AndOffice2(TelNumbers.TEL_TYPE.LandlineBusiness2));

            // others phone numbers
            data.Add("HomeFaxNumber", item.GetPhoneNumber(TelNumbers.TEL_TYPE.FaxPrivate));
            data.Add("BusinessFaxNumber", item.GetPhoneNumber(TelNumbers.TEL_TYPE.FaxBusiness));
            data.Add("OtherFaxNumber", item.GetPhoneNumber(TelNumbers.TEL_TYPE.Fax));
            data.Add("CarTelephoneNumber", item.GetPhoneNumber(TelNumbers.TEL_TYPE.CarPhone));
            data.Add("ISDNNumber", item.GetPhoneNumber(TelNumbers.TEL_TYPE.ISDN));
            data.Add("RadioTelephoneNumber", item.GetPhoneNumber(TelNumbers.TEL_TYPE.Radio));
            data.Add("PagerNumber", item.GetPhoneNumber(TelNumbers.TEL_TYPE.Pager));
            data.Add("CallbackTelephoneNumber", item.GetPhoneNumber(TelNumbers.TEL_TYPE.Callback));
            data.Add("TelexNumber", item.GetPhoneNumber(TelNumbers.TEL_TYPE.Telex));
            data.Add("TTYTDDTelephoneNumber", item.GetPhoneNumber(TelNumbers.TEL_TYPE.TTYTDD));
            data.Add("CompanyMainTelephoneNumber", item.GetPhoneNumber(TelNumbers.TEL_TYPE.Company));
            data.Add("OtherTelephoneNumber", item.GetPhoneNumber(TelNumbers.TEL_TYPE.Etc));

            // Adds one key per non-empty number, built from its type name and only its digits. For
            // example, type Mobile with value "(02) 123-4567" gives "shortcut/Mobile/021234567".
            // The value is the shortcut as text, or empty when TelShortCut is -1. When two numbers
            // share a type and digits, the first one wins. Any exception is traced, and that
            // number is skipped.
            foreach (TelNumbers number in item.TelNum)
            {
                if (!string.IsNullOrEmpty(number.Value))
                {
                    try
                    {
                        string key = string.Format("shortcut/{0}/{1}", number.Type.ToString(),
                            System.Text.RegularExpressions.Regex.Replace(number.Value, @"\D", string.Empty));
                        if (!data.ContainsKey(key))
                        {
                            if (number.TelShortCut != -1)
                            {
                                data.Add(key, number.TelShortCut.ToString());
                            }
                            else
                            {
                                data.Add(key, string.Empty);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.Write(ex.Message);
                    }
                }
            }
            
            // emails
            data.Add("Email1Address", item.Email.Count > 0 ? item.Email[0].Value : string.Empty);
            data.Add("Email2Address", item.Email.Count > 1 ? item.Email[1].Value : string.Empty);
            data.Add("Email3Address", item.Email.Count > 2 ? item.Email[2].Value : string.Empty);

            // addresses
            Addresses privateAddress = item.GetAddressesInfo(CommonTypeElement.TYPE.Private);
            data.Add("HomeAddress", privateAddress.AddrExt);
            data.Add("HomeAddressCity", privateAddress.AddrLocality);
            data.Add("HomeAddressCountry", privateAddress.AddrCountry);
            data.Add("HomeAddressPostalCode", privateAddress.AddrPostalCode);
            data.Add("HomeAddressPostOfficeBox", privateAddress.AddrPobox);
            data.Add("HomeAddressState", privateAddress.AddrRegion);
            data.Add("HomeAddressStreet", privateAddress.AddrStreet);

            Addresses officeAddress = item.GetAddressesInfo(CommonTypeElement.TYPE.Office);
            data.Add("BusinessAddress", officeAddress.AddrExt);
            data.Add("BusinessAddressCity", officeAddress.AddrLocality);
            data.Add("BusinessAddressCountry", officeAddress.AddrCountry);
            data.Add("BusinessAddressPostalCode", officeAddress.AddrPostalCode);
            data.Add("BusinessAddressPostOfficeBox", officeAddress.AddrPobox);
            data.Add("BusinessAddressState", officeAddress.AddrRegion);
            data.Add("BusinessAddressStreet", officeAddress.AddrStreet);

            Addresses othersAddress = item.GetAddressesInfo(CommonTypeElement.TYPE.Other);
            data.Add("OtherAddress", othersAddress.AddrExt);
            data.Add("OtherAddressCity", othersAddress.AddrLocality);
            data.Add("OtherAddressCountry", othersAddress.AddrCountry);
            data.Add("OtherAddressPostalCode", othersAddress.AddrPostalCode);
            data.Add("OtherAddressPostOfficeBox", othersAddress.AddrPobox);
            data.Add("OtherAddressState", othersAddress.AddrRegion);
            data.Add("OtherAddressStreet", othersAddress.AddrStreet);

            // webpage
            string personalHomePage = string.Empty;
            string businessHomePage = string.Empty;
            // Both strings start empty so GetHomepageUriInfo can fill whichever slot is still
            // free.
            item.GetHomepageUriInfo(ref personalHomePage, ref businessHomePage);

            data.Add("PersonalHomePage", personalHomePage);
            data.Add("BusinessHomePage", businessHomePage);

            // anniversary
            if (item.Anniversary > DateTime.MinValue && item.Anniversary < DateTime.MaxValue)
            {
                data.Add("Anniversary", item.Anniversary.ToShortDateString());
            }

            // birthday
            if (item.Birthday > DateTime.MinValue && item.Birthday < DateTime.MaxValue)
            {
                data.Add("Birthday", item.Birthday.ToShortDateString());
            }

            // Group
            if (item.Groups.Count > 0)
            {
                System.Text.StringBuilder GroupStrings = new System.Text.StringBuilder();
                foreach (PhoneBookGroupItem group in item.Groups)
                {
                    // replace ; & , => blank(Outlook) signs
                    if (_SyncType == SYNC_TYPES.Outlook_Contact)
                    {
                        // This writes the cleaned name back onto the group object itself, so the
                        // source item is changed. For example, "A;B" becomes "A B" in both the
                        // output and the item.
                        group.GroupName = new System.Text.RegularExpressions.Regex("[;,]").Replace(group.GroupName, " ");
                    }
                    GroupStrings.Append(group.GroupName + ",");
                }

                string stringGroup = GroupStrings.ToString();
                stringGroup = stringGroup.Remove(stringGroup.Length - 1); // remove last ","
                data.Add("Group", stringGroup);
            }
            else if (item.Groups.Count == 0)
            {
                data.Add("Group", "");
            }

            // Relation
            if (item.RelationList.Count > 0)
            {
                System.Text.StringBuilder RelationStrings = new System.Text.StringBuilder();
                foreach (NormalData relation in item.RelationList)
                {
                    RelationStrings.Append(relation.Value + ",");
                }

                string stringRelation = RelationStrings.ToString();
                stringRelation = stringRelation.Remove(stringRelation.Length - 1); // remove last ","
                data.Add("Relation", stringRelation);
            }
            else if (item.RelationList.Count == 0)
            {
                data.Add("Relation", "");
            }
            return data;
        }

        /// <summary>
        /// Fills at most two slots from non-empty URLs. Office prefers the business slot; Private,
        /// Other and Default prefer the personal slot; each falls back to the other slot if its own
        /// is taken. For [Office a, Private b, Private c], business is a, personal is b, and c is
        /// dropped. Values passed in that are already non-empty are kept.
        /// </summary>
        private static void GetHomepageUriInfo(this PhonebookItem item, ref string sPersonal, ref string sBusiness)
        {
            foreach (NormalData url in item.Url)
            {
                if (!string.IsNullOrEmpty(url.Value))
                {
                    switch (url.Type)
                    {
                        case CommonTypeElement.TYPE.Private:
                            {
                                if (string.IsNullOrEmpty(sPersonal))
                                {
                                    sPersonal = url.Value;
                                }
                                else if (string.IsNullOrEmpty(sBusiness))
                                {
                                    sBusiness = url.Value;
                                }

                            }
                            break;

                        case CommonTypeElement.TYPE.Office:
                            {
                                if (string.IsNullOrEmpty(sBusiness))
                                {
                                    sBusiness = url.Value;
                                }
                                else if (string.IsNullOrEmpty(sPersonal))
                                {
                                    sPersonal = url.Value;
                                }

                            }
                            break;

                        case CommonTypeElement.TYPE.Other:
                            {
                                if (string.IsNullOrEmpty(sPersonal))
                                {
                                    sPersonal = url.Value;
                                }
                                else if (string.IsNullOrEmpty(sBusiness))
                                {
                                    sBusiness = url.Value;
                                }

                            }
                            break;

                        case CommonTypeElement.TYPE.Default:
                            {
                                if (string.IsNullOrEmpty(sPersonal))
                                {
                                    sPersonal = url.Value;
                                }
                                else if (string.IsNullOrEmpty(sBusiness))
                                {
                                    sBusiness = url.Value;
                                }
                            }
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first Mobile or MobilePrivate number in list order, or empty when none
        /// exists.
        /// </summary>
        private static string GetMobilePhoneNumber(this PhonebookItem item)
        {
            foreach (TelNumbers number in item.TelNum)
            {
                if (number.Type == TelNumbers.TEL_TYPE.Mobile ||
                    number.Type == TelNumbers.TEL_TYPE.MobilePrivate)
                {
                    return PhonebookItemHelper.NormalizePhoneNumber(number.Value);
                }
            }

            return string.Empty;
        }

        private static string GetHomePhoneNumber(this PhonebookItem item)
        {
            foreach (TelNumbers number in item.TelNum)
            {
                if (number.Type == TelNumbers.TEL_TYPE.Landline ||
                    number.Type == TelNumbers.TEL_TYPE.LandlinePrivate)
                {
                    return PhonebookItemHelper.NormalizePhoneNumber(number.Value);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Never returns null: with no address of the requested type, it returns a freshly
        /// constructed Addresses.
        /// </summary>
        public static Addresses GetAddressesInfo(this PhonebookItem item, CommonTypeElement.TYPE type)
        {
            foreach (Addresses address in item.Address)
            {
                if (address.Type == type)
                {
                    return address;
                }
            }

            return new Addresses();
        }

        /// <summary>
        /// Returns the second matching number: Landline or LandlinePrivate for Landline2, and
        /// LandlineBusiness for LandlineBusiness2. The Count &gt;= 2 guard counts all numbers, not
        /// only matching ones. For [Landline a, Mobile m, LandlinePrivate b], Landline2 gives the
        /// normalized b. Any other type returns empty.
        /// </summary>
        private static string GetPhoneNumberForHome2AndOffice2(this PhonebookItem item, TelNumbers.TEL_TYPE telType)
        {
            switch (telType)
            {
                case TelNumbers.TEL_TYPE.Landline2:
                case TelNumbers.TEL_TYPE.LandlineBusiness2:
                    {
                        bool isFirstGot = false;
                        if (telType == TelNumbers.TEL_TYPE.Landline2 && item.TelNum.Count >= 2)
                        {
                            foreach (TelNumbers number in item.TelNum)
                            {
                                if (number.Type == TelNumbers.TEL_TYPE.Landline ||
                                        number.Type == TelNumbers.TEL_TYPE.LandlinePrivate)
                                {
                                    if (isFirstGot)
                                    {
                                        return PhonebookItemHelper.NormalizePhoneNumber(number.Value);
                                    }

                                    isFirstGot = true;
                                }
                            }
                        }
                        if (telType == TelNumbers.TEL_TYPE.LandlineBusiness2 && item.TelNum.Count >= 2)
                        {
                            foreach (TelNumbers number in item.TelNum)
                            {
                                if (number.Type == TelNumbers.TEL_TYPE.LandlineBusiness)
                                {
                                    if (isFirstGot)
                                    {
                                        return PhonebookItemHelper.NormalizePhoneNumber(number.Value);
                                    }

                                    isFirstGot = true;
                                }
                            }
                        }

                        return string.Empty;
                    }

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Matches the type exactly and returns the first such number normalized, or empty.
        /// </summary>
        private static string GetPhoneNumber(this PhonebookItem item, TelNumbers.TEL_TYPE telType)
        {
            foreach (TelNumbers number in item.TelNum)
            {
                if (number.Type == telType)
                {
                    return PhonebookItemHelper.NormalizePhoneNumber(number.Value);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Pairs the entries of oldData and newData by key. A key missing on one side counts as an
        /// empty value there.
        /// </summary>
        public static Dictionary<string, string> GetDataDiff(Dictionary<string, string> oldData, Dictionary<string, string> newData)
        {
            // Keys come from newData; a key missing in oldData leaves value_old null, which is
            // normalized to empty below. The result maps each changed key to its new value.
            Dictionary<string, string> diffData = new Dictionary<string, string>();
            Dictionary<string, string>.Enumerator enumerator_data = newData.GetEnumerator();
            while (enumerator_data.MoveNext())
            {
                string value_old;
                oldData.TryGetValue(enumerator_data.Current.Key, out value_old);

                string key_new = string.IsNullOrEmpty(enumerator_data.Current.Key) ? string.Empty : enumerator_data.Current.Key;
                string value_new = string.IsNullOrEmpty(enumerator_data.Current.Value) ? string.Empty : enumerator_data.Current.Value;
                string value = string.IsNullOrEmpty(value_old) ? string.Empty : value_old;

                // A pair where both sides are empty or null is never a difference.
                if (!string.IsNullOrEmpty(value) || !string.IsNullOrEmpty(value_new))
                {
                    // Phone-like keys compare after removing spaces and the characters "(", "*",
                    // ")" and "-". For example, "(02) 123-4567" and "021234567" count as equal.
                    if (key_new.Contains("TelephoneNumber") || key_new.Contains("FaxNumber") || key_new.Contains("ISDNNumber"))
                    {
                        if (IsEqualWithSpecial(value_new.Replace(" ", null),
                            value.Replace(" ", null)) == false && !(string.IsNullOrEmpty(value_new) && string.IsNullOrEmpty(value)))
                        {
                                diffData.Add(key_new, value_new);
                        }
                    }
                    else if (key_new.Contains("Group") || key_new.Contains("IMAddress") || key_new.Contains("Relation"))
                    {
                        if (IsGroupSame(value_new, value) == false)
                        {
                            diffData.Add(key_new, value_new);
                        }
                    }
                    else if (key_new.Contains("PersonalHomePage") || key_new.Contains("BusinessHomePage"))
                    {
                        string sValue = string.Empty;
                        // Targeted PhonebookItem element
                        string sValuePersonal = string.Empty;
                        string sValueBusiness = string.Empty;

                        string sValuePersonal_Old = string.Empty;
                        string sValueBusiness_Old = string.Empty;
                        
                        if (newData.ContainsKey("PersonalHomePage"))
                        {
                            sValuePersonal = newData["PersonalHomePage"];
                        }
                        if (newData.ContainsKey("BusinessHomePage"))
                        {
                            sValueBusiness = newData["BusinessHomePage"];
                        }
                        if (oldData.ContainsKey("PersonalHomePage"))
                        {
                            sValuePersonal_Old = oldData["PersonalHomePage"];
                        }
                        if (oldData.ContainsKey("BusinessHomePage"))
                        {
                            sValueBusiness_Old = oldData["BusinessHomePage"];
                        }

                        if (key_new.Contains("PersonalHomePage"))
                        {
                            sValue = value_new + sValueBusiness; // PersonalValue + BusinessValue
                        }
                        else
                        {
                            sValue = sValuePersonal + value_new; // PersonalValue + BusinessValue
                        }

                        string sInvertValue = sValueBusiness_Old + sValuePersonal_Old;  // BusinessValue + PersonalValue
                        string sInvertValue2 = sValuePersonal_Old + sValueBusiness_Old; // PersonalValue + BusinessValue

                        if (!sValue.Equals(sInvertValue) && !sValue.Equals(sInvertValue2))
                        {
                            diffData.Add(key_new, value_new);
                        }
                    }
                    else
                    {
                        // enter(0x0d on outlook) strings must be removed...because of the Outlook's behavior during saving
                        if(System.Text.RegularExpressions.Regex.Replace(value_new, @"\r|\n|\t", "") !=
                            System.Text.RegularExpressions.Regex.Replace(value, @"\r|\n|\t", ""))
                        {
                            if (!string.IsNullOrEmpty(value_new) || !string.IsNullOrEmpty(value))
                            {
                                diffData.Add(key_new, value_new);
                            }
                        }                     
                    }
                }
            }

            // A key present only in oldData, with a non-empty value, is reported with an empty
            // value, meaning the field was cleared.
            foreach (KeyValuePair<string, string> oldItem in oldData)
            {
                if (!newData.ContainsKey(oldItem.Key) && !string.IsNullOrEmpty(oldItem.Value))
                {
                    diffData.Add(oldItem.Key, string.Empty);
                }
            }

            return diffData;
        }

        /// <summary>
        /// Checks set equality in both directions, case-sensitively; order and repeated entries are
        /// ignored, and empty entries are dropped by MakeListFromString.
        /// </summary>
        private static bool IsGroupSame(string CurrValue, string OldValue)
        {
            List<string> gCurrList = MakeListFromString(CurrValue);
            List<string> gOldList = MakeListFromString(OldValue);

            foreach (string oldElement in gCurrList)
            {
                if (!gOldList.Contains(oldElement))
                {
                    return false;
                }
            }

            foreach (string curElement in gOldList)
            {
                if (!gCurrList.Contains(curElement))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only the exact ", " separator is tightened before splitting, so "A, B" gives [A, B], but
        /// "A ,B" gives ["A ", "B"].
        /// </summary>
        private static List<string> MakeListFromString(string CurrValue)
        {
            string[] arrStr = CurrValue.Replace(", ", ",").Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            List<string> gList = new List<string>();
            foreach (string element in arrStr)
            {
                gList.Add(element);
            }
            return gList;
        }

        private static bool IsEqualWithSpecial(string sSource, string sTarget)
        {
            // The character class removes "(", "*", ")" and "-" from both strings before they are
            // compared exactly.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[(*)-]");
            string value = regex.Replace(sSource, string.Empty);
            string value_target = regex.Replace(sTarget, string.Empty);
            return value == value_target;
        }

        /// <summary>
        /// Also pairs the entries by key; a key missing in the target counts as empty. It returns
        /// the fields that are empty in the target and filled in the source. It returns null as
        /// soon as a field is filled on both sides with a real conflict, meaning the items cannot
        /// be merged.
        /// </summary>
        public static Dictionary<string, string> GetMergeItemSource2Target(Dictionary<string, string> dataSource, Dictionary<string, string> dataTarget)
        {
            // Iterates dataSource and skips its empty values. When the target is missing or empty,
            // the source value is collected. When both are filled, they are compared with "\r"
            // removed; a mismatch is tolerated only for Group, IMAddress or Relation values that
            // are set-equal. Any other mismatch returns null, discarding what was collected. For
            // example, source {Memo "hi", NickName "Bo"} against target {Memo "hi\r"} returns
            // {NickName "Bo"}.
            Dictionary<string, string> dataNeededAdd = new Dictionary<string, string>();
            Dictionary<string, string>.Enumerator enumerator_target = dataSource.GetEnumerator();
            while (enumerator_target.MoveNext())
            {
                string value_target;
                dataTarget.TryGetValue(enumerator_target.Current.Key, out value_target);

                if (!string.IsNullOrEmpty(enumerator_target.Current.Value))
                {
                    if (string.IsNullOrEmpty(value_target))
                    {
                        dataNeededAdd.Add(enumerator_target.Current.Key, enumerator_target.Current.Value);
                        continue;
                    }

                    if (value_target.Replace("\r", "") != enumerator_target.Current.Value.Replace("\r", ""))
                    {
                        if (enumerator_target.Current.Key.Contains("Group") ||
                            enumerator_target.Current.Key.Contains("IMAddress") ||
                            enumerator_target.Current.Key.Contains("Relation"))
                        {
                            if (IsGroupSame(value_target, enumerator_target.Current.Value))
                            {
                                continue;
                            }
                        }

                        return null;
                    }
                }
            }

            return dataNeededAdd;
        }
    }
}
