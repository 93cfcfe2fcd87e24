/*
 * Defines the constants and fixed byte layouts for messages exchanged with a separate media-server
 * component: error codes built from base values, command numbers, buffer sizes and enums for
 * application type and access control. Each message class turns its fields into a byte array or
 * reads them back at fixed offsets. Integers go through BitConverter, so they use the machine's
 * byte order. Every FromByte catches any exception and returns false, so a too-short buffer is
 * reported as false rather than thrown. Fields read before the failure stay overwritten.
 */
using System;

using System.Text;
using System.Data;
using System.Windows.Threading;
namespace CalleVex.Widget.DLNA
{
    class DSAPI
    {
        #region Consts

        public const string WINDMS_LIB_NAME = "WiselinkPro Lib";
        public const int MAX_WINDMS_LIB_NAME_SIZE = 64;
        public const int WINDMS_LIB_MAJ_VER = 0;
        public const int WINDMS_LIB_MIN_VER = 9;

        /// <summary>
        /// Library errors are WINDMS_ERR_BASE plus an offset. For example,
        /// WINDMS_ERR_CANNOT_OPEN_SCM is 201 and WINDMS_ERR_GET_UPLOAD_DIR is 300.
        /// </summary>
        public const int WINDMS_OK = 0;
        public const int WINDMS_ERR_BASE = 200;
        public const int WINDMS_ERR_CANNOT_OPEN_SCM = (WINDMS_ERR_BASE + 1);
        public const int WINDMS_ERR_CANNOT_OPEN_WINDMS = (WINDMS_ERR_BASE + 2);
        public const int WINDMS_ERR_CANNOT_CREATE_MAILSLOT = (WINDMS_ERR_BASE + 3);
        public const int WINDMS_ERR_CANNOT_CREATE_THREAD = (WINDMS_ERR_BASE + 4);
        public const int WINDMS_ERR_CANNOT_CREATE_FILE = (WINDMS_ERR_BASE + 5);
        public const int WINDMS_ERR_CANNOT_WRITE_FILE = (WINDMS_ERR_BASE + 6);
        public const int WINDMS_ERR_CANNOT_READ_FILE = (WINDMS_ERR_BASE + 7);
        public const int WINDMS_ERR_PARAM = (WINDMS_ERR_BASE + 8);
        public const int WINDMS_ERR_MALLOC = (WINDMS_ERR_BASE + 9);
        public const int WINDMS_ERR_THREAD = (WINDMS_ERR_BASE + 10);

        public const int WINDMS_ERR_ACL_DEV_PARAM = (WINDMS_ERR_BASE + 19);
        public const int WINDMS_ERR_ACL_DEV_NOT_FOUND = (WINDMS_ERR_BASE + 20);

        public const int WINDMS_ERR_BAD_APP_TYPE = (WINDMS_ERR_BASE + 21);
        public const int WINDMS_ERR_WINSOCK_INIT = (WINDMS_ERR_BASE + 22);
        public const int WINDMS_ERR_BIND = (WINDMS_ERR_BASE + 23);
        public const int WINDMS_ERR_GETSOCKNAME = (WINDMS_ERR_BASE + 24);
        public const int WINDMS_ERR_CANNOT_RUN_WINDMS = (WINDMS_ERR_BASE + 25);

        public const int WINDMS_ERR_RCV_TIMEOUT = (WINDMS_ERR_BASE + 26);
        public const int WINDMS_ERR_RCV_ERROR = (WINDMS_ERR_BASE + 27);

        public const int WINDMS_ERR_CANNOT_FIND_SVC_PORT = (WINDMS_ERR_BASE + 28);
        public const int WINDMS_ERR_CANNOT_BIND_APPPORTS_ONCE = (WINDMS_ERR_BASE + 29);

        public const int WINDMS_ERR_GET_UPLOAD_DIR = (WINDMS_ERR_BASE + 100);
        public const int WINDMS_ERR_SET_UPLOAD_DIR = (WINDMS_ERR_BASE + 101);
        public const int WINDMS_ERR_GET_DIREC_LIST = (WINDMS_ERR_BASE + 102);
        public const int WINDMS_ERR_ADD_DIR = (WINDMS_ERR_BASE + 103);
        public const int WINDMS_ERR_CANCEL_DIR = (WINDMS_ERR_BASE + 104);
        public const int WINDMS_ERR_BUILD_DB = (WINDMS_ERR_BASE + 105);
        public const int WINDMS_ERR_CLEAR_DB = (WINDMS_ERR_BASE + 106);
        public const int WINDMS_ERR_CREATE_DB = (WINDMS_ERR_BASE + 107);

