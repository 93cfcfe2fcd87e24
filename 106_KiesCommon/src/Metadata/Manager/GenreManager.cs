/*
 * Turns music genre text into a fixed set of display names held in SGenreDictionary, and accepts
 * two kinds of input: free-form ID3 genre tags, and AMG genre codes with style ids. An ID3 tag is
 * first checked against GenreList. Otherwise it is lowercased, trimmed and stripped of spaces,
 * then switched onto a display name, with "Unknown" as the fallback. AMG input flows through Map:
 * _Genre2DidMap turns the genre code into a "D nnn" id, Parse turns both ids into integers, and
 * MapDid picks a name from the genre id. For some genres MapDid hands off to a ReturnGenreUnder*
 * switch that refines the result by style id. GenreList and GenreImageList are built lazily on
 * first read and reused afterwards.
 */
using Kies.Interface.Multimedia.Metadata;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

namespace Kies.Common.Metadata.Manager
{
    /// <summary>
    /// The only state is the two lazily filled list caches. The dictionaries belong to each
    /// instance and are filled by field initialisers, so they are ready before any method runs.
    /// </summary>
    public class GenreManager : IGenreManager
    {
        /// <summary>
        /// Sentinel that Parse returns when an id string lacks the prefix or has no integer after
        /// it. No case in MapDid or in the style switches uses -1, so it lands in their default
        /// branches.
        /// </summary>
        private const int Invalid_ID_Num = -1;
        /// <summary>
        /// Prefix that every id in _Genre2DidMap carries; Parse requires it at the start and strips
        /// it before reading the number.
        /// </summary>
        private const string D_id_BeginString = "D";

        /// <summary>
        /// Null until GenreList is first read; from then on the same list instance is handed out on
        /// every read.
        /// </summary>
        private List<string> _genreList = null;
        /// <summary>
        /// One display name per SGenreEnum member. ConvertID3GenreToQuavilorGenre uses it as the
        /// set of tags that are returned unchanged.
        /// </summary>
        public List<string> GenreList
        {
            get
            {
                // The list is built once, on first access, and no copy is made. A caller that adds
                // to or removes from the returned list changes what later reads, including
                // ConvertID3GenreToQuavilorGenre, will see.
                if (_genreList == null)
                {
                    // Enum.GetValues yields the members ordered by underlying value, so the list
                    // order follows SGenreEnum's numbering. The dictionary lookup below throws
                    // KeyNotFoundException for any enum member that has no entry.
                    Array genreEnumArray = Enum.GetValues(typeof(SGenreEnum));
                    _genreList = new List<string>();
                    foreach (SGenreEnum genreEnum in genreEnumArray)
                        _genreList.Add(SGenreDictionary[genreEnum]);
                }
                return _genreList;
            }
        }

        private List<string> _genreImageList = null;
        /// <summary>
        /// Built lazily in the same enum order as GenreList and cached the same way after the first
        /// read.
        /// </summary>
        public List<string> GenreImageList
        {
            get {
                if (_genreImageList == null)
                {
                    Array genreEnumArray = Enum.GetValues(typeof(SGenreEnum));
                    _genreImageList = new List<string>();
                    foreach (SGenreEnum genreEnum in genreEnumArray)
                        _genreImageList.Add(SGenreDictionary[genreEnum]);
                }
                return _genreImageList;
            }
        }

        #region SGenre ENUM

