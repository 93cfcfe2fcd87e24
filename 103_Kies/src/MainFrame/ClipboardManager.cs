using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Interface.Multimedia;

namespace Kies.MainFrame
{
    /// <summary>
    /// The host's clipboard (IClipboardManager): library files go on the system clipboard as a
    /// file drop list; device files (MTP) as a DeviceMultimediaDataObject under its key, with the
    /// storages they were copied from.
    /// </summary>
    public class ClipboardManager : IClipboardManager
    {
        public bool IsFromLibrary { get; private set; }
        public bool IsDeviceMTPCopy { get; private set; }

        public IDeviceConnectionInfo DevInfo_Internal { get; set; }
        public IDeviceConnectionInfo DevInfo_Internal_2 { get; set; }
        public IDeviceConnectionInfo DevInfo_Internal_3 { get; set; }
        public IDeviceConnectionInfo DevInfo_External { get; set; }
        public IDeviceConnectionInfo DevInfo_Ringtone { get; set; }
        public IList SelectedItems { get; set; }

        public bool HasFileDropObject()
        {
            return Clipboard.ContainsFileDropList();
        }

        public void ClearClipboard()
        {
            Clipboard.Clear();
            IsFromLibrary = false;
            IsDeviceMTPCopy = false;
        }

        public IList<string> GetFileNameList()
        {
            if (!HasFileDropObject())
                return new List<string>();
            return Clipboard.GetFileDropList().Cast<string>().ToList();
        }

        /// <summary>
        /// The first file on the clipboard, or an empty string.
        /// </summary>
        public string GetFileName()
        {
            return GetFileNameList().FirstOrDefault() ?? string.Empty;
        }

        /// <summary>
        /// Library files (their paths) go on the clipboard.
        /// </summary>
        public void SetListClipboard(IList var)
        {
            StringCollection files = new StringCollection();
            foreach (object file in var)
                files.Add(file.ToString());
            Clipboard.SetFileDropList(files);
            IsFromLibrary = true;
            IsDeviceMTPCopy = false;
        }

        /// <summary>
        /// Device files (paths or MediaFilePath) go on the clipboard with the storages they lie on.
        /// </summary>
        public void SetDeviceFileListClipboard(IList pathList, IDeviceConnectionInfo inmemory, IDeviceConnectionInfo extmemory, IDeviceConnectionInfo ringtone)
        {
            DevInfo_Internal = inmemory;
            DevInfo_External = extmemory;
            DevInfo_Ringtone = ringtone;

            DeviceMultimediaDataObject dataObject = new DeviceMultimediaDataObject();
            foreach (object item in pathList)
            {
                MediaFilePath mediaFile = item as MediaFilePath;
                if (mediaFile != null)
                    dataObject.AddFilePath(mediaFile.FilePath, mediaFile.MemoryType, mediaFile.FileSize);
                else
                    dataObject.AddFilePath(item.ToString(), string.Empty, 0);
            }
            Clipboard.SetData(DeviceMultimediaDataObject.DataObjectKey, dataObject);
            IsDeviceMTPCopy = true;
            IsFromLibrary = false;
        }

        public DeviceMultimediaDataObject GetDeviceFileLIstClipboard()
        {
            return Clipboard.GetData(DeviceMultimediaDataObject.DataObjectKey) as DeviceMultimediaDataObject;
        }

        public bool HasDeviceFileObject()
        {
            return Clipboard.ContainsData(DeviceMultimediaDataObject.DataObjectKey);
        }
    }
}
