using System;
using System.Data.OleDb;
using CalleVex.Common.Data;
using CalleVex.Sync;
using CalleVex.Services.DeviceDataServiceImpl.Calendar;
using CalleVex.Common.Interfaces.DeviceManagement;
using SyncProvider;

namespace SyncProvider.SQLBuilder
{
    /// <summary>
    /// 用于生成通用的SQLBuilder
    /// </summary>
    internal class SqlBuilderCommon : SQLBuilderBase
    {
        private IDeviceConnection _devCon; 
        public SqlBuilderCommon(IDeviceConnection devCon)
        {
            _devCon = devCon;
        }
        

        /// <summary>
        /// 添加一个日程
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="c"></param>
        /// <param name="sSuid"></param>
        /// <returns></returns>        
        protected override int InsertAppointment(OleDbConnection conn, CalendarItem c, string sSuid)
        {
            // The generated command text embeds the item's values, so each call builds and runs a
            // fresh command on the caller's open connection.
            string strSQL = SQLGenerator.GenerateCalendarAddQuery(_devCon, c);

            OleDbCommand cmd = new OleDbCommand(strSQL, conn);
            // Execution errors are logged and rethrown.
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                DebugPrint ( e.ToString());
                throw;
            }

            return 1;
        }

        /// <summary>
        /// 修改一个日程
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="c"></param>
        /// <param name="Uri"></param>
        /// <returns></returns>
        protected override int UpdateAppointment(OleDbConnection conn, CalendarItem c, string Uri)
        {
            // The Uri argument identifies which stored record the update targets.
            string strSQL = SQLGenerator.GenerateCalendarUpdatenQuery(_devCon, c, Uri);

            OleDbCommand cmd = new OleDbCommand(strSQL, conn);
            // Failures are logged and rethrown, just as in the insert path.
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                DebugPrint(e.ToString());
                throw;
            }

            return 1;
        }
    }
}
