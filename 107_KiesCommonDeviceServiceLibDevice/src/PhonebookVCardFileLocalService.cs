/*
 * Loads contacts from one vCard file, or from several paths joined with '|', and saves the current
 * contacts as vCard through VCardUtil. Loaded contacts are appended to the existing data list, and
 * a save moves _filePath to the file that VCardUtil returns.
 */
using System;
using System.IO;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
using Kies.Locale;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class PhonebookVCardFileLocalService : PhonebookLocalService
    {
        /// <summary>
        /// Set only when the given path contains '|'; otherwise it is null and the single _filePath
        /// is used.
        /// </summary>
        protected string[] _filePaths;

        public PhonebookVCardFileLocalService(string filePath, OnStateChanged stateChanged, string password)
            : base(filePath, stateChanged, password)
        {
            if (filePath.Contains("|"))
            {
                _filePaths = filePath.Split('|');
                // The first of the joined paths becomes _filePath, which single-path code such as
                // SaveFile then uses.
                _filePath = filePath = _filePaths[0];
            }
        }

        public override string FilePassword
        {
            get
            {
                return "";
            }
        }

        public override string FileName
        {
            get
            {
                string fileNames = null;

                // Several paths give a comma-joined list of file names: a\x.vcf|b\y.vcf gives
                // x.vcf,y.vcf.
                if (_filePaths != null)
                {
                    foreach (string path in _filePaths)
                    {
                        if (fileNames != null)
                        {
                            fileNames += "," + Path.GetFileName(path);
                        }
                        else
                        {
                            fileNames += Path.GetFileName(path);
                        }
                    }

                    return fileNames;
                }

                return base.FileName;
            }
        }

        public override ServiceState LoadFile()
        {
            return this.LoadVCardFile();
        }

        private ServiceState LoadVCardFile()
        {
            VCardUtil vCardUtil = new VCardUtil();

            try
            {
                if (_data == null)
                {
                    this._data = new PhoneBookData();
                }

                // Several files are read without the group list, while a single file is read with
                // it. Either way, items are added to the existing list, so loading twice keeps
                // both sets.
                if (_filePaths != null)
                {
                    vCardUtil.Reads(_filePaths).ForEach((item) =>
                        {
                            this._data.dataList.Add(item);
                        });
                }
                else
                {
                    vCardUtil.Read(this._filePath, _data.groupList).ForEach((item) =>
                        {
                            this._data.dataList.Add(item);
                        });
                }

                return ServiceState.Loaded;
            }
            catch (Exception e)
            {
                // Errors are logged and then thrown on to the caller.
                Log("VCARD Load Exception " + e.ToString());
                throw e;
            }

        }
        public override void SaveFile()
        {
            string filePath = Path.GetDirectoryName(_filePath);
            // File.GetAttributes throws when the directory of _filePath no longer exists; if that
            // path is not a directory, its parent is used.
            FileAttributes attr = File.GetAttributes(filePath);

            if ((attr & FileAttributes.Directory) != FileAttributes.Directory)
            {
                filePath = Path.GetDirectoryName(filePath);
            }

            VCardUtil vCardUtil = new VCardUtil();
            string newFilePath = vCardUtil.Save(filePath, _data.dataList);
            // Later saves start from the directory of the file just written.
            _filePath = newFilePath;
        }
    }
}
