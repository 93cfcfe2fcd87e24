/*
 * Translates an AMG genre and style into one of the display labels held by the nested
 * QuavilorGenre class. Map looks up the trimmed genre code in _Genre2DidMap to get a "D"-prefixed
 * id, then passes that id and the style to MapDid; MapDid can also be called directly with two
 * ids. MapDid turns both ids into numbers with Parse and picks a label by the genre number. For
 * Rock, Reggae, Latin, Electronica and the 13334 R&B id, the style number can choose a narrower
 * label. A lookup or parse failure becomes -1 and falls to a default label rather than throwing,
 * except that Map needs a non-null genre.
 */
using System;
using System.Collections.Generic;

namespace CalleVex.Widget.ContentsManager{
    /// <summary>
    /// AMG 포멧의 장르 정보를 자사 장르 분류 체계에 맞게 변경
    /// </summary>
    sealed class AMGToQuavilorGenreMapper
    {
        /// <summary>
        /// Sentinel from Parse; -1 matches no case in MapDid or in the style tables, so a bad genre
        /// id yields Unknown and a bad style id yields the genre's default label.
        /// </summary>
        private const int Invalid_ID_Num = -1;

        /// <summary>
        /// Prefix every id must start with; Parse rejects ids without it and removes it before
        /// reading the number.
        /// </summary>
        private const string D_id_BeginString = "D";

        /// <summary>
        /// Maps AMG genre codes to "D" ids whose digits select the case in MapDid; the spaces after
        /// "D" are dropped by Parse, so "D    41" parses to 41. Lookups use the default
        /// case-sensitive comparer, so "rock" does not match "ROCK". The 64 and 13336–13366 cases
        /// in MapDid are not produced by this table, only by direct MapDid calls.
        /// </summary>
        private Dictionary<string, string> _Genre2DidMap = new Dictionary<string, string>()
        {
            {"AVNTG" , "D 12118"},
            {"BLUES" , "D    41"},
            {"CHILD" , "D    97"},
            {"CLASS" , "D 12117"},
            {"CTRY" , "D    27"},
            {"EASY" , "D    30"},
            {"ELEC" , "D 11605"},
            {"FOLK" , "D    90"},
            {"GSPL" , "D 14073"},
            {"HOLID" , "D 12940"},
            {"JAZZ" , "D   196"},
            {"LATIN" , "D  4300"},
            {"MST" , "D   775"},
            {"NUAGE" , "D   117"},
            {"R&B", "D 13334"},
            {"RAP" , "D     1"},
            {"REGG" , "D   212"},
            {"ROCK" , "D    20"},
            {"SPOKN" , "D 13831"},
            {"VOCAL" , "D   131"},
            {"WORLD" , "D   244"},
        };

        /// <summary>
        /// Nothing to set up here; the field initializer builds the lookup table for each instance.
        /// </summary>
        public AMGToQuavilorGenreMapper()
        {
        }

        /// <summary>
        /// Returns the table's id for a genre code, or an empty string for an unknown code;
        /// TryGetValue leaves result null on a miss, so the explicit empty return keeps null away
        /// from MapDid.
        /// </summary>
        private string ConvertToDid(string AMGGenre)
        {
            string result = string.Empty;
            bool boolean = _Genre2DidMap.TryGetValue(AMGGenre, out result);
            if (boolean == true)
                return result;
            else
                return string.Empty;
        }

        /// <summary>
        /// 장르에 대한 정보를 자사 장르 분류 체계에 맞게 변경
        /// </summary>
        public string Map(string AMGGenre, string AMGStyle)
        {
            // AMGGenre must not be null, since Trim is called on it. Only the genre goes through
            // the table; AMGStyle is passed unchanged, so it must already be a "D" id such as "D
            // 2633" for a style to take effect.
            return MapDid(ConvertToDid(AMGGenre.Trim()), AMGStyle);
        }