        /// <summary>
        /// Display name for each genre. Every value the conversion methods produce, apart from
        /// input passed back unchanged, is read from here. GenreList, IsMoodAnalysisAvaiableGenre
        /// and the switches all depend on these exact strings.
        /// </summary>
        private Dictionary<SGenreEnum, String> SGenreDictionary = new Dictionary<SGenreEnum, string>
            {
                { SGenreEnum.None,                  "None" },
                { SGenreEnum.Alternative_Indie,    "Alternative/Indie" },
                { SGenreEnum.Blues,                 "Blues" },
                { SGenreEnum.Children,              "Children's" },
                { SGenreEnum.Classical,             "Classical" },
                { SGenreEnum.Comedy_Spoken,          "Comedy/Spoken" },
                { SGenreEnum.Country,               "Country" },
                { SGenreEnum.Dance,                 "Dance" },
                { SGenreEnum.Easy_Listening,         "Easy Listening" },
                { SGenreEnum.Electronica,           "Electronica" },
                { SGenreEnum.Folk,                  "Folk" },
                { SGenreEnum.Religious,             "Religious" },
                { SGenreEnum.House,                 "House" },
                { SGenreEnum.Holiday,               "Holiday" },
                { SGenreEnum.Jazz,                  "Jazz" },
                { SGenreEnum.Latin,                 "Latin" },
                { SGenreEnum.Others,                "Others" },
                { SGenreEnum.Soundtrack,            "Soundtrack" },
                { SGenreEnum.New_Age,                "New Age" },
                { SGenreEnum.Pop,                   "Pop" },
                { SGenreEnum.RnB_Soul,              "R&B/Soul" },
                { SGenreEnum.Rap_Hip_Hop,           "Rap/Hip Hop" },
                { SGenreEnum.Reggae,                "Reggae" },
                { SGenreEnum.Rock,                  "Rock" },
                { SGenreEnum.Trance,                "Trance" },
                { SGenreEnum.Unknown,               "Unknown" },
                { SGenreEnum.Vocal,                 "Vocal" },
                { SGenreEnum.World,                 "World" },
                { SGenreEnum.Language_Study,         "Language Study" },
                { SGenreEnum.AudioBook,             "AudioBook" },
                { SGenreEnum.Podcast,               "Podcast" },
                { SGenreEnum.Ringtone,              "Ringtone" }
            };
        #endregion
        #region SGenreImage ENUM (is same as SGenre ENUM )
        /// <summary>
        /// Image file name for each genre, keyed by the same enum as SGenreDictionary.
        /// </summary>
        private Dictionary<SGenreEnum, String> SGenreImageDictionary = new Dictionary<SGenreEnum, string>
            {
                { SGenreEnum.None,                  "None.png" },
                { SGenreEnum.Alternative_Indie,    "Alternative_Indie.png" },
                { SGenreEnum.Blues,                 "Blues.png" },
                { SGenreEnum.Children,              "Children.png" },
                { SGenreEnum.Classical,             "Classical.png" },
                { SGenreEnum.Comedy_Spoken,          "Comedy_Spoken.png" },
                { SGenreEnum.Country,               "Country.png" },
                { SGenreEnum.Dance,                 "Dance.png" },
                { SGenreEnum.Easy_Listening,         "Easy_Listening.png" },
                { SGenreEnum.Electronica,           "Electronica.png" },
                { SGenreEnum.Folk,                  "Fork.png" },
                { SGenreEnum.Religious,             "Religious.png" },
                { SGenreEnum.House,                 "House.png" },
                { SGenreEnum.Holiday,               "Holiday.png" },
                { SGenreEnum.Jazz,                  "Jazz.png" },
                { SGenreEnum.Latin,                 "Latin.png" },
                { SGenreEnum.Others,                "Others.png" },
                { SGenreEnum.Soundtrack,            "Soundtrack.png" },
                { SGenreEnum.New_Age,                "New_Age.png" },
                { SGenreEnum.Pop,                   "Pop.png" },
                { SGenreEnum.RnB_Soul,              "RnB_Soul.png" },
                { SGenreEnum.Rap_Hip_Hop,           "Rap_Hip_Hop.png" },
                { SGenreEnum.Reggae,                "Reggae.png" },
                { SGenreEnum.Rock,                  "Rock.png" },
                { SGenreEnum.Trance,                "Trance.png" },
                { SGenreEnum.Unknown,               "Unknown.png" },
                { SGenreEnum.Vocal,                 "Vocal.png" },
                { SGenreEnum.World,                 "World.png" }
            };
        #endregion
        /// <summary>
        /// Maps AMG genre codes to "D"-prefixed ids. Keys use the default comparer, so they match
        /// exactly and case-sensitively. The padding spaces inside the values do no harm because
        /// Parse trims after removing the prefix, e.g. "D    41" becomes 41.
        /// </summary>
        private Dictionary<string, string> _Genre2DidMap = new Dictionary<string, string>()
        {                                                                          
            { "AVNTG", "D 12118" },
            { "BLUES", "D    41" },
            { "CHILD", "D    97" },
            { "CLASS", "D 12117" },
            { "CTRY", "D    27" },
            { "EASY" , "D    30" },
            { "ELEC", "D 11605" },
            { "FOLK", "D    90" },
            { "GSPL", "D 14073" },
            { "HOLID", "D 12940" },
            { "JAZZ", "D   196" },
            { "LATIN", "D  4300" },
            { "MST", "D   775" },
            { "NUAGE", "D   117" }, // New Age;
            { "R&B", "D 13334" },
            { "RAP", "D     1" },
            { "REGG", "D   212" },
            { "ROCK", "D    20" },
            { "SPOKN", "D 13831" },
            { "VOCAL", "D   131" },
            { "WORLD", "D   244" },
        };


