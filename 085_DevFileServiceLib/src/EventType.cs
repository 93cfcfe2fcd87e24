/*
 * COM enum numbering the twelve event kinds 0 to 11, matching the Listed through SyncAcquired
 * events that the event provider subscribes to.
 */
namespace DevFileServiceLib{
	using System;
	using System.Runtime.InteropServices;
	[Guid("B699F847-DF67-4CB1-8986-6FAFD039BF00")]
	public enum  EventType
	{
		Event_Listed = 0,
		Event_Created = 1,
		Event_Deleted = 2,
		Event_NameChanged = 3,
		Event_AttributeChanged = 4,
		Event_ProgressChanged = 5,
		Event_JobStart = 6,
		Event_JobEnd = 7,
		Event_JobReady = 8,
		Event_JobIdle = 9,
		Event_SyncListed = 10,
		Event_SyncAcquired = 11
	}
}
