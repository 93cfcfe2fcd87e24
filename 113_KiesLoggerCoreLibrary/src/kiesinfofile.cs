/*
 * Contract for a file's path plus whether it already sits in temp.
 */
namespace KiesLogger_CoreLibrary
{
    public interface KiesInfoFile
    {
        bool IsFileInTempDirectoryAlready { get; set; }
        string FilePath { get; }
    }

}
