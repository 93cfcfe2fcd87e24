/*
 * Translates between three kinds of codes: loose region strings, three-digit mobile country codes
 * and two-letter nation codes. It also turns a mobile country code into an English country name.
 * Each method is one self-contained switch with no shared state, so the methods can be called in
 * any order. The methods that lowercase their input first throw on null, while the exact-match
 * methods send null and unknown input to string.Empty. The forward and reverse tables are not
 * inverses: several codes collapse onto one nation and the reverse returns a single
 * representative, so chaining them can change a value. The last method only passes through a
 * language code read from a shared manager.
 */
using System;

namespace CalleVex.Widget.AStore.Controllers.Commons
{
    public static class GalsarenConverter
    {
        /// <summary>
        /// Normalizes a region string into a nation code by lowercasing it and remapping a short
        /// list of values that differ between the two forms. Anything not listed passes through
        /// lowercased, so "DE" becomes "de" and "XYZ" becomes "xyz", with no check that the result
        /// is known to the other methods here.
        /// </summary>
        public static string KiesRegionCodeToAStoreNationCode(string kiesRegion)
        {
            // ToLower is called with no culture argument, so the current culture's casing rules
            // apply. A null argument throws NullReferenceException here, before any matching
            // happens.
            string lRegion = kiesRegion.ToLower();
            // Matching is on the lowercased string, so "GB", "Gb" and "gb" all take the same
            // branch. Surrounding whitespace is not trimmed, so " gb" falls to the default and
            // comes back unchanged as " gb".
            switch (lRegion)
            {
                // This is the only input here that turns into "uk". AStoreNationCodeToGALSAREN
                // accepts "uk" but has no "gb" key, so this step is what lets a "gb" region reach
                // code "234".
                case "gb":
                    return "uk";
                // Three-letter inputs such as this one are shortened to two letters. For example
                // "GTQ" lowercases to "gtq" and returns "gt", which AStoreNationCodeToGALSAREN
                // maps to "704".
                case "gtq":
                    return "gt";
                // "pen" returns "pe", which the reverse map turns into "716", the code
                // GALSARENToCountryName names Peru.
                case "pen":
                    return "pe";
                // "thb" returns "th", which the reverse map turns into "520". The two-letter input
                // "th" is handled differently below.
                case "thb":
                    return "th";
                // "usd" yields "pr", not "us". Chained into AStoreNationCodeToGALSAREN it gives
                // "330", the code GALSARENToCountryName names Puerto Rico, rather than "310".
                case "usd":
                    return "pr";
                // "uyu" returns "uy", which the reverse map turns into "748".
                case "uyu":
                    return "uy";
                // A region of "th" becomes "tt", while "thb" becomes "th", so the input "th" never
                // comes back as "th". Chained into the reverse map, "th" gives "374" and "thb"
                // gives "520".
                case "th":
                    return "tt";
                // "an" becomes "nl", which the reverse map turns into "204", the code
                // GALSARENToCountryName names Netherlands.
                case "an":
                    return "nl";
                // Unlisted values are returned lowercased rather than rejected, so the result may
                // be a string no other method here recognizes. AStoreNationCodeToGALSAREN then
                // returns string.Empty for it.
                default:
                    return lRegion;
            }
        }

