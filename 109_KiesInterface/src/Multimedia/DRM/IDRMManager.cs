using System;

namespace Kies.Interface.Multimedia.DRM
{
	/// <summary>
	/// Values are shared with a native SDK: NoExist is -2 and each later member counts up by one,
	/// so the order must not change.
	/// </summary>
	public enum eDRMType : int
	{
		// ALWAYS NEED TO GIVE NUMBER (SEE ordinal) BECAUSE SDK DLL ALSO USING
		// DO NOT FIX ORDINAL OR COMPARE TO STRING DOCUMENT

		NoExist = -2,
		NeedLicense,			// COULD NOT FIND LICENSE FILE (FAIL -1)
		NonDRM,					// NON SECURE (OR DRM ERROR : NOT ENOUGH MEM)
		SyteBex,				// SYTEBEX DRM
		NetSync,				// NetSync
		MSDRM,					// MS DRM
		SMP,					// QUAVILOR MUSIC PROTCT
		SAP,					// SECURE AUDIO PATH
		DCF,					// DCF 1.0 (OMA)
		// Name that the device music plug-in (059) uses for a file without DRM.
		UN_NONE = NonDRM,
	};

	//
	// Summary:
	//     Provide interface to manager DRM.  
	//  When user import DRM-ed file from device or PC...
	//  - Find out DRM type of input file
	//  - Issue license if needed
	//
	public interface IDRMManagement
	{
		IDRMManager GetDRMManager();
	}

	public interface IDRMManager : IDisposable
	{
		/// <summary>
		/// Returns an int status, not a handle; Read, Seek and GetLength act on the file opened
		/// here until Close.
		/// </summary>
		int Open(string filePath);

		/// <summary>
		/// Length is a byte count; the return value is an int from the implementation.
		/// </summary>
		int Read(byte[] buffer, int length);

		int Read(IntPtr buffer, int length, IntPtr user);

		/// <summary>
		/// offset and from are both long, as passed to the native layer.
		/// </summary>
		int Seek(long offset, long from);

		long GetLength();

		void Close();

		void DRMClientUpdate(string lpszDomain);

		void UpdateDomainProfile(string lpszDomain);

		/// <summary>
		/// Takes Object so it can be passed as a ParameterizedThreadStart body; domain is the same
		/// value UpdateDomainProfile receives.
		/// </summary>
		void UpdateDomainProfileThreadFunc(Object domain);

		bool UpdateLicense(string lpszDomain, string lpszUserNo, bool bRegDevice);

		//
		// Summary:
		//     Install DRM agent
		bool UpdateRegistry();

		//
		// Summary:
		//     Get DRM type of file.
		//
		// Parameters:
		//   filePath:
		//     - C:\temp\aTest.mp3 (or any other windows file path)
		//
		// Returns:
		//     eDRMType.NoExist = -2,
		//	   eDRMType.NeedLicense = -1,			
		//	   eDRMType.NonDRM = 0,					
		//	   eDRMType.SyteBex = 1,					
		//	   eDRMType.NetSync = 2,					
		//	   eDRMType.MSDRM = 3,						
		//	   eDRMType.SMP = 4,						
		//	   eDRMType.SAP = 5,						
		//	   eDRMType.DCF = 6,
		int GetDRMType(string filePath);

		//
		// Summary:
		//     Check license of Sytebex file exist or not
		//     - Support MSDRM(Windows Media DRM) and SyteBex(Quavilor Sytebex DRM)
		//
		// Parameters:
		//   filePath:
		//     - C:\temp\aTest.wma
		bool IsLicenseExist(string filePath);

		//
		// Summary:
		//     Check MSDRM or SyteBex license exist or not
		//
		// Parameters:
		//   filePath:
		bool IsSyteBexLicenseExist(string filePath);

		//
		// Summary:
		//     Check NetSync license exist or not
		//
		// Parameters:
		//   filePath:
		//     - C:\temp\aTest.mp3
		bool IsNetSyncFile(string filePath);

		//
		// Summary:
		//     Get Content ID from DRM-ed file
		//
		// Parameters:
		//   path:
		//     - C:\temp\aTest.mp3
		//     - C:\temp\aTest.wma
		string GetCID(string path);

		//
		// Summary:
		//     *** DO NOT USE YET ***
		//
		// Parameters:
		//   path:
		//     - C:\temp\aTest.mp3
		//     - C:\temp\aTest.wma
		//   bLicExpired:
		//     - EXPIRED - TRUE
		//   nPlayCount:
		//     - INVALID - spec.MAX_PLAY_COUNT
		//   tmBegin:
		//     - INVALID - DateTime(1980, 1, 1)
		//   tmExpire:
		//     - INVALID - MAX_DATE
		bool GetRights(string path, out bool bLicExpired, out int nPlayCount, out long tmBegin, out long tmExpire);
		bool IsClientInstalled();
		bool IsSubScription(string path, ref long beginTime, ref long endTime);
		/// <summary>
		/// errorDescription and errorCode are filled by ref when issuing fails.
		/// </summary>
		bool IssueLicense(string userID, string userNum, string filePath, ref string errorDescription, ref int errorCode, bool subscription, bool regDevice);
		/// <summary>
		/// Reads readByte bytes after seeking to offset relative to from.
		/// </summary>
		byte[] ReadByteFromDRMFile(int readByte, long offset, long from);
	}
}
