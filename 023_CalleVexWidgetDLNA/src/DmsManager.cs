/*
 * Manages a UDP conversation over loopback with a local media-server Windows service. The
 * singleton binds two loopback sockets when it is created. The command methods each fill a
 * dms_msg_t with an application type, a command number, a length and a payload, then hand it to
 * WinDMSMsgSndRcv. That method serializes the message, lets AdvSndRcvData retry the exchange, and
 * loads the reply back into the same message object, from which fields are read at fixed offsets.
 * StartCallBack runs a background thread that receives notifications on the second socket, then
 * tells the service that socket's port. Most failures are logged through Global.DebugLog and
 * become 302, empty or zero outputs rather than exceptions.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.ServiceProcess;

using System.Windows.Threading;


using CalleVex.Media;

using CalleVex.UAC;
using System.Security.Principal;

using CalleVex.Common.Resources;

namespace CalleVex.Widget.DLNA
{
    public class DmsManager
    {
        #region C Common definition

        public const int CD_ACTION				= 0;	/**< owner direction - UPnP action request */
        public const int CD_QUERY              	= 1;	/**< owner direction - UPnP query request (absent in UPnP version 1.0) */
        public const int CD_EVENTMSG         	= 2;	/**< device -> control point, eventing */
        public const int CD_MODERATED_EVENT_SENT= 3;	/**< internal use only */
        public const int CD_POSTDATA            = 4;	/**< device <-> control point, presentation data */
        public const int CD_DELDATA             = 5;	/**< Brad only, any Post data delete operation for this URI must be denied */
	    public const int CD_ACL_NOTIFY			= 6;	/**< Brad only, ACL notification*/

	    /* Generic Mapping for Files and Directory. File and Directory have the same Access Masks */

	    public const Int64 DELETE				= 0x00010000;
	    public const Int64 READ_CONTROL			= 0x00020000;
	    public const Int64 WRITE_DAC			= 0x00040000;
	    public const Int64 WRITE_OWNER			= 0x00080000;
	    public const Int64 SYNCHRONIZE			= 0x00100000;
	    public const Int64 STANDARD_RIGHTS_REQUIRED = 0x000F0000;

	    public const Int64 STANDARD_RIGHTS_READ			= 0x00020000;   // (READ_CONTROL)
	    public const Int64 STANDARD_RIGHTS_WRITE		= 0x00020000;   // (READ_CONTROL)
	    public const Int64 STANDARD_RIGHTS_EXECUTE		= 0x00020000;   // (READ_CONTROL)

	    /// <summary>
	    /// Equals STANDARD_RIGHTS_REQUIRED combined with SYNCHRONIZE: 0x000F0000 | 0x00100000 =
	    /// 0x001F0000.
	    /// </summary>
	    public const Int64 STANDARD_RIGHTS_ALL		= 0x001F0000;

	    public const Int64 SPECIFIC_RIGHTS_ALL			= 0x0000FFFF;

	    /*
	     *  Service Control Manager object specific access types
	     */
	    public const Int64 SERVICE_QUERY_CONFIG			= 0x00000001;
	    public const Int64 SERVICE_CHANGE_CONFIG		= 0x00000002;
	    public const Int64 SERVICE_QUERY_STATUS			= 0x00000004;
	    public const Int64 SERVICE_ENUMERATE_DEPENDENTS		= 0x00000008;
	    public const Int64 SERVICE_START				= 0x00000010;
	    public const Int64 SERVICE_STOP					= 0x00000020;

	    public const Int64 SERVICE_PAUSE_CONTINUE		= 0x00000040;
	    public const Int64 SERVICE_INTERROGATE			= 0x00000080;
	    public const Int64 SERVICE_USER_DEFINED_CONTROL	= 0x00000100;

	    /// <summary>
	    /// STANDARD_RIGHTS_REQUIRED plus all nine service flags above; 0x001 through 0x100 add up
	    /// to 0x1FF, giving 0x000F01FF.
	    /// </summary>
	    public const Int64 _SERVICE_ALL_ACCESS			= 0x000F01FF;

        /// <summary>
        /// Passed to getServiceStatus by StartCallBack; it must match the name the service control
        /// manager knows, or the lookup fails and the status reads as Stopped.
        /// </summary>
        public const string DmsServiceName = "QUAVILOR KiesAllShare Service";

        #endregion


	    #region Static Object

        private static DmsManager instance = null;

        /// <summary>
        /// Creates the shared instance lazily under a lock on the type, so concurrent first calls
        /// build only one and the constructor's socket binding runs once through this path.
        /// </summary>
        public static DmsManager Instance
        {
            get
            {
                lock (typeof(DmsManager))
                {
                    if (instance == null)
                    {
                        instance = new DmsManager();
                    }
                    return instance;
                }
            }
        }

        #endregion

        #region Preprocesser
        
        private Thread callBackThread = null;
        private static byte[] data = new byte[1024];    // UDP Socket 수신 BufferSize
        
        private static IPEndPoint sender         = new IPEndPoint(IPAddress.Any, 0);
       	/// <summary>
       	/// Shared out-parameter for ReceiveFrom in AdvSndRcvData; every reply overwrites it with
       	/// the sender's address, and all calls use the same object.
       	/// </summary>
       	private static EndPoint remote           = (EndPoint)sender;
        private static int size				     = 30;
        
        private static Socket sockSelect		 = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        /// <summary>
        /// Both sockets are static and are bound by the constructor; ThreadProc reads notifications
        /// from this one, and its port is the value sent by send_DMS_MSG_CMD_BIND_APP_NOTIF_PORT.
        /// </summary>
        private static Socket sockNotifyRecv     = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        
        
        private static int portSelect			 = 0;
        private static int portNotifyRecv        = 0;

        #endregion

        #region Properties

        /// <summary>
        /// Send용 소켓
        /// </summary>
        public static Socket SockSelect
        {
            get { return DmsManager.sockSelect; }
        }

        /// <summary>
        /// Notify 수신용 소켓
        /// </summary>
        public static Socket SockNotifRecv
        {
            get { return DmsManager.sockNotifyRecv; }
        }

        /// <summary>
        /// Send용 소켓의 Port
        /// </summary>
        public static int PortSelect
        {
            get { return DmsManager.portSelect; }
            set { DmsManager.portSelect = value; }
        }

        /// <summary>
        /// Notify용 수신 Port
        /// </summary>
        public static int PortNotifyRecv
        {
            get { return DmsManager.portNotifyRecv; }
            set { DmsManager.portNotifyRecv = value; }
        }

        #endregion Properties

        /// <summary>
        /// 생성자
        /// </summary>
        public DmsManager()
        {
            // Port 0 lets the OS choose a free ephemeral port, so binding both sockets with this
            // one endpoint still gives each its own port, read back from LocalEndPoint.
            IPEndPoint endpoint = new IPEndPoint(IPAddress.Parse("127.0.0.1"), 0);
           
            SockSelect.Bind(endpoint);
            PortSelect = ((IPEndPoint)SockSelect.LocalEndPoint).Port;

            SockNotifRecv.Bind(endpoint);
            PortNotifyRecv = ((IPEndPoint)SockNotifRecv.LocalEndPoint).Port;
        }

        #region DMS Thread

        public void StartCallBack() //UIThread
        {
            // Starts the listener at most once, because a second call sees CallBackThread already
            // set, even after StopCallBack. Nothing starts unless
            // DLNARegistryManager.GetServiceState reports true and the service is Running, and in
            // that case a later call can try again.
            try
            {
                if (CallBackThread == null)
                {
                    bool bServerState = DLNARegistryManager.GetServiceState("DMS_STATE", 1);
                    if (bServerState)
                    {
                        
                        ServiceControllerStatus _serviceStatus = Instance.getServiceStatus(DmsManager.DmsServiceName);
                        if (_serviceStatus == ServiceControllerStatus.Running)
                        {
                            // Marked as a background thread so it does not keep the process alive
                            // while it sits blocked in a receive.
                            CallBackThread = new Thread(new ThreadStart(ThreadProc));
                            CallBackThread.IsBackground = true;
                            CallBackThread.Start();
                            // Sent after the thread starts, so the service learns which local port
                            // receives notifications; the result of this exchange is not checked.
                            send_DMS_MSG_CMD_BIND_APP_NOTIF_PORT(PortNotifyRecv);
                        }
                        
                    }
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }
     
        public void StopCallBack()  //UIThread
        {
            try
            {
                if (CallBackThread != null && CallBackThread.IsAlive)
                {
                    // Abort ends the blocked receive loop; CallBackThread keeps its reference, so
                    // StartCallBack's null check will not start a replacement.
                    CallBackThread.Abort();
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        public ServiceControllerStatus getServiceStatus(string serviceName)
        {
            // Any failure maps to Stopped. That includes a service that is not installed, whose
            // Status access throws, so callers cannot tell a missing service from a stopped one.
            try
            {
                ServiceController _serviceController = new ServiceController(serviceName);
                if (_serviceController != null)
                    return _serviceController.Status;
                return ServiceControllerStatus.Stopped;
            }
            catch (Exception ex)
            {
                return ServiceControllerStatus.Stopped;
            }
        }

        /// <summary>
        /// 윈도우 어플리케이션을 위한 DMS API
        /// </summary>
        /// <returns> DMS_MSG_CMD_GET_SERVER_NAME 내용 조회 </returns>
        public void send_DMS_MSG_CMD_GET_SERVER_NAME(ref string serverName)
        {
            try
            {
                dms_msg_t msg = new dms_msg_t();
                msg.appt = upnp_app_t.UPNP_APP_UI;
                // Command 13 with an empty payload; the name comes back in msg.data.
                msg.cmmd = 13;
                msg.leng = 0;
                int result = this.WinDMSMsgSndRcv(msg, 10);

                // The reply length counts one byte beyond the name, so leng - 1 bytes are decoded;
                // for example, leng 9 yields an 8-byte UTF-8 name. The result is not checked:
                // after a failed exchange msg.leng is still 0, the size -1 makes the allocation
                // throw, and the catch sets serverName to empty.
                byte[] serverNameLength = new byte[msg.leng - 1];

                Buffer.BlockCopy(msg.data, 0, serverNameLength, 0, msg.leng - 1);
                serverName = Encoding.UTF8.GetString(serverNameLength);
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
                serverName = "";
            }
        }


        /// <summary>
        /// 윈도우 어플리케이션을 위한 DMS API 
        /// </summary>
        /// <returns> DMS_MSG_CMD_SET_SERVER_NAME 내용 설정 </returns>
        public void send_DMS_MSG_CMD_SET_SERVER_NAME(string serverName)
        {
            try
            {
                byte[] serverNameLength = System.Text.Encoding.UTF8.GetBytes(serverName);
                dms_msg_t msg = new dms_msg_t();
                msg.appt = upnp_app_t.UPNP_APP_UI;
                msg.cmmd = 14;
                // leng counts one byte more than the UTF-8 text, matching the leng - 1 that the
                // get commands strip from replies; the reply itself is ignored.
                msg.leng = serverNameLength.Length + 1;
                Buffer.BlockCopy(serverNameLength, 0, msg.data, 0, serverNameLength.Length);

                int result = this.WinDMSMsgSndRcv(msg, 10);
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }

        }

        /// <summary>
        /// 윈도우 어플리케이션을 위한 DMS API
        /// </summary>
        /// <returns> DMS_MSG_CMD_GET_DEVICE_LIST 내용 조회 ? 전체 주소록의 콘트롤 포인트 IP,Device-Name,Mac-Address,허용/차단 상태를 전송</returns>
        public void send_DMS_MSG_CMD_GET_DEVICE_LIST(DeviceList deviceList, upnp_acl_t type)	// UPNP_ACL_P 허용, UPNP_ACL_D 차단,  UPNP_ACL_A 미등록
        {
            try
            {
                dms_msg_t msg = new dms_msg_t();
                msg.appt = upnp_app_t.UPNP_APP_UI;
                msg.cmmd = 6;
                msg.leng = 0;

                // The ACL type goes into the first 4 bytes of data in host byte order, while leng
                // stays 0.
                byte[] buf = System.BitConverter.GetBytes((int)type);
                Buffer.BlockCopy(buf, 0, msg.data, 0, buf.Length);

                int result = this.WinDMSMsgSndRcv(msg, 10);
                // A failed exchange returns here, leaving deviceList unchanged.
                if (result != 0)
                    return;

                // The reply holds a 4-byte entry count at offset 0, then that many fixed 66-byte
                // entries. For example, a count of 3 reads entries at offsets 4, 70 and 136. An
                // entry running past the end of data makes BlockCopy throw, and the entries
                // already added stay in deviceList.
                int deviceCount = System.BitConverter.ToInt32(msg.data, 0);
                upnp_acl_entry_t[] AclEntryArray = new upnp_acl_entry_t[deviceCount];

                int indexPos = 4;
                // One 66-byte scratch buffer is reused for every entry, and FromByte loads the
                // current entry from it each time.
                byte[] tempAcl = new byte[66];
                for (int index = 0; index < deviceCount; index++)
                {
                    Buffer.BlockCopy(msg.data, indexPos, tempAcl, 0, 66);
                    indexPos += 66;

                    if (tempAcl != null)
                    {
                        if (AclEntryArray[index] == null)
                            AclEntryArray[index] = new upnp_acl_entry_t();

                        AclEntryArray[index].FromByte(tempAcl);
                    }

                    if (AclEntryArray[index] != null)
                    {
                        DeviceInformation tempDeviceInformation = new DeviceInformation();

                        tempDeviceInformation.IpAddr = Encoding.UTF8.GetString(AclEntryArray[index].getIpAddr());
                        tempDeviceInformation.MacAddr = Encoding.UTF8.GetString(AclEntryArray[index].getMacAddr());
                        // Device names are NUL-padded, so trailing zero chars are trimmed; IpAddr
                        // keeps its padding and is trimmed only when building DisplayName.
                        tempDeviceInformation.DeviceName = Encoding.UTF8.GetString(AclEntryArray[index].getDevName()).TrimEnd(new char[] { (char)0x00 });

                        char[] temp = {(char)0x00};
                        tempDeviceInformation.DisplayName = tempDeviceInformation.DeviceName + " (" + tempDeviceInformation.IpAddr.Trim(temp) + ")";

                        // The state follows the requested list type, not the entry: only a
                        // UPNP_ACL_D request marks devices as blocked (false).
                        if ((upnp_acl_t)type == upnp_acl_t.UPNP_ACL_D)
                            tempDeviceInformation.DeviceState = false;
                        else
                            tempDeviceInformation.DeviceState = true;

                        // Entries are appended; the caller's list is not cleared first.
                        deviceList.Add(tempDeviceInformation);
                    }
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// 윈도우 어플리케이션을 위한 DMS API
        /// <param name="deviceName"></param>
        /// </summary>
        /// <returns> DMS_MSG_CMD_ACCP_DEV 내용 조회 ? 허용 명령 전송</returns>
        /// 
        public int send_DMS_MSG_CMD_ACCP_DEV(byte[] ipAddress, byte[] macAddress, byte[] deviceName)
        {
            try
            {
                upnp_acl_commd_req_t _tempMsg = new upnp_acl_commd_req_t();      //명령상세정보
                _tempMsg.setCommand(upnp_acl_commd_t.UPNP_ACL_COMMD_ALW_CP);    //허용 
                // ipAddress must hold at least 16 bytes and macAddress at least 18, or BlockCopy
                // throws and 302 is returned; exactly those counts go into the request's fixed
                // fields.
                Buffer.BlockCopy(ipAddress, 0, _tempMsg.getIpAddress(), 0, 16);
                Buffer.BlockCopy(macAddress, 0, _tempMsg.getMacAddress(), 0, 18);

                // Names are cut to 31 bytes: a 40-byte name sends its first 31 bytes, and a
                // 10-byte name is copied whole.
                if (deviceName.Length < 31)
                    Buffer.BlockCopy(deviceName, 0, _tempMsg.getDeviceName(), 0, deviceName.Length);
                else
                    Buffer.BlockCopy(deviceName, 0, _tempMsg.getDeviceName(), 0, 31);


                // Command 10 allows the device. The deny and remove methods below build the same
                // request and differ only in setCommand and in command numbers 11 and 12.
                int result = this.send_UPNP_ACL_COMMAND_REQ(_tempMsg, 10);
                return result;
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
                // 302 is also what WinDMSMsgSndRcv returns when no reply arrives, so callers see
                // exceptions and timeouts the same way.
                return 302;
            }
        }

        /// <summary>
        /// 윈도우 어플리케이션을 위한 DMS API
        /// <param name="deviceName"></param>
        /// </summary>
        /// <returns> DMS_MSG_CMD_DENY_DEV 내용 조회 ? 거부 명령 전송</returns>
        public int send_DMS_MSG_CMD_DENY_DEV(byte[] ipAddress, byte[] macAddress, byte[] deviceName)
        {
            try
            {
                upnp_acl_commd_req_t _tempMsg = new upnp_acl_commd_req_t();
                _tempMsg.setCommand(upnp_acl_commd_t.UPNP_ACL_COMMD_DEN_CP);
                Buffer.BlockCopy(ipAddress, 0, _tempMsg.getIpAddress(), 0, 16);
                Buffer.BlockCopy(macAddress, 0, _tempMsg.getMacAddress(), 0, 18);

                if (deviceName.Length < 31)
                    Buffer.BlockCopy(deviceName, 0, _tempMsg.getDeviceName(), 0, deviceName.Length);
                else
                    Buffer.BlockCopy(deviceName, 0, _tempMsg.getDeviceName(), 0, 31);


                int result = this.send_UPNP_ACL_COMMAND_REQ(_tempMsg, 11);
                return result;
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
                return 302;
            }
        }

        /// <summary>
        /// 윈도우 어플리케이션을 위한 DMS API
        /// <param name="deviceName"></param>
        /// </summary>
        /// <returns> DMS_MSG_CMD_REMV_DEV 내용 조회 ? 등록 해제 명령 전송</returns>	
        public int send_DMS_MSG_CMD_REMV_DEV(byte[] ipAddress, byte[] macAddress, byte[] deviceName)
        {
            try
            {
                upnp_acl_commd_req_t _tempMsg = new upnp_acl_commd_req_t();
                _tempMsg.setCommand(upnp_acl_commd_t.UPNP_ACL_COMMD_REM_CP);
                Buffer.BlockCopy(ipAddress, 0, _tempMsg.getIpAddress(), 0, 16);
                Buffer.BlockCopy(macAddress, 0, _tempMsg.getMacAddress(), 0, 18);

                if (deviceName.Length < 31)
                    Buffer.BlockCopy(deviceName, 0, _tempMsg.getDeviceName(), 0, deviceName.Length);
                else
                    Buffer.BlockCopy(deviceName, 0, _tempMsg.getDeviceName(), 0, 31);

                int result = this.send_UPNP_ACL_COMMAND_REQ(_tempMsg, 12);

                return result;
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
                return 302;
            }
        }

        /// <summary>
        /// Wraps a serialized ACL request as the payload of a dms_msg_t; dms_msg_cmmd selects the
        /// service command, which is 10, 11 or 12 from the methods above.
        /// </summary>
        public int send_UPNP_ACL_COMMAND_REQ(upnp_acl_commd_req_t acl_cmd_msg, int dms_msg_cmmd)
        {
            try
            {
                dms_msg_t msg = new dms_msg_t();
                msg.appt = upnp_app_t.UPNP_APP_UI;  //윈도우 어플
                msg.cmmd = dms_msg_cmmd;
                // ToByte must return at least 78 bytes; exactly 78 are copied and leng declares
                // that size.
                msg.leng = 78;

                Buffer.BlockCopy(acl_cmd_msg.ToByte(), 0, msg.data, 0, 78);

                // WinDMSMsgSndRcv returns 0 on success and 302 when no reply is received.
                int result = this.WinDMSMsgSndRcv(msg, 10);
                return result;
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
                return 302;
            }
        }

        /// <summary>
        /// 윈도우 어플리케이션을 위한 DMS API
        /// </summary>
        /// <returns> 컨텐츠 디렉토리 추가/삭제에 대한 UI 화면 컨텐츠 목록 조회 </returns>
        public void send_DMS_MSG_CMD_GET_CURR_DIR_LIST(ref string currDirList)
        {
            try
            {
                dms_msg_t msg = new dms_msg_t();
                msg.appt = upnp_app_t.UPNP_APP_UI;
                msg.cmmd = 0;
                msg.leng = 0;
                int result = this.WinDMSMsgSndRcv(msg, 10);

                byte[] temp = new byte[msg.leng];
                // The first 4 bytes of the reply are skipped, and leng bytes from offset 4 form
                // the list text with no terminator byte removed. After a failed exchange leng is
                // 0, so currDirList becomes an empty string.
                Buffer.BlockCopy(msg.data, 4, temp, 0, msg.leng);
                currDirList = Encoding.UTF8.GetString(temp);
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// 윈도우 어플리케이션을 위한 DMS API
        /// </summary>
        /// <returns> DMS_MSG_CMD_ADD_DIR 내용 추가 </returns>
        public void send_DMS_MSG_CMD_ADD_DIR(string directoryName)
        {
            try
            {
                byte[] directoryNameToByte = System.Text.Encoding.UTF8.GetBytes(directoryName);
                dms_msg_t msg = new dms_msg_t();
                msg.appt = upnp_app_t.UPNP_APP_UI;
                msg.cmmd = 1;
                // Command 1 adds the directory; callers get no success indication, and failures
                // appear only in the debug log.
                msg.leng = directoryNameToByte.Length + 1;
                Buffer.BlockCopy(directoryNameToByte, 0, msg.data, 0, directoryNameToByte.Length);
                int result = this.WinDMSMsgSndRcv(msg, 10);	// result = 0 되야함

                byte[] temp = new byte[msg.leng];
                Buffer.BlockCopy(msg.data, 0, temp, 0, msg.leng);
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// 윈도우 어플리케이션을 위한 DMS API
        /// </summary>
        /// <returns> DMS_MSG_CMD_CANCEL_DIR 내용 삭제 </returns>
        public void send_DMS_MSG_CMD_CANCEL_DIR(string directoryName)
        {
            try
            {
                byte[] directoryNameToByte = System.Text.Encoding.UTF8.GetBytes(directoryName);
                dms_msg_t msg = new dms_msg_t();
                msg.appt = upnp_app_t.UPNP_APP_UI;
                // Command 2 removes a directory, using the same payload layout as the add command.
                msg.cmmd = 2;
                msg.leng = directoryNameToByte.Length + 1;
                Buffer.BlockCopy(directoryNameToByte, 0, msg.data, 0, directoryNameToByte.Length);
                int result = this.WinDMSMsgSndRcv(msg, 10);	// result = 0 되야함

                byte[] temp = new byte[msg.leng];
                Buffer.BlockCopy(msg.data, 0, temp, 0, msg.leng);
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// 윈도우 어플리케이션을 위한 DMS API
        /// </summary>
        /// <returns> DMS_MSG_CMD_GET_UPLOAD_DIR 내용 조회  </returns>
        public void send_DMS_MSG_CMD_GET_UPLOAD_DIR(ref string directoryName)
        {
            try
            {
                dms_msg_t msg = new dms_msg_t();
                msg.appt = upnp_app_t.UPNP_APP_UI;
                // Command 15; when the exchange fails, directoryName keeps whatever value the
                // caller passed in.
                msg.cmmd = 15;
                msg.leng = 0;


                int result = this.WinDMSMsgSndRcv(msg, 10);
                if (result == 0)
                {
                    // Decoded only when result is 0. An empty reply with result 0 still reaches
                    // the negative-size path and ends in the catch.
                    byte[] directoryNameLength = new byte[msg.leng - 1];

                    Buffer.BlockCopy(msg.data, 0, directoryNameLength, 0, msg.leng - 1);
                    directoryName = Encoding.UTF8.GetString(directoryNameLength);
                }
                else
                {
                    Global.DebugLog("Fail to get UPLOAD_FOLDER. RESULT=" + result);
                }
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// 윈도우 어플리케이션을 위한 DMS API
        /// </summary>
        /// <returns> DMS_MSG_CMD_SET_UPLOAD_DIR 내용 설정 </returns>
        public void send_DMS_MSG_CMD_SET_UPLOAD_DIR(string directoryName)
        {
            try
            {
                byte[] directoryNameLength = System.Text.Encoding.UTF8.GetBytes(directoryName);
                dms_msg_t msg = new dms_msg_t();
                msg.appt = upnp_app_t.UPNP_APP_UI;
                // Command 16, with the same name-plus-one-byte length rule as setting the server
                // name.
                msg.cmmd = 16;
                msg.leng = directoryNameLength.Length + 1;
                Buffer.BlockCopy(directoryNameLength, 0, msg.data, 0, directoryNameLength.Length);

                int result = this.WinDMSMsgSndRcv(msg, 10);
                if (result != 0)
                    Global.DebugLog("Fail to set UPLOAD FOLDER. RESULT=" + result);
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// 윈도우 어플리케이션을 위한 DMS API
        /// </summary>
        /// <returns> DMS_MSG_CMD_BUILD_DB 내용 조회 ? DB 생성 요청 명령 전송 </returns>
        public int send_DMS_MSG_CMD_BUILD_DB()
        {
            try
            {
                dms_msg_t msg = new dms_msg_t();
                msg.appt = upnp_app_t.UPNP_APP_UI;
                // Command 3 requests a database build and returns the exchange result, which is 0
                // or 302.
                msg.cmmd = 3;
                msg.leng = 0;

                int result = this.WinDMSMsgSndRcv(msg, 10);
                if (result != 0)
                {
                    Global.DebugLog("RESULT=" + result);
                }

                return result;
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
                return 302;
            }
        }

        /// <summary>
        /// 윈도우 어플리케이션을 위한 DMS API
        /// </summary>
        /// <returns> DMS_MSG_CMD_GET_BUILD_STATUS 내용 조회 ? DB 갱신 상태 및 DB 항목 조회 명령 전송 </returns>
        public int send_DMS_MSG_CMD_GET_BUILD_STATUS(out Int32 isFinished, out Int32 count)
        {
            try
            {
                dms_msg_t msg = new dms_msg_t();
                msg.appt = upnp_app_t.UPNP_APP_UI;
                msg.cmmd = 24;
                msg.leng = 0;
                int result = this.WinDMSMsgSndRcv(msg, 10);

                if (result == 0)
                {
                    // The reply carries two 4-byte ints: the finished flag at offset 0 and the
                    // item count at offset 4. An empty reply with result 0 makes this allocation
                    // throw, and the catch returns 302 with both outputs set to 0.
                    byte[] returnCount = new byte[msg.leng - 1];

                    Buffer.BlockCopy(msg.data, 0, returnCount, 0, msg.leng - 1);

                    isFinished = System.BitConverter.ToInt32(msg.data, 0);		//Is Finished EnumerateObjects - 0  or 1
                    count = System.BitConverter.ToInt32(msg.data, 4);			//Count
                    return result;
                }
                else
                {
                    isFinished = 0;
                    count = 0;
                    Global.DebugLog("RESULT=" + result);
                    return result;
                }
            }
            catch (Exception ex)
            {
                isFinished = 0;
                count = 0;
                Global.DebugLog(ex.ToString());
                return 302;
            }
        }

        /// <summary>
        /// 윈도우 어플리케이션을 위한 DMS API
        /// </summary>
        /// <returns> DMS_MSG_CMD_SET_FORCE_SYNC_STOP GET-BUILD-STATUS 화면이 종료되거나, 취소할View경우. 강제로 DB갱신을 종료시키는 명령 </returns>
        public int send_DMS_MSG_CMD_SET_FORCE_SYNC_STOP()
        {
            try
            {
                dms_msg_t msg = new dms_msg_t();
                msg.appt = upnp_app_t.UPNP_APP_UI;
                // Command 25 asks the service to stop a running database update; success is only
                // logged.
                msg.cmmd = 25;
                msg.leng = 0;
                int result = this.WinDMSMsgSndRcv(msg, 10);
                if (result == 0)
                {
                    Global.DebugLog("SUCCESS TO STOP UPDATING DB");
                }

                return result;
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
                return 302;
            }
        }

        /// <summary>
        /// 윈도우 어플리케이션을 위한 DMS API
        /// </summary>
        /// <returns> DMS_MSG_CMD_GET_UDN 내용 조회  </returns>
        public void send_DMS_MSG_CMD_GET_UDN(ref string udn)
        {
            try
            {
                dms_msg_t msg = new dms_msg_t();
                msg.appt = upnp_app_t.UPNP_APP_UI;
                // Command 17, decoded like the server name, except that on any exception udn keeps
                // the caller's value instead of being cleared.
                msg.cmmd = 17;
                msg.leng = 0;
                int result = this.WinDMSMsgSndRcv(msg, 10);

                byte[] udnLength = new byte[msg.leng - 1];

                Buffer.BlockCopy(msg.data, 0, udnLength, 0, msg.leng - 1);
                udn = Encoding.UTF8.GetString(udnLength);
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }
        /// <summary>
        /// 윈도우 어플리케이션을 위한 DMS API
        /// </summary>
        /// <returns> DMS_MSG_CMD_BIND_APP_NOTIF_PORT 내용 설정 </returns>

        public void send_DMS_MSG_CMD_BIND_APP_NOTIF_PORT(int port)
        {
            try
            {
                byte[] portByte = System.BitConverter.GetBytes(port);
                dms_msg_t msg = new dms_msg_t();
                msg.appt = upnp_app_t.UPNP_APP_UI;
                msg.cmmd = 21;
                msg.leng = 4;	// 1 Byte shift(Big-Endian shift)
                // BitConverter gives host byte order. On a little-endian host, port 8080 (0x1F90)
                // becomes 90 1F 00 00, and swapping the first two bytes sends 1F 90 00 00, with
                // the low 16 bits in network order. A port never exceeds 65535, so bytes 2 and 3
                // stay 0.
                msg.data[0] = portByte[1];
                msg.data[1] = portByte[0];
                msg.data[2] = portByte[2];
                msg.data[3] = portByte[3];

                int result = this.WinDMSMsgSndRcv(msg, 10);
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }
        }

        #endregion

        ////////////////////////////////////////////////////////////////////////////////
        //
        // API between Native Application and DMS 
        // 
        ////////////////////////////////////////////////////////////////////////////////
        #region DMS - API

        /// <summary>
        /// 윈도우 어플리케이션을 위한 DMS API
        /// </summary>
        /// <returns> 
        /// Integer, 호출 성공 여부 (0:성공, 그 이외의 경우 에러) </returns>
        private int WinDMSMsgSndRcv(dms_msg_t msg, int sec)
        {
            // The result is 0 whenever any reply bytes arrived, and 302 for no reply or any
            // exception; callers in this class therefore only ever see these two codes.
            int result = 302;
            try
            {
                // Requests always go to fixed UDP port 6355 on loopback.
                IPEndPoint iep = new IPEndPoint(IPAddress.Parse("127.0.0.1"), 6355);

                // Each call uses a fresh unbound socket; SendTo binds it to an ephemeral port, and
                // the reply comes back to that port.
                Socket sock = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

                // ReceiveTimeout is in milliseconds, so sec is converted before it is set.
                sock.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, sec * 1000);

                // The request array doubles as the receive buffer, so a reply longer than the
                // serialized request does not fit and fails the receive with error 10040.
                byte[] buf = msg.ToByte();

                int ret = AdvSndRcvData(sock, buf, iep);

                if (ret > 0)
                {
                    // The reply has overwritten buf in place, and FromByte reloads msg from it;
                    // this is how callers read leng and data after the call.
                    msg.FromByte(buf);
                    result = 0;
                }

                sock.Close();

            }
            catch (SocketException ex)
            {
                Global.DebugLog(ex.ToString());
            }
            catch (ArgumentNullException ex)
            {
                Global.DebugLog(ex.ToString());
            }
            catch (NullReferenceException ex)
            {
                Global.DebugLog(ex.ToString());
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.ToString());
            }

            return result;
        }

        /// <summary>
        /// 윈도우 어플리케이션을 위한 DMS API
        /// 네트웍 상황에 따라 메세지요청, 응답에 차이가 발생 - > 반복 처리  최대 5번 반복
        /// </summary>
        /// <returns> 
        /// Integer, 수신한 바이트 수 (0: 실패) </returns>
        private int AdvSndRcvData(Socket s, byte[] message, EndPoint rmtdevice)
        {
            // Each try resends the whole message and waits one ReceiveTimeout for a reply, and
            // after five failed tries 0 is returned. With the 10-second timeout every caller
            // passes, a silent service costs about 50 seconds.
            int ret = 0;
            int trycount = 0;
            int sl = 0;
            while (true)
            {
                try
                {
                    sl = s.SendTo(message, message.Length, SocketFlags.None, rmtdevice);
                    // The reply is written into message itself, and the static remote is
                    // overwritten with the sender.
                    ret = s.ReceiveFrom(message, ref remote);

                }
                catch (SocketException se)
                {
                    // 10054 is WSAECONNRESET, which Windows raises on a UDP socket after an
                    // earlier send reached a closed port, and 10040 is WSAEMSGSIZE, a reply larger
                    // than the buffer. Other socket errors, such as a receive timeout, just count
                    // as a failed try.
                    if (se.ErrorCode == 10054)
                    {
                        ret = 0;
                        Global.DebugLog("SocketException:10054");
                    }
                    else if (se.ErrorCode == 10040)
                    {
                        size += 10;
                        ret = 0;
                        Global.DebugLog("SocketException:10040");
                    }
                }
                catch (Exception ex)
                {
                    Global.DebugLog(ex.ToString());
                }

                if (ret > 0)
                    return ret;

                trycount++;

                if (trycount > 4)   //try 5 times
                    return 0;
            }
        }

        #endregion

        #region DMS - Notify

        /// <summary>
        /// Blocks until one datagram arrives, since this class sets no receive timeout on the
        /// socket. Returns true even when zero bytes arrived, leaving notfMsg unfilled, and false
        /// only on an exception, such as a datagram larger than 88 bytes or a socket closed during
        /// the call.
        /// </summary>
        public static bool ReceiveNotify(Socket sock, dms_notf_t notfMsg)
        {
            IPEndPoint senderNotif = new IPEndPoint(IPAddress.Any, 0);
            EndPoint remoteNotif = (EndPoint)senderNotif;

            byte[] buffer = new byte[88];

            try
            {
                int ret = sock.ReceiveFrom(buffer, ref remoteNotif);

                if (ret > 0)
                    notfMsg.FromByte(buffer);
            }
            catch (Exception ex)
            {
                Global.DebugLog(ex.Message);
                return false;
            }
            return true;
        }


        #endregion

        #region DMS - Callback Thread

        /// <summary>
        /// Device  -> Controlpoint Notify가 포함된 Protocol의 수신
        /// </summary>
        public static bool CbThreadRunning = true;
        public Thread CallBackThread
        {
            get { return callBackThread; }
            set { callBackThread = value; }
        }

        /// <summary>
        /// CbThreadRunning is checked only between receives, so clearing it ends the loop only
        /// after the next receive returns; a failed receive is retried at once.
        /// </summary>
        public static void ThreadProc()
        {
            while (CbThreadRunning)
            {
                dms_notf_t notfMsg = new dms_notf_t();
                if (ReceiveNotify(SockNotifRecv, notfMsg))
                {
                    DMSNotifCB(notfMsg);
                }
            }
        }

        private static int DMSNotifCB(dms_notf_t notf_msg)
        {
            // Decodes the ACL payload from DATA, then branches on NOTF: type 0 returns with no
            // further work and any other type is logged. Returns -1 for a null message and 0
            // otherwise, and ThreadProc ignores the value.
            upnp_acl_event_notif_t aclNotfMsg = new upnp_acl_event_notif_t();
            if (notf_msg != null)
            {
                aclNotfMsg.FromByte(notf_msg.DATA);
            }
            else
            {
                return -1;
            }

            int notfType = notf_msg.NOTF;

            switch (notfType)
            {
                case 0:
                    break;

                default:
                    Global.DebugLog("NOT implemented Event" + notf_msg.NOTF);
                    break;
            }

            return 0;
        }
    }
    #endregion
}
