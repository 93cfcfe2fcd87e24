// The coclass interfaces of the player control's type library: each names its default
// interface and, through CoClass, the class that "new" on it creates.
namespace P3MPINTERFACECTRLLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Casting a COM object to this interface asks the object for the interface with this Guid. The
    /// body is empty because every member comes from IDVD. Code written as new DVD() compiles to
    /// creating a DVDClass and casting it to DVD, so callers can work with the interface alone.
    /// </summary>
    [ComImport, Guid("039B7DF6-3103-48F0-BD6F-24291BC7E637"), CoClass(typeof(DVDClass))]
    public interface DVD : IDVD
    {
    }

    [ComImport, Guid("24D4E9FC-5097-483B-B0FE-6E3EF28BFF4A"), CoClass(typeof(MediaClass))]
    public interface Media : IMedia
    {
    }

    [ComImport, Guid("B1CE34CE-DFA2-4A5E-A99A-5FDEF5021994"), CoClass(typeof(MediaCollectionClass))]
    public interface MediaCollection : IMediaCollection
    {
    }

    /// <summary>
    /// This is the only interface here that also inherits _DIP3MPInterfaceEvent_Event, so handlers
    /// for the control's events can be attached through a P3MPInterface reference. Those add and
    /// remove calls reach _DIP3MPInterfaceEvent_EventProvider through the ComEventInterface
    /// attribute on _DIP3MPInterfaceEvent_Event.
    /// </summary>
    [ComImport, Guid("777421F7-878B-426E-B7F7-593CBE6B543D"), CoClass(typeof(P3MPInterfaceClass))]
    public interface P3MPInterface : IP3MPInterface, _DIP3MPInterfaceEvent_Event
    {
    }

    [ComImport, Guid("46902815-1008-40C8-BA07-4F3D2276E6D2"), CoClass(typeof(PlaylistArrayClass))]
    public interface PlaylistArray : IPlaylistArray
    {
    }

    [ComImport, Guid("2194682F-ACB0-45CE-B900-3FCD2D13BFB5"), CoClass(typeof(PlaylistClass))]
    public interface Playlist : IPlaylist
    {
    }

    [ComImport, Guid("E5B630A9-C1E3-42F3-B58B-9AFA3662C010"), CoClass(typeof(StringCollectionClass))]
    public interface StringCollection : IStringCollection
    {
    }

    /// <summary>
    /// As with the others, a cast to closedCaption asks the COM object for this Guid, and the
    /// members come from IClosedCaption.
    /// </summary>
    [ComImport, Guid("382BE372-D636-451D-8FA8-54C51569AD88"), CoClass(typeof(closedCaptionClass))]
    public interface closedCaption : IClosedCaption
    {
    }

    [ComImport, Guid("7876DC2B-DD2E-48D3-B182-6E261698AADB"), CoClass(typeof(controlsClass))]
    public interface controls : IControls
    {
    }

    [ComImport, Guid("E0778C77-10E3-4AB3-9077-FE845DE401B4"), CoClass(typeof(errorClass))]
    public interface error : IError
    {
    }

    [ComImport, Guid("1BD69F2F-96B4-41B3-ACCF-C46ED55E3A58"), CoClass(typeof(playerApplicationClass))]
    public interface playerApplication : IPlayerApplication
    {
    }

    [ComImport, Guid("A0F36689-35EA-4B9B-8B16-2236B0581557"), CoClass(typeof(playlistCollectionClass))]
    public interface playlistCollection : IPlaylistCollection
    {
    }

    [ComImport, Guid("3A60359D-0EB2-4437-AD15-A08BEE794C14"), CoClass(typeof(settingsClass))]
    public interface settings : ISettings
    {
    }
}
