/*
 * Encrypts an MP3 into a .smp or .sap file, chosen by IsSMPDecoding, through the same
 * EncryptionMP3 call used for .dcf output. A device whose phone info has an element named with
 * NOTSUPPORTDRM skips encryption, and the source is only transferred when this filter is last.
 * Otherwise the output goes to the temp convert folder and becomes an eMp3File output on success.
 * On failure the job is titled and cancelled.
 */
using System;
using System.Linq;
using System.Text;
using Kies.Interface.Device;
using System.IO;
using System.Windows;
using Kies.Common.DeviceServiceLib.Util;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

namespace Kies.Common.DeviceServiceLib.FileService
{
    public class SMPSAPEncodingFilter : FileFilter
    {
        public string beginTime;
        public string expireTime;

        /// <summary>
        /// True gives a .smp name and mode 0; false gives .sap and mode 1.
        /// </summary>
        public bool IsSMPDecoding = true;
        public SMPSAPEncodingFilter()
            : base()
        {
        }

        public override void Do()
        {
            base.Do();

            IDeviceConnectionInfo connectionInfo = _inParams[0].param as IDeviceConnectionInfo;
            string targetPath = _inParams[1].param as string;
            string sourcePath = _inParams[2].param as string;

            if (connectionInfo == null || string.IsNullOrEmpty(targetPath))
                throw new ArgumentException("connectioninfo is null");

            string fileName = Path.GetFileNameWithoutExtension(sourcePath);
            // Case-insensitive substring match on element names; the device parent must be the
            // device-management IDevice or this cast throws.
            PhoneInfoElement curPhoneFeture = ((Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDevice)connectionInfo.Parent).PhoneInfoHelper.PhoneInfoElements.Find(x => x.ElementName.ToUpperInvariant().Contains("NOTSUPPORTDRM"));
            if (curPhoneFeture != null)
            {
                // On this path no output param is added.
                if (IsLastFilter)
                    TransferFile(_FileJob, sourcePath);
                return;
            }
            if (IsSMPDecoding)
                fileName = fileName + ".smp";
            else
                fileName = fileName + ".sap";

            string mountedPath = TempFolderPath + fileName;

            int pathLen = Encoding.Default.GetByteCount(mountedPath);
            if (pathLen > 256)
                mountedPath = GetValidPathForEncrypt(mountedPath, 256);

            int ret = CoreWrapper.DevFileServiceWrapper._devFileServicePool.EncryptionMP3(sourcePath, mountedPath, targetPath, beginTime, expireTime, IsSMPDecoding ? 0 : 1);
            if (ret == 0)
            {
                _outParams.Add(new FilterParam(ParamType.eMp3File, mountedPath));
            }
            else{
                _FileJob.JobTitle = string.Format("{0} Converting Error", IsSMPDecoding ? "SMP" : "SAP");
                _FileJob.Cancel();
            }
                
            // Runs after success or failure, so the source goes whenever its last param is tagged
            // eSyteBexFile.
            if (_inParams[_inParams.Count - 1].paramType == ParamType.eSyteBexFile)
                File.Delete(sourcePath);

            if (IsLastFilter)
                TransferFile(_FileJob, mountedPath);            
        }

        protected override void InParamCheck()
        {
            base.InParamCheck();

            if (_inParams.Count != 3)
                throw new ArgumentException("parameter count is invalid");

            if (_inParams[0].paramType != ParamType.eMp3File)
                throw new ArgumentException("parameter type is invalid");
        }
    }
}