        /// <summary>
        /// Maps a three-digit code to a two-letter nation code by exact, case-sensitive string
        /// comparison, with no trimming or numeric parsing. So "0202", " 202" and "202 " all miss.
        /// Null also falls to the default, because a C# string switch on null matches no case
        /// label.
        /// </summary>
        public static string GALSARENToAStoreNationCode(string GALSARENCode)
        {
            // res is assigned in every branch, including the default, so it is always definitely
            // assigned at the return and is never null.
            string res;
            // The switch is on the raw argument, and nothing is lowercased first. Every key is
            // digits only, so case never matters here.
            switch (GALSARENCode)
            {
                // C# rejects duplicate case labels at compile time, so each code can appear only
                // once in this switch. One nation code, however, can be the result of several
                // cases.
                case "202":
                    res = "gr";
                    break;

                // "204" yields "nl", the same nation an "an" region reaches through
                // KiesRegionCodeToAStoreNationCode. The reverse map sends "nl" back to "204".
                case "204":
                    res = "nl";
                    break;

                case "206":
                    res = "be";
                    break;

                case "208":
                    res = "fr";
                    break;

                case "214":
                    res = "es";
                    break;

                case "216":
                    res = "hu";
                    break;

                case "218":
                    res = "ba";
                    break;

                case "219":
                    res = "hr";
                    break;

                case "220":
                    res = "rs";
                    break;

                case "222":
                    res = "it";
                    break;

                case "226":
                    res = "ro";
                    break;

                case "228":
                    res = "ch";
                    break;

                case "230":
                    res = "cz";
                    break;

                case "231":
                    res = "sk";
                    break;

                case "232":
                    res = "at";
                    break;

                // Several mobile country codes can share one nation code, as with 234 and 235
                // here. AStoreNationCodeToGALSAREN returns only one of them, so a round trip is not
                // guaranteed to reproduce the input code.
                case "234":
                case "235":
                    res = "uk";
                    break;

                case "238":
                    res = "dk";
                    break;

                case "240":
                    res = "se";
                    break;

                case "242":
                    res = "no";
                    break;

                case "244":
                    res = "fi";
                    break;

                case "246":
                    res = "lt";
                    break;

                case "247":
                    res = "lv";
                    break;

                case "248":
                    res = "ee";
                    break;

                case "250":
                    res = "ru";
                    break;

                case "255":
                    res = "ua";
                    break;

                case "257":
                    res = "by";
                    break;

                case "259":
                    res = "md";
                    break;

                case "260":
                    res = "pl";
                    break;

                case "262":
                    res = "de";
                    break;

                case "268":
                    res = "pt";
                    break;

                case "270":
                    res = "lu";
                    break;

                case "272":
                    res = "ie";
                    break;

                case "274":
                    res = "is";
                    break;

                case "276":
                    res = "al";
                    break;

                case "280":
                    res = "cy";
                    break;

                case "282":
                    res = "ge";
                    break;

                case "283":
                    res = "am";
                    break;

                case "284":
                    res = "bg";
                    break;

                case "286":
                    res = "tr";
                    break;

                case "293":
                    res = "si";
                    break;

                case "294":
                    res = "mk";
                    break;

                case "297":
                    res = "me";
                    break;

                case "302":
                    res = "ca";
                    break;

                // Seven consecutive codes, "310" through "316", all yield "us". The reverse map
                // returns only "310", so "314" goes to "us" and back to "310".
                case "310":
                case "311":
                case "312":
                case "313":
                case "314":
                case "315":
                case "316":
                    res = "us";
                    break;

                // "330" is the code the reverse map returns for "pr". It is also where a "usd"
                // region ends up after passing through KiesRegionCodeToAStoreNationCode and the
                // reverse map.
                case "330":
                    res = "pr";
                    break;

                case "334":
                    res = "mx";
                    break;

                case "338":
                    res = "jm";
                    break;

                // "363" yields "aw", but the reverse map has no "aw" key and maps "ab" to "363"
                // instead. So "aw" sent back through AStoreNationCodeToGALSAREN returns
                // string.Empty.
                case "363":
                    res = "aw";
                    break;

                case "370":
                    res = "do";
                    break;

                // "374" yields "tt", the same value KiesRegionCodeToAStoreNationCode returns for a
                // "th" region. That region therefore reaches this code, not "520".
                case "374":
                    res = "tt";
                    break;

                case "400":
                    res = "az";
                    break;

                case "401":
                    res = "kz";
                    break;

                // "404" and "405" both yield "in", and the reverse map returns "404".
                case "404":
                case "405":
                    res = "in";
                    break;

                case "410":
                    res = "pk";
                    break;

                case "413":
                    res = "lk";
                    break;

                case "414":
                    res = "mm";
                    break;

                case "415":
                    res = "lb";
                    break;

                case "416":
                    res = "jo";
                    break;

                case "417":
                    res = "sy";
                    break;

                case "418":
                    res = "iq";
                    break;

                case "419":
                    res = "kw";
                    break;

                case "420":
                    res = "sa";
                    break;

                case "421":
                    res = "ye";
                    break;

                case "422":
                    res = "om";
                    break;

                case "423":
                    res = "ps";
                    break;

                case "424":
                    // "424" yields "ae", and so do "430" and "431" further down. "424" is the one
                    // the reverse map returns.
                    res = "ae";
                    break;

                case "425":
                    res = "il";
                    break;

                case "426":
                    res = "bh";
                    break;

                case "427":
                    res = "qa";
                    break;

                case "429":
                    res = "np";
                    break;

                // These two share the nation of "424" above, so "431" goes to "ae" and back to
                // "424".
                case "430":
                case "431":
                    res = "ae";
                    break;

                case "432":
                    res = "ir";
                    break;

                case "434":
                    res = "uz";
                    break;

                // "440" and "441" both yield "jp", and going back always gives "440".
                case "440":
                case "441":
                    res = "jp";
                    break;

                case "450":
                    res = "kr";
                    break;

                case "452":
                    res = "vn";
                    break;

                case "454":
                    res = "hk";
                    break;

                case "455":
                    res = "mo";
                    break;

                case "456":
                    res = "kh";
                    break;

                case "457":
                    res = "la";
                    break;

                case "460":
                    res = "cn";
                    break;

                case "466":
                    res = "tw";
                    break;

                case "470":
                    res = "bd";
                    break;

                case "502":
                    res = "my";
                    break;

                case "505":
                    res = "au";
                    break;

                case "510":
                    res = "id";
                    break;

                case "515":
                    res = "ph";
                    break;

                // "520" yields "th", which is what a "thb" region becomes in
                // KiesRegionCodeToAStoreNationCode. A plain "th" region is sent to "tt" instead,
                // so it never reaches this case through that path.
                case "520":
                    res = "th";
                    break;

                case "525":
                    res = "sg";
                    break;

                case "530":
                    res = "nz";
                    break;

                case "602":
                    res = "eg";
                    break;

                case "603":
                    res = "dz";
                    break;

                case "604":
                    res = "ma";
                    break;

                case "605":
                    res = "tn";
                    break;

                case "606":
                    res = "ly";
                    break;

                case "608":
                    res = "sn";
                    break;

                case "612":
                    res = "ci";
                    break;

                case "617":
                    res = "mu";
                    break;

                case "620":
                    res = "gh";
                    break;

                case "621":
                    res = "ng";
                    break;

                case "624":
                    res = "cm";
                    break;

                case "629":
                    res = "cg";
                    break;

                case "630":
                    res = "cd";
                    break;

                case "631":
                    res = "ao";
                    break;

                case "634":
                    res = "sd";
                    break;

                case "639":
                    res = "ke";
                    break;

                case "640":
                    res = "tz";
                    break;

                case "641":
                    res = "ug";
                    break;

                case "643":
                    res = "mz";
                    break;

                case "647":
                    res = "re";
                    break;

                case "649":
                    res = "na";
                    break;

                case "652":
                    res = "bw";
                    break;

                case "655":
                    res = "za";
                    break;

                // "704" is where a "gtq" region ends up once shortened to "gt" and passed through
                // the reverse map.
                case "704":
                    res = "gt";
                    break;

                case "706":
                    res = "sv";
                    break;

                case "708":
                    res = "hn";
                    break;

                case "710":
                    res = "ni";
                    break;

                case "712":
                    res = "cr";
                    break;

                case "714":
                    res = "pa";
                    break;

                // "716" is where a "pen" region ends up, by way of "pe".
                case "716":
                    res = "pe";
                    break;

                case "722":
                    res = "ar";
                    break;

                case "724":
                    res = "br";
                    break;

                case "730":
                    res = "cl";
                    break;

                case "732":
                    res = "co";
                    break;

                case "734":
                    res = "ve";
                    break;

                case "740":
                    res = "ec";
                    break;

                case "744":
                    res = "py";
                    break;

                // "748" is where a "uyu" region ends up, by way of "uy".
                case "748":
                    res = "uy";
                    break;

                // Any code not listed, including null, empty and codes with extra characters,
                // yields string.Empty rather than an exception. Callers detect an unknown code by
                // checking for an empty result.
                default:
                    res = string.Empty;
                    break;
            }
            return res;
        }

