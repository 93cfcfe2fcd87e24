using System;
using Kies.Interface.Device;
using Kies.Interface.MainUI;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

namespace Kies.Common.DeviceServiceLib.Interface.FileService
{
    /// <summary>
    /// One file or folder on a device, tied to the connection that holds it.
    /// </summary>
    public interface IFile_
    {
        string Name { get; set; }
        string FullName { get; set; }


        /// <summary> 이 파일을 가진 Connection 정보. </summary>
        IDeviceConnection Connection { get; set; }
        bool IsDirectory { get; set; }
        DateTime CreatedTime { get; set; }
        DateTime ModifiedTime { get; set; }
        /// <summary> WMDRM 10 이상에서는 File 단위의 APPCert를 갖기 때문에 보호되는 Object임을 가리키는 값. </summary>
        string PUOID { get; set; }

        /// <summary>
        /// Unsigned byte count; folders may carry zero.
        /// </summary>
        ulong Size { get; set; }

        /// <summary> 파일의 메타 데이터 정보. </summary>
        IMetaDataInfo_ MetaDataInfo { get; set; }

        /// <summary> Storage 별 조회를 위한 고유 Object 식별자 </summary>
        string ObjectID { get; set; }

    }
}