        public string MapDid(string AMGGenreDid, string AMGStyleDid)
        {
            // Null becomes empty so the Trim calls below don't throw; an empty id then parses to
            // -1.
            if( string.IsNullOrEmpty(AMGGenreDid))
                AMGGenreDid = "";
            if( string.IsNullOrEmpty(AMGStyleDid))
                AMGStyleDid = "";

            // Example: "D    20" parses to 20, and with style "D 2633" the 20 case returns Dance;
            // with style "X1" the style number is -1 and Rock is returned.
            int genreNum = Parse(AMGGenreDid.Trim() , D_id_BeginString);
            int styleNum = Parse(AMGStyleDid.Trim() , D_id_BeginString);
            // Genres without a style table go through ReturnGenre, which returns their fixed label
            // whatever the style. Any genre number not listed, including -1, gives Unknown.
            switch (genreNum)
            {
                case   1: return ReturnGenre(styleNum, QuavilorGenre.Rap_HipHop);
                case  20: return ReturnGenreUnder20(styleNum);
                case  27: return ReturnGenre(styleNum, QuavilorGenre.Country);
                case  30: return ReturnGenre(styleNum, QuavilorGenre.EasyListening);
                case  41: return ReturnGenre(styleNum, QuavilorGenre.Blues);
                // 14073 (the "GSPL" entry) and 64 share the Religious label.
                case 14073:
                case  64: return ReturnGenre(styleNum, QuavilorGenre.Religious);
                case  90: return ReturnGenre(styleNum, QuavilorGenre.Folk);
                case  97: return ReturnGenre(styleNum, QuavilorGenre.Childrens);
                case 117: return ReturnGenre(styleNum, QuavilorGenre.NewAge);
                case 131: return ReturnGenre(styleNum, QuavilorGenre.Vocal);
                case 196: return ReturnGenre(styleNum, QuavilorGenre.Jazz);
                case 212: return ReturnGenreUnder212(styleNum);
                case 244: return ReturnGenre(styleNum, QuavilorGenre.World);
                case 775: return ReturnGenre(styleNum, QuavilorGenre.Soundtrack);
                case 4300:return ReturnGenreUnder4300(styleNum);
                case 11605:return ReturnGenreUnder11605(styleNum);
                case 12117: return ReturnGenre(styleNum, QuavilorGenre.Classical);
                case 12118 : return ReturnGenre(styleNum, QuavilorGenre.Others);
                case 12940: return ReturnGenre(styleNum, QuavilorGenre.Holiday);
                case 13334: return ReturnGenreUnder13334(styleNum);
                // This run of ids, with gaps at 13337 and 13347, all give R&B/Soul regardless of
                // style; 13334 itself uses its own style table above.
                case 13336:
                case 13338:
                case 13339:
                case 13340:
                case 13341:
                case 13342:
                case 13343:
                case 13344:
                case 13345:
                case 13346:
                case 13348:
                case 13349:
                case 13350:
                case 13351:
                case 13352:
                case 13353:
                case 13354:
                case 13355:
                case 13356:
                case 13357:
                case 13358:
                case 13359:
                case 13360:
                case 13361:
                case 13362:
                case 13363:
                case 13364:
                case 13365:
                case 13366: return ReturnGenre(styleNum, QuavilorGenre.RB_Soul);
                case 13831: return ReturnGenre(styleNum, QuavilorGenre.ComedySpoken);
                default: return ReturnGenre(styleNum, QuavilorGenre.Unknown);
            }
        }

        /// <summary>
        /// Returns the number after the prefix, or -1 when the id does not start with the prefix or
        /// the remainder is not an integer. Replace removes every occurrence of the prefix, not
        /// only the first, and the remainder is trimmed so padded table values parse. Example: "D
        /// 11605" becomes "11605" and then 11605; "12118" without the prefix gives -1.
        /// </summary>
        private int Parse(string strID , string beginString)
        {
            string did_beginString = beginString ;
            if (strID.Trim().StartsWith(did_beginString))
            {
                int result = Invalid_ID_Num;
                if (int.TryParse(strID.Replace(did_beginString, string.Empty).Trim(), out result))
                {
                    return result;
                }
            }
            return Invalid_ID_Num;
        }

        /// <summary>
        /// Every style number reaches the default branch, so this returns defaultReturn unchanged;
        /// the style tables below also use it as their fallback.
        /// </summary>
        private string ReturnGenre(int styleNum, string defaultReturn)
        {
            switch (styleNum)
            {
                default: return defaultReturn;
            }
        }

        /// <summary>
        /// Splits Rock (genre 20) by style: the listed styles give Dance, Pop or Alternative/Indie,
        /// and every other style, -1 included, stays Rock.
        /// </summary>
        private string ReturnGenreUnder20(int styleNum)
        {
            switch (styleNum)
            {
                case     8:
                case    16:
                case  2633:
                case  2637:
                case  2898:
                case  7232:
                case 13748: return QuavilorGenre.Dance;
                case   283:
                case   404:
                case   419:
                case  2376:
                case  2391:
                case  2392:
                case  2628:
                case  2632:
                case  2946:
                case  4375:
                case  4455:
                case  4529:
                case  4543:
                case  4555:
                case  4564:
                case  7229:
                case  7246:
                case  7744:
                case 10982:
                case 10983:
                case 11360:
                case 11370:
                case 11968:
                case 11970:
                case 13690:
                case 13745:
                case 13749:
                case 13769: return QuavilorGenre.Pop;
                case   141:
                case   367:
                case   387:
                case  2678:
                case  2679:
                case  2680:
                case  2681:
                case  2682:
                case  2683:
                case  2687:
                case  2689:
                case  2692:
                case  2695:
                case  2770:
                case  2771:
                case  2773:
                case  2778:
                case  2779:
                case  2784:
                case  2896:
                case  2903:
                case  2908:
                case  2928:
                case  4360:
                case  4391:
                case  4407:
                case  4420:
                case  4441:
                case  4443:
                case  4445:
                case  4491:
                case  4517:
                case  4525:
                case  4527:
                case  4533:
                case  4538:
                case  4554:
                case  4556:
                case  4557:
                case  4558:
                case  4560:
                case  4561:
                case  4588:
                case  7183:
                case  7227:
                case  7727:
                case  7752:
                case 11377:
                case 11971:
                case 12147:
                case 12962:
                case 12983:
                case 13419:
                case 13459:
                case 13482:
                case 13761:
                case 13767:
                case 13770:
                case 13808:
                case 13814: return QuavilorGenre.Alternative_Indie;
                default: return ReturnGenre(styleNum, QuavilorGenre.Rock);
            }
        }

