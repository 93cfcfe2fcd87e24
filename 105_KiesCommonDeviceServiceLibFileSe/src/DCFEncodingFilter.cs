/*
 * Encrypts an MP3 into a .dcf file in the temporary convert folder through the native file-service
 * pool, using the validity window in beginTime and expireTime. Do expects three inputs: connection
 * info, target path and source path. It shortens the output path past 256 bytes and, on success,
 * adds that path as an eMp3File output. A native error titles and cancels the job instead, and the
 * last filter in the chain hands the path to TransferFile.
 */
using System;
using System.Text;
using System.IO;
using Kies.Interface.Device;
using System.Windows;
using System.Windows.Threading;
using System.Net.NetworkInformation;
using Kies.Common.DeviceServiceLib.Util;

namespace Kies.Common.DeviceServiceLib.FileService
{
    public class DCFEncodingFilter : FileFilter
    {
        /// <summary>
        /// Validity window passed unchanged to EncryptionMP3; set both before Do runs.
        /// </summary>
        public string beginTime;
        public string expireTime;
        
        public DCFEncodingFilter()           
            : base()
        {
        }

        public override void Do()
        {
            // Bad input does not throw here: the job is cancelled, TransferFile gets a null path,
            // and an unauthorized-use message is queued on the current dispatcher.
            if (_inParams.Count != 3 || _inParams[0].paramType != ParamType.eMp3File)
            {
                _FileJob.Cancel();
                TransferFile(_FileJob, null);
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    MessageBox.Show(Kies.Locale.Resources.Res.MSG_Unauthorization);
                }));
                
                return;
            }
            
            IDeviceConnectionInfo connectionInfo = _inParams[0].param as IDeviceConnectionInfo;
            string targetPath = _inParams[1].param as string;
            string sourcePath = _inParams[2].param as string;

            if (connectionInfo == null || string.IsNullOrEmpty(targetPath))
                throw new ArgumentException("connectioninfo is null");

            // The output name comes from the source name, e.g. a.mp3 becomes a.dcf in
            // TempFolderPath.
            string fileName = Path.GetFileNameWithoutExtension(sourcePath);
            fileName = fileName + ".dcf";            
            string mountedPath = TempFolderPath + fileName;

            int pathLen = Encoding.Default.GetByteCount(mountedPath);
            if (pathLen > 256)
                mountedPath = GetValidPathForEncrypt(mountedPath, 256);

            int ret = CoreWrapper.DevFileServiceWrapper._devFileServicePool.EncryptionMP3(sourcePath, mountedPath, targetPath, beginTime, expireTime , 2);

            if (ret == 0)
                _outParams.Add(new FilterParam(ParamType.eMp3File, mountedPath));
            else
            {
                // Any nonzero return cancels the job; 401028 only selects a different job title.
                if (ret == 401028)
                {
                    _FileJob.JobTitle = "dosirakError";
                }
                else
                {
                    _FileJob.JobTitle = "DCF Converting error";
                }
                _FileJob.Cancel();
            }

            // Runs after both success and failure of the encryption call.
            if (_inParams[_inParams.Count - 1].paramType == ParamType.eSyteBexFile)
                File.Delete(sourcePath);

          

            if (IsLastFilter)
                TransferFile(_FileJob, mountedPath);            
        }
        
        protected override void InParamCheck()
        {
            base.InParamCheck();
        }
    }
}
