/*
 * Pairs a file's full path and album ID with a file job for a task list entry.
 */
using System;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Services.FileServiceImpl;

namespace CalleVex.Widget.MusicPlayer
{
    /// <summary>
    /// 태스크리스트에 추가되는 아이템
    /// </summary>
    public class UploadItem
    {
        public String FullPath
        {
            get;
            set;
        }

        public IFileJob_ FileJob;
        public long albumID;

        public UploadItem()
        {
            // Each item gets its own new FileJob_ at construction.
            this.FileJob = new FileJob_();
        }
    }
}
