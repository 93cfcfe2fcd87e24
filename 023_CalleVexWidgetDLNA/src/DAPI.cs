/*
 * Binds a native DLNA control library through P/Invoke and wraps each entry point in an instance
 * method, alongside constants for buffer sizes, UPnP sort and search strings, device and item
 * element names, preference keys and option keys. Most wrappers forward their arguments unchanged.
 * The list-returning ones (device lists, browse, search) allocate an unmanaged block the size of a
 * marshalled list struct, zero it, let the native call fill it, copy it back with
 * Marshal.PtrToStructure and then free it. String results come back either through StringBuilder
 * buffers whose Capacity is set just before the call, or through returned pointers read with
 * Marshal.PtrToStringAnsi. The class holds only constants, so nothing here enforces an order of
 * calls, and any sequence the native side expects must be kept by callers.
 */
using System.Runtime.InteropServices;
using System;
using System.Text;

namespace CalleVex.Widget.DLNA
{
    /// <summary>
    /// Every wrapper below is an instance method, yet none reads instance data, so every DAPI
    /// object reaches the same native library state.
    /// </summary>
    public class DAPI
    {
        /// <summary>
        /// Every DllImport attribute below spells the library name as its own literal instead of
        /// using this constant, so renaming the DLL means changing each attribute as well as this
        /// value.
        /// </summary>
        public const string DAPI_DLL_NAME = "DAPI_Library.dll";
        /// <summary>
        /// Sizes of fixed native fields and buffers; several become StringBuilder.Capacity in the
        /// wrappers below, for example 128 for a UDN, 256 for an object ID and 128 for a title.
        /// </summary>
        public const int SIZE_DEVICE_NAME = 128;
        public const int SIZE_DEVICE_UDN = 128;
        public const int SIZE_OBJECT_ID = 256;
        public const int SIZE_OBJECT_TITLE = 128;
        public const int SIZE_MIME_TYPE = 128;
        public const int SIZE_BOOL_STRING = 2;
        public const int SIZE_SORT_CAPABILITY = 128;
        public const int SIZE_DC_DATE = 16;
        public const int SIZE_THUMBNAIL_URI = 256;
        public const int SIZE_FILE_SIZE = 16;
        public const int SIZE_TIME_DURATION = 10;
        public const int FILE_NAME_SIZE = 512;
        public const int DAPI_SIZE_URI = 512;
        public const int DEVICE_ICON_URL = 256;
        public const int MIMETYPE_SIZE = 32;
        public const int SIZE_EVENT = 512;
        public const int SIZE_RESOLUTION_TYPE = 128;

        public const int MAX_INTERFACES = 5;
        public const int MAX_IP_SIZE = 16;
        #region SORT_CRITERIA DEFINE

        public const string SORT_CRITERIA_NORMAL = "";
        /// <summary>
        /// UPnP ContentDirectory sort strings: a leading minus sorts that property descending and a
        /// leading plus ascending; they fit the strSortCriteria argument of the browse calls.
        /// </summary>
        public const string SORT_CRITERIA_DES_DATE = "-dc:date";
        public const string SORT_CRITERIA_DES_TITLE = "-dc:title";
        public const string SORT_CRITERIA_DES_CREATOR = "-dc:creator";
        public const string SORT_CRITERIA_DES_TRACKNUM = "-upnp:originalTrackNumber";
        public const string SORT_CRITERIA_DES_ARTIST = "-upnp:artist";
        public const string SORT_CRITERIA_DES_ALBUM = "-upnp:album";
        public const string SORT_CRITERIA_DES_GENRE = "-upnp:genre";
        public const string SORT_CRITERIA_DES_RATING = "-pv:rating";
        public const string SORT_CRITERIA_AES_DATE = "+dc:date";
        public const string SORT_CRITERIA_AES_TITLE = "+dc:title";
        public const string SORT_CRITERIA_AES_CREATOR = "+dc:creator";
        public const string SORT_CRITERIA_AES_TRACKNUM = "+upnp:originalTrackNumber";
        public const string SORT_CRITERIA_AES_ARTIST = "+upnp:artist";
        public const string SORT_CRITERIA_AES_ALBUM = "+upnp:album";
        public const string SORT_CRITERIA_AES_GENRE = "+upnp:genre";
        public const string SORT_CRITERIA_AES_RATING = "+pv:rating";

        #endregion

        #region SEARCH_CRITERIA DEFINE

        public const string SEARCH_CRITERIA_TITLE = "dc:title contains \"%s\" and @refID exists false";
        public const string SEARCH_CRITERIA_ARTIST = "upnp:artist contains \"%s\" and @refID exists false";
        public const string SEARCH_CRITERIA_CREATOR = "dc:creator contains \"%s\" and @refID exists false";
        public const string SEARCH_CRITERIA_ALBUM = "upnp:album contains \"%s\" and @refID exists false";
        public const string SEARCH_CRITERIA_GENRE = "upnp:genre contains \"%s\" and @refID exists false";
        public const string SEARCH_CRITERIA_DATE = "dc:date contains \"%s\" and @refID exists false";
        public const string SEARCH_CRITERIA_CLASS = "upnp:class contains \"%s\" and @refID exists false";
        /// <summary>
        /// Unlike the "contains" forms, which do a substring match, "derivedfrom" matches the given
        /// upnp:class and every class derived from it.
        /// </summary>
        public const string SEARCH_CRITERIA_DERIVED_CLASS = "upnp:class derivedfrom \"%s\" and @refID exists false";
        public const string SEARCH_CRITERIA_ORIGINALTRACKNUMBER = "upnp:originalTrackNumber contains \"%s\" and @refID exists false";

        #endregion



        #region DEVICE INFO ELEMENT NAME DEFINE

        /// <summary>
        /// Element names from a UPnP device description, one per field of the device's identity.
        /// </summary>
        public const string DV_TAG_friendlyName = "friendlyName";
        public const string DV_TAG_manufacturer = "manufacturer";
        public const string DV_TAG_manufacturerURL = "manufacturerURL";
        public const string DV_TAG_modelDescription = "modelDescription";
        public const string DV_TAG_modelName = "modelName";
        public const string DV_TAG_modelNumber = "modelNumber";
        public const string DV_TAG_modelURL = "modelURL";
        public const string DV_TAG_serialNumber = "serialNumber";


