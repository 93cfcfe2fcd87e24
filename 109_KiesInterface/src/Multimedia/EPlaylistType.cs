namespace Kies.Interface.Multimedia
{
    public enum EPlaylistType
    {
        User,
        Smart,
        Auto,
        Streaming,
        Podcast
    }
}
