using System;
using System.Collections.Generic;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    /// <summary>
    /// Describes one contact account on the phone. Name is the raw account string, usually
    /// "accountName;accountType", and the derived type, account name and display text are read from
    /// it lazily.
    /// </summary>
    [Serializable]
    public class SyncAccountInfo : ICloneable
    {
        /// <summary>
        /// AccountName of Local phone's contacts. (no account).
        /// </summary>
        public static string PHONE_CONTACT_STRING = "vnd.sec.contact.phone;vnd.sec.contact.phone";

        /// <summary>
        /// profile path of normal phone contacts.
        /// </summary>
        public static string PHONE_CONTACT_PROFILE_POSTFIX = "_vnd.sec.contact.phone";

        /// <summary>
        /// Name of SyncAccount filter in Kies3.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public static readonly SyncAccountInfo MergeSkipSyncAccountInfo = new SyncAccountInfo(-211, Kies.Locale.Resources.Res.MNU_SkipFromSending, null);

        /// <summary>
        /// Name of account. It is real account information. (exp)com.google;xncjfkdfkwe Account
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// ID in sqlite DB in device.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// PhoneBookGroupItem for Not Controlled SyncAccount
        /// </summary>
        public PhoneBookGroupItem DefaultGroup { get; set; }

        /// <summary>
        /// PhoneBookGroupItem for Not Assigned items in SyncAccount if exists.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public PhoneBookGroupItem NotAssignedGroup { get; set; }

        public PhoneBookGroupItem StarredInAndroid { get; set; }

        /// <summary>
        /// None doubles as the "not computed yet" marker, so an account that really resolves to
        /// None is looked up again on every read.
        /// </summary>
        private SyncAccountType _accountType = SyncAccountType.None;
        /// <summary>
        /// Type of SyncAccount in enum format.
        /// </summary>
        public SyncAccountType AccountType
        {
            get
            {
                // The result is cached on first read. Setting Profile afterwards does not change
                // an AccountType that has already been computed.
                if (_accountType == SyncAccountType.None)
                {
                    if (Profile == null)
                        _accountType = GetAccountType(Name);
                    else
                        _accountType = GetAccountType(Name, Profile.ProfileSimType);
                }
                return _accountType;
            }
        }

        private string _accountName = null;

        public string AccountName
        {
            get
            {
                // The cached name is reused once it is non-empty. Changing Name later does not
                // refresh it.
                if (string.IsNullOrEmpty(_accountName))
                {
                        _accountName = GetAccountName(Name);
                }
                return _accountName;
            }
        }

        private string _displayAccountName = null;

        public string DisplayAccountName
        {
            get
            {
                // Cached like AccountName. The first read fixes the text from whatever Profile
                // holds at that moment.
                if (string.IsNullOrEmpty(_displayAccountName))
                    if (Profile != null)
                        _displayAccountName = GetDisplayText(Name, Profile.ProfileSimType);
                    else
                        _displayAccountName = GetDisplayText(Name, SIMType.None);
                return _displayAccountName;
            }
        }

        /// <summary>
        /// if this phonebook synchronized from contact file except phone, this flag is true
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsCSVfile { get; set; }

        public bool IsLocal
        {
            get
            {
                return IsLocalName(this.Name);
            }
        }

        public bool IsGoogleAccount
        {
            get
            {
                return AccountType == SyncAccountType.Google;
            }
        }

        public override string ToString()
        {
            return DisplayAccountName;
        }

        /// <summary>
        /// Get real AccountName.
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string GetAccountName(string name)
        {
            // A null name throws here through ToUpper. An empty name counts as local, so it never
            // reaches that call.
            string retVal = null;
            if (IsLocalName(name))
            {
                retVal = Kies.Locale.Resources.Res.MNU_Mobile;
            }
            else if (name.ToUpper() == "ALL")
            {
                retVal = Kies.Locale.Resources.Res.MNU_All;
            }
            else
            {
                int pos = name.LastIndexOf(";");

                if (pos != -1)
                    retVal = name.Substring(0, pos);
                else
                    retVal = name;
            }
            // Device names can carry a literal double backslash as a separator, which is shown as
            // " - ".
            retVal = retVal.Replace("\\\\", " - ");
            return retVal;
        }

        /// <summary>
        /// Get DisplayText.
        /// </summary>
        public static string GetDisplayText(string name, SIMType simType)
        {
            string retVal = null;
            // Without a SIM type the text comes from the name alone. With one, the SIM slot
            // decides the type and the name is used only for the part in parentheses.
            if (simType == SIMType.None)
            {
                if (IsLocalName(name))
                {
                    retVal = Kies.Locale.Resources.Res.MNU_Mobile;
                }
                else if (name.ToUpper() == "ALL")
                {
                    retVal = Kies.Locale.Resources.Res.MNU_All;
                }
                else
                {
                    SyncAccountType type = GetAccountType(name);
                    retVal = GetAccountName(name);

                    switch (type)
                    {
                        case SyncAccountType.None:
                        case SyncAccountType.Mobile:
                            break;
                        default:
                            retVal = string.Format("{0}({1})", type.ToString(), retVal);
                            break;
                    }
                }
            }
            else
            {
                SyncAccountType type = GetAccountType(name, simType);
                retVal = GetAccountName(name);

                switch (type)
                {
                    case SyncAccountType.None:
                    case SyncAccountType.Mobile:
                        break;
                    default:
                        retVal = string.Format("{0}({1})", type.ToString(), retVal);
                        break;
                }
            }

            retVal = retVal.Replace("\\\\", " - ");
            return retVal;
        }

        /// <summary>
        /// check the equality with the name because the format of name of local item is "vnd.sec.contact.phone;vnd.sec.contact.phone",
        /// but the format of name of local item which device send to the PC is string.Empty("") in android.
        /// </summary>
        /// <param name="src"></param>
        /// <param name="tar"></param>
        /// <returns></returns>
        public static bool IsSameSyncAccountName(string src, string tar)
        {
            // Local contacts may arrive either as PHONE_CONTACT_STRING or as an empty string, so
            // any two local forms compare equal.
            return (IsLocalName(src) && IsLocalName(tar)) || (src == tar);
        }

        [System.Xml.Serialization.XmlIgnore]
        private PhonebookProfile _profile = null;
        /// <summary>
        /// Current profile which synk information is composed of.
        /// </summary>
        public PhonebookProfile Profile
        {
            get { return _profile; }
            set { _profile = value; }
        }

        private string _deviceProfileContent;
        /// <summary>
        /// Current device profile which is parent xml profile of Profile.
        /// </summary>
        public string DeviceProfileContent
        {
            get { return _deviceProfileContent; }
            set { _deviceProfileContent = value; }
        }

        /// <summary>
        /// Get flag whether the sync account info is MergeSkipSyncAccountInfo(SKIP filter) or not.
        /// </summary>
        /// <param name="saInfo"></param>
        /// <returns></returns>
        public static bool IsMergeSkipSyncAccountInfo(SyncAccountInfo saInfo)
        {
            if (saInfo == null) return false;

            // Matches only the shared filter instance: both the ID -211 and the localized skip
            // label must agree.
            if (saInfo.ID == -211 && saInfo.Name.Equals(Kies.Locale.Resources.Res.MNU_SkipFromSending))
                return true;
            else
                return false;
        }

        /// <summary>
        /// List of PhoneBookGroupItem object.
        /// </summary>
        public List<PhoneBookGroupItem> Groups = new List<PhoneBookGroupItem>();

        public SyncAccountInfo(int id, string name, string profileContent)
        {
            Name = name;
            ID = id;
            DeviceProfileContent = profileContent;
        }

        /// <summary>
        /// Generate type by name.
        /// </summary>
        /// <param name="name">AccountName</param>
        /// <returns>SyncAccountType</returns>
        public static SyncAccountType GetAccountType(string name)
        {
            return GetAccountType(name, SIMType.None);
        }

        /// <summary>
        /// Generate type by name.
        /// </summary>
        /// <param name="name">AccountName</param>
        /// <param name="simtype">SIMType</param>
        /// <returns>SyncAccountType</returns>
        public static SyncAccountType GetAccountType(string name, SIMType simtype)
        {
            SyncAccountType retVal = SyncAccountType.None;

            // A SIM profile type wins over the name. Any SIM type not listed here maps to SIM1.
            if (simtype == SIMType.None)
            {
                if (IsLocalName(name))
                {
                    retVal = SyncAccountType.Mobile;
                }
                else if (name.ToUpper() == "ALL")
                {
                    retVal = SyncAccountType.ALL;
                }
                else
                {
                    int pos = name.LastIndexOf(";");

                    if (pos != -1)
                    {
                        // Substring(pos) keeps the leading ';', which Replace then strips. For
                        // example, "a;com.google" gives "com.google".
                        string strAccount = name.Substring(pos).Replace(";", "");

                        if (SyncAccountInfos.AcceptableAccountDic.ContainsKey(strAccount))
                            retVal = SyncAccountInfos.AcceptableAccountDic[strAccount];
                        else
                            retVal = SyncAccountType.None;
                    }
                }
            }
            else
            {
                switch (simtype)
                {
                    case SIMType.SIM:
                        retVal = SyncAccountType.SIM1;
                        break;
                    case SIMType.SIM2:
                        retVal = SyncAccountType.SIM2;
                        break;
                    case SIMType.USIM:
                        retVal = SyncAccountType.USIM;
                        break;
                    case SIMType.SIM3:
                        retVal = SyncAccountType.SIM3;
                        break;
                    default:
                        retVal = SyncAccountType.SIM1;
                        break;
                }
            }
            return retVal;
        }

        public SyncAccountInfo(int id, string name)
            : this(id, name, string.Empty)
        {
        }

        public SyncAccountInfo()
            : this(-1, string.Empty, string.Empty)
        {
        }

        /// <summary>
        /// The clone gets its own empty Groups list, so the original keeps its groups. The
        /// group references are then dropped from the clone only.
        /// </summary>
        public object Clone()
        {
            SyncAccountInfo retVal = this.MemberwiseClone() as SyncAccountInfo;
            retVal.Groups = new List<PhoneBookGroupItem>();
            retVal.NotAssignedGroup = null;
            retVal.DefaultGroup = null;
            retVal.StarredInAndroid = null;
            return retVal;
        }

        /// <summary>
        /// if the AccountName of SyncAccountInfo is local
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool IsLocalName(string name)
        {
            // Both the full local account string and an empty string count as the local phone
            // account. A null name does not.
            return name == PHONE_CONTACT_STRING || name == string.Empty;
        }

        /// <summary>
        /// get the SyncAccountType of name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public static SyncAccountType GetSyncAccountTypeByName(string name)
        {
            // Same lookup as GetAccountType with no SIM type, returning directly instead of
            // through a variable.
            if (IsLocalName(name))
            {
                return SyncAccountType.Mobile;
            }
            else if (name.ToUpper() == "ALL")
            {
                return SyncAccountType.ALL;
            }
            else 
            {
                int pos = name.LastIndexOf(";");

                if (pos != -1)
                {
                    string strAccount = name.Substring(pos).Replace(";", "");

                    if (SyncAccountInfos.AcceptableAccountDic.ContainsKey(strAccount))
                        return SyncAccountInfos.AcceptableAccountDic[strAccount];
                    else
                        return SyncAccountType.None;
                }

                return SyncAccountType.None;
            }
        }

        public static bool IsGoogleAccountName(string name)
        {
            // An empty name counts as local and returns early, so only non-local names reach
            // LastIndexOf. A null name throws there.
            if (IsLocalName(name)) return false;

            int pos = name.LastIndexOf(";");

            if (pos != -1)
            {
                string strAccount = name.Substring(pos).Replace(";", "");
                if (strAccount != null && strAccount.Equals("com.google"))
                    return true;
                else
                    return false;
            }

            return false;
        }

        /// <summary>
        /// Only the localized label is compared here. Unlike the object overload, the ID is not
        /// checked.
        /// </summary>
        internal static bool IsMergeSkipSyncAccountInfo(string accountName)
        {
            if (accountName == null) return false;

            if (accountName.Equals(Kies.Locale.Resources.Res.MNU_SkipFromSending))
                return true;
            else
                return false;
        }
    }
}