        public const int WINDMS_ERR_DOWNLOAD_NOTI = (WINDMS_ERR_BASE + 110);
        public const int WINDMS_ERR_ADD_DIR_CHILD_OF_SHARED_DIR = (WINDMS_ERR_BASE + 111);
        public const int WINDMS_ERR_ADD_DIR_PARENT_OF_SHARED_DIR = (WINDMS_ERR_BASE + 112);
        public const int WINDMS_ERR_ADD_DIR_TOO_MANY_SHARED_DIR = (WINDMS_ERR_BASE + 113);
        public const int WINDMS_ERR_ADD_DIR_ALREADY_SHARED_DIR = (WINDMS_ERR_BASE + 114);
        public const int WINDMS_ERR_GET_BUILD_STATUS = (WINDMS_ERR_BASE + 120);

        /// <summary>
        /// Payload size of a notification. dms_notf_t adds a 12-byte header, giving 88 bytes in
        /// all.
        /// </summary>
        public const int DMS_NOTF_DATA_SIZE = 76;
        public const int DMS_GET_ACL_LIST_MAX_SIZE = 16896;

        public const int DMS_MSG_NTF_ACL = 0;

        /// <summary>
        /// Payload size of a command message. dms_msg_t adds a 16-byte header, giving 16912 bytes
        /// in all.
        /// </summary>
        public const int DMS_MSG_DATA_MAX_SIZE = 16896;

        /// <summary>
        /// Command numbers written to dms_msg_t.cmmd. The numbering skips 7 through 9.
        /// </summary>
        public const int DMS_MSG_CMD_GET_CURR_DIR_LIST = 0;
        public const int DMS_MSG_CMD_ADD_DIR = 1;
        public const int DMS_MSG_CMD_CANCEL_DIR = 2;
        public const int DMS_MSG_CMD_BUILD_DB = 3;
        public const int DMS_MSG_CMD_GET_ACL_MODE = 4;
        public const int DMS_MSG_CMD_SET_ACL_MODE = 5;
        public const int DMS_MSG_CMD_GET_DEVICE_LIST = 6;


        public const int DMS_MSG_CMD_ACCP_DEV = 10;
        public const int DMS_MSG_CMD_DENY_DEV = 11;
        public const int DMS_MSG_CMD_REMV_DEV = 12;
        public const int DMS_MSG_CMD_GET_SERVER_NAME = 13;
        public const int DMS_MSG_CMD_SET_SERVER_NAME = 14;
        public const int DMS_MSG_CMD_GET_UPLOAD_DIR = 15;
        public const int DMS_MSG_CMD_SET_UPLOAD_DIR = 16;

        public const int DMS_MSG_CMD_GET_UDN = 17;
        public const int DMS_MSG_CMD_OBJ_DOWNLOAD = 18;

        public const int DMS_MSG_CMD_CHECK_SHARED_DIR = 19;
        public const int DMS_MSG_CMD_GET_LIB_NAME_AND_VER = 20;
        public const int DMS_MSG_CMD_BIND_APP_NOTIF_PORT = 21;
        public const int DMS_MSG_CMD_UNBIND_APP_NOTIF_PORT = 22;
        public const int DMS_MSG_CMD_GET_NUMOF_SHARED_FILES = 23;
        public const int DMS_MSG_CMD_GET_BUILD_STATUS = 24;
        public const int DMS_MSG_CMD_SET_FORCE_SYNC_STOP = 25;

        /// <summary>
        /// IPC errors start at 300, so the three codes below are 301, 302 and 303.
        /// </summary>
        public const int DMS_IPC_OK = 0;
        public const int DMS_IPC_ERR_BASE = 300;
        public const int DMS_IPC_ERR_NOT_IMPL = (DMS_IPC_ERR_BASE + 1);
        public const int DMS_IPC_ERR_NOT_SUPPORTING = (DMS_IPC_ERR_BASE + 2);
        public const int DMS_IPC_ERR_MAX_ENTRY_NUM_REACHED = (DMS_IPC_ERR_BASE + 3);

        public const int DMS_MAX_PATH_LENGTH = 256;
        public const int DMS_MAX_PDI_LENGTH = 16;
        public const int DMS_MAX_FOLDER_ID_LENGTH = 16;
        #endregion

    #region Variables

    /// <summary>
    /// Written as the first 4-byte field of dms_msg_t, with values 0 through 3 in declaration
    /// order.
    /// </summary>
    public enum upnp_app_t
    {
        KIES2011 = 0,
        KIES2013,
        FILESHARE,
        WISELINK
    }

