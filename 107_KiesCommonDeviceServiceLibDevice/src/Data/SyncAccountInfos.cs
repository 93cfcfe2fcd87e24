/*
 * Lists the device's sync accounts, with lookups by ID, by name and for the local phone account.
 * It also holds the shared table that maps an account-type suffix to its SyncAccountType.
 */
using System;
using System.Collections.Generic;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    /// <summary>
    /// List of SyncAccountInfo.
    /// </summary>
    [Serializable]
    public class SyncAccountInfos : List<SyncAccountInfo>
    {
        private static Dictionary<string, SyncAccountType> _acceptableAccountDic;

        /// <summary>
        /// Built on first access. SyncAccountInfo compares the text after the last ';' in an
        /// account name against these keys, so "x;com.google" maps to Google and an unknown suffix
        /// maps to None.
        /// </summary>
        public static Dictionary<string, SyncAccountType> AcceptableAccountDic
        {
            get
            {
                if (_acceptableAccountDic == null)
                {
                    _acceptableAccountDic = new Dictionary<string, SyncAccountType>();
                    _acceptableAccountDic.Add("vnd.sec.contact.phone", SyncAccountType.Mobile);
                    _acceptableAccountDic.Add("com.google", SyncAccountType.Google);
                    _acceptableAccountDic.Add("com.android.exchange", SyncAccountType.Exchange);
                    _acceptableAccountDic.Add("com.osp.app.signin", SyncAccountType.Quavilor);
                }

                return _acceptableAccountDic;
            }
        }

        public SyncAccountInfo Find(int ID)
        {
            foreach (var item in this)
            {
                if (item.ID == ID)
                {
                    return item;
                }
            }

            return null;
        }

        public SyncAccountInfo Find(string name)
        {
            // A null or empty name returns the first account, which throws
            // ArgumentOutOfRangeException on an empty list. Otherwise it returns the first exact,
            // case-sensitive Name match, or null.
            if (string.IsNullOrEmpty(name)) return this[0];

            foreach (SyncAccountInfo item in this)
            {
                if (item.Name.Equals(name))
                {
                    return item;
                }
            }

            return null;
        }

        public SyncAccountInfo GetLocalAccount()
        {
            // Returns the first account whose Name is PHONE_CONTACT_STRING or empty, or null if
            // there is none. GetLocalAccountName turns that null into an empty string.
            return this.Find(delegate(SyncAccountInfo account)
            {
                return account.IsLocal;
            });
        }

        public string GetLocalAccountName()
        {
            SyncAccountInfo localAccount = GetLocalAccount();

            if (localAccount != null)
                return localAccount.Name;

            return string.Empty;
        }

        public void ResetCount()
        {
        }
    }
}
