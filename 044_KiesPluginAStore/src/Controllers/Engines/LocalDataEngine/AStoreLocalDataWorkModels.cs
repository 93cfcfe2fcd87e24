using System;
using Kies.Plugin.AStore.Models;

namespace Kies.Plugin.AStore.Controllers.Engines.LocalDataEngine
{
    /// <summary>
    /// The work of the background extraction of a package: where the original goes, the app file
    /// it comes from, the callback that gets the path (empty on failure) and the result.
    /// </summary>
    internal sealed class ExtractModel
    {
        public string TargetPath { get; private set; }

        public AStoreAppFileInfo Info { get; private set; }

        public Action<string> Callback { get; private set; }

        public bool ret;

        public ExtractModel(string targetPath, AStoreAppFileInfo info, Action<string> callback)
        {
            TargetPath = targetPath;
            Info = info;
            Callback = callback;
        }
    }

    /// <summary>
    /// The work of the background storing of a downloaded package: its app file info, the
    /// package's path, the callback that gets the stored item and whether it went well, and the
    /// result.
    /// </summary>
    internal sealed class InsertModel
    {
        public AStoreAppFileInfo Info { get; private set; }

        public string FullPath { get; private set; }

        public Action<DownloadStatusItem, bool> Callback { get; private set; }

        public bool ret;

        public InsertModel(AStoreAppFileInfo info, string fullPath, Action<DownloadStatusItem, bool> callback)
        {
            Info = info;
            FullPath = fullPath;
            Callback = callback;
        }
    }
}
