using Kies.Plugin.AStore.Controllers.Manager;
using System;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    /// <summary>
    /// Converts between region codes, mobile country codes (GALSAREN) and the store's nation codes and
    /// country names. Unknown values return an empty string. The first three methods call ToLower
    /// on the input where noted, so a null input throws there.
    /// </summary>
    public static class GalsarenConverter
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

        /// <summary>
        /// The match is exact and case-sensitive on the three-digit string, with no trimming.
        /// Several MCCs share one nation: 234 and 235 give "uk", 310 through 316 give "us", 404 and
        /// 405 give "in", 440 and 441 give "jp", and 424, 430 and 431 give "ae". "998" gives "glb".
        /// Anything else gives an empty string.
        /// </summary>
        public static string GALSARENToAStoreNationCode(String GALSARENCode)
        {
            switch (GALSARENCode)
            {

                case "202":
                    return "gr";

                case "204":
                    return "nl";

                case "206":
                    return "be";

                case "208":
                    return "fr";

                case "214":
                    return "es";

                case "216":
                    return "hu";

                case "218":
                    return "ba";

                case "219":
                    return "hr";

                case "220":
                    return "rs";

                case "222":
                    return "it";

                case "226":
                    return "ro";

                case "228":
                    return "ch";

                case "230":
                    return "cz";

                case "231":
                    return "sk";

                case "232":
                    return "at";

                case "234":
                case "235":
                    return "uk";

                case "238":
                    return "dk";

                case "240":
                    return "se";

                case "242":
                    return "no";

                case "244":
                    return "fi";

                case "246":
                    return "lt";

                case "247":
                    return "lv";

                case "248":
                    return "ee";

                case "250":
                    return "ru";

                case "255":
                    return "ua";

                case "257":
                    return "by";

                case "259":
                    return "md";

                case "260":
                    return "pl";

                case "262":
                    return "de";

                case "268":
                    return "pt";

                case "270":
                    return "lu";

                case "272":
                    return "ie";

                case "274":
                    return "is";

                case "276":
                    return "al";

                case "280":
                    return "cy";

                case "282":
                    return "ge";

                case "283":
                    return "am";

                case "284":
                    return "bg";

                case "286":
                    return "tr";

                case "293":
                    return "si";

                case "294":
                    return "mk";

                case "297":
                    return "me";

                case "302":
                    return "ca";

                case "310":
                case "311":
                case "312":
                case "313":
                case "314":
                case "315":
                case "316":
                    return "us";

                case "330":
                    return "pr";

                case "334":
                    return "mx";

                case "338":
                    return "jm";

                case "363":
                    return "aw";

                case "370":
                    return "do";

                case "374":
                    return "tt";

                case "400":
                    return "az";

                case "401":
                    return "kz";

                case "404":
                case "405":
                    return "in";

                case "410":
                    return "pk";

                case "413":
                    return "lk";

                case "414":
                    return "mm";

                case "415":
                    return "lb";

                case "416":
                    return "jo";

                case "417":
                    return "sy";

                case "418":
                    return "iq";

                case "419":
                    return "kw";

                case "420":
                    return "sa";

                case "421":
                    return "ye";

                case "422":
                    return "om";

                case "423":
                    return "ps";

                case "424":
                    return "ae";

                case "425":
                    return "il";

                case "426":
                    return "bh";

                case "427":
                    return "qa";

                case "429":
                    return "np";

                case "430":
                case "431":
                    return "ae";

                case "432":
                    return "ir";

                case "434":
                    return "uz";

                case "440":
                case "441":
                    return "jp";

                case "450":
                    return "kr";

                case "452":
                    return "vn";

                case "454":
                    return "hk";

                case "455":
                    return "mo";

                case "456":
                    return "kh";

                case "457":
                    return "la";

                case "460":
                    return "cn";

                case "466":
                    return "tw";

                case "470":
                    return "bd";

                case "502":
                    return "my";

                case "505":
                    return "au";

                case "510":
                    return "id";

                case "515":
                    return "ph";

                case "520":
                    return "th";

                case "525":
                    return "sg";

                case "530":
                    return "nz";

                case "602":
                    return "eg";

                case "603":
                    return "dz";

                case "604":
                    return "ma";

                case "605":
                    return "tn";

                case "606":
                    return "ly";

                case "608":
                    return "sn";

                case "612":
                    return "ci";

                case "617":
                    return "mu";

                case "620":
                    return "gh";

                case "621":
                    return "ng";

                case "624":
                    return "cm";

                case "629":
                    return "cg";

                case "630":
                    return "cd";

                case "631":
                    return "ao";

                case "634":
                    return "sd";

                case "639":
                    return "ke";

                case "640":
                    return "tz";

                case "641":
                    return "ug";

                case "643":
                    return "mz";

                case "647":
                    return "re";

                case "649":
                    return "na";

                case "652":
                    return "bw";

                case "655":
                    return "za";

                case "704":
                    return "gt";

                case "706":
                    return "sv";

                case "708":
                    return "hn";

                case "710":
                    return "ni";

                case "712":
                    return "cr";

                case "714":
                    return "pa";

                case "716":
                    return "pe";

                case "722":
                    return "ar";

                case "724":
                    return "br";

                case "730":
                    return "cl";

                case "732":
                    return "co";

                case "734":
                    return "ve";

                case "740":
                    return "ec";

                case "744":
                    return "py";

                case "748":
                    return "uy";

                case "998":
                    return "glb";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// This is the reverse of GALSARENToAStoreNationCode, but where several MCCs share one nation it
        /// returns only one of them, for example "us" gives "310" and "ae" gives "424". A round
        /// trip from 311 therefore ends at 310. Both "glb" and "glb2" give "998". "ab" gives "363",
        /// which GALSARENToAStoreNationCode maps to "aw", so that pair does not round-trip. Input is
        /// lowercased.
        /// </summary>
        public static string AStoreNationCodeToGALSAREN(String AStoreNationCode)
        {
            switch (AStoreNationCode.ToLower())
            {

                case "uk":
                    return "234";

                case "ab":
                    return "363";

                case "ae":
                    return "424";

                case "al":
                    return "276";

                case "am":
                    return "283";

                case "ao":
                    return "631";

                case "ar":
                    return "722";

                case "at":
                    return "232";

                case "au":
                    return "505";

                case "az":
                    return "400";

                case "ba":
                    return "218";

                case "bd":
                    return "470";

                case "be":
                    return "206";

                case "bg":
                    return "284";

                case "bh":
                    return "426";

                case "br":
                    return "724";

                case "bw":
                    return "652";

                case "by":
                    return "257";

                case "ca":
                    return "302";

                case "cd":
                    return "630";

                case "cg":
                    return "629";

                case "ch":
                    return "228";

                case "ci":
                    return "612";

                case "cl":
                    return "730";

                case "cm":
                    return "624";

                case "cn":
                    return "460";

                case "co":
                    return "732";

                case "cr":
                    return "712";

                case "cz":
                    return "230";

                case "cy":
                    return "280";

                case "de":
                    return "262";

                case "dk":
                    return "238";

                case "do":
                    return "370";

                case "dz":
                    return "603";

                case "ec":
                    return "740";

                case "ee":
                    return "248";

                case "eg":
                    return "602";

                case "es":
                    return "214";

                case "fi":
                    return "244";

                case "fr":
                    return "208";

                case "ge":
                    return "282";

                case "gh":
                    return "620";

                case "gr":
                    return "202";

                case "gt":
                    return "704";

                case "hk":
                    return "454";

                case "hn":
                    return "708";

                case "hr":
                    return "219";

                case "hu":
                    return "216";

                case "id":
                    return "510";

                case "ie":
                    return "272";

                case "il":
                    return "425";

                case "in":
                    return "404";

                case "iq":
                    return "418";

                case "ir":
                    return "432";

                case "is":
                    return "274";

                case "it":
                    return "222";

                case "jm":
                    return "338";

                case "jo":
                    return "416";

                case "jp":
                    return "440";

                case "ke":
                    return "639";

                case "kh":
                    return "456";

                case "kr":
                    return "450";

                case "kw":
                    return "419";

                case "kz":
                    return "401";

                case "la":
                    return "457";

                case "lb":
                    return "415";

                case "lk":
                    return "413";

                case "lt":
                    return "246";

                case "lu":
                    return "270";

                case "lv":
                    return "247";

                case "ly":
                    return "606";

                case "ma":
                    return "604";

                case "md":
                    return "259";

                case "me":
                    return "297";

                case "mk":
                    return "294";

                case "mm":
                    return "414";

                case "mo":
                    return "455";

                case "mu":
                    return "617";

                case "mx":
                    return "334";

                case "my":
                    return "502";

                case "mz":
                    return "643";

                case "na":
                    return "649";

                case "ng":
                    return "621";

                case "ni":
                    return "710";

                case "nl":
                    return "204";

                case "no":
                    return "242";

                case "np":
                    return "429";

                case "nz":
                    return "530";

                case "om":
                    return "422";

                case "pa":
                    return "714";

                case "pe":
                    return "716";

                case "ph":
                    return "515";

                case "pk":
                    return "410";

                case "pl":
                    return "260";

                case "ps":
                    return "423";

                case "pt":
                    return "268";

                case "py":
                    return "744";

                case "qa":
                    return "427";

                case "re":
                    return "647";

                case "ro":
                    return "226";

                case "rs":
                    return "220";

                case "ru":
                    return "250";

                case "sa":
                    return "420";

                case "sd":
                    return "634";

                case "se":
                    return "240";

                case "sg":
                    return "525";

                case "si":
                    return "293";

                case "sk":
                    return "231";

                case "sn":
                    return "608";

                case "sv":
                    return "706";

                case "sy":
                    return "417";

                case "tt":
                    return "374";

                case "th":
                    return "520";

                case "tn":
                    return "605";

                case "tr":
                    return "286";

                case "tw":
                    return "466";

                case "tz":
                    return "640";

                case "ua":
                    return "255";

                case "ug":
                    return "641";

                case "us":
                    return "310";

                case "pr":
                    return "330";

                case "uy":
                    return "748";

                case "uz":
                    return "434";

                case "ve":
                    return "734";

                case "vn":
                    return "452";

                case "ye":
                    return "421";

                case "za":
                    return "655";

                case "glb":
                    return "998";

                case "glb2":
                    return "998";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Keep this table's keys in step with GALSARENToAStoreNationCode so that every GALSAREN that has a
        /// nation code also has a name. The match is exact, and unknown codes give an empty string.
        /// </summary>
        public static string GALSARENToCountryName(String GALSARENCode)
        {
            switch (GALSARENCode)
            {
                case "202":
                    return "Greece";

                case "204":
                    return "Netherlands";

                case "206":
                    return "Belgium";

                case "208":
                    return "France";

                case "214":
                    return "Spain";

                case "216":
                    return "Hungary";

                case "218":
                    return "Bosnia and Herzegovina";

                case "219":
                    return "Croatia";

                case "220":
                    return "Serbia";

                case "222":
                    return "Italy";

                case "226":
                    return "Romania";

                case "228":
                    return "Switzerland";

                case "230":
                    return "Czech Republic";

                case "231":
                    return "Slovakia";

                case "232":
                    return "Austria";

                case "234":
                case "235":
                    return "United Kingdom";

                case "238":
                    return "Denmark";

                case "240":
                    return "Sweden";

                case "242":
                    return "Norway";

                case "244":
                    return "Finland";

                case "246":
                    return "Lithuania";

                case "247":
                    return "Latvia";

                case "248":
                    return "Estonia";

                case "250":
                    return "Russian Federation";

                case "255":
                    return "Ukraine";

                case "257":
                    return "Belarus";

                case "259":
                    return "Moldova";

                case "260":
                    return "Poland";

                case "262":
                    return "Germany";

                case "268":
                    return "Portugal";

                case "270":
                    return "Luxembourg";

                case "272":
                    return "Ireland";

                case "274":
                    return "Iceland";

                case "276":
                    return "Albania";

                case "280":
                    return "Cyprus";

                case "282":
                    return "Georgia";

                case "283":
                    return "Armenia";

                case "284":
                    return "Bulgaria";

                case "286":
                    return "Turkey";

                case "293":
                    return "Slovenia";

                case "294":
                    return "Republic of Macedonia";

                case "297":
                    return "Montenegro";

                case "302":
                    return "Canada";

                case "310":
                case "311":
                case "312":
                case "313":
                case "314":
                case "315":
                case "316":
                    return "United States of America";

                case "330":
                    return "Puerto Rico";

                case "334":
                    return "Mexico";

                case "338":
                    return "Jamaica";

                case "363":
                    return "Aruba";

                case "370":
                    return "Dominican Republic";

                case "374":
                    return "Trinidad and Tobago";

                case "400":
                    return "Azerbaijan Republic";

                case "401":
                    return "Kazakhstan";

                case "404":
                case "405":
                    return "India";

                case "410":
                    return "Pakistan";

                case "413":
                    return "Sri Lanka";

                case "414":
                    return "Myanmar";

                case "415":
                    return "Lebanon";

                case "416":
                    return "Jordan";

                case "417":
                    return "Syria";

                case "418":
                    return "Iraq";

                case "419":
                    return "Kuwait";

                case "420":
                    return "Saudi Arabia";

                case "421":
                    return "Yemen";

                case "422":
                    return "Oman";

                case "423":
                    return "Palestine";

                case "424":
                    return "United Arab Emirates";

                case "425":
                    return "Israel";

                case "426":
                    return "Bahrain";

                case "427":
                    return "Qatar";

                case "429":
                    return "Nepal";

                case "430":
                case "431":
                    return "United Arab Emirates";

                case "432":
                    return "Iran";

                case "434":
                    return "Uzbekistan";

                case "440":
                case "441":
                    return "Japan";

                case "450":
                    return "Korea";

                case "452":
                    return "Viet Nam";

                case "454":
                    return "Hong Kong";

                case "455":
                    return "Macau";

                case "456":
                    return "Cambodia";

                case "457":
                    return "Laos";

                case "460":
                    return "China";

                case "466":
                    return "Taiwan";

                case "470":
                    return "Bangladesh";

                case "502":
                    return "Malaysia";

                case "505":
                    return "Australia";

                case "510":
                    return "Indonesia";

                case "515":
                    return "Philippines";

                case "520":
                    return "Thailand";

                case "525":
                    return "Singapore";

                case "530":
                    return "New Zealand";

                case "602":
                    return "Egypt";

                case "603":
                    return "Algeria";

                case "604":
                    return "Morocco";

                case "605":
                    return "Tunisia";

                case "606":
                    return "Libya";

                case "608":
                    return "Senegal";

                case "612":
                    return "Côte d'Ivoire";

                case "617":
                    return "Mauritius";

                case "620":
                    return "Ghana";

                case "621":
                    return "Nigeria";

                case "624":
                    return "Cameroon";

                case "629":
                    return "Republic of the Congo";

                case "630":
                    return "Democratic Republic of the Congo";

                case "631":
                    return "Angola";

                case "634":
                    return "Sudan";

                case "639":
                    return "Kenya";

                case "640":
                    return "Tanzania";

                case "641":
                    return "Uganda";

                case "643":
                    return "Mozambique";

                case "647":
                    return "Réunion";

                case "649":
                    return "Namibia";

                case "652":
                    return "Botswana";

                case "655":
                    return "South Africa";

                case "704":
                    return "Guatemala";

                case "706":
                    return "El Salvador";

                case "708":
                    return "Honduras";

                case "710":
                    return "Nicaragua";

                case "712":
                    return "Costa Rica";

                case "714":
                    return "Panama";

                case "716":
                    return "Peru";

                case "722":
                    return "Argentine Republic";

                case "724":
                    return "Brazil";

                case "730":
                    return "Chile";

                case "732":
                    return "Colombia";

                case "734":
                    return "Venezuela";

                case "740":
                    return "Ecuador";

                case "744":
                    return "Paraguay";

                case "748":
                    return "Uruguay";

                case "998":
                    return "Global";

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns the language code from the AStore manager without changing it.
        /// AStoreStatic.AStoreManagerRef must already be set.
        /// </summary>
        public static String GetCultureInfoFromKiesReg()
        {
            var language = AStoreStatic.AStoreManagerRef.GetKiesLanguageCode;

            return language;
        }
    }
}
