/*
 * Numbers the twelve service events 0 to 11, each value being the matching event DispId minus one.
 */
namespace DevFileServiceLib
{
    public enum tagEventType
    {
        Event_Listed,
        Event_Created,
        Event_Deleted,
        Event_NameChanged,
        Event_AttributeChanged,
        Event_ProgressChanged,
        Event_JobStart,
        Event_JobEnd,
        Event_JobReady,
        Event_JobIdle,
        Event_SyncListed,
        Event_SyncAcquired
    }
}
