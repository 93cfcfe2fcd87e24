using System;
using CalleVex.Common.Data;
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers.Engines
{
    /// <summary>
    /// What the local data engine's background worker needs to unpack an app package: the
    /// package, where to unpack it, whom to tell, and whether it worked.
    /// </summary>
    public class ExtractModel
    {
        public ExtractModel(string targetPath, AppFileInfo info, Action<string> callback)
        {
            TargetPath = targetPath;
            Info = info;
            Callback = callback;
        }

        public string TargetPath { get; private set; }
        public AppFileInfo Info { get; private set; }
        public Action<string> Callback { get; private set; }
        public bool ret;
    }

    /// <summary>
    /// What the local data engine's background worker needs to store a downloaded app: its
    /// information, the downloaded file, whom to tell, and whether it worked.
    /// </summary>
    public class InsertModel
    {
        public InsertModel(AppFileInfo info, string fullPath, Action<DownloadStatusItem> callback)
        {
            Info = info;
            FullPath = fullPath;
            Callback = callback;
        }

        public AppFileInfo Info { get; private set; }
        public string FullPath { get; private set; }
        public Action<DownloadStatusItem> Callback { get; private set; }
        public bool ret;
    }
}
