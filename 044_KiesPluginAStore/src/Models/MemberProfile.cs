#pragma warning disable 1591
#pragma warning disable 1587
namespace Kies.Plugin.AStore.Models
{
    /// <summary>
    /// Class MemberProfile.
    /// </summary>
    public class MemberProfile : AStoreModelBase
    {
        /// <summary>
        /// Gets or sets the email.
        /// </summary>
        /// <value>The email.</value>
        public string Email { get; set; }

        /// <summary>
        /// Gets or sets the gender code.
        /// </summary>
        /// <value>The gender code.</value>
        public string GenderCode { get; set; }

        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        /// <value>The first name.</value>
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        /// <value>The last name.</value>
        public string LastName { get; set; }

        /// <summary>
        /// Gets or sets the birth year.
        /// </summary>
        /// <value>The birth year.</value>
        public string BirthYear { get; set; }
        
        /// <summary>
        /// Gets or sets the birth month.
        /// </summary>
        /// <value>The birth month.</value>
        public string BirthMonth { get; set; }

        /// <summary>
        /// Gets or sets the birth date.
        /// </summary>
        /// <value>The birth date.</value>
        public string BirthDate { get; set; }

        /// <summary>
        /// Gets or sets the country ID.
        /// </summary>
        /// <value>The country ID.</value>
        public string CountryID { get; set; }
        
        /// <summary>
        /// Gets or sets the name of the country.
        /// </summary>
        /// <value>The name of the country.</value>
        public string CountryName { get; set; }
    
        /// <summary>
        /// Gets or sets the news agreement YN.
        /// </summary>
        /// <value>The news agreement YN.</value>
        public string NewsAgreementYN { get; set; }
        
        /// <summary>
        /// Gets or sets the easy buy YN.
        /// </summary>
        /// <value>The easy buy YN.</value>
        public string EasyBuyYN { get; set; }
        
        /// <summary>
        /// Gets or sets the PPCYN.
        /// </summary>
        /// <value>The PPCYN.</value>
        public string PpcYN { get; set; }
    
        /// <summary>
        /// Gets or sets the pg URL.
        /// </summary>
        /// <value>The pg URL.</value>
        public string PgUrl { get; set; }
    }
}
