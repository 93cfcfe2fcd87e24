/*
 * Declares JobState, which IJob.State and Cancel return, and tagJobState with matching values,
 * from StandBy as 0 to AbnormalTerminated as 5.
 */
namespace DevFileServiceLib
{
    using System;
    using System.Runtime.InteropServices;

    [Guid("1DEEA78E-C4CE-4177-A988-6453E1409691")]
    public enum JobState
    {
        StandBy,
        Running,
        Canceled,
        Interrupted,
        Done,
        AbnormalTerminated
    }

    public enum tagJobState
    {
        StandBy,
        Running,
        Canceled,
        Interrupted,
        Done,
        AbnormalTerminated
    }
}
