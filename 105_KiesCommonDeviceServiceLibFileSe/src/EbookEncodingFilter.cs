// The filter step that turns a text file into the EPUB book that a device's e-book folder takes
// (FilterMgr.MakeEbookFilter names the target "<name>.epub"), on the program's own converter
// (Kies.Common.Metadata.EPubConverter). The book is copied under the
// temp folder with the target name and handed on.
using System;
using System.IO;
using Kies.Common.Metadata;

namespace Kies.Common.DeviceServiceLib.FileService
{
    public class EbookEncodingFilter : FileFilter
    {
        public EbookEncodingFilter()
            : base()
        {
        }

        public override void Do()
        {
            base.Do();

            string sourcePath = (string)_inParams[0].param;
            string targetPath = TempFolderPath + (string)_inParams[1].param;

            try
            {
                string bookPath = new EPubConverter().Convert(sourcePath);
                if (!Directory.Exists(TempFolderPath))
                    Directory.CreateDirectory(TempFolderPath);
                File.Copy(bookPath, targetPath, true);
            }
            catch (Exception)
            {
                // As in the other filters, a failed step still reports to the job, with a null path,
                // so the transfer step is not left waiting.
                if (IsLastFilter)
                    TransferFile(_FileJob, null);
                return;
            }

            _outParams.Add(new FilterParam(ParamType.eEbookFile, targetPath));

            if (IsLastFilter)
                TransferFile(_FileJob, targetPath);
        }

        protected override void InParamCheck()
        {
            base.InParamCheck();

            if (_inParams.Count != 2)
                throw new ArgumentException("parameter count is invalid");

            if (_inParams[0].paramType != ParamType.eEbookFile)
                throw new ArgumentException("parameter type is invalid");
        }
    }
}
