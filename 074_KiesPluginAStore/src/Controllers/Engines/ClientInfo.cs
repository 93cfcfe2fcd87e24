/*
 * Declares the internal HTTP header names and the mode, stratum and leap-indicator codes named
 * like fields of a network time reply.
 */
using System.Timers;

namespace Kies.Plugin.AStore.Controllers.Engines
{
    enum HeaderValues
    {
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
        KeepAlive
    }
}

namespace Kies.Plugin.AStore.Controllers.Commons
{
    public enum _Mode
    {
        SymmetricActive, SymmetricPassive, Client, Server, Broadcast, Unknown
    }
    public enum _Stratum
    {
        Unspecified, PrimaryReference, SecondaryReference, Reserved
    }
    public enum _LeapIndicator
    {
        NoWarning, LastMinute61, LastMinute59, Alarm
    }
}
