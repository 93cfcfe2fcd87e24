/*
 * Handles the CSV phonebook variant that is stored GZip-compressed and protected by a password.
 * Loading and saving go through the base class's zip-and-encrypt routines, while loadOriginalData
 * parses a plain CSV stream and MakeOriginalDataTempFile writes the current data as one. Failures
 * are also recorded in static flags on PhonebookLocalService.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Threading;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;


namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class PhonebookECSVFileLocalService : PhonebookCSVFileLocalService
    {
        /// <summary>
        /// These overrides supply the base class's version strings, key and zip type for this
        /// format.
        /// </summary>
        public override string _oldDBVersion
        {
            get { return "1.15"; }
        }

        public override string _currentDBVersion
        {
            get { return "2.0"; }
        }

        public override string _superKey
        {
            get { return "SUPER_KEY_PLACEHOLDER"; }
        }

        public override ZipType FileZipType
        {
            get { return ZipType.GZip; }
        }        
        
        public PhonebookECSVFileLocalService(string filePath, OnStateChanged stateChanged, string password)
            : base(filePath, stateChanged)
        {
            // The password is stored for the base class's zip-and-encrypt load and save.
            this.InputPassword = password;
        }

        public PhonebookECSVFileLocalService(string filePath, OnStateChanged stateChanged, string password, CSVEncodingConfig csvEncodingConfig)
            :base(filePath, stateChanged, csvEncodingConfig)
        {
            this.InputPassword = password;
        }

        public override ServiceState LoadFile()
        {
            string _errMsg = "";
            ServiceState res = LoadZipAndEncryptFile(ref _errMsg);

            if (res == ServiceState.Failed)
            {
                // A failed load is reported both by the return value and by the shared static
                // flag.
                PhonebookLocalService.IsPhonebookComputerErrorLoad = true;
            }
            return res;
        }

        public override ServiceState loadOriginalData(HeaderData headerData, Stream dataStream)
        {
            // Only the file name is kept: the stream is closed and CSVUtil reopens the file by
            // path, using the configured encoding and delimiter or else comma and
            // Encoding.Default.
            string path = (dataStream as FileStream).Name;
            dataStream.Close();

            CSVUtil csvUtil = new CSVUtil();
            csvUtil.SourceFilePath = path;

            csvUtil.Encoding = (_csvEncodingConfig != null) ? _csvEncodingConfig.Encoding : Encoding.Default;
            csvUtil.DelimiterType = (_csvEncodingConfig != null) ? _csvEncodingConfig.DelimiterType : DelimiterType.Comma;

            // Parsing data is computed on the first load and then reused, so later loads keep the
            // first column mapping.
            if (_csvparsingData == null)
            {
                this._csvparsingData = CSVUtil.GetCSVPasringData(csvUtil);
            }
            _data = csvUtil.doMapping(this._csvparsingData.MappingData, this._csvparsingData.CSVItemList);
            return ServiceState.Loaded;
        }
        
        public override void SaveFile()
        {
            SaveZipAndEncryptFile();
            
            // When the base save reports an error through its flag, the shared phonebook flag is
            // set as well.
            if (IsZipEncryptFileComputerErrorSave)
            {
                PhonebookLocalService.IsPhonebookComputerErrorSave = true;
            }
        }

        public override Stream MakeOriginalDataTempFile()
        {
            string tmpFick = String.Format("{0}\\{1}", this.PimsTempFileFolder, System.IO.Path.GetRandomFileName());

            try
            {
                SaveCSVFile(tmpFick);
            }
            catch (Exception e)
            {
                // A write failure is logged and passed on to the caller.
                this.Log( string.Format("CSV.Bak파일 생성하다 오류 발생 : {0}", e.ToString()));
                throw;
            }

            // The written file is returned as an open FileStream; the caller owns it and must
            // close it.
            Stream stmValidFile = new FileStream(tmpFick, System.IO.FileMode.Open);
            return stmValidFile;
        }
    }
}
