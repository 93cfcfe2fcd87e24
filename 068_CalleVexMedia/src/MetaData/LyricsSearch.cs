using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;
using System.Threading;
using CalleVex.Common.Util;



namespace CalleVex.Media.MetaData
{
	/// <summary>
	/// Wraps the native lyrics library. Constructing an instance starts license setup on a
	/// background thread, so the first searches can run before a license is set.
	/// </summary>
	public class LyricsSearch
	{
		#region DLL Function Define
		[DllImport("LDBCShSrch.dll", CharSet = CharSet.Unicode)]
		public static extern bool LDBCShInitPlayerInfoW(string filePath);

		[DllImport("LDBCShSrch.dll", CharSet = CharSet.Unicode)]
		public static extern bool LDBCShSetLicenseW(string license, string sdk);

		[DllImport("LDBCShSrch.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr LDBCShSearchViewW(string artist, string title, string id, ref int errCode);

		[DllImport("LDBCShSrch.dll", CharSet = CharSet.Unicode)]
		public static extern int LDBCShSearchMarkW(string artist, string title, string id, string fileName);

		[DllImport("LDBCShSrch.dll", CharSet = CharSet.Unicode)]
		public static extern int LDBCShSearchMarkOscW(string artist, string title, string id, string fileName, int nDuration, int nBitrate);

		[DllImport("LDBCShSrch.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr LDBCShSearchPtrW(string artist, string title, ref int result);

		[DllImport("LDBCShSrch.dll", CharSet = CharSet.Unicode)]
		public static extern void LDBCShReleasePtr(IntPtr lpsz);
		#endregion

		#region Lyric DLL Error Code
		public enum _enumError
		{
			/// <summary>
			///No error.
			/// </summary>
			ERROR_NO = 0,

			/// <summary>
			/// Invalid license key or The license key is not set.
			///</summary>
			ERROR_LICENSE,

			/// <summary>
			///Cass 'LyricsSearch' instance already exist.
			///</summary>
			ERROR_FILE_EXISTING,

			/// <summary>
			///Can't open music file.
			///</summary>
			ERROR_FILE_UNPLAYABLE,

			/// <summary>
			///VBR bitrate error.
			///</summary>
			ERROR_VBR_FILE = 9,

			/// <summary>
			///Lyric text file not found.
			///</summary>
			ERROR_ONE_RESULT = 12,

			/// <summary>
			///Lyric search error.
			///</summary>
			ERROR_PRAMATER,

			/// <summary>
			///Lyric search timeover.
			///</summary>
			ERROR_TEST_COUNT,

			/// <summary>
			///Unknown error.
			///</summary>
			ERROR_UNKNOWN,

			/// <summary>
			///Cannot create music file.
			///</summary>
			ERROR_FILE_OPEN,

			/// <summary>
			///File size +3k
			///</summary>
			ERROR_FILE_SIZE
		}
		#endregion


		/// <summary>
		/// Static, so every instance shares it. A license is added here when its thread starts and
		/// removed only after all retries fail. A second instance therefore skips setup while the
		/// first attempt is still running.
		/// </summary>
		private static List<string> _setLicenseList = new List<string>();

		/// <summary>
		/// DLL 초기화 설정을 한다
		/// </summary>
		/// <returns></returns>
		private bool Initialize()
		{
			Module[] modules = Assembly.GetExecutingAssembly().GetModules(false);

			// Takes the folder of the first module of this assembly. The ini path built from it
			// goes no further than the local variable.
			string curpath = Path.GetDirectoryName(modules[0].FullyQualifiedName);

			curpath += "\\PlayerInfos.ini";

			LDBCShSetLicense("LICENSE_KEY_PLACEHOLDER", "SDK_ID_PLACEHOLDER");

			return true;
		}

		#region Dll Init
		/// <summary>
		/// Lyrics DLL을 초기화 한다.
		/// Lyrics DLL최초 사용 시 설정필요
		/// </summary>
		/// <param name="license"></param>
		private void LDBCShSetLicense(string license, string sdk)
		{
			// Stops a second setup thread for the same license key. The list is also changed from
			// background threads without a lock.
			if (_setLicenseList.Contains(license))
			{
				OBRARENLogger.Log("[LyricsSearch] LDBCShSetLicense already set");
				return;
			}

			string[] licenceSdkArray = new string[2] { license, sdk };
			Thread setLicenseThread = new Thread(LDBCShSetLicenseThreadFunc);
			setLicenseThread.IsBackground = true;
			setLicenseThread.Start(licenceSdkArray);
		}

		private void LDBCShSetLicenseThreadFunc(object arg)
		{
			string[] parameter = (string[])arg;
			string license = parameter[0];
			string sdk = parameter[1];
			int tryCount = 5;

			OBRARENLogger.Log("[LyricsSearch]LDBCShSetLicense Thread Start");
			// Recorded before the native call, so a concurrent caller sees the key as in use while
			// the retries run.
			_setLicenseList.Add(license);

			// Up to five attempts, back to back with no delay between them.
			for (int i = 0; i < tryCount; ++i)
			{
				OBRARENLogger.Log("[LyricsSearch] Trying(" + i + ")");
				if (true == LDBCShSetLicenseW(license, sdk))
				{
					OBRARENLogger.Log("[LyricsSearch]Success - LDBCShSetLicenseW Thread End");
					return;
				}
			}

			// Removed only when every attempt failed, so a later instance can try again.
			_setLicenseList.Remove(license);
			OBRARENLogger.Log("[LyricsSearch]Fail LDBCShSetLicenseW Thread End");
		}
		#endregion

		#region DLL Operation Method - Have on use
		/// <summary>
		/// 가사를 Unicode 형태로 검색한다.
		/// </summary>
		/// <param name="artist"></param>
		/// <param name="title"></param>
		/// <returns></returns>
		public string Search(string artist, string title)
		{
			// Returns null only when both strings are empty. A single empty field is still
			// searched, and a null artist or title does not match here.
			if ("" == artist && "" == title)
			{
				return null;
			}

            string retValue = null;
			int result = 0;
			IntPtr pStr = LDBCShSearchPtrW(artist, title, ref result);
			// Copies the native string into managed memory before the pointer is released. The
			// order matters because pStr is invalid after LDBCShReleasePtr.
			retValue = Marshal.PtrToStringUni(pStr);
			LDBCShReleasePtr(pStr); 

			return retValue;
		}

		/// <summary>
		/// 뷰어에 텍스트를 출력하기 위한 함수로 LRC, SMI 형태로 텍스트를 출력한다.
		/// </summary>
		/// <param name="artist"></param>
		/// <param name="title"></param>
		/// <param name="id"></param>
		/// <param name="errCode">See LDBError.h</param>
		/// <returns></returns>
		public IntPtr View(string artist, string title, string id, ref int errCode)
		{
			// The returned pointer is owned by the native library. The caller must pass it to
			// Release once it has read the text.
			IntPtr retValue = LDBCShSearchViewW(artist, title, id, ref errCode);

			return retValue;
		}

		/// <summary>
		/// DLL에 Alloc된 메모리를 해제합니다.(필수)
		/// </summary>
		/// <param name="ptrs"></param>
		public void Release(IntPtr ptrs)
		{
			LDBCShReleasePtr(ptrs);
		}

		/// <summary>
		/// 비트레이트 문자열에서 앞 3자리를 숫자로 가져온다
		/// </summary>
		/// <param name="nBitrate"></param>
		/// <returns></returns>
		private int GetBitrate(string nBitrate)
		{
			int delLen = 0;

			// Keeps only the first three characters, so "1411" becomes 141 and "320" stays 320. A
			// string shorter than three is parsed whole. Non-digits
			// make int.Parse throw.
			if (nBitrate.Length > 3)
			{
				delLen = nBitrate.Length - 3;
				nBitrate = nBitrate.Substring(0, nBitrate.Length - delLen);
			}

			return int.Parse(nBitrate);
		}

		/// <summary>
		/// 마킹을 한다
		/// </summary>
		/// <param name="artist"></param>
		/// <param name="title"></param>
		/// <param name="id"></param>
		/// <param name="filePath">Unicode filePath</param>
		/// <param name="nDuration"></param>
		/// <param name="nBitrate"></param>
		/// <returns></returns>
		public int Marking(string artist, string title, string id, string filePath, string nDuration, string nBitrate)
		{
			int nRet = 0;

			// Returns 16 for an empty path without calling the library. A null path throws here
			// instead.
			if (filePath.Length <= 0)
			{
				return 16;
			}

			// nDuration must be a plain integer string, or int.Parse throws before the native
			// call.
			int intOfnDuration = int.Parse(nDuration);
			int bitrate = GetBitrate(nBitrate);
			nRet = LDBCShSearchMarkOscW(artist, title, id, filePath, intOfnDuration, bitrate);

			OBRARENLogger.Log("[CTM]LyricsSearch Marking Err No = " + nRet.ToString());

			return nRet;
		}

		/// <summary>
		/// 에러코드 get함수.
		/// </summary>
		/// <param name="nErrCode"></param>
		public UInt32 GetErrorMessage(int nErrCode)
		{
			UInt32 u32Code = 0;

			// Every branch, including default, returns the same value cast to UInt32, so a
			// negative code becomes a large unsigned number.
			switch (nErrCode)
			{
				case (int)_enumError.ERROR_NO:
					u32Code = (UInt32)nErrCode;
					break;
				case (int)_enumError.ERROR_LICENSE:
					u32Code = (UInt32)nErrCode;
					break;
				case (int)_enumError.ERROR_FILE_EXISTING:
					u32Code = (UInt32)nErrCode;
					break;
				case (int)_enumError.ERROR_FILE_UNPLAYABLE:
					u32Code = (UInt32)nErrCode;
					break;
				case (int)_enumError.ERROR_VBR_FILE:
					u32Code = (UInt32)nErrCode;
					break;
				case (int)_enumError.ERROR_ONE_RESULT:
					u32Code = (UInt32)nErrCode;
					break;
				case (int)_enumError.ERROR_PRAMATER:
					u32Code = (UInt32)nErrCode;
					break;
				case (int)_enumError.ERROR_TEST_COUNT:
					u32Code = (UInt32)nErrCode;
					break;
				case (int)_enumError.ERROR_UNKNOWN:
					u32Code = (UInt32)nErrCode;
					break;
				case (int)_enumError.ERROR_FILE_OPEN:
					u32Code = (UInt32)nErrCode;
					break;
				case (int)_enumError.ERROR_FILE_SIZE:
					u32Code = (UInt32)nErrCode;
					break;
				default:
					u32Code = (UInt32)nErrCode;
					break;
			}

			return u32Code;
		}
		#endregion

		#region Constructor
		/// <summary>
		/// 클래스 생성자 (의미 없음)
		/// </summary>
		public LyricsSearch()
		{
			Initialize();
		}
		#endregion
	}
}
