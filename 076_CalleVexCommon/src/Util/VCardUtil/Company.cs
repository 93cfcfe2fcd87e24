/*
 * Holds a company name and department pair, built either from two plain strings or from one
 * semicolon-separated vCard value.
 */
using System;
using CalleVex.Common.Data;

namespace CalleVex.Common.Util.VCardUtil
{
    public class Company
    {
        private string _companyName = string.Empty;
        private string _departMent = string.Empty;

        /// <summary>
        /// Stores the arguments as given, so a null argument replaces the empty-string defaults.
        /// </summary>
        public Company(string companyName, string departMent)
        {
            _companyName = companyName;
            _departMent = departMent;
        }

        public string CompanyName
        {
            get
            {
                return _companyName;
            }
            set
            {
                _companyName = value;
            }
        }

        public string DepartMent
        {
            get
            {
                return _departMent;
            }
            set
            {
                _departMent = value;
            }
        }

        internal static Company Parse(string companyName, string departMent)
        {
            return new Company(companyName, departMent);
        }

        /// <summary>
        /// Splits the raw value on ';' and decodes the first two parts with
        /// VCardUtil.convertHexCode2. Later parts are dropped, and a missing second part leaves the
        /// department empty. Example: "Acme;Sales;West" takes the company from "Acme" and the
        /// department from "Sales". Split always yields at least one element, so the first check
        /// always passes.
        /// </summary>
        internal static Company Parse(VCardItem item)
        {
            string _companyName = string.Empty;
            string _departMent = string.Empty;

            string[] values = item.Value.Split(new char[] { ';' });
            if (values.Length >= 1)
            {
                _companyName = VCardUtil.convertHexCode2(values[0]);
            }

            if (values.Length >= 2)
            {
                _departMent = VCardUtil.convertHexCode2(values[1]);
            }

            return new Company(_companyName, _departMent);
        }
    }
}
