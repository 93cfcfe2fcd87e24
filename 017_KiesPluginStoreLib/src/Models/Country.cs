/*
 * Holds one country entry with code, name, domain and resource address, plus a flag image URI
 * derived from the code.
 */
using System;

namespace Kies.Plugin.StoreLib.Models
{
    public class Country : IContentsStoreModel
    {
        private string imageUrl;

        public string CountryCode { get; set; }

        public string CountryName { get; set; }

        public string CpDomain { get; set; }

        public string ResourceUrl { get; set; }

        public string ImgUrl
        {
            get
            {
                if (CountryCode != string.Empty)
                {
                    imageUrl = String.Format("pack://application:,,,/StoreLib;component/Images/Country/{0}.png", CountryCode);
                    return imageUrl;
                }
                else if (string.IsNullOrEmpty(imageUrl))
                {
                    imageUrl = null;
                }
                return imageUrl;
            }
            set
            {
                imageUrl = value;
            }
        }
    }
}
