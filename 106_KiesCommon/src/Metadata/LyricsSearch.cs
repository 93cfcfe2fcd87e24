/*
 * Wraps a native lyrics search library called through P/Invoke. Building an instance registers a
 * license once per process on a background thread. Search turns artist, title and file path into
 * search words through the native library, runs the pointer search, copies the Unicode result into
 * a managed string and releases the native buffer. View and Release expose the raw pointer calls.
 * Marking parses duration and bitrate text into integers before calling the marking entry point
 * and returning its error code.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Kies.Common.Util;
using Kies.Interface.Multimedia.Metadata;

namespace Kies.Common.Metadata
{
    public class LyricsSearch: ILyricsSearch
    {
        // Constant
        private const int MAX_PATH = 260;

		/// <summary>
		/// All imports bind to the same DLL path with StdCall and Unicode marshalling.
		/// </summary>
		[DllImport(@".\External\MediaModules\LDBCShSrch.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
		public static extern bool LDBCShInitPlayerInfoW(string filePath);

		[DllImport(@".\External\MediaModules\LDBCShSrch.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern bool LDBCShSetLicenseW(string license, string sdk);

		[DllImport(@".\External\MediaModules\LDBCShSrch.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern IntPtr LDBCShSearchViewW([MarshalAs(UnmanagedType.LPWStr)]string artist, [MarshalAs(UnmanagedType.LPWStr)]string title, [MarshalAs(UnmanagedType.LPWStr)]string id, ref int errCode);

		[DllImport(@".\External\MediaModules\LDBCShSrch.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
		public static extern int LDBCShSearchMarkW(string artist, string title, string id, string fileName);

		[DllImport(@".\External\MediaModules\LDBCShSrch.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
		public static extern int LDBCShSearchMarkOscW(string artist, string title, string id, string fileName, int nDuration, int  nBitrate);

		[DllImport(@".\External\MediaModules\LDBCShSrch.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
		public static extern IntPtr LDBCShSearchPtrW(string artist, string title, ref int result);

		[DllImport(@".\External\MediaModules\LDBCShSrch.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
		public static extern void LDBCShReleasePtr(IntPtr lpsz);


		[DllImport(@".\External\MediaModules\LDBCShSrch.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
		public static extern bool LDBCShGetSearchWordSingerW(
		   string lpcSinger,
		   char[] lpcSearchWord,
		   int lpsz);

		[DllImport(@".\External\MediaModules\LDBCShSrch.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
		public static extern bool LDBCShGetSearchWordTitleW(
		   string lpcTitle,
		   char[] lpcSearchWord,
		   int lpsz);

		/// <summary>
		/// Fills the two caller-supplied char buffers with singer and title search words. Each size
		/// argument must match its buffer's length, which Search sets to MAX_PATH.
		/// </summary>
		[DllImport(@".\External\MediaModules\LDBCShSrch.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
		public static extern bool LDBCShGetSearchWordUnitedW(
		   string lpcSinger,
		   string lpcTitle,
		   string lpcFilePath,
		   char[] lpcSearchWordSinger,
		   int nBufferSizeSinger,
		   char[] lpcSearchWordTitle,
		   int nBufferSizeTitle);

        private bool Initialize()
        {
            // Registration happens asynchronously, so true here only means the worker was started
            // or skipped, not that the native call succeeded.
            LDBCShSetLicense("LICENSE_KEY_PLACEHOLDER", "SDK_ID_PLACEHOLDER");
            return true;
        }

        #region SetLicense

        /// <summary>
        /// Sets the lyrics search license on a background thread
        /// </summary>
        private void LDBCShSetLicense(string license, string sdk)
        {
            // A license already recorded in the shared static list is skipped, so later instances
            // rely on the earlier registration.
            if (_setLicenseList.Contains(license))
            {
                OBRARENLogger.Log("[LyricsSearch] LDBCShSetLicense already set");
                return;
            }

            // Thread.Start takes a single object, so the license and SDK are packed into a
            // two-element array that the worker unpacks by index.
            string[] thParam = new string[2];
            thParam[0] = license;
            thParam[1] = sdk;

            System.Threading.Thread thDownload = new System.Threading.Thread(LDBCShSetLicenseThreadFunc);
            thDownload.IsBackground = true;
            thDownload.Start(thParam);
        }

        /// <summary>
        /// Thread that sets the lyrics search license, retrying on failure
        /// </summary>
        private void LDBCShSetLicenseThreadFunc(object arg)
        {
            string[] thParam = (string[])arg;
            string license = thParam[0];
            string sdk = thParam[1];
            
            int nRetryCounr = 5;

            OBRARENLogger.Log("[LyricsSearch]LDBCShSetLicense Thread Start");
            // The license is recorded before the attempts and removed only if all five fail, so a
            // later instance can start a fresh attempt.
            _setLicenseList.Add(license);
            // Retries run back to back with no delay. The first true result ends the thread and
            // leaves the license recorded.
            for (int i = 0; i < nRetryCounr; ++i)
            {
                OBRARENLogger.Log("[LyricsSearch] Trying(" + i + ")");
                if (LDBCShSetLicenseW(license, sdk))
                {
                    OBRARENLogger.Log("[LyricsSearch]Success - LDBCShSetLicenseW Thread End");
                    return;
                }
            }

            _setLicenseList.Remove(license);
            OBRARENLogger.Log("[LyricsSearch]Fail LDBCShSetLicenseW Thread End");
        }

        #endregion

        /// <summary>
        /// Unnumbered members continue from zero, so ERROR_LICENSE is 1, ERROR_FILE_EXISTING is 2
        /// and ERROR_FILE_UNPLAYABLE is 3.
        /// </summary>
        public enum _enumError
        {
            ERROR_NO = 0,
            ERROR_LICENSE,
            ERROR_FILE_EXISTING,
            ERROR_FILE_UNPLAYABLE,
            ERROR_VBR_FILE = 9,
            ERROR_ONE_RESULT = 12,
            ERROR_PRAMATER = 13,
            ERROR_TEST_COUNT = 14, // URC Manager 09. 11. 30 try count
            ERROR_UNKNOWN = 15,
            ERROR_FILE_OPEN = 16,
            ERROR_FILE_SIZE = 17
        }

        public string Search(string artist, string title, string filePath)
        {
            // Only exact empty strings trigger the early null. A null argument fails the
            // comparison and goes on to the native calls.
            if (artist == "" && title == "" && filePath == "")
            {
                // 제작자 문의로 실행되지 않게 수정..
                return null;
            }

            string jenjin_result = null;
            int result = 0;

            string tempTitle = string.Empty;
            string tempArtist = string.Empty;

            char[] singer = new char[MAX_PATH];
            char[] szTitle = new char[MAX_PATH];

            LDBCShGetSearchWordUnitedW(artist, title, filePath, singer, MAX_PATH, szTitle, MAX_PATH); 

            // The buffers are MAX_PATH long and zero-filled, so every unused slot becomes a null
            // character that must be stripped from the string.
            tempTitle = new string(szTitle);
            tempTitle = tempTitle.Replace("\0", "");

            tempArtist = new string(singer);
            tempArtist = tempArtist.Replace("\0", "");
            
            IntPtr lpMJson = LDBCShSearchPtrW(tempArtist, tempTitle, ref result);
            // The native result is copied into a managed string before the pointer is released, so
            // the returned value stays valid afterwards.
            jenjin_result = Marshal.PtrToStringUni(lpMJson);
            LDBCShReleasePtr(lpMJson);
            return jenjin_result;
        }

        /// <summary>
        /// Unlike Search, this hands back the native pointer as is, without copying or releasing
        /// it.
        /// </summary>
        public IntPtr View(string artist, string title, string id, ref int errCode)
        {
            IntPtr retPoint = LDBCShSearchViewW(artist, title, id, ref errCode);

            return retPoint;
        }

        public void Release(IntPtr ptrs)
        {
            LDBCShReleasePtr(ptrs);
        }

        /// <summary>
        /// Keeps at most the first three characters before parsing. For example, "128000" becomes
        /// "128" and returns 128, while "96" parses unchanged. int.Parse throws on non-numeric
        /// text.
        /// </summary>
        int GetBitrate(string nBitrate)
        {
            int length = 0;

            if (nBitrate.Length > 3 && nBitrate.Length != 1)
            {
                length = nBitrate.Length - 3;
                nBitrate = nBitrate.Substring(0, nBitrate.Length - length);
            }
            return int.Parse(nBitrate);
        }

        public int Marking(string artist, string title, string id, string filePath, string nDuration, string nBitrate)
        {
            // An empty path is rejected with ERROR_FILE_OPEN (16) before any parsing or native
            // call.
            if (filePath.Length <= 0)
            {
                return (int)_enumError.ERROR_FILE_OPEN;
            }
            
            // int.Parse throws on empty or non-numeric duration text, so malformed input surfaces
            // as an exception rather than as an error code.
            int iDuration = int.Parse(nDuration);

            int litDuration = GetBitrate(nBitrate);

            int errCode = LDBCShSearchMarkOscW(artist, title, id, filePath, iDuration, litDuration);
            OBRARENLogger.Log("[CTM]LyricsSearch Marking Err No = " + errCode.ToString());

            return errCode;
        }

        /// <summary>
        /// Every code, listed or not, comes back unchanged as an unsigned value. For example, 16
        /// yields 16.
        /// </summary>
        public uint GetErrorMessage(int nErrCode)
        {
            uint nErrMsg = 0;

            switch (nErrCode)
            {
                case 1:
                case 2:
                case 3:
                case 9:
                case 12:
                case 13:
                case 14:
				case 15:
                case 16:
                case 17:
                    nErrMsg = (uint)nErrCode;
                    break;
                default:
                    nErrMsg = (uint)nErrCode;
                    break;

            }
            return nErrMsg;
        }

        /// <summary>
        /// Static, so the record of registered licenses is shared by every instance in the process.
        /// </summary>
        private static List<string> _setLicenseList = new List<string>();

        public LyricsSearch()
		{
            Initialize();
		}
    }
}
