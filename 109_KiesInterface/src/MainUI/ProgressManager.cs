using System;

namespace Kies.Interface.MainUI
{
    /// <summary>
    /// Final states are Complete, Fail, Cancel and Exclude.
    /// </summary>
    public enum TaskStatus
    {
        Standby,
        Working,
        Complete,
        Fail,
        Cancel,
        Exclude,
        // The names below are the ones the task providers' callers set and compare.
        None,
        _None,
        NONE,
        NOT_STARTED,
        PREPARING,
        Ready,
        RUNNING,
        Running,
        Processing,
        Progress,
        InProgress,
        TS_INIT,
        TS_WAIT,
        OK,
        Done,
        Completed,
        COMPLETE,
        TS_COMPLETE,
        Success,
        HalfSuccess,
        ERROR,
        Error,
        FAIL,
        Failed,
        TS_FAIL,
        CANCEL,
        Aborted,
        UserStopped,
        TS_CANCELED,
        Disconnected,
        Excluded,
    }

    /// <summary>
    /// 진행 중인 작업 정보를 제공하는 인터페이스
    /// </summary>
    public interface ITaskProvider
    {
        event Action<ITaskProvider> Updated;
        event Action<ITaskProvider> Aborted;
        event Action<ITaskProvider> Completed;

        string Title { get; set; }

        string IMEI { get; set; }

        /// <summary>
        /// Progress is measured as Current against the range Min to Max, e.g. Min 0, Max 200,
        /// Current 50 gives 25%.
        /// </summary>
        int Min { get; set; }
        int Max { get; set; }
        int Current { get; set; }

        /// <summary>
        /// Abort and Complete correspond to the Aborted and Completed events.
        /// </summary>
        void Abort();
        void Complete();

        /// <remarks>
        /// Abort 버튼을 보여줄지 여부
        /// </remarks>
        bool IsShowAbortButton { get; set; }
        /// <remarks>
        /// Indeterminately progress인가
        /// </remarks>
        bool IsIndeterminate { get; set; }

        /// <remarks>
        /// ProgressBar에 Min, Max, Current를 보여지게 할 경우 기본으로 FileCount + Items가 보여지지만
        /// 선택적으로 파일크기 formtting 까지 보여지게 하기 위해 사용한다.
        /// </remarks>
        bool IsShowValue { get; set; }

        /// <remarks>
        /// IsShowValue == false인 경우 Min, Max, Current에 File Count가 보여지며
        /// File Size까지 Format 할 때는 IsShowValue = true, UnitFormat = Multimedia_TransferResource.FileSizeProgressFormat 
        /// 으로 설정한다.
        /// </remarks>
        string UnitFormat { get; set; }
        /// <remarks>
        /// 파일 복사가 완료 되었을 경우 Provider의 Title 바로 아래에 보여지는 메세지를
        /// 삭제하지 않고 잠시 유지할 것인지 설정. 
        /// </remarks>
        bool IsDelayRemoved { get; set; }
        TaskStatus TaskStatus { get; set; }
        /// <remarks>
        /// 파일의 갯수를 세는 아이템을 out상에 보여지는 이름으로 표시하고 싶을 경우 사용
        /// UnitFormat으로 Item을 선택한 경우 ItemType이 비어있으면 전체 데이터를 Reflection을 통해
        /// Name을 뿌려준다.
        /// </remarks>
        string ItemType { get; set; }
    }

    public interface IProgressManager
    {
        /// <summary>
        /// The overload with delayRemoved maps to IsDelayRemoved.
        /// </summary>
        bool RegisterTask(ITaskProvider provider);
        bool RegisterTask(ITaskProvider provider, bool delayRemoved);
        bool DeRegisterTask(ITaskProvider provider);

        void RegisterMessage(string message);
        /// <summary>
        /// Returns a provider so the caller can remove the delayed message itself.
        /// </summary>
        ITaskProvider RegisterMessage(string message, bool delayedRemoval);
    }
}
