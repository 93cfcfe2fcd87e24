/*
 * Static helpers that translate between the widget's content-type enum and the media library's,
 * turn stored integers back into playlist enums, and escape text before it goes into a row filter
 * expression. Each enum pair is mapped case by case, and a fixed default is used when no case
 * matches. The integer converters rely on Enum.ToObject, which does not check that the number
 * names a defined member. The class also holds shared static state: a store URL string and one
 * MediaFileManager created when the type is first used.
 */
using System;
using System.Text;

using CalleVex.Media;
using CalleVex.Common.Data;

namespace CalleVex.Widget.ContentsManager
{
    public class ContentsManagerData
    {
        public const string _AND_ = "AND";
        public const string _ISMANAGED_FILTER_ = "IsManaged = true";
        public const int _NONE_ALBUMID_ = (-1);

        //static fields & properties <start>
        public static string MusicStoreURL = "";
        /// <summary>
        /// A single instance shared by every user of this class for the life of the process.
        /// </summary>
        public static MediaFileManager FileInfoManager = new MediaFileManager();
        //static fields & properties <end>
        public static EMediaType EContentsType2EMediaType(EContentsType ctype)
        {
            // Music is the fallback, so a value outside the three cases also comes back as Music.
            EMediaType mediaType = EMediaType.Music;
            switch(ctype)
            {
                case EContentsType.Music:
                    mediaType = EMediaType.Music;
                    break;
                case EContentsType.Photo:
                    mediaType = EMediaType.Photo;
                    break;
                case EContentsType.Video:
                    mediaType = EMediaType.Video;
                    break;
            }
            return mediaType;
        }

        /// <summary>
        /// Mirror of EContentsType2EMediaType; any unmatched media type also falls back to Music.
        /// </summary>
        public static EContentsType EMediaType2EContentsType(EMediaType mediatype)
        {
            EContentsType ctype = EContentsType.Music;
            switch(mediatype)
            {
                case EMediaType.Music:
                    ctype = EContentsType.Music;
                    break;
                case EMediaType.Photo:
                    ctype = EContentsType.Photo;
                    break;
                case EMediaType.Video:
                    ctype = EContentsType.Video;
                    break;
            }
            return ctype;
        }        
 
        public static PlayListProperty.EPlayListType Number2EPlayListType(int typeNo)
        {
            // Enum.ToObject does not range-check, so an undefined number gives back an enum value
            // with no named member rather than throwing; the same holds for the other Number2
            // converters below.
            PlayListProperty.EPlayListType plTtype = (PlayListProperty.EPlayListType)Enum.ToObject(typeof(PlayListProperty.EPlayListType), typeNo);
            return plTtype;
        }
        public static PlayListProperty.SmartPlayCondition Number2SmartPlayCondition(int conditionNo)
        {
            PlayListProperty.SmartPlayCondition conditionType = (PlayListProperty.SmartPlayCondition)Enum.ToObject(typeof(PlayListProperty.SmartPlayCondition), conditionNo);
            return conditionType;
        }

        public static PlayListProperty.ConditionCompare Number2ConditionCompare(int compareOpNo)
        {
            PlayListProperty.ConditionCompare condiditonType = (PlayListProperty.ConditionCompare)Enum.ToObject(typeof(PlayListProperty.ConditionCompare), compareOpNo);
            return condiditonType;
        }

        public static PlayListProperty.LimitType Number2LimitType(int limitOpNo)
        {
            PlayListProperty.LimitType condiditonType = (PlayListProperty.LimitType)Enum.ToObject(typeof(PlayListProperty.LimitType), limitOpNo);
            return condiditonType;
        }

        public static EContentsType Number2EContentsType(int contentsTypeNo)
        {
            EContentsType ctType = (EContentsType)Enum.ToObject(typeof(EContentsType), contentsTypeNo);
            return ctType;
        }

        public static PlayListProperty.EPlayListType ItemsSourceType2EPlayListType(ItemSourceType srcType)
        {
            // Invalid stays as the result for any source type not listed below.
            PlayListProperty.EPlayListType plTtype = PlayListProperty.EPlayListType.Invalid;

            switch(srcType)
            {
                case ItemSourceType.ALL:
                    plTtype = PlayListProperty.EPlayListType.All;
                    break;
                case ItemSourceType.PLAYLIST:
                    plTtype = PlayListProperty.EPlayListType.Standard;
                    break;
                case ItemSourceType.SMARTPLAYLIST:
                    plTtype = PlayListProperty.EPlayListType.SmartPlayList;
                    break;
                case ItemSourceType.AUTOPLAYLIST:
                    plTtype = PlayListProperty.EPlayListType.AutoPlayList;
                    break;
            }                        

            return plTtype;
        }

        public static ItemSourceType EPlayListType2ItemsSourceType(PlayListProperty.EPlayListType eplType)
        {
            // PLAYLIST is the fallback, so EPlayListType.Invalid and any unlisted type map to
            // PLAYLIST; converting ItemSourceType to EPlayListType and back is therefore not
            // always a round trip for unmatched values.
            ItemSourceType srcType = ItemSourceType.PLAYLIST;
            switch(eplType)
            {
                case PlayListProperty.EPlayListType.All:
                    srcType = ItemSourceType.ALL;
                    break;
                case PlayListProperty.EPlayListType.Standard:
                    srcType = ItemSourceType.PLAYLIST;
                    break;
                case PlayListProperty.EPlayListType.AutoPlayList:
                    srcType = ItemSourceType.AUTOPLAYLIST;
                    break;
                case PlayListProperty.EPlayListType.SmartPlayList:
                    srcType = ItemSourceType.SMARTPLAYLIST;
                    break;
            }
            return srcType;
        }

        public static string EscapeSinglequotationMark(string src)
        {
            // Doubles each single quote so the text can sit inside a quoted literal; a null src
            // throws NullReferenceException.
            string escaped = src.Replace("\'", "\'\'");
            return escaped;
        }

        /// <summary>
        /// Splits on '[' and then on ']' instead of calling Replace, because replacing '[' with
        /// "[[]" and then ']' with "[]]" would re-escape the ']' that the first step inserted.
        /// Worked example: "a[b]'c*" splits into "a" and "b]'c*"; the second piece gets "[[]", then
        /// splits into "b" and "'c*" joined by "[]]", giving "a[[]b[]]''c[*]".
        /// </summary>
        public static string EscapeRowFilterString(string src)
        {
            char[] delimiter = {'['};
            string[] screteSrc = src.Split(delimiter);

            StringBuilder strbuilder = new StringBuilder();

            int i = 0;
            foreach (string srcPiece in screteSrc)
            {
                // A bracket is written only between pieces, so N pieces get N-1 "[[]" markers, one
                // for each '[' in the input.
                if(i > 0)
                {
                    strbuilder.Append("[[]");
                }

                char[] delimiterRight = { ']' };
                string[] screteSrcRight = srcPiece.Split(delimiterRight);

                int j = 0;
                foreach(string srcRight in screteSrcRight)
                {
                    if(j > 0)
                    {
                        strbuilder.Append("[]]");
                    }

                    // Inside each piece quotes are doubled and '*' and '%' are wrapped in brackets
                    // so they match as plain characters.
                    strbuilder.Append(srcRight.Replace("\'", "\'\'").Replace("*", "[*]").Replace("%", "[%]"));
                    j++;
                }

                i++;
            }

            string ret = strbuilder.ToString();
            return ret;
        }


        public static void Scan()
        {
        }
    }  

}
