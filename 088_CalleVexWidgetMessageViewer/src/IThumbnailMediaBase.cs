/*
 * Declares the operations a thumbnail media view offers for managing its play list and saving the
 * current file.
 */
using System.Collections;

namespace CalleVex.Widget.MessageViewer
{
    internal interface IThumbnailMediaBase
    {
        void TestAddFile();
        void SetPlayItem(ArrayList clonePlayList);
        void AddPlayItem(string playItemPath);
        void DelPlayItem(string delItemPath);
        void SaveCurrentFile();
    }
}
