using System;
using System.Collections.Generic;
using Kies.Interface.Device;
using Kies.Interface.MainUI;
using System.Threading;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

namespace Kies.Common.DeviceServiceLib.Interface.FileService
{
    /// <summary>
    /// One file operation's state, passed by ref so the service can fill it in and raise its
    /// events.
    /// </summary>
    public interface IFileJob_ : IDeviceJob
    {
        event EventHandler<FileEventArgs> Listed;
        event EventHandler<FileEventArgs> Created;
        event EventHandler<FileEventArgs> Deleted;
        event EventHandler<FileNameChangedEventArgs> NameChanged;
        event EventHandler<MetaDataEventArgs> MetaData;
        event EventHandler<FilterProgressEventArgs> FilterProgress;

        /// <summary>
        /// 파일 전송에서 실제 I/O 등이 이루어지는 디바이스의  Connection
        /// </summary>
        IDeviceConnection SrcConnection { get; set; }
        /// <summary>
        /// Transfers can involve two devices, so the destination connection is kept apart from the
        /// source.
        /// </summary>
        IDeviceConnection DstConnection { get; set; }

        /// <summary>
        /// 동기화 시에 List, Delete 등을 위해 Storage 대신 Model 정보가 필요하다. (MTPFileProvider.ListingInternal 참고)
        /// </summary>
        IDeviceInfo OperationTarget { get; set; }

        /// <summary>
        /// Job 파라미터 리스트
        /// </summary>
        List<object> ParameterList { get; }
        /// <summary>
        /// FM 8.93.15236 엄밀히는 Job이 아니라 I/O 콜을 연속적으로 수행하는 상황을 효율적으로 처리하기 위해 추가된 변수.
        /// </summary>
        Dictionary<string, object> TemporaryDic { get; }
        /// <summary>
        /// Keeps the last progress value so a later report can be compared against it.
        /// </summary>
        double OldCurrent { get; set; }


        string SourcePath { get; set; }
        string TargetPath { get; set; }
        string ConvertedPath { get; set; }

        /// <summary>
        /// FM 8.121.item.17165 FileJob도 Upload/Download로 구분 이유:SubJob 실행/완료의 대기처리
        /// </summary>
        bool IsUploadJob { get; set; }
        /// <summary>
        /// Expected byte count of the file being moved, as an unsigned value so it can't be
        /// negative.
        /// </summary>
        ulong TargetFileSize { get; set; }
        /// <summary>
        /// ConvertedJob 수행여부
        /// </summary>
        bool EnableAutoTransCoding { get; set; }
        /// <summary>
        /// GUI 없이 실행되는 복수의 JOB이 동시 진행되는 경우에는 Progress가 체크되지 않아야 한다.
        /// </summary>
        bool IsIgnoreCount { get; set; }

        bool IsShowFailMsgBox { get; set; }

        /// <summary>
        /// FM 8.121.item.17165 동기화 때는 CodecInstall 팝업 발생하지 않도록 한다.
        /// </summary>
        bool IsShowCodecInstall { get; set; }

        bool IsTempAvailVideoConvertOption { get; set; }
        bool IsBnRCalled { get; set; }

        bool IsMDGCalled { get; set; }
        bool IsAddToPCLib { get; set; }
        bool FileVisibility { get; set; }
        bool DisableCRMLog { get; set; }
        bool IsAdditionalFile { get; set; }
        /// <summary>
        /// Signalled when SubJob ends, so an upload job can wait for its conversion before going
        /// on.
        /// </summary>
        AutoResetEvent SubJobEndEvent { get; set; }
        /// <summary>
        /// The conversion job started for this file when automatic transcoding applies.
        /// </summary>
        IConvertJob SubJob { get; set; }
    }
}
