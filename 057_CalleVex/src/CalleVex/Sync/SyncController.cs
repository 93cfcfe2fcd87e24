/*
 * Runs a Sync Framework session that uploads changes from a local provider to a remote one, and
 * defines AddInInfo, a plain holder for one contact's name, mobile number, first e-mail address
 * and modification time. Synchronize casts both providers to GeneralProvider to set their batch
 * size and read their skipped items, so other KnowledgeSyncProvider types fail with an
 * InvalidCastException. It reruns the session while the number of skipped items keeps falling. The
 * orchestrator of the latest call is kept in a field so that Cancel, called from elsewhere, can
 * stop that session.
 */
using System;
using Microsoft.Synchronization;
using System.Data.OleDb;
using CalleVex.Common;
using CalleVex.Common.Interfaces.DeviceManagement;



namespace CalleVex.Sync
{
	public class AddInInfo
	{
		private DateTime _dtLastModification;
		public DateTime LastModification
		{
			get { return _dtLastModification; }
			set { _dtLastModification = value; }
		}
		private string _sFirstName;
		public string FirstName
		{
			get { return _sFirstName; }
			set { _sFirstName = value; }
		}
		private string _sLastName;
		public string LastName
		{
			get { return _sLastName; }
			set { _sLastName = value; }
		}
		private string _sMobilePhoneNumber;
		public string MobilePhoneNumber
		{
			get { return _sMobilePhoneNumber; }
			set { _sMobilePhoneNumber = value; }
		}
		private string _sEmail1Address;
		public string Email1Address
		{
			get { return _sEmail1Address; }
			set { _sEmail1Address = value; }
		}

		public AddInInfo()
		{
		}

		public AddInInfo(DateTime dtLastModification, 
			string sFirstName, string sLastName, string sMobilePhoneNumber, 
			string sEmail1Address)
		{
			_dtLastModification = dtLastModification;
			_sFirstName = sFirstName;
			_sLastName = sLastName;
			_sMobilePhoneNumber = sMobilePhoneNumber;
			_sEmail1Address = sEmail1Address;
		}
	}

	public class SyncController
	{
		/// <summary>
		/// Orchestrator of the most recent Synchronize call; null until the first call, and
		/// replaced on each call, so Cancel only reaches the latest session.
		/// </summary>
		private SyncOrchestrator syncAgent;
		public void Synchronize(KnowledgeSyncProvider localProvider,
		  KnowledgeSyncProvider remoteProvider, uint batchSize, string scopeName)
		{
			// Same session with no progress or state-change handlers attached.
			this.Synchronize(localProvider, remoteProvider, batchSize, scopeName, null, null);
		}
		public void Cancel()
		{
			if (null != this.syncAgent)
			{
				// Cancel is only tried while data is moving; in any other state, or before any
				// session, the call does nothing, and an exception from Cancel is swallowed.
				if (this.syncAgent.State == SyncOrchestratorState.Uploading || this.syncAgent.State == SyncOrchestratorState.Downloading)
				{
					try
					{
						syncAgent.Cancel();
					}
					catch (Exception)
					{
					}
				}
			}
		}
		/// <summary>
		/// Synchronus method used to start the synchronizaiton agent.
		/// </summary> 
		public void Synchronize(KnowledgeSyncProvider localProvider,
			KnowledgeSyncProvider remoteProvider, uint batchSize, string scopeName, EventHandler<SyncStagedProgressEventArgs> sessionProgress,
			EventHandler<SyncOrchestratorStateChangedEventArgs> stateChanged)
		{
			((GeneralProvider)localProvider).RequestedBatchSize = batchSize;
			((GeneralProvider)remoteProvider).RequestedBatchSize = batchSize;

			// With the ApplicationDefined policy, conflicts are left for application code to
			// resolve instead of being settled automatically by either provider.
			localProvider.Configuration.ConflictResolutionPolicy = ConflictResolutionPolicy.ApplicationDefined;
			remoteProvider.Configuration.ConflictResolutionPolicy = ConflictResolutionPolicy.ApplicationDefined;

			this.syncAgent = new SyncOrchestrator();
			this.syncAgent.LocalProvider = localProvider;
			this.syncAgent.RemoteProvider = remoteProvider;
			// Upload only: changes flow from the local provider to the remote one, never back.
			this.syncAgent.Direction = Microsoft.Synchronization.SyncDirectionOrder.Upload;
			if (null != sessionProgress)
				this.syncAgent.SessionProgress += sessionProgress.Invoke;
			if (null != stateChanged)
				this.syncAgent.StateChanged += stateChanged.Invoke;

			bool bSucceeded = false;
			// Starting at int.MaxValue makes the first pass always count as progress. For example,
			// passes that skip 5, then 2, then 2 items run three times and stop when the count
			// stops falling; a pass with 0 skipped stops at once.
			int iLastSkipped = int.MaxValue;
			while (!bSucceeded)
			{
				syncAgent.Synchronize();
				// Skipped items from both providers are added together; they are not cleared after
				// the last pass, so callers can still read them.
				int iSkipped = ((GeneralProvider)localProvider).SkippedItems.Count
					+ ((GeneralProvider)remoteProvider).SkippedItems.Count;
				if (iSkipped == 0 || iSkipped >= iLastSkipped)
				{
					bSucceeded = true;
				}
				else
				{
					// Lists are emptied before rerunning so the next pass counts only its own
					// skips.
					iLastSkipped = iSkipped;
					((GeneralProvider)localProvider).SkippedItems.Clear();
					((GeneralProvider)remoteProvider).SkippedItems.Clear();
				}
			}
		}
	}

}
