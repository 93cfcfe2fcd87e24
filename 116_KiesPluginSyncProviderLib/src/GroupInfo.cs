/*
 * Holds four settable values with no validation, so unset numbers read zero and the flag false.
 */
namespace Kies.Plugin.SyncProviderLib
{
    public class GroupInfo
    {
        public int GroupMaxItemCount { get; set; }
        public bool MultiGroup { get; set; }
        public int MultiGroupMaxCount { get; set; }
        public int GroupNameLength { get; set; }
    }
}