        /// <summary>
        /// Reggae (genre 212): style 258 gives Dance, every other style Reggae.
        /// </summary>
        private string ReturnGenreUnder212(int styleNum)
        {
            switch (styleNum)
            {
                case 258: return QuavilorGenre.Dance;
                default: return ReturnGenre(styleNum, QuavilorGenre.Reggae);
            }
        }

        /// <summary>
        /// Latin (genre 4300): styles 4339 and 11208 give Dance, every other style Latin.
        /// </summary>
        private string ReturnGenreUnder4300(int styleNum)
        {
            switch (styleNum)
            {
                case  4339:
                case 11208: return QuavilorGenre.Dance;
                default: return ReturnGenre(styleNum, QuavilorGenre.Latin);
            }
        }

        /// <summary>
        /// Electronica (genre 11605): the listed styles give House, Dance, Alternative/Indie or
        /// Trance; any other style, -1 included, gives Electronica.
        /// </summary>
        private string ReturnGenreUnder11605(int styleNum)
        {
            switch (styleNum)
            {
                case    10:
                case   505:
                case  2892:
                case  3247:
                case  3257:
                case  4585:
                case 10990:
                case 13172:
                case 13173:
                case 13842: return QuavilorGenre.House;
                case   409:
                case   513:
                case   793:
                case  2640:
                case  2642:
                case  2893:
                case  2895: return QuavilorGenre.Dance;
                case  4382: return QuavilorGenre.Alternative_Indie;
                case  2643:
                case  4572:
                case  7731: return QuavilorGenre.Trance;
                default: return ReturnGenre(styleNum, QuavilorGenre.Electronica);
            }
        }

        /// <summary>
        /// R&amp;B (genre 13334): styles 72 and 2894 give Dance; every other style, 7 and 13
        /// included, gives R&amp;B/Soul.
        /// </summary>
        private string ReturnGenreUnder13334(int styleNum)
        {
            switch (styleNum)
            {
                case    7:
                case   13: return QuavilorGenre.RB_Soul;
                case   72:
                case 2894: return QuavilorGenre.Dance;
                default: return ReturnGenre(styleNum, QuavilorGenre.RB_Soul);
            }
        }

        /// <summary>
        /// Holds the output labels as static get-only properties; the private constructor keeps it
        /// from being instantiated, so it is used only through its statics. These strings are
        /// exactly what Map and MapDid return, so editing one changes what callers receive,
        /// including the space in "Comedy/ Spoken".
        /// </summary>
        sealed class QuavilorGenre
        {
            private QuavilorGenre()
            {
            }

            public static string Alternative_Indie           { get { return "Alternative/Indie"; } }
            public static string Blues                       { get { return "Blues"; } }
            public static string Childrens                   { get { return "Children's"; } }
            public static string Classical                   { get { return "Classical"; } }
            public static string ComedySpoken                { get { return "Comedy/ Spoken"; } }
            public static string Country                     { get { return "Country"; } }
            public static string Dance                       { get { return "Dance"; } }
            public static string EasyListening               { get { return "Easy Listening"; } }
            public static string Electronica                 { get { return "Electronica"; } }
            public static string Folk                        { get { return "Folk"; } }
            public static string Religious                   { get { return "Religious"; } }
            public static string House                       { get { return "House"; } }
            public static string Holiday                     { get { return "Holiday"; } }
            public static string Jazz                        { get { return "Jazz"; } }
            public static string Latin                       { get { return "Latin"; } }
            public static string Others                      { get { return "Others"; } }
            public static string Soundtrack                  { get { return "Soundtrack"; } }
            public static string NewAge                      { get { return "New Age"; } }
            public static string Pop                         { get { return "Pop"; } }
            public static string RB_Soul                     { get { return "R&B/Soul"; } }
            public static string Rap_HipHop                  { get { return "Rap/Hip Hop"; } }
            public static string Reggae                      { get { return "Reggae"; } }
            public static string Rock                        { get { return "Rock"; } }
            public static string Trance                      { get { return "Trance"; } }
            public static string Unknown                     { get { return "Unknown"; } }
            public static string Vocal                       { get { return "Vocal"; } }
            public static string World                       { get { return "World"; } }
        }
    }
}
