/*
 * Internal enumerations for download progress states and for HTTP request header settings, usable
 * only inside this assembly.
 */
namespace Kies.Plugin.AStore.Controllers.Engines {
    internal enum DownStatus {
        downloading,
        error,
        cancel,
        success,
        holding
    }

    internal enum HeaderValues {
        Accept,
        Connection,
        ContentLength,
        ContentType,
        Expect,
        IfModifiedSince,
        AddRange,
        Referer,
        TransferEncoding,
        UserAgent,
        KeepAlive,
    }
}
