namespace Kies.Interface.Database
{
    /// <summary>
    /// StoryAlbumDB interface for Multimedia
    /// </summary>
    public interface IStoryAlbumDB : IMediaDB
    {
        // subclass methods
        bool AddItem(string filePath);
    }
}
