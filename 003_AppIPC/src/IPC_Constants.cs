/*
 * Holds the shared settings for loopback socket messaging: the address and port range, the header
 * text that frames each packet, the XML element names used to build and read messages, and the
 * texts of exceptions thrown by the tree and message code. All values are public static fields
 * that are not readonly, so any code can reassign them at runtime.
 */
namespace App_IPC
{
    public class IPC_Constants
    {
        /// <summary>
        /// RespReceiver binds its listener to this address only, so connections from other hosts
        /// are not accepted.
        /// </summary>
        public static string LOCAL_IP = "127.0.0.1";
        public static int REQUEST_PORT = 2010;
        public static int RESPONCE_RECIEVER_PORT = 2020;

        /// <summary>
        /// RespReceiver tries each port from 2000 to 2099 inclusive (100 ports) and keeps the first
        /// one whose listener starts.
        /// </summary>
        public static int PORT_RANGE_MIN = 2000;
        public static int PORT_RANGE_MAX = 2099;

        //XML based protocol buffer customizations
        public static string XML_PORT = "Port";

        /// <summary>
        /// A packet is the header part, a decimal length, a blank line, then that many UTF-8 bytes
        /// of XML. For example, "ASF\r\nContent-Length: 42\r\n\r\n" is followed by a 42-byte body;
        /// RespReceiver reads the number between the first ':' and the first HEADER_END.
        /// </summary>
        public static string XML_LINE_END = "\r\n";
        public static string XML_HEADER_END = "\r\n\r\n";
        public static string XML_HEADER_PART = "ASF\r\nContent-Length:";

        /// <summary>
        /// MsgHdler compares element names against ASFVersion, AppID, ReqID, ClassName and
        /// MethodName with case-sensitive string equality to copy their values into IPC_Message
        /// fields.
        /// </summary>
        public static string XML_ROOT = "Root";
        public static string XML_ASF_VER = "ASFVersion";
        public static string XML_APP_ID = "AppID";
        public static string XML_REQ_ID = "ReqID";
        public static string XML_CLASS_NAME = "ClassName";
        public static string XML_METHOD_NAME = "MethodName";
        public static string XML_ERROR = "ERROR";
        public static string XML_ARGUMENT = "Argument";

        public static string XML_RESULT = "Result";
        public static string XML_RESULT_PLAYER_STATE = "playerState";
        public static string XML_RESULT_LEVEL = "level";
        public static string XML_RESULT_ON_OFF = "onoff";
        public static string XML_RESULT_POSITION = "position";


        public static string XML_DEVICE = "Device";
        public static string XML_MODEL_NAME = "ModelName";
        public static string XML_IP_ADDRESS = "IPAddress";
        public static string XML_NAME = "Name";
        public static string XML_ICON_URL = "IconURL";
        public static string XML_DEVICE_ID = "DeviceID";
        public static string XML_DEV_CAP = "DevCap";
        public static string XML_IS_SEARCHABLE = "IsSearchable";
        public static string XML_ROOT_FOLDER_ID = "RootFolderID";
        public static string XML_IS_UPLOADABLE = "IsUploadable";
        public static string XML_IS_ZOOMABLE = "IsZoomable";
        public static string XML_IS_ROTATABLE = "IsRotatable";
        public static string XML_IS_SUPPORT_PLAYLIST = "IsSupportPlaylist";


        public static string XML_ARGUMENT_DEVICE_TYPE = "DeviceType";
        public static string XML_ARGUMENT_DEVICE_DOMIAN = "DeviceDomain";
        public static string XML_ARGUMENT_CONTENT_FILE_PATH = "contentFilePath";
        public static string XML_ARGUMENT_PLAYER_DEVICE_ID = "playerDeviceID";
        public static string XML_ARGUMENT_START_POSITION = "position";

        public static string XML_ARGUMENT_POSITION = "startPosition";
        //Generic Tree ADT error messages and alerts for debuging
        public static string TREE_ROOT_ALREADY_PRESENT = "Root is already present.";
        /// <summary>
        /// Texts of exceptions thrown by TreeList and IPC_Message.
        /// </summary>
        public static string TREE_KEY_NOT_VALID = "Key is not valid.";
        public static string TREE_EMPTY = "Tree is empty.";

        /// <summary>
        /// Thrown when a message's 20-entry key stack is full.
        /// </summary>
        public static string TREE_MAX_LEVEL_MSG = "Reached to max level of the tree.";
        /// <summary>
        /// Thrown by ExitToPrevLevel when no level is left to leave.
        /// </summary>
        public static string TREE_ZEROTH_LEVEL_MSG = "It is 0th level";
    }
}
