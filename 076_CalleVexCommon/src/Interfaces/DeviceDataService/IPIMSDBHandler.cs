/*
 * Database access for PIMS data: OpenDB, table reads into a caller's list passed by ref, last-ID
 * lookup, raw queries, and CloseDB. IPimsDataModel separately applies a device profile with a
 * path.
 */
using System.Collections.Generic;

using CalleVex.Common.Interfaces.DeviceManagement;

namespace CalleVex.Common.Interfaces.DeviceDataService
{
    public interface IPIMSDBHandler
    {
        bool OpenDB(string filePath);

        void readDataFromTable(string appName, string tableName, ref List<IDataItem> dataItems);

        bool readDataFromGuest(string appName, string tableName, ref List<IDataItem> dataItems);

        uint GetLastIDFromTable(string tableName);

        bool ExecuteQuery(string query);

        void CloseDB();
    }

    public interface IPimsDataModel
    {
        void SetProfileContent(IDeviceProfile deviceProfile, string path);
    }
}
