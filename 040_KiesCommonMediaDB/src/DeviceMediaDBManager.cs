/*
 * Keeps a DataTable of PC-to-device media copies, built from the schema in the embedded
 * DeviceMediaFileTable.xml, and writes every change through HostDBManager.UpdateTable. A row is
 * identified by device ID, device file path and memory type, the values passed to Rows.Find, so
 * the table's primary key must be those three columns in that order. Adding updates a found row in
 * place or inserts a new one. Deleting works either by PC path or by the three key values, and
 * both paths end in DeleteRows.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;

using Kies.Interface.Database;
using Kies.Interface.Util;
using Kies.Common.Util;

namespace Kies.Common.MediaDB
{
    /// <summary>
    /// Remembers which PC media files were copied to which device (the host's
    /// DeviceMediaFileManager): one row per device ID, device path and memory type.
    /// </summary>
    public class DeviceMediaDBManager : MediaDBManager, IDeviceFileDBManager
    {
        public const string DEVICE_MEDIA_FILE_TABLE_NAME = "DeviceMediaFile";

        public DeviceMediaDBManager(IDBManager dbManager)
            : base(dbManager)
        {
        }

        public override void LoadTableSchemaXML()
        {
            // The resource name must match the assembly's embedded resource exactly; when it does
            // not, GetManifestResourceStream returns null.
            SchemaXMLStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(@"Kies.Common.MediaDB.XML.DeviceMediaFileTable.xml");
            ContentsTableName = DEVICE_MEDIA_FILE_TABLE_NAME;
        }

        public bool AddDeviceMediaFileItem(DeviceMediaFileInfo fileInfo)
        {
            if (fileInfo == null || ContentsDataTable == null)
                return false;

            // Insert or update: if a row with the same device ID, path (say "/Music/a.mp3") and
            // memory type is already stored, that row is overwritten and no second row is added.
            DataRow row = GetDataRowFromDB(fileInfo.DeviceSpecificID, fileInfo.DeviceFilePath, fileInfo.DeviceMemType);
            bool newAdd = (row == null);

            if (newAdd)
            {
                row = ContentsDataTable.NewRow();
            }

            row["FilePath"] = fileInfo.PCFilePath;
            row["FileSize"] = (long)fileInfo.PCFileSize;
            row["CheckAudioJPEG"] = fileInfo.CheckAudioJPEG;
            row["DeviceSpecificID"] = fileInfo.DeviceSpecificID;
            row["DeviceFilePath"] = fileInfo.DeviceFilePath;
            row["DeviceMemType"] = fileInfo.DeviceMemType;
            row["DeviceFileSize"] = (long)fileInfo.fileSize;
            row["Width"] = fileInfo.metaWidth;
            row["Height"] = fileInfo.metaHeight;
            row["ShootingDate"] = fileInfo.metaShootingDate;
            row["Duration"] = fileInfo.metaDuration;
            row["Dimension"] = fileInfo.metaDimmension;
            row["Image"] = (object)fileInfo.Image ?? DBNull.Value;
            row["ThumbnailPath"] = fileInfo.ThumbnailPath;

            if (newAdd)
            {
                try
                {
                    // Only a new row is added here; a failure is logged and returns false before
                    // anything is written to the database.
                    ContentsDataTable.Rows.Add(row);
                }
                catch (Exception e)
                {
                    KiesLogger.Log("[DeviceMediaDBManager] Rows.Add : " + e.Message);
                    return false;
                }
            }

            return HostDBManager.UpdateTable(DEVICE_MEDIA_FILE_TABLE_NAME, row);
        }

        /// <summary>
        /// Removes every device copy of the PC file at filePath.
        /// </summary>
        public bool DeleteDeviceMediaFileItem(string filePath)
        {
            if (ContentsDataTable == null)
                return false;

            // Deleted rows are skipped because reading a field of a deleted row throws; ToArray
            // fixes the list before DeleteRows changes the row states.
            DataRow[] rows = ContentsDataTable.Rows.Cast<DataRow>()
                .Where(r => r.RowState != DataRowState.Deleted && r["FilePath"].ToString() == filePath).ToArray();

            return DeleteRows(rows);
        }

        public bool DeleteDeviceMediaFileItem(string deviceSpecificID, string deviceFilePath, string deviceMemType)
        {
            DataRow row = GetDataRowFromDB(deviceSpecificID, deviceFilePath, deviceMemType);

            if (row == null)
                return false;

            return DeleteRows(new DataRow[] { row });
        }

        public DataTable GetSpecificIDTable(string deviceID)
        {
            // Clone copies only the columns and the key; ImportRow then copies each matching row
            // with its values and state.
            DataTable table = ContentsDataTable.Clone();

            foreach (DataRow row in ContentsDataTable.Rows)
            {
                if (row.RowState != DataRowState.Deleted && row["DeviceSpecificID"].ToString() == deviceID)
                {
                    table.ImportRow(row);
                }
            }
            return table;
        }

        public DataRow GetDataRowFromDB(string deviceSpecificID, string deviceFilePath, string deviceMemType)
        {
            if (ContentsDataTable == null)
                return null;

            return ContentsDataTable.Rows.Find(new object[] { deviceSpecificID, deviceFilePath, deviceMemType });
        }

        private bool DeleteRows(DataRow[] rows)
        {
            if (rows.Length == 0)
                return false;

            foreach (DataRow row in rows)
            {
                // As in DeleteItem: accepted first, so the update sends a delete for the row.
                if (row.RowState != DataRowState.Unchanged)
                    row.AcceptChanges();

                // Delete marks the row Deleted but leaves it in Rows, which is why the lookups
                // above skip Deleted rows.
                row.Delete();
            }

            return HostDBManager.UpdateTable(DEVICE_MEDIA_FILE_TABLE_NAME, rows);
        }
    }
}
