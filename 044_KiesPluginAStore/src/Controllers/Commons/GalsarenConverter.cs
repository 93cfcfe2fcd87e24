using System;

namespace Kies.Plugin.AStore.Controllers.Commons
{
    /// <summary>
    /// Four lookup tables keyed by the same GALSAREN strings, plus one reverse table keyed by store
    /// nation code. When an GALSAREN is added to one forward table, add it to the other two as well. A
    /// new nation code also needs an entry in AStoreNationCodeToGALSAREN. Otherwise the lookups
    /// disagree, with one returning a value and another returning string.Empty for the same input.
    /// </summary>
    public static partial class GalsarenConverter
    {
        /// <summary>
        /// Maps a mobile country code, passed as a string, to the store's lowercase nation code.
        /// Matching is exact and ordinal, so "0310", " 310" or "310 " miss and fall through to the
        /// default. A null argument matches no case in a C# string switch, so it also returns
        /// string.Empty instead of throwing.
        /// </summary>
        public static string GALSARENToAStoreNationCode(string GALSARENCode)
        {
            // Several MCCs share one nation code: 234/235, 310-316, 404/405, 424/430/431 and
            // 440/441. Because of this, converting to a nation code and back does not always
            // return the input. For example, "311" gives "us", and "us" gives "310".
            switch (GALSARENCode)
            {
                // EUROPE
                case "202": return "gr"; // "Greece";
                case "204": return "nl"; // "Nederland";
                case "206": return "be"; // "Belgium";
                case "208": return "fr"; // "France";
                case "212": return "mc"; // "Monaco";
                case "214": return "es"; // "España";
                case "216": return "hu"; // "Magyarország";
                case "218": return "ba"; // "Bosna i Hercegovina";
                case "219": return "hr"; // "Hrvatska";
                case "220": return "rs"; // "Srbija";
                case "222": return "it"; // "Italia";
                case "226": return "ro"; // "România";
                case "228": return "ch"; // "Switzerland";
                case "230": return "cz"; // "Česká republika";
                case "231": return "sk"; // "Slovenská republika";
                case "232": return "at"; // "Österreich";
                // The United Kingdom is "uk" in this table, not the ISO 3166 "gb", and
                // AStoreNationCodeToGALSAREN expects the same "uk". The language table uses "GB" for
                // these MCCs.
                case "234": return "uk"; // "United Kingdom";
                case "235": return "uk"; // "United Kingdom";
                case "238": return "dk"; // "Denmark";
                case "240": return "se"; // "Sverige";
                case "242": return "no"; // "Norge";
                case "244": return "fi"; // "Suomi";
                case "246": return "lt"; // "Lietuva";
                case "247": return "lv"; // "Latvija";
                case "248": return "ee"; // "Eesti";
                case "250": return "ru"; // "Россия";
                case "255": return "ua"; // "Україна";
                case "257": return "by"; // "Беларусь";
                case "259": return "md"; // "Moldova";
                case "260": return "pl"; // "Polska";
                case "262": return "de"; // "Deutschland";
                case "268": return "pt"; // "Portugal";
                case "270": return "lu"; // "Luxembourg";
                case "272": return "ie"; // "Ireland";
                case "274": return "is"; // "Lýðveldið Ísland";
                case "276": return "al"; // "Albania";
                case "278": return "mt"; // "Malta";
                case "280": return "cy"; // "Κύπρος";
                case "282": return "ge"; // "საქართველო";
                case "283": return "am"; // "Հայաստան";
                case "284": return "bg"; // "България";
                case "286": return "tr"; // "Türkiye";
                case "293": return "si"; // "Slovenia";
                case "294": return "mk"; // "Macedonia";
                case "297": return "me"; // "Montenegro";
                // NORTH AMERICA
                case "302": return "ca"; // "Canada";
                // Seven consecutive MCCs fall through to one return. Removing a label sends that
                // GALSAREN to the default, which returns an empty code.
                case "310": // "United States of America";
                case "311":
                case "312":
                case "313":
                case "314":
                case "315":
                case "316": return "us";
                case "330": return "pr"; // "Puerto Rico";
                case "334": return "mx"; // "México";
                case "338": return "jm"; // "Jamaica";
                case "342": return "bb"; // "Barbados";
                case "344": return "ag"; // "Antigua and Barbuda";
                case "346": return "ky"; // "Cayman";
                case "348": return "vg"; // "British Virgin Islands";
                case "350": return "bm"; // "Bermuda";
                case "352": return "gd"; // "Grenada";
                case "354": return "ms"; // "Montserrat";
                case "356": return "kn"; // "St. Kitts and Nevis";
                case "358": return "lc"; // "St. Lucia";
                case "360": return "vc"; // "St. Vincent and the Grenadines";
                case "362": return "cw"; // "Curacao";
                case "363": return "aw"; // "Aruba";
                case "364": return "bs"; // "Bahamas";
                case "365": return "ai"; // "Anguilla";
                case "366": return "dm"; // "Dominica";
                case "370": return "do"; // "Dominicana";
                case "372": return "ht"; // "Haiti";
                case "374": return "tt"; // "Trinidad and Tobago";
                case "376": return "tc"; // "Turks and Caicos";
                // EUROPE ASIA
                case "400": return "az"; // "Azərbaycan";
                case "401": return "kz"; // "Казахстан";
                case "404": // "India";
                case "405": return "in";
                case "410": return "pk"; // "Pakistan";
                case "412": return "af"; // "Afghanistan";
                case "413": return "lk"; // "Sri Lanka";
                case "414": return "mm"; // "Myanmar";
                case "415": return "lb"; // "Lebanon";
                case "416": return "jo"; // "Jordan"; 
                case "417": return "sy"; // "Syria";
                case "418": return "iq"; // "Iraq";
                case "419": return "kw"; // "Kuwait";
                case "420": return "sa"; // "Saudi Arabia";
                case "421": return "ye"; // "Yemen";
                case "422": return "om"; // "Oman";
                case "424": return "ae"; // "United Arab Emirates";
                case "425": return "il"; // "Israel";
                case "426": return "bh"; // "Bahrain";
                case "427": return "qa"; // "Qatar";
                case "428": return "mn"; // "Монголия";
                case "429": return "np"; // "Nepal";
                // 430 and 431 map to the same "ae" as 424, so the reverse lookup returns "424" for
                // all three.
                case "430": // "United Arab Emirates";
                case "431": return "ae";
                case "432": return "ir"; // "Iran";
                case "434": return "uz"; // "O'zbekiston";
                case "436": return "tj"; // "Tajikistan";
                case "437": return "kg"; // "Киргизия";
                case "438": return "tm"; // "Turkmenistan";
                case "440": // "日本";
                case "441": return "jp";
                case "450": return "kr"; // "대한민국";
                case "452": return "vn"; // "Vietnam";
                case "454": return "hk"; // "香港";
                case "455": return "mo"; // "澳門";
                case "456": return "kh"; // "Cambodia";
                case "457": return "la"; // "Laos";
                case "460": return "cn"; // "中国";
                case "466": return "tw"; // "台灣";
                case "470": return "bd"; // "Bangladesh";
                // SOUTH PAC
                case "502": return "my"; // "Malaysia";
                case "505": return "au"; // "Australia";
                case "510": return "id"; // "Indonesia";
                case "515": return "ph"; // "Philippines";
                case "520": return "th"; // "Thailand";
                case "525": return "sg"; // "Singapore";
                case "530": return "nz"; // "New Zealand";
                // AFRICA
                case "602": return "eg"; // "Egypt";
                case "603": return "dz"; // "Algeria";
                case "604": return "ma"; // "Maroc";
                case "605": return "tn"; // "Tunisia";
                case "606": return "ly"; // "Libya";
                case "607": return "gm"; // "Gambia";
                case "608": return "sn"; // "Senegal";
                case "609": return "mr"; // "Mauritania";
                case "610": return "ml"; // "Mali";
                case "611": return "gn"; // "Guinea";
                case "612": return "ci"; // "Côte d'Ivoire";
                case "613": return "bf"; // "Burkina Faso";
                case "614": return "ne"; // "Niger";
                case "615": return "tg"; // "Togo";
                case "616": return "bj"; // "Benin";
                case "617": return "mu"; // "Mauritius";
                case "618": return "lr"; // "Liberia";
                case "619": return "sl"; // "Sierra Leone";
                case "620": return "gh"; // "Ghana";
                case "621": return "ng"; // "Nigeria";
                case "622": return "td"; // "Chad";
                case "623": return "cf"; // "Central African Republic";
                case "624": return "cm"; // "Cameroun";
                case "628": return "ga"; // "Gabon";
                case "629": return "cg"; // "Congo";
                case "630": return "cd"; // "DR Congo";
                case "631": return "ao"; // "Angola";
                case "632": return "gw"; // "Guinea-Bissau";
                case "634": return "sd"; // "Sudan";
                case "635": return "rw"; // "Rwanda";
                case "636": return "et"; // "Ethiopia";
                case "637": return "so"; // "Somalia";
                case "639": return "ke"; // "Kenya";
                case "640": return "tz"; // "Tanzania";
                case "641": return "ug"; // "Uganda";
                case "642": return "bi"; // "Burundi";
                case "643": return "mz"; // "Moçambique";
                case "645": return "zm"; // "Zambia";
                case "646": return "mg"; // "Madagascar";
                case "648": return "zw"; // "Zimbabwe";
                case "649": return "na"; // "Namibia";
                case "650": return "mw"; // "Malawi";
                case "651": return "ls"; // "Lesotho";
                case "652": return "bw"; // "Botswana";
                case "653": return "sz"; // "Swaziland";
                case "655": return "za"; // "South Africa";
                // SOUTH AMERICA
                case "704": return "gt"; // "Guatemala";
                case "706": return "sv"; // "El Salvador";
                case "708": return "hn"; // "Honduras";
                case "710": return "ni"; // "Nicaragua";
                case "712": return "cr"; // "Costa Rica";
                case "714": return "pa"; // "Panamá";
                case "716": return "pe"; // "Perú";
                case "722": return "ar"; // "Argentina";
                case "724": return "br"; // "Brasil";
                case "730": return "cl"; // "Chile";
                case "732": return "co"; // "Colombia";
                case "734": return "ve"; // "Venezuela";
                case "736": return "bo"; // "Bolivia";
                case "738": return "gy"; // "Guyana";
                case "740": return "ec"; // "Ecuador";
                case "744": return "py"; // "Paraguay";
                case "746": return "sr"; // "Suriname";
                case "748": return "uy"; // "Uruguay";
                // GLOBAL
                case "998": return "glb"; // Global
                // This is the only five-character key in the tables. It round-trips with "xk"
                // through AStoreNationCodeToGALSAREN and also has entries in the language and name
                // tables.
                case "10001": return "xk";
                // An unknown GALSAREN gives string.Empty, never null, so callers should test for an
                // empty result.
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Maps an GALSAREN to a language code and region code joined by an underscore. For example,
        /// "208" gives "fr_FR" and "206" gives "fr_BE". Each GALSAREN gets one language, so a
        /// multilingual country has a single code; "228" gives "de_CH". Exact matching and the
        /// empty result on a miss work as in GALSARENToAStoreNationCode.
        /// </summary>
        public static string GALSARENToAStoreLanguageNationCode(string GALSARENCode)
        {
            switch (GALSARENCode)
            {
                // EUROPE
                case "202": return "el_GR";
                case "204": return "nl_NL";
                case "206": return "fr_BE";
                case "208": return "fr_FR";
                case "212": return "fr_MC";
                case "214": return "es_ES";
                case "216": return "hu_HU";
                case "218": return "sr_BA";
                case "219": return "hr_HR";
                case "220": return "sr_RS";
                case "222": return "it_IT";
                case "226": return "ro_RO";
                case "228": return "de_CH";
                case "230": return "cs_CZ";
                case "231": return "sk_SK";
                case "232": return "de_AT";
                // The region part here is "GB", even though the nation code for these same MCCs is
                // "uk".
                case "234": return "en_GB";
                case "235": return "en_GB";
                case "238": return "da_DK";
                case "240": return "sv_SE";
                case "242": return "no_NO";
                case "244": return "fi_FI";
                case "246": return "lt_LT";
                case "247": return "lv_LV";
                case "248": return "et_EE";
                case "250": return "ru_RU";
                case "255": return "uk_UA";
                case "257": return "be_BY";
                case "259": return "ro_MD";
                case "260": return "pl_PL";
                case "262": return "de_DE";
                case "268": return "pt_PT";
                case "270": return "fr_LU";
                case "272": return "en_IE";
                case "274": return "is_IS";
                case "276": return "sq_AL";
                case "278": return "en_MT";
                case "280": return "el_CY";
                case "282": return "ka_GE";
                case "283": return "hy_AM";
                case "284": return "bg_BG";
                case "286": return "tr_TR";
                case "293": return "sl_SI";
                case "294": return "mk_MK";
                case "297": return "sr_ME";
                // NORTH AMERICA
                case "302": return "en_CA";
                case "310": // "United States of America";
                case "311":
                case "312":
                case "313":
                case "314":
                case "315":
                case "316": return "en_US";
                case "330": return "es_PR";
                case "334": return "es_MX";
                case "338": return "en_JM";
                case "342": return "en_BB";
                case "344": return "en_AG";
                case "346": return "en_KY";
                case "348": return "en_VG";
                case "350": return "en_BM";
                case "352": return "en_GD";
                case "354": return "en_MS";
                case "356": return "en_KN";
                case "358": return "en_LC";
                case "360": return "en_VC";
                case "362": return "nl_CW";
                case "363": return "nl_AW";
                case "364": return "en_BS";
                case "365": return "en_AI";
                case "366": return "en_DM";
                case "370": return "es_DO";
                case "372": return "fr_HT";
                case "374": return "en_TT";
                case "376": return "en_TC";
                // EUROPE ASIA
                case "400": return "az_AZ";
                case "401": return "kk_KZ";
                case "404": // "India";
                case "405": return "hi_IN";
                case "410": return "ur_PK";
                case "412": return "ps_AF";
                case "413": return "si_LK";
                case "414": return "my_MM";
                case "415": return "ar_LB";
                case "416": return "ar_JO";
                case "417": return "ar_SY";
                case "418": return "ar_IQ";
                case "419": return "ar_KW";
                case "420": return "ar_SA";
                case "421": return "ar_YE";
                case "422": return "ar_OM";
                case "424": return "ar_AE";
                case "425": return "iw_IL";
                case "426": return "ar_BH";
                case "427": return "ar_QA";
                case "428": return "mn_MN";
                case "429": return "ne_NP";
                case "430": // "United Arab Emirates";
                case "431": return "ar_AE";
                case "432": return "fa_IR";
                case "434": return "uz_UZ";
                case "436": return "tg_TJ";
                case "437": return "ky_KG";
                case "438": return "tk-TM";
                case "440": // "日本";
                case "441": return "ja_JP";
                case "450": return "ko_KR";
                case "452": return "vi_VN";
                case "454": return "zh_HK";
                case "455": return "zh_MO";
                case "456": return "km_KH";
                case "457": return "lo_LA";
                case "460": return "zh_CN";
                case "466": return "zh_TW";
                case "470": return "bn_BD";
                // SOUTH PAC
                case "502": return "ms_MY";
                case "505": return "en_AU";
                case "510": return "in_ID";
                case "515": return "en_PH";
                case "520": return "th_TH";
                case "525": return "en_SG";
                case "530": return "en_NZ";
                // AFRICA
                case "602": return "ar_EG";
                case "603": return "ar_DZ";
                case "604": return "ar_MA";
                case "605": return "ar_TN";
                case "606": return "ar_LY";
                case "607": return "en_GM";
                case "608": return "fr_SN";
                case "609": return "ar_MR";
                case "610": return "fr_ML";
                case "611": return "fr_GN";
                case "612": return "fr_CI";
                case "613": return "fr_BF";
                case "614": return "fr_NE";
                case "615": return "fr_TG";
                case "616": return "fr_BJ";
                case "617": return "en_MU";
                case "618": return "en_LR";
                case "619": return "en_SL";
                case "620": return "en_GH";
                case "621": return "en_NG";
                case "622": return "fr_TD";
                case "623": return "fr_CF";
                case "624": return "fr_CM";
                case "628": return "fr_GA";
                case "629": return "fr_CG";
                case "630": return "fr_CD";
                case "631": return "pt_AO";
                case "632": return "pt_GW";
                case "634": return "en_SD";
                case "635": return "en_RW";
                case "636": return "am_ET";
                case "637": return "so_SO";
                case "639": return "sw_KE";
                case "640": return "en_TZ";
                case "641": return "en_UG";
                case "642": return "rn_BI";
                case "643": return "pt_MZ";
                case "645": return "en_ZM";
                case "646": return "en_MG";
                case "648": return "en_ZW";
                case "649": return "en_NA";
                case "650": return "en_MW";
                case "651": return "en_LS";
                case "652": return "en_BW";
                case "653": return "en_SZ";
                case "655": return "en_ZA";
                // SOUTH AMERICA
                case "704": return "es_GT";
                case "706": return "es_SV";
                case "708": return "es_HN";
                case "710": return "es_NI";
                case "712": return "es_CR";
                case "714": return "es_PA";
                case "716": return "es_PE";
                case "722": return "es_AR";
                case "724": return "pt_BR";
                case "730": return "es_CL";
                case "732": return "es_CO";
                case "734": return "es_VE";
                case "736": return "es_BO";
                case "738": return "en_GY";
                case "740": return "es_EC";
                case "744": return "es_PY";
                case "746": return "nl_SR";
                case "748": return "es_UY";
                // GLOBAL
                case "998": return "en_US";
                case "10001": return "sq_XK";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Reverse of GALSARENToAStoreNationCode. The input is lower-cased with the invariant culture,
        /// so "FR", "Fr" and "fr" all give "208" regardless of the current culture. Unlike the GALSAREN
        /// lookups, a null argument throws NullReferenceException at ToLowerInvariant. An empty or
        /// unknown code returns string.Empty.
        /// </summary>
        public static string AStoreNationCodeToGALSAREN(string AStoreNationCode)
        {
            switch (AStoreNationCode.ToLowerInvariant())
            {
                // EUROPE
                case "gr": return "202"; // "Greece";
                case "nl": return "204"; // "Nederland";
                case "be": return "206"; // "Belgium";
                case "fr": return "208"; // "France";
                case "mc": return "212"; // "Monaco";
                case "es": return "214"; // "España";
                case "hu": return "216"; // "Magyarország";
                case "ba": return "218"; // "Bosna i Hercegovina";
                case "hr": return "219"; // "Hrvatska";
                case "rs": return "220"; // "Srbija";
                case "it": return "222"; // "Italia";
                case "ro": return "226"; // "România";
                case "ch": return "228"; // "Switzerland";
                case "cz": return "230"; // "Česká republika";
                case "sk": return "231"; // "Slovenská republika";
                case "at": return "232"; // "Österreich";
                case "uk": return "234"; // "United Kingdom";
                case "dk": return "238"; // "Denmark";
                case "se": return "240"; // "Sverige";
                case "no": return "242"; // "Norge";
                case "fi": return "244"; // "Suomi";
                case "lt": return "246"; // "Lietuva";
                case "lv": return "247"; // "Latvija";
                case "ee": return "248"; // "Eesti";
                case "ru": return "250"; // "Россия";
                case "ua": return "255"; // "Україна";
                case "by": return "257"; // "Беларусь";
                case "md": return "259"; // "Moldova";
                case "pl": return "260"; // "Polska";
                case "de": return "262"; // "Deutschland";
                case "pt": return "268"; // "Portugal";
                case "lu": return "270"; // "Luxembourg";
                case "ie": return "272"; // "Ireland";
                case "is": return "274"; // "Lýðveldið Ísland";
                case "al": return "276"; // "Albania";
                case "mt": return "278"; // "Malta";
                case "cy": return "280"; // "Κύπρος";
                case "ge": return "282"; // "საქართველო";
                case "am": return "283"; // "Հայաստան";
                case "bg": return "284"; // "България";
                case "tr": return "286"; // "Türkiye";
                case "si": return "293"; // "Slovenia";
                case "mk": return "294"; // "Macedonia";
                case "me": return "297"; // "Montenegro";
                // NORTH AMERICA
                case "ca": return "302"; // "Canada";
                // Only the first GALSAREN of each shared group is returned: "310" for the US, "404" for
                // India, "424" for the UAE, "440" for Japan and "234" for the UK. As a result,
                // 235, 311-316, 405, 430, 431 and 441 never come out of this method.
                case "us": return "310"; // "United States of America";
                case "pr": return "330"; // "Puerto Rico";
                case "mx": return "334"; // "México";
                case "jm": return "338"; // "Jamaica";
                case "bb": return "342"; // "Barbados";
                case "ag": return "344"; // "Antigua and Barbuda";
                case "ky": return "346"; // "Cayman";
                case "vg": return "348"; // "British Virgin Islands";
                case "bm": return "350"; // "Bermuda";
                case "gd": return "352"; // "Grenada";
                case "ms": return "354"; // "Montserrat";
                case "kn": return "356"; // "St. Kitts and Nevis";
                case "lc": return "358"; // "St. Lucia";
                case "vc": return "360"; // "St. Vincent and the Grenadines";
                case "cw": return "362"; // "Curacao";
                // "ab" and "aw" both give "363". The forward table only ever produces "aw", so
                // "ab" is accepted here as input only.
                case "ab": return "363"; // "Aruba";
                case "aw": return "363"; // "Aruba";
                case "bs": return "364"; // "Bahamas";
                case "ai": return "365"; // "Anguilla";
                case "dm": return "366"; // "Dominica";
                case "do": return "370"; // "Dominicana";
                case "ht": return "372"; // "Haiti";
                case "tt": return "374"; // "Trinidad and Tobago";
                case "tc": return "376"; // "Turks and Caicos";
                // EUROPE ASIA
                case "az": return "400"; // "Azərbaycan";
                case "kz": return "401"; // "Казахстан";
                case "in": return "404"; // "India";
                case "pk": return "410"; // "Pakistan";
                case "af": return "412"; // "Afghanistan";
                case "lk": return "413"; // "Sri Lanka";
                case "mm": return "414"; // "Myanmar";
                case "lb": return "415"; // "Lebanon";
                case "jo": return "416"; // "Jordan"; 
                case "sy": return "417"; // "Syria";
                case "iq": return "418"; // "Iraq";
                case "kw": return "419"; // "Kuwait";
                case "sa": return "420"; // "Saudi Arabia";
                case "ye": return "421"; // "Yemen";
                case "om": return "422"; // "Oman";
                case "ae": return "424"; // "United Arab Emirates";
                case "il": return "425"; // "Israel";
                case "bh": return "426"; // "Bahrain";
                case "qa": return "427"; // "Qatar";
                case "mn": return "428"; // "Монголия";
                case "np": return "429"; // "Nepal";
                case "ir": return "432"; // "Iran";
                case "uz": return "434"; // "O'zbekiston";
                case "tj": return "436"; // "Tajikistan";
                case "kg": return "437"; // "Киргизия";
                case "tm": return "438"; // "Turkmenistan";
                case "jp": return "440"; // "日本";
                case "kr": return "450"; // "대한민국";
                case "vn": return "452"; // "Vietnam";
                case "hk": return "454"; // "香港";
                case "mo": return "455"; // "澳門";
                case "kh": return "456"; // "Cambodia";
                case "la": return "457"; // "Laos";
                case "cn": return "460"; // "中国";
                case "tw": return "466"; // "台灣";
                case "bd": return "470"; // "Bangladesh";
                // SOUTH PAC
                case "my": return "502"; // "Malaysia";
                case "au": return "505"; // "Australia";
                case "id": return "510"; // "Indonesia";
                case "ph": return "515"; // "Philippines";
                case "th": return "520"; // "Thailand";
                case "sg": return "525"; // "Singapore";
                case "nz": return "530"; // "New Zealand";
                // AFRICA
                case "eg": return "602"; // "Egypt";
                case "dz": return "603"; // "Algeria";
                case "ma": return "604"; // "Maroc";
                case "tn": return "605"; // "Tunisia";
                case "ly": return "606"; // "Libya";
                case "gm": return "607"; // "Gambia";
                case "sn": return "608"; // "Senegal";
                case "mr": return "609"; // "Mauritania";
                case "ml": return "610"; // "Mali";
                case "gn": return "611"; // "Guinea";
                case "ci": return "612"; // "Côte d'Ivoire";
                case "bf": return "613"; // "Burkina Faso";
                case "ne": return "614"; // "Niger";
                case "tg": return "615"; // "Togo";
                case "bj": return "616"; // "Benin";
                case "mu": return "617"; // "Mauritius";
                case "lr": return "618"; // "Liberia";
                case "sl": return "619"; // "Sierra Leone";
                case "gh": return "620"; // "Ghana";
                case "ng": return "621"; // "Nigeria";
                case "td": return "622"; // "Chad";
                case "cf": return "623"; // "Central African Republic";
                case "cm": return "624"; // "Cameroun";
                case "ga": return "628"; // "Gabon";
                case "cg": return "629"; // "Congo";
                case "cd": return "630"; // "DR Congo";
                case "ao": return "631"; // "Angola";
                case "gw": return "632"; // "Guinea-Bissau";
                case "sd": return "634"; // "Sudan";
                case "rw": return "635"; // "Rwanda";
                case "et": return "636"; // "Ethiopia";
                case "so": return "637"; // "Somalia";
                case "ke": return "639"; // "Kenya";
                case "tz": return "640"; // "Tanzania";
                case "ug": return "641"; // "Uganda";
                case "bi": return "642"; // "Burundi";
                case "mz": return "643"; // "Moçambique";
                case "zm": return "645"; // "Zambia";
                case "mg": return "646"; // "Madagascar";
                case "zw": return "648"; // "Zimbabwe";
                case "na": return "649"; // "Namibia";
                case "mw": return "650"; // "Malawi";
                case "ls": return "651"; // "Lesotho";
                case "bw": return "652"; // "Botswana";
                case "sz": return "653"; // "Swaziland";
                case "za": return "655"; // "South Africa";
                // SOUTH AMERICA
                case "gt": return "704"; // "Guatemala";
                case "sv": return "706"; // "El Salvador";
                case "hn": return "708"; // "Honduras";
                case "ni": return "710"; // "Nicaragua";
                case "cr": return "712"; // "Costa Rica";
                case "pa": return "714"; // "Panamá";
                case "pe": return "716"; // "Perú";
                case "ar": return "722"; // "Argentina";
                case "br": return "724"; // "Brasil";
                case "cl": return "730"; // "Chile";
                case "co": return "732"; // "Colombia";
                case "ve": return "734"; // "Venezuela";
                case "bo": return "736"; // "Bolivia";
                case "gy": return "738"; // "Guyana";
                case "ec": return "740"; // "Ecuador";
                case "py": return "744"; // "Paraguay";
                case "sr": return "746"; // "Suriname";
                case "uy": return "748"; // "Uruguay";
                // GLOBAL
                case "glb": return "998"; // Global
                // "glb2" is accepted as input only; GALSARENToAStoreNationCode never returns it.
                case "glb2": return "998";
                case "xk": return "10001";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Maps an GALSAREN to the country name stored here. Many names are in the country's own
        /// language and script (for example "250", "440" and "460"), so callers must handle
        /// non-Latin text. An unknown or null GALSAREN gives string.Empty.
        /// </summary>
        public static string GALSARENToCountryName(string GALSARENCode)
        {
            switch (GALSARENCode)
            {
                case "202": return "Greece";
                case "204": return "Nederland";
                case "206": return "Belgium";
                case "208": return "France";
                case "212": return "Monaco";
                case "214": return "España";
                case "216": return "Magyarország";
                case "218": return "Bosna i Hercegovina";
                case "219": return "Hrvatska";
                case "220": return "Srbija";
                case "222": return "Italia";
                case "226": return "România";
                case "228": return "Switzerland";
                case "230": return "Česká republika";
                case "231": return "Slovenská republika";
                case "232": return "Österreich";
                case "234": return "United Kingdom";
                case "235": return "United Kingdom";
                case "238": return "Denmark";
                case "240": return "Sverige";
                case "242": return "Norge";
                case "244": return "Suomi";
                case "246": return "Lietuva";
                case "247": return "Latvija";
                case "248": return "Eesti";
                case "250": return "Россия";
                case "255": return "Україна";
                case "257": return "Беларусь";
                case "259": return "Moldova";
                case "260": return "Polska";
                case "262": return "Deutschland";
                case "268": return "Portugal";
                case "270": return "Luxembourg";
                case "272": return "Ireland";
                case "274": return "Lýðveldið Ísland";
                case "276": return "Albania";
                case "278": return "Malta";
                case "280": return "Κύπρος";
                case "282": return "საქართველო";
                case "283": return "Հայաստան";
                case "284": return "България";
                case "286": return "Türkiye";
                case "293": return "Slovenia";
                case "294": return "Macedonia";
                case "297": return "Montenegro";
                case "302": return "Canada";
                case "310": // "United States of America";
                case "311":
                case "312":
                case "313":
                case "314":
                case "315":
                case "316": return "United States of America";
                case "330": return "Puerto Rico";
                case "334": return "México";
                case "338": return "Jamaica";
                case "342": return "Barbados";
                case "344": return "Antigua and Barbuda";
                case "346": return "Cayman";
                case "348": return "British Virgin Islands";
                case "350": return "Bermuda";
                case "352": return "Grenada";
                case "354": return "Montserrat";
                case "356": return "St. Kitts and Nevis";
                case "358": return "St. Lucia";
                case "360": return "St. Vincent and the Grenadines";
                case "362": return "Curacao";
                case "363": return "Aruba";
                case "364": return "Bahamas";
                case "365": return "Anguilla";
                case "366": return "Dominica";
                case "370": return "Dominicana";
                case "372": return "Haiti";
                case "374": return "Trinidad and Tobago";
                case "376": return "Turks and Caicos";
                case "400": return "Azərbaycan";
                case "401": return "Казахстан";
                case "404": // "India";
                case "405": return "India";
                case "410": return "Pakistan";
                case "412": return "Afghanistan";
                case "413": return "Sri Lanka";
                case "414": return "Myanmar";
                case "415": return "Lebanon";
                case "416": return "Jordan";
                case "417": return "Syria";
                case "418": return "Iraq";
                case "419": return "Kuwait";
                case "420": return "Saudi Arabia";
                case "421": return "Yemen";
                case "422": return "Oman";
                case "424": return "United Arab Emirates";
                case "425": return "Israel";
                case "426": return "Bahrain";
                case "427": return "Qatar";
                case "428": return "Монголия";
                case "429": return "Nepal";
                case "430": // "United Arab Emirates";
                case "431": return "United Arab Emirates";
                case "432": return "Iran";
                case "434": return "O'zbekiston";
                case "436": return "Tajikistan";
                case "437": return "Киргизия";
                case "438": return "Turkmenistan";
                case "440": // "日本";
                case "441": return "日本";
                case "450": return "대한민국";
                case "452": return "Vietnam";
                case "454": return "香港";
                case "455": return "澳門";
                case "456": return "Cambodia";
                case "457": return "Laos";
                case "460": return "中国";
                case "466": return "台灣";
                case "470": return "Bangladesh";
                case "502": return "Malaysia";
                case "505": return "Australia";
                case "510": return "Indonesia";
                case "515": return "Philippines";
                case "520": return "Thailand";
                case "525": return "Singapore";
                case "530": return "New Zealand";
                case "602": return "Egypt";
                case "603": return "Algeria";
                case "604": return "Maroc";
                case "605": return "Tunisia";
                case "606": return "Libya";
                case "607": return "Gambia";
                case "608": return "Senegal";
                case "609": return "Mauritania";
                case "610": return "Mali";
                case "611": return "Guinea";
                case "612": return "Côte d'Ivoire";
                case "613": return "Burkina Faso";
                case "614": return "Niger";
                case "615": return "Togo";
                case "616": return "Benin";
                case "617": return "Mauritius";
                case "618": return "Liberia";
                case "619": return "Sierra Leone";
                case "620": return "Ghana";
                case "621": return "Nigeria";
                case "622": return "Chad";
                case "623": return "Central African Republic";
                case "624": return "Cameroun";
                case "628": return "Gabon";
                case "629": return "Congo";
                case "630": return "DR Congo";
                case "631": return "Angola";
                case "632": return "Guinea-Bissau";
                case "634": return "Sudan";
                case "635": return "Rwanda";
                case "636": return "Ethiopia";
                case "637": return "Somalia";
                case "639": return "Kenya";
                case "640": return "Tanzania";
                case "641": return "Uganda";
                case "642": return "Burundi";
                case "643": return "Moçambique";
                case "645": return "Zambia";
                case "646": return "Madagascar";
                case "648": return "Zimbabwe";
                case "649": return "Namibia";
                case "650": return "Malawi";
                case "651": return "Lesotho";
                case "652": return "Botswana";
                case "653": return "Swaziland";
                case "655": return "South Africa";
                case "704": return "Guatemala";
                case "706": return "El Salvador";
                case "708": return "Honduras";
                case "710": return "Nicaragua";
                case "712": return "Costa Rica";
                case "714": return "Panamá";
                case "716": return "Perú";
                case "722": return "Argentina";
                case "724": return "Brasil";
                case "730": return "Chile";
                case "732": return "Colombia";
                case "734": return "Venezuela";
                case "736": return "Bolivia";
                case "738": return "Guyana";
                case "740": return "Ecuador";
                case "744": return "Paraguay";
                case "746": return "Suriname";
                case "748": return "Uruguay";
                // "1000" has a name here but no entry in the nation-code or language tables, so
                // both of those return string.Empty for it.
                case "1000": return "UN (Test)";
                // GLOBAL
                case "998": return "Global";
                case "10001": return "Kosova";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Returns GetKiesLanguageCode from AStoreStatic.AStoreManagerRef unchanged. That reference
        /// must be set before this method is called.
        /// </summary>
        public static string GetCultureInfoFromKiesReg()
        {
            string value = "";
            value = AStoreStatic.AStoreManagerRef.GetKiesLanguageCode;
            return value;
        }
    }
}
