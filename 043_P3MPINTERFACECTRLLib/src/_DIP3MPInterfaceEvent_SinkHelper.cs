/*
 * Receives event callbacks through the _DIP3MPInterfaceEvent interface and forwards each one to a
 * matching delegate field. Every interface method checks its own field and calls it with the
 * arguments it got, or does nothing when no handler is attached. The fields are public, so other
 * code attaches handlers by assigning them. The class holds no other state apart from the integer
 * m_dwCookie.
 */
namespace P3MPINTERFACECTRLLib
{
	using P3MPINTERFACECTRLLib;
	using System.Runtime.InteropServices;
	/// <summary>
	/// ClassInterfaceType.None stops COM interop from generating a class interface, so COM clients
	/// reach this object only through the event interface it implements; FHidden marks the type as
	/// hidden in the type library.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _DIP3MPInterfaceEvent_SinkHelper : _DIP3MPInterfaceEvent
	{
		/// <summary>
		/// Calling a null delegate would throw a NullReferenceException back into the caller
		/// raising the event, so a callback with no attached handler is silently dropped; every
		/// method below follows the same pattern.
		/// </summary>
		public void playStateChange(int a)
		{
			if (m_playStateChangeDelegate != null)
			{
				m_playStateChangeDelegate(a);
			}
		}

		public void buffering(int a)
		{
			if (m_bufferingDelegate != null)
			{
				m_bufferingDelegate(a);
			}
		}

		public void currentItemChange()
		{
			if (m_currentItemChangeDelegate != null)
			{
				m_currentItemChangeDelegate();
			}
		}

		public void currentPlaylistChange(int a)
		{
			if (m_currentPlaylistChangeDelegate != null)
			{
				m_currentPlaylistChangeDelegate(a);
			}
		}

		public void error()
		{
			if (m_errorDelegate != null)
			{
				m_errorDelegate();
			}
		}

		/// <summary>
		/// Both arguments are passed to the handler unchanged and in the order received.
		/// </summary>
		public void modeChange(string a, int b)
		{
			if (m_modeChangeDelegate != null)
			{
				m_modeChangeDelegate(a, b);
			}
		}

		public void openStateChange(int a)
		{
			if (m_openStateChangeDelegate != null)
			{
				m_openStateChangeDelegate(a);
			}
		}

		public void positionChange(double a, double b)
		{
			if (m_positionChangeDelegate != null)
			{
				m_positionChangeDelegate(a, b);
			}
		}

		public void statusChange()
		{
			if (m_statusChangeDelegate != null)
			{
				m_statusChangeDelegate();
			}
		}

		public void playlistChange(object a, int b)
		{
			if (m_playlistChangeDelegate != null)
			{
				m_playlistChangeDelegate(a, b);
			}
		}

		public void NewStream()
		{
			if (m_NewStreamDelegate != null)
			{
				m_NewStreamDelegate();
			}
		}

		/// <summary>
		/// The two integers are forwarded as received, with no conversion or combining.
		/// </summary>
		public void openStateChange64(int a, int b)
		{
			if (m_openStateChange64Delegate != null)
			{
				m_openStateChange64Delegate(a, b);
			}
		}

		public void playStateChange64(int a, int b)
		{
			if (m_playStateChange64Delegate != null)
			{
				m_playStateChange64Delegate(a, b);
			}
		}

		public void EndOfStream(int a)
		{
			if (m_EndOfStreamDelegate != null)
			{
				m_EndOfStreamDelegate(a);
			}
		}

		/// <summary>
		/// Being internal, the sink can only be created from within this assembly; it starts with
		/// cookie 0 and no handlers attached.
		/// </summary>
		internal _DIP3MPInterfaceEvent_SinkHelper()
		{
			m_dwCookie = 0;
			m_playStateChangeDelegate = null;
			m_bufferingDelegate = null;
			m_currentItemChangeDelegate = null;
			m_currentPlaylistChangeDelegate = null;
			m_errorDelegate = null;
			m_modeChangeDelegate = null;
			m_openStateChangeDelegate = null;
			m_positionChangeDelegate = null;
			m_statusChangeDelegate = null;
			m_playlistChangeDelegate = null;
			m_NewStreamDelegate = null;
			m_openStateChange64Delegate = null;
			m_playStateChange64Delegate = null;
			m_EndOfStreamDelegate = null;
		}

		/// <summary>
		/// Each field may hold a single delegate or a combined multicast delegate; invoking it runs
		/// every handler in the invocation list.
		/// </summary>
		public _DIP3MPInterfaceEvent_playStateChangeEventHandler m_playStateChangeDelegate;
		public _DIP3MPInterfaceEvent_bufferingEventHandler m_bufferingDelegate;
		public _DIP3MPInterfaceEvent_currentItemChangeEventHandler m_currentItemChangeDelegate;
		public _DIP3MPInterfaceEvent_currentPlaylistChangeEventHandler m_currentPlaylistChangeDelegate;
		public _DIP3MPInterfaceEvent_errorEventHandler m_errorDelegate;
		public _DIP3MPInterfaceEvent_modeChangeEventHandler m_modeChangeDelegate;
		public _DIP3MPInterfaceEvent_openStateChangeEventHandler m_openStateChangeDelegate;
		public _DIP3MPInterfaceEvent_positionChangeEventHandler m_positionChangeDelegate;
		public _DIP3MPInterfaceEvent_statusChangeEventHandler m_statusChangeDelegate;
		public _DIP3MPInterfaceEvent_playlistChangeEventHandler m_playlistChangeDelegate;
		public _DIP3MPInterfaceEvent_NewStreamEventHandler m_NewStreamDelegate;
		public _DIP3MPInterfaceEvent_openStateChange64EventHandler m_openStateChange64Delegate;
		public _DIP3MPInterfaceEvent_playStateChange64EventHandler m_playStateChange64Delegate;
		public _DIP3MPInterfaceEvent_EndOfStreamEventHandler m_EndOfStreamDelegate;
		/// <summary>
		/// Set to zero by the constructor and not read or changed anywhere in this class.
		/// </summary>
		public int m_dwCookie;
	}
}
