/*
 * Reads and deletes message data in a Jet database file through one shared OleDbConnection.
 * Callers point it at a file with OpenDB and then run a query. Each reader method uses
 * CommandBehavior.CloseConnection, so closing its reader also closes the connection, and OpenDB
 * must run again before the next query. The readers turn text columns into enum values, parse the
 * numeric and date columns, and return collections. GetMMSFromNefFileFormat also writes attachment
 * blobs out as files under _defaultPath.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Data.OleDb;
using CalleVex.Common.Data;
using System.Windows;
using System.Data;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    //Message 관련된 BackUp, Restore 의 수행을 처리.
    class MessageDBHandler
    {
        /// <summary>
        /// Created once by the constructor. OpenDB gives it a connection string each time, and
        /// every query reuses it.
        /// </summary>
        private OleDbConnection dbConnection;
        private void Log(string strMsg)
        {
            CalleVex.Common.Util.OBRARENLogger.Log("[MessageDBHandler] " + strMsg);
        }

        /// <summary>
        /// Makes sure the Kies folder under the user's application data exists. The connection is
        /// created here but not opened.
        /// </summary>
        public MessageDBHandler()
        {
            string temp = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies";
            if (!Directory.Exists(temp))
            {
                Directory.CreateDirectory(temp);
            }

            dbConnection = new OleDbConnection();

            
        }

        /// <summary>
        /// Points the connection at a Jet 4.0 file and opens it. If the file is missing, or the
        /// connection is still open (its string cannot be changed while open), the error is logged
        /// and the connection stays as it was.
        /// </summary>
        public void OpenDB(string filePath)
        {
            try
            {
                dbConnection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + filePath;
                dbConnection.Open();
            }
            catch (Exception ex)
            {
                System.Console.Write(ex.ToString());
                Log("Guest DB가 없거나 DB핸들의 오류가 발생하였습니다" + ex.ToString());
            }
        }

        /// <summary>
        /// Closing a connection that is already closed, as after any reader method, raises no
        /// error.
        /// </summary>
        public void CloseDB()
        {
            dbConnection.Close();
        }

        /// <summary>
        /// Folder where MMS attachments are written. Its name comes from a resource string and it
        /// sits inside the Kies folder.
        /// </summary>
        private String _defaultPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + string.Format("\\Quavilor\\Kies\\{0}", Res.MMW_MainTitle);

        private string[] tableNames = new string[8] { "PHONEBOOK", "CALENDAR_EVENT", "FILE", "MESSAGE", "SIM_PHONEBOOK", "MEMOS", "TASK", "FOLDER" };

        private string[] messageColumnHeaders = new string[] { "SENDER", "RECEIVER", "CONTENT" };

        /// <summary>
        /// Builds one MessageSMSInfoSaveData per row of MESSAGE.
        /// </summary>
        public ObservableCollection<MessageSMSInfoSaveData> GetSMSFromNefFileFormat()
        {
            ObservableCollection<MessageSMSInfoSaveData> collection = new ObservableCollection<MessageSMSInfoSaveData>();

            string query = "SELECT * From MESSAGE";

            OleDbCommand cmd = new OleDbCommand(query, this.dbConnection);
            OleDbDataReader reader = null;
            try
            {
                // When this reader closes in the finally block, the connection closes too.
                reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);

                MessageSMSInfoSaveData data;

                string temp = "";

                while (reader.Read())
                {
                    data = new MessageSMSInfoSaveData();

                    // Empty numeric or date columns keep the default value instead of failing to
                    // parse.
                    temp = reader["DEVICE_ID"].ToString();
                    if (temp.Length > 0) data.DeviceID = Int32.Parse(temp);
                    data.DeviceName = reader["DEVICE_NAME"].ToString();
                    temp = reader["SUID"].ToString();
                    if (temp.Length > 0) data.SUID = Int32.Parse(temp);

                    temp = reader["TYPE"].ToString();
                    // A TYPE value that matches no case leaves Type as the new object set it. The
                    // same holds for the FOLDER and ATTRIBUTE switches below.
                    switch (temp)
                    {
                        case "EMS": data.Type = SMSType.EMS; break;
                        case "SOS": data.Type = SMSType.SOS; break;
                        case "DeliveryReport": data.Type = SMSType.DeliveryReport; break;
                        case "SMS": data.Type = SMSType.SMS; break;
                    }

                    temp = reader["MODE"].ToString();

                    // Any MODE other than exactly "Home", including an empty one, becomes
                    // Business.
                    if (temp == "Home") data.Mode = SMSMode.Home;
                    else data.Mode = SMSMode.Business;

                    temp = reader["FOLDER"].ToString();
                    switch (temp)
                    {
                        case "Inbox": data.Folder = FolderType.INBOX; break;
                        case "Outbox": data.Folder = FolderType.OUTBOX; break;
                        case "Sent": data.Folder = FolderType.SENT; break;
                        case "Draft": data.Folder = FolderType.DRAFT; break;
                    }

                    temp = reader["MY_FOLDER"].ToString();
                    if (temp.Length > 0) data.MyFolder = Int32.Parse(temp);

                    temp = reader["ATTRIBUTE"].ToString();
                    switch (temp)
                    {
                        case "NORMAL": data.Attribute = AttributeType.NORMAL; break;
                        case "READ_ONRY": data.Attribute = AttributeType.READ_ONRY; break;
                        case "DISABLE_DEL": data.Attribute = AttributeType.DISABLE_DEL; break;
                        case "HIDDEN": data.Attribute = AttributeType.HIDDEN; break;
                        case "LOCK": data.Attribute = AttributeType.LOCK; break;
                    }

                    MessageItem temp1 = new MessageItem();
                    temp = reader["CONTENT"].ToString();
                    // A fixed character sequence is removed from the content, and control
                    // character 0x0F is shown as "※". The result becomes the text of the first
                    // page.
                    if (temp.Contains("玲셀?"))
                    {
                        temp = temp.Replace("玲셀?", "");
                    }
                    if (temp.Contains("\x0F"))
                    {
                        temp = temp.Replace("\x0F", "※");
                    }
                    temp1.PageList[0].TextContent = temp;

                    data.Content = temp1;
                    temp = reader["CREATE_DATE"].ToString();
                    if (temp.Length > 0) data.CreateDate = DateTime.Parse(temp);
                    data.Sender = reader["SENDER"].ToString();

                    temp = reader["RECEIVER"].ToString();
                    // Trimming one trailing ';' keeps Split from adding an empty last entry. For
                    // example, "a;b;" gives ["a","b"], while an empty RECEIVER still gives one
                    // empty string.
                    if (temp.EndsWith(";"))
                    {
                        temp = temp.Substring(0, temp.Length - 1);
                    }
                    string[] temp2 = temp.Split(';');
                    data.Receivers = new List<string>();
                    foreach (string item in temp2)
                        data.Receivers.Add(item);

                    data.Send_State = reader["SEND_STATE"].ToString();
                    collection.Add(data);
                }

            }
            catch (Exception ex)
            {
                // One bad row ends the whole read here, and the rows already added are still
                // returned.
                Console.WriteLine(ex.Message);
            }
            finally
            {
                if (reader != null) reader.Close();
            }

            return collection;
        }

        /// <summary>
        /// Builds one MessageMMSInfoSaveData per row of MMS and saves any attachment blob to a
        /// file.
        /// </summary>
        public ObservableCollection<MessageMMSInfoSaveData> GetMMSFromNefFileFormat()
        {
            ObservableCollection<MessageMMSInfoSaveData> collection = new ObservableCollection<MessageMMSInfoSaveData>();

            string query = "SELECT * From MMS";

            OleDbCommand cmd = new OleDbCommand(query, this.dbConnection);
            OleDbDataReader reader = null;
            try
            {
                reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                MessageMMSInfoSaveData data;

                string temp = "";

                while (reader.Read())
                {
                    // Each row has its own try block, so a row that fails to parse is left out and
                    // reading goes on with the next row.
                    try
                    {
                    data = new MessageMMSInfoSaveData();
                    // MY_FOLDER and CREATE_DATE are parsed without an empty check, so an empty
                    // value in either drops the row.
                    data.MyFolder = Int32.Parse(reader["MY_FOLDER"].ToString());
                    data.CreateDate = DateTime.Parse(reader["CREATE_DATE"].ToString());

                    temp = reader["FOLDER"].ToString();
                    switch (temp)
                    {
                        case "Inbox": data.Folder = FolderType.INBOX; break;
                        case "Outbox": data.Folder = FolderType.OUTBOX; break;
                        case "Sent": data.Folder = FolderType.SENT; break;
                        case "Draft": data.Folder = FolderType.DRAFT; break;
                    }

                    data.Subject = reader["SUBJECT"].ToString();
                    data.Sender = reader["SENDER"].ToString();


                    temp = reader["RECEIVER"].ToString();
                    if (temp.EndsWith(";"))
                    {
                        temp = temp.Substring(0, temp.Length - 1);
                    }
                    string[] temp2 = temp.Split(';');
                    data.Receivers = new List<string>();
                    foreach (string item in temp2)
                        data.Receivers.Add(item);

                    // CC and BCC get the same trailing-';' trim and split as RECEIVER.
                    temp = reader["CC"].ToString();
                    if (temp.EndsWith(";"))
                    {
                        temp = temp.Substring(0, temp.Length - 1);
                    }
                    string[] temp3 = temp.Split(';');
                    data.CC = new List<string>();
                    foreach (string item in temp3)
                        data.CC.Add(item);

                    temp = reader["BCC"].ToString();
                    if (temp.EndsWith(";"))
                    {
                        temp = temp.Substring(0, temp.Length - 1);
                    }
                    string[] temp4 = temp.Split(';');
                    data.BCC = new List<string>();
                    foreach (string item in temp4)
                        data.BCC.Add(item);


                    temp = reader["TOTAL_SIZE"].ToString();
                    if (temp.Length > 0)
                    {
                        data.TotalSize = Int32.Parse(temp);
                    }

                    temp = reader["BODY_SIZE"].ToString();
                    if (temp.Length > 0)
                    {
                        data.BodySize = Int32.Parse(temp);
                    }


                    //흐음 일단 첨부파일을 찾아보자.
                    temp = reader["ATTACHMENT_FILE"].ToString();
                    // A null column gives DBNull, whose ToString is empty. A stored blob gives a
                    // non-empty type name, so this checks that an attachment exists.
                    if (temp.Length > 0)
                    {
                        temp = reader["ATTACHMENT_FILE_PATH"].ToString();

                        if (temp.Length > 0)
                        {
                            // Only the part after the last backslash is kept as the file name. A
                            // path with no backslash writes no file, and AttachmentFilePath stays
                            // unset.
                            int CharacterPos = temp.LastIndexOf("\\");
                            if (CharacterPos != -1)
                            {
                                string FileName = Path.GetFileName(temp.Substring(CharacterPos + 1));
                                FileName = _defaultPath + "\\" + FileName;

                                // kind of file path change when overlap.
                                if (File.Exists(FileName))
                                {
                                    // Suffixes pile up rather than replacing each other. If
                                    // "pic.jpg" exists, the loop tries "pic.jpg0", then
                                    // "pic.jpg01", then "pic.jpg012", until a name is free.
                                    int index = 0;
                                    while (true)
                                    {
                                        FileName += index.ToString();
                                        if (!File.Exists(FileName))
                                        {
                                            break;
                                        }
                                        index++;
                                    }
                                }

                                // FileMode.Create replaces any existing file. If the column is not
                                // a byte array, byteData is null, Length throws and the inner
                                // catch skips the row.
                                System.IO.FileStream stream = System.IO.File.Open(FileName, FileMode.Create);
                                byte[] byteData = reader["ATTACHMENT_FILE"] as byte[];
                                stream.Write(byteData, 0, byteData.Length);
                                stream.Close();
                                data.AttachmentFilePath = FileName;
                            }
                        }
                    }

                    collection.Add(data);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                if (reader != null) reader.Close();
            }

            return collection;
        }


        /// <summary>
        /// Deletes the row with the given id from the named table. Doubling any ']' keeps the name
        /// inside its brackets, and itemId, being unsigned, formats as digits only. It needs an
        /// open connection, and any failure is only printed.
        /// </summary>
        public void DeleteItemFromLocalDB(uint itemId, string TableName)
        {
            string query_cmd = "Delete From [" + (TableName ?? "").Replace("]", "]]") + "] where id = " + itemId.ToString();

            OleDbCommand cmd = new OleDbCommand(query_cmd, this.dbConnection);
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Builds one MessageFolderItem per row of MESSAGE_MYFOLDER.
        /// </summary>
        public ObservableCollection<MessageFolderItem> GetMessageFolderList()
        {
            ObservableCollection<MessageFolderItem> ret = new ObservableCollection<MessageFolderItem>();

            string query = "SELECT * FROM MESSAGE_MYFOLDER";

            OleDbCommand cmd = new OleDbCommand(query, this.dbConnection);
            OleDbDataReader reader = null;

            try
            {
                // A missing table or a closed connection makes ExecuteReader throw, and an empty
                // collection is returned.
                reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (OleDbException)
            {
                return ret;
            }
            catch (InvalidOperationException)
            {
                return ret;
            }


            // This loop is not inside a try block, so a bad number in ID, DEVICE_ID, SUID or
            // PARENT_ID throws to the caller.
            while (reader.Read())
            {
                // Empty or unknown MODE and ATTRIBUTE values fall back to Home and NORMAL.
                SMSMode mode = SMSMode.Home;
                AttributeType attib = AttributeType.NORMAL;

                string temp = reader["MODE"].ToString();
                if (temp.Length > 0)
                {
                    switch (temp)
                    {
                        case "Home": mode = SMSMode.Home; break;
                        case "Business": mode = SMSMode.Business; break;
                        default: break;
                    }
                }

                temp = reader["ATTRIBUTE"].ToString();
                if (temp.Length > 0)
                {
                    switch (temp)
                    {
                        case "NORMAL": attib = AttributeType.NORMAL; break;
                        case "READ_ONRY": attib = AttributeType.READ_ONRY; break;
                        case "DISABLE_DEL": attib = AttributeType.DISABLE_DEL; break;
                        case "HIDDEN": attib = AttributeType.HIDDEN; break;
                        case "LOCK": attib = AttributeType.LOCK; break;
                        default: break;
                    }
                }

                int id = 0, device_id = 0, suid = 0, parent_id = 0; ;
                temp = reader["ID"].ToString();
                if (temp.Length > 0) id = Int32.Parse(temp);

                temp = reader["DEVICE_ID"].ToString();
                if (temp.Length > 0) device_id = Int32.Parse(temp);

                temp = reader["SUID"].ToString();
                if (temp.Length > 0) suid = Int32.Parse(temp);

                temp = reader["PARENT_ID"].ToString();
                if (temp.Length > 0) parent_id = Int32.Parse(temp);


                // Empty numeric columns come through as 0.
                MessageFolderItem data = new MessageFolderItem(id, device_id, reader["DEVICE_NAME"].ToString(), suid, mode, reader["NAME"].ToString(), parent_id, attib);

                ret.Add(data);

            }

            // Because of CloseConnection, this also closes the shared connection.
            reader.Close();
            return ret;
        }
    }
}
