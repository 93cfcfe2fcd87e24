using System.Text;
using System.Collections.Generic;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// This class represents email address of an entry.
    /// </summary>
    public class EmailAddress
    {
        private EmailAddressType _type;
        private string _address = string.Empty;

        /// <summary>
        /// Creates an instance of the <see cref="EmailAddress"/> class with the provided email address.
        /// </summary>
        /// <param name="address">The email address.</param>
        /// <param name="type">The type of address.</param>
        public EmailAddress(string address, EmailAddressType type)
        {
            _address = address;
            _type = type;
        }

        /// <summary>
        /// Gets/Sets the email address in this instance.
        /// </summary>
        /// <value>The address.</value>
        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        /// <summary>
        /// Gets/Sets the email type in this instance.
        /// </summary>
        /// <value>The type.</value>
        public EmailAddressType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        #region Privage methods

        internal static EmailAddress Parse(string address, EmailAddressType type)
        {
            return new EmailAddress(address, type);
        }

        /// <summary>
        /// The address text comes from the already converted value; the type flags come from the
        /// parameter string.
        /// </summary>
        internal static EmailAddress Parse(VCardItem item)
        {
            return new EmailAddress(item.ConvertedValue, GetEmailType(item.ParametersString));
        }

        /// <summary>
        /// Produces a comma-separated list such as "INTERNET,PREF"; the order here is fixed
        /// regardless of the input order.
        /// </summary>
        internal static string EmailTypeToString(EmailAddressType type)
        {
            StringBuilder sb = new StringBuilder();
            if ((type & EmailAddressType.Internet) != 0) sb.Append("INTERNET,");
            if ((type & EmailAddressType.Preferred) != 0) sb.Append("PREF,");
            if ((type & EmailAddressType.X400) != 0) sb.Append("X400,");
            if ((type & EmailAddressType.Home) != 0) sb.Append("HOME,");
            if ((type & EmailAddressType.Work) != 0) sb.Append("WORK,");
            if (sb.ToString().EndsWith(",")) sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }

        /// <summary>
        /// Substring matching on the upper-cased parameters; a CELL parameter is treated as an
        /// internet address too. Throws on null.
        /// </summary>
        public static EmailAddressType GetEmailType(string parameters)
        {
            EmailAddressType contentType = EmailAddressType.NotSpecified;
            string type = parameters.ToUpper();
            if (type.Contains("PREF"))
                contentType |= EmailAddressType.Preferred;
            if (type.Contains("INTERNET") || type.Contains("CELL"))
                contentType |= EmailAddressType.Internet;
            if (type.Contains("X400"))
                contentType |= EmailAddressType.X400;
            if (type.Contains("HOME"))
                contentType |= EmailAddressType.Home;
            if (type.Contains("WORK"))
                contentType |= EmailAddressType.Work;
            return contentType;
        }
        #endregion
    }
}
