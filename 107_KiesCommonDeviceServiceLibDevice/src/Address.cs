/*
 * Address keeps the parts of a postal address as strings, together with flag sets for its address
 * type and domestic type. Parse(VCardItem) reads the type flags from the item's parameter text
 * through GetAddressType. It then splits the item value with VCardUtil.GetValueSubstrings and
 * assigns the decoded pieces by position: post office box, extended address, street, locality,
 * region, postal code, country. AddressTypeToString and DomesticTypeString turn flag sets back
 * into comma-separated tokens. GetAddressType and GetDomesticType go the other way, searching
 * upper-cased text for tokens.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// Describes an address data.
    /// </summary>
    class Address
    {
        /// <summary>
        /// Every field starts as NotSpecified, None or an empty string, but the only constructor
        /// overwrites all of them, so a null argument is stored as null.
        /// </summary>
        private AddressType _addressType = AddressType.NotSpecified;
        private DomesticType _domesticType = DomesticType.None;
        private string _postOfficeAddress = string.Empty;
        private string _extendedAddress = string.Empty;
        private string _street = string.Empty;
        private string _locality = string.Empty;
        private string _region = string.Empty;
        private string _postalCode = string.Empty;
        private string _country = string.Empty;

        /// <summary>
        /// Creates an instance of the <see cref="Address"/> class with the provided data.
        /// </summary>
        /// <param name="addressType">Type of the address.</param>
        /// <param name="domesticType">Type of the domestic.</param>
        /// <param name="postOfficeAddress">The post office address.</param>
        /// <param name="extendedAddress">The extended address.</param>
        /// <param name="street">The street.</param>
        /// <param name="locality">The locality.</param>
        /// <param name="region">The region.</param>
        /// <param name="postalCode">The postal code.</param>
        /// <param name="country">The country.</param>
        public Address(AddressType addressType, DomesticType domesticType, string postOfficeAddress, string extendedAddress, 
            string street, string locality, string region, string postalCode, string country)
        {
            _addressType = addressType;
            _domesticType = domesticType;
            _postOfficeAddress = postOfficeAddress;
            _extendedAddress = extendedAddress;
            _street = street;
            _locality = locality;
            _region = region;
            _postalCode = postalCode;
            _country = country;
        }

        /// <summary>
        /// Gets/Sets the type of the address.
        /// </summary>
        /// <value>The type of the address.</value>
        public AddressType AddressType
        {
            get { return _addressType; }
            set { _addressType = value; }
        }

        /// <summary>
        /// Gets/Sets the type of the domestic.
        /// </summary>
        /// <value>The type of the domestic.</value>
        public DomesticType DomesticType
        {
            get { return _domesticType; }
            set { _domesticType = value; }
        }

        /// <summary>
        /// Gets/Sets the post office address.
        /// </summary>
        /// <value>The post office address part.</value>
        public string PostOfficeAddress
        {
            get { return _postOfficeAddress; }
            set { _postOfficeAddress = value; }
        }

        /// <summary>
        /// Gets/Sets the extended address.
        /// </summary>
        /// <value>The extended address part.</value>
        public string ExtendedAddress
        {
            get { return _extendedAddress; }
            set { _extendedAddress = value; }
        }

        /// <summary>
        /// Gets/Sets the street.
        /// </summary>
        /// <value>The street.</value>
        public string Street
        {
            get { return _street; }
            set { _street = value; }
        }

        /// <summary>
        /// Gets/Sets the locality.
        /// </summary>
        /// <value>The locality.</value>
        public string Locality
        {
            get { return _locality; }
            set { _locality = value; }
        }

        /// <summary>
        /// Gets/Sets the region.
        /// </summary>
        /// <value>The region.</value>
        public string Region
        {
            get { return _region; }
            set { _region = value; }
        }

        /// <summary>
        /// Gets/Sets the  postal code.
        /// </summary>
        /// <value>The postal code.</value>
        public string PostalCode
        {
            get { return _postalCode; }
            set { _postalCode = value; }
        }

        /// <summary>
        /// Gets/Sets the country.
        /// </summary>
        /// <value>The country.</value>
        public string Country
        {
            get { return _country; }
            set { _country = value; }
        }

        #region Privage methods

        /// <summary>
        /// Wraps the constructor for callers that already hold the separate parts; nothing is
        /// parsed or checked.
        /// </summary>
        internal static Address Parse(AddressType addressType, DomesticType domesticType, string postOfficeAddress, 
            string extendedAddress, string street, string locality, string region, string postalCode, string country)
        {
            return new Address(addressType, domesticType, postOfficeAddress, extendedAddress, street, locality, region, postalCode, country);
        }

        /// <summary>
        /// Each piece that is present is passed through VCardUtil.convertHexCode3 with the item
        /// before it is stored, and absent trailing pieces stay empty. For example, four pieces
        /// fill post office box, extended address, street and locality, leaving region, postal code
        /// and country empty.
        /// </summary>
        internal static Address Parse(VCardItem item)
        {
            AddressType addrType = GetAddressType(item.ParametersString);
            // The domestic type is not read from the item here, so every address parsed from a
            // vCard item carries DomesticType.None.
            DomesticType domType = DomesticType.None;

            string pobox = string.Empty;
            string exAddress = string.Empty;
            string street = string.Empty;
            string locality = string.Empty;
            string region = string.Empty;
            string postalCode = string.Empty;
            string country = string.Empty;

            // The item's raw Value, not its ConvertedValue, is split here; decoding happens per
            // piece afterwards.
            List<string> array = VCardUtil.GetValueSubstrings(item.Value);
            // Each deeper piece is read only when the count reaches its position, so a short value
            // never indexes past the end of the list.
            if (array.Count >= 2)
            {
                pobox = VCardUtil.convertHexCode3(array[0], item);
                exAddress = VCardUtil.convertHexCode3(array[1], item);

                if (array.Count >= 3) 
                {
                    street = VCardUtil.convertHexCode3(array[2], item);

                    if (array.Count >= 4)
                    {
                        locality = VCardUtil.convertHexCode3(array[3], item);

                        if (array.Count >= 5)
                        {
                            region = VCardUtil.convertHexCode3(array[4], item);

                            if (array.Count >= 6)
                            {
                                postalCode = VCardUtil.convertHexCode3(array[5], item);

                                if (array.Count >= 7)
                                {
                                    country = VCardUtil.convertHexCode3(array[6], item);
                                }
                            }
                        }
                    }
                }
            }
            else
            {                
                // With fewer than two pieces, the whole item as VCardItem.ConvertedValue gives it
                // is kept as the extended address, and all other parts stay empty.
                exAddress = item.ConvertedValue;
            }
            return new Address(addrType, domType, pobox, exAddress, street, locality, region, postalCode, country);
        }

        /// <summary>
        /// Appends one comma-terminated token per set flag in a fixed order, then drops the final
        /// comma; a set with none of these flags gives an empty string. Example: Home plus Work
        /// gives "HOME,Work".
        /// </summary>
        internal static string AddressTypeToString(AddressType type)
        {
            StringBuilder sb = new StringBuilder();
            if ((type & AddressType.Domestic) != 0) sb.Append("DOM,");
            if ((type & AddressType.Home) != 0) sb.Append("HOME,");
            if ((type & AddressType.Ineternational) != 0) sb.Append("INTL,");
            if ((type & AddressType.Parcel) != 0) sb.Append("PARCEL,");
            if ((type & AddressType.Postal) != 0) sb.Append("POSTAL,");
            // Preferred and Work are written in mixed case, but GetAddressType upper-cases its
            // input first, so "Preferred" still matches PREF and "Work" matches WORK when read
            // back.
            if ((type & AddressType.Preferred) != 0) sb.Append("Preferred,");
            if ((type & AddressType.Work) != 0) sb.Append("Work,");
            if (sb.ToString().EndsWith(",")) sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }

        /// <summary>
        /// Follows the same pattern as AddressTypeToString for the two domestic flags: both set
        /// gives "DOM,INTL", and neither gives an empty string.
        /// </summary>
        internal static string DomesticTypeString(DomesticType type)
        {
            StringBuilder sb = new StringBuilder();
            if ((type & DomesticType.Domestic) != 0) sb.Append("DOM,");
            if ((type & DomesticType.International) != 0) sb.Append("INTL,");
            if (sb.ToString().EndsWith(",")) sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }

        /// <summary>
        /// Matching is by substring anywhere in the upper-cased text, so separators and order do
        /// not matter and several flags can combine: "TYPE=work;pref" yields Preferred plus Work.
        /// Text with no known token returns NotSpecified. The argument must not be null, because
        /// ToUpper is called on it.
        /// </summary>
        public static AddressType GetAddressType(string type)
        {
            AddressType addrType = AddressType.NotSpecified;
            string _type = type.ToUpper();
            if (_type.Contains("PREF"))
                addrType |= AddressType.Preferred;
            if (_type.Contains("DOM"))
                addrType |= AddressType.Domestic;
            if (_type.Contains("INTL"))
                addrType |= AddressType.Ineternational;
            if (_type.Contains("POSTAL"))
                addrType |= AddressType.Postal;
            if (_type.Contains("PARCEL"))
                addrType |= AddressType.Parcel;
            if (_type.Contains("HOME"))
                addrType |= AddressType.Home;
            if (_type.Contains("WORK"))
                addrType |= AddressType.Work;
           
            return addrType;
        }

        /// <summary>
        /// Uses the same substring test as GetAddressType, but only for the DOM and INTL tokens;
        /// "dom,intl" yields both flags and anything else yields None. Null input throws for the
        /// same reason.
        /// </summary>
        public static DomesticType GetDomesticType(string type)
        {
            DomesticType domType = DomesticType.None;
            string _type = type.ToUpper();
            if (_type.Contains("DOM"))
                domType |= DomesticType.Domestic;
            if (_type.Contains("INTL"))
                domType |= DomesticType.International;
            return domType;
        }
        #endregion
    }
}
