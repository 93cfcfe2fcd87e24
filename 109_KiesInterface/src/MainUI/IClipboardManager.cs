/*
 * Declares a clipboard service with two groups of members: one for file names taken from local
 * file drops, and one for copying files between device storages, keyed by connection info per
 * storage. Each group has its own Has… check to call before reading.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Kies.Interface.Device;
using Kies.Interface.Multimedia;

namespace Kies.Interface.MainUI
{
    public interface IClipboardManager
    {
        bool IsFromLibrary { get; }

        bool HasFileDropObject();
        void ClearClipboard();
        string GetFileName();
        IList<string> GetFileNameList();
        void SetListClipboard(IList var);

        #region MTP copy in device file browser

        bool IsDeviceMTPCopy { get; }
        IDeviceConnectionInfo DevInfo_Internal { get; set; }
        IDeviceConnectionInfo DevInfo_Internal_2 { get; set; }
        IDeviceConnectionInfo DevInfo_Internal_3 { get; set; }
        IDeviceConnectionInfo DevInfo_External { get; set; }
        IDeviceConnectionInfo DevInfo_Ringtone { get; set; }
        IList SelectedItems { get; set; }
        /// <summary>
        /// Takes three connection infos, while the interface exposes five DevInfo properties.
        /// Callers cannot assume each property is filled by this call.
        /// </summary>
        void SetDeviceFileListClipboard(IList pathList, IDeviceConnectionInfo inmemory, IDeviceConnectionInfo extmemory, IDeviceConnectionInfo ringtone);
        DeviceMultimediaDataObject GetDeviceFileLIstClipboard();
        /// <summary>
        /// Check this before GetDeviceFileLIstClipboard, as HasFileDropObject guards GetFileName
        /// and GetFileNameList.
        /// </summary>
        bool HasDeviceFileObject();

        #endregion

    }
}
