/*
 * Keeps one process-wide table of supported file formats and a second table of formats marked as
 * not supported, both filled once by the static constructor. Each row ties one or more lowercase
 * extensions to a media category, a codec type, a name, a dialog description and a scan flag.
 * Lookups turn a path's extension into codec or category values, build open-file dialog filter
 * strings, and switch a row's scan flag by codec name. All state is static, so the single Instance
 * and every caller share it, and a scan flag changed through SetFileOption shows up in every later
 * dialog filter and format list. Rows are searched in insertion order and the first match wins, so
 * the order of the insert calls decides the result for shared extensions.
 */
namespace CalleVex.Media
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using CalleVex.Common.Resources;

    /// <summary>
    /// 지원 파일 포맷 정보를 관리하는 Class
    /// </summary>
    public class FileFormat
    {
        /// <summary>
        /// Capacity of each table. Both insert paths check their counter against it, so rows beyond
        /// it are dropped without an error.
        /// </summary>
        private const int MAX_FILEFORMAT = 100;

        /// <summary>
        /// All data is static, so this single object only gives callers a way to reach the instance
        /// methods.
        /// </summary>
        public static FileFormat Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Created first in the static constructor. The runtime runs that constructor before
        /// Instance is first read, so the tables are always filled before any lookup.
        /// </summary>
        private static readonly FileFormat _instance;

        /// <summary>
        /// Rows are written field by field in place. Only the first _numFileFormat entries are
        /// filled, and every loop is bounded by that counter rather than the array length.
        /// </summary>
        private static readonly SFileFormat[] FileFormatList;

        /// <summary>
        /// Unlike the supported table, rows here keep at most two extensions in the separate Ext1
        /// and Ext2 fields, and Ext2 may be an empty string.
        /// </summary>
        private static readonly SFileFormat[] NotSupportFormatList;

        /// <summary>
        /// Number of filled rows in FileFormatList, which is also the index the next insert writes
        /// to.
        /// </summary>
        private static int _numFileFormat;

        /// <summary>
        /// Number of filled rows in NotSupportFormatList, used the same way as _numFileFormat.
        /// </summary>
        private static int _notSupportFileFormat;

        /// <summary>
        /// The order of the calls below is the lookup order. For example, the audio .asf row comes
        /// before the video .asf row, so an extension-only lookup such as SetMediaType finds the
        /// audio row first.
        /// </summary>
        static FileFormat()
        {
            _instance = new FileFormat();

            _numFileFormat = 0;
            _notSupportFileFormat = 0;

            FileFormatList = new SFileFormat[MAX_FILEFORMAT];
            NotSupportFormatList = new SFileFormat[MAX_FILEFORMAT];

            // Arguments are the category, codec class, codec type, up to two extensions (an empty
            // string means none), the name SetFileOption matches on, the dialog description and
            // the starting scan flag.
            InsertFileFormat(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_AUDIO_MP3, ".mp3", "", "MP3", "Mp3 Files (*.mp3)", true);
            InsertFileFormat(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_WINDOWMEDIA, EMediaType.MT_AUDIO_WMA, ".wma", "", "WMA", "WMA Files (*.wma)", true);
            InsertFileFormat(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_WINDOWMEDIA, EMediaType.MT_AUDIO_WAV, ".wav", "", "WAV", "WAV Files (*.wav)", true);
            InsertFileFormat(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_WINDOWMEDIA, EMediaType.MT_AUDIO_ASF, ".asf", "", "ASF", "ASF Files (*.asf)", true);
            InsertFileFormat(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_OGG, EMediaType.MT_AUDIO_OGG, ".ogg", "", "OGG", "OGG Files (*.ogg)", true);
            // Registers two extensions on one row. The .3ga row below reuses MT_AUDIO_M4A, so
            // .m4a, .aac and .3ga all resolve to the same codec type.
            InsertFileFormat(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_AUDIO_M4A, ".m4a", ".aac", "MP4(M4A)", "MP4 Files (*.m4a;*.aac)", true);
            InsertFileFormat(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_AUDIO_M4A, ".3ga", "", "3GA", "3GA Files (*.3ga)", true);
            InsertFileFormat(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_AUDIO_FLC, ".flac", "", "FLAC", "FLAC Files (*.flac)", true);
            InsertFileFormat(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_AUDIO_SMP, ".smp", "", "SMP", "SMP Files (*.smp)", true);
            InsertFileFormat(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_WINDOWMEDIA, EMediaType.MT_AUDIO_CDA, ".cda", "", "CDA", "CDA Files (*.cda)", true);

            InsertFileFormat(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_MPG, ".mpg", ".mpeg", "MPG(MPEG)", "Mpeg Files (*.mpg;*.mpeg)", true);
            InsertFileFormat(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_AVI, ".avi", "", "AVI", "AVI Files (*.avi)", true);
            InsertFileFormat(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_DIVX, ".divx", "", "DIVX", "DIVX Files (*.divx)", true);
            InsertFileFormat(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_SVI, ".svi", "", "SVI", "SVI Files (*.svi)", true);
            InsertFileFormat(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_WINDOWMEDIA, EMediaType.MT_VIDEO_WMV, ".wmv", "", "WMV", "WMV Files (*.wmv)", true);
            // .asf is registered a second time under the video category. RetrieveFileMediaType
            // tells the two rows apart by reading the file.
            InsertFileFormat(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_WINDOWMEDIA, EMediaType.MT_VIDEO_ASF, ".asf", "", "ASF", "ASF Files (*.asf)", true);
            InsertFileFormat(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_M4V, ".mp4", ".m4v", "MP4", "MP4 Files (*.mp4;*.m4v)", true);
            InsertFileFormat(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_3GP, ".3gp", "", "3GP", "3GP Files (*.3gp)", true);
            InsertFileFormat(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_RM, ".rm", ".rmvb", "RM(RMVB)", "Real Media Files (*.rm;*.rmvb)", true);
            InsertFileFormat(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_MOV, ".mov", "", "MOV", "MOV Files (*.mov)", true);
            InsertFileFormat(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_MKV, ".mkv", "", "MKV", "MKV Files (*.mkv)", true);
            InsertFileFormat(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_SKM, ".skm", "", "SKM", "SKM Files (*.skm)", true);
            InsertFileFormat(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_K3G, ".k3g", "", "K3G", "K3G Files (*.k3g)", true);
            InsertFileFormat(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_FLV, ".flv", "", "FLV", "FLV Files (*.flv)", true);

            InsertFileFormat(EMediaType.MT_PHOTO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_PHOTO_BMP, ".bmp", "", "BMP", "Bitmap Files (*.bmp)", true);
            // .wbmp shares the MT_PHOTO_BMP codec type with .bmp, so both give the same result
            // from RetrieveFileMediaType and GetMediaTypeString.
            InsertFileFormat(EMediaType.MT_PHOTO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_PHOTO_BMP, ".wbmp", "", "WBMP", "Wireless Bitmap Files (*.wbmp)", true);
            InsertFileFormat(EMediaType.MT_PHOTO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_PHOTO_GIF, ".gif", "", "GIF", "GIF Files (*.gif)", true);
            InsertFileFormat(EMediaType.MT_PHOTO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_PHOTO_JPG, ".jpg", ".jpeg", "JPG", "JPG Files (*.jpg;*.jpeg)", true);
            InsertFileFormat(EMediaType.MT_PHOTO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_PHOTO_PNG, ".png", "", "PNG", "PNG Files (*.png)", true);
            InsertFileFormat(EMediaType.MT_PHOTO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_PHOTO_PSD, ".psd", "", "PSD", "PSD Files (*.psd)", true);

            InsertFileFormat(EMediaType.MT_OFFICE, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_OFFICE_PPT, ".ppt", "", "PPT", "PPT Files (*.ppt)", true);
            InsertFileFormat(EMediaType.MT_OFFICE, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_OFFICE_PPTX, ".pptx", "", "PPTX", "PPTX Files (*.pptx)", true);
            InsertFileFormat(EMediaType.MT_OFFICE, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_OFFICE_XLS, ".xls", "", "XLS", "XLS Files (*.xls)", true);
            InsertFileFormat(EMediaType.MT_OFFICE, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_OFFICE_XLSX, ".xlsx", "", "XLSX", "XLSX Files (*.xlsx)", true);
            InsertFileFormat(EMediaType.MT_OFFICE, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_OFFICE_DOC, ".doc", "", "DOC", "DOC Files (*.doc)", true);
            InsertFileFormat(EMediaType.MT_OFFICE, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_OFFICE_DOCX, ".docx", "", "DOCS", "DOCS Files (*.docs)", true);

            // These rows use the MT_TEXT category but phone codec types. Dialog filters select on
            // category, while RetrieveFileMediaType returns the codec type.
            InsertFileFormat(EMediaType.MT_TEXT, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_PHONE_VCF, ".vcf", "", "VCF", "VCF Files (*.vcf)", true);
            InsertFileFormat(EMediaType.MT_TEXT, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_PHONE_SPB, ".spb", "", "SPB", "SPB Files (*.spb)", true);

            // Inserted after the text rows, so TIFF is listed last among the photo entries in
            // dialog filters.
            InsertFileFormat(EMediaType.MT_PHOTO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_PHOTO_TIF, ".tif", ".tiff", "TIFF", "TIFF Files (*.tiff;*.tif)", true);

            // This row and the two below start with the scan flag off, so dialog filters leave
            // them out until SetFileOption turns the flag on.
            InsertFileFormat(EMediaType.MT_TEXT, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_TEXT, ".txt", "", "TXT", "Text Files (*.txt)", false);

            InsertFileFormat(EMediaType.MT_UCC, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_UCC_UCI, ".uci", "", "UCI", "UCI Files (*.uci)", false);
            InsertFileFormat(EMediaType.MT_UCC, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_UCC_DNSE, ".ucq", "", "UCQ", "UCQ Files (*.ucq)", false);

            // Four extensions exceed what the string overload accepts, so the list is built here
            // and passed straight to the list overload.
            var ringtoneFileExt = new List<string>();
            ringtoneFileExt.Add(".mmf");
            ringtoneFileExt.Add(".ma2");
            ringtoneFileExt.Add(".ma3");
            ringtoneFileExt.Add(".ma5");
            InsertFileFormat(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_AUDIO_RINGTONE, ringtoneFileExt, "MMF", "Ringtone Files (*.mmf;*.ma2;*.ma3;*.ma5)", true);

            // These rows go only to the not-supported table, which RetrieveNotSupportMediaType
            // alone consults. No method here reads their PerformPCScan value.
            InsertNotsupportFileFormat(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_AUDIO_MID, ".mid", ".midi", "MDI", "MIDI Files (*.mid;*.midi)", false);
            InsertNotsupportFileFormat(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_AUDIO_AMR, ".amr", "", "AMR", "AMR Files (*.amr)", false);
            InsertNotsupportFileFormat(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_AUDIO_QCP, ".qcp", "", "QCP", "QCP Files (*.qcp)", false);

            // .flv, .3gp, .psd and .spb also appear in the supported table, so the result for them
            // depends on which lookup a caller uses.
            InsertNotsupportFileFormat(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_VIDEO_FLV, ".flv", "", "FLV", "FLV Files (*.flv)", false);
            InsertNotsupportFileFormat(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_MPEG, EMediaType.MT_VIDEO_3GP, ".3gp", "", "3GP", "3GP Files (*.3gp)", false);
            InsertNotsupportFileFormat(EMediaType.MT_VIDEO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_VIDEO_SMI, ".smi", "", "smi", "SMI Files (*.smi)", true);
            InsertNotsupportFileFormat(EMediaType.MT_AUDIO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_AUDIO_IMY, ".imy", "", "IMY", "IMY Files (*.imy)", true);
            InsertNotsupportFileFormat(EMediaType.MT_FLASH, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_FLASH_SWF, ".swf", "", "SWF", "SWF Files (*.swf)", true);
            InsertNotsupportFileFormat(EMediaType.MT_PHOTO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_PHOTO_ASL, ".asl", "", "ASL", "ASL Files (*.asl)", true);
            InsertNotsupportFileFormat(EMediaType.MT_PHOTO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_PHOTO_MGI, ".mgi", "", "MGI", "MGI Files (*.mgi)", true);
            InsertNotsupportFileFormat(EMediaType.MT_PHOTO, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_PHOTO_PSD, ".psd", "", "PSD", "PSD Files (*.psd)", true);
            InsertNotsupportFileFormat(EMediaType.MT_TEXT, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_PHONE_VCF, ".vsf", "", "VSF", "VSF Files (*.vsf)", true);
            InsertNotsupportFileFormat(EMediaType.MT_TEXT, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_PHONE_VCF, ".spb", "", "SPB", "SPB Files (*.spb)", true);

            InsertNotsupportFileFormat(EMediaType.MT_UNKNOWN, ECodecClass.CODEC_TYPE_OTHER, EMediaType.MT_UNKNOWN_PDF, ".pdf", "", "pdf", "PDF Files (*.pdf)", true);
        }

        /// <summary>
        /// Turns the two extension strings into a list and skips empty ones. For example, (".m4a",
        /// ".aac") gives two entries and (".mp3", "") gives one, so ExtList never holds "" and can
        /// never match a path with no extension. A null extension throws on Length.
        /// </summary>
        private static void InsertFileFormat(EMediaType mediaType, ECodecClass codecClass, EMediaType codecType, string ext1, string ext2, string codecName, string dialogDesc, bool performPCScan)
        {
            if (_numFileFormat < MAX_FILEFORMAT)
            {
                IList<string> extList = new List<string>();

                if (ext1.Length > 0)
                {
                    extList.Add(ext1);
                }
                if (ext2.Length > 0)
                {
                    extList.Add(ext2);
                }

                InsertFileFormat(mediaType, codecClass, codecType, extList, codecName, dialogDesc, performPCScan);
            }
        }

        /// <summary>
        /// Writes the row at the current counter. The counter is post-incremented only on the last
        /// assignment, so it moves on only after every field of the row is set. The list is stored
        /// as passed in, not copied.
        /// </summary>
        private static void InsertFileFormat(EMediaType mediaType, ECodecClass codecClass, EMediaType codecType, IList<string> extList, string codecName, string dialogDesc, bool performPCScan)
        {
            if (_numFileFormat < MAX_FILEFORMAT)
            {
                FileFormatList[_numFileFormat].MediaType = mediaType;
                FileFormatList[_numFileFormat].CodecClass = codecClass;
                FileFormatList[_numFileFormat].CodecType = codecType;
                FileFormatList[_numFileFormat].ExtList = extList;
                FileFormatList[_numFileFormat].CodecName = codecName;
                FileFormatList[_numFileFormat].DialogDesc = dialogDesc;
                FileFormatList[_numFileFormat++].PerformPCScan = performPCScan;
            }
        }

        /// <summary>
        /// Stores both extensions as given, including an empty Ext2. RetrieveNotSupportMediaType
        /// handles that case.
        /// </summary>
        private static void InsertNotsupportFileFormat(EMediaType mediaType, ECodecClass codecClass, EMediaType codecType, string ext1, string ext2, string codecName, string dialogDesc, bool performPCScan)
        {
            if (_notSupportFileFormat < MAX_FILEFORMAT)
            {
                NotSupportFormatList[_notSupportFileFormat].MediaType = mediaType;
                NotSupportFormatList[_notSupportFileFormat].CodecClass = codecClass;
                NotSupportFormatList[_notSupportFileFormat].CodecType = codecType;
                NotSupportFormatList[_notSupportFileFormat].Ext1 = ext1;
                NotSupportFormatList[_notSupportFileFormat].Ext2 = ext2;
                NotSupportFormatList[_notSupportFileFormat].CodecName = codecName;
                NotSupportFormatList[_notSupportFileFormat].DialogDesc = dialogDesc;
                NotSupportFormatList[_notSupportFileFormat++].PerformPCScan = performPCScan;
            }
        }

        /// <summary>
        /// MediaType을 설정
        /// </summary>
        /// <param name="filePath">파일 경로</param>
        /// <param name="mediaType">설정할 미디어 타입</param>
        public void SetMediaType(string filePath, ref int mediaType)
        {
            // The path is lowercased because every stored extension is lowercase and List.Contains
            // compares ordinally. For example, "Song.MP3" gives ".mp3". A null filePath throws
            // here.
            string path = filePath.ToLower();
            string extName = Path.GetExtension(path);

            // The first row whose list holds the extension wins. Its codec type and category are
            // ORed into the caller's value, so bits already set there stay set. With no match,
            // mediaType is left unchanged.
            for (int i = 0; i < _numFileFormat; i++)
            {
                if (FileFormatList[i].ExtList.Contains(extName))
                {
                    mediaType = mediaType | (int)FileFormatList[i].CodecType;
                    mediaType = mediaType | (int)FileFormatList[i].MediaType;
                    return;
                }
            }
        }

        /// <summary>
        /// The dialog list of the category that mediaType's top byte names (kinds of that
        /// category ORed in, such as the video player's caption kind, select no more), with no
        /// kind left out.
        /// </summary>
        public void SetFileDialogDefExt(ref string strDefExt, EMediaType mediaType)
        {
            // Masking keeps only the category bits, because the three-argument overload compares
            // each row's MediaType to this value by equality.
            SetFileDialogDefExt(ref strDefExt, mediaType & EMediaType.MT_MASK, EMediaType.MEDIA_TYPE_NORMAL);
        }

        /// <summary>
        /// Library에서 Open하는 Dialog에서 사용할 File 리스트 설정
        /// </summary>
        /// <param name="strDefExt">Dialog에서 Open할 File 종류</param>
        /// <param name="mediaType">Dialog의 MediaType</param>
        /// <param name="excludeMediaType">Dialog의 제외 할 MediaType</param>
        public void SetFileDialogDefExt(ref string strDefExt, EMediaType mediaType, EMediaType excludeMediaType)
        {
            // Dialog default string created
            strDefExt = Res.CMN_AllSupportedMediaType + "|";

            // When the category equals the exclusion, the prefix just built is discarded and the
            // caller gets an empty string.
            if (mediaType == excludeMediaType)
            {
                strDefExt = "";
                return;
            }

            // A row is kept when it is in the requested category, has its scan flag on, and does
            // not have all of its codec-type bits set in excludeMediaType. This pass collects
            // every kept extension into the combined "all supported" pattern, for example
            // "*.bmp;*.wbmp;*.gif;...".
            for (int i = 0; i < _numFileFormat; i++)
            {
                if (((FileFormatList[i].CodecType & excludeMediaType) != FileFormatList[i].CodecType) &&
                    (FileFormatList[i].MediaType == mediaType) &&
                    FileFormatList[i].PerformPCScan)
                {
                    foreach (string ext in FileFormatList[i].ExtList)
                    {
                        strDefExt += "*";
                        strDefExt += ext;
                        strDefExt += ";";
                    }
                }
            }

            // Removes the semicolon after the last pattern. If no row was kept, the string ends
            // with '|', so nothing is trimmed and the combined pattern is empty.
            if (strDefExt.Length > 0)
            {
                strDefExt = strDefExt.TrimEnd(new[] { ';' });
            }

            // for separate string
            strDefExt += "|";

            // single dialog string created
            for (int i = 0; i < _numFileFormat; i++)
            {
                // Uses the same row test as the first pass, so the per-format entries are the same
                // rows that made up the combined pattern.
                if (((FileFormatList[i].CodecType & excludeMediaType) != FileFormatList[i].CodecType) &&
                    (FileFormatList[i].MediaType == mediaType) &&
                    FileFormatList[i].PerformPCScan)
                {
                    // Each kept row adds a "description|patterns|" pair, for example "JPG Files
                    // (*.jpg;*.jpeg)|*.jpg;*.jpeg|".
                    strDefExt += FileFormatList[i].DialogDesc;
                    strDefExt += "|";
                    foreach (string ext in FileFormatList[i].ExtList)
                    {
                        strDefExt += "*";
                        strDefExt += ext;
                        strDefExt += ";";
                    }

                    // The previous content ends with '|', so TrimEnd removes only the semicolons
                    // after this row's patterns.
                    if (strDefExt.Length > 0)
                    {
                        strDefExt = strDefExt.TrimEnd(new[] { ';' });
                    }

                    // for separate string
                    strDefExt += "|";
                }
            }

            // Appends one more '|' after the last pair, so a string with any kept rows ends in
            // "||".
            strDefExt += "|";
        }

        #region With Local Database
        /// <summary>
        /// Database로 부터 화일 Option을 읽와서 현재 Library에 Setting
        /// </summary>
        /// <param name="codecName">Codec Name</param>
        /// <param name="doScan">화일 Option</param>
        public void SetFileOption(string codecName, bool doScan)
        {
            // Matches CodecName exactly and case-sensitively, so the name must be written as in
            // the table, such as "MP4(M4A)". Only the first matching row changes, and an unknown
            // name is ignored. The flag is stored in the shared static table.
            for (int i = 0; i < _numFileFormat; i++)
            {
                if (FileFormatList[i].CodecName == codecName)
                {
                    FileFormatList[i].PerformPCScan = doScan;
                    return;
                }
            }
        }

        /// <summary>
        /// Option 문자열로부터 화일 Option을 설정한다.
        /// </summary>
        /// <param name="optionString">setting value</param>
        public void SetFileOptionString(string optionString)
        {
            // The first two characters are read as a two-digit decimal count, so "03..." gives 3
            // and the count can be at most 99. The string must hold at least 2 + 17 × count
            // characters, or Substring or the index throws.
            int numFileFormat = ((optionString[0] - '0') * 10) + (optionString[1] - '0');

            // A count of zero, as in "00", leaves every scan flag as it is.
            if (numFileFormat > 0)
            {
                for (int i = 0; i < numFileFormat; i++)
                {
                    // Each record is 17 characters, starting after the two count digits, so record
                    // 0 starts at 2, record 1 at 19 and record 2 at 36. The name takes the first
                    // 16 characters of the record, with trailing padding removed.
                    string codecName = optionString.Substring(2 + (i * 17), 16).TrimEnd('\0', ' ');
                    // The flag is the seventeenth character of each record (offset 16), so for
                    // record 1 it is at index 35. Any character above '0' counts as true, so '1'
                    // enables the scan and '0' disables it.
                    SetFileOption(codecName, optionString[(2 + (i * 17)) + 16] > '0');
                }
            }
        }

        /// <summary>
        /// 화일 Option 문자열을 가져온다.
        /// </summary>
        /// <param name="optionString">Database에 Insert해야될 Filter Option</param>
        /// <returns>현재 사용중인 codec 개수</returns>
        public int GetFileOptionString(ref string optionString)
        {
            // Returns an empty string and the number of registered rows. No row data is written to
            // optionString.
            optionString = string.Empty;

            for (int i = 0; i < _numFileFormat; i++)
            {
            }

            return _numFileFormat;
        }
        #endregion

        /// <summary>
        /// MediaType에 해당하는 지원 파일 포맷 목록을 가져온다.
        /// </summary>
        /// <param name="mediaType"> media type </param>
        /// <param name="fileFormat"> supported file format list </param>
        /// <param name="match"> number of matched file formats </param>
        public void GetFileFormat(EMediaType mediaType, out SupportedFileFormat[] fileFormat, ref int match)
        {
            fileFormat = null;
            match = 0;

            // The first pass only sizes the array. For MT_AUDIO it counts rows whose category
            // equals it. For any other value it counts rows whose category shares at least one bit
            // with it.
            for (int i = 0; i < _numFileFormat; i++)
            {
                if (mediaType == EMediaType.MT_AUDIO)
                {
                    if (FileFormatList[i].MediaType == mediaType)
                    {
                        match++;
                    }
                }
                else if (((int)FileFormatList[i].MediaType & (int)mediaType) > 0)
                {
                    match++;
                }
            }

            // With no matches, fileFormat stays null and match stays 0.
            if (match > 0)
            {
                fileFormat = new SupportedFileFormat[match];
                // match is reset so the second pass can use it as the write index. It ends as the
                // number of entries copied.
                match = 0;

                for (int i = 0; i < _numFileFormat; i++)
                {
                    // The second pass copies the name and scan flag of each row whose category
                    // exactly equals mediaType, in table order.
                    bool isMatch = FileFormatList[i].MediaType == mediaType;

                    if (isMatch)
                    {
                        fileFormat[match].Format = FileFormatList[i].CodecName;
                        fileFormat[match].PerformScan = FileFormatList[i].PerformPCScan;
                        match++;
                    }
                }
            }
        }

        /// <summary>
        /// File media type을 가져온다.
        /// </summary>
        /// <param name="filePath"> file path </param>
        /// <returns> file media type list </returns>
        public EMediaType RetrieveFileMediaType(string filePath)
        {
            // A null or empty path returns MT_UNKNOWN before any string work.
            if (filePath == null || filePath.Length == 0)
            {
                return EMediaType.MT_UNKNOWN;
            }

            string path = filePath.ToLower();
            var extName = Path.GetExtension(path);

            // Path.GetExtension returns "" for a path with no extension, which ends up as
            // MT_UNKNOWN.
            if (extName.Length > 0)
            {
                EMediaType eMediaType = EMediaType.MT_UNKNOWN;

                // .asf can hold audio or video, so the file itself is read through WMAFileInfo to
                // get its category. If that reader reports MT_UNKNOWN, the method returns at once.
                if (extName.ToLower().Equals(".asf"))
                {
                    var wmaFileInfo = new MetaData.WMAFileInfo();
                    eMediaType = wmaFileInfo.GetFileType(filePath);

                    if (eMediaType == EMediaType.MT_UNKNOWN)
                    {
                        return EMediaType.MT_UNKNOWN;
                    }
                }

                // Returns the row's codec type, not its category. For .asf, only the row whose
                // category equals the value read from the file qualifies, giving MT_AUDIO_ASF or
                // MT_VIDEO_ASF. Any other reported category falls through to MT_UNKNOWN.
                for (int i = 0; i < _numFileFormat; i++)
                {
                    if (FileFormatList[i].ExtList.Contains(extName))
                    {
                        if (extName.ToLower().Equals(".asf"))
                        {
                            if (FileFormatList[i].MediaType == eMediaType)
                            {
                                return FileFormatList[i].CodecType;
                            }
                        }
                        else
                        {
                            return FileFormatList[i].CodecType;
                        }
                    }
                }
            }

            return EMediaType.MT_UNKNOWN;
        }

        /// <summary>
        /// File not support media type을 가져온다.
        /// </summary>
        /// <param name="filePath"> file path </param>
        /// <returns> file media type list </returns>
        public EMediaType RetrieveNotSupportMediaType(string filePath)
        {
            // A null or empty path returns MT_UNKNOWN. This lookup uses only the extension and
            // never opens the file.
            if (filePath == null || filePath.Length == 0)
            {
                return EMediaType.MT_UNKNOWN;
            }

            string path = filePath.ToLower();
            var extName = Path.GetExtension(path);

            if (extName.Length > 0)
            {
                for (int i = 0; i < _notSupportFileFormat; i++)
                {
                    // The first row whose Ext1 or Ext2 equals the extension wins. For example,
                    // "Tune.MIDI" gives ".midi", which matches the MIDI row's Ext2 and returns
                    // MT_AUDIO_MID.
                    if (NotSupportFormatList[i].Ext1 == extName || (NotSupportFormatList[i].Ext2.Length > 0 && NotSupportFormatList[i].Ext2 == extName))
                    {
                        return NotSupportFormatList[i].CodecType;
                    }
                }
            }

            return EMediaType.MT_UNKNOWN;
        }

        /// <summary>
        /// [DRM]Other codec inner media type returns.
        /// </summary>
        /// <param name="codecType"> supportd threr media type </param>
        /// <param name="mediaType"> original media type </param>
        /// <returns> true or false </returns>
        public bool IsSubMediaType(EMediaType codecType, EMediaType mediaType)
        {
            // Returns true only when some row pairs exactly this codec type with exactly this
            // category. For example, (MT_AUDIO_ASF, MT_AUDIO) is true, but (MT_AUDIO_ASF,
            // MT_VIDEO) is false. Values with extra bits ORed in match nothing.
            for (int i = 0; i < _numFileFormat; i++)
            {
                if (FileFormatList[i].CodecType == codecType && FileFormatList[i].MediaType == mediaType)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Resolves the path with RetrieveFileMediaType, which opens .asf files, and then maps the
        /// codec type to its display name. It goes through Instance, which is the same shared
        /// object as this one.
        /// </summary>
        public string GetMediaTypeString(string filePath)
        {
            EMediaType mediaType = FileFormat.Instance.RetrieveFileMediaType(filePath);
            return FileFormat.Instance.GetMediaTypeString(mediaType);
        }

        /// <summary>
        /// media type 형태를 문자열로 반환
        /// </summary>
        /// <param name="mediaType"> media type </param>
        /// <returns> media type string </returns>
        public string GetMediaTypeString(EMediaType mediaType)
        {
            // Codec types with no case below, such as MT_VIDEO_DIVX, MT_AUDIO_ASF or the office
            // types, and MT_UNKNOWN all return an empty string.
            string strMediaType = "";

            switch (mediaType)
            {
                case EMediaType.MT_AUDIO_MP3: strMediaType = "MP3"; break;
                case EMediaType.MT_AUDIO_WMA: strMediaType = "WMA"; break;
                case EMediaType.MT_AUDIO_OGG: strMediaType = "Ogg"; break;
                case EMediaType.MT_AUDIO_WAV: strMediaType = "WAV"; break;
                case EMediaType.MT_AUDIO_M4A: strMediaType = "M4A"; break;
                case EMediaType.MT_AUDIO_FLC: strMediaType = "FLAC"; break;
                case EMediaType.MT_AUDIO_CDA: strMediaType = "CDA"; break;
                case EMediaType.MT_AUDIO_RINGTONE: strMediaType = "Ringtone"; break;
                case EMediaType.MT_AUDIO_SMP: strMediaType = "SMP"; break;
                    case EMediaType.MT_VIDEO_MPG: strMediaType = "MPEG-1"; break;
                    case EMediaType.MT_VIDEO_AVI: strMediaType = "Audio Video Interleave"; break;
                    case EMediaType.MT_VIDEO_SVI: strMediaType = "Quavilor Video files"; break;
                    case EMediaType.MT_VIDEO_WMV: strMediaType = "Windows Media Video"; break;
                case EMediaType.MT_VIDEO_M4V: strMediaType = "MPEG-4 Part 2"; break;
                case EMediaType.MT_VIDEO_MOV: strMediaType = "QuickTime Movie"; break;
                    case EMediaType.MT_VIDEO_ASF: strMediaType = "ASF"; break;
                    case EMediaType.MT_VIDEO_K3G: strMediaType = "K3G"; break;
                    case EMediaType.MT_VIDEO_MKV: strMediaType = "MKV"; break;
                    case EMediaType.MT_VIDEO_RM: strMediaType = "RM"; break;
                    case EMediaType.MT_VIDEO_SDC: strMediaType = "SDC"; break;
                case EMediaType.MT_VIDEO_SKM: strMediaType = "SKM"; break;
                    case EMediaType.MT_VIDEO_SMF: strMediaType = "SMF"; break;
                case EMediaType.MT_VIDEO_SMI: strMediaType = "SMI"; break;
                    case EMediaType.MT_PHOTO_JPG: strMediaType = "JPEG file format"; break;
                    case EMediaType.MT_PHOTO_BMP: strMediaType = "Bitmap image file format"; break;
                    case EMediaType.MT_PHOTO_GIF: strMediaType = "Graphics Interchange Format"; break;
                        case EMediaType.MT_PHOTO_PNG: strMediaType = "Portable Network Graphics"; break;
                    case EMediaType.MT_PHOTO_TIF: strMediaType = "Tag Image Format"; break;
                    case EMediaType.MT_UCC_DNSE: strMediaType = "Digital Natural Sound engine"; break;
            }

            return strMediaType;
        }


    }
}
