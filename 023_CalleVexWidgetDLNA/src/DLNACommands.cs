using System.Collections.Generic;
using System.Windows.Input;

namespace CalleVex.Widget.DLNA
{
    /// <summary>
    /// Routed commands shared by the DLNA views. The second constructor argument is the command
    /// name used to identify it, so existing names should stay stable.
    /// </summary>
    public class DLNACommands
    {
        #region Define Command For DMS

        /// <summary>
        /// Start DMS Service
        /// </summary>
        public static RoutedUICommand CMD_DLNA_DMS_START_DMS_SERVICE = new RoutedUICommand("Start DMS Service", "StartDmsService", typeof(DLNACommands));

        /// <summary>
        /// Stop DMS Service
        /// </summary>
        public static RoutedUICommand CMD_DLNA_DMS_STOP_DMS_SERVICE = new RoutedUICommand("Stop DMS Service", "StopDmsService", typeof(DLNACommands));

        /// <summary>
        /// Restart DMS Service
        /// </summary>
        public static RoutedUICommand CMD_DLNA_DMS_RESTART_DMS_SERVICE = new RoutedUICommand("Restart DMS Service", "RestartDmsService", typeof(DLNACommands));

        /// <summary>
        /// Get DMS Server Name
        /// </summary>
        public static RoutedUICommand CMD_DLNA_DMS_GET_SERVER_NAME = new RoutedUICommand("Get DMS Server Name", "GetServerName", typeof(DLNACommands));

        /// <summary>
        /// Set DMS Server Name
        /// </summary>
        public static RoutedUICommand CMD_DLNA_DMS_SET_SERVER_NAME = new RoutedUICommand("Set DMS Server Name", "SetServerName", typeof(DLNACommands));

        /// <summary>
        /// Get Device List
        /// </summary>
        public static RoutedUICommand CMD_DLNA_DMS_GET_DEVICE_LIST = new RoutedUICommand("Get Device List", "GetDevice", typeof(DLNACommands));

        /// <summary>
        /// Accept Device
        /// </summary>
        public static RoutedUICommand CMD_DLNA_DMS_ACCP_DEV = new RoutedUICommand("Accept Device", "AcceptDevice", typeof(DLNACommands));

        /// <summary>
        /// Accept Device List
        /// </summary>
        public static RoutedUICommand CMD_DLNA_DMS_ACCP_DEV_LIST = new RoutedUICommand("Accept Device List", "AcceptDeviceList", typeof(DLNACommands));

        /// <summary>
        /// Deny Device
        /// </summary>
        public static RoutedUICommand CMD_DLNA_DMS_DENY_DEV = new RoutedUICommand("Deny Device", "DenyDevice", typeof(DLNACommands));

        /// <summary>
        /// Deny Device List
        /// </summary>
        public static RoutedUICommand CMD_DLNA_DMS_DENY_DEV_LIST = new RoutedUICommand("Deny Device LIst", "DenyDeviceList", typeof(DLNACommands));

        /// <summary>
        /// Remove Device
        /// </summary>
        public static RoutedUICommand CMD_DLNA_DMS_REMV_DEV = new RoutedUICommand("Remove Device", "RemoveDevice", typeof(DLNACommands));

        /// <summary>
        /// Remove Device List
        /// </summary>
        public static RoutedUICommand CMD_DLNA_DMS_REMV_DEV_LIST = new RoutedUICommand("Remove Device List", "RemoveDeviceList", typeof(DLNACommands));

        /// <summary>
        /// DLNA_DMS_GET_CURR_DIR_LIST
        /// </summary>
        public static RoutedUICommand CMD_DLNA_DMS_GET_CURR_DIR_LIST = new RoutedUICommand("Get Current Directory List", "GetCurrDirList", typeof(DLNACommands));

        /// <summary>
        /// Cancel Directory
        /// </summary>
        public static RoutedUICommand CMD_DLNA_DMS_CANCEL_DIR = new RoutedUICommand("Cancel Directory", "CancelDir", typeof(DLNACommands));

        /// <summary>
        /// DLNA_DMS_GET_UPLOAD_DIR
        /// </summary>
        public static RoutedUICommand CMD_DLNA_DMS_GET_UPLOAD_DIR = new RoutedUICommand("Get Upload Directory", "GetUploadDir", typeof(DLNACommands));
        #endregion

        #region Define Command For DRAPI

