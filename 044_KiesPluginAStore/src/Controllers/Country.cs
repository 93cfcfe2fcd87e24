/*
 * Holds a country's store settings as three settable strings, GALSAREN, Domain and StoreType. Each
 * stays null until it is assigned.
 */
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.Controllers
{
    public sealed class Country
    {
        public string GALSAREN
        {
            get;
            set;
        }

        public string Domain
        {
            get;
            set;
        }

        public string StoreType
        {
            get;
            set;
        }
    }
}
