/*
 * Wraps a native lyrics library for media files and adds a small decoder for one-bit WBMP images.
 * Constructing Lyrics starts a background license registration. SetLyrics and SetLyricsFromURL
 * then load lyrics into the native side, either as the file's ID3v2 tag bytes read through
 * DRMManager or by handing over the file path, and record that choice in _lyricsType.
 * GetLyricsByTime queries the current and next line with the matching native function and reports
 * only line changes. Other methods that load lyrics natively clear _isSetLyrics, so time lookups
 * stop until SetLyrics runs again. WBMPBitmapDecoder reads multi-byte header integers, then
 * unpacks packed pixel rows into a bool array.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using CalleVex.Common.Util;
using CalleVex.Media.DRM;

namespace CalleVex.Media.MetaData
{
    /// <summary>
    ///     Lyrics를 지원하는 클래스
    /// </summary>
    public class Lyrics
    {
        /// <summary>
        ///     Lyrics 데이터 타입
        /// </summary>
        public enum _enumLyricsType
        {
            /// <summary>
            /// None marks lyrics loaded from a file path and Buffer marks lyrics loaded from a byte
            /// buffer; GetLyricsByTime switches on this to pick the matching native lookup.
            /// </summary>
            None,
            Buffer        
        }

        #region native dll export functions

        /// <summary>
        /// Every import marshals strings as UTF-16 through CharSet.Unicode, except the ANSI model
        /// name of LDBCShIsLyricsBufW; the StringBuilder parameters are filled by the native side,
        /// so their capacity is set before each call.
        /// </summary>
        [DllImport("LDBCShGen.dll", CharSet = CharSet.Unicode)]
        public static extern bool LDBCShInitPlayerInfoW(string filePath);

        [DllImport("LDBCShGen.dll", CharSet = CharSet.Unicode)]
        public static extern bool LDBCShSetLicenseW(string license, string sdk);

        [DllImport("LDBCShGen.dll", CharSet = CharSet.Unicode)]
        public static extern bool LDBCShIsLyricsW(string filePath);

        [DllImport("LDBCShGen.dll", CharSet = CharSet.Unicode)]
        public static extern bool LDBCShIsLyricsBufW(byte[] buffer, int bufSize, int fileType, [MarshalAs(UnmanagedType.LPStr)] string modelName);

        [DllImport("LDBCShGen.dll", CharSet = CharSet.Unicode)]
        public static extern bool LDBCShGetFullLyricsW([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lyricsBuffer);

        [DllImport("LDBCShGen.dll", CharSet = CharSet.Unicode)]
        public static extern bool LDBCShGetFullLyricsBufW([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lyricsBuffer);

        [DllImport("LDBCShGen.dll", CharSet = CharSet.Unicode)]
        public static extern bool LDBCShSetLyricsW(string filePath);

        [DllImport("LDBCShGen.dll", CharSet = CharSet.Unicode)]
        public static extern bool LDBCShSetLyricsBufferW(byte[] buffer, int bufSize, int fileType);

        [DllImport("LDBCShGen.dll", CharSet = CharSet.Unicode)]
        public static extern int LDBCShGetFullLyricsLengthW();

        [DllImport("LDBCShGen.dll", CharSet = CharSet.Unicode)]
        public static extern bool LDBCShDeleteLyricsW(string filePath);

        [DllImport("LDBCShGen.dll", CharSet = CharSet.Unicode)]
        public static extern int LDBCShGetDataLength();

        [DllImport("LDBCShGen.dll", CharSet = CharSet.Unicode)]
        public static extern bool LDBCShMarkLyricsByParamW(string fileName, string title, string artist, string saveFileName);

        [DllImport("LDBCShGen.dll", CharSet = CharSet.Unicode)]
        public static extern bool LDBCShLyricsDataMarkingW(string markFilePath, string buffer, int bufSize);

        [DllImport("LDBCShGen.dll", CharSet = CharSet.Unicode)]
        public static extern bool LDBCShMarkLyricsOscW(string fileName, string title, string artist, string saveFileName, int nDuration, int nBitrate);

        [DllImport("LDBCShGen.dll", CharSet = CharSet.Unicode)]
        public static extern bool LDBCShLyricsDataMarkingOscW(string markFilePath, string buffer, int bufSize, int nDuration, int nBitrate);

        [DllImport("LDBCShGen.dll", CharSet = CharSet.Unicode)]
        public static extern bool LDBCShGetData([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder lyricsBuffer, int bufSize);

        /// <summary>
        /// Fills the current line, the following line and the line index in one call; the
        /// path-loaded and buffer-loaded variants are used for the matching _enumLyricsType.
        /// </summary>
        [DllImport("LDBCShGen.dll", CharSet = CharSet.Unicode)]
        public static extern int LDBCShGetLyricsTwoLineW(int mediaPos/*msec*/, [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder buffer, ref int lyricsIndex,
            [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder nextBuffer);

        [DllImport("LDBCShGen.dll", CharSet = CharSet.Unicode)]
        public static extern int LDBCShGetLyricsTwoLineBufW(int mediaPos/*msec*/, [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder buffer, ref int lyricsIndex,
            [Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder nextBuffer);
        #endregion

        #region native dll lyrics converter functions

        [DllImport("LDBCShConv.dll", CharSet = CharSet.Unicode)]
        public static extern bool PlayerInfoSetSizeW(int PlayerInfoCount);

        /// <summary>
        /// The player info is passed by value as a marshalled struct.
        /// </summary>
        [DllImport("LDBCShConv.dll", CharSet = CharSet.Unicode)]
        public static extern bool PlayerInfoAddW([MarshalAs(UnmanagedType.Struct)] LDBPlayerInfo ldbPlayerInfo);

        [DllImport("LDBCShConv.dll", CharSet = CharSet.Unicode)]
        public static extern bool LyricsFileConvertToPlayerW([MarshalAs(UnmanagedType.LPWStr)] string lpcFile, [MarshalAs(UnmanagedType.LPWStr)] string lpPlayerName);

        [DllImport("LDBCShConv.dll", CharSet = CharSet.Unicode)]
        public static extern bool LyricsOggConvW([MarshalAs(UnmanagedType.LPWStr)] string lpcFile, [MarshalAs(UnmanagedType.LPWStr)] string lpPlayerName, [MarshalAs(UnmanagedType.LPWStr)] string lpDestFile);

        [DllImport("LDBCShConv.dll", CharSet = CharSet.Unicode)]
        public static extern bool PlayerInfoPartialAddW([MarshalAs(UnmanagedType.LPWStr)] string szName, [MarshalAs(UnmanagedType.LPWStr)] string szUnicode, int nWidthsDot, int nDisplaylines, int nTwoByteDot, int nOneByteDot, int nHiVer, int nLoVer, int nVBRSupport, int nWmDRM, [MarshalAs(UnmanagedType.LPWStr)] string szLDBMarkType);



        #endregion

        /// <summary>
        /// Caps the tag bytes SetLyrics reads at 65534 and sets the smallest capacity used for
        /// full-lyrics builders.
        /// </summary>
        private const int MAX_BUFFER_SIZE = 65535;

        /// <summary>
        /// One DRMManager per instance, opened and closed inside each public method, so calls on
        /// the same Lyrics object share a single file handle and must not overlap.
        /// </summary>
        private readonly DRMManager _DRMManager = new DRMManager();
        /// <summary>
        /// SetLyrics resets this to -1, so a line index of 0 after a new load counts as a change.
        /// </summary>
        private int _lastLineNumber = -1;
        /// <summary>
        /// Holds an _enumLyricsType value as an int; set by SetLyrics and SetLyricsFromURL.
        /// </summary>
        private int _lyricsType;

        /// <summary>
        /// True only after a successful SetLyrics or SetLyricsFromURL; GetFullLyrics,
        /// GetFullLyricsFromURL, GetDataLength and MarkingData clear it after loading other content
        /// natively.
        /// </summary>
        private bool _isSetLyrics;
        public bool IsSetLyrics
        {
            get { return _isSetLyrics; }
        }


        public Lyrics()
        {
            // The bool returned by Initialize is ignored, so construction succeeds even when setup
            // throws.
            Initialize();
        }

        /// <summary>
        /// Any exception is swallowed and turned into false; license registration itself runs on a
        /// separate thread, so its outcome is not part of this result.
        /// </summary>
        private bool Initialize()
        {
            try
            {
                //기기 커스터마이징
                Module[] ms = Assembly.GetExecutingAssembly().GetModules(false);
                string engplayerinfo = Path.GetDirectoryName(ms[0].FullyQualifiedName);

                engplayerinfo += "\\PlayerInfos.ini";

                //license 설정
                LDBCShSetLicense("LYRICS_LICENSE_PLACEHOLDER", "LYRICS_SDK_ID_PLACEHOLDER");
                return true;
            }
            catch (Exception e)
            {
            }
            return false;
        }

        // 라이센스 설정
        private static List<string> _setLicenseList = new List<string>();
        /// <summary>
        /// Returns before registration finishes, because the native call runs on a background
        /// thread; a license already in the static list is skipped, so only the first instance
        /// starts the thread.
        /// </summary>
        private void LDBCShSetLicense(string license, string sdk)
        {
            if (_setLicenseList.Contains(license))
            {
                OBRARENLogger.Log("[Lyrics] LDBCShSetLicense already set" + sdk);
                return;
            }

            Thread thread = new Thread(LDBCShSetLicenseThreadFunc) { IsBackground = true };
            thread.Start(new string[] { license, sdk });
        }

        /// <summary>
        /// Receives the license and SDK strings as a two-element array, in the order
        /// LDBCShSetLicense packs them.
        /// </summary>
        private void LDBCShSetLicenseThreadFunc(object arg)
        {
            string[] arr = (string[])arg;
            string license = arr[0];
            string sdk = arr[1];
            int MAX_COUNT = 5;

            OBRARENLogger.Log("[Lyrics]LDBCShSetLicense Thread Start " + sdk);
            // Recorded before any attempt, so instances constructed while this thread is still
            // retrying do not start a second thread.
            _setLicenseList.Add(license);
            // Up to five immediate attempts with no delay between them; the first success ends the
            // thread and leaves the license listed.
            for (int i = 0; i < MAX_COUNT; i++)
            {
                OBRARENLogger.Log("[Lyrics] Trying(" + i + ")" + sdk);
                if (LDBCShSetLicenseW(license, sdk))
                {
                    OBRARENLogger.Log("[Lyrics]Success - LDBCShSetLicenseW Thread End " + sdk);
                    return;
                }
            }

            // Removed after all attempts fail, so the next Lyrics instance tries registration
            // again.
            _setLicenseList.Remove(license);
            OBRARENLogger.Log("[Lyrics]Fail LDBCShSetLicenseW Thread End " + sdk);
        }





        #region ID3V2 Header읽기

        /// <summary>
        /// Reads the first 10 bytes to get the tag size, then rewinds and reads the whole tag,
        /// header included, into v2Header. Any positive read counts as success, even one shorter
        /// than nTagSize.
        /// </summary>
        private bool ReadID3V2Header(out byte[] v2Header, ref int nTagSize)
        {
            v2Header = null;

            _DRMManager.Seek(0, 0);
            byte[] header = new byte[10];
            // A file with fewer bytes than needed, or a failed read, ends here before the size is
            // parsed.
            if (_DRMManager.Read(header, 10) <= 0)
            {
                return false;
            }

            nTagSize = GetId3V2Size(header);
            if (nTagSize <= 0)
            {
                return false;
            }

            // Rewinding makes the buffer start with the "ID3" header, so the native buffer
            // functions receive the tag whole.
            _DRMManager.Seek(0, 0);

            v2Header = new byte[nTagSize];

            int nRet = _DRMManager.Read(v2Header, nTagSize);
            if (nRet > 0)
            {
                return true;
            }
            v2Header = null;
            return false;
        }

        /// <summary>
        /// Parses the ID3v2 header: the "ID3" marker and a synchsafe size in bytes 6 to 9, each
        /// carrying 7 bits. The buffer must hold at least 10 bytes, or indexing throws.
        /// </summary>
        private int GetId3V2Size(byte[] header)
        {
            if (header[0] != 'I' || header[1] != 'D' || header[2] != '3')
            {
                return 0;
            }
            int nV2Size = 0;
            int offset = 21;

            // Shifts are 21, 14, 7 and 0; for size bytes 00 00 02 01 this gives 2<<7 + 1 = 257.
            for (int i = 6; i < 10; i++)
            {
                nV2Size += (header[i] << offset);
                offset -= 7;
            }

            // Adds the 10-byte header, so 257 becomes 267; a size of zero gives 0, which callers
            // treat as no tag.
            return (nV2Size > 0) ? nV2Size + 10 : 0;
        }

        #endregion

        #region 가사 설정

        /// <summary>
        /// Only Open results 0 and 1 go on. A result of 1 reads the ID3v2 tag bytes and loads them
        /// as a buffer; 0 closes the handle and lets the native library open the path itself.
        /// </summary>
        public bool SetLyrics(string filePath)
        {
            _lastLineNumber = -1;
            int nRet = _DRMManager.Open(filePath);

            if (nRet != 1 && nRet != 0)
            {
                _DRMManager.Close();
                return false;
            }

            if (nRet == 1)
            {
                byte[] v2Header;
                int nV2Size = 0;
                // ReadID3V2Header is used here only to learn the tag size; the bytes are read
                // again below into a fixed-size buffer.
                if (!ReadID3V2Header(out v2Header, ref nV2Size) || (v2Header == null))
                {
                    _DRMManager.Close();
                    return false;
                }

                // For example, a 70000-byte tag is cut to 65534 bytes, while a 3000-byte tag is
                // read whole into the 65535-byte array.
                int nMaxSize = nV2Size;
                if (nMaxSize >= MAX_BUFFER_SIZE)
                {
                    nMaxSize = MAX_BUFFER_SIZE - 1;
                }
                byte[] bufferLyrics = new byte[MAX_BUFFER_SIZE];
                _DRMManager.Seek(0, 0);
                _DRMManager.Read(bufferLyrics, nMaxSize);
                _DRMManager.Close();

                // The bool from the native load becomes both the return value and the flag that
                // GetLyricsByTime checks.
                _isSetLyrics = LDBCShSetLyricsBufferW(bufferLyrics, nMaxSize, 0);
                _lyricsType = (int)_enumLyricsType.Buffer;
                bufferLyrics = null;
            }
            else
            {
                // The handle is closed before the path goes to the native library, so the file is
                // not held open twice.
                _DRMManager.Close();
                _isSetLyrics = LDBCShSetLyricsW(filePath);
                _lyricsType = (int)_enumLyricsType.None;
            }

            return _isSetLyrics;
        }

        /// <summary>
        /// Downloads the whole resource and loads only its ID3v2 tag bytes as a buffer; failures
        /// inside the try are logged and return false.
        /// </summary>
        public bool SetLyricsFromURL(string url)
        {
            if (url.Length < 1)
            {
                OBRARENLogger.Log("[Lyrics] SetLyricsFromURL : if (url.Length < 1)");
                return false;
            }

            WebClient client = new WebClient();
            byte[] bufferLyrics = null;

            try
            {
                bufferLyrics = client.DownloadData(url);
                // A download that doesn't start with "ID3" gives size 0, and a tag larger than the
                // download is clamped to the bytes received. A download shorter than 10 bytes
                // throws inside GetId3V2Size and lands in the catch.
                int nSize = Math.Min(GetId3V2Size(bufferLyrics), bufferLyrics.Length);

                // Validating first means a failed check returns without touching _isSetLyrics or
                // _lyricsType.
                if (!LDBCShIsLyricsBufW(bufferLyrics, nSize, 0, null))
                {
                    return false;
                }

                _isSetLyrics = LDBCShSetLyricsBufferW(bufferLyrics, nSize, 0);
                _lyricsType = (int)_enumLyricsType.Buffer;
                return _isSetLyrics;
            }
            catch (Exception e)
            {
                OBRARENLogger.Log("[Lyrics] SetLyricsFromURL : " + e.ToString());
            }

            return false;
        }

        #endregion //가사 설정

        /// <summary>
        /// Returns true only when the native line index differs from the last one reported.
        /// Otherwise the ref strings are left as they were, and isNewLyrics is never set back to
        /// false here, so the caller resets it.
        /// </summary>
        public bool GetLyricsByTime(long elapsedtime, ref string lyricBuffer1, ref string lyricBuffer2, ref bool isNewLyrics)
        {
            if (!_isSetLyrics)
            {
                return false;
            }

            int lyricsIndex = 0;
            // Each of the two lines returned by the native lookup goes into a 512-character
            // builder.
            StringBuilder bufLyrics1 = new StringBuilder(512);
            StringBuilder bufLyrics2 = new StringBuilder(512);

            // For example, elapsedtime 4 becomes 500 and elapsedtime 0 becomes 100.
            int lTime = (int)((elapsedtime + 1) * 100);

            switch (_lyricsType)
            {
                case (int)_enumLyricsType.None:
                    // Path-loaded lyrics treat any nonzero result as success, while the buffer
                    // branch below accepts anything but -1.
                    if (LDBCShGetLyricsTwoLineW(lTime, bufLyrics1, ref lyricsIndex, bufLyrics2) != 0)
                    {
                        // The same line polled repeatedly yields false after its first report, so
                        // callers redraw only on changes.
                        if (lyricsIndex != _lastLineNumber)
                        {
                            _lastLineNumber = lyricsIndex;
                            lyricBuffer1 = bufLyrics1.ToString();
                            lyricBuffer2 = bufLyrics2.ToString();
                            isNewLyrics = true;
                            return true;
                        }
                    }
                    break;
                case (int)_enumLyricsType.Buffer:
                    if (LDBCShGetLyricsTwoLineBufW(lTime, bufLyrics1, ref lyricsIndex, bufLyrics2) != -1)
                    {
                        if (lyricsIndex != _lastLineNumber)
                        {
                            _lastLineNumber = lyricsIndex;
                            lyricBuffer1 = bufLyrics1.ToString();
                            lyricBuffer2 = bufLyrics2.ToString();
                            isNewLyrics = true;
                            return true;
                        }
                    }
                    break;
            }

            return false;
        }

        /// <summary>
        /// Mirrors the branching of SetLyrics but only runs the native presence checks, leaving
        /// _isSetLyrics, _lyricsType and _lastLineNumber unchanged.
        /// </summary>
        public bool HasLyrics(string filePath)
        {
            int nRet = _DRMManager.Open(filePath);

            if (nRet != 1 && nRet != 0)
            {
                _DRMManager.Close();
                return false;
            }

            if (nRet == 1)
            {
                byte[] v2Header;
                int nV2Size = 0;
                if (!ReadID3V2Header(out v2Header, ref nV2Size) || (v2Header == null))
                {
                    _DRMManager.Close();
                    return false;
                }

                // The whole tag is checked here, without the 65534-byte cap that SetLyrics
                // applies.
                if (LDBCShIsLyricsBufW(v2Header, nV2Size, 0, null))
                {
                    _DRMManager.Close();
                    return true;
                }

                _DRMManager.Close();
                return false;
            }

            _DRMManager.Close();
            return LDBCShIsLyricsW(filePath);
        }

        /// <summary>
        /// Same download and size clamp as SetLyricsFromURL, but it stops after the presence check
        /// and loads nothing.
        /// </summary>
        public bool HasLyricsFromURL(string url)
        {
            if (url.Length < 1)
            {
                OBRARENLogger.Log("[Lyrics] HasLyricsFromURL : if (url.Length < 1)");
                return false;
            }

            WebClient client = new WebClient();
            byte[] bufferLyrics = null;

            try
            {
                bufferLyrics = client.DownloadData(url);
                int nSize = Math.Min(GetId3V2Size(bufferLyrics), bufferLyrics.Length);

                if (!LDBCShIsLyricsBufW(bufferLyrics, nSize, 0, null))
                {
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                OBRARENLogger.Log("[Lyrics] SetLyricsFromURL : " + e.ToString());
            }

            return false;
        }

        /// <summary>
        /// Lyrics 전체 텍스트를 가져온다.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="lyricBuffer"></param>
        /// <returns></returns>
        public bool GetFullLyrics(string filePath, ref string lyricBuffer)
        {
            // In the ID3 branch the tag is loaded as a buffer and read into a fixed
            // 65535-character builder. In the path branch the builder is sized from the native
            // length instead.
            int nRet = _DRMManager.Open(filePath);
            if (nRet != 1 && nRet != 0)
            {
                return false;
            }

            if (nRet == 1)
            {
                byte[] v2Header;
                int nV2Size = 0;
                if (!ReadID3V2Header(out v2Header, ref nV2Size) || (v2Header == null))
                {
                    return false;
                }

                // Checking before loading keeps a file without lyrics from replacing what is
                // loaded natively.
                if (!LDBCShIsLyricsBufW(v2Header, nV2Size, 0, null))
                {
                    _DRMManager.Close();
                    return false;
                }

                _DRMManager.Close();

                LDBCShSetLyricsBufferW(v2Header, nV2Size, 0);
                // Content loaded natively here is not the one chosen through SetLyrics, so
                // time-based lookups are switched off.
                _isSetLyrics = false;

                StringBuilder bufLyrics = new StringBuilder(MAX_BUFFER_SIZE);
                LDBCShGetFullLyricsBufW(bufLyrics);
                lyricBuffer = bufLyrics.ToString();

                return true;
            }

            _DRMManager.Close();
            if (!LDBCShIsLyricsW(filePath))
            {
                return false;
            }

            LDBCShSetLyricsW(filePath);
            _isSetLyrics = false;

            int nLen = 0;
            // A length of zero or less means nothing to read, and the method returns false before
            // allocating.
            nLen = LDBCShGetFullLyricsLengthW();

            if (nLen <= 0)
            {
                return false;
            }

            // The capacity is at least MAX_BUFFER_SIZE: a length of 200 becomes 65535, while
            // 100000 stays 100000.
            if (nLen < MAX_BUFFER_SIZE)
            {
                nLen = MAX_BUFFER_SIZE;
            }

            StringBuilder lyricsBuffer = new StringBuilder(nLen);
            if (LDBCShGetFullLyricsW(lyricsBuffer))
            {
                lyricBuffer = lyricsBuffer.ToString();
                return true;
            }
            return false;
        }

        /// <summary>
        /// URL로 부터 Lyrics 전체 텍스트를 가져온다.
        /// </summary>
        /// <param name="url"></param>
        /// <param name="lyricBuffer"></param>
        /// <returns></returns>
        public bool GetFullLyricsFromURL(string url, ref string lyricBuffer)
        {
            // Uses SetLyricsFromURL to download, validate and load, so a failed URL returns false
            // and leaves lyricBuffer unchanged.
            bool nRet = false;

            if (SetLyricsFromURL(url))
            {
                // Cleared right after the load, so fetching the full text does not also enable
                // GetLyricsByTime on this content.
                _isSetLyrics = false;

                StringBuilder bufLyrics = new StringBuilder(MAX_BUFFER_SIZE);
                nRet = LDBCShGetFullLyricsBufW(bufLyrics);
                lyricBuffer = bufLyrics.ToString();
            }

            return nRet;
        }

        public bool DeleteLyrics(string filePath)
        {
            // Only files whose DRM type is 0 reach the native delete; every other type returns
            // false at once.
            if (_DRMManager.GetDRMType(filePath) != 0)
            {
                return false;
            }

            return LDBCShDeleteLyricsW(filePath);
        }

        public bool InsertLyrics(string filePath, string title, string artist, string nDuration, string nBitrate)
        {
            // int.Parse throws on an empty or non-numeric duration string, and the exception
            // reaches the caller.
            int convDuration = int.Parse(nDuration);
            int conBitrate = GetBitrate(nBitrate);

            // A null save file name is passed, and the bitrate comes from GetBitrate.
            if (LDBCShMarkLyricsOscW(filePath, title, artist, null, convDuration, conBitrate))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reports on whatever lyrics were last loaded natively, using the same clamp as
        /// GetFullLyrics: non-positive lengths become 0, small ones 65535.
        /// </summary>
        public int GetFullLyricsLength()
        {
            int nLen = LDBCShGetFullLyricsLengthW();
            if (nLen <= 0)
            {
                return 0;
            }

            if (nLen < MAX_BUFFER_SIZE)
            {
                nLen = MAX_BUFFER_SIZE;
            }
            return nLen;
        }

        /// <summary>
        /// Loads the file natively as a side effect and clears _isSetLyrics; a failed load or a
        /// non-positive native length yields 0.
        /// </summary>
        public int GetDataLength(string filePath)
        {
            if (LDBCShSetLyricsW(filePath))
            {
                _isSetLyrics = false;
            }
            else
            {
                return 0;
            }

            int nRet = LDBCShGetDataLength();
            if (nRet <= 0)
            {
                return 0;
            }
            return nRet;
        }

        /// <summary>
        /// After a successful marking, the file is loaded natively again and that result is
        /// returned, while _isSetLyrics stays false.
        /// </summary>
        public bool MarkingData(string FilePath, string buffer, int bufSize, string nDuration, string nBitrate)
        {
            int convDuration = int.Parse(nDuration);
            int conBitrate = GetBitrate(nBitrate);

            if (LDBCShLyricsDataMarkingOscW(FilePath, buffer, bufSize, convDuration, conBitrate))
            {
                _isSetLyrics = false;
                return LDBCShSetLyricsW(FilePath);
            }

            return false;
        }
        /// <summary>
        /// Passes the caller's builder and size straight through, so sizing the builder is left to
        /// the caller.
        /// </summary>
        public bool GetData(StringBuilder buffer, int bufferSize)
        {
            if (LDBCShGetData(buffer, bufferSize))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Strings longer than three characters lose their last three: "128000" becomes 128, while
        /// "320" stays 320. Non-numeric input throws from int.Parse.
        /// </summary>
        private int GetBitrate(string nBitrate)
        {
            int retVal = 0;
            if (nBitrate.Length > 3)
            {
                int nLeng = 3;
                nBitrate = nBitrate.Substring(0, (nBitrate.Length - nLeng));
            }
            retVal = int.Parse(nBitrate);
            return retVal;
        }
    }

    public class WBMPBitmapDecoder
    {
        #region WBMPBitmap Codec
        /// <summary>
        /// WBMPBitmap data type codec
        /// </summary>
        /// <param name="path">data file paths</param>
        /// <returns>WBMPBitmap</returns>
        public WBMPBitmap Decode(string path)
        {
            // The file opens read-only and allows other readers; disposing the FileStream at the
            // end of the using block ends the read that the BufferedStream wraps.
            WBMPBitmap bitmap = null;
            using (System.IO.FileStream fs = new System.IO.FileStream(path,
                FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                System.IO.BufferedStream bs = new BufferedStream(fs);
                bitmap = Decode(bs);
            }
            return bitmap;
        }

        /// <summary>
        /// WBMPBitmap data type codec
        /// </summary>
        /// <param name="stream">Stream</param>
        /// <returns></returns>
        private bool[] DecodeData(Stream stream, Size size)
        {
            // Each row starts on a new byte: for width 10, two bytes are read per row and the last
            // 6 bits of the second are dropped.
            int n = size.Height * size.Width;
            bool[] data = new bool[n];
            int i = 0;
            for (int yy = 0; yy < size.Height; yy++)
            {
                int xx = 0;
                while (xx < size.Width)
                {
                    // 1Byte씩 읽어서 Bit로 표시합니다.
                    byte b = (byte)stream.ReadByte();
                    // Pixels are taken most significant bit first, with a set bit giving true.
                    for (int j = 7; j >= 0; j--)
                    {
                        
                        // xx still advances for padding bits, which ends the while loop once the
                        // row's width is covered.
                        if (xx++ < size.Width)
                        {
                            byte bb = (byte)(1 << j);
                            byte bbb = (byte)(b & bb);
                            if (bbb != 0)
                            {
                                data[i] = true;
                            }
                            else
                            {
                                data[i] = false;
                            }
                            i++;
                        }

                    }
                }
            }

            return data;
        }

        /// <summary>
        /// WBMPBitmap data type codec
        /// </summary>
        /// <param name="stream">Stream</param>
        /// <returns>WBMPBitmap</returns>
        public WBMPBitmap Decode(System.IO.Stream stream)
        {
            // WBMP Header decoding
            int type = ConvertMB(stream); // WBMP type field, fixed 0
            // Header type error
            if (type != 0) { return null; }

            // fixed header field error
            if (ConvertMB(stream) < 0) { return null; }

            // Image width retrieved
            int width = ConvertMB(stream);
            // Image width information error
            if (width < 0) { return null; }

            // Image height retrieved
            int height = ConvertMB(stream);
            // Image height information error
            if (height < 0) { return null; }

            // Image size must fit in the pixel array and in the remaining data
            if ((long)width * height > int.MaxValue) { return null; }
            // Rows are padded to whole bytes, so width 10 and height 3 need (17 / 8) * 3 = 6
            // bytes.
            long dataBytes = (((long)width + 7) / 8) * height;
            // On a seekable stream, image data shorter than the header promises is rejected before
            // any pixel is read.
            if (stream.CanSeek && dataBytes > stream.Length - stream.Position) { return null; }

            Size size = new Size(width, height);

            // image data decode
            bool[] data = DecodeData(stream, size);
            // Type carries the checked value, which is always 0 at this point.
            WBMPBitmap bitmap = new WBMPBitmap()
                {
                    Type = type,
                    Bitmap = data,
                    Size = size
                };

            return bitmap;
        }

        /// <summary>
        /// WBMPはMBと呼ばれるデータ型で格納されます。
        /// 
        /// Int의 경우는 여러 Byte로 나누어 저장:
        /// 각 Byte의 상위 1bit는 계속 여부, 하위 7bit는 데이터
        /// </summary>
        /// <param name="stream">mbuint32 data stream</param>
        /// <returns>decoded value, -1 on read error</returns>
        private int ConvertMB(System.IO.Stream stream)
        {
            // Relies on Position and Length, so the stream must support both. At the end of the
            // stream it returns whatever has been gathered so far, which is 0 if nothing was read.
            int data = 0;
            while (stream.Position < stream.Length)
            {
                // 1バイト読み込みます。
                // [混合型] 下位7bitはデータ、上位1bitは、継続を意味する
                int d = stream.ReadByte();
                if (d < 0)
                {
                    return -1;
                }

                // For bytes 0x81 then 0x00: the first gives 1, and the second shifts it to 1<<7 |
                // 0 = 128.
                data = (data << 7) | ((d) & 0x7F);

                // A clear top bit marks the last byte of the value.
                if (((d) & 0x80) == 0)
                {
                    break;
                }
            }

            return data;
        }
        #endregion
    }
}
