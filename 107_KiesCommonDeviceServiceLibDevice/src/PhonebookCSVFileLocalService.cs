/*
 * Loads phonebook data from CSV rows that were already parsed and mapped, and saves the current
 * phonebook data as a CSV file. Loading needs the parsing data passed to the constructor. Saving
 * uses the encoding configuration, or comma and Encoding.Default when none was given, and needs a
 * PhonebookProfile, which it builds on the first save from a temporary profile file written by the
 * data itself. The profile's IsGroupSupported value is passed to the export.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
using Kies.Locale;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class PhonebookCSVFileLocalService : PhonebookLocalService
    {
        /// <summary>
        /// Set only by the parsing-data constructor; without it LoadFile reports Failed.
        /// </summary>
        protected CSVPasringData _csvparsingData;
        /// <summary>
        /// Set by the encoding constructor, or filled with defaults on the first save and kept for
        /// later saves.
        /// </summary>
        protected CSVEncodingConfig _csvEncodingConfig;

        public PhonebookCSVFileLocalService(string filePath, OnStateChanged stateChanged)
            : base(filePath, stateChanged, "")
        {
        }

        public PhonebookCSVFileLocalService(string filePath, OnStateChanged stateChanged, CSVPasringData parsData)
            : base(filePath, stateChanged, parsData)
        {
            this._csvparsingData = parsData;
        }

        public PhonebookCSVFileLocalService(string filePath, OnStateChanged stateChanged, CSVEncodingConfig csvEncodingConfig)
            : base(filePath, stateChanged, csvEncodingConfig)
        {
            this._csvEncodingConfig = csvEncodingConfig;
        }

        public override ServiceState LoadFile()
        {
            return this.LoadCSVFile();
        }

        private ServiceState LoadCSVFile()
        {
            if (this._csvparsingData != null)
            {
                CSVUtil csvutil = new CSVUtil();
                // The mapping turns the parsed CSV rows into phonebook data and replaces any data
                // loaded before.
                this._data = csvutil.doMapping(this._csvparsingData.MappingData, this._csvparsingData.CSVItemList);
                return ServiceState.Loaded;
            }
            return ServiceState.Failed;
        }

        public override string FilePassword
        {
            get
            {
                // CSV files carry no password.
                return "";
            }
        }

        public override void SaveFile()
        {
            this.SaveCSVFile(this._filePath);
        }

        protected void SaveCSVFile(string filePath)
        {
            try
            {
                CSVUtil csvutil = new CSVUtil();
                if (this._csvEncodingConfig == null)
                {
                    // The defaults are stored in the field, so later saves and derived classes
                    // read the same settings.
                    this._csvEncodingConfig = new CSVEncodingConfig();
                    this._csvEncodingConfig.DelimiterType = DelimiterType.Comma;
                    this._csvEncodingConfig.Encoding = Encoding.Default;
                }
                csvutil.DelimiterType = this._csvEncodingConfig.DelimiterType;
                csvutil.Encoding = this._csvEncodingConfig.Encoding;
                // The profile is built only once per instance; when there is no data yet, an empty
                // PhoneBookData is created so that a profile file can still be written.
                if (this._deviceProfileForApp == null)
                {
                    string profilePath = null;
                    try
                    {
                        if (this._data == null)
                        {
                            this._data = new PhoneBookData();
                        }
                        profilePath = this._data.SaveTempProfileFile();
                        this._deviceProfileForApp = PimsProfile.CreateDeviceProfileFromFile(profilePath);
                        this._pimsProfile = new PhonebookProfile(this._deviceProfileForApp);
                    }
                    catch
                    {
                        // A failed profile build is logged; unless an earlier profile exists, the
                        // save fails with InvalidDataException.
                        string mes = String.Format("GetDeviceProfileFromFile DeviceProfilePath = {0}", profilePath);
                        this.Log(mes);
                        if (!(this._pimsProfile is PhonebookProfile))
                        {
                            throw new InvalidDataException();
                        }
                    }
                }
                try
                {
                    PhonebookProfile phonebookProfile = this._pimsProfile as PhonebookProfile;
                    // When no PhonebookProfile exists, nothing is exported and the method returns
                    // without error.
                    if (phonebookProfile != null)
                    {
                        csvutil.Export(this._data, filePath, phonebookProfile.IsGroupSupported);
                    }
                }
                catch
                {
                    // Any export error is replaced with InvalidDataException, so the original
                    // exception does not reach the caller.
                    throw new InvalidDataException();
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
