/*
 * Encrypts a file for network sync through the native file-service pool, binding it to a device
 * record and password. Do reads the device info, password, community-use flag and target path. It
 * writes the result into a NetSyncTemp subfolder of the temp convert folder and, on success, adds
 * it as an eNetSyncFile output. A nonzero result titles and cancels the job instead. The input
 * file is deleted either way, and the last filter passes the output path to TransferFile.
 */
using System;
using System.Text;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using System.Windows;
using System.IO;
using Kies.Common.DeviceServiceLib.Util;
using System.Runtime.InteropServices;

namespace Kies.Common.DeviceServiceLib.FileService
{
    public class NetSyncEncodingFilter : FileFilter
    {
        public string beginTime;
        public string expireTime;

        public NetSyncEncodingFilter()
            : base()
        {
        }

        /// <summary>
        /// Copies a marshalable struct's raw bytes out through unmanaged memory: it sizes with
        /// Marshal.SizeOf, writes into an HGlobal buffer, copies to a managed array and frees. Any
        /// exception yields null.
        /// </summary>
        public byte[] StructSerialize(object data)
        {
            byte[] tempBuffer = null;
            try
            {
                int size = Marshal.SizeOf(data);
                IntPtr buffer = Marshal.AllocHGlobal(size);
                Marshal.StructureToPtr(data, buffer, false);
                tempBuffer = new byte[size];
                Marshal.Copy(buffer, tempBuffer, 0, size);
                Marshal.FreeHGlobal(buffer);
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }

            return tempBuffer;
        }



        public override void Do()
        {
            base.Do();

            DeviceInfo device = (DeviceInfo)_inParams[0].param;
            string passwd = _inParams[1].param as string;
            // Unboxing cast, so param 2 must be a boxed bool; param 0 must likewise be a
            // DeviceInfo.
            bool isCommunityUse = (bool)_inParams[2].param;
            string targetPath = _inParams[3].param as string;

            string fileName = Path.GetFileName(targetPath);
            string mountedPath = TempFolderPath + "NetSyncTemp";
            if (!Directory.Exists(mountedPath))
                Directory.CreateDirectory(mountedPath);

            mountedPath = mountedPath + "\\" + fileName;

            int pathLen = Encoding.Default.GetByteCount(mountedPath);
            if (pathLen > 256)
                mountedPath = GetValidPathForEncrypt(mountedPath, 256);

            // The device record goes as its marshaled bytes and the community flag as 1 or 0; the
            // empty third path and the 3 are passed as they stand.
            int ret = CoreWrapper.DevFileServiceWrapper._devFileServicePool.EncryptionNetSyncFile(
                targetPath,
                mountedPath,
                "",
                beginTime,
                expireTime,
                3,
                StructSerialize(device),
                passwd,
                isCommunityUse ? 1 : 0);

            if (ret == 0)
                _outParams.Add(new FilterParam(ParamType.eNetSyncFile, mountedPath));
            else
            {
                _FileJob.JobTitle = "NetSync Converting Error";
                _FileJob.Cancel();
            }
            
            // Runs after success and failure alike, so the input never outlives this filter.
            File.Delete(targetPath);

            if (IsLastFilter)
                TransferFile(_FileJob, mountedPath);            
        }

        protected override void InParamCheck()
        {
            base.InParamCheck();

            if (_inParams.Count != 4)
                throw new ArgumentException("parameter count is invalid");

            if (_inParams[0].paramType != ParamType.eMp3File)
                throw new ArgumentException("parameter type is invalid");
        }
    }
}