        #region Map AMGGenre to GIIGenre
        /// <summary>
        /// Returns false only for the four non-music genres (Language Study, AudioBook, Podcast,
        /// Ringtone), compared case-insensitively. Null, empty and any other text, including
        /// unrecognised names, give true.
        /// </summary>
        public bool IsMoodAnalysisAvaiableGenre(string genreName)
        {
            if (String.IsNullOrEmpty(genreName))
                return true;
            // The input is lowercased but not trimmed, so " Podcast" with a leading space matches
            // none of the four names and yields true.
            string lowerID3Genre = genreName.ToLowerInvariant();
            // Each stored name is also lowercased with the invariant culture, so "AUDIOBOOK" and
            // "audiobook" both match "AudioBook" and give false.
            if (lowerID3Genre == SGenreDictionary[SGenreEnum.Language_Study].ToLowerInvariant()
                || lowerID3Genre == SGenreDictionary[SGenreEnum.AudioBook].ToLowerInvariant()
                || lowerID3Genre == SGenreDictionary[SGenreEnum.Podcast].ToLowerInvariant()
                || lowerID3Genre == SGenreDictionary[SGenreEnum.Ringtone].ToLowerInvariant())
                return false;

            return true;

        }
        /// <summary>
        /// Maps an ID3 genre tag to a display name in two stages. An exact, case-sensitive hit in
        /// GenreList is returned as given; anything else is normalised and matched against known
        /// ID3 spellings.
        /// </summary>
        public string ConvertID3GenreToQuavilorGenre(string id3Genre)
        {
            // Null is treated as empty. That misses GenreList, normalises to "" and falls to the
            // Unknown default.
            if (id3Genre == null)
                id3Genre = "";
            // Uses the list's default, case-sensitive string equality. "Rock" returns here
            // unchanged, while "rock" or "ROCK" goes on to the switch below and reaches the same
            // Rock result there.
            if (GenreList.Contains(id3Genre))
                return id3Genre;

            // "Classic Rock" becomes "classicrock" and " Hip-Hop " becomes "hip-hop". Only space
            // characters are removed; hyphens, ampersands, plus signs and slashes stay, which is
            // why labels such as "drum&bass", "jazz+funk" and "pop/funk" keep them.
            id3Genre = id3Genre.ToLowerInvariant().Trim().Replace(" ", null);

            // Each group of case labels falls through to one display name. Any spelling not
            // listed, such as "k-pop", ends at the default and yields "Unknown".
            switch (id3Genre)
            {
                case "grunge":
                case "industrial":
                case "alternative":
                case "alternrock":
                case "darkwave":
                case "dream":
                case "newwave":
                case "lo-fi":
                case "slowrock":
                case "indie":
                case "britpop":
                    return SGenreDictionary[SGenreEnum.Alternative_Indie];
                case "blues":
                    return SGenreDictionary[SGenreEnum.Blues];
                case "classical":
                case "opera":
                case "chambermusic":
                case "sonata":
                case "symphony":
                    return SGenreDictionary[SGenreEnum.Classical];
                case "pranks":
                case "comedy":
                case "humour":
                case "satire":
                case "speech":
                    return SGenreDictionary[SGenreEnum.Comedy_Spoken];
                case "country":
                case "bluegrass":
                    return SGenreDictionary[SGenreEnum.Country];
                case "dance":
                case "disco":
                case "techno":
                case "euro-techno":
                case "acid":
                case "eurodance":
                case "jungle":
                case "rave":
                case "acidjazz":
                case "club":
                case "freestyle":
                case "dancehall":
                case "club-house":
                    return SGenreDictionary[SGenreEnum.Dance];
                case "instrumentalpop":
                case "polka":
                case "easylistening":
                    return SGenreDictionary[SGenreEnum.Easy_Listening];
                case "trip-hop":
                case "bass":
                case "techno-industrial":
                case "electronic":
                case "drum&bass":
                case "terror":
                    return SGenreDictionary[SGenreEnum.Electronica];
                case "folk":
                case "nationalfolk":
                    return SGenreDictionary[SGenreEnum.Folk];
                case "gospel":
                case "christianrap":
                case "christiangangstarap":
                case "contemporarychristian":
                case "christianrock":
                    return SGenreDictionary[SGenreEnum.Religious];
                case "house":
                case "tribal":
                case "euro-house":
                    return SGenreDictionary[SGenreEnum.House];
                case "jazz":
                case "jazz+funk":
                case "fusion":
                case "swing":
                case "bebob":
                case "bigband":
                case "ballad":
                    return SGenreDictionary[SGenreEnum.Jazz];
                case "latin":
                case "tango":
                case "samba":
                case "merengue":
                case "salsa":
                    return SGenreDictionary[SGenreEnum.Latin];
                case "oldies":
                case "other":
                case "instrumental":
                case "game":
                case "soundclip":
                case "noise":
                case "cult":
                case "showtunes":
                case "trailer":
                case "fastfusion":
                case "revival":
                case "avantgarde":
                case "acoustic":
                case "bootybass":
                case "primus":
                case "porngroove":
                case "duet":
                case "drumsolo":
                case "crossover":
                    return SGenreDictionary[SGenreEnum.Others];
                case "soundtrack":
                case "anime":
                    return SGenreDictionary[SGenreEnum.Soundtrack];
                case "newage":
                case "ambient":
                case "space":
                case "meditative":
                    return SGenreDictionary[SGenreEnum.New_Age];
                case "pop":
                case "pop-folk":
                case "top40":
                case "pop/funk":
                case "slowjam":
                case "powerballad":
                case "jpop":
                case "synthpop":
                    return SGenreDictionary[SGenreEnum.Pop];
                case "funk":
                case "r&b":
                case "soul":
                case "retro":
                case "rhythmicsoul":
                    return SGenreDictionary[SGenreEnum.RnB_Soul];
                case "hip-hop":
                case "rap":
                case "gangsta":
                    return SGenreDictionary[SGenreEnum.Rap_Hip_Hop];
                case "reggae":
                case "ska":
                    return SGenreDictionary[SGenreEnum.Reggae];
                case "classicrock":
                case "metal":
                case "rock":
                case "deathmetal":
                case "punk":
                case "instrumentalrock":
                case "gothic":
                case "southernrock":
                case "psychadelic":
                case "acidpunk":
                case "rock&roll":
                case "hardrock":
                case "folk-rock":
                case "gothicrock":
                case "progressiverock":
                case "psychedelicrock":
                case "symphonicrock":
                case "punkrock":
                case "hardcore":
                case "negerpunk":
                case "polskpunk":
                case "beat":
                case "heavymetal":
                case "blackmetal":
                case "thrashmetal":
                    return SGenreDictionary[SGenreEnum.Rock];
                case "trance":
                case "goa":
                    return SGenreDictionary[SGenreEnum.Trance];
                case "vocal":
                case "cabaret":
                case "musical":
                case "chorus":
                case "acapella":
                    return SGenreDictionary[SGenreEnum.Vocal];
                case "ethnic":
                case "nativeamerican":
                case "celtic":
                case "chanson":
                case "folklore":
                    return SGenreDictionary[SGenreEnum.World];
                // Also reached by empty or whitespace-only input, because normalisation reduces it
                // to "".
                default:
                    return SGenreDictionary[SGenreEnum.Unknown];
            }
        }

