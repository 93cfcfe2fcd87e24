/*
 * Stores device media file records: add by info object, delete by path or by device ID, device
 * path and memory type, the same triple that fetches a DataRow.
 */
using System.Data;

namespace Kies.Interface.Util
{
	public interface IDeviceFileDBManager
	{
		bool AddDeviceMediaFileItem(DeviceMediaFileInfo fileInfo);

		bool DeleteDeviceMediaFileItem(string filePath);

		bool DeleteDeviceMediaFileItem(string deviceSpecificID, string deviceFilePath, string deviceMemType);

		DataTable GetSpecificIDTable(string deviceID);

		DataRow GetDataRowFromDB(string deviceSpecificID, string deviceFilePath, string deviceMemType);
	}
}