    /// <summary>
    /// Access-control modes, numbered 0 through 2.
    /// </summary>
    public enum upnp_acl_mode_t
    {
        UPNP_ACL_MODE_OPEN = 0,
        UPNP_ACL_MODE_CLOSE,
        UPNP_ACL_MODE_PROMPT
    };

    /// <summary>
    /// Access-control commands, numbered 0 through 3. upnp_acl_commd_req_t sends one as its first
    /// field.
    /// </summary>
    public enum upnp_acl_commd_t
    {
        UPNP_ACL_COMMD_ALW_CP = 0,
        UPNP_ACL_COMMD_ALW_CD,
        UPNP_ACL_COMMD_ALW_CP_CD,
        UPNP_ACL_COMMD_DENY
    };
    #endregion
    }
    #region ALLSHARE_API_STRUCT
    /// <summary>
    /// Holds the same 16-, 18- and 32-byte fields as upnp_acl_entry_t, but they are private and no
    /// member of this class reads or writes them.
    /// </summary>
    class ACL_NETWORK_INFO
    {
        byte[] ip = new byte[16];
        byte[] mac = new byte[18];
        byte[] dev_name = new byte[32];
    }

    /// <summary>
    /// A command message: four 4-byte integers (appt, cmmd, errc, leng) followed by a fixed
    /// 16896-byte data block.
    /// </summary>
    class dms_msg_t
    {
        public upnp_app_t appt;
        public int cmmd = new int();
        public int errc = new int();
        public int leng = new int();

        public byte[] data = new byte[DSAPI.DMS_MSG_DATA_MAX_SIZE];

        /// <summary>
        /// 16 header bytes plus the data block, 16912 bytes in total.
        /// </summary>
        public const int dms_msg_t_size = 4 /*upnp_app_t*/ + 4 /*cmmd*/ + 4 /*errc*/ + 4 /*leng*/ +
                    DSAPI.DMS_MSG_DATA_MAX_SIZE * 1;

        /// <summary>
        /// Writes appt, cmmd, errc and leng at offsets 0, 4, 8 and 12, then the data block from
        /// offset 16.
        /// </summary>
        public byte[] ToByte()
        {
            byte[] bytes = new byte[dms_msg_t_size];
            Int32 offset = 0;

            System.Buffer.BlockCopy(BitConverter.GetBytes((int)this.appt), 0, bytes, offset, sizeof(Int32));
            offset += sizeof(Int32);

            System.Buffer.BlockCopy(BitConverter.GetBytes(this.cmmd), 0, bytes, offset, sizeof(Int32));
            offset += sizeof(Int32);

            System.Buffer.BlockCopy(BitConverter.GetBytes(this.errc), 0, bytes, offset, sizeof(Int32));
            offset += sizeof(Int32);

            System.Buffer.BlockCopy(BitConverter.GetBytes(this.leng), 0, bytes, offset, sizeof(Int32));
            offset += sizeof(Int32);
            // Only leng == 4 limits the copy. With leng 4, just data bytes 0 to 3 land at offsets
            // 16 to 19 and the rest stays zero. Any other leng, such as 100, copies all 16896 data
            // bytes.
            if (this.leng != 4)
                System.Buffer.BlockCopy(this.data, 0, bytes, offset, DSAPI.DMS_MSG_DATA_MAX_SIZE * sizeof(byte));
            else
                System.Buffer.BlockCopy(this.data, 0, bytes, offset, this.leng);
            return bytes;
        }

        /// <summary>
        /// Needs at least 16912 bytes, because the whole data block is copied whatever leng says. A
        /// shorter input returns false, with the header fields already overwritten.
        /// </summary>
        public bool FromByte(byte[] bytes)
        {
            try
            {
                Int32 offset = 0;

                this.appt = (upnp_app_t)BitConverter.ToInt32(bytes, offset);
                offset += sizeof(Int32);

                this.cmmd = (Int32)BitConverter.ToInt32(bytes, offset);
                offset += sizeof(Int32);

                this.errc = (Int32)BitConverter.ToInt32(bytes, offset);
                offset += sizeof(Int32);

                this.leng = (Int32)BitConverter.ToInt32(bytes, offset);
                offset += sizeof(Int32);

                System.Buffer.BlockCopy(bytes, offset, data, 0, DSAPI.DMS_MSG_DATA_MAX_SIZE * sizeof(byte));

            }
            catch (Exception)
            {
                return false;
            }
            return true;

        }
    }

