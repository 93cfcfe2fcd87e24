/*
 * Pairs a continent's name with its list of countries.
 */
namespace Kies.Plugin.StoreLib.Models
{
    public class Continent : IContentsStoreModel
    {
        public string ContinentName { get; set; }

        public CountryList CountryList { get; set; }
    }
}
