using System;
using System.Linq;

namespace CalleVex.Services.DeviceManagementImpl.CoreWraper
{
    /// <summary>
    /// Values are implicit from DT_PHONEBOOK = 0, so inserting or reordering a member shifts every
    /// later number; append new kinds only at the end.
    /// </summary>
    internal enum DATATYPE
    {
	    DT_PHONEBOOK	= 0,		///< Phonebook contact
	    DT_PHONEBOOK_SIM,			///< SIM card phonebook record
	    DT_PHONEBOOK_USIM,			///< USIM card phonebook record
	    DT_GROUP,					///< Contact group
	    DT_GROUP_JOIN,				///< Join information on groups and contacts
	    DT_SCHEDULE,				///< Calendar schedule information
	    DT_ANNIVERSARY,				///< Anniversary day of year 
	    DT_DDAY,					///< D-DAY information
	    DT_TASK,					///< Todo
	    DT_MEMO,					///< Memo
	    DT_SMS,						///< SMS message
	    DT_MMS,						///< MMS message
	    DT_EMAIL,					///< E-mail message
	    DT_FILE_INFO,				///< PC file management information
	    DT_FOLDER,
	    DT_FILE,
	    DT_FILE_TYPE,				///< File type (jpg, mp3, ...)
	    DT_VOICEMEMO,				///< Voice memo
	    DT_TIMETABLE,				///< Timetable
	    DT_TIMETABLE_INFO,			///< Timetable information
	    /// <summary>
	    /// Members after this one take the values after it: DT_MYDIARY_ANYLOG is 21 and
	    /// DT_MYDIARY_DIARY is 22, so a bound check against DT_MAX_DATATYPE excludes them.
	    /// </summary>
	    DT_MAX_DATATYPE,			///< Datatype Max
	    DT_MYDIARY_ANYLOG,
	    DT_MYDIARY_DIARY
    }

    /// <summary>
    /// Values count up from 0 with no explicit numbers, so member order fixes each store's value.
    /// </summary>
    internal enum DATASTORE
    {
	    DS_PHONEBOOK,   ///< Phonebook
	    DS_CALENDAR,    ///< Calendar(schedule, anniversary, D-DAY)
	    DS_TASK,        ///< Todo
	    DS_MEMO,        ///< Memo
	    DS_MESSAGE,     ///< Message(sms, e-mail)
	    DS_FILE,        ///< File(*.jpg, *.mp3, ...)
	    DS_METADATA,    ///< Metadata
	    DS_SIM,         ///< SIM card phonebook
	    DS_DDAY,        ///< D-DAY
	    DS_MMS,         ///< MMS
        DS_SIM2,		///< Exchange phonebook
        DS_FILE_OPEN,	///< OpenDrive(firmware)
        DS_VOICEMEMO,	///< Voice memo
        DS_TIMETABLE,	///< Timetable
        /// <summary>
        /// DS_MYDIARY_ANYLOG (15) and DS_MYDIARY_DIARY (16) come after this bound, so a loop or
        /// range check up to DS_MAX_DATASTORE skips them.
        /// </summary>
        DS_MAX_DATASTORE,
        DS_MYDIARY_ANYLOG,
        DS_MYDIARY_DIARY
    }

    /// <summary>
    /// Each flag has an explicit number, so a member can be added or moved without changing the
    /// others.
    /// </summary>
    internal enum ACTIONFLAG
    {
        AF_LOAD         = 0,            ///< LOAD
        AF_CREATE       = 1,            ///< CREATE
        AF_DELETE       = 2,            ///< DELETE
        AF_UPDATE       = 3,            ///< UPDATE
        AF_READ         = 4,            ///< READ
        AF_MOVE         = 5,            ///< MOVE
        AF_FILE_READ    = 6,            ///< FILE READ(retrieves a file from the device, either by openning a file handle or saving it trough a path)
        AF_FILE_WRITE   = 7,            ///< FILE WRITE(write a file, either using a path or a file handle)
        AF_RELOAD_DB    = 8,            ///< [deprecated]
        AF_LOAD_COUNT   = 9,            ///< LOAD COUNT
        AF_FILE_SIZE    = 10,           ///< FILE SIZE
        AF_FILE_TRANSFER = 11,			///< TRANSFER
        AF_LOAD_FOLDER  = 12,			///< LOAD FOLDER
        AF_ACTION_PUSH  = 13,			///< ACTION_PUSH
        AF_CLIENT_ENTER = 14,			///< Client Enter
        AF_CLIENT_LEAVE = 15,			///< Client Leave
        AF_CONNECTION   = 16,			///< Connection
        AF_CONVERT_START= 17,			///< Start data conversion
        AF_CONVERT_END  = 18,			///< End data conversion
        AF_SUCCEEDED    = 19,			///< SUCCEEDED
        AF_FAILED       = 20,			///< FAILED
        AF_EXECUTE      = 21,			///< EXECUTE
        AF_COPY         = 22,			///< COPY
        AF_READ_PROP    = 23,			///< READ PROPERTIES
        AF_SECURE_EXECUTE = 24,			///< SECURE EXECUTE
        AF_GET_ITEM     = 25,			///< GET OBJECT
        AF_PUT_ITEM     = 26,			///< PUT OBJECT

        /// <summary>
        /// Kept one past the last real action, AF_PUT_ITEM (26); raise it when a new action is
        /// added.
        /// </summary>
        AF_MAX_ACTIONFLAG= 27,          ///< Max
    }

    internal enum DEVICETYPE
    {
        DEVICE_TYPE_PHONE = 0,
        DEVICE_TYPE_MP3,
        DEVICE_TYPE_CAMERA,
        DEVICE_TYPE_PDA,
        DEVICE_TYPE_ETC,
        DEVICE_TYPE_PHONE_HOME,
        DEVICE_TYPE_PHONE_BUSINESS,
        DEVICE_TYPE_PHONE_MODEM,
        DEVICE_TYPE_PHONE_MUSIC,
        DEVICE_TYPE_PHONE_MTP,
        DEVICE_TYPE_PHONE_PC,
        DEVICE_TYPE_PHONE_STORAGE
    }

    public enum MODECHANGE
    {
        /// <summary>
        /// -1 lies outside the 0-based popup range below and marks a mode that matches none of
        /// them.
        /// </summary>
        UNKNOWN                 = -1,
        ID_POPUP_MODECHANGE_PCMANAGER        = 0,
        ID_POPUP_MODECHANGE_UMS,
        ID_POPUP_MODECHANGE_MTP,
        ID_POPUP_MODECHANGE_MODEM,
        ID_POPUP_MODECHANGE_MUSIC,
        ID_POPUP_MODECHANGE_HOME,
        ID_POPUP_MODECHANGE_BUSINESS,
        ID_POPUP_MODECHANGE_OPENED_MODEM
    }

    /// Enumeration used to specify wich kind of notifications to receive from the event
    enum NPSDENG_NOTI_MASK
    {
        NPSDENG_NOTI_MASK_ACTION			= 1 << 0,			///< Action notification
        NPSDENG_NOTI_MASK_PUSH				= 1 << 1,			///< Push notification
        NPSDENG_NOTI_MASK_TRANSFER			= 1 << 2,			///< Transfer notification
        NPSDENG_NOTI_MASK_CLIENT			= 1 << 3,			///< Client notification
        NPSDENG_NOTI_MASK_CONNECTION		= 1 << 4,			///< Connection notification
        /// <summary>
        /// -1 has every bit set, so it covers all the flags above and any bit added later.
        /// </summary>
        NPSDENG_NOTI_MASK_ALL				= -1		///< All notifications
    }
}
