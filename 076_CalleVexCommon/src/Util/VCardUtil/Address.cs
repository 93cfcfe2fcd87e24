/*
 * Represents one postal address from a vCard, with its ADR components stored as plain strings plus
 * address-type and domestic-type flags. Parse builds an instance either from explicit values or
 * from a VCardItem by splitting its semicolon-separated value positionally, and the static helpers
 * convert the flag enums to and from comma-separated type text by substring matching.
 */
using System;
using System.Linq;

namespace CalleVex.Common.Util.VCardUtil
{
    public class Address
    {
        #region Variables.

        private AddressType _addressType;
        private DomesticType _domesticType;
        /// <summary>
        /// Fields start as empty strings, but the constructor overwrites them with whatever it
        /// receives, null included.
        /// </summary>
        private string _postOfficeAddress = string.Empty;
        private string _extendedAddress = string.Empty;
        private string _street = string.Empty;
        private string _locality = string.Empty;
        private string _region = string.Empty;
        private string _postalCode = string.Empty;
        private string _country = string.Empty;

        #endregion

        #region Constructors.

        public Address(AddressType addressType, DomesticType domesticType, string postOfficeAddress, string extendedAddress,
            string street, string locality, string region, string postalCode, string country)
        {
            this._addressType = addressType;
            this._domesticType = domesticType;
            this._postOfficeAddress = postOfficeAddress;
            this._extendedAddress = extendedAddress;
            this._street = street;
            this._locality = locality;
            this._region = region;
            this._postalCode = postalCode;
            this._country = country;
        }
        #endregion

        #region Properties.

        public AddressType AddressType
        {
            get { return this._addressType; }
            set { this._addressType = value; }
        }

        public DomesticType DomesticType
        {
            get { return this._domesticType; }
            set { this._domesticType = value; }
        }

        public string PostOfficeAddress
        {
            get { return this._postOfficeAddress; }
            set { this._postOfficeAddress = value; }
        }

        public string ExtendedAddress
        {
            get { return this._extendedAddress; }
            set { this._extendedAddress = value; }
        }

        public string Street
        {
            get { return this._street; }
            set { this._street = value; }
        }

        public string Locality
        {
            get { return this._locality; }
            set { this._locality = value; }
        }

        public string Region
        {
            get { return this._region; }
            set { this._region = value; }
        }

        public string PostalCode
        {
            get { return this._postalCode; }
            set { this._postalCode = value; }
        }

        public string Country
        {
            get { return this._country; }
            set { this._country = value; }
        }

        #endregion

        #region Parse methods

        /// <summary>
        /// Passes its arguments straight to the constructor without any conversion.
        /// </summary>
        internal static Address Parse(AddressType addressType, DomesticType domesticType, string postOfficeAddress, string extendedAddress,
            string street, string locality, string region, string postalCode, string country)
        {
            return new Address(addressType, domesticType, postOfficeAddress, extendedAddress, street, locality, region,
                postalCode, country);
        }

        /// <summary>
        /// Fields not present in the value stay as empty strings; the domestic type remains None.
        /// </summary>
        internal static Address Parse(VCardItem item)
        {
            AddressType addressType = AddressType.NotSpecified;
            DomesticType domesticType = DomesticType.None;
            string postOfficeAddress = string.Empty;
            string extendedAddress = string.Empty;
            string street = string.Empty;
            string locality = string.Empty;
            string region = string.Empty;
            string postalCode = string.Empty;
            string country = string.Empty;

            addressType = GetAddressType(item.ParametersString);
            // Positions follow the vCard ADR order: post office box, extended address, street,
            // locality, region, postal code, country. Parts beyond the seventh are ignored.
            // Example: "a;b" fills only the post office box with "a" and the extended address with
            // "b", each passed through convertHexCode2.
            if (item.Value.Contains(";"))
            {
                string[] arr = item.Value.Split(';');

                if (arr.Length >= 1)
                {
                    postOfficeAddress = VCardUtil.convertHexCode2(arr[0]);
                }
                if (arr.Length >= 2)
                {
                    extendedAddress = VCardUtil.convertHexCode2(arr[1]);
                }
                if (arr.Length >= 3)
                {
                    street = VCardUtil.convertHexCode2(arr[2]);
                }
                if (arr.Length >= 4)
                {
                    locality = VCardUtil.convertHexCode2(arr[3]);
                }
                if (arr.Length >= 5)
                {
                    region = VCardUtil.convertHexCode2(arr[4]);
                }
                if (arr.Length >= 6)
                {
                    postalCode = VCardUtil.convertHexCode2(arr[5]);
                }
                if (arr.Length >= 7)
                {
                    country = VCardUtil.convertHexCode2(arr[6]);
                }
            }
            else
            {
                // A value without any semicolon is taken as a single free-form line and stored
                // entirely in the extended address.
                extendedAddress = VCardUtil.convertHexCode2(item.Value);
            }

            return new Address(addressType, domesticType, postOfficeAddress, extendedAddress, street, locality, region,
                postalCode, country);
        }