        /// <summary>
        /// Replaces null, empty or whitespace-only text with "Unknown". Any other text is returned
        /// exactly as passed, so "  Jazz " keeps its spaces.
        /// </summary>
        public string ConvertEmptyGenreToUnknownGenre(string id3Genre)
        {
            if (id3Genre == null)
                id3Genre = "";
            // Trim is used here only to test for blankness; the untrimmed original is what the
            // else branch returns.
            if (String.IsNullOrEmpty(id3Genre.Trim()))
            {
                return SGenreDictionary[SGenreEnum.Unknown];
            }
            else
                return id3Genre;
        }

        /// <summary>
        /// The Kies genre of an AMG genre code (such as "ROCK") and style id (such as "D 12118").
        /// </summary>
        public string ConvertAMGToQuavilorGenre(string amgGenre, string amgStyle)
        {
            // A null genre code becomes an empty string so that Map can trim it; a null style is
            // handled later in MapDid. Traced: ("ROCK", "D 2681") gives genre id 20 and style
            // 2681, hence "Alternative/Indie". ("ROCK", null) gives "Rock", and an unlisted code
            // gives "Unknown".
            return Map(amgGenre ?? string.Empty, amgStyle);
        }

        /// <summary>
        /// The Kies genre of an album: its genre code and its first style.
        /// </summary>
        public string ConvertAMGToQuavilorGenre(global::AMG.Lasso.Album album)
        {
            // Uses only the genre's Code and the first style's Id. An album with no styles is
            // mapped by its genre alone, which for genres with a style switch means that switch's
            // default.
            string genre = album.Genre == null ? null : album.Genre.Code;
            // The style Id is passed on as is, so it has to be in the "D nnn" form that Parse
            // accepts; otherwise it counts as no style.
            string style = album.Styles.Count > 0 ? album.Styles[0].Id : null;
            return ConvertAMGToQuavilorGenre(genre, style);
        }

