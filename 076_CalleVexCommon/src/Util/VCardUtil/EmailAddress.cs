/*
 * Holds one e-mail address with a flags value describing its kind, and converts those flags to and
 * from the comma-separated type text of a vCard line. Parse builds an address from a parsed vCard
 * item by turning its parameter text into flags; EmailTypeToString goes the other way when
 * writing.
 */
using System;

namespace CalleVex.Common.Util.VCardUtil
{
    public class EmailAddress
    {
        private EmailAddressType _type;
        private string _address = string.Empty;

        public EmailAddress(string address, EmailAddressType type)
        {
            _address = address;
            _type = type;
        }

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }
        public EmailAddressType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        internal static EmailAddress Parse(string address, EmailAddressType type)
        {
            return new EmailAddress(address, type);
        }

        internal static EmailAddress Parse(VCardItem item)
        {
            return new EmailAddress(item.Value, GetEmailType(item.ParametersString));
        }

        /// <summary>
        /// Appends a name for each set flag in a fixed order and drops the trailing comma. Example:
        /// Home plus Internet gives "INTERNET,HOME"; no listed flag gives an empty string.
        /// </summary>
        internal static string EmailTypeToString(EmailAddressType type)
        {
            string ret = "";

            if ((type & EmailAddressType.Internet) != 0)
                ret += "INTERNET,";

            if ((type & EmailAddressType.Preferred) != 0)
                ret += "PREF,";

            if ((type & EmailAddressType.X400) != 0)
                ret += "X400,";

            if ((type & EmailAddressType.Home) != 0)
                ret += "HOME,";

            if ((type & EmailAddressType.Work) != 0)
                ret += "WORK,";

            if (ret.EndsWith(","))
                ret = ret.Substring(0, ret.Length - 1);

            return ret;
        }

        /// <summary>
        /// Searches the upper-cased text for each keyword anywhere in it, so matching ignores case
        /// and order. Example: "type=home;pref" yields Preferred plus Home.
        /// </summary>
        public static EmailAddressType GetEmailType(string parameters)
        {
            EmailAddressType ret = EmailAddressType.NotSpecified;

            if (parameters.ToUpper().IndexOf("PREF") != -1)
                ret |= EmailAddressType.Preferred;

            if (parameters.ToUpper().IndexOf("INTERNET") != -1)
                ret |= EmailAddressType.Internet;

            if (parameters.ToUpper().IndexOf("X400") != -1)
                ret |= EmailAddressType.X400;

            if (parameters.ToUpper().IndexOf("HOME") != -1)
                ret |= EmailAddressType.Home;

            if (parameters.ToUpper().IndexOf("WORK") != -1)
                ret |= EmailAddressType.Work;

            return ret;
        }
    }
}
