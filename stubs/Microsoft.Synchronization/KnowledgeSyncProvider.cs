// Stand-in for Microsoft Sync Framework (outside code that no registry serves): the provider base
// class and the interfaces through which the change applier reads and writes a replica.
using System;

namespace Microsoft.Synchronization
{
    public enum SyncProviderPosition
    {
        Unknown,
        Local,
        Remote
    }

    public abstract class SyncProvider
    {
    }

    public class SyncProviderConfiguration
    {
        public ConflictResolutionPolicy ConflictResolutionPolicy { get; set; }
    }

    public class ItemConflictingEventArgs : EventArgs
    {
        internal ItemConflictingEventArgs(ItemChange sourceChange, ItemChange destinationChange,
            object sourceChangeData, object destinationChangeData)
        {
            SourceChange = sourceChange;
            DestinationChange = destinationChange;
            SourceChangeData = sourceChangeData;
            DestinationChangeData = destinationChangeData;
            Action = ConflictResolutionAction.SkipChange;
        }

        public ItemChange SourceChange { get; private set; }
        public ItemChange DestinationChange { get; private set; }
        /// <summary>The item data of each side, as its provider's data retriever loads it.</summary>
        public object SourceChangeData { get; private set; }
        public object DestinationChangeData { get; private set; }
        internal ConflictResolutionAction Action { get; private set; }

        public void SetResolutionAction(ConflictResolutionAction action)
        {
            Action = action;
        }
    }

    /// <summary>
    /// Events of the destination while changes are applied.
    /// </summary>
    public class SyncCallbacks
    {
        /// <summary>
        /// Occurs for a conflict under ConflictResolutionPolicy.ApplicationDefined; without a handler the
        /// change is skipped.
        /// </summary>
        public event EventHandler<ItemConflictingEventArgs> ItemConflicting;

        /// <summary>
        /// Occurs after the destination applied a batch of changes.
        /// </summary>
        public event EventHandler<SyncStagedProgressEventArgs> ProgressChanged;

        internal void OnProgressChanged(SyncStagedProgressEventArgs args)
        {
            EventHandler<SyncStagedProgressEventArgs> handler = ProgressChanged;
            if (handler != null)
                handler(this, args);
        }

        internal ConflictResolutionAction OnItemConflicting(ItemChange sourceChange, ItemChange destinationChange,
            object sourceChangeData, object destinationChangeData)
        {
            ItemConflictingEventArgs args = new ItemConflictingEventArgs(sourceChange, destinationChange,
                sourceChangeData, destinationChangeData);
            EventHandler<ItemConflictingEventArgs> handler = ItemConflicting;
            if (handler != null)
                handler(this, args);
            return args.Action;
        }
    }

    public class SyncSessionStatistics
    {
        public uint ChangesApplied { get; internal set; }
        public uint ChangesFailed { get; internal set; }
    }

    /// <summary>
    /// The session both providers take part in; SyncSessionStatus is set when the session was
    /// cancelled.
    /// </summary>
    public class SyncSessionContext
    {
        internal SyncSessionContext(SyncIdFormatGroup idFormats)
        {
            IdFormats = idFormats;
        }

        public SyncIdFormatGroup IdFormats { get; private set; }
        public Exception SyncSessionStatus { get; internal set; }
    }

    /// <summary>
    /// Unlike Sync Framework's class, which also makes derived providers implement
    /// GetFullEnumerationChangeBatch and ProcessFullEnumerationChangeBatch for full enumeration,
    /// this stub declares only the members of the batched change path.
    /// </summary>
    public abstract class KnowledgeSyncProvider : SyncProvider
    {
        private readonly SyncProviderConfiguration _Configuration = new SyncProviderConfiguration();
        private readonly SyncCallbacks _DestinationCallbacks = new SyncCallbacks();

        public SyncProviderConfiguration Configuration { get { return _Configuration; } }
        public SyncCallbacks DestinationCallbacks { get { return _DestinationCallbacks; } }

        public abstract SyncIdFormatGroup IdFormats { get; }
        public abstract void BeginSession(SyncProviderPosition position, SyncSessionContext syncSessionContext);
        public abstract void EndSession(SyncSessionContext syncSessionContext);
        public abstract void GetSyncBatchParameters(out uint batchSize, out SyncKnowledge knowledge);
        public abstract ChangeBatch GetChangeBatch(uint batchSize, SyncKnowledge destinationKnowledge, out object changeDataRetriever);
        public abstract void ProcessChangeBatch(ConflictResolutionPolicy resolutionPolicy, ChangeBatch sourceChanges,
            object changeDataRetriever, SyncCallbacks syncCallbacks, SyncSessionStatistics sessionStatistics);
    }

    public interface IChangeDataRetriever
    {
        SyncIdFormatGroup IdFormats { get; }
        object LoadChangeData(LoadChangeContext loadChangeContext);
    }

    /// <summary>
    /// Sync Framework's interface also has TryGetDestinationVersion, SaveChangeWithChangeUnits and
    /// SaveConflict, which this stub leaves out, so a target written against it implements only
    /// these five members.
    /// </summary>
    public interface INotifyingChangeApplierTarget
    {
        SyncIdFormatGroup IdFormats { get; }
        ulong GetNextTickCount();
        IChangeDataRetriever GetDataRetriever();
        void SaveItemChange(SaveChangeAction saveChangeAction, ItemChange change, SaveChangeContext context);
        void StoreKnowledgeForScope(SyncKnowledge knowledge, ForgottenKnowledge forgottenKnowledge);
    }
}