    /// <summary>
    /// The only constructor is private, so no code outside this class can create an instance.
    /// </summary>
    class dms_dev_list_msg_t
    {
        private int dev_num;
        private byte[] dev_list;
        private dms_dev_list_msg_t()
        {
            dev_list = new byte[0];
        }
        public bool FromByte(byte[] bytes)
        {
            try
            {
                // An input shorter than 4 bytes makes ToInt32 throw, and the method returns false.
                dev_num = (Int32)BitConverter.ToInt32(bytes, 0);
                // dev_list is sized to hold every byte after the 4-byte count. A 4-byte input
                // copies nothing and returns true.
                dev_list = new byte[bytes.Length - sizeof(Int32)];
                System.Buffer.BlockCopy(bytes, sizeof(Int32), dev_list, 0, bytes.Length - sizeof(Int32));
            }
            catch (Exception)
            {
                return false;
            }
            return true;

        }


    }

    /// <summary>
    /// One access-control entry: a 16-byte IP field, an 18-byte MAC field and a 32-byte device
    /// name, 66 bytes in all.
    /// </summary>
    class upnp_acl_entry_t
    {
        private byte[] ip_addr = new byte[16];
        private byte[] mac_addr = new byte[18];
        private byte[] dev_name = new byte[32];
        public const int upnp_acl_entry_t_size = 16 * 1 + 18 * 1 + 32 * 1;

        /// <summary>
        /// Reads the IP from bytes 0 to 15, the MAC from 16 to 33 and the name from 34 to 65. An
        /// input shorter than 66 bytes returns false.
        /// </summary>
        public bool FromByte(byte[] bytes)
        {
            try
            {
                Int32 offset = 0;
                System.Buffer.BlockCopy(bytes, offset, ip_addr, 0, 16 * sizeof(byte));
                offset += 16 * sizeof(byte);

                System.Buffer.BlockCopy(bytes, offset, mac_addr, 0, 18 * sizeof(byte));
                offset += 18 * sizeof(byte);

                System.Buffer.BlockCopy(bytes, offset, dev_name, 0, 32 * sizeof(byte));

            }
            catch (Exception)
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Returns the internal array itself, so a caller that changes it changes this entry.
        /// </summary>
        public byte[] getIpAddr()
        {
            return ip_addr;
        }

        public byte[] getMacAddr()
        {
            return mac_addr;
        }

        public byte[] getDevName()
        {
            // Returns a new 31-byte array holding the first 31 bytes of the 32-byte name field;
            // the last byte is not included.
            byte[] userName = new byte[31];
            Array.Copy(dev_name, userName, 31);
            return userName;
        }
    }
    class dms_dir_list_msg_t
    {
        private int dir_num = 0;
        private byte[] dir_list = null;

        public dms_dir_list_msg_t()
        {

        }

        /// <summary>
        /// dir_list is sized to dirNum bytes, and a negative dirNum makes the array allocation
        /// throw.
        /// </summary>
        public dms_dir_list_msg_t(int dirNum)
        {
            this.dir_num = dirNum;
            dir_list = new byte[dir_num];
        }

        /// <summary>
        /// Returns a zero-filled buffer of the full dms_msg_t size, 16912 bytes; no field of this
        /// object is written into it.
        /// </summary>
        public byte[] ToByte()
        {
            byte[] bytes = new byte[dms_msg_t.dms_msg_t_size];

            return bytes;
        }

        /// <summary>
        /// Reads only the first byte into dir_num, so it ranges from 0 to 255, and dir_list is left
        /// unchanged. An empty input returns false.
        /// </summary>
        public bool FromByte(byte[] bytes)
        {
            try
            {
                Int32 offset = 0;

                this.dir_num = (byte)bytes[offset];
                offset += sizeof(byte);

            }
            catch (Exception)
            {
                return false;
            }
            return true;

        }
    }

    /// <summary>
    /// A notification: notf, errc and leng as 4-byte integers, followed by 76 data bytes.
    /// </summary>
    public class dms_notf_t
    {
        private Int32 notf = new Int32();
        private Int32 errc = new Int32();
        private Int32 leng = new Int32();


        private byte[] data = new byte[DSAPI.DMS_NOTF_DATA_SIZE];

        public const int dms_notf_t_size = 4 + 4 + 4 + DSAPI.DMS_NOTF_DATA_SIZE * 1;

        public int NOTF
        {
            get { return notf; }
            set { notf = value; }
        }