        /// <summary>
        /// URLBase is the device description's base URL element, while "url" is the element inside
        /// each icon entry that holds that icon's address.
        /// </summary>
        public const string DV_TAG_baseURL = "URLBase";
        public const string DV_TAG_iconURL = "url";
        #endregion

        #region OBJECT INFO ELEMENT NAME DEFINE

        /// <summary>
        /// The ATT names are DIDL-Lite attributes and the TAG names are namespaced elements (dc:
        /// and upnp:) of an item or container.
        /// </summary>
        public const string DAPI_ITEM_ATT_OBJECTID = "id";
        public const string DAPI_ITEM_ATT_PARENTID = "parentID";
        public const string DAPI_ITEM_TAG_DATE = "dc:date";
        public const string DAPI_ITEM_TAG_TITLE = "dc:title";
        public const string DAPI_ITEM_TAG_ARTIST = "upnp:artist";
        public const string DAPI_ITEM_TAG_ALBUM = "upnp:album";
        public const string DAPI_ITEM_TAG_AUTHOR = "upnp:author";
        public const string DAPI_ITEM_TAG_CLASS = "upnp:class";
        public const string DAPI_ITEM_TAG_RES = "res";
        public const string DAPI_ITEM_TAG_TRACKNR = "upnp:originalTrackNumber";
        public const string DAPI_ITEM_TAG_GENRE = "upnp:genre";

        /// <summary>
        /// Attributes carried on the DIDL-Lite res element, such as protocolInfo, size, duration,
        /// resolution, bitrate and importUri.
        /// </summary>
        public const string DAPI_ITEM_ATT_PROTOCOLINFO = "protocolInfo";
        public const string DAPI_ITEM_ATT_CONTENT_URI = "contentUri";
        public const string DAPI_ITEM_ATT_RESOLUTION = "resolution";
        public const string DAPI_ITEM_ATT_SIZE = "size";
        public const string DAPI_ITEM_ATT_DURATION = "duration";
        public const string DAPI_ITEM_TAG_DESCRIPTION = "dc:description";
        public const string DAPI_ITEM_TAG_LDESCRIPTION = "upnp:longDescription";
        public const string DAPI_ITEM_TAG_KEYWORDS = "upnp:keywords";

        public const string DAPI_ITEM_ATT_IMPORTURI = "importUri";
        public const string DAPI_ITEM_ATT_BITRATE = "bitrate";

        #endregion

        #region USER PREFERENCE PARAMETER NAME DEFINE

        public const string PP_DEFAULT_PLAYER_UDN = "!default_player_UDN";
        public const string PP_LAST_PLAYER_UDN = "!last_player_UDN";
        public const string PP_LAST_PLAYER_NAME = "!last_player_NAME";
        public const string PP_LAST_SERVER_UDN = "!last_server_UDN";
        public const string PP_LAST_SERVER_NAME = "!last_server_NAME";

        #endregion

        #region LDMS

        /// <summary>
        /// Plain lowercase option, info and action keys; nothing in this class sends or reads them.
        /// </summary>
        public const string LDMS_OPTION_CONTENT_DIR = "contentdir";
        public const string LDMS_OPTION_FRIENDLY_NAME = "friendlyname";
        public const string LDMS_OPTION_LANGUAGE = "language";
        public const string LDMS_OPTION_DB_SCANTIME = "scantime";
        public const string LDMS_OPTION_MANUAL_IP = "ip";
        public const string LDMS_OPTION_PLAYLIST_NAME = "playlists";
        public const string LDMS_OPTION_RANDOMIZE_PLAYLIST = "randomizeplaylists";
        public const string LDMS_OPTION_NETWORK_INTERFACE = "networkinterface";

        public const string LDMS_INFO_NICS = "info_nics";
        public const string LDMS_INFO_CLIENTS = "info_clients";
        public const string LDMS_INFO_STATUS = "info_status";
        public const string LDMS_INFO_VERSION = "version";

        public const string LDMS_INFO_UDN = "udn?";

        public const string LDMS_ACTION_LOG_CLERAR = "log_clear";
        public const string LDMS_ACTION_WAKEUP = "wakeup";
        public const string LDMS_ACTION_DB_RESCAN = "rescan";

        #endregion

        /// <summary>
        /// Fixed request sizes: both device-list wrappers always ask for 30 entries, and every
        /// browse and search wrapper asks for 200, so callers cannot choose a page size per call.
        /// </summary>
        public const int NUMBER_DEVICE_ONE_TIME = 30;
        public const int NUMBER_OBJECT_ONE_TIME = 200;
        #region DAPI

		/// <summary>
		/// Every import uses CharSet.Ansi, so string arguments reach the native side as
		/// NUL-terminated char arrays in the system ANSI code page.
		/// </summary>
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_init", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_init(string prefer_interface);
		
		
		/// <summary>
		/// The delegate is marshalled to a native function pointer, and nothing here keeps the
		/// delegate alive, so the caller must hold a reference for as long as callbacks can arrive;
		/// the result is a plain int, not dapi_err_code.
		/// </summary>
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_register_callback", CharSet = CharSet.Ansi)]
		public static extern int dapi_register_callback(dapi_callback_t pcallback);
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_terminate", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_terminate();
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_set_default_user_agent", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_set_default_user_agent(string strUserAgent);

        /// <summary>
        /// pDms is a raw pointer to a caller-supplied block that the native call writes device
        /// entries into; the counts come back through returnSize.
        /// </summary>
        [DllImport("DAPI_Library.dll", EntryPoint = "dapi_get_dms_list", CharSet = CharSet.Ansi)]
        public static extern dapi_err_code dapi_get_dms_list(int offset, int requestSize, out int returnSize, IntPtr pDms);

        /// <summary>
        /// Same shape as the server list, plus a check_mime_type string that is forwarded
        /// unchanged.
        /// </summary>
        [DllImport("DAPI_Library.dll", EntryPoint = "dapi_get_dmr_list", CharSet = CharSet.Ansi)]
        public static extern dapi_err_code dapi_get_dmr_list(int offset, int requestSize, out int returnSize, IntPtr pDmr, string check_mime_type);
		