        #endregion

        #region Static methods.

        /// <summary>
        /// Emits the set flags in a fixed order, comma-joined, and trims the final comma; Home with
        /// Work gives "HOME,Work".
        /// </summary>
        internal static string AddressTypeToString(AddressType type)
        {
            string toReturn = "";

            if ((type & AddressType.Domestic) != 0)
            {
                toReturn += "DOM,";
            }
            if ((type & AddressType.Home) != 0)
            {
                toReturn += "HOME,";
            }
            if ((type & AddressType.Ineternational) != 0)
            {
                toReturn += "INTL,";
            }
            if ((type & AddressType.Parcel) != 0)
            {
                toReturn += "PARCEL,";
            }
            if ((type & AddressType.Postal) != 0)
            {
                toReturn += "POSTAL,";
            }
            if ((type & AddressType.Preferred) != 0)
            {
                toReturn += "Preferred,";
            }
            if ((type & AddressType.Work) != 0)
            {
                toReturn += "Work,";
            }
            if (toReturn.EndsWith(","))
            {
                toReturn = toReturn.Substring(0, toReturn.Length - 1);
            }
            return toReturn;
        }

        /// <summary>
        /// Appends "DOM," and/or "INTL," for the set flags; Domestic with International gives
        /// "DOM,INTL,".
        /// </summary>
        internal static string DomesticTypeString(DomesticType type)
        {
            string toReturn = "";

            if ((type & DomesticType.Domestic) != 0)
            {
                toReturn += "DOM,";
            }
            if ((type & DomesticType.International) != 0)
            {
                toReturn += "INTL,";
            }
            return toReturn;
        }

        /// <summary>
        /// Matching is case-insensitive and by substring anywhere in the text, so several flags can
        /// combine: "type=home,pref" gives Home with Preferred. A null argument throws at ToUpper.
        /// </summary>
        public static AddressType GetAddressType(String type)
        {
            AddressType toReturn = AddressType.NotSpecified;

            // Any text containing "PREF", such as "PREFERRED", also sets Preferred.
            if (type.ToUpper().IndexOf("PREF") != -1)
            {
                toReturn |= AddressType.Preferred;
            }
            if (type.ToUpper().IndexOf("DOM") != -1)
            {
                toReturn |= AddressType.Domestic;
            }
            if (type.ToUpper().IndexOf("INTL") != -1)
            {
                toReturn |= AddressType.Ineternational;
            }
            if (type.ToUpper().IndexOf("POSTAL") != -1)
            {
                toReturn |= AddressType.Postal;
            }
            if (type.ToUpper().IndexOf("PARCEL") != -1)
            {
                toReturn |= AddressType.Parcel;
            }
            if (type.ToUpper().IndexOf("HOME") != -1)
            {
                toReturn |= AddressType.Home;
            }
            if (type.ToUpper().IndexOf("WORK") != -1)
            {
                toReturn |= AddressType.Work;
            }

            return toReturn;
        }

        /// <summary>
        /// Same substring matching as GetAddressType but limited to DOM and INTL; a null argument
        /// throws at ToUpper.
        /// </summary>
        public static DomesticType GetDomesticType(String type)
        {
            DomesticType toReturn = DomesticType.None;

            if (type.ToUpper().IndexOf("DOM") != -1)
            {
                toReturn |= DomesticType.Domestic;
            }
            if (type.ToUpper().IndexOf("INTL") != -1)
            {
                toReturn |= DomesticType.International;
            }

            return toReturn;
        }

        #endregion

    }
}
