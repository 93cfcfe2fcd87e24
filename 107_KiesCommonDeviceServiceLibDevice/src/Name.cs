/*
 * Name stores five name parts and reads them from a vCard item by position: last name, first name,
 * middle name, title, suffix. ToValueString joins them back in that same order with semicolons, so
 * the positional layout of Parse and ToValueString must stay aligned.
 */
using System.Collections.Generic;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    // Describes a person's name.
    public class Name
    {
        public string LastName
        {
            get { return _lastName; }
            set { _lastName = value; }
        }

        public string FirstName
        {
            get { return _firstName; }
            set { _firstName = value; }
        }

        public string MiddleName
        {
            get { return _middlename; }
            set { _middlename = value; }
        }

        public string TitleName
        {
            get { return _titleName; }
            set { _titleName = value; }
        }

        public string SuffixName
        {
            get { return _suffixName; }
            set { _suffixName = value; }
        }

        /// <summary>
        /// The constructor assigns every field, so these empty defaults never survive construction,
        /// and a null argument is stored as null.
        /// </summary>
        private string _lastName = string.Empty;
        private string _firstName = string.Empty;
        private string _middlename = string.Empty;
        private string _titleName = string.Empty;
        private string _suffixName = string.Empty;

        /// <summary>
        /// Creates an instance of the <see cref="Name"/> class with the provided name parts.
        /// </summary>
        /// <param name="lastName">The last name(surname)part of the name.</param>
        /// <param name="firstName">The first name(given name) part of the name.</param>
        /// <param name="middlename">The middle name(additional names) part of the name.</param>
        /// <param name="honorificPrefix">The honorific prefix(title name) part of the name.</param>
        /// <param name="honorificSuffix">The honorific suffix(suffix name) part of the name.</param>
        public Name(string lastName, string firstName, string middlename, string honorificPrefix, string honorificSuffix)
        {
            _lastName = lastName;
            _firstName = firstName;
            _middlename = middlename;
            _titleName = honorificPrefix;
            _suffixName = honorificSuffix;
        }

        private string ToValueString()
        {
            // Empty parts still produce their separators: last "L", first "F", title "T" and
            // nothing else gives "L;F;;T;".
            return string.Format("{0};{1};{2};{3};{4}", _lastName, _firstName, _middlename, _titleName, _suffixName);
        }

        /// <summary>
        /// Builds a Name from parts already separated, with no decoding; additionalNames becomes
        /// the middle name.
        /// </summary>
        internal static Name Parse(string lastName, string firstName, string additionalNames, string honorificPrefix, string honorificSuffix)
        {
            return new Name(lastName, firstName, additionalNames, honorificPrefix, honorificSuffix);
        }

        /// <summary>
        /// The first piece is read without a count check, so VCardUtil.GetValueSubstrings must
        /// return at least one element. Each later piece is decoded with VCardUtil.convertHexCode3
        /// only if present. Three pieces fill last, first and middle name and leave title and
        /// suffix empty.
        /// </summary>
        internal static Name Parse(VCardItem item)
        {
            string lastName = string.Empty;
            string firstName = string.Empty;
            string middleName = string.Empty;
            string suffixName = string.Empty;
            string titleName = string.Empty;

            List<string> array = VCardUtil.GetValueSubstrings(item.Value);
            lastName = VCardUtil.convertHexCode3(array[0], item);
            if (array.Count >= 2)
            {
                firstName = VCardUtil.convertHexCode3(array[1], item);
                if (array.Count >= 3)
                {
                    middleName = VCardUtil.convertHexCode3(array[2], item);
                    if (array.Count >= 4)
                    {
                        // The fourth piece becomes the title, which the constructor takes as its
                        // honorific prefix argument.
                        titleName = VCardUtil.convertHexCode3(array[3], item);
                        if (array.Count >= 5)
                        {
                            suffixName = VCardUtil.convertHexCode3(array[4], item);
                        }
                    }
                }
            }
            return new Name(lastName, firstName, middleName, titleName, suffixName);
        }
    }
}
