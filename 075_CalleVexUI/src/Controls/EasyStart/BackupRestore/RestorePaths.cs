/*
 * Holds a restore's save path and origin path; as a struct it copies by value.
 */
namespace CalleVex.UI.Controls.EasyStart.BackupRestore
{
    public struct RestorePaths
    {
        public string savePath;
        public string OriginPath;
    }
}
