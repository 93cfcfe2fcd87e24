/*
 * Writes calendar appointments, calendar groups and task groups into an OLE DB database for the
 * device connection given at construction. Each method builds a SQL string and runs it on the
 * caller's connection. Appointment queries come from SQLGenerator using the stored device
 * connection, and group queries come from QueryHelper. Exceptions from executing a command are
 * caught, passed to DebugPrint and turned into a return value. Group inserts then call
 * GetLastIDFromTable to read the new row's ID from the same table.
 */
using System;
using System.Data.OleDb;
using System.Linq;


using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;

using CalleVex.Services.DeviceDataServiceImpl.Calendar;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

namespace Kies.Plugin.SyncProviderLib.SQLBuilder
{
    class SqlBuilderCommon : SQLBuilderBase
    {
        /// <summary>
        /// Used only by the appointment query generators; the factory also passes this same
        /// connection to Initialize.
        /// </summary>
        IDeviceConnection _devCon = null;
        public SqlBuilderCommon(IDeviceConnection devCon)
        {
            _devCon = devCon;
        }

        #region protected Function
        #region Calendar
        /// <summary>
        /// Delegates with an empty SUID, so both overloads share one query path.
        /// </summary>
        protected override int InsertAppointment(OleDbConnection conn, CalendarItem c)
        {
            return InsertAppointment(conn, c, "");
        }
        /// <summary>
        /// Query failures are logged and -1 is returned; 1 means the row was written.
        /// </summary>
        protected override int InsertAppointment(OleDbConnection conn, CalendarItem c, string sSuid)
        {
            // The query is built before the try block, so an exception from SQLGenerator reaches
            // the caller instead of becoming -1.
            string sQuery = SQLGenerator.GenerateCalendarAddQuery(_devCon, c, sSuid);

            OleDbCommand command = new OleDbCommand(sQuery, conn);

            try
            {
                command.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                DebugPrint(e.ToString());
                return -1;
            }
            return 1;
        }
        /// <summary>
        /// This always returns 1 even when the update throws.
        /// </summary>
        protected override int UpdateAppointment(OleDbConnection conn, CalendarItem c, string Uri)
        {
            string sQuery = SQLGenerator.GenerateCalendarUpdatenQuery(_devCon, c, Uri);
            OleDbCommand command = new OleDbCommand(sQuery, conn);
            try
            {
                command.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                DebugPrint(e.ToString());
            }

            return 1;
        }
        protected override uint InsertTaskGroup(OleDbConnection conn, TodoGroupItem cg)
        {
            return InsertTaskGroup(conn, cg, "");
        }
        protected override uint InsertTaskGroup(OleDbConnection conn, TodoGroupItem cg, string sSuid)
        {
            // 0 means failure: it stays 0 when the insert or the ID lookup throws, or when the
            // lookup meets an unparsable ID.
            uint itemId = 0;
            string query = QueryHelper.GetInsertQuery(cg);
            OleDbCommand command = new OleDbCommand(query, conn);
            try
            {
                command.ExecuteNonQuery();
                // The new row's ID is taken to be the largest ID in TASK_GROUP, so it is correct
                // only if the inserted row received the highest ID.
                itemId = GetLastIDFromTable("TASK_GROUP", conn);
            }
            catch (Exception e)
            {
                DebugPrint(e.ToString());
            }
            return itemId;
        }

        /// <summary>
        /// Returns 1 on success and -1 when the update throws.
        /// </summary>
        protected override int UpdateTaskGroup(OleDbConnection conn, TodoGroupItem cg)
        {
            string query = QueryHelper.GetUpdateQuery(cg);
            OleDbCommand command = new OleDbCommand(query, conn);
            try
            {
                command.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                DebugPrint(e.ToString());
                return -1;
            }
            return 1;
        }
        protected override uint InsertAppointmentGroup(OleDbConnection conn, CalendarGroupItem cg)
        {
            return InsertAppointmentGroup(conn, cg, "");
        }
        protected override uint InsertAppointmentGroup(OleDbConnection conn, CalendarGroupItem cg, string sSuid)
        {
            uint itemId = 0;
            string query = QueryHelper.GetInsertQuery(cg);
            OleDbCommand command = new OleDbCommand(query, conn);
            try
            {
                command.ExecuteNonQuery();
                // Same max-ID lookup as for task groups, against CALENDAR_GROUP.
                itemId = GetLastIDFromTable("CALENDAR_GROUP", conn);
            }
            catch (Exception e)
            {
                DebugPrint(e.ToString());
            }
            return itemId;
        }

        /// <summary>
        /// Scans every row and keeps the largest ID; an empty table gives 0, and exceptions are not
        /// caught here.
        /// </summary>
        public uint GetLastIDFromTable(string tableName, OleDbConnection _dbConnection)
        {
            // tableName becomes part of the SQL text directly, so callers pass fixed table names.
            string query = "select * from " + tableName;
            OleDbCommand command = new OleDbCommand(query, _dbConnection);

            // The passed connection stays open after the reader closes.
            OleDbDataReader dataReader = command.ExecuteReader();

            uint maxID = 0;
            while (dataReader.Read())
            {
                uint curID = 0;
                // A value that is not a valid uint ends the scan with 0. This includes a negative
                // number or DBNull, whose text is empty.
                if (uint.TryParse(dataReader["ID"].ToString(), out curID) == false)
                    return 0;

                // Example: IDs "3", "7", "5" give maxID 3, then 7, and 7 stays.
                if (maxID < curID) maxID = curID;

            }
            dataReader.Close();
            return maxID;
        }
        /// <summary>
        /// Same result convention as UpdateTaskGroup: 1 on success, -1 when the update throws.
        /// </summary>
        protected override int UpdateAppointmentGroup(OleDbConnection conn, CalendarGroupItem cg)
        {
            string query = QueryHelper.GetUpdateQuery(cg);
            OleDbCommand command = new OleDbCommand(query, conn);
            try
            {
                command.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                DebugPrint(e.ToString());
                return -1;
            }
            return 1;
        }
        #endregion
        #endregion
    }
}