        /// <summary>
        /// Initialize DRAPI
        /// </summary>
        public static RoutedUICommand CMD_DLNA_DRAPI_INIT_DRAPI = new RoutedUICommand("Initialize DRAPI", "InitializeDRAPI", typeof(DLNACommands));

        /// <summary>
        /// DMR Start
        /// </summary>
        public static RoutedUICommand CMD_DLNA_DRAPI_DMR_START = new RoutedUICommand("DMR Start", "DMRStart", typeof(DLNACommands));

        /// <summary>
        /// DMR Stop
        /// </summary>
        public static RoutedUICommand CMD_DLNA_DRAPI_DMR_STOP = new RoutedUICommand("DMR Stop", "DMRStop", typeof(DLNACommands));
        #endregion

        #region DLNA Player Menu Command

        /// <summary>
        /// Player Pause
        /// </summary>
        public static RoutedUICommand CMD_DLNA_PLAYER_PAUSE = new RoutedUICommand("Pause", "PauseButton", typeof(DLNACommands));

        /// <summary>
        /// Player Stop
        /// </summary>
        public static RoutedUICommand CMD_DLNA_PLAYER_STOP = new RoutedUICommand("Stop", "StopButton", typeof(DLNACommands));

        /// <summary>
        /// Player Mute
        /// </summary>
        public static RoutedUICommand CMD_DLNA_PLAYER_MUTE = new RoutedUICommand("Mute", "MuteButton", typeof(DLNACommands));

        /// <summary>
        /// Player Play Pause
        /// </summary>
        public static RoutedUICommand CMD_DLNA_PLAYER_PLAY_PAUSE = new RoutedUICommand("PlayPause", "PlayPause", typeof(DLNACommands));

        /// <summary>
        /// Player Next
        /// </summary>
        public static RoutedUICommand CMD_DLNA_PLAYER_NEXT = new RoutedUICommand("PlayNext", "PlayNext", typeof(DLNACommands));

        /// <summary>
        /// Player Prev
        /// </summary>
        public static RoutedUICommand CMD_DLNA_PLAYER_PREV = new RoutedUICommand("PlayPrev", "PlayPrev", typeof(DLNACommands));

        /// <summary>
        /// Player Text
        /// </summary>
        public static RoutedUICommand CMD_DLNA_PLAYER_TEXT = new RoutedUICommand("Text", "Text", typeof(DLNACommands));
    
        /// <summary>
        /// Player Equalizer
        /// </summary>
        public static RoutedUICommand CMD_DLNA_PLAYER_EQUALIZER = new RoutedUICommand("Equalizer", "Equalizer", typeof(DLNACommands));
        
        /// <summary>
        /// Player Exit
        /// </summary>
        public static RoutedUICommand CMD_DLNA_PLAYER_EXIT = new RoutedUICommand("Exit", "ExitPlay", typeof(DLNACommands));

        /// <summary>
        /// Player Full Screen
        /// </summary>
        public static RoutedUICommand CMD_DLNA_PLAYER_FULLSCREEN = new RoutedUICommand("FullScreen", "FullScreen", typeof(DLNACommands));
        
        /// <summary>
        /// Player Repeat
        /// </summary>
        public static RoutedUICommand CMD_DLNA_PLAYER_REPEAT = new RoutedUICommand("Repeat", "RepeatMode", typeof(DLNACommands));

        #endregion

        #region DLNA COMMON MENU COMMAND

        /// <summary>
        /// DLNA Setting
        /// </summary>
        public static RoutedUICommand COMMON_SETTING = new RoutedUICommand("Setting", "Setting", typeof(DLNACommands));

        #endregion

        #region DLNA CONTENTS MENU COMMAND

        /// <summary>
        /// DLNA LIST VIEW
        /// </summary>
        public static RoutedUICommand CONTENTS_LIST_VIEW = new RoutedUICommand("List", "ListView", typeof(DLNACommands));

        /// <summary>
        /// DLNA THUMNAIL VIEW
        /// </summary>
        public static RoutedUICommand CONTENTS_THUMB_VIEW = new RoutedUICommand("Thumbnail", "ThumbnailView", typeof(DLNACommands));

        /// <summary>
        /// Play Device
        /// </summary>
        public static RoutedUICommand CONTENTS_PLAY_DEVICE = new RoutedUICommand("PlayDMR", "PlayToDMR", typeof(DLNACommands));

        #endregion
    }
}
