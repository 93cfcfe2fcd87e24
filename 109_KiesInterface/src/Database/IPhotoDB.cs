/*
 * Extends IMediaDB with photo rows; GetPCPhotoDBInfo returns a row and hands back width and height
 * through out parameters.
 */
using System.Data;
using Kies.Interface.Multimedia.Metadata;

namespace Kies.Interface.Database
{
    public interface IPhotoDB : IMediaDB
    {
        DataTable GetPhotoTable();
        bool AddPhoto(ImageMetadata photoInfo, bool isManaged);
        DataRow GetPCPhotoDBInfo(string filePath, out int width, out int height);
    }
}
