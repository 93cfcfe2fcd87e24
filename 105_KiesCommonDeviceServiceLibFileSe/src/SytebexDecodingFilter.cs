/*
 * Decodes a DRM-protected file into a plain copy in the temp convert folder. Do opens the single
 * eSyteBexFile input with DRMManager and reads its whole reported length into memory. It writes
 * the bytes read under the same file name and adds that path as an eDRMDecodingFile output.
 */
using System;
using System.IO;
using Kies.Common.Metadata.DRM;

namespace Kies.Common.DeviceServiceLib.FileService
{
    public class SytebexDecodingFilter : FileFilter
    {
        
        public SytebexDecodingFilter()
            : base()
        {
        }

        public override void Do()
        {
            base.Do();
            string sytebexFilePath = (string)_inParams[0].param;
             
            string decodingFilePath = TempFolderPath + Path.GetFileName(sytebexFilePath);

            DRMManager manager = new DRMManager();
            manager.Open(sytebexFilePath);
            long length = manager.GetLength();

            // The whole content is held in one array, and only readedLength bytes of it are
            // written.
            byte[] fileData = new byte[length];
            int readedLength = manager.Read(fileData, (int)length);
            manager.Close();

            FileStream fs;
            try
            {
                fs = new FileStream(decodingFilePath, FileMode.Create);
                fs.Write(fileData, 0, readedLength);
                fs.Close();
            }
            catch (Exception)
            {
                // A write failure adds no output; as last filter it calls TransferFile with a null
                // path.
                if (IsLastFilter)
                    TransferFile(_FileJob, null);
                return;
            }
            
            _outParams.Add(new FilterParam(ParamType.eDRMDecodingFile, decodingFilePath));

            if (IsLastFilter)
                TransferFile(_FileJob, decodingFilePath);                
        }

        protected override void InParamCheck()
        {
            base.InParamCheck();

            if (_inParams.Count != 1)
                throw new ArgumentException("parameter count is invalid");

            if(_inParams[0].paramType != ParamType.eSyteBexFile )
                throw new ArgumentException("parameter type is invalid");
        }
    }
}
