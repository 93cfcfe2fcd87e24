/*
 * Defines the delegates and enums the upload code shares to report progress, results and failures,
 * and to name services, user actions and error states.
 */
namespace CalleVex.Network.ToWeb
{
    using System.Xml.Serialization;

    public delegate void ToWebSizeChangeDelegate(int cnt);
    public delegate void ToWebResultDelegate(object sender, ToWebResultEventArgs e);
    public delegate void ToWebProgressDelegate(object sender, double percent);
    public delegate void UploadProgressDelegate(string filePath, int total, int current, bool bComplete);
    public delegate void WriteStreamProgress(string fileaPath, int total, int current, bool bComplete);
    /// <summary>
    /// Daum is fixed at 0, so each later member counts up by one and NotSupport, the last, equals
    /// 10.
    /// </summary>
    public enum WebApiType
    {
        Daum = 0,
        Flickr, 
        Picasa,
        YouTube,
        Facebook,
        Myspace,
        NaverBlog,
        RenRen,
        Kaixin,
        photobucket,
        NotSupport
    }
    public enum ToWebAction
    {
        Join = 0,
        Login,
        Logout,
        Upload,
        Cancel,
        ShowMainPage,
        ViewResultPage
    }
    /// <summary>
    /// Each value is set explicitly, running from 0 to 6 with Success as 0.
    /// </summary>
    public enum ToWebErrorCode
    {
        Success = 0, 
        Network = 1, 
        ID_Password = 2,
        InvalidData = 3,
        InvalidReturn = 4,
        Naver_Error = 5,
        Unknown = 6
    }
    public enum ResponseStatus
    {
        /// <summary>
        /// XmlEnum maps each member to its lowercase XML text, so "ok" deserializes to OK, which
        /// takes the value 1.
        /// </summary>
        [XmlEnum("unknown")]
        Unknown = 0,

        [XmlEnum("ok")]
        OK,

        [XmlEnum("fail")]
        Failed = 2
    }
    /// <summary>
    /// No member has an explicit value, so WriteStream is 0 and None is 6, not 0.
    /// </summary>
    internal enum ToWebExceptionState
    {
        WriteStream,
        FileStream,
        GetRequest,
        GetResponse,
        ParseResult,
        Etc,
        None,
        CancelProcess,
        Unknown,
        WebRequest
    }
}
