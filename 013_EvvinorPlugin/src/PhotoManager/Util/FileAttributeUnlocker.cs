/*
 * Temporarily removes a file attribute such as ReadOnly. The constructor saves the current
 * attributes and changes the file only if it carries the requested attribute, and Dispose writes
 * the saved attributes back, so the object is meant to wrap the write in a using block.
 */
using System;
using System.IO;

namespace Kies.Plugin.PhotoManager.Util
{
    // 읽기 전용 파일 등의 작업을 위해 파일 잠금을 해제하는 클래스
    internal sealed class FileAttributeUnlocker : IDisposable
    {
        private string _filePath;
        private FileAttributes _oldAttributes;
        private bool _isNeedToUnlock;

        public FileAttributeUnlocker(string path, FileAttributes attributeToUnlock)
        {
            _filePath = path;
            _oldAttributes = File.GetAttributes(_filePath);
            _isNeedToUnlock = ((_oldAttributes & attributeToUnlock) > 0);
            if (_isNeedToUnlock)
            {
                Unlock(path, attributeToUnlock);
            }
        }

        private void Unlock(string path, FileAttributes attributeToUnlock)
        {
            // For a single flag, which the constructor has just found set, XOR drops it.
            FileAttributes attr = _oldAttributes ^ attributeToUnlock;
            File.SetAttributes(path, attr);
        }

        #region IDisposable 멤버

        public void Dispose()
        {
            if (_isNeedToUnlock)
            {
                File.SetAttributes(_filePath, _oldAttributes);
            }
        }
        #endregion
    }
}
