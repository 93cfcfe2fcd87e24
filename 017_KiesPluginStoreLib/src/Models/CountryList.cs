/*
 * Wraps the sequence of countries under one continent.
 */
using System.Collections.Generic;

namespace Kies.Plugin.StoreLib.Models
{
    public class CountryList : IContentsStoreModel
    {
        public IEnumerable<Country> Countrys { get; set; }
    }
}
