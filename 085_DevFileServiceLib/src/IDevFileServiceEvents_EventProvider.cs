/*
 * Turns .NET event subscriptions into COM connection-point advisories for an object that exposes
 * IConnectionPointContainer. Each add_ method creates a new sink helper, advises it on the
 * connection point, stores the returned cookie and the handler in that helper, and appends the
 * helper to one shared list. Each remove_ method finds the first helper holding an equal delegate
 * for its event, unadvises it by cookie and drops it. The connection point is looked up on the
 * first add and released when the last helper of any event is removed, so the list and the point
 * are created and cleared together under one lock.
 */
namespace DevFileServiceLib{
	using System;
	using System.Reflection;
	using System.Runtime.InteropServices;
	using System.Collections;
	    /// <summary>
    /// This class implements the IDevFileServiceEvents_Event interface by
    /// advising a sink helper on the IDevFileServiceEvents connection point
    /// for each event handler that is added.
    /// </summary>
    
	internal sealed partial class IDevFileServiceEvents_EventProvider : IDevFileServiceEvents_Event, IDisposable
	{
		/// <summary>
		/// Set once by the constructor. Init asks it for the connection point whenever the point
		/// has been released and a handler is added again.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Holds one sink helper per added handler, in add order. Helpers for all events share this
		/// list, so its count covers every event together. It is null until the first Init and
		/// again after the last helper is removed.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		
		/// <summary>
		/// Null means not connected. The add_ methods call Init when they see null, and the remove_
		/// methods set it back to null after releasing the point on the last removal.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
		
		
		/// <summary>This handles calling the IConnectionPointContainer::FindConnectionPoint.</summary>
		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp = null;
			// The GUID is built from this fixed 16-byte array using the Guid(byte[]) constructor,
			// and it names the outgoing interface whose connection point is requested.
			Guid tmpGUID = new Guid(new byte[] { 100, 32, 135, 22, 123, 86, 120, 69, 158, 80, 1, 171, 183, 222, 190, 151 });
			// A failure HRESULT here surfaces as an exception through the ComTypes signature.
			// m_ConnectionPoint then stays null, so a later add tries Init again.
			m_ConnectionPointContainer.FindConnectionPoint(ref tmpGUID, out tmp);
			m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint) tmp;
			// Init runs only while m_ConnectionPoint is null: before the first add, or after the
			// list was cleared on the last removal. Creating a new list here therefore drops no
			// advised helper.
			m_aEventSinkHelpers = new ArrayList();
		}
		
		#region IDevFileServiceEvents_Event Members

		/// <summary>
		/// Every call advises a new sink, even for a delegate already added. Adding the same
		/// handler twice makes the COM object call it twice, and it then takes two removes to stop
		/// both calls.
		/// </summary>
		public  void add_Listed(IDevFileServiceEvents_ListedEventHandler handler)
		{			
			// Locking on this serializes all add_ and remove_ methods, because they share the list
			// and the connection point.
			lock (this)
			{
				// The lookup is lazy: constructing the provider does not look up the connection
				// point; the first add does.
				if (m_ConnectionPoint == null)
				{
					Init();
				}

					IDevFileServiceEvents_SinkHelper eventSinkHelper = new IDevFileServiceEvents_SinkHelper();
					int dwCookie = 0;
					// Advise hands the sink to the COM object and returns the cookie that Unadvise
					// later needs. The helper joins the list only after Advise returns, so a
					// failed Advise leaves no entry.
					m_ConnectionPoint.Advise(eventSinkHelper, out dwCookie);
					eventSinkHelper.m_dwCookie = dwCookie;
					// Only this event's delegate field is assigned here. remove_Listed matches
					// helpers by this field, which is how helpers added for other events are told
					// apart.
					eventSinkHelper.m_ListedDelegate = handler;
					m_aEventSinkHelpers.Add(eventSinkHelper);				

			}
		}

		/// <summary>
		/// Removing a handler that was never added, or calling this before any add, changes
		/// nothing. Delegate Equals compares target and method, so a new delegate built from the
		/// same instance and method removes the stored one.
		/// </summary>
		public  void remove_Listed(IDevFileServiceEvents_ListedEventHandler handler)
		{			
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					// cnt is the count before removal, and the loop breaks right after RemoveAt,
					// so no shifted index is read.
					int cnt = m_aEventSinkHelpers.Count;
					for (int i = 0; i < cnt; i++)
					{
						IDevFileServiceEvents_SinkHelper eventSinkHelper = (IDevFileServiceEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (eventSinkHelper.m_ListedDelegate != null && eventSinkHelper.m_ListedDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							// Unadvise uses the cookie saved in the helper at add time, so the COM
							// object stops calling this sink.
							m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
							// cnt == 1 means the removed helper was the only one across all
							// events. The point is then released, both fields go back to null, and
							// the next add calls Init again. Example: with one Listed and one
							// Created helper, cnt is 2 when Listed is removed, so the point is
							// kept.
							if (cnt == 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Repeats add_Listed step for step; only the helper field assigned differs, so a change to
		/// one add_ method belongs in all twelve.
		/// </summary>
		public  void add_Created(IDevFileServiceEvents_CreatedEventHandler handler)
		{			
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

					IDevFileServiceEvents_SinkHelper eventSinkHelper = new IDevFileServiceEvents_SinkHelper();
					int dwCookie = 0;
					m_ConnectionPoint.Advise(eventSinkHelper, out dwCookie);
					eventSinkHelper.m_dwCookie = dwCookie;
					eventSinkHelper.m_CreatedDelegate = handler;
					m_aEventSinkHelpers.Add(eventSinkHelper);				

			}
		}

		/// <summary>
		/// This searches the shared list, so helpers of other events can sit before the match; only
		/// a helper whose Created field equals the handler is removed.
		/// </summary>
		public  void remove_Created(IDevFileServiceEvents_CreatedEventHandler handler)
		{			
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int cnt = m_aEventSinkHelpers.Count;
					for (int i = 0; i < cnt; i++)
					{
						IDevFileServiceEvents_SinkHelper eventSinkHelper = (IDevFileServiceEvents_SinkHelper)m_aEventSinkHelpers[i];
						// The null check skips helpers made by other add_ methods before Equals is
						// reached.
						if (eventSinkHelper.m_CreatedDelegate != null && eventSinkHelper.m_CreatedDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
							if (cnt == 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		public  void add_Deleted(IDevFileServiceEvents_DeletedEventHandler handler)
		{			
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

					IDevFileServiceEvents_SinkHelper eventSinkHelper = new IDevFileServiceEvents_SinkHelper();
					int dwCookie = 0;
					// If Advise throws, the exception leaves the lock and nothing is added. A
					// connection point that Init found just before stays held for later adds.
					m_ConnectionPoint.Advise(eventSinkHelper, out dwCookie);
					eventSinkHelper.m_dwCookie = dwCookie;
					eventSinkHelper.m_DeletedDelegate = handler;
					m_aEventSinkHelpers.Add(eventSinkHelper);				

			}
		}

		/// <summary>
		/// When several helpers hold equal Deleted delegates, the earliest one added is removed
		/// first, one per call.
		/// </summary>
		public  void remove_Deleted(IDevFileServiceEvents_DeletedEventHandler handler)
		{			
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int cnt = m_aEventSinkHelpers.Count;
					for (int i = 0; i < cnt; i++)
					{
						IDevFileServiceEvents_SinkHelper eventSinkHelper = (IDevFileServiceEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (eventSinkHelper.m_DeletedDelegate != null && eventSinkHelper.m_DeletedDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
							if (cnt == 1)
							{
								// ReleaseComObject drops the runtime callable wrapper's reference
								// to the connection point. The field is nulled right after, so no
								// later call goes through the released wrapper.
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		public  void add_NameChanged(IDevFileServiceEvents_NameChangedEventHandler handler)
		{			
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

					IDevFileServiceEvents_SinkHelper eventSinkHelper = new IDevFileServiceEvents_SinkHelper();
					int dwCookie = 0;
					m_ConnectionPoint.Advise(eventSinkHelper, out dwCookie);
					eventSinkHelper.m_dwCookie = dwCookie;
					eventSinkHelper.m_NameChangedDelegate = handler;
					m_aEventSinkHelpers.Add(eventSinkHelper);				

			}
		}

		public  void remove_NameChanged(IDevFileServiceEvents_NameChangedEventHandler handler)
		{			
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int cnt = m_aEventSinkHelpers.Count;
					for (int i = 0; i < cnt; i++)
					{
						IDevFileServiceEvents_SinkHelper eventSinkHelper = (IDevFileServiceEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (eventSinkHelper.m_NameChangedDelegate != null && eventSinkHelper.m_NameChangedDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
							if (cnt == 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		public  void add_AttributeChanged(IDevFileServiceEvents_AttributeChangedEventHandler handler)
		{			
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

					IDevFileServiceEvents_SinkHelper eventSinkHelper = new IDevFileServiceEvents_SinkHelper();
					int dwCookie = 0;
					m_ConnectionPoint.Advise(eventSinkHelper, out dwCookie);
					eventSinkHelper.m_dwCookie = dwCookie;
					eventSinkHelper.m_AttributeChangedDelegate = handler;
					m_aEventSinkHelpers.Add(eventSinkHelper);				

			}
		}

		public  void remove_AttributeChanged(IDevFileServiceEvents_AttributeChangedEventHandler handler)
		{			
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int cnt = m_aEventSinkHelpers.Count;
					for (int i = 0; i < cnt; i++)
					{
						IDevFileServiceEvents_SinkHelper eventSinkHelper = (IDevFileServiceEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (eventSinkHelper.m_AttributeChangedDelegate != null && eventSinkHelper.m_AttributeChangedDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
							if (cnt == 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		public  void add_ProgressChanged(IDevFileServiceEvents_ProgressChangedEventHandler handler)
		{			
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

					IDevFileServiceEvents_SinkHelper eventSinkHelper = new IDevFileServiceEvents_SinkHelper();
					int dwCookie = 0;
					m_ConnectionPoint.Advise(eventSinkHelper, out dwCookie);
					eventSinkHelper.m_dwCookie = dwCookie;
					eventSinkHelper.m_ProgressChangedDelegate = handler;
					m_aEventSinkHelpers.Add(eventSinkHelper);				

			}
		}

		public  void remove_ProgressChanged(IDevFileServiceEvents_ProgressChangedEventHandler handler)
		{			
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int cnt = m_aEventSinkHelpers.Count;
					for (int i = 0; i < cnt; i++)
					{
						IDevFileServiceEvents_SinkHelper eventSinkHelper = (IDevFileServiceEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (eventSinkHelper.m_ProgressChangedDelegate != null && eventSinkHelper.m_ProgressChangedDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
							if (cnt == 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Helpers are appended, so the list keeps add order across all event kinds mixed together.
		/// </summary>
		public  void add_JobStart(IDevFileServiceEvents_JobStartEventHandler handler)
		{			
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

					IDevFileServiceEvents_SinkHelper eventSinkHelper = new IDevFileServiceEvents_SinkHelper();
					int dwCookie = 0;
					m_ConnectionPoint.Advise(eventSinkHelper, out dwCookie);
					eventSinkHelper.m_dwCookie = dwCookie;
					eventSinkHelper.m_JobStartDelegate = handler;
					m_aEventSinkHelpers.Add(eventSinkHelper);				

			}
		}

		public  void remove_JobStart(IDevFileServiceEvents_JobStartEventHandler handler)
		{			
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int cnt = m_aEventSinkHelpers.Count;
					for (int i = 0; i < cnt; i++)
					{
						IDevFileServiceEvents_SinkHelper eventSinkHelper = (IDevFileServiceEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (eventSinkHelper.m_JobStartDelegate != null && eventSinkHelper.m_JobStartDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
							if (cnt == 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		public  void add_JobEnd(IDevFileServiceEvents_JobEndEventHandler handler)
		{			
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

					IDevFileServiceEvents_SinkHelper eventSinkHelper = new IDevFileServiceEvents_SinkHelper();
					int dwCookie = 0;
					m_ConnectionPoint.Advise(eventSinkHelper, out dwCookie);
					eventSinkHelper.m_dwCookie = dwCookie;
					eventSinkHelper.m_JobEndDelegate = handler;
					m_aEventSinkHelpers.Add(eventSinkHelper);				

			}
		}

		public  void remove_JobEnd(IDevFileServiceEvents_JobEndEventHandler handler)
		{			
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int cnt = m_aEventSinkHelpers.Count;
					for (int i = 0; i < cnt; i++)
					{
						IDevFileServiceEvents_SinkHelper eventSinkHelper = (IDevFileServiceEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (eventSinkHelper.m_JobEndDelegate != null && eventSinkHelper.m_JobEndDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
							if (cnt == 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		public  void add_JobReady(IDevFileServiceEvents_JobReadyEventHandler handler)
		{			
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

					IDevFileServiceEvents_SinkHelper eventSinkHelper = new IDevFileServiceEvents_SinkHelper();
					int dwCookie = 0;
					m_ConnectionPoint.Advise(eventSinkHelper, out dwCookie);
					eventSinkHelper.m_dwCookie = dwCookie;
					eventSinkHelper.m_JobReadyDelegate = handler;
					m_aEventSinkHelpers.Add(eventSinkHelper);				

			}
		}

		public  void remove_JobReady(IDevFileServiceEvents_JobReadyEventHandler handler)
		{			
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int cnt = m_aEventSinkHelpers.Count;
					for (int i = 0; i < cnt; i++)
					{
						IDevFileServiceEvents_SinkHelper eventSinkHelper = (IDevFileServiceEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (eventSinkHelper.m_JobReadyDelegate != null && eventSinkHelper.m_JobReadyDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
							if (cnt == 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		public  void add_JobIdle(IDevFileServiceEvents_JobIdleEventHandler handler)
		{			
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

					IDevFileServiceEvents_SinkHelper eventSinkHelper = new IDevFileServiceEvents_SinkHelper();
					int dwCookie = 0;
					m_ConnectionPoint.Advise(eventSinkHelper, out dwCookie);
					eventSinkHelper.m_dwCookie = dwCookie;
					eventSinkHelper.m_JobIdleDelegate = handler;
					m_aEventSinkHelpers.Add(eventSinkHelper);				

			}
		}

		/// <summary>
		/// Example: the list holds a Listed helper A and a JobIdle helper B, and B's handler is
		/// removed. cnt is 2. At i = 0 the JobIdle field is skipped by the null check. At i = 1 it
		/// matches, RemoveAt(1) and Unadvise run, and because cnt is not 1 the point is kept.
		/// </summary>
		public  void remove_JobIdle(IDevFileServiceEvents_JobIdleEventHandler handler)
		{			
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int cnt = m_aEventSinkHelpers.Count;
					for (int i = 0; i < cnt; i++)
					{
						IDevFileServiceEvents_SinkHelper eventSinkHelper = (IDevFileServiceEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (eventSinkHelper.m_JobIdleDelegate != null && eventSinkHelper.m_JobIdleDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
							if (cnt == 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		public  void add_SyncListed(IDevFileServiceEvents_SyncListedEventHandler handler)
		{			
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

					IDevFileServiceEvents_SinkHelper eventSinkHelper = new IDevFileServiceEvents_SinkHelper();
					int dwCookie = 0;
					m_ConnectionPoint.Advise(eventSinkHelper, out dwCookie);
					eventSinkHelper.m_dwCookie = dwCookie;
					eventSinkHelper.m_SyncListedDelegate = handler;
					m_aEventSinkHelpers.Add(eventSinkHelper);				

			}
		}

		public  void remove_SyncListed(IDevFileServiceEvents_SyncListedEventHandler handler)
		{			
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int cnt = m_aEventSinkHelpers.Count;
					for (int i = 0; i < cnt; i++)
					{
						IDevFileServiceEvents_SinkHelper eventSinkHelper = (IDevFileServiceEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (eventSinkHelper.m_SyncListedDelegate != null && eventSinkHelper.m_SyncListedDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
							if (cnt == 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		public  void add_SyncAcquired(IDevFileServiceEvents_SyncAcquiredEventHandler handler)
		{			
			lock (this)
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}

					IDevFileServiceEvents_SinkHelper eventSinkHelper = new IDevFileServiceEvents_SinkHelper();
					int dwCookie = 0;
					m_ConnectionPoint.Advise(eventSinkHelper, out dwCookie);
					eventSinkHelper.m_dwCookie = dwCookie;
					eventSinkHelper.m_SyncAcquiredDelegate = handler;
					m_aEventSinkHelpers.Add(eventSinkHelper);				

			}
		}

		/// <summary>
		/// Example: a single SyncAcquired helper is the whole list. Removing its handler gives cnt
		/// 1, so after Unadvise the point is released and both fields become null.
		/// </summary>
		public  void remove_SyncAcquired(IDevFileServiceEvents_SyncAcquiredEventHandler handler)
		{			
			lock (this)
			{
				if (m_aEventSinkHelpers != null)
				{
					int cnt = m_aEventSinkHelpers.Count;
					for (int i = 0; i < cnt; i++)
					{
						IDevFileServiceEvents_SinkHelper eventSinkHelper = (IDevFileServiceEvents_SinkHelper)m_aEventSinkHelpers[i];
						if (eventSinkHelper.m_SyncAcquiredDelegate != null && eventSinkHelper.m_SyncAcquiredDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
							if (cnt == 1)
							{
								System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}

		#endregion
		
		/// <summary>
		/// Only stores the container. The cast throws InvalidCastException if objectWithEvents does
		/// not implement IConnectionPointContainer, and the connection point itself is looked up on
		/// the first add.
		/// </summary>
		public IDevFileServiceEvents_EventProvider(Object objectWithEvents)
		{
			m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) objectWithEvents;
		}
		
		#region IDisposable Members

		/// <summary>
		/// Object.Finalize is protected, so it is invoked through reflection on its declaration in
		/// object, and SuppressFinalize then keeps the runtime from finalizing this instance. Sink
		/// helpers still in the list stay advised until they are removed through the remove_
		/// methods.
		/// </summary>
		public  void Dispose()
		{
			typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
			System.GC.SuppressFinalize(this);
		}

		#endregion
	}
}
