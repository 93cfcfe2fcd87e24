/*
 * Carries the new-music, new-photo and modified-tag counts that MTPSyncWindow shows when SyncReady
 * fires; all three are set only by the constructor.
 */
using System;

namespace CalleVex.Widget.EasyStart.MTPSync
{
    public class SyncReadyEventArgs : EventArgs
    {
        public int NewMusicCount { get; private set; }
        public int NewPhotoCount { get; private set; }
        public int ModifiedTagCount { get; private set; }

        public SyncReadyEventArgs(
            int newMusicCount, int newPhotoCount, int modifiedTagCount)
        {
            NewMusicCount = newMusicCount;
            NewPhotoCount = newPhotoCount;
            ModifiedTagCount = modifiedTagCount;
        }
    }
}
