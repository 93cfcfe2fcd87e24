/*
 * Connects .NET event subscriptions to a COM connection point. Each add_ method wraps the handler
 * in a new sink helper, registers that helper with the connection point through Advise, and keeps
 * it, with its cookie, in one list shared by all event kinds. Init looks up the connection point
 * lazily on the first subscription, using the container object passed to the constructor. Each
 * remove_ method finds the first helper holding an equal delegate for its event and unregisters it
 * with Unadvise. When that helper was the last one in the list, it also releases the connection
 * point and clears both fields, so a later add starts again through Init. All add and remove calls
 * lock the provider instance, so only one caller at a time changes the list and the connection
 * point.
 */
namespace ChordServiceLib
{
	using System;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;
	using System.Collections;

	internal sealed partial class IKChordPoolEvents_EventProvider : IKChordPoolEvents_Event, IDisposable
	{
		/// <summary>
		/// Set once by the constructor. Init asks it for the connection point, so it must be
		/// non-null before any add_ call.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Sink helpers currently advised, one per subscribed handler across all event kinds. It is
		/// null until Init runs and null again after the last helper is removed; the remove_
		/// methods treat null as nothing to remove.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Connection point found by Init. Null means it was never set up or was released after the
		/// last unsubscribe; every add_ method checks it to decide whether to call Init.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;
		
