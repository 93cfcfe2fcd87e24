using System;

using Microsoft.Synchronization;

namespace Kies.Plugin.SyncProviderLib
{
    //perform the sync.
    public class SyncController
    {
        /// <summary>
        /// Kept in a field so Cancel, called from another thread, can reach the running session.
        /// </summary>
        private SyncOrchestrator syncAgent;

        public void Synchronize(KnowledgeSyncProvider localProvider, KnowledgeSyncProvider remoteProvider, uint batchSize, string scopeName)
        {
            Synchronize(localProvider, remoteProvider, batchSize, scopeName, null, null);
        }
        /// <summary>
        /// Cancels the sync.
        /// </summary>
        public void Cancel()
        {
            if (syncAgent != null)
            {
                // Cancel is requested only while data is moving; in other states the call does
                // nothing, and any exception from the orchestrator is ignored.
                if (syncAgent.State == SyncOrchestratorState.Uploading ||
                     syncAgent.State == SyncOrchestratorState.Downloading)
                {
                    try
                    {
                        syncAgent.Cancel();
                    }
                    catch (Exception) { }
                }
            }
        }

        public void Synchronize(KnowledgeSyncProvider localProvider, KnowledgeSyncProvider remoteProvider, uint batchSize, string scopeName, EventHandler<SyncStagedProgressEventArgs> sessionProgress, EventHandler<SyncOrchestratorStateChangedEventArgs> stateChanged)
        {
            ((GeneralProvider)localProvider).RequestedBatchSize = batchSize;
            ((GeneralProvider)remoteProvider).RequestedBatchSize = batchSize;

            // ApplicationDefined makes both providers raise conflicts for their own handling
            // instead of a fixed winner.
            localProvider.Configuration.ConflictResolutionPolicy = ConflictResolutionPolicy.ApplicationDefined;
            remoteProvider.Configuration.ConflictResolutionPolicy = ConflictResolutionPolicy.ApplicationDefined;

            // Create the Sync Orchestrator agent
            syncAgent = new SyncOrchestrator();
            syncAgent.LocalProvider = localProvider;
            syncAgent.RemoteProvider = remoteProvider;
            // Upload only: changes flow from the local provider to the remote one.
            syncAgent.Direction = SyncDirectionOrder.Upload;
            if (sessionProgress != null)
                syncAgent.SessionProgress += sessionProgress.Invoke;
            if (stateChanged != null)
                syncAgent.StateChanged += stateChanged.Invoke;


            bool bFinish = false;
            int iLastSkipped = int.MaxValue;
            // Synchronize until we don't have any more skipped items
            while (!bFinish)
            {
                syncAgent.Synchronize();
                // The session is re-run while the providers report fewer skipped items than on
                // the previous pass.
                int iSkipped = ((GeneralProvider)localProvider).SkippedItems.Count +
                     ((GeneralProvider)remoteProvider).SkippedItems.Count;
                if (iSkipped == 0 || iSkipped >= iLastSkipped)
                {
                    bFinish = true;
                }
                else
                {
                    iLastSkipped = iSkipped;
                    ((GeneralProvider)localProvider).SkippedItems.Clear();
                    ((GeneralProvider)remoteProvider).SkippedItems.Clear();
                }
            }

        }
    }
}