		[DllImport("DAPI_Library.dll", EntryPoint  = "dapi_select_dms", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_select_dms(string  UDN);
		
		/// <summary>
		/// A StringBuilder parameter is marshalled as a writable ANSI buffer sized from its
		/// Capacity, and its contents are copied back into the builder after the call.
		/// </summary>
		[DllImport("DAPI_Library.dll", EntryPoint  = "dapi_get_selected_dms", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_get_selected_dms(System.Text.StringBuilder  UDN);

        /// <summary>
        /// Only this browse variant and dapi_browse take an object ID; browse_next and browse_up
        /// take neither an ID nor a server UDN, so their target can only come from state held
        /// inside the native library.
        /// </summary>
        [DllImport("DAPI_Library.dll", EntryPoint = "dapi_browse_down", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_browse_down(string objectId,int offset,int requestSize,string strSortCriteria,out int returnSize,IntPtr pobj,out int totalSize);

		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_browse_next", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_browse_next(int offset,int requestSize,string strSortCriteria,out int returnSize,IntPtr pobj,out int totalSize);
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_browse_up", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_browse_up(int offset,int requestSize,string strSortCriteria,out int returnSize,IntPtr pobj,out int totalSize);
		

		/// <summary>
		/// Takes the server UDN and object ID explicitly; history_sync is passed as a plain 32-bit
		/// integer.
		/// </summary>
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_browse", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_browse(string dmsUdn,string objectId,int offset,int requestSize,string strSortCriteria,out int returnSize,IntPtr pobj,out int totalSize,int history_sync);

		/// <summary>
		/// Fills two caller buffers, title and parent_id, and returns child_count through an out
		/// int.
		/// </summary>
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_preview", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_preview(string dmsUdn,string objectID, System.Text.StringBuilder title, System.Text.StringBuilder parent_id, out int child_count);

        /// <summary>
        /// Writes into two separate unmanaged blocks, pobj for object entries and psobj for search
        /// entries, and reports a single returnSize and totalSize.
        /// </summary>
        [DllImport("DAPI_Library.dll", EntryPoint = "dapi_search", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_search(string search_word,string strSearchCriteria,string strSortCriteria,string dmsUdn,string objectId,int offset,int requestSize,out int returnSize,IntPtr pobj,IntPtr psobj,out int totalSize);
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_get_parent_on_history", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_get_parent_on_history(System.Text.StringBuilder objectId);
		
		/// <summary>
		/// The int flags here and below (bEnable, is_mute, sync_force) are passed as plain 32-bit
		/// integers with no conversion.
		/// </summary>
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_subscribe_dms", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_subscribe_dms(string UDN, int bEnable);
		
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_subscribe_dmr", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_subscribe_dmr(string UDN, int bEnable);
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_select_dmr", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_select_dmr(string UDN);
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_get_selected_dmr", CharSet = CharSet.Ansi)]
        public static extern dapi_err_code dapi_get_selected_dmr(System.Text.StringBuilder UDN);
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_switch_renderer", CharSet = CharSet.Ansi)]
        public static extern dapi_err_code dapi_switch_renderer(string target_dmrUdn, string target_dmsUdn, string object_id);
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_release_dmr", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_release_dmr();
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_release_dms", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_release_dms();

        [DllImport("DAPI_Library.dll", EntryPoint = "dapi_play", CharSet = CharSet.Ansi)]
        public static extern dapi_err_code dapi_play(string dmsUdn, string dmrUdn, string objectId);

        [DllImport("DAPI_Library.dll", EntryPoint = "dapi_set_avtransport_uri", CharSet = CharSet.Ansi)]
        public static extern dapi_err_code dapi_set_avtransport_uri(string dmsUdn, string dmrUdn, string objectId);
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_just_play", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_just_play(string dmrUdn);
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_addin_play", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_addin_play(string dmrUdn, string target_item_uri, string target_item_metadata);
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_pause", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_pause(string dmrUdn);
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_resume", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_resume(string dmrUdn);
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_stop", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_stop(string dmrUdn);
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_seek", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_seek(string dmrUdn, int target_position_ms);
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_seek_abscount", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_seek_abscount(string dmrUdn, int absolute_count);
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_get_play_positionInfo", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_get_play_positionInfo(string dmrUdn, out int total_duration_sec,out int current_position_sec, int sync_force);

        [DllImport("DAPI_Library.dll", EntryPoint = "dapi_get_play_state", CharSet = CharSet.Ansi)]
        public static extern dapi_err_code dapi_get_play_state(string dmrUdn, out int play_state, int sync_force);

        [DllImport("DAPI_Library.dll", EntryPoint = "dapi_get_current_transport_actions", CharSet = CharSet.Ansi)]
        public static extern dapi_err_code dapi_get_current_transport_actions(string dmrUdn, System.Text.StringBuilder current_transport_actions);

        [DllImport("DAPI_Library.dll", EntryPoint = "dapi_set_volume", CharSet = CharSet.Ansi)]
        public static extern dapi_err_code dapi_set_volume(string dmr_udn, int channel, int desired_volume, int updown_step);
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_get_volume", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_get_volume(string dmr_udn, int channel, out int current_volume, out int max_volume);

		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_get_current_play_mode", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_get_current_play_mode(string dmr_udn, System.Text.StringBuilder _playMode);
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_set_play_mode", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_set_play_mode(string dmr_udn, string _playMode);
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_set_mute", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_set_mute(string dmr_udn, int is_mute);
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_get_mute", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_get_mute(string dmr_udn, int channel, out int current_mute);

	    [DllImport("DAPI_Library.dll", EntryPoint = "dapi_get_device_detail", CharSet = CharSet.Ansi)]
	    public static extern dapi_err_code dapi_get_device_detail(string udn, string tag, int buf_size, System.Text.StringBuilder description);

	    /// <summary>
	    /// Each ref IntPtr comes back holding a pointer to a native string;
	    /// DAPI_GET_DEVICEICON_LIST turns them into managed strings.
	    /// </summary>
	    [DllImport("DAPI_Library.dll", EntryPoint = "dapi_get_deviceicon_list", CharSet = CharSet.Ansi)]
        public static extern dapi_err_code dapi_get_deviceicon_list(string udn, int num,
            ref IntPtr mimeType, ref IntPtr width,
            ref IntPtr height, ref IntPtr depth,
            ref IntPtr iconUrl);
	    
	    /// <summary>
	    /// Each ref string marshalled as LPStr goes in as an ANSI copy of the caller's value and
	    /// comes back replaced by the string the native side left behind.
	    /// </summary>
	    [DllImport("DAPI_Library.dll", EntryPoint = "dapi_get_media_info", CharSet = CharSet.Ansi)]
	    public static extern dapi_err_code dapi_get_media_info(
                                    string udn,
                                    out uint NrTracks,
                                    [MarshalAs(UnmanagedType.LPStr)] ref string MediaDuration,
                                    [MarshalAs(UnmanagedType.LPStr)] ref string CurrentURI,
                                    [MarshalAs(UnmanagedType.LPStr)] ref string CurrentURIMetaData,
                                    [MarshalAs(UnmanagedType.LPStr)] ref string NextURI,
                                    [MarshalAs(UnmanagedType.LPStr)] ref string NextURIMetaData,
                                    [MarshalAs(UnmanagedType.LPStr)] ref string PlayMedium,
                                    [MarshalAs(UnmanagedType.LPStr)] ref string RecordMedium,
                                    [MarshalAs(UnmanagedType.LPStr)] ref string WriteStatus);

	    [DllImport("DAPI_Library.dll", EntryPoint = "dapi_playable", CharSet = CharSet.Ansi)]
	    public static extern dapi_err_code dapi_playable(string dmr_udn, string mime_type);

	    [DllImport("DAPI_Library.dll", EntryPoint = "dapi_check_device", CharSet = CharSet.Ansi)]
	    public static extern dapi_err_code dapi_check_device(string device_udn, int device_type, int check_type);

	    /// <summary>
	    /// resource follows the same ref LPStr rule, and size is returned separately through an out
	    /// int.
	    /// </summary>
	    [DllImport("DAPI_Library.dll", EntryPoint = "dapi_http_get", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_http_get(string strURL, [MarshalAs(UnmanagedType.LPStr)]ref string resource, out int size);

		/// <summary>
		/// The byte arrays carry UTF-8 text built by DAPI_UPLOAD, while parentobjectID is an
		/// ordinary string converted to ANSI; the SizeConst values work out to 128
		/// (FILE_NAME_SIZE/4 = 512/4), 512 and 256.
		/// </summary>
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_upload", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_upload(string parentobjectID, [MarshalAs(UnmanagedType.LPArray, SizeConst = FILE_NAME_SIZE/4)] byte[] filename, [MarshalAs(UnmanagedType.LPArray, SizeConst=DAPI_SIZE_URI)] byte[] filepath, [MarshalAs(UnmanagedType.LPArray, SizeConst = 256)] byte[] destDmsUdn);
		
		/// <summary>
		/// The SizeConst values work out to 256 (DAPI_SIZE_URI/2 = 512/2), 128 and 512; download_id
		/// is the number later handed to dapi_get_download_progress.
		/// </summary>
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_download", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_download([MarshalAs(UnmanagedType.LPArray, SizeConst = DAPI_SIZE_URI/2)] byte[] strUrl, [MarshalAs(UnmanagedType.LPArray, SizeConst = FILE_NAME_SIZE / 4)] byte[] filename, [MarshalAs(UnmanagedType.LPArray, SizeConst = DAPI_SIZE_URI)] byte[] downloadpath, int downloadOption, out int download_id);
		
		/// <summary>
		/// Returns nothing, so progress queries carry no error code; both outputs are 64-bit C#
		/// longs.
		/// </summary>
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_get_download_progress", CharSet = CharSet.Ansi)]
		public static extern void dapi_get_download_progress(int download_id, out long fileSize, out long currentUploadSize);
		
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_stop_up_down_loading", CharSet = CharSet.Ansi)]
		public static extern dapi_err_code dapi_stop_up_down_loading();

		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_network_rescan", CharSet = CharSet.Ansi)]
		public static extern void dapi_network_rescan();
		
		/// <summary>
		/// The marshaller turns the returned char pointer into a managed string, and a null pointer
		/// becomes null.
		/// </summary>
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_get_prefer_interface", CharSet = CharSet.Ansi)]
		public static extern string dapi_get_prefer_interface();
		

		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_log_set_level", CharSet = CharSet.Ansi)]
		public static extern void dapi_log_set_level(int log_level);
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_log_set_source", CharSet = CharSet.Ansi)]
		public static extern void dapi_log_set_source(int log_source);
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_log_message", CharSet = CharSet.Ansi)]
		public static extern void dapi_log_message(string user_name, DAPI_LOG_LEVEL logLevel, params string[] strFormatString);
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_log_init_file", CharSet = CharSet.Ansi)]
		public static extern void dapi_log_init_file(string log_file_name);
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_log_set_user", CharSet = CharSet.Ansi)]
		public static extern void dapi_log_set_user(string user_name);
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_get_version_info", CharSet = CharSet.Ansi)]
		public static extern string dapi_get_version_info();
		
		[DllImport("DAPI_Library.dll", EntryPoint = "dapi_get_revision_info", CharSet = CharSet.Ansi)]
		public static extern string dapi_get_revision_info();

        #endregion


		#region Wrapped method

		/// <summary>
		/// Passes null for prefer_interface, which the marshaller sends as a null pointer, so no
		/// preferred interface is supplied.
		/// </summary>
		public dapi_err_code DAPI_INIT()
        {
            return dapi_init(null);
        }
        
		/// <summary>
		/// Forwards the delegate as-is, so the lifetime rule of the import applies to the caller:
		/// keep the delegate referenced while callbacks can fire.
		/// </summary>
		public int DAPI_REGISTER_CALLBACK(dapi_callback_t pcallback)
        {
            return dapi_register_callback(pcallback);
        }

        public dapi_err_code DAPI_TERMINATE()
        {
            return dapi_terminate();
        }

		public dapi_err_code DAPI_SET_DEFAULT_USER_AGENT(string strUserAgent)
        {
            return dapi_set_default_user_agent(strUserAgent);
        }

        /// <summary>
        /// Fetches one page of servers: the native call fills a zeroed unmanaged list struct, which
        /// is copied back into managed memory, and its device_arg_t array is then handed to pDms.
        /// The incoming contents of pDms are never read; the reference is replaced.
        /// </summary>
        public dapi_err_code DAPI_GET_DMS_LIST(int offset, out int returnSize, ref DEVICE_ARG_T[] pDms)
        {
            DEVICE_ARG_T_LIST tempList = new DEVICE_ARG_T_LIST(); //없으면 pDms안에 있는 값이 그대로 DAPI 안으로 들어가면서 덮어씌워지지 않고 중첩되어 들어간다.
            // Marshal.SizeOf gives the unmanaged layout size of the struct, which is the size the
            // native side writes into and which can differ from its managed size.
            int datasize = Marshal.SizeOf(tempList);
            // AllocHGlobal returns memory whose contents are undefined, so it is overwritten with
            // zeros before use.
            IntPtr i = Marshal.AllocHGlobal(datasize);
            byte[] _buf = new byte[datasize];
			_buf.Initialize();
            // Copying the zero-filled array over every byte means any field the native side leaves
            // untouched reads back as zero or null rather than leftover heap data.
            Marshal.Copy(_buf, 0, i, datasize);
            // offset is forwarded unchanged and the request size is fixed at 30; ret is kept but
            // not checked, so the copy-back below runs even on failure.
            dapi_err_code ret = dapi_get_dms_list(offset, NUMBER_DEVICE_ONE_TIME, out returnSize, i);
            // On a failing call, whatever the native side wrote, or else the zeros, is still
            // copied out, so pDms receives an array of empty entries rather than null in that
            // case.
            tempList = (DEVICE_ARG_T_LIST)Marshal.PtrToStructure(i, typeof(DEVICE_ARG_T_LIST));
            pDms = tempList.device_arg_t;
            // The buffer is freed only after PtrToStructure has read it; freeing it first would
            // leave the copy reading released memory.
            Marshal.FreeHGlobal(i);
            return ret;
        }

        public dapi_err_code DAPI_SELECT_DMS(string UDN)
        {
            return dapi_select_dms(UDN);
        }

		public dapi_err_code DAPI_GET_SELECT_DMS(System.Text.StringBuilder UDN)
        {
            // The marshaller sizes the native buffer from Capacity, so it must be set before the
            // call; setting Capacity below the builder's current Length throws
            // ArgumentOutOfRangeException, so pass a builder holding at most 128 characters.
            UDN.Capacity = SIZE_DEVICE_UDN;// string buffer need to keep big capacity.
            return dapi_get_selected_dms(UDN);
        }

		/// <summary>
		/// Follows the same allocate, zero, call, copy-back and free steps as DAPI_GET_DMS_LIST,
		/// with check_mime_type forwarded unchanged; a null check_mime_type reaches the native side
		/// as a null pointer.
		/// </summary>
		public dapi_err_code DAPI_GET_DMR_LIST(int offset, out int returnSize, ref DEVICE_ARG_T[] pDmr, string check_mime_type)
        {
            DEVICE_ARG_T_LIST tempList = new DEVICE_ARG_T_LIST();
            int datasize = Marshal.SizeOf(tempList);
            IntPtr i = Marshal.AllocHGlobal(datasize);
			byte[] _buf = new byte[datasize];
			_buf.Initialize();
            Marshal.Copy(_buf, 0, i, datasize);
            dapi_err_code ret = dapi_get_dmr_list(offset, NUMBER_DEVICE_ONE_TIME, out returnSize, i, check_mime_type);
            tempList = (DEVICE_ARG_T_LIST)Marshal.PtrToStructure(i, typeof(DEVICE_ARG_T_LIST));
            pDmr = tempList.device_arg_t;
            Marshal.FreeHGlobal(i);
            return ret;
        }
		
		/// <summary>
		/// Lists up to 200 entries under objectId through the same zeroed-buffer round trip used by
		/// the device lists, replacing pobj with the struct's object_arg_t array; returnSize and
		/// totalSize come straight from the native call.
		/// </summary>
		public dapi_err_code DAPI_BROWSE_DOWN(string objectId, int offset, string strSortCriteria, out int returnSize, ref OBJECT_ARG_T[] pobj, out int totalSize)
        {
            OBJECT_ARG_T_LIST tempList = new OBJECT_ARG_T_LIST();

            int datasize = Marshal.SizeOf(tempList);
            IntPtr pobjectIdList = Marshal.AllocHGlobal(datasize);
			byte[] _buf = new byte[datasize];
			_buf.Initialize();
            Marshal.Copy(_buf, 0, pobjectIdList, datasize);

            // The native call writes directly into the unmanaged block, while the managed pobj
            // array plays no part until the copy-back.
            dapi_err_code ret = dapi_browse_down(objectId, offset, NUMBER_OBJECT_ONE_TIME, strSortCriteria, out returnSize, pobjectIdList, out totalSize);

            // The copy-back runs whatever ret holds, so callers should test ret before trusting
            // pobj.
            tempList = (OBJECT_ARG_T_LIST)Marshal.PtrToStructure(pobjectIdList, typeof(OBJECT_ARG_T_LIST));
            pobj = tempList.object_arg_t;
            Marshal.FreeHGlobal(pobjectIdList);
            return ret; 
        }

		/// <summary>
		/// Same round trip as DAPI_BROWSE_DOWN but with no object ID, so the native library decides
		/// which container is listed.
		/// </summary>
		public dapi_err_code DAPI_BROWSE_NEXT(int offset, string strSortCriteria, out int returnSize, ref OBJECT_ARG_T[] pobj, out int totalSize)
        {
            OBJECT_ARG_T_LIST tempList = new OBJECT_ARG_T_LIST();

            int datasize = Marshal.SizeOf(tempList);
            IntPtr pobjectIdList = Marshal.AllocHGlobal(datasize);
			byte[] _buf = new byte[datasize];
			_buf.Initialize();
            Marshal.Copy(_buf, 0, pobjectIdList, datasize);

            dapi_err_code ret = dapi_browse_next(offset, NUMBER_OBJECT_ONE_TIME, strSortCriteria, out returnSize, pobjectIdList, out totalSize);

            tempList = (OBJECT_ARG_T_LIST)Marshal.PtrToStructure(pobjectIdList, typeof(OBJECT_ARG_T_LIST));
            pobj = tempList.object_arg_t;
            Marshal.FreeHGlobal(pobjectIdList);
            return ret;
        }

		/// <summary>
		/// Same round trip again with no object ID; only the native entry point differs from
		/// DAPI_BROWSE_NEXT.
		/// </summary>
		public dapi_err_code DAPI_BROWSE_UP(int offset, string strSortCriteria, out int returnSize, ref OBJECT_ARG_T[] pobj, out int totalSize)
        {
            OBJECT_ARG_T_LIST tempList = new OBJECT_ARG_T_LIST();

            int datasize = Marshal.SizeOf(tempList);
            IntPtr pobjectIdList = Marshal.AllocHGlobal(datasize);
			byte[] _buf = new byte[datasize];
			_buf.Initialize();
            Marshal.Copy(_buf, 0, pobjectIdList, datasize);

            dapi_err_code ret = dapi_browse_up(offset, NUMBER_OBJECT_ONE_TIME, strSortCriteria, out returnSize, pobjectIdList, out totalSize);

            tempList = (OBJECT_ARG_T_LIST)Marshal.PtrToStructure(pobjectIdList, typeof(OBJECT_ARG_T_LIST));
            pobj = tempList.object_arg_t;
            Marshal.FreeHGlobal(pobjectIdList);
            return ret;
        }


		/// <summary>
		/// The one browse wrapper that names both server and object explicitly; history_sync is
		/// forwarded unchanged and the request size is fixed at 200.
		/// </summary>
		public dapi_err_code DAPI_BROWSE(string dmsUdn, string objectId, int offset, string strSortCriteria, out int returnSize, ref OBJECT_ARG_T[] pobj, out int totalSize, int history_sync)
        {
            OBJECT_ARG_T_LIST tempList = new OBJECT_ARG_T_LIST();

            int datasize = Marshal.SizeOf(tempList);
            IntPtr pobjectIdList = Marshal.AllocHGlobal(datasize);
			byte[] _buf = new byte[datasize];
			_buf.Initialize();
            Marshal.Copy(_buf, 0, pobjectIdList, datasize);
		
            dapi_err_code ret = dapi_browse(dmsUdn, objectId, offset, NUMBER_OBJECT_ONE_TIME, strSortCriteria, out returnSize, pobjectIdList, out totalSize, history_sync);

            tempList = (OBJECT_ARG_T_LIST)Marshal.PtrToStructure(pobjectIdList, typeof(OBJECT_ARG_T_LIST));
            pobj = tempList.object_arg_t;
            Marshal.FreeHGlobal(pobjectIdList);
            return ret;
        }

		/// <summary>
		/// Sets both capacities before the call, 128 for title and 256 for parent_id; either setter
		/// throws if that builder already holds more characters than its new capacity.
		/// </summary>
		public dapi_err_code DAPI_PREVIEW(string dmsUdn, string objectID, System.Text.StringBuilder title, System.Text.StringBuilder parent_id, out int child_count)
        {
            title.Capacity = SIZE_OBJECT_TITLE;// string buffer need to keep big capacity.
            parent_id.Capacity = SIZE_OBJECT_ID;// string buffer need to keep big capacity.
            return dapi_preview(dmsUdn, objectID, title, parent_id, out child_count);
        }

        /// <summary>
        /// Runs two zeroed-buffer round trips at once, one block for OBJECT_ARG_T_LIST and one for
        /// SEARCH_OBJECT_ARG_T_LIST, and replaces both pobj and psobj from them.
        /// </summary>
        public dapi_err_code DAPI_SEARCH(string dmsUdn, string objectId, int offset, out int returnSize, ref OBJECT_ARG_T[] pobj, ref SEARCH_OBJECT_ARG_T[] psobj, out int totalSize)
        {
			OBJECT_ARG_T_LIST tempList = new OBJECT_ARG_T_LIST();

            int datasize = Marshal.SizeOf(tempList);
            IntPtr pobjectIdList = Marshal.AllocHGlobal(datasize);
			byte[] _buf = new byte[datasize];
			_buf.Initialize();
            Marshal.Copy(_buf, 0, pobjectIdList, datasize);
			
			// The second block is sized from its own list struct, not from the first, so the two
			// lists are laid out independently.
			SEARCH_OBJECT_ARG_T_LIST tempSearchList = new SEARCH_OBJECT_ARG_T_LIST();
			int searchDataSize = Marshal.SizeOf(tempSearchList);
			IntPtr pSearchIDList = Marshal.AllocHGlobal(searchDataSize);
			byte[] _buf2 = new byte[searchDataSize];
			_buf2.Initialize();
			Marshal.Copy(_buf2, 0, pSearchIDList, searchDataSize);
			// The search word, search criteria and sort criteria come from locals in this method
			// rather than from parameters, so a caller cannot set them through this wrapper.
			string search_word="";
			string strSearchCriteria="";
			string strSortCriteria="";
			dapi_err_code ret = dapi_search(search_word,strSearchCriteria,strSortCriteria,dmsUdn,objectId, offset, NUMBER_OBJECT_ONE_TIME, out returnSize, pobjectIdList,pSearchIDList,out totalSize);

			tempList = (OBJECT_ARG_T_LIST)Marshal.PtrToStructure(pobjectIdList, typeof(OBJECT_ARG_T_LIST));
			// Both blocks are read back before either is freed, and both copies run regardless of
			// ret.
			tempSearchList = (SEARCH_OBJECT_ARG_T_LIST)Marshal.PtrToStructure(pSearchIDList, typeof(SEARCH_OBJECT_ARG_T_LIST));
			pobj = tempList.object_arg_t;
			psobj = tempSearchList.search_object_arg_t;
			// Each AllocHGlobal above has its own FreeHGlobal here.
			Marshal.FreeHGlobal(pobjectIdList);
			Marshal.FreeHGlobal(pSearchIDList);
			return ret;
        }

        public dapi_err_code DAPI_GET_PARENT_ON_HISTORY(System.Text.StringBuilder objectId)
        {
            // 256 matches SIZE_OBJECT_ID; a builder already longer than that makes the setter
            // throw.
            objectId.Capacity = SIZE_OBJECT_ID;// string buffer need to keep big capacity.
            return dapi_get_parent_on_history(objectId);
        }

        public dapi_err_code DAPI_SUBSCRIBE_DMS(string UDN, int bEnable)
        {
            return dapi_subscribe_dms(UDN, bEnable);
        }

		public dapi_err_code DAPI_SUBSCRIBE_DMR(string UDN, int bEnable)
        {
            return dapi_subscribe_dmr(UDN, bEnable);
        }

		public dapi_err_code DAPI_SELECT_DMR(string UDN)
        {
            return dapi_select_dmr(UDN);
        }

		public dapi_err_code DAPI_GET_SELECTED_DMR(System.Text.StringBuilder UDN)
        {
            // Same 128-character rule as DAPI_GET_SELECT_DMS.
            UDN.Capacity = SIZE_DEVICE_UDN;
            return dapi_get_selected_dmr(UDN);
        }

		public dapi_err_code DAPI_SWITCH_RENDERER(string target_dmrUdn, string target_dmsUdn, string object_id)
        {
            return dapi_switch_renderer(target_dmrUdn, target_dmsUdn, object_id);
        }

		public dapi_err_code DAPI_RELEASE_DMR()
        {
            return dapi_release_dmr();
        }

		public dapi_err_code DAPI_RELEASE_DMS()
        {
            return dapi_release_dms();
        }

		public dapi_err_code DAPI_PLAY(string dmsUdn, string dmrUdn, string objectId)
        {
            return dapi_play(dmsUdn, dmrUdn, objectId);
        }

        public dapi_err_code DAPI_SET_AVTRANSPORT_URI(string dmsUdn, string dmrUdn, string objectId)
        {
            return dapi_set_avtransport_uri(dmsUdn, dmrUdn, objectId);
        }

		public dapi_err_code DAPI_JUST_PLAY(string dmrUdn)
        {
            return dapi_just_play(dmrUdn);
        }

		public dapi_err_code DAPI_ADDIN_PLAY(string dmrUdn, string target_item_uri, string target_item_metadata)
        {
            return dapi_addin_play(dmrUdn, target_item_uri, target_item_metadata);
        }

		public dapi_err_code DAPI_PAUSE(string dmrUdn)
        {
            return dapi_pause(dmrUdn);
        }

		public dapi_err_code DAPI_RESUME(string dmrUdn)
        {
            return dapi_resume(dmrUdn);
        }

		public dapi_err_code DAPI_STOP(string dmrUdn)
        {
            return dapi_stop(dmrUdn);
        }

		public dapi_err_code DAPI_SEEK(string dmrUdn, int target_position_ms)
        {
            return dapi_seek(dmrUdn, target_position_ms);
        }

		public dapi_err_code DAPI_SEEK_ABSCOUNT(string dmrUdn, int absolute_count)
        {
            return dapi_seek_abscount(dmrUdn, absolute_count);
        }

		public dapi_err_code DAPI_GET_PLAY_POSITIONINFO(string dmrUdn, out int total_duration_sec, out int current_position_sec, int sync_force)
        {
            return dapi_get_play_positionInfo(dmrUdn, out total_duration_sec, out current_position_sec, sync_force);
        }

		public dapi_err_code DAPI_GET_PLAY_STATE(string dmrUdn, out int play_state, int sync_force)
        {
            return dapi_get_play_state(dmrUdn, out play_state, sync_force);
        }

		public dapi_err_code DAPI_GET_CURRENT_TRANSPORT_ACTIONS(string dmrUdn, System.Text.StringBuilder current_transport_actions)
        {
            // Capacity is fixed at 50 characters, so a builder already holding more than 50
            // characters makes this setter throw.
            current_transport_actions.Capacity = 50;
            return dapi_get_current_transport_actions(dmrUdn, current_transport_actions);
        }

        public dapi_err_code DAPI_SET_VOLUME(string dmr_udn, int channel, int desired_volume, int updown_step)
        {
            return dapi_set_volume(dmr_udn, channel, desired_volume, updown_step);
        }

		public dapi_err_code DAPI_GET_VOLUME(string dmr_udn, int channel, out int current_volume, out int max_volume)
        {
            return dapi_get_volume(dmr_udn, channel, out current_volume, out max_volume);
        }
		
		public dapi_err_code DAPI_GET_CURRENT_PLAY_MODE(string dmr_udn, System.Text.StringBuilder _playMode)
        {
            // Same fixed 50-character capacity and the same throwing rule as
            // DAPI_GET_CURRENT_TRANSPORT_ACTIONS.
            _playMode.Capacity = 50;
            return dapi_get_current_play_mode(dmr_udn, _playMode);
        }

		public dapi_err_code DAPI_SET_PLAY_MODE(string dmr_udn, string _playMode)
        {
            return dapi_set_play_mode(dmr_udn, _playMode);
        }

		public dapi_err_code DAPI_SET_MUTE(string dmr_udn, int is_mute)
        {
            return dapi_set_mute(dmr_udn, is_mute);
        }

		public dapi_err_code DAPI_GET_MUTE(string dmr_udn, int channel, out int current_mute)
        {
            return dapi_get_mute(dmr_udn, channel, out current_mute);
        }

        public dapi_err_code DAPI_GET_DEVICE_DETAIL(string udn, string tag, int buf_size, System.Text.StringBuilder description)
        {
            // buf_size becomes both the builder's capacity and the size the native side is told,
            // keeping the two in step; a negative value, or one below the builder's current
            // length, makes the setter throw before any native call.
            description.Capacity = buf_size;
            return dapi_get_device_detail(udn, tag, buf_size, description);
        }

        /// <summary>
        /// The native call hands back five char pointers, which are copied into managed strings
        /// only on DERR_NO_ERROR; num is forwarded unchanged, and the pointers themselves are not
        /// freed here.
        /// </summary>
        public dapi_err_code DAPI_GET_DEVICEICON_LIST(string udn, int num, ref string mimeType, ref string width, ref string height, ref string depth, ref string iconUrl)
        {
            // new IntPtr() is IntPtr.Zero, so a pointer the native call leaves unset reads back as
            // null from PtrToStringAnsi instead of as garbage.
            IntPtr i_mimeType = new IntPtr();
            IntPtr i_width = new IntPtr();
            IntPtr i_height = new IntPtr();
            IntPtr i_depth = new IntPtr();
            IntPtr i_iconUrl = new IntPtr();
            dapi_err_code ret = dapi_get_deviceicon_list(udn, num,
                                                            ref i_mimeType, ref i_width, 
                                                            ref i_height, ref i_depth,
                                                            ref i_iconUrl);

            // Only the exact no-error code counts as success; every other code nulls all five
            // outputs, so a caller can test any one of them.
            if (ret == dapi_err_code.DERR_NO_ERROR)
            {
                mimeType = Marshal.PtrToStringAnsi(i_mimeType);
                width = Marshal.PtrToStringAnsi(i_width);
                height = Marshal.PtrToStringAnsi(i_height);
                depth = Marshal.PtrToStringAnsi(i_depth);
                iconUrl = Marshal.PtrToStringAnsi(i_iconUrl);
            }
            else
            {
                mimeType = null;
                width = null;
                height = null;
                depth = null;
                iconUrl = null;
            }
            return ret;
        }     
        /// <summary>
        /// Forwards every argument straight to the import, so each ref string is replaced by the
        /// native result under the import's LPStr marshalling.
        /// </summary>
        public dapi_err_code DAPI_GET_MEDIA_INFO(string udn, out uint NrTracks,
                                                [MarshalAs(UnmanagedType.LPStr)] ref string MediaDuration,
                                                [MarshalAs(UnmanagedType.LPStr)] ref string CurrentURI,
                                                [MarshalAs(UnmanagedType.LPStr)] ref string CurrentURIMetaData,
                                                [MarshalAs(UnmanagedType.LPStr)] ref string NextURI,
                                                [MarshalAs(UnmanagedType.LPStr)] ref string NextURIMetaData,
                                                [MarshalAs(UnmanagedType.LPStr)] ref string PlayMedium,
                                                [MarshalAs(UnmanagedType.LPStr)] ref string RecordMedium,
                                                [MarshalAs(UnmanagedType.LPStr)] ref string WriteStatus)
        { 
            return dapi_get_media_info( udn, out NrTracks, ref MediaDuration,
                                        ref CurrentURI, ref CurrentURIMetaData,
                                        ref NextURI, ref NextURIMetaData,
                                        ref PlayMedium, ref RecordMedium,
                                        ref WriteStatus);
        }

        public dapi_err_code DAPI_PLAYABLE(string dmr_udn, string mime_type)
        {
            return dapi_playable(dmr_udn, mime_type);
        }

        public dapi_err_code DAPI_CHECK_DEVICE(string device_udn, int device_type, int check_type)
        {
            return dapi_check_device(device_udn, device_type, check_type);
        }

		/// <summary>
		/// resource is replaced by the string the native side returns, and size comes back
		/// unchanged from the native call.
		/// </summary>
		public dapi_err_code DAPI_HTTP_GET(string strURL, ref string resource, out int size)
		{
			return dapi_http_get(strURL, ref resource, out size);
		}
		
		/// <summary>
		/// Encodes three of the four arguments as UTF-8 with a NUL appended, so "a.mp3" becomes 6
		/// bytes ending in 0, whereas parentobjectID goes through the import's ANSI conversion. A
		/// null argument here becomes just "\0", so the native side receives an empty C string, not
		/// a null pointer.
		/// </summary>
		public dapi_err_code DAPI_UPLOAD(string parentobjectID, string filename, string filepath, string destDmsUdn)
		{
			byte[] filename_b = System.Text.Encoding.UTF8.GetBytes(filename + "\0");
			byte[] filepath_b = System.Text.Encoding.UTF8.GetBytes(filepath + "\0");
			byte[] destDmsUdn_b = System.Text.Encoding.UTF8.GetBytes(destDmsUdn + "\0");



			return dapi_upload(parentobjectID, filename_b, filepath_b, destDmsUdn_b);
		}
		
		/// <summary>
		/// The same UTF-8-plus-NUL encoding applies; the bytes of title are passed as the native
		/// filename argument, and a null input again arrives as an empty C string.
		/// </summary>
		public dapi_err_code DAPI_DOWNLOAD(string strUrl, string title, string downloadpath, int downloadOption, out int download_id)
		{
			byte[] url = System.Text.Encoding.UTF8.GetBytes(strUrl + "\0");
			byte[] destDir = System.Text.Encoding.UTF8.GetBytes(title + "\0");
			byte[] downloadpath_b = System.Text.Encoding.UTF8.GetBytes(downloadpath + "\0");
            // download_id comes back from the native side and is the value to pass to
            // DAPI_GET_DOWNLOAD_PROGRESS.
            return dapi_download(url, destDir, downloadpath_b, downloadOption, out download_id);
		}
		
		/// <summary>
		/// The native function returns nothing, so this method has no status to report; both
		/// outputs are whatever the native side wrote.
		/// </summary>
		public void DAPI_GET_DOWNLOAD_PROGRESS(int download_id, out long fileSize, out long currentUploadSize)
		{
			dapi_get_download_progress(download_id, out fileSize, out currentUploadSize);
		}
		
		public dapi_err_code DAPI_STOP_UP_DOWN_LOADING()
		{
			return dapi_stop_up_down_loading();
		}

		/// <summary>
		/// Returns no status, so a caller cannot tell from this call whether a rescan began.
		/// </summary>
		public void DAPI_NETWORK_RESCAN()
		{
			dapi_network_rescan();
		}
		/// <summary>
		/// The result is the marshalled copy of the native char pointer, and it is null if the
		/// native side returns a null pointer.
		/// </summary>
		public string DAPI_GET_PREFER_INTERFACE()
		{
			return dapi_get_prefer_interface();
		}

		/// <summary>
		/// The level and source setters forward raw integers without any range check on this side.
		/// </summary>
		public void DAPI_LOG_SET_LEVEL(int log_level)
		{
			dapi_log_set_level(log_level);
		}
		
		public void DAPI_LOG_SET_SOURCE(int log_source)
		{
			dapi_log_set_source(log_source);
		}
		
		public void DAPI_LOG_MESSAGE(string user_name, DAPI_LOG_LEVEL logLevel, params string[] strFormatString)
		{
			dapi_log_message(user_name, logLevel, strFormatString);
		}
		
		/// <summary>
		/// The file name goes to the native side as an ANSI string, so non-ANSI characters in the
		/// path are converted before the library sees them.
		/// </summary>
		public void DAPI_LOG_INIT_FILE(string log_file_name)
		{
			dapi_log_init_file(log_file_name);
		}
		
		public void DAPI_LOG_SET_USER(string user_name)
		{
			dapi_log_set_user(user_name);
		}
		
		/// <summary>
		/// Both version and revision getters return the marshalled copy of a native string, or null
		/// for a null pointer.
		/// </summary>
		public string DAPI_GET_VERSION_INFO()
		{
			return dapi_get_version_info();
		}
		
		public string DAPI_GET_REVISION_INFO()
		{
			return dapi_get_revision_info();
		}
		
		#endregion
    }
}
