namespace CalleVex.Widget.DLNA
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;

#pragma warning disable 649
    //****************************************
//Interface Definition Strcuture List
//****************************************
    /// <summary>
    /// DAPI_LOG_LEVEL
    /// </summary>
    public enum DAPI_LOG_LEVEL
    {
        /// <summary>
        /// Each level is a distinct bit (1, 2, 4, 8), so several levels can be combined into one
        /// mask value.
        /// </summary>
        DAPI_LOG_INFO = 1, // 정보성 로그
        DAPI_LOG_PROBLEM = 2, // 문제점을 알림 에러 가능성이 있음
        DAPI_LOG_ERROR = 4, // 에러를 발생시킴
        DAPI_LOG_CRITICAL = 8 // UPNP를 사용하지 못하게한 치명적 에러
    }

    /// <summary>
    /// DAPI_LOG_SOURCE
    /// </summary>
    public enum DAPI_LOG_SOURCE
    {
        /// <summary>
        /// Sources are single bits too, 1 through 1024, eleven in all. A new source needs the next
        /// power of two, 2048.
        /// </summary>
        DAPI_LOG_SYSTEM = 1,
        DAPI_LOG_SSDP = 2,
        DAPI_LOG_DB = 4,
        DAPI_LOG_HTTP = 8,
        DAPI_LOG_CLIENT_DB = 16,
        DAPI_LOG_EVENTING = 32,
        DAPI_LOG_XML = 64,
        DAPI_LOG_PLUGIN = 128,
        DAPI_LOG_SCAN = 256,
        DAPI_LOG_APP = 512,
        DAPI_LOG_DAPI = 1024
    }

    public enum DAPI_DEVICE_TYPE
    {
        DAPI_DEVICE_IS_SERVER	= 0x00,
        DAPI_DEVICE_IS_RENDERER = 0x01
    };
	

    /// <summary>
    /// Device Argument Struct
    /// Key(UDN, deviceName)구조
    /// </summary>
    public struct DEVICE_ARG_T
    {
        //Renderer또는 Server의 주요 정보를 가진다.
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)] public byte[] deviceName;
        /// <summary>
        /// Both buffers are fixed at 128 bytes, so one entry is 256 bytes. Resizing either one
        /// changes the layout the native side reads.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)] public byte[] UDN;
    }

    /// <summary>
    /// Renderer 리스트를 얻어오기 위한 구조체
    /// </summary>
    public struct DEVICE_ARG_T_LIST
    {
        /// <summary>
        /// Thirty entries of 256 bytes make 7,680 bytes. The marshaller always copies all 30 slots.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 30)] public DEVICE_ARG_T[] device_arg_t;
    }

    /// <summary>
    /// DLNA 에러코드
    /// </summary>
    public enum DErrorCode
    {
        /// <summary>
        /// In decimal these are 10, 100, 101 and 102.
        /// </summary>
        NOT_SUPPORTED_TYPE = 0x0A,
        DOWNLOAD_FAIL = 0x64,
        DOWNLOAD_SIZE_ZERO = 0x65,
        DOWNLOAD_EXCEED_SIZE = 0x66

    }

    /// <summary>
    /// DOWN_OBJECT_ARG_T
    /// Delegate Info
    /// </summary>
    public struct DOWN_OBJECT_ARG_T
    {
        //Download 이벤트를 받을때 같이 받아서 보여주기 위한 정보이다.
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)] public byte[] strUrl;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)] public byte[] title;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)] public byte[] mimeType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)] public byte[] downloadpath;

        /// <summary>
        /// A C# long is always 64 bits. Under default packing it starts at offset 1024, right after
        /// the four buffers (256+128+128+512). The whole struct comes to 1,560 bytes.
        /// </summary>
        public long contentLength;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)] public byte[] filename;
        public long totalReturnedSize;
        public int downloadOption;
    }

    /// <summary>
    /// DRAPI_STATE
    /// </summary>
    public enum DRAPI_STATE
    {
        DRAPI_STARTED = 0,
        DRAPI_STOPPED = 1
    }

    /// <summary>
    /// DRAPI_STATUS
    /// </summary>
    public enum DRAPI_STATUS
    {
        DRAPI_NONE = 0, // 초기값이거나 완전 종료상태
        DRAPI_INIT = 1, // DRAPI_Iinitialize()에 의해 DAPI 상태가 변경되었고 아직 DRAPI_Start()는 실행 되지 않은 상태
        DRAPI_START = 2, // DRAPI_Start()에 의해 DAPI 상태가 변경되었고 요청 처리가 가능한 상태
        DRAPI_STOP = 3, // DRAPI_Stop()에 의해 DAPI 상태가 변경되었고 잠시 멈춰 있는 상태
        DRAPI_TERMINATE = 4 // DRAPI_Termincate()에 의해 DAPI 상태가 변경되었고 DRAPI_Iinitialize()이 호출 되기 전상태
    }

    /// <summary>
    /// Managed copy of a play request built from dmr_avts_param_t. Its strings do not depend on the
    /// native pointers they were read from.
    /// </summary>
    public struct DmrAvtsParam
    {
        public string uri;
        public string meta;
        public string mime;
        public string title;
        public string subtitle_uri;
    }

    public struct IP
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)] public byte[] ip;
    }

    public struct NIC_LIST
    {
        /// <summary>
        /// The array always has five 16-byte slots after the 4-byte count, 84 bytes in all.
        /// </summary>
        public int nCount;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)] public IP[] ipList;
    }

    /// <summary>
    /// Object Argument Structure
    /// 서버의 실질적 Item과 컨테이너 정보 - Device ID + Item/Container ID로 사용
    /// </summary>
    public struct OBJECT_ARG_T
    {
        //b_container[0] : 컨테이너 여부
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)] public byte[] isContainer;
        //display사용하지 않음
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)] public byte[] id;
        //item/container의 타이틀
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)] public byte[] title;
        //mime type : container인 경우 "folder"라는 문구가 표시됨, item인 경우 mime type정보가 표시
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)] public byte[] mime;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)] public byte[] date;
        //item인 경우 thumnail url정보가 들어가게 됨
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)] public byte[] thumbnailUri;
        //미사용
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)] public byte[] resolution;
        //미디어 재생 시간 초	
        public int duration;
        //Item/Container 재생시간을 문자열로 가짐 00:00:00
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)] public byte[] duration_string;
        //Item의 경우 File size
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)] public byte[] fileSize;
        //recv url주소 : 사용하지 않음
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)] public byte[] item_uri;
        //미사용
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)] public byte[] StrsendEvents;
    }

    /// <summary>
    /// Under default packing each OBJECT_ARG_T marshals to 1,972 bytes: two padding bytes before
    /// duration and two at the end. The 200-entry list is therefore 394,400 bytes.
    /// </summary>
    public struct OBJECT_ARG_T_LIST
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 200)] public OBJECT_ARG_T[] object_arg_t;
    }

    /// <summary>
    /// ProgressEvent
    /// </summary>
    /// <param name="value">progress value</param>
    public delegate void ProgressEvent(double value);

    public struct SEARCH_OBJECT_ARG_T
    {
        /// <summary>
        /// This struct marshals to 1,668 bytes. originalTrackNumber sits at offset 512, after the
        /// four 128-byte buffers, so it needs no padding.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)] public byte[] creator;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)] public byte[] artist;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)] public byte[] album;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)] public byte[] actor;
        public int originalTrackNumber;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)] public byte[] genre;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)] public byte[] playlist;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)] public byte[] rating;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)] public byte[] language;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)] public byte[] upnpClass;
    }

    public struct SEARCH_OBJECT_ARG_T_LIST
    {
        /// <summary>
        /// With 200 entries of 1,668 bytes, the list is 333,600 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 200)] public SEARCH_OBJECT_ARG_T[] search_object_arg_t;
    }

    public enum ServerSSDPAddInfo
    {
        /// <summary>
        /// Members are grouped by tens: byebye from 0, alive from 10, power state at 20, msearch at
        /// 30. Unnumbered members follow their group's start, so ADDINFO_ALIVE_DENIED_IP is 12. A
        /// member added past the next ten would collide with the following group.
        /// </summary>
        ADDINFO_BYEBYE_NORMAL = 0, //	Upnp 종료
        ADDINFO_BYEBYE_PVR_ACTIVATED, //	Pvr 녹화중
        ADDINFO_BYEBYE_DCM_DB_REBUILD, //	미디어 서버 DB 초기화중

        ADDINFO_ALIVE_NORMAL = 10, //	Upnp 시작
        ADDINFO_ALIVE_PERMIT_IP, //	접근 허용된 IP 가 추가됨
        ADDINFO_ALIVE_DENIED_IP, //	접근 허용되지 않은 IP 가 추가됨

        ADDINFO_ALIVE_BYEBYE_POWERSTATE = 20, //	Power on, enable, disable, standby전환 시 변경된 현재 상태
        ADDINFO_MSEARCH_HANDLE_IDX = 30 //  Upnp msearch 응답
    }


    public enum ServiceStatus
    {
        SVC_STS_START = 0,
        SVC_STS_STOP = 1
    }

    /// <summary>
    /// UPLOAD_PROGRESS_ARG
    /// </summary>
    public struct UPLOAD_PROGRESS_ARG
    {
        /// <summary>
        /// Both values are whole seconds.
        /// </summary>
        public int total_duration_sec;
        public int current_position_sec;
    }

    public struct UP_OBJECT_ARG_T
    {
        //Upload 이벤트를 받을때 같이 받아서 보여주기 위한 정보이다.
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)] public byte[] SinkContentUrl;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)] public byte[] SinkImportUrl;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)] public byte[] SinkprotocolInfo;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)] public byte[] title;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)] public byte[] mimeType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)] public byte[] parentobjectID;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)] public byte[] objectID;

        /// <summary>
        /// Under default packing this long starts at offset 1536. With the two 512-byte buffers and
        /// the trailing long and int, the struct totals 2,584 bytes, including four bytes of end
        /// padding.
        /// </summary>
        public long contentLength;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)] public byte[] filename;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)] public byte[] sourcefilepath;
        public long totalUploadedSize;
        public int targetUploadDMSIndex;
    }

    /// <summary>
    /// d_cmd_t
    /// </summary>
    public enum d_cmd_t
    {
		////////////////////////////////
		//Actions of AVTransport
		////////////////////////////////
        A_SET_AVT_URI = 0,
        /// <summary>
        /// Every later member is numbered implicitly from A_SET_AVT_URI = 0. A_SET_PLAY_MODE is 14,
        /// R_PRESETS 17 and D_PRESETS 30. Inserting or reordering a member renumbers everything
        /// after it.
        /// </summary>
        A_GET_MEDIA_INFO,
        A_GET_TRP_INFO,
        A_GET_POS_INFO,
        A_GET_DEV_CAP,
        A_GET_TRP_SET,
		A_STOP,
		A_PLAY,
        A_SEEK,
        A_NEXT,
		A_PREV,
        A_SET_AVT_NEXT_URI,
        A_PAUSE,
		A_RECORD,
		A_SET_PLAY_MODE,
		A_SET_REC_QT_MODE,
		A_GET_CUR_TRP_ACT,

		////////////////////////////////
		//Actions of RenderingControl
		////////////////////////////////
		R_PRESETS,
		R_BRIGHTNESS,
		R_CONTRAST,
		R_SHARPNESS,
		R_COLOR_TEMP,
		R_MUTE,
		R_VOL,
		R_VOL_DB,
		R_LOUDNESS,
		R_GET_VOL_DB_RANGE,
		R_VIDEO_GAIN_RGB,
		R_VIDEO_BLACK_LEVEL_RGB,
		R_KEYSTONE_HV,

		////////////////////////////////
		//Actions of DocumentViewer
		////////////////////////////////
		D_PRESETS,
		D_LOAD_DOCUMENT,
		D_SET_PAGE_NUMBER,
		D_HAND,
		D_SET_ZOOM_RATIO,
		D_NEXT,
		D_PREV,
		D_CLOSE_DOCUMENT,
		
		M_PRESETS,
		M_MESSAGE,
		/// <summary>
		/// D_CB_END is 40, one past the last command.
		/// </summary>
		D_CB_END
    }

	/// <summary>
	/// dapi_callback_t
	/// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void dapi_callback_t(int nEvent, System.IntPtr arg);

    /// <summary>
    /// dapi_err_code
    /// </summary>
    public enum dapi_err_code
    {
        DERR_NO_ERROR = 0,
        DERR_INVALID_INDEX = 1,
        DERR_INVALID_PARAM = 2,
        DERR_DEVICE_GONE = 3,
        DERR_DEVICE_NOT_ACTIVATED = 4,
        DERR_INVALID_UPNP_DEVICE = 5,
        DERR_NO_RESPONSE = 6,
        DERR_BAD_RESPONSE = 7,
        DERR_OUT_OF_MEMORY = 8,
        DERR_DMR_GONE = 9,
        DERR_DMS_GONE = 10,
        DERR_DMS_NOT_SELECTED = 11,
        DERR_DMR_NOT_SELECTED = 12,
        DERR_DMS_RUNNING = 13,
        DERR_BUSY = 14,
        DERR_RES_NOT_FOUND = 15,
        DERR_URL_NOT_MATCHED = 16,

        /////////////////////
        // RenderingControl
        /////////////////////
        DERR_INVALID_ARGS_RESPONSE = 402, // 프로토콜 관련
        DERR_ACTION_FAILED_RESPONSE = 501, // 프로토콜 관련

		/////////////////////
        // AVTransport	/////
        /////////////////////
		DERR_AVT_TRANSITION_NOT_AVAILABLE = 701,
		DERR_AVT_NO_CONTENTS = 702,
		DERR_AVT_READ_ERROR = 703,
		DERR_AVT_FORMAT_NOT_SUPPORTED_FOR_PLAYBACK = 704,
		DERR_AVT_TRANSPORT_IS_LOCKED = 705,
		DERR_AVT_WRITE_ERROR = 706,
		DERR_AVT_MEDIA_IS_PROTECTED_NOT_WRITABLE = 707,
		DERR_AVT_FORMAT_NOT_SUPPORTED_FOR_RECORDING = 708,
		DERR_AVT_MEDIA_IS_FULL = 709,
		DERR_AVT_SEEK_MODE_NOT_SUPPORTED = 710,
		DERR_AVT_ILLEGAL_SEEK_TARGET = 711,
		DERR_AVT_PLAY_MODE_NOT_SUPPORTED = 712,
		DERR_AVT_RECORD_QUALITY_NOT_SUPPORTED = 713,
		DERR_AVT_ILLEGAL_MIME_TYPE = 714,
		DERR_AVT_CONTENT_BUSY = 715,
		DERR_AVT_RESOURCE_NOT_FOUND = 716,
		DERR_AVT_PLAY_SPEED_NOT_SUPPORTED = 717,
		DERR_AVT_INVALID_INSTANCE_ID = 718,

		/////////////////////
        // ContentDirectory	/////
        /////////////////////
		DERR_CDS_NO_SUCH_OBJECT = 701,
		DERR_CDS_INVALID_CURRENT_TAG_VALUE = 702,
		DERR_CDS_NO_SUCH_CONTAINER = 710,

		DERR_UPLOAD_FAILED = 10000,	// 업로드 실패
		DERR_UPLOAD_FAILED_TOO_MANY_FILES = 10001,	// 업로드 실패 : 업로드 할 수 있는 파일 개수 초과 
		DERR_UPLOAD_FAILED_NOT_SUPPORTED_FILE = 10002,	// 업로드 실패 : 지원되지 않는 파일
		DERR_UPLOAD_FAILED_NETWORK_ERROR = 10003,	// 업로드 실패 : 네트워크 불안정
		DERR_UPLOAD_CANCELED = 10004, //업로드가 취소됨
		
		DERR_DOWNLOAD_FAILED = 10005,	//다운로드 실패
		DERR_DOWNLOAD_FAILED_NOT_SUPPORTED_FILE = 10006,	// 다운로드 실패 : 지원되지 않는 파일
		DERR_DOWNLOAD_FAILED_NETWORK_ERROR = 10007,	// 다운로드 실패 : 네트워크 불안정
		DERR_DOWNLOAD_CANCELED = 10008, //다운로드가 취소됨
		DERR_DOWNLOAD_NOT_ENOUGH_SPACE = 10009,	// 다운로드 실패 : 공간이 불충분 
		DERR_DOWNLOAD_ALREADY_EXIST_FILE = 10010,	//이미 파일이 존재함

        DERR_UNKNOWN = -1, // 알수 없는 에러
        DERR_API_NOT_SUPPORTED = -2 // 사용할 수 없는 API
    }

    /// <summary>
    /// dapi_event_t
    /// </summary>
    public enum dapi_event_t
    {
        /// <summary>
        /// Values are positional: DMR events start at 3, object events at 13, copy at 16, download
        /// at 19, upload at 22, NIC at 25 and DAPI_PLAY_RESULT at 28. Inserting a member shifts
        /// every value after it.
        /// </summary>
        DAPI_DMS_ADDED = 0, // new MediaServer found
        DAPI_DMS_REMOVED, // MediaServer no more reachable
        DAPI_DMS_UPDATED, // MediaServer info updated
		
        DAPI_DMR_ADDED, // new MediaRenderer found
        DAPI_DMR_REMOVED, // MediaRenderer no more reachable
        DAPI_DMR_UPDATED, // MediaRenderer info updated
        DAPI_DMR_STOPPED, // MediaRenderer sent STOP event
        DAPI_DMR_PLAYING, // MediaRenderer sent PLAYING event
        DAPI_DMR_TRANSITIONING, // MediaRenderer sent TRANSITIONING event
        DAPI_DMR_PAUSED_PLAYBACK, // MediaRenderer sent PAUSED_PLAYBACK event
        DAPI_DMR_RECORDING, // MediaRenderer sent RECORDING event
        DAPI_DMR_PAUSED_RECORDING, // MediaRenderer sent PAUSED_RECORDING event
        DAPI_DMR_NO_MEDIA_PRESENT, // MediaRenderer sent NO_MEDIA_PRESENT event
        DAPI_OBJECT_ADDED, // new object(item or container) found	
        DAPI_OBJECT_REMOVED, // object removed
        DAPI_OBJECT_UPDATED, // object updated

        DAPI_COPY_PROGRESS, // content copy progress report
        DAPI_COPY_COMPLETED, // content copy succeeded
        DAPI_COPY_FAILED, // content copy failed

        DAPI_DOWNLOAD_PROGRESS, // content download progress report
        DAPI_DOWNLOAD_COMPLETED, // content download completed
        DAPI_DOWNLOAD_FAILED, // content download failed

        DAPI_UPLOAD_PROGRESS, // content upload  percent
        DAPI_UPLOAD_COMPLETED, // content upload  completed
        DAPI_UPLOAD_FAILED, // content upload  failed


        DAPI_NIC_NONE, // 기존에 사용중이던 NIC가 없어짐, Upnp를 다시 초기화 해줘야함.
        DAPI_NIC_CHANGED, // NIC가 바뀌었음, Upnp를 다시 초기화 해줘야함
        DAPI_NIC_ERR, // 그외 Nic관련 Error

		DAPI_PLAY_RESULT,	// APP play 처리에 대한 결과값
		DAPI_PLAY_PROGRESS,	// 변경된 play progress 값

        // A renderer's play state is read in the codes of the renderer's events.
        DAPI_PLAY_STATE_STOPPED = DAPI_DMR_STOPPED,
        DAPI_PLAY_STATE_PLAYING = DAPI_DMR_PLAYING,
        DAPI_PLAY_STATE_TRANSITIONING = DAPI_DMR_TRANSITIONING,
        DAPI_PLAY_STATE_PAUSED = DAPI_DMR_PAUSED_PLAYBACK
    }
	
	/// <summary>
    /// derr
    /// dmr_avts_param 결과 Value
    /// </summary>
    public enum derr
    {
        DRERR_NO_ERROR = 0,
        /// <summary>
        /// DmrSetAvtUriMsgExe returns this value when the player hand-off throws.
        /// </summary>
        DRERR_ERROR = 1000,
        DRERR_INVALID = 1001,
        DRERR_NOT_IMPLEMENTED = 1002
    }

	public struct dmr_avts_param_t
	{
		/// <summary>
		/// Layout is sequential. The four IntPtr fields are 4 or 8 bytes depending on process
		/// bitness, so the struct size changes with it. The strings stay as raw pointers and are
		/// decoded by the reader.
		/// </summary>
		public uint inst_id;
		
		//Setting values
		public uint trackno;
		public dmr_avts_tstate_t state; // Only Load Contents
		/// <summary>
		/// A zero-filled struct reads as P_NORMAL.
		/// </summary>
		public dmr_play_mode_t	playmode; // play mode. refer to "dmr_play_mode_t "
		public int speed;
		public int unit;// 	0 : Track number 1 : Time(30초 단위) 2 : Frame
		public int target;
		
		//Information values
		public IntPtr uri; // [UTF-8 encoded]
		public IntPtr meta; // [UTF-8 encoded]
		/// <summary>
		/// A time such as "3:12:15" uses 7 of the 10 slots.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)] public char[] mediaduration; // [Reference time format string] ex)"3:12:15"
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)] public char[] currentposition; // [Reference time format string]
		
		//Setting values(Recieved Only)
		public IntPtr title;//UTF-8 encoded
		public IntPtr subtitle_uri;//UTF-8 encoded
		public int is_Local; // default : 0 
		
		//Reserved values
		public int reserved; // default : 0
	}

	/// <summary>
    /// dmr_avts_rstatus_t
    /// </summary>
    public enum dmr_avts_rstatus_t
    {
        RS_OK = 0,
        RS_ERROR_OCCURRED = 1
    }

    /// <summary>
    /// dmr_avts_seekmode_t
    /// </summary>
    public enum dmr_avts_seekmode_t
    {
        SEEK_TRACK_NR = 0,
        SEEK_REL_COUNT = 1,
        SEEK_REL_TIME = 2,
        SEEK_INVALID = 3
    }

    /// <summary>
    /// dmr_avts_tstate_t
    /// Transport State for DMR
    /// </summary>
    public enum dmr_avts_tstate_t
    {
        TS_STOPPED = 0,
        TS_PLAYING = 1,
        TS_TRANSITIONING = 2,
        TS_PAUSED_PLAYBACK = 3,
        TS_PAUSED_RECORDING = 4,
        TS_RECORDING = 5,
        TS_NO_MEDIA_PRESENT = 6
    }

    /// <summary>
    /// DmrCallback
    /// </summary>
    /// <param name="ptr">argument pointer</param>
    /// <returns>d_cmd_t already defined</returns>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int dmr_callback(System.IntPtr ptr);

    /// <summary>
    /// dm_ch_state_t
    /// channel(image or audio) values
    /// </summary>
    public struct dmr_ch_state_t
    {
        /// <summary>
        /// bool marshals as a 4-byte value by default. That puts chno at 0, vol at 2, voldb at 4
        /// and mute at 8, for 12 bytes in all.
        /// </summary>
        public byte chno;
        public ushort vol;
        public short voldb;
        public bool mute;
    }

	/// <summary>
    /// dmr_dvs_param_t
    /// dmr_dvs_param 결과 Value
    /// </summary>
	public struct dmr_dvs_param_t
	{
		public uint inst_id;
		public dmr_dvstate_t dvstate; // default : 0
		
		// Setting values
		public int	zoom_ratio; // value unit : % 
		public int	offset_x; // value unit : px
		public int	offset_y; // value unit : px
		public int	target_page_number; // Only Load Contents
		public String	resource_uri; // [UTF-8 encoded]
		public String	resource_title; // [UTF-8 encoded]

		//Reserved values
		public int	reserved; // default : 0
	}

	/// <summary>
    /// dmr_dvstate_t
    /// </summary>
	public enum dmr_dvstate_t
	{
		DVS_OPENFAIL = 0, // open fail
		DVS_DOWNLOADING = 1, // downloading
		DVS_DOWNLOADFAIL = 2, // download fail
		DVS_OPENING = 3, // opening
		DVS_DRAWING = 4, // drawing
		DVS_SHOWING = 5, // drawn
		DVS_END = 6 // end
	}

    /// <summary>
    /// dmr_msg
    /// </summary>
    public struct dmr_msg_t
    {
        public uint inst_id;
        public byte cmd; // command types
        /// <summary>
        /// The numbers do not follow severity: 1 is warning and 2 is normal.
        /// </summary>
        public byte msg_type; // 0 : cleared type, 2 : normal type, 1 : warning type
        public uint msg_id; // normal type message ID
        public string msg; // normal type : text, warning type : none
        public int millisec; // dismiss warning msg duration(millisec)
    };
	
	/// <summary>
    /// dmr_play_mode_t
    /// </summary>
	public enum dmr_play_mode_t{
		P_NORMAL=0,	// 일반 검색
		P_SHUFFLE=1,	// 목록 섞기 검색
		P_REPEAT_ONE=2,	// 한번 반복 검색
		P_REPEAT_ALL=3,	// 모두 반복 검색
		P_RANDOM=4,	// 무작위 검색
		P_DIRECT_1=5,	// 처음에서부터 검색(초간단 메뉴 모드)
		P_INTRO=6	// 인트로 재생
	};

	public struct dmr_rparam_t
	{
		/// <summary>
		/// cmd is a single byte, so only d_cmd_t values up to 255 fit. All current ones (0 to 40)
		/// do.
		/// </summary>
		public byte cmd;
		public byte type; // Variable type
		public byte dir; // 0:Desending 1:Ascending
		public uint inst_id;
		public byte channel;
		public byte vflag; // Control type
		/// <summary>
		/// The union carries no tag of its own, so the other fields must say which member holds the
		/// value.
		/// </summary>
		public union_dmr_rparam_t_val val;
		public short s2;
	};
	
	[StructLayout(LayoutKind.Explicit)]
	public struct union_dmr_rparam_t_val
	{
		/// <summary>
		/// All members overlap at offset 0. The union is as large as IntPtr, 4 or 8 bytes, and the
		/// bool member marshals as 4 bytes.
		/// </summary>
		[FieldOffset(0)] public ushort us;//unsigned short type
		[FieldOffset(0)] public short s;//short type
		[FieldOffset(0)] public bool b;//boolean type
		[FieldOffset(0)] public System.IntPtr str;//string type
	};

	// Renderer의 가용되는 값들에 대한 리셋값.
	public struct dmr_rstates_t
	{
		public uint inst_id;
		public ushort num_of_preset;
		public String preset_list; // 0 ~ (9) : Recall 1 ~9, Call 10 ~ 19, (next) : comma seperate delimiter
		public String playmodes; // 0 : N, 1 : S, 2 : R1, 3 : RA
		
		/// <summary>
		/// Both arrays are always marshalled as exactly three entries.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		public ushort[] usval;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		public ushort[] usval_max;
		public ushort vol_max;
		public short voldb_max;
		public short voldb_min;
		public byte num_of_ch;
		public IntPtr chs;
	};
	
	/// <summary>
    /// track_info_t : Stream Info을 out할때 쓰는 struct, Stream에 대한 정보를 명확히 파악해야 할 필요가 있기 때문에 메모리 구성시 주의 필요!
    /// </summary>
	public struct track_info_t
	{
		/// <summary>
		/// Under default packing this struct is 28 bytes in a 32-bit process and 48 in a 64-bit
		/// one. In the 64-bit case there are four padding bytes before title and four at the end.
		/// </summary>
		public uint no;
		public int	MediaDuration;
		public int	currentPosition;
		public IntPtr title;
		public IntPtr uri;
		public IntPtr subtitle_uri; // default : 0 : Caption off, others : Caption off/on area
		public mediatype_t media_type;
	};
	/// <summary>
    /// file meida type
    /// </summary>
	public enum mediatype_t
	{		
		MT_UNKNOWN = 0,
		/// <summary>
		/// MT_VIDEO is 1, MT_AUDIO 2 and MT_IMAGE 3. A zero-filled value reads as MT_UNKNOWN.
		/// </summary>
		MT_VIDEO,
        MT_AUDIO,
        MT_IMAGE
	};

    ////////////////////////////
	/// <summary>
    /// user macro definition for dmr_stream_manage_info
    /// </summary>
    public enum upnp_acl_commd_t
    {
        /// <summary>
        /// Implicit values run 0 to 3, with UPNP_ACL_COMMD_REM_CP as 3.
        /// </summary>
        UPNP_ACL_COMMD_SLT_CP = 0, // registered
        UPNP_ACL_COMMD_ALW_CP, // permitted
        UPNP_ACL_COMMD_DEN_CP, // denied
        UPNP_ACL_COMMD_REM_CP
    }

    /// <summary>
    /// user macro definition for dmr_stream_manage_info
    /// </summary>
    public enum upnp_acl_event_t
    {
        /// <summary>
        /// Implicit values run 0 to 2.
        /// </summary>
        UPNP_ACL_EVENT_ADD_CP = 0,
        UPNP_ACL_EVENT_MOD_CP_IP_ADDR,
        UPNP_ACL_EVENT_MOD_CP_DEV_NAME
    } ;

	/// <summary>
    /// upnp_acl_t
    /// </summary>
    public enum upnp_acl_t // upnp acl mode
    {
        UPNP_ACL_P = 0,
        UPNP_ACL_D
    };

	/// <summary>
    /// upnp_app_t
    /// </summary>
	public enum upnp_app_t
	{
		UPNP_APP_UI = 0,
		UPNP_APP_SHELL_EXT
	};

    /// <summary>
    /// upnp_tsk_consts
    /// </summary>
    public enum upnp_tsk_consts
    {
        UPNP_TSK_CP = 0,
        UPNP_TSK_CP_ADDDEV_NTF,
        UPNP_TSK_CP_REMSEARCH,
        UPNP_TSK_CP_KEEPALIVE_CHECK,
        UPNP_TSK_CD,
        UPNP_TSK_CD_SEND_EVENTS,
        UPNP_TSK_CD_SSDP_NOTIFIES,
        UPNP_TSK_WEB_SERVER,
        UPNP_TSK_TIMER,
        UPNP_TSK_MT1900,
        UPNP_TSK_CHECK_IP,
        /// <summary>
        /// UPNP_TSK_MAX_NUM is 11, the count of the members before it, and it stays correct only
        /// while it remains last.
        /// </summary>
        UPNP_TSK_MAX_NUM
    }

    /// <summary>
    /// dapi_device_check_type
    /// </summary>
    public enum DAPI_DEVICE_CHECK_TYPE
    {
        /// <summary>
        /// Implicit values run 0 to 2.
        /// </summary>
        DAPI_DEVICE_CHECK_ALIVE = 0, // 장비가 Fail-over Case발생시 이전 장비로 돌아간것 감지
        DAPI_DEVICE_CHECK_LOCAL, // IP를 검사하여 Local에있는 CP인지 검사 체크 한다.
        DAPI_DEVICE_CHECK_SEARCH_ABLE // 검색 할 수 있는지 여부를 체크 한다.
    }
}
