/*
 * Holds all continents together with the current country code.
 */
using System.Collections.Generic;

namespace Kies.Plugin.StoreLib.Models
{
    public class ContinentList : IContentsStoreModel
    {
        public IEnumerable<Continent> Continents { get; set; }
        
        public string CurrnetCountryCode { get; set; }
    }
}