        public int ERRC
        {
            get { return errc; }
            set { errc = value; }
        }

        public int LENG
        {
            get { return leng; }
            set { leng = value; }
        }

        /// <summary>
        /// Replacing the array changes the buffer FromByte copies into. An array shorter than 76
        /// bytes makes FromByte return false.
        /// </summary>
        public byte[] DATA
        {
            get { return data; }
            set { data = value; }
        }


        /// <summary>
        /// Reads the three integers at offsets 0, 4 and 8, then 76 data bytes from offset 12, so it
        /// needs at least 88 bytes.
        /// </summary>
        public bool FromByte(byte[] bytes)
        {
            try
            {
                Int32 offset = 0;

                this.notf = (Int32)BitConverter.ToInt32(bytes, offset);
                offset += sizeof(Int32);

                this.errc = (Int32)BitConverter.ToInt32(bytes, offset);
                offset += sizeof(Int32);

                this.leng = (Int32)BitConverter.ToInt32(bytes, offset);
                offset += sizeof(Int32);

                System.Buffer.BlockCopy(bytes, offset, data, 0, DSAPI.DMS_NOTF_DATA_SIZE * sizeof(byte));
            }
            catch (Exception)
            {
                return false;
            }
            return true;

        }
    }

    /// <summary>
    /// An access-control request. The IP, MAC and name arrays have no setters, so callers fill them
    /// by writing into the arrays the getters return.
    /// </summary>
    public class upnp_acl_commd_req_t
    {
        private upnp_acl_commd_t cmmd = upnp_acl_commd_t.UPNP_ACL_COMMD_ALW_CP;               /* for allow, deny */
        private byte[] ip_addr = new byte[16];              /* ip addr   : for allow, deny, remv*/
        private byte[] mac_addr = new byte[18];             /* mac addr  : for allow, deny */
        private byte[] dev_name = new byte[32];             /* dev name  : for remv */
        private int timeout = 0;                             /* timeout   : for allow */
        private int selectRecvPort = 0;
        /// <summary>
        /// Three 4-byte integers plus 16 + 18 + 32 bytes, 78 in total.
        /// </summary>
        public const int upnp_acl_commd_req_t_size = sizeof(int) * 3 + 16 + 18 + 32;
        public upnp_acl_commd_t getCommand()
        {
            return cmmd;
        }
        public void setCommand(upnp_acl_commd_t cmmd)
        {
            this.cmmd = cmmd;
        }


        public byte[] getIpAddress()
        {
            return ip_addr;
        }

        public byte[] getMacAddress()
        {
            return mac_addr;
        }

        public byte[] getDeviceName()
        {
            return dev_name;
        }

        public int getTimeout()
        {
            return timeout;
        }

        public void setTimeout(int timeout)
        {
            this.timeout = timeout;
        }

        public int getSelectRecvPort()
        {
            return selectRecvPort;
        }

        public void setSelectRecvPort(int selectRecvPort)
        {
            this.selectRecvPort = selectRecvPort;
        }


        /// <summary>
        /// Layout: cmmd at 0 to 3, IP at 4 to 19, MAC at 20 to 37, name at 38 to 69, timeout at 70
        /// to 73 and selectRecvPort at 74 to 77. The array fields are copied at their fixed sizes,
        /// so they must keep their 16, 18 and 32 byte lengths.
        /// </summary>
        public byte[] ToByte()
        {
            byte[] bytes = new byte[upnp_acl_commd_req_t_size];
            Int32 offset = 0;

            System.Buffer.BlockCopy(BitConverter.GetBytes((int)this.cmmd), 0, bytes, offset, sizeof(Int32));
            offset += sizeof(Int32);

            System.Buffer.BlockCopy(this.ip_addr, 0, bytes, offset, 16 * sizeof(byte));
            offset += 16 * sizeof(byte);

            System.Buffer.BlockCopy(this.mac_addr, 0, bytes, offset, 18 * sizeof(byte));
            offset += 18 * sizeof(byte);

            System.Buffer.BlockCopy(this.dev_name, 0, bytes, offset, 32 * sizeof(byte));
            offset += 32 * sizeof(byte);

            System.Buffer.BlockCopy(BitConverter.GetBytes(this.timeout), 0, bytes, offset, sizeof(Int32));
            offset += sizeof(Int32);

            System.Buffer.BlockCopy(BitConverter.GetBytes(this.selectRecvPort), 0, bytes, offset, sizeof(Int32));

            return bytes;
        }

        public bool FromByte(byte[] bytes)
        {
            return true;

        }

    }
    #endregion
}
