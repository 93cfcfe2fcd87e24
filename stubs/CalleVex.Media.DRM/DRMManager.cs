// Stand-in for the DRM client (the native DRM SDK and its licence server), which cannot be had
// here. No file is protected: an existing file is plain (NonDRM), a missing one NoExist. Open
// never takes a file, so callers read it as an ordinary file. There is no licence, subscription
// or installed client, and every licence or domain update fails.
using System;
using System.IO;

namespace CalleVex.Media.DRM
{
    /// <summary>
    /// GetDRMType's answer as the device browser reads it: None for a plain file.
    /// </summary>
    public enum DRMType
    {
        None = 0
    }

    public class DRMManager
    {
        public enum _enumDRMType
        {
            NoExist = -2,
            NonDRM = 0,
            SyteBex = 1,
            NetSync = 2,
        }

        public enum DRMType
        {
            OmaDrm = 10,
            OMA_FWDLOCK = 11,
            OmaSubscrType = 12,
        }

        public static bool __MA_IsDrmFile(string path)
        {
            return false;
        }

        public static bool __MA_IsLicExist(string path)
        {
            return false;
        }

        public static bool __MA_GetExpTime(string licensePath, out bool bExpire, out long tmBegin, out long tmEnd)
        {
            bExpire = true;
            tmBegin = 0;
            tmEnd = 0;
            return false;
        }

        public int GetDRMType(string filePath)
        {
            if (String.IsNullOrEmpty(filePath) || !File.Exists(filePath)) return (int)_enumDRMType.NoExist;
            return (int)_enumDRMType.NonDRM;
        }

        /// <summary>
        /// -2 for a missing file, 0 for a file that is not protected (the caller opens it itself).
        /// </summary>
        public int Open(string filePath)
        {
            if (!File.Exists(filePath)) return -2;
            return 0;
        }

        public long GetLength()
        {
            return 0;
        }

        public int Read(byte[] buffer, int length)
        {
            return 0;
        }

        public int Read(IntPtr buffer, int length, IntPtr user)
        {
            return 0;
        }

        public int Seek(long offset, long from)
        {
            return 0;
        }

        public void Close()
        {
        }

        public bool IsLicenseExist(string filePath)
        {
            return false;
        }

        public bool IsSubScription(string path, ref long beginTime, ref long endTime)
        {
            beginTime = 0;
            endTime = 0;
            return false;
        }

        public bool IsClientInstalled()
        {
            return false;
        }

        public void DRMClientUpdate(string lpszDomain)
        {
        }

        public void UpdateDomainProfile(string lpszDomain)
        {
        }

        public bool UpdateLicense(string lpszDomain, string lpszUserNo, bool bRegDevice)
        {
            return false;
        }

        /// <summary>
        /// Issuing a licence for a bought file goes to the licence server: it is refused, with
        /// error code -1.
        /// </summary>
        public bool IssueLicense(string userId, string userNo, string path, string errorDesc, ref int errorCode, bool isSubscription, bool isRegDevice)
        {
            errorCode = -1;
            return false;
        }
    }

    public enum EDrmType
    {
        DRM_TYPE_FORWARD_LOCK = 20,
        DRM_TYPE_SECURE = 21,
    }

    public enum EDrmProperty
    {
        DRM_PROPERTY_PROTECT = 1,
    }
}
