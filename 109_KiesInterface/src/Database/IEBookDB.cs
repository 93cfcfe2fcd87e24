/*
 * Extends IMediaDB with e-book group tables keyed by EBookGroupType, over the whole library or
 * within one named list.
 */
using System.Data;

namespace Kies.Interface.Database
{
    public enum EBookGroupType
    {
        None = 0x00,
        Title,
        Author,
        Category
    }

    /// <summary>
    /// EBookDB interface for Multimedia
    /// </summary>
    public interface IEBookDB : IMediaDB
    {
        DataTable GetEBookGroupTable(EBookGroupType eBookGroupType);
        DataTable GetlistEBookGroupTable(string listName, EBookGroupType eBookGroupType);
    }
}
