/*
 * Adapts an app record from DeviceDataServiceLib into the IAppInfo shape, where every value is a
 * read-only string. The app id, size and data size are turned into text with ToString, and the
 * other values are copied as they are. Values are set only in the constructors, so an instance
 * never changes after it is built.
 */
using System;
using CalleVex.Common.Interfaces.DeviceDataService;
namespace CalleVex.Services.DeviceDataServiceImpl
{
    class AppInfo : IAppInfo
    {
        /// <summary>
        /// Gives an instance whose every property is an empty string rather than null.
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
        }
        /// <summary>
        /// A null appInfo throws on the first read, and any string property of appInfo that is null
        /// stays null here.
        /// </summary>
        public AppInfo(DeviceDataServiceLib.IAppInfo appInfo)
        {
            _AppName = appInfo.appName;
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
        }
        #region IAppInfo member
        public string AppName { get { return _AppName; } }
        public string AppID { get { return _AppID; } }
        public string Icon { get { return _Icon; } }
        public string Manufacturer { get { return _Manufacturer; } }
        public string Version { get { return _Version; } }
        public string Size { get { return _Size; } }
        public string DataSize { get { return _DataSize; } }
        public string PurchaseDate { get { return _PurchaseDate; } }
        public string ExpirationDate { get { return _ExpirationDate; } }
        public string Description { get { return _Description; } }
        public string RecordID { get { return _RecordID; } }
        #endregion

        private string _AppName;
        private string _AppID;
        private string _Icon;
        private string _Manufacturer;
        private string _Version;
        private string _Size;
        private string _DataSize;
        private string _PurchaseDate;
        private string _ExpirationDate;
        private string _Description;
        private string _RecordID;

    }

}