		/// <summary>
		/// Looks up the connection point for the outgoing interface named by the GUID below, then
		/// starts an empty helper list. The field is assigned only after FindConnectionPoint
		/// returns, so if that call throws, m_ConnectionPoint stays null and the next add_ call
		/// tries Init again.
		/// </summary>
		private void Init()
		{
			IConnectionPoint pCP = null;
			// These 16 bytes form the interface ID passed by reference to FindConnectionPoint;
			// changing any byte makes the lookup ask for a different interface.
			Guid g = new Guid(new byte[] { 0x4f, 0x3a, 0xe4, 0xd0, 0x51, 0x4e, 0x0d, 0x41, 0x92, 0x03, 0xcf, 0xc4, 0x1c, 0xe9, 0x53, 0xcb  });
			m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
			m_ConnectionPoint = (IConnectionPoint)pCP;
			// A new list is built on each Init. Init runs only while m_ConnectionPoint is null,
			// which is when no helper is advised.
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Each call registers a separate sink with the source, even for a handler that was already
		/// added. Adding the same delegate twice gives two helpers and two cookies, and needs two
		/// remove_DataReceived calls.
		/// </summary>
		public void add_DataReceived(IKChordPoolEvents_DataReceivedEventHandler  value)
		{
			// Locking this makes all add_ and remove_ calls on the provider take turns. Two
			// callers therefore cannot both see a null connection point and run Init twice.
			lock (this)
			{
				// The first subscriber of any event kind triggers the connection point lookup.
				if (m_ConnectionPoint == null)
					Init();

				IKChordPoolEvents_SinkHelper helper = new IKChordPoolEvents_SinkHelper();
				int cookie;
			
				// Advise hands the helper to the connection point as the event sink and returns
				// the cookie for this connection. If Advise throws, nothing is added to the list.
				m_ConnectionPoint.Advise(helper, out cookie);
				// The cookie is kept on the helper because Unadvise in the remove_ methods needs
				// it to end exactly this connection.
				helper.m_dwCookie = cookie;
				// Only this event's delegate field is set on the helper, and the matching remove_
				// method compares that field alone.
				helper.m_DataReceivedDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// Removes at most one subscription: the first helper, in the order added, whose
		/// DataReceived delegate equals value. Delegate.Equals compares method and target, so a new
		/// delegate made from the same method on the same object still matches. A null or unmatched
		/// value leaves everything unchanged.
		/// </summary>
		public void remove_DataReceived(IKChordPoolEvents_DataReceivedEventHandler value)
		{
			lock (this)
			{
				// A null list means Init has not run yet or everything was already released, so
				// there is nothing to unadvise.
				if (m_aEventSinkHelpers == null)
					return;

				// cnt is the list size taken before any removal. The loop stops at the first
				// match, so removing inside the loop never shifts an index it still has to visit.
				for (int i = 0, cnt = m_aEventSinkHelpers.Count; i < cnt; i++)
				{
					IKChordPoolEvents_SinkHelper helper = (IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[i];
					
					if (helper.m_DataReceivedDelegate != null && helper.m_DataReceivedDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						// cnt still holds the size before RemoveAt, so cnt == 1 means the list is
						// now empty. Example: with two handlers added, the first removal sees cnt
						// 2 and keeps the connection point; the second sees cnt 1 and releases it.
						if (cnt == 1)
						{
							// Drops the runtime's reference to the COM connection point. Both
							// fields are then nulled, so the next add_ call goes through Init and
							// gets a new list.
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						// Because of this break, a duplicate subscription of the same handler
						// stays registered until another remove call takes it out.
						break;
					}
				}
			}
		}

		/// <summary>
		/// Follows the DataReceived steps, but the helper carries only m_ChunkReceivedDelegate.
		/// Subscribing here adds one more connection to the shared connection point rather than
		/// opening a separate one.
		/// </summary>
		public void add_ChunkReceived(IKChordPoolEvents_ChunkReceivedEventHandler  value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					Init();

				IKChordPoolEvents_SinkHelper helper = new IKChordPoolEvents_SinkHelper();
				int cookie;
			
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_ChunkReceivedDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// Scans the shared list, which also holds helpers for other event kinds. Those helpers
		/// have a null ChunkReceived field, so the null check skips them before Equals is called.
		/// </summary>
		public void remove_ChunkReceived(IKChordPoolEvents_ChunkReceivedEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				for (int i = 0, cnt = m_aEventSinkHelpers.Count; i < cnt; i++)
				{
					IKChordPoolEvents_SinkHelper helper = (IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[i];
					
					if (helper.m_ChunkReceivedDelegate != null && helper.m_ChunkReceivedDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						// Release depends on the total count of helpers of every kind, so the
						// connection point stays alive while any other event still has a
						// subscriber.
						if (cnt == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// If this is the first subscription since the last release, Init runs first and supplies a
		/// new list before the helper is added.
		/// </summary>
		public void add_ChunkSent(IKChordPoolEvents_ChunkSentEventHandler  value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					Init();

				IKChordPoolEvents_SinkHelper helper = new IKChordPoolEvents_SinkHelper();
				int cookie;
			
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_ChunkSentDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// A ChunkSent handler cannot be removed through another event's remove_ method, because
		/// each one compares only its own delegate field.
		/// </summary>
		public void remove_ChunkSent(IKChordPoolEvents_ChunkSentEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				for (int i = 0, cnt = m_aEventSinkHelpers.Count; i < cnt; i++)
				{
					IKChordPoolEvents_SinkHelper helper = (IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[i];
					
					if (helper.m_ChunkSentDelegate != null && helper.m_ChunkSentDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (cnt == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// The provider never interprets the cookie returned by Advise; it only hands it back to
		/// Unadvise.
		/// </summary>
		public void add_CoreStopped(IKChordPoolEvents_CoreStoppedEventHandler  value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					Init();

				IKChordPoolEvents_SinkHelper helper = new IKChordPoolEvents_SinkHelper();
				int cookie;
			
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_CoreStoppedDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// The helper leaves the list before Unadvise. If it was the only one left, the connection
		/// point is released in the same locked step.
		/// </summary>
		public void remove_CoreStopped(IKChordPoolEvents_CoreStoppedEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				for (int i = 0, cnt = m_aEventSinkHelpers.Count; i < cnt; i++)
				{
					IKChordPoolEvents_SinkHelper helper = (IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[i];
					
					if (helper.m_CoreStoppedDelegate != null && helper.m_CoreStoppedDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (cnt == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// The lock is held across Init, Advise and the list insert, so a concurrent remove_ call
		/// cannot release the connection point between Advise and storing the helper.
		/// </summary>
		public void add_FileFailed(IKChordPoolEvents_FileFailedEventHandler  value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					Init();

				IKChordPoolEvents_SinkHelper helper = new IKChordPoolEvents_SinkHelper();
				int cookie;
			
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_FileFailedDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// When no FileFailed subscription matches, for example after the handler was already
		/// removed, the loop runs to cnt and returns with no side effects.
		/// </summary>
		public void remove_FileFailed(IKChordPoolEvents_FileFailedEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				for (int i = 0, cnt = m_aEventSinkHelpers.Count; i < cnt; i++)
				{
					IKChordPoolEvents_SinkHelper helper = (IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[i];
					
					if (helper.m_FileFailedDelegate != null && helper.m_FileFailedDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (cnt == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// The new helper is appended, so helpers stay in subscription order and the earliest equal
		/// subscription is the one removed first.
		/// </summary>
		public void add_FileNotified(IKChordPoolEvents_FileNotifiedEventHandler  value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					Init();

				IKChordPoolEvents_SinkHelper helper = new IKChordPoolEvents_SinkHelper();
				int cookie;
			
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_FileNotifiedDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// Returns at once if no subscription of any kind was ever made, because
		/// m_aEventSinkHelpers is still null then.
		/// </summary>
		public void remove_FileNotified(IKChordPoolEvents_FileNotifiedEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				for (int i = 0, cnt = m_aEventSinkHelpers.Count; i < cnt; i++)
				{
					IKChordPoolEvents_SinkHelper helper = (IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[i];
					
					if (helper.m_FileNotifiedDelegate != null && helper.m_FileNotifiedDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (cnt == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// One Advise call per FileReceived subscription; the helper's other delegate fields stay
		/// null.
		/// </summary>
		public void add_FileReceived(IKChordPoolEvents_FileReceivedEventHandler  value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					Init();

				IKChordPoolEvents_SinkHelper helper = new IKChordPoolEvents_SinkHelper();
				int cookie;
			
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_FileReceivedDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// Unsubscribing with a new delegate built from the same method group on the same instance
		/// still finds the helper, because the comparison uses Equals rather than reference
		/// identity.
		/// </summary>
		public void remove_FileReceived(IKChordPoolEvents_FileReceivedEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				for (int i = 0, cnt = m_aEventSinkHelpers.Count; i < cnt; i++)
				{
					IKChordPoolEvents_SinkHelper helper = (IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[i];
					
					if (helper.m_FileReceivedDelegate != null && helper.m_FileReceivedDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (cnt == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Adding N handlers across any events leaves N helpers in the list and N live connections
		/// on the one connection point.
		/// </summary>
		public void add_FileSent(IKChordPoolEvents_FileSentEventHandler  value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					Init();

				IKChordPoolEvents_SinkHelper helper = new IKChordPoolEvents_SinkHelper();
				int cookie;
			
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_FileSentDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// Example: with helpers [DataReceived, FileSent], removing the FileSent handler sees cnt
		/// 2, removes index 1, unadvises its cookie, and keeps the connection point for the
		/// DataReceived helper.
		/// </summary>
		public void remove_FileSent(IKChordPoolEvents_FileSentEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				for (int i = 0, cnt = m_aEventSinkHelpers.Count; i < cnt; i++)
				{
					IKChordPoolEvents_SinkHelper helper = (IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[i];
					
					if (helper.m_FileSentDelegate != null && helper.m_FileSentDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (cnt == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// NodeJoined subscriptions share the connection and list with every other event kind; only
		/// m_NodeJoinedDelegate marks these helpers.
		/// </summary>
		public void add_NodeJoined(IKChordPoolEvents_NodeJoinedEventHandler  value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					Init();

				IKChordPoolEvents_SinkHelper helper = new IKChordPoolEvents_SinkHelper();
				int cookie;
			
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_NodeJoinedDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// A NodeJoined handler added twice is removed one helper per call, oldest first.
		/// </summary>
		public void remove_NodeJoined(IKChordPoolEvents_NodeJoinedEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				for (int i = 0, cnt = m_aEventSinkHelpers.Count; i < cnt; i++)
				{
					IKChordPoolEvents_SinkHelper helper = (IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[i];
					
					if (helper.m_NodeJoinedDelegate != null && helper.m_NodeJoinedDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (cnt == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// value is stored without a null check, so a null handler still gets its own helper and
		/// Advise connection. No remove_NodeLeft call can match it, because a match needs a
		/// non-null delegate field.
		/// </summary>
		public void add_NodeLeft(IKChordPoolEvents_NodeLeftEventHandler  value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					Init();

				IKChordPoolEvents_SinkHelper helper = new IKChordPoolEvents_SinkHelper();
				int cookie;
			
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_NodeLeftDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// The match is removed by its position i, and the loop exits at once, so the captured cnt
		/// is never used again on the shortened list.
		/// </summary>
		public void remove_NodeLeft(IKChordPoolEvents_NodeLeftEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				for (int i = 0, cnt = m_aEventSinkHelpers.Count; i < cnt; i++)
				{
					IKChordPoolEvents_SinkHelper helper = (IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[i];
					
					if (helper.m_NodeLeftDelegate != null && helper.m_NodeLeftDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (cnt == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// The cookie and the delegate are both set on the helper before it joins the list, and all
		/// of it happens under the lock.
		/// </summary>
		public void add_MultiChunkReceived(IKChordPoolEvents_MultiChunkReceivedEventHandler  value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					Init();

				IKChordPoolEvents_SinkHelper helper = new IKChordPoolEvents_SinkHelper();
				int cookie;
			
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_MultiChunkReceivedDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// Walks the list in insertion order and stops at the first equal MultiChunkReceived
		/// delegate.
		/// </summary>
		public void remove_MultiChunkReceived(IKChordPoolEvents_MultiChunkReceivedEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				for (int i = 0, cnt = m_aEventSinkHelpers.Count; i < cnt; i++)
				{
					IKChordPoolEvents_SinkHelper helper = (IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[i];
					
					if (helper.m_MultiChunkReceivedDelegate != null && helper.m_MultiChunkReceivedDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (cnt == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// When called after the connection point was released, Init repeats the lookup on the
		/// container that has been held since construction.
		/// </summary>
		public void add_MultiChunkSent(IKChordPoolEvents_MultiChunkSentEventHandler  value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					Init();

				IKChordPoolEvents_SinkHelper helper = new IKChordPoolEvents_SinkHelper();
				int cookie;
			
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_MultiChunkSentDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// Once this removes the last helper of any kind, both fields become null, and any later
		/// remove_ call returns at the null-list check.
		/// </summary>
		public void remove_MultiChunkSent(IKChordPoolEvents_MultiChunkSentEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				for (int i = 0, cnt = m_aEventSinkHelpers.Count; i < cnt; i++)
				{
					IKChordPoolEvents_SinkHelper helper = (IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[i];
					
					if (helper.m_MultiChunkSentDelegate != null && helper.m_MultiChunkSentDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (cnt == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// The list holds the helper and its delegate, so the handler and its target stay reachable
		/// for as long as the provider is referenced and the subscription lasts.
		/// </summary>
		public void add_MultiFileFailed(IKChordPoolEvents_MultiFileFailedEventHandler  value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					Init();

				IKChordPoolEvents_SinkHelper helper = new IKChordPoolEvents_SinkHelper();
				int cookie;
			
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_MultiFileFailedDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// The search is linear in the total number of helpers, not only the MultiFileFailed ones.
		/// </summary>
		public void remove_MultiFileFailed(IKChordPoolEvents_MultiFileFailedEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				for (int i = 0, cnt = m_aEventSinkHelpers.Count; i < cnt; i++)
				{
					IKChordPoolEvents_SinkHelper helper = (IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[i];
					
					if (helper.m_MultiFileFailedDelegate != null && helper.m_MultiFileFailedDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (cnt == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Init is skipped while a connection point is held, so the list built by the earlier Init
		/// is reused.
		/// </summary>
		public void add_MultiFileFinished(IKChordPoolEvents_MultiFileFinishedEventHandler  value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					Init();

				IKChordPoolEvents_SinkHelper helper = new IKChordPoolEvents_SinkHelper();
				int cookie;
			
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_MultiFileFinishedDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// Unadvise gets the cookie recorded when this helper was advised, which ends that one
		/// connection only.
		/// </summary>
		public void remove_MultiFileFinished(IKChordPoolEvents_MultiFileFinishedEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				for (int i = 0, cnt = m_aEventSinkHelpers.Count; i < cnt; i++)
				{
					IKChordPoolEvents_SinkHelper helper = (IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[i];
					
					if (helper.m_MultiFileFinishedDelegate != null && helper.m_MultiFileFinishedDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (cnt == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Registers one more sink whose only set field is m_MultiFileNotifiedDelegate.
		/// </summary>
		public void add_MultiFileNotified(IKChordPoolEvents_MultiFileNotifiedEventHandler  value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					Init();

				IKChordPoolEvents_SinkHelper helper = new IKChordPoolEvents_SinkHelper();
				int cookie;
			
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_MultiFileNotifiedDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// Returns silently if value was never added or has already been removed.
		/// </summary>
		public void remove_MultiFileNotified(IKChordPoolEvents_MultiFileNotifiedEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				for (int i = 0, cnt = m_aEventSinkHelpers.Count; i < cnt; i++)
				{
					IKChordPoolEvents_SinkHelper helper = (IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[i];
					
					if (helper.m_MultiFileNotifiedDelegate != null && helper.m_MultiFileNotifiedDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (cnt == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Like every add_ method, this can throw from Init or Advise; the list is changed only
		/// after Advise succeeds.
		/// </summary>
		public void add_MultiFileReceived(IKChordPoolEvents_MultiFileReceivedEventHandler  value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					Init();

				IKChordPoolEvents_SinkHelper helper = new IKChordPoolEvents_SinkHelper();
				int cookie;
			
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_MultiFileReceivedDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// Matches on m_MultiFileReceivedDelegate and ends this one connection by its stored
		/// cookie.
		/// </summary>
		public void remove_MultiFileReceived(IKChordPoolEvents_MultiFileReceivedEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				for (int i = 0, cnt = m_aEventSinkHelpers.Count; i < cnt; i++)
				{
					IKChordPoolEvents_SinkHelper helper = (IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[i];
					
					if (helper.m_MultiFileReceivedDelegate != null && helper.m_MultiFileReceivedDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (cnt == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Each MultiFileSent handler becomes its own helper and connection, even when it is the
		/// same delegate as an earlier one.
		/// </summary>
		public void add_MultiFileSent(IKChordPoolEvents_MultiFileSentEventHandler  value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					Init();

				IKChordPoolEvents_SinkHelper helper = new IKChordPoolEvents_SinkHelper();
				int cookie;
			
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_MultiFileSentDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// Helpers of other event kinds are passed over, because their m_MultiFileSentDelegate is
		/// null.
		/// </summary>
		public void remove_MultiFileSent(IKChordPoolEvents_MultiFileSentEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				for (int i = 0, cnt = m_aEventSinkHelpers.Count; i < cnt; i++)
				{
					IKChordPoolEvents_SinkHelper helper = (IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[i];
					
					if (helper.m_MultiFileSentDelegate != null && helper.m_MultiFileSentDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (cnt == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// ServiceError subscriptions count toward the shared total that decides when the
		/// connection point is released.
		/// </summary>
		public void add_ServiceError(IKChordPoolEvents_ServiceErrorEventHandler  value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					Init();

				IKChordPoolEvents_SinkHelper helper = new IKChordPoolEvents_SinkHelper();
				int cookie;
			
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_ServiceErrorDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// If this removes the last helper, the connection point is released here even though it
		/// may have been created by a different event's add_ call.
		/// </summary>
		public void remove_ServiceError(IKChordPoolEvents_ServiceErrorEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				for (int i = 0, cnt = m_aEventSinkHelpers.Count; i < cnt; i++)
				{
					IKChordPoolEvents_SinkHelper helper = (IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[i];
					
					if (helper.m_ServiceErrorDelegate != null && helper.m_ServiceErrorDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (cnt == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// The Joined event uses the same steps; its helper sets only m_JoinedDelegate.
		/// </summary>
		public void add_Joined(IKChordPoolEvents_JoinedEventHandler  value)
		{
			lock (this)
			{
				if (m_ConnectionPoint == null)
					Init();

				IKChordPoolEvents_SinkHelper helper = new IKChordPoolEvents_SinkHelper();
				int cookie;
			
				m_ConnectionPoint.Advise(helper, out cookie);
				helper.m_dwCookie = cookie;
				helper.m_JoinedDelegate = value;
				m_aEventSinkHelpers.Add(helper);
			}
		}

		/// <summary>
		/// Like the other remove_ methods, this returns early on a null list and otherwise removes
		/// at most one matching helper.
		/// </summary>
		public void remove_Joined(IKChordPoolEvents_JoinedEventHandler value)
		{
			lock (this)
			{
				if (m_aEventSinkHelpers == null)
					return;

				for (int i = 0, cnt = m_aEventSinkHelpers.Count; i < cnt; i++)
				{
					IKChordPoolEvents_SinkHelper helper = (IKChordPoolEvents_SinkHelper)m_aEventSinkHelpers[i];
					
					if (helper.m_JoinedDelegate != null && helper.m_JoinedDelegate.Equals(value))
					{
						m_aEventSinkHelpers.RemoveAt(i);
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);

						if (cnt == 1)
						{
							Marshal.ReleaseComObject(m_ConnectionPoint);
							m_ConnectionPoint = null;
							m_aEventSinkHelpers = null;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// Only stores the container; no COM call happens until the first add_ method runs Init.
		/// The cast throws InvalidCastException if container does not implement
		/// IConnectionPointContainer.
		/// </summary>
		public IKChordPoolEvents_EventProvider(Object container)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)container;
		}

		
		/// <summary>
		/// Calls this class's Finalize method directly, then tells the garbage collector not to run
		/// the finalizer for this object, so it does not run a second time.
		/// </summary>
		public void Dispose() 
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}
}
