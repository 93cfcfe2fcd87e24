/*
 * Static helpers and extension methods that turn phonebook contacts into text and codes: a
 * name-to-digits action code, display, full and first/last names, address blocks, and a labelled
 * multi-line preview. They also check phone-field keystrokes and e-mail text. The program language
 * is read once from RegistryManager.LanguageCulture and cached in _currentLanguage; name ordering,
 * address layout and the Korean-only WM branch all depend on it. The preview path runs
 * ComposePreviewData → GetSupportList → GetPreviewDictionary, and the labelled values are
 * flattened with NormalizeString and the GetString list extensions, the address one reusing
 * ComposeFullAddressFromAddress. IsKoreanOrChineseOrJapaneseString looks at a name's first
 * character to decide whether name parts are joined last-first without spaces.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Windows.Input;
using Kies.Interface.Device;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    /// <summary>
    /// Being static, the class keeps only the cached language as shared state; every other member
    /// works purely on the arguments passed in.
    /// </summary>
    public static class PhonebookItemHelper
    {
        #region Const variables

        /// <summary>
        /// Cache behind CurrentLanguage, where None means not resolved yet. It is public and
        /// writable, so setting it back to None makes the next read resolve the culture again.
        /// </summary>
        public static ProgramLanguage _currentLanguage = ProgramLanguage.None;
        /// <summary>
        /// Resolves the language lazily on first read and returns the cached value afterwards. A
        /// culture change in the registry after that first read is therefore not picked up, and the
        /// getter never returns None.
        /// </summary>
        public static ProgramLanguage CurrentLanguage
        {
            get
            {
                // Resolution runs only while the cache is None; every switch branch below assigns
                // a non-None value, so it runs once.
                if (_currentLanguage == ProgramLanguage.None)
                {
                    // The CultureInfo constructor throws for an unknown culture name and nothing
                    // here catches it. The cache then stays None, so the next read tries again.
                    CultureInfo info = new CultureInfo(RegistryManager.LanguageCulture);

                    // Compares the culture name lower-cased with the invariant culture, so "ko-KR"
                    // and "KO-kr" both map to Korea. Neutral or unlisted names such as "ko",
                    // "zh-Hans" or "zh-SG" fall to Other.
                    switch (info.Name.ToLower(CultureInfo.InvariantCulture))
                    {
                        case "ko-kr":
                            _currentLanguage = ProgramLanguage.Korea;
                            break;
                        case "zh-cn":
                        case "zh-hk":
                        case "zh-tw":
                            _currentLanguage = ProgramLanguage.China;
                            break;
                        case "ja-jp":
                            _currentLanguage = ProgramLanguage.Japan;
                            break;
                        default:
                            _currentLanguage = ProgramLanguage.Other;
                            break;
                    }
                }

                return _currentLanguage;
            }
        }

        /// <summary>
        /// True for Other, which covers every culture not listed in CurrentLanguage, including
        /// neutral ones such as "ja"; false only for Korea, China and Japan.
        /// </summary>
        public static bool IsCultureWestern
        {
            get
            {
                if (CurrentLanguage == ProgramLanguage.Korea ||
                    CurrentLanguage == ProgramLanguage.China ||
                    CurrentLanguage == ProgramLanguage.Japan)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        #endregion

        #region Action Code Modules

        /// <summary>
        /// Maps each of the first nine characters of a name to a keypad-style symbol and appends
        /// that symbol's character code, two decimal digits per character. The result therefore has
        /// at most 18 digits and fits in a long. Example: first name "Ab" maps to '2' and '2',
        /// appended as 50 and 50, giving 5050.
        /// </summary>
        internal static long GenerateActionCode(this PhonebookItem item, bool domesticVersion)
        {
            string base10Str = string.Empty;

            // Domestic mode uses only the first name, and an empty first name gives 48, the code
            // of '0'. The other mode returns the same 48 when both names are empty.
            if (domesticVersion)
            {
                if (string.IsNullOrEmpty(item.FirstName))
                {
                    return 48L;
                }
                base10Str = item.FirstName;
            }
            else
            {
                if (string.IsNullOrEmpty(item.FirstName))
                {
                    if (string.IsNullOrEmpty(item.LastName))
                    {
                        return 48L;
                    }
                    base10Str = item.LastName;
                }
                else
                {
                    if (string.IsNullOrEmpty(item.LastName))
                    {
                        base10Str = item.FirstName;
                    }
                    else
                    {
                        // Both names are concatenated without a separator, first name first: "Jo"
                        // + "Kim" gives "JoKim".
                        base10Str = item.FirstName + item.LastName;
                    }
                }
            }


            // Capping at nine characters keeps the output at 18 digits, below the 19-digit range
            // of long, so long.Parse cannot overflow.
            if (base10Str.Length > 9)
            {
                base10Str = base10Str.Substring(0, 9);
            }


            StringBuilder sBuilder = new StringBuilder();
            for (int i = 0; i < base10Str.Length; i++)
            {
                // The UTF-16 code unit as an int. A character outside the BMP arrives as two
                // surrogate units, and each maps to '*'.
                int n = base10Str[i];

                // Defaults to '0', but the value is only kept when a case below sets
                // toBeConverted; an unmatched character ends as '*'.
                char sTC = '0';

                // Records whether the first switch matched, so that the second switch's default
                // branch does not overwrite that mapping with '*'.
                bool toBeConverted = false;

                // Maps ASCII letters by phone-keypad groups (ABC→2, DEF→3 … WXY→9, with Q and Z on
                // 1), digits to themselves, '.' to 1 and space, '#' and '@' to '#'. The Hangul
                // letters and symbols named in the case comments map to the listed digits.
                switch (n)
                {
                    case 32:    // ' '
                    case 35:    // '#'
                    case 64:    // '@'
                        {
                            sTC = '#';
                            toBeConverted = true;
                        }
                        break;
                    case 42:    // '*'
                        {
                            sTC = '*';
                            toBeConverted = true;
                        }
                        break;
                    case 48:    // '0'
                    case 12609:    // 'ㅁ'
                    case 12615:    // 'ㅇ'
                        {
                            sTC = '0';
                            toBeConverted = true;
                        }
                        break;
                    case 46:    // '.'
                    case 49:    // '1'
                    case 81:    // 'Q'
                    case 90:    // 'Z'
                    case 113:    // 'q'
                    case 122:    // 'z'
                    case 12643:    // 'ㅣ'
                        {
                            sTC = '1';
                            toBeConverted = true;
                        }
                        break;
                    case 50:    // '2'
                    case 65:    // 'A'
                    case 66:    // 'B'
                    case 67:    // 'C'
                    case 97:    // 'a'
                    case 98:    // 'b'
                    case 99:    // 'c'
                    case 183:    // '·'
                    case 8229:    // '‥'
                        {
                            sTC = '2';
                            toBeConverted = true;
                        }
                        break;
                    case 51:    // '3'
                    case 68:    // 'D'
                    case 69:    // 'E'
                    case 70:    // 'F'
                    case 100:    // 'd'
                    case 101:    // 'e'
                    case 102:    // 'f'
                    case 12641:    // 'ㅡ'
                        {
                            sTC = '3';
                            toBeConverted = true;
                        }
                        break;
                    case 52:    // '4'
                    case 71:    // 'G'
                    case 72:    // 'H'
                    case 73:    // 'I'
                    case 103:    // 'g'
                    case 104:    // 'h'
                    case 105:    // 'i'
                    case 12593:    // 'ㄱ'
                    case 12594:    // 'ㄲ'
                    case 12619:    // 'ㅋ'
                        {
                            sTC = '4';
                            toBeConverted = true;
                        }
                        break;
                    case 53:    // '5'
                    case 74:    // 'J'
                    case 75:    // 'K'
                    case 76:    // 'L'
                    case 106:    // 'j'
                    case 107:    // 'k'
                    case 108:    // 'l'
                    case 12596:    // 'ㄴ'
                    case 12601:    // 'ㄹ'
                        {
                            sTC = '5';
                            toBeConverted = true;
                        }
                        break;
                    case 54:    // '6'
                    case 77:    // 'M'
                    case 78:    // 'N'
                    case 79:    // 'O'
                    case 109:    // 'm'
                    case 110:    // 'n'
                    case 111:    // 'o'
                    case 12599:    // 'ㄷ'
                    case 12600:    // 'ㄸ'
                    case 12620:    // 'ㅌ'
                        {
                            sTC = '6';
                            toBeConverted = true;
                        }
                        break;
                    case 55:    // '7'
                    case 80:    // 'P'
                    case 82:    // 'R'
                    case 83:    // 'S'
                    case 112:    // 'p'
                    case 114:    // 'r'
                    case 115:    // 's'
                    case 12610:    // 'ㅂ'
                    case 12611:    // 'ㅃ'
                    case 12621:    // 'ㅍ'
                        {
                            sTC = '7';
                            toBeConverted = true;
                        }
                        break;
                    case 56:    // '8'
                    case 84:    // 'T'
                    case 85:    // 'U'
                    case 86:    // 'V'
                    case 116:    // 't'
                    case 117:    // 'u'
                    case 118:    // 'v'
                    case 12613:    // 'ㅅ'
                    case 12614:    // 'ㅆ'
                    case 12622:    // 'ㅎ'
                        {
                            sTC = '8';
                            toBeConverted = true;
                        }
                        break;
                    case 57:    // '9'
                    case 87:    // 'W'
                    case 88:    // 'X'
                    case 89:    // 'Y'
                    case 119:    // 'w'
                    case 120:    // 'x'
                    case 121:    // 'y'
                    case 12616:    // 'ㅈ'
                    case 12617:    // 'ㅉ'
                    case 12618:    // 'ㅊ'
                        {
                            sTC = '9';
                            toBeConverted = true;
                        }
                        break;
                }


                // This second pass groups code points into bands of 588 counted from 44031; the
                // band index picks the digit and overrides any first-pass result. Example: 44032
                // gives (44032-44031)/588 = 0 and maps to '4'; 45208 gives 1177/588 = 2, which
                // maps to '5'. Integer division truncates toward zero, so ASCII characters give
                // large negative indices and land in default.
                switch ((n - 44031) / 588)
                {
                    case 0:
                    case 1:
                    case 15:
                        {
                            sTC = '4';
                            toBeConverted = true;
                        }
                        break;
                    case 2:
                    case 5:
                        {
                            sTC = '5';
                            toBeConverted = true;
                        }
                        break;
                    case 3:
                    case 4:
                    case 16:
                        {
                            sTC = '6';
                            toBeConverted = true;
                        }
                        break;
                    case 7:
                    case 8:
                    case 17:
                        {
                            sTC = '7';
                            toBeConverted = true;
                        }
                        break;
                    case 9:
                    case 10:
                    case 18:
                        {
                            sTC = '8';
                            toBeConverted = true;
                        }
                        break;
                    case 12:
                    case 13:
                    case 14:
                        {
                            sTC = '9';
                            toBeConverted = true;
                        }
                        break;
                    case 6:
                    case 11:
                        {
                            sTC = '0';
                            toBeConverted = true;
                        }
                        break;
                    // Bands not listed, including every negative index, keep the first-pass symbol
                    // if there was one; otherwise the character becomes '*'. Example: '!' matches
                    // neither switch and contributes 42.
                    default:
                        {
                            if (toBeConverted == false)
                            {
                                sTC = '*';
                            }
                        }
                        break;
                }

                // Appends the symbol's character code, not the symbol itself: '0'–'9' become
                // 48–57, '#' 35 and '*' 42. Every character therefore adds exactly two digits, and
                // the number never starts with zero.
                sBuilder.Append((int)sTC);
            }

            // The string is never empty here because empty names returned earlier. Example: "a#"
            // builds "5035", which parses to 5035.
            return long.Parse(sBuilder.ToString());
        }

        #endregion


        #region PhonebookItem Extensions

        /// <summary>
        /// Reports whether the contact carries a photo of its own.
        /// </summary>
        public static bool PhotoExists(this PhonebookItem item)
        {
            // Checked first: a thumbnail equal to the theme's default contact image counts as no
            // photo, even when Photo or PhotoDecode is set.
            if (!string.IsNullOrEmpty(item.ThumbNailPath) && item.ThumbNailPath.Equals("pack://application:,,,/Kies.Theme;Component/Images/Contact/contact_default_image.png"))
                return false;

            // Any one non-empty photo field is enough; all three empty means no photo.
            if (!string.IsNullOrEmpty(item.Photo) ||
                !string.IsNullOrEmpty(item.PhotoDecode) ||
                !string.IsNullOrEmpty(item.ThumbNailPath))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies only the four photo fields. The target's values are overwritten even when the
        /// source's are null or empty, and no other field of the target changes.
        /// </summary>
        public static void CopyPhotoTo(this PhonebookItem srcItem, PhonebookItem targetItem)
        {
            // we only need these photo related informations..
            targetItem.Photo = srcItem.Photo;
            // Photo_Type travels with Photo so the target's type always describes the data it now
            // holds.
            targetItem.Photo_Type = srcItem.Photo_Type;

            targetItem.PhotoDecode = srcItem.PhotoDecode;
            targetItem.ThumbNailPath = srcItem.ThumbNailPath;
        }

        /// <summary>
        /// Compose the DisplayName with first and last nam.
        /// </summary>
        /// <returns></returns>
        public static string ComposeDisplayNameFromName(this PhonebookItem item)
        {
            // Returns the first name, the last name, or both; with neither, it falls back to
            // DisplayName, or to empty. Example: First "John", Last "Smith" gives "John Smith". If
            // either name began with a Hangul syllable, the result would be LastName+FirstName
            // with no space.
            if (string.IsNullOrEmpty(item.LastName))
            {
                if (string.IsNullOrEmpty(item.FirstName))
                {
                    if (!string.IsNullOrEmpty(item.DisplayName))
                    {
                        return item.DisplayName;
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                else
                {
                    return item.FirstName;
                }
            }
            else
            {
                if (string.IsNullOrEmpty(item.FirstName))
                {
                    return item.LastName;
                }
                else
                {
                    if (IsKoreanOrChineseOrJapaneseString(item.FirstName) ||
                        IsKoreanOrChineseOrJapaneseString(item.LastName))
                    {
                        return string.Format("{0}{1}", item.LastName, item.FirstName);
                    }
                    else
                    {
                        return string.Format("{0} {1}", item.FirstName, item.LastName);
                    }
                }
            }
        }

        public static string ComposeFirstAndLastName(this PhonebookItem item, PhonebookProfile profile)
        {
            // Joins the first name, then the last name, with one space, including only parts whose
            // profile byte limit is positive. Unlike ComposeFullNameFromName, it never reorders
            // names for CJK text.
            StringBuilder sBuilder = new StringBuilder();
            if (profile.FirstNameMaxByte == 0 && profile.LastNameMaxByte == 0)
            {
                // A profile without either name field returns DisplayName unchanged, which may be
                // null.
                return item.DisplayName;
            }


            if (profile.FirstNameMaxByte > 0)
            {
                if (!string.IsNullOrEmpty(item.FirstName))
                {
                    sBuilder.Append(item.FirstName);
                }
            }


            if (profile.LastNameMaxByte > 0)
            {
                if (!string.IsNullOrEmpty(item.LastName))
                {
                    // The space is added only when a first name was already appended, so a last
                    // name on its own gets no leading space.
                    if (!string.IsNullOrEmpty(sBuilder.ToString()))
                    {
                        sBuilder.Append(" ");
                    }

                    sBuilder.Append(item.LastName);
                }
            }

            return sBuilder.ToString();
        }


        /// <summary>
        /// Compose the full name string
        /// </summary>
        /// <returns></returns>
        public static string ComposeFullNameFromName(this PhonebookItem item, PhonebookProfile profile)
        {
            // Builds the full name for a profile, including a part only when it is non-empty and
            // the profile's byte limit for it is positive.
            StringBuilder sBuilder = new StringBuilder();


            // For a Korean UI on the WM template, DisplayName wins. Failing that, last and first
            // names are joined without a space, ignoring the profile's limits and the middle name.
            if (CurrentLanguage == ProgramLanguage.Korea)
            {
                if (null != profile && profile.GuiTemplate == "WM")
                {
                    if (null != item.DisplayName && 0 < item.DisplayName.Length)
                    {
                        return item.DisplayName;
                    }
                    else
                    {
                        if (null != item.LastName && 0 < item.LastName.Length)
                        {
                            sBuilder.Append(item.LastName);
                        }
                        if (null != item.FirstName && 0 < item.FirstName.Length)
                        {
                            sBuilder.Append(item.FirstName);
                        }

                        return sBuilder.ToString();
                    }
                }

            }


            // Names judged CJK by the first character of the first or last name use
            // last-middle-first with no separators; other names use first middle last separated by
            // single spaces. Example: "Mary", "Ann", "Lee" with all limits positive gives "Mary
            // Ann Lee"; with MiddleNameMaxByte 0 it gives "Mary Lee".
            if (IsKoreanOrChineseOrJapaneseString(item.FirstName) || IsKoreanOrChineseOrJapaneseString(item.LastName))
            {
                if (!string.IsNullOrEmpty(item.LastName) && profile.LastNameMaxByte > 0)
                {
                    sBuilder.Append(item.LastName);
                }

                if (!string.IsNullOrEmpty(item.MiddleName) && profile.MiddleNameMaxByte > 0)
                {
                    sBuilder.Append(item.MiddleName);
                }

                if (!string.IsNullOrEmpty(item.FirstName) && profile.FirstNameMaxByte > 0)
                {
                    sBuilder.Append(item.FirstName);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(item.FirstName) && profile.FirstNameMaxByte > 0)
                {
                    sBuilder.Append(item.FirstName);
                }

                if (!string.IsNullOrEmpty(item.MiddleName) && profile.MiddleNameMaxByte > 0)
                {
                    // A space is only written after an earlier part, so the result never starts or
                    // ends with a space.
                    if (sBuilder.Length != 0)
                    {
                        sBuilder.Append(" ");
                    }
                    sBuilder.Append(item.MiddleName);
                }

                if (!string.IsNullOrEmpty(item.LastName) && profile.LastNameMaxByte > 0)
                {
                    if (sBuilder.Length != 0)
                    {
                        sBuilder.Append(" ");
                    }
                    sBuilder.Append(item.LastName);
                }
            }
            return sBuilder.ToString();
        }


        /// <summary>
        /// Compose the string which discribe the whole address information.
        /// </summary>
        /// <returns></returns>
        public static string ComposeFullAddressFromAddress(this Addresses addresses)
        {
            // full collects the lines, joined by "\r\n"; addr builds one composite line before it
            // is added, so empty parts leave no stray separators.
            StringBuilder full = new StringBuilder();
            StringBuilder addr = new StringBuilder();
            // Only Korea has its own layout; China, Japan and Other all use the default layout.
            switch (CurrentLanguage)
            {
                // Korean layout, from large to small: "Country, PostalCode", then "Region Locality
                // Street", then Ext, "(PoBox)" and Neighbor, each on its own line. Example:
                // Country "KR", Postal "123", Region "R", Street "S" gives "KR, 123\r\nR S".
                case ProgramLanguage.Korea:
                    // Appended unconditionally. A null or empty country appends nothing, so the
                    // postal code then gets no leading comma.
                    full.Append(addresses.AddrCountry);

                    if (!string.IsNullOrEmpty(addresses.AddrPostalCode))
                    {
                        if (full.Length > 0)
                        {
                            full.Append(", ");
                        }
                        full.Append(addresses.AddrPostalCode);
                    }

                    addr.Append(addresses.AddrRegion);

                    if (!string.IsNullOrEmpty(addresses.AddrLocality))
                    {
                        if (addr.Length > 0)
                        {
                            addr.Append(" ");
                        }
                        addr.Append(addresses.AddrLocality);
                    }

                    if (!string.IsNullOrEmpty(addresses.AddrStreet))
                    {
                        if (addr.Length > 0)
                        {
                            addr.Append(" ");
                        }
                        addr.Append(addresses.AddrStreet);
                    }

                    // The region/locality/street line is only added if at least one of those parts
                    // was present.
                    if (addr.Length > 0)
                    {
                        if (full.Length > 0)
                        {
                            full.Append("\r\n");
                        }
                        full.Append(addr.ToString());
                    }

                    if (!string.IsNullOrEmpty(addresses.AddrExt))
                    {
                        if (full.Length > 0)
                        {
                            full.Append("\r\n");
                        }
                        full.Append(addresses.AddrExt);
                    }


                    if (!string.IsNullOrEmpty(addresses.AddrPobox))
                    {
                        if (full.Length > 0)
                        {
                            full.Append("\r\n");
                        }

                        // The post-office box is wrapped in parentheses, so "12" becomes "(12)".
                        full.AppendFormat("({0})", addresses.AddrPobox);
                    }

                    if (!string.IsNullOrEmpty(addresses.AddrNeighbor))
                    {
                        if (full.Length > 0)
                        {
                            full.Append("\r\n");
                        }
                        full.Append(addresses.AddrNeighbor);
                    }
                    break;

                // Default layout, from small to large: "Ext Street", Locality, Region,
                // "PostalCode, Country", "(PoBox)", Neighbor, each on its own line. Example:
                // Street "1 Main", Locality "Town", Postal "111", Country "US" gives "1
                // Main\r\nTown\r\n111, US".
                case ProgramLanguage.Other:
                default:

                    full.Append(addresses.AddrExt);

                    if (!string.IsNullOrEmpty(addresses.AddrStreet))
                    {
                        if (full.Length > 0)
                        {
                            full.Append(" ");
                        }
                        full.Append(addresses.AddrStreet);
                    }

                    if (!string.IsNullOrEmpty(addresses.AddrLocality))
                    {
                        if (full.Length > 0)
                        {
                            full.Append("\r\n");
                        }
                        full.Append(addresses.AddrLocality);
                    }

                    if (!string.IsNullOrEmpty(addresses.AddrRegion))
                    {
                        if (full.Length > 0)
                        {
                            full.Append("\r\n");
                        }
                        full.Append(addresses.AddrRegion);
                    }

                    // addr is used here for the postal/country line and is still empty, because
                    // only the Korea branch writes to it.
                    addr.Append(addresses.AddrPostalCode);

                    if (!string.IsNullOrEmpty(addresses.AddrCountry))
                    {
                        if (addr.Length > 0)
                        {
                            addr.Append(", ");
                        }
                        addr.Append(addresses.AddrCountry);
                    }

                    if (addr.Length > 0)
                    {
                        if (full.Length > 0)
                        {
                            full.Append("\r\n");
                        }
                        full.Append(addr.ToString());
                    }

                    if (!string.IsNullOrEmpty(addresses.AddrPobox))
                    {
                        if (full.Length > 0)
                        {
                            full.Append("\r\n");
                        }

                        full.AppendFormat("({0})", addresses.AddrPobox);
                    }

                    if (!string.IsNullOrEmpty(addresses.AddrNeighbor))
                    {
                        if (full.Length > 0)
                        {
                            full.Append("\r\n");
                        }
                        full.Append(addresses.AddrNeighbor);
                    }
                    break;
            }
            return full.ToString();
        }

        #endregion

        #region Specified Method
        /// <summary>
        /// Looks only at the first character, so text that starts with Latin letters returns false
        /// even if CJK text follows. Null or empty returns false.
        /// </summary>
        public static bool IsKoreanOrChineseOrJapaneseString(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return false;
            }

            char ch = input[0];

            // The inclusive ranges are the Unicode blocks for Hangul syllables, Hangul
            // compatibility jamo, CJK unified ideographs (up to 0x9FCF), Hiragana and Katakana.
            if (ch >= 0xAC00 && ch <= 0xD7AF)
            {
                return true;
            }
            if (ch >= 0x3130 && ch <= 0x318F)
            {
                return true;
            }
            if (ch >= 0x4e00 && ch <= 0x9fcf)
            {
                return true;
            }
            if (ch >= 0x3040 && ch <= 0x309f)
            {
                return true;
            }
            if (ch >= 0x30a0 && ch <= 0x30ff)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Compose the preview format string.
        /// </summary>
        /// <returns></returns>
        public static string ComposePreviewData(this PhonebookItem item, PhonebookProfile profile)
        {
            // Includes the contact's groups by default.
            return ComposePreviewData(item, profile, true);
        }
        /// <summary>
        /// Passing isContainGroup as false leaves the group entry out of the preview entirely.
        /// </summary>
        public static string ComposePreviewData(this PhonebookItem item, PhonebookProfile profile, bool isContainGroup)
        {
            return GetSupportList(item, profile, isContainGroup);
        }

        /// <summary>
        /// Flattens the preview dictionary into "Label: value" lines separated by "\n". Null
        /// values, empty strings and lists whose GetString text is empty are skipped. Example:
        /// first name "Ann" and one phone "123" give "First: Ann\nPhone: 123 ", keeping the list's
        /// trailing space.
        /// </summary>
        private static string GetSupportList(PhonebookItem item, PhonebookProfile profile, bool isContainGroup)
        {
            Dictionary<string, object> dic = GetPreviewDictionary(item, profile, isContainGroup);

            string result = string.Empty;

            #region General Normal

            string line = string.Empty;

            foreach (KeyValuePair<string, object> data in dic)
            {
                if (data.Value == null)
                {
                    continue;
                }


                // Adds the separator before each non-null entry rather than after it.
                // CheckEmptyData skips it when result is empty or already ends in "\n", so runs of
                // empty values add no blank lines, though a trailing run leaves one final "\n".
                result = CheckEmptyData(result);

                if (data.Value is string)
                {
                    if (!string.IsNullOrEmpty(data.Value as string))
                    {
                        line = (data.Key) + ": " + data.Value;
                        result += line;
                    }
                }
                else
                {
                    // Each list type is tested separately; a value of a type not tested here adds
                    // nothing to the preview.
                    if (data.Value is List<TelNumbers> && !string.IsNullOrEmpty((data.Value as List<TelNumbers>).GetString()))
                    {
                        line = (data.Key) + ": " + (data.Value as List<TelNumbers>).GetString();
                        result += line;
                    }

                    if (data.Value is List<PhoneBookGroupItem> && !string.IsNullOrEmpty((data.Value as List<PhoneBookGroupItem>).GetString()))
                    {
                        line = (data.Key) + ": " + (data.Value as List<PhoneBookGroupItem>).GetString();
                        result += line;
                    }

                    if (data.Value is List<NormalData> && !string.IsNullOrEmpty((data.Value as List<NormalData>).GetString()))
                    {
                        line = (data.Key) + ": " + (data.Value as List<NormalData>).GetString();
                        result += line;
                    }

                    if (data.Value is List<Addresses> && !string.IsNullOrEmpty((data.Value as List<Addresses>).GetString()))
                    {
                        line = (data.Key) + ": " + (data.Value as List<Addresses>).GetString();
                        result += line;
                    }

                    if (data.Value is List<Organization> && !string.IsNullOrEmpty((data.Value as List<Organization>).GetString()))
                    {
                        line = (data.Key) + ": " + (data.Value as List<Organization>).GetString();
                        result += line;
                    }

                    if (data.Value is List<EventDay> && !string.IsNullOrEmpty((data.Value as List<EventDay>).GetString()))
                    {
                        line = (data.Key) + ": " + (data.Value as List<EventDay>).GetString();
                        result += line;
                    }
                }
            }
            #endregion

            return result;
        }


        private static Dictionary<string, object> GetPreviewDictionary(this PhonebookItem item, PhonebookProfile profile, bool isContainGroup)
        {
            // Keys are localized labels, added in display order. Dictionary.Add throws
            // ArgumentException if a label is added twice.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            // NormalizeString removes every whitespace character and turns null into empty, so
            // "Mary Ann" previews as "MaryAnn" and string values here are never null.
            dic.Add(Kies.Locale.Resources.Res.MNU_FirstName, item.FirstName.NormalizeString());
            dic.Add(Kies.Locale.Resources.Res.MNU_LastName, item.LastName.NormalizeString());
            dic.Add(Kies.Locale.Resources.Res.MNU_MiddleName, item.MiddleName.NormalizeString());


            #region add by modifu config setting
            // TOUCHWIZ profiles add the suffix. On the ko-KR culture it is listed twice, first
            // under a fixed Korean label and then under the localized suffix label. The culture
            // test is an exact, case-sensitive comparison.
            if (profile.GuiTemplate == "TOUCHWIZ")
            {
                if (RegistryManager.LanguageCulture == "ko-KR")
                {
                    dic.Add("호칭", item.SuffixName.NormalizeString());
                }
                dic.Add(Kies.Locale.Resources.Res.MNU_NameSuffix1, item.SuffixName.NormalizeString());
            }
            #endregion

            #region add by modifu config setting
            // The same title value is labelled as a title on TOUCHWIZ and WM templates and as a
            // name prefix elsewhere.
            if (profile.GuiTemplate == "TOUCHWIZ" || profile.GuiTemplate == "WM")
            {
                dic.Add(Kies.Locale.Resources.Res.MNU_TitleName, item.TitleName.NormalizeString());
            }
            else
            {
                dic.Add(Kies.Locale.Resources.Res.MNU_NamePrefix, item.TitleName.NormalizeString());
            }
            #endregion


            #region add by modifu config setting
            // Non-SIM profiles show ReadingFirstName under the nickname label, which takes the
            // nickname key so the later NickNameList entry is skipped. SIM profiles show it as the
            // phonetic first name and get NickNameList under the nickname label instead.
            if (profile.ProfileSimType != SIMType.SIM)
            {
                dic.Add(Kies.Locale.Resources.Res.MNU_NickName, item.ReadingFirstName.NormalizeString());
            }
            else
            {
                dic.Add(Kies.Locale.Resources.Res.MNU_PhoneticFirstName, item.ReadingFirstName.NormalizeString());
            }
            #endregion


            dic.Add(Kies.Locale.Resources.Res.MNU_PhoneticLastName, item.ReadingLastName.NormalizeString());
            dic.Add(Kies.Locale.Resources.Res.MNU_PhoneticMiddleName1, item.ReadingMiddleName.NormalizeString());

            // List values are stored as they are; GetSupportList turns them into text with the
            // GetString extensions.
            dic.Add(Kies.Locale.Resources.Res.MSG_Phone, item.TelNum);

            if (isContainGroup)
            {
                dic.Add(Kies.Locale.Resources.Res.MNU_Group, item.Groups);
            }

            dic.Add(Kies.Locale.Resources.Res.MNU_Email, item.Email);
            dic.Add(Kies.Locale.Resources.Res.MNU_Address, item.Address);
            dic.Add(Kies.Locale.Resources.Res.MNU_Memo, item.MemoList);
            dic.Add(Kies.Locale.Resources.Res.MNU_Organization, item.CompanyList);
            dic.Add(Kies.Locale.Resources.Res.MNU_Office, item.OfficeLocation.NormalizeString());


            #region NickName : nick or phonetic(korean)
            // Only reached when the nickname key is still free, that is for SIM profiles;
            // otherwise Add would throw on the duplicate key.
            if (!dic.ContainsKey(Kies.Locale.Resources.Res.MNU_NickName))
            {
                dic.Add(Kies.Locale.Resources.Res.MNU_NickName, item.NickNameList);
            }
            #endregion


            dic.Add(Kies.Locale.Resources.Res.MNU_Hobby, item.Hobby.NormalizeString());
            dic.Add(Kies.Locale.Resources.Res.MNU_Spouse, item.Spouse.NormalizeString());
            dic.Add(Kies.Locale.Resources.Res.MNU_Account, item.Account.NormalizeString());
            dic.Add(Kies.Locale.Resources.Res.MNU_AssistantName, item.AssistantName.NormalizeString());
            dic.Add(Kies.Locale.Resources.Res.MNU_Manager, item.Manager.NormalizeString());
            dic.Add(Kies.Locale.Resources.Res.MNU_GovernmentID, item.GovermentID.NormalizeString());
            dic.Add(Kies.Locale.Resources.Res.MNU_CustomerID, item.CustomerID.NormalizeString());
            dic.Add(Kies.Locale.Resources.Res.MNU_Messenger, item.Messenger);
            dic.Add(Kies.Locale.Resources.Res.MSG_URL, item.Url);


            // The strict bounds leave out both DateTime extremes, so a default MinValue birthday
            // is not shown. The date is formatted with the current culture's short pattern.
            if (item.Birthday > DateTime.MinValue && item.Birthday < DateTime.MaxValue)
            {
                dic.Add(Kies.Locale.Resources.Res.MNU_Birthday, item.Birthday.ToShortDateString());
            }
            dic.Add(Kies.Locale.Resources.Res.MNU_Anniversary, item.Anniversarys);
            dic.Add(Kies.Locale.Resources.Res.MNU_Event, item.EventList);
            dic.Add(Kies.Locale.Resources.Res.MNU_Relationship, item.RelationList);
            return dic;
        }

        /// <summary>
        /// Strips every whitespace character matched by \s, including tabs, line breaks and other
        /// Unicode whitespace, not only at the ends: " a b\t" becomes "ab". Null or empty returns
        /// empty, never null.
        /// </summary>
        internal static string NormalizeString(this string val)
        {
            if (string.IsNullOrEmpty(val))
            {
                return string.Empty;
            }

            string normal = val;

            normal = System.Text.RegularExpressions.Regex.Replace(normal, @"\s", "");

            return normal;
        }

        /// <summary>
        /// Keeps only '+', '*', '#' and digits: "+1 (555) 123-4567" becomes "+15551234567", and
        /// letters such as 'P' and 'W' are removed too. In .NET, \d also matches non-ASCII decimal
        /// digits.
        /// </summary>
        internal static string NormalizePhoneNumber(string sTelNumber)
        {
            if (string.IsNullOrEmpty(sTelNumber))
            {
                return string.Empty;
            }

            string normal = sTelNumber;

            normal = System.Text.RegularExpressions.Regex.Replace(normal, @"[^+*#\d]", "");

            return normal;
        }

        /// <summary>
        /// Appends one "\n" unless the text is null, empty or already ends with it; a null input is
        /// returned as null.
        /// </summary>
        private static string CheckEmptyData(string strValue)
        {
            if (string.IsNullOrEmpty(strValue))
            {
                return strValue;
            }

            string lineWord = "\n";

            if (strValue.Substring(strValue.Length - lineWord.Length, lineWord.Length) != lineWord)
            {
                strValue += lineWord;
            }

            return strValue;
        }

        /// <summary>
        /// Each non-empty value is followed by one space, so a non-empty result always ends with a
        /// space and an empty or all-empty list gives "". Example: values "1", "", "2" give "1 2 ".
        /// </summary>
        public static string GetString(this List<TelNumbers> list)
        {
            string result = string.Empty;
            foreach (TelNumbers item in list)
            {
                if (!string.IsNullOrEmpty(item.Value))
                {
                    result += item.Value + " ";
                }
            }
            return result;
        }

        /// <summary>
        /// Same joining as the phone list: each non-empty value followed by one space.
        /// </summary>
        public static string GetString(this List<NormalData> list)
        {
            string result = string.Empty;
            foreach (NormalData item in list)
            {
                if (!string.IsNullOrEmpty(item.Value))
                {
                    result += item.Value + " ";
                }
            }
            return result;
        }

        /// <summary>
        /// Formats each address with ComposeFullAddressFromAddress, so its layout follows
        /// CurrentLanguage, then flattens line breaks to spaces to keep it on one preview line.
        /// </summary>
        public static string GetString(this List<Addresses> list)
        {
            string result = string.Empty;
            string tmp = String.Empty;
            foreach (Addresses item in list)
            {
                tmp = item.ComposeFullAddressFromAddress();
                if (!string.IsNullOrEmpty(tmp))
                {
                    // Example: the Korean layout "KR, 123\r\nR S" becomes "KR, 123 R S ".
                    result += tmp.Replace("\r\n", " ") + " ";
                }
            }
            return result;
        }

        /// <summary>
        /// Each organization becomes "Name(company label) Position(title label)
        /// Department(department label) " with missing parts left out, and one extra space
        /// separates organizations. An organization with no name, position or department adds
        /// nothing.
        /// </summary>
        public static string GetString(this List<Organization> list)
        {
            string result = string.Empty;
            string line = string.Empty;

            foreach (Organization item in list)
            {
                line = string.Empty;
                if (!string.IsNullOrEmpty(item.Name))
                {
                    line += item.Name + "(" + Kies.Locale.Resources.Res.MNU_Company + ") ";
                }
                if (!string.IsNullOrEmpty(item.Position))
                {
                    line += item.Position + "(" + Kies.Locale.Resources.Res.MNU_OfficialTitle + ") ";
                }
                if (!string.IsNullOrEmpty(item.Department))
                {
                    line += item.Department + "(" + Kies.Locale.Resources.Res.MNU_Department + ") ";
                }
                if (!string.IsNullOrEmpty(line))
                {
                    result += line + " ";
                }
            }
            return result;
        }

        /// <summary>
        /// Uses ValidName and skips groups where it is empty.
        /// </summary>
        public static string GetString(this List<PhoneBookGroupItem> list)
        {
            string result = string.Empty;
            foreach (PhoneBookGroupItem item in list)
            {
                if (!string.IsNullOrEmpty(item.ValidName))
                {
                    result += item.ValidName + " ";
                }
            }
            return result;
        }

        /// <summary>
        /// Entries whose IsEmpty is true are skipped; the others show only the date, in the current
        /// culture's short format.
        /// </summary>
        public static string GetString(this List<EventDay> list)
        {
            string result = string.Empty;
            foreach (EventDay item in list)
            {
                if (!item.IsEmpty)
                {
                    result += item.Date.ToShortDateString() + " ";
                }
            }
            return result;
        }

        #region SIM friendly methods

        /// <summary>
        /// Decides whether a keystroke or typed character is allowed in a phone-number field.
        /// diarChar lists the extra symbols accepted, and digits are always allowed. With
        /// stringType true the check uses the WPF Key; otherwise it uses the typed character.
        /// </summary>
        public static bool CheckValidTelChars(string diarChar, bool stringType, Key inputKey, char inputChar)
        {
            if (stringType == true)
            {
                #region 문자 타입이라면 
                // Any top-row or numeric-keypad digit key is accepted at once, whatever diarChar
                // contains.
                if (IsNumKey(inputKey) == true)
                {
                    return true;
                }

                // Multiply passes only if diarChar contains "*", P only with "P", W only with "W",
                // and Add or OemPlus only with "+"; any other key falls through to false.
                switch (inputKey)
                {
                    case Key.Multiply:
                    case Key.D8:
                        {
                            if (diarChar.Contains("*") == true)
                            {
                                return true;
                            }
                            break;
                        }
                    case Key.P:
                        {
                            if (diarChar.Contains("P") == true)
                            {
                                return true;
                            }
                            break;
                        }
                    case Key.W:
                        {
                            if (diarChar.Contains("W") == true)
                            {
                                return true;
                            }
                            break;
                        }
                    case Key.Add:
                    case Key.OemPlus:
                        {
                            if (diarChar.Contains("+") == true)
                            {
                                return true;
                            }
                            break;
                        }
                    case Key.D3:
                        {
                            if (diarChar.Contains("#") == true)
                            {
                                return true;
                            }
                            break;
                        }

                }
                #endregion
            }
            else
            {
                #region 문자 타입이 아니라면
                // Only ASCII '0'–'9' count as digits. Other characters are upper-cased before the
                // search, so 'p' matches a "P" in diarChar.
                if (IsNumChar(inputChar) == true)
                {
                    return true;
                }

                if (diarChar.Contains(inputChar.ToString().ToUpper()))
                {
                    return true;
                }
                #endregion
            }
            return false;
        }

        /// <summary>
        /// Relies on the Key enum keeping D0–D9 and NumPad0–NumPad9 as contiguous runs, as WPF's
        /// does.
        /// </summary>
        private static bool IsNumKey(Key key)
        {
            if ((Key.D0 <= key && key <= Key.D9) || (Key.NumPad0 <= key && key <= Key.NumPad9))
            {
                return true;
            }
            return false;
        }

        private static bool IsNumChar(char ch)
        {
            if ('0' <= ch && ch <= '9')
            {
                return true;
            }
            return false;
        }
        #endregion

        public static bool CheckEmailFormat(string emailStr)
        {
            if (string.IsNullOrEmpty(emailStr))
            {
                return true;
            }
            int iAtPos = emailStr.LastIndexOf("@");
            int iDotPos = emailStr.LastIndexOf(".");
            bool bResult = false;

            if (iAtPos == -1 || iDotPos == -1)
            {
                return false;
            }
            // exception email address => abcde@abcde.
            if (emailStr.Substring(emailStr.Length - 1, 1) == emailStr.Substring(iDotPos))
            {
                // The two substrings above are equal only when the last '.' is the final
                // character, because only then is the text from the dot one character long.
                bResult = false;
            }
            else
            {
                bResult = true;
            }

            if (iAtPos < iDotPos)
            {
                return bResult;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Maps a GUI template name to the phonebook category whose phone-type list applies.
        /// TOUCHWIZ, TOUCHWIZ2, DOMESTIC and LOCAL match in any letter case.
        /// </summary>
        public static PROFILECATEGORY_PHONEBOOK GetValidTelTypePathByTemplate(string template)
        {
            switch (template.ToUpper(System.Globalization.CultureInfo.InvariantCulture))
            {
                case "TOUCHWIZ":
                case "TOUCHWIZ2":
                case "DOMESTIC":
                case "LOCAL":
                    return PROFILECATEGORY_PHONEBOOK.PROFILECATEGORY_PHONEBOOK_SCH;
                default:
                    // Other names containing "ANDROID" also get the SCH category, but this test
                    // uses the original, case-sensitive string, so "Android" falls to TEL.
                    if (template.Contains("ANDROID"))
                    {
                        return PROFILECATEGORY_PHONEBOOK.PROFILECATEGORY_PHONEBOOK_SCH;
                    }
                    else
                    {
                        return PROFILECATEGORY_PHONEBOOK.PROFILECATEGORY_PHONEBOOK_TEL;
                    }
            }
        }

        #endregion
    }
}
