/*
 * Reads country names, network provider lists and per-provider connection settings from a Jet OLE
 * DB database file under the machine-wide application data folder. Each Load method calls Open,
 * runs one query and reads the results through a reader opened with
 * CommandBehavior.CloseConnection. Closing that reader also closes the shared connection, so the
 * next Open can start clean. The usual order is country names, then providers for a country, then
 * settings for a provider ID.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace CalleVex.Widget.InternetConnector
{
    public class DBManagerForIC
    {
        /// <summary>
        /// One connection shared by every query and reopened by each Load call.
        /// </summary>
        OleDbConnection dbConnection;

        /// <summary>
        /// The literal starts with a backslash because GetFolderPath returns the folder without a
        /// trailing one.
        /// </summary>
        string OPENSTR=String.Concat(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"\Quavilor\Kies\KiesNetworkProviderDB.dat");

        public DBManagerForIC()
        {
            dbConnection = new OleDbConnection();
        }

        /// <summary>
        /// Setting ConnectionString on an open connection throws, so this depends on the previous
        /// reader having closed it. A failure is rethrown with the original as the inner exception.
        /// </summary>
        void Open()
        {
            try
            {
                this.dbConnection.ConnectionString = @"Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + OPENSTR;
                dbConnection.Open();
            }
            catch (Exception ex)
            {
                throw new Exception("DB Open에 실패 하였습니다.",ex);
            }
        }

        /// <summary>
        /// Flattens the rows into one list, one entry per requested column. Two rows with columns
        /// "[A]" and "[B]" give A1, B1, A2, B2. Unlike the Load methods, it does not call Open.
        /// </summary>
        public List<String> GetValue(string query, List<String> columns)
        {
            string temp = "";
            string cmd = query;
            OleDbCommand dbcmd = new OleDbCommand(cmd, this.dbConnection);

            OleDbDataReader reader = dbcmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

            List<string> queryResult = new List<string>();
            while (reader.Read())
            {
                foreach (string column in columns)
                {
                    // The reader indexer takes names without the SQL brackets, so "[Provider
                    // Name]" becomes "Provider Name".
                    string filename = column.Replace("[", "");
                    filename = filename.Replace("]", "");
                    temp += reader[filename].ToString();
                    queryResult.Add(reader[filename].ToString());
                }
            }
            reader.Close();
            return queryResult;
        }

        /// <summary>
        /// Only non-empty strings of letters or digits pass, because the value is pasted into SQL
        /// as part of a column name. "0412" passes; "04 12" and "" fail.
        /// </summary>
        static bool IsValidLcid(string lcid)
        {
            if (String.IsNullOrEmpty(lcid))
                return false;
            foreach (char c in lcid)
            {
                if (!Char.IsLetterOrDigit(c))
                    return false;
            }
            return true;
        }

        public void LoadCountryName(string lcid, List<CountryName> result)
        {
            Open();
            try
            {
                string emglish = "C0409"; ;
                // For example, "0412" selects column C0412. A rejected code falls back to C0409,
                // so both names then come from the same column.
                string current = IsValidLcid(lcid) ? String.Format("C{0}", lcid) : emglish;
                string cmd = "select " + emglish + "," + current + " from _CountryName";
                OleDbCommand dbcmd = new OleDbCommand(cmd, this.dbConnection);

                OleDbDataReader reader = dbcmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                while (reader.Read())
                {
                    CountryName each = new CountryName();
                    each.EnglishName = reader[emglish].ToString();
                    each.CurrentName = reader[current].ToString();
                    result.Add(each);
                }
                reader.Close();
            }
            catch (Exception)
            {
                // When the localized query fails, for instance because the column does not exist,
                // the list is filled again with C0409 for both names. Open is outside the try, so
                // a failure to open still propagates.
                string emglish = "C0409"; ;
                string current = "C0409";
                string cmd = "select " + emglish + "," + current + " from _CountryName";
                OleDbCommand dbcmd = new OleDbCommand(cmd, this.dbConnection);

                OleDbDataReader reader = dbcmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                while (reader.Read())
                {
                    CountryName each = new CountryName();
                    each.EnglishName = reader[emglish].ToString();
                    each.CurrentName = reader[current].ToString();
                    result.Add(each);
                }
                reader.Close();
            }
        }

        public void LoadProviderDB(string countryName, List<ProviderName> result)
        {
            Open();
            string cmd = "select ID,[Provider Name] from APN where Country=? order by [Provider Name] asc";
            OleDbCommand dbcmd = new OleDbCommand(cmd, this.dbConnection);
            // OleDb binds "?" placeholders by position, not by name. A null country is sent as
            // DBNull.
            dbcmd.Parameters.AddWithValue("Country", (object)countryName ?? DBNull.Value);

            OleDbDataReader reader = dbcmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            while (reader.Read())
            {
                ProviderName each = new ProviderName();
                // The direct cast needs ID to hold a 32-bit integer.
                each.ID = (int)reader["ID"];
                each.Name = reader["Provider Name"].ToString();
                result.Add(each);
            }
            reader.Close();
        }

        public void LoadNetworkDB(int id, ConnectionSettingItem apn)
        {
            Open();
            string cmd = String.Format("select APNName,PhoneNumber,UserName,Password,PrimaryDNS,SecondDNS,QoSMin,QoSRequest from APN where ID={0}", id);
            OleDbCommand dbcmd = new OleDbCommand(cmd, this.dbConnection);

            OleDbDataReader reader = dbcmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            // Each row overwrites the same fields, so the last matching row wins. With no match,
            // apn keeps its earlier values.
            while (reader.Read())
            {
                apn.APN = reader["APNName"].ToString();
                apn.Number = reader["PhoneNumber"].ToString();
                apn.UserID = reader["UserName"].ToString();
                apn.Password = reader["Password"].ToString();
                apn.FirstDNS = reader["PrimaryDNS"].ToString();
                apn.SecondDNS = reader["SecondDNS"].ToString();
                apn.QosMin = reader["QoSMin"].ToString();
                apn.QosRequest = reader["QoSRequest"].ToString();
            }
            reader.Close();
        }
    }

}
