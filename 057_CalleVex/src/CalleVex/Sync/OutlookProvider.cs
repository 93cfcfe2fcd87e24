/*
 * Shared base for sync providers that work through Outlook automation. It holds protected handles
 * to the application, its namespace and the working, deleted-items and task folders, plus the sync
 * data type, an initialized flag and a security manager. None of these fields are assigned here,
 * so derived providers fill them before any helper reads them. GetOutlookMainVersion caches the
 * leading version segment in _sOutlookVersion, while getVersion reads it from outlook on every
 * call. Dispose is virtual and empty, so releasing the handles happens in an override.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Microsoft.Office.Interop.Outlook;
using AddinExpress.Outlook;

using CalleVex.Common.Data;

namespace CalleVex.Sync
{
    public abstract class OutlookProvider : GeneralProvider, IDisposable
    {
        protected Microsoft.Office.Interop.Outlook.Application outlook;        // 일반연동
        protected Microsoft.Office.Interop.Outlook.Application outlookSm;

        protected Microsoft.Office.Interop.Outlook.NameSpace oNS;
        protected Microsoft.Office.Interop.Outlook.MAPIFolder oFolder;
        protected Microsoft.Office.Interop.Outlook.MAPIFolder oDeletedFolder;
        protected Microsoft.Office.Interop.Outlook.MAPIFolder oTaskFolder;

        protected SyncDataType _syncDataType;
        protected bool initialized;
        protected SecurityManager _secManager;                                          // 보안연동
        protected string _sOutlookVersion = string.Empty;

        #region Constructor
        public OutlookProvider(Guid replicaId, string folderPath, string knowledgeFilePath, string metadataFilePath, string tickCountFilePath, Common.Interfaces.DeviceManagement.IDeviceConnection connection)
            : base(replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection)
        {

        }
        #endregion

        /// <summary>
        /// 파일패스에서 파일이름을 추출한다.
        /// </summary>
        protected string ExtractFileName(string filePath)
        {
            int seperatedIdx = 0;
            // LastIndexOf gives -1 when there is no backslash, so Substring(0) returns the whole
            // input; "C:\data\a.vcf" gives "a.vcf".
            seperatedIdx = filePath.LastIndexOf("\\");
            string fileName = filePath.Substring(seperatedIdx + 1);
            return fileName;
        }

        protected string NomalizeTelephoneNumber(string sTelNumber)
        {
            return SyncHelper.NormalizePhoneNumber(sTelNumber);
        }

        protected void GetOutlookMainVersion(string sVer)
        {
            // A null string, or one made only of dots, leaves _sOutlookVersion unchanged;
            // "16.0.0.1234" stores "16".
            if(sVer == null) return;
            string[] sSep = {"."};
            string[] resVer = sVer.Split(sSep, StringSplitOptions.RemoveEmptyEntries);
            if (resVer.Length > 0 && !String.IsNullOrEmpty(resVer[0]))
            {
                _sOutlookVersion = resVer[0];
            }
        }

        protected string GetAddInRegistryRoot()
        {
            return CalleVex.Common.Util.RegistryManager.Root + "\\OutlookAddIn";
        }
				
	    public string getOSVersion()
        {
            string osVersion = "";
            // IntPtr.Size reflects the running process, so a 32-bit process on a 64-bit system
            // reports "x86"; any other size gives an empty string.
            if (IntPtr.Size == 8)
            {
                osVersion = "x64";
            }
            else if (IntPtr.Size == 4)
            {
                osVersion = "x86";
            }
            return osVersion;
        }

        public string getVersion()
        {
            if (outlook == null) return "";
            if (outlook.Version == null) return "";
            // Only the first dot-separated segment is returned, e.g. "15.0.4569.1506" yields "15".
            string version = outlook.Version;
            string[] sep = { "." };
            string[] resVer = version.Split(sep, StringSplitOptions.RemoveEmptyEntries);

            if (!String.IsNullOrEmpty(resVer[0]))
                return resVer[0];
            return "";

        }
        #region IDisposable Members

        public virtual void Dispose()
        {
        }

        #endregion
    }
}
