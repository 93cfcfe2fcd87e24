/*
 * Wraps one OleDbConnection to a database file opened through the Jet 4.0 OLE DB provider. Each
 * constructor makes sure the application data folder exists and creates an unopened connection.
 * OpenDB or OpenMDBFormat points the connection at a file and opens it, and CloseDB closes it. The
 * two open methods differ only in how they report failure: OpenDB logs and returns nothing, while
 * OpenMDBFormat logs and returns false.
 */
using System;
using System.Data.OleDb;
using System.IO;
using System.Windows;

using Kies.Common.Util;

using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class SMemoDBHandler
    {
        private Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection _deviceConnection;

        private OleDbConnection _dbConnection;

        public SMemoDBHandler()
        {
            checkDefaultFolderandFiles();

            _dbConnection = new OleDbConnection();
        }

        public SMemoDBHandler(IDeviceConnection connection, string tableName)
        {
            checkDefaultFolderandFiles();

            _deviceConnection = connection;

            _dbConnection = new OleDbConnection();
        }

        public void checkDefaultFolderandFiles()
        {
            string dataFilePath = PimsEnvironment._appDataPath;
            if (!Directory.Exists(dataFilePath))
            {
                Directory.CreateDirectory(dataFilePath);
            }
        }

        public void OpenDB(String filePath)
        {
            try
            {
                // The connection string is set again on every call, so after CloseDB the same
                // handler can open a different file; setting it while the connection is still open
                // throws, and the catch logs that.
                _dbConnection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + filePath;
                _dbConnection.Open();
            }
            catch(Exception ex)
            {
                // Failures are only logged, so a caller cannot tell from this method whether the
                // connection opened.
                Log("Device Mirror DB가 없거나 DB핸들의 오류가 발생하였습니다"+_dbConnection.ConnectionString + ex);
            }
        }

        public Boolean OpenMDBFormat(String filePath)
        {
            try
            {
                _dbConnection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + filePath;
                _dbConnection.Open();
            }
            catch (Exception ex)
            {
                Log("Guest DB가 없거나 DB핸들의 오류가 발생하였습니다" + _dbConnection.ConnectionString + ex);

                return false;
            }

            return true;
        }

        public void CloseDB()
        {
            _dbConnection.Close();
        }

        private void Log(string msg)
        {
            OBRARENLogger.Log(msg, 3);
        }
    }
}
