/*
 * Holds a read-only snapshot of one application record for the IAppInfo interface. The
 * parameterized constructor copies each field from the COM app record, and the default constructor
 * sets every field to an empty string. Properties only return the stored values, so later changes
 * to the source record, such as a new CurIndex, never reach an existing instance.
 */
using System;
using Kies.Interface.DeviceDataService;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    class AppInfo : IAppInfo
    {
        string _AppName;
        /// <summary>
        /// Gives a record with all twelve fields empty rather than null.
        /// </summary>
        public AppInfo()
        {
            _AppName = "";
            _AppID = "";
            _Icon = "";
            _Manufacturer = "";
            _Version = "";
            _Size = "";
            _DataSize = "";
            _PurchaseDate = "";
            _ExpirationDate = "";
            _Description = "";
            _RecordID = "";
            _InstalledPath = "";
        }
        /// <summary>
        /// appInfo must not be null; each value is read once here, reflecting the record's state at
        /// that moment, such as its current CurIndex.
        /// </summary>
        public AppInfo(DeviceDataServiceLib.IAppInfo appInfo)
        {
            _AppName = appInfo.appName;
            // AppID, AppSize and AppDataSize are converted with ToString; the other fields are
            // stored as returned.
            _AppID = appInfo.AppID.ToString();
            _Icon = appInfo.AppIcon;
            _Manufacturer = appInfo.AppManufacture;
            _Version = appInfo.AppVer;
            _Size = appInfo.AppSize.ToString();
            _DataSize = appInfo.AppDataSize.ToString();
            _PurchaseDate = appInfo.AppPurchaseDate;
            _ExpirationDate = appInfo.AppExpirationDate;
            _Description = appInfo.AppDescription;
            _RecordID = appInfo.RecordID;
            _InstalledPath = appInfo.AppInstalledPath;
        }
        #region IAppInfo Members

        public string AppName
        {
            get { return _AppName; }
        }

        string _AppID;
        public string AppID
        {
            get { return _AppID; }
        }

        string _Icon;
        public string Icon
        {
            get { return _Icon; }
        }

        string _Manufacturer;
        public string Manufacturer
        {
            get { return _Manufacturer; }
        }

        string _Version;
        public string Version
        {
            get { return _Version; }
        }

        string _Size;
        public string Size
        {
            get { return _Size; }
        }

        string _DataSize;
        public string DataSize
        {
            get { return _DataSize; }
        }

        string _PurchaseDate;
        public string PurchaseDate
        {
            get { return _PurchaseDate; }
        }

        string _ExpirationDate;
        public string ExpirationDate
        {
            get { return _ExpirationDate; }
        }

        string _Description;
        public string Description
        {
            get { return _Description; }
        }

        string _RecordID;
        public string RecordID
        {
            get { return _RecordID; }
        }

        string _InstalledPath;
        public string InstalledPath
        {
            get { return _InstalledPath; }
        }

        #endregion
    }
}
