/*
 * Declares JobError, the COM-tagged type that IJob.Error returns, and tagJoberror, which has the
 * same members and values.
 */
namespace DevFileServiceLib
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("3EF101F9-2BA3-4353-8B61-EDD15195D798")]
    public enum JobError
    {
        /// <summary>
        /// None is 0 and Success is 1, so a zero error code does not by itself mean the job
        /// succeeded.
        /// </summary>
        None,
        Success,
        Fail,
        Busy,
        NotSupported,
        Unexpected,
        DeviceDisconnected,
        NotEnoughDisk,
        Protected,
        PathNotFound,
        NotJoinDosirak
    }

    public enum tagJoberror
    {
        None,
        Success,
        Fail,
        Busy,
        NotSupported,
        Unexpected,
        DeviceDisconnected,
        NotEnoughDisk,
        Protected,
        PathNotFound,
        NotJoinDosirak
    }
}
