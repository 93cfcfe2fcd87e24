// Stand-in for Microsoft Sync Framework (outside code that no registry serves): runs a sync session
// between two providers: the destination asks for batches of the source's changes with its
// knowledge and applies them, until the source sends its last batch.
using System;

namespace Microsoft.Synchronization
{
    public enum SyncDirectionOrder
    {
        Upload,
        Download,
        UploadAndDownload,
        DownloadAndUpload
    }

    public enum SyncOrchestratorState
    {
        Ready,
        Uploading,
        Downloading,
        UploadingAndDownloading,
        DownloadingAndUploading,
        Canceling,
        Canceled
    }

    public class SyncOrchestratorStateChangedEventArgs : EventArgs
    {
        public SyncOrchestratorStateChangedEventArgs(SyncOrchestratorState oldState, SyncOrchestratorState newState)
        {
            OldState = oldState;
            NewState = newState;
        }

        public SyncOrchestratorState OldState { get; private set; }
        public SyncOrchestratorState NewState { get; private set; }
    }

    /// <summary>
    /// This stub's progress arguments have no Stage, unlike the Sync Framework's
    /// SyncStagedProgressEventArgs, which also tells which stage of the session the provider has
    /// reached.
    /// </summary>
    public class SyncStagedProgressEventArgs : EventArgs
    {
        public SyncStagedProgressEventArgs(SyncProviderPosition reportingProvider, uint completedWork, uint totalWork)
        {
            ReportingProvider = reportingProvider;
            CompletedWork = completedWork;
            TotalWork = totalWork;
        }

        public SyncProviderPosition ReportingProvider { get; private set; }
        public uint CompletedWork { get; private set; }
        public uint TotalWork { get; private set; }
    }

    public class SyncOrchestrator
    {
        private SyncOrchestratorState _State = SyncOrchestratorState.Ready;
        private volatile bool _Cancel;

        public KnowledgeSyncProvider LocalProvider { get; set; }
        public KnowledgeSyncProvider RemoteProvider { get; set; }
        public SyncDirectionOrder Direction { get; set; }

        public SyncOrchestratorState State
        {
            get { return _State; }
        }

        public event EventHandler<SyncOrchestratorStateChangedEventArgs> StateChanged;
        public event EventHandler<SyncStagedProgressEventArgs> SessionProgress;

        /// <summary>
        /// Asks the running session to stop after the batch it is applying.
        /// </summary>
        public void Cancel()
        {
            _Cancel = true;
            SetState(SyncOrchestratorState.Canceling);
        }

        /// <summary>
        /// Returns nothing in this stub, unlike the Sync Framework's Synchronize, which returns the
        /// session's SyncOperationStatistics.
        /// </summary>
        public void Synchronize()
        {
            if (LocalProvider == null || RemoteProvider == null)
                throw new InvalidOperationException("LocalProvider and RemoteProvider must be set.");
            _Cancel = false;
            bool upload = Direction != SyncDirectionOrder.Download;
            bool download = Direction != SyncDirectionOrder.Upload;
            bool downloadFirst = Direction == SyncDirectionOrder.Download || Direction == SyncDirectionOrder.DownloadAndUpload;
            try
            {
                if (downloadFirst)
                {
                    SetState(upload ? SyncOrchestratorState.DownloadingAndUploading : SyncOrchestratorState.Downloading);
                    Run(RemoteProvider, SyncProviderPosition.Remote, LocalProvider, SyncProviderPosition.Local);
                    if (upload && !_Cancel)
                        Run(LocalProvider, SyncProviderPosition.Local, RemoteProvider, SyncProviderPosition.Remote);
                }
                else
                {
                    SetState(download ? SyncOrchestratorState.UploadingAndDownloading : SyncOrchestratorState.Uploading);
                    Run(LocalProvider, SyncProviderPosition.Local, RemoteProvider, SyncProviderPosition.Remote);
                    if (download && !_Cancel)
                        Run(RemoteProvider, SyncProviderPosition.Remote, LocalProvider, SyncProviderPosition.Local);
                }
            }
            finally
            {
                SetState(_Cancel ? SyncOrchestratorState.Canceled : SyncOrchestratorState.Ready);
                if (_Cancel)
                    SetState(SyncOrchestratorState.Ready);
            }
        }

        private void Run(KnowledgeSyncProvider source, SyncProviderPosition sourcePosition,
            KnowledgeSyncProvider destination, SyncProviderPosition destinationPosition)
        {
            SyncSessionContext context = new SyncSessionContext(source.IdFormats);
            SyncSessionStatistics statistics = new SyncSessionStatistics();
            source.BeginSession(sourcePosition, context);
            destination.BeginSession(destinationPosition, context);
            try
            {
                uint completed = 0;
                while (!_Cancel)
                {
                    uint batchSize;
                    SyncKnowledge destinationKnowledge;
                    destination.GetSyncBatchParameters(out batchSize, out destinationKnowledge);
                    object dataRetriever;
                    ChangeBatch batch = source.GetChangeBatch(batchSize, destinationKnowledge, out dataRetriever);
                    if (batch == null)
                        break;
                    destination.ProcessChangeBatch(destination.Configuration.ConflictResolutionPolicy, batch, dataRetriever,
                        destination.DestinationCallbacks, statistics);
                    completed += batch.BatchWorkEstimate;
                    SyncStagedProgressEventArgs progressArgs = new SyncStagedProgressEventArgs(destinationPosition, completed,
                        completed + batch.RemainingSessionWorkEstimate);
                    EventHandler<SyncStagedProgressEventArgs> progress = SessionProgress;
                    if (progress != null)
                        progress(this, progressArgs);
                    destination.DestinationCallbacks.OnProgressChanged(progressArgs);
                    if (batch.IsLastBatch)
                        break;
                }
                if (_Cancel)
                    context.SyncSessionStatus = new OperationCanceledException("The sync session was cancelled.");
            }
            finally
            {
                source.EndSession(context);
                destination.EndSession(context);
            }
        }

        private void SetState(SyncOrchestratorState state)
        {
            SyncOrchestratorState old = _State;
            if (old == state)
                return;
            _State = state;
            EventHandler<SyncOrchestratorStateChangedEventArgs> handler = StateChanged;
            if (handler != null)
                handler(this, new SyncOrchestratorStateChangedEventArgs(old, state));
        }
    }
}
