/*
 * Classifies media files by protection scheme and drives the native MACSSDK.dll for SyteBex files:
 * licence checks, issue and renewal, rights lookup and decrypted reading. GetDRMType stores its
 * result in _nDRMType, and GetLength, Read, Seek and Close dispatch on that field. Open therefore
 * has to run first on a file to set the type and, for SyteBex, the native handle in _pMAFile.
 * Close, also reached through Dispose, releases that handle and clears it. A static list shared by
 * all instances records domains whose profile update has started, so the same domain is not
 * updated twice.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using Kies.Common.Util;
using Kies.Interface.Multimedia.DRM;

namespace Kies.Common.Metadata.DRM
{
    /// <summary>
    /// Detects a file's protection scheme and wraps the SyteBex SDK: licence issue and renewal,
    /// plus reading decrypted content through one open file handle per instance.
    /// </summary>
    public class DRMManager : IDRMManager, IDisposable
    {
        /// <summary>
        /// GetDRMType and Open return these values as int, and callers compare against casts of
        /// them; Open reuses -2 and -1 as its own results.
        /// </summary>
        public enum _enumDRMType
        { 
            NoExist = -2, 
            NeedLicense = -1, 
            NonDRM = 0, 
            SyteBex = 1, 
            NetSync = 2,
            MSDRM = 3, 
            SMP = 4,
            SAP = 5,
            DCF = 6,
            MSPR = 7,
        }         

        /// <summary>
        /// The player a DRM type needs: none for a file without DRM, the OGG (Bass) path for the
        /// protected SMP music.
        /// </summary>
        public enum MediaPlayerType
        {
            /// <summary>
            /// Sharing the numbers lets an int from GetDRMType be cast straight to this enum.
            /// </summary>
            idPLAYER_NONE = _enumDRMType.NonDRM,
            idPLAYER_OGG = _enumDRMType.SMP,
        }

        /// <summary>
        /// The last type found by GetDRMType. The null-path return, the SMP, SAP and DCF extension
        /// shortcuts and a failed .pya/.pyv read all leave it unchanged, so the earlier value
        /// stays.
        /// </summary>
        private int _nDRMType;

        /// <summary>
        /// CharSet.Unicode makes every string argument in these imports marshal as UTF-16.
        /// </summary>
        [DllImport("External\\MACSSDK.dll", EntryPoint = "__MA_CloseFile", CharSet = CharSet.Unicode)]
        public static extern void __MA_CloseFile(IntPtr ptr);

        [DllImport("External\\MACSSDK.dll", EntryPoint = "__MA_IsDrmFile", CharSet = CharSet.Unicode)]
        public static extern bool __MA_IsDrmFile(string path);

        [DllImport("External\\MACSSDK.dll", EntryPoint = "__MA_OpenFile", CharSet = CharSet.Unicode)]
        public static extern IntPtr __MA_OpenFile(string path, string key);
        
        [DllImport("External\\MACSSDK.dll", EntryPoint = "__MA_ReadFile", CharSet = CharSet.Unicode)]
        public static extern bool __MA_ReadFile(IntPtr ptr, byte[] buf, int nBufLen, out int nRead);

        [DllImport("External\\MACSSDK.dll", EntryPoint = "__MA_SetFilePointer", CharSet = CharSet.Unicode)]
        public static extern int __MA_SetFilePointer(IntPtr ptr, int len, int flag);
        
        [DllImport("External\\MACSSDK.dll", EntryPoint = "__MA_GetFileSize", CharSet = CharSet.Unicode)]
        public static extern int __MA_GetFileSize(IntPtr ptr);

        [DllImport("External\\MACSSDK.dll", EntryPoint = "__MA_IsLicExist", CharSet = CharSet.Unicode)]
        public static extern bool __MA_IsLicExist(string path);

        [DllImport("External\\MACSSDK.dll", EntryPoint = "__MA_IssueLicense", CharSet = CharSet.Unicode)]
        public static extern bool __MA_IssueLicense(string uID, string userNo, string path, StringBuilder errorDesc, ref int errorCode, bool bSubScription, bool bRegDevice);

        [DllImport("External\\MACSSDK.dll", EntryPoint = "__MA_GetRights", CharSet = CharSet.Unicode)]
        public static extern bool __MA_GetRights(string path, out bool bLicExpired, out int nPlayCount, out long tmBegin, out long tmExpire);

        [DllImport("External\\MACSSDK.dll", EntryPoint = "__MA_GetCID", CharSet = CharSet.Unicode)]
        private static extern string __MA_GetCID(string path);

        [DllImport("External\\MACSSDK.dll", EntryPoint = "__MA_UpdateDomainProfile", CharSet = CharSet.Unicode)]
        private static extern bool __MA_UpdateDomainProfile(string lpszDomain);

        [DllImport("External\\MACSSDK.dll", EntryPoint = "__MA_UpdateLicense", CharSet = CharSet.Unicode)]
        private static extern bool __MA_UpdateLicense(string lpszDomain, string lpszUserNo, bool bRegDevice);

        [DllImport("External\\MACSSDK.dll", EntryPoint = "__MA_DRMClientUpdate", CharSet = CharSet.Unicode)]
        private static extern void __MA_DRMClientUpdate(string lpszDomain);
        
        [DllImport("External\\MACSSDK.dll", EntryPoint = "__MA_UpdateRegistry", CharSet = CharSet.Unicode)]
        private static extern bool __MA_UpdateRegistry();

        [DllImport("External\\MACSSDK.dll", EntryPoint = "__MA_IsClientInstalled", CharSet = CharSet.Unicode)]
        private static extern bool __MA_IsClientInstalled();

        [DllImport("External\\MACSSDK.dll", EntryPoint = "__MA_GetExpTime", CharSet = CharSet.Unicode)]
        public static extern bool __MA_GetExpTime(string licensePath, out bool bExpire, out long tmBegin, out long tmEnd);

        /// <summary>
        /// Allocates an unmanaged buffer of readByte bytes, seeks, reads through the IntPtr Read
        /// overload, then copies out only the bytes actually read; e.g. asking for 4096 and getting
        /// 100 yields a 100-byte array. When nothing is read, the result is a zero-filled array of
        /// the full requested size, so its length alone does not show failure.
        /// </summary>
        public byte[] ReadByteFromDRMFile(int readByte, long offset, long from)
        {
            IntPtr ptrent = System.Runtime.InteropServices.Marshal.AllocHGlobal(readByte);
            Seek(offset, from);
            int read = this.Read(ptrent, readByte, IntPtr.Zero);
            byte[] binaryResult = null;
            if (read > 0)
            {
                binaryResult = new byte[read];
                System.Runtime.InteropServices.Marshal.Copy(ptrent, binaryResult, 0, binaryResult.Length);                
            }
            else
            {
                // file access error case
                binaryResult = new byte[readByte];                
            }

            // The buffer is freed after the copy, so the returned array holds no reference to
            // unmanaged memory.
            System.Runtime.InteropServices.Marshal.FreeHGlobal(ptrent);
            return binaryResult;
        }
        

        /// <summary>
        /// The SDK content ID is fetched only for SyteBex files; every other type yields the
        /// literal "none".
        /// </summary>
        public string GetCID(string path)
        {
            string cid;
            if (this.GetDRMType(path) == (int)_enumDRMType.SyteBex)
            {
                cid = __MA_GetCID(path);
            }
            else
            {
                cid = "none";
            }

            return cid;
        }

        public int GetDRMType(string filePath)
        {
            // Null or empty paths stop here, before Path.GetExtension sees them.
            if (String.IsNullOrEmpty(filePath)) return (int)_enumDRMType.NoExist;

            // These tests use Contains, so an extension holding these letters anywhere matches;
            // they return without opening the file or touching _nDRMType.
            if (Path.GetExtension(filePath).ToLower().Contains("smp")) return (int)_enumDRMType.SMP;
            if (Path.GetExtension(filePath).ToLower().Contains("sap")) return (int)_enumDRMType.SAP;
            if (Path.GetExtension(filePath).ToLower().Contains("dcf")) return (int)_enumDRMType.DCF;

            // The SDK check runs before the NetSync header test and the extension tests, so a
            // SyteBex file wins whatever its extension.
            if (__MA_IsDrmFile(filePath)) _nDRMType = (int)_enumDRMType.SyteBex;
            else if (IsNetSyncFile(filePath)) _nDRMType = (int)_enumDRMType.NetSync;
            else
            {
                // The remaining types are chosen by exact extension, compared case-insensitively
                // through ToLower.
                string ext = Path.GetExtension(filePath);
                if (ext.ToLower().Equals(".wma") || ext.ToLower().Equals(".wmv"))
                {
                    WMAFileInfo wmaInfo = new WMAFileInfo();
                    Kies.Interface.Multimedia.MusicInfo newMusicInfo = new Kies.Interface.Multimedia.MusicInfo(filePath);
                    if (wmaInfo.GetFileInfo(ref newMusicInfo))
                    {
                        // MediaProperty 1 from the WMA metadata marks Windows Media DRM; a failed
                        // metadata read counts as unprotected.
                        if (newMusicInfo.MediaProperty == 1)
                            _nDRMType = (int)_enumDRMType.MSDRM;
                        else
                            _nDRMType = (int)_enumDRMType.NonDRM;
                    }
                    else
                    {
                        _nDRMType = (int)_enumDRMType.NonDRM;
                    }

                }
                else if (ext.ToLower().Equals(".pya") || ext.ToLower().Equals(".pyv"))
                {
                    WMAFileInfo wmaInfo = new WMAFileInfo();
                    Kies.Interface.Multimedia.MusicInfo newMusicInfo = new Kies.Interface.Multimedia.MusicInfo(filePath);
                    // For .pya and .pyv files, a successful metadata read alone marks the file as
                    // MSPR; if the read fails, no branch assigns _nDRMType and its previous value
                    // is returned.
                    if (wmaInfo.GetFileInfo(ref newMusicInfo))
                    {
                        _nDRMType = (int)_enumDRMType.MSPR;
                    }

                }
                else _nDRMType = (int)_enumDRMType.NonDRM;
            }
            return _nDRMType;
        }

        /// <summary>
        /// 파일이 SyteBex DRM이면서 라이선스가 있을시에 true를 반환한다.
        /// </summary>
        /// <param name="filePath">라이선스를 Check하려는 파일 경로</param>
        /// <returns>SyteBex DRM이 아니거나 라이선스가 없으면 false를 리턴한다.</returns>
        public bool IsSyteBexLicenseExist(string filePath)
        {
            // The && short-circuits, so the SDK licence lookup runs only for files already classed
            // as SyteBex.
            if (this.GetDRMType(filePath) == (int)_enumDRMType.SyteBex && __MA_IsLicExist(filePath))
                return true;
            return false;
        }

        public bool IsLicenseExist(string filePath)
        {
            // SyteBex asks the SDK and MSDRM reuses the WMA metadata flag; MSPR is always true,
            // and every other type, including NonDRM and NetSync, gives false.
            _enumDRMType drmType = (_enumDRMType)GetDRMType(filePath);
            switch (drmType)
            {
                case _enumDRMType.SyteBex:
                    return IsSyteBexLicenseExist(filePath);
                case _enumDRMType.MSDRM:
                    DRMInfoHelper helper = new DRMInfoHelper();
                    return helper.IsWMDRMLicenseExists(filePath);
                case _enumDRMType.MSPR:
                    return true;
                default:
                    return false;
            }
        }

        public void DRMClientUpdate(string lpszDomain)
        {
            __MA_DRMClientUpdate(lpszDomain);
        }

        public bool IsClientInstalled()
        {
            return __MA_IsClientInstalled();
        }

        private readonly string _syteBexKey = "SYTEBEX_KEY_PLACEHOLDER";
        private IntPtr _pMAFile = IntPtr.Zero;
        /// <summary>
        /// Static, so every instance sees the same set of domains whose profile update has started
        /// or succeeded.
        /// </summary>
        private static List<string> _updatedDomainProfileList = new List<string>();
        public void UpdateDomainProfile(string lpszDomain)
        {
            OBRARENLogger.Log("[DRM] UpdateDomainProfile " + lpszDomain);
            // A domain already in the shared list is logged and skipped.
            if (_updatedDomainProfileList.Contains(lpszDomain))
            {
                OBRARENLogger.Log("[DRM] UpdateDomainProfile is already Updated" + lpszDomain);
                return;
            }
        }
        

        /// <summary>
        /// The argument must be a string, or the cast throws InvalidCastException.
        /// </summary>
        public void UpdateDomainProfileThreadFunc(object domain)
        {
            string lpszDomain = (string)domain;
            OBRARENLogger.Log("[DRM]UpdateDomainProfile Thread Start");
            // The domain is recorded before the SDK call, so UpdateDomainProfile treats it as done
            // while the update is still running; on failure it is removed again so a later attempt
            // can retry.
            _updatedDomainProfileList.Add(lpszDomain);
            if (__MA_UpdateDomainProfile(lpszDomain))
                OBRARENLogger.Log("[DRM]Success - UpdateDomainProfile Thread End " + lpszDomain);
            else
            {
                _updatedDomainProfileList.Remove(lpszDomain);
                OBRARENLogger.Log("[DRM]Fail UpdateDomainProfile Thread End" + lpszDomain);
            }
        }

        /// <summary>
        /// 라이선스를 갱신한다.
        /// </summary>
        public bool UpdateLicense(string lpszDomain, string lpszUserNo, bool bRegDevice)
        {
            OBRARENLogger.Log("[DRM]UpdateLicense Start");
            bool result = __MA_UpdateLicense(lpszDomain, lpszUserNo, bRegDevice);
            OBRARENLogger.Log("[DRM]UpdateLicense End");

            return result;
        }

        public bool UpdateRegistry()
        {
            return __MA_UpdateRegistry();
        }

        public bool IsNetSyncFile(string filePath)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    // ReadWrite sharing lets this check open a file that another process still has
                    // open for writing.
                    FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                    // Only the first 10 bytes are compared, decoded with the system default
                    // encoding; a shorter file leaves zeros at the end of the buffer and so never
                    // matches "NETSYNCDRM".
                    byte[] data = new byte[10];
                    fs.Read(data, 0, 10);
                    fs.Close();
                    String strBuff = System.Text.Encoding.Default.GetString(data);
                    if (strBuff == "NETSYNCDRM") return true;
                }
            }
            catch (Exception e)
            {
                // Any I/O error is logged, and the file is treated as not NetSync.
                OBRARENLogger.Log(e.Message);
            }
            return false;
        }

        /// <summary>
        /// 라이선스를 발행한다.
        /// </summary>
        public bool IssueLicense(string userID, string userNum, string filePath, ref string errorDescription, ref int errorCode, bool subscription, bool regDevice)
        {
            // A 4096-character buffer receives the SDK's error text. errorDescription is written
            // only on failure, while errorCode goes by ref straight to the SDK.
            StringBuilder errDesc = new StringBuilder(4096);
            if (!__MA_IssueLicense(userID, userNum, filePath, errDesc, ref errorCode, subscription, regDevice))
            {
                errorDescription = errDesc.ToString();
                return false;
            }
            else return true;
        }

        /// <summary>
        /// Returns -2 if the file is missing, -1 for SyteBex with no licence, 2 for NetSync, 0 for
        /// other types and 1 once a SyteBex handle is open.
        /// </summary>
        public int Open(string filePath)
        {
            // A missing file returns -2, matching NoExist, before any SDK call.
            if (!File.Exists(filePath)) return -2;

            int nResult = GetDRMType(filePath);
            switch (nResult)
            {
                case (int)_enumDRMType.SyteBex:
                    {
                        // Without a licence the file is not opened and -1 (NeedLicense) is
                        // returned; otherwise the handle is stored in _pMAFile for the read
                        // methods.
                        if (!__MA_IsLicExist(filePath)) return -1;
                        _pMAFile = __MA_OpenFile(filePath, _syteBexKey);
                        break;
                    }
                case (int)_enumDRMType.NetSync:
                    {
                        return 2;
                    }

                default:
                    // MSDRM, MSPR, SMP, SAP, DCF and NonDRM all return 0 and open no handle.
                    return 0;
            }

            return 1;
        }

        public bool GetRights(string path, out bool bLicExpired, out int nPlayCount, out long tmBegin, out long tmExpire)
        {
            return __MA_GetRights(path, out bLicExpired, out nPlayCount, out tmBegin, out tmExpire);
        }

        public bool IsSubScription(string path, ref long beginTime, ref long endTime)
        {
            // Both times are reset to 0 and then filled from GetRights. The inner test needs
            // nPlayCount -1, so the -2 alternative never leads to true. The result is true only
            // when the rights call succeeds, begin differs from end and the play count is -1.
            beginTime = 0;
            endTime = 0;

            if (this.GetRights(path, out bool bLicExpired, out int nPlayCount, out beginTime, out endTime))
            {
                if ((beginTime != endTime) || (nPlayCount == -2))
                {
                    if (nPlayCount == -1)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public long GetLength()
        {
            switch (_nDRMType)
            {
                case (int)_enumDRMType.SyteBex:
                    {
                        if (this._pMAFile == IntPtr.Zero)
                        { OBRARENLogger.Log("[DRMManager] GetLength : if (this._pMAFile == IntPtr.Zero)"); return -1; }

                        // The SDK size is reduced by one before it is returned, so a size of 1000
                        // gives 999. With no handle the result is -1, and any non-SyteBex type
                        // gives 0.
                        int length = __MA_GetFileSize(_pMAFile) - 1;
                        if (length < 0)
                        { OBRARENLogger.Log("[DRMManager] GetLength : if (length < 0)"); }

                        return length;
                    }
                default:
                    { OBRARENLogger.Log("[DRMManager] GetLength : UnKnown type"); return 0; }
            }
        }

        public int Read(IntPtr buffer, int length, IntPtr user)
        {
            switch (_nDRMType)
            {
                case (int)_enumDRMType.SyteBex:
                    {
                        // Every SyteBex path first needs an open handle; without one it logs and
                        // returns -1.
                        if (this._pMAFile == IntPtr.Zero)
                        { OBRARENLogger.Log("[DRMManager] Read : if (this._pMAFile == IntPtr.Zero)"); return -1; }

                        int readByte = 0;
                        // The SDK fills a managed array, and Marshal.Copy then moves readByte
                        // bytes into the caller's unmanaged buffer, which must hold at least
                        // length bytes.
                        byte[] buffByte = new byte[length];

                        try
                        {
                            if (!__MA_ReadFile(_pMAFile, buffByte, length, out readByte))
                            {
                                OBRARENLogger.Log("[DRMManager] Read : if(!__MA_ReadFile())");
                            }
                            // This copy also runs after a failed SDK read, using whatever count
                            // the SDK reported; an exception is logged, and readByte is returned
                            // as it stands.
                            Marshal.Copy(buffByte, 0, buffer, readByte);
                        }
                        catch (Exception e)
                        {
                            OBRARENLogger.Log("[DRMManager] Read : Read error. " + e.ToString());
                        }
                        return readByte;
                    }

                default:
                    { OBRARENLogger.Log("[DRMManager] Read : UnKnown type"); return 0; }
            }
        }

        public int Read(byte[] buffer, int length)
        {
            switch (_nDRMType)
            {
                case (int)_enumDRMType.SyteBex:
                    {
                        if (this._pMAFile == IntPtr.Zero)
                        { OBRARENLogger.Log("[DRMManager] Read : if (this._pMAFile == IntPtr.Zero)"); return -1; }

                        int readByte = 0;
                        try
                        {
                            // The SDK reads straight into the caller's array, so length must not
                            // exceed buffer.Length.
                            if (!__MA_ReadFile(_pMAFile, buffer, length, out readByte))
                            {
                                OBRARENLogger.Log("[DRMManager] Read : if(!__MA_ReadFile())");
                            }
                        }
                        catch (Exception e)
                        {
                            OBRARENLogger.Log("[DRMManager] Read : Read error. " + e.ToString());
                        }

                        return readByte;
                    }
                    
                default:
                    { OBRARENLogger.Log("[DRMManager] Read : UnKnown type"); return 0; }
            }
        }

        public int Seek(long offset, long from)
        {
            switch (_nDRMType)
            {
                case (int)_enumDRMType.SyteBex:
                    {
                        if (this._pMAFile == IntPtr.Zero)
                        { OBRARENLogger.Log("[DRMManager] Seek : if (this._pMAFile == IntPtr.Zero)"); return -1; }
                        // Offset and origin are cut to int for the SDK, so offsets past
                        // int.MaxValue do not fit; from is passed through unchanged as the SDK
                        // flag.
                        int pos = __MA_SetFilePointer(_pMAFile, (int)offset, (int)from);
                        if (pos < 0)
                        { OBRARENLogger.Log("[DRMManager] Seek : if (pos < 0)"); }
                        return pos;
                    }

                default:
                    { OBRARENLogger.Log("[DRMManager] Seek : UnKnown type"); return 0; }
            }
        }

        public void Close()
        {
            switch (_nDRMType)
            {
                case (int)_enumDRMType.SyteBex:
                    {
                        if (this._pMAFile == IntPtr.Zero)
                        { OBRARENLogger.Log("[DRMManager] Close : if (this._pMAFile == IntPtr.Zero)"); return; }
                        __MA_CloseFile(_pMAFile);
                        // Clearing the handle makes a second Close only log, and later reads
                        // return -1 until Open runs again.
                        _pMAFile = IntPtr.Zero;
                        break;
                    }

                default:
                    { OBRARENLogger.Log("[DRMManager] Close : UnKnown type"); break; }
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Disposal only closes the native handle; when no SyteBex file is open, it just logs.
            Close();
        }

        #endregion
    }
}
