using System.Collections.Generic;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// This class represents a company or a company member.
    /// </summary>
    public class Company
    {
        private string _companyName = string.Empty;
        private string _departMent = string.Empty;
        private string _jobTitle = string.Empty;

        /// <summary>
        /// Creates an instance of the <see cref="Company"/> class with the provided company name,departmant name, and job title.
        /// </summary>
        /// <param name="companyName">The name of the company.</param>
        /// <param name="departMent">Department name in the company.</param>
        /// <param name="jobTitle">The title of a person's post in the company.</param>
        public Company(string companyName, string departMent, string jobTitle)
        {
            _companyName = companyName;
            _departMent = departMent;
            _jobTitle = jobTitle;
        }

        /// <summary>
        /// Gets/Sets the name of the company.
        /// </summary>
        /// <value>The company name.</value>
        public string CompanyName
        {
            get { return _companyName; }
            set { _companyName = value; }
        }

        /// <summary>
        /// Gets/Sets the department in the company.
        /// </summary>
        /// <value>The department.</value>
        public string DepartMent
        {
            get { return _departMent; }
            set { _departMent = value; }
        }

        /// <summary>
        /// Gets/Sets the job title in the company.
        /// </summary>
        /// <value>The job title.</value>
        public string JobTitle
        {
            get { return _jobTitle; }
            set { _jobTitle = value; }
        }

        #region Privage methods

        internal static Company Parse(string companyName, string departMent)
        {
            return new Company(companyName, departMent, string.Empty);
        }

        /// <summary>
        /// Splits the vCard ORG value into company, department and job title in that order; missing
        /// trailing parts stay empty.
        /// </summary>
        internal static Company Parse(VCardItem item)
        {
            string company = string.Empty;
            string department = string.Empty;
            string jobtitle = string.Empty;

            List<string> array = VCardUtil.GetValueSubstrings(item.Value);
            // Indexes the first part without a count check, so this relies on GetValueSubstrings
            // returning at least one element.
            company = VCardUtil.convertHexCode3(array[0], item);
            if (array.Count >= 2)
            {
                department = VCardUtil.convertHexCode3(array[1], item);
                if (array.Count >= 3)
                {
                    jobtitle = VCardUtil.convertHexCode3(array[2], item);
                }
            }
            return new Company(company, department, jobtitle);
        }
        #endregion
    }
}
