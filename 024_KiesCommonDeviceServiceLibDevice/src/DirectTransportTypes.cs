namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>The action of a direct transport request (DIRECTTRANSPORTPARAMS.actionType).</summary>
    public enum DIRECTTRANSPORTTYPE
    {
        BATTERYLEVEL = 0,
        LOADPROFILE,
        STATUS_READY,
        AUTOWIFICON_ENABLE,
        AUTOWIFICON_STATUS,
        FILE_CREATE,
        FILE_DELETE,
        FILE_IMPORT,
        CREATE_READY,
        CREATE_FINISH,
        CREATE_CANCEL,
    }

    /// <summary>Whether a direct transport request reads or writes (DIRECTTRANSPORTPARAMS.requestType).</summary>
    public enum DIRECTTRANSPORTREQUESTTYPE
    {
        GET = 0,
        SET,
    }

    /// <summary>Whether a media request reads from or writes to the phone.</summary>
    public enum MediaRequestType
    {
        GET = 0,
        PUT,
    }

    /// <summary>The media action of a direct transport request.</summary>
    public enum MediaActionType
    {
        MEDIA_LOAD = 1,
        MEDIA_SCAN = 2,
        MEDIA_CHECKSCAN = 3,
        MEDIA_REFRESH = 5,
    }

    /// <summary>The response that answers a media action.</summary>
    public enum MediaRequestRespType
    {
        MEDIA_LOAD_RESP = 1,
        MEDIA_CHECKSCAN_RESP = 3,
    }

    /// <summary>The media folder that a media action works on.</summary>
    public enum MediaPathTypeThick
    {
        EBOOK_PATH = 4,
    }

    /// <summary>The kind of a data engine session: adding, changing or deleting items.</summary>
    public enum _START_SESSION
    {
        SESSION_ADD = 0,
        SESSION_MODIFY,
        SESSION_DELETE,
    }
}
