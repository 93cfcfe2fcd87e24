/*
 * Holds the five parts of a structured vCard name in the order last, first, middle, prefix,
 * suffix. A Name can be built from separate strings or by splitting a vCard item value on
 * semicolons. ToValueString joins the parts back in that same order.
 */
using System;
using System.Windows.Annotations;

namespace CalleVex.Common.Util.VCardUtil
{
    public class Name
    {
        private string _lastName = string.Empty;
        public string LastName 
        {
            get
            {
                return _lastName;
            }
            set
            {
                _lastName = value;
            }
        }

        private string _firstName = string.Empty;
        public string FirstName 
        {
            get
            {
                return _firstName;
            }
            set
            {
                _firstName = value;
            }
        }

        private string _middlename = string.Empty;
        public string MiddleName
        {
            get
            {
                return _middlename;
            }
            set
            {
                _middlename = value;
            }
        }

        private string _titleName = string.Empty;
        public string TitleName
        {
            get
            {
                return _titleName;
            }
            set
            {
                _titleName = value;
            }
        }

        private string _suffixName = string.Empty;
        public string SuffixName
        {
            get
            {
                return _suffixName;
            }
            set
            {
                _suffixName = value;
            }
        }

        /// <summary>
        /// The field initializers are always overwritten here, so a null argument is stored as null
        /// rather than as an empty string.
        /// </summary>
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
            // For the parts "last", "first", "", "Dr.", "" the result is "last;first;;Dr.;". Parts
            // are not escaped, so a part containing ';' would not split back into the same five
            // fields.
            return _lastName + ";" + _firstName + ";" + _middlename  + ";" + _titleName + ";" + _suffixName;
        }

        internal static Name Parse(string lastName, string firstName, string additionalNames, string honorificPrefix, string honorificSuffix)
        {
            return new Name(lastName, firstName, additionalNames, honorificPrefix, honorificSuffix);
        }

        /// <summary>
        /// Missing trailing fields stay empty and fields past the fifth are dropped; for example,
        /// "A;B" gives last name "A", first name "B" and three empty parts. Split always yields at
        /// least one element, so the first check always passes.
        /// </summary>
        internal static Name Parse(VCardItem item)
        {
            string lastName = string.Empty;
            string firstName = string.Empty;
            string middlename = string.Empty;
            string hPrefix = string.Empty;
            string hSuffix = string.Empty;

            string[] splitedData = item.Value.Split(new char[] { ';' });
            if (splitedData.Length >= 1) lastName = splitedData[0];
            if (splitedData.Length >= 2) firstName = splitedData[1];
            if (splitedData.Length >= 3) middlename = splitedData[2];
            if (splitedData.Length >= 4) hPrefix = splitedData[3];
            if (splitedData.Length >= 5) hSuffix = splitedData[4];

            return new Name(lastName, firstName, middlename, hPrefix, hSuffix);
        }
    }
}
