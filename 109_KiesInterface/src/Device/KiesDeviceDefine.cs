/*
 * Groups device data types: file system information, asynchronous send and MTP utility status
 * events, and descriptions of data fields and enumerations. Only DeviceFileSystemInfo has logic:
 * it finds the default folder entry for a media type and asks the device's connection list whether
 * that folder can be reached. The other classes are plain carriers whose members are set by
 * callers and read by event handlers.
 */
using System;
using System.Collections.Generic;

using Kies.Interface.Multimedia;

namespace Kies.Interface.Device
{
    /// <summary>
    /// File system information
    /// </summary>
    public struct DeviceFileSystemInfo
    {
        public List<DefaultFolder> DefaultFolders;
        public List<PhoneFileSystem> PhoneFileSystems;

        public string SupportDRMs;
        public bool IsSupportSubcription;

        /// <summary>
        /// Only the first DefaultFolders entry whose MediaType matches is checked, because each
        /// branch below returns; if no entry matches, the result is false.
        /// </summary>
        public bool IsExitDefaultFolder(EMediaType type, IDeviceInfo deviceInfo)
        {
            // This returns before deviceInfo is touched, so deviceInfo may be null here; once
            // DefaultFolders is set it must be non-null, or the copy below throws.
            if (DefaultFolders == null)
            {
                return false;
            }

            // new List<T>(IEnumerable) copies the connection list, so the loops below walk a
            // snapshot that does not see later changes to DeviceConnectionList.
            List<IDeviceConnectionInfo> connectionInfoList = new List<IDeviceConnectionInfo>(deviceInfo.DeviceConnectionList);
            foreach (DefaultFolder defFolder in DefaultFolders)
            {
                if (defFolder.MediaType == type)
                {
                    // When only an external folder is set, the first external volume decides. In
                    // FENLEVEL mode it counts only if the drive is ready; in any other mode it counts
                    // at once.
                    if (String.IsNullOrEmpty(defFolder.InternalDefaultFolder) == true &&
                        String.IsNullOrEmpty(defFolder.ExternalDefaultFolder) == false)
                    {
                        lock (connectionInfoList)
                        {
                            foreach (IDeviceConnectionInfo item in connectionInfoList)
                            {
                                if (item.VolumeInfo == VolumeInfo.External)
                                {
                                    if (item.ConnectionMode == ConnectionMode.FENLEVEL)
                                    {
                                        if (item.IsDriveReady)
                                        {
                                            return true;
                                        }                                        
                                        return false;                                        
                                    }
                                    
                                    return true;
                                }
                            }
                        }                       
                        return false;
                    }
                    
                    // For a folder with an internal path, or with no paths at all, the answer
                    // depends on the first browsable connection that decides. For example, a
                    // non-FENLEVEL browsable connection sets this flag and stops the loop, while
                    // an FENLEVEL external drive that is not ready is skipped so a later
                    // connection can still decide.
                    bool CanBeBrowsed = false;
                    foreach (IDeviceConnectionInfo item in connectionInfoList)
                    {
                        if (item.CanBeBrowsed == true)
                        {
                            // An FENLEVEL connection whose parent is not using the phone info passes
                            // directly, except that an external drive that is not ready is skipped
                            // and the search goes on.
                            if (item.ConnectionMode == ConnectionMode.FENLEVEL &&
                                item.Parent.IsUsedPhoneinfo() == false)
                            {
                                if (item.VolumeInfo == VolumeInfo.External)
                                {
                                    if (item.IsDriveReady == false)
                                    {
                                        continue;
                                    }
                                }

                                return true;
                            }
                            else
                            {
                                CanBeBrowsed = true;
                                break;
                            }
                        }
                    }

                    // False here means no connection was browsable, or every browsable one was an
                    // FENLEVEL external drive that was not ready.
                    if (CanBeBrowsed == false)
                    {
                        return false;
                    }

                    return true;
                }
            }
            // Reached when DefaultFolders holds no entry for the requested media type.
            return false;
        }
    }

    /// <summary>
    /// Async Object Send
    /// </summary>
    public class AsyncObexInfo
    {
        public AsyncObexType DataType { get; set; }
        public AsyncObexStatus Status { get; set; }
    }

    public class AsyncObexEvent : EventArgs
    {
        public List<AsyncObexInfo> InfoList { get; set; }
        public AsyncObexStatus ItemStatus { get; set; }
        public AsyncObexEvent(List<AsyncObexInfo> infoList, AsyncObexStatus itemStatus)
        {
            this.InfoList = infoList;
            this.ItemStatus = itemStatus;
        }
    }

    public class MtpUtilDataListItem
    {
        public MtpUtilActionType ActionType { get; set; }
        public MtpUtilDataStatus ActionStatus { get; set; }
        public MtpUtilDataType DataType { get; set; }
        public MtpUtilActionState CurrentState { get; set; }
    }

    public class MtpUtilDataEvent : EventArgs
    {
        public List<MtpUtilDataListItem> DataTypInfos { get; set; }
        public MtpUtilDataStatus MtdStatus { get; set; }
        public MtpUtilActionType MtpActionType { get; set; }

        public MtpUtilDataEvent()
        {
            this.DataTypInfos = new List<MtpUtilDataListItem>();
        }
        public MtpUtilDataEvent(MtpUtilActionType mtpActionType, List<MtpUtilDataListItem> dataTypeinfos, MtpUtilDataStatus mtdStatus)
        {
            this.MtpActionType = mtpActionType;
            this.DataTypInfos = dataTypeinfos;
            this.MtdStatus = mtdStatus;
        }
    }

    public class DataFieldInfo
    {
        public TagType tagType;
        public string name;
        public int count;
        public string dataType;
        public string value;
        public string charset;
        public int maxLength;
        public string version;
        public string supportVersion;
        public string detail;
    }

    public class EnumElement
    {
        public string name;
        public string value;
        public string type;
    }

    public class EnumInfo
    {
        public string name;
        public int count;
        public EnumElement[] elements;

        /// <summary>
        /// The array gets nCount slots, each holding its own new EnumElement, so no slot is null;
        /// nCount of 0 gives an empty array, and a negative nCount makes the array allocation throw
        /// OverflowException.
        /// </summary>
        public EnumInfo(int nCount)
        {
            name = "";
            // count is set to 0 whatever nCount is, so it does not follow the array length and
            // callers set it themselves.
            this.count = 0;
            elements = new EnumElement[nCount];
            for (int i = 0; i < nCount; i++) {
                elements[i] = new EnumElement();
            }
        }
    }

    public class CommunicationInfo
    {
        public string command;
    }
}
