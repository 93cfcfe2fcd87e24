/*
 * Holds the fixed texts and numbers that the stub layer shares with the service on the other side
 * of the IPC link. These include the version tag, the class and method names written into requests
 * and compared against responses, the exception messages that ServiceConnector throws, and the
 * text forms of error codes, device domains, device types and player states. ServiceConnector
 * compares these strings exactly with ==, which for string operands compares values. Any change
 * here must match, character for character, what the service sends and expects.
 */
namespace com.elrotor.pc.allshare
{
    public class API_STUB_Constants
    {
        public API_STUB_Constants() { }

        /// <summary>
        /// Written twice into every connect and disconnect request: once through SetASFVersion in
        /// the message header, and once as the version node inside the XML body.
        /// </summary>
        public static string ASF_VERSION = "0.1";

        public static int MAX_APPS_SUPPORT = 1;

        // Error Strings
        public static string REACHED_MAX_APPS = "Reached Max applications support";
        public static string SC_ONLY_ONE_OBJECT_INSTANCE = "Only one object instance allowed for one process.";
        /// <summary>
        /// Thrown by createServiceProvider when a connect has been sent but no answer has arrived
        /// yet, so no provider exists.
        /// </summary>
        public static string SP_CREATE_REQ_IN_PROGRESS = "Previous Service Provider create Request is in process.";
        /// <summary>
        /// Thrown by both createServiceProvider and deleteServiceProvider while a disconnect
        /// request is still waiting for its response.
        /// </summary>
        public static string SP_DELETE_REQ_IN_PROGRESS = "Previous Service Provider delete Request is in process.";
        /// <summary>
        /// Thrown by deleteServiceProvider when no connector exists, or when no provider has been
        /// created successfully.
        /// </summary>
        public static string SP_NOT_EXIST = "Service Provider does not exist.";

        /// <summary>
        /// ResponseCallBack returns at once for any response whose class name differs from this
        /// value. Connect and disconnect requests carry it as their class.
        /// </summary>
        public static string CLASSNAME_FS_CONNECTOR = "FSConnector";
        public static string CLASSNAME_DEVICE_FINDER = "DeviceFinder";
        public static string CLASSNAME_AV_PLAYER = "AVPlayer";
        public static string CLASSNAME_IMAGE_VIEWER = "ImageViewer";

        /// <summary>
        /// ResponseCallBack reads the method name echoed in a response to decide whether the
        /// response finishes a create (connect) or a delete (disconnect).
        /// </summary>
        public static string METHODNAME_CONNECT = "connect";
        public static string METHODNAME_DISCONNECT = "disconnect";

        public static string METHODNAME_GET_DEVICE_LIST = "getDeviceList";
        public static string METHODNAME_REFRESH = "refresh";
        public static string METHODNAME_GET_DEVICE = "getDevice";
        public static string METHODNAME_DEVICE_ADDED = "deviceAdded";
        public static string METHODNAME_DEVICE_REMOVED = "deviceRemoved";

        public static string METHODNAME_PLAY_PROVIDER_CONTENT = "playProviderContent";
        public static string METHODNAME_PLAY_LOCAL_CONTENT = "playLocalContent";
        public static string METHODNAME_PLAY_WEB_CONTENT = "playWebContent";
        public static string METHODNAME_PAUSE = "pause";
        public static string METHODNAME_STOP = "stop";
        public static string METHODNAME_RESUME = "resume";
        public static string METHODNAME_SEEK = "seek";
        public static string METHODNAME_GET_VALUME = "getVolume";
        public static string METHODNAME_SET_VALUME = "setVolume";
        public static string METHODNAME_GET_MUTE = "getMute";
        public static string METHODNAME_SET_MUTE = "setMute";
        public static string METHODNAME_GET_PLAY_POSITION = "getPlayPosition";
        public static string METHODNAME_SUBSCRIBE = "subscribe";

        public static string METHODNAME_SHOW_PROVIDER_CONTENT = "showProviderContent";
        public static string METHODNAME_SHOW_LOCAL_CONTENT = "showLocalContent";
        public static string METHODNAME_SHOW_WEB_CONTENT = "showWebContent";

        public static string METHODNAME_PLAYER_STATE_CHANGED = "playerStateChanged";


        /// <summary>
        /// These texts spell exactly the member names of DeviceDomain.
        /// </summary>
        public static string DEVICEDOMAIN_MY_DEVICE = "MY_DEVICE";
        public static string DEVICEDOMAIN_LOCAL_NETWORK = "LOCAL_NETWORK";
        public static string DEVICEDOMAIN_REMOTE_NETWORK = "REMOTE_NETWORK";

        /// <summary>
        /// These texts spell exactly the member names of DeviceType.
        /// </summary>
        public static string DEVICETYPE_DEVICE_IMAGE_VIEWER = "DEVICE_IMAGEVIEWER";
        public static string DEVICETYPE_DEVICE_AVPLAYER = "DEVICE_AVPLAYER";

        public static string DEVICECAP_IS_SEARCHABLE = "true";
        public static string DEVICECAP_IS_UPLOADABLE = "true";

        /// <summary>
        /// These texts spell the ImageViewerState member names. STOPPED and BUFFERING are the same
        /// texts the AV player uses.
        /// </summary>
        public static string IMAGEVIEWERSTATE_STOPPED = "STOPPED";
        public static string IMAGEVIEWERSTATE_BUFFERING = "BUFFERING";
        public static string IMAGEVIEWERSTATE_SHOWING = "SHOWING";

        /// <summary>
        /// These texts spell the AVPlayerState member names.
        /// </summary>
        public static string AVPLAYERSTATE_STOPPED = "STOPPED";
        public static string AVPLAYERSTATE_BUFFERING = "BUFFERING";
        public static string AVPLAYERSTATE_PLAYING = "PLAYING";
        public static string AVPLAYERSTATE_PAUSED = "PAUSED";

        /// <summary>
        /// ResponseCallBack maps each listed text to the ERROR member of the same name. Texts it
        /// does not test, such as ERROR_FAILED_TO_REQUEST and ERROR_FAILED_TO_PLAY, fall through to
        /// ERROR.FAIL, as ERROR_FAIL itself does.
        /// </summary>
        public static string ERROR_SUCCESS = "SUCCESS";
        public static string ERROR_OUT_OF_MEMORY = "OUT OF MEMORY";
        public static string ERROR_INVALID_ARGUMENT = "INVALID ARGUMENT";
        public static string ERROR_INVALID_OBJECT = "INVALID OBJECT";
        public static string ERROR_SERVICE_NOT_CONNECTED = "SERVICE NOT CONNECTED";
        public static string ERROR_NO_RESPONSE = "NO RESPONSE";
        public static string ERROR_FAILED_TO_REQUEST = "FALIED TO REQUEST";
        public static string ERROR_BAD_RESPONSE = "BAD RESPONSE";
        public static string ERROR_NETWORK_NOT_AVAILABLE = "NETWORK NOT AVAILABLE";
        public static string ERROR_INVALID_DEVICE = "INVALID_DEVICE";
        public static string ERROR_FEATURE_NOT_SUPPORTED = "FEATURE NOT SUPPORTED";
        public static string ERROR_PERMISSION_NOT_ALLOWED = "PERMISSION NOT ALLOWED";
        public static string ERROR_ITEM_NOT_EXIST = "ITEM NOT EXIST";
        public static string ERROR_FAILED_TO_PLAY = "FAILED TO PLAY";
        public static string ERROR_FAIL = "FAIL";
    }
}