        /// <summary>
        /// Trims the code before the dictionary lookup. " ROCK " therefore matches "ROCK", but
        /// "rock" does not and ends as "Unknown".
        /// </summary>
        private string Map(string AMGGenre, string AMGStyle)
        {
            // The code is turned into its id string first; both ids are parsed to integers only
            // inside MapDid.
            return MapDid(ConvertToDid(AMGGenre.Trim()), AMGStyle);
        }
        #region Convert To Did
        private string ConvertToDid(string AMGGenre)
        {
            string ret = string.Empty;
            // An unknown code yields an empty string, which Parse turns into Invalid_ID_Num and
            // MapDid sends to its Unknown default. The key cannot be null here because Map always
            // passes a trimmed, non-null string.
            bool found = _Genre2DidMap.TryGetValue(AMGGenre, out ret);
            if (found)
                return ret;
            return string.Empty;
        }
        #endregion
        #region Map Did

        /// <summary>
        /// Picks the display name from the parsed genre id. Most genres map straight to one name
        /// through ReturnGenre. Rock (20), Reggae (212), Latin (4300), Electronica (11605) and
        /// R&amp;B (13334) go to switches that may choose a different name by style id.
        /// </summary>
        private string MapDid(string AMGGenreDid, string AMGStyleDid)
        {

            // Null becomes "" so that the Trim calls below cannot throw.
            if (String.IsNullOrEmpty(AMGGenreDid))
                AMGGenreDid = "";
            if (String.IsNullOrEmpty(AMGStyleDid))
                AMGStyleDid = "";

            // Both ids go through the same parser with the "D" prefix. A bare style "2681" does
            // not start with "D", so it parses as -1 and counts as no style.
            int AMGGenreID = Parse(AMGGenreDid.Trim(), D_id_BeginString);
            int AMGStyleID = Parse(AMGStyleDid.Trim(), D_id_BeginString);
            switch (AMGGenreID)
            {
                case 1: //// RAP
                    return ReturnGenre(AMGStyleID, SGenreDictionary[SGenreEnum.Rap_Hip_Hop]);
                case 20: //// ROCK
                    return ReturnGenreUnder20(AMGStyleID);
                case 27: //// COUNTRY
                    return ReturnGenre(AMGStyleID, SGenreDictionary[SGenreEnum.Country]);
                case 30: ////Easy Listening
                    return ReturnGenre(AMGStyleID, SGenreDictionary[SGenreEnum.Easy_Listening]);
                case 41: //// BLUES
                    return ReturnGenre(AMGStyleID, SGenreDictionary[SGenreEnum.Blues]);
                // 14073 is the id that _Genre2DidMap gives "GSPL". Both ids here map to the
                // Religious name.
                case 14073: //// GOSPEL ("GSPL" in _Genre2DidMap)
                case 64: //// GOSPEL
                    return ReturnGenre(AMGStyleID, SGenreDictionary[SGenreEnum.Religious]);
                case 90: //// FOLK
                    return ReturnGenre(AMGStyleID, SGenreDictionary[SGenreEnum.Folk]);
                case 97: //// CHILDREN'S
                    return ReturnGenre(AMGStyleID, SGenreDictionary[SGenreEnum.Children]);
                case 117: //// NEWAGE
                    return ReturnGenre(AMGStyleID, SGenreDictionary[SGenreEnum.New_Age]);
                case 131: //// VOCAL
                    return ReturnGenre(AMGStyleID, SGenreDictionary[SGenreEnum.Vocal]);
                case 196: //// JAZZ
                    return ReturnGenre(AMGStyleID, SGenreDictionary[SGenreEnum.Jazz]);
                case 212: ////Reggae
                    return ReturnGenreUnder212(AMGStyleID);
                case 244: //// WORLD
                    return ReturnGenre(AMGStyleID, SGenreDictionary[SGenreEnum.World]);

                case 775: // MST
                    return ReturnGenre(AMGStyleID, SGenreDictionary[SGenreEnum.Soundtrack]);
                case 4300: // LATIN
                    return ReturnGenreUnder4300(AMGStyleID);
                case 11605: // ELECTRA
                    return ReturnGenreUnder11605(AMGStyleID);
                case 12117: // CLASSICAL
                    return ReturnGenre(AMGStyleID, SGenreDictionary[SGenreEnum.Classical]);
                case 12118: // AVNTG
                    return ReturnGenre(AMGStyleID, SGenreDictionary[SGenreEnum.Others]);
                case 12940: // HOLIDAY
                    return ReturnGenre(AMGStyleID, SGenreDictionary[SGenreEnum.Holiday]);
                case 13334: // RB
                    return ReturnGenreUnder13334(AMGStyleID);
                // These ids map straight to "R&B/Soul"; unlike 13334, their style id cannot change
                // the result.
                case 13336: // RB
                case 13338: // RB
                case 13339: // RB
                case 13340: // RB
                case 13341: // RB
                case 13342: // RB
                case 13343: // RB
                case 13344: // RB
                case 13345: // RB
                case 13346: // RB
                case 13348: // RB
                case 13349: // RB
                case 13350: // RB
                case 13351: // RB
                case 13352: // RB
                case 13353: // RB
                case 13354: // RB
                case 13355: // RB
                case 13356: // RB
                case 13357: // RB
                case 13358: // RB
                case 13359: // RB
                case 13360: // RB
                case 13361: // RB
                case 13362: // RB
                case 13363: // RB
                case 13364: // RB
                case 13365: // RB
                case 13366: // RB
                    return ReturnGenre(AMGStyleID, SGenreDictionary[SGenreEnum.RnB_Soul]);
                case 13831: // SPOKN
                    return ReturnGenre(AMGStyleID, SGenreDictionary[SGenreEnum.Comedy_Spoken]);

                // These three ids give "Unknown", the same result as the default branch below.
                case 13335:
                case 13337:
                case 13347:
                    return ReturnGenre(AMGStyleID, SGenreDictionary[SGenreEnum.Unknown]);
                // Reached by any id not listed above, including Invalid_ID_Num from an unknown or
                // unparsable genre code.
                default:
                    return ReturnGenre(AMGStyleID, SGenreDictionary[SGenreEnum.Unknown]);
            }
        }
        #region Parse

