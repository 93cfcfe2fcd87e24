// Stand-in for the data engine of DeviceDataServiceLib (native device data-service COM server):
// the engine of one device's data stores, its in-memory tables, file handling and the
// application side-loading of the device. No phone is connected here, so the data-engine room
// opens no engine (OpenEngine gives null, as for a device id that is not connected) and these
// interfaces have no implementation of their own.
using System;

namespace DeviceDataServiceLib
{
    public interface IDataEngine
    {
        IAppSideLoading AppSideLoading { get; }
        void SetNotificationBufferSize(uint size);
        void SetNotificationMask(tagNPSDENG_NOTI_MASK mask);
        void RegisterCallbackWindow(uint hWnd, uint message, uint wParam, uint lParam);
        void SetSyncStatus(tagDATASTORE dataStore, tagSYNCSTATUS status);
        uint Do(tagACTION action);
        void CancelAction(uint actionID);
        int PopNotification2(ref int dataStore, ref int dataType, ref tagACTION_RESPONSE response);
        void LoadDeviceProfile(string category, string path);
        void EmptyNotification();
    }

    public interface IDataGate
    {
        IMemDataTable QueryDataTable(tagDATASTORE dataStore, tagDATATYPE dataType);
    }

    public interface IMemDataTable
    {
        Array GetSchema();
        uint GetRecordCount();
        Array GetFirstRecord();
        Array GetNextRecord();
        Array GetRecord(uint luid);
        Array GetRecordBySuid(uint suid);
        uint InsertRecord(Array values);
        void UpdateRecord(uint luid, Array values);
        void DeleteRecord(uint luid);
        void DeleteTable();
        uint GetLuidBySuid(uint suid);
    }

    public interface IFileHandler
    {
        int CopyFileForVoiceMemo(string sourcePath, string targetPath);
        int DeleteFileForVoiceMemo(string targetPath);
        int ExistFileForVoiceMemo(string targetPath);
        int NumberOfFileForVoiceMemo(string targetPath);
    }

    public interface IAppInfo
    {
        uint AppID { get; }
        string appName { get; }
        string AppVer { get; }
        string AppDescription { get; }
        string AppManufacture { get; }
        string AppIcon { get; }
        uint AppSize { get; }
        uint AppDataSize { get; }
        string AppPurchaseDate { get; }
        string AppExpirationDate { get; }
        string RecordID { get; }
        string AppInstalledPath { get; }
        int CurIndex { get; set; }
    }

    public interface IAppSideLoading
    {
        void Init(uint handle, string imei);
        void Deinit();
        int Install(string appPath, string licensePath, string volume, string fileType, string appID, string option);
        bool Uninstall(string appID);
        void GetMemorySize(out long available, out long total);
        void AppInstallPartitionMemorySize(string volume, ref long available, ref long total);
        int InstallSetting { get; }
        bool SetInstallSetting(ushort setting);
        int GetBatteryLevel();
        int AppListCount { get; }
        IAppInfo GetAppInfo(int index);
        IAppInfo GetAppInfo(uint loadType, string appID);
        string IMEI { get; }
        string IMSI { get; }
        string CSC { get; }
        string MNC { get; }
        string ODCVersion { get; }
        string OpenApiVersion { get; }
        string GetRIRequestData(string purchaseResponse);
        void GetAppSize(string appID, out long size);
        void TerminateWceloadProcess();
        bool IsWceloadProcessAlive();
        int GetCurrentProgress();
        void GetAvailableAppCount(ushort fileType, out uint count);
    }
}
