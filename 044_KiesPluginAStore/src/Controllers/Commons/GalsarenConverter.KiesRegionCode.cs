using System;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    /// <summary>
    /// Converts between region codes, mobile country codes (GALSAREN) and the store's nation codes and
    /// country names. Unknown values return an empty string. The first three methods call ToLower
    /// on the input where noted, so a null input throws there.
    /// </summary>
    public static partial class GalsarenConverter
    {
        /// <summary>
        /// Input is lowercased. Codes not in the table pass through lowercased, for example "FR"
        /// becomes "fr". Several entries turn currency-like or other codes into nation codes, for
        /// example "usd" becomes "pr" and "th" becomes "tt". Because "th" maps away, "thb" is the
        /// entry that gives "th".
        /// </summary>
        public static string KiesRegionCodeToAStoreNationCode(string kiesRegion)
        {
            switch (kiesRegion.ToLower())
            {
                case "gb":
                    return "uk";
                case "gtq":
                    return "gt";
                case "pen":
                    return "pe";
                case "thb":
                    return "th";
                case "usd":
                    return "pr";
                case "uyu":
                    return "uy";
                case "th":
                    return "tt";
                case "an":
                    return "nl";
                default:
                    return kiesRegion.ToLower();
            }
        }
    }
}