        /// <summary>
        /// Returns the integer after the prefix, or Invalid_ID_Num when the trimmed text does not
        /// start with the prefix or the rest is not an integer. For example "" and "X 20" give -1,
        /// and "D 12118" gives 12118.
        /// </summary>
        private int Parse(string strID, string beginString)
        {
            string ID_BeginString = beginString;
            if (strID.Trim().StartsWith(ID_BeginString))
            {
                int devCls_ID = Invalid_ID_Num;
                // Replace removes every occurrence of the prefix, not just the leading one, and
                // TryParse accepts a leading sign. So "D -5" becomes "-5" and then -5.
                if (int.TryParse(strID.Replace(ID_BeginString, string.Empty).Trim(), out devCls_ID))
                {
                    return devCls_ID;
                }
            }
            return Invalid_ID_Num;
        }

        #endregion // Parse
        /// <summary>
        /// Returns the given default name unchanged; the style number does not affect the result,
        /// so every branch that calls it resolves by genre alone.
        /// </summary>
        private string ReturnGenre(int styleNum, string defaultReturn)
        {
            return defaultReturn;
        }
        #region StyneNum 20 --> Rock
        /// <summary>
        /// Refines the Rock genre (id 20) by style id. Listed styles go to Alternative/Indie, Pop
        /// or Dance; everything else, including -1 for a missing style, stays Rock. For example,
        /// style 4360 gives "Alternative/Indie", 4455 gives "Pop" and 8 gives "Dance".
        /// </summary>
        private string ReturnGenreUnder20(int styleNum)
        {
            switch (styleNum)
            {
                ///////// Alternative
                case 141:	//Edge(딜라이틀후)
                case 367:	//Instrumental Alternative
                case 387:	//Edge
                case 2678:	//Alternative Rock
                case 2679:	//Alternative Folk
                case 2680:	//Alternative Country
                case 2681:	//Indie Rock
                case 2682:	//Post-Alternative
                case 2683:	//Alternative (rock)
                case 2687:	//Indie Pop
                case 2689:	//Indie Punk
                case 2692:	//Indie Folk
                case 2695:	//Alternative
                case 2770:	//NERD
                case 2771:	//Electroclash
                case 2773:	//New Wave
                case 2778:	//Alternarok
                case 2779:	//Ghetto-tech
                case 2784:	//Electric
                case 2896:	//Krautrock
                case 2903:	//Indie Electronic
                case 2908:	//Indie
                case 2928:	//Alt-Country
                case 4360:	//Britpop
                case 4391:	//Southern shred
                case 4407:	//Shroom
                case 4420:	//Psychedelia
                case 4441:	//Bedroom
                case 4443:	//Indie Guitar
                case 4445:	//EDM
                case 4491:	//Synthpunk
                case 4517:	//Darkwave
                case 4525:	//Hippie
                case 4527:	//Ska Punk
                case 4533:	//Reggae Punk
                case 4538:	//Lo-Fi
                case 4554:	//Shoegaze
                case 4556:	//Trip Rock
                case 4557:	//Space-Rock
                case 4558:	//Swamp Pop
                case 4560:	//Math Rock
                case 4561:	//Industrial Rock
                case 4588:	//New Rave
                case 7183:	//OLDSCHOOL
                case 7227:	//Rave (Old Skool)
                case 7727:	//Hardcore Punk
                case 7752:
                case 11377:	//Alternative(강백호)
                case 11971:	//e-Dance
                case 12147:	//허각 - Alternative
                case 12962:	//Kyary Pamyu Pamyu
                case 12983:	//David Guetta
                case 13419:	//태진아 - Alternative
                case 13459:	//지누션 Alternative
                case 13482:	//Sia -Alternative
                case 13761:	//쏠라 -Alternative
                case 13767:	//Moby - Alternative
                case 13770:	//보아 - Alternative
                case 13808:	//Maroon 5 - Alternative
                case 13814:	//씸씸이 - Alternative
                    // Every case label above in this group falls through to this single return.
                    return SGenreDictionary[SGenreEnum.Alternative_Indie];
                //////Pop
                case 283:
                case 404:
                case 419:
                case 2376:
                case 2391:
                case 2392:
                case 2628:
                case 2632:
                case 2946:	//Europop
                case 4375:	//Noisepop
                case 4455:	//Synthpop
                case 4529:
                case 4543:
                case 4555:
                case 4564:
                case 7229:	//pop rock ballad
                case 7246:	//dance pop
                case 7744:	//pop punk
                case 10982:	//팝
                case 10983:	//Pop
                case 11360:	//Bionik
                case 11370:	//뉴에이지/POP
                case 11968:	//조성아 - Pop
                case 11970:	//Electro pop
                case 13690:	//메탈리카 - Pop
                case 13745:	//roxette - Pop
                case 13749:	//바다 - Pop/Rock
                case 13769:	//R.E.M - Pop
                    return SGenreDictionary[SGenreEnum.Pop];
                //////Dance
                case 8:
                case 16:
                case 2633:
                case 2637:
                case 2898:
                case 7232:
                case 13748:
                    return SGenreDictionary[SGenreEnum.Dance];
                default:
                    // Also covers Invalid_ID_Num, the result when the style id is null, empty or
                    // unparsable.
                    return ReturnGenre(styleNum, SGenreDictionary[SGenreEnum.Rock]);
            }
        }
        #endregion // StyneNum Under 20
        #region StyneNum Under212 -->Reggae
        /// <summary>
        /// Refines Reggae (id 212): style 258 gives "Dance", and any other style, or none, gives
        /// "Reggae".
        /// </summary>
        private string ReturnGenreUnder212(int styleNum)
        {
            switch (styleNum)
            {
                case 258:	//중화권팝
                    return SGenreDictionary[SGenreEnum.Dance];
                default:
                    return ReturnGenre(styleNum, SGenreDictionary[SGenreEnum.Reggae]);
            }
        }
        #endregion // StyneNum Under212
        #region StyneNum Under4300 -->Latin
        /// <summary>
        /// Refines Latin (id 4300): styles 4339 and 11208 give "Dance", and any other style, or
        /// none, gives "Latin".
        /// </summary>
        private string ReturnGenreUnder4300(int styleNum)
        {
            switch (styleNum)
            {
                case 4339: // rnb/world
                case 11208: // World
                    return SGenreDictionary[SGenreEnum.Dance];
                default:
                    return ReturnGenre(styleNum, SGenreDictionary[SGenreEnum.Latin]);
            }
        }
        #endregion // StyneNum Under4300
        #region StyneNum Under11605 -->ELEC
        /// <summary>
        /// Refines Electronica (id 11605) into Dance, House, Trance or Alternative/Indie by style
        /// id. Unlisted styles and a missing style (-1) give "Electronica". For example, 2895 gives
        /// "Dance", 10990 gives "House" and 7731 gives "Trance".
        /// </summary>
        private string ReturnGenreUnder11605(int styleNum)
        {
            switch (styleNum)
            {
                case 409:	//신디
                case 513:	//Slow
                case 793:	//Trance
                case 2640:	//일렉트로닉
                case 2642:	//Disco
                case 2893:	//Electro Pop
                case 2895:	//Electro
                    return SGenreDictionary[SGenreEnum.Dance];
                case 10:	//미드템포
                case 505:	//UK Garage
                case 2892:	//Electronica
                case 3247:	//Electronic
                case 3257:	//일렉일렉
                case 4585:
                case 10990: //Chillout
                case 13172:	//전자자
                case 13173:	//응원게
                case 13842:
                    return SGenreDictionary[SGenreEnum.House];
                case 2643:
                case 4572:	//Electronic
                case 7731:	//Trance (Tranceno)
                    return SGenreDictionary[SGenreEnum.Trance];
                case 4382: //트랜스
                    return SGenreDictionary[SGenreEnum.Alternative_Indie];
                default:
                    return ReturnGenre(styleNum, SGenreDictionary[SGenreEnum.Electronica]);
            }
        }
        #endregion // StyneNum Under11605
        #region StyneNum Under13334 -->r&b
        /// <summary>
        /// Refines R&amp;B (id 13334): styles 72 and 2894 give "Dance". Styles 7 and 13 and all
        /// others give "R&amp;B/Soul", so only the two Dance styles change the outcome.
        /// </summary>
        private string ReturnGenreUnder13334(int styleNum)
        {
            switch (styleNum)
            {
                case 7:	//Soul
                case 13:	//R&B soul
                    return SGenreDictionary[SGenreEnum.RnB_Soul];
                case 72:	//일렉트로닉댄스
                case 2894:	//House
                    return SGenreDictionary[SGenreEnum.Dance];
                default:
                    return ReturnGenre(styleNum, SGenreDictionary[SGenreEnum.RnB_Soul]);
            }
        }
        #endregion // StyneNum Under13334

        #endregion // Map Did
        #endregion // MapGenre to GII
    }
}
