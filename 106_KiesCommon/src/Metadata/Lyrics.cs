/*
 * Wraps a native lyrics library so callers can test a track for lyrics, load them, read the two
 * lines due at a playback position, fetch the full text, and mark or delete lyrics in a file. Each
 * instance starts a background license call when it is built, and a static list shared by all
 * instances keeps that call from being started twice. For local files a DRM manager opens the file
 * first: type 1 files have their ID3v2 tag read into memory and passed to the library as bytes,
 * type 0 files are passed by path, and any other type fails. URL sources are downloaded whole and
 * passed as bytes. SetLyrics and SetLyricsFromURL record which native call family to use and
 * enable GetLyricsByTime, while the full-text, length and marking methods also load native state
 * but clear that flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Kies.Common.Metadata;
using Kies.Common.Metadata.DRM;
using Kies.Common.Util;
using Kies.Interface;
using Kies.Interface.Multimedia.Metadata;

namespace Kies.Common.Metadata
{
    public class Lyrics : ILyrics
    {
        /// <summary>
        /// Size of the fixed read buffer in SetLyrics and the smallest StringBuilder capacity used
        /// for full-text reads.
        /// </summary>
        private const int MAX_BUFFER_SIZE = 65535;

        /// <summary>
        /// Kept in _lyricsType to choose the native call family in GetLyricsByTime: None for lyrics
        /// loaded by path, Buffer for lyrics loaded from bytes in memory.
        /// </summary>
        public enum _enumLyricsType
        {
            None = 0,
            Buffer = 1,
        }

        /// <summary>
        /// Set only by SetLyrics and SetLyricsFromURL; every other method that loads native state
        /// sets it to false, so GetLyricsByTime returns false until one of those two runs again.
        /// </summary>
        private bool _isSetLyrics;
        /// <summary>
        /// One manager reused across calls; the file methods Open it with a path, read through Seek
        /// and Read, and Close it before handing off to the native library.
        /// </summary>
        private readonly DRMManager _DRMManager = new DRMManager();
        private int _lyricsType;
        /// <summary>
        /// Line index last returned by GetLyricsByTime; a repeat of the same index returns false,
        /// so callers only see line changes.
        /// </summary>
        private int _lastLineNumber = -1;

        #region External

        /// <summary>
        /// The LDBCShGen query calls take no file argument, so they read whatever the latest
        /// SetLyricsW or SetLyricsBufferW call loaded; in this class the plain W queries follow
        /// path loading and the Buf queries follow buffer loading.
        /// </summary>
        [DllImport(@".\External\MediaModules\LDBCShGen.dll", CharSet = CharSet.Unicode, EntryPoint = "LDBCShInitPlayerInfoW")]
        public static extern bool LDBCShInitPlayerInfoW(string filePath);

        [DllImport(@".\External\MediaModules\LDBCShGen.dll", CharSet = CharSet.Unicode, EntryPoint = "LDBCShSetLicenseW")]
        public static extern bool
            LDBCShSetLicenseW(string license, string sdk);

        [DllImport(@".\External\MediaModules\LDBCShGen.dll", CharSet = CharSet.Unicode, EntryPoint = "LDBCShIsLyricsW")]
        public static extern bool LDBCShIsLyricsW(string filePath);

        /// <summary>
        /// modelName is marshalled as an ANSI string despite the Unicode charset; every call in
        /// this class passes null.
        /// </summary>
        [DllImport(@".\External\MediaModules\LDBCShGen.dll", CharSet = CharSet.Unicode, EntryPoint = "LDBCShIsLyricsBufW")]
        public static extern bool LDBCShIsLyricsBufW(byte[] buffer, int bufSize, int fileType,
            [MarshalAs(UnmanagedType.LPStr)] string modelName);

        [DllImport(@".\External\MediaModules\LDBCShGen.dll", CharSet = CharSet.Unicode, EntryPoint = "LDBCShGetFullLyricsW")]
        public static extern bool LDBCShGetFullLyricsW(
            [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lyricsBuffer);

        [DllImport(@".\External\MediaModules\LDBCShGen.dll", CharSet = CharSet.Unicode, EntryPoint = "LDBCShGetFullLyricsBufW")]
        public static extern bool LDBCShGetFullLyricsBufW(
            [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lyricsBuffer);

        [DllImport(@".\External\MediaModules\LDBCShGen.dll", CharSet = CharSet.Unicode, EntryPoint = "LDBCShSetLyricsW")]
        public static extern bool LDBCShSetLyricsW(string filePath);

        [DllImport(@".\External\MediaModules\LDBCShGen.dll", CharSet = CharSet.Unicode, EntryPoint = "LDBCShSetLyricsBufferW")]
        public static extern bool LDBCShSetLyricsBufferW(byte[] buffer, int bufSize, int fileType);

        [DllImport(@".\External\MediaModules\LDBCShGen.dll", CharSet = CharSet.Unicode, EntryPoint = "LDBCShGetFullLyricsLengthW")]
        public static extern int LDBCShGetFullLyricsLengthW();

        [DllImport(@".\External\MediaModules\LDBCShGen.dll", CharSet = CharSet.Unicode, EntryPoint = "LDBCShDeleteLyricsW")]
        public static extern bool LDBCShDeleteLyricsW(string filePath);

        [DllImport(@".\External\MediaModules\LDBCShGen.dll", CharSet = CharSet.Unicode, EntryPoint = "LDBCShGetDataLength")]
        public static extern int LDBCShGetDataLength();

        [DllImport(@".\External\MediaModules\LDBCShGen.dll", CharSet = CharSet.Unicode, EntryPoint = "LDBCShMarkLyricsByParamW")]
        public static extern bool
            LDBCShMarkLyricsByParamW(string fileName, string title, string artist,
                string saveFileName);

        [DllImport(@".\External\MediaModules\LDBCShGen.dll", CharSet = CharSet.Unicode, EntryPoint = "LDBCShLyricsDataMarkingW")]
        public static extern bool
            LDBCShLyricsDataMarkingW(string markFilePath, string buffer, int bufSize);

        [DllImport(@".\External\MediaModules\LDBCShGen.dll", CharSet = CharSet.Unicode, EntryPoint = "LDBCShMarkLyricsOscW")]
        public static extern bool LDBCShMarkLyricsOscW(string fileName, string title, string artist, string saveFileName,
            int nDuration, int nBitrate);

        [DllImport(@".\External\MediaModules\LDBCShGen.dll", CharSet = CharSet.Unicode, EntryPoint = "LDBCShLyricsDataMarkingOscW")]
        public static extern bool LDBCShLyricsDataMarkingOscW(string markFilePath, string buffer, int bufSize,
            int nDuration, int nBitrate);

        [DllImport(@".\External\MediaModules\LDBCShGen.dll", CharSet = CharSet.Unicode, EntryPoint = "LDBCShGetData")]
        public static extern bool LDBCShGetData([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lyricsBuffer,
            int bufSize);

        [DllImport(@".\External\MediaModules\LDBCShGen.dll", CharSet = CharSet.Unicode, EntryPoint = "LDBCShGetLyricsTwoLineW")]
        public static extern int LDBCShGetLyricsTwoLineW(int mediaPos,
            [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder buffer, ref int lyricsIndex,
            [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder nextBuffer);

        [DllImport(@".\External\MediaModules\LDBCShGen.dll", CharSet = CharSet.Unicode, EntryPoint = "LDBCShGetLyricsTwoLineBufW")]
        public static extern int LDBCShGetLyricsTwoLineBufW(int mediaPos,
            [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder buffer, ref int lyricsIndex,
            [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder nextBuffer);

        // player infos Add
        [DllImport(@".\External\MediaModules\LDBCShConv.dll", CharSet = CharSet.Unicode, EntryPoint = "PlayerInfoSetSizeW")]
        public static extern bool PlayerInfoSetSizeW(int PlayerInfoCount);

        [DllImport(@".\External\MediaModules\LDBCShConv.dll", CharSet = CharSet.Unicode, EntryPoint = "PlayerInfoAddW")]
        public static extern bool PlayerInfoAddW(
            [MarshalAs(UnmanagedType.Struct)] LDBPlayerInfo ldbPlayerInfo);

        [DllImport(@".\External\MediaModules\LDBCShConv.dll", CharSet = CharSet.Unicode, EntryPoint = "LyricsFileConvertToPlayerW")]
        public static extern bool LyricsFileConvertToPlayerW(
            [MarshalAs(UnmanagedType.LPWStr)] string lpcFile, [MarshalAs(UnmanagedType.LPWStr)] string lpPlayerName);

        [DllImport(@".\External\MediaModules\LDBCShConv.dll", CharSet = CharSet.Unicode, EntryPoint = "LyricsOggConvW")]
        public static extern bool LyricsOggConvW([MarshalAs(UnmanagedType.LPWStr)] string lpcFile,
            [MarshalAs(UnmanagedType.LPWStr)] string lpPlayerName, [MarshalAs(UnmanagedType.LPWStr)] string lpDestFile);

        [DllImport(@".\External\MediaModules\LDBCShConv.dll", CharSet = CharSet.Unicode, EntryPoint = "PlayerInfoPartialAddW")]
        public static extern bool PlayerInfoPartialAddW([MarshalAs(UnmanagedType.LPWStr)] string szName,
            [MarshalAs(UnmanagedType.LPWStr)] string szUnicode,
            int nWidthsDot,
            int nDisplaylines,
            int nTwoByteDot,
            int nOneByteDot,
            int nHiVer,
            int nLoVer,
            int nVBRSupport,
            int nWmDRM,
            [MarshalAs(UnmanagedType.LPWStr)] string szLDBMarkType);

        #endregion

        #region Property

        public bool IsSetLyrics
        {
            get { return _isSetLyrics; }
        }

        #endregion

        #region Constructor

        public Lyrics()
        {
            // Initialize returns false only when it catches an exception, and the constructor does
            // not use the result.
            Initialize();
        }

        #endregion

        #region Private

        private bool Initialize()
        {
            try
            {
                System.Reflection.Module[] modules = System.Reflection.Assembly.GetExecutingAssembly().GetModules(false);
                string PWD = Path.GetDirectoryName(modules[0].FullyQualifiedName);
                PWD += @"\PlayerInfos.ini";

                // Hands off to a background thread, so the constructor returns before the license
                // call finishes.
                LDBCShSetLicense("LYRICS_LICENSE_PLACEHOLDER", "LYRICS_SDK_PLACEHOLDER");

                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Static, so shared by all Lyrics instances: a license in the list is either already set
        /// or still being tried by a running thread.
        /// </summary>
        private static List<string> _setLicenseList = new List<string>();

        private void LDBCShSetLicense(string license, string sdk)
        {
            if (_setLicenseList.Contains(license))
            {
                OBRARENLogger.Log("[Lyrics] LDBCShSetLicense already set");
                return;
            }

            // Packed into one array because a ParameterizedThreadStart receives a single object.
            string[] args = new string[] {license, sdk};

            var th = new Thread(LDBCShSetLicenseThreadFunc);
            // Background thread, so it does not keep the process alive at exit.
            th.IsBackground = true;
            th.Start(args);
        }

        private void LDBCShSetLicenseThreadFunc(object arg)
        {
            string[] strArg = (string[]) arg;
            string license = strArg[0];
            string sdk = strArg[1];

            int tryCnt = 5;

            OBRARENLogger.Log("[Lyrics]LDBCShSetLicense Thread Start");
            // Added before the attempts so instances created while this thread runs skip starting
            // another one.
            _setLicenseList.Add(license);

            // ddt9000 library 에서 로그인 실패시 count만큼 로그인 재시도.
            for (int i = 0; i < tryCnt; i++)
            {
                OBRARENLogger.Log("[Lyrics] Trying(" + i + ")");

                // Attempts run back to back with no delay; the first success returns and leaves
                // the license in the list.
                if (LDBCShSetLicenseW(license, sdk))
                {
                    OBRARENLogger.Log("[Lyrics]Success - LDBCShSetLicenseW Thread End");
                    return;
                }
            }

            // After five failures the license is removed, so the next Lyrics instance starts a
            // fresh round of attempts.
            _setLicenseList.Remove(license);
            OBRARENLogger.Log("[Lyrics]Fail LDBCShSetLicenseW Thread End");
        }

        #region ID3 V2 Tag

        /// <summary>
        /// Reads the first 10 bytes to size the tag, then rewinds and reads the whole tag, header
        /// included, into v2Header; fails with v2Header null when the header read returns nothing,
        /// the data does not start with "ID3", or the tag read returns nothing.
        /// </summary>
        private bool ReadID3V2Header(out byte[] v2Header, ref int nTagSize)
        {
            v2Header = null;

            _DRMManager.Seek(0, 0);
            var header = new byte[10];
            if (_DRMManager.Read(header, 10) <= 0)
                return false;

            nTagSize = GetId3V2Size(header);
            if (nTagSize <= 0)
                return false;

            // Rewinds so the buffer holds the tag from offset 0 including its 10-byte header,
            // which is what the size from GetId3V2Size counts.
            _DRMManager.Seek(0, 0);
            v2Header = new byte[nTagSize];
            int ret = _DRMManager.Read(v2Header, nTagSize);

            if (ret > 0)
                return true;

            v2Header = null;
            return false;
        }

        /// <summary>
        /// Returns 0 unless the buffer starts with "ID3". The size is four 7-bit syncsafe bytes at
        /// offsets 6-9, e.g. 00 00 02 01 gives 2*128 + 1 = 257, plus the 10-byte header: 267, the
        /// whole tag from offset 0.
        /// </summary>
        private int GetId3V2Size(byte[] header)
        {
            if (header[0] != 'I' || header[1] != 'D' || header[2] != '3')
                return 0;

            int tagsize = 0;

            // Shifts of 21, 14, 7 and 0 place bytes 6 to 9 from most to least significant, 7 bits
            // each.
            int j = 21;
            for (int i = 6; i < 10; i++)
            {
                tagsize += (header[i] << j);
                j -= 7;
            }

            // A zero size field yields 0 so callers treat it as no tag rather than a bare 10-byte
            // header.
            return (tagsize > 0) ? tagsize + 10 : 0;
        }

        #endregion

        #endregion

        #region Public

        public bool SetLyrics(string filePath)
        {
            _lastLineNumber = -1;

            int DRMType = _DRMManager.Open(filePath);

            // Only DRM types 0 and 1 are handled; any other value closes the file and fails.
            if (DRMType != 1 && DRMType != 0)
            {
                _DRMManager.Close();
                return false;
            }

            if (DRMType == 1)
            {
                int nTagSize = 0;
                byte[] v2Header = null;
                // The tag is read here to check it and learn its size; the bytes handed to the
                // library are read again below into a fixed buffer.
                if (!ReadID3V2Header(out v2Header, ref nTagSize) || v2Header == null)
                {
                    _DRMManager.Close();
                    return false;
                }

                // LDBCSHZGENMD.dll 에서 한번에 65535 byte 이상 읽지 못함
                int nReadSize = nTagSize;
                // Example: nTagSize 70000 gives nReadSize 65534, while 1200 stays 1200.
                if (nReadSize >= Lyrics.MAX_BUFFER_SIZE)
                    nReadSize = 65534;

                var tempBuffer = new byte[MAX_BUFFER_SIZE];
                _DRMManager.Seek(0, 0);
                _DRMManager.Read(tempBuffer, nReadSize);
                // The manager is closed before the native call, which works only on the byte copy.
                _DRMManager.Close();

                _isSetLyrics = LDBCShSetLyricsBufferW(tempBuffer, nReadSize, 0);
                // Buffer makes GetLyricsByTime use the Buf native variant.
                _lyricsType = (int) _enumLyricsType.Buffer;
                tempBuffer = null;
            }
            else
            {
                _DRMManager.Close();
                // Type 0 files are given to the native library by path; the manager was needed
                // only for the type check.
                _isSetLyrics = LDBCShSetLyricsW(filePath);
                _lyricsType = (int) _enumLyricsType.None;
            }

            return _isSetLyrics;
        }

        public bool SetLyricsFromURL(string url)
        {
            // An empty URL fails without making a request.
            if (url.Length < 1)
            {
                OBRARENLogger.Log("[Lyrics] SetLyricsFromURL : if (url.Length < 1)");
                return false;
            }

            WebClient webClient = new WebClient();
            // Revalidate makes the cache check with the server before reusing a stored copy.
            webClient.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.Revalidate);
            byte[] tempBuffer = null;
            try
            {
                tempBuffer = webClient.DownloadData(url);
                // Returns 0 for data not starting with "ID3", and the native check then gets a
                // size of 0; a download too short for the header indexes read there throws and is
                // caught below.
                int nTagSize = GetId3V2Size(tempBuffer);
                // Clamped so a tag size larger than the download passes only the bytes present,
                // e.g. a 5000-byte tag size on a 3000-byte download passes 3000.
                if (nTagSize > tempBuffer.Length)
                    nTagSize = tempBuffer.Length;
                // A download without lyrics returns here, leaving _isSetLyrics and _lyricsType
                // unchanged.
                if (!LDBCShIsLyricsBufW(tempBuffer, nTagSize, 0, null))
                    return false;

                _isSetLyrics = LDBCShSetLyricsBufferW(tempBuffer, nTagSize, 0);
                _lyricsType = (int)_enumLyricsType.Buffer;

                return _isSetLyrics;
            }
            catch (Exception e)
            {
                // Exceptions from the download or the native calls are logged and reported as
                // false.
                OBRARENLogger.Log("[Lyrics] SetLyricsFromURL : " + e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Returns true and fills both strings only when the native library reports a line index
        /// different from the last one returned; otherwise the outputs keep their old values, and
        /// isNewLyrics is only ever set to true, never cleared.
        /// </summary>
        public bool GetLyricsByTime(long elapsedtime, ref string lyricBuffer1, ref string lyricBuffer2, ref bool isNewLyrics)
        {
            if (!_isSetLyrics)
                return false;

            int lyricsIndex = 0;
            // 512-character buffers for the two lines the native call fills.
            var lyricsBuffer1 = new StringBuilder(512);
            var lyricsBuffer2 = new StringBuilder(512);

            // Example: elapsedtime 12 gives (12 + 1) * 100 = 1300 as the native position.
            int elTime = (int)((elapsedtime + 1) * 100);
            switch (_lyricsType)
            {
                case (int)_enumLyricsType.None:
                    // A 0 result and a repeated index both return false, so a call that lands
                    // inside the same line reports nothing.
                    if (LDBCShGetLyricsTwoLineW(elTime, lyricsBuffer1, ref lyricsIndex, lyricsBuffer2) == 0 || lyricsIndex == _lastLineNumber)
                        return false;
                    _lastLineNumber = lyricsIndex;
                    lyricBuffer1 = lyricsBuffer1.ToString();
                    lyricBuffer2 = lyricsBuffer2.ToString();
                    isNewLyrics = true;
                    return true;

                case (int)_enumLyricsType.Buffer:
                    // The Buf variant is treated as failed on -1 rather than 0.
                    if (LDBCShGetLyricsTwoLineBufW(elTime, lyricsBuffer1, ref lyricsIndex, lyricsBuffer2) == -1 ||
                        lyricsIndex == _lastLineNumber)
                        return false;
                    _lastLineNumber = lyricsIndex;
                    lyricBuffer1 = lyricsBuffer1.ToString();
                    lyricBuffer2 = lyricsBuffer2.ToString();
                    isNewLyrics = true;
                    return true;
            }

            // Reached only when _lyricsType holds a value outside the enum.
            return false;
        }

        public bool HasLyrics(string filePath)
        {
            // Same DRM-type split as SetLyrics, but only the native lyrics checks run and no field
            // of this class changes.
            int DRMType = _DRMManager.Open(filePath);
            if (DRMType != 1 && DRMType != 0)
            {
                _DRMManager.Close();
                return false;
            }

            if (DRMType == 1)
            {
                int nTagSize = 0;
                byte[] v2Header = null;
                if (!ReadID3V2Header(out v2Header, ref nTagSize) || v2Header == null)
                {
                    _DRMManager.Close();
                    return false;
                }

                // Checks the tag read by ReadID3V2Header at its full size, header included.
                if (LDBCShIsLyricsBufW(v2Header, nTagSize, 0, null))
                {
                    _DRMManager.Close();
                    return true;
                }
                else
                {
                    _DRMManager.Close();
                    return false;
                }               
            }
            else
            {
                _DRMManager.Close();
                return LDBCShIsLyricsW(filePath);
            }
        }

        /// <summary>
        /// Does the same download and size clamp as SetLyricsFromURL but stops after the lyrics
        /// check, leaving _isSetLyrics and _lyricsType alone.
        /// </summary>
        public bool HasLyricsFromURL(string url)
        {
            if (url.Length < 1)
            {
                OBRARENLogger.Log("[Lyrics] HasLyricsFromURL : if (url.Length < 1)");
                return false;                
            }

            WebClient webClient = new WebClient();
            webClient.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.Revalidate);
            byte[] tempBuffer = null;
            try
            {
                tempBuffer = webClient.DownloadData(url);
                int nTagSize = GetId3V2Size(tempBuffer);
                if (nTagSize > tempBuffer.Length)
                    nTagSize = tempBuffer.Length;

                if (!LDBCShIsLyricsBufW(tempBuffer, nTagSize, 0, null))
                    return false;

                return true;
            }
            catch (Exception e)
            {
                OBRARENLogger.Log("[Lyrics] SetLyricsFromURL : " + e.ToString());
                return false;                
            }
        }

        /// <summary>
        /// Loads the file into the native library and reads back all its lyrics as one string; both
        /// paths clear _isSetLyrics, so timed reads need SetLyrics again afterward.
        /// </summary>
        public bool GetFullLyrics(string filePath, ref string lyricBuffer)
        {
            int DRMType = _DRMManager.Open(filePath);
            if (DRMType != 1 && DRMType != 0)
                return false;

            if (DRMType == 1)
            {
                int nTagSize = 0;
                byte[] v2Header = null;
                if (!ReadID3V2Header(out v2Header, ref nTagSize) || v2Header == null)
                    return false;

                if (!LDBCShIsLyricsBufW(v2Header, nTagSize, 0, null))
                {
                    _DRMManager.Close();
                    return false;
                }

                _DRMManager.Close();

                // Set V2 Tag Header;
                 LDBCShSetLyricsBufferW(v2Header, nTagSize, 0);
                 _isSetLyrics = false;

                // The buffer path reads into a fixed 65535-character buffer, and only the lyrics
                // check above decides the return value.
                var lyricsBuffer = new StringBuilder(MAX_BUFFER_SIZE);
                LDBCShGetFullLyricsBufW(lyricsBuffer);

                lyricBuffer = lyricsBuffer.ToString();
                return true;
            }
            else
            {
                _DRMManager.Close();
                if (!LDBCShIsLyricsW(filePath))
                    return false;

                LDBCShSetLyricsW(filePath);
                _isSetLyrics = false;

                int nLyricsLength = 0;
                nLyricsLength = LDBCShGetFullLyricsLengthW();
                // A length of 0 or less means nothing to read and fails before allocating.
                if (nLyricsLength <= 0)
                    return false;

                // Capacity never drops below 65535; e.g. 1200 becomes 65535 and 80000 stays 80000.
                if (nLyricsLength < Lyrics.MAX_BUFFER_SIZE)
                    nLyricsLength = Lyrics.MAX_BUFFER_SIZE;

                var lyricsBuffer = new StringBuilder(nLyricsLength);
                if (LDBCShGetFullLyricsW(lyricsBuffer))
                {
                    lyricBuffer = lyricsBuffer.ToString();
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Loads from the URL through SetLyricsFromURL, then clears _isSetLyrics and reads the full
        /// text through the buffer variant; when loading fails it returns false and leaves
        /// lyricBuffer unchanged.
        /// </summary>
        public bool GetFullLyricsFromURL(string url, ref string lyricBuffer)
        {
            bool ret = false;
            if (SetLyricsFromURL(url))
            {
                _isSetLyrics = false;
                var lyricsBuffer = new StringBuilder(MAX_BUFFER_SIZE);
                ret = LDBCShGetFullLyricsBufW(lyricsBuffer);
                lyricBuffer = lyricsBuffer.ToString();
            }
            return ret;
        }

        public bool DeleteLyrics(string filePath)
        {
            // Only files whose DRM type is 0 reach the native delete; the type is queried without
            // opening the manager.
            if (_DRMManager.GetDRMType(filePath) != 0)
                return false;

            return LDBCShDeleteLyricsW(filePath);
        }

        /// <summary>
        /// nDuration is parsed as is and nBitrate is first shortened by GetBitrate, e.g. "320000"
        /// becomes 320; int.Parse throws on non-numeric text, and saveFileName is passed as null.
        /// </summary>
        public bool InsertLyrics(string filePath, string title, string artist, string nDuration, string nBitrate)
        {
            int duration = int.Parse(nDuration);
            int bitrate = GetBitrate(nBitrate);

            if (!LDBCShMarkLyricsOscW(filePath, title, artist, null, duration, bitrate))
                return false;

            return true;
        }

        /// <summary>
        /// Same floor as GetFullLyrics: 0 when the native length is 0 or less, otherwise at least
        /// 65535, measured on whatever the native library loaded last.
        /// </summary>
        public int GetFullLyricsLength()
        {
            int nLyricsLength = LDBCShGetFullLyricsLengthW();
            if (nLyricsLength <= 0)
                return 0;

            if (nLyricsLength < Lyrics.MAX_BUFFER_SIZE)
                nLyricsLength = Lyrics.MAX_BUFFER_SIZE;

            return nLyricsLength;
        }

        /// <summary>
        /// Loads the file by path so LDBCShGetDataLength measures that file, and clears
        /// _isSetLyrics like the other full-data methods; a failed load or a length of 0 or less
        /// gives 0.
        /// </summary>
        public int GetDataLength(string filePath)
        {
            if (LDBCShSetLyricsW(filePath))
                _isSetLyrics = false;
            else
                return 0;

            int nLyricsLength = LDBCShGetDataLength();
            if (nLyricsLength <= 0)
                return 0;

            return nLyricsLength;
        }

        /// <summary>
        /// Marks the data into the file with duration and bitrate parsed as in InsertLyrics, then
        /// reloads the file by path and returns that load's result; _isSetLyrics stays false, so
        /// timed reads still need SetLyrics.
        /// </summary>
        public bool MarkingData(string FilePath, string buffer, int bufSize, string nDuration, string nBitrate)
        {
            int duration = int.Parse(nDuration);
            int bitrate = GetBitrate(nBitrate);

            if (!LDBCShLyricsDataMarkingOscW(FilePath, buffer, bufSize, duration, bitrate))
                return false;

            _isSetLyrics = false;

            return LDBCShSetLyricsW(FilePath);
        }

        /// <summary>
        /// Passes the caller's StringBuilder and size straight to the native call, which reads from
        /// the state loaded most recently, for example by GetDataLength or MarkingData.
        /// </summary>
        public bool GetData(StringBuilder buffer, int bufferSize)
        {
            if (!LDBCShGetData(buffer, bufferSize))
                return false;

            return true;
        }

        /// <summary>
        /// Drops the last three digits of strings longer than three characters, e.g. "128000"
        /// gives 128 and "96000" gives 96. Shorter strings are parsed as they are.
        /// </summary>
        private int GetBitrate(string nBitrate)
        {
            if (nBitrate.Length > 3)
            {
                nBitrate = nBitrate.Substring(0, nBitrate.Length - 3);
            }

            // int.Parse throws on an empty string or any non-digit text.
            return int.Parse(nBitrate);
        }

        #endregion
    }
}