        public static string AStoreNationCodeToGALSAREN(string AStoreNationCode)
        {
            // Unlike the forward map, this method lowercases first, so "UK" and "uk" both give
            // "234". A null argument throws NullReferenceException, and ToLower again uses the
            // current culture's casing rules.
            switch (AStoreNationCode.ToLower())
            {
                // Some keys here, "ab" and "cs", are not produced by GALSARENToAStoreNationCode. "ab"
                // gives 363, which the forward map turns into "aw". "cs" gives 230, which the
                // forward map turns into "cz". A round trip through both methods can therefore
                // change the nation code.
                case "uk":
                    // Only "234" comes back for "uk", although the forward map also sends "235"
                    // there.
                    return "234";
                case "ab":
                    return "363";
                // "ae" has three forward codes ("424", "430" and "431"), and this returns the
                // first of them.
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
                case "cs":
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
                // "in" gives "404". "405" is never produced by this method, although the forward
                // map accepts it.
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
                // "jp" gives "440", so "441" does not survive a round trip.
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
                // "tt" maps to "374". Because KiesRegionCodeToAStoreNationCode turns "th" into
                // "tt", a "th" region arrives here and gets "374".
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
                // Of the seven codes the forward map sends to "us", only "310" comes back.
                case "us":
                    return "310";
                // "pr" sits out of alphabetical order next to "us". Case order has no effect on a
                // string switch, so new keys can go anywhere, but a repeated key will not compile.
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
                // Unknown keys return string.Empty rather than throwing. This includes "gb", which
                // KiesRegionCodeToAStoreNationCode turns into "uk" beforehand, and "aw".
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns an English display name for a mobile country code. The keys must stay in step
        /// with GALSARENToAStoreNationCode so that a code which resolves to a nation also resolves to a
        /// name. Unknown input and null return string.Empty.
        /// </summary>
        public static string GALSARENToCountryName(string GALSARENCode)
        {
            // Set in every branch, so the method never returns null.
            string res;
            // Exact, case-sensitive matching on the raw string. " 202" and "0202" therefore return
            // string.Empty, just like an unknown code.
            switch (GALSARENCode)
            {
                case "202":
                    res = "Greece";
                    break;

                case "204":
                    res = "Netherlands";
                    break;

                case "206":
                    res = "Belgium";
                    break;

                case "208":
                    res = "France";
                    break;

                case "214":
                    res = "Spain";
                    break;

                case "216":
                    res = "Hungary";
                    break;

                case "218":
                    res = "Bosnia and Herzegovina";
                    break;

                case "219":
                    res = "Croatia";
                    break;

                case "220":
                    res = "Serbia";
                    break;

                case "222":
                    res = "Italy";
                    break;

                case "226":
                    res = "Romania";
                    break;

                case "228":
                    res = "Switzerland";
                    break;

                case "230":
                    res = "Czech Republic";
                    break;

                case "231":
                    res = "Slovakia";
                    break;

                case "232":
                    res = "Austria";
                    break;

                // Both codes give one name, matching the forward map, so a name cannot be turned
                // back into a single code.
                case "234":
                case "235":
                    res = "United Kingdom";
                    break;

                case "238":
                    res = "Denmark";
                    break;

                case "240":
                    res = "Sweden";
                    break;

                case "242":
                    res = "Norway";
                    break;

                case "244":
                    res = "Finland";
                    break;

                case "246":
                    res = "Lithuania";
                    break;

                case "247":
                    res = "Latvia";
                    break;

                case "248":
                    res = "Estonia";
                    break;

                case "250":
                    res = "Russian Federation";
                    break;

                case "255":
                    res = "Ukraine";
                    break;

                case "257":
                    res = "Belarus";
                    break;

                case "259":
                    res = "Moldova";
                    break;

                case "260":
                    res = "Poland";
                    break;

                case "262":
                    res = "Germany";
                    break;

                case "268":
                    res = "Portugal";
                    break;

                case "270":
                    res = "Luxembourg";
                    break;

                case "272":
                    res = "Ireland";
                    break;

                case "274":
                    res = "Iceland";
                    break;

                case "276":
                    res = "Albania";
                    break;

                case "280":
                    res = "Cyprus";
                    break;

                case "282":
                    res = "Georgia";
                    break;

                case "283":
                    res = "Armenia";
                    break;

                case "284":
                    res = "Bulgaria";
                    break;

                case "286":
                    res = "Turkey";
                    break;

                case "293":
                    res = "Slovenia";
                    break;

                case "294":
                    res = "Republic of Macedonia";
                    break;

                case "297":
                    res = "Montenegro";
                    break;

                case "302":
                    res = "Canada";
                    break;

                // The seven codes share one name, just as they share "us" in the forward map.
                case "310":
                case "311":
                case "312":
                case "313":
                case "314":
                case "315":
                case "316":
                    res = "United States of America";
                    break;

                // "330" is also the code a "usd" region reaches through
                // KiesRegionCodeToAStoreNationCode and the reverse map, so that chain ends at this
                // name.
                case "330":
                    res = "Puerto Rico";
                    break;

                case "334":
                    res = "Mexico";
                    break;

                case "338":
                    res = "Jamaica";
                    break;

                // The reverse map produces "363" from "ab", so "ab" leads to this name even though
                // the forward map's "aw" does not map back.
                case "363":
                    res = "Aruba";
                    break;

                case "370":
                    res = "Dominican Republic";
                    break;

                // A "th" region reaches this name through "tt" and "374".
                case "374":
                    res = "Trinidad and Tobago";
                    break;

                case "400":
                    res = "Azerbaijan Republic";
                    break;

                case "401":
                    res = "Kazakhstan";
                    break;

                case "404":
                case "405":
                    res = "India";
                    break;

                case "410":
                    res = "Pakistan";
                    break;

                case "413":
                    res = "Sri Lanka";
                    break;

                case "414":
                    res = "Myanmar";
                    break;

                case "415":
                    res = "Lebanon";
                    break;

                case "416":
                    res = "Jordan";
                    break;

                case "417":
                    res = "Syria";
                    break;

                case "418":
                    res = "Iraq";
                    break;

                case "419":
                    res = "Kuwait";
                    break;

                case "420":
                    res = "Saudi Arabia";
                    break;

                case "421":
                    res = "Yemen";
                    break;

                case "422":
                    res = "Oman";
                    break;

                case "423":
                    res = "Palestine";
                    break;

                case "424":
                    res = "United Arab Emirates";
                    break;

                case "425":
                    res = "Israel";
                    break;

                case "426":
                    res = "Bahrain";
                    break;

                case "427":
                    res = "Qatar";
                    break;

                case "429":
                    res = "Nepal";
                    break;

                // These two give the same name as "424", matching the three-way "ae" grouping in
                // the forward map.
                case "430":
                case "431":
                    res = "United Arab Emirates";
                    break;

                case "432":
                    res = "Iran";
                    break;

                case "434":
                    res = "Uzbekistan";
                    break;

                case "440":
                case "441":
                    res = "Japan";
                    break;

                case "450":
                    res = "Korea";
                    break;

                case "452":
                    res = "Viet Nam";
                    break;

                case "454":
                    res = "Hong Kong";
                    break;

                case "455":
                    res = "Macau";
                    break;

                case "456":
                    res = "Cambodia";
                    break;

                case "457":
                    res = "Laos";
                    break;

                case "460":
                    res = "China";
                    break;

                case "466":
                    res = "Taiwan";
                    break;

                case "470":
                    res = "Bangladesh";
                    break;

                case "502":
                    res = "Malaysia";
                    break;

                case "505":
                    res = "Australia";
                    break;

                case "510":
                    res = "Indonesia";
                    break;

                case "515":
                    res = "Philippines";
                    break;

                // A "thb" region reaches this name through "th" and "520". A plain "th" region
                // ends at "374" instead.
                case "520":
                    res = "Thailand";
                    break;

                case "525":
                    res = "Singapore";
                    break;

                case "530":
                    res = "New Zealand";
                    break;

                case "602":
                    res = "Egypt";
                    break;

                case "603":
                    res = "Algeria";
                    break;

                case "604":
                    res = "Morocco";
                    break;

                case "605":
                    res = "Tunisia";
                    break;

                case "606":
                    res = "Libya";
                    break;

                case "608":
                    res = "Senegal";
                    break;

                // This value and "Réunion" below contain non-ASCII letters. The source file must
                // be saved in an encoding that keeps them, and any consumer of the result must
                // handle Unicode text.
                case "612":
                    res = "Côte d'Ivoire";
                    break;

                case "617":
                    res = "Mauritius";
                    break;

                case "620":
                    res = "Ghana";
                    break;

                case "621":
                    res = "Nigeria";
                    break;

                case "624":
                    res = "Cameroon";
                    break;

                case "629":
                    res = "Republic of the Congo";
                    break;

                case "630":
                    res = "Democratic Republic of the Congo";
                    break;

                case "631":
                    res = "Angola";
                    break;

                case "634":
                    res = "Sudan";
                    break;

                case "639":
                    res = "Kenya";
                    break;

                case "640":
                    res = "Tanzania";
                    break;

                case "641":
                    res = "Uganda";
                    break;

                case "643":
                    res = "Mozambique";
                    break;

                case "647":
                    res = "Réunion";
                    break;

                case "649":
                    res = "Namibia";
                    break;

                case "652":
                    res = "Botswana";
                    break;

                case "655":
                    res = "South Africa";
                    break;

                case "704":
                    res = "Guatemala";
                    break;

                case "706":
                    res = "El Salvador";
                    break;

                case "708":
                    res = "Honduras";
                    break;

                case "710":
                    res = "Nicaragua";
                    break;

                case "712":
                    res = "Costa Rica";
                    break;

                case "714":
                    res = "Panama";
                    break;

                case "716":
                    res = "Peru";
                    break;

                case "722":
                    res = "Argentine Republic";
                    break;

                case "724":
                    res = "Brazil";
                    break;

                case "730":
                    res = "Chile";
                    break;

                case "732":
                    res = "Colombia";
                    break;

                case "734":
                    res = "Venezuela";
                    break;

                case "740":
                    res = "Ecuador";
                    break;

                case "744":
                    res = "Paraguay";
                    break;

                case "748":
                    res = "Uruguay";
                    break;

                default:
                    res = string.Empty;
                    break;
            }
            return res;
        }

        /// <summary>
        /// Returns the language code property of the manager held in AStoreStatic.AStoreManagerRef,
        /// unchanged. Nothing in this class converts it, and the return type is a string, not a
        /// CultureInfo.
        /// </summary>
        public static string GetCultureInfoFromKiesReg()
        {
            // If AStoreManagerRef is null when this runs, reading the property throws
            // NullReferenceException, so the call must come after that reference is set.
            string res = AStoreStatic.AStoreManagerRef.GetKiesLanguageCode;
            return res;
        }
    }
}
