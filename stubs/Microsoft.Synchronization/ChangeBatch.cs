// Stand-in for Microsoft Sync Framework (outside code that no registry serves): item changes and the
// batches a source provider sends to a destination, with the contexts the providers read and save
// their data through.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Synchronization
{
    [Flags]
    public enum ChangeKind
    {
        Update = 0,
        Deleted = 1,
        UnknownItem = 2,
        // Names that the sync providers (116) use.
        Create = Update,
        Delete = Deleted
    }

    public enum SaveChangeAction
    {
        Create,
        UpdateVersionOnly,
        UpdateVersionAndData,
        UpdateVersionAndMergeData,
        DeleteAndStoreTombstone,
        // Names that the sync providers (116) use.
        WriteToReceivingForMerge = UpdateVersionAndMergeData,
        DeleteOnReceiving = DeleteAndStoreTombstone
    }

    public enum ConflictResolutionPolicy
    {
        ApplicationDefined,
        DestinationWins,
        SourceWins
    }

    public enum ConflictResolutionAction
    {
        SkipChange,
        DestinationWins,
        SourceWins,
        Merge
    }

    /// <summary>
    /// A change of one item, with its versions keyed in the knowledge of the replica that sends it.
    /// </summary>
    public class ItemChange
    {
        public ItemChange(SyncIdFormatGroup idFormats, SyncId replicaId, SyncId itemId, ChangeKind changeKind,
            SyncVersion creationVersion, SyncVersion changeVersion)
        {
            ReplicaId = replicaId;
            ItemId = itemId;
            ChangeKind = changeKind;
            CreationVersion = creationVersion;
            ChangeVersion = changeVersion;
        }

        public SyncId ReplicaId { get; private set; }
        public SyncId ItemId { get; private set; }
        public ChangeKind ChangeKind { get; private set; }
        public SyncVersion CreationVersion { get; private set; }
        public SyncVersion ChangeVersion { get; private set; }
        public uint WorkEstimate { get; set; }
    }

    /// <summary>
    /// The changes a source sends in one batch, with the knowledge they were made with, which the
    /// destination learns once it has applied them.
    /// </summary>
    public class ChangeBatch : IEnumerable<ItemChange>
    {
        private readonly List<ItemChange> _Changes = new List<ItemChange>();

        public ChangeBatch(SyncIdFormatGroup idFormats, SyncKnowledge destinationKnowledge, ForgottenKnowledge sourceForgottenKnowledge)
        {
        }

        public uint BatchWorkEstimate { get; set; }
        public uint RemainingSessionWorkEstimate { get; set; }
        public bool IsLastBatch { get; private set; }

        /// <summary>
        /// Gets the knowledge of the source the changes were made with.
        /// </summary>
        internal SyncKnowledge LearnedKnowledge { get; private set; }

        public void BeginUnorderedGroup()
        {
        }

        public void AddChanges(IEnumerable<ItemChange> changes)
        {
            _Changes.AddRange(changes);
        }

        public void EndUnorderedGroup(SyncKnowledge madeWithKnowledge, bool isLastBatch)
        {
            LearnedKnowledge = madeWithKnowledge.Clone();
            if (isLastBatch)
                IsLastBatch = true;
        }

        public void SetLastBatch()
        {
            IsLastBatch = true;
        }

        public IEnumerator<ItemChange> GetEnumerator()
        {
            return _Changes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Names the change whose data the source is asked to load.
    /// </summary>
    public class LoadChangeContext
    {
        public LoadChangeContext(ItemChange itemChange)
        {
            ItemChange = itemChange;
        }

        public ItemChange ItemChange { get; private set; }
    }

    /// <summary>
    /// The data of a change the destination saves, and the destination knowledge being updated.
    /// </summary>
    public class SaveChangeContext
    {
        private readonly SyncKnowledge _Knowledge;
        private readonly ForgottenKnowledge _ForgottenKnowledge;

        internal SaveChangeContext(object changeData, SyncKnowledge knowledge, ForgottenKnowledge forgottenKnowledge)
        {
            ChangeData = changeData;
            _Knowledge = knowledge;
            _ForgottenKnowledge = forgottenKnowledge;
        }

        public object ChangeData { get; private set; }

        public void GetUpdatedDestinationKnowledge(out SyncKnowledge knowledge, out ForgottenKnowledge forgottenKnowledge)
        {
            knowledge = _Knowledge;
            forgottenKnowledge = _ForgottenKnowledge;
        }
    }
}

namespace Microsoft.Synchronization
{
    /// <summary>
    /// A change of one unit (field) of an item; the sync providers keep a list of them in their item
    /// metadata.
    /// </summary>
    [System.Serializable]
    public class ChangeUnitChange
    {
    }
}
