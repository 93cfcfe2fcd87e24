/*
 * Receives the four notifications of the _IBackupRestoreEvents dispatch interface and forwards
 * each to its matching public delegate field, which callers assign. A notification whose delegate
 * field is null is silently dropped.
 */
namespace BackupRestoreLib
{

	using System;
	using System.Runtime.InteropServices;
	
	/// <summary>
	/// No class interface is generated, so COM sees only the implemented event interface.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None),TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _IBackupRestoreEvents_SinkHelper : _IBackupRestoreEvents
	{
		#region _IBackupRestoreEvents_SinkHelper members

		public _IBackupRestoreEvents_ProgressEventEventHandler m_ProgressEventDelegate;

		public _IBackupRestoreEvents_ProgressInitEventEventHandler m_ProgressInitEventDelegate;

		public _IBackupRestoreEvents_ProgressEndEventEventHandler m_ProgressEndEventDelegate;

		public _IBackupRestoreEvents_SymbianBackupCompleteEventEventHandler m_SymbianBackupCompleteEventDelegate;

		/// <summary>
		/// Set to zero by the constructor; nothing in this class reads or changes it afterwards.
		/// </summary>
		public int m_dwCookie;
		#endregion

		#region _IBackupRestoreEvents Members

		/// <summary>Handles the ProgressEvent notification for this dispatch interface.</summary>
		public void ProgressEvent(int lContent, int lPercent, String bstrContentsName)
		{
			// Without this check, a notification arriving with no handler assigned would throw a
			// NullReferenceException back to the caller.
			if (null != m_ProgressEventDelegate)
			{
				m_ProgressEventDelegate(lContent, lPercent, bstrContentsName);
			}
		}
		/// <summary>Handles the ProgressInitEvent notification for this dispatch interface.</summary>
		public void ProgressInitEvent(int lFileCnt)
		{
			if (null != m_ProgressInitEventDelegate)
			{
				m_ProgressInitEventDelegate(lFileCnt);
			}
		}
		/// <summary>Handles the ProgressEndEvent notification for this dispatch interface.</summary>
		public void ProgressEndEvent()
		{
			if (null != m_ProgressEndEventDelegate)
			{
				m_ProgressEndEventDelegate();
			}
		}
		/// <summary>Handles the SymbianBackupCompleteEvent notification for this dispatch interface.</summary>
		public void SymbianBackupCompleteEvent()
		{
			if (null != m_SymbianBackupCompleteEventDelegate)
			{
				m_SymbianBackupCompleteEventDelegate();
			}
		}
		#endregion

		/// <summary>
		/// Internal, so only code in this assembly can create a sink.
		/// </summary>
		internal _IBackupRestoreEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_ProgressEventDelegate = null;
			m_ProgressInitEventDelegate = null;
			m_ProgressEndEventDelegate = null;
			m_SymbianBackupCompleteEventDelegate = null;
		}
	}
}
